/*
 * Shop popup. Each time it is enabled it sets Popup_Manager.shoppopchk, shows the player's gold,
 * shows either the free coin button or its timer depending on TimeManager, and shows the ads-free
 * bought state if that applies; disabling clears the flag. AddMyGold counts the gold label up to
 * the new total through the moneyadd coroutine. The other public methods pass results on to
 * WorldMapUI.
 */
using System.Collections;
using UnityEngine;

public class ShopPop : Parent_Pop
{
    public UILabel MyGold;
    public UISprite freecoin;
    public UILabel freecointime;
    public UISprite adsfree;
    public UILabel adsfreebought;

    void OnEnable()
    {
        Popup_Manager.INSTANCE.shoppopchk = true;
        MyGold.text = GameManager.Instance.m_GameData.MyGold.ToString();
        FreeCoinSetting();

        if (GameManager.Instance.m_GameData.AdsFreeChk)
        {
            RestoreSetting();
        }
    }

    void OnDisable()
    {
        Popup_Manager.INSTANCE.shoppopchk = false;
    }

    public void AddMyGold()
    {
        WorldMapUI.instance.dailyrewardgold.gameObject.SetActive(false);
        WorldMapUI.instance.GoldRefresh();
        Singleton<SoundManager>.Instance.PlayEffect("coin", false, 1.0f);

        // Counting starts from the gold before WorldMapUI.addmoney was added, and addmoney is then
        // cleared; 1000 gold with addmoney 200 counts up from 800.
        StartCoroutine(moneyadd(GameManager.Instance.m_GameData.MyGold - WorldMapUI.instance.addmoney));
        WorldMapUI.instance.addmoney = 0;
    }

    IEnumerator moneyadd(int nowMoney)
    {
        int target = GameManager.Instance.m_GameData.MyGold;
        // The step is a twentieth of the gap plus one, so it is never 0: a gap of 200 steps by 11
        // and passes the target in 19 frames, and the final line shows the exact total.
        int movegab = (target - nowMoney) / 20 + 1;

        while (nowMoney < target)
        {
            nowMoney += movegab;
            MyGold.text = nowMoney.ToString();
            yield return null;
        }

        MyGold.text = target.ToString();
        // Touch is turned back on only when the count has finished.
        GameManager.Instance.m_isTouch = true;
    }

    public void GoldSetting(int gold)
    {
        WorldMapUI.instance.GoldSetting(gold);
    }

    public void UnityAdsRewardResult()
    {
        WorldMapUI.instance.UnityAdsRewardResult();
    }

    public void VideoRewardResultSetting()
    {
        WorldMapUI.instance.VideoRewardResultSetting();
        FreeCoinSetting();
    }

    public void freecointimedisplay(string time)
    {
        freecointime.text = time;
    }

    public void RestoreSetting()
    {
        adsfree.gameObject.SetActive(false);
        adsfreebought.gameObject.SetActive(true);
    }

    void FreeCoinSetting()
    {
        // The free coin button shows when freecoinchk is false and the timer shows when it is
        // true, never both.
        freecoin.gameObject.SetActive(!Singleton<TimeManager>.Instance.freecoinchk);
        freecointime.gameObject.SetActive(Singleton<TimeManager>.Instance.freecoinchk);
    }
}
