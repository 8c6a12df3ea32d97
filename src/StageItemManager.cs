/*
 * Keeps the reached stage in SecurityPlayerPrefs under TotalnowStage, starting at 0 on a first
 * run, and places the world-map truck on the matching stage item. Awake publishes Instance, Start
 * runs Init to load the saved stage into nowplaystage, and NextStageMove advances, saves and moves
 * the truck. StageSartSetting adds stars to MyStar, saves them and refreshes the star display.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageItemManager : MonoBehaviour
{
    public static StageItemManager Instance;

    public int nowPart;
    public int nowplaystage;
    public int TotalnowStage;
    public int rewardstar;
    public bool stagestarchange;
    public bool goldboxchk;
    public bool carportclick;

    public List<GameObject> stageitems;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        TotalnowStage = SecurityPlayerPrefs.GetInt("TotalnowStage", 0);
        nowplaystage = TotalnowStage;
        returnmypostion();
    }

    public void StageSartSetting(int star)
    {
        GameManager.Instance.m_GameData.MyStar += star;
        SecurityPlayerPrefs.SetInt("MyStar", GameManager.Instance.m_GameData.MyStar);
        WorldMapUI.instance.StarReFresh();
    }

    public void returnmypostion()
    {
        // nowplaystage indexes stageitems, so the list needs an entry for every stage reached, or
        // this throws.
        WorldMapUI.instance.mytruckpostion.transform.position = stageitems[nowplaystage].transform.position;
    }

    public void NextStageMove()
    {
        TotalnowStage++;
        SecurityPlayerPrefs.SetInt("TotalnowStage", TotalnowStage);
        nowplaystage = TotalnowStage;
        returnmypostion();
    }
}
