/*
 * Runs the in-level UI of a driving game. At start it shows the current level's instruction card,
 * and StartGame hides it, enables the on-screen controls and starts the timer. Success, Fail and
 * ShowRevive each hide the controls, mute the vehicle audio, freeze the player vehicle and swap
 * the main panel for a result panel; Success and Fail also award currency. The player vehicle is
 * always read from GameController.ins by PlayerData.GetPlayerIndex. NextLevel marks the level
 * complete in the level profile and, half a second later, loads the next level or a level select
 * scene.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using MadLevelManager;
using System.Linq;

public class UIHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Start only while still null, so the first handler to start keeps it and later ones
    /// leave it alone.
    /// </summary>
    public static UIHandler ins = null;

    [Space(10)]
    [Header("=============Canvases=============")]
    public GameObject successPanel;
    public GameObject mainUIPanel;
    public GameObject failPanel;
    public GameObject pausePanel;
    public GameObject ratePanel;
    public GameObject instructionPanel;
    public GameObject revivePanel;
    public Image levelDemoImage;

    [Space(10)]
    [Header("=============UI Text==============")]
    public Text totalScore_txt;
    public TextMeshProUGUI failScore_txt;
    public TextMeshProUGUI successScore_txt;
    public TextMeshProUGUI instruction_txt;
    public TextMeshProUGUI levelNumber_txt;
    [Header("=====DoTweens To play animations=====")]
    [Space(10)]
    public DOTweenAnimation successTween;
    public DOTweenAnimation failTween;
    public DOTweenAnimation pauseTween;
    public DOTweenAnimation instructionTween;
    public DOTweenAnimation reviveTween;

    [Space(10)]
    [Header("=============SFX Settings==============")]
    public Slider Sound_slider;
    AudioSource Main_audiosource;

    [HideInInspector]
    public static bool failed, levelup;
    bool levelComplete;

    [Space(10)]
    [Header("=============Instructions==============")]
    public Instructions[] instructions = new Instructions[0];

    [System.Serializable]
    public class Instructions
    {
        public string instructions;
        public Sprite instructSprites;
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means only an enabled handler
        // reacts to ad completion.
        AdsSequence.onRewardedVideoAdCompletedEvent += AfterVideo_Revive;
    }
    private void OnDisable()
    {
        AdsSequence.onRewardedVideoAdCompletedEvent -= AfterVideo_Revive;
    }

    void Update()
    {
    }

    void Start()
    {
        if (ins == null)
        {
            ins = this;
        }

        ShowInstructions();
        totalScore_txt.text = PlayerData.GetCurrency().ToString();
        // The scene must contain an object tagged SoundManager that has an AudioSource, or this
        // line throws.
        Main_audiosource = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<AudioSource>();

        // Restores the saved volume from the "Sound" key, defaulting to 0.25 on first run, and
        // applies it before any play.
        Sound_slider.value = PlayerPrefs.GetFloat("Sound", 0.25f);
        Main_audiosource.volume = Sound_slider.value;
    }

    public void Success()
    {
        // The timer stops first so remainingTime is frozen when GetSuccessScore reads it later in
        // the coroutine.
        GameController.ins.isTimerRunning = false;
        StartCoroutine(Success_Cor());
        levelup = true;
    }

    IEnumerator Success_Cor()
    {
        GameController.ins.BikeControlls.SetActive(false);
        RCC_CarControllerV3.ins.MuteAudio(true);
        mainUIPanel.SetActive(false);
        successPanel.SetActive(true);
        successPanel.GetComponentInChildren<Animator>().enabled = true;
        // The vehicle stays physical for 1.5 seconds while the success animator plays, then is
        // frozen and the score shown.
        yield return new WaitForSeconds(1.5f);
        GameController.ins.PlayerVehicle[PlayerData.GetPlayerIndex()].GetComponent<Rigidbody>().isKinematic = true;
        successTween.DOPlay();
        // GetSuccessScore is called twice here and gives the same value both times because the
        // timer is already stopped.
        successScore_txt.text = GetSuccessScore().ToString();

        PlayerData.AddCurrency(GetSuccessScore());
    }

    public void Fail()
    {
        failed = true;
        // Unlike Success, the vehicle is frozen immediately rather than after a delay.
        GameController.ins.PlayerVehicle[PlayerData.GetPlayerIndex()].GetComponent<Rigidbody>().isKinematic = true;
        StartCoroutine(Fail_Cor());
    }

    IEnumerator Fail_Cor()
    {
        GameController.ins.BikeControlls.SetActive(false);
        RCC_CarControllerV3.ins.MuteAudio(true);
        mainUIPanel.SetActive(false);
        failPanel.SetActive(true);
        // The integer Range excludes its maximum, so a failed run awards 50 to 99 currency
        // whatever the progress.
        int score = UnityEngine.Random.Range(50, 100);
        failScore_txt.text = score.ToString();
        PlayerData.AddCurrency(score);
        failTween.DOPlay();
        yield break;
    }

    /// <summary>
    /// Entry to revival: the panel stays up until Revive starts an ad and AfterVideo_Revive handles
    /// its completion.
    /// </summary>
    public void ShowRevive()
    {
        GameController.ins.BikeControlls.SetActive(false);
        GameController.ins.PlayerVehicle[PlayerData.GetPlayerIndex()].GetComponent<Rigidbody>().isKinematic = true;
        RCC_CarControllerV3.ins.MuteAudio(true);
        mainUIPanel.SetActive(false);
        revivePanel.SetActive(true);
        reviveTween.DOPlay();
    }

    public void PauseResume(bool isPause)
    {
        if (isPause)
        {
            RCC_CarControllerV3.ins.MuteAudio(true);
            pausePanel.SetActive(true);
            pauseTween.DOPlay();
        }
        else
        {
            RCC_CarControllerV3.ins.MuteAudio(false);
            pausePanel.SetActive(false);
            // Rewinding resets the tween so the next pause plays the animation from the start.
            pauseTween.DORewind();
        }
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public void OpenScene(string SceneName)
    {
        if (!SIS.DBManager.isPurchased("no_ads"))
        {
        }

        SceneManager.LoadScene(SceneName);
    }

    public void ShowInstructions()
    {
        instructionPanel.SetActive(true);
        levelNumber_txt.text = (PlayerData.GetLevelIndex() + 1).ToString();
        levelDemoImage.sprite = instructions[PlayerData.GetLevelIndex()].instructSprites;
        instructionTween.DOPlay();
        instruction_txt.text = instructions[PlayerData.GetLevelIndex()].instructions;
    }

    public void StartGame()
    {
        instructionPanel.SetActive(false);
        GameController.ins.BikeControlls.SetActive(true);
        GameController.ins.isTimerRunning = true;
    }

    /// <summary>
    /// Undoes ShowRevive by moving the vehicle to GameController's stored revive pose and
    /// re-enabling physics; it runs on every completion event while this handler is enabled.
    /// </summary>
    public void AfterVideo_Revive()
    {
        GameController.ins.PlayerVehicle[PlayerData.GetPlayerIndex()].transform.position = GameController.revivePos;
        GameController.ins.PlayerVehicle[PlayerData.GetPlayerIndex()].transform.rotation = GameController.reviveRot;
        GameController.ins.PlayerVehicle[PlayerData.GetPlayerIndex()].GetComponent<Rigidbody>().isKinematic = false;

        revivePanel.SetActive(false);
        mainUIPanel.SetActive(true);

        GameController.ins.BikeControlls.SetActive(true);
        RCC_CarControllerV3.ins.MuteAudio(false);
    }

    public void Revive()
    {
        AdsSequence.instance.ShowRewardedAds(3);
        Purchase.ins.type = 3;
    }

    public void SetSound()
    {
        // Called when the slider changes; the value is applied and saved immediately.
        Main_audiosource.volume = Sound_slider.value;
        PlayerPrefs.SetFloat("Sound", Sound_slider.value);
    }

    public int GetSuccessScore()
    {
        // The cast truncates, so a level score of 200 with 37.8 seconds left gives 237.
        return GameController.ins.lavelScore + (int)GameController.ins.remainingTime;
    }

    int PercentOfTotalTime(int percentage)
    {
        // Multiplying before dividing keeps integer precision: 120 seconds at 25 percent gives
        // 3000 / 100 = 30.
        return GameController.ins.mytime[PlayerData.GetLevelIndex()] * percentage / 100;
    }

    public int RemainingTimePercent()
    {
        // With 45 seconds left of 60, 45 / 60 * 100 gives 75 after truncation.
        return (int)(GameController.ins.remainingTime / GameController.ins.mytime[PlayerData.GetLevelIndex()] * 100);
    }

    public void RemoveAds()
    {
        SIS.IAPManager.PurchaseProduct("no_ads");
    }

    public void NextLevel()
    {
        // WaitForAnimation reads this flag after its delay to choose between advancing and
        // returning to level select.
        levelComplete = true;
        MarkLevelCompleted();
        StartCoroutine(WaitForAnimation());
    }

    public void MarkLevelCompleted()
    {
        MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);
    }

    IEnumerator WaitForAnimation()
    {
        print("WaitForAnimation");
        yield return new WaitForSeconds(0.5f);
        if (levelComplete)
        {
            // The extension's continue comes first, then the next Level in the same group, and
            // level select only when neither applies.
            if (MadLevel.hasExtension && MadLevel.CanContinue())
            {
                MadLevel.Continue();
            }
            else if (MadLevel.HasNextInGroup(MadLevel.Type.Level))
            {
                MadLevel.LoadNextInGroup(MadLevel.Type.Level);
            }
            else
            {
                LoadLevelSelectScreen();
            }
        }
        else
        {
            LoadLevelSelectScreen();
        }

    }

    public void LoadLevelSelectScreen()
    {
        // A level named "MainLevel" is preferred; otherwise the lowest-ordered Other-type level in
        // the current group is used.
        if (MadLevel.activeConfiguration.FindLevelByName("MainLevel") != null)
        {
            MadLevel.LoadLevelByName("MainLevel");
        }
        else
        {
            var groupName = MadLevel.currentGroupName;
            var group = MadLevel.activeConfiguration.FindGroupByName(groupName);

            var levels = from level in MadLevel.activeConfiguration.levels
                         where level.groupId == @group.id && level.type == MadLevel.Type.Other
                         orderby level.order
                         select level;

            var l = levels.FirstOrDefault();
            if (l != null)
            {
                MadLevel.LoadLevelByName(l.name);
            }
            else
            {
                // Only an error is logged here, so the current scene stays loaded.
                Debug.LogError("Cannot found level to get back to :-(");
            }
        }
    }
}
