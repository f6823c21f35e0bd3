/*
 * Checks the level map, playing a level to its win, the first-level tutorial, roads that run off
 * the board, and the scoring rules on replay. The map is driven through the lvcurent and starlvN
 * prefs, and results are read back from sprite names, texts, ObjectManager fields and prefs.
 * Across the shown tests, score equals the sum of the stored best stars.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Sprite name of the active Image whose path ends with path.
    /// </summary>
    static string Sprite(string path)
    {
        return Play.Find(path).GetComponent<Image>().sprite.name;
    }

    /// <summary>
    /// Text of the active Text whose path ends with path.
    /// </summary>
    static string Text(string path)
    {
        return Play.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void MapShowsProgressPagesAndOpensOnlyUnlockedLevels()
    {
        Play.Home();
        // Progress reaching level 2 unlocks levels 1 and 2, and level 1 shows two stars.
        PlayerPrefs.SetInt("lvcurent", 2);
        PlayerPrefs.SetInt("starlv1", 2);
        Host.Tap("Play");
        Host.Wait(0.1f);
        Assert.Equal(new[] { "digit1", "level-open", "stars2" }, new[] { Sprite("Page1/Content/Level1/Digits/Digit2"), Sprite("Page1/Content/Level1"), Sprite("Page1/Content/Level1/Stars") });
        Assert.Equal(new[] { "digit1-locked", "digit2-locked", "level-locked" }, new[] { Sprite("Page1/Content/Level12/Digits/Digit1"), Sprite("Page1/Content/Level12/Digits/Digit2"), Sprite("Page1/Content/Level12") });
        // Level 3 has no stars stored, so no Stars object is shown for it.
        Assert.Null(Play.Find("Page1/Content/Level3/Stars"));
        Assert.Equal(new[] { "1/8", "100", "100" }, new[] { Text("Map/Page"), Text("Map/Money"), Text("Map/Money2") });
        // A locked level ignores the tap, and the map stays open.
        Host.Tap("Level3");
        Assert.Equal("SelectLevel", Engine.sceneName);

        Host.Tap("NextPage");
        // After the one-second slide, page 2 sits at the screen's horizontal centre.
        Host.Wait(1);
        Assert.Equal("Venus\n-------------", Text("Page2/Title"));
        Assert.Equal(Camera.width / 2, Play.Find("Page2").transform.position.x, 0);
        Assert.Equal(new[] { "2/8", "level-locked" }, new[] { Text("Map/Page"), Sprite("Page2/Content/Level1") });
        Host.Tap("NextPage");
        // Checked straight after another NextPage tap, with no wait, the counter still reads 2/8.
        Assert.Equal("2/8", Text("Map/Page"));
        Host.Tap("PrevPage");
        Host.Wait(1);
        Assert.Equal("Mercury\n-------------", Text("Page1/Title"));
        Assert.Equal(Camera.width / 2, Play.Find("Page1").transform.position.x, 0);
        // An unlocked level opens the Main scene with that level loaded.
        Host.Tap("Level2");
        Assert.Equal("Main", Engine.sceneName);
        Assert.Equal(2, ManagerGame.instance.levelcurrent);
    }

    [Fact]
    public void MapOpensOnThePageAndRowOfTheFurthestLevel()
    {
        Play.Home();
        // Progress at level 38 opens the map on the page holding it, where it appears as Level8.
        PlayerPrefs.SetInt("lvcurent", 38);
        Host.Tap("Play");
        Host.Tap("Level8");
        Assert.Equal(38, ManagerGame.instance.levelcurrent);
        Host.Tap("Pause");
        Host.Tap("SelectLV");
        // Coming back to the map, the page's content is scrolled to the furthest level's row, two
        // rows of 142 units down.
        Assert.Equal(2 * 142, Play.Find("Page1/Content").transform.localPosition.y);
    }

    [Fact]
    public void SolvingALevelSendsTheSnakeAlongTheRoadToTheWinPanel()
    {
        Play.Level(2);
        Assert.Null(Play.Find("Board4"));
        Assert.Equal("5 0 0 0 2\n1 2 6 2 1\n4 7 1 . 3\n2 0 . 4 3\n8 . 8 8 8", Play.Board());
        // These drags do not complete a road, so no move sound plays, Gdir stays empty and there
        // is no win.
        Play.Do("drag 0 0 right", "drag 4 0 right", "drag 1 2 down");
        Assert.Equal(0, AudioControl.Instance.aumove.plays);
        Assert.Empty(ObjectManager.instance.Gdir);
        Assert.False(ObjectManager.instance._chekWinmanager);
        // The completing drag plays the move sound once and sets the win flag; the body then moves
        // along the road.
        Play.Do("drag 3 3 up");
        Assert.Equal(1, AudioControl.Instance.aumove.plays);
        Assert.True(ObjectManager.instance._chekWinmanager);
        Vector3 body = Play.Find("Body3").transform.position;
        Host.Wait(2);
        Assert.NotEqual(body, Play.Find("Body3").transform.position);
        Host.Wait(10);
        // After the run, the board shows the road's cells cleared to dots.
        Assert.Equal("5 0 0 0 2\n1 . 6 2 1\n4 7 . 4 3\n. . . . .\n. . . . .", Play.Board());
        Assert.Equal(3, ObjectManager.instance.numberstar);
        Assert.Equal(1, AudioControl.Instance.auwin.plays);
        Assert.Equal("+ 3", Text("WinPanel/StarsWon"));
        Assert.Equal("star", Sprite("WinPanel/Star3"));
        // Progress goes on to level 3 and level 2 stores 3 stars. Score 4 is level 1's 1 star, set
        // by Play.Level, plus level 2's 3.
        Assert.Equal(new[] { 3, 3, 4 }, new[] { PlayerPrefs.GetInt("lvcurent"), PlayerPrefs.GetInt("starlv2"), PlayerPrefs.GetInt("score") });
    }

    [Fact]
    public void TutorialLocksTheBoardUntilItsLastPageThenOnlyItsTileMoves()
    {
        Play.Home();
        Host.Tap("Play");
        Host.Tap("Level1");
        Assert.Null(Play.Find("Board5"));
        Assert.Equal("Used to restore a step while playing", Text("TutorialPanel/Guide"));
        string board = Play.Board();
        // Drags are ignored until the tutorial reaches its last page.
        Play.Do("drag 2 1 down", "tap Tutorial", "drag 2 1 down");
        Assert.Equal("Used to indicate the correct path ( 20$ for one use )", Text("TutorialPanel/Guide"));
        Assert.Equal(board, Play.Board());
        // After the last page, only the tutorial's tile moves. Hint and Undo change nothing and
        // cost nothing, so the coins stay at 100 and the hand prompt stays up.
        Play.Do("tap Tutorial", "drag 3 2 left", "tap Hint", "tap Undo");
        Assert.Null(Play.Find("TutorialPanel"));
        Assert.True(ManagerGame.instance.handtutorial.activeSelf);
        Assert.Equal(board, Play.Board());
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        // Dragging the tutorial tile hides the hand and solves the level.
        Play.Do("drag 2 1 down");
        Assert.False(ManagerGame.instance.handtutorial.activeSelf);
        Host.Wait(6);
        Assert.Equal("+ 3", Text("WinPanel/StarsWon"));
        Host.Tap("WinNext");
        Assert.Equal(2, ManagerGame.instance.levelcurrent);
        // Once level 1 is done, level 2 opens with no tutorial.
        Assert.Null(Play.Find("TutorialPanel"));
    }

    [Fact]
    public void ARoadRunningOffTheBoardEdgeIsBroken()
    {
        Play.Level(23);
        Play.Do("drag 1 1 up", "drag 1 0 right", "drag 2 0 up", "drag 3 0 up", "drag 3 1 left", "drag 3 2 left", "drag 3 3 left", "drag 2 3 down", "drag 1 3 down", "drag 0 3 down");
        // The start's road runs right off row 1 into the goal's row.
        Assert.Equal("5 1 0 .\n4 1 6 0\n0 7 8 2\n1 2 3 3", Play.Board());
        // Even with every tile placed, the broken road gives no win and no directions.
        Assert.False(ObjectManager.instance._chekWinmanager);
        Assert.Empty(ObjectManager.instance.Gdir);

        Play.Level(19);
        Play.Do("drag 1 0 right");
        // The start's road runs down off the bottom row.
        Assert.Equal("5 0 7 8\n. 4 2 8\n8 4 4 2\n2 6 2 3", Play.Board());
        Assert.False(ObjectManager.instance._chekWinmanager);
        Assert.Empty(ObjectManager.instance.Gdir);
    }

    [Fact]
    public void ReplayKeepsProgressAndTheBestStarsAndCountsOnlyTheStarsPassed()
    {
        Play.Level(8);
        // Progress is already past level 8, which stores 3 best stars.
        PlayerPrefs.SetInt("lvcurent", 12);
        PlayerPrefs.SetInt("starlv8", 3);
        Play.Do("drag 0 2 right", "drag 1 2 up", "drag 1 3 left", "drag 1 4 left", "wait 15");
        // Only two stars lie on the road taken, so two are counted and shown.
        Assert.Equal(2, ObjectManager.instance.numberstar);
        Assert.Equal("+ 2", Text("WinPanel/StarsWon"));
        // Progress stays at 12, the best of 3 stars is kept, and score stays 4 (1 for level 1 plus
        // 3 for level 8).
        Assert.Equal(new[] { 12, 3, 4 }, new[] { PlayerPrefs.GetInt("lvcurent"), PlayerPrefs.GetInt("starlv8"), PlayerPrefs.GetInt("score") });
    }
}
