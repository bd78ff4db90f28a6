// The rules, branches and error paths that the jobs rest on.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the game through the scripted commands of GameTest, then checks saved progress,
/// object state, shown text or logged output.
/// </summary>
public class RulesTests : GameTest
{
    /// <summary>
    /// Puts the cargo at (5, -1.7) and lets five seconds run. The level tests read saved progress
    /// right after this, so they depend on this spot and wait being enough to finish the level.
    /// </summary>
    void WinHere() { Run("move Cargo 5 -1.7", "wait 5"); }

    [Fact]
    public void EventManagerCallsARepeatedSubscriberOnceAndAppliesChangesMadeDuringAnEventNextTime()
    {
        // The counter a counts calls of first and b counts calls of second.
        int a = 0, b = 0;
        EventManager.dfnObj second = arg => b++;
        // Subscribe, unsubscribe, subscribe leaves second subscribed once. This runs during
        // dispatch of "e", and b stays 0 after the first SetEvent, so the change must only reach
        // the next dispatch.
        EventManager.dfnObj first = arg => { a++; EventManager.Subscribe("e", second); EventManager.Unsubscribe("e", second); EventManager.Subscribe("e", second); };
        EventManager.Subscribe("e", first);
        // Subscribing first twice still gives one call per event, since a ends at 1.
        EventManager.Subscribe("e", first);
        EventManager.SetEvent("e", null);
        Assert.Equal(1, a);
        Assert.Equal(0, b);
        // One Unsubscribe removes first even though it was subscribed twice, because a stays 1
        // after the next event.
        EventManager.Unsubscribe("e", first);
        EventManager.SetEvent("e", null);
        Assert.Equal(1, a);
        Assert.Equal(1, b);
        // An unrelated event name must not reach handlers of "e".
        EventManager.SetEvent("other", null);
        Assert.Equal(1, b);
    }

    [Fact]
    public void ProgressAndSettingsAreKeptAcrossAReloadAndLevelOneOpensItself()
    {
        // Freshly loaded data opens level 1 in both worlds and closes level 2. Each array is sized
        // last level + 1, so a level number indexes it directly. Ads, music and sound start on;
        // rated, magnifier and billing start off.
        PlayerData.LoadData();
        Assert.Equal(LevelAccessType.open, PlayerData.levelsData[1].access);
        Assert.Equal(LevelAccessType.open, PlayerData.underwaterLevelsData[1].access);
        Assert.Equal(LevelAccessType.close, PlayerData.levelsData[2].access);
        Assert.Equal(GameController.lastLevelGroundWorld + 1, PlayerData.levelsData.Length);
        Assert.Equal(GameController.lastLevelUnderWater + 1, PlayerData.underwaterLevelsData.Length);
        Assert.True(PlayerData.isAds && PlayerData.isMusik && PlayerData.isSound);
        Assert.False(PlayerData.isRated || PlayerData.isMagnifier || PlayerData.isHaveBilling);
        // Setting these fields must store them, since they survive PlayerPrefs.Reload and a second
        // LoadData.
        PlayerData.levelsData[3].stars = 2;
        PlayerData.underwaterLevelsData[3].access = LevelAccessType.done;
        PlayerData.underwaterLevelsData[4].stars = 4;
        PlayerData.isSound = false;
        PlayerData.goldStars = 9;
        PlayerPrefs.Reload();
        PlayerData.LoadData();
        Assert.Equal(2, PlayerData.levelsData[3].stars);
        // Stars and access are kept apart: level 3 keeps its 2 stars but stays closed, and the
        // underwater level 3 is done with 0 stars.
        Assert.Equal(LevelAccessType.close, PlayerData.levelsData[3].access);
        Assert.Equal(LevelAccessType.done, PlayerData.underwaterLevelsData[3].access);
        Assert.Equal(0, PlayerData.underwaterLevelsData[3].stars);
        // The total of 4 comes from underwater level 4 alone, whose access was never changed.
        Assert.Equal(4, PlayerData.StarsCount(PlayerData.underwaterLevelsData));
        Assert.False(PlayerData.isSound);
        Assert.Equal(9, PlayerData.goldStars);
    }

    [Fact]
    public void FromLevelFiveWinningKeepsFourLevelsOpen()
    {
        // Seeds prefs entries for levels 1 to 4 before the game starts.
        Start("LevelAccess1=2", "LevelAccess2=2", "LevelAccess3=2", "LevelAccess4=2");
        Play(5);
        WinHere();
        PlayerData.LoadData();
        // After winning level 5, levels 6 to 9 are open and 10 is closed, so four levels stay open
        // ahead of the one won.
        Assert.Equal(new[] { LevelAccessType.done, LevelAccessType.open, LevelAccessType.open, LevelAccessType.open, LevelAccessType.open, LevelAccessType.close },
            Enumerable.Range(5, 6).Select(i => PlayerData.levelsData[i].access));
        Play(6);
        WinHere();
        PlayerData.LoadData();
        // Winning level 6 opens only level 10, keeping the same four-level window.
        Assert.Equal(LevelAccessType.open, PlayerData.levelsData[10].access);
        Assert.Equal(LevelAccessType.close, PlayerData.levelsData[11].access);
    }

    [Fact]
    public void UnderwaterWinningOpensTheSecondLevelThenKeepsFourLevelsOpen()
    {
        // Underwater, the first win opens level 2 only, not four levels, and leaves the ground
        // world's level 2 closed.
        Play(1, true);
        WinHere();
        PlayerData.LoadData();
        Assert.Equal(LevelAccessType.open, PlayerData.underwaterLevelsData[2].access);
        Assert.Equal(LevelAccessType.close, PlayerData.underwaterLevelsData[3].access);
        Assert.Equal(LevelAccessType.close, PlayerData.levelsData[2].access);
        Play(2, true);
        WinHere();
        PlayerData.LoadData();
        // After winning underwater level 2, levels 3 to 6 are open and level 7 is closed.
        Assert.Equal(new[] { LevelAccessType.done, LevelAccessType.done, LevelAccessType.open, LevelAccessType.open, LevelAccessType.open, LevelAccessType.open, LevelAccessType.close },
            Enumerable.Range(1, 7).Select(i => PlayerData.underwaterLevelsData[i].access));
    }

    [Fact]
    public void TheFirstLineIsFreeAndStarsStopAtZero()
    {
        Play(1);
        var stars = new List<string>();
        for (int i = 0; i < 7; i++)
        {
            // Firing the stop-draw event directly, even with an empty point list, counts as one
            // line.
            EventManager.SetEvent(DrawLineManager.eOnstopDraw, new List<Vector3>());
            stars.Add(TextOf("Stars"));
        }
        // The first line leaves the shown count at 5. Each later line takes one, and the count
        // holds at 0 instead of going negative.
        Assert.Equal(new[] { "5", "4", "3", "2", "1", "0", "0" }, stars);
    }

    [Fact]
    public void ALineCannotStartOnABodyAndStartsWhereTheDragLeavesIt()
    {
        Play(1);
        // A press and release at (0, 1) makes no line.
        Run("press 0 1", "release");
        Assert.Null(Obj("Line(Clone)"));
        Run("press 0 1", "drag 0 2", "release");
        Vector3 start = Obj("StartPoint").transform.position;
        // Dragging from (0, 1) to (0, 2) puts the start point strictly between 1.35 and 1.6. It
        // lands above the pressed point and below the drag's end.
        Assert.True(start.y > 1.25f + 0.1f && start.y < 1.6f);
        // Moving the box mid-press and then releasing must leave no magnifier and a non-kinematic
        // truck. Every line also keeps a solid collider, not a trigger.
        Run("press 0 1", "move Box(Clone) 0 5", "release");
        Assert.Null(Obj("Magnifier"));
        Assert.False(Get<Rigidbody2D>("Truck").isKinematic);
        Assert.All(Engine.ActiveObjects().Where(g => g.name == "Line(Clone)"), g => Assert.False(g.GetComponent<PolygonCollider2D>().isTrigger));
    }

    [Fact]
    public void ATextLocalizedOnLoadWithTheLocalizatorIsShownInItsLanguage()
    {
        // The scene is built in code: a Localizator set to "ru" and a Text holding the key "win"
        // with a LocalizationText on it.
        Engine.RegisterScene("TextScene", () =>
        {
            new GameObject("Localizator").AddComponent<Localizator>().language = "ru";
            Text text = new GameObject("Win").AddComponent<Text>();
            text.text = "win";
            text.gameObject.AddComponent<LocalizationText>();
        });
        Engine.LoadScene("TextScene");
        // Loading the scene must replace the key with its Russian entry.
        Assert.Equal("Уровень пройден!", TextOf("Win"));
    }

    [Fact]
    public void ALineStopsBeforeABodyInItsWay()
    {
        Play(1);
        Run("press -4 1", "drag 4 1", "release");
        List<Vector3> points = Obj("Line(Clone)").GetComponent<LineRenderer>().positions;
        // A drag from x = -4 to x = 4 keeps more than two points. All of them stay left of x = -1,
        // so the line ends before the body.
        Assert.True(points.Count > 2);
        Assert.All(points, p => Assert.True(p.x < -1));
    }

    [Fact]
    public void ASinglePointBecomesALightDot()
    {
        Play(1);
        // Pressing and releasing at one spot gives a dot. It has collider and renderer off, no end
        // point, and a mass of 0.01.
        Run("press -3 -1", "release");
        GameObject dot = Obj("Line(Clone)");
        Assert.False(dot.GetComponent<PolygonCollider2D>().enabled);
        Assert.False(dot.GetComponent<LineRenderer>().enabled);
        Assert.Null(Obj("EndPoint"));
        Assert.Equal(0.01f, dot.GetComponent<Rigidbody2D>().mass);
    }

    [Fact]
    public void ALongLineIsCappedAtTheHighestMass()
    {
        Play(1);
        // A smaller step gives the long path (26 + 1.5 + 26 = 53.5 units) more points. The mass
        // must still stop at 0.2.
        DrawLineManager.instance.step = 0.25f;
        Run("press -13 2", "drag 13 2", "drag 13 3.5", "drag -13 3.5", "release");
        Assert.Equal(0.2f, Obj("Line(Clone)").GetComponent<Rigidbody2D>().mass);
    }

    [Fact]
    public void UnderwaterALineKeepsItsMassAndLosesGravityByItsPoints()
    {
        Play(1, true);
        Run("press -3 2", "drag 0 2", "release");
        Rigidbody2D body = Obj("Line(Clone)").GetComponent<Rigidbody2D>();
        Assert.Equal(0.1f, body.mass);
        // The expected 0.996 is 1 - 4 × 0.001, checked to five decimals. The mass stays 0.1
        // underwater.
        Assert.Equal(1 - 4 * 0.001f, body.gravityScale, 5);
    }

    [Fact]
    public void BezierPathGivesThePointTheSegmentOrACurveThroughEveryPoint()
    {
        var path = new BezierPath();
        path.Interpolate(new List<Vector3> { new Vector3(1, 2, 0) }, 0.25f);
        // A single point comes back as itself.
        Assert.Equal(new[] { new Vector3(1, 2, 0) }, path.GetDrawingPoints2());
        path.Interpolate(new List<Vector3> { new Vector3(0, 0, 0), new Vector3(4, 2, 0) }, 0.25f);
        List<Vector3> segment = path.GetDrawingPoints2();
        Assert.Equal(new Vector3(0, 0, 0), segment.First());
        Assert.Equal(new Vector3(4, 2, 0), segment.Last());
        // Two points give a straight segment from (0, 0) to (4, 2). Every point on it has y = x /
        // 2.
        Assert.All(segment, p => Assert.Equal(p.x / 2, p.y, 4));
        var points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 1, 0), new Vector3(2, 0, 0), new Vector3(3, 1, 0) };
        path.Interpolate(points, 0.25f);
        List<Vector3> curve = path.GetDrawingPoints2();
        // Four points give a curve that passes through each input and adds points between them.
        Assert.All(points, p => Assert.Contains(p, curve));
        Assert.True(curve.Count > points.Count);
    }

    [Fact]
    public void MenuOpensOnTheFirstPageForItsTwelfthLevel()
    {
        // With levels 1 and 12 seeded, the menu scroll must rest at 0, the first page, after 1.5
        // seconds.
        Start("LevelAccess1=2", "LevelAccess12=1");
        Run("wait 1.5");
        Assert.Equal(0f, Get<ScrollRect>("Scroll").horizontalNormalizedPosition);
    }

    [Fact]
    public void InterstitialsNeedAdsOnThenShowAtOnceForHelpElseNeedLevelLoadAndCooldown()
    {
        Start();
        adMobAd ads = adMobAd.instance;
        GameController.curLevel = 1;
        ads.ShowCommonAds(adsPoint.endLevel);
        // On level 1 an end-level ad is refused by level, but a help ad shows at once.
        Assert.Contains("Ads locked bylevel", Output);
        ads.ShowCommonAds(adsPoint.help);
        Assert.Contains("[ads] interstitial shown", Output);
        GameController.curLevel = 6;
        ads.ShowCommonAds(adsPoint.restart);
        // On level 6 a restart ad right after the help ad is refused as not loaded. After 0.1
        // seconds an end-level ad shows.
        Assert.Contains("Ads not loaded", Output);
        Run("wait 0.1");
        ads.ShowCommonAds(adsPoint.endLevel);
        Assert.Contains("[analytics] SucsesAdsShow", Output);
        Run("wait 0.1");
        ads.ShowCommonAds(adsPoint.endLevel);
        // A second end-level ad 0.1 seconds after one shown is refused by the cooldown.
        Assert.Contains("[analytics] LockAdsByTime time=44", Output);
        PlayerData.isAds = false;
        ads.ShowCommonAds(adsPoint.help);
        // With ads off even help is refused. Removing carriage returns keeps the check independent
        // of line endings. The trailing newline keeps it from matching "Ads locked bylevel".
        Assert.Contains("Ads locked\n", Output.Replace("\r", ""));
    }

    [Fact]
    public void EachPaidProductGrantsItsPackAndABuyBeforeTheStoreAnswersIsError2()
    {
        GameHost.Start();
        // Buying through button 2 before the store answers logs billing error 2 for shop_pack_2.
        Run("call InAppBilling OnClickBuy 2");
        Assert.Contains("[analytics] OnBillingError id=shop_pack_2 errorCode=2", Output);
        Run("wait 0.1");
        foreach (string id in new[] { "shop_pack_1", "shop_pack_2", "shop_pack_3", "shop_pack_4", "unknown" })
        {
            // All four packs plus an unknown id are processed. Together they must come to 185 gold
            // stars in both data and the shown text.
            InAppBilling.Instance.ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs(new UnityEngine.Purchasing.Product(id, "$1")));
        }
        Assert.Equal(185, PlayerData.goldStars);
        Assert.Equal("185", TextOf("GoldenStars"));
        // Purchases set isHaveBilling but leave isAds on.
        Assert.True(PlayerData.isAds);
        Assert.True(PlayerData.isHaveBilling);
    }

    [Fact]
    public void EditorScalesOnlyTheChosenSides()
    {
        Start();
        Run("load LevelEditorScene", "wait 0.1", "click AddBox", "press 0 0", "release", "click Width");
        // After clicking Width, holding edit button 1 for 0.35 seconds leaves the box's x scale at
        // 1 and shrinks y below 0.8.
        Run("call Editor OnEditButtonDown 1", "wait 0.35", "call Editor OnEditButtonUp", "wait 0.2");
        Vector3 scale = Obj("EditorBox(Clone)").transform.localScale;
        Assert.Equal(1f, scale.x);
        Assert.True(scale.y < 0.8f);
    }

    [Fact]
    public void ABombIgnoresOtherLayersAndObjectsOutOfRange()
    {
        Play(1, true);
        Run("press -1 -1.9", "drag 1 -1.9", "release", "move Truck 0 -1.3", "wait 0.2");
        // With the truck at (0, -1.3), the drawn line keeps its collider and the bomb's collider
        // stays on.
        Assert.True(Obj("Line(Clone)").GetComponent<PolygonCollider2D>().enabled);
        Assert.True(Obj("Bomb(Clone)").GetComponent<CircleCollider2D>().enabled);
        Run("move Truck 0 -1.6", "wait 0.1");
        // Moving the truck to (0, -1.6) turns the bomb's collider off.
        Assert.False(Obj("Bomb(Clone)").GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void TargetTellsOnceWhenTheCargoComesAndOnceWhenItLeaves()
    {
        Play(1);
        int on = 0, off = 0;
        EventManager.Subscribe(TargetPosition.eOnTarget, arg => on++);
        EventManager.Subscribe(TargetPosition.eOnDropTarget, arg => off++);
        // Nudging the cargo from x = 5 to 5.3 keeps it on the target, so only one arrival and no
        // leave are raised.
        Run("move Truck 0 -2.5", "wait 0.2", "move Cargo 5 -1.7", "wait 0.5", "move Cargo 5.3 -1.7", "wait 0.2");
        Assert.Equal(1, on);
        Assert.Equal(0, off);
        Run("move Cargo 7 -1.7", "wait 0.2");
        // Moving the cargo to x = 7 raises exactly one leave event.
        Assert.Equal(1, off);
    }
}
