// Stand-in for Google Mobile Ads: banners, interstitials and the rewarded video, shown at once (nothing loads when ADS_NO_FILL=1).
using System;

namespace GoogleMobileAds.Api
{
    using Debug = UnityEngine.Debug;

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }

        internal static bool NoFill
        {
            get { return Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1"; }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
        public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle");

        readonly string m_Name;

        AdSize(string name)
        {
            m_Name = name;
        }

        public override string ToString()
        {
            return m_Name;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        readonly string m_Name;
        string m_State = "created";

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_Name = "AdMob banner " + adSize + " at " + position;
        }

        void SetState(string state)
        {
            if (m_State != "destroyed")
            {
                m_State = state;
            }
            Debug.Log(m_Name + " " + m_State);
        }

        public void LoadAd(AdRequest request)
        {
            SetState(AdRequest.NoFill ? "failed to load: No fill" : "loaded");
        }

        public void Show()
        {
            SetState("shown");
        }

        public void Hide()
        {
            SetState("hidden");
        }

        public void Destroy()
        {
            SetState("destroyed");
        }
    }

    public class InterstitialAd
    {
        bool m_Loaded;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            // Loading is settled at once here, so IsLoaded is true right after LoadAd; the Mobile
            // Ads SDK loads over the network and reports later through OnAdLoaded.
            m_Loaded = !AdRequest.NoFill;
            Debug.Log("AdMob interstitial " + (m_Loaded ? "loaded" : "failed to load: No fill"));
            if (!m_Loaded && OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            m_Loaded = false;
            Debug.Log("AdMob interstitial shown and closed");
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            m_Loaded = false;
            Debug.Log("AdMob interstitial destroyed");
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd s_Instance;

        bool m_Loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new RewardBasedVideoAd();
                }
                return s_Instance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            // As with the interstitial, the video counts as loaded the moment LoadAd returns, and
            // a failed load raises no event here, unlike the SDK.
            m_Loaded = !AdRequest.NoFill;
            Debug.Log("AdMob rewarded video " + (m_Loaded ? "loaded" : "failed to load: No fill"));
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            // Both events fire before Show returns, even if nothing was loaded; in the SDK they
            // come only after the user has watched and closed a loaded video.
            m_Loaded = false;
            Debug.Log("AdMob rewarded video shown, rewarded and closed");
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward());
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
