/*
 * Checks the world map, gateway, background and car port screens by sending command lines through
 * Run and then reading the scene's objects, labels and popup index. Free coin rewards go through
 * UnityAds and the dailyrewardgold count-up, whose rewardgoldaniend step the tests run by hand.
 * NoAdScreenTests builds its scene with ADS_NO_FILL set to reach the path where no ad is filled.
 */
using System;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void GatewayShowsThePictureOfTheGateAsked()
    {
        Run("gateway gatewaybgsetting 2");
        Assert.Equal("3_GateWay", scene.Get<UISprite>("gatewaybg").spriteName);
    }

    [Fact]
    public void BackgroundShowsThePictureOfTheStagePart()
    {
        foreach (var part in new[] { Tuple.Create(4, "BG_4"), Tuple.Create(0, "BG_2"), Tuple.Create(9, "BG_0") })
        {
            Run("StageItemManager nowPart " + part.Item1);
            Run("Background SetActive false");
            Run("Background SetActive true");
            Assert.Contains("sprite=" + part.Item2, Run("look Background"));
        }
    }

    [Fact]
    public void FreeCoinClickShowsTheAdAndGivesTheRewardGold()
    {
        Assert.Contains("UnityAds show rewardedVideo: Finished", Run("WorldMapUI freecoinclick"));
        Assert.Equal(100, SecurityPlayerPrefs.GetInt("MyGold", 0));
        Assert.True(scene["dailyrewardgold"].activeSelf);
        Assert.False(scene["freecoineffect"].activeSelf);
        // The countdown starts at about ten minutes; the pattern accepts 00:09:50 to 00:10:00 to
        // allow for the seconds that may pass.
        Assert.Matches(@"^00:(09:5\d|10:00)$", scene.Get<UILabel>("freecointime").text);
    }

    [Fact]
    public void RewardGoldAniEndCountsTheWorldMapGoldUpAndTapsCountAgain()
    {
        Run("WorldMapUI GoldSetting 250");
        // Before rewardgoldaniend the gold-plus and mission taps open nothing. After it the label
        // shows 250 at size 30, and a tap opens the shop.
        Run("WorldMapUI goldplusclick");
        Run("WorldMapUI MissionIconClick");
        Assert.False(scene["ShopPop"].activeSelf);
        Assert.False(scene["MissionPop"].activeSelf);

        Run("dailyrewardgold rewardgoldaniend");
        var gold = scene.Get<UILabel>("MyGold");
        Assert.Equal("250", gold.text);
        Assert.Equal(30, gold.fontSize);
        Assert.False(scene["dailyrewardgold"].activeSelf);

        Run("WorldMapUI goldplusclick");
        Assert.True(scene["ShopPop"].activeSelf);
    }

    [Fact]
    public void WithADailyRewardTheStageStarsAndGoldBoxMoveWaitForTheCountUpEndOnce()
    {
        var stages = StageItemManager.Instance;
        stages.rewardstar = 3;
        stages.TotalnowStage = 2;
        stages.goldboxchk = true;
        GameManager.Instance.newstageclear = true;
        GameManager.Instance.dailyrewardchk = true;
        // With a daily reward pending, WorldmapStart leaves the star label at 0 until the count-up
        // ends.
        Run("WorldMapUI WorldmapStart");
        Assert.Equal("0", scene.Get<UILabel>("MyStar").text);

        // Two count-up ends give the same 3 stars and the same truck position at Stage4, so the
        // reward is applied once; the next WorldmapStart shows 6.
        for (int i = 0; i < 2; i++)
        {
            Run("WorldMapUI GoldSetting 50");
            Run("dailyrewardgold rewardgoldaniend");
            Assert.Equal("3", scene.Get<UILabel>("MyStar").text);
            Assert.Equal(scene["Stage4"].transform.position, scene["mytruckpostion"].transform.position);
        }

        Run("WorldMapUI WorldmapStart");
        Assert.Equal("6", scene.Get<UILabel>("MyStar").text);
    }

    [Fact]
    public void RewardGoldAniEndCountsTheShopGoldUpWhileTheShopIsOpen()
    {
        Run("WorldMapUI goldplusclick");
        Run("WorldMapUI GoldSetting 300");
        // While the shop is open, the count-up goes to the shop's own gold label.
        Run("dailyrewardgold rewardgoldaniend");
        Assert.Equal("300", scene.Get<UILabel>("ShopPop.MyGold").text);
        Assert.False(scene["dailyrewardgold"].activeSelf);
    }

    [Fact]
    public void FreeCoinOfTheAdsTypeOpensTheAdsRewardPopupInsteadOfGoldAndNoSecondAdDuringTheCoolTime()
    {
        // Reward index 1 is the ads type. It opens AdsRewardPop at popup index 0 and gives no
        // gold, and a second click during the cool time shows no ad.
        GameManager.Instance.m_GameData.FreeRewardnowindex = 1;
        Run("WorldMapUI freecoinclick");
        Assert.True(scene["AdsRewardPop"].activeSelf);
        Assert.Equal(0, Popup_Manager.INSTANCE.popup_index);
        Assert.Equal(0, GameManager.Instance.m_GameData.MyGold);
        Assert.False(scene["dailyrewardgold"].activeSelf);
        Assert.DoesNotContain("UnityAds show", Run("WorldMapUI freecoinclick"));
    }

    [Fact]
    public void MissionIconOpensTheMissionPopupBelowLevelFiveAndTheCompletePopupAtFive()
    {
        Run("WorldMapUI MissionIconClick");
        Assert.True(scene["MissionPop"].activeSelf);
        Assert.False(scene["MissionCompletePop"].activeSelf);

        // Mission level 5 opens MissionCompletePop as popup index 27.
        GameManager.Instance.m_GameData.NowMissionLevel = 5;
        Run("WorldMapUI MissionIconClick");
        Assert.Equal(27, Popup_Manager.INSTANCE.popup_index);
        Assert.True(scene["MissionCompletePop"].activeSelf);
    }

    [Fact]
    public void MenuButtonsOpenTheirPopupsOverEachOtherAndClosingTheTopReturnsToTheOneBelow()
    {
        Run("WorldMapUI freecoinlistclick");
        Run("WorldMapUI PackageiconClick");
        Run("WorldMapUI ShareClick");
        Assert.True(scene["FreeCoinListPop"].activeSelf && scene["SpecialItemPop"].activeSelf && scene["SharePop"].activeSelf);

        // Closing the top popup leaves popup_index at the one below, SpecialItem.
        Run("SharePop MoveToBottom");
        Assert.False(scene["SharePop"].activeSelf);
        Assert.Equal((int)PopupIndex.SpecialItem, Popup_Manager.INSTANCE.popup_index);
    }

    [Fact]
    public void TruckMarkerGoesBackToTheStageReached()
    {
        StageItemManager.Instance.TotalnowStage = 5;
        // With TotalnowStage at 5 the marker goes to (5.0, 1.0, 0.0), printed in the F1 format of
        // Vector3.
        Run("WorldMapUI MyTruckPostionClick");
        Assert.StartsWith("mytruckpostion active at (5.0, 1.0, 0.0)", Run("look mytruckpostion"));
    }

    [Fact]
    public void FreeCoinSettingShowsTheCoinWhenReadyAndTheTimeDuringTheCoolDown()
    {
        Run("WorldMapUI FreeCoinSetting");
        Assert.True(scene["freecoineffect"].activeSelf);
        Assert.False(scene["freecointime"].activeSelf);

        // With freecoinchk set the cool time is running, so the time label shows instead of the
        // coin.
        Singleton<TimeManager>.Instance.freecoinchk = true;
        Run("WorldMapUI FreeCoinSetting");
        Assert.False(scene["freecoineffect"].activeSelf);
        Assert.True(scene["freecointime"].activeSelf);
    }

    [Fact]
    public void OpenCarPortSwitchesFromTheWorldMapToTheCarPort()
    {
        Run("WorldMapUI openCarPort");
        Assert.False(scene["WorldMapUI"].activeSelf);
        Assert.True(scene["CarPort"].activeSelf);
        Assert.False(scene["CarPort.SuperSaleIcon"].activeSelf);
    }

    [Fact]
    public void MoreGamesHidesTheBannerOrTheMediumAdAndCancelShowsItAgainUnlessAdsFree()
    {
        Assert.Contains("SmartBanner at Bottom hidden", Run("WorldMapUI MoreGameClick"));
        Assert.Contains("Application.OpenURL", output.ToString());
        Assert.Contains("SmartBanner at Bottom shown", Run("WorldMapUI CancelMoreGame"));

        WorldMapUI.instance.isMediumAds = true;
        Assert.Contains("MediumRectangle at Bottom hidden", Run("WorldMapUI MoreGameClick"));
        Assert.Contains("MediumRectangle at Bottom shown", Run("WorldMapUI CancelMoreGame"));
        // With isMediumAds set, the medium rectangle is hidden and shown again, and a further
        // cancel shows the smart banner. With AdsFreeChk set, no AdMob line appears at all, but
        // the URL still opens.
        Assert.Contains("SmartBanner at Bottom shown", Run("WorldMapUI CancelMoreGame"));

        GameManager.Instance.m_GameData.AdsFreeChk = true;
        string shown = Run("WorldMapUI MoreGameClick") + Run("WorldMapUI CancelMoreGame");
        Assert.Contains("Application.OpenURL", shown);
        Assert.DoesNotContain("AdMob", shown);
    }

    [Fact]
    public void GameQuitQuitsTheApplication()
    {
        bool quit = false;
        // GameQuit must raise Application.quitting.
        Application.quitting += () => quit = true;
        Run("NetWorkManager GameQuit");
        Assert.True(quit);
    }

    [Fact]
    public void OldWorldMapWidgetHidesAndShowsTheCarPort()
    {
        // The older WorldMap_UI widget opens the car port the same way.
        Assert.False(scene["CarPort"].activeSelf);
        Run("WorldMap_UI openCarPort");
        Assert.False(scene["WorldMap_UI"].activeSelf);
        Assert.True(scene["CarPort"].activeSelf);
    }
}

public class NoAdScreenTests : SceneTest
{
    /// <summary>
    /// NoFill runs as the base constructor's argument, so ADS_NO_FILL is set before Scene.Build. It
    /// passes a null server URL, and the base Dispose clears the variable.
    /// </summary>
    public NoAdScreenTests() : base(NoFill())
    {
    }

    static string NoFill()
    {
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        return null;
    }

    [Fact]
    public void FreeCoinClickWithNoAdReadyGivesNotice199()
    {
        Run("WorldMapUI freecoinclick");
        Assert.True(scene["NoticePop"].activeSelf);
        // With no ad filled, the click shows this notice and gives no gold, and FreeCoinSetting
        // keeps the coin effect hidden.
        Assert.Equal("No video ad is ready. Please try again later.", scene.Get<UILabel>("NoticePop.lb_Notice").text);
        Assert.Equal(0, GameManager.Instance.m_GameData.MyGold);

        Run("WorldMapUI FreeCoinSetting");
        Assert.False(scene["freecoineffect"].activeSelf);
    }
}
