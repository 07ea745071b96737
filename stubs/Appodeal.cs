// Stand-in for Appodeal (the ad service): after initialize, show prints the ad and calls the listeners as
// the service would (a video when VIDEO is asked for, else an interstitial); before it, shows nothing.
using UnityEngine;

namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialShown();
		void onInterstitialClosed();
	}

	public interface IVideoAdListener
	{
		void onVideoShown();
		void onVideoClosed();
		void onVideoFinished();
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public static class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int VIDEO = 2;

		static int initializedTypes;
		static IInterstitialAdListener interstitialListener;
		static IVideoAdListener videoListener;

		public static void initialize(string appKey, int adTypes)
		{
			initializedTypes = adTypes;
			Debug.Log("Ads: initialized with key " + appKey + ", types " + adTypes);
		}

		public static void setTesting(bool test)
		{
			Debug.Log("Ads: testing " + (test ? "on" : "off"));
		}

		public static void setLogging(bool logging)
		{
		}

		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			interstitialListener = listener;
		}

		public static void setVideoCallbacks(IVideoAdListener listener)
		{
			videoListener = listener;
		}

		public static bool show(int adTypes)
		{
			int types = adTypes & initializedTypes;
			if((types & VIDEO) != 0)
			{
				Debug.Log("Ads: video shown");
				if(Alive(videoListener))
				{
					videoListener.onVideoShown();
					videoListener.onVideoFinished();
					videoListener.onVideoClosed();
				}
				return true;
			}
			if((types & INTERSTITIAL) != 0)
			{
				Debug.Log("Ads: interstitial shown");
				if(Alive(interstitialListener))
				{
					interstitialListener.onInterstitialShown();
					interstitialListener.onInterstitialClosed();
				}
				return true;
			}
			Debug.Log("Ads: nothing shown (not initialized for " + adTypes + ")");
			return false;
		}

		// A listener of a destroyed behaviour hears nothing.
		static bool Alive(object listener)
		{
			UnityEngine.Object owner = listener as UnityEngine.Object;
			return listener != null && (!(listener is UnityEngine.Object) || owner != null);
		}
	}
}
