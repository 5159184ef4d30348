/*
 * Shows the tutorial flowchart and hides the select, dress and head objects until DisableTutorial
 * saves PlayerInAppChat as 1; later loads skip the tutorial. It also stores CurrentBike as 1 when
 * that key is unset.
 */
using UnityEngine;

public class TutorialCheck : MonoBehaviour {

    public GameObject FlowChart;
    public GameObject head;
    public GameObject dress;
    public GameObject select;

    // Use this for initialization
    void Start () {
        if (PlayerPrefs.GetInt("CurrentBike") == 0)
        {
            PlayerPrefs.SetInt("CurrentBike", 1);
        }
        if (PlayerPrefs.GetInt("PlayerInAppChat") != 1)
         {
            FlowChart.SetActive(true);
            select.SetActive(false);
            dress.SetActive(false);
            head.SetActive(false);
        }
        else
        {
            FlowChart.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void DisableTutorial()
    {
        PlayerPrefs.SetInt("PlayerInAppChat", 1);
    }
}
