/*
 * Manages Google Mobile Ads placements: a bottom smart banner, a bottom medium rectangle, an
 * interstitial and a rewarded video. Start prepares only the rewarded video, so the banners and
 * interstitial exist only after Init runs; until then the null checks make their show, hide and
 * destroy calls do nothing. Every ad that closes is reloaded at once, so one is ready for the next
 * request. A granted video reward waits until the app is no longer paused and then goes through
 * UnityAds_Manager.GameReward, the same reward path Unity Ads uses.
 */
using UnityEngine;
using System.Collections;


public class AdMob_Manager : MonoBehaviour
{
    public static AdMob_Manager Instance;

    private const string Device_ID = "YOUR_TEST_DEVICE_ID";
    private const string Banner_ID = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    private const string Medium_ID = "YOUR_ADMOB_MEDIUM_AD_UNIT_ID";
    private const string Full_ID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

    private GoogleMobileAds.Api.BannerView adBannerView;
    private GoogleMobileAds.Api.BannerView adMediumView;
    private GoogleMobileAds.Api.InterstitialAd interstitial;

    private GoogleMobileAds.Api.AdRequest adRequest1;
    private GoogleMobileAds.Api.AdRequest adRequest2;

    /// <summary>
    /// Banner height in the game's 1136-pixel-tall reference space, written by Init.
    /// </summary>
    public float AdMob_Height;

    private void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        Init_Video();
	}

    /// <summary>
    /// Picks a banner height in dp from the screen height in dp (up to 400 gives 32, up to 720
    /// gives 50, up to 1200 gives 90, above that 110). It converts that back to pixels and then
    /// into the 1136-high reference space.
    /// </summary>
    public void Init()
    {
        float Dpi = Screen.dpi;
        // Converts pixels to dp on the 160 dpi baseline. For example, dpi 320 and height 1920 give
        // 960 dp, which falls in the 90 dp tier.
        float height = Screen.height / (Dpi / 160);

        float dp = 0.0f;

        if (height <= 400)
        {
            dp = 32.0f;
            AdMob_Height = dp * Dpi / 160;
        }
        else if (height <= 720)
        {
            dp = 50.0f;
            AdMob_Height = dp * Dpi / 160;
        }
        else if (height <= 1200)
        {
            dp = 90.0f;
            AdMob_Height = dp * Dpi / 160;
        }
        else
        {
            dp = 110.0f;
            AdMob_Height = dp * Dpi / 160;
        }

        // Continuing the example: 90 dp is 180 px at dpi 320, and 180 * 1136 / 1920 gives about
        // 106.5 reference units.
        AdMob_Height = AdMob_Height * (1136f / Screen.height);

        adRequest1 = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        adRequest2 = new GoogleMobileAds.Api.AdRequest.Builder().Build();

    //Banner Ad ID
        adBannerView = new GoogleMobileAds.Api.BannerView(Banner_ID, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
        // Each view loads hidden, so it is ready before the UI calls the matching Show method.
        adBannerView.LoadAd(adRequest1);
        adBannerView.Hide();

    //Medium Ad ID
        adMediumView = new GoogleMobileAds.Api.BannerView(Medium_ID, GoogleMobileAds.Api.AdSize.MediumRectangle, GoogleMobileAds.Api.AdPosition.Bottom);
        adMediumView.LoadAd(adRequest2);
        adMediumView.Hide();

    //Full Ad ID
        interstitial = new GoogleMobileAds.Api.InterstitialAd(Full_ID);
        // Handlers are attached before the load, so a failure on this first request is still
        // logged.
        interstitial.OnAdClosed += OnAdClose;
        interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
	
        interstitial.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());
    }

    #region 배너

    //배너 Ad 함수
    public void AdMob_Banner_Show()
    {
        if (adBannerView == null)
            return;
        adBannerView.Show();
    }

    //배너 Ad 함수
    public void AdMob_Banner_Hide()
    {
        if (adBannerView == null)
            return;
        adBannerView.Hide();
    }

    //배너 Ad 소멸 함수
    public void AdMob_Banner_Destory()
    {
        if (adBannerView != null)
        {
            adBannerView.Destroy();
        }
    }
    #endregion

    #region 미디엄

    //미디엄 Ad 함수
    public void AdMob_Medium_Show()
    {
        if (adMediumView == null)
            return;
        adMediumView.Show();
    }

    //미디엄 Ad 함수
    public void AdMob_Medium_Hide()
    {
        if (adMediumView == null)
            return;
        adMediumView.Hide();
    }

    //미디엄 Ad 소멸 함수
    public void AdMob_Medium_Destory()
    {
        if(adMediumView != null)
        {
            adMediumView.Destroy();
        }
    }
    #endregion

    #region 전면 광고

    public void AdMob_FullAd_Show()
    {
        if (interstitial == null)
            return;

        // If no ad is ready, nothing is shown and a new load starts, so a later call can succeed.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            Debug.Log("The interstitial wasn't loaded yet.");
            interstitial.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());
        }
    }

    /// <summary>
    /// Sets the popup manager's add_displaychk flag, then replaces the used interstitial with a new
    /// instance. The handlers are attached again and a load starts, so the next AdMob_FullAd_Show
    /// has an ad to play.
    /// </summary>
    public void OnAdClose(object sender, System.EventArgs args)
    {
        Popup_Manager.INSTANCE.add_displaychk = true;
        interstitial.Destroy();
        interstitial = new GoogleMobileAds.Api.InterstitialAd(Full_ID);
        interstitial.OnAdClosed += OnAdClose;
        interstitial.OnAdFailedToLoad += OnAdFailedToLoad;

        interstitial.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());
    }

    public void OnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        Debug.Log("실패한 이유 : " + args.Message);
    }
    #endregion


    private const string Video_ID = "YOUR_ADMOB_REWARDED_VIDEO_AD_UNIT_ID";
    private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;
    private GoogleMobileAds.Api.AdRequest adRequest_V;

    /// <summary>
    /// Tracks the last OnApplicationPause state so Co_Reward can hold the reward until the game
    /// resumes.
    /// </summary>
    bool isPaused = false;

    public void Init_Video()
    {
        // Takes the SDK's shared rewarded-video object, then loads it and subscribes to the reward
        // and close events.
        rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
        adRequest_V = new GoogleMobileAds.Api.AdRequest.Builder().Build();

        rewardBasedVideo.LoadAd(adRequest_V, Video_ID);
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;//비디오가 닫혔을 때
    }

    /// <summary>
    /// Combined with UnityAds_Manager.IsUnityAdsReady, this decides whether the world map's free
    /// coin button is live.
    /// </summary>
    public bool IsVideoAdLoaded()
    {
        return rewardBasedVideo.IsLoaded();
    }

    public void AdMob_VideoAd_Show()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            // The flag is set only when the video will actually play.
            GameManager.Instance.freemovechk = true;

            rewardBasedVideo.Show();    
        }
    }

    /// <summary>
    /// Reloads with the same request, so another video is ready after each close.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        //init video request
        rewardBasedVideo.LoadAd(adRequest_V, Video_ID);
    }

    /// <summary>
    /// The reward is granted in a coroutine and not here, so it can wait for the app to resume.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        StartCoroutine(Co_Reward());
    }

    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
    }

    IEnumerator Co_Reward()
    {
        // Checks once per frame and continues only after OnApplicationPause reports false.
        while(isPaused)
        {
            yield return null;
        }

        Debug.Log("VideoAd 보상");
        UnityAds_Manager.GameReward();
    }
}
