/*
 * Drives both scenes through the stubbed engine, one 1/32 s frame per step, and asserts on state
 * and printed output. The constructor registers the scene builders, zeroes the three PlayerPrefs
 * counters and redirects the console into a writer. Open loads a scene and steps two frames. Tap
 * presses for one frame and releases in the next. LoseGame starts a game and taps at once, which
 * the tests expect to end it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using SgLib;
using Xunit;
using Object = UnityEngine.Object;

// One class: the engine stand-in is static state, so the tests run one after another.
public class Tests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test reads only its own output.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    public Tests()
    {
        Engine.scenes["Menu"] = Program.BuildMenu;
        Engine.scenes["Main"] = Program.BuildMain;
        // PlayerPrefs is static, so counters from earlier tests would otherwise carry over.
        foreach (var key in new[] { "reklamSayaci", "block", "adblock" })
            PlayerPrefs.SetInt(key, 0);
        Console.SetOut(console);
    }

    static GameManager Open(string scene)
    {
        SceneManager.LoadScene(scene);
        // Two frames: the first ends by building the scene, and the second sends Start and Update.
        Engine.Step(2);
        return Object.FindObjectOfType<GameManager>();
    }

    static void Tap()
    {
        Input.buttonDown = true;
        Engine.Step();
        Input.buttonDown = false;
        Engine.Step();
    }

    static float[] PlanesAt(float z) => GameObject.FindGameObjectsWithTag("Plane").Where(p => p.transform.position.z == z).Select(p => p.transform.position.x).ToArray();

    static GameManager LoseGame()
    {
        var game = Open("Main");
        game.StartGame();
        Tap();
        return game;
    }

    [Fact]
    public void MenuShowsTheBannerAndPlayLoadsMain()
    {
        Open("Menu");
        var menu = Object.FindObjectOfType<banner>();
        Assert.Contains("banner shown: YOUR_BANNER_AD_UNIT_ID, 320x50, Bottom", console.ToString());
        Assert.False(menu.load.activeSelf);
        menu.aqleveli();
        Assert.True(menu.load.activeSelf);
        Engine.Step();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MainPreparesSixRowsAndHidesTheLoadingUI()
    {
        var game = Open("Main");
        var loading = Object.FindObjectOfType<UIManager>().loadingUI;
        Assert.Equal(GameState.Prepare, game.GameState);
        Assert.Equal(0, ScoreManager.Instance.Score);
        Assert.True(loading.activeSelf);

        // After half a second, each of the six rows is expected to hold exactly one plane, with
        // the rows alternating between positive and negative x.
        Engine.Step(16);
        foreach (float z in new float[] { 3, 9, 15 })
            Assert.InRange(Assert.Single(PlanesAt(z)), 10, 19.9f);
        foreach (float z in new float[] { 6, 12, 18 })
            Assert.InRange(Assert.Single(PlanesAt(z)), -29.9f, -20);
        Engine.Step(32);
        Assert.False(loading.activeSelf);
    }

    [Fact]
    public void EachTapHopsARowSpawnsOneAheadAndRemovesTheOldestBehind()
    {
        var game = Open("Main");
        var player = game.playerController;
        // A tap while in Prepare is not counted.
        Tap();
        Assert.Equal(0, player.count);

        game.StartGame();
        for (int hop = 1; hop <= 3; hop++)
        {
            // Waits up to 1000 frames until a plane in the next row is within 1 of x 0. That is
            // inside the landing half-width of 2 for a 4-wide plane, so the hop lands.
            for (int frame = 0; frame < 1000 && !PlanesAt(3 * hop).Any(x => Math.Abs(x) <= 1); frame++)
                Engine.Step();
            Tap();
            Assert.Equal(hop, player.count);
            Assert.Equal(new Vector3(0, 0, 3 * hop), player.transform.position);
            Engine.Step();
            // Each landed hop is expected to add a row at z 21, 24 and 27 in turn.
            Assert.NotEmpty(PlanesAt(18 + 3 * hop));
        }
        Assert.Empty(PlanesAt(3));
        Assert.Contains(GameObject.FindGameObjectsWithTag("Plane"), p => p.transform.position.z < 3);
        Engine.Step(40);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Plane"), p => p.transform.position.z < 6);
    }

    [Fact]
    public void AHopOntoNoPlaneEndsTheGameAndFreezesThePlanes()
    {
        // GameCount is static, so the test compares against its value beforehand.
        int games = GameManager.GameCount;
        var game = LoseGame();
        Assert.Equal(GameState.GameOver, game.GameState);
        Assert.Equal(games + 1, GameManager.GameCount);
        Assert.Equal(1, PlayerPrefs.GetInt("reklamSayaci"));
        Assert.Contains("sound: gameOver", console.ToString());

        // The planes are expected to stay frozen for at least 48 frames. A tap during GameOver is
        // not counted, and movement is expected again within 16 more frames.
        Engine.Step(8);
        float frozen = PlanesAt(3)[0];
        Engine.Step(48);
        Assert.Equal(frozen, PlanesAt(3)[0]);
        Tap();
        Assert.Equal(1, game.playerController.count);
        Engine.Step(16);
        Assert.NotEqual(frozen, PlanesAt(3)[0]);
    }

    [Fact]
    public void RestartPreparesANewGameThatAloneHearsTheFall()
    {
        var game = LoseGame();
        game.RestartGame();
        Engine.Step(2);
        var next = Object.FindObjectOfType<GameManager>();
        Assert.NotSame(game, next);
        Assert.Equal(GameState.Prepare, next.GameState);

        next.StartGame();
        Tap();
        Assert.Equal(GameState.GameOver, next.GameState);
        // The second loss raises reklamSayaci from 1 to 2, not 3, so only the new GameManager is
        // expected to respond to the fall.
        Assert.Equal(2, PlayerPrefs.GetInt("reklamSayaci"));
    }

    [Fact]
    public void EveryThirdGameOverShowsTheInterstitial()
    {
        LoseGame();
        LoseGame();
        Assert.Equal(0, PlayerPrefs.GetInt("block"));
        Assert.DoesNotContain("interstitial", console.ToString());
        // The third loss is expected to return reklamSayaci to 0 and show exactly one
        // interstitial. Split gives two parts when the text occurs once.
        LoseGame();
        Assert.Equal(0, PlayerPrefs.GetInt("reklamSayaci"));
        Assert.Equal(0, PlayerPrefs.GetInt("block"));
        Assert.Equal(2, console.ToString().Split("interstitial shown: YOUR_INTERSTITIAL_AD_UNIT_ID").Length);
    }

    [Fact]
    public void NoAdsIsBoughtOnlyWhenTheStorePaysAndThenStopsTheInterstitial()
    {
        Open("Menu");
        IAPManager.Instance.BuyNoAds();
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'noads'", console.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("adblock"));

        // storePays is static, so it is cleared right after this one purchase to keep later tests
        // unpaid.
        UnityPurchasing.storePays = true;
        IAPManager.Instance.BuyNoAds();
        UnityPurchasing.storePays = false;
        Assert.Equal(1, PlayerPrefs.GetInt("adblock"));
        LoseGame();
        LoseGame();
        LoseGame();
        Assert.Equal(1, PlayerPrefs.GetInt("block"));
        Assert.DoesNotContain("interstitial", console.ToString());
    }
}
