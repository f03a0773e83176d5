// Stand-in for the Yodo1 SDK's ads (namespace Yodo1Ads). Not the SDK's code: no ad is shown;
// each call prints what the SDK would do, and a shown ad reports its events at once.
using System;
using Yodo1Unity;

namespace Yodo1Ads
{
    public static class Yodo1U3dAdsConstants
    {
        public enum AdEvent { AdEventClose, AdEventFinish, AdEventClick, AdEventShowSuccess, AdEventShowFail }
    }

    public static class Yodo1U3dAdsSDK
    {
        internal static Action<Yodo1U3dAdsConstants.AdEvent, string> rewardVideoDelegate;
        internal static Action<Yodo1U3dAdsConstants.AdEvent, string> interstitialAdDelegate;

        public static void setRewardVideoDelegate(Action<Yodo1U3dAdsConstants.AdEvent, string> callback)
        {
            Yodo1Stub.Say("setRewardVideoDelegate");
            rewardVideoDelegate = callback;
        }

        public static void setInterstitialAdDelegate(Action<Yodo1U3dAdsConstants.AdEvent, string> callback)
        {
            Yodo1Stub.Say("setInterstitialAdDelegate");
            interstitialAdDelegate = callback;
        }
    }

    public static class Yodo1U3dAds
    {
        public static void SetTagForUnderAgeOfConsent(bool isBelowConsentAge)
        {
            Yodo1Stub.Say("Ads SetTagForUnderAgeOfConsent(" + isBelowConsentAge + ")");
        }

        public static void SetUserConsent(bool consent)
        {
            Yodo1Stub.Say("Ads SetUserConsent(" + consent + ")");
        }

        public static void SetDoNotSell(bool doNotSell)
        {
            Yodo1Stub.Say("Ads SetDoNotSell(" + doNotSell + ")");
        }

        public static void InitializeSdk()
        {
            Yodo1Stub.Say("Ads InitializeSdk");
        }

        public static bool VideoIsReady()
        {
            return Yodo1Stub.Env("YODO1_VIDEO") != "none";
        }

        public static void ShowVideo()
        {
            Yodo1Stub.Say("ShowVideo: played to the end");
            Yodo1U3dAdsSDK.rewardVideoDelegate(Yodo1U3dAdsConstants.AdEvent.AdEventShowSuccess, string.Empty);
            Yodo1U3dAdsSDK.rewardVideoDelegate(Yodo1U3dAdsConstants.AdEvent.AdEventFinish, string.Empty);
            Yodo1U3dAdsSDK.rewardVideoDelegate(Yodo1U3dAdsConstants.AdEvent.AdEventClose, string.Empty);
        }

        public static void ShowInterstitial()
        {
            Yodo1Stub.Say("ShowInterstitial: shown");
            Yodo1U3dAdsSDK.interstitialAdDelegate(Yodo1U3dAdsConstants.AdEvent.AdEventShowSuccess, string.Empty);
            Yodo1U3dAdsSDK.interstitialAdDelegate(Yodo1U3dAdsConstants.AdEvent.AdEventClose, string.Empty);
        }
    }
}
