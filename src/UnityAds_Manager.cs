/*
 * Starts Unity Ads one frame after Start and shows the skippable or rewarded placement only when
 * it reports ready. A finished view, and also an AdMob video reward, ends in GameReward.
 * GameReward either grants a continue bonus or sends the free coin reward to the shop popup or the
 * world map.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System;

public class UnityAds_Manager : MonoBehaviour
{
    public static UnityAds_Manager Instance;

    //SkipAd = Video 
    //RewardAd = RewardedVideo

    static public string SkipAd_ID = "video";
    static public string RewordAd_Id = "rewardedVideo";

    private string App_Id = "YOUR_UNITY_ADS_GAME_ID"; 
    private bool TestMode = false;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    IEnumerator Start ()
    {
        yield return null;
        // Initialization waits one frame after Start.
        Advertisement.Initialize(App_Id, TestMode);
    }

    static public void Skip_Ad_Show()
    {
        // The flag is set even when ShowAdPlacement then finds the placement not ready and shows
        // nothing.
        GameManager.Instance.freemovechk = true;

        ShowAdPlacement(SkipAd_ID);
    }

    static public void NotSkip_Ad_Show()
    {
        GameManager.Instance.freemovechk = true;

        ShowAdPlacement(RewordAd_Id);
    }

    public static void ShowAdPlacement(string integratonid)
    {
        // A placement that is not ready is skipped silently, with no callback.
        if (Advertisement.IsReady(integratonid))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show(integratonid, options);
        }
    }

    static Action<ShowResult> showResultCallback;

    static private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a completed view grants a reward; skipped and failed views are just logged.
            case ShowResult.Finished:
                Debug.Log("Video completed. Offer a reward to the player.");
                Debug.Log("UnityAds 보상");
                GameReward();
                break;

            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;

            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    public bool IsUnityAdsReady()
    {
        return Advertisement.IsReady(RewordAd_Id);
    }

    static public void GameReward()
    {
        // A free continue closes the top popup and applies the continue type held by the
        // GameContinuePop at popup slot 4.
        if(GameManager.Instance.gamecontinuefree)
        {
            Debug.Log("gamecontinuefree Video Reward::::::::::::::::::::::::::::::::::::");
            Popup_Manager.INSTANCE.Popup_Pop();
            MissionManager.Instance.ContinueBonus(Popup_Manager.INSTANCE.popup_list[4].GetComponent<GameContinuePop>().continueType);

        }
        else
        {
            // Free coin reward: it goes to the shop popup when that popup is open, otherwise to
            // the world map.
            GameManager.Instance.m_adsRewardchk = false;

            if (Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Shop].gameObject.activeSelf)
            {
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Shop].GetComponent<ShopPop>().VideoRewardResultSetting();
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Shop].GetComponent<ShopPop>().UnityAdsRewardResult();
            }
            else
            {
                WorldMapUI.instance.VideoRewardResultSetting();
                WorldMapUI.instance.UnityAdsRewardResult();
            }
        }
        // Cleared on both branches, so each reward uses the continue mode only once.
        GameManager.Instance.gamecontinuefree = false;
    }
}
