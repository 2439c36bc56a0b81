// Stands in for Appodeal, the ad service: no ad is fetched or drawn. The types given to initialize count as
// loaded, and show calls the listener's callbacks at once, as a shown ad that the player closes.
namespace AppodealAds.Unity.Common
{
	public interface IBannerAdListener
	{
		void onBannerShown();
	}

	public interface IInterstitialAdListener
	{
		void onInterstitialShown();
		void onInterstitialClosed();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed(bool finished);
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public static class Appodeal
	{
		const int INTERSTITIAL = 3, BANNER = 8, REWARDED_VIDEO = 128;
		static int loaded;
		/// <summary>The ad types on the screen: only a banner stays there.</summary>
		public static int shown;
		static IBannerAdListener bannerListener;
		static IInterstitialAdListener interstitialListener;
		static IRewardedVideoAdListener rewardedVideoListener;

		public static void disableNetwork(string network, int adTypes = 0) { }
		public static void disableLocationPermissionCheck() { }
		public static void disableWriteExternalStoragePermissionCheck() { }
		public static void initialize(string appKey, int adTypes) => loaded |= adTypes;
		public static void setBannerCallbacks(IBannerAdListener listener) => bannerListener = listener;
		public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitialListener = listener;
		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedVideoListener = listener;
		public static bool isLoaded(int adType) => (loaded & adType) == adType;

		public static void show(int adType)
		{
			if (adType == BANNER && (shown & BANNER) == 0)
			{
				shown |= BANNER;
				bannerListener.onBannerShown();
			}
			if (adType == INTERSTITIAL)
			{
				interstitialListener.onInterstitialShown();
				interstitialListener.onInterstitialClosed();
			}
			if (adType == REWARDED_VIDEO)
			{
				rewardedVideoListener.onRewardedVideoShown();
				rewardedVideoListener.onRewardedVideoFinished(1, "continue");
				rewardedVideoListener.onRewardedVideoClosed(true);
			}
		}

		public static void hide(int adType) => shown &= ~adType;
		public static void hideBannerView() => shown &= ~BANNER;
	}
}
