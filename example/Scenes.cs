/*
 * Each scene builder creates its objects with Obj, sets the game components' fields directly and
 * registers button actions in Host.taps through Tap, so a scene can be played as soon as its
 * builder returns. Splash builds the Game root, which ScenesManager keeps across loads, and with
 * it ManagerGame, the sounds, the sprites and the nine tile prefabs. Home and MainScene read
 * ManagerGame.instance while building, so it must already be set when they run, since creating a
 * delegate from a method of a null instance throws. Prefabs go to Engine.Prefab as builder
 * functions rather than built objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes (Splash, Home, SelectLevel, Main) and the prefabs out of the game's
/// components, as the editor would have saved them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Host.Start puts this id in FB.likedPages, and FacebookRoot gives it to FacebookManager as
    /// idFanpage, so the two agree.
    /// </summary>
    public const string fanPage = "100200300";
    // Board corners: cell (row, col) sits at (col, -row) from them; no cell at the world origin,
    // where Player.posstar starts.
    static readonly Vector3 corner4 = new Vector3(-1.5f, 0.5f), corner5 = new Vector3(-2, 1);
    /// <summary>
    /// Indexed by tile id 0 to 8. Tile sets box.arrroad true at each listed index, so tile 2 gets
    /// indices 3 and 2, tiles 6 and 7 one index each, and tile 8 none.
    /// </summary>
    static readonly int[][] roads = { new[] { 1, 3 }, new[] { 0, 2 }, new[] { 3, 2 }, new[] { 3, 0 }, new[] { 1, 0 }, new[] { 1, 2 }, new[] { 1 }, new[] { 3 }, new int[0] };

    /// <summary>
    /// The keys Home, SelectLevel and Main match the TypeScene names that ScenesManager.GoToScene
    /// loads by ToString(); Splash is loaded by Host.Start.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Splash"] = Splash;
        Engine.scenes["Home"] = Home;
        Engine.scenes["SelectLevel"] = SelectLevel;
        Engine.scenes["Main"] = MainScene;
    }

    /// <summary>
    /// The position is local, so children are placed relative to their parent; z is always 0, and
    /// an object without a parent is a root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    /// <summary>
    /// Children added later are inactive in the hierarchy too. Their taps are found only after game
    /// code shows the parent.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject g = Obj(name, parent);
        g.SetActive(false);
        return g;
    }

    // A button: its art is named after it unless it has its own.
    static GameObject Tap(GameObject g, Action onClick)
    {
        // An object that already has an Image keeps it, so Picture(g, null) before Tap leaves a
        // button blank. Otherwise "ExitShop" gets the sprite "exitshop".
        if (g.GetComponent<Image>() == null) Picture(g, g.name.ToLower());
        // Tapping the same object twice replaces its action.
        Host.taps[g] = onClick;
        return g;
    }

    static GameObject Tap(string name, GameObject parent, Action onClick)
    {
        return Tap(Obj(name, parent), onClick);
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(GameObject g, string sprite)
    {
        Image i = g.AddComponent<Image>();
        // A null name gives an Image with no sprite, which Host.Show does not list until a sprite
        // is set.
        i.sprite = sprite == null ? null : Sprite(sprite);
        return i;
    }

    static Sprite Sprite(string name)
    {
        // Each call makes a new Sprite, so two "star" sprites are separate objects that only share
        // a name.
        return new Sprite { name = name };
    }

    static Sprite[] Sprites(string format, int count)
    {
        Sprite[] s = new Sprite[count];
        // For example, Sprites("digit{0}", 10) gives digit0 to digit9.
        for (int i = 0; i < count; i++) s[i] = Sprite(string.Format(format, i));
        return s;
    }

    static Collider2D Collider(GameObject g, float width, float height)
    {
        Collider2D c = g.AddComponent<Collider2D>();
        c.size = new Vector2(width, height);
        return c;
    }

    static GameObject Hover(string name, GameObject parent, Action onClick)
    {
        GameObject g = Tap(name, parent, onClick);
        // The Button gives Host's hover and leave commands a pointer handler to call; only these
        // three Home buttons have one.
        g.AddComponent<Button>();
        return g;
    }

    // The persistent Game root (five sounds first, as AudioControl reads them) and the splash.
    static void Splash()
    {
        Obj("LoadSpl").AddComponent<LoadSpl>();
        // ScenesManager's Awake keeps this root across scene loads, so everything parented to it
        // persists: sounds, hand and shop panel.
        GameObject game = Obj("Game");
        game.AddComponent<ScenesManager>();
        ManagerGame manager = game.AddComponent<ManagerGame>();
        AudioControl audio = game.AddComponent<AudioControl>();
        foreach (string sound in new[] { "CollectStar", "Move", "Star", "Win", "Music" }) Obj(sound, game).AddComponent<AudioSource>();
        game.AddComponent<GetJson>();
        manager.start = Sprite("star");
        manager.nonestart = Sprite("nostar");
        manager.Lock = Sprite("level-locked");
        manager.Unlock = Sprite("level-open");
        // Four star-count sprites, stars0 to stars3. There are ten digits each in locked and
        // unlocked form, and ten hints, hint0 to hint9.
        manager.spstart = Sprites("stars{0}", 4);
        manager.spnumberlock = Sprites("digit{0}-locked", 10);
        manager.spnumberunlock = Sprites("digit{0}", 10);
        manager.arrhint = Sprites("hint{0}", 10);
        manager.arrayPrefabs = new GameObject[9];
        for (int id = 0; id < 9; id++)
        {
            // A copy for each pass. Without it every builder would capture the loop variable,
            // which ends at 9, and Tile(9) would index past the nine roads.
            int tile = id;
            manager.arrayPrefabs[id] = Engine.Prefab(() => Tile(tile));
        }
        // At (-0.5, -1.5), which is where 4x4 cell row 2, column 1 lies, corner4 plus (1, -2),
        // with Board at the origin.
        GameObject pivot = Obj("HandPivot", game, corner4.x + 1, corner4.y - 2);
        manager.handtutorial = Hidden("Hand", pivot);
        manager.handtutorial.AddComponent<HandTutorial>();
        manager.handtutorial.AddComponent<SpriteRenderer>().sprite = Sprite("hand");
        manager.panelshop = Hidden("ShopPanel", game);
        // Registered once at splash; since the root persists, this tap works in later scenes
        // whenever the shop panel is shown.
        Tap("ExitShop", manager.panelshop, manager.ExitShop);
    }

    // Tile prefabs: Box.numberID is the index; child 0 a star (a win trigger on the goal); a
    // curve's child 1 its pivot; the start tile holds the snake.
    static GameObject Tile(int id)
    {
        GameObject t = Obj("Tile" + id);
        Box box = t.AddComponent<Box>();
        box.numberID = id;
        foreach (int road in roads[id]) box.arrroad[road] = true;
        // Tile 6 is tagged boxstart, 7 boxwin and 8 boxlock; every other id is Untagged.
        t.tag = id == 6 ? "boxstart" : id == 7 ? "boxwin" : id == 8 ? "boxlock" : "Untagged";
        // The goal tile returns early with only its Win child: no star, no pivot, no snake.
        if (id == 7)
        {
            GameObject win = Obj("Win", t);
            win.tag = "win";
            Collider(win, 0.3f, 0.3f);
            return t;
        }
        // Every other tile carries a hidden star tagged "start" with a 0.3 square collider.
        GameObject star = Hidden("Star", t);
        star.tag = "start";
        Collider(star, 0.3f, 0.3f);
        star.AddComponent<SpriteRenderer>().sprite = Sprite("star");
        if (id >= 2 && id <= 5)
        {
            // Curves 2 to 5 get AroundType 1 to 4 and a Pivot at one corner: 2 at (-0.5, -0.5), 3
            // at (-0.5, 0.5), 4 at (0.5, 0.5), 5 at (0.5, -0.5).
            box.AroundType = id - 1;
            Obj("Pivot", t, id == 4 || id == 5 ? 0.5f : -0.5f, id == 3 || id == 4 ? 0.5f : -0.5f);
        }
        if (id == 6)
        {
            GameObject player = Obj("Player", t);
            // The snake faces right, and the body below trails to its left.
            player.AddComponent<Player>()._dir = Vector2.right;
            Collider(player, 0.2f, 0.2f);
            GameObject head = Obj("Head", player);
            PlayerMovement movement = head.AddComponent<PlayerMovement>();
            head.AddComponent<SpriteRenderer>().sprite = Sprite("snake-head");
            Collider(head, 0.2f, 0.2f);
            for (int i = 1; i <= 3; i++)
            {
                // The body parts are children of the tile, not of Player, at x -0.15, -0.30 and
                // -0.45. They are added to bodyParts nearest first, each following the head's
                // transform.
                GameObject body = Obj("Body" + i, t, -0.15f * i);
                PlayerBody part = body.AddComponent<PlayerBody>();
                part.head = head.transform;
                part.typemove = true;
                body.AddComponent<SpriteRenderer>().sprite = Sprite("snake-body");
                Collider(body, 0.2f, 0.2f);
                movement.bodyParts.Add(body.transform);
            }
            // A thin 0.1 by 1 collider on the tile's right edge at x 0.5, tagged doorcave.
            GameObject door = Obj("DoorCave", t, 0.5f);
            door.tag = "doorcave";
            Collider(door, 0.1f, 1);
        }
        return t;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Obj(name, parent);
        Animator anim = panel.AddComponent<Animator>();
        // The panel stays active, but its Animator starts disabled; PannelMenu is handed that
        // Animator.
        anim.enabled = false;
        panel.AddComponent<PannelMenu>().anim = anim;
        return panel;
    }

    static void Home()
    {
        GameObject menu = Obj("Menu");
        ButtonMenuGame buttons = menu.AddComponent<ButtonMenuGame>();
        buttons.panelsetting = Panel("SettingPanel", menu);
        buttons.panelcup = Panel("CupPanel", menu);
        Hover("Play", menu, buttons.PlayerGame);
        Hover("Setting", menu, buttons.Setting);
        // Cup has no handler of its own; the click only shows the cup panel.
        Hover("Cup", menu, () => buttons.panelcup.SetActive(true));
        // ManagerGame.instance is read now, while the scene is built, not when Shop is clicked.
        Tap("Shop", menu, ManagerGame.instance.ShowShopMenu);
        Tap("ExitCup", buttons.panelcup, buttons.ExitCup);

        GameObject sound = Obj("Sound", buttons.panelsetting);
        GameObject music = Obj("Music", buttons.panelsetting);
        foreach (GameObject toggle in new[] { sound, music })
        {
            // The Image comes before Tap so the toggle keeps a blank picture, not one named
            // "sound" or "music". Its sprites are sound-on and sound-off, or music-on and
            // music-off.
            Picture(toggle, null);
            ButtonSound button = toggle.AddComponent<ButtonSound>();
            // soundbg is true only for the Music toggle.
            button.soundbg = toggle == music;
            button.sprOn = Sprite(toggle.name.ToLower() + "-on");
            button.sprOff = Sprite(toggle.name.ToLower() + "-off");
            Tap(toggle, button.ClickSound);
        }
        // Rate is wired to the Sound toggle's ButtonSound, so that toggle must exist before this
        // line.
        Tap("Rate", buttons.panelsetting, sound.GetComponent<ButtonSound>().OnRateButtonClick);
        Tap("ExitSetting", buttons.panelsetting, buttons.ExitSetting);

        GameObject more = Obj("MoreGames");
        ClickMoreApp moreApp = more.AddComponent<ClickMoreApp>();
        moreApp.url = "https://play.example/store/apps/developer?id=Example+Studio";
        Tap("MoreApps", more, moreApp.ClickMoreApps);
        GameObject adsPanel = Obj("AdsPanel", more);
        Picture(adsPanel, "ad-banner");
        // The lambda passes the banner panel to HideAds.
        Tap("HideAds", adsPanel, () => moreApp.HideAds(adsPanel));

        GameObject update = Obj("UpdateGame");
        UpdateGame updateGame = update.AddComponent<UpdateGame>();
        Tap("Update", update, updateGame.BtnUpdateGame);
        Tap("Quit", update, updateGame.BtnOutGame);

        FacebookRoot();

        GameObject dialog = Obj("Dialog");
        ShowDialog show = dialog.AddComponent<ShowDialog>();
        // The panel starts hidden; ShowDialogMessage fills Message and shows it.
        show.panel = Hidden("DialogPanel", dialog);
        show.txtmessage = Label("Message", show.panel, "");
        Tap("CloseDialog", show.panel, () => show.panel.SetActive(false));
    }

    static void FacebookRoot()
    {
        GameObject root = Obj("Facebook");
        FacebookManager fb = root.AddComponent<FacebookManager>();
        fb.idFanpage = fanPage;
        // The name label and picture start empty, with no sprite.
        fb.userName = Label("UserName", root, "");
        fb.userPicture = Picture(Obj("UserPicture", root), null);
        Tap("Leaderboard", root, fb.BtnShowLeaderBroadFacebook);
        Tap("Share", root, fb.BtnShare);
        Tap("Invite", root, fb.LoadFriensToInvite);
        Tap("Like", root, fb.CheckUserLikes);

        fb.panelCheckConnect = Hidden("NoConnection", root);
        Label("NoConnectionText", fb.panelCheckConnect, "No internet connection");
        Tap("CloseConnect", fb.panelCheckConnect, () => fb.panelCheckConnect.SetActive(false));
        fb.panelload = Hidden("Loading", root);

        fb.leaderBroadPanel = Hidden("LeaderboardPanel", root);
        fb.content = Obj("Content", fb.leaderBroadPanel).transform;
        Tap("CloseLeaderboard", fb.leaderBroadPanel, fb.BtnCloseLeaderBoard);
        // Each leaderboard row is tagged FriendLeaderBoard and has Name and Score labels and an
        // Avatar inside AvatarBox. Rank1 to Rank3 start hidden with sprites rank1 to rank3.
        fb.Friend = Engine.Prefab(() =>
        {
            GameObject friend = Obj("Friend");
            friend.tag = "FriendLeaderBoard";
            Label("Name", friend, "");
            Label("Score", friend, "");
            Picture(Obj("Avatar", Obj("AvatarBox", friend)), null);
            for (int i = 1; i <= 3; i++) Picture(Hidden("Rank" + i, friend), "rank" + i);
            return friend;
        });

        fb.InviteFriendPanel = Hidden("InvitePanel", root);
        fb.content_INVITE = Obj("Content", fb.InviteFriendPanel).transform;
        // Tap adds the "tickall" Image before the Toggle is added. Host.Tap flips this toggle
        // before CheckTickAll runs.
        fb.tickAll = Tap("TickAll", fb.InviteFriendPanel, fb.CheckTickAll).AddComponent<Toggle>();
        Tap("SendInvite", fb.InviteFriendPanel, fb.SendInvite);
        fb.Friend_INVITE = Engine.Prefab(() =>
        {
            GameObject friend = Obj("FriendInvite");
            Label("Name", friend, "");
            Label("Id", friend, "");
            Picture(Obj("Avatar", friend), null);
            Obj("Toggle", friend).AddComponent<Toggle>();
            return friend;
        });

        // Money effects: 0 purchase, 1 invite (with the count), 2 share, 3 like.
        string[] effects = { "+50", "+", "+50", "+100" };
        // For each of the four effects: a start transform tfMoney[i], a hidden effect object, and
        // its Amount label.
        for (int i = 0; i < 4; i++)
        {
            fb.tfMoney[i] = Obj("MoneyFrom" + i, root).transform;
            fb.effctMoney[i] = Hidden("MoneyEffect" + i, root);
            Label("Amount", fb.effctMoney[i], effects[i]);
        }
        // The invite effect gets a second, empty label, InviteCount, beside its "+" Amount.
        fb.txtaddinvite = Label("InviteCount", fb.effctMoney[1], "");
    }

    static void SelectLevel()
    {
        GameObject map = Obj("Map");
        ControllerSelectMap select = map.AddComponent<ControllerSelectMap>();
        select.numberpanel = 1;
        select.txtpape = Label("Page", map, "");
        select.Money = Label("Money", map, "");
        select.Money2 = Label("Money2", map, "");
        select.namescollcurrent = new Text[2];
        Transform[] contents = new Transform[2];
        select.scollParent = Obj("Pages", map);
        for (int p = 0; p < 2; p++)
        {
            // Pages are a screen width apart within Pages: page 1 is centred at (w/2, h/2) and
            // page 2 at (3w/2, h/2).
            GameObject page = Obj("Page" + (p + 1), select.scollParent, Camera.width / 2 + Camera.width * p, Camera.height / 2);
            // Only the first page gets title text; the second page's title starts empty.
            select.namescollcurrent[p] = Label("Title", page, p == 0 ? "Mercury\n-------------" : "");
            contents[p] = Obj("Content", page).transform;
            for (int level = 1; level <= 30; level++)
            {
                // Three columns at x -200, 0 and 200, with rows 142 apart going down: level 1 at
                // (-200, 0), level 5 at (0, -142), level 30 at (200, -1278).
                GameObject button = Obj("Level" + level, contents[p].gameObject, ((level - 1) % 3 - 1) * 200, -((level - 1) / 3) * 142);
                Picture(button, null);
                GameObject digits = Obj("Digits", button);
                for (int d = 0; d < 3; d++) Picture(Obj("Digit" + d, digits), null);
                Picture(Obj("Stars", button), null);
                ButtonLevel buttonLevel = button.AddComponent<ButtonLevel>();
                // Levels run 1 to 30 on each page, so the second page's buttons carry the same
                // numbers as the first's.
                buttonLevel.Level = level;
                Tap(button, buttonLevel.NextLevel);
            }
        }
        select.Contentone = contents[0];
        select.Contenttwo = contents[1];
        ScollViewBo scroll = select.scollParent.AddComponent<ScollViewBo>();
        // ScollViewBo and ControllerSelectMap are handed the same two content transforms.
        scroll.Contentone = contents[0];
        scroll.Contenttwo = contents[1];
        Tap("NextPage", map, select.NextScreen);
        Tap("PrevPage", map, select.PreScreen);
        ButtonController back = Obj("Buttons").AddComponent<ButtonController>();
        Tap("Home", back.gameObject, back.Home);
    }

    static GameObject[] Cells(GameObject board, int n)
    {
        GameObject[] cells = new GameObject[n * n];
        for (int i = 0; i < n * n; i++)
        {
            // Row-major: index i is row i / n and column i % n. For example, i = 6 on the 4x4
            // board is "Cell4-1-2" at (2, -1) from the board's corner.
            GameObject cell = cells[i] = Obj("Cell" + n + "-" + i / n + "-" + i % n, board, i % n, -(i / n));
            cell.tag = "boxP";
            BoxController box = cell.AddComponent<BoxController>();
            box.row = i / n;
            box.col = i % n;
            // The renderer has no sprite, so Host.Show lists no line for an empty cell.
            cell.AddComponent<SpriteRenderer>();
            // A 1 by 1 collider, so neighbouring cells meet edge to edge.
            Collider(cell, 1, 1);
        }
        return cells;
    }

    static void MainScene()
    {
        GameObject root = Obj("Board");
        ObjectManager objects = root.AddComponent<ObjectManager>();
        // Both boards are built in every Main scene: box4x4 holds 16 cells and box5x5 holds 25, in
        // row-major order.
        objects.box4x4 = Cells(Obj("Board4", root, corner4.x, corner4.y), 4);
        objects.box5x5 = Cells(Obj("Board5", root, corner5.x, corner5.y), 5);
        objects.particle = Obj("Particles").transform;
        objects.boom = Engine.Prefab(() =>
        {
            GameObject boom = Obj("Boom");
            boom.AddComponent<ParticleSystem>();
            boom.AddComponent<DesObj>();
            return boom;
        });

        GameObject ui = Obj("UI");
        UIManager manager = ui.AddComponent<UIManager>();
        ButtonController buttons = ui.AddComponent<ButtonController>();
        manager.txtnumber = Label("Money", ui, "");
        manager.txtlv = Label("Level", ui, "");
        Tap("Pause", ui, buttons.Pause);
        Tap("Undo", ui, buttons.UndoCT);
        // Tap gives Hint its "hint" Image before the Animator stored as animdeincree is added.
        manager.animdeincree = Tap("Hint", ui, buttons.Hint).AddComponent<Animator>();
        Tap("Shop", ui, ManagerGame.instance.ShowShop);

        manager.panelpause = Hidden("PausePanel", ui);
        Tap("Resume", manager.panelpause, buttons.Resume);
        Tap("Replay", manager.panelpause, buttons.Replay);
        // This Home sits under the hidden pause panel, so "tap Home" finds it only once the panel
        // is shown.
        Tap("Home", manager.panelpause, buttons.Home);
        Tap("SelectLV", manager.panelpause, buttons.SelectLV);
        Tap("Next", manager.panelpause, buttons.NextLevel);

        manager.panelwin = Hidden("WinPanel", ui);
        manager.txtwnumberstart = Label("StarsWon", manager.panelwin, "");
        Image[] stars = new Image[3];
        Animator[] anims = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Picture(Obj("Star" + (i + 1), manager.panelwin), null);
            anims[i] = stars[i].gameObject.AddComponent<Animator>();
            // The three star images and their Animators each go to a separate field; the Animators
            // start disabled.
            anims[i].enabled = false;
        }
        manager.startone = stars[0];
        manager.startwo = stars[1];
        manager.startthree = stars[2];
        manager.animstartone = anims[0];
        manager.animstartwo = anims[1];
        manager.animstartthree = anims[2];
        Tap("WinNext", manager.panelwin, buttons.NextLevelGamePlay);
        Tap("WinReplay", manager.panelwin, buttons.ReplayGamePlay);
        Tap("WinHome", manager.panelwin, buttons.HomeGamePlay);

        manager.paneltutorial = Hidden("TutorialPanel", ui);
        manager.txtguide = Label("Guide", manager.paneltutorial, "");
        // The two guide images show the sprites guide-undo and guide-hint.
        manager.imageguide = new[] { Picture(Obj("Guide1", manager.paneltutorial), "guide-undo").gameObject, Picture(Obj("Guide2", manager.paneltutorial), "guide-hint").gameObject };
        Tap("Tutorial", manager.paneltutorial, manager.TutorialFU);
    }
}
