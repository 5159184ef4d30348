/*
 * Plays the level flow through typed commands and checks the timer, the panels, the coin payouts
 * and where the vehicle sits. Each test gets a fresh game from Play's field initializer, because
 * xUnit builds a new instance per test. Enter opens a level from the shop and then runs any
 * further commands in order. Vehicle reads the pose of whichever object holds PlayerController at
 * that moment. Scene loads are checked through the "scene ..." lines that Do returns.
 */
using DG.Tweening;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests : Play {
    /// <summary>
    /// Looked up on each access, so it follows the bike spawned for the current level; with no
    /// PlayerController the cast yields null and reading transform throws.
    /// </summary>
    static Transform Vehicle { get { return ((PlayerController)Object.FindObjectOfType(typeof(PlayerController))).transform; } }

    /// <summary>
    /// The level is chosen only after PlayLevel is tapped, and any further commands run after the
    /// level has loaded.
    /// </summary>
    static void Enter(string level, params string[] then) {
        Do("tap Shop PlayLevel", "level " + level);
        Do(then);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsOrHours() {
        Enter("Level 1");
        var controller = Get<GameController>("GameController");
        // 75 s is 1 min 15 s, giving "01:15"; 3725 s is 1 h 2 min 5 s, so the hour field appears
        // once the value reaches an hour.
        Assert.Equal("01:15", controller.convertToHHMMSS(75));
        Assert.Equal("01:02:05", controller.convertToHHMMSS(3725));
    }

    [Fact]
    public void ChosenBikeAndLevelOpenTheGame() {
        // Next moves the shop's selection to the second bike, which is why Vehicle1 is shown in
        // the level and Vehicle0 is not.
        Assert.Contains("scene MadLevel", Do("tap Shop Next", "tap Shop PlayLevel"));
        Assert.Contains("scene Game", Do("level Level 2"));
        Assert.True(Shown("Vehicle1"));
        Assert.False(Shown("Vehicle0"));
    }

    [Fact]
    public void LevelStartsAtItsStartPointWithInstructions() {
        Enter("Level 2");
        // Before StartGame the vehicle already sits exactly on Start2's position and rotation.
        Assert.Equal(Host.Find("Start2").transform.position, Vehicle.position);
        Assert.Equal(Host.Find("Start2").transform.rotation, Vehicle.rotation);
        Assert.True(Shown("Level2"));
        Assert.False(Shown("Level1"));
        Assert.Equal("2", Text("LevelNumber"));
        Assert.Equal("Reach the end of level 2", Text("Instruction"));
        Assert.Equal("Level2Picture", Get<Image>("LevelPicture").sprite.name);
        // A second passes before StartGame and the timer stays blank, so the countdown begins only
        // on that tap.
        Do("wait 1");
        Assert.Equal("", Text("Timer"));
        Do("tap UI StartGame");
        Assert.True(Shown("BikeControls"));
        Assert.False(Shown("InstructionPanel"));
        // Level 2 allows 90 seconds, shown as "01:30".
        Assert.Equal("01:30", Text("Timer"));
    }

    [Fact]
    public void RunningOutOfTimeFailsTheLevelOnce() {
        Enter("Level 1", "tap UI StartGame", "wait 0.5");
        // 59.5 seconds remain of Level 1's 60 and the label shows 00:59, so partial seconds are
        // dropped.
        Assert.Equal("00:59", Text("Timer"));
        Do("wait 60");
        Assert.True(Shown("FailPanel"));
        Assert.False(Shown("BikeControls"));
        // The fail reward lies between 50 and 99 and equals the whole balance, which starts at
        // zero after launch, so it is credited exactly once.
        Assert.InRange(int.Parse(Text("FailCoins")), 50, 99);
        Assert.Equal(Text("FailCoins"), PlayerData.GetCurrency().ToString());
    }

    [Fact]
    public void CheckpointKeepsTheRevivePlaceForSpikesAndFailPoints() {
        Enter("Level 1", "tap UI StartGame");
        var checkpoint = Host.Find("Checkpoint1").transform;
        var turned = checkpoint.rotation;
        // Touching the checkpoint turns it, and then the spikes open the revive panel and freeze
        // the vehicle as kinematic.
        Do("hit Checkpoint1", "hit Spikes1");
        Assert.NotEqual(turned, checkpoint.rotation);
        Assert.True(Shown("RevivePanel"));
        Assert.False(Shown("BikeControls"));
        Assert.True(Get<Rigidbody>("Vehicle0").isKinematic);
        Do("tap UI Revive");
        Assert.False(Shown("RevivePanel"));
        Assert.True(Shown("BikeControls"));
        Assert.False(Get<Rigidbody>("Vehicle0").isKinematic);
        // Revive puts the bike back on the checkpoint's position and takes its rotation from
        // CheckpointHeading1.
        Assert.Equal(checkpoint.position, Vehicle.position);
        Assert.Equal(Host.Find("CheckpointHeading1").transform.rotation, Vehicle.rotation);
        // A fail point leads to the same revive panel as spikes.
        Do("hit FailPoint1");
        Assert.True(Shown("RevivePanel"));
    }

    [Fact]
    public void CheckpointWithoutHeadingKeepsTheStartRotation() {
        // Level 2's checkpoint has no heading object, so after Revive the rotation stays the one
        // taken from Start2.
        Enter("Level 2", "tap UI StartGame", "hit Checkpoint2", "hit Spikes2", "tap UI Revive");
        Assert.Equal(Host.Find("Checkpoint2").transform.position, Vehicle.position);
        Assert.Equal(Host.Find("Start2").transform.rotation, Vehicle.rotation);
    }

    [Fact]
    public void FinishPaysLevelScorePlusSecondsLeft() {
        // Half a second in, 59 of 60 seconds remain.
        Enter("Level 1", "tap UI StartGame", "wait 0.5", "hit EndPoint1");
        Assert.True(Shown("SuccessPanel"));
        Assert.True(Get<Animator>("SuccessAnimation").enabled);
        Assert.False(Get<Rigidbody>("Vehicle0").isKinematic);
        // Hazards after finishing must not open the revive panel; FailPoint1 is then made a
        // trigger so the trigger path is checked as well.
        Do("hit Spikes1", "hit FailPoint1");
        Get<Collider>("FailPoint1").isTrigger = true;
        Do("hit FailPoint1");
        Assert.False(Shown("RevivePanel"));
        // The vehicle turns kinematic only after a delay of about 1.5 seconds, not at the moment
        // of finishing.
        Do("wait 1.5");
        Assert.True(Get<Rigidbody>("Vehicle0").isKinematic);
        // 559 is a level score of 500 plus the 59 seconds left, and 59 of 60 is 98.3%, reported as
        // 98.
        Assert.Equal("559", Text("SuccessCoins"));
        Assert.Equal(559, PlayerData.GetCurrency());
        Assert.Equal(98, Get<UIHandler>("UI").RemainingTimePercent());
    }

    [Fact]
    public void SuccessStopsTheTimer() {
        Enter("Level 1", "tap UI StartGame", "hit EndPoint1");
        var time = Text("Timer");
        // After success, 61 seconds pass with no countdown and no fail panel; 560 is 500 plus all
        // 60 seconds, paid once.
        Do("wait 61");
        Assert.Equal(time, Text("Timer"));
        Assert.False(Shown("FailPanel"));
        Assert.Equal(560, PlayerData.GetCurrency());
    }

    [Fact]
    public void NextLevelMarksCompletionAndGoesOnOrBackToLevelSelect() {
        // NextLevel reloads the Game scene with Level 3 and marks Level 2 completed on the way.
        Enter("Level 2", "tap UI StartGame", "hit EndPoint2", "wait 1.5");
        Assert.Contains("scene Game", Do("tap UI NextLevel", "wait 0.5"));
        Assert.True(MadLevelProfile.IsLevelCompleted("Level 2"));
        Assert.True(Shown("Level3"));
        Do("tap UI StartGame");
        // Level 3's limit of 3725 seconds shows in the hour format.
        Assert.Equal("01:02:05", Text("Timer"));
        // From Level 3, NextLevel leads back to the MadLevel select scene.
        Assert.Contains("scene MadLevel", Do("tap UI NextLevel", "wait 0.5"));
    }

    [Fact]
    public void ALaterLevelStillPaysItsSecondsLeft() {
        // After Level 1, Level 2 is reached through NextLevel rather than the shop; it is finished
        // at once, with its full 90 seconds left, and 590 is 500 plus 90.
        Enter("Level 1", "tap UI StartGame", "hit EndPoint1", "wait 1.5", "tap UI NextLevel", "wait 0.5");
        Do("tap UI StartGame", "hit EndPoint2", "wait 1.5");
        Assert.Equal("590", Text("SuccessCoins"));
    }

    [Fact]
    public void LevelSelectIsMainLevelOrElseTheGroupsFirstOtherScreen() {
        Enter("Level 1");
        // With no level named MainLevel, LoadLevelSelectScreen opens the MadLevel select scene;
        // adding an Other-type MainLevel entry makes it open that entry's scene instead.
        Assert.Contains("scene MadLevel", Do("tap UI LoadLevelSelectScreen"));
        MadLevel.activeConfiguration.levels.Add(new MadLevelConfiguration.Level { name = "MainLevel", type = MadLevel.Type.Other, sceneName = "LevelSelection" });
        Assert.Contains("scene LevelSelection", Do("level Level 1", "tap UI LoadLevelSelectScreen"));
    }

    [Fact]
    public void PauseStopsTimeUntilResumed() {
        Enter("Level 1", "tap UI StartGame");
        // Pausing takes both the Gui Pause tap and UI PauseResume true; the returned lines must
        // include the click sound.
        Assert.Contains("sound Click", Do("tap Gui Pause", "tap UI PauseResume true"));
        Assert.True(Shown("PauseWindow"));
        Assert.True(Shown("PausePanel"));
        Assert.True(Get<DOTweenAnimation>("PausePanel").playing);
        Assert.True(Get<RCC_CarControllerV3>("Vehicle0").audioMuted);
        var time = Text("Timer");
        // Five seconds pass while paused and the timer text must not change.
        Do("wait 5");
        Assert.Equal(time, Text("Timer"));
        Do("tap Gui Resume", "tap UI PauseResume false");
        // Resuming must restore a time scale of 1, or the level would stay frozen.
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseWindow"));
        Assert.False(Shown("PausePanel"));
        Assert.False(Get<DOTweenAnimation>("PausePanel").playing);
        Assert.False(Get<RCC_CarControllerV3>("Vehicle0").audioMuted);
    }

    [Fact]
    public void LevelButtonsOpenScenesPagesAndPanels() {
        // Closing the instruction panel by hand shows the bike controls just as StartGame does,
        // and the slider sets the SoundManager volume directly.
        Enter("Level 1", "tap Gui HintWindow_remove", "tap Gui ClosePanel InstructionPanel", "set MusicSlider 0.6");
        Assert.False(Shown("HintWindow"));
        Assert.False(Shown("InstructionPanel"));
        Assert.True(Shown("BikeControls"));
        Assert.Equal(0.6f, Get<AudioSource>("SoundManager").volume);
        Assert.Contains("url https://example.com", Do("tap UI OpenURL https://example.com"));
        Assert.Contains("url https://play.google.com/store/apps/details?id=com.example.bikestunts", Do("tap Gui Rate"));
        Do("tap Gui Pause");
        // Restart from the pause menu must reset the time scale, since pausing stops time.
        Assert.Contains("scene Game", Do("tap Gui Restart"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("scene LevelSelection", Do("tap Gui lavelSlection"));
        Assert.Contains("scene Main Menu", Do("level Level 1", "tap Gui MainMenu"));
        // The music volume chosen in the level is still on the slider in the main menu.
        Assert.Equal(0.6f, Get<Slider>("MusicSlider").value);
        Assert.Contains("scene Main Menu", Do("level Level 1", "tap Gui HomeButton"));
        Assert.Contains("scene MainMenu", Do("level Level 1", "tap UI OpenScene MainMenu"));
    }

    [Fact]
    public void WheelSpinsWithTheBikesSpeed() {
        // Next selects the second bike before entering, so Vehicle1 and its Wheel1 are the ones in
        // play.
        Do("tap Shop Next");
        Enter("Level 1", "wait 1");
        var wheel = Host.Find("Wheel1").transform;
        Assert.Equal(Quaternion.identity, wheel.rotation);
        Get<BikeControl>("Vehicle1").speed = 20;
        Do("wait 1");
        // A speed of 20 for one second turns the wheel 200° about x, which is 10° per unit of
        // speed per second. Rotated up vectors are compared instead of quaternions so that sign
        // and Euler forms of the same turn still match, and only y and z are checked because a
        // turn about x leaves x at zero.
        Vector3 turned = wheel.rotation * Vector3.up, expected = Quaternion.Euler(new Vector3(200, 0, 0)) * Vector3.up;
        Assert.Equal(expected.y, turned.y, 2);
        Assert.Equal(expected.z, turned.z, 2);
    }
}
