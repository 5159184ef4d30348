/*
 * Drives the menu, showroom and shop screens through typed commands after a fresh launch and
 * checks coins, volume, the exit and rate windows, the tutorial, the showroom motion and bike
 * buying. The balance starts at zero in each test, so the coin labels show exactly what a test
 * adds or spends. Shop browsing wraps, going back from Bike0 to Bike4. Orbit measures how far the
 * main camera circles the origin during one command.
 */
using System;
using System.Linq;
using SIS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {
    /// <summary>
    /// This is the output line expected from every rate action that opens the store page.
    /// </summary>
    const string StorePage = "url https://play.google.com/store/apps/details?id=com.example.bikestunts";

    [Fact]
    public void LaunchStoresTheFirstBikeAndOpensTheMenu() {
        // Only the scene lines logged during launch are compared, and they must come in this
        // order.
        Assert.Equal(new[] { "scene Loading", "scene Main Scene" }, launch.Where(l => l.StartsWith("scene")));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentBike"));
        Assert.True(Shown("Menu"));
    }

    [Fact]
    public void MenuShowsCoinsKeepsTheVolumeAndMutes() {
        PlayerData.AddCurrency(250);
        // Coins is read only after a zero-length wait, so the label is expected to update on a
        // later tick rather than at once.
        Do("wait 0");
        Assert.Equal("250", Text("Coins"));
        Assert.Equal(0.4f, Get<Slider>("MusicSlider").value);
        // The slider starts at 0.4, and the value set in the menu survives going through the
        // shop's home button.
        Do("set MusicSlider 0.7", "tap Shop HomeButton");
        Assert.Equal(0.7f, Get<Slider>("MusicSlider").value);
        Assert.Equal(0.7f, Get<AudioSource>("SoundManager").volume);
        // Volume_Button toggles between AudioListener volume 0 and 1 and swaps the button's sprite
        // to match.
        Assert.Contains("sound Touch", Do("tap Menu Volume_Button"));
        Assert.Equal("VolumeOff", Get<Image>("VolumeButton").sprite.name);
        Assert.Equal(0, AudioListener.volume);
        Do("tap Menu Volume_Button");
        Assert.Equal("VolumeOn", Get<Image>("VolumeButton").sprite.name);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void ExitGoesThroughTheRateWindow() {
        // Escape opens the rate window first, and RateLater then moves on to the exit window.
        Do("key Escape");
        Assert.True(Shown("RateWindow"));
        Do("tap Menu RateLater");
        Assert.False(Shown("RateWindow"));
        Assert.True(Shown("ExitWindow"));
        Do("tap Menu ExitLater");
        Assert.False(Shown("ExitWindow"));
        // RateNow opens the store page and leaves the exit window on screen.
        Assert.Contains(StorePage, Do("tap Menu Exit", "tap Menu RateNow"));
        Assert.True(Shown("ExitWindow"));
        Assert.Contains(StorePage, Do("tap Menu Rate"));
        Assert.Contains("url https://play.google.com/store/apps/dev?id=0000000000000000000", Do("tap Menu More"));
        Assert.Contains("quit", Do("tap Menu ExitNow"));
    }

    [Fact]
    public void TutorialShowsUntilDisabled() {
        Do("tap Shop HomeButton");
        // The tutorial replaces Select on the home screen until DisableTutorial is tapped.
        Assert.True(Shown("Tutorial"));
        Assert.False(Shown("Select"));
        Do("tap Menu DisableTutorial", "tap Shop HomeButton");
        Assert.False(Shown("Tutorial"));
        Assert.True(Shown("Select"));
    }

    [Fact]
    public void ShowroomSpinsAndTheCameraOrbitsFasterWhileDragged() {
        var bike = Host.Find("ShowroomBike").transform;
        var facing = bike.rotation;
        var camera = Get<Camera>("MainCamera");
        // Left alone, the camera orbits and the bike turns while the field of view stays at 60.
        float alone = Orbit("wait 1");
        Assert.NotEqual(facing, bike.rotation);
        Assert.Equal(60, camera.fieldOfView, 1);
        // Dragging must orbit more than ten times faster than idling and narrow the view to 50–55;
        // the view then widens back past 58 within 2 seconds.
        Assert.True(Orbit("drag 0.5 1") > 10 * alone);
        Assert.InRange(camera.fieldOfView, 50, 55);
        Do("wait 2");
        Assert.True(camera.fieldOfView > 58);
        EventSystem.current.pointerOverUI = true;
        // With the pointer over UI the drag is ignored and the orbit stays close to its idle rate.
        Assert.True(Orbit("drag 0.5 1") < 2 * alone);
    }

    static float Orbit(string command) {
        // Atan2(x, z) gives the camera's heading around the origin in the horizontal plane,
        // converted to degrees.
        float Angle() { var p = Host.Find("MainCamera").transform.position; return MathF.Atan2(p.x, p.z) * 180 / MathF.PI; }
        float before = Angle();
        Do(command);
        return Angle() - before;
    }

    [Fact]
    public void ShopBrowsingWrapsAndShowsPriceOrFree() {
        Assert.Equal("Free", Text("Price"));
        Do("tap Shop Next", "wait 1.5");
        Assert.Equal("Bike1", Get<Image>("BikeImage").sprite.name);
        Assert.Equal("$ 500", Text("Price"));
        Assert.True(Shown("BuyButton"));
        Assert.False(Shown("PlayButton"));
        // The second bike is priced at 500 and has a power bar filled to 0.3.
        Assert.Equal(0.3f, Get<Image>("PowerBar").fillAmount);
        Do("tap Shop Prev", "tap Shop Prev");
        Assert.Equal("Bike4", Get<Image>("BikeImage").sprite.name);
        Assert.Equal("$ 3000", Text("Price"));
        Do("tap Shop Next");
        Assert.Equal("Bike0", Get<Image>("BikeImage").sprite.name);
        // A bike that is free after a wrap shows " Free" with a leading space, unlike the "Free"
        // shown at launch.
        Assert.Equal(" Free", Text("Price"));
        Assert.True(Shown("PlayButton"));
        Assert.False(Shown("BuyButton"));
    }

    [Fact]
    public void BuyingPaysAndOwnsTheBikeOrSaysNotEnough() {
        PlayerData.AddCurrency(600);
        Do("tap Shop Next", "tap Shop ItemShow");
        Assert.True(Shown("BuyConfirmation"));
        Do("tap Shop No_Buy");
        Assert.False(Shown("BuyConfirmation"));
        // With 600 coins the 500-coin bike is bought, leaving 100.
        Do("tap Shop ItemShow", "tap Shop Buy_item");
        Assert.Equal("100", Text("Coins"));
        Assert.False(Shown("BuyConfirmation"));
        Do("tap Shop Next", "tap Shop Prev");
        // The bought bike now shows as free and offers Play instead of Buy.
        Assert.Equal(" Free", Text("Price"));
        Assert.True(Shown("PlayButton"));
        Assert.False(Shown("BuyButton"));
        Do("tap Shop Next", "tap Shop ItemShow");
        // The next bike costs more than the 100 left, so NotEnough opens instead of the
        // confirmation and no coins are taken.
        Assert.True(Shown("NotEnough"));
        Assert.False(Shown("BuyConfirmation"));
        Assert.Equal("100", Text("Coins"));
    }

    [Fact]
    public void VideosPayCoinsAndUnlockEveryBikeAtTheCount() {
        // Video type 1 pays 100 coins; video type 2 only adds to the watch count and pays nothing.
        Do("tap Shop Next", "tap Shop ItemShow", "tap Shop WatchVideo 1", "wait 0");
        Assert.Equal("100", Text("Coins"));
        Assert.False(Shown("NotEnough"));
        for (int i = 1; i < 5; i++) Do("tap Shop WatchVideo 2", "wait 0");
        Assert.Equal("4", Text("AdsWatched"));
        Assert.False(Shown("AllBikesUnlocked"));
        Assert.True(Shown("WatchVideosForAllBikes"));
        // The fifth type 2 video unlocks every bike and hides the offer to watch more.
        Do("tap Shop WatchVideo 2", "wait 0");
        Assert.True(Shown("AllBikesUnlocked"));
        Assert.False(Shown("WatchVideosForAllBikes"));
        Do("tap Shop Next");
        Assert.Equal(" Free", Text("Price"));
        Assert.Equal("100", Text("Coins"));
    }

    [Fact]
    public void InAppPurchasesAnswerUnpaidUntilBought() {
        // An in-app purchase that has not been paid only logs and changes nothing; once DBManager
        // records the unlock-all purchase, the bikes become free.
        Assert.Contains("log purchase of no_ads not paid", Do("tap Shop RemoveAds"));
        Do("tap Shop UnlockAllBikes", "wait 0", "tap Shop Next");
        Assert.Equal("$ 500", Text("Price"));
        DBManager.SetPurchase("unlockallbikes");
        Do("wait 0", "tap Shop Next");
        Assert.Equal(" Free", Text("Price"));
        Assert.False(Shown("WatchVideosForAllBikes"));
    }
}
