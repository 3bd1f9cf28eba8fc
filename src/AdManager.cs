/*
 * Keeps one ad controller alive across scenes. At Start it loads a bottom banner, two medium
 * rectangles, an interstitial and a rewarded video, each hidden or waiting until a public Open
 * method shows it. Unit IDs are picked per platform from inspector strings. The interstitial and
 * the rewarded video reload after they close, and after a failed load they retry every ten seconds
 * while the device is offline. Full-screen ads pause the shared AudioManager source and resume it
 * on close. OpenReward stores the requested reward in rewardNo, and the reward callback later uses
 * it to choose which scene manager gets the reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Analytics;


public class AdManager : MonoBehaviour {

	/// <summary>
	/// Set by the first AdManager to wake. Other scripts reach the ads through it.
	/// </summary>
	public static AdManager instance;
	
	//本ID
	public string banner_And;
	public string rectangle_CL_And;
	public string rectangle_GO_And;
	public string inter_And;
	public string reward_And;

	public string banner_iOS;
	public string rectangle_CL_iOS;
	public string rectangle_GO_iOS;
	public string inter_iOS;
	public string reward_iOS;

	/// <summary>
	/// These are the loaded ad objects. The banner views are built once in Start, and the
	/// interstitial is replaced after each close or failed load.
	/// </summary>
	private RewardBasedVideoAd rewardBasedVideo;
	private InterstitialAd interstitial;
	private BannerView banner_View;
	private BannerView rectangle_CL_View;
	private BannerView rectangle_GO_View;
	/// <summary>
	/// Mirrors the last OpenBanner call so other scripts can check whether the banner is up.
	/// </summary>
	public bool bannerShow = false;

	/// <summary>
	/// OpenReward writes this and the reward callback reads it. At 0 no branch matches, so a reward
	/// arriving then does nothing. The value stays from one show to the next until OpenReward
	/// changes it.
	/// </summary>
	private int rewardNo = 0;//1:hint, 2:answer, 3:picture

	private void Awake(){

		// A second AdManager, for example from reloading the first scene, destroys its own object
		// so the static instance keeps its handlers and ads.
		if(instance != null){
			Destroy(this.gameObject);
		}else if(instance == null){
			instance = this;
		}
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Initialization must run before any request. The reward handlers are attached only here
	/// because RewardBasedVideoAd.Instance is a shared singleton that is reloaded, not recreated.
	/// The interstitial is a new object on every request, so its handlers are attached in
	/// RequestInterstitial.
	/// </summary>
	public void Start () {

		string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);

		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Called when an ad request has failed to load.
        rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;

        // All five requests go out at startup. Each banner is hidden as soon as it is created, so
        // it loads out of sight until its Open method is called.
        RequestBanner();
		RequestRectangle_CL_Banner();
		RequestRectangle_GO_Banner();
        RequestInterstitial();
        RequestRewardBasedVideo();
	}


	//===== Banner =====//
	private void RequestBanner()
    {
        // The iOS unit IDs on an iPhone, the Android ones elsewhere.
        string adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? banner_iOS : banner_And;

        // Create a 320x50 banner at the bottom of the screen.
        banner_View = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        banner_View.LoadAd(request);

		// Hiding right after the load call keeps the banner off screen until OpenBanner(true).
		OpenBanner(false);

        //Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("Banner", "Request");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }

    /// <summary>
    /// Show and Hide act on the existing view and do not request a new ad. Only showing is reported
    /// to analytics.
    /// </summary>
    public void OpenBanner(bool open){

        if(open){
            banner_View.Show();
            bannerShow = true;

			//Analytics
        	var myLabel = "adManager";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Banner", "Display");
			AnalyticsEvent.Custom(myLabel, myParameters);

        }else if(!open){
            banner_View.Hide();
            bannerShow = false;
        }
    }


	//RectangleBanner
	private void RequestRectangle_CL_Banner()
    {
        string adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? rectangle_CL_iOS : rectangle_CL_And;

        // Create a 300x250 banner at the bottom of the screen.
        rectangle_CL_View = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Bottom);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        rectangle_CL_View.LoadAd(request);

		OpenRectangle_CL(false);

        //Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("300*250_CL", "Request");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }

    /// <summary>
    /// The two rectangles share the same size and bottom position. Each one is shown or hidden only
    /// through its own Open method.
    /// </summary>
    public void OpenRectangle_CL(bool open){

        if(open){
            rectangle_CL_View.Show();

			//Analytics
        	var myLabel = "adManager";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("300*250_CL", "Show");
			AnalyticsEvent.Custom(myLabel, myParameters);
        }else if(!open){
            rectangle_CL_View.Hide();
        }
    }

    //rectangleBanner_GameOver
    private void RequestRectangle_GO_Banner()
    {
        string adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? rectangle_GO_iOS : rectangle_GO_And;

        // Create a 300x250 banner at the bottom of the screen.
        rectangle_GO_View = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Bottom);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        rectangle_GO_View.LoadAd(request);

		OpenRectangle_GO(false);

        //Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("300*250_GO", "Request");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }

    public void OpenRectangle_GO(bool open){

        if(open){
            rectangle_GO_View.Show();

        //Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("300*250_GO", "Show");
        AnalyticsEvent.Custom(myLabel, myParameters);
        }else if(!open){
            rectangle_GO_View.Hide();
        }
    }



    //===== cominging soon =====//
    private void RequestInterstitial()
    {
        // A fresh InterstitialAd is built and wired on every call, because ReloadInter and
        // HandleOnAdClosed destroy the old one before calling here.
        string adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? inter_iOS : inter_And;

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);
        // Register for ad events.
        interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        interstitial.OnAdOpening += this.HandleOnAdOpened;
        interstitial.OnAdClosed += this.HandleOnAdClosed;
        // Load an interstitial ad.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

		//Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("Inter", "Request");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }

    /// <summary>
    /// Schedules ReloadInter by name after 10 seconds, so the string must match the method name.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Invoke("ReloadInter", 10f);

		//Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("Inter", "Faild to Load");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }
    
    void ReloadInter()
    {
        // With no network the retry is put off another 10 seconds. The failed ad is destroyed
        // before RequestInterstitial replaces the field.
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            interstitial.Destroy();
            RequestInterstitial();
        }
        else
        {
            Invoke("ReloadInter", 10f);
        }
    }

    /// <summary>
    /// Pause, not Stop, so the UnPause in HandleOnAdClosed resumes the music where it left off.
    /// </summary>
    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        AudioManager.audioSource.Pause();

		//Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("Inter", "Open");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }

    /// <summary>
    /// The shown interstitial is destroyed and a new one is requested so the next OpenInter has one
    /// loading.
    /// </summary>
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        AudioManager.audioSource.UnPause();
        interstitial.Destroy();
        RequestInterstitial();
    }

    /// <summary>
    /// If nothing has loaded yet the call does nothing. Unlike OpenReward, it shows no error panel.
    /// </summary>
    public void OpenInter()
    {
        if(interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
    //================================================================
    
    //=====  reward ====//
    void RequestRewardBasedVideo()
    {
        // The unit ID goes to LoadAd instead of a constructor because the same singleton object is
        // loaded every time.
        string adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? reward_iOS : reward_And;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitId);

        //Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("Reward", "Request");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Same 10-second delayed retry as the interstitial, put off again while the device is
        // offline.
        Invoke("ReloadReward", 10f);

        //Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("Reward", "Fail to Load");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }

    /// <summary>
    /// Unlike ReloadInter there is nothing to destroy, since the singleton is simply loaded again.
    /// </summary>
    void ReloadReward()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestRewardBasedVideo();
        }
        else
        {
            Invoke("ReloadReward", 10f);
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        AudioManager.audioSource.Pause();

        //Analytics
        var myLabel = "adManager";
        var myParameters = new Dictionary<string, object>();
        myParameters.Add("Reward", "Open");
        AnalyticsEvent.Custom(myLabel, myParameters);
    }

	/// <summary>
	/// The next video is requested on every close, whether or not a reward was earned.
	/// </summary>
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        AudioManager.audioSource.UnPause();

        RequestRewardBasedVideo();
    }

    /// <summary>
    /// The SDK's type and amount are read but do not affect the outcome. The reward depends only on
    /// rewardNo. For example, after OpenReward("answer") sets it to 2, the HintManager on the
    /// HintPanel object gets ReturnReward(2). GameObject.Find only finds active objects, so the
    /// target panel must be active when the reward arrives.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        //報酬処理
        if(rewardNo == 1){
            //hint

            //HintManagerの参照先時
            GameObject manager = GameObject.Find("HintPanel");
            HintManager hintManager = manager.GetComponent<HintManager>();
            hintManager.ReturnReward(1);
        }else if(rewardNo == 2){
            //answer

            //HintManagerの参照先時
            GameObject manager = GameObject.Find("HintPanel");
            HintManager hintManager = manager.GetComponent<HintManager>();
            hintManager.ReturnReward(2);
        }else if(rewardNo == 3){
            //picture

            //PictureLibraryManagerの参照先時
            GameObject manager = GameObject.Find("Manager");
            PictureLibraryManager pictureManager = manager.GetComponent<PictureLibraryManager>();
            pictureManager.ReturnReward(3);
        }
    }

    /// <summary>
    /// An unknown rewardType leaves rewardNo at its previous value. If no video is loaded, the
    /// matching manager shows its cannot-load panel, and any value other than 3 goes to HintPanel.
    /// For example, "picture" with nothing loaded calls OpenCantLoad on the PictureLibraryManager
    /// of the Manager object.
    /// </summary>
    public void OpenReward(string rewardType){

        if(rewardType == "hint"){
            rewardNo = 1;
        }else if(rewardType == "answer"){
            rewardNo = 2;
        }else if(rewardType == "picture"){
            rewardNo = 3;
        }

        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }else if(rewardNo != 3){
            //hintManger
            //HintManagerの参照先時
            GameObject manager = GameObject.Find("HintPanel");
            HintManager hintManager = manager.GetComponent<HintManager>();
            hintManager.OpenCantLoad();
        }else{
            //pictureManager
            //PictureLibraryManagerの参照先時
            GameObject manager = GameObject.Find("Manager");
            PictureLibraryManager pictureManager = manager.GetComponent<PictureLibraryManager>();
            pictureManager.OpenCantLoad();
        }
    }
}
