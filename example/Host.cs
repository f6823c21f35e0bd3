/*
 * Keeps a scripted session of the game running. Start resets the engine, the tap table and the
 * Facebook graph, then loads Splash; Run turns one typed line at a time into calls. Clicks go
 * through taps, which the Scenes builders fill with each button's action, so a name can only be
 * tapped once its scene has registered it and the object is active. Input is faked by setting
 * Input's press, position and release and then stepping Engine frames of Step seconds. Show reads
 * the active objects and the board back as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs frames of 1/60 s and turns the example's commands into input: wait, tap, hover, leave,
/// drag, net, focus and show.
/// </summary>
public static class Host
{
    /// <summary>
    /// One frame's length; Wait divides seconds by it, so one second is 60 frames.
    /// </summary>
    public const float Step = 1f / 60;
    /// <summary>
    /// Click actions keyed by object, filled by Scenes.Tap as each scene is built and emptied only
    /// by Start. Find searches only Engine.live, so entries for objects no longer listed there are
    /// not reached.
    /// </summary>
    public static readonly Dictionary<GameObject, Action> taps = new Dictionary<GameObject, Action>();

    /// <summary>
    /// A fresh run: everything cleared, the player's Facebook account set, the Splash scene loaded.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        taps.Clear();
        // Order matters: FB.Reset replaces friends and likedPages with new lists, so the player's
        // graph can only be set after it.
        FB.Reset();
        FB.userName = "Sam";
        FB.friends.Add(new Friend { id = "201", name = "Alex", score = 12 });
        FB.friends.Add(new Friend { id = "202", name = "Binh", score = 7 });
        FB.friends.Add(new Friend { id = "203", name = "Chris", score = 3 });
        // Scenes gives FacebookManager this same id as idFanpage, so a "me/likes/100200300" query
        // finds one liked page.
        FB.likedPages.Add(Scenes.fanPage);
        // A new Ads object, so its request and show counts start at zero for this run.
        Ads.Instance = new Ads();
        // The scene builders are registered under their names before the first Load asks for
        // "Splash".
        Scenes.Register();
        Engine.Load("Splash");
    }

    public static void Run(string line)
    {
        // Arguments are read by position after splitting on single spaces: "drag 2 3 up" gives row
        // 2, column 3 and dir "up". A blank line becomes the empty command and does nothing.
        string[] w = line.Trim().Split(' ');
        switch (w[0])
        {
            case "wait": Wait(float.Parse(w[1])); break;
            case "tap": Tap(w[1]); break;
            case "hover": Pointer(w[1], true); break;
            case "leave": Pointer(w[1], false); break;
            case "drag": Drag(int.Parse(w[1]), int.Parse(w[2]), w[3]); break;
            // "on" makes the network reachable over LAN; any other word makes it unreachable.
            case "net": Application.internetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
            case "focus": Focus(); break;
            // Show already ends every line with a newline.
            case "show": Console.Write(Show()); break;
            case "": break;
            default: Console.WriteLine("unknown command " + line); break;
        }
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds / Step, rounded with ties to even. wait 0.5 gives 30 frames;
        // wait 0.01 gives 0.6 and so 1 frame; wait 0.005 gives 0.3 and so none.
        for (int i = 0; i < Math.Round(seconds / Step); i++) Engine.Frame(Step);
    }

    public static GameObject Find(string name)
    {
        // A tappable object wins over others of the same name. The Game root's Music sound object
        // and the setting panel's Music toggle share a name, and only the toggle is in taps.
        // Inactive objects are never found.
        return Engine.live.FirstOrDefault(g => g.name == name && g.activeInHierarchy && taps.ContainsKey(g))
            ?? Engine.live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>
    /// Clicks the named element as its scene wires it; a Toggle flips first. Then one frame, in
    /// which the mouse button goes down and up.
    /// </summary>
    public static void Tap(string name)
    {
        GameObject g = Find(name);
        // Reached when the object is hidden, such as a button under a panel not shown yet, or when
        // nothing of that name was registered.
        if (g == null || !taps.ContainsKey(g))
        {
            Console.WriteLine("no " + name + " here");
            return;
        }
        Toggle toggle = g.GetComponent<Toggle>();
        // The toggle flips first, so the action reads the new isOn.
        if (toggle != null) toggle.isOn = !toggle.isOn;
        try
        {
            // An exception from the action is printed to the error stream and the run goes on. The
            // press, release and frame below still happen.
            taps[g]();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("Exception in " + name + ": " + e.Message);
        }
        // The click's press and release, off the board.
        Input.Press(new Vector3(-Camera.width, -Camera.height));
        Input.Release();
        Engine.Frame(Step);
    }

    static void Pointer(string name, bool enter)
    {
        GameObject g = Find(name);
        // An unknown name does nothing here, without the message Tap prints, and no frame passes.
        if (g == null) return;
        // Only objects with a pointer handler react, such as the Home buttons that Scenes.Hover
        // gives a Button.
        if (enter) g.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
        else g.GetComponent<IPointerExitHandler>()?.OnPointerExit(new PointerEventData());
    }

    /// <summary>
    /// Presses on a board cell away from its star and snake, moves half a unit over five frames,
    /// releases.
    /// </summary>
    static void Drag(int row, int col, string dir)
    {
        // Cells yields only active cells, so a board that is not active is skipped. A row and
        // column with no match make the drag do nothing.
        BoxController cell = Cells().FirstOrDefault(c => c.row == row && c.col == col);
        if (cell == null) return;
        // In Scenes.Tile the star's 0.3 collider and the snake's 0.2 colliders sit on the tile's
        // centre line, and the door sits at x 0.5. A press at (-0.35, 0.35) from the centre
        // touches none of them.
        Vector3 at = cell.transform.position + new Vector3(-0.35f, 0.35f);
        // Each step is 0.1 world units; any dir other than up, down or left moves right.
        Vector3 way = dir == "up" ? new Vector3(0, 0.1f) : dir == "down" ? new Vector3(0, -0.1f) : dir == "left" ? new Vector3(-0.1f, 0) : new Vector3(0.1f, 0);
        Input.Press(Camera.main.WorldToScreenPoint(at));
        Engine.Frame(Step);
        // One frame pressed in place, five moving frames ending 0.5 units away, then one frame
        // after the release: seven frames in all.
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(at + way * i);
            Engine.Frame(Step);
        }
        Input.Release();
        Engine.Frame(Step);
    }

    static void Focus()
    {
        // Every active object gets OnApplicationFocus(false) and then (true), as when the app
        // loses and regains focus; no frame passes.
        foreach (bool focus in new[] { false, true })
        {
            // The objects are listed again for each pass and copied with ToList, so handlers can
            // add or deactivate objects without breaking the loop. An object deactivated in the
            // false pass misses the true one.
            foreach (GameObject g in Engine.live.Where(g => g.activeInHierarchy).ToList()) Engine.Send(g, "OnApplicationFocus", focus);
        }
    }

    static IEnumerable<BoxController> Cells()
    {
        return Engine.live.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxController>()).Where(c => c != null);
    }

    /// <summary>
    /// The screen: the scene, then each active object that shows something with its path; on
    /// Main the board as rows of tile ids.
    /// </summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder("[" + Engine.sceneName + "] money " + PlayerPrefs.GetInt("Money") + "\n");
        foreach (GameObject g in Engine.live.Where(g => g.activeInHierarchy))
        {
            List<string> shown = new List<string>();
            Text text = g.GetComponent<Text>();
            // Newlines become spaces, so the title "Mercury\n-------------" prints as "Mercury
            // -------------".
            if (text != null) shown.Add("\"" + text.text.Replace("\n", " ") + "\"");
            Image image = g.GetComponent<Image>();
            if (image != null && image.sprite != null) shown.Add(image.sprite.name);
            SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
            // A disabled renderer, or one with no sprite, shows nothing, so the bare board cells
            // add no line.
            if (sprite != null && sprite.enabled && sprite.sprite != null) shown.Add(sprite.sprite.name);
            Toggle toggle = g.GetComponent<Toggle>();
            if (toggle != null) shown.Add(toggle.isOn ? "[x]" : "[ ]");
            // Scale is added only to objects already listed. "0.0#" prints 0.5 as "0.5", 1.25 as
            // "1.25" and 0 as "0.0".
            if (shown.Count > 0 && g.transform.localScale.x != 1) shown.Add("scale " + g.transform.localScale.x.ToString("0.0#"));
            if (shown.Count > 0) s.Append(Path(g.transform) + ": " + string.Join(" ", shown) + "\n");
        }
        // Rows come in order, and cells within a row by column. A cell holding a child prints the
        // Box id of its first child, and an empty cell prints ".", so an empty 4x4 board prints
        // four lines of ". . . .".
        foreach (IGrouping<int, BoxController> row in Cells().OrderBy(c => c.row).ThenBy(c => c.col).GroupBy(c => c.row))
        {
            s.Append(string.Join(" ", row.Select(c => c.transform.childCount > 0 ? c.transform.GetChild(0).GetComponent<Box>().numberID.ToString() : ".")) + "\n");
        }
        return s.ToString();
    }

    public static string Path(Transform t)
    {
        // Names are joined from the root down, such as "Facebook/NoConnection/CloseConnect".
        return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
    }
}
