/*
 * Central game script. At Awake it registers itself as Instance and loads GameData from
 * SecurityPlayerPrefs. At Start it shows the world map screen, fills in the world map data and,
 * unless ads are turned off, starts the AdMob banner. Other scripts read and change m_GameData and
 * the flags here through Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameData m_GameData;
    public bool m_isTouch = true;

    public bool dailyrewardchk;
    public bool newstageclear;
    public bool freemovechk;
    public bool gamecontinuefree;
    public bool m_adsRewardchk;
    public bool m_Achivementloginchk;
    public bool m_LeadBoardloginchk;
    public int m_coupongold;
    public bool m_coupongoldechk;

    public List<GameUI> m_ListUI;
    public GameUI m_CrruntUI;

    void Awake()
    {
        Instance = this;
        m_GameData = new GameData();
        m_GameData.LoadData_PlayerPrefs(true);
    }

    void Start()
    {
        SetGameState(GAMESTATE.WorldMap);
        GameSetting();
    }

    public void SetGameState(GAMESTATE state)
    {
        // Activates each UI whose state matches and deactivates the rest; the last match becomes
        // m_CrruntUI, and if none matches, m_CrruntUI keeps its old value.
        for (int i = 0; i < m_ListUI.Count; i++)
        {
            bool show = m_ListUI[i].m_GameState == state;
            m_ListUI[i].gameObject.SetActive(show);
            if (show)
            {
                m_CrruntUI = m_ListUI[i];
            }
        }
    }

    public void GameSetting()
    {
        WorldMapUI.instance.MyDataSetting();

        if (!m_GameData.AdsFreeChk)
        {
            AdMob_Manager.Instance.Init();
            AdMob_Manager.Instance.AdMob_Banner_Show();
        }
    }
}
