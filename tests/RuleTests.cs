/*
 * Checks the rules behind the feature tests: star rating and failure, the rotation of game-over
 * ads, the level bounds, swipe strength, shop prices, purchase handling, platform checks and level
 * props. Setup follows the same pattern, preferences seeded before Start and commands fed through
 * Play, while Count tallies a log phrase so ads and messages can be counted, not merely found.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The rules and branches the jobs rest on.
public class RuleTests : GameTest
{
    /// <summary>
    /// Splitting on the phrase gives one more piece than matches: two matches make three pieces, so
    /// 2.
    /// </summary>
    int Count(string text) { return Log.Split(text).Length - 1; }

    [Fact]
    public void Level_Manager_rates_two_stars_without_balls_left_and_fails_with_cans_left()
    {
        Unlock(1);
        Start();
        // Level 0 with both balls spent and its can down completes with 2 stars; level 1 losing
        // every ball with no can down fails with 1 star and offers neither continue nor next.
        Play("tap LevelBtn0", "fall Ball1", "fall Ball2", "fall Can1", "wait 2.6");
        Assert.Equal("Mission Complete", Label("MissionLabel"));
        Assert.Equal(2, Prefences.GET_LEVEL_STAR(0));
        Play("tap Menu", "tap LevelBtn1");
        Play(LoseLevel1);
        Assert.Equal("Game Over", Label("MissionLabel"));
        Assert.Equal(1, Prefences.GET_LEVEL_STAR(1));
        Assert.False(Active("ContinueDialog"));
        Assert.False(Active("Next"));
    }

    [Fact]
    public void Game_over_ads_rotate_by_AD_FREQUENCY_and_ADS_FREE_skips_the_interstitial()
    {
        Unlock(1);
        Start();
        Play("tap LevelBtn1");
        Play(LoseLevel1);
        Play("tap Restart");
        Play(LoseLevel1);
        // Two game overs show two interstitials and leave AD_FREQUENCY at 3; the third wraps it to
        // 1 and plays the skip video instead.
        Assert.Equal(2, Count("interstitial YOUR_PLACEMENT_ID shows"));
        Assert.Equal(3, PlayerPrefs.GetInt("AD_FREQUENCY"));
        Play("tap Restart");
        Play(LoseLevel1);
        Assert.Equal(1, Count("skipvedio ad shows"));
        Assert.Equal(1, PlayerPrefs.GetInt("AD_FREQUENCY"));
        // With ADS_FREE set, the fourth game over still moves the counter to 2 but shows no
        // interstitial, so the count stays 2.
        PlayerPrefs.SetString("ADS_FREE", "1");
        Play("tap Restart");
        Play(LoseLevel1);
        Assert.Equal(2, Count("interstitial YOUR_PLACEMENT_ID shows"));
        Assert.Equal(2, PlayerPrefs.GetInt("AD_FREQUENCY"));
    }

    [Fact]
    public void No_level_follows_99_and_reaching_35_grants_the_beach_ball_without_a_banner_when_ads_free()
    {
        Unlock(34);
        Unlock(99);
        PlayerPrefs.SetString("ADS_FREE", "1");
        Start();
        Play("tap LevelBtn99");
        Clear("Can1");
        // Next after level 99 opens ComingSoonPanel and never unlocks 100.
        Play("tap Next");
        Assert.True(Active("ComingSoonPanel"));
        Assert.Equal("0", Prefences.Is_LEVEL_ACTIVE(100));
        Play("tap Menu", "tap LevelBtn34");
        // Clearing level 34's two cans and going Next builds 35 and grants B_9, which gives Ball1
        // mass 10 and texture 10; ADS_FREE keeps any banner line out of the log.
        Clear("Can1", "Can2");
        Play("tap Next");
        Assert.Equal(35, GameManager.CurrentLevelObject.GetComponent<Level>().level);
        Assert.Equal("1", Prefences.Is_LEVEL_ACTIVE(35));
        Assert.Equal("1", PlayerPrefs.GetString("B_9", "0"));
        Assert.Equal(10f, Get<Rigidbody>("Ball1").mass);
        Assert.Equal("10", Get<MeshRenderer>("Ball1").material.mainTexture.name);
        Assert.DoesNotContain("shows at BOTTOM", Log);
    }

    [Fact]
    public void A_slow_swipe_launches_weaker_and_the_line_cylinder_target_shows_the_tail_at_once()
    {
        Unlock(2);
        Start();
        Play("tap LevelBtn2", "swipe Ball1 Can1", "wait 0.1");
        float strong = Get<Rigidbody>("Ball1").velocity.z;
        Play("swipe Ball2 Can1 0.5", "wait 0.1");
        // The trailing 0.5 on the second swipe halves the forward speed of a plain swipe, within 3
        // decimals.
        Assert.Equal(strong, 2 * Get<Rigidbody>("Ball2").velocity.z, 3);
        Assert.True(Find("Ball1").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Find("Ball2").transform.GetChild(0).gameObject.activeSelf);
        Play("swipe Ball3 Can3");
        Assert.True(Find("Ball3").transform.GetChild(0).gameObject.activeSelf);
        // Only the strong swipe at Can1 shows the tail, while a swipe at Can3 shows it at once;
        // two of the three swipes write the velocity line.
        Assert.Equal(2, Count("velocity of ball"));
    }

    [Fact]
    public void Shop_gives_an_owned_ball_free_and_opens_the_coin_shop_when_points_fall_short()
    {
        PlayerPrefs.SetString("B_1", "1");
        PlayerPrefs.SetInt("TOTAL_POINTS", 1500);
        Start();
        // Owned B_1 makes GolfBall PLAY_BALL "2" without charging; PoolBall costs more than 1500,
        // so it opens PurchaseDialog and changes neither ball nor points.
        Play("tap Shop", "tap GolfBall");
        Assert.False(Active("GolfBallLock"));
        Assert.Equal("2", PlayerPrefs.GetString("PLAY_BALL", "1"));
        Assert.Equal(1500, PlayerPrefs.GetInt("TOTAL_POINTS"));
        Play("tap PoolBall");
        Assert.True(Active("PurchaseDialog"));
        Assert.Equal("2", PlayerPrefs.GetString("PLAY_BALL", "1"));
        Assert.Equal(1500, PlayerPrefs.GetInt("TOTAL_POINTS"));
    }

    [Fact]
    public void ProcessPurchase_sets_ads_free_without_coins_and_ignores_an_unknown_product()
    {
        Start();
        Purchaser purchaser = Get<Purchaser>("GameManager");
        // ads_free sets ADS_FREE without adding points; an unknown id only logs that it is
        // unrecognized.
        purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("ads_free", ProductType.NonConsumable))));
        Assert.Equal("1", PlayerPrefs.GetString("ADS_FREE", "0"));
        Assert.Equal(0, PlayerPrefs.GetInt("TOTAL_POINTS"));
        purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("gems", ProductType.Consumable))));
        Assert.Contains("Unrecognized product: 'gems'", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("TOTAL_POINTS"));
    }

    [Fact]
    public void RestorePurchases_restores_on_Apple_platforms_only()
    {
        Start();
        // Host.Platform is saved and restored in finally so the iPhone setting cannot leak into
        // later tests.
        RuntimePlatform platform = Host.Platform;
        Play("tap Shop", "tap GolfBall", "tap Restore");
        Assert.Contains("Not supported on this platform", Log);
        Host.Platform = RuntimePlatform.IPhonePlayer;
        try { Play("tap Restore"); }
        finally { Host.Platform = platform; }
        Assert.Contains("RestorePurchases continuing: True", Log);
    }

    [Fact]
    public void A_failed_promo_download_starts_GamePlay_without_an_image()
    {
        Start();
        Assert.True(Active("GameManager"));
        // With the base constructor's promo URL the download fails, yet GamePlay starts, shows no
        // DownloadImage and still sets OneTime.
        Assert.False(ServerController.Instance.IsDownloaded);
        Assert.False(Active("DownloadImage"));
        Assert.True(ServerController.Instance.OneTime);
    }

    [Fact]
    public void Stacked_cans_stay_until_hit_a_ball_hit_smokes_and_pushes_on_and_a_Blocker_turns_a_ball()
    {
        Unlock(1);
        Start();
        Play("tap LevelBtn1");
        // Can2 stays at y 0.5 until Ball1 hits it, which turns its gravity on, spawns RingSmoke,
        // and half a second later leaves Ball1 at exactly Vector3.forward.
        Assert.Equal(0.5f, Find("Can2").transform.position.y, 2);
        Play("hit Ball1 Can2");
        Assert.True(Get<Rigidbody>("Can2").useGravity);
        Assert.True(Active("RingSmoke(Clone)"));
        Play("wait 0.5");
        Assert.Equal(Vector3.forward, Get<Rigidbody>("Ball1").velocity);
        // Ball3 is zeroed first so a negative x after the hit can only come from the Blocker.
        Get<Rigidbody>("Ball3").velocity = Vector3.zero;
        Play("hit Ball3 Blocker");
        Assert.True(Get<Rigidbody>("Ball3").velocity.x < 0);
    }

    [Fact]
    public void Ball2_contact_stops_both_and_a_follower_keeps_over_its_can()
    {
        Unlock(3);
        Start();
        Play("tap LevelBtn3");
        // The follower starts at x 0 over its can; with Can1 and Roller both moving forward,
        // Trigger touching Bumper zeroes both velocities.
        Assert.Equal(0f, Find("Follower").transform.position.x, 2);
        Get<Rigidbody>("Can1").velocity = Get<Rigidbody>("Roller").velocity = Vector3.forward;
        Play("hit Trigger Bumper");
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Can1").velocity);
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Roller").velocity);
    }
}
