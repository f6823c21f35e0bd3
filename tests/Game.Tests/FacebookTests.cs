/*
 * Checks the game's social features from the home scene: the leaderboard, sharing, friend invites,
 * liking the fan page, offline handling and the purchase reward. Each test starts with Play.Home
 * and taps buttons by object name. It then checks live objects, the PlayerPrefs coin and timestamp
 * keys, and the lists the FB class records (shared, friends, likedPages). Coins start at 100, so
 * each reward shows as a fixed step up from that value.
 */
using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FacebookTests
{
    /// <summary>
    /// Returns the texts of active objects named child whose transform path contains content, in
    /// the order Engine.live yields them, so an equality check against an array also checks the
    /// order on screen.
    /// </summary>
    static string[] Listed(string content, string child)
    {
        return Engine.live.Where(g => g.activeInHierarchy && g.name == child && Host.Path(g.transform).Contains(content)).Select(g => g.GetComponent<Text>().text).ToArray();
    }

    /// <summary>
    /// True when an active object's path ends with name, because Play.Find matches the path suffix.
    /// </summary>
    static bool Shown(string name)
    {
        return Play.Find(name) != null;
    }

    [Fact]
    public void LeaderboardPostsTheScoreAndListsTheTopScoresWithBadges()
    {
        Play.Home();
        // The score is set before the leaderboard opens, so the 9 shows up in the posted list,
        // sorted in descending order between 12 and 7.
        PlayerPrefs.SetInt("score", 9);
        Host.Tap("Leaderboard");
        Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
        Assert.Equal(new[] { "Alex", "Sam", "Binh", "Chris" }, Listed("LeaderboardPanel", "Name"));
        Assert.Equal(new[] { "12", "9", "7", "3" }, Listed("LeaderboardPanel", "Score"));
        // Four rows but only three Rank badges, so only the top three places get one.
        Assert.Equal(3, Engine.live.Count(g => g.activeInHierarchy && g.name.StartsWith("Rank")));
        Host.Tap("CloseLeaderboard");
        Assert.False(Shown("LeaderboardPanel"));
        // Closing destroys the tagged row objects rather than only hiding the panel.
        Assert.Empty(GameObject.FindGameObjectsWithTag("FriendLeaderBoard"));
    }

    [Fact]
    public void ShareRewardsOnceEveryEightHours()
    {
        Play.Home();
        Host.Tap("Share");
        // The first share adds 50 coins, taking 100 to 150.
        Assert.Equal(150, PlayerPrefs.GetInt("Money"));
        Assert.True(Shown("MoneyEffect2"));
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", FB.shared.Single());
        Host.Tap("Share");
        // The share made moments earlier leaves just under 8 hours of cooldown, which the message
        // rounds down to 7h 59m.
        Assert.StartsWith("Try again after 7h 59m", Play.Find("DialogPanel/Message").GetComponent<Text>().text);
        Assert.Equal(150, PlayerPrefs.GetInt("Money"));

        // The last share is moved to 8 hours and 1 second ago, so the cooldown has passed and the
        // next share pays again, taking 150 to 200.
        PlayerPrefs.SetString("timeShare", DateTime.Now.AddHours(-8).AddSeconds(-1).ToString());
        // The cooldown dialog from the previous tap has to be closed before Share can be tapped
        // again.
        Play.Do("tap CloseDialog", "tap Share");
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        // A share 2 seconds short of 8 hours ago is still inside the cooldown, so no coins are
        // given and the dialog shows again.
        PlayerPrefs.SetString("timeShare", DateTime.Now.AddHours(-8).AddSeconds(2).ToString());
        Host.Tap("Share");
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.True(Shown("DialogPanel"));
    }

    [Fact]
    public void InviteRewardsEachTickedFriendAndLeavesThemOutForTheDay()
    {
        Play.Home();
        // Sending with nothing ticked gives no coins, and the panel stays open with all three
        // friends listed.
        Play.Do("tap Invite", "tap SendInvite");
        Assert.Equal(new[] { "Alex", "Binh", "Chris" }, Listed("InvitePanel", "Name"));
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        Play.Do("tap TickAll");
        Assert.All(Engine.live.Where(g => g.name == "Toggle" && g.activeInHierarchy), g => Assert.True(g.GetComponent<Toggle>().isOn));
        Play.Do("tap SendInvite");
        // Each ticked friend earns 1 coin, so three friends take 100 to 103, and the effect shows
        // the count.
        Assert.Equal(103, PlayerPrefs.GetInt("Money"));
        Assert.Equal("3", Play.Find("MoneyEffect1/InviteCount").GetComponent<Text>().text);
        Assert.False(Shown("InvitePanel"));
        Play.Do("tap Invite");
        Assert.Empty(Listed("InvitePanel", "Name"));

        // The day's invited friends are kept in the dataToJson pref. Restoring it after a fresh
        // start shows that the exclusion comes from that saved list.
        string saved = PlayerPrefs.GetString("dataToJson");
        Play.Home();
        PlayerPrefs.SetString("dataToJson", saved);
        Play.Do("tap Play", "tap Home", "tap Invite");
        Assert.Empty(Listed("InvitePanel", "Name"));

        Play.Home();
        // With an empty friend list the panel still opens and the Loading indicator is cleared.
        FB.friends.Clear();
        Play.Do("tap Invite");
        Assert.True(Shown("InvitePanel"));
        Assert.False(Shown("Loading"));
    }

    [Fact]
    public void ACancelledInviteKeepsTheFriendsInvitedEarlierToday()
    {
        Play.Home();
        DateTime now = DateTime.Now;
        // Seeds Alex as already invited, using the day-month-year-hour stamp format for the
        // current hour.
        PlayerPrefs.SetString("dataToJson", "{\"data\":[{\"name\":\"Alex\",\"dayRequest\":\"" + now.Day + "-" + now.Month + "-" + now.Year + "-" + now.Hour + "\"}]}");
        Play.Do("tap Invite", "tap SendInvite", "tap TickAll", "tap SendInvite");
        // Only Binh and Chris can be ticked, so 2 coins are paid (100 to 102), and Alex stays in
        // the saved list beside them.
        Assert.Equal(102, PlayerPrefs.GetInt("Money"));
        Assert.Contains("Alex", PlayerPrefs.GetString("dataToJson"));
    }

    [Fact]
    public void AnInviteListFromAnEarlierDayIsResetAtStart()
    {
        Play.Home();
        DateTime day = DateTime.Now.AddDays(-1);
        // The same stamp dated yesterday; passing through Play and Home reloads the saved list and
        // drops the stale entry.
        PlayerPrefs.SetString("dataToJson", "{\"data\":[{\"name\":\"Alex\",\"dayRequest\":\"" + day.Day + "-" + day.Month + "-" + day.Year + "-" + day.Hour + "\"}]}");
        Play.Do("tap Play", "tap Home", "tap Invite");
        Assert.Equal(new[] { "Alex", "Binh", "Chris" }, Listed("InvitePanel", "Name"));
        // After the reset the saved list holds this fixed entry, and all three friends can be
        // invited again.
        Assert.Contains("1-1-2001-1", PlayerPrefs.GetString("dataToJson"));
    }

    [Fact]
    public void LikingThePageRewardsOnceAfterFocusReturns()
    {
        Play.Home();
        // Focus returning does not pay at once: 0.5 seconds later the coins are still 100, and 1
        // second after that they reach 200.
        Play.Do("tap Like", "focus", "wait 0.5");
        Assert.Equal(new[] { "https://www.facebook.com/" + Scenes.fanPage }, Application.openedUrls);
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        Play.Do("wait 1");
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.True(Shown("MoneyEffect3"));
        // A second like pays nothing more.
        Play.Do("tap Like", "focus", "wait 2");
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));

        Play.Home();
        // A fresh start puts Money back at 100. With the page missing from likedPages, returning
        // focus gives no reward.
        FB.likedPages.Clear();
        Play.Do("tap Like", "focus", "wait 2");
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void WithoutInternetEachFacebookButtonShowsTheNoConnectionPanel()
    {
        Play.Home();
        Play.Do("net off");
        // Each button is checked in turn. The panel must be closed before the next tap, and the
        // button name labels any failure.
        foreach (string button in new[] { "Leaderboard", "Share", "Invite", "Like" })
        {
            Host.Tap(button);
            Assert.True(Shown("NoConnection"), button);
            Host.Tap("CloseConnect");
            Assert.False(Shown("NoConnection"));
        }
        Assert.False(FB.IsLoggedIn);
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void PurchaseRewardAddsFiftyCoinsWithTheEffect()
    {
        Play.Home();
        // Calls the purchase callback directly; it adds 50 coins (100 to 150) and plays the first
        // money effect.
        Play.Find("Facebook").GetComponent<FacebookManager>().InAppSuccess();
        Assert.Equal(150, PlayerPrefs.GetInt("Money"));
        Assert.True(Shown("MoneyEffect0"));
    }
}
