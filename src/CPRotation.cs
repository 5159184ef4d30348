using UnityEngine;

public class CPRotation : MonoBehaviour {

    /// <summary>
    /// When set, its rotation is used when reviving from this checkpoint.
    /// </summary>
    public GameObject reviveTarget;
    public float rotateSpeed = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed * 10);
	}
}
