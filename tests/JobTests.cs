// One test a job of DESIGN.md, run from the start (the host's scenes) through the game's scripts.
using System.IO;
using System.Linq;
using DG.Tweening;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void LevelMenuShowsNumbersStateAndStarsFromSavedProgress()
    {
        // Access values as the asserts read them: 2 marks a level done, 1 marks it open, and a
        // level with no saved value is locked. LevelStars1=3 is what the Count text shows.
        Start("LevelAccess1=2", "LevelStars1=3", "LevelAccess2=1", "uwLevelAccess1=2", "uwLevelAccess2=1");
        Assert.Equal("1", Obj("Level1").transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("3", TextOf("Count"));
        // Child 0 of a level button holds its number, child 1 is shown only on locked buttons, and
        // child 2 is shown on the done level.
        Assert.True(Obj("Level1").transform.GetChild(2).gameObject.activeSelf);
        Assert.True(Get<Button>("Level2").interactable);
        Assert.False(Obj("Level2").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Get<Button>("Level3").interactable);
        Assert.True(Obj("Level3").transform.GetChild(1).gameObject.activeSelf);
        // The World button switches between the two menu scenes; the underwater menu has no 37th
        // level button.
        Run("click World", "wait 0.1");
        Assert.Equal("UnderwaterLevelsScene", Engine.activeScene);
        Assert.True(Get<Button>("Level2").interactable);
        Assert.Null(Obj("Level37"));
        Run("click World", "wait 0.1");
        Assert.Equal("LevelsScene", Engine.activeScene);
    }

    [Fact]
    public void ClickingAnOpenLevelPlaysItInItsWorldAndALockedOneDoesNothing()
    {
        // With nothing saved, ground level 2 stays locked, so the click leaves the menu in place.
        // Underwater level 1 opens and sets curWorld.
        Start();
        Run("click Level2", "wait 0.1");
        Assert.Equal("LevelsScene", Engine.activeScene);
        Run("click World", "wait 0.1", "click Level1", "wait 0.1");
        Assert.Equal("UnderwaterScene", Engine.activeScene);
        Assert.Equal(LevelsWorlds.underwater, GameController.curWorld);
    }

    [Fact]
    public void MenuPagesMoveByArrowsSnapAfterADragAndOpenOnTheFirstOpenLevel()
    {
        Start("LevelAccess1=2", "LevelAccess13=1", "uwLevelAccess1=2", "uwLevelAccess25=1");
        Run("wait 1.5");
        ScrollRect scroll = Get<ScrollRect>("Scroll");
        // Five steps between Point0 and Point5 put page k at k/5 of the scroll. So 0.2 is the
        // second page, which holds level 13, the first open level. The active point is white and
        // the others are gray.
        Assert.Equal(0.2f, scroll.horizontalNormalizedPosition, 3);
        Assert.Equal(Color.white, Get<Image>("Point1").color);
        Run("click ArrowRight", "wait 1.5");
        Assert.Equal(0.4f, scroll.horizontalNormalizedPosition, 3);
        // A drag from x 6 to x -6 followed by a release settles the scroll on the next page, 0.6,
        // and makes Point3 the active point.
        Run("press 6 0", "drag -6 0", "release", "wait 1.5");
        Assert.Equal(0.6f, scroll.horizontalNormalizedPosition, 3);
        Assert.Equal(Color.white, Get<Image>("Point3").color);
        Assert.Equal(Color.gray, Get<Image>("Point2").color);
        Run("click Point5", "wait 1.5");
        Assert.Equal(1f, scroll.horizontalNormalizedPosition, 3);
        // On the last page the right arrow is disabled; on the first page the left arrow is.
        Assert.False(Get<Button>("ArrowRight").interactable);
        Run("click Point0", "wait 1.5");
        Assert.Equal(0f, scroll.horizontalNormalizedPosition, 3);
        Assert.False(Get<Button>("ArrowLeft").interactable);
        Run("click World", "wait 1.5");
        // The underwater menu opens on its own first open level, 25, which sits at the end of its
        // scroll.
        Assert.Equal(1f, Get<ScrollRect>("Scroll").horizontalNormalizedPosition, 3);
    }

    [Fact]
    public void SettingsPanelOpensClosesSavesMusicAndSoundAndHidesHelpOnFirstLevels()
    {
        Play(1);
        // Music starts with the level. Level 1 has no help button; level 3 has one.
        Assert.Contains("[sound] play music", Output);
        Assert.Null(Obj("HelpButton"));
        Run("click SettingsButton");
        Assert.True(Get<Animator>("Settings").GetBool("open"));
        Run("click Music", "click Sound", "click SettingsButton");
        Assert.False(Get<Animator>("Settings").GetBool("open"));
        // Reload drops the cached prefs, so prefs read after this come from the file written by
        // Save.
        PlayerPrefs.Reload();
        Assert.False(PlayerData.isMusik);
        Assert.False(PlayerData.isSound);
        Assert.False(Get<Selectable>("MusicState").interactable);
        // Split gives one more piece than there are matches, so two plays give 3 pieces. Turning
        // music back on must add exactly one play.
        int played = Output.Split("[sound] play music").Length;
        Run("click Music", "click Sound");
        Assert.True(PlayerData.isMusik && PlayerData.isSound);
        Assert.True(Get<Selectable>("SoundState").interactable);
        Assert.Equal(played + 1, Output.Split("[sound] play music").Length);
        Run("load LevelsScene", "wait 0.1");
        // curLevel is set directly and the level scene loaded without the menu, to reach a level
        // that shows the help button.
        GameController.curLevel = 3;
        Run("load GameLevelScene", "wait 0.1");
        Assert.NotNull(Obj("HelpButton"));
        Run("load LevelsScene", "wait 0.1", "click SettingsButton");
        // While the settings panel is open, the shop button is disabled; Close enables it again.
        Assert.False(Get<Button>("ShopButton").interactable);
        Run("call Settings Close");
        Assert.True(Get<Button>("ShopButton").interactable);
    }

    [Fact]
    public void EscapeShowsTheExitDialogWhereNoClosesAndYesQuits()
    {
        Start();
        Run("key Escape");
        Assert.True(Active("ExitDialog"));
        Run("click No");
        Assert.False(Active("ExitDialog"));
        Run("key Escape", "click Yes");
        Assert.Contains("[device] quit", Output);
    }

    [Fact]
    public void TextsAreShownInTheChosenLanguage()
    {
        // Set before Start, since the constructor resets the language to "en" for every test.
        Scenes.language = "ru";
        Start();
        Assert.Equal("Нарисуй путь", TextOf("Title"));
        Run("key Escape");
        Assert.Equal("Выйти из игры?", TextOf("ExitText"));
    }

    [Fact]
    public void GoldenStarsCreditsScreenSizeAndLevelNumberAreShown()
    {
        Start("goldStars=7");
        Assert.Equal("7", TextOf("GoldenStars"));
        // The stub screen is 800 by 480 and the stub version is "1.0".
        Assert.Equal("W: 800 H: 480", TextOf("ScreenSize"));
        Run("click CreditsButton");
        Assert.Contains("(v.1.0)", TextOf("CreditsText"));
        Run("click Level1", "wait 0.1");
        Assert.Equal("1", TextOf("LevelNumber"));
    }

    [Fact]
    public void ShopShowsPricesEnablesBuyingReportsTheUnpaidStoreAndGrantsAPurchase()
    {
        // GameHost.Start is called without the test's Start, so there are no saved values and no
        // wait. Right after the shop opens, the prices are not in yet and Buy3 is disabled.
        GameHost.Start();
        Run("click ShopButton");
        Assert.False(Get<Button>("Buy3").interactable);
        Run("wait 0.1");
        Assert.Equal("$1.99", Obj("ShopItem2").transform.GetChild(1).GetComponent<Text>().text);
        // After the wait the price texts are filled, but the item title keeps its raw key until
        // the shop is closed and opened again.
        Assert.Equal("shop_item_1", Obj("ShopItem1").transform.GetChild(0).GetComponent<Text>().text);
        Run("click ShopClose", "click ShopButton");
        Assert.Equal("10 stars ($0.99)", Obj("ShopItem1").transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(Get<Button>("Buy3").interactable);
        Run("click Buy3", "wait 0.1");
        // The stub store fails the purchase, and the failure is printed with its product and error
        // code.
        Assert.Contains("OnBillingError id=OnPurchaseFailed: FAIL. Product: 'shop_pack_3'", Output);
        Assert.Contains("errorCode=4", Output);
        Run("click Restore");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Output);
        // A stop_ads purchase handed straight to ProcessPurchase turns ads off, removes the Buy0
        // item and disables Restore.
        InAppBilling.Instance.ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs(new UnityEngine.Purchasing.Product("stop_ads", "$0.99")));
        Assert.False(PlayerData.isAds);
        Assert.Null(Obj("Buy0"));
        Assert.False(Get<Button>("Restore").interactable);
    }

    [Fact]
    public void ALevelLoadsTheShapesOfTheChosenLevelAndWorld()
    {
        Play(1);
        Assert.NotNull(Obj("FingerFlash(Clone)"));
        // Level 1's box has scale 2 by 0.5. Underwater level 1 has a bomb and no finger flash, and
        // switching worlds prints no exception.
        Assert.Equal(new Vector3(2, 0.5f, 1), Obj("Box(Clone)").transform.localScale);
        Run("load LevelsScene", "click World", "wait 0.1", "click Level1", "wait 0.1");
        Assert.NotNull(Obj("Bomb(Clone)"));
        Assert.Null(Obj("FingerFlash(Clone)"));
        Assert.DoesNotContain("Exception in", Output);
    }

    [Fact]
    public void DrawingMakesASolidLineThatCostsAStarAfterTheFirst()
    {
        Play(2);
        Assert.NotNull(Obj("HelpFingerLevel2(Clone)"));
        Run("press -3 -1", "drag 0 -1");
        // While drawing, the truck is held kinematic, the magnifier follows the pointer to (0,
        // -1), and the level's help finger is removed.
        Assert.True(Get<Rigidbody2D>("Truck").isKinematic);
        Assert.Equal(new Vector3(0, -1, 0), Obj("Magnifier").transform.position);
        Assert.Null(Obj("HelpFingerLevel2(Clone)"));
        Run("release");
        GameObject line = Obj("Line(Clone)");
        Assert.True(line.GetComponent<LineRenderer>().positions.Count > 4);
        Assert.True(line.GetComponent<PolygonCollider2D>().points.Length > 4);
        // After release, the line is a dynamic body with more than four points in both renderer
        // and collider, and its mass is 0.018 to four decimals.
        Assert.Equal(0.01f + 4 * 0.002f, line.GetComponent<Rigidbody2D>().mass, 4);
        Assert.False(line.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(Get<Rigidbody2D>("Truck").isKinematic);
        // The first line costs nothing, so 5 stars remain. A press without a drag makes no second
        // line, and the next drawn line takes the count to 4.
        Assert.Equal("5", TextOf("Stars"));
        Run("press -1 -1", "release");
        Assert.Single(Engine.ActiveObjects(), g => g.name == "Line(Clone)");
        Run("press -3 0", "drag -3 2", "release");
        Assert.Equal("4", TextOf("Stars"));
    }

    [Fact]
    public void HoldingTheArrowsDrivesTheTruckWithItsSound()
    {
        Play(1);
        Run("call UI OnStartMoveButton 1", "wait 1");
        // Precision 1 compares both values rounded to one decimal, so the truck must be within
        // about 0.05 of x -3. It stays there after the stop, and driving with button 0 takes it to
        // about -5.
        Assert.Equal(-3f, Obj("Truck").transform.position.x, 1);
        Assert.Null(Obj("FingerFlash(Clone)"));
        Assert.Contains("[sound] play truckMove", Output);
        Run("call UI OnStopMoveButton 1", "wait 1");
        Assert.Equal(-3f, Obj("Truck").transform.position.x, 1);
        Assert.Contains("[sound] stop truckMove", Output);
        Run("call UI OnStartMoveButton 0", "wait 1");
        Assert.Equal(-5f, Obj("Truck").transform.position.x, 1);
    }

    [Fact]
    public void WinningSavesTheLevelOpensTheNextShowsStarsAndTheOffers()
    {
        Play(1);
        Run("click Record");
        // With the cargo moved to the origin there is no win; moved to (5, -1.7), the cargo brings
        // up the win dialog after the wait.
        Run("call UI OnStartMoveButton 1", "wait 5", "call UI OnStopMoveButton 1", "wait 1.5", "move Cargo 0 0", "wait 4");
        Assert.False(Active("WinDialog"));
        Run("move Cargo 5 -1.7", "wait 9");
        Assert.True(Active("WinDialog"));
        // Every star of the win dialog is fully opaque. The save shows level 1 done with 5 stars
        // and level 2 open, since levelsData is indexed by level number.
        Assert.All(Obj("WinStars").GetComponentsInChildren<GameStar>(), s => Assert.Equal(1f, s.image.color.a));
        PlayerData.LoadData();
        Assert.Equal(LevelAccessType.done, PlayerData.levelsData[1].access);
        Assert.Equal(5, PlayerData.levelsData[1].stars);
        Assert.Equal(LevelAccessType.open, PlayerData.levelsData[2].access);
        // Winning writes the share screenshot and stops the recording begun with Record.
        Assert.True(File.Exists(ShareImage.imagePath));
        Assert.False(Everyplay.IsRecording());
        Assert.Contains("Ads locked bylevel", Output);

        // Winning level 9 brings up the rate dialog and an interstitial ad.
        Play(9);
        Win();
        Assert.True(Active("RateDialog"));
        Assert.Contains("[ads] interstitial shown", Output);
    }

    [Fact]
    public void RestartHomeNextAndEscapeLeaveTheLevel()
    {
        Play(1);
        Run("click Restart", "wait 0.1");
        Assert.Equal("GameLevelScene", Engine.activeScene);
        Assert.Equal(1, GameController.countRestarts);
        Win();
        Run("click Next", "wait 0.1");
        Assert.Equal(2, GameController.curLevel);
        Assert.NotNull(Obj("HelpFingerLevel2(Clone)"));
        // With the rate dialog forced open, the first Escape only closes it; the second Escape
        // leaves the level for the menu.
        GameController.instance.rateDialog.SetActive(true);
        Run("key Escape");
        Assert.False(Active("RateDialog"));
        Assert.Equal("GameLevelScene", Engine.activeScene);
        Run("key Escape");
        Assert.Equal("LevelsScene", Engine.activeScene);
        // Home in an underwater level also returns to LevelsScene.
        Run("load UnderwaterScene", "click Home", "wait 0.1");
        Assert.Equal("LevelsScene", Engine.activeScene);
    }

    [Fact]
    public void HelpShowsTheRecordedLinesAfterAVideoOrAnErrorWhenNoneIsReady()
    {
        Play(1, true);
        Run("click HelpButton");
        Assert.True(Active("AskDialog"));
        Run("click AskNo");
        // Declining the help offer releases the drawing input again.
        Assert.False(DrawLineManager.instance.lockInput);
        Run("click HelpButton", "click AskYes", "wait 0.2");
        Assert.Contains("[ads] rewarded video shown", Output);
        Assert.True(Active("HelpDialog"));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("HelpLines"));
        // Each shown help line starts at (-3, -1); closing the help removes them all.
        Assert.All(GameObject.FindGameObjectsWithTag("HelpLines"), help => Assert.Equal(new Vector3(-3, -1, 0), help.GetComponent<LineRenderer>().positions[0]));
        Run("click HelpClose");
        Assert.Empty(GameObject.FindGameObjectsWithTag("HelpLines"));
        // With the placement id and the interstitial emptied, accepting help opens the error
        // dialog instead of a video, and closing it frees the input.
        UnityAds.instance.placementId = "";
        adMobAd.interstitial = new GoogleMobileAds.Api.InterstitialAd("");
        Run("click HelpButton", "click AskYes");
        Assert.True(Active("ErrorDialog"));
        Run("click ErrorClose");
        Assert.False(DrawLineManager.instance.lockInput);
    }

    [Fact]
    public void RateDialogOpensTheStorePageAndGivesFiveStars()
    {
        Play(9);
        Win();
        // Declining the rating gives no gold stars. Accepting it after a replay opens
        // SocialShare.shareURL, adds 5 gold stars and marks the game rated.
        Run("click RateNo");
        Assert.False(Active("RateDialog"));
        Assert.Equal(0, PlayerData.goldStars);
        Run("click Restart", "wait 0.1");
        Win();
        Run("click RateYes");
        Assert.False(Active("RateDialog"));
        Assert.Contains("[device] open URL " + SocialShare.shareURL, Output);
        Assert.Equal(5, PlayerData.goldStars);
        Assert.True(PlayerData.isRated);
    }

    [Fact]
    public void AdRemovalOfferGoesToTheStoreOrCloses()
    {
        Play(23);
        Win();
        // Winning level 23 shows the ad-removal offer with the store price; reopening the dialog
        // by hand shows the same text.
        Assert.Equal("Remove ads for $0.99 !", TextOf("AdsText"));
        Run("click AdsClose");
        Assert.False(Active("AdsDialog"));
        GameController.instance.askForLockAdsDialog.SetActive(true);
        Assert.Equal("Remove ads for $0.99 !", TextOf("AdsText"));
        Run("click Restart", "wait 0.1");
        Win();
        Run("click AdsBuy", "wait 0.1");
        Assert.False(Active("AdsDialog"));
        // Buying from the offer requests stop_ads from the store and closes the dialog.
        Assert.Contains("[store] purchase of stop_ads requested", Output);
        Assert.True(PlayerData.isAds);
    }

    [Fact]
    public void RecordingTogglesThenOpensSettingsWithPlayEnabled()
    {
        Play(1);
        Run("click Record");
        Assert.True(Everyplay.IsRecording());
        Run("click Record");
        // Stopping the recording opens the settings panel with Play enabled; Play and Show are
        // printed by the recorder.
        Assert.False(Everyplay.IsRecording());
        Assert.True(Get<Animator>("Settings").GetBool("open"));
        Assert.True(Get<Button>("Play").interactable);
        Run("click Play", "click Show");
        Assert.Contains("[everyplay] playing last recording", Output);
        Assert.Contains("[everyplay] show", Output);
    }

    [Fact]
    public void ShareSendsTheWinScreenshotAsAJpeg()
    {
        Play(1);
        Win();
        Run("click Share");
        // The expected line follows the Android stub: a static string field prints as class.field,
        // a static call as class.method(args), and the intent lists its calls in order, joined by
        // spaces.
        Assert.Contains("[device] startActivity android.content.Intent setAction(android.content.Intent.ACTION_SEND) putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse(file://" + ShareImage.imagePath + ")) setType(image/jpeg)", Output);
        byte[] jpeg = File.ReadAllBytes(ShareImage.imagePath);
        // A JPEG file begins with the start-of-image marker FF D8.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
    }

    [Fact]
    public void CameraFollowsTheTruckBetweenItsFixedPoints()
    {
        Play(1);
        Run("move Truck 9 -2.5", "wait 6");
        // Precision 0 rounds to whole units: with the truck at x 9 the camera settles at 8, and
        // with it at x 15 at 16.
        Assert.Equal(8f, Obj("Main Camera").transform.position.x, 0);
        Run("move Truck 15 -2.5", "wait 6");
        Assert.Equal(16f, Obj("Main Camera").transform.position.x, 0);
    }

    [Fact]
    public void ABombExplodesWhenAPlayObjectComesNear()
    {
        Play(1, true);
        Run("wait 0.5");
        // Child 5 of the bomb stays inactive while nothing is near. Moving the truck close sets
        // off the blast, which shows particles and disables the bomb's collider; a second later
        // Piece1 rests kinematic between y 2 and 3.
        Assert.False(Obj("Bomb(Clone)").transform.GetChild(5).gameObject.activeSelf);
        Run("move Truck 0 -2.5", "wait 0.1");
        Assert.NotNull(Obj("Particles"));
        Assert.False(Obj("Bomb(Clone)").GetComponent<CircleCollider2D>().enabled);
        Run("wait 1");
        Assert.InRange(Obj("Piece1").transform.position.y, 2f, 3f);
        Assert.True(Get<Rigidbody2D>("Piece1").isKinematic);
    }

    [Fact]
    public void SandboxSavesAndRestoresLinesAndEndsWithItsCounter()
    {
        Start();
        Run("load SandboxScene", "wait 0.1");
        Assert.True(Active("StartMessage"));
        // Two lines are drawn and one is moved to (0, 2) before the save. Moving it again
        // afterwards does not change what Restore brings back.
        Run("press -3 0", "drag 0 0", "release", "press -3 1", "drag 0 1", "release", "move Line(Clone) 0 2", "click Save");
        Assert.Equal("Saving...", TextOf("FlashText"));
        Run("move Line(Clone) 0 3", "wait 1.5");
        Assert.False(Active("FlashMessage"));
        Run("press -3 -1", "drag 0 -1", "release");
        // Three lines leave 3 stars; Restore brings back the two saved lines and the count returns
        // to 4.
        Assert.Equal("3", TextOf("Stars"));
        Run("click Restore", "wait 0.1");
        GameObject[] lines = Engine.ActiveObjects().Where(g => g.name == "Line(Clone)").ToArray();
        Assert.Equal(2, lines.Length);
        Assert.Equal(new Vector3(0, 2, 0), lines[0].transform.position);
        Assert.Equal("4", TextOf("Stars"));
        Run("move Cargo 5 -1.7", "wait 1.5");
        // With the cargo on the target, the end counter reads 2 after 1.5 s and the end dialog
        // shows two seconds later.
        Assert.Equal("2", Get<Text>("EndGameCounter").text);
        Run("wait 2");
        Assert.True(Active("EndDialog"));
    }

    [Fact]
    public void LevelEditorAddsPicksDragsScalesRotatesAndDeletes()
    {
        Start();
        Run("load LevelEditorScene", "wait 0.1", "click AddBox");
        GameObject box = Obj("EditorBox(Clone)");
        // A new box becomes the selection: it is red and kinematic, with Delete enabled. The drag
        // moves it to (2, 1) at z -1.
        Assert.Equal(Color.red, box.GetComponent<SpriteRenderer>().color);
        Assert.True(box.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(Get<Button>("Delete").interactable);
        Run("press 0 0", "drag 2 1", "release");
        Assert.Equal(new Vector3(2, 1, -1), box.transform.position);
        Run("click AddRock");
        // Adding a rock leaves the box white and Delete disabled, until a press on the box picks
        // it again.
        Assert.Equal(Color.white, box.GetComponent<SpriteRenderer>().color);
        Assert.False(Get<Button>("Delete").interactable);
        Run("press 2 1", "release");
        Run("call Editor OnEditButtonDown 0", "wait 0.5", "call Editor OnEditButtonUp", "wait 0.3");
        Vector3 scale = box.transform.localScale;
        // Holding edit button 0 for half a second grows the box evenly past 1.3. Button 2 rotates
        // it by at least 4 degrees and leaves its scale unchanged.
        Assert.True(scale.x > 1.3f && scale.y == scale.x);
        Run("wait 0.5", "call Editor OnEditButtonDown 2", "wait 0.5", "call Editor OnEditButtonUp", "wait 0.3");
        Assert.Equal(scale, box.transform.localScale);
        Assert.True(box.transform.eulerAngles.z >= 4);
        Run("click ObjectPanelButton", "wait 0.6");
        // The object panel slides between x 0 and -200 within 0.6 s.
        Assert.Equal(0f, ((RectTransform)Obj("ObjectPanel").transform).anchoredPosition.x);
        Run("click ObjectPanelButton", "wait 0.6");
        Assert.Equal(-200f, ((RectTransform)Obj("ObjectPanel").transform).anchoredPosition.x);
        Run("click EditorSave", "wait 0.1");
        // The saved preview's texture is as wide as the screen, which is 800 in the stub.
        Assert.Equal(Screen.width, Get<SpriteRenderer>("Preview").sprite.texture.width);
        Run("click Delete", "wait 0.1");
        Assert.Null(Obj("EditorBox(Clone)"));
    }

    [Fact]
    public void RecordedHelpLinesAreSavedAndReadByTheHelp()
    {
        Play(4);
        // A path from (-3, -1) through (0, -1) to (0, 1) is saved with SaveLines as level 4's
        // help. After a restart, the help shows it from that first point to that last point.
        Run("press -3 -1", "drag 0 -1", "drag 0 1", "release", "call HelpLines SaveLines 4", "click Restart", "wait 0.1");
        Run("call GameController ShowHelpDialod true", "wait 0.1");
        LineRenderer line = GameObject.FindGameObjectWithTag("HelpLines").GetComponent<LineRenderer>();
        Assert.Equal(new Vector3(-3, -1, 0), line.positions[0]);
        Assert.Equal(new Vector3(0, 1, 0), line.positions.Last());
    }

    [Fact]
    public void AnalyticsReportTheLevelInItsWorld()
    {
        Play(1, true);
        Run("click Restart", "wait 0.1");
        // Underwater level 1 is reported as level 1001.
        Assert.Contains("[analytics] RestartLevel level=1001", Output);
        Run("click HelpButton", "click AskYes", "wait 0.2");
        Assert.Contains("[analytics] EventTouchHelp level=1001 isConnected=True", Output);
        Run("click HelpClose", "click Record", "call UI OnStartMoveButton 1", "wait 5", "call UI OnStopMoveButton 1", "wait 5");
        Assert.Contains("[analytics] EndLevel level=1001", Output);
        Play(9);
        Win();
        Run("click RateYes", "click Restart", "wait 0.1");
        Win();
        Run("click AdsBuy", "click Home", "wait 0.1", "click ShopButton", "click Restore");
        // Event names are checked exactly as the game spells them.
        foreach (string e in new[] { "RevewDialogShow", "RevewDialogSuccsess", "AdsLockDialogShow", "AdsLockDialogSuccsess", "OnRestore" })
        {
            Assert.Contains("[analytics] " + e, Output);
        }
    }
}
