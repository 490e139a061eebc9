/*
 * Covers the edge cases behind the features: blocked moves, star thresholds, paths that do not
 * close, saved progress that must not drop or count twice, zero hints, the interstitial cadence,
 * paid and unknown purchases, ad network fallback, one reward for each video, a launcher with no
 * URL, and a duplicate global state object. Tests set saved values or call manager methods
 * directly to reach cases the menus do not.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The rules, branches and error paths the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void ABlockStopsAtTheEdgeAndAtAnOccupiedCell()
    {
        beginnerPuzzle(1);
        // Block2 pushed up off the top edge and Block1 pushed left into a filled cell both stay
        // where they were, and neither counts as a move.
        play("drag Block2 up", "drag Block1 left", "wait 0.1");
        Assert.Equal(cell(0, 1), at("Block2"));
        Assert.Equal(cell(1, 2), at("Block1"));
        Assert.Equal(0, BoardManager.numMoves);
    }

    [Fact]
    public void StarsFollowTheMovesAgainstThePuzzlesLimits()
    {
        string[][] drags =
        {
            new[] { "drag Block1 up" },
            new[] { "drag Block3 down", "drag Block3 up", "drag Block1 up" },
            new[] { "drag Block3 down", "drag Block3 up", "drag Block3 down", "drag Block3 up", "drag Block1 up" },
        };
        for (int i = 0; i < 3; i++)
        {
            // Booted again for each case, so the moves start from zero; 1, 3 and 5 moves give 3, 2
            // and 1 stars.
            Game.boot();
            beginnerPuzzle(1);
            play(drags[i]);
            play("wait 2");
            Assert.Equal(3 - i, stars());
        }
    }

    [Fact]
    public void OnlyAClosedPathRollsAndItCompletesOnce()
    {
        beginnerPuzzle(2);
        play("drag Block1 up", "wait 2");
        // In puzzle 2, moving Block1 alone leaves the path open, so the ball stays at Start and
        // nothing completes; Block3 up then closes it.
        Assert.Equal(at("Start"), at("Ball"));
        Assert.Null(find("LevelCompletePanel"));
        play("drag Block3 up", "wait 3");
        Assert.Equal(at("Hole"), at("Ball"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCompleted"));
    }

    [Fact]
    public void BestStarsAndProgressAreNeverLoweredNorRaisedTwice()
    {
        // The best of 3 and the count of 5 are saved first, so a 2-star replay of an already
        // solved puzzle must change neither.
        PlayerPrefs.SetInt("BeginnerPuzzle_1", 3);
        PlayerPrefs.SetInt("BeginnerLevelsCompleted", 5);
        beginnerPuzzle(1);
        play("drag Block3 down", "drag Block3 up", "drag Block1 up", "wait 2");
        Assert.Equal(2, stars());
        Assert.Equal(3, PlayerPrefs.GetInt("BeginnerPuzzle_1"));
        Assert.Equal(5, PlayerPrefs.GetInt("BeginnerLevelsCompleted"));
        // Lowering the count shows that a later replay does not add to it either, even from 1.
        PlayerPrefs.SetInt("BeginnerLevelsCompleted", 1);
        play("tap NextPuzzle loadNextPuzzle", "tap Previous loadPreviousPuzzle", "drag Block1 up", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("BeginnerLevelsCompleted"));
    }

    [Fact]
    public void NoHintLeftShowsNothing()
    {
        beginnerPuzzle(1);
        // Hints are set to 0 after the scene has loaded; neither request, before or after a reset,
        // shows the solution or goes below zero.
        PlayerPrefs.SetInt("Hints", 0);
        play("tap HintManager checkHint", "wait 1");
        Assert.Null(find("Solution1"));
        Assert.Equal(0, hints);
        play("tap Reset resetPuzzle", "tap HintManager checkHint", "wait 1");
        Assert.Null(find("Solution1"));
        Assert.Equal(0, hints);
    }

    [Fact]
    public void TheNextPuzzleShowsAnInterstitialOnlyAfterAnEvenCount()
    {
        beginnerPuzzle(1);
        // An odd count of 1 skips the interstitial on Next, and an even count of 2 shows it.
        PlayerPrefs.SetInt("LevelsCompleted", 1);
        Assert.DoesNotContain("interstitial shown", play("tap Next loadNextPuzzle"));
        PlayerPrefs.SetInt("LevelsCompleted", 2);
        Assert.Contains("interstitial shown", play("tap Next loadNextPuzzle"));
    }

    [Fact]
    public void APaidStoreGrantsEachProductAndNothingForAnUnknownOne()
    {
        // GameTest.Dispose clears this again.
        StoreController.paid = true;
        play("tap Shop loadShopScene");
        string[] buttons = { "Hints10 tenHints", "Hints55 fiftyFiveHints", "Hints120 hundredTwentyHints", "Hints400 fourHundredHints" };
        int[] added = { 10, 55, 120, 400 };
        for (int i = 0; i < 4; i++)
        {
            int before = hints;
            play("tap " + buttons[i]);
            Assert.Equal(before + added[i], hints);
        }
        play("tap NoAds noAds");
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.Null(find("NoAds"));
        Assert.NotNull(find("NoAdsBought"));
        int total = hints;
        // A product id that no button uses goes straight to ProcessPurchase and must leave the
        // hint total as it was.
        IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product { definition = new ProductDefinition { id = "unknown" } } });
        Assert.Equal(total, hints);
    }

    [Fact]
    public void EachAdNetworkFailingHandsOverToTheOtherAndBothFailingWait()
    {
        string printed = play("fill admob off", "fill audience off", "banner", "wait 1");
        // With both networks unfilled, one banner request leads to a single Audience Network
        // failure line within the second. With Audience Network back on, a banner shows within 30
        // seconds.
        Assert.Equal(1, count(printed, "Error cargando banner de FB"));
        Assert.Contains("Audience Network banner shown", play("fill audience on", "wait 30"));
        printed = play("fill audience off", "tap Play loadDifficultyLevelSelectionScene", "wait 1");
        // With AdMob still off, turning Audience Network off again makes the interstitial path
        // print "CARGANDO ADMOB" just once.
        Assert.Equal(1, count(printed, "CARGANDO ADMOB"));
    }

    [Fact]
    public void AnInterstitialNotLoadedShowsNothing()
    {
        MyAdManager.Instance.ShowInterstitialFacebook();
        MyAdManager.Instance.ShowInterstitialFacebook();
        // Boot loaded one interstitial, so only the first call shows it, and the log holds one
        // "interstitial shown".
        Assert.Equal(1, count(log, "interstitial shown"));
    }

    [Fact]
    public void AVideoRewardsOnlyOncePerShow()
    {
        beginnerPuzzle(1);
        // A reward event with no video shown gives nothing, so hints stay at 3. After two taps and
        // one more event, a single show has added its 2: 3 + 2 = 5.
        MyAdManager.Instance.HandleRewardBasedVideoRewarded(null, null);
        Assert.Equal(3, hints);
        play("tap GiftButton Rewards", "tap GiftButton Rewards", "wait 0.1");
        MyAdManager.Instance.HandleRewardBasedVideoRewarded(null, null);
        Assert.Equal(5, hints);
    }

    [Fact]
    public void ALauncherWithoutUrlOpensNothing()
    {
        find("MoreGames").GetComponent<WebLauncher>().URL = null;
        // The leading newline means only an OpenURL at the start of a line counts.
        Assert.DoesNotContain("\nOpenURL ", play("tap MoreGames OpenURL", "tap MoreGames OnMouseDown"));
    }

    [Fact]
    public void ASecondGlobalStateIsDestroyed()
    {
        GameObject first = find("GSD");
        GameObject second = new GameObject("GSD");
        second.AddComponent<GlobalStateData>();
        // One engine step lets the newcomer start up; it must remove its own object and leave the
        // first as the Instance.
        Engine.step();
        Assert.True(second == null);
        Assert.True(first != null);
        Assert.True(GlobalStateData.Instance.gameObject == first);
    }
}
