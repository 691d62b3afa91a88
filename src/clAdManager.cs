/*
 * Controls when Appodeal banner, interstitial and rewarded-video ads may appear, and reacts to the
 * SDK's ad events. Start initializes the SDK for all three ad types and registers this component
 * as the listener for each, so the on* callbacks below are called on it. mNoAds is the shared gate
 * for banners and interstitials: no connection on Android, a non-mobile device, the manager being
 * off, or a profile with ads removed all suppress them. Rewarded video skips that gate. mAvaliate
 * counts calls and raises the public pRequest flags for interstitials every fifth call and for
 * rewarded video every fourth call; showing or finishing an ad clears them.
 */
using UnityEngine;

public class clAdManager : MonoBehaviour, AppodealAds.Unity.Common.IBannerAdListener, AppodealAds.Unity.Common.IInterstitialAdListener, AppodealAds.Unity.Common.IRewardedVideoAdListener
{
	/// <summary>
	/// Calls to mAvaliate counted since the last request of each type; mAvaliate and
	/// onRewardedVideoFinished reset them.
	/// </summary>
	public struct stCounter
	{
		public int pBanner;
        public int pInterstitial;
		public int pVideoReward;
	}

	/// <summary>
	/// Raised when a counter reaches its threshold to signal that an ad of that type is due. Each
	/// flag stays set until mAvaliate clears it, or until mShowInterstitial or
	/// onRewardedVideoFinished clears the matching one.
	/// </summary>
	public struct stRequest
	{
		public bool pBanner;
        public bool pInterstitial;
        public bool pVideoReward;
	}

	private stCounter pCounter;
	/// <summary>
	/// Starts false, so no interstitial can show until mAvaliate or mCtrlShow(true) has run.
	/// </summary>
	private bool pCanShow;

    //-----------------------------------------------------------

    private bool cENABLED = true;

    private readonly System.DateTime cBANNER_DATE = new System.DateTime(2017, 1, 1);

    //De 0 a 5 - 0-> no muestres, 1-> muestra ..
	private int cREQUEST_COUNT_BANNER = 1; 
	/// <summary>
	/// Thresholds read by mAvaliate: with 5, the fifth call sets pRequest.pInterstitial and puts
	/// the counter back to 0.
	/// </summary>
	private int cREQUEST_COUNT_INTER = 5; 
	private int cREQUEST_COUNT_VIDEO_REWARD = 4;
	//

	public stRequest pRequest;
    //-----------------------------------------------------------
    private void mResetCounters()
	{
		pCounter.pInterstitial = 0;
		pCounter.pVideoReward = 0;
	}

    private bool mNoAds()
	{
		// On Android a device with no connection gets no banners or interstitials. Elsewhere the
		// connectivity check is skipped and the mobile test below decides.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!clAndroidTools.mIsConnected())
			{
				return true;
			}
		}

		if(clAuxFunctions.mIsMobile()==false)
		{
			return true;
		}

		// Even on a connected mobile device, ads stay off when the manager is disabled or the
		// player's profile reports no-ads.
		if(cENABLED==false || clGameRefs.pProfileManager.mGetNoAds())
		{
			return true;
		}

		return false;
	}

    //----------------------------------------------------------------------

    public bool mIsBannerLoaded()
    {
        return (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.BANNER));
    }

    public void mShowBanner()
	{
		if(mNoAds()==true)
		{
			return;
		}

		// Placed at the bottom of the screen; unlike the interstitial path there is no isLoaded
		// check before showing.
		AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM);
    }

    public void mHideBanner()
	{
        // Not gated by mNoAds, so a banner shown earlier can still be hidden after ads are
        // switched off.
        AppodealAds.Unity.Api.Appodeal.hide(AppodealAds.Unity.Api.Appodeal.BANNER);
    }


    public bool mIsVideoRewardLoaded()
    {
        return (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO));
    }

    public void mShowVideoReward()
    {
        // Rewarded video ignores mNoAds and pCanShow and only needs a loaded ad, so it is offered
        // even to a profile with ads removed.
        if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
        {
            AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
        }
    }

    public bool mIsInterstitialLoaded()
	{
		// While ads are suppressed this reports false, so callers see "not loaded" rather than a
		// separate disabled state.
		if(mNoAds() || pCanShow==false)
		{
			return false;
		}

        return (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL));
    }

	public void mShowInterstitial()
	{
		if(mNoAds() || pCanShow==false)
		{
			return;
		}

        if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL))
        {
			// The pending request is cleared only when an ad is actually shown; if none is loaded
			// the flag stays set for a later attempt.
			pRequest.pInterstitial = false;
            AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
        }
    }

    public void mAvaliate()
	{
		// Each call re-enables interstitials and clears both flags, so a request lasts only until
		// the next call. Trace with threshold 4: calls 1–3 leave pVideoReward false, call 4 sets
		// it and resets the counter, and call 8 sets it again.
		pCanShow = true;

		pRequest.pInterstitial = false;
		pRequest.pVideoReward = false;

		//REWARDED: 
		pCounter.pVideoReward++;
        if (pCounter.pVideoReward >= cREQUEST_COUNT_VIDEO_REWARD)
        {
            pCounter.pVideoReward = 0;
            pRequest.pVideoReward = true;
        }

        //VIDEO INTERSTICIAL
        pCounter.pInterstitial++;
        if (pCounter.pInterstitial >= cREQUEST_COUNT_INTER)
        {
            pCounter.pInterstitial = 0;
            pRequest.pInterstitial = true;
        }
    }

    /// <summary>
    /// Lets callers block or allow interstitials between mAvaliate calls; the next mAvaliate sets
    /// pCanShow back to true whatever was passed here.
    /// </summary>
    public void mCtrlShow(bool aCanShow)
	{
		pCanShow = aCanShow;
	}

    // Use this for initialization
    void Start ()
	{

        // With the manager disabled the SDK is never initialized and no callbacks are registered.
        if (cENABLED == false)
        {
			return;
		}

        string appKey = "YOUR_APPODEAL_APP_KEY";


        // Both permission checks are turned off before initialize, so they are already off when
        // the SDK starts.
        AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();
        AppodealAds.Unity.Api.Appodeal.disableWriteExternalStoragePermissionCheck();

        AppodealAds.Unity.Api.Appodeal.initialize(appKey, AppodealAds.Unity.Api.Appodeal.INTERSTITIAL | AppodealAds.Unity.Api.Appodeal.BANNER| AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);


        // Registering this component sends the SDK's banner, interstitial and rewarded-video
        // events to the on* methods below.
        AppodealAds.Unity.Api.Appodeal.setBannerCallbacks(this);
        AppodealAds.Unity.Api.Appodeal.setInterstitialCallbacks(this);
        AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(this);
    }


    // Implement Banner callback listener methods to catch banner loading events.
    public void onBannerLoaded()
    {
    }

    public void onBannerFailedToLoad()
    {

    }

    public void onBannerShown()
    {
    }

    public void onBannerClicked()
    {
    }


    // Listener methods for INTERSTITIEL
    public void onInterstitialLoaded()
    {
        MonoBehaviour.print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        MonoBehaviour.print("Interstitial failed");
    }

    public void onInterstitialShown()
    {
        MonoBehaviour.print("Interstitial opened");
        // Game audio is paused while the full-screen ad is up, and onInterstitialClosed resumes
        // it.
        clGameRefs.pSoundManager.mPause(true);
    }

    public void onInterstitialClosed()
    {
        MonoBehaviour.print("Interstitial closed");
        // Resumes the audio paused in onInterstitialShown before moving on to the results screen.
        clGameRefs.pSoundManager.mPause(false);

        //En el caso de survive o game over, en vez de quedarse puntes, volveremso a la ventana que correponda ..

        clGameRefs.pGameManager.mShowGameResults();
    }

    public void onInterstitialClicked()
    {
        MonoBehaviour.print("Interstitial clicked");
    }


    // Listener methods for VIDEO REWARDED
    public void onRewardedVideoLoaded()
    {
        MonoBehaviour.print("Video rewarded loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        MonoBehaviour.print("Video rewarded failed");
    }

    public void onRewardedVideoShown()
    {
        MonoBehaviour.print("Video rewarded shown");
        // Paired with onRewardedVideoClosed, which resumes the audio.
        clGameRefs.pSoundManager.mPause(true);
    }

    public void onRewardedVideoClosed()
    {
        MonoBehaviour.print("Video rewarded closed");
        clGameRefs.pSoundManager.mPause(false);
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        MonoBehaviour.print("Video rewarded finished: " + amount + " " + name);
        // A completed video resets the interstitial count, so the next interstitial request needs
        // five more mAvaliate calls. The reward flag is cleared and the notification lets other
        // code react to the finished video.
        pCounter.pInterstitial = 0;
        pRequest.pVideoReward = false;

        clNotificationCenter.PostNotification(this, "NTF_VIDEO_REWARD_COMPLETE");
    }
}
