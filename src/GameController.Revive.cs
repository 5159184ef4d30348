using UnityEngine;

public partial class GameController {

    /// <summary>
    /// Where the vehicle comes back after a revive: the level's start point, then the last checkpoint.
    /// </summary>
    public static Vector3 revivePos;
    public static Quaternion reviveRot;
}
