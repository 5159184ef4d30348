using UnityEngine;

public class Rotation : MonoBehaviour {

    float rotateSpeed;
    private BikeControl _bike;
	// Use this for initialization
	void Start () {
        _bike = FindObjectOfType(typeof(BikeControl)) as BikeControl;
    }
	
	// Update is called once per frame
	void Update () {
        // Spin follows bike speed; speed 20 gives 200 degrees per second about the local X axis.
        rotateSpeed = _bike.speed;
        transform.Rotate(Vector3.right * Time.deltaTime * rotateSpeed * 10);
    }
}
