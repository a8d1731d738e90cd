/*
 * These tests cover the services around a round: startup, the bonus gacha, shop purchases, ads,
 * reminders, rating prompts, storage permission and the coin bank. They act either through Session
 * commands or by calling the managers directly, and they check the model, the printed output and
 * the current alert. Run lets a single argument hold several newline-separated commands, which
 * QuitRound relies on. Until gives the game time to reach a state, and Paid builds a purchased
 * product with a receipt for ShopManager.ProcessPurchase.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Newtonsoft.Json.Linq;
using PaperPlaneTools;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests
{
    /// <summary>
    /// Two commands in one string: Escape opens the quit dialog and the positive answer quits the
    /// round.
    /// </summary>
    const string QuitRound = "key Escape\nalert positive";

    static GameModel Model { get { return GameManager.Instance.model; } }

    static string Run(params string[] commands)
    {
        // Splits every argument at newlines so that a combined string such as QuitRound becomes
        // separate commands.
        return Session.Run(commands.SelectMany(c => c.Split('\n')).ToArray());
    }

    // Lets the game run until done holds (at most 5 seconds), where real-time frames on a busy machine may lag.
    static void Until(Func<bool> done)
    {
        // Gives up silently after 50 waits of 0.1 seconds, so the assertion that follows is what
        // reports a state that never arrived.
        for (var i = 0; i < 50 && !done(); i++) Run("wait 0.1");
    }

    static Product Paid(IAPType iap)
    {
        // The receipt nests JSON as strings at each level: purchase data, then a payload with a
        // signature, then the outer receipt.
        var json = new JObject { ["packageName"] = "com.example.hexario", ["productId"] = iap.ToString(), ["purchaseToken"] = "token", ["purchaseTime"] = 1520000000000 };
        var payload = new JObject { ["json"] = json.ToString(), ["signature"] = "signature" };
        var receipt = new JObject { ["Store"] = "GooglePlay", ["TransactionID"] = "1", ["Payload"] = payload.ToString() };
        return new Product(new ProductDefinition(iap.ToString(), iap.ToString(), ProductType.Consumable), new ProductMetadata("$1.99"), receipt.ToString());
    }

    [Fact]
    public void StartupInitializesServicesAndLoadsRoot()
    {
        // Printed captures everything output while starting the session and dumping the screen.
        var printed = Session.Printed(() => Session.Start(), "screen");

        Assert.True(Facebook.Unity.FB.IsInitialized);
        // Carriage returns are removed so the two startup lines match on any line-ending style.
        Assert.Contains("FB.ActivateApp\nSRDebug.Init\n", printed.Replace("\r", ""));
        Assert.All(new[] { typeof(ConfigManager), typeof(NameManager), typeof(ShopManager), typeof(AnalyticsManager), typeof(AdsManager), typeof(ShareManager),
            typeof(ReminderManager), typeof(SpriteManager), typeof(InputManager), typeof(PermissionManager), typeof(QualityManager) }, t => Assert.NotEmpty(Object.FindObjectsOfType(t)));
        // A new player starts with 250 coins, the base figure many other assertions build on.
        Assert.Contains("Root/UI/main/mainCoinsText: 250\n", printed);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(19, GameSettings.numAIPlayers);
        // A generated name is a capitalised word, a space, and another word starting with a
        // capital.
        Assert.Matches("^[A-Z][a-z]+ [A-Z]", NameManager.Instance.GetName());
    }

    [Fact]
    public void BonusAsksRemindersOnceAndGrabsTheClaimedBallsCoins()
    {
        Session.Start();
        var root = Object.FindObjectOfType<RootController>();

        var gacha = root.gachaController;
        Run("click RootController.OpenBonus");
        // Waits until the reminders popup has been shown and the gacha is ready to claim.
        Until(() => Model.didShowLocalRemindersPopup && gacha.claimReady);
        var screen = Run("screen");
        Assert.Contains("dialog: Alert: Enable Reminders?", screen);
        // The gacha line lists eight balls, then the claim state.
        Assert.Matches("gacha: (\\w+, ){7}\\w+; claim ready\n", screen);
        Assert.True(root.bonusClaimButton.interactable);

        Run("alert negative");
        // The lowest ball is the one the claim takes; it is moved under the dispenser.
        var lowest = gacha.ballPool.GetComponentsInChildren<GachaBall>().OrderBy(b => b.transform.position.y).First();
        screen = Run("click GachaController.Claim", "wait 0.1", "screen");
        Assert.Same(gacha.ballDispenser, lowest.transform.parent);
        Assert.Contains("; claimed " + lowest.type + " (" + lowest.coins + " coins)\n", screen);

        var coins = Model.coins;
        screen = Run("click RootController.GrabBonus", "wait 0.1", "screen");
        // Grabbing credits exactly the claimed ball's coins.
        Assert.Equal(coins + lowest.coins, Model.coins);
        Assert.Contains("main/mainCoinsText: " + Model.coins + "\n", screen);

        // Reopening the bonus does not ask about reminders again.
        screen = Run("click RootController.CloseBonus", "click RootController.OpenBonus", "wait 1.2", "screen");
        Assert.DoesNotContain("dialog:", screen);
        Assert.DoesNotContain("gacha:", Run("click RootController.CloseBonus", "screen"));
    }

    [Fact]
    public void GachaSceneShowsOnSAndHidesOnH()
    {
        Game.Start(Session.NewData(), 1, "Gacha");
        var gacha = Object.FindObjectOfType<GachaController>();

        Until(() => gacha.claimReady);
        Assert.Matches("gacha: (\\w+, ){7}\\w+; claim ready\n", Run("screen"));
        // H hides the gacha and S shows it again, after which it has to become ready to claim once
        // more.
        Assert.DoesNotContain("gacha:", Run("key H", "screen"));
        Run("key S");
        Until(() => gacha.claimReady);
        Assert.Matches("gacha: (\\w+, ){7}\\w+; claim ready\n", Run("screen"));
    }

    [Fact]
    public void ShopPurchasesAreUnpaidExceptProcessPurchase()
    {
        Session.Start();
        var shop = ShopManager.Instance;
        Assert.All(Enum.GetValues(typeof(IAPType)).Cast<IAPType>(), iap => Assert.True(shop.IsProductAvailable(iap)));

        // Buying through the store fails here and restoring is unsupported, so neither changes
        // coins or ads.
        var printed = Session.Printed("click ShopManager.BuyProductID Coins2", "click ShopManager.RestorePurchases", "wait 0.1");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.bririvex.hexario.google.coins2'", printed);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", printed);
        Assert.Equal(250, Model.coins);
        Assert.False(Model.disableAds);

        var result = PurchaseProcessingResult.Pending;
        // Calling ProcessPurchase directly with a receipt completes the purchase. It credits the
        // coins, disables ads and shows an alert.
        printed = Session.Printed(() => result = shop.ProcessPurchase(new PurchaseEventArgs(Paid(IAPType.Coins2))), "wait 0.5");
        Assert.Equal(PurchaseProcessingResult.Complete, result);
        Assert.Equal(250 + 12500, Model.coins);
        Assert.True(Model.disableAds);
        Assert.Contains("Alert:  | Here are your 12500 coins!", printed);
        Assert.Contains("purchaseToken:token", printed);
        Assert.DoesNotContain("Post data is null", printed);
        Assert.DoesNotContain("Receipt: ", printed);
    }

    [Fact]
    public void AdsShowBannerInterstitialAndRewardedVideos()
    {
        Session.Start();
        // Plays and quits one round, then waits until it is counted as completed.
        var printed = Session.Printed(() => { Run("click RootController.Play", "wait 0.2", QuitRound); Until(() => Model.gamesCompleted == 1); });
        // The banner is shown and hidden, and then a video is shown, in that order.
        Assert.Matches("Ads: banner show banner\n(.|\n)*Ads: banner hide\n(.|\n)*Ads: show video\n", printed.Replace("\r", ""));

        var coins = Model.coins;
        // Each double button adds its amount again, so 40 + 100 = 140 more coins.
        GameManager.Instance.lastCoinsAcquired = 40;
        GameManager.Instance.lastMissionReward = 100;
        Run("click RootController.DoubleGameOverCoins", "click RootController.DoubleMissionReward", "wait 0.1");
        Assert.Equal(coins + 140, Model.coins);

        Run("click RootController.Play", "wait 0.2");
        GameManager.OnTerminatePause();
        printed = Session.Printed(() => { Run("click RootController.TerminateContinueWithVideo", QuitRound); Until(() => Model.gamesCompleted == 4); });
        Assert.Contains("RewardedVideo {Event=EndContinue, Result=Finished}", printed);
        Assert.False(GameManager.Instance.showContinueVideo);

        printed = Session.Printed("click RootController.PlayBigger", "wait 0.2");
        Assert.Contains("RewardedVideo {Event=StartBigger, Result=Finished}", printed);
        Assert.True(GameManager.Instance.isPlaying);
        // A bigger start after the rewarded video gives at least the radius-3 base of 37 blocks.
        Assert.True(Object.FindObjectOfType<PlayerPoolController>().mainPlayer.blocks >= 37);
    }

    [Fact]
    public void RemindersScheduledOnPauseOnlyWhenOnAndClearedOnResume()
    {
        Session.Start();
        Assert.True(Model.reminders);

        Run("pause");
        // Pausing with reminders on schedules five notifications, and resuming clears them.
        Assert.Equal(5, NotificationManager.Scheduled.Count);
        Run("resume");
        Assert.Empty(NotificationManager.Scheduled);

        // With reminders toggled off, pausing schedules none.
        Run("click RootController.ToggleReminders", "pause");
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void TwentiethGameAsksForRatingAndOpensStore()
    {
        Session.Start();
        // Completing one more round makes it the twentieth, which triggers the rating prompt.
        Model.gamesCompleted = 19;

        Run("click RootController.Play", "wait 0.2", QuitRound);
        Until(() => Alert.Current != null);
        var screen = Run("screen");
        Assert.Contains("dialog: Alert: Enjoying Hexar.io?", screen);

        // The positive answer opens the store page and records that the prompt was shown.
        Assert.Contains("Application.OpenURL: market://details?id=com.example.hexario", Session.Printed("alert positive"));
        Assert.True(Model.didShowRatingPopup);
    }

    [Fact]
    public void StoragePermissionGrantedAtStartIsSaved()
    {
        Session.Start();

        Assert.True(GameModel.Load().permissionData[NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE]);
    }

    [Fact]
    public void ShopRules()
    {
        Session.Start();
        var shop = ShopManager.Instance;

        // Gems1 grants 100 gems and, unlike the coin pack, leaves ads enabled.
        Session.Printed(() => shop.ProcessPurchase(new PurchaseEventArgs(Paid(IAPType.Gems1))), "wait 0.1");
        Assert.Equal(100, Model.gems);
        Assert.Contains("Here are your 100 gems!", Alert.Current.ToString());
        Assert.False(Model.disableAds);

        // Clearing the private static store controller makes the shop act as if the store never
        // initialised.
        var store = typeof(ShopManager).GetField("m_StoreController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        store.SetValue(null, null);
        Run("click ShopManager.BuyProductID Coins2");
        Assert.Contains("Sorry, that product is not currently available.", Alert.Current.ToString());
        Assert.False(shop.IsProductAvailable(IAPType.Coins2));
        // Without a store controller, products are unavailable and the price reads "N/A".
        Assert.Equal("N/A", shop.GetProductPrice(IAPType.Coins2));
    }

    [Fact]
    public void AdsRules()
    {
        Session.Start();
        var ads = AdsManager.Instance;

        Model.disableAds = true;
        // With ads disabled, neither the banner nor the interstitial prints anything.
        Assert.DoesNotContain("Ads:", Session.Printed(() => { ads.ShowBanner(); ads.AttemptInterstitial(); }));
    }

    [Fact]
    public void RatingAskedOnlyAtGames20And40And80UntilRated()
    {
        Session.Start();
        var rating = RatingManager.Instance;

        var printed = Session.Printed(() =>
        {
            // Once the prompt has been shown, game 20 does not ask again; with the flag cleared,
            // the counts in this list never ask.
            Model.didShowRatingPopup = true;
            Model.gamesCompleted = 20;
            rating.CheckForRating();
            Model.didShowRatingPopup = false;
            foreach (var games in new[] { 0, 19, 21, 39, 41, 60, 79, 81, 100 })
            {
                Model.gamesCompleted = games;
                rating.CheckForRating();
            }
        }, "wait 1.1");
        Assert.DoesNotContain("Enjoying Hexar.io?", printed);

        printed = Session.Printed(() =>
        {
            foreach (var games in new[] { 20, 40, 80 })
            {
                Model.gamesCompleted = games;
                rating.CheckForRating();
            }
        }, "wait 1.1");
        // Each of 20, 40 and 80 games asks exactly once.
        Assert.Equal(3, Session.Count(printed, "Alert: Enjoying Hexar.io?"));
    }

    [Fact]
    public void CoinsDepositAfterTheirDelayAndSpendAtOnce()
    {
        Session.Start();
        var game = GameManager.Instance;

        // The 100 coins are deposited after a 0.5 second delay. At 0.2 seconds the balance is
        // still 250; by 0.7 seconds it is 350.
        game.DepositCoins(100, 0.5f);
        Run("wait 0.2");
        Assert.Equal(250, Model.coins);
        var screen = Run("wait 0.5", "screen");
        Assert.Equal(350, Model.coins);
        Assert.Contains("main/mainCoinsText: 350\n", screen);

        // Spending is immediate and already saved, as the reload shows.
        game.SpendCoins(30);
        Assert.Equal(320, Model.coins);
        Assert.Equal(320, GameModel.Load().coins);
        Assert.Contains("main/mainCoinsText: 320\n", Run("screen"));
    }

    [Fact]
    public void StoragePermissionRefusals()
    {
        Session.Start();
        var permissions = PermissionManager.Instance;
        const NoodleAndroidPermission storage = NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE;
        // Sends the failed-request message as if the system had refused storage access.
        Action refuse = () => permissions.gameObject.SendMessage("PermissionRequestFailed", storage);

        Model.permissionData.Clear();
        // The first refusal, with no saved permission state, stores true and shows an explanation;
        // dismissing it saves that state.
        refuse();
        Assert.True(Model.permissionData[storage]);
        Assert.StartsWith("Alert:  | Please allow Hexar.io to access your device's storage", Alert.Current.ToString());

        Run("alert dismiss");
        Assert.True(GameModel.Load().permissionData[storage]);

        var before = Alert.Current;
        // The second refusal flips the flag to false and shows no new alert.
        refuse();
        Assert.False(Model.permissionData[storage]);
        Assert.Same(before, Alert.Current);

        // The third refusal shows a warning whose positive answer opens the app's system settings
        // page, and false stays saved.
        refuse();
        Assert.StartsWith("Alert: Warning | Hexar.io needs permission", Alert.Current.ToString());
        Assert.Contains("NoodlePermissionGranter.OpenAppDetails", Session.Printed("alert positive"));
        Assert.False(GameModel.Load().permissionData[storage]);
    }
}
