/*
 * Keeps one ad controller for Google Mobile Ads alive across scenes and exposes it to Lua through
 * SLua. On Awake it reads the "admob" entry of Config.cfgs as URL-style key/value pairs and calls
 * InitAd. InitAd starts the SDK, creates or shows a bottom banner and, when an interstitial id is
 * set, loads an interstitial that shows itself as soon as it has loaded. isInited gates
 * ShowBanner, so banner calls made before InitAd do nothing, and the ad event handlers only print
 * messages.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using System.Collections.Generic;
[SLua.CustomLuaClass]
public class AdmobAdManager : MonoBehaviour
{
    /// <summary>
    /// Only the first AdmobAdManager to wake is stored here; a later one is not destroyed and still
    /// runs its own config parsing and ad setup.
    /// </summary>
    private static AdmobAdManager instance;

    public static AdmobAdManager Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// Default ids that ParseAndInitAd overwrites when the config supplies appId or bannerId.
    /// </summary>
    [HideInInspector]
    public string appId = "ca-app-pub-0000000000000000~0000000000";
    [HideInInspector]
    public string unit_Id = "ca-app-pub-0000000000000000/0000000000";
    [HideInInspector]
    public string interstitial_Id = string.Empty;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private bool isTest = false;
    private bool isInited = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);

        ParseAndInitAd();
    }

    private void ParseAndInitAd()
    {
        Dictionary<string,string> cfg = Config.cfgs;
        string str = string.Empty;
        // With no "admob" entry InitAd is never called, so isInited stays false and ShowBanner has
        // no effect.
        if(cfg.TryGetValue("admob",out str))
        {
            Dictionary<string, string> dic = TextParser.ParseUrl(str);

            string id;
            if (dic.TryGetValue("appId", out id))
                appId = id;
            if (dic.TryGetValue("bannerId", out id))
                unit_Id = id;
            // Unlike the two ids above, this is written even when the key is missing: TryGetValue
            // then sets interstitial_Id to null, and InitAd skips the interstitial.
            dic.TryGetValue("interstitial_id", out interstitial_Id);
            string temp = string.Empty;
            dic.TryGetValue("isTest", out temp);
            // A missing isTest leaves temp null, so isTest is false; isTest=1 gives true, while
            // isTest=true gives false.
            isTest = temp == "1";
            InitAd();
        }

    }

    public void ShowInterstitial()
    {

        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet");
        }
    }


    private void RequestInterstitial()
    {

        // The previous interstitial is destroyed before the field is replaced, so its ad object is
        // released rather than kept alongside the new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(interstitial_Id);


        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;

        // Handlers are attached before LoadAd so the loaded or failed event cannot fire
        // unobserved.
        interstitial.LoadAd(CreateAdRequest());
    }


    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        // Showing from the load callback makes the interstitial appear as soon as it is ready
        // during start-up.
        ShowInterstitial();
        print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);

    }

    public void InitAd()
    {
        isInited = true;
        MobileAds.Initialize(appId);


        ShowBanner();

        if (!string.IsNullOrEmpty(interstitial_Id))
        {
            RequestInterstitial();
        }

    }


    public void ShowBanner()
    {
        if (!isInited)
        {
            return;
        }
        // The banner is created and loaded once; later calls only show the existing view, which
        // HideBanner hides without destroying.
        if (bannerView != null)
        {
            bannerView.Show();
        }
        else
        {
            bannerView = new BannerView(unit_Id, AdSize.Banner, AdPosition.Bottom);
            // 注册广告加载完毕，失败，点击，关闭，推出程序 事件。
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.OnAdOpening += HandleAdOpened;
            bannerView.OnAdClosed += HandleAdClosed;
            bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
            // AdRequest代表单次请求
            bannerView.LoadAd(CreateAdRequest());
        }
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    private AdRequest CreateAdRequest()
    {
        AdRequest.Builder builder =
         new AdRequest.Builder();
        // Test mode registers the simulator and a device id as test devices and adds sample
        // targeting; otherwise the request carries no extra settings.
        if (isTest)
        {
            //添加一个已知电子设备的id，该设备将以测试模式接收广告。  可以使用SIMULATOR 
            builder.AddTestDevice("SIMULATOR").AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .SetGender(Gender.Male)//指定用户的性别 。    默认UNKNOWN
            .SetBirthday(new System.DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF");//背景色值  紫色
        }


        return builder.Build();
    }
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {

        print("HandleAdLoaded event received");

    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

        print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);

    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {

        print("HandleAdOpened event received");

    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {

        print("HandleAdClosed event received");

    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {

        print("HandleAdLeftApplication event received");

    }

}
