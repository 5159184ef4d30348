/*
 * Sets up the chosen level and runs its countdown. Awake reads the saved vehicle and level indexes
 * and publishes the instance through ins. Start shows only the chosen vehicle and level and places
 * the vehicle at that level's start point. Update then counts the time down and calls UIHandler's
 * failure screen when it runs out. PlayerController replaces the revive position and rotation
 * seeded here at each checkpoint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameController : MonoBehaviour {

    public static GameController ins;

    [Header("Game Levels")]
    [Space(10)]
    public GameObject[] PlayerVehicle;
    public GameObject[] startPoint;
    public GameObject[] levels;
    [HideInInspector]
    public int indexLevel;
    [HideInInspector]
    public int playerindex;


    [Header("Time Intervals")]
    [Space(10)]
    public int[] mytime;
    public Text timeText;

    [HideInInspector]
    public float interval;
    [HideInInspector]
    public float sec;
    [HideInInspector]
    public float remainingTime;
    private int totalScore;
    [HideInInspector]
    public bool isTimerRunning;
    [HideInInspector]
    public bool levelFail;

    [Header("Camera and Controlls")]
    [Space(10)]
    public GameObject BikeControlls;

    [Header("Game Score")]

    public int lavelScore = 500;
    // Use this for initialization

    void Awake()
    {
        // This is done in Awake so other scripts can read ins and indexLevel in their Start, which
        // Unity runs after every Awake.
        ins = this;
        playerindex = PlayerData.GetPlayerIndex();
        indexLevel = PlayerData.GetLevelIndex();
    }
    void Start () {
        for (int i = 0; i < PlayerVehicle.Length; i++)
        {
            PlayerVehicle[i].SetActive(false);
        }

        for (int j = 0; j < startPoint.Length; j++)
        {
            levels[j].SetActive(false);
        }
        PlayerVehicle[playerindex].SetActive(true);
        
        levels[indexLevel].SetActive(true);
        PlayerVehicle[playerindex].transform.position = startPoint[indexLevel].transform.position;
        PlayerVehicle[playerindex].transform.rotation = startPoint[indexLevel].transform.rotation;
        revivePos = startPoint[indexLevel].transform.position;
        reviveRot = PlayerVehicle[playerindex].transform.rotation;
        interval = mytime[indexLevel];
        UIHandler.levelup = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(!UIHandler.levelup && interval >= 0)
            remainingTime = Mathf.FloorToInt(interval);

        // interval drops only inside convertToHHMMSS, so the last subtraction can overshoot. For
        // example, 0.01 minus a 0.016 frame gives -0.006, and the next frame clamps that to 0 and
        // triggers failure.
        if (interval < 0)
        {
            interval = 0;
            UIHandler.ins.Fail();
        }
        if (interval > 0 && isTimerRunning)
        {
            timeText.text = convertToHHMMSS(interval);
        }
    }

    /// <summary>
    /// Besides formatting, this advances the countdown by the frame time, so the timer moves only
    /// while Update refreshes the text. The text uses the argument, taken before this frame's
    /// subtraction. For example, 3725.4 gives 5 seconds, 2 minutes and 1 hour, shown as "01:02:05".
    /// Below an hour the hours part is dropped, so 75 gives "01:15".
    /// </summary>
    public string convertToHHMMSS(float seconds)
    {
        interval -= Time.deltaTime;
        sec = Mathf.FloorToInt(interval);
        float leftSeconds = seconds % 60;
        float minutes = Mathf.Floor((seconds % 3600) / 60);
        float hours = Mathf.Floor(seconds / 3600);

        //Conversion of nos.
        string hoursString = hours == 0 ? string.Empty : doubleDigitFormat((uint)hours) + ":";
        string minutesString = minutes > 0 ? doubleDigitFormat((uint)minutes) : "00";
        string leftSecondString = leftSeconds > 0 ? ":" + doubleDigitFormat((uint)leftSeconds) : ":00";

        return hoursString + minutesString + leftSecondString;
    }

    string doubleDigitFormat(uint value)
    {
        if (value > 9)
        {
            return value.ToString();
        }
        else
        {
            return "0" + value.ToString();
        }
    }
}
