using UnityEngine;

public class CarRotation : MonoBehaviour {

    public float rotate_Speed = 5;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns about the vertical axis at rotate_Speed degrees per second.
        transform.Rotate(Vector3.up * Time.deltaTime * rotate_Speed);
	}
}
