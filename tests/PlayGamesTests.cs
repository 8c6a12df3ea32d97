/*
 * Drives GPGS_Manager and GCIC_Manager through Run and checks saved prefs, labels and the notice
 * popup. Notices are compared with localised table text by id, so the checks hold whatever that
 * text says; failure notices end with a numeric code.
 */
using Xunit;

// Jobs 9, 10 and 11: cloud save and load, Google Play Games, Game Center.
public class PlayGamesTests : SceneTest
{
    string Notice
    {
        get { return scene.Get<UILabel>("NoticePop.lb_Notice").text; }
    }

    static string Text(int id)
    {
        return Singleton<TableDataManager>.Instance.GetLocalizeText(id);
    }

    [Fact]
    public void CloudSaveWritesTheGameAndLoadReadsItBack()
    {
        Run("GPGS_Manager LoginGPGS");
        Run("WorldMapUI GoldSetting 777");
        // The save commits under jw_sd and shows notice 192; MoveToBottom closes that notice so
        // the load's notice can be read.
        Assert.Contains("GPGS commit saved game jw_sd", Run("GPGS_Manager OpenSavedGame jw_sd Save"));
        Assert.Equal(Text(192), Notice);
        Run("NoticePop MoveToBottom");

        Run("WorldMapUI GoldSetting 100");
        Run("GPGS_Manager OpenSavedGame jw_sd Load");

        // Loading brings back the saved 777 over the 100 set in between, in game data, saved prefs
        // and the map label, and then hides the loading root.
        Assert.Equal(777, GameManager.Instance.m_GameData.MyGold);
        Assert.Equal(777, SecurityPlayerPrefs.GetInt("MyGold", 0));
        Assert.Equal("777", scene.Get<UILabel>("MyGold").text);
        Assert.Equal(Text(195), Notice);
        Assert.False(scene["Loading.root"].activeSelf);
    }

    [Fact]
    public void CloudSaveSignsInFirstAndFailuresGiveTheirCodes()
    {
        // With a third argument of False nothing is done. Without it, a signed-out save signs in
        // first and still commits under jw_sd, although other was the name given.
        Assert.Equal("", Run("GPGS_Manager OpenSavedGame other Save False"));

        string signedOut = Run("GPGS_Manager OpenSavedGame other Save");
        Assert.Contains("GPGS signed in", signedOut);
        Assert.Contains("GPGS commit saved game jw_sd", signedOut);
        Assert.Equal(Text(192), Notice);

        Run("GPGS_Manager OpenSavedGame bad/name Save");
        // Each failure has its own code: saving bad/name gives 1011, loading it gives 1021, and
        // loading a game never saved gives 1022.
        Assert.Equal(Text(193) + "1011", Notice);
        Run("GPGS_Manager OpenSavedGame bad/name Load");
        Assert.Equal(Text(196) + "1021", Notice);
        Run("GPGS_Manager OpenSavedGame never Load");
        Assert.Equal(Text(196) + "1022", Notice);
        Assert.False(scene["Loading.root"].activeSelf);
    }

    [Fact]
    public void PlayGamesSignsInReportsAndSignsOut()
    {
        Run("GPGS_Manager LoginGPGS");
        Assert.True(SecurityPlayerPrefs.GetBool("Login", false));
        Assert.Contains("= local_", Run("GPGS_Manager GetIDGPGS"));

        Run("GPGS_Manager ReportProgress ach_a 100");
        // Increments add up, 2 then 3 giving 5, while the leaderboard keeps 900 after a lower
        // score of 300.
        Run("GPGS_Manager IncrementAchievement ach_b 2");
        Run("GPGS_Manager IncrementAchievement ach_b 3");
        Assert.Contains("GPGS achievements: ach_a=100, ach_b=5", Run("GPGS_Manager ShowAchievementsUI"));
        Assert.Contains("ReportScore Success : board", Run("GPGS_Manager ReportScore board 900"));
        Run("GPGS_Manager ReportScore board 300");
        Assert.Contains("GPGS leaderboard board: 900", Run("GPGS_Manager ShowLeaderBoardUI_One board"));
        Assert.Contains("GPGS leaderboards: board=900", Run("GPGS_Manager ShowLeaderboardUI"));

        Run("GPGS_Manager LogoutGPGS");
        // After sign-out the name is null and reports fail.
        Assert.Equal("= null" + System.Environment.NewLine, Run("GPGS_Manager GetNameGPGS"));
        Assert.Contains("ReportScore Fail : board", Run("GPGS_Manager ReportScore board 5000"));
        Assert.Contains("AchieveProgress Fail", Run("GPGS_Manager ReportProgress ach_c 100"));
    }

    [Fact]
    public void SignInAskedByTheAchievementOrLeaderboardButtonOpensItsScreen()
    {
        GameManager.Instance.m_Achivementloginchk = true;
        // A pending achievement flag makes sign-in open the achievements screen and clears the
        // flag; the leaderboard flag opens only the leaderboards.
        Assert.Contains("GPGS achievements:", Run("GPGS_Manager LoginGPGS"));
        Assert.Equal("Signed in", scene.Get<UILabel>("GameCenterPop.lb_Login").text);
        Assert.False(GameManager.Instance.m_Achivementloginchk);

        Run("GPGS_Manager LogoutGPGS");
        GameManager.Instance.m_LeadBoardloginchk = true;
        string login = Run("GPGS_Manager LoginGPGS");
        Assert.Contains("GPGS leaderboards:", login);
        Assert.DoesNotContain("achievements", login);
        Assert.False(GameManager.Instance.m_LeadBoardloginchk);
    }

    [Fact]
    public void GameCenterSignsInReportsAndShowsTheLoadingIconToSave()
    {
        Assert.Contains("= False", Run("GCIC_Manager isLogin"));
        GameManager.Instance.m_Achivementloginchk = true;
        Assert.Contains("achievements:", Run("GCIC_Manager LoginGC"));
        Assert.Contains("= True", Run("GCIC_Manager isLogin"));
        Assert.True(SecurityPlayerPrefs.GetBool("Login", false));

        Assert.Contains("AchieveProgress Success", Run("GCIC_Manager ReportProgress ach_a 50"));
        Assert.Contains("ReportScore Success : board", Run("GCIC_Manager ReportScore board 42"));
        Assert.Contains("leaderboards: board=42", Run("GCIC_Manager ShowLeaderboardUI"));

        // Saving on Game Center leaves the loading root and its icon showing.
        Run("GCIC_Manager OpenSavedGame Save");
        Assert.True(scene["Loading.root"].activeSelf);
        Assert.True(scene["Loading.Icon"].activeSelf);
    }
}
