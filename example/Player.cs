// The start: does what a Unity player does for the game (loads the scenes, runs the frames) and
// takes the player's clicks and taps as typed commands, calling what the scenes' buttons call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Advertisements;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Indexed by EngineHost.ActiveScene, in the same order as the builders Scenes.Install
    /// registers: 0 is the menu, 1 the game and 2 the vehicle screen. Status and the "not on the
    /// screen" message read it.
    /// </summary>
    static readonly string[] SceneNames = { "menu", "game", "vehicles" };

    public static void Main(string[] args)
    {
        // Only the exact form "--seed N" fixes the seed, and a non-numeric N makes int.Parse
        // throw. Any other arguments fall back to Environment.TickCount, so runs differ. The
        // launch output is folded by Capture like any command's output.
        Console.Write(Capture(() => Start(args.Length == 2 && args[0] == "--seed" ? int.Parse(args[1]) : Environment.TickCount)));
        Console.WriteLine("Commands: play vehicles leaderboard moregames facebook rate removeads restore | next prev unlock closepopup ok unlockall back | start tap restart video gift home | wait SECONDS | status | quit");
        Console.WriteLine(Status());
        string line;
        // Input ends at end of stream, where ReadLine gives null, or at a line that trims to
        // "quit". Blank lines are skipped, so they run no frames.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0)
                Console.WriteLine(Run(line.Trim()));
        }
    }

    /// <summary>Installs the scenes and loads the main menu, as the player does on launch.</summary>
    public static void Start(int seed)
    {
        // Seeding comes before the scenes are built and loaded, so every random draw they make
        // follows from the seed.
        UnityEngine.Random.InitState(seed);
        Scenes.Install();
        // Loads the menu builder and runs one frame, so the menu objects are live before Main
        // prints the first status line.
        EngineHost.LoadScene(0);
        EngineHost.RunFrame();
    }

    /// <summary>Carries out one command and gives back what the game logged and the status line.</summary>
    public static string Run(string command)
    {
        string answer = null;
        string log = Capture(() =>
        {
            // Main passes only trimmed, non-empty lines, so words has at least one entry for Act
            // to read.
            answer = Act(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // The frame in which the click lands, and the next, in which new objects start.
            EngineHost.RunFrame();
            EngineHost.RunFrame();
        });
        // A handled command has a null answer and adds no line. A refused one adds Act's message
        // before the status line.
        return log + (answer == null ? "" : answer + "\n") + Status();
    }

    /// <summary>What the game logs while the action runs, each message once (numbers aside) with how often it came.</summary>
    static string Capture(Action action)
    {
        // Console output is redirected into log while the action runs. The finally block restores
        // the real writer even if the action throws, so later output still reaches the terminal.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        List<string> order = new List<string>();
        Dictionary<string, (string last, int count)> seen = new Dictionary<string, (string, int)>();
        foreach (string line in log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            // Each number, with an optional minus sign and decimal part using a point or a comma,
            // becomes "#". This makes "score 12" and "score 13" share the key "score #".
            string key = Regex.Replace(line, @"-?\d+([.,]\d+)?", "#");
            if (!seen.ContainsKey(key))
                order.Add(key);
            // A key keeps the place where it was first seen but takes the latest full line and a
            // running count. For example, "pos 1.5", "pos 2,0" and "pos 3" fold into one entry,
            // "pos 3", with a count of 3.
            seen[key] = (line.TrimEnd(), seen.TryGetValue(key, out var s) ? s.count + 1 : 1);
        }
        // Each kept line is prefixed with "  | ". The "(xN)" suffix appears only when the same key
        // came more than once.
        return string.Concat(order.Select(k => "  | " + seen[k].last + (seen[k].count > 1 ? "  (x" + seen[k].count + ")" : "") + "\n"));
    }

    /// <summary>
    /// Returns null when the command was carried out, or a message when the current screen cannot
    /// take it. "status" and "wait" work on any screen.
    /// </summary>
    static string Act(string[] words)
    {
        string command = words[0];
        if (command == "status")
            return null;
        if (command == "wait")
        {
            // With no number, wait runs one second. The number is parsed with the invariant
            // culture, so "0.5" reads the same under any locale.
            EngineHost.RunFor(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1);
            return null;
        }

        // Each screen accepts a command only while its guard holds, which mirrors whether the
        // matching button is showing. A failed guard or an unknown word falls through to the
        // refusal at the end.
        switch (EngineHost.ActiveScene)
        {
            case 0:
                MainMenuButtonController menu = Find<MainMenuButtonController>();
                switch (command)
                {
                    case "play": menu.onPlayButtonClicked(); return null;
                    case "vehicles": menu.onVehicleSelectButtonClicked(); return null;
                    case "leaderboard": menu.onLeaderboardButtonClicked(); return null;
                    case "moregames": menu.onMoreGamesButtonClicked(); return null;
                    case "facebook": menu.onFacebookButtonClicked(); return null;
                    case "rate": menu.onRateButtonClicked(); return null;
                    case "removeads": menu.onRemoveAdsButtonClicked(); return null;
                    case "restore": menu.onRestorePurchaseButtonClicked(); return null;
                }
                break;
            case 1:
                LevelManager level = Find<LevelManager>();
                ButtonController buttons = Find<ButtonController>();
                switch (command)
                {
                    // Accepted only while the start canvas is up. The button sound plays, the run
                    // starts, and then the canvases swap to the score view.
                    case "start" when buttons.mStartCanvas.activeSelf:
                        level.playButtonAudio();
                        level.onGameStarted();
                        buttons.showScoreCanavs();
                        return null;
                    case "tap" when buttons.mScoreCanvas.activeSelf:
                        level.onTouchedScreen();
                        return null;
                    // The game-over canvas is hidden before the score canvas is shown and the run
                    // restarts, so only one of them is active afterwards.
                    case "restart" when buttons.mGameOverCanvas.activeSelf:
                        level.playButtonAudio();
                        buttons.hideGameoverScene();
                        buttons.showScoreCanavs();
                        level.onGameReStarted();
                        return null;
                    // Needs both the game-over canvas and the video button. ButtonController hides
                    // that button once the reward video has been used, which blocks a second use.
                    case "video" when buttons.mGameOverCanvas.activeSelf && buttons.mRewardedVideoButton.activeSelf:
                        Find<RewardedAdsController>().onRewardedVideoButtonClicked();
                        return null;
                    case "gift" when buttons.mGameOverCanvas.activeSelf && Find<GiftBoxController>().mGiftBoxGameObject.activeSelf:
                        level.onTapGiftBox();
                        return null;
                    // Allowed whenever the score canvas is hidden, meaning on the start screen or
                    // after game over, but never during a run.
                    case "home" when !buttons.mScoreCanvas.activeSelf:
                        level.playButtonAudio();
                        buttons.onHomeButtonClicked();
                        return null;
                }
                break;
            case 2:
                LeveSelectController select = Find<LeveSelectController>();
                // While the not-enough-coins popup is showing, only "closepopup" is accepted.
                // Every other vehicle-screen command is blocked until it closes.
                bool popup = select.mNotSufficientCoinGameobject.activeSelf;
                switch (command)
                {
                    case "next" when !popup && select.mNextButton.activeSelf: select.onNextButtonClicked(); return null;
                    case "prev" when !popup && select.mPreviousButton.activeSelf: select.onPreviousButtonClicked(); return null;
                    case "unlock" when !popup && select.mUnlockButtonGameobject.activeSelf: select.onLevelUnlockButtonCliced(); return null;
                    case "ok" when !popup && select.mOkButtonGameobject.activeSelf: select.onOKButtonClicked(); return null;
                    case "unlockall" when !popup: select.showUnlockAllVehiclesInAppPurchase(); return null;
                    case "back" when !popup: select.onUnloadLevelSelectionScene(); return null;
                    case "closepopup" when popup: select.hidePopupNotSufficientCoin(); return null;
                }
                break;
        }
        return "'" + command + "' is not on the " + SceneNames[EngineHost.ActiveScene] + " screen now";
    }

    static T Find<T>() where T : Component
    {
        // Gives the first match, or null when none exists. Act uses the result without a null
        // check.
        return EngineHost.FindAll<T>().FirstOrDefault();
    }

    /// <summary>
    /// Counts an object as shown only if it exists and is active in the hierarchy. A child under an
    /// inactive canvas is therefore left out, and each shown name ends with a space for joining.
    /// </summary>
    static string On(GameObject go, string name)
    {
        return go != null && go.activeInHierarchy ? name + " " : "";
    }

    /// <summary>One line of what the screen shows.</summary>
    public static string Status()
    {
        // GameManager.instance is set in the manager's Awake, so Status needs a loaded scene whose
        // Loader has created the manager.
        GameManager manager = GameManager.instance;
        // Saved coins, best score and vehicle index come straight from PlayerPrefs, read with the
        // key strings the manager holds and a default of 0.
        string line = "[" + SceneNames[EngineHost.ActiveScene] + "] state " + manager.mCurrentGameState
            + ", saved coins " + PlayerPrefs.GetInt(manager.STAR_TEXT, 0) + ", best " + PlayerPrefs.GetInt(manager.HIGHSCORE_KEY, 0)
            + ", vehicle " + manager.getCurrentLevelIndex();
        if (EngineHost.ActiveScene == 0)
            return line + ", shown " + Find<MainMenuSelectedVehicleController>()?.mVehicleImage.sprite?.name;
        if (EngineHost.ActiveScene == 2)
        {
            LeveSelectController select = Find<LeveSelectController>();
            return line + ", showing " + select.levelIcon.sprite?.name + ", price " + select.mCoinRequiredText.text
                + ", coins " + select.totalCoinCountText.text + ", buttons: " + On(select.mPreviousButton, "prev") + On(select.mNextButton, "next")
                + On(select.mUnlockButtonGameobject, "unlock") + On(select.mOkButtonGameobject, "ok") + On(select.mNotSufficientCoinGameobject, "[not enough coins]");
        }
        ScoreController score = Find<ScoreController>();
        ButtonController buttons = Find<ButtonController>();
        // The car controller can be null before a car is spawned, which is why the car part is
        // guarded below.
        CarController car = Find<CarSpawnController>().getCarController();
        line += ", score " + score.mScoreText.text + ", coins " + score.mGemText.text;
        if (buttons.mGameOverCanvas.activeSelf)
            line += ", game over: score " + score.mGameOverScoreText.text + " best " + score.mGameOverBestScoreText.text + " coins " + score.mGameOverGemText.text;
        if (car != null)
            line += ", car " + car.mCurrentCarState + " at " + car.transform.position + (car.getIsCarAtTop() ? " on top" : " underneath")
                + (car.gameObject.activeSelf ? "" : " (crashed)");
        // The count of MeshShapeController instances is the number of road segments currently
        // present in the scene.
        return line + ", road segments " + EngineHost.FindAll<MeshShapeController>().Count + ", shown: " + On(buttons.mStartCanvas, "start")
            + On(buttons.mScoreCanvas, "score") + On(buttons.mGameOverCanvas, "gameover") + On(buttons.mRewardedVideoButton, "video")
            + On(Find<GiftBoxController>().mGiftBoxGameObject, "gift");
    }
}
