// Stand-ins for the vehicle controller assets (RCC_CarControllerV3, BikeControl): the active vehicle's
// controller and its engine sound state, and the bike's speed as the controller reports it.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
    public static RCC_CarControllerV3 ins;
    public bool audioMuted;
    void OnEnable() { ins = this; }
    public void MuteAudio(bool mute) { audioMuted = mute; }
}

public class BikeControl : MonoBehaviour {
    public float speed;
}
