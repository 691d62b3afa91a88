// Stands in for the Appodeal ads SDK (AppodealAds.Unity.Api.Appodeal and the listener interfaces of
// AppodealAds.Unity.Common): ads of the initialized types are loaded while the phone is online;
// show calls the registered listener back (shown, then finished/closed) on the following frames.
using System.Collections.Generic;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
	public interface IBannerAdListener
	{
		void onBannerLoaded();
		void onBannerFailedToLoad();
		void onBannerShown();
		void onBannerClicked();
	}

	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded();
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoClosed();
		void onRewardedVideoFinished(int amount, string name);
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public static class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int REWARDED_VIDEO = 2;
		public const int BANNER = 4;
		public const int BANNER_BOTTOM = 8;

		public static void disableLocationPermissionCheck() { AppodealStandIn.mRecord("disableLocationPermissionCheck"); }
		public static void disableWriteExternalStoragePermissionCheck() { AppodealStandIn.mRecord("disableWriteExternalStoragePermissionCheck"); }

		/// <summary>
		/// The app key is ignored and nothing is fetched, and the loaded callbacks are never
		/// called, unlike the SDK, which downloads ads and reports each load to the listener.
		/// </summary>
		public static void initialize(string appKey, int adTypes)
		{
			AppodealStandIn.Initialized |= adTypes;
			AppodealStandIn.mRecord("initialize " + AppodealStandIn.mTypes(adTypes));
		}

		public static void setBannerCallbacks(IBannerAdListener listener) { AppodealStandIn.pBanner = listener; AppodealStandIn.mRecord("setBannerCallbacks"); }
		public static void setInterstitialCallbacks(IInterstitialAdListener listener) { AppodealStandIn.pInterstitial = listener; AppodealStandIn.mRecord("setInterstitialCallbacks"); }
		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { AppodealStandIn.pRewarded = listener; AppodealStandIn.mRecord("setRewardedVideoCallbacks"); }

		public static bool isLoaded(int adTypes)
		{
			if ((adTypes & BANNER_BOTTOM) != 0) adTypes = (adTypes & ~BANNER_BOTTOM) | BANNER;
			return EngineHost.Online && adTypes != 0 && (AppodealStandIn.Initialized & adTypes) == adTypes;
		}

		public static bool show(int adTypes)
		{
			AppodealStandIn.mRecord("show " + AppodealStandIn.mTypes(adTypes));
			if (!isLoaded(adTypes)) return false;
			if ((adTypes & (BANNER | BANNER_BOTTOM)) != 0)
			{
				AppodealStandIn.BannerVisible = true;
				IBannerAdListener b = AppodealStandIn.pBanner;
				if (b != null) StandInDelivery.mLater(b, b.onBannerShown);
			}
			if ((adTypes & INTERSTITIAL) != 0)
			{
				IInterstitialAdListener l = AppodealStandIn.pInterstitial;
				if (l != null) StandInDelivery.mLater(l, l.onInterstitialShown, l.onInterstitialClosed);
			}
			if ((adTypes & REWARDED_VIDEO) != 0)
			{
				IRewardedVideoAdListener l = AppodealStandIn.pRewarded;
				if (l != null)
				{
					// The reward is fixed here at an amount of 1 named "reward", where the SDK
					// passes the amount and currency set up for the ad.
					StandInDelivery.mLater(l, l.onRewardedVideoShown,
						() => { l.onRewardedVideoFinished(1, "reward"); l.onRewardedVideoClosed(); });
				}
			}
			return true;
		}

		public static void hide(int adTypes)
		{
			AppodealStandIn.mRecord("hide " + AppodealStandIn.mTypes(adTypes));
			if ((adTypes & (BANNER | BANNER_BOTTOM)) != 0) AppodealStandIn.BannerVisible = false;
		}
	}

	// The stand-in's state, for the host and the tests.
	public static class AppodealStandIn
	{
		public static readonly List<string> Calls = new List<string>();
		public static int Initialized;	// ad types passed to initialize
		public static bool BannerVisible;
		internal static IBannerAdListener pBanner;
		internal static IInterstitialAdListener pInterstitial;
		internal static IRewardedVideoAdListener pRewarded;

		public static void Reset()
		{
			Calls.Clear();
			Initialized = 0;
			BannerVisible = false;
			pBanner = null;
			pInterstitial = null;
			pRewarded = null;
		}

		internal static void mRecord(string call)
		{
			Calls.Add(call);
			Debug.Log("Appodeal." + call);
		}

		internal static string mTypes(int t)
		{
			var s = new List<string>();
			if ((t & Appodeal.INTERSTITIAL) != 0) s.Add("INTERSTITIAL");
			if ((t & Appodeal.REWARDED_VIDEO) != 0) s.Add("REWARDED_VIDEO");
			if ((t & Appodeal.BANNER) != 0) s.Add("BANNER");
			if ((t & Appodeal.BANNER_BOTTOM) != 0) s.Add("BANNER_BOTTOM");
			return string.Join("|", s);
		}
	}
}
