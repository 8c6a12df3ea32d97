using UnityEngine;
using System.Collections;
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif
public class GCIC_Manager : MonoBehaviour {
    public static GCIC_Manager Instance;

    public enum SaveGameType
    {
        None = 0,
        Save,
        Load,
    }
    private SaveGameType m_SaveGameChk;

    void Awake()
    {
        Instance = this;
    }
    public bool isLogin()
    {
        return Social.localUser.authenticated;
    }
    #region GPGS Login / Logout
    public void LoginGC()
    {
        if (!Social.localUser.authenticated)
            Social.localUser.Authenticate(LoginCallBackGPGS);
    }

    public void LoginCallBackGPGS(bool result)
    {
        if (result || Social.localUser.authenticated)
        {
            Debug.Log("로그인!");
            GameManager.Instance.m_GameData.LoginChk = true;
            SecurityPlayerPrefs.SetBool("Login", true);

            if (GameManager.Instance.m_Achivementloginchk)
            {
                ShowAchievementsUI();
            }
        }
        else
        {
            Debug.Log("로그인 실패!!!!");
        }
    }

    public void LogoutGPGS()
    {
    }
    #endregion

    #region GPGS Command
    /// <summary>
    /// 업적창을 연다
    /// </summary>
    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// 업적 달성 추가
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_value"></param>
    public void ReportProgress(string _id, float _value = 100.0f)
    {
        Social.ReportProgress(_id, _value, (bool success) => {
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

    /// <summary>
    /// 리더보드창을 연다
    /// </summary>
    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// 리더보드에 점수를 추가
    /// </summary>
    /// <param name="_value"></param>
    public void ReportScore(string _id, long _value)
    {
        Social.ReportScore(_value, _id, (bool success) => {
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

    #region save game

    public void OpenSavedGame(SaveGameType type, LoadingType loading = LoadingType.Circle)
    {
        StartCoroutine(OpenSavedGame_iOS(type, loading));
    }

    IEnumerator OpenSavedGame_iOS(SaveGameType type, LoadingType loading = LoadingType.Circle)
    {
        Loading.Instance.SetShow(true, LoadingType.Icon);
        yield return new WaitForSeconds(0.4f);
    }
    #endregion
}
