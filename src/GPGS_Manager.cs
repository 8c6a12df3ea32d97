/*
 * Wraps Google Play Games sign-in, achievements, leaderboards and cloud saves in one scene
 * singleton. Awake configures and activates PlayGamesPlatform, so Social calls in other code reach
 * Play Games. Save and load both start in OpenSavedGame, which opens the save file and then chains
 * through callbacks. The save chain serializes GameManager's GameData and commits it. The load
 * chain reads the bytes, deserializes them and replaces GameData. When the player is signed out,
 * the requested operation can wait in m_SaveGameChk while sign-in runs; LoginCallBackGPGS then
 * resumes it. Outcomes are shown through the Notice popup and the Loading indicator.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms.Impl;
using System;
using GooglePlayGames.BasicApi.SavedGame;
using System.Text;

public class GPGS_Manager : MonoBehaviour {
    /// <summary>
    /// Set by the latest Awake; InAppPurchaser uses it to start a save after each purchase.
    /// </summary>
    public static GPGS_Manager Instance;

    public enum SaveGameType
    {
        None = 0,
        Save,
        Load,
    }
    /// <summary>
    /// Operation waiting for sign-in. OpenSavedGame sets it only when the user is signed out, and
    /// LoginCallBackGPGS reads it and resets it to None.
    /// </summary>
    private SaveGameType m_SaveGameChk;

    /// <summary>
    /// Holds the last sign-in callback result. InitializeGPGS and LogoutGPGS set it back to false;
    /// it is not read back from Social.localUser.
    /// </summary>
    public bool bLogin { get; set; }

    void Awake()
    {
        Instance = this;
        // Runs at load so the platform is active before any sign-in or Social call made by other
        // objects.
        InitializeGPGS();
    }

    #region GPGS Login / Logout
    public void InitializeGPGS()
    {
        bLogin = false;
        // Saved games are enabled here because the save and load paths below go through
        // PlayGamesPlatform.Instance.SavedGame.
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .Build();
        // InitializeInstance takes the configuration before Activate, which makes Play Games the
        // provider behind Social.Active and Social.localUser.
        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.DebugLogEnabled = true;
    }
    public void LoginGPGS()
    {
        // When the user is already signed in, nothing happens and LoginCallBackGPGS is not called.
        if (!Social.localUser.authenticated)
            Social.localUser.Authenticate(LoginCallBackGPGS);
    }

    /// <summary>
    /// On success it records the login in GameData and in SecurityPlayerPrefs under "Login". It
    /// then opens at most one screen: achievements win over the leaderboard when both flags are
    /// set. Finally it resumes any save or load queued by OpenSavedGame. The request flags are
    /// cleared after either result, so a failed attempt cannot fire later.
    /// </summary>
    public void LoginCallBackGPGS(bool result)
    {
        bLogin = result;
        if (result)
        {
            Debug.Log("로그인!");
            GameManager.Instance.m_GameData.LoginChk = true;
            SecurityPlayerPrefs.SetBool("Login", true);

            if (GameManager.Instance.m_Achivementloginchk)
            {
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.GameCenter].GetComponent<Game_Center>().PopUpSetting();
                ShowAchievementsUI();
            }
            else if (GameManager.Instance.m_LeadBoardloginchk)
            {
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.GameCenter].GetComponent<Game_Center>().PopUpSetting();
                ShowLeaderboardUI();
            }
            //GameCenter
            //save & load
            if(m_SaveGameChk != SaveGameType.None)
            {
                // The user is signed in by now, so this call opens "jw_sd" directly instead of
                // looping back into sign-in.
                OpenSavedGame("jw_sd", m_SaveGameChk);
            }
        }
        else
        {
            Debug.Log("로그인 실패!!!!");
        }
        GameManager.Instance.m_Achivementloginchk = false;
        GameManager.Instance.m_LeadBoardloginchk = false;
        m_SaveGameChk = SaveGameType.None;
    }

    public void LogoutGPGS()
    {
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            Debug.Log("로그 아웃!!!");
            bLogin = false;
        }
    }
    /// <summary>
    /// Like GetImageGPGS and GetNameGPGS, this returns null while no user is signed in.
    /// </summary>
    public string GetIDGPGS()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.id;
        }
        return null;
    }

    public Texture2D GetImageGPGS()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.image;
        }
        return null;
    }

    public string GetNameGPGS()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.userName;
        }
        return null;
    }
    #endregion

    #region GPGS Command
    /// <summary>
    /// 업적창을 연다
    /// </summary>
    public void ShowAchievementsUI()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// 업적 달성 추가
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_value"></param>
    public void ReportProgress(string _id, float _value = 100.0f)
    {
        // The default of 100 reports the achievement as complete. The callback only logs, so a
        // failed report is not retried.
        PlayGamesPlatform.Instance.ReportProgress(_id, _value, (bool success) => {
            if (success)
            {
                Debug.Log("AchieveProgress Success");
            }
            else
            {
                Debug.Log("AchieveProgress Fail");
            }
        });
    }
    public void IncrementAchievement(string _id, int _step)
    {
        // Adds _step to an incremental achievement's count; as with the other report calls, the
        // result is only logged.
        PlayGamesPlatform.Instance.IncrementAchievement(_id, _step, (bool success) => {
            if (success)
            {
                Debug.Log("IncrementAchieve Success");
            }
            else
            {
                Debug.Log("IncrementAchieve Fail");
            }
        });
    }

    /// <summary>
    /// 리더보드창을 연다
    /// </summary>
    public void ShowLeaderboardUI()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void ShowLeaderBoardUI_One(string lb_id)
    {
        // Opens only the board lb_id rather than the list of all boards.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(lb_id);
    }

    /// <summary>
    /// 리더보드에 점수를 추가
    /// </summary>
    /// <param name="_value"></param>
    public void ReportScore(string _id, long _value)
    {
        PlayGamesPlatform.Instance.ReportScore(_value, _id, (bool success) => {
            if (success)
            {
                Debug.Log("ReportScore Success : " + _id);
            }
            else
            {
                Debug.Log("ReportScore Fail : " + _id);
            }
        });
    }
    #endregion

    #region load leaderboard

    public void loadLeaderboards()
    {
        // Returns at once in the editor, and requests nothing when the user is signed out.
        if (Application.isEditor)
            return;

        if (Social.localUser.authenticated)
            getHighScoreFromLeaderboard();
    }

    private void getHighScoreFromLeaderboard()
    {
    }
    #endregion

    #region save game
    /// <summary>
    /// 세이브 파일을 오픈한다
    /// </summary>
    /// <param name="filename"></param>
    public void OpenSavedGame(string filename, SaveGameType type, bool bLogin = true, LoadingType loading = LoadingType.Circle)
    {
        // Only a signed-in user reaches the saved-games client. Loading is shown in the caller's
        // style and is hidden in the open, write or read callbacks. Inside this method the bLogin
        // parameter hides the bLogin property and only decides whether to prompt a sign-in.
        if (Social.localUser.authenticated)
        {
            Loading.Instance.SetShow(true, loading);

            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            // Any type other than Save, including None, takes the read path. Both opens read from
            // cache or network and resolve conflicts with UseUnmerged.
            if(type == SaveGameType.Save)
                savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseUnmerged, OnSavedGameOpenedToSave);

            else
                savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseUnmerged, OnSavedGameOpenedToRead);
        }
        else if(bLogin)
        {
            // A signed-out user with bLogin true has the operation remembered and then signs in;
            // the callback reopens the file. With bLogin false nothing happens and no loader is
            // shown.
            m_SaveGameChk = type;
            LoginGPGS();
        }
    }

    //save game 
    private void OnSavedGameOpenedToSave(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // GameData is first updated through LoadData_PlayerPrefs(true), then serialized with
        // DataManager.Serialize and written as UTF-8 bytes. The played time passed on is
        // DateTime.Now.TimeOfDay, the time since midnight; for example, 14:30 gives 14.5 hours.
        if (status == SavedGameRequestStatus.Success && game != null)
        {
            GameManager.Instance.m_GameData.LoadData_PlayerPrefs(true);
            string _str = DataManager.Serialize(GameManager.Instance.m_GameData);
            Debug.Log("세이브" + _str);
            SaveGameData(game, System.Text.Encoding.UTF8.GetBytes(_str), System.DateTime.Now.TimeOfDay);
        }
        else
        {
            // The loader is hidden, and the notice shows localized text 193 with the code "1011",
            // which separates this failure from "1012" for a failed write.
            Loading.Instance.SetShow(false, LoadingType.Circle);
            
            Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
            Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(193) + "1011");
            Popup_Manager.INSTANCE.Popup_Push();
        }
    }

    private void SaveGameData(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        // The update carries the played time and a description stamped with the current local
        // time. CommitUpdate writes the data and metadata together and reports to
        // OnSavedGameWritten.
        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + System.DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    private void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // End of the save chain, so the loader is hidden for both outcomes.
        Loading.Instance.SetShow(false, LoadingType.Circle);

        if (status == SavedGameRequestStatus.Success)
        {
            // The success notice (text 192) is left out while Shop, SpecialItem or LevelFailChange
            // is the current popup, so a save finishing there does not push a notice over it.
            if (Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.Shop && 
                Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.SpecialItem && 
                Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.LevelFailChange)
            {
                Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(192));
                Popup_Manager.INSTANCE.Popup_Push();
            }
        }
        else
        {
            // The same check applies to the failure notice, text 193 with code "1012".
            if (Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.Shop &&
                Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.SpecialItem &&
                Popup_Manager.INSTANCE.popup_index != (int)PopupIndex.LevelFailChange)
            {
                Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(193) + "1012");
                Popup_Manager.INSTANCE.Popup_Push();
            }
        }
    }

    /// load data
    public void OnSavedGameOpenedToRead(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // The loader stays up on success because the read is still pending; OnSavedGameDataRead
        // hides it.
        if (status == SavedGameRequestStatus.Success && game != null)
        {
            LoadGameData(game);
        }
        else
        {
            // An open failure on the load path shows text 196 with code "1021".
            Loading.Instance.SetShow(false, LoadingType.Circle);

            Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
            Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(196) + "1021");
            Popup_Manager.INSTANCE.Popup_Push();
        }
    }

    private void LoadGameData(ISavedGameMetadata game)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }

    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        Loading.Instance.SetShow(false, LoadingType.Circle);

        if (status == SavedGameRequestStatus.Success)
        {
            // The bytes are decoded as UTF-8 and parsed into GameData with JsonFx. A null result
            // reports code "1022" and returns, leaving the current GameData in place; a failed
            // read status reports the same code.
            GameData _data = JsonFx.Json.JsonReader.Deserialize<GameData>(System.Text.Encoding.UTF8.GetString(data));
            if(_data == null)
            {
                Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
                Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(196) + "1022");
                Popup_Manager.INSTANCE.Popup_Push();
                return;
            }
            // The loaded data replaces the in-memory GameData and is written back to PlayerPrefs.
            // Only after that do settings, the ad banner, stage items and the world map get
            // refreshed.
            GameManager.Instance.m_GameData = _data;

            GameManager.Instance.m_GameData.SaveData_PlayerPrefs();
            GameManager.Instance.GameSetting();

            // A restored ad-free flag removes the banner right away.
            if(GameManager.Instance.m_GameData.AdsFreeChk)
            {
                AdMob_Manager.Instance.AdMob_Banner_Destory();
            }

            StageItemManager.Instance.Init();
            WorldMapUI.instance.MyDataSetting();
            
            Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
            Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(195));
            Popup_Manager.INSTANCE.Popup_Push();
        }
        else
        {
            Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Notice;
            Popup_Manager.INSTANCE.popup_list[(int)PopupIndex.Notice].GetComponent<NoticePop>().notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(196) + "1022");
            Popup_Manager.INSTANCE.Popup_Push();
        }
    }
    #endregion
}
