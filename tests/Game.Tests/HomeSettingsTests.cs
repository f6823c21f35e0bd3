/*
 * Checks what the home scene loads at startup and its settings and link buttons. Play.Server
 * starts a local TcpListener that serves control.json or the JSON it is given. Play's module
 * initializer sets http_proxy to that port, so the game's configuration request reaches this
 * server. The parsed result is read from GetJson.Instance.jsonItem, and the ad counters show that
 * the ads are requested once the configuration step has finished.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeSettingsTests
{
    /// <summary>
    /// Store URL that control.json supplies for the update section; the Update button is expected
    /// to open it.
    /// </summary>
    const string Store = "https://play.example/store/apps/details?id=com.example.roadpuzzle";

    /// <summary>
    /// The server only has to live through the startup wait. Stopping it in finally releases the
    /// fixed port even when startup throws, so the next test can bind it again.
    /// </summary>
    static void HomeWith(TcpListener server)
    {
        try
        {
            Play.Home();
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ConfigurationComesFromTheControlServerThenAdsAreAskedFor()
    {
        HomeWith(Play.Server());
        JsonDataItem item = GetJson.Instance.jsonItem;
        Assert.Equal(Store, item.updateStatus.url_store);
        Assert.Equal(20171012, item.updateStatus.version);
        Assert.Equal("fb-thumb-1", item.keyStatus.FACEBOOK_idThumbai);
        Assert.Equal(90, item.configAds.offset_time_show_popup);
        Assert.Equal("admob", item.adsNewNetwork.thumbnail);
        Assert.Equal(30, item.thumbnail_config.random_show_popup_hdv);
        Assert.Equal(new[] { "com.example.blockstack", "com.example.colorpipes" }, item.moreApps.Select(a => a.packageName));
        Assert.Equal("https://cdn.example/colorpipes/thumb.png", item.moreApps[1].thumbnail);
        // Exactly one interstitial and one banner are requested, and the banner is shown.
        Assert.Equal(new object[] { 1, 1, true }, new object[] { Ads.Instance.interstitialsAsked, Ads.Instance.bannersAsked, Ads.Instance.bannerShown });
    }

    [Fact]
    public void AMissingSectionOrServerLeavesThatPartEmptyAndAdsAreStillAskedFor()
    {
        JsonObject json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "control.json"))).AsObject();
        // Only the update section is removed, so url_store becomes null while moreApps still
        // parses its two entries.
        json.Remove("update");
        HomeWith(Play.Server(json.ToJsonString()));
        Assert.Null(GetJson.Instance.jsonItem.updateStatus.url_store);
        Assert.Equal(2, GetJson.Instance.jsonItem.moreApps.Length);

        // With no server running, moreApps stays null, yet the ads are still requested and the
        // banner is still shown.
        Play.Home();
        Assert.Null(GetJson.Instance.jsonItem.moreApps);
        Assert.Equal(1, Ads.Instance.interstitialsAsked);
        Assert.True(Ads.Instance.bannerShown);
        Host.Tap("Update");
        // With no store URL loaded, Update opens a null URL.
        Assert.Equal(new string[] { null }, Application.openedUrls);
    }

    static string[] Icons()
    {
        // Sprite names of the Sound and Music buttons, in that order.
        return new[] { Play.Find("SettingPanel/Sound").GetComponent<Image>().sprite.name, Play.Find("SettingPanel/Music").GetComponent<Image>().sprite.name };
    }

    [Fact]
    public void SoundAndMusicFlipTheirPrefsIconsAndMutesAcrossScenes()
    {
        Play.Home();
        Host.Tap("Setting");
        AudioControl audio = AudioControl.Instance;
        // By default both are off: the icons read off and the sources are muted.
        Assert.Equal(new[] { "sound-off", "music-off" }, Icons());
        Assert.True(audio.aumove.mute && audio.bg.mute);
        // Sound unmutes all four effect sources together but leaves the background source muted.
        Host.Tap("Sound");
        Assert.Equal(new[] { "sound-on", "music-off" }, Icons());
        Assert.False(audio.aucollstar.mute || audio.aumove.mute || audio.austar.mute || audio.auwin.mute);
        Assert.True(audio.bg.mute);
        Host.Tap("Music");
        Assert.False(audio.bg.mute);
        Host.Tap("Sound");
        Assert.True(audio.auwin.mute);
        // The prefs store the flags as 0 or 1, here sound off and music on.
        Assert.Equal(new[] { 0, 1 }, new[] { PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("soundbg") });
        // After leaving for the map and coming back, the icons are rebuilt from the stored prefs.
        Play.Do("tap ExitSetting", "tap Play", "tap Home", "tap Setting");
        Assert.Equal(new[] { "sound-off", "music-on" }, Icons());
    }

    [Fact]
    public void LinksOpenTheirUrlsHideTheAdPanelAndQuit()
    {
        HomeWith(Play.Server());
        Play.Do("tap Setting", "tap Rate", "tap ExitSetting", "tap MoreApps", "tap Update", "tap HideAds");
        // The URLs are recorded in tap order: Rate, then MoreApps, then Update. HideAds opens none
        // and removes AdsPanel.
        Assert.Equal(new[] { "market://details?id=///", "https://play.example/store/apps/developer?id=Example+Studio", Store }, Application.openedUrls);
        Assert.Null(Play.Find("AdsPanel"));
        Host.Tap("Quit");
        Assert.True(Application.quit);
    }
}
