using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// In-app purchases and the services started at launch.
public class StoreTests
{
    [Fact]
    public void Store_StartsWithTheProducts_AnUnpaidPurchaseGrantsNothing_APaidGemPackRefreshesTheRevivePopup()
    {
        Game.Play();
        UnityIAPManager store = UnityIAPManager.Instance;
        Assert.Equal(new[] { "$1.99", "$0.99", "$2.99", "$4.99" }, store.GetAllProductCost());
        Player.Hit("Barrier");
        Player.Wait(1f);
        Assert.Equal("0", Game.Text("TextTotalGems"));

        store.BuyProduct(2);
        Assert.Equal(0, Game.Get(EKeys.KEY_TOTAL_GEMS));
        UnityPurchasing.PayNextPurchaseForTest();
        store.BuyProduct(2);
        Assert.Equal(350, Game.Get(EKeys.KEY_TOTAL_GEMS));
        Assert.Equal("350", Game.Text("TextTotalGems"));
        store.BuyProduct(2);
        Assert.Equal(350, Game.Get(EKeys.KEY_TOTAL_GEMS));
    }

    [Fact]
    public void Store_APaidRemoveAds_TurnsAdsOff_AnUnknownProductGrantsNothing()
    {
        Game.Boot();
        UnityIAPManager store = UnityIAPManager.Instance;
        UnityPurchasing.PayNextPurchaseForTest();
        store.BuyProduct(0);
        Assert.False(Game.Prefs.GetBool(EKeys.KEY_SHOW_ADS.ToString()));
        Assert.Equal(0, Game.Get(EKeys.KEY_TOTAL_GEMS));

        Product unknown = new Product { definition = new ProductDefinition { id = "com.example.other" } };
        Assert.Equal(PurchaseProcessingResult.Complete, store.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = unknown }));
        Assert.Equal(0, Game.Get(EKeys.KEY_TOTAL_GEMS));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, 1)]
    [InlineData(RuntimePlatform.IPhonePlayer, 0)]
    public void Store_RestoreAnswers_OnEachPlatform(RuntimePlatform platform, int restoreDone)
    {
        Game.Boot();
        UnityHost.Platform = platform;
        int done = 0;
        UnityIAPManager.onRestoreDone = () => done++;
        UnityIAPManager.Instance.RestorePurchases();
        UnityIAPManager.onRestoreDone = null;
        Assert.Equal(restoreDone, done);
    }

    [Fact]
    public void Services_ReachabilityTrackingNotificationsAndAnalytics()
    {
        int sessions = MATSDK.MATBinding.sessions;
        Game.Boot();
        Assert.Equal("example-advertiser", MATSDK.MATBinding.advertiserId);
        Assert.Equal(sessions + 1, MATSDK.MATBinding.sessions);
        UnityHost.Pause(true);
        UnityHost.Pause(false);
        Assert.Equal(sessions + 2, MATSDK.MATBinding.sessions);
        Assert.Equal("example-app", OneSignal.appId);
        Assert.NotNull(OneSignal.notificationDelegate);

        foreach (NetworkReachability state in new[] { NetworkReachability.NotReachable, NetworkReachability.ReachableViaCarrierDataNetwork, NetworkReachability.ReachableViaLocalAreaNetwork })
        {
            UnityHost.Reachability = state;
            Assert.Equal(state != NetworkReachability.NotReachable, InternetReachability.Instance.isInternetAvailable());
        }

        Fader.Instance.FadeAndLoad("CarSelection", false);
        Player.Wait(1f);
        Game.Set(EKeys.KEY_SHOW_TUTORIAL, false);
        Game.Play(0, 0, false);
        Assert.Equal(new[] { "screen: Inside Car Selection Scene", "Level Started/Level_1_1 Scene" }, Player.Find<GoogleAnalyticsV4>().hits);
    }
}
