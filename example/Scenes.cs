// The engine's part: builds the Splash and GamePlay scenes in code when SceneManager loads them, as Unity does
// from its scene files, with the scripts' public fields filled and each Button wired as the inspector would.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Install hooks sceneLoaded once; each load then builds its scene from nothing, and any scene name
/// other than Splash gets the GamePlay objects.
/// </summary>
public static class Scenes
{
    // Setting of the Splash scene: the promo server stand-in on this machine (stubs/promo, see README).
    public static string PromoUrl = "http://127.0.0.1:8765/promo.json";
    static bool installed;

    public static void Install()
    {
        // A second Install would add a second handler, and every load would then build its scene
        // twice.
        if (installed) return;
        installed = true;
        Host.Scenes.Add("Splash");
        Host.Scenes.Add("GamePlay");
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Splash") Splash(); else GamePlay();
        };
    }

    /// <summary>
    /// Parents without keeping world position, so x, y and z are local to the parent, or world
    /// coordinates for a root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A null click leaves onClick empty; ResetScene and Hand get their listener afterwards from a
    /// component added to the button itself.
    /// </summary>
    static Button Button(string name, Transform parent, UnityAction click)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    static Text Label(string name, Transform parent) { return Make(name, parent).AddComponent<Text>(); }

    /// <summary>
    /// Always adds a SphereCollider of the given radius (a trigger only when asked) before T, even
    /// when T is a script. It returns T so its fields can be set, as in
    /// Collider&lt;Rigidbody&gt;(can, 0.2f).useGravity = false.
    /// </summary>
    static T Collider<T>(GameObject go, float radius, bool trigger = false) where T : Component, new()
    {
        SphereCollider collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return go.AddComponent<T>();
    }

    static void Splash()
    {
        Make("SplashController").AddComponent<SplashController>();
        // URL is filled in after AddComponent; ServerController reads it in Start, which runs on a
        // later frame step.
        Make("ServerController").AddComponent<ServerController>().URL = PromoUrl;
    }

    static void GamePlay()
    {
        // Tagged MainCamera at z -12, behind the balls at z -8 and the cans at z 5 that Ball and
        // Level place.
        GameObject camera = Make("Main Camera", null, true, 0, 1, -12, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AdViewScene>();
        Make("ActiveLevels");

        // Inactive holder: the templates below it keep their own active flags but are inactive in
        // the hierarchy, so none of their scripts run. Clone copies the own flags, so a copy made
        // at the root is active.
        Transform prefabs = Make("Prefabs", null, false).transform;
        GameObject ringSmoke = Make("RingSmoke", prefabs);
        GameObject ballPrefab = Ball("Ball", prefabs, 0, ringSmoke);
        GameObject[] levels = new GameObject[100];
        // Templates Level0 to Level99; Level sets each one's cans, balls and extras from its
        // index.
        for (int i = 0; i < levels.Length; i++) levels[i] = Level(i, prefabs, ringSmoke);

        GameObject sounds = Make("SoundManager");
        SoundManager soundManager = sounds.AddComponent<SoundManager>();
        // Each sound is an AudioSource on its own child of SoundManager.
        soundManager.BackgroundSound = Make("BackgroundSound", sounds.transform).AddComponent<AudioSource>();
        soundManager.ClickSound = Make("ClickSound", sounds.transform).AddComponent<AudioSource>();
        soundManager.TinSound = Make("TinSound", sounds.transform).AddComponent<AudioSource>();
        soundManager.BallSound = Make("BallSound", sounds.transform).AddComponent<AudioSource>();
        soundManager.StarSound = Make("StarSound", sounds.transform).AddComponent<AudioSource>();
        soundManager.WallSound = Make("WallSound", sounds.transform).AddComponent<AudioSource>();

        GameObject manager = Make("GameManager");
        manager.AddComponent<InterstitialAdScene>();
        manager.AddComponent<Purchaser>();
        GameManager gm = manager.AddComponent<GameManager>();
        gm.AllLevelsPrefab = levels;
        gm.BallPrefab = ballPrefab;

        Transform canvas = Make("Canvas").transform;
        gm.MenuBgDialog = Make("MenuBgDialog", canvas);
        gm.UILevels = new GameObject[100];
        // Runs 101 times. LevelBtn0 to LevelBtn99 get Mark and three hidden stars and fill
        // UILevels; LevelBtn100 gets its SelectLevel(100) listener but breaks before children,
        // since UILevels has only 100 slots.
        for (int i = 0; i <= 100; i++)
        {
            // A fresh copy for each pass; without it the lambdas would share the loop variable and
            // all call SelectLevel(100).
            int level = i;
            Button button = Button("LevelBtn" + i, gm.MenuBgDialog.transform, () => gm.SelectLevel(level));
            if (i == 100) break;
            foreach (string child in new[] { "Mark", "Star1", "Star2", "Star3" }) Make(child, button.transform, false);
            gm.UILevels[i] = button.gameObject;
        }

        gm.Total_Target = Label("Total_Target", canvas);
        gm.Total_Ball = Label("Total_Ball", canvas);
        Button("Settings", canvas, gm.OnClickSettongDialog);
        Button("Shop", canvas, gm.OnClickShopDialog);
        Button("MoreGames", canvas, gm.OnclickAds);
        Button reset = Button("ResetScene", canvas, null);
        // The listener is a method of the ResetScene added to the button itself, so it can only be
        // wired once that component exists.
        reset.onClick.AddListener(reset.gameObject.AddComponent<ResetScene>().SceneReset);
        // Starts hidden: an Image with a Button that calls OpenAppLink.
        gm.DownloadImage = Make("DownloadImage", canvas, false).AddComponent<Image>();
        gm.DownloadImage.gameObject.AddComponent<Button>().onClick.AddListener(gm.OpenAppLink);

        // Hidden panel holding MissionLabel and the Next, Restart, Menu, Skip, Share and Rate
        // buttons; Next is also kept as NextLevelBtn.
        gm.BgDialog = Make("BgDialog", canvas, false);
        gm.MissionLabel = Label("MissionLabel", gm.BgDialog.transform);
        gm.NextLevelBtn = Button("Next", gm.BgDialog.transform, gm.NextLevel);
        Button("Restart", gm.BgDialog.transform, gm.RestartLevel);
        Button("Menu", gm.BgDialog.transform, gm.MenuScene);
        Button("Skip", gm.BgDialog.transform, gm.SkipLevel);
        Button("Share", gm.BgDialog.transform, gm.OnclickShareBtn);
        Button("Rate", gm.BgDialog.transform, gm.OnClickShare);
        gm.ContinueDialog = Make("ContinueDialog", canvas, false);
        Button("Continue", gm.ContinueDialog.transform, gm.ContinueCurrentLevel);

        gm.SettingDialog = Make("SettingDialog", canvas, false);
        // The controller sits on a SettingPanel child of the dialog, with both toggles and the
        // Back button below it; Back gets no listener here.
        SettingDialogController settings = Make("SettingPanel", gm.SettingDialog.transform).AddComponent<SettingDialogController>();
        settings.BackgroundToggle = Make("MusicToggle", settings.transform).AddComponent<Toggle>();
        settings.GameMusicToggle = Make("SoundToggle", settings.transform).AddComponent<Toggle>();
        settings.BackButton = Button("Back", settings.transform, null);

        gm.ShopDialog = Make("ShopDialog", canvas, false);
        ShopController shop = gm.ShopDialog.AddComponent<ShopController>();
        // ShopController lives on the dialog object, and its ShopDialog field points back at that
        // same object.
        shop.ShopDialog = gm.ShopDialog;
        shop.Total_Points = Label("Total_Points", shop.transform);
        Button("CloseShop", shop.transform, shop.OnclickCloseShopDialog);
        string[] balls = { "BaseBall", "GolfBall", "PoolBall", "BowlingBall", "SoccerBall", "TennisBall", "FootBall", "VolleyBall", "BalluBall", "BeachBall" };
        Button[] ballButtons = new Button[10];
        shop.CheckImages = new Image[10];
        // Ten check slots but only nine lock slots: BaseBall, at index 0, has its lock inactive
        // and unstored, so GolfBall's lock goes to LockImages[0].
        shop.LockImages = new Image[9];
        for (int i = 0; i < balls.Length; i++)
        {
            ballButtons[i] = Button(balls[i], shop.transform, null);
            Make(balls[i] + "Icon", ballButtons[i].transform);
            shop.CheckImages[i] = Make(balls[i] + "Check", ballButtons[i].transform).AddComponent<Image>();
            // Lock and Price start active for every ball but the first; Owned starts active only
            // for the first.
            Image lockImage = Make(balls[i] + "Lock", ballButtons[i].transform, i > 0).AddComponent<Image>();
            if (i > 0) shop.LockImages[i - 1] = lockImage;
            Make(balls[i] + "Price", ballButtons[i].transform, i > 0);
            Make(balls[i] + "Owned", ballButtons[i].transform, i == 0);
        }
        // The assignment order follows the balls array.
        shop.BaseBallBtn = ballButtons[0];
        shop.GolfBallBtn = ballButtons[1];
        shop.PoolBallBtn = ballButtons[2];
        shop.BallingBallBtn = ballButtons[3];
        shop.SoccarBallBtn = ballButtons[4];
        shop.TennisBallBtn = ballButtons[5];
        shop.FootBallBtn = ballButtons[6];
        shop.VollyBallBtn = ballButtons[7];
        shop.BalluBallBtn = ballButtons[8];
        shop.BeachBallBtn = ballButtons[9];

        shop.PurchaseDialog = Make("PurchaseDialog", canvas, false);
        shop.PurchaseDialog.AddComponent<CoinShopController>();
        // Each lambda reads Purchaser.Instance when it is clicked, not while the scene is being
        // built.
        Button("AdFree", shop.PurchaseDialog.transform, () => Purchaser.Instance.BuyAdFree());
        Button("Coins25000", shop.PurchaseDialog.transform, () => Purchaser.Instance.Buy25000Coins());
        Button("Coins50000", shop.PurchaseDialog.transform, () => Purchaser.Instance.Buy50000Coins());
        Button("Coins100000", shop.PurchaseDialog.transform, () => Purchaser.Instance.Buy100000Coins());
        Button("Restore", shop.PurchaseDialog.transform, () => Purchaser.Instance.RestorePurchases());

        gm.UpgradeDialog = Make("UpgradeDialog", canvas, false);
        UpgradeDialogController upgrade = gm.UpgradeDialog.AddComponent<UpgradeDialogController>();
        // Shares the one shop dialog with GameManager and ShopController.
        upgrade.ShopDialog = gm.ShopDialog;
        Button("UpgradeShop", upgrade.transform, upgrade.OnClickShopBtn);
        Button("UpgradeContinue", upgrade.transform, upgrade.OnclickContinueGame);

        gm.QuitPanel = Make("QuitPanel", canvas, false);
        Button("Yes", gm.QuitPanel.transform, gm.OnclickYes);
        Button("No", gm.QuitPanel.transform, gm.OnClickNo);
        gm.ComingSoonPanel = Make("ComingSoonPanel", canvas, false);
        gm.ConnectionDialog = Make("ConnectionDialog", canvas, false);

        GameObject handCanvas = Make("HandCanvas", canvas);
        Button hand = Button("Hand", handCanvas.transform, null);
        HandManger handManger = hand.gameObject.AddComponent<HandManger>();
        handManger.Canvas = handCanvas;
        // The listener is added only after HandManger exists on the button; its Canvas field is
        // the button's parent, HandCanvas.
        hand.onClick.AddListener(handManger.OnClickHand);

        // Label takes no position, so StarLabel is moved after it is created.
        Label("StarLabel", canvas).transform.localPosition = new Vector3(-4, 8, 0);
        Make("Star", canvas).AddComponent<StarAnimation>();

        StreamVideo video = Make("VideoPanel", canvas).AddComponent<StreamVideo>();
        // The clip is made in code with only a name and a length of 10.
        video.videoToPlay = new VideoClip { name = "PromoClip", length = 10 };
        video.Image = Make("VideoImage", video.transform).AddComponent<RawImage>();
    }

    // A level prefab: catch-zone trigger, Level and Level_Manager on the root, cans at z 5, balls at z -8.
    static GameObject Level(int n, Transform holder, GameObject ringSmoke)
    {
        // Counts follow the index: cans = 1 + n % 3, so Level0 has 1, Level1 2, Level2 3 and
        // Level3 1; every level gets one ball more than it has cans.
        GameObject root = Make("Level" + n, holder);
        int cans = 1 + n % 3;
        // Level sits with a radius-1 trigger sphere on the root; TargetCount and BallCount match
        // the cans and balls built below.
        Level level = Collider<Level>(root, 1, true);
        level.level = n;
        level.TargetCount = cans;
        level.BallCount = cans + 1;
        root.AddComponent<Level_Manager>();
        GameObject[] can = new GameObject[cans];
        for (int i = 0; i < cans; i++)
        {
            // Cans are spread 0.8 apart around x 0: three cans sit at -0.8, 0 and 0.8, two at -0.4
            // and 0.4.
            can[i] = Make("Can" + (i + 1), root.transform, true, (i - (cans - 1) / 2f) * 0.8f, 0.25f, 5, "Target");
            Collider<Rigidbody>(can[i], 0.2f).useGravity = false;
        }
        // Balls are spread the same way over cans + 1 places: one can gives balls at -0.4 and 0.4,
        // two give -0.8, 0 and 0.8.
        for (int i = 0; i <= cans; i++) Ball("Ball" + (i + 1), root.transform, (i - cans / 2f) * 0.8f, ringSmoke);
        if (n == 1)
        {
            // Level1 stacks Can2 on Can1: same x of -0.4, raised from 0.25 to 0.65.
            can[1].transform.localPosition = new Vector3(-0.4f, 0.65f, 5);
            can[1].AddComponent<KeepPosition>();
            // A solid Wall to the right of the cans, and a trigger Blocker among the balls at z
            // -8.
            Collider<WallController>(Make("Wall", root.transform, true, 3, 0.5f, 5, "Wall"), 0.5f);
            Collider<Rigidbody>(Make("Blocker", root.transform, true, 2, 0, -8, "Blocker"), 0.3f, true);
        }
        if (n == 2)
        {
            GameObject button = Make("PushButton", root.transform, true, -3, 0.3f, 5);
            button.AddComponent<MeshRenderer>();
            // PushController's Cage is a separate object at the button's x, not a child of the
            // button.
            Collider<PushController>(button, 0.3f).Cage = Make("Cage", root.transform, true, -3, 0.4f, 5);
            FlipController flip = Make("Flipper", root.transform, true, 3, 2, 5).AddComponent<FlipController>();
            flip.Cyclinders = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Three Cylinder children with Animators, at local x 0, 1 and 2 under the Flipper.
                flip.Cyclinders[i] = Make("Cylinder" + (i + 1), flip.transform, true, i, 0, 0);
                flip.Cyclinders[i].AddComponent<Animator>();
            }
            // Level2 has three cans, so can[2] exists here.
            Make("Top", can[2].transform);
            Make("mychild", can[2].transform);
        }
        if (n == 3)
        {
            // Level3's single can carries a trigger child with TriggerController.
            Collider<TriggerController>(Make("Trigger", can[0].transform), 0.25f, true);
            GameObject roller = Make("Roller", root.transform, true, 2, 0.25f, 5);
            Collider<Rigidbody>(roller, 0.2f);
            // The trigger Bumper moves with the Roller as its child and is tagged Ball2.
            Collider<Rigidbody>(Make("Bumper", roller.transform, true, 0, 0, 0, "Ball2"), 0.25f, true);
            Make("Follower", root.transform, true, 0.1f, 0.8f, 5).AddComponent<KeepTargetPosition>();
        }
        return root;
    }

    static GameObject Ball(string name, Transform parent, float x, GameObject ringSmoke)
    {
        // Each ball is tagged Ball at z -8, with a 0.3 sphere, a gravity-free Rigidbody, a
        // SwipeScript given the shared RingSmoke template, LaunchBall and a hidden Tail.
        GameObject ball = Make(name, parent, true, x, 0, -8, "Ball");
        Collider<Rigidbody>(ball, 0.3f).useGravity = false;
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<SwipeScript>().RingSmoke = ringSmoke;
        ball.AddComponent<LaunchBall>();
        Make("Tail", ball.transform, false);
        return ball;
    }
}
