/*
 * Decides when to show Appodeal interstitial or video ads during play and reports ad events to
 * analytics. Start initializes the SDK once, unless the player's profile has ads removed, and
 * registers this object for interstitial and video callbacks. Static hooks called by game code
 * count dealt hands and completed lines, and show an interstitial when a counter reaches its
 * inspector threshold; at game over they show a video or interstitial. The callbacks build an
 * event key from the shared static adsLocation and log it with the ad type.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System.Collections.Generic;

public class AdsManager : MonoBehaviour, IInterstitialAdListener, IVideoAdListener {

	private const bool logging = true;

	/// <summary>
	/// Number of OnNewHandDealt calls skipped before an interstitial is shown; a negative value
	/// disables it, and 0 shows one on every call.
	/// </summary>
	public int showAdOnNewCards = -1;
	public int showAdOnLinesCompleted = -1;
	public bool showMovieOnGameOver;

	private static AdsManager _instance;
	private bool _initialized;
	private int _curShowAdsOnNewCardsCounter;
	private int _curShowAdOnLinesCompletedCounter;

	/// <summary>
	/// Placement name put into analytics keys; only OnGameOver sets it, and it keeps that value for
	/// all later shown, clicked and finished events.
	/// </summary>
	static string adsLocation = string.Empty;

	public static AdsManager Instance {
		get {
			if (_instance==null) {
				_instance=(AdsManager)FindObjectOfType(typeof(AdsManager));
			}
			return _instance;
		}
	}

	/// <summary>
	/// The static hooks read _instance directly rather than through Instance, so they rely on Awake
	/// having assigned it.
	/// </summary>
	void Awake() {
		_instance = this;
	}

	void Start () {

		// The flag is also set when ads are removed, so in that case the SDK stays uninitialized
		// for this object's life.
		if(!_initialized)
		{
			if(!ProfileManager.Options.AdsRemoved)
			{
				Appodeal.initialize(SWProjectSettings.appodealAppKey,255);
				if(SWProjectSettings.appodealTestmodeEnabled)
				{
					Appodeal.setTesting(true);
				}
				Appodeal.setLogging(logging);
				// Registering this object routes SDK events to the listener methods below.
				Appodeal.setInterstitialCallbacks(this);
				Appodeal.setVideoCallbacks(this);
			}
			_initialized = true;
		}
	}

	void Update () {
	
	}

	public static void ShowInterstitial()
	{
		if(ProfileManager.Options.AdsRemoved)
			return;
		Appodeal.show(Appodeal.INTERSTITIAL);
	}
		
	public static void ShowVideo()
	{
		if(ProfileManager.Options.AdsRemoved)
			return;
		Appodeal.show(Appodeal.VIDEO);
	}
	
	public static void ShowVideoOrInterstitial()
	{
		if(ProfileManager.Options.AdsRemoved)
			return;
		// The OR-ed type flags pass both formats to a single show call.
		Appodeal.show(Appodeal.VIDEO|Appodeal.INTERSTITIAL);
	}
	
	public static void OnNewHandDealt()
	{
		if(ProfileManager.Options.AdsRemoved || _instance.showAdOnNewCards < 0)
			return;
		
		// Example with showAdOnNewCards = 2: the counter goes from 0 to 1, then from 1 to 2, and
		// the third call shows an ad and resets it to 0, giving one ad per three hands.
		if(_instance._curShowAdsOnNewCardsCounter >= _instance.showAdOnNewCards) 
		{
			ShowInterstitial();
			_instance._curShowAdsOnNewCardsCounter = 0;
			SWDebug.Log("Show Interstital on new Hand");
		} 
		else 
		{
			_instance._curShowAdsOnNewCardsCounter ++;
		}
	}
	
	public static void OnGameOver()
	{
		if(ProfileManager.Options.AdsRemoved || !_instance.showMovieOnGameOver)
			return;
		adsLocation = "gameover";
		SWDebug.Log("Show Game Over Ad!");
		ShowVideoOrInterstitial();
	}
	
	public static void OnLinesCompleted()
	{
		if(ProfileManager.Options.AdsRemoved || _instance.showAdOnLinesCompleted < 0)
			return;
		
		// Same counting scheme as OnNewHandDealt, with its own counter and threshold.
		if(_instance._curShowAdOnLinesCompletedCounter >= _instance.showAdOnLinesCompleted) 
		{
			ShowInterstitial();
			_instance._curShowAdOnLinesCompletedCounter = 0;
			SWDebug.Log("Show Interstital on Lines completed");
		} 
		else 
		{
			_instance._curShowAdOnLinesCompletedCounter ++;
		}
	}



	#region Appodeal Interstitial Listener
	public void onInterstitialLoaded() {SWDebug.Log("Interstitial loaded");}
	public void onInterstitialFailedToLoad() {SWDebug.Log("Interstitial failed");}
	public void onInterstitialShown() {
		SWDebug.Log("Interstitial opened");
		// After a game-over ad the key reads ads.gameover.shown.
		string key =  "ads."+adsLocation+".shown";
		Dictionary<string,string> par = new Dictionary<string, string>();
		par.Add("type","interstitial");
		SWFlurryHelper.LogEvent(key,par);
	}
	public void onInterstitialClosed() {SWDebug.Log("Interstitial closed");}
	public void onInterstitialClicked() {
		SWDebug.Log("Interstitial clicked");
		string key =  "ads."+adsLocation+".clicked";
		Dictionary<string,string> par = new Dictionary<string, string>();
		par.Add("type","interstitial");
		SWFlurryHelper.LogEvent(key,par);
	}
	#endregion

	#region Appodeal Video Listener
	public void onVideoLoaded() {SWDebug.Log("Video loaded");}
	public void onVideoFailedToLoad() {SWDebug.Log("Video failed");}
	public void onVideoShown() {
		SWDebug.Log("Video opened");
		string key =  "ads."+adsLocation+".shown";
		Dictionary<string,string> par = new Dictionary<string, string>();
		par.Add("type","video");
		SWFlurryHelper.LogEvent(key,par);
	}
	public void onVideoClosed() {SWDebug.Log("Video closed");}
	public void onVideoFinished() {
		SWDebug.Log("Video finished");
		// Video completion is logged under its own videoFinished key, apart from the shown event.
		string key =  "ads."+adsLocation+".videoFinished";
		Dictionary<string,string> par = new Dictionary<string, string>();
		par.Add("type","video");
		SWFlurryHelper.LogEvent(key,par);
	}
	#endregion
}
