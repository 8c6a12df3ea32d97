/*
 * Sends Google Analytics events and screen views for stage play, clears, failures, scores, stars,
 * moves, cash items and continues. Each stage-scoped event uses a zero-padded stage name as its
 * category, built by GetCategoryStage. All events go through the private LogEvent wrapper to the
 * assigned GoogleAnalyticsV4 component. Each user is placed in A/B group A or B from the device
 * UUID. A persisted flag stops stage-less screen views after the first session ends.
 */
using UnityEngine;

/// <summary>
/// none is 0, so TestType reads none until SetType runs in Start.
/// </summary>
public enum ABTestType
{
    none = 0,
    A,
    B,
}


public class GoogleAnalytics_Manager : MonoBehaviour
{
    public static GoogleAnalytics_Manager Instance;

    public GoogleAnalyticsV4 googleAnalytics;

    /// <summary>
    /// Loaded from the "LogScreen" pref: 0 means stage-less screen views are still sent.
    /// OnApplicationQuit sets it to 1, so later launches drop them.
    /// </summary>
    int isLogScreen;

    public ABTestType TestType;


    private const string Action_CashItem = "CashItem";
    // Use this for initialization

    void Awake()
    {
        Instance = this;

        isLogScreen = SecurityPlayerPrefs.GetInt("LogScreen", 0);
    }

    void Start()
    {
        SetType();
    }

    void OnApplicationQuit()
    {
        // The pref is written only while it is still 0, so it flips once and is never reset here.
        if (isLogScreen == 0)
        {
            Debug.Log("더이상 안날린다.");
            SecurityPlayerPrefs.SetInt("LogScreen", 1);
        }
    }

    /// <summary>
    /// Pads the stage number to five digits after "Stage_": 7 gives "Stage_00007" and 123 gives
    /// "Stage_00123". Numbers of 10000 and above are appended as they are.
    /// </summary>
    public string GetCategoryStage(int stage)
    {
        string category = "Stage_";
        if (stage >= 10000)
        {
            category += stage.ToString();
        }
        else if (stage >= 1000)
        {
            category = category + "0" + stage.ToString();
        }
        else if (stage >= 100)
        {
            category = category + "00" + stage.ToString();
        }
        else if (stage >= 10)
        {
            category = category + "000" + stage.ToString();
        }
        else
        {
            category = category + "0000" + stage.ToString();
        }

        return category;
    }

    //GoogleAnalytics.Instance.googleAnalytics.LogEvent 이벤트 발생 함수
    void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        googleAnalytics.LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // 유저별 A/B 그룹 할당
    public void SetType()
    {
        string b = Native_Brige.GetUUID();

        // The last UUID character is read as its UTF-16 code. The character '3' is code 51, which
        // is odd, so the user goes to group B; even codes go to group A.
        int i = b[b.Length - 1];
        if (i % 2 == 0)
            TestType = ABTestType.A;
        else
            TestType = ABTestType.B;
    }

    // 새로운 인입유저(OnBoarding 완료 유저)
    public void LogEvent_NewUser(int stage, int clearcnt)
    {
        // Fires only on the first clear of a first-play session. The action is the group name, so
        // new users can be compared by group.
        if (GameManager.Instance.m_GameData.GamePlayFirst && clearcnt == 1)
        {
            LogEvent("NewUser", TestType.ToString(), GetCategoryStage(stage), 1);
        }
    }

    // 앱을 처음 킨 시점부터 로비까지의 사용시간
    public void LogEvent_LoadingTime(long time)
    {
        LogEvent("Info", "LoadingTime", "LoadingTime", time);
    }

    // 스테이지 별 게임시작 횟수
    public void LogEvent_Play(int stage, int playcnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "Play";
        string eventLabel = "PlayCount_" + playcnt.ToString();
        // The value is 1 for a first play; every other play count is sent as 2.
        int value = playcnt == 1 ? 1 : 2;
        LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // 스테이지 별 클리어 횟수
    public void LogEvent_Clear(int stage, int clearcnt, int playcnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "Clear";
        string eventLabel = "ClearCount_" + clearcnt.ToString();

        // The value is the clear rate in whole percent with integer truncation: 3 clears in 4
        // plays gives 75, and 2 in 3 gives 66.
        int value = (clearcnt * 100) / playcnt;
        LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // 스테이지 별 실패 횟수
    public void LogEvent_Fail(int stage, int failcnt, int playcnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "Fail";
        string eventLabel = "FailCount_" + failcnt.ToString();

        // Same truncated percentage as the clear event: 1 failure in 3 plays gives 33.
        int value = (failcnt * 100) / playcnt;

        LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // 스테이지 클리어 최종 점수
    public void LogEvent_Score(int stage, int score)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "Score";
        string eventLabel = "StageScore";

        int value = score;

        LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // 스테이지 클리어 시 획득한 별 개수
    public void LogEvent_Star(int stage, int starcnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "Star";
        string eventLabel = "StarCount";

        int value = starcnt;

        LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // 스테이지 클리어 시 남은 횟수
    public void LogEvent_RemainMove(int stage, int movecnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "Move";
        string eventLabel = "MoveRemain";

        int value = movecnt;

        LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // 아이템 사용, 결제 후 클리어
    public void LogEvent_CashItem_UseClear(int stage)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "CashItem_UseClear";

        // In the cash item events the action is the shared "CashItem" constant, and the local
        // eventAction string is passed as the label.
        LogEvent(eventCategory, Action_CashItem, eventAction, 1);
    }

    // 아이템 미사용, 클리어
    public void LogEvent_CashItem_NotUseClear(int stage)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "CashItem_NotUseClear";

        LogEvent(eventCategory, Action_CashItem, eventAction, 1);
    }

    // 스킬로 만든 H라인 개수
    public void LogEvent_CashItem_H(int stage, int usecnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "CashItem_H";
        int value = usecnt;

        LogEvent(eventCategory, Action_CashItem, eventAction, value);
    }

    // 스킬로 만든 B라인 개수
    public void LogEvent_CashItem_B(int stage, int usecnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "CashItem_B";
        int value = usecnt;

        LogEvent(eventCategory, Action_CashItem, eventAction, value);
    }

    // 스킬로 만든 L라인 개수
    public void LogEvent_CashItem_L(int stage, int usecnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "CashItem_L";
        int value = usecnt;

        LogEvent(eventCategory, Action_CashItem, eventAction, value);
    }

    // 부스터로 만든 랜덤박스 종류

    /* 0 : B2, 1 : H3, 2 : L3, 3 : G3 , 4 : LSD Green
       5 : B4, 6 : H4, 7 : L4, 8 : G4 , 9 : LSD White
       10 : B5, 11 : H5, 12 : GB3, 13 : GB4, 14 : GB5
       15 : LSD ALL. */
    public void LogEvent_CashItem_RandomBox(int stage, int kind)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "RandomBox";
        // The box kind goes into the label, so kind 5 is logged as "RandomBox_5", always with a
        // value of 1.
        string eventLabel = "RandomBox_" + kind.ToString();
        int value = 1;

        LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // 아이템 이어하기 사용
    public void LogEvent_Continue(int stage, int usecnt)
    {
        string eventCategory = GetCategoryStage(stage);
        string eventAction = "Continue";
        string eventLabel = "CountineCount";

        int value = usecnt;

        LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    // PV 체킹
    public void LogScreen(string log, int stage = -1)
    {
        // Calls without a stage are dropped once the flag is 1; calls with a stage are always
        // sent.
        if (isLogScreen == 1 && stage == -1)
        {
            return;
        }

        string extra = string.Empty;
        if (stage != -1)
        {
            extra = GetCategoryStage(stage);
        }

        // The stage name is appended directly to the screen name: "Play" with stage 12 becomes
        // "PlayStage_00012".
        googleAnalytics.LogScreen(log + extra);
    }

}
