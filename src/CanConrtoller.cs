/*
 * Orbits this object around target on the vertical axis: a left-mouse drag outside UI steers the
 * orbit and narrows the main camera's field of view toward 50, while releasing eases back to a
 * slow automatic spin at 60.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class CanConrtoller : MonoBehaviour {
    public Transform target;
    float x;
    float y;
    public float rotateSpeed = 5f;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject()) {
            x = Mathf.Lerp(x, Mathf.Clamp(Input.GetAxis("Mouse X"), -2, 2) * rotateSpeed, Time.deltaTime * 5);

            Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 50, 60);
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 50, Time.deltaTime);
        } else {
            // With the default rotateSpeed of 5, the idle step settles at 0.1 degrees per frame.
            x = Mathf.Lerp(x, rotateSpeed * .02f, Time.deltaTime * 10);
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 60, Time.deltaTime);
        }
        transform.RotateAround(target.position, Vector3.up, x);
    }

}
