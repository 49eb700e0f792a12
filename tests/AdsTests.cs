/*
 * Builds AdmobAdManager on a fresh host in two setups. The first uses the admob entry from the
 * keep_ab config.txt and checks the ids, the position, the test devices and banner visibility. The
 * second starts with no entry, then adds a sparse one. Each check reads the manager's private
 * fields bannerView and interstitial through GetFieldValue, so renaming those fields breaks these
 * tests.
 */
using System.Collections.Generic;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// Job 8: AdmobAdManager with and without the config's admob entry.
public class AdsTests
{
    [Fact]
    public void AdmobEntryStartsBannerAndInterstitial()
    {
        TestHost.Reset();
        Config.cfgs = TextParser.ParseIni(File.ReadAllText(Path.Combine(TestHost.Cdn, "keep_ab", "config.txt")));
        AdmobAdManager ads = new GameObject("ads").AddComponent<AdmobAdManager>();

        Assert.Equal("ca-app-pub-0000000000000000~0000000000", MobileAds.AppId);
        BannerView banner = ads.GetFieldValue<BannerView>("bannerView", null);
        Assert.Equal("ca-app-pub-0000000000000000/0000000000", banner.UnitId);
        Assert.Equal(AdPosition.Bottom, banner.Position);
        Assert.Contains("SIMULATOR", banner.Request.TestDevices);
        Assert.True(banner.Visible);
        ads.HideBanner();
        Assert.False(banner.Visible);
        ads.ShowBanner();
        Assert.True(banner.Visible);
        InterstitialAd interstitial = ads.GetFieldValue<InterstitialAd>("interstitial", null);
        Assert.Equal("ca-app-pub-0000000000000000/0000000001", interstitial.UnitId);
        Assert.True(interstitial.Shown);
    }

    [Fact]
    public void NoEntryStartsNothingAndNoTestDevicesWithoutIsTest()
    {
        TestHost.Reset();
        // Nulled here so the later Assert.Null shows that this manager left AppId unset, rather
        // than passing on a value set by another test.
        MobileAds.AppId = null;
        Config.cfgs = new Dictionary<string, string>();
        AdmobAdManager ads = new GameObject("ads").AddComponent<AdmobAdManager>();
        ads.ShowBanner();
        ads.ShowInterstitial();
        Assert.Null(MobileAds.AppId);
        Assert.Null(ads.GetFieldValue("bannerView"));

        // This entry has no isTest key, so the banner request must list no test devices. It also
        // has no interstitial id, so no interstitial may be created.
        Config.cfgs["admob"] = "appId=app&bannerId=banner";
        ads = new GameObject("ads2").AddComponent<AdmobAdManager>();
        Assert.Empty(ads.GetFieldValue<BannerView>("bannerView", null).Request.TestDevices);
        Assert.Null(ads.GetFieldValue("interstitial"));
    }
}
