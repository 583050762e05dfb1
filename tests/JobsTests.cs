/*
 * Plays the game's jobs end to end through Host.Start, Host.Tap and Player.Frame. Each test then
 * checks the scene's objects and everything the program printed. Each test gets a new working
 * folder, a reset time scale and a fresh capture of console output before the menu loads. The
 * scene, Game.score and Time are static and shared, so the tests depend on the assembly-wide
 * setting that turns off parallel runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the game, played through the console player's scenes and taps.</summary>
public class JobsTests
{
    /// <summary>
    /// This collects every line printed by the bridge stubs, OpenURL and Debug.Log.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobsTests()
    {
        // PlayerPrefs rereads whenever its file's full path changes, so a new folder starts each
        // test with no stored scores.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        // timeScale is static and scales every frame's deltaTime, so a value left by one test
        // would otherwise carry into the next.
        Time.timeScale = 1;
        // Output is redirected before the menu loads so that the calls the menu makes on start are
        // captured.
        System.Console.SetOut(output);
        Host.Start();
    }

    static void Wait(float seconds)
    {
        // Time follows the frame count rather than the wall clock. For example, Wait(1) runs 1 /
        // 0.02 = 50 frames of 0.02 scaled seconds each.
        for (int frame = 0; frame < System.MathF.Round(seconds / Host.Step); frame++)
        {
            Player.Frame(Host.Step);
        }
    }

    static void Tap(string name) => Assert.True(Host.Tap(name), name + " is not on the screen");
    /// <summary>
    /// Find skips inactive objects, and each scene's root object carries the scene's name.
    /// </summary>
    static void Loaded(string scene) => Assert.NotNull(GameObject.Find(scene));
    /// <summary>
    /// The cells come in scene order, so index = row·10 + column. Cell 0 holds +, and row 0 and
    /// column 0 hold the digits to add.
    /// </summary>
    static GameObject[] Cells() => Player.Scene.Where(o => o.transform.parent?.name == "bg").ToArray();
    static UILabel Label(int cell) => Cells()[cell].GetComponentInChildren<UILabel>();
    /// <summary>
    /// For cell 47 this adds the column label at cell 7 to the row label at cell 40.
    /// </summary>
    static int Sum(int cell) => int.Parse(Label(cell % 10).text) + int.Parse(Label(cell / 10 * 10).text);
    static string TimeText => GameObject.Find("TimeLabel").GetComponent<UILabel>().text;

    static void Enter(int cell)
    {
        // A two-digit sum takes a 1 first, then the ones digit; for example, 7 + 8 = 15 is entered
        // as 1, then 5.
        if (Sum(cell) >= 10)
        {
            Tap("1");
        }
        Tap((Sum(cell) % 10).ToString());
    }

    static void StartRound()
    {
        Tap("Start");
        // 3.2 seconds is 160 frames, enough to pass the countdown, which the test below sees end
        // by about 3.1 seconds.
        Wait(3.2f);
    }

    [Fact]
    public void MenuStartHidesGameCenterAndSetsUpTheIconAds()
    {
        // Find returns null for inactive objects too, so the button may be hidden or gone.
        Assert.Null(GameObject.Find("GameCenter"));
        string plugin = "jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin.";
        string[] expected = new[] { "activateGF(currentActivity, True, True, True)", "initIconAd(currentActivity)" }
            .Concat(Enumerable.Range(0, 8).Select(i => $"setIconAd(currentActivity, 90, 90, {i * 90}, 0)"))
            .Append("loadIconAd(currentActivity)").Select(call => plugin + call).ToArray();
        // Lines are split on the newline and trimmed to drop any carriage return. The plugin calls
        // must then match in order: activate, init, eight icons at x 0 to 630 in steps of 90, then
        // load.
        Assert.Equal(expected, output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(plugin)));
    }

    [Fact]
    public void MenuButtonsLoadTheScenesAndOpenTheStore()
    {
        Tap("More games");
        Assert.Contains("OpenURL market://search?q=pub:Selnodor", output.ToString());
        Tap("Ranking");
        Loaded("Ranking");
        Tap("Home");
        // Each Tap runs a frame after the click, and that frame builds the pending scene, so the
        // new scene is found straight away.
        Tap("Start");
        Loaded("Game");
    }

    [Fact]
    public void BackFromTheBackgroundActivatesGameFeatAgain()
    {
        output.GetStringBuilder().Clear();
        // A pause on its own prints nothing; only the pause-then-resume pair from Background
        // prints the activity lookup and the activate call.
        GameObject.Find("Menu").SendMessage("OnApplicationPause", true);
        Assert.Equal("", output.ToString());
        Host.Background();
        Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity\n" +
            "jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin.activateGF(currentActivity, True, True, True)\n", output.ToString());
    }

    [Fact]
    public void RoundSetUpBuildsTheGridAndCountsDown()
    {
        Tap("Start");
        GameObject[] cells = Cells();
        Assert.Equal(100, cells.Length);
        // The two corners show the grid spacing: (189 - (-189)) / 9 = 42, and 378 / 9 = 42.
        Assert.Equal((-189f, 0f), (cells[0].transform.localPosition.x, cells[0].transform.localPosition.y));
        Assert.Equal((189f, -378f), (cells[99].transform.localPosition.x, cells[99].transform.localPosition.y));
        Assert.Equal("+", Label(0).text);
        Assert.All(Enumerable.Range(1, 9).SelectMany(i => new[] { Label(i), Label(i * 10) }), l => Assert.InRange(int.Parse(l.text), 1, 9));
        Assert.All(Enumerable.Range(11, 89).Where(i => i % 10 != 0), i => Assert.Equal("", Label(i).text));
        Assert.Equal(Color.gray, cells[11].GetComponent<UISprite>().color);
        // The cell being answered is gray, its two addends are white and the other labels are
        // black.
        Assert.Equal((Color.white, Color.white, Color.black), (Label(1).color, Label(10).color, Label(2).color));

        Wait(1.05f);
        Assert.False(GameObject.Find("Game").GetComponent<Game>().contdown3.activeInHierarchy);
        Wait(2.05f);
        Assert.Equal(3000, GameObject.Find("countdownGUI").transform.localPosition.y);
    }

    [Fact]
    public void InputAndTimeAreIgnoredDuringTheCountdown()
    {
        Tap("Start");
        Wait(2);
        // At 2 seconds the countdown is still running, so neither the answer digit nor Pause may
        // take effect.
        Tap((Sum(11) % 10).ToString());
        Tap("Pause");
        Assert.Equal("", Label(11).text);
        Assert.Equal(2000, GameObject.Find("pauseGUI").transform.localPosition.y);
        Assert.Equal("TIME: 0.000", TimeText);
    }

    [Fact]
    public void TimerShowsTheSecondsSinceTheCountdownEnded()
    {
        Tap("Start");
        // Stepping one frame at a time finds the end of the countdown to within a frame, so
        // exactly 50 more frames read 1.000.
        while (GameObject.Find("countdownGUI").transform.localPosition.y != 3000)
        {
            Wait(Host.Step);
        }
        Wait(1);
        Assert.Equal("TIME: 1.000", TimeText);
    }

    [Fact]
    public void AnswerEntryIgnoresWrongDigitsTakesTwoPressesForTensAndWrapsToTheNextRow()
    {
        StartRound();
        // The addends are set by hand so the answer is known to be 15.
        Label(1).text = "7";
        Label(10).text = "8";
        Tap("4");
        Tap("5");
        Assert.Equal("", Label(11).text);
        Tap("1");
        // After the tens press, the 5 button's label reads 15, and it goes back to 5 once the
        // answer is in.
        Assert.Equal("15", GameObject.Find("5").GetComponentInChildren<UILabel>().text);
        Tap("5");
        Assert.Equal("15", Label(11).text);
        Assert.Equal("5", GameObject.Find("5").GetComponentInChildren<UILabel>().text);
        Assert.Equal((Color.white, Color.black), (Cells()[11].GetComponent<UISprite>().color, Label(1).color));
        Assert.Equal((Color.gray, Color.white, Color.white), (Cells()[12].GetComponent<UISprite>().color, Label(2).color, Label(10).color));

        for (int cell = 12; cell <= 19; cell++)
        {
            Enter(cell);
        }
        // Cell 20 is a row label, so after 19 the next cell to answer is 21.
        Assert.Equal(Sum(19).ToString(), Label(19).text);
        Assert.Equal(Color.gray, Cells()[21].GetComponent<UISprite>().color);
    }

    [Fact]
    public void AWholeRoundEndsInGameOverAndJoinsTheRanking()
    {
        StartRound();
        // This answers all 81 cells from 11 to 99, skipping the row labels at multiples of 10.
        foreach (int cell in Enumerable.Range(11, 89).Where(i => i % 10 != 0))
        {
            Enter(cell);
        }
        // One more frame builds the GameOver scene that the last answer asked for.
        Player.Frame(Host.Step);
        Loaded("GameOver");
        Assert.True(Game.score > 0);
        // The custom format keeps TIME: as literal text and rounds the score to three decimals.
        Assert.Equal(Game.score.ToString("TIME: 0.000"), TimeText);
        Tap("Home");
        Tap("Ranking");
        Assert.Equal(Game.score.ToString("0.000"), GameObject.Find("RankLabel1").GetComponent<UILabel>().text);
    }

    [Fact]
    public void PauseStopsTimeAndInputResumeGoesOnGiveUpGoesHome()
    {
        StartRound();
        Tap("Pause");
        string paused = TimeText;
        Wait(1);
        Tap((Sum(11) % 10).ToString());
        Assert.Equal((paused, ""), (TimeText, Label(11).text));
        Tap("Resume");
        Wait(0.5f);
        Assert.NotEqual(paused, TimeText);
        // Once play resumes, the pause panel is off the screen again, so its Resume button cannot
        // be tapped.
        Assert.False(Host.Tap("Resume"));
        Tap("Pause");
        Tap("Give up");
        Loaded("Menu");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MoreGamesShowsTheOfferListInGameAndGameOver()
    {
        string show = "jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController.show(currentActivity)";
        Tap("Start");
        Tap("More games");
        Assert.Contains(show, output.ToString());
        // Clearing the output first means the second check cannot pass on the first print.
        output.GetStringBuilder().Clear();
        Application.LoadLevel("GameOver");
        Player.Frame(Host.Step);
        Tap("More games");
        Assert.Contains(show, output.ToString());
    }

    [Fact]
    public void GameOverShowsAndSavesTheScore()
    {
        Game.score = 12.3456f;
        Application.LoadLevel("GameOver");
        Player.Frame(Host.Step);
        Assert.Equal("TIME: 12.346", TimeText);
        // The score reads back from the ranking right after GameOver loads, so loading that scene
        // stored it.
        Assert.Equal(12.3456f, Ranking.readScore()[0]);
        Tap("Retry");
        Loaded("Game");
        Application.LoadLevel("GameOver");
        Player.Frame(Host.Step);
        Tap("Home");
        Loaded("Menu");
    }

    [Fact]
    public void RankingShowsTheStoredTimesFromTheFileAndKeepsEmptySlots()
    {
        string folder = Directory.GetCurrentDirectory();
        foreach (float score in new[] { 2.5f, 1.25f })
        {
            Game.score = score;
            Ranking.saveScore();
        }
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        // Another folder has its own store, so slot 1 there holds only the default.
        Assert.Equal(99999999, Ranking.readScore()[0]);
        // Moving back makes PlayerPrefs reread its file, so the labels below show that the scores
        // reached the file.
        Directory.SetCurrentDirectory(folder);
        Tap("Ranking");
        string[] labels = Enumerable.Range(1, Ranking.MAX_RANKING_COUNT).Select(i => GameObject.Find("RankLabel" + i).GetComponent<UILabel>().text).ToArray();
        Assert.Equal(new[] { "1.250", "2.500", "---", "---", "---" }, labels);
        Tap("Retry");
        Loaded("Game");
        Application.LoadLevel("Ranking");
        Player.Frame(Host.Step);
        Tap("Home");
        Loaded("Menu");
    }
}
