/*
 * Checks the analytics managers in one of two ways: it sends command lines through Run, or calls
 * the managers directly, then searches the captured console text for the lines each SDK call
 * writes. Google Analytics events are expected as category / action / label = value, with the
 * stage in the category. IGAWorks lines are compared in their exact order. The Facebook tests read
 * what the scene wrote while the base constructor built it.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 15 (Google Analytics), 16 (IGAWorks) and 17 (Facebook).
public class AnalyticsTests : SceneTest
{
    /// <summary>
    /// Returns the text written after a length taken earlier; it is used where calls go straight to
    /// a component or to a second scene, where Run cannot capture them.
    /// </summary>
    string Since(int start) => output.ToString().Substring(start);

    [Fact]
    public void StagePlayReachesGoogleAnalytics()
    {
        Assert.Contains("GA event Stage_00012 / Play / PlayCount_1 = 1", Run("GoogleAnalytics_Manager LogEvent_Play 12 1"));
    }

    [Fact]
    public void EveryEventIsSentWithItsStagePaddedToFiveDigits()
    {
        // Stage numbers are padded to five digits and longer ones pass unchanged: 9 gives
        // Stage_00009 and 10000 gives Stage_10000. The expected Clear and Fail values fit the
        // second number as a percentage of the third, so 2 of 4 gives 50 and 1 of 4 gives 25.
        foreach (var (call, sent) in new[] {
            ("GetCategoryStage 9", "= Stage_00009"), ("GetCategoryStage 10", "= Stage_00010"), ("GetCategoryStage 100", "= Stage_00100"),
            ("GetCategoryStage 9999", "= Stage_09999"), ("GetCategoryStage 10000", "= Stage_10000"),
            ("LogEvent_LoadingTime 3200", "Info / LoadingTime / LoadingTime = 3200"), ("LogEvent_Play 7 3", "Stage_00007 / Play / PlayCount_3 = 2"),
            ("LogEvent_Clear 7 2 4", "Stage_00007 / Clear / ClearCount_2 = 50"), ("LogEvent_Fail 7 1 4", "Stage_00007 / Fail / FailCount_1 = 25"),
            ("LogEvent_Score 7 15300", "Stage_00007 / Score / StageScore = 15300"), ("LogEvent_Star 7 3", "Stage_00007 / Star / StarCount = 3"),
            ("LogEvent_RemainMove 7 5", "Stage_00007 / Move / MoveRemain = 5"), ("LogEvent_CashItem_UseClear 7", "Stage_00007 / CashItem / CashItem_UseClear = 1"),
            ("LogEvent_CashItem_NotUseClear 7", "Stage_00007 / CashItem / CashItem_NotUseClear = 1"), ("LogEvent_CashItem_H 7 2", "Stage_00007 / CashItem / CashItem_H = 2"),
            ("LogEvent_CashItem_B 7 3", "Stage_00007 / CashItem / CashItem_B = 3"), ("LogEvent_CashItem_L 7 4", "Stage_00007 / CashItem / CashItem_L = 4"),
            ("LogEvent_CashItem_RandomBox 7 15", "Stage_00007 / RandomBox / RandomBox_15 = 1"), ("LogEvent_Continue 7 2", "Stage_00007 / Continue / CountineCount = 2") })
        {
            Assert.Contains(sent, Run("GoogleAnalytics_Manager " + call));
        }
    }

    [Fact]
    public void TestTypeFollowsTheIdAndNewUserIsSentOnlyOnFirstPlayAfterOneClear()
    {
        // The id is set before SetType because the test type follows it: user0 leads to group A in
        // the event, and user7 to ABTestType.B.
        Native_Brige.SetUUID("user0");
        Run("GoogleAnalytics_Manager SetType");
        Assert.Contains("GA event NewUser / A / Stage_00003 = 1", Run("GoogleAnalytics_Manager LogEvent_NewUser 3 1"));
        Native_Brige.SetUUID("user7");
        Run("GoogleAnalytics_Manager SetType");
        Assert.Equal(ABTestType.B, GoogleAnalytics_Manager.Instance.TestType);
        // Nothing is written when the second argument is 2, nor below when it is 1 but
        // GamePlayFirst is false.
        Assert.Equal("", Run("GoogleAnalytics_Manager LogEvent_NewUser 3 2"));
        GameManager.Instance.m_GameData.GamePlayFirst = false;
        Assert.Equal("", Run("GoogleAnalytics_Manager LogEvent_NewUser 3 1"));
    }

    [Fact]
    public void ScreensWithoutAStageAreSentOnlyUntilTheFirstQuit()
    {
        Assert.Contains("GA screen WorldMap", Run("GoogleAnalytics_Manager LogScreen WorldMap"));
        Run("quit");
        // A second scene is built after quit. Its LogScreen calls are made directly, so only Since
        // sees their output, and the WorldMap screen, which has no stage, must no longer appear.
        Scene again = Scene.Build(null);
        int start = output.ToString().Length;
        GoogleAnalytics_Manager.Instance.LogScreen("WorldMap");
        GoogleAnalytics_Manager.Instance.LogScreen("Game", 5);
        Program.Run(again, "quit");
        Assert.Equal("GA screen GameStage_00005", Since(start).Trim());
    }

    [Fact]
    public void IGAWorksStartsItsSessionAndLiveOps()
    {
        // Reads, in order, the IGAWorks lines written while the scene started; the user id sent is
        // the UUID held in PlayerPrefs.
        var lines = output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("IGAWorks"));
        Assert.Equal(new[] { "IGAWorks InitPlugin", "IGAWorks setUserId " + PlayerPrefs.GetString("UUID"), "IGAWorks LiveOps initialize",
            "IGAWorks LiveOps notification icon noti_icon  0xFFFFFFFF", "IGAWorks LiveOps requestPopupResource", "IGAWorks LiveOps showPopUp jewelkey",
            "IGAWorks startSession", "IGAWorks Adbrix firstTimeExperience App_Start", "IGAWorks Adbrix retention App_Start" }, lines);
    }

    [Fact]
    public void IGAWorksCallsReachThePlugin()
    {
        Assert.Equal("IGAWorks endSession", Run("pause").Trim());
        // Carriage returns are removed so that the expected \n order, startSession then resume,
        // matches on either line ending.
        Assert.Contains("IGAWorks startSession\nIGAWorks LiveOps resume", Run("resume").Replace("\r", ""));
        foreach (var (call, sent) in new[] { ("SetNotificationIcon false", "LiveOps enableService False"), ("ShowPopup", "LiveOps showPopUp jewelkey"),
            ("HandleLiveOpsPopupGetPopupsResponded", "LiveOps iOS showPopups witchkey"), ("IGAWorks_Adbrix_FirstTime Tutorial", "Adbrix firstTimeExperience Tutorial"),
            ("IGAWorks_Adbrix_Retention Stage", "Adbrix retention Stage"), ("IGAWorks_Adbrix_Purchase o1 p1 gold_1 1100", "Adbrix purchase o1 p1 gold_1 1100 x1 KR_KRW PurchaseLog") })
        {
            Assert.Contains("IGAWorks " + sent, Run("IGAWorks_Manager " + call));
        }
    }

    [Fact]
    public void ShareLinkGives1000GoldSavedAndShownOnTheMap()
    {
        Run("FaceBook_Manager ShareLink");
        Assert.Equal(1000, GameManager.Instance.m_GameData.MyGold);
        Assert.Equal(1000, SecurityPlayerPrefs.GetInt("MyGold", 0));
        Assert.Equal("1000", scene.Get<UILabel>("MyGold").text);
    }

    [Fact]
    public void FacebookInitsAndActivatesThenOnlyActivatesOnceInitialized()
    {
        // A second Start, run as a coroutine until the engine is idle, only activates again, since
        // Facebook is already initialised.
        Assert.Contains("Facebook initialized\nFacebook ActivateApp", output.ToString().Replace("\r", ""));
        var facebook = scene.Get<FaceBook_Manager>("FaceBook_Manager");
        int start = output.ToString().Length;
        facebook.StartCoroutine((IEnumerator)Engine.Call(facebook, "Start"));
        Engine.RunUntilIdle();
        Assert.Equal("Facebook ActivateApp", Since(start).Trim());
    }
}
