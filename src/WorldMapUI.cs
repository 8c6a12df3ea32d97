/*
 * Handles world map menu clicks and keeps its gold, star and timer labels up to date. It runs the
 * free coin flow: it picks Unity Ads or an AdMob video, switches the icon between its idle
 * animation and cooldown timer, and applies the table reward. Gold rewards use a handshake:
 * GoldSetting adds and saves the gold, blocks touch and shows the reward sprite. Later,
 * dailyrewardgoldani.rewardgoldaniend calls AddMyGold, which counts the label up frame by frame,
 * restores touch and runs NextMovechk. Many handlers return early while GameManager.m_isTouch is
 * false.
 */
using UnityEngine;
using System.Collections;

/*
 *  WorldMap 위젯이 가지고 있는 스크립트, 각종 메뉴 클릭시 반응 
 */
public class WorldMapUI : MonoBehaviour
{
    public static WorldMapUI instance;
    public UILabel  MyGold;
    public UILabel  MyStar;

    /// <summary>
    /// Gold still to be counted up by the label animation, set by GoldSetting. It reaches zero or
    /// below when the animation ends.
    /// </summary>
    public int addmoney;
    public Color orgColor;
    /// <summary>
    /// The value shown while the label counts up; it starts below the real gold total.
    /// </summary>
    public int nowMoney;
    public UISprite       dailyrewardgold;
    public UISprite       goldplus;

    public UISprite       supersaleicon;
    public UILabel        supersaletime;
    public UILabel        missiontime;
    public UISprite       missionicon;
    public UISprite       freecoin;
    public UILabel        freecointime;

    /// <summary>
    /// Per-frame step of the count-up animation, chosen in AddMyGold from the size of addmoney.
    /// </summary>
    private int movegab;

    public UISprite freecoineffect;
    public UISprite mytruckpostion; 
    public UISprite package1;   
    public UISprite package2;  

    public UISprite Share_icon;

    /// <summary>
    /// Tells the more-games handlers whether the medium rectangle or the banner is on screen.
    /// CancelMoreGame resets it to false.
    /// </summary>
    public bool isMediumAds;

    void Awake()
    {
        instance = this;
    }

    public void WorldmapStart()
    {
        // The first check needs newstageclear to be true and the second needs it to be false, so
        // at most one of them calls StageSartSetting.
        if (!GameManager.Instance.dailyrewardchk && !Popup_Manager.INSTANCE.addfree_popupchk && GameManager.Instance.newstageclear)
        {
            StageItemManager.Instance.StageSartSetting(StageItemManager.Instance.rewardstar);
        }

        if (StageItemManager.Instance.stagestarchange && !GameManager.Instance.newstageclear)
        {
            StageItemManager.Instance.StageSartSetting(StageItemManager.Instance.rewardstar); 
        }

        // Cleared after each call, so a star change triggers the setup only once.
        StageItemManager.Instance.stagestarchange = false;

    }

    #region 나의 차량위치 구하기 함수
    public void MyTruckPostionClick()
    {
        // Sets the current stage to the furthest reached stage before returnmypostion runs.
        StageItemManager.Instance.nowplaystage = StageItemManager.Instance.TotalnowStage;
        
        StageItemManager.Instance.returnmypostion();
    }
    #endregion

    #region 무료 코인
    /// <summary>
    /// When no video is ready, the animation and effect are turned off but the timer label is left
    /// as it is.
    /// </summary>
    public void FreeCoinSetting()
    {
        if (UnityAds_Manager.Instance.IsUnityAdsReady() || AdMob_Manager.Instance.IsVideoAdLoaded())
        {
            // freecoinchk true means the cooldown is running, so the timer is shown instead of the
            // idle animation.
            if (Singleton<TimeManager>.Instance.freecoinchk)
            {
                freecoin.GetComponent<Animator>().SetBool("IDLE_STOP", true);
                freecoin.GetComponent<Animator>().SetBool("IDLE_ANI", false);
                freecoineffect.gameObject.SetActive(false);
                freecointime.gameObject.SetActive(true);
            }
            else
            {
                freecoindisplay();
            }
        }
        else
        {
            freecoin.GetComponent<Animator>().SetBool("IDLE_STOP", true);
            freecoin.GetComponent<Animator>().SetBool("IDLE_ANI", false);
            freecoineffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the cooldown flag and switches the icon to the timer view. GameReward calls it just
    /// before UnityAdsRewardResult.
    /// </summary>
    public void VideoRewardResultSetting()
    {
        Singleton<TimeManager>.Instance.freecoinchk = true;
        freecoin.GetComponent<Animator>().SetBool("IDLE_STOP", true);
        freecoin.GetComponent<Animator>().SetBool("IDLE_ANI", false);
        freecoineffect.gameObject.SetActive(false);
        freecointime.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reads the current free reward row and sets the next free coin time to now plus its cooltime
    /// in seconds. A cooltime of 600 makes the coin available ten minutes later. It shows that time
    /// on the map and in the shop, grants the reward by type, then saves the time in ticks.
    /// </summary>
    public void UnityAdsRewardResult()
    {
        GameManager.Instance.m_adsRewardchk = false;
        long cooltime = Singleton<TableDataManager>.Instance.m_FreeRewardlist[GameManager.Instance.m_GameData.FreeRewardnowindex].cooltime;
        long freecoinTime = System.DateTime.Now.AddSeconds(cooltime).Ticks;
        Singleton<TimeManager>.Instance.m_freecointime = freecoinTime;
        string time = Singleton<TimeManager>.Instance.RefreshTimer(Singleton<TimeManager>.Instance.m_freecointime, 3);
        WorldMapUI.instance.freecointimedisplay(time);
        Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Shop].GetComponent<ShopPop>().freecointimedisplay(time);
        // Type 0 pays gold through GoldSetting, and type 1 sets m_adsRewardchk and opens popup 0.
        // Any other type grants nothing, but the cooldown is still saved.
        switch (Singleton<TableDataManager>.Instance.m_FreeRewardlist[GameManager.Instance.m_GameData.FreeRewardnowindex].type)
        {
            //골드 
            case 0:
                GoldSetting(Singleton<TableDataManager>.Instance.m_FreeRewardlist[GameManager.Instance.m_GameData.FreeRewardnowindex].reward);

                break;

            //광고 
            case 1:
                GameManager.Instance.m_adsRewardchk = true;

                Popup_Manager.INSTANCE.popup_index = 0;
                Popup_Manager.INSTANCE.Popup_Push();

                break;
        }


        // Saved after every type, so the cooldown survives a restart.
        SecurityPlayerPrefs.SetLong("FreeCoinTime", Singleton<TimeManager>.Instance.m_freecointime);
    }

    public void freecoindisplay()
    {
        freecoin.GetComponent<Animator>().SetBool("IDLE_ANI", true);
        freecoin.GetComponent<Animator>().SetBool("IDLE_STOP", false);
        freecoineffect.gameObject.SetActive(true);
        freecointime.gameObject.SetActive(false);
    }

    public void freecoinclick()
    {
        if (!GameManager.Instance.m_isTouch)
            return;

        // Unity Ads takes priority. If it is ready but the cooldown is running, the click does
        // nothing and AdMob is not tried.
        if (UnityAds_Manager.Instance.IsUnityAdsReady())
        {
            if (!Singleton<TimeManager>.Instance.freecoinchk)
            {
                UnityAds_Manager.NotSkip_Ad_Show();
            }
        }
        else if (AdMob_Manager.Instance.IsVideoAdLoaded())
        {
            if (!Singleton<TimeManager>.Instance.freecoinchk)
            {
                Debug.Log("admob video play:::::::::::::::");
                AdMob_Manager.Instance.AdMob_VideoAd_Show();
            }
        }
        else
        {
            // When neither network has a video, a notice popup shows localized text entry 199.
            Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
            Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(199), null);

            Popup_Manager.INSTANCE.Popup_Push();
        }
    }

    public void freecoinlistclick()
    {
        if (!GameManager.Instance.m_isTouch)
            return;

        Popup_Manager.INSTANCE.popup_index = 34;
        Popup_Manager.INSTANCE.Popup_Push();
    }

    public void freecointimedisplay(string time)
    {
        freecointime.text = time;
    }
    #endregion

    public void saletimedisplay(string time)
    {
        supersaletime.text = time;
    }

    public void missiontimedisplay(string time)
    {
        missiontime.text = time;
    }

    /// <summary>
    /// Runs once the reward sprite is done. It hides the sprite, enlarges the gold label and starts
    /// the count from MyGold minus addmoney, so the label begins at the pre-reward total.
    /// </summary>
    public void AddMyGold()
    {
        dailyrewardgold.gameObject.SetActive(false);
        orgColor = MyGold.color;
        MyGold.fontSize = 40;
        nowMoney = GameManager.Instance.m_GameData.MyGold - addmoney;

        Singleton<SoundManager>.Instance.PlayEffect("coin", false, 1.0f);
        // The step grows with the amount: under 100 uses 20, 100 to 499 uses 50, and 500 to 5000
        // uses 200. Above 5000 and under 50000 it uses 1000, 50000 to 499999 uses 10000, and
        // anything larger uses 50000. So 1000 gold counts up in five frames.
        movegab = 1;

        //점점 증가량을 크게 한다.
        if (addmoney < 100)
            movegab = 20;
        else if (addmoney >= 100 && addmoney < 500)
            movegab = 50;
        else if (addmoney >= 500 && addmoney <= 5000)
            movegab = 200;
        else if (addmoney > 5000 && addmoney < 50000)
            movegab = 1000;
        else if (addmoney >= 50000 && addmoney < 500000)
            movegab = 10000;
        else
        {
            movegab = 50000;
        }

        StartCoroutine(moneyadd());
    }

    IEnumerator moneyadd()
    {
        // Adds one step per frame. The last step can overshoot: 120 in steps of 50 shows 150 over
        // the start before the loop ends.
        while (addmoney > 0)
        {
            nowMoney += movegab;
            addmoney -= movegab;
            MyGold.text = nowMoney.ToString();
            yield return null;
        }
        yield return null;

        // Snaps the label to the real total, which corrects any overshoot, then restores the size
        // and color saved in AddMyGold.
        MyGold.text = GameManager.Instance.m_GameData.MyGold.ToString();
        MyGold.fontSize = 30;
        MyGold.color = orgColor;

        // Touch is enabled again here after GoldSetting turned it off, before any follow-up stage
        // move.
        GameManager.Instance.m_isTouch = true;
        NextMovechk();
    }

    //스테이지 세팅완료후 바로 St Reward를 날릴건지 체크!
    public void NextMovechk()
    {
      
        // Both checks are independent, so a gold box move and the daily reward stage setup can
        // both run in one call.
        if (StageItemManager.Instance.goldboxchk)
        {
            StageItemManager.Instance.goldboxchk = false;
            StageItemManager.Instance.NextStageMove(); 
      
        }

        if (GameManager.Instance.dailyrewardchk)
        {
            GameManager.Instance.dailyrewardchk = false;

            if (GameManager.Instance.newstageclear)
            {
                StageItemManager.Instance.StageSartSetting(StageItemManager.Instance.rewardstar);
            
            }
        }
    }

    public void goldplusclick()
    {
        if (!GameManager.Instance.m_isTouch)
            return;

        Singleton<SoundManager>.Instance.PlayEffect("button_click", false, 1.0f);
        Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Shop;
        Popup_Manager.INSTANCE.Popup_Push();
        this.goldplus.GetComponent<ButtonAniManager>().Init();
    }

    public void MissionIconClick()
    {
        if (!GameManager.Instance.m_isTouch)
            return;

        Singleton<SoundManager>.Instance.PlayEffect("button_click", false, 1.0f);
        // Mission levels below 5 open popup 26 and level 5 opens popup 27. Higher levels open
        // nothing, though the icon animation is still reset.
        if (GameManager.Instance.m_GameData.NowMissionLevel < 5)
        {
            Popup_Manager.INSTANCE.popup_index = 26;
            Popup_Manager.INSTANCE.Popup_Push();
        }
        else if (GameManager.Instance.m_GameData.NowMissionLevel == 5)
        {
            Popup_Manager.INSTANCE.popup_index = 27;
            Popup_Manager.INSTANCE.Popup_Push();
        }

        this.missionicon.GetComponent<ButtonAniManager>().Init();
    }

    public void GoldRefresh()
    {
        MyGold.text = GameManager.Instance.m_GameData.MyGold.ToString();
    }

    public void StarReFresh()
    {
        MyStar.text = GameManager.Instance.m_GameData.MyStar.ToString();
    }

    public void MyDataSetting()
    {
        GoldRefresh();
        StarReFresh();
    }

    /// <summary>
    /// Adds and saves the gold at once and records the amount for the count-up. Only on the world
    /// map does it block touch and show the reward sprite. In other states the gold is saved but no
    /// animation starts here.
    /// </summary>
    public void GoldSetting(int rewardmoney)
    {
        // The saved pre-reward total is replaced by AddMyGold, which computes its own starting
        // value.
        nowMoney = GameManager.Instance.m_GameData.MyGold;

        GameManager.Instance.m_GameData.MyGold += rewardmoney;
        addmoney = rewardmoney;
        SecurityPlayerPrefs.SetInt("MyGold", GameManager.Instance.m_GameData.MyGold);
   
        //보상비트맵 날릴 지 구분검사  + UI업데이트
        if (GameManager.Instance.m_CrruntUI.m_GameState == GAMESTATE.WorldMap)
        {
            GameManager.Instance.m_isTouch = false;
            dailyrewardgold.gameObject.SetActive(true);
        }
    }

    // 차량수리소 오브젝트 클릭 함수
    public void openCarPort()
    {
        if (!GameManager.Instance.m_isTouch)
            return;
        Debug.Log("openCarPort:::::::::::::::::");

        Singleton<SoundManager>.Instance.PlayEffect("button_click", false, 1.0f);
        // Switches to the car port state and clears newstageclear, so returning to the map does
        // not rerun the new-clear setup.
        GameManager.Instance.SetGameState(GAMESTATE.CarPort);        
        GameManager.Instance.newstageclear = false;
        StageItemManager.Instance.carportclick = true;
        CarPortManager.Instance.SuperSaleIcon.gameObject.SetActive(false);
    }

    #region 패키지 클릭 함수
    // 패키지 클릭 함수
    public void PackageiconClick()
    {
        if (!GameManager.Instance.m_isTouch)
            return;

        Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.SpecialItem; //package
        Popup_Manager.INSTANCE.Popup_Push();
    }
    #endregion
  

    #region 회사 마케팅 버튼
    public void MoreGameClick()
    {
        if (!GameManager.Instance.m_isTouch)
            return;

        // Ads are hidden only for users without ad removal. The isMediumAds flag picks the view to
        // hide, and CancelMoreGame shows that same view again.
        if(!GameManager.Instance.m_GameData.AdsFreeChk)
        { 
            if(isMediumAds)
            {
                AdMob_Manager.Instance.AdMob_Medium_Hide();
            }
            else
            {
                AdMob_Manager.Instance.AdMob_Banner_Hide();
            }
        }

        Native_Brige.CallMoreGame();
    }

    public void CancelMoreGame()
    {
        if (!GameManager.Instance.m_GameData.AdsFreeChk)
        {
            if(isMediumAds)
            {
                AdMob_Manager.Instance.AdMob_Medium_Show();
            }
            else
            {
                AdMob_Manager.Instance.AdMob_Banner_Show();
            }            
        }

        // Resets to the banner default after the ad is restored.
        isMediumAds = false;
    }
    #endregion

    #region 페이스북 버튼
    public void ShareClick()
    {
        if (!GameManager.Instance.m_isTouch)
            return;

        Popup_Manager.INSTANCE.popup_index = 38;
        Popup_Manager.INSTANCE.Popup_Push();

    }
    #endregion


}
