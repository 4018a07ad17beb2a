/*
 * Drives each feature the player or the game reaches, end to end. Every test begins from the base
 * class's wiped preferences, may seed PlayerPrefs or unlock levels before Start, then feeds
 * command lines through Play and reads the scene by object name, label text and the captured
 * console log. Steps within a test run in order against the same static game state, so later
 * asserts see everything earlier commands did. Many waits bracket the 2.5 s end-of-level delay or
 * the 2 s splash, checking one side and then the other.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// One test for each thing the player or the game does.
public class JobTests : GameTest
{
    [Fact]
    public void Splash_loads_GamePlay_after_two_seconds_and_keeps_the_ServerController()
    {
        // Loads Splash directly instead of calling Start, which already waits 2.1 s and would hide
        // the moment before the switch.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
        // 1.9 s is just short of the 2 s splash delay, so GamePlay's GameManager must not exist
        // yet; 0.3 s more reaches 2.2 s, past it.
        Play("wait 1.9");
        Assert.False(Active("GameManager"));
        Play("wait 0.3");
        Assert.True(Active("GameManager"));
        // The ServerController must still be findable once GamePlay has loaded, which is what
        // keeping it means here.
        Assert.True(Active("ServerController"));
    }

    [Fact]
    public void Cross_promotion_shows_the_downloaded_image_once_and_opens_its_store_page()
    {
        // Climbs parent folders from the test binaries until one holds stubs/promo, then serves
        // that folder with python3's http.server on port 8765.
        string folder = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(folder, "stubs", "promo"))) folder = Path.GetDirectoryName(folder);
        using Process server = Process.Start(new ProcessStartInfo("python3", "-m http.server 8765 --bind 127.0.0.1")
        {
            WorkingDirectory = Path.Combine(folder, "stubs", "promo"), RedirectStandardError = true, RedirectStandardOutput = true
        });
        // The finally kills the server even when an assert fails, so the port is free for later
        // runs.
        try
        {
            // Polls at most 50 times, 100 ms apart, about 5 s in all; if the port never answers,
            // the loop just ends and the test goes on.
            for (int i = 0; i < 50 && !Listening(8765); i++) System.Threading.Thread.Sleep(100);
            // Set before Start because GamePlay's download reads PromoUrl; the base constructor's
            // URL is the one RuleTests expects to fail.
            Scenes.PromoUrl = "http://127.0.0.1:8765/promo.json";
            Start();
            Image image = Get<Image>("DownloadImage");
            // The sprite the ServerController holds must be the very object on DownloadImage, with
            // a 64 px wide texture, and OneTime set.
            Assert.Same(ServerController.Instance.spriteImage, image.sprite);
            Assert.Equal(64, image.sprite.texture.width);
            Assert.True(ServerController.Instance.OneTime);
            Play("tap DownloadImage");
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.riseupgame", Log);
        }
        finally { server.Kill(); }
    }

    /// <summary>
    /// Opens and at once closes a loopback TCP connection; a refused connection raises
    /// SocketException, read as not yet listening.
    /// </summary>
    static bool Listening(int port)
    {
        try { using TcpClient client = new TcpClient("127.0.0.1", port); return true; }
        catch (SocketException) { return false; }
    }

    [Fact]
    public void Level_menu_shows_the_mark_and_saved_stars_of_unlocked_levels()
    {
        // Unlock and stars are saved before Start so the menu reads them when GamePlay builds its
        // level buttons.
        Unlock(0);
        Prefences.SET_LEVEL_STAR(0, 2);
        Start();
        Transform button = Find("LevelBtn0").transform;
        // Child 0 is the unlocked mark and children 1 to 3 the stars: 2 saved stars light children
        // 1 and 2 but not 3, and locked level 1 shows no mark.
        Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => button.GetChild(i).gameObject.activeSelf));
        Assert.False(Find("LevelBtn1").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void Select_a_level_builds_it_shows_its_counts_and_the_banner()
    {
        Start();
        // Neither a locked level after a fresh start nor a button past the last level puts
        // anything under ActiveLevels; ComingSoonPanel is what the player gets instead.
        Play("tap LevelBtn5", "tap LevelBtn100");
        Assert.Equal(0, Find("ActiveLevels").transform.childCount);
        Assert.True(Active("ComingSoonPanel"));
        Play("tap LevelBtn0");
        // The built level is the first child of ActiveLevels; level 0 starts with 1 can and 2
        // balls, and the menu background closes.
        Assert.Equal(0, Find("ActiveLevels").transform.GetChild(0).GetComponent<Level>().level);
        Assert.Equal("1", Label("Total_Target"));
        Assert.Equal("2", Label("Total_Ball"));
        Assert.False(Active("MenuBgDialog"));
        // The banner line comes from AdView.Show, whose log lists placement, size, then position.
        Assert.Contains("banner YOUR_PLACEMENT_ID BANNER_HEIGHT_50 shows at BOTTOM", Log);
    }

    [Fact]
    public void Throw_a_ball_launches_it_toward_the_can()
    {
        Start();
        // Asserts only signs and a z speed above 50, not exact values, since the launch speed
        // derives from the swipe.
        Play("tap LevelBtn0", "swipe Ball1 Can1");
        Rigidbody ball = Get<Rigidbody>("Ball1");
        Assert.True(ball.useGravity);
        Assert.True(ball.velocity.z > 50 && ball.velocity.x > 0 && ball.velocity.y > 0);
        Assert.True(Get<AudioSource>("BallSound").isPlaying);
    }

    [Fact]
    public void Knocked_cans_and_spent_balls_lower_the_counts_and_end_the_level()
    {
        Start();
        // Losing one of level 0's two balls drops Total_Ball from 2 to 1.
        Play("tap LevelBtn0", "fall Ball1");
        Assert.Equal("1", Label("Total_Ball"));
        // Knocking the only can empties Total_Target; 2.4 s is under the 2.5 s end delay, so
        // BgDialog is still hidden until the next 0.2 s passes it.
        Play("fall Can1", "wait 2.4");
        Assert.Equal("0", Label("Total_Target"));
        Assert.False(Active("BgDialog"));
        Play("wait 0.2");
        // Ending with one ball unused earns the full 3-star rate; RuleTests checks 2 stars when no
        // ball is left.
        Assert.Equal(3, GameManager.CurrentLevelRate);
    }

    [Fact]
    public void Mission_complete_shows_the_dialog_and_saves_the_stars()
    {
        Start();
        Play("tap LevelBtn0");
        // Clear knocks Can1 then waits 2.6 s, past the end delay, so the dialog is up.
        Clear("Can1");
        Assert.Equal("Mission Complete", Label("MissionLabel"));
        Assert.True(Active("Next"));
        Assert.Equal(3, Prefences.GET_LEVEL_STAR(0));
    }

    [Fact]
    public void Game_over_with_one_can_left_offers_to_continue()
    {
        // With Can1 down and all three balls lost, one can remains, the case that offers
        // ContinueDialog; RuleTests shows no offer when no can has fallen.
        Unlock(1);
        Start();
        Play("tap LevelBtn1", "fall Can1");
        Play(LoseLevel1);
        Assert.Equal("Game Over", Get<GameManager>("GameManager").MissionLabel.text);
        Assert.True(Active("ContinueDialog"));
        Assert.Equal(1, Prefences.GET_LEVEL_STAR(1));
    }

    [Fact]
    public void Continue_shows_a_rewarded_ad_adds_a_ball_and_the_next_fall_decides()
    {
        Unlock(1);
        Start();
        Play("tap LevelBtn1", "fall Can1");
        Play(LoseLevel1);
        // Continue plays the rewardedVideo placement and parents a new Ball(Clone) under the
        // current level object.
        Play("tap Continue");
        Assert.Contains("rewardedVideo ad shows", Log);
        Assert.Equal(GameManager.CurrentLevelObject.transform, Find("Ball(Clone)").transform.parent);
        // Losing that extra ball ends the level with no second offer: Game Over, BgDialog, and
        // LevelContiue back to false.
        Play("fall Ball(Clone)");
        Assert.Equal("Game Over", Label("MissionLabel"));
        Assert.True(Active("BgDialog"));
        Assert.False(GameManager.LevelContiue);
    }

    [Fact]
    public void Skip_a_level_after_the_rewarded_ad_unlocks_and_builds_the_next()
    {
        Unlock(1);
        Start();
        Play("tap LevelBtn1");
        Play(LoseLevel1);
        // Skip unlocks and builds level 2 and leaves level 1 at 0 stars, although the game over
        // alone saves 1 (see RuleTests); the active flag is stored as the string "1".
        Play("tap Skip");
        Assert.Equal("1", Prefences.Is_LEVEL_ACTIVE(2));
        Assert.Equal(2, GameManager.CurrentLevelObject.GetComponent<Level>().level);
        Assert.Equal(0, Prefences.GET_LEVEL_STAR(1));
        // ConnectionDialog is expected exactly when a WWW request to an outside host reports an
        // error, so the assert holds online and offline.
        Assert.Equal(new WWW("http://google.com").error != null, Active("ConnectionDialog"));
    }

    [Fact]
    public void Next_level_unlocks_saves_and_builds_it()
    {
        Start();
        Play("tap LevelBtn0");
        Clear("Can1");
        // Next unlocks level 1, builds it and resets the target count to its 2 cans.
        Play("tap Next");
        Assert.Equal("1", Prefences.Is_LEVEL_ACTIVE(1));
        Assert.Equal(1, GameManager.CurrentLevelObject.GetComponent<Level>().level);
        Assert.Equal("2", Label("Total_Target"));
    }

    [Fact]
    public void Restart_builds_the_same_level_with_fresh_counts()
    {
        Start();
        Play("tap LevelBtn0");
        GameObject first = GameManager.CurrentLevelObject;
        Clear("Can1");
        Play("tap Restart");
        // Unity's overloaded == reports a destroyed object as null, which a plain reference check
        // such as Assert.Null would not see.
        Assert.True(first == null);
        Assert.Equal(0, GameManager.CurrentLevelObject.GetComponent<Level>().level);
        Assert.Equal("1", Label("Total_Target"));
        // Exactly one child shows the old level was removed, not kept beside the new one.
        Assert.Equal(1, Find("ActiveLevels").transform.childCount);
    }

    [Fact]
    public void Back_to_menu_removes_the_level_and_shows_the_stars()
    {
        Start();
        Play("tap LevelBtn0");
        Clear("Can1");
        Play("tap Menu");
        Assert.Equal(0, Find("ActiveLevels").transform.childCount);
        Assert.True(Active("MenuBgDialog"));
        // Back on the menu, child 3 of LevelBtn0, the third star, now shows the 3 stars just
        // earned.
        Assert.True(Find("LevelBtn0").transform.GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void Upgrade_offer_shows_at_level_35_and_opens_the_shop()
    {
        // With level 35 unlocked, UpgradeDialog opens at start; its shop button swaps it for
        // ShopDialog.
        Unlock(35);
        Start();
        Assert.True(Active("UpgradeDialog"));
        Play("tap UpgradeShop");
        Assert.True(Active("ShopDialog"));
        Assert.False(Active("UpgradeDialog"));
    }

    [Fact]
    public void Ball_shop_sells_a_ball_for_points_and_the_next_ball_wears_it()
    {
        // Points are seeded before Start; PoolBall costs 2000, leaving 500, and becomes PLAY_BALL
        // "3".
        PlayerPrefs.SetInt("TOTAL_POINTS", 2500);
        Start();
        Play("tap Shop");
        Assert.Equal("2500", Label("Total_Points"));
        Play("tap PoolBall");
        Assert.Equal("500", Label("Total_Points"));
        Assert.Equal("3", PlayerPrefs.GetString("PLAY_BALL", "1"));
        Assert.True(Active("PoolBallCheck"));
        Assert.False(Active("BaseBallCheck"));
        Play("tap CloseShop", "tap LevelBtn0");
        MeshRenderer ball = Get<MeshRenderer>("Ball1");
        // The next level's Ball1 keeps Ball_Material_1 but takes a texture named after the chosen
        // ball, 3.
        Assert.Equal("Ball_Material_1", ball.material.name);
        Assert.Equal("3", ball.material.mainTexture.name);
    }

    [Fact]
    public void In_app_purchase_answers_unpaid_until_paid_then_adds_coins_to_the_open_shop()
    {
        Start();
        // With no points GolfBall opens the coin shop; before payments are approved the Coins50000
        // purchase fails and the label stays 0.
        Play("tap Shop", "tap GolfBall", "tap Coins50000");
        Assert.Contains("OnPurchaseFailed", Log);
        Assert.Equal("0", Label("Total_Points"));
        // After approval the same tap credits 50000 to TOTAL_POINTS, and the label of the
        // still-open shop follows.
        UnityPurchasing.ApprovePaymentsForTest(true);
        Play("tap Coins50000");
        Assert.Equal(50000, PlayerPrefs.GetInt("TOTAL_POINTS"));
        Assert.Equal("50000", Label("Total_Points"));
    }

    [Fact]
    public void Settings_start_from_the_saved_sounds_and_switch_them()
    {
        // GAME_SOUND saved as "0" before Start leaves SoundToggle unchecked; tapping MusicToggle
        // saves BG_SOUND "0" and stops the background music.
        PlayerPrefs.SetString("GAME_SOUND", "0");
        Start();
        Play("tap Settings");
        Assert.False(Get<Toggle>("SoundToggle").isOn);
        Play("tap MusicToggle");
        Assert.Equal("0", PlayerPrefs.GetString("BG_SOUND", "1"));
        Assert.False(Get<AudioSource>("BackgroundSound").isPlaying);
        Play("tap Back");
        Assert.False(Active("SettingDialog"));
    }

    [Fact]
    public void Sounds_play_only_while_game_sound_is_on()
    {
        Unlock(1);
        Start();
        Assert.True(Get<AudioSource>("BackgroundSound").isPlaying);
        // TinSound plays on a can hitting a wall only while GAME_SOUND is not "0", and the setting
        // takes effect mid-level.
        Play("tap LevelBtn1", "hit Can2 Wall");
        Assert.True(Get<AudioSource>("TinSound").isPlaying);
        PlayerPrefs.SetString("GAME_SOUND", "0");
        Play("hit Can2 Wall");
        Assert.False(Get<AudioSource>("TinSound").isPlaying);
    }

    [Fact]
    public void Quit_panel_opens_on_Escape_No_closes_it_Yes_quits()
    {
        Start();
        // Escape opens QuitPanel; No closes it without a quit request, while Yes sets
        // Host.QuitRequested, which ends the example's read loop.
        Play("key Escape", "tap No");
        Assert.False(Active("QuitPanel"));
        Assert.False(Host.QuitRequested);
        Play("key Escape", "tap Yes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Share_opens_the_store_page_and_starts_the_share_intent()
    {
        Start();
        Play("tap LevelBtn0");
        Clear("Can1");
        // Rate opens the store page and Share builds an Android send intent, each step showing up
        // as its own log line.
        Play("tap Rate", "tap Share");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.knockdown", Log);
        Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", Log);
        Assert.Contains("setType(text/plain)", Log);
        Assert.Contains("putExtra(android.content.Intent.EXTRA_SUBJECT, Knock Down Hit)", Log);
        Assert.Contains("currentActivity.startActivity(android.content.Intent)", Log);
    }

    [Fact]
    public void Level_props_push_button_lifts_the_cage_and_cylinders_flip()
    {
        Unlock(2);
        Start();
        // Ball1 hitting PushButton lifts the cage to y 2 within 2 s and turns the button green;
        // 5.1 s later it is back at 0.4 and red.
        Play("tap LevelBtn2", "hit Ball1 PushButton", "wait 2");
        Assert.Equal(2f, Find("Cage").transform.position.y, 2);
        Assert.Equal(Color.green, Get<MeshRenderer>("PushButton").material.color);
        Play("wait 5.1");
        Assert.Equal(0.4f, Find("Cage").transform.position.y, 2);
        Assert.Equal(Color.red, Get<MeshRenderer>("PushButton").material.color);
        bool stopped = false, started = false, first = false;
        // Samples the three cylinder animators once a second for up to 40 s, stopping early once
        // it has seen one stopped, all running again afterwards, and Cylinder1 itself stopped.
        for (int i = 0; i < 40 && !(stopped && started && first); i++)
        {
            bool[] on = new[] { "Cylinder1", "Cylinder2", "Cylinder3" }.Select(c => Get<Animator>(c).enabled).ToArray();
            stopped |= on.Contains(false);
            started |= stopped && on.All(o => o);
            first |= !on[0];
            Play("wait 1");
        }
        Assert.True(stopped && started && first);
        // A one-cylinder array is swapped in and time runs on; any exception from the shorter
        // array would fail the test.
        Get<FlipController>("Flipper").Cyclinders = new[] { Find("Cylinder1") };
        Play("wait 2");
    }

    [Fact]
    public void Video_panel_plays_the_clip_with_sound_and_again_when_it_ends()
    {
        Start();
        StreamVideo video = Get<StreamVideo>("VideoPanel");
        // On start the clip and its audio both play, and the panel's image shows the player's
        // texture.
        Assert.True(video.videoPlayer.isPlaying && video.audioSource.isPlaying);
        Assert.Same(video.videoPlayer.texture, video.Image.texture);
        Play("wait 10.2");
        // Two start lines after 10.2 s mean the clip ended and was played again.
        Assert.Equal(2, Log.Split("[Video] PromoClip plays").Length - 1);
        Assert.True(video.videoPlayer.isPlaying);
    }

    [Fact]
    public void Star_tweens_to_the_label_raises_IncrementStar_and_is_destroyed()
    {
        // The event is static, so the counting handler is removed in finally to keep it from
        // outliving this test.
        int raised = 0;
        StarAnimation.AddStar count = () => raised++;
        StarAnimation.IncrementStar += count;
        try
        {
            Start();
            Play("wait 1.1");
            // 1.1 s after GamePlay starts, the star has reached the label at y 8 and raised
            // IncrementStar once; a second later it is destroyed.
            Assert.Equal(1, raised);
            Assert.Equal(8f, Find("Star").transform.position.y, 2);
            Play("wait 1");
            Assert.False(Active("Star"));
        }
        finally { StarAnimation.IncrementStar -= count; }
    }

    [Fact]
    public void Hand_hint_hides_its_canvas()
    {
        Start();
        Play("tap Hand");
        Assert.False(Active("HandCanvas"));
    }

    [Fact]
    public void Reset_scene_asks_for_Level_1()
    {
        Start();
        Play("tap ResetScene");
        // The Level_1 request is seen only as a SceneManager log line.
        Assert.Contains("[SceneManager] LoadScene Level_1", Log);
    }

    [Fact]
    public void Ads_show_and_report_finished()
    {
        Start();
        UnityAdsExample ads = new UnityAdsExample();
        ads.ShowAd();
        ads.ShowSkipVedioAd();
        Assert.True(ads.AddFinished);
        Assert.Contains("video ad shows", Log);
        Assert.Contains("skipvedio ad shows", Log);
        // LoadAd invokes the DidLoad callback at once, so the interstitial shows within this call,
        // and the Main Camera's banner reports loaded by start.
        Get<InterstitialAdScene>("GameManager").LoadInterstitial();
        Assert.Contains("interstitial YOUR_PLACEMENT_ID shows", Log);
        Assert.True(Get<AdViewScene>("Main Camera").IsLoaded);
        Get<AdViewScene>("Main Camera").ShowBanner();
        Assert.Contains("shows at BOTTOM", Log);
    }
}
