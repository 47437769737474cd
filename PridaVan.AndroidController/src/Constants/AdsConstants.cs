/*
 * Groups the AdMob identifiers as static fields: two test ad units, the app key and one rewarded
 * ad unit.
 */
namespace PridaVan.AndroidController.Constants
{
    internal static class AdsConstants
    {
        public static string TestInterstitialAdsKey = "YOUR_TEST_INTERSTITIAL_AD_UNIT_ID";
        public static string TestRewardedVideoAdsKey = "YOUR_TEST_REWARDED_VIDEO_AD_UNIT_ID";
        public static string MivavikAdsKey = "YOUR_ADMOB_APP_ID";
        public static string Mivavik10minRewardAdd = "YOUR_REWARDED_AD_UNIT_ID";
    }
}
