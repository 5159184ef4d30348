// Stand-in for DOTween's animation component (DG.Tweening): keeps whether the tween is played.
using UnityEngine;

namespace DG.Tweening {
public class DOTweenAnimation : Behaviour {
    public bool playing;
    public void DOPlay() { playing = true; }
    public void DORewind() { playing = false; }
}
}
