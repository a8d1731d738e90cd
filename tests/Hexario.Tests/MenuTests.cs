/*
 * Drives the menu screens end to end through `Session`. `Start` brings the game up from fresh
 * storage, or from the value an earlier `Start` returned. `Run` feeds text commands (click, type,
 * key, alert, wait, screen) and returns the screen dump, and `Printed` returns everything printed
 * while its commands run. Tests assert on dump lines of the form "panel/object: text", on live
 * `GameModel` fields and on `GameModel.Load()`, which reads what was saved. A fresh start shows
 * 250 coins and opens the help panel.
 */
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
    /// <summary>
    /// These names double as object names, so clicks address list items as name/Component.Method;
    /// on a fresh start `Angry` is behind the rating prompt and `Dots` costs 500 coins.
    /// </summary>
    const string Angry = "skin_001_emoji_angry";
    const string Dots = "base_001_pattern_dots_circle";

    /// <summary>
    /// These are looked up again on every use, so after `Session.Start(data)` they never hand back
    /// an object found before the restart.
    /// </summary>
    static GameModel Model => GameManager.Instance.model;
    static RootController Ui => Object.FindObjectOfType<RootController>();
    static CustomizationController Skins => Object.FindObjectOfType<CustomizationController>();

    static void OpenCustomization()
    {
        // Shows the skins panel and fills its lists; `Load` is what creates one list item per skin
        // and per base entry.
        Session.Run("click skins/Panel.Show true", "click CustomizationController.Load");
    }

    static void QuitRoundToGameOver()
    {
        // Escape during a round asks for confirmation and the positive answer ends it; 1.5 seconds
        // then pass before the game-over panel is checked.
        Session.Run("click RootController.Play", "wait 0.3", "key Escape", "alert positive", "wait 1.5");
        Assert.True(Ui.gameOver.isVisible);
    }

    [Fact]
    public void FirstStartOpensHelpOnceAndMainMenuShowsThePlayer()
    {
        var data = Session.Start();

        // A first start opens help and saves `didViewHelp` at once, so the restart below, which
        // reuses the saved data, must not open it again.
        Assert.True(Ui.help.isVisible);
        Assert.True(GameModel.Load().didViewHelp);
        Model.totalScore = 1234;
        Model.totalBlocks = 56;
        Model.totalKills = 7;
        Model.totalSeconds = 90;
        Model.gems = 3;
        Model.color = ColorType.OriginalGreen;
        GameManager.Instance.Save();

        Session.Start(data);
        var screen = Session.Run("screen");

        Assert.False(Ui.help.isVisible);
        Assert.Contains("main/mainCoinsText: 250\n", screen);
        Assert.Contains("main/mainGemsText: 3\n", screen);
        Assert.Contains("main/mainmenuNameField: Hexar.io\n", screen);
        Assert.Contains("main/totalScore: 1234\n", screen);
        Assert.Contains("main/totalBlocks: 56\n", screen);
        Assert.Contains("main/totalKills: 7\n", screen);
        // 90 saved seconds show as 1.5, so total time is displayed in minutes.
        Assert.Contains("main/totalTime: 1.5\n", screen);
        Assert.Equal(ColorType.OriginalGreen.ColorForType(), Ui.mainSkinStroke.color);
    }

    [Fact]
    public void SavedListsAreReplacedOnLoad()
    {
        Session.Start();
        // Two save/load round trips must leave exactly the one default base; if loading added
        // saved entries to a list the model already fills, it would hold two and then three. The
        // second `Load` passes a Newtonsoft converter, so loading with an extra converter is
        // checked too.
        GameModel.Load().Save();
        GameModel.Load().Save();

        Assert.Equal(new[] { SpriteManager.DEFAULT_BASE_NAME }, GameModel.Load().basesPurchased);
        Assert.Equal(new[] { SpriteManager.DEFAULT_BASE_NAME }, GameModel.Load(new Newtonsoft.Json.Converters.StringEnumConverter()).basesPurchased);
    }

    [Fact]
    public void OptionsToggleApplyAndAreSaved()
    {
        var data = Session.Start();
        Model.totalScore = 1;
        // 30 fps is the starting limit; the quality toggle below raises it to 60 and sets 2x
        // anti-aliasing.
        Assert.Equal(30, Application.targetFrameRate);

        // `ToggleControls` with argument 0 selects the floating joystick over the touch point, as
        // the asserts after it show.
        var screen = Session.Run("click RootController.ToggleQuality", "click RootController.TogglePointer",
            "click RootController.ToggleReminders", "click RootController.ToggleControls 0", "screen");

        Assert.Contains("main/optionsQuality: Graphics: AWESOME\n", screen);
        Assert.Contains("main/optionsPointer: Pointer: OFF\n", screen);
        Assert.Contains("main/optionsReminders: Reminders: OFF\n", screen);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.True(Ui.controlFloatingJoystick.activeSelf);
        Assert.False(Ui.controlTouchPoint.activeSelf);

        Session.Start(data);
        screen = Session.Run("screen");

        Assert.Contains("main/optionsQuality: Graphics: AWESOME\n", screen);
        Assert.Contains("main/optionsPointer: Pointer: OFF\n", screen);
        Assert.Contains("main/optionsReminders: Reminders: OFF\n", screen);
        Assert.True(Ui.controlFloatingJoystick.activeSelf);
        Assert.False(Ui.controlTouchPoint.activeSelf);
    }

    [Fact]
    public void SoundStepsFromFullToOffThenUpByQuarters()
    {
        Session.Start();

        // Each of six clicks records the label and the master volume as a whole percent, and
        // checks that the model holds the same value as MasterAudio.
        var steps = Enumerable.Range(0, 6).Select(_ =>
        {
            Session.Run("click RootController.ToggleSound");
            Assert.Equal(MasterAudio.MasterVolumeLevel, Model.soundPercent);
            return Ui.optionsSound.text + " " + (int)(MasterAudio.MasterVolumeLevel * 100);
        }).ToArray();

        // From full volume the cycle goes OFF, 25%, 50%, 75%, 100%, and the sixth click wraps back
        // to OFF.
        Assert.Equal(new[] { "Sound: OFF 0", "Sound: 25% 25", "Sound: 50% 50", "Sound: 75% 75", "Sound: 100% 100", "Sound: OFF 0" }, steps);
    }

    [Fact]
    public void NameIsSavedShownInBothFieldsAndCarriedIntoTheRound()
    {
        Session.Start();

        // `SetUserName` takes the name of the field it reads from, here the main menu field typed
        // into first.
        var screen = Session.Run("type RootController.mainmenuNameField Bob", "click RootController.SetUserName mainmenuNameField", "screen");

        Assert.Contains("main/mainmenuNameField: Bob\n", screen);
        Assert.Equal("Bob", GameModel.Load().userName);
        Assert.Contains("Main - Bob/Head/Name: Bob\n", Session.Run("click RootController.Play", "wait 0.3", "screen"));
        Session.Run("key Escape", "alert positive", "wait 1.5");
        Assert.Contains("gameOver/gameoverNameField: Bob\n", Session.Run("screen"));
    }

    [Fact]
    public void CustomizationListsSelectsRecoloursAndUnloads()
    {
        Session.Start();
        // `Dots` is marked as bought before the list is built, so its item has no price tag while
        // unowned bases such as the halftone one show 500.
        Model.basesPurchased.Add(Dots);

        OpenCustomization();

        Assert.Equal(SkinDataConst.data.Length, Skins.skinRoot.transform.childCount);
        Assert.Equal(BaseDataConst.data.Length, Skins.baseRoot.transform.childCount);
        var screen = Session.Run("screen");
        Assert.Contains("skins/baseRoot/base_002_pattern_halftone_seamless/basePriceTag/basePriceText: 500\n", screen);
        Assert.DoesNotContain(Dots + "/basePriceTag", screen);

        // Review is clicked first; in a fresh start the first selection of the locked `Angry` skin
        // only opens the rating prompt and keeps the default, as the next test shows.
        // `DisableChange` then saves `didChange` and hides the main menu's change marker.
        Session.Run("click RootController.Review", "click " + Angry + "/SkinListItem.Select", "click " + Dots + "/BaseListItem.Select",
            "click CustomizationController.ChangeColor swatchOriginalRed", "click RootController.DisableChange");

        var saved = GameModel.Load();
        Assert.Equal(Angry, saved.skinName);
        Assert.Equal(Dots, saved.baseName);
        Assert.Equal(ColorType.OriginalRed, saved.color);
        Assert.True(saved.didChange);
        Assert.False(Ui.mainChange.activeSelf);
        var red = ColorType.OriginalRed.ColorForType();
        Assert.Equal(red, Ui.mainSkinStroke.color);
        Assert.Equal(red, Skins.currentSkinStroke.color);
        // The new colour reaches the menu's skin stroke, the customization preview and the default
        // base's background in the list.
        Assert.Equal(red, Skins.baseRoot.transform.Find(SpriteManager.DEFAULT_BASE_NAME).GetComponent<BaseListItem>().baseBG.color);

        Session.Run("click CustomizationController.Unload");

        Assert.Equal(0, Skins.skinRoot.transform.childCount);
        Assert.Equal(0, Skins.baseRoot.transform.childCount);
    }

    [Fact]
    public void LockedSkinAsksForRatingOnceExceptDefaultOrWhenConfigSaysNo()
    {
        Session.Start();
        OpenCustomization();

        // The first selection prints the rating request and keeps the default skin; after a
        // negative answer the same click selects `Angry`, so the prompt is offered only once.
        Assert.Contains("Give us a 5-star review", Session.Printed("click " + Angry + "/SkinListItem.Select"));
        Assert.Equal(SpriteManager.DEFAULT_SKIN_NAME, Model.skinName);
        Session.Run("alert negative", "click " + Angry + "/SkinListItem.Select");
        Assert.Equal(Angry, Model.skinName);

        // With the shown flag reset, selecting the default skin still raises no alert.
        Model.didShowRatingPopup = false;
        Session.Run("click " + SpriteManager.DEFAULT_SKIN_NAME + "/SkinListItem.Select");
        Assert.Null(PaperPlaneTools.Alert.Current);
        Assert.Equal(SpriteManager.DEFAULT_SKIN_NAME, Model.skinName);

        // `didShowRatingPopup` is still false here, so the config switch alone lets `Angry` be
        // selected without a prompt.
        ConfigManager.Instance.model.showSkinRatingDialog = false;
        Session.Run("click " + Angry + "/SkinListItem.Select");
        Assert.Null(PaperPlaneTools.Alert.Current);
        Assert.Equal(Angry, Model.skinName);
    }

    [Fact]
    public void BuyingABaseNeedsEnoughCoinsAndAYes()
    {
        Session.Start();
        OpenCustomization();
        var select = "click " + Dots + "/BaseListItem.Select";

        // A fresh 250 coins is below the 500 price, so only an Ok alert appears, and neither coins
        // nor purchases change.
        Assert.Contains("dialog: Alert:  | You don't have enough coins! [Ok]\n", Session.Run(select, "screen"));
        Session.Run("alert positive");
        Assert.Equal(250, Model.coins);
        Assert.DoesNotContain(Dots, Model.basesPurchased);

        // With 1000 coins the purchase is offered; a negative answer keeps both the coins and the
        // list unchanged.
        Model.coins = 1000;
        Assert.Contains("Do you want to buy this base for 500 coins?", Session.Run(select, "screen"));
        Session.Run("alert negative");
        Assert.Equal(1000, Model.coins);
        Assert.DoesNotContain(Dots, Model.basesPurchased);

        // Accepting charges 1000 - 500 = 500, removes the price tag and saves the base as bought
        // and selected. A later select of the owned base asks nothing and charges nothing.
        var screen = Session.Run(select, "alert positive", "screen");

        Assert.Contains("main/mainCoinsText: 500\n", screen);
        Assert.DoesNotContain(Dots + "/basePriceTag", screen);
        var saved = GameModel.Load();
        Assert.Contains(Dots, saved.basesPurchased);
        Assert.Equal(Dots, saved.baseName);
        Assert.Equal(500, saved.coins);
        Session.Run(select);
        Assert.Null(PaperPlaneTools.Alert.Current);
        Assert.Equal(500, Model.coins);
    }

    [Fact]
    public void SocialLinksOpenTheirPagesAndPayFiftyCoinsEach()
    {
        Session.Start();

        // Each of the five clicks opens its page; the coin text goes from a fresh 250 to 400, so
        // 150 is paid in all.
        var output = Session.Printed("click RootController.Facebook", "click RootController.Instagram", "click RootController.Twitter",
            "click RootController.Youtube", "click RootController.Review", "screen");

        Assert.Contains("Application.OpenURL: http://www.facebook.com/examplegamepage\n", output);
        Assert.Contains("Application.OpenURL: http://www.instagram.com/examplegamepage\n", output);
        Assert.Contains("Application.OpenURL: http://www.twitter.com/examplegamepage\n", output);
        Assert.Contains("Application.OpenURL: http://www.game.example/videos\n", output);
        Assert.Contains("Application.OpenURL: market://details?id=com.example.hexario\n", output);
        Assert.Contains("main/mainCoinsText: 400\n", output);
    }

    [Fact]
    public void SocialRewardIsPaidOnlyOnTheFirstClickEvenAfterARestart()
    {
        var data = Session.Start();

        // The second Facebook click adds nothing (250 + 50 = 300), and only the Facebook reward
        // marker is hidden.
        Session.Run("click RootController.Facebook", "click RootController.Facebook");

        Assert.Equal(300, Model.coins);
        Assert.False(Ui.optionsCoinsFacebook.activeSelf);
        Assert.True(Ui.optionsCoinsTwitter.activeSelf);

        Session.Start(data);
        // After the restart both clicks still open a page, but only Twitter pays, taking 300 to
        // 350, so Facebook's paid state was saved.
        var output = Session.Printed("click RootController.Facebook", "click RootController.Twitter", "screen");

        Assert.Equal(2, Session.Count(output, "Application.OpenURL: "));
        Assert.Contains("main/mainCoinsText: 350\n", output);
        Assert.False(Ui.optionsCoinsFacebook.activeSelf);
        Assert.False(Ui.optionsCoinsTwitter.activeSelf);
    }

    [Fact]
    public void SharingComposesTheMessageWritesThePngAndHandsTheIntentToThePhone()
    {
        Session.Start();
        // 90 seconds give the 1.5 minutes in the stats message, and 42 is the high score that two
        // of the four shares quote.
        Model.totalSeconds = 90;
        Model.bestScore = 42;
        var image = Path.Combine(Application.persistentDataPath, "shareimage.png");

        var output = Session.Printed("click RootController.Share", "click RootController.ShareStats", "click RootController.ShareAvatar",
            "click RootController.ShareMap", "wait 0.5");

        Assert.Contains("\"I can't stop playing #hexario! http://hexario.example/play\")", output);
        Assert.Contains("\"I've wasted 1.5 minutes playing #hexario! http://hexario.example/play\")", output);
        Assert.Equal(2, Session.Count(output, "\"I'm addicted to #hexario! I challenge you to beat my high score of 42. http://hexario.example/play\")"));
        // Every share points its intent at the same image file under `persistentDataPath`, and
        // that file's first four bytes must be the start of the PNG signature.
        Assert.Equal(4, Session.Count(output, "android.net.Uri.parse(\"file://" + image + "\")"));
        Assert.Equal(4, Session.Count(output, "currentActivity.startActivity(android.content.Intent.createChooser())"));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(image).Take(4));
    }

    [Fact]
    public void ReadingNewsStoresTheLatestDateAndTheArticleOpensItsUrl()
    {
        Session.Start();

        var output = Session.Printed("click RootController.ReadNews", "click news/Panel.Show true", "click Article.OpenURL", "screen");

        // `ReadNews` stores the config's latest news date as the last one read; this is checked
        // through a fresh load of the saved model.
        Assert.Equal(ConfigManager.Instance.GetLatestNewsDate(), GameModel.Load().lastNewsRead);
        Assert.Contains("Application.OpenURL: https://hexar.io/news\n", output);
    }

    [Fact]
    public void BackButtonClosesPanelsInOrderThenExitSchedulesRemindersAndQuits()
    {
        Session.Start();
        OpenCustomization();
        // Help is already open from the first start, so four panels are up; Escape must close them
        // in the order news, skins, help, options, one per press.
        Session.Run("click options/Panel.Show true", "click news/Panel.Show true");
        var back = Object.FindObjectOfType<BackButtonController>();
        var skinRoot = Skins.skinRoot.transform;
        var order = new[] { back.newsPanel, back.skinsPanel, back.helpPanel, back.optionsPanel };

        foreach (var panel in order)
        {
            Assert.True(panel.isVisible);
            Session.Run("key Escape");
            Assert.False(panel.isVisible);
        }

        // Closing the skins panel with Escape also empties its skin list.
        Assert.Equal(0, skinRoot.childCount);
        // With no panel left, Escape asks to exit, and accepting both schedules a notification and
        // requests quit.
        Assert.Contains("dialog: Alert: Exit Hexar.io? |", Session.Run("key Escape", "screen"));
        var output = Session.Printed("alert positive");
        Assert.Contains("Notification scheduled: ", output);
        Assert.Contains("Application.Quit\n", output);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BackButtonOnGameOverReturnsToTheMainMenu()
    {
        Session.Start();
        // This Escape closes the help panel a first start opens, so the round is started from the
        // main menu.
        Session.Run("key Escape");
        QuitRoundToGameOver();

        // From game over, Escape goes to the main menu without an exit alert, and the dump no
        // longer has any game-over lines.
        var screen = Session.Run("key Escape", "screen");

        Assert.True(Ui.main.isVisible);
        Assert.False(Ui.gameOver.isVisible);
        Assert.Contains("main/mainCoinsText: ", screen);
        Assert.DoesNotContain("gameOver/", screen);
        Assert.Null(PaperPlaneTools.Alert.Current);
    }

    [Fact]
    public void ButtonPanelHidesDuringARoundAndAvatarsFollowTheColour()
    {
        Session.Start();
        var buttons = Object.FindObjectOfType<ButtonPanelController>();

        Assert.False(buttons.buttonPanel.isVisible);
        Session.Run("click ButtonPanelController.Toggle");
        Assert.True(buttons.buttonPanel.isVisible);
        Session.Run("click ButtonPanelController.Hide", "wait 0.3");
        Assert.False(buttons.buttonPanel.isVisible);
        // Even when toggled open, the panel is hidden once a round starts and is shown again at
        // game over.
        Session.Run("click ButtonPanelController.Toggle", "key Escape", "click RootController.Play");
        Assert.False(buttons.buttonPanel.isVisible);
        QuitRoundToGameOver();
        Assert.True(buttons.buttonPanel.isVisible);

        Session.Run("key Escape");
        OpenCustomization();
        Session.Run("click CustomizationController.ChangeColor swatchOriginalPurple");

        var purple = ColorType.OriginalPurple.ColorForType();
        Assert.Equal(purple, Object.FindObjectOfType<DefaultSkin>().skinStroke.color);
        Assert.Equal(purple, Object.FindObjectOfType<MinimapController>().player.color);
        // The menu's base sprite starts in a colour outside the palette, and `JuiceColor.Execute`
        // sets it to one of the palette's colours.
        Assert.DoesNotContain(Ui.mainSkinBase.color, ColorDataConst.data.Values);
        Session.Run("click JuiceColor.Execute");
        Assert.Contains(Ui.mainSkinBase.color, ColorDataConst.data.Values);
    }
}
