// Stand-in for the AdMob plugin (GoogleMobileAds.Api): a plain ad service that fetches no ad. A
// load succeeds at once (OnAdLoaded) unless the unit id is empty (OnAdFailedToLoad); a loaded banner
// is shown until hidden; what it does is printed.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public enum Gender { Unknown, Male, Female }

    public class AdSize
    {
        /// <summary>
        /// This stub's banner size carries no dimensions, while the plugin's Banner is 320 by 50.
        /// </summary>
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public static class MobileAds
    {
        public static string AppId;

        public static void Initialize(string appId)
        {
            AppId = appId;
            Console.WriteLine("[ads] initialized " + appId);
        }
    }

    public class AdRequest
    {
        public List<string> TestDevices = new List<string>();
        public List<string> Keywords = new List<string>();
        public Dictionary<string, string> Extras = new Dictionary<string, string>();
        public Gender Gender;
        public DateTime? Birthday;
        public bool? ChildDirected;

        public class Builder
        {
            AdRequest _request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                _request.TestDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                _request.Keywords.Add(keyword);
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                _request.Gender = gender;
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                _request.Birthday = birthday;
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tag)
            {
                _request.ChildDirected = tag;
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                _request.Extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return _request;
            }
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public readonly string UnitId;
        public AdRequest Request;
        public bool Shown;
        bool _loaded;

        public InterstitialAd(string adUnitId)
        {
            UnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Request = request;
            // Any non-empty id loads in this stub, while the plugin fetches the ad over the
            // network and reports the result later.
            _loaded = !string.IsNullOrEmpty(UnitId);
            Raise(UnitId, this, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            Shown = _loaded;
            Console.WriteLine("[ads] interstitial shown " + UnitId);
        }

        public void Destroy()
        {
            _loaded = Shown = false;
        }

        internal static void Raise(string unitId, object sender, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            if (string.IsNullOrEmpty(unitId))
            {
                if (failed != null)
                    failed(sender, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
            }
            else if (loaded != null)
            {
                // In this stub the handlers run inside LoadAd, before it returns, unlike the
                // plugin, which raises them afterwards.
                loaded(sender, EventArgs.Empty);
            }
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        public readonly string UnitId;
        public readonly AdPosition Position;
        public AdRequest Request;
        public bool Visible;

        /// <summary>
        /// This stub ignores the size argument.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            UnitId = adUnitId;
            Position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Request = request;
            if (!string.IsNullOrEmpty(UnitId))
                Show();
            InterstitialAd.Raise(UnitId, this, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show()
        {
            Visible = true;
            Console.WriteLine("[ads] banner shown " + UnitId + " at " + Position);
        }

        public void Hide()
        {
            Visible = false;
            Console.WriteLine("[ads] banner hidden " + UnitId);
        }
    }
}
