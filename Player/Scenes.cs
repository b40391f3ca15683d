// The scenes and prefabs of the game, built in code in place of Unity's scene files; sprites and
// sounds are blank placeholders that carry only a name.
using System;
using Spine.Unity;
using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// Each GameObject made here joins Engine.roots as it is built; the Load that Start runs next
    /// clears roots, so these prefabs leave the scene and stay only in Resources.prefabs until
    /// Instantiate copies them.
    /// </summary>
    static void Build()
    {
        Engine.scenes["Splash"] = Splash;
        Engine.scenes["MainMenu"] = MainMenu;
        Engine.scenes["MapScene"] = MapScene;
        Engine.scenes["GamePlay"] = GamePlay;
        Resources.prefabs["Zombie"] = ZombiePrefab();
        Resources.prefabs["Blade"] = Trap("Blade", "blade");
        Resources.prefabs["Dart"] = Trap("Dart", "dart");
        var magnet = Trap("Magnet", "Untagged");
        // The light child starts inactive, so it is not among Engine.Objects until it is
        // activated.
        magnet.AddComponent<MagnetScript>().activeLighting = Make("light", magnet.transform, false, "light");
        Resources.prefabs["Magnet"] = magnet;
        var pad = Trap("MovingPad", "movingpad");
        var moving = pad.AddComponent<MovingPad>();
        moving.speed = 0.05f;
        moving.maxMovingDistance = 2;
        moving.canMove = true;
        moving.fireLeft = Make("fireLeft", pad.transform, true, "fire");
        moving.fireRight = Make("fireRight", pad.transform, false, "fire");
        Resources.prefabs["MovingPad"] = pad;
        Resources.prefabs["Rope"] = Make("Rope", null, true, "rope");
        Resources.prefabs["Rope"].AddComponent<Rope>();
    }

    /// <summary>
    /// Setting the parent first moves the object from roots to its parent's children; for null, the
    /// object is taken out of roots and added back, so it is listed once. A sprite name gets a
    /// SpriteRenderer holding a named placeholder, which Look prints.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string sprite = null)
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        o.SetActive(active);
        if (sprite != null) o.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return o;
    }

    static GameObject Label(string name, Transform parent)
    {
        var o = Make(name, parent);
        o.AddComponent<UILabel>();
        return o;
    }

    static GameObject Button(string name, Transform parent, Action onClick, bool active = true)
    {
        var o = Make(name, parent, active);
        o.AddComponent<UIButton>().onClick = onClick;
        // The BoxCollider is the lock: Tap and Look treat a button whose BoxCollider is disabled
        // as locked.
        o.AddComponent<BoxCollider>();
        return o;
    }

    static void Sound(GameObject o, string clip)
    {
        o.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
    }

    static GameObject Trap(string name, string tag)
    {
        // The sprite takes the lower-cased name, so MovingPad gives movingpad, while the tag is
        // passed separately, so the Magnet stays Untagged.
        var o = Make(name, null, true, name.ToLower());
        o.tag = tag;
        o.AddComponent<BoxCollider2D>();
        return o;
    }

    static GameObject ZombiePrefab()
    {
        var o = Make("Zombie");
        var zombie = o.AddComponent<Zombie>();
        o.AddComponent<SkeletonAnimation>();
        o.AddComponent<PolygonCollider2D>();
        // The PolygonCollider2D is the first Collider2D, so GetComponent<Collider2D>, and with it
        // the argument of the trigger commands, gets the polygon and not this disabled box.
        o.AddComponent<BoxCollider2D>().enabled = false;
        o.AddComponent<Rigidbody2D>();
        Sound(o, "zombie die 1");
        // With two AudioSources, GetComponent<AudioSource> returns the first, zombie die 1.
        Sound(o, "zombie die 2");
        zombie.blood = Make("blood", o.transform, false, "blood");
        return o;
    }

    static void Splash()
    {
        var splash = Make("Splash").AddComponent<SplashScript>();
        // The logo starts inactive, so its tweens run no Update until it is activated.
        splash.logo = Make("logo", splash.transform, false, "logo");
        // This first TweenAlpha is enabled and uses the defaults, 0 to 1 over one second; it is
        // the one GetComponent<TweenAlpha> finds, and when it ends it calls startFadeOut.
        splash.logo.AddComponent<TweenAlpha>().onFinished = splash.startFadeOut;
        var fadeOut = splash.logo.AddComponent<TweenAlpha>();
        fadeOut.from = 1;
        fadeOut.to = 0;
        // The fade-out stays disabled until it is played; about one second of frames later it
        // calls toMainMenu.
        fadeOut.enabled = false;
        fadeOut.onFinished = splash.toMainMenu;
    }

    static void MainMenu()
    {
        var menu = Make("MainMenu").AddComponent<MenuScript>();
        menu.gameObject.AddComponent<AudioSource>();
        menu.clickSound = new AudioClip { name = "click" };
        menu.mainUI1 = Make("mainUI1", menu.transform);
        menu.mainUI2 = Make("mainUI2", menu.transform);
        var top = menu.mainUI1.transform;
        Button("play", top, menu.play);
        Button("setting", top, menu.openSetting);
        menu.btInfo = SettingButton("btInfo", top, menu.showInfo);
        menu.btSound = SettingButton("btSound", top, menu.changeSound);
        menu.btLanguage = SettingButton("btLanguage", top, menu.changeLanguage);
        menu.btRemoveAd = Button("removeAd", menu.mainUI2.transform, menu.showDialogRemoveAd);
        Button("facebook", menu.mainUI2.transform, menu.openFacebookPage);
        // StartCoroutine finds shareScreenShot by name and runs its first step at once; later
        // steps run from Engine timers.
        Button("share", menu.mainUI2.transform, () => menu.StartCoroutine("shareScreenShot"));
        menu.infoUI = Make("infoUI", menu.transform, false, "info");
        Button("back", menu.infoUI.transform, menu.hideInfo);
        menu.dialogRemoveAd = Make("dialogRemoveAd", menu.transform, false);
        menu.dialogRemoveAd.AddComponent<UIScaleAnimation>();
        menu.removeAdText = Label("removeAdText", menu.dialogRemoveAd.transform);
        Button("buy", menu.dialogRemoveAd.transform, menu.purchaseRemoveAd);
        Button("restore", menu.dialogRemoveAd.transform, menu.restorePurchase);
        Button("close", menu.dialogRemoveAd.transform, menu.closeDialogRemoveAd);
        menu.congratMessage = Make("congratMessage", menu.transform, false);
        menu.congratMessageLbl = Label("congratText", menu.congratMessage.transform);
        Button("ok", menu.congratMessage.transform, menu.closeCongratMessage);
        // This zombie is made inside the scene action, after Load has cleared roots, so it stays
        // in the MainMenu scene, unlike the registered prefab.
        menu.zombie = ZombiePrefab();
        Make("menusaw", null, true, "saw").tag = "menusaw";
    }

    static GameObject SettingButton(string name, Transform parent, Action onClick)
    {
        var o = Button(name, parent, onClick, false);
        // The setting buttons start hidden, with both tweens off until something enables them.
        o.AddComponent<TweenPosition>().enabled = false;
        o.AddComponent<TweenRotation>().enabled = false;
        return o;
    }

    static void MapScene()
    {
        var map = Make("Map").AddComponent<MapScript>();
        map.scrollView = Make("scrollView", map.transform);
        map.scrollView.AddComponent<UIScrollView>();
        map.scrollView.AddComponent<UICenterOnChild>();
        // All 90 level buttons start locked, with the sprite level_lock and a disabled
        // BoxCollider, which Tap reports as locked.
        map.levelButtonArray = new GameObject[90];
        for (var i = 0; i < 90; i++)
        {
            var button = map.levelButtonArray[i] = Button("level" + (i + 1), map.scrollView.transform, null);
            // button is declared inside the loop, so each lambda passes its own button; onClick is
            // set after the assignment because the lambda needs the variable.
            button.GetComponent<UIButton>().onClick = () => map.selectLevel(button);
            button.GetComponent<UIButton>().normalSprite = "level_lock";
            button.GetComponent<BoxCollider>().enabled = false;
            // The buttons sit 0.25 apart along x under the scroll view, so level10 is at x 2.25.
            button.transform.position = new Vector3(i * 0.25f, 0, 0);
        }
        Button("back", map.transform, map.backToMenu);
        Button("facebook", map.transform, map.openFacebook);
        map.textFacebook = Label("textFacebook", map.transform);
        var panel = Make("panel", map.transform);
        panel.AddComponent<BoxCollider2D>();
        panel.AddComponent<MovablePanel>();
    }

    static void GamePlay()
    {
        var game = Make("GamePlay").AddComponent<GamePlayUIScript>();
        var scene = game.transform;
        game.gameObject.AddComponent<AudioSource>();
        game.clickSound = new AudioClip { name = "click" };
        game.bgImage = Make("bgImage", scene);
        game.bgImage.AddComponent<SpriteRenderer>();
        game.bgList = new Sprite[3];
        for (var stage = 1; stage <= 3; stage++)
        {
            Sound(game.bgImage, "music" + stage);
            // Index stage - 1 keeps the array zero-based: stage 1 fills bgList[0] with
            // background1, and bgImage gains AudioSources music1 to music3 in that order.
            game.bgList[stage - 1] = new Sprite { name = "background" + stage };
        }
        game.parentGameObject = Make("level", scene).transform;
        game.lblLevel = Label("lblLevel", scene);
        game.lblTime = Label("lblTime", scene);
        Button("menu", scene, game.menuHandle);
        game.menuObject = Make("levelMenu", scene);
        var slideOpen = game.menuObject.AddComponent<TweenPosition>();
        var slideClosed = game.menuObject.AddComponent<TweenPosition>();
        // slideOpen runs from the origin to (0, -1, 0) and slideClosed runs back; both wait
        // disabled, and GetComponent<TweenPosition> finds slideOpen.
        slideOpen.to = slideClosed.from = new Vector3(0, -1, 0);
        slideOpen.enabled = slideClosed.enabled = false;
        Button("share", game.menuObject.transform, game.share);
        game.dialogWin = Make("dialogWin", scene, false);
        Button("next", game.dialogWin.transform, game.nextLevel);
        game.dialogLose = Make("dialogLose", scene, false);
        // The three holders get buttons with the same names, and Find takes the first active one
        // in child order: with levelMenu and dialogWin both active, restart is levelMenu's and
        // restart#2 is dialogWin's.
        foreach (var holder in new[] { game.dialogWin, game.dialogLose, game.menuObject })
        {
            Button("restart", holder.transform, game.resetGame);
            Button("home", holder.transform, game.toHome);
            Button("map", holder.transform, game.toMap);
        }
        game.tutorial1 = Tutorial("tutorial1", scene);
        game.tutorial2 = Tutorial("tutorial2", scene);
        game.tutorial3 = Tutorial("tutorial3", scene);
        // tutorial3 gets a second text label under tur2; in Find's order, tutorial3's own text
        // comes before the one under tur2.
        Label("text", Make("tur2", game.tutorial3.transform).transform);
        game.tutorial4 = Tutorial("tutorial4", scene);
    }

    static GameObject Tutorial(string name, Transform parent)
    {
        var o = Make(name, parent, false);
        Label("text", o.transform);
        return o;
    }
}
