// The host: plays the engine's part for the game's scripts. It builds each scene in code with the
// objects the scripts look up, runs the frames and turns typed commands into the player's taps
// and drags.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Offsets of half a cell, indexed in "UDLR" order: they place a block's opening detectors on
    /// its edges, and the drag command reuses them as pointer directions, since up, down, left and
    /// right follow the same order.
    /// </summary>
    static readonly string[] openings = { "Up", "Down", "Left", "Right" };
    static readonly float[] openingX = { 0, 0, -0.5f, 0.5f };
    static readonly float[] openingY = { 0.5f, -0.5f, 0, 0 };

    // A fresh start: the build list, scene 0, and a few frames for the boot scene to hand over.
    public static void boot()
    {
        Engine.reset();
        AdStandIn.reset();
        // Build indices follow list order, so scene 0 is Boot. The three level selection scenes
        // share one builder. Each puzzle lambda builds its objects only when that scene is loaded.
        SceneManager.buildList = new List<(string, Action)>
        {
            ("Boot", bootScene),
            ("Splash", splash),
            ("DifficultyLevelSelection", difficultyLevelSelection),
            ("BeginnerLevelSelection", levelSelection),
            ("AdvancedLevelSelection", levelSelection),
            ("ExpertLevelSelection", levelSelection),
            ("Shop", shop),
            ("RateUs", rateUs),
            // limits for three, two and one stars; pieces "Name openings row column", openings in
            // child order; then the solution's blocks
            ("BeginnerPuzzle_1", () => puzzle(2, 4, 6,
                new[] { "Start R 0 0", "Goal L 0 3", "Block2 LR 0 1", "Block1 LR 1 2", "Block3 UD 1 1" },
                new[] { "LR 0 2" })),
            ("BeginnerPuzzle_2", () => puzzle(3, 5, 7,
                new[] { "Start D 0 0", "Goal L 1 3", "Block1 RU 2 0", "Block2 LR 1 1", "Block3 LR 2 2" },
                new[] { "RU 1 0", "LR 1 2" })),
            ("AdvancedPuzzle_1", () => puzzle(4, 6, 8,
                new[] { "Start D 0 3", "Goal U 3 1", "Block1 UL 1 3", "Block2 LR 2 2", "Block3 RD 1 1", "Block4 UD 2 0" },
                new[] { "LR 1 2", "UD 2 1" })),
            ("ExpertPuzzle_1", () => puzzle(5, 7, 9,
                new[] { "Start R 3 0", "Goal D 0 3", "Block1 LR 2 1", "Block2 LU 3 2", "Block3 DU 2 3", "Block4 DR 1 1", "Block5 LU 1 3" },
                new[] { "LR 3 1", "DU 2 2", "DR 1 2" })),
        };
        // The load only takes effect inside Engine.step, so the frames that follow apply it and
        // give the boot scene's scripts their Awake, Start and first Updates.
        SceneManager.LoadScene(0);
        run(5);
    }

    /// <summary>
    /// Echoes the line, then dispatches on its first word. The when guards check the word count,
    /// and any form they reject falls to the usage text. A blank line returns before any frame
    /// runs; every other line, even a rejected one, ends with one more frame.
    /// </summary>
    public static void command(string line)
    {
        Console.WriteLine("> " + line);
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        switch (word[0])
        {
            case "tap" when word.Length >= 3:
                // Without a fourth word the message carries null. A fourth word that is not an
                // integer makes int.Parse throw, and nothing here catches it.
                tap(word[1], word[2], word.Length > 3 ? int.Parse(word[3]) : (object)null);
                break;
            case "drag" when word.Length == 3:
                drag(word[1], word[2]);
                break;
            case "wait" when word.Length == 2:
                // Seconds become whole frames of Engine.frameTime, parsed with the invariant
                // culture so the decimal point is always '.'; "wait 0.5" runs 25 frames.
                run((int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) / Engine.frameTime));
                break;
            case "show":
                show();
                break;
            case "prefs":
                foreach (KeyValuePair<string, int> saved in PlayerPrefs.saved) Console.WriteLine(saved.Key + " = " + saved.Value);
                break;
            case "fill" when word.Length == 3:
                // Any target other than "admob" switches the audience network, and any state other
                // than "on" means off.
                if (word[1] == "admob") AdStandIn.admobFills = word[2] == "on";
                else AdStandIn.audienceFills = word[2] == "on";
                break;
            case "banner":
                // The click is taken and cleared before it runs, so each banner is clicked at most
                // once. A click that shows a new banner sets a fresh bannerClick that this order
                // keeps.
                Action click = AdStandIn.bannerClick;
                AdStandIn.bannerClick = null;
                if (click == null) Console.WriteLine("no banner is shown");
                else click();
                break;
            default:
                Console.WriteLine("commands: tap OBJECT METHOD [N], drag OBJECT up|down|left|right, wait SECONDS, show, prefs, fill admob|audience on|off, banner");
                break;
        }
        // The extra frame lets Update, coroutines and trigger checks react to the command before
        // the next line is read.
        run(1);
    }

    static void run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.step();
    }

    // A tap on a button calls the method its click is wired to, on the button's scripts.
    static void tap(string name, string method, object number)
    {
        // Only a found object with a Button whose interactable is false is refused; an object with
        // no Button at all still gets the message.
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (go == null) Console.WriteLine("no active object " + name);
        else if (button != null && !button.interactable) Console.WriteLine(name + " is not interactable");
        else go.SendMessage(method, number);
    }

    // Presses on the object and drags the pointer 100 pixels, 20 a frame.
    static void drag(string name, string direction)
    {
        GameObject go = GameObject.Find(name);
        Collider2D box = go == null ? null : go.GetComponent<Collider2D>();
        // The index selects the matching offset in openingX and openingY, and an unknown direction
        // gives -1.
        int way = Array.IndexOf(new[] { "up", "down", "left", "right" }, direction);
        if (box == null || !box.enabled || way < 0)
        {
            Console.WriteLine(name + " takes no press " + direction);
            return;
        }
        // The pointer starts on the object's screen point, as a press on it would.
        Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
        go.SendMessage("OnMouseDown");
        // Each of the five frames moves the pointer 0.5 × 40 = 20 pixels in that direction, and
        // Engine.step between moves lets the trigger checks see the block's new position.
        for (int i = 0; i < 5; i++)
        {
            Input.mousePosition += new Vector3(openingX[way], openingY[way], 0) * 40;
            go.SendMessage("OnMouseDrag");
            Engine.step();
        }
    }

    static void show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in Engine.objects())
            if (go.transform.parent == null && !go.name.StartsWith("~")) show(go.transform, "");
    }

    static void show(Transform t, string path)
    {
        // An inactive object is left out together with its whole subtree.
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        // Paths join names with "/", so a line reads like "Board/Space5" followed by the position
        // and any Text content.
        path += t.name;
        Console.WriteLine("  " + path + " " + t.position + (text == null ? "" : " \"" + text.text + "\""));
        foreach (Transform child in t) show(child, path + "/");
    }

    /// <summary>
    /// The position is local, so for a child it is relative to its parent.
    /// </summary>
    static GameObject make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Objects made here are what tap reaches: the tag, a Button for the interactable check, and
    /// ButtonActions to receive the sent method.
    /// </summary>
    static GameObject button(string name, GameObject parent = null)
    {
        GameObject go = make(name, parent);
        go.tag = "Button";
        go.AddComponent<Button>();
        go.AddComponent<ButtonActions>();
        return go;
    }

    static Text text(string name, GameObject parent = null)
    {
        return make(name, parent).AddComponent<Text>();
    }

    static GameObject hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // The gift button, then the reward popup as the canvas's last child.
    static void gift(GameObject canvas)
    {
        GameObject go = button("GiftButton", canvas);
        go.AddComponent<Image>();
        go.AddComponent<GiftButton>();
        hidden(make("RewardPopup", canvas));
    }

    static void bootScene()
    {
        // The ad manager root carries the AudioManager child with seven AudioSources.
        GameObject ads = make("MyAdManager");
        ads.AddComponent<MyAdManager>();
        GameObject audio = make("AudioManager", ads);
        for (int i = 0; i < 7; i++) audio.AddComponent<AudioSource>();
        GlobalStateData gsd = make("GSD").AddComponent<GlobalStateData>();
        // The counts match the lengths of the name arrays set beside them: two banners and one
        // interstitial.
        gsd.banners = 2;
        gsd.banners_str = new[] { "banner_menu", "banner_puzzle" };
        gsd.inters = 1;
        gsd.inters_str = new[] { "inter_next" };
    }

    static void splash()
    {
        GameObject mainScene = make("MainScene");
        GameObject menu = make("Menu", mainScene);
        foreach (string name in new[] { "Play", "Shop", "Rate", "Share" }) button(name, menu);
        make("MoreGames", menu).AddComponent<WebLauncher>().URL = "https://example.org/more-games";
        GameObject overlay = hidden(make("ShopOverlay", mainScene));
        text("TotalHints", overlay);
        button("Back", overlay);
        make("HintManager").AddComponent<HintManager>().totalHints = 3;
    }

    static void difficultyLevelSelection()
    {
        foreach (string difficulty in new[] { "Beginner", "Advanced", "Expert" })
        {
            button(difficulty);
            // The count writes into a Text on its own object, one for each difficulty, named like
            // "BeginnerCount".
            CompletedLevelsCount count = make(difficulty + "Count").AddComponent<CompletedLevelsCount>();
            count.difficultyLevel = difficulty;
            count.levelCount = count.gameObject.AddComponent<Text>();
        }
        button("Back");
    }

    static void levelSelection()
    {
        button("Levels");
        button("Back");
    }

    static void shop()
    {
        make("IAPManager").AddComponent<IAPManager>();
        GameObject shop = make("Shop");
        GameObject items = make("Items", shop);
        hidden(make("NoAdsBought", shop));
        foreach (string name in new[] { "NoAds", "Hints10", "Hints55", "Hints120", "Hints400" }) button(name, items);
        HintManager hints = make("HintManager").AddComponent<HintManager>();
        hints.totalHints = 3;
        // In the shop, the hint count shows on a root TotalHints text, not on the overlay as in
        // the splash scene.
        hints.hintText = text("TotalHints");
        GameObject canvas = make("ShopCanvas");
        button("Back", canvas);
        gift(canvas);
    }

    static void rateUs()
    {
        GameObject popup = make("RateUs");
        button("RateGame", popup);
        button("NotNow", popup);
        button("Back");
    }

    static void puzzle(int threeStars, int twoStars, int oneStar, string[] pieces, string[] solution)
    {
        GameObject board = make("Board");
        BoardManager boardManager = board.AddComponent<BoardManager>();
        boardManager.threeStarsMoves = threeStars;
        boardManager.twoStarsMoves = twoStars;
        boardManager.oneStarMoves = oneStar;
        // These must be the Board's first 16 children, because BoardManager.Awake reads children 0
        // to 15 as the spaces in row order. That Awake only runs on a later step, after they
        // exist. Integer division gives the row: for i = 5, x = 1 − 1.5 = −0.5 and y = 1.5 − 1 =
        // 0.5.
        for (int i = 0; i < 16; i++) make("Space" + i, board, i % 4 - 1.5f, 1.5f - i / 4);

        GameObject start = null;
        foreach (string piece in pieces)
        {
            GameObject block = place(piece);
            // Only the names Start and Goal keep their own tag; every other piece is tagged Block.
            block.tag = block.name == "Start" || block.name == "Goal" ? block.name : "Block";
            MoveBlock move = block.AddComponent<MoveBlock>();
            string[] p = piece.Split(' ');
            move.row = int.Parse(p[2]);
            move.column = int.Parse(p[3]);
            // One detector is made for each opening letter, in the string's order. A letter
            // outside "UDLR" gives index −1, and the array access throws.
            foreach (char opening in p[1])
            {
                int k = "UDLR".IndexOf(opening);
                GameObject detector = make(openings[k], block, openingX[k], openingY[k]);
                detector.tag = "Connection";
                // Detectors of neighbouring blocks that face each other sit on the same edge
                // point: an R detector at column 0 and an L detector at column 1 are both at x =
                // −1. Their 0.2 boxes therefore overlap and trigger.
                detector.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
                detector.AddComponent<DetectionManager>();
            }
            if (block.tag == "Block")
            {
                // At 0.9, blocks one cell apart stay 0.1 short of touching, since 1 is not less
                // than (0.9 + 0.9) / 2.
                block.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
                make("Centre", block);
            }
            // The Ball needs this; a piece list without Start leaves it null, and the Ball line
            // then throws.
            if (block.name == "Start") start = block;
            if (block.name == "Goal") make("Hole", block);
        }
        boardManager.blocksSolution = new GameObject[solution.Length];
        for (int i = 0; i < solution.Length; i++)
        {
            // Solution entries become hidden objects named Solution1, Solution2 and so on. place
            // reads only the name, row and column, so the opening letters serve as description
            // only here.
            boardManager.blocksSolution[i] = hidden(place("Solution" + (i + 1) + " " + solution[i]));
            boardManager.blocksSolution[i].AddComponent<Image>();
        }
        make("Ball", null, start.transform.position.x, start.transform.position.y);
        make("LevelInfo").AddComponent<LevelInfo>();

        GameObject canvas1 = make("Canvas1");
        GameObject panel = hidden(make("LevelCompletePanel", canvas1));
        make("LevelCompleted", panel).AddComponent<LevelComplete>();
        button("NextPuzzle", panel);
        // The tutorial panel is added for BeginnerPuzzle_1 alone.
        if (SceneManager.GetActiveScene().name == "BeginnerPuzzle_1") hidden(make("Tutorial", canvas1));
        GameObject stars = make("Stars", null, 0, 3);
        GameObject starsAux = make("StarsAux", null, 0, -3);
        for (int i = 0; i < 3; i++)
        {
            // Each Star under Stars has a hidden Full child. The stars sit at x = −1, 0 and 1,
            // with Stars at y 3 and StarsAux at y −3.
            hidden(make("Full", make("Star" + (i + 1), stars, i - 1, 0)));
            make("Star" + (i + 1), starsAux, i - 1, 0);
        }

        GameObject canvas = make("Canvas");
        foreach (string name in new[] { "Home", "Previous", "Next", "Reset" }) button(name, canvas);
        // This HintManager is a tagged Button object without ButtonActions, so a tap sends the
        // method straight to HintManager.
        GameObject hint = make("HintManager", canvas);
        hint.tag = "Button";
        hint.AddComponent<Button>();
        HintManager hintManager = hint.AddComponent<HintManager>();
        hintManager.totalHints = 3;
        hintManager.hintText = text("Hints", canvas);
        gift(canvas);
    }

    // An object named as the piece says, on the cell at its row and column.
    static GameObject place(string piece)
    {
        string[] p = piece.Split(' ');
        // Column c and row r map to (c − 1.5, 1.5 − r): "Goal L 0 3" lands at (1.5, 1.5), the same
        // point as Space3.
        return make(p[0], null, int.Parse(p[3]) - 1.5f, 1.5f - int.Parse(p[2]));
    }
}
