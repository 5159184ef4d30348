// Stand-in for the ad networks' sequence (AdsSequence): a rewarded video is reported watched to the
// end on the next frame.
using System;
using UnityEngine;

public class AdsSequence : MonoBehaviour {
    public static AdsSequence instance;
    public static event Action onRewardedVideoAdCompletedEvent;
    bool showing;

    void Awake() { instance = this; }

    public void ShowRewardedAds(int placement) {
        showing = true;
        Debug.Log("rewarded video");
    }

    void Update() {
        if (!showing) return;
        showing = false;
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}
