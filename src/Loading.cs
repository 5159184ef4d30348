using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // GetInt returns 0 when the key is unset, so the first run stores bike 1.
        if (PlayerPrefs.GetInt("CurrentBike") == 0)
        {
            PlayerPrefs.SetInt("CurrentBike", 1);
        }

        SceneManager.LoadScene("Main Scene");
        }
	
	// Update is called once per frame
	void Update () {
	
	}
}
