using MadLevelManager;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests {
    [Fact]
    public void TimerShowsMinutesAndSecondsOrHours() {
        Engine.Reset();
        MadLevel.arguments = "0";
        var controller = new GameObject("GameController").AddComponent<GameController>();
        Assert.Equal("01:15", controller.convertToHHMMSS(75));
        Assert.Equal("01:02:05", controller.convertToHHMMSS(3725));
    }
}
