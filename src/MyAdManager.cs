using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AudienceNetwork;
using AudienceNetwork.Utility;

/// <summary>
/// Script to manage all ads: banners + interstitials + videos/hints
/// </summary>

//Script based mostly on google-ads-mobile-unity-samples BannerExample.cs example, video example and interstitialExample.

public class MyAdManager : MonoBehaviour
{
    //string id's for admob ads
    private string bannerId = "YOUR_ADMOB_BANNER_UNIT_ID";
    private string interstitialId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    private string videoId = "YOUR_ADMOB_REWARDED_UNIT_ID";

    private string fullTestId = "YOUR_ADMOB_APP_ID";

    //FACEBOOK INGAME IDS
    private string bannerFBId = "YOUR_FB_BANNER_PLACEMENT_ID";
    private string interstitialFBId = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";


    //Ad components
    private BannerView bannerView;
    private GoogleMobileAds.Api.InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    //FACEBOOK ADS OBJECTS
    private AdView bannerViewFacebook;
    private AudienceNetwork.InterstitialAd interstitialFacebook;

    //switcher to know what ad failed to show
    private bool showingAdmob;

    //failed loads in a row; once both networks have failed, or a rewarded video has, the next
    //request waits retryDelay seconds
    private int bannerFails;
    private int interstitialFails;
    private float retryDelay = 30f;


    //Crossad system ad control vars
    public int banners; //number of banner ads
    public int inters; //number of interstitial ads
    public string[] banners_str; // vector of banner ad id names
    public string[] inters_str; // vector of interstitial ad id names
    private GameObject GSD;


    //store variables
    //Make sure the game is in store mode: false -> no store -> ads
    private bool store = false;

    //vard bool to know if video has been seen fully
    private bool rewarded = false;

    //REWARDED AD HINTS
    /// <summary>
    /// Hints from rewared ad has been triggered
    /// </summary>
    private bool rewardedAdCalled = false;


    //initialize the instance of Ad manager singleton
    public static MyAdManager Instance;

    //called when app is loaded
    void Awake()
    {
        // Create instance of ADMANAGER
        Instance = this;

        // Kept across scene loads so ad callbacks and Instance stay valid; Splash is loaded right
        // after.
        DontDestroyOnLoad(gameObject);

        // Load splash scene
        SceneManager.LoadScene("Splash");
    }

    //Called when starting the app & register rewarded video listeners
    void Start()
    {
        // Instantiate video listeners
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        // Preload the first ads from the networks AdController picks
        loadCrossadSystemData();
        if(AdController.AdmobFirstBanner) {
            RequestBanner();
        }else {
            RequestBannerFacebook();
        }
        if(AdController.AdmobFirstInsterstitial) {
            RequestInterstitial();
        }else {
            RequestInterstitialFacebook();
        }
        RequestRewardBasedVideo();
        AdController.AdsPreloaded = true;
    }

    //called to load the crossad system data
    public void loadCrossadSystemData() {

        // Needs an object named GSD with GlobalStateData whose arrays hold at least banners and
        // inters entries; a count of zero gives empty arrays.
        GSD = GameObject.Find("GSD");
        GlobalStateData globalStateData = GSD.GetComponent<GlobalStateData>();

        banners = globalStateData.banners;
        banners_str = new string[banners];
        for(int i = 0; i < banners; i++){
            banners_str[i] = globalStateData.banners_str[i];
        }

        inters = globalStateData.inters;
        inters_str = new string[inters];
        for(int i = 0; i < inters; i++){
            inters_str[i] = globalStateData.inters_str[i];
        }

    }


    //FACEBOOK METHODS FOR ADS

    /// <summary>
    /// Displays a Facebook banner
    /// </summary>
    public void RequestBannerFacebook() {

        bannerViewFacebook = new AdView(this.bannerFBId, AudienceNetwork.AdSize.BANNER_HEIGHT_50);

        bannerViewFacebook.Register(this.gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        bannerViewFacebook.adViewDidFailWithError = (string error) =>
        {
            Debug.Log("Error cargando banner de FB");
            bannerViewFacebook.Dispose();
            // An Audience Network failure falls back to AdMob, and an AdMob failure comes back
            // here; once both have failed, each hand-over waits retryDelay seconds.
            if(bannerFails++ == 0) {
                RequestBanner();
            }else {
                Invoke("RequestBanner", retryDelay);
            }
        };

        bannerViewFacebook.AdViewDidClick = () => {
            // A click disposes this banner and reloads from the network picked by
            // AdmobFirstBanner.
            bannerViewFacebook.Dispose();
            //After FB ad is clicked it handles admob request

            //change off -> since FB banner is already waiting for admob then
            //what we have to do is requesting the admob ad when the FB is no longer present
            if(AdController.AdmobFirstBanner) {
                RequestBanner();
            }else {
                RequestBannerFacebook();
            }
        };

        bannerViewFacebook.AdViewDidLoad = () =>
        {
            Debug.Log("FACEBOOK BANNER SHOWING");
            bannerFails = 0;

            //Show banner at the bottom of the screen
            bannerViewFacebook.Show(AudienceNetwork.Utility.AdUtility.height() - 50);

        };

        bannerViewFacebook.LoadAd();
    }

    /// <summary>
    /// Displays a Facebook interstitial
    /// </summary>
    public void RequestInterstitialFacebook() {
        Debug.Log("CARGANDO FACEBOOK");
        if (interstitialFacebook != null) {
            interstitialFacebook.Dispose();
        }
        interstitialFacebook = new AudienceNetwork.InterstitialAd(interstitialFBId);
    
        interstitialFacebook.Register(this.gameObject);

        //change showing var to false (ADMOB) since everything went wrong
        //therefore we are showing FB
        showingAdmob = false;

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialFacebook.InterstitialAdDidFailWithError = (string error) =>
        {
            Debug.Log("Error cargando interstitial de FB");

            //admob has not loaded yet, ready to show
            showingAdmob = true;
            if(interstitialFails++ == 0) {
                RequestInterstitial();
            }else {
                Invoke("RequestInterstitial", retryDelay);
            }
        };

        interstitialFacebook.interstitialAdDidClose = () => {
            // Closing marks an interstitial as shown, then preloads the next one from the network
            // picked by AdmobFirstInsterstitial.
            AdController.InterstitialShown = true;

            //onclosecalls requestads again
            //->change off to FB or admob depeniding on admob boolean value false or true
            if(AdController.AdmobFirstInsterstitial) {
                RequestInterstitial();
            }else {
                RequestInterstitialFacebook();
            }
        };
   
        interstitialFacebook.InterstitialAdDidLoad = () =>
        {
            //set value of interstitial ready to true -> TOP
            AdController.InterstitialLoaded = true;
            interstitialFails = 0;

        };
        //request ad
        interstitialFacebook.LoadAd();
    }

    /// <summary>
    /// When loseLevels is called this public function handles the show of one interstitial ad
    /// IF FACEBOOK FAILS THEN -> Shower Google
    /// </summary>
    public void ShowInterstitialFacebook() {

        Debug.Log("INTENTANDO MOSTRAR AD ;;; ADMOB = "+showingAdmob);

        //reset interstitialloaded controller
        AdController.InterstitialLoaded = false;

        if(!showingAdmob) {
            //Show facebook interstitial
            Debug.Log("MOSTRANDO FACEBOOK");
            this.interstitialFacebook.Show();
        }else {
            //Show admob interstitial
            ShowInterstitial();
        }
    }




    //GOOGLE ADMOB METHODS FOR ADS

    /// <summary>
    /// Method to display Ad banner each time a transition occurs
    /// </summary>
    public void RequestBanner()
    {
        // Create a smart banner at the bottom of the screen.
        // Each call destroys the previous banner and docks a new smart banner at the bottom.
        if (this.bannerView != null) {
            this.bannerView.Destroy();
        }
        this.bannerView = new BannerView(this.bannerId, GoogleMobileAds.Api.AdSize.SmartBanner, AdPosition.Bottom);

        // Register for ad events.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;


        // Load a banner ad.
        this.bannerView.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Method to show interstitial that will appear once the lose or the next level window appear
    /// </summary>
    public void RequestInterstitial()
    {
        Debug.Log("CARGANDO ADMOB");
        //prepare admob be the next ad to show
        showingAdmob = true;

        // Create an interstitial.
        if (this.interstitial != null) {
            this.interstitial.Destroy();
        }
        this.interstitial = new GoogleMobileAds.Api.InterstitialAd(this.interstitialId);

        // Register for ad events.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;


        // Load an interstitial ad.
        this.interstitial.LoadAd(createAdRequest());
    }

    //method used to create AdRequest
    public AdRequest createAdRequest(){

        // A plain request with no targeting; banners, interstitials and rewarded videos all use
        // it.
        return new AdRequest.Builder().Build();
    }



    //REWARDED VIDEOS/HINTS
    //Hints given to user in order to farm them
    
    /// <summary>
    /// Method to show video that will open once the player chooses the hints option, after watching the complete video will receive 2 hints
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        //load the rewarded video ad.
        this.rewardBasedVideo.LoadAd(createAdRequest(), this.videoId);
    }

    //method to display interstitial if loaded, and set ad loaded to false so ad isn't showed again.
    public void ShowInterstitial(){
        Debug.Log("MOSTRANDO ADMOB");

        // If the interstitial is not loaded nothing is shown and showingAdmob stays true.
        if (this.interstitial.IsLoaded()){
            this.interstitial.Show();
            // After an AdMob show the next one goes to Audience Network unless RequestInterstitial
            // runs again.
            showingAdmob = false;
        }
    }

    //Method to show ad rewarded
    public void ShowRewardBasedVideo()
    {
        // Reset on every attempt, before knowing whether a video is loaded.
        rewarded = false;
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
            // Only a show made from here lets hintsReward grant hints.
            rewardedAdCalled = true;
        }
        
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, System.EventArgs args){
        bannerFails = 0;
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args){
		//SHOW FB WHEN FAIL TO LOAD ADMOB BANNER
        if(bannerFails++ == 0) {
            RequestBannerFacebook();
        }else {
            Invoke("RequestBannerFacebook", retryDelay);
        }
    }

    public void HandleAdOpened(object sender, System.EventArgs args){
    }

    void HandleAdClosing(object sender, System.EventArgs args){
    }

    public void HandleAdClosed(object sender, System.EventArgs args){
        //change off to fb or admob depending on admobfirstbanner value
        if(AdController.AdmobFirstBanner) {
            // After the banner closes, the next one comes from the network picked by
            // AdmobFirstBanner.
            RequestBanner();
        }else {
            RequestBannerFacebook();
        }
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args){
    }


    #endregion

    #region Interstitial Callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args){
        AdController.InterstitialLoaded = true;
        interstitialFails = 0;
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args){
        //admob failed to load so facebook is the next to show
        if(interstitialFails++ == 0) {
            RequestInterstitialFacebook();
        }else {
            Invoke("RequestInterstitialFacebook", retryDelay);
        }
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args){
    }

    void HandleInterstitialClosing(object sender, System.EventArgs args){
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args){
        // Mirrors the Audience Network close handler: mark shown, then preload from the chosen
        // network.
        AdController.InterstitialShown = true;

        //when ad is closed we call to requestinterstitial again (load new ad again)

        //-> change to fb or admob depeding on admobfirstinterstitial value
        if(AdController.AdmobFirstInsterstitial) {
            RequestInterstitial();
        }else {
            RequestInterstitialFacebook();
        }

    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args){
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
    #endregion



    #region RewardBasedVideo callback handlers
    //Called when an ad request has successfully loaded.
    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received.");
    }

    //Called when an ad request failed to load.
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Requests again retryDelay seconds after a rewarded load fails.
        Invoke("RequestRewardBasedVideo", retryDelay);
    }

    //Called when an ad is shown.
    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    //Called when the ad starts to play.
    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    //Called when the ad is closed.
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        //prepare another rewarded video
        RequestRewardBasedVideo();
    }

    //Called when the user should be rewarded for watching a video.
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        rewarded = true;
        //call hint reward method
        hintsReward();
    }

    //Called when the ad click caused the user to leave the application.
    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion

    /// <summary>
    /// Hints (+2)
    /// If the player has watched a whole vide then the popup will display properly
    /// </summary>
    public void hintsReward() {
        //done if a rewarded ad has been called previously
        if(rewardedAdCalled) {
            // Cleared first so a second reward callback for the same show adds no more hints.
            rewardedAdCalled = false;
            //Add 2 hints to hint list
            GameObject hints = GameObject.Find("HintManager");
            // Needs a HintManager in the current scene.
            hints.GetComponent<HintManager>().addHints(2);

            //dynamic activation of pop up window / self cancelation after seconds/
            if(GameObject.Find("ShopCanvas") != null) {
                //COIN HINTS POP UP WINDOW SHOWING
                GameObject child = GameObject.Find("ShopCanvas").transform.GetChild(GameObject.Find("ShopCanvas").transform.childCount - 1).gameObject;
                child.SetActive(true);
                // The popup hides itself after 1.5 seconds.
                StartCoroutine(wait(1.5f, child));
            }else if(GameObject.Find("Canvas") != null) {
                GameObject child = GameObject.Find("Canvas").transform.GetChild(GameObject.Find("Canvas").transform.childCount - 1).gameObject;
                child.SetActive(true);
                StartCoroutine(wait(1.5f, child));

            }
            //ad button deactivate
            if(GameObject.Find("GiftButton") != null) {
                Image ad = GameObject.Find("GiftButton").GetComponent<Image>();
                // Only tints the button grey; its interaction is not changed here.
                ad.color = Color.grey;
            }

        }
    }

    private IEnumerator wait(float seconds, GameObject go) {
        yield return new WaitForSeconds(seconds);
        go.SetActive(false);
    }
}
