/*
 * Checks the controls used inside a level, mostly on level 2: undo, hint, the shop, pause and its
 * panel, Next, and how often interstitials appear. Play.Board gives the board as text rows, so
 * whole layouts can be compared. Drags are written as "drag <num> <num> <direction>". In every
 * test where "drag 3 3 up" is made from level 2's start layout, that drag alone completes the
 * road.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InLevelTests
{
    /// <summary>
    /// Level 2's start layout as Play.Board renders it; comparing against it checks that the board
    /// is back at its start.
    /// </summary>
    const string Level2 = "5 0 0 0 2\n1 2 6 2 1\n4 7 1 . 3\n2 0 . 4 3\n8 . 8 8 8";

    /// <summary>
    /// Whether the first grandchild of that cell object is active; the tests use it as the star
    /// marker.
    /// </summary>
    static bool Star(int row, int col)
    {
        return Play.Find("Cell5-" + row + "-" + col).transform.GetChild(0).GetChild(0).gameObject.activeSelf;
    }

    [Fact]
    public void UndoRestoresTheBoardAndItsStarsMoveByMove()
    {
        Play.Level(2);
        // Undo with no moves made leaves the board unchanged.
        Play.Do("tap Undo");
        Assert.Equal(Level2, Play.Board());
        Play.Do("drag 3 1 down");
        string first = Play.Board();
        Play.Do("drag 3 3 left");
        // The star moves with its tile, and undoing the move puts it back on the tile's old cell.
        Assert.True(Star(3, 2));
        Play.Do("tap Undo");
        Assert.Equal(first, Play.Board());
        Assert.True(Star(3, 3));
        Play.Do("tap Undo");
        Assert.Equal(Level2, Play.Board());
        // Further undos once back at the start do nothing.
        Play.Do("tap Undo");
        Assert.Equal(Level2, Play.Board());
        // Once a drag completes the road and the win flag is set, undo no longer reverts it.
        Play.Do("drag 3 3 up", "tap Undo");
        Assert.True(ObjectManager.instance._chekWinmanager);
        Assert.NotEqual(Level2, Play.Board());
    }

    [Fact]
    public void HintTakesTwentyCoinsAndFlashesTheRoadInOrder()
    {
        Play.Level(2);
        // Two taps cost 20 coins in total (100 to 80), so the second tap takes nothing.
        Play.Do("tap Hint", "tap Hint");
        Assert.Equal(80, PlayerPrefs.GetInt("Money"));
        Assert.True(UIManager.instance.animdeincree.bools["hint"]);
        // Cells of level 2's hint road, as stored at index 1.
        int[] road = ManagerGame.instance.arrhintpoint[1];
        List<int> shown = new List<int>();
        List<int> frames = new List<int>();
        // Steps single frames and records the frame on which each road cell's renderer turns on.
        for (int frame = 0; frame < 150; frame++)
        {
            Host.Wait(Host.Step);
            foreach (int cell in road.Where(c => !shown.Contains(c) && ObjectManager.instance.arraybox[c].GetComponent<SpriteRenderer>().enabled))
            {
                shown.Add(cell);
                frames.Add(frame);
            }
        }
        Assert.Equal(road, shown);
        // Pairs each frame with the one before it. For example, frames 0, 9 and 18 give gaps of 9
        // and 9, so each cell must appear 8 to 10 frames after the previous one.
        Assert.All(frames.Skip(1).Zip(frames), f => Assert.InRange(f.First - f.Second, 8, 10));
        Assert.False(UIManager.instance.animdeincree.bools["hint"]);
        Play.Do("drag 0 0 right");
        // Any move hides the hint road again.
        Assert.DoesNotContain(road, c => ObjectManager.instance.arraybox[c].GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void HintWithoutCoinsOpensTheShopWhichBlocksTheBoard()
    {
        Play.Level(2);
        // 19 coins is one short of the hint price, so tapping Hint charges nothing and opens the
        // shop.
        PlayerPrefs.SetInt("Money", 19);
        Play.Do("tap Hint");
        Assert.Equal(19, PlayerPrefs.GetInt("Money"));
        Assert.NotNull(Play.Find("ShopPanel"));
        // While the shop is open, drags do not move the board.
        Play.Do("drag 3 3 up");
        Assert.Equal(Level2, Play.Board());
        Play.Do("tap ExitShop", "tap Shop");
        Assert.NotNull(Play.Find("ShopPanel"));
        // Once the solving drag has started the win, the Shop button no longer opens the panel.
        Play.Do("tap ExitShop", "drag 3 3 up", "tap Shop");
        Assert.Null(Play.Find("ShopPanel"));
        // Back on the home scene after the win, Shop opens the panel again.
        Play.Do("wait 15", "tap WinHome", "tap Shop");
        Assert.NotNull(Play.Find("ShopPanel"));
        Play.Do("tap ExitShop");
        Assert.Null(Play.Find("ShopPanel"));
    }

    [Fact]
    public void PauseFreezesTheLevelAndItsPanelLeadsAway()
    {
        Play.Level(2);
        Play.Do("drag 3 1 down", "tap Pause");
        // While paused, the head's position stays fixed; after Resume it moves on within half a
        // second.
        Vector3 head = Play.Find("Head").transform.localPosition;
        Play.Do("wait 1");
        Assert.Equal(head, Play.Find("Head").transform.localPosition);
        Play.Do("tap Resume", "wait 0.5");
        Assert.NotEqual(head, Play.Find("Head").transform.localPosition);
        Play.Do("tap Pause", "tap Replay");
        Assert.Equal(Level2, Play.Board());
        // Next moves to level 3, where two drags solve it.
        Play.Do("tap Pause", "tap Next", "drag 3 1 up", "drag 1 3 down", "wait 12");
        Assert.Equal(3, ManagerGame.instance.levelcurrent);
        Assert.NotNull(Play.Find("WinPanel"));
        // Pause has no effect while the win panel is up.
        Play.Do("tap Pause");
        Assert.Null(Play.Find("PausePanel"));
        Play.Do("tap WinReplay", "tap Pause", "tap SelectLV");
        Assert.Equal("SelectLevel", Engine.sceneName);
        Play.Do("tap Level3", "tap Pause", "tap Home");
        Assert.Equal("Home", Engine.sceneName);
        // After leaving through the pause panel, time runs at normal speed again.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextAfterTheLastLevelGoesHome()
    {
        // Level 60 is the last of the 60 loaded levels, so Next goes home instead of to another
        // level.
        Play.Level(60);
        Play.Do("tap Pause", "tap Next");
        Assert.Equal("Home", Engine.sceneName);
    }

    [Fact]
    public void WinPanelShowsAnInterstitialOnlyNinetySecondsAfterTheLast()
    {
        Play.Level(2);
        // The first win shows an interstitial.
        Play.Do("drag 3 3 up", "wait 12", "tap WinReplay");
        Assert.Equal(1, Ads.Instance.interstitialsShown);
        Play.Do("drag 3 3 up", "wait 12", "tap WinNext");
        // A second win shortly after shows none.
        Assert.Equal(1, Ads.Instance.interstitialsShown);
        Assert.Equal(3, ManagerGame.instance.levelcurrent);
        Play.Do("wait 70", "tap Pause", "tap Home");
        Assert.Equal(1, Ads.Instance.interstitialsShown);
        // With about 94 seconds of waits since the first ad, this win shows the second one. Three
        // requests were made in all for two shows.
        Play.Do("tap Play", "tap Level2", "drag 3 3 up", "wait 12", "tap WinHome");
        Assert.Equal(2, Ads.Instance.interstitialsShown);
        Assert.Equal(3, Ads.Instance.interstitialsAsked);
    }
}
