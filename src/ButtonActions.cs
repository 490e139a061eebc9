/*
 * Handles UI button presses. Each handler plays the third AudioSource on the AudioManager object,
 * then does one of these: loads a scene, swaps shop panels, starts an in-app purchase, opens the
 * store page or opens an Android share sheet. Instance handlers use the array cached in Awake. The
 * static puzzle loaders have no instance, so they look the array up themselves. Ads go through
 * MyAdManager, hint labels through HintManager, and purchases through the IAPManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ButtonActions : MonoBehaviour {


    /// <summary>
    /// Filled once in Awake. Every instance handler indexes element 2, so the AudioManager object
    /// must carry at least three AudioSource components.
    /// </summary>
    AudioSource[] audioSources;


    private void Awake()
    {
        // Done in Awake so the array is ready before any button can be pressed; GameObject.Find
        // only returns an active object named AudioManager.
        audioSources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
    }

    public void loadSplashScene()
    {
        audioSources[2].Play();
        SceneManager.LoadScene("Splash");
    }
    public void loadDifficultyLevelSelectionScene()
    {
        audioSources[2].Play();
        SceneManager.LoadScene("DifficultyLevelSelection");
        // The flag chooses between the two interstitial calls. LoadScene completes on the next
        // frame, so the ad is requested while the current scene is still active.
        if (AdController.AdmobFirstInsterstitial)
        {
            MyAdManager.Instance.ShowInterstitial();
        }
        else
        {
            MyAdManager.Instance.ShowInterstitialFacebook();
        }
    }
    public void loadBeginnerLevelSelectionScene()
    {
        audioSources[2].Play();
        SceneManager.LoadScene("BeginnerLevelSelection");
    }
    public void loadAdvancedLevelSelectionScene()
    {
        audioSources[2].Play();
        SceneManager.LoadScene("AdvancedLevelSelection");
    }
    public void loadExpertLevelSelectionScene()
    {
        audioSources[2].Play();
        SceneManager.LoadScene("ExpertLevelSelection");
    }
    /// <summary>
    /// Static so it can be called without a ButtonActions instance, which is why it fetches the
    /// AudioSource array itself. The scene name is built from the number, e.g. 7 gives
    /// BeginnerPuzzle_7, and that scene must be in the build settings.
    /// </summary>
    public static void loadBeginnerPuzzleScene(int sceneNumber)
    {
        AudioSource[] audioSources;
        audioSources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        audioSources[2].Play();
        SceneManager.LoadScene("BeginnerPuzzle_"+sceneNumber);
    }
    public static void loadAdvancedPuzzleScene(int sceneNumber)
    {
        
        AudioSource[] audioSources;
        audioSources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        audioSources[2].Play();
        SceneManager.LoadScene("AdvancedPuzzle_" + sceneNumber);
    }
    public static void loadExpertPuzzleScene(int sceneNumber)
    {
        AudioSource[] audioSources;
        audioSources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        audioSources[2].Play();
        SceneManager.LoadScene("ExpertPuzzle_" + sceneNumber);
    }
    public void loadNextPuzzle()
    {
        audioSources[2].Play();
        // Relies on puzzle scenes sitting in consecutive build indices: from build index 12 this
        // loads index 13.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        // Shows an interstitial when the LevelsCompleted counter is even.
        // DetectionManager.completeLevel adds one per finished puzzle, so after wins 1 to 4 an ad
        // follows the second and the fourth.
        if(PlayerPrefs.GetInt("LevelsCompleted")%2==0)
        {
            if (AdController.AdmobFirstInsterstitial)
            {
                MyAdManager.Instance.ShowInterstitial();
            }
            else
            {
                MyAdManager.Instance.ShowInterstitialFacebook();
            }
            Debug.Log("AD!");
        }
    }
    public void loadPreviousPuzzle()
    {
        audioSources[2].Play();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
    public void resetPuzzle()
    {
        audioSources[2].Play();
        // Reloading the active scene by its own name restarts the puzzle from its initial layout.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void loadShopScene()
    {
        audioSources[2].Play();
        SceneManager.LoadScene("Shop");
    }
    public void showShopScene()
    {
        audioSources[2].Play();
        GameObject mainScene = GameObject.Find("MainScene");
        // Assumes MainScene holds the main view as child 0 and the shop as child 1; this call and
        // hideShopScene swap their visibility.
        mainScene.transform.GetChild(0).gameObject.SetActive(false);
        mainScene.transform.GetChild(1).gameObject.SetActive(true);
        GameObject hintManager = GameObject.Find("HintManager");
        // Adding zero hints leaves the stored count unchanged, but it makes HintManager rewrite
        // the Hints and TotalHints labels from PlayerPrefs.
        hintManager.GetComponent<HintManager>().addHints(0);
    }
    public void hideShopScene()
    {
        audioSources[2].Play();
        GameObject mainScene = GameObject.Find("MainScene");
        mainScene.transform.GetChild(0).gameObject.SetActive(true);
        mainScene.transform.GetChild(1).gameObject.SetActive(false);
        GameObject hintManager = GameObject.Find("HintManager");
        hintManager.GetComponent<HintManager>().addHints(0);
    }
    public void noAds()
    {
        audioSources[2].Play();
        // Only starts the purchase; the NoAds flag and the shop changes are applied later, when
        // the store calls IAPManager.ProcessPurchase.
        IAPManager.Instance.BuyNoAds();
    }
    public void tenHints()
    {
        audioSources[2].Play();
        IAPManager.Instance.Buy10Hints();
    }
    public void fiftyFiveHints()    {
        audioSources[2].Play();
        IAPManager.Instance.Buy55Hints();
    }
    public void hundredTwentyHints()    {
        audioSources[2].Play();
        IAPManager.Instance.Buy120Hints();
    }
    public void fourHundredHints()    {
        audioSources[2].Play();
        IAPManager.Instance.Buy400Hints();
    }

    public void loadRateUsScene()
    {
        audioSources[2].Play();
        SceneManager.LoadScene("RateUs");
    }

    public void goToRateGame()
    {
        audioSources[2].Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenrerex.rolltheball");
        hideRatePopUp();
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent with a plain-text subject and body and starts it from
    /// Unity's current activity, which opens the system share chooser. These AndroidJava calls only
    /// work on an Android device.
    /// </summary>
    public void shareText()
    {
        string subject = "Roll the Ball";
        string body = "ROLL THE BALL\n ";
        string text = "https://play.google.com/store/apps/details?id=com.fenrerex.rolltheball";

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body + text);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }


    /// <summary>
    /// Requires the RateUs object to be active, since GameObject.Find only returns active objects.
    /// </summary>
    public void hideRatePopUp()
    {
        GameObject.Find("RateUs").SetActive(false);
    }

}
