/*
 * Plays each feature end to end, from the booted Splash scene, through the host's tap, drag, wait
 * and ad-fill commands. Each test then checks the active scene, object positions, saved values or
 * lines the game printed. The starting hint count of 3 and the sound and ad lines in the log are
 * what many checks depend on.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/JOBS.md, in its order.
public class JobTests : GameTest
{
    [Fact]
    public void StartingShowsSplashWithAdsPreloadedAndKeepsTheManagers()
    {
        Assert.Equal("Splash", scene);
        Assert.NotNull(find("MyAdManager"));
        Assert.NotNull(find("GSD"));
        Assert.True(AdController.AdsPreloaded);
        Assert.True(AdController.InterstitialLoaded);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        // The global state object and the ad manager instance must hold the same banner and
        // interstitial strings.
        Assert.Equal(find("GSD").GetComponent<GlobalStateData>().banners_str, MyAdManager.Instance.banners_str);
        Assert.Equal(find("GSD").GetComponent<GlobalStateData>().inters_str, MyAdManager.Instance.inters_str);
        Assert.Contains("banner shown", log);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesWithTheClickSound()
    {
        // Pairs of a command and the scene it should reach, walked in order, so each tap starts
        // from the scene the one before it reached.
        string[] steps =
        {
            "tap Shop loadShopScene", "Shop", "tap Back loadSplashScene", "Splash",
            "tap Rate loadRateUsScene", "RateUs", "tap Back loadSplashScene", "Splash",
            "tap Play loadDifficultyLevelSelectionScene", "DifficultyLevelSelection",
            "tap Beginner loadBeginnerLevelSelectionScene", "BeginnerLevelSelection",
            "tap Levels loadBeginnerPuzzleScene 2", "BeginnerPuzzle_2", "tap Home loadSplashScene", "Splash",
            "tap Play loadDifficultyLevelSelectionScene", "DifficultyLevelSelection",
            "tap Advanced loadAdvancedLevelSelectionScene", "AdvancedLevelSelection",
            "tap Levels loadAdvancedPuzzleScene 1", "AdvancedPuzzle_1", "tap Home loadSplashScene", "Splash",
            "tap Play loadDifficultyLevelSelectionScene", "DifficultyLevelSelection",
            "tap Expert loadExpertLevelSelectionScene", "ExpertLevelSelection",
            "tap Levels loadExpertPuzzleScene 1", "ExpertPuzzle_1",
        };
        for (int i = 0; i < steps.Length; i += 2)
        {
            string printed = play(steps[i]);
            Assert.Equal(steps[i + 1], scene);
            // The stub logs a source's index among the object's AudioSources, so sound 2 is
            // AudioManager's third source.
            Assert.Contains("AudioManager plays sound 2", printed);
            // Only the Play taps are checked for an interstitial; the other taps may or may not
            // show one.
            if (steps[i].StartsWith("tap Play")) Assert.Contains("interstitial shown", printed);
        }
    }

    [Fact]
    public void LevelSelectionShowsTheSavedProgress()
    {
        PlayerPrefs.SetInt("BeginnerLevelsCompleted", 3);
        PlayerPrefs.SetInt("ExpertLevelsCompleted", 1);
        play("tap Play loadDifficultyLevelSelectionScene");
        // Each difficulty shows its saved count out of 20; Advanced was never set and reads 0,
        // giving "0/20".
        Assert.Equal("3/20", find("BeginnerCount").GetComponent<Text>().text);
        Assert.Equal("0/20", find("AdvancedCount").GetComponent<Text>().text);
        Assert.Equal("1/20", find("ExpertCount").GetComponent<Text>().text);
    }

    [Fact]
    public void ADragSlidesABlockOneCellAndHidesTheSolution()
    {
        beginnerPuzzle(1);
        // The solution is shown first, so the test can see the drag hide it.
        play("tap HintManager checkHint", "wait 1");
        Assert.NotNull(find("Solution1"));
        play("drag Block3 down", "wait 0.1");
        // Block3 starts at row 1, column 1, as the reset test shows, so one drag down puts it at
        // row 2, column 1.
        Assert.Equal(cell(2, 1), at("Block3"));
        Assert.Equal(1, BoardManager.numMoves);
        Assert.Null(find("Solution1"));
    }

    [Fact]
    public void LinkingStartToGoalRollsTheBallIntoTheHoleAndStopsInput()
    {
        beginnerPuzzle(1);
        play("drag Block1 up", "wait 2");
        // Two seconds give the ball time to roll from the start to the hole.
        Assert.Equal(at("Hole"), at("Ball"));
        Assert.False(find("Reset").GetComponent<Button>().interactable);
        // Once the puzzle is done, a drag is refused, and the game prints that the block takes no
        // press.
        Assert.Contains("Block3 takes no press", play("drag Block3 down"));
    }

    [Fact]
    public void ASolvedPuzzleShowsItsStarsAndSavesTheProgress()
    {
        beginnerPuzzle(1);
        play("drag Block1 up", "wait 2");
        Assert.NotNull(find("LevelCompletePanel"));
        // Vectors are compared as their formatted text because this Vector3 defines no equality
        // operator.
        Assert.Equal(new Vector3(10, 11, 0).ToString(), find("LevelCompletePanel").transform.localScale.ToString());
        // A one-move solution earns all three stars and is saved as the puzzle's best.
        Assert.Equal(3, stars());
        Assert.Equal(3, PlayerPrefs.GetInt("BeginnerPuzzle_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("BeginnerLevelsCompleted"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCompleted"));
    }

    [Fact]
    public void PuzzlesLeadToTheNextAndPreviousAndResetPutsTheBlocksBack()
    {
        beginnerPuzzle(1);
        play("tap Next loadNextPuzzle");
        Assert.Equal("BeginnerPuzzle_2", scene);
        play("tap Previous loadPreviousPuzzle");
        Assert.Equal("BeginnerPuzzle_1", scene);
        // Three extra moves are enough to lose three stars; the reset must bring back the block's
        // cell, a move count of 0 and threeStars.
        play("drag Block3 down", "drag Block3 up", "drag Block3 down");
        Assert.False(BoardManager.threeStars);
        play("tap Reset resetPuzzle", "wait 0.1");
        Assert.Equal(cell(1, 1), at("Block3"));
        Assert.Equal(0, BoardManager.numMoves);
        Assert.True(BoardManager.threeStars);
    }

    [Fact]
    public void AHintShowsTheSolutionAndCountsDown()
    {
        beginnerPuzzle(2);
        play("tap HintManager checkHint", "wait 1");
        Assert.NotNull(find("Solution1"));
        Assert.NotNull(find("Solution2"));
        // From the starting 3 hints, showing one costs one, leaving 2; then addHints 10 and
        // addHint give 2 + 10 + 1 = 13.
        Assert.Equal(2, hints);
        Assert.Equal("2", find("Hints").GetComponent<Text>().text);
        play("tap HintManager addHints 10", "tap HintManager addHint");
        Assert.Equal(13, hints);
    }

    [Fact]
    public void TheShopOverlaySwapsTheMenu()
    {
        // The overlay swaps out Menu within the same scene instead of loading Shop, and hiding it
        // removes the overlay and brings Menu back.
        play("tap Shop showShopScene");
        Assert.Null(find("Menu"));
        Assert.Equal("3", find("TotalHints").GetComponent<Text>().text);
        play("tap Back hideShopScene");
        Assert.NotNull(find("Menu"));
        Assert.Null(find("ShopOverlay"));
    }

    [Fact]
    public void TheStoreDeclinesEveryPurchase()
    {
        play("tap Shop loadShopScene");
        string printed = play("tap NoAds noAds", "tap Hints10 tenHints", "tap Hints55 fiftyFiveHints", "tap Hints120 hundredTwentyHints", "tap Hints400 fourHundredHints");
        // While the store is unpaid, each of the five buttons prints PaymentDeclined once, hints
        // stay at 3 and the NoAds button stays.
        Assert.Equal(5, count(printed, "PaymentDeclined"));
        Assert.Equal(3, hints);
        Assert.NotNull(find("NoAds"));
    }

    [Fact]
    public void AShopEnteredWithNoAdsSavedHidesItsButton()
    {
        // A NoAds value saved before the shop loads is enough to swap its button for the bought
        // one.
        PlayerPrefs.SetInt("NoAds", 1);
        play("tap Shop loadShopScene");
        Assert.Null(find("NoAds"));
        Assert.NotNull(find("NoAdsBought"));
    }

    [Fact]
    public void TheGiftVideoGivesTwoHintsAndThePopup()
    {
        beginnerPuzzle(1);
        play("tap GiftButton Rewards", "wait 0.1");
        // The video adds 2 hints to the starting 3, shows the popup and greys the button. The
        // popup is gone 1.5 seconds later, and the next video is loaded again.
        Assert.Equal(5, hints);
        Assert.NotNull(find("RewardPopup"));
        Assert.Equal(Color.grey, find("GiftButton").GetComponent<Image>().color);
        play("wait 1.5");
        Assert.Null(find("RewardPopup"));
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void BannersReloadAfterAClickAndComeFromAdMobWhenAudienceNetworkFails()
    {
        // Audience Network fills the first banner. With its fill off, the next banner comes from
        // AdMob, and a further banner still leaves one banner on screen.
        Assert.Contains("Audience Network banner shown", play("banner", "wait 0.1"));
        Assert.Contains("AdMob banner shown", play("fill audience off", "banner", "wait 0.1"));
        Assert.Contains("AdMob banner shown", play("banner", "wait 0.1"));
        Assert.Equal(1, AdStandIn.bannersOnScreen);
    }

    [Fact]
    public void InterstitialsShowFromTheNetworkThatLoadedAndReload()
    {
        // Turning Audience Network fill off does not stop the interstitial already loaded from it.
        // The reload that follows comes from AdMob, which the second Play then shows.
        Assert.Contains("Audience Network interstitial shown", play("fill audience off", "tap Play loadDifficultyLevelSelectionScene", "wait 0.1"));
        Assert.True(AdController.InterstitialShown);
        Assert.True(AdController.InterstitialLoaded);
        Assert.Contains("AdMob interstitial shown", play("tap Back loadSplashScene", "tap Play loadDifficultyLevelSelectionScene"));
    }

    [Fact]
    public void RatingOpensTheStoreAndLaunchersOpenTheirUrl()
    {
        play("tap Rate loadRateUsScene");
        Assert.Contains("OpenURL ", play("tap RateGame goToRateGame"));
        // Rating prints an OpenURL line, and the RateUs object is gone afterwards.
        Assert.Null(find("RateUs"));
        play("tap Back loadSplashScene");
        string url = find("MoreGames").GetComponent<WebLauncher>().URL;
        // Both the OpenURL method and a mouse press open the launcher's own URL, so it is printed
        // twice.
        Assert.Equal(2, count(play("tap MoreGames OpenURL", "tap MoreGames OnMouseDown"), "OpenURL " + url));
    }

    [Fact]
    public void SharingSendsATextIntent()
    {
        string printed = play("tap Share shareText");
        // The Android bridge stub prints the intent that startActivity gets, so its action, type
        // and extras can be read from the output.
        Assert.Contains("startActivity(Intent { action=android.intent.action.SEND type=text/plain extras={android.intent.extra.SUBJECT=", printed);
        Assert.Contains("android.intent.extra.TEXT=", printed);
    }
}
