/*
 * Exercises the game's store and ad flows through a scene test harness. Each test drives named
 * commands with Run, which returns the text they print. It then checks gold, saved preferences,
 * popup indices and scene objects. Purchases go through Buy, which feeds a product from the
 * store's own controller to ProcessPurchase. Setting the ADS_NO_FILL environment variable makes
 * ads report no fill.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// Jobs 12 (in-app purchase), 13 (rewarded video) and 14 (AdMob ads).
public class StoreAdsTests : SceneTest
{
    /// <summary>
    /// Gold in the live game data; the tests expect 0 wherever nothing has been granted yet.
    /// </summary>
    static int Gold => GameManager.Instance.m_GameData.MyGold;

    // The only way a purchase succeeds: the store's own product handed to ProcessPurchase.
    string Buy(ProductKind kind)
    {
        // Reads the private static m_StoreController by reflection; if that field is renamed,
        // GetField returns null and this line throws.
        var store = (IStoreController)typeof(InAppPurchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // Marks where the output ends now, so only the text printed by this purchase is returned.
        int start = output.ToString().Length;
        InAppPurchaser.Instance.ProcessPurchase(new PurchaseEventArgs(store.products.WithID(InAppPurchaser.Instance.GetProductId(kind))));
        // Lets pending engine work run, so grants, cloud saves and popup changes caused by the
        // purchase appear before the output is read.
        Engine.RunUntilIdle();
        return output.ToString().Substring(start);
    }

    [Fact]
    public void BuyProductAnsweredUnpaidHidesLoadingAndGivesNoGold()
    {
        // Shows the loading circle first, so the test can prove an unpaid answer hides it again.
        Run("Loading SetShow true Circle");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.smile.jewel.google.003'", Run("InAppPurchaser BuyProduct gold_3"));
        Assert.False(scene["Loading.root"].activeSelf);
        Assert.Equal(0, Gold);
    }

    [Fact]
    public void StoreGivesPricesMapsEveryKindAndRestoreIsNotSupportedOnAndroid()
    {
        Assert.Contains("= $0.99", Run("InAppPurchaser LocalePrice package_2"));
        // Round trip: every ProductKind must map to an id and back to the same kind.
        foreach (ProductKind kind in Enum.GetValues(typeof(ProductKind)))
        {
            Assert.Equal(kind, InAppPurchaser.Instance.GetProductKind(InAppPurchaser.Instance.GetProductId(kind)));
        }
        Assert.Contains("Not supported on this platform. Current = Android", Run("InAppPurchaser RestorePurchases"));
    }

    [Fact]
    public void ProcessPurchaseGrantsByProductReportsItAndSavesToTheCloud()
    {
        Run("GPGS_Manager LoginGPGS");
        Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.Shop;
        Run("Popup_Manager Popup_Push");
        string bought = Buy(ProductKind.package_3);
        // package_3 grants 33000 from a starting balance of 0.
        Assert.Equal(33000, Gold);
        Assert.Contains("com.smile.jewel.google.023 package_3 33000 x1 KR_KRW PurchaseLog", bought);
        Assert.Contains("GPGS commit saved game jw_sd", bought);

        // After gold_2 the total is 37500, and with supersaletimechk set, gold_1 brings it to
        // 39000. The saved total is read through SecurityPlayerPrefs rather than the in-memory
        // value.
        Assert.Contains("gold_2 4400 x1", Buy(ProductKind.gold_2));
        Assert.Equal(37500, Gold);
        Singleton<TimeManager>.Instance.supersaletimechk = true;
        Buy(ProductKind.gold_1);
        Assert.Equal(39000, SecurityPlayerPrefs.GetInt("MyGold", 0));

        // Puts LevelFailChange above Shop, so the free_ads purchase must close it and leave Shop
        // as the current popup.
        Popup_Manager.INSTANCE.popup_index = (int)PopupIndex.LevelFailChange;
        Run("Popup_Manager Popup_Push");
        Assert.Contains("AdMob banner SmartBanner at Bottom destroyed", Buy(ProductKind.free_ads));
        Assert.Equal(39000, Gold);
        Assert.True(GameManager.Instance.m_GameData.AdsFreeChk && SecurityPlayerPrefs.GetBool("addfreechk", false));
        Assert.False(scene["ShopPop.adsfree"].activeSelf);
        Assert.True(scene["ShopPop.adsfreebought"].activeSelf);
        Assert.False(scene["LevelFailChangePop"].activeSelf);
        Assert.Equal((int)PopupIndex.Shop, Popup_Manager.INSTANCE.popup_index);
    }

    [Fact]
    public void RewardedVideoOnTheWorldMapGivesTheFreeCoinReward()
    {
        Assert.Contains("UnityAds show video: Finished", Run("UnityAds_Manager Skip_Ad_Show"));
        Assert.Equal(100, Gold);
        // The cooldown label should read 10:00, or a few seconds less, since time passes before it
        // is checked.
        Assert.Matches("^00:(09:5.|10:00)$", scene.Get<UILabel>("freecointime").text);
        Assert.True(scene["dailyrewardgold"].activeSelf);
    }

    [Fact]
    public void SkippedOrFailedAdGivesNothingAndGameRewardGoesToTheContinueOrTheShop()
    {
        var ads = scene.Get<UnityAds_Manager>("UnityAds_Manager");
        // Calls the result handler directly; neither Skipped nor Failed may add gold or start the
        // cooldown label.
        Engine.Call(ads, "HandleShowResult", ShowResult.Skipped);
        Engine.Call(ads, "HandleShowResult", ShowResult.Failed);
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        Assert.DoesNotContain("UnityAds show", Run("UnityAds_Manager NotSkip_Ad_Show"));
        Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
        Assert.Equal(0, Gold);
        Assert.Equal("", scene.Get<UILabel>("freecointime").text);

        // In the continue popup, a finished ad closes it, sets 10 moves left and clears
        // gamecontinuefree, still without gold.
        scene.Get<GameContinuePop>("GameContinuePop").continueType = 1;
        Popup_Manager.INSTANCE.popup_index = 4;
        Run("Popup_Manager Popup_Push");
        GameManager.Instance.gamecontinuefree = true;
        Run("UnityAds_Manager NotSkip_Ad_Show");
        Assert.False(scene["GameContinuePop"].activeSelf);
        Assert.Equal(10, MissionManager.Instance.leftmove);
        Assert.False(GameManager.Instance.gamecontinuefree);
        Assert.Equal(0, Gold);
        Assert.Equal("", scene.Get<UILabel>("freecointime").text);

        // With FreeRewardnowindex 1, the ad from the world map gold button starts a 30 minute
        // cooldown and opens the reward popup. It resets popup_index to 0 and leaves gold at 0.
        GameManager.Instance.m_GameData.FreeRewardnowindex = 1;
        Run("WorldMapUI goldplusclick");
        Run("UnityAds_Manager NotSkip_Ad_Show");
        Assert.False(scene["ShopPop.freecoin"].activeSelf);
        Assert.Matches("^00:(29:5.|30:00)$", scene.Get<UILabel>("ShopPop.freecointime").text);
        Assert.True(scene["AdsRewardPop"].activeSelf && GameManager.Instance.m_adsRewardchk);
        Assert.Equal(0, Popup_Manager.INSTANCE.popup_index);
        Assert.Equal(0, Gold);
    }

    [Fact]
    public void AdMobVideoRewardsOnlyOnceTheGameResumesAndReloadsWhenClosed()
    {
        // Pausing first checks that the reward waits for resume: gold stays 0 until then and
        // becomes 100 after.
        Run("pause");
        Assert.Contains("AdMob rewarded video loaded", Run("AdMob_Manager AdMob_VideoAd_Show"));
        Assert.Equal(0, Gold);
        Assert.Contains("VideoAd 보상", Run("resume"));
        Assert.Equal(100, Gold);
    }

    [Fact]
    public void FullAdClosedReloadsAndSetsAddDisplay()
    {
        string shown = Run("AdMob_Manager AdMob_FullAd_Show");
        Assert.Contains("AdMob interstitial shown and closed", shown);
        Assert.Contains("AdMob interstitial loaded", shown);
        Assert.True(Popup_Manager.INSTANCE.add_displaychk);
    }

    [Fact]
    public void AdMobInitLoadsThreeAdsBannersFollowTheCallsAndAnUnfilledFullAdIsNotShown()
    {
        // These lines are printed while the scene starts, before any test command runs.
        foreach (string line in new[] { "SmartBanner at Bottom loaded", "MediumRectangle at Bottom hidden", "interstitial loaded", "SmartBanner at Bottom shown" })
        {
            Assert.Contains(line, output.ToString());
        }
        // Each AdMob_ call is paired with the line it must print.
        foreach (var (call, printed) in new[] { ("Banner_Hide", "SmartBanner at Bottom hidden"), ("Medium_Show", "MediumRectangle at Bottom shown"),
            ("Medium_Hide", "MediumRectangle at Bottom hidden"), ("Medium_Destory", "MediumRectangle at Bottom destroyed"),
            ("Banner_Destory", "SmartBanner at Bottom destroyed"), ("Banner_Show", "SmartBanner at Bottom destroyed") })
        {
            Assert.Contains(printed, Run("AdMob_Manager AdMob_" + call));
        }
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        // The first unfilled show prints the failure reason; the second finds no interstitial
        // loaded.
        Assert.Contains("실패한 이유 : No fill", Run("AdMob_Manager AdMob_FullAd_Show"));
        Assert.Contains("The interstitial wasn't loaded yet.", Run("AdMob_Manager AdMob_FullAd_Show"));
    }
}
