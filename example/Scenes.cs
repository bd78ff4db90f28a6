/*
 * The scenes and prefabs that the Unity editor would hold, built in code: just the objects,
 * components and wired fields that the scripts look up. Art is blank.
 */
using System;
using System.Linq;
using SmartLocalization.Editor;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab in code for the engine. Register first stores the prefab builders,
/// then registers six scene builders by name. Each scene builder makes a tagged main camera and
/// wires buttons, toggles and dialogs straight to script methods, the links Unity's inspector would
/// hold. The level menus also create the objects shared across scenes, and the game and sandbox
/// scenes share the play area, truck and screenshot setup. The Line prefab made at registration is
/// kept in a field and handed to the drawing scripts of the game scenes.
/// </summary>
public static class Scenes
{
    /// <summary>The language the Localizator is given; empty picks the system language.</summary>
    public static string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? "en";

    /// <summary>
    /// Kept from RegisterPrefabs so the play area and the help lines are given the same Line prefab
    /// without a lookup.
    /// </summary>
    static GameObject linePrefab;

    public static void Register()
    {
        // Prefabs go first, because the level editor loads its Editor prefabs through
        // Resources.Load while it is being built.
        RegisterPrefabs();
        // The ground menu gets 6 pages and the underwater menu 3, at 12 levels a page: 72 and 36
        // level buttons.
        Engine.RegisterScene("LevelsScene", () => LevelsMenu(LevelsWorlds.ground, 6));
        Engine.RegisterScene("UnderwaterLevelsScene", () => LevelsMenu(LevelsWorlds.underwater, 3));
        // Both game scenes share one builder; the flag only switches the line drawer to underwater
        // mode.
        Engine.RegisterScene("GameLevelScene", () => GameLevel(false));
        Engine.RegisterScene("UnderwaterScene", () => GameLevel(true));
        Engine.RegisterScene("SandboxScene", Sandbox);
        Engine.RegisterScene("LevelEditorScene", LevelEditor);
    }

    // Helpers

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so x and y are world coordinates, not offsets
        // from the parent, and z is always 0.
        if (parent != null) go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject RectObj(string name, Transform parent)
    {
        // No position is set here; a caller that needs one sets the anchoredPosition.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Add<Text>(Obj(name, parent));
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick, string text = null)
    {
        Button b = Add<Button>(Obj(name, parent));
        // Every button carries an Image, so a tinted button shows its colour in show. The caption,
        // if given, is a child named Text.
        Add<Image>(b.gameObject);
        if (onClick != null) b.onClick.AddListener(onClick);
        if (text != null) Label("Text", b.transform, text);
        return b;
    }

    /// <summary>A button whose child Selectable shows SettingsPanel's on/off state, so the button still takes taps.</summary>
    static Selectable Switch(string name, Transform parent, UnityAction onClick)
    {
        // The returned Selectable is the child named after the button plus "State", not the button
        // itself, so a click must name the button.
        return Add<Selectable>(Obj(name + "State", Btn(name, parent, onClick).transform));
    }

    static Toggle Tgl(string name, Transform parent, UnityAction<bool> onChange)
    {
        Toggle t = Add<Toggle>(Obj(name, parent));
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    static GameObject Dialog(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        // Dialogs start inactive, so show leaves them out until a button opens them.
        go.SetActive(false);
        return go;
    }

    static Text Localized(string name, Transform parent, string key)
    {
        Text t = Label(name, parent, key);
        Add<LocalizationText>(t.gameObject);
        return t;
    }

    static SpriteRenderer Sprite(GameObject go)
    {
        SpriteRenderer sr = Add<SpriteRenderer>(go);
        // Each sprite is a new empty Sprite that carries its object's name.
        sr.sprite = new Sprite { name = go.name };
        return sr;
    }

    static Image Faded(string name, Transform parent)
    {
        Image img = Add<Image>(Obj(name, parent));
        // White with alpha 0, so it starts invisible, and show prints its colour because it
        // differs from white.
        img.color = new Color(1, 1, 1, 0);
        return img;
    }

    static Camera MainCamera()
    {
        GameObject cam = Obj("Main Camera", null);
        // The tag lets Camera.main find this camera, which Drag uses for its world-to-pixel scale.
        // At z -10 the camera sits 10 units back from the objects at z 0.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        return Add<Camera>(cam);
    }

    static Rigidbody2D Body(GameObject go, float w, float h)
    {
        // A collider sized in world units, the DynamicTag marker and a Rigidbody2D. The Line
        // prefab has the same three parts, but with a polygon collider.
        Add<BoxCollider2D>(go).size = new Vector2(w, h);
        Add<DynamicTag>(go);
        return Add<Rigidbody2D>(go);
    }

    // Prefabs

    static void RegisterPrefabs()
    {
        // RegisterPrefab returns the Line prefab object, which is kept for the drawing scripts.
        linePrefab = Engine.RegisterPrefab("Prefabs/Line", () =>
        {
            GameObject go = new GameObject("Line");
            Add<LineRenderer>(go);
            Add<PolygonCollider2D>(go);
            Add<DynamicTag>(go);
            // A light mass of 0.1, which show prints as mass=0.1.
            Add<Rigidbody2D>(go).mass = 0.1f;
            Sprite(Obj("StartPoint", go.transform));
            Sprite(Obj("EndPoint", go.transform));
            return go;
        });
        Engine.RegisterPrefab("Prefabs/Box", () =>
        {
            GameObject go = new GameObject("Box");
            go.tag = "LevelShape";
            Sprite(go);
            Add<BoxCollider2D>(go);
            return go;
        });
        Engine.RegisterPrefab("Prefabs/Bomb", () =>
        {
            GameObject go = new GameObject("Bomb");
            Sprite(go);
            Add<CircleCollider2D>(go).radius = 0.3f;
            // The bomb and its five pieces all start kinematic.
            Add<Rigidbody2D>(go).isKinematic = true;
            Bomb bomb = Add<Bomb>(go);
            for (int i = 1; i <= 5; i++)
            {
                GameObject piece = Obj("Piece" + i, go.transform);
                Sprite(piece);
                Add<BoxCollider2D>(piece).size = new Vector2(0.1f, 0.1f);
                Add<Rigidbody2D>(piece).isKinematic = true;
            }
            GameObject particles = Obj("Particles", go.transform);
            bomb.ps = Add<ParticleSystem>(particles);
            // The particle child starts inactive, so show lists the bomb without it.
            particles.SetActive(false);
            return go;
        });
        SpriteWith<FingerFlash>();
        SpriteWith<HelpFingerLevel2>();
        foreach (string tag in new[] { "LevelShape", "NotChangeable" })
        {
            // Registered as Editor/LevelShape and Editor/NotChangeable, the paths that LevelEditor
            // loads. A foreach variable is new on each pass, so each lambda keeps its own tag: the
            // first builds EditorBox and the second EditorRock.
            Engine.RegisterPrefab("Editor/" + tag, () =>
            {
                GameObject go = new GameObject(tag == "LevelShape" ? "EditorBox" : "EditorRock");
                go.tag = tag;
                Sprite(go);
                Add<BoxCollider2D>(go);
                Add<HingeJoint2D>(go);
                Add<Rigidbody2D>(go);
                return go;
            });
        }
    }

    /// <summary>A prefab of a sprite and one script, both named after the script.</summary>
    static void SpriteWith<T>() where T : MonoBehaviour
    {
        Engine.RegisterPrefab("Prefabs/" + typeof(T).Name, () =>
        {
            GameObject go = new GameObject(typeof(T).Name);
            Sprite(go);
            Add<T>(go);
            return go;
        });
    }

    // The objects that live across scenes, made by the first scene once.

    static void Persistent()
    {
        // While SoundManager.instance is set, later calls return at once, so the shared objects
        // are not made twice.
        if (SoundManager.instance != null) return;
        GameObject sm = Obj("SoundManager", null);
        SoundManager sound = Add<SoundManager>(sm);
        sound.music = Enumerable.Range(1, 3).Select(i =>
        {
            AudioSource music = Add<AudioSource>(Obj("Music" + i, sm.transform));
            // The clips are mono at 44100 samples a second, so 44100 * 90 samples is 90 seconds of
            // music. buttonClick and newStar below are 4410 samples, a tenth of a second, and win
            // and truckMove are one second.
            music.clip = AudioClip.Create("music" + i, 44100 * 90, 1, 44100, false);
            return music;
        }).ToArray();
        sound.sound = Add<AudioSource>(Obj("SoundSource", sm.transform));
        sound.truckMove = Add<AudioSource>(Obj("TruckMove", sm.transform));
        sound.truckMove.clip = AudioClip.Create("truckMove", 44100, 1, 44100, false);
        sound._buttonClick = AudioClip.Create("buttonClick", 4410, 1, 44100, false);
        sound._newStar = AudioClip.Create("newStar", 4410, 1, 44100, false);
        sound._win = AudioClip.Create("win", 44100, 1, 44100, false);
        Add<adMobAd>(Obj("adMobAd", null));
        Add<InAppBilling>(Obj("InAppBilling", null));
        Add<Localizator>(Obj("Localizator", null)).language = language;
        Add<UnityAds>(Obj("UnityAds", null)).placementId = "rewardedVideo";
    }

    // Level menus

    static void LevelsMenu(LevelsWorlds world, int pages)
    {
        // Only the level menus call Persistent, so the shared objects come from a menu build.
        Persistent();
        MainCamera();
        // SettingsPanel reads and sets GameController.instance.isSettingsOpen; in the menu the
        // controller is there but switched off.
        Add<GameController>(Obj("GameController", null)).enabled = false;

        // The Canvas holds all the menu UI. The Levels content is made at the root and moved under
        // Scroll further down.
        Transform ui = Obj("Canvas", null).transform;
        Text title = Label("Title", ui, "");
        Add<LocalizedText>(title.gameObject).localizedKey = "title";

        // The level buttons come first, so they load the progress before ScrollMenu reads it.
        GameObject levels = Obj("Levels", null);
        Add<LevelsManager>(levels);
        // Numbering runs on across pages: page 2 starts at Level13, and the ground menu ends at
        // Level72.
        int number = 1;
        for (int p = 0; p < pages; p++)
        {
            Transform page = Obj("Page" + (p + 1), levels.transform).transform;
            for (int i = 0; i < 12; i++, number++)
            {
                // Each button gets an empty caption and no listener at first; OnLevel is wired
                // once the LevelsUI exists.
                Button b = Btn("Level" + number, page, null, "");
                LevelsUI level = Add<LevelsUI>(b.gameObject);
                level.world = world;
                b.onClick.AddListener(level.OnLevel);
                level.lockIco = Obj("Lock", b.transform);
                level.doneIco = Obj("Done", b.transform);
                // The Done and Stars markers start hidden, and the star count label starts at 0.
                level.doneIco.SetActive(false);
                level.stars = Obj("Stars", b.transform);
                Label("Count", level.stars.transform, "0");
                level.stars.SetActive(false);
            }
        }
        GameObject scroll = Obj("Scroll", ui);
        // ScrollRect and ScrollMenu share one object. The host's Drag relies on this when it takes
        // the ScrollRect from the menu.
        Add<ScrollRect>(scroll);
        ScrollMenu menu = Add<ScrollMenu>(scroll);
        // Levels is moved under Scroll only now, after all its buttons exist.
        levels.transform.parent = scroll.transform;
        menu.menuContainer = levels;
        menu.buttonLeft = Btn("ArrowLeft", ui, menu.OnButtonLeft);
        menu.buttonRight = Btn("ArrowRight", ui, menu.OnButtonRight);
        GameObject points = Obj("Points", ui);
        menu.mpoints = Add<MenuPoints>(points);
        // One page dot per page, numbered from Point0.
        for (int p = 0; p < pages; p++)
        {
            Button dot = Btn("Point" + p, points.transform, null);
            dot.onClick.AddListener(Add<PointMenu>(dot.gameObject).OnClick);
        }

        GameObject shop = Dialog("Shop", ui);
        ShopDialog shopDialog = Add<ShopDialog>(shop);
        shopDialog.shopButtons = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            Transform item = Obj("ShopItem" + i, shop.transform).transform;
            Label("Title", item, "shop_item_" + i);
            Add<ShowPrice>(Label("Price", item, "").gameObject).indx = i;
            // A copy is made on each pass. A lambda capturing the shared loop variable would see
            // it at 5 when clicked, and every Buy button would pass 5.
            int index = i;
            Button buy = Btn("Buy" + i, item, () => shopDialog.OnShopButton(index), "Buy");
            Add<ButtonBuy>(buy.gameObject);
            shopDialog.shopButtons[i] = buy;
        }
        shopDialog.restore = Btn("Restore", shop.transform, shopDialog.OnRestorePurchases, "Restore");
        // Closing and opening the shop only switch the Shop object on and off; no script is
        // called.
        Btn("ShopClose", shop.transform, () => shop.SetActive(false));
        Button shopButton = Btn("ShopButton", ui, () => shop.SetActive(true));

        GameObject settings = Obj("Settings", ui);
        // Show reads this Animator's "open" bool to print the panel as open or closed.
        Add<Animator>(settings);
        SettingsPanel panel = Add<SettingsPanel>(settings);
        Add<LocalizedText>(Label("SettingsTitle", settings.transform, "").gameObject).localizedKey = "settings";
        panel.music = Switch("Music", settings.transform, panel.OnMusic);
        panel.sound = Switch("Sound", settings.transform, panel.OnSound);
        panel.help = Btn("Help", settings.transform, null).gameObject;
        // In the menu, the shop button is the only button handed to the settings panel.
        panel.panelButtons = new[] { shopButton };
        Btn("SettingsButton", ui, panel.OnSettings);

        Label("GoldenStars", ui, "0").gameObject.AddComponent<GoldenStarsShow>();
        Label("ScreenSize", ui, "").gameObject.AddComponent<ScreenSize>();
        GameObject credits = Dialog("Credits", ui);
        Label("CreditsText", credits.transform, "Credits").gameObject.AddComponent<CreditsText>();
        Btn("CreditsClose", credits.transform, () => credits.SetActive(false));
        Btn("CreditsButton", ui, () => credits.SetActive(true));
        // The World button always leads to the other world. From the ground menu it sets curWorld
        // to underwater and loads UnderwaterLevelsScene, and the underwater menu does the reverse.
        LevelsWorlds other = world == LevelsWorlds.ground ? LevelsWorlds.underwater : LevelsWorlds.ground;
        Btn("World", ui, () =>
        {
            GameController.curWorld = other;
            UnityEngine.SceneManagement.SceneManager.LoadScene(other == LevelsWorlds.ground ? "LevelsScene" : "UnderwaterLevelsScene");
        });

        GameExit exit = Add<GameExit>(Obj("GameExit", ui));
        exit.exitDialog = Dialog("ExitDialog", ui);
        Add<ExitDialog>(exit.exitDialog);
        Localized("ExitText", exit.exitDialog.transform, "exit_ask");
        Btn("Yes", exit.exitDialog.transform, exit.OnYes);
        Btn("No", exit.exitDialog.transform, exit.OnNo);
        exit.rateDialog = Dialog("RateDialog", ui);
    }

    // Game levels

    static void PlayArea(GameObject go, bool underwater)
    {
        // A 30 by 9 unit box collider covers the drawing area.
        Add<BoxCollider2D>(go).size = new Vector2(30, 9);
        Add<InputSystem>(go);
        DrawLineManager draw = Add<DrawLineManager>(go);
        draw.DrawLinePrefab = linePrefab;
        draw.underwaterMode = underwater;
        // The magnifier camera is a root object and starts inactive.
        draw.extCamera = Obj("Magnifier", null);
        Add<Camera>(draw.extCamera);
        draw.extCamera.SetActive(false);
    }

    static GameUIHandle UI(Transform ui, Toggle record)
    {
        GameUIHandle handle = Add<GameUIHandle>(ui.gameObject);
        // The toggle's bool is dropped, and OnButtonMagnifier is called on every change.
        handle.magnifier = Tgl("MagnifierToggle", ui, on => handle.OnButtonMagnifier());
        handle.recButtonState = record;
        return handle;
    }

    static Screenshoot Shot(Camera cam, Transform ui)
    {
        Screenshoot shot = Add<Screenshoot>(cam.gameObject);
        shot.img = Faded("Screenshot", ui);
        shot.doneIco = Faded("DoneIco", ui);
        shot.endPosition = ui;
        return shot;
    }

    static GameObject TruckAndCargo()
    {
        // The truck at (-5, -2.5) is 1 high, so its bottom at -3 rests on the ground's top. The
        // 0.6-high cargo at y -1.7 spans -2 to -1.4, sitting on the truck's top at -2.
        GameObject truck = Obj("Truck", null, -5, -2.5f);
        truck.layer = LayerMask.NameToLayer("PlayObjects");
        Body(truck, 2, 1);
        Add<Truck>(truck);
        GameObject cargo = Obj("Cargo", truck.transform, -5, -1.7f);
        cargo.layer = truck.layer;
        Body(cargo, 0.6f, 0.6f);
        Add<Cargo>(cargo);
        // The target sits 10 units right of the start, at the cargo's height.
        Add<TargetPosition>(Obj("Target", null, 5, -1.7f));
        // The ground at y -3.5 is 1 high, so its top is at -3, and 60 wide, so it spans x -30 to
        // 30.
        Add<BoxCollider2D>(Obj("Ground", null, 0, -3.5f)).size = new Vector2(60, 1);
        return truck;
    }

    static void GameLevel(bool underwater)
    {
        Camera cam = MainCamera();
        Transform ui = Obj("UI", null).transform;
        PlayArea(Obj("DrawLineManager", null), underwater);
        CameraFollow follow = Add<CameraFollow>(cam.gameObject);
        follow.target = TruckAndCargo();
        follow.pointsX = new[] { 0, 8, 16 };
        Shot(cam, ui);

        // Made before the UI so it can be handed over, and kept at the root for now. Its listener
        // looks up GameUIHandle.instance when it fires, not when it is built.
        Toggle record = Tgl("Record", null, on => GameUIHandle.instance.OnButtonRecord());
        GameUIHandle handle = UI(ui, record);
        GameController game = Add<GameController>(Obj("GameController", null));
        Btn("Left", ui, null).transform.position = new Vector3(-7, -4, 0);
        Button right = Btn("Right", ui, null);
        // Only the Right button is tagged; the Left button has neither a tag nor a listener.
        right.tag = "rightButton";
        right.transform.position = new Vector3(-5, -4, 0);
        Btn("Restart", ui, handle.OnButtonRestart);
        Btn("Home", ui, handle.OnButtonHome);
        // GameSceneStars goes on StarsView, the parent of the Stars label; in Sandbox it sits on
        // the label itself.
        Label("Stars", Obj("StarsView", ui).transform, "5").transform.parent.gameObject.AddComponent<GameSceneStars>();
        Label("LevelNumber", ui, "").gameObject.AddComponent<LevelNumberView>();

        GameObject settings = Obj("Settings", ui);
        Add<Animator>(settings);
        SettingsPanel panel = Add<SettingsPanel>(settings);
        panel.music = Switch("Music", settings.transform, panel.OnMusic);
        panel.sound = Switch("Sound", settings.transform, panel.OnSound);
        // The one Help button serves both as the panel's help object and as the controller's
        // helpButton.
        panel.help = game.helpButton = Btn("HelpButton", settings.transform, handle.OnButtonHelp).gameObject;
        panel.playButton = Btn("Play", settings.transform, handle.OnButtonPlay);
        // Play starts not interactable, so clicking it does nothing until a script enables it.
        panel.playButton.interactable = false;
        Btn("Show", settings.transform, handle.OnButtonShow);
        // The Record toggle is moved into the settings panel only after the UI handle has it.
        record.transform.parent = settings.transform;
        Btn("SettingsButton", ui, panel.OnSettings);
        Add<EveryPlayController>(Obj("EveryPlay", null)).recButton = record;

        handle.askDialog = Dialog("AskDialog", ui);
        Localized("AskText", handle.askDialog.transform, "help_ask");
        Btn("AskYes", handle.askDialog.transform, () => handle.OnAskDlg(true));
        Btn("AskNo", handle.askDialog.transform, () => handle.OnAskDlg(false));
        handle.errorDialog = Dialog("ErrorDialog", ui);
        Localized("ErrorText", handle.errorDialog.transform, "no_video");
        Btn("ErrorClose", handle.errorDialog.transform, handle.OnErrorDlgClose);
        game.helpDialog = Add<Image>(Dialog("HelpDialog", ui));
        Add<HelpDialog>(game.helpDialog.gameObject);
        Btn("HelpClose", game.helpDialog.transform, handle.OnCloseHelp);
        GameObject helpLines = Obj("HelpLines", null);
        Add<DrawHelpLines>(helpLines).DrawLinePrefab = linePrefab;
        Add<RecorderDrawLines>(helpLines);

        game.winDialog = Dialog("WinDialog", ui);
        // A fully transparent Image, so show prints the dialog's colour as (0, 0, 0, 0).
        Add<Image>(game.winDialog).color = new Color(0, 0, 0, 0);
        WinDialog win = Add<WinDialog>(game.winDialog);
        Localized("WinTitle", game.winDialog.transform, "win");
        win.levelNumber = Label("WinLevel", game.winDialog.transform, "");
        win.starsContainer = Obj("WinStars", game.winDialog.transform);
        for (int i = 1; i <= 5; i++)
        {
            GameStar star = Add<GameStar>(Obj("Star" + i, win.starsContainer.transform));
            star.image = Add<Image>(RectObj("StarImage", star.transform));
            // Each star image starts invisible in two ways: alpha 0 and a scale of zero.
            star.image.color = new Color(1, 1, 1, 0);
            star.image.transform.localScale = Vector3.zero;
        }
        win.playButton = Btn("WinPlay", game.winDialog.transform, handle.OnButtonPlay);
        Btn("Next", game.winDialog.transform, handle.OnButtonNext);
        Btn("WinRestart", game.winDialog.transform, handle.OnButtonRestart);
        Btn("WinHome", game.winDialog.transform, handle.OnButtonHome);
        Btn("Share", game.winDialog.transform, handle.OnButtonShare);

        game.rateDialog = Dialog("RateDialog", ui);
        Localized("RateText", game.rateDialog.transform, "rate_ask");
        Btn("RateYes", game.rateDialog.transform, handle.OnRate);
        Btn("RateNo", game.rateDialog.transform, handle.OnCanсelRate);
        game.askForLockAdsDialog = Dialog("AdsDialog", ui);
        Label("AdsText", game.askForLockAdsDialog.transform, "ads_offer").gameObject.AddComponent<DialogAskForLockAds>();
        Btn("AdsBuy", game.askForLockAdsDialog.transform, handle.OnBuyLockDialog);
        Btn("AdsClose", game.askForLockAdsDialog.transform, handle.OnCloseAskForAdsLockDialog);

        EndCounter counter = Add<EndCounter>(Obj("EndCounter", null));
        // Three blank sprites named 1 to 3; the Digit child holds the SpriteRenderer.
        counter.sprites = new[] { new Sprite { name = "1" }, new Sprite { name = "2" }, new Sprite { name = "3" } };
        counter.go = Obj("Digit", counter.transform);
        Add<SpriteRenderer>(counter.go);
    }

    // Sandbox: GameSceneManager's save and restore, beside the drawing scripts.

    static void Sandbox()
    {
        Camera cam = MainCamera();
        Transform ui = Obj("UI", null).transform;
        PlayArea(Obj("DrawLineManager", null), false);
        TruckAndCargo();
        Shot(cam, ui);
        // The sandbox's Record toggle has no action.
        UI(ui, Tgl("Record", ui, on => { }));
        Add<GameSceneStars>(Label("Stars", ui, "5").gameObject);
        GameSceneManager manager = Add<GameSceneManager>(Obj("GameSceneManager", null));
        manager.startMessage = Dialog("StartMessage", ui);
        Localized("StartText", manager.startMessage.transform, "sandbox_start");
        GameObject flash = Dialog("FlashMessage", ui);
        FlashMessage message = Add<FlashMessage>(flash);
        message.images = new[] { Faded("FlashBack", flash.transform) };
        message.text = Label("FlashText", flash.transform, "");
        // The flash lasts half a second.
        message.flashTime = 0.5f;
        manager.flashMessage = message;
        manager.endGameDialog = Dialog("EndDialog", ui);
        Localized("EndText", manager.endGameDialog.transform, "win");
        GameObject counter = RectObj("EndGameCounter", ui);
        Add<Text>(counter);
        Add<EndGameCounter>(counter);
        // Save and Restore call the GameSceneManager directly.
        Btn("Save", ui, manager.OnSaveGame);
        Btn("Restore", ui, manager.OnRestoreGame);
    }

    // Level editor

    static void LevelEditor()
    {
        Camera cam = MainCamera();
        Transform ui = Obj("UI", null).transform;
        Shot(cam, ui);
        GameObject editor = Obj("Editor", null);
        Add<InputSystem>(editor);
        EditorController controller = Add<EditorController>(editor);
        controller.objectSelectColor = Color.red;

        GameObject buttons = Obj("EditorButtons", ui);
        Add<EditorButtons>(buttons);
        // ScaleUp, ScaleDown and Rotate get no click listener here.
        Btn("ScaleUp", buttons.transform, null);
        Btn("ScaleDown", buttons.transform, null);
        Btn("Rotate", buttons.transform, null);
        Btn("Delete", buttons.transform, controller.OnDeleteObject);
        controller.toggleHigh = Tgl("High", buttons.transform, on => { });
        controller.toggleWidth = Tgl("Width", buttons.transform, on => { });
        // Both size toggles start on, and their listeners do nothing.
        controller.toggleHigh.isOn = controller.toggleWidth.isOn = true;

        GameObject objects = RectObj("ObjectPanel", ui);
        ObjectPanel panel = Add<ObjectPanel>(objects);
        panel.openPositionPoint = 0;
        // The panel rests at x -200 when closed and at 0 when open, and it starts closed.
        panel.closePositionPoint = -200;
        ((RectTransform)objects.transform).anchoredPosition = new Vector2(panel.closePositionPoint, 0);
        foreach (string tag in new[] { "LevelShape", "NotChangeable" })
        {
            Button add = Btn(tag == "LevelShape" ? "AddBox" : "AddRock", objects.transform, null);
            // Each button is given the prefab registered under "Editor/" plus its tag, so AddBox
            // gets EditorBox and AddRock gets EditorRock.
            Add<ListStaticObject>(add.gameObject).sObjectPref = (GameObject)Resources.Load("Editor/" + tag);
        }
        Btn("ObjectPanelButton", ui, panel.ChangePosition);

        GameObject system = RectObj("SystemPanel", ui);
        EditorSystemPanel systemPanel = Add<EditorSystemPanel>(system);
        systemPanel.openPositionPoint = 0;
        // The system panel closes to +200, the opposite side from the object panel's -200, and it
        // also starts closed.
        systemPanel.closePositionPoint = 200;
        ((RectTransform)system.transform).anchoredPosition = new Vector2(systemPanel.closePositionPoint, 0);
        systemPanel.sr = Add<SpriteRenderer>(Obj("Preview", system.transform));
        Btn("SystemPanelButton", ui, systemPanel.ChangePosition);
        Btn("EditorSave", system.transform, systemPanel.OnButtonSave);
    }
}
