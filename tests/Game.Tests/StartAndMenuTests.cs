/*
 * Checks the splash-to-home start and the home menu. After about three seconds the splash moves to
 * Home. The ManagerGame instance made at start is kept across scenes and holds the loaded levels
 * and hint roads. The menu tests open and close panels and check how hovered buttons grow and
 * shrink.
 */
using UnityEngine;
using Xunit;

public class StartAndMenuTests
{
    [Fact]
    public void SplashWaitsThreeSecondsThenHomeWithTheGameRootMadeOnce()
    {
        Host.Start();
        // At 2.9 seconds the splash is still up; by 3.1 seconds Home has loaded.
        Host.Wait(2.9f);
        Assert.Equal("Splash", Engine.sceneName);
        ManagerGame manager = ManagerGame.instance;
        Host.Wait(0.2f);
        Assert.Equal("Home", Engine.sceneName);
        // The same manager instance survives the scene change.
        Assert.Same(manager, ManagerGame.instance);
        Assert.NotNull(AudioControl.Instance);
        Assert.NotNull(GetJson.Instance.JsonData);
        Assert.Equal(60, manager.arrlv.Count);
        Assert.Equal(60, manager.arrhintpoint.Count);
        // A fresh start stores progress at level 1, score 0 and 100 coins.
        Assert.Equal(new[] { 1, 0, 100 }, new[] { PlayerPrefs.GetInt("lvcurent"), PlayerPrefs.GetInt("score"), PlayerPrefs.GetInt("Money") });
    }

    [Fact]
    public void HomeMenuOpensPanelsTheMapAndGrowsHoveredButtons()
    {
        Play.Home();
        GameObject setting = Play.Find("SettingPanel");
        Assert.Null(setting);
        Host.Tap("Setting");
        setting = Play.Find("SettingPanel");
        Assert.True(setting.GetComponent<Animator>().enabled);
        Host.Tap("ExitSetting");
        // Exit deactivates the panel, and Play.Find skips inactive objects, so the reference kept
        // earlier is what shows this.
        Assert.False(setting.activeSelf);
        Host.Tap("Cup");
        Assert.NotNull(Play.Find("CupPanel"));
        Host.Tap("ExitCup");
        Assert.Null(Play.Find("CupPanel"));

        Play.Do("hover Play");
        // Hovering scales a button to 1.1, and leaving it returns it to 1.
        Assert.Equal(1.1f, Host.Find("Play").transform.localScale.x, 3);
        Play.Do("leave Play");
        Assert.Equal(1f, Host.Find("Play").transform.localScale.y, 3);
        Play.Do("hover Play", "tap Setting");
        // A tap elsewhere while hovering also resets the scale.
        Assert.Equal(1f, Host.Find("Play").transform.localScale.x, 3);

        Host.Tap("Play");
        Assert.Equal("SelectLevel", Engine.sceneName);
    }
}
