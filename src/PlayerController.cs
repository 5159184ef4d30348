using UnityEngine;

/// <summary>
/// Turns the vehicle's trigger and collision contacts into game events. Reaching the finish calls
/// Success, and fail or spike objects request UIHandler's revive prompt unless the level is already
/// finished. Checkpoints move the respawn point.
/// </summary>
public class PlayerController : MonoBehaviour {

    bool isCompleted;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnTriggerEnter(Collider trig)
    {
        if (trig.gameObject.CompareTag("endPoint"))
        {
            // Stays true for the rest of the scene, so hazards touched after the finish no longer
            // offer a revive.
            isCompleted = true;
            UIHandler.ins.Success();
        }

        if((trig.gameObject.CompareTag("failPoint") || trig.gameObject.CompareTag("spikes")) && !isCompleted)
        {
            UIHandler.ins.ShowRevive();
        }

        if (trig.gameObject.CompareTag("checkPoint"))
        {
            GameController.revivePos = trig.transform.position;
            // Checkpoint objects need a CPRotation component; if it has no reviveTarget, the
            // earlier respawn rotation is kept.
            if (trig.GetComponent<CPRotation>().reviveTarget != null)
            {
                GameController.reviveRot = trig.GetComponent<CPRotation>().reviveTarget.transform.rotation;
            }
        }

    }

    void OnCollisionEnter(Collision trig)
    {
        if ((trig.gameObject.CompareTag("failPoint") || trig.gameObject.CompareTag("spikes")) && !isCompleted)
        {
            UIHandler.ins.ShowRevive();
        }


    }

}
