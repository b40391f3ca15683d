/*
 * Plays the game through Player commands and checks the scene objects, PlayerPrefs values and
 * console output that result. The constructor resets process-wide state before each test: the data
 * path, saved preferences and two static GamePlayUIScript fields. It also sends Console output
 * into a fresh StringWriter, so effects that are only logged, such as ad calls, URL opens and
 * intents, can be counted with Count. Because all of this state is shared, the assembly attribute
 * turns off parallel test runs. Find, Text and Shown read scene objects, Play stores a level
 * before starting GamePlay, and KillAll hits every zombie with a named trap.
 */
using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using Spine.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, each played through the Player's commands, then the rules
/// that these rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this writer holds only the output of the
    /// current test and every Count starts at zero.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Points the data path at a temp folder, so the share tests write and delete share.png
        // there.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "zombie-game-tests");
        // Clears the unlocked level, language, sound and game-completed flags left by earlier
        // tests, so each test starts from the defaults passed to GetInt and GetString.
        PlayerPrefs.DeleteAll();
        // These fields are static and would carry over from earlier tests; the every-fifth-win and
        // every-fifth-restart ad tests expect them to start at zero.
        GamePlayUIScript.winTime = GamePlayUIScript.restartTime = 0;
        // Console output is redirected before any scene starts, so logs written during startup,
        // such as Appodeal.initialize, are captured.
        Console.SetOut(log);
    }

    static void Do(params string[] commands) { foreach (var command in commands) Player.Do(command); }
    static GameObject Find(string name) => Player.Find(name);
    static string Text(string name) => Find(name).GetComponent<UILabel>().text;
    /// <summary>
    /// True when any object returned by Engine.Objects has this name; the tests use this to decide
    /// whether dialogs, buttons and labels are shown.
    /// </summary>
    static bool Shown(string name) => Engine.Objects().Any(o => o.name == name);
    /// <summary>
    /// Splitting on the substring gives one piece more than the number of non-overlapping matches.
    /// For example, "a X b X" splits into three pieces, so the count is 2, and a log without a
    /// match gives one piece, so the count is 0.
    /// </summary>
    int Count(string logged) => log.ToString().Split(logged).Length - 1;

    static void Play(int level)
    {
        // The level must be saved before the scene starts so that GamePlay loads it; with the key
        // unset after DeleteAll, GamePlay opens level 1.
        PlayerPrefs.SetInt(Constant.SELECTED_LEVEL, level);
        Player.Start("GamePlay");
    }

    static void KillAll(string trap)
    {
        // Zombies are counted once before any hits, so the loop bound stays fixed even if dying
        // zombies change the scene. The hits use 1-based suffixes: #1, #2 and so on.
        var zombies = Engine.Objects().Count(o => o.GetComponent<Zombie>() != null);
        for (var i = 1; i <= zombies; i++) Do("hit Zombie(Clone)#" + i + " " + trap);
    }

    [Fact]
    public void SplashStartsAdsShowsTheLogoAndFadesToTheMainMenu()
    {
        Player.Start();
        Assert.Contains("Appodeal.initialize", log.ToString());
        var fades = Find("logo").GetComponents<TweenAlpha>();
        // The waits add up: the first fade is off at 1 s, the second is still off at 2.5 s and
        // running at 3.1 s, and the scene is MainMenu by 4.1 s.
        Do("wait 1");
        Assert.False(fades[0].enabled);
        Do("wait 1.5");
        Assert.False(fades[1].enabled);
        Do("wait 0.6");
        Assert.True(fades[1].enabled);
        Do("wait 1");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void MainMenuSetsFrameRateAdsSkinAndCongratulatesOnceInTheSavedLanguage()
    {
        // Setting -1 first proves that MainMenu itself sets the frame rate to 60.
        Application.targetFrameRate = -1;
        PlayerPrefs.SetString(Constant.LANGUAGE, "vie");
        PlayerPrefs.SetInt(Constant.GAME_COMPLETED, 1);
        Player.Start("MainMenu");
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, Count("Appodeal.show(" + Appodeal.BANNER_TOP + ")"));
        Assert.Equal(1, Count("Appodeal.show(" + Appodeal.INTERSTITIAL + ")"));
        Assert.Contains(Find("Zombie").GetComponent<SkeletonAnimation>().skeleton.skin, new[] { "da xam", "da xanh", "toc do", "toc vang" });
        Assert.StartsWith("Chúc mừng", Text("congratText"));
        // A second start of MainMenu with the flag still saved must not show the message again.
        Player.Start("MainMenu");
        Assert.False(Shown("congratMessage"));
    }

    [Fact]
    public void PlayButtonAndTheSawOnTheZombieOpenTheMap()
    {
        Player.Start("MainMenu");
        Do("tap play");
        Assert.Equal("MapScene", Engine.scene);
        Player.Start("MainMenu");
        // The saw hit changes the scene only after a delay: it is still MainMenu at once and
        // MapScene 0.5 s later.
        Do("hit menusaw Zombie");
        Assert.Equal("MainMenu", Engine.scene);
        Do("wait 0.5");
        Assert.Equal("MapScene", Engine.scene);
    }

    [Fact]
    public void SettingsButtonShowsAndHidesItsButtonsEveryTime()
    {
        Player.Start("MainMenu");
        string[] buttons = { "btInfo", "btSound", "btLanguage" };
        // The loop runs twice to show that the toggle works again after it has been hidden.
        for (var i = 0; i < 2; i++)
        {
            Do("tap setting");
            Assert.All(buttons, b => Assert.True(Shown(b)));
            Do("tap setting");
            Assert.All(buttons, b => Assert.False(Shown(b)));
        }
    }

    [Fact]
    public void SoundButtonMutesGreysAndEverySceneAppliesIt()
    {
        Player.Start("MainMenu");
        Do("tap setting", "tap btSound");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("soundOn", 1));
        foreach (var scene in new[] { "MapScene", "GamePlay", "MainMenu" })
        {
            // The volume is forced back to 1 before each start, so the assert proves each scene
            // reapplies the saved mute.
            AudioListener.volume = 1;
            Player.Start(scene);
            Assert.Equal(0, AudioListener.volume);
        }
        // The settings panel is reopened to reach btSound, whose colour should show the muted
        // state.
        Do("tap setting");
        Assert.Equal(Color.gray, Find("btSound").GetComponent<UIButton>().defaultColor);
        Do("tap btSound");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(Color.white, Find("btSound").GetComponent<UIButton>().defaultColor);
    }

    [Fact]
    public void LanguageButtonFlipsTheFlagAndTheTextsFollow()
    {
        Player.Start("MainMenu");
        Do("tap setting", "tap btLanguage");
        // With the key unset, "eng" is the default, so one tap switches the language to "vie".
        Assert.Equal("vie", PlayerPrefs.GetString(Constant.LANGUAGE, "eng"));
        Assert.Equal("bt-flag-2", Find("btLanguage").GetComponent<UIButton>().normalSprite);
        Do("tap removeAd");
        Assert.StartsWith("Bạn có muốn", Text("removeAdText"));
        Player.Start("MapScene");
        // In English the same label reads "Support us"; this prefix confirms the map uses the
        // saved language.
        Assert.StartsWith("Like page", Text("textFacebook"));
        Play(1);
        Assert.Equal("Chạm để phá bom.", Text("text"));
        Player.Start("MainMenu");
        Do("tap setting", "tap btLanguage");
        Assert.Equal("eng", PlayerPrefs.GetString(Constant.LANGUAGE, "eng"));
        Assert.Equal("bt-flag-1", Find("btLanguage").GetComponent<UIButton>().normalSprite);
    }

    [Fact]
    public void InfoHidesTheMainUiAndBackBringsItBack()
    {
        Player.Start("MainMenu");
        Do("tap setting", "tap btInfo");
        Assert.False(Shown("mainUI1") || Shown("mainUI2"));
        Assert.True(Shown("infoUI"));
        Do("tap back");
        Assert.True(Shown("mainUI1") && Shown("mainUI2"));
        Assert.False(Shown("infoUI"));
    }

    [Fact]
    public void RemoveAdDialogShowsThePriceAndCloses()
    {
        Player.Start("MainMenu");
        Do("tap removeAd");
        // No language is saved, so the English text and the price are expected.
        Assert.StartsWith("Do you want to spent 2.99$", Text("removeAdText"));
        Do("tap close");
        Assert.False(Shown("dialogRemoveAd"));
    }

    [Fact]
    public void CongratulationCloses()
    {
        PlayerPrefs.SetInt(Constant.GAME_COMPLETED, 1);
        Player.Start("MainMenu");
        Assert.StartsWith("Congratulation!", Text("congratText"));
        Do("tap ok");
        Assert.False(Shown("congratMessage"));
    }

    [Fact]
    public void FacebookOpensThePageAtMostOnceASecond()
    {
        foreach (var scene in new[] { "MainMenu", "MapScene" })
        {
            Player.Start(scene);
            // Two quick taps open the page once and the tap after 1 s opens it again, giving two
            // per scene and four in all.
            Do("tap facebook", "tap facebook", "wait 1", "tap facebook");
        }
        Assert.Equal(4, Count("open URL fb://page/"));
    }

    [Fact]
    public void ShareSavesAScreenshotAndSendsItsPathInAnIntent()
    {
        var screenshot = Path.Combine(Application.persistentDataPath, "share.png");
        foreach (var start in new Action[] { () => Player.Start("MainMenu"), () => Play(1) })
        {
            File.Delete(screenshot);
            // The log is cleared on each pass, so every Count checks only this scene's share.
            log.GetStringBuilder().Clear();
            start();
            Do("tap share");
            Assert.True(File.Exists(screenshot));
            Assert.Equal(1, Count("setAction(android.content.Intent.ACTION_SEND)"));
            Assert.Equal(1, Count("putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse(file://" + screenshot + "))"));
            Assert.Equal(1, Count("setType(image/png)"));
            Assert.Equal(1, Count("startActivity(android.content.Intent)"));
            // The save must be logged before startActivity, so the intent refers to a file that
            // already exists.
            Assert.True(log.ToString().IndexOf("screenshot saved share.png") < log.ToString().IndexOf("startActivity"));
        }
    }

    [Fact]
    public void MapOpensLevelsUpToTheLastUnlockedAndScrollsOnlyPastThirty()
    {
        // With 40 levels unlocked, more than 30, the map scrolls left; with 30 unlocked, the
        // scroll view stays at x = 0.
        PlayerPrefs.SetInt(Constant.LAST_UNLOCKED_LEVEL, 40);
        Player.Start("MapScene");
        Assert.Equal("level_open", Find("level40").GetComponent<UIButton>().normalSprite);
        Assert.True(Find("level40").GetComponent<BoxCollider>().enabled);
        Assert.False(Find("level41").GetComponent<BoxCollider>().enabled);
        Assert.StartsWith("Support us", Text("textFacebook"));
        Assert.True(Find("scrollView").transform.position.x < 0);
        PlayerPrefs.SetInt(Constant.LAST_UNLOCKED_LEVEL, 30);
        Player.Start("MapScene");
        Assert.Equal(0, Find("scrollView").transform.position.x);
    }

    [Fact]
    public void MapPlaysAnOpenLevelIgnoresALockedOneAndGoesBack()
    {
        PlayerPrefs.SetInt(Constant.LAST_UNLOCKED_LEVEL, 3);
        Player.Start("MapScene");
        // Level 4 is past the last unlocked level 3, so the tap leaves the scene unchanged.
        Do("tap level4");
        Assert.Equal("MapScene", Engine.scene);
        Do("tap level3");
        Assert.Equal("Level 3", Text("lblLevel"));
        Player.Start("MapScene");
        Do("tap back");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void FirstLevelLoadsUnderTheParentWithMusicTutorialAndNoBanner()
    {
        // Started without Play, so no level is saved and the default, level 1, loads.
        Player.Start("GamePlay");
        Assert.Equal("Level 1", Text("lblLevel"));
        Assert.Same(Find("level").transform, Find("Zombie(Clone)").transform.parent);
        Assert.Same(Find("level").transform, Find("Blade(Clone)").transform.parent);
        Assert.True(Find("bgImage").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("background1", Find("bgImage").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Touch to trigger the bomb.", Text("text"));
        Assert.Equal(1, Count("Appodeal.hide(" + Appodeal.BANNER + ")"));
    }

    [Fact]
    public void EveryLevelLoadsItsZombiesAndItsStagesMusicAndBackground()
    {
        for (var level = 1; level <= 90; level++)
        {
            Play(level);
            // Levels 1–30 are stage 0, 31–60 stage 1 and 61–90 stage 2. The zombie count cycles 1,
            // 2, 3: for level 45, the stage is 44 / 30 = 1 and the count is 1 + 44 % 3 = 3.
            var stage = (level - 1) / 30;
            Assert.Equal(1 + (level - 1) % 3, Engine.Objects().Count(o => o.GetComponent<Zombie>() != null));
            // bgImage holds one AudioSource per stage, in order, and only the current stage's
            // source plays.
            Assert.Equal(new[] { stage == 0, stage == 1, stage == 2 }, Find("bgImage").GetComponents<AudioSource>().Select(a => a.isPlaying));
            Assert.Equal("background" + (stage + 1), Find("bgImage").GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    [Fact]
    public void TutorialsShowOnlyOnTheirLevels()
    {
        Play(2);
        Assert.Equal("Touch to remove Wood object", Text("text"));
        Play(31);
        Assert.Equal("Swipe to cut the rope", Text("text"));
        Assert.StartsWith("Switch Button", Text("text#2"));
        Play(61);
        Assert.Equal("Drop the ball here", Text("text"));
        // Level 3 has no tutorial, so no "text" label exists.
        Play(3);
        Assert.False(Shown("text"));
    }

    [Fact]
    public void KillingEveryZombieWinsUnlocksTheNextLevelAndStopsTheClock()
    {
        Play(2);
        // Level 2 has two zombies, so the first kill alone does not win.
        Do("hit Zombie(Clone) Blade(Clone)");
        Assert.False(Shown("dialogWin"));
        Do("hit Zombie(Clone)#2 Blade(Clone)");
        Assert.True(Shown("dialogWin"));
        Assert.Equal(3, PlayerPrefs.GetInt(Constant.LAST_UNLOCKED_LEVEL, 1));
        // Waiting past the 60-second countdown shows that a win stops the clock, since no lose
        // dialog appears.
        Do("wait 61");
        Assert.False(Shown("dialogLose"));
    }

    [Fact]
    public void UnlockNeverMovesBackAndLevelNinetyCompletesTheGame()
    {
        PlayerPrefs.SetInt(Constant.LAST_UNLOCKED_LEVEL, 10);
        Play(1);
        KillAll("Blade(Clone)");
        // Winning level 1 with level 10 already unlocked keeps 10; the saved level only moves up.
        Assert.Equal(10, PlayerPrefs.GetInt(Constant.LAST_UNLOCKED_LEVEL, 1));
        PlayerPrefs.SetInt(Constant.LAST_UNLOCKED_LEVEL, 90);
        Play(90);
        KillAll("Blade(Clone)");
        Assert.True(Shown("dialogWin"));
        // Level 90 is the last one, so the win dialog has no next button.
        Assert.False(Shown("next"));
        Assert.Equal(1, PlayerPrefs.GetInt(Constant.GAME_COMPLETED, 0));
        Assert.Equal(90, PlayerPrefs.GetInt(Constant.LAST_UNLOCKED_LEVEL, 1));
    }

    [Fact]
    public void EveryFifthWinShowsAnAd()
    {
        for (var win = 1; win <= 10; win++)
        {
            Play(1);
            KillAll("Blade(Clone)");
            // Integer division: wins 1–4 expect 0 shows, wins 5–9 expect 1 and win 10 expects 2.
            Assert.Equal(win / 5, Count("Appodeal.show(131)"));
        }
    }

    [Fact]
    public void CountdownShowsTwoDigitSecondsAndLosesAtZero()
    {
        Play(1);
        Do("wait 1");
        // The clock starts at 60 s: after 1 s it reads 0:59, and after 53 s it reads 0:07, with
        // the seconds padded to two digits.
        Assert.Equal("0:59", Text("lblTime"));
        Do("wait 52");
        Assert.Equal("0:07", Text("lblTime"));
        Assert.False(Shown("dialogLose"));
        // The seven seconds reach 60 s in total, and the extra two show that the clock stays at
        // 0:00 and the lose dialog appears.
        Do("wait 7", "wait 2");
        Assert.Equal("0:00", Text("lblTime"));
        Assert.True(Shown("dialogLose"));
    }

    [Fact]
    public void MenuButtonSlidesTheMenuOpenThenClosed()
    {
        Play(1);
        // The first tween slides the menu open to y = -1 and the second slides it back to y = 0.
        var slides = Find("levelMenu").GetComponents<TweenPosition>();
        Do("tap menu");
        Assert.True(slides[0].enabled);
        Do("wait 1");
        Assert.Equal(-1, Find("levelMenu").transform.position.y);
        Do("tap menu");
        Assert.True(slides[1].enabled);
        Do("wait 1");
        Assert.Equal(0, Find("levelMenu").transform.position.y);
    }

    [Fact]
    public void WinDialogRestartsGoesToTheNextLevelHomeAndMap()
    {
        Play(1);
        KillAll("Blade(Clone)");
        // Restart hides the win dialog and reloads the zombies, so they can all be killed again.
        Do("tap restart");
        Assert.False(Shown("dialogWin"));
        KillAll("Blade(Clone)");
        Do("tap next");
        Assert.Equal("Level 2", Text("lblLevel"));
        Do("tap home");
        Assert.Equal("MainMenu", Engine.scene);
        Play(1);
        Do("tap map");
        Assert.Equal("MapScene", Engine.scene);
    }

    [Fact]
    public void EveryFifthRestartShowsAnAd()
    {
        Play(1);
        for (var restart = 1; restart <= 10; restart++)
        {
            Do("tap restart");
            // The count is read after each restart: restarts 1–4 expect 0, 5–9 expect 1 and 10
            // expects 2.
            Assert.Equal(restart / 5, Count("Appodeal.show(3)"));
        }
    }

    [Fact]
    public void ZombieDiesOnceOnADartWithItsSkinsSound()
    {
        Play(31);
        var zombie = Find("Zombie(Clone)");
        var spine = zombie.GetComponent<SkeletonAnimation>();
        var sounds = zombie.GetComponents<AudioSource>();
        Do("hit Zombie(Clone) Dart(Clone)");
        Assert.Equal("die 2", spine.state.animation);
        Assert.Equal(2, spine.timeScale);
        Assert.False(zombie.GetComponent<PolygonCollider2D>().enabled);
        Assert.True(zombie.GetComponent<BoxCollider2D>().enabled);
        Assert.True(Shown("blood"));
        // The first two skins map to sound 0 and the last two to sound 1; for example, "toc do" is
        // at index 2, and 2 / 2 = 1.
        var sound = Array.IndexOf(new[] { "da xam", "da xanh", "toc do", "toc vang" }, spine.skeleton.skin) / 2;
        Assert.Equal(new[] { sound == 0, sound == 1 }, sounds.Select(a => a.isPlaying));
        // The sound is stopped by hand, so if it stays off after a second dart hit, the death ran
        // only once.
        sounds[sound].isPlaying = false;
        Do("hit Zombie(Clone) Dart(Clone)");
        Assert.False(sounds[sound].isPlaying);
    }

    [Fact]
    public void ZombieOnAMovingPadStopsFallingAndRidesIt()
    {
        Play(61);
        var zombie = Find("Zombie(Clone)").transform;
        var pad = Find("MovingPad(Clone)").transform;
        // Staying on the pad makes the zombie kinematic. Half a second later it is a child of the
        // pad and keeps the same x offset to three decimal places.
        Do("stay Zombie(Clone) MovingPad(Clone)");
        Assert.True(zombie.GetComponent<Rigidbody2D>().isKinematic);
        var offset = zombie.position.x - pad.position.x;
        Do("wait 0.5");
        Assert.Same(pad, zombie.parent);
        Assert.Equal(offset, zombie.position.x - pad.position.x, 3);
    }

    [Fact]
    public void MovingPadTurnsAfterItsDistanceAndSwapsItsFire()
    {
        Play(61);
        var pad = Find("MovingPad(Clone)").transform;
        var start = pad.position.x;
        // After 0.75 s the right fire shows and the pad is still within 2 units of its start.
        // After a further 0.7 s the fires swap and the pad has come back to within 0.5 units.
        Do("wait 0.75");
        Assert.True(Shown("fireRight") && !Shown("fireLeft"));
        Assert.True(pad.position.x < start + 2);
        Do("wait 0.7");
        Assert.True(Shown("fireLeft") && !Shown("fireRight"));
        Assert.True(pad.position.x < start + 0.5f);
    }

    [Fact]
    public void MagnetLightsWhileADartIsInside()
    {
        Play(31);
        // The light follows the dart: it is on after enter and off after exit.
        Do("enter Magnet(Clone) Dart(Clone)");
        Assert.True(Shown("light"));
        Do("exit Magnet(Clone) Dart(Clone)");
        Assert.False(Shown("light"));
    }

    [Fact]
    public void DraggingThePanelLogsIt()
    {
        Player.Start("MapScene");
        Do("drag panel");
        // One drag of the panel writes "Drag" exactly once.
        Assert.Equal(1, Count("Drag"));
    }
}
