/*
 * Starts a local game server on a free loopback port before each scene is built and points the
 * game at it through the base constructor's server URL. It checks the mail, coupon and backup
 * flows both through game commands and through raw JSON posts to the server. Dispose stops the
 * server before the base clean-up.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Xunit;

// Jobs 6, 7 and 8 end to end: NetWorkManager, MadDaeriRest and the server stand-in on a free loopback port.
public class ServerTests : SceneTest
{
    /// <summary>
    /// Static because StartServer runs as the base constructor's argument, before instance fields
    /// can be set; the constructor then copies the server into its own field.
    /// </summary>
    static string s_Url;
    static GameServer s_Server;
    readonly GameServer server;

    public ServerTests() : base(StartServer())
    {
        server = s_Server;
    }

    static string StartServer()
    {
        // Listening on port 0 lets the system pick a free port, which is read and then released
        // for the server to bind.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // The server knows one coupon, GOLD500, worth 500 gold.
        s_Server = new GameServer(new Dictionary<string, int> { { "GOLD500", 500 } });
        s_Server.Start(port);
        return s_Url = "http://127.0.0.1:" + port + "/";
    }

    public override void Dispose()
    {
        server.Stop();
        base.Dispose();
    }

    /// <summary>
    /// Posts JSON straight to the server, without the game, to seed or read its state.
    /// </summary>
    static string Post(string api, string json)
    {
        using (var client = new WebClient())
        {
            client.Headers[HttpRequestHeader.ContentType] = "application/json";
            return client.UploadString(s_Url + api, json);
        }
    }

    GameData Data
    {
        get { return GameManager.Instance.m_GameData; }
    }

    string Notice
    {
        get { return scene.Get<UILabel>("NoticePop.lb_Notice").text; }
    }

    static string Text(int id)
    {
        return Singleton<TableDataManager>.Instance.GetLocalizeText(id);
    }

    void OpenPopup(int index)
    {
        // Sets the index, then pushes, so the popup at that index opens; in the coupon tests, 1 is
        // OptionPop.
        Popup_Manager.INSTANCE.popup_index = index;
        Run("Popup_Manager Popup_Push");
    }

    [Fact]
    public void MailListAddsEachMailsGoldOnceSavesItAndDeletesTheMails()
    {
        string me = Native_Brige.GetUUID();
        Post("sendMail", "{\"senderName\":\"friend\",\"reciverId\":\"" + me + "\",\"item\":\"300\"}");
        Post("sendMail", "{\"senderName\":\"friend\",\"reciverId\":\"" + me + "\",\"item\":\"200\"}");
        // Pointing the game at port 1 makes the request fail with a WebException; the real URL is
        // then put back.
        Run("MadDaeriRest serverUrl http://127.0.0.1:1/");
        Assert.Throws<WebException>(() => Run("NetWorkManager requestGetMailList"));
        Run("MadDaeriRest serverUrl " + s_Url);

        Run("NetWorkManager requestGetMailList");

        // The mails of 300 and 200 add up to 500, and the read afterwards shows that the mails
        // were deleted.
        Assert.Equal(500, Data.MyGold);
        Assert.Equal(500, SecurityPlayerPrefs.GetInt("MyGold", 0));
        Assert.Equal("{\"result\":[]}", Post("getMailList", "{\"userId\":\"" + me + "\",\"listCount\":10,\"page\":1}"));
    }

    [Fact]
    public void SentMailIsHeldByTheServerUntilDeleted()
    {
        Run("NetWorkManager requestSendMail");
        string box = Post("getMailList", "{\"userId\":\"user1\",\"listCount\":10,\"page\":1}");
        // requestSendMail sends a fixed mail from user2 to user1, which the server holds as mail
        // 1.
        Assert.Contains("\"mailId\":\"1\",\"message\":\"send mail test!!!!\",\"sender\":\"user2\"", box);

        Run("NetWorkManager requestDeleteMail 1");
        Assert.Equal("{\"result\":[]}", Post("getMailList", "{\"userId\":\"user1\",\"listCount\":10,\"page\":1}"));
    }

    [Fact]
    public void CouponGivesItsGoldOnceTheOptionPopupCloses()
    {
        OpenPopup(1);

        Run("NetWorkManager Req_confirmCoupon GOLD500");

        // A good coupon closes the option popup, leaving index -1; the gold appears on the map
        // only after the count-up ends.
        Assert.False(scene["OptionPop"].activeSelf);
        Assert.Equal(-1, Popup_Manager.INSTANCE.popup_index);
        Run("dailyrewardgold rewardgoldaniend");
        Assert.Equal("500", scene.Get<UILabel>("MyGold").text);
        Assert.Equal(500, SecurityPlayerPrefs.GetInt("MyGold", 0));
    }

    [Fact]
    public void CouponUsedAgainUnknownOrRefusedShowsItsErrorAndGivesNothing()
    {
        OpenPopup(1);
        Run("NetWorkManager Req_confirmCoupon GOLD500");
        OpenPopup(1);
        UILabel field = scene.Get<UILabel>("OptionPop.lb_InputField");

        // Using GOLD500 again gives text 183, an unknown code gives 182, and a refused answer with
        // detail 2 gives 189. Each shows in the input field while the popup stays open and the
        // gold stays at the first 500.
        Run("NetWorkManager Req_confirmCoupon GOLD500");
        Assert.Equal(Text(183), field.text);
        Run("NetWorkManager Req_confirmCoupon NOSUCHCODE");
        Assert.Equal(Text(182), field.text);
        Run("NetWorkManager Ack_Result 3 {\"success\":false,\"detail\":2}");
        Assert.Equal(Text(189), field.text);

        Assert.True(scene["OptionPop"].activeSelf);
        Assert.Equal(500, Data.MyGold);
    }

    [Fact]
    public void BackupRestoredOnAnotherDeviceGivesBackTheDataAndAdoptsItsId()
    {
        string first = Native_Brige.GetUUID();
        Run("WorldMapUI GoldSetting 1234");
        Data.MyStar = 7;
        Run("Loading SetShow true");
        Run("NetWorkManager Req_userDataBackup " + DataManager.Serialize(Data));
        Assert.False(scene["Loading.root"].activeSelf);
        Assert.Equal(Text(192), Notice);
        Run("NoticePop MoveToBottom");

        // A new UUID and empty saved data act as another device; MyDataSetting shows that empty
        // data before the restore.
        Native_Brige.SetUUID("another-device");
        GameManager.Instance.m_GameData = new GameData();
        GameManager.Instance.m_GameData.SaveData_PlayerPrefs();
        Run("WorldMapUI MyDataSetting");

        Run("NetWorkManager Req_userDataRestore " + first);

        // Restoring by the first id adopts that id and brings back the gold and stars in prefs and
        // in the map and car port labels.
        Assert.Equal(first, Native_Brige.GetUUID());
        Assert.Equal(1234, SecurityPlayerPrefs.GetInt("MyGold", 0));
        Assert.Equal(7, SecurityPlayerPrefs.GetInt("MyStar", 0));
        Assert.Equal("1234", scene.Get<UILabel>("MyGold").text);
        Assert.Equal("7", scene.Get<UILabel>("MyStar").text);
        Assert.Equal("1234", scene.Get<UILabel>("CarPort.MyGold").text);
        Assert.True(scene["NoticePop"].activeSelf);
        Assert.Equal(Text(195), Notice);
    }

    [Fact]
    public void BackupNoticesAndTheRestoreOfAnIdWithNoBackup()
    {
        string me = Native_Brige.GetUUID();
        Run("NetWorkManager Req_userDataRestore nobody");
        // An id with no backup gives 1023 and leaves the UUID as it was; a failed backup answer
        // gives 1013.
        Assert.Equal(Text(196) + "1023", Notice);
        Assert.Equal(me, Native_Brige.GetUUID());
        Run("NoticePop MoveToBottom");

        Run("NetWorkManager Ack_Result 4 {\"success\":false}");
        Assert.Equal(Text(193) + "1013", Notice);
        Run("NoticePop MoveToBottom");

        foreach (int index in new[] { 2, 7, 35 })
        {
            OpenPopup(index);
            Run("NetWorkManager Req_userDataBackup {}");
            Run("NetWorkManager Ack_Result 4 {\"success\":false}");
            Assert.Equal(index, Popup_Manager.INSTANCE.popup_index);
            Assert.False(scene["NoticePop"].activeSelf);
            Run("Popup_Manager Popup_Pop");
        }
    }
}
