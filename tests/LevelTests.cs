// The levels Scene01 ... Scene08 as play builds them, and the
// rules they rest on (bullet power, instructions, ads, death, completion, spawner and damage rules).
using System;
using System.Linq;
using Shooter;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Drives the game through TestGame's command strings and checks level state after simulated time
/// has passed. Do runs the commands, Post sends notifications, and WaitFor polls a condition until
/// it holds or its time runs out. Each test starts with TestGame.Fresh, optionally changing the
/// saved settings first. GameManager.Instance fields such as deathCount, playerSpawnPoint and
/// showVideoCount are set after Fresh and before the scene loads. The test then enters a level,
/// either through Play or with a bare "scene" command, and reads Player, Gun, Manager,
/// LevelManager, CameraX, Text and Count to check the result.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Looked up again on every access, so after a reload it returns the CameraMove of whichever
    /// camera is main at that moment.
    /// </summary>
    static CameraMove CameraMove { get { return Camera.main.GetComponent<CameraMove>(); } }
    static ShipController2D Ship { get { return Player.GetComponent<ShipController2D>(); } }
    /// <summary>
    /// The prefix match makes the default empty zone count every ad, while Ads("defaultZone")
    /// counts only that zone's ads.
    /// </summary>
    static int Ads(string zone = "") { return TestGame.Log.Count(l => l.StartsWith("Ad shown: " + zone)); }
    /// <summary>
    /// The range is inclusive: with an expected value of 2.5 and the default tolerance, any value
    /// from 2.3 to 2.7 passes.
    /// </summary>
    static void Near(float expected, float actual, float tolerance = 0.2f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }

    /// <summary>A level from the menu, seeded. With skipIntro the player has died three times, so there
    /// are no instructions: the ship flies in at 3.5 s, scrolling and shooting start at 5 s
    /// (the camera then is at x = t - 5 and reaches a wave at x when t = x - 4.75).</summary>
    static void Play(string scene, bool skipIntro = true)
    {
        // Without skipIntro the count is left at whatever Fresh or the test set, so the
        // instructions can appear.
        if (skipIntro) GameManager.Instance.deathCount = 3;
        // The seed is given before the level is entered so each run starts from the same random
        // state.
        Do("seed 1", "press " + scene);
    }

    [Fact]
    public void LevelStartShowsInstructionsGetReadyFliesInAndStartsScrollingShootingAndMusic()
    {
        // Non-zero saved values show that the labels are filled from the save and not from zero.
        TestGame.Fresh(s => { s.Score = 5; s.CoinsCount = 7; });
        Play("Scene01", false);
        // Local x -12 is the off-screen start from which the ship later flies in to -3.5.
        Assert.Equal(new Vector3(-12f, 0f, 10f), Player.localPosition);
        Assert.Equal(new[] { "SCORE: 5", "COINS: 7" }, new[] { Text("TxtScoreLabel"), Text("TxtCoinsLabel") });
        Do("wait 2");
        Assert.StartsWith("Control your ship by dragging your\nleft thumb on the touch screen\n\nCollect", Text("TxtMessage"));
        // Eleven seconds in, the instructions have been replaced and the camera has not yet moved.
        Do("wait 9");
        Assert.Equal("Player Get Ready", Text("TxtMessage"));
        Assert.Equal(0f, CameraX);
        // At 17 s the fly-in has finished and scrolling has carried the camera past x 2.
        Do("wait 6");
        Near(-3.5f, Player.localPosition.x, 0.1f);
        Assert.True(CameraX > 2f);
        Assert.True(Count("Bullet") > 0);
        // The music track is one of three, and it has been played once.
        Assert.Matches("^LevelMusic[123] x1$", Do("played _LevelManager"));
    }

    [Theory]
    [InlineData("Scene01", 2, "PlayerSpawnPoint_01", true)]
    [InlineData("Scene01", 3, "PlayerSpawnPoint_01", false)]
    [InlineData("Scene01", 0, "PlayerSpawnPoint_02", false)]
    [InlineData("Scene02", 0, "PlayerSpawnPoint_01", false)]
    public void InstructionsOnlyInScene01NearItsStartBeforeTheThirdDeath(string scene, int deaths, string spawnPoint, bool shown)
    {
        TestGame.Fresh();
        GameManager.Instance.deathCount = deaths;
        GameManager.Instance.playerSpawnPoint = spawnPoint;
        // The level loads straight from "scene", so the spawn point and death count set above are
        // already in place when the instructions are decided.
        Do("scene " + scene, "wait 1.1");
        Assert.Equal(shown, Text("TxtMessage").StartsWith("Control"));
        // The camera starts at the chosen spawn point's x, which is what lets a reload resume at a
        // checkpoint.
        Assert.Equal(GameObject.Find(spawnPoint).transform.position.x, CameraX);
    }

    [Theory]
    [InlineData("LinuxPlayer", 0f)]
    [InlineData("Android", 3f)]
    public void ShipFollowsThePointerButNotWhilePausedOrWithAButtonSelected(string platform, float touchOffset)
    {
        TestGame.Fresh();
        Do("platform " + platform);
        Play("Scene02");
        // At 4.5 s the ship is not yet under control, so its height is still 0 even though the
        // pointer is already set.
        Do("wait 2", "pointer 640 540", "wait 2.5");
        Assert.Equal(0f, Player.position.y);
        Do("wait 0.7");
        Assert.True(Player.GetComponent<Animator>().GetFloat("iAnimation") > 0f);
        Do("wait 1");
        // On Android the ship settles 3 units to the right of the touch point; on the desktop
        // platform it settles directly under the pointer.
        Near(CameraX + touchOffset, Player.position.x);
        Near(2.5f, Player.position.y);
        // While paused, moving the pointer down must leave the ship at 2.5.
        Do("press PauseButton", "pointer 640 180", "wait 1");
        Near(2.5f, Player.position.y);
        // After resuming, the pointer is already low, but the ship holds until a new pointer event
        // arrives; the test name ties this hold to the selected button.
        Do("press ResumeButton", "wait 1");
        Near(2.5f, Player.position.y);
        Do("pointer 640 180", "wait 0.2");
        // A negative iAnimation means the ship is moving downward, the mirror of the positive
        // value seen when it climbed.
        Assert.True(Player.GetComponent<Animator>().GetFloat("iAnimation") < 0f);
        Do("wait 1");
        Near(-2.5f, Player.position.y);
    }

    [Fact]
    public void GunFiresTheLoadedWeaponThreeWayWithHomingMissilesAndTheBendyLazer()
    {
        TestGame.Fresh(s => { s.SelectedWeapon = "LAZER"; s.BendyLaserHot = true; });
        Play("Scene03");
        // In Scene03 the LAZER gives a bullet power of 30, compared with 35 in Scene05 in the
        // theory below.
        Assert.Equal(30, Gun.bulletPower);
        // At 4.9 s shooting has not yet begun.
        Do("wait 4.9");
        Assert.Equal(0, Count("Bullet"));
        Do("wait 3.3");
        var shots = GameObject.FindGameObjectsWithTag("Bullet");
        // Every tagged shot is a Lazer clone, and the shots with upward and downward speed are the
        // two side streams of the three-way fire.
        Assert.All(shots, s => Assert.Equal("Lazer(Clone)", s.name));
        Assert.Contains(shots, s => s.GetComponent<Rigidbody2D>().velocity.y > 1f);
        Assert.Contains(shots, s => s.GetComponent<Rigidbody2D>().velocity.y < -1f);
        Assert.InRange(shots.Length, 4, 8);
        // Homing missiles are counted separately from the Bullet tag.
        Assert.InRange(Count("Missile"), 2, 4);
        var lazer = UnityEngine.Object.FindObjectsOfType<BendyLazer>().Single();
        // The BendyLazer is enabled and has bent into more than two points within 6 s.
        Assert.True(WaitFor(() => lazer.lineRenderer.positions.Length > 2 && lazer.lineRenderer.enabled, 6));
    }

    [Theory]
    [InlineData("BULLET", "Scene08", 10)]
    [InlineData("ELECTRICBOLT", "Scene07", 16)]
    [InlineData("MAGMABALL", "Scene04", 18)]
    [InlineData("PLASMABULLET", "Scene06", 25)]
    [InlineData("FIREBOLT", "Scene02", 18)]
    [InlineData("LAZER", "Scene05", 35)]
    public void BulletPowerFollowsTheWeaponAndTheScene(string weapon, string scene, int power)
    {
        TestGame.Fresh(s => s.SelectedWeapon = weapon);
        Do("scene " + scene);
        // Power depends on both the weapon and the scene: FIREBOLT and MAGMABALL each give 18, but
        // in different scenes.
        Assert.Equal(power, Gun.bulletPower);
    }

    [Fact]
    public void TheCameraTriggerStartsAWaveThatSpawnsItsNumberWithItsParameters()
    {
        TestGame.Fresh();
        Play("Scene02");
        // At t = 10 the camera is at x 5 and has reached triggers up to x 14.25, and none of them
        // has spawned yet.
        Do("wait 10");
        Assert.Equal(0, Count("Enemy"));
        Do("wait 0.4");
        // By t = 10.4 the triggers up to about x 15.15 have fired and been removed, so only
        // notifiers beyond x 15 are left.
        Assert.True(UnityEngine.Object.FindObjectsOfType<SpawnNotifier>().All(n => n.transform.position.x > 15f));
        var enemy = UnityEngine.Object.FindObjectsOfType<EnemyOneDirection>().Single();
        Near(GameObject.Find("Point_E").transform.position.x, enemy.transform.position.x, 0.6f);
        Assert.Equal(7f, enemy.speed);
        Assert.False(enemy.facingRight);
        var shooter = enemy.GetComponent<ShootBullets>();
        Assert.Equal(BulletPattern.SingleShot, shooter.bulletPattern);
        Assert.Equal(Enemies.Bullet(), shooter.bullet);
        // The wave spawns one enemy at once, reaches three by 12.5 s and is still at three at 15.5
        // s, so it stops at its number.
        Assert.Equal(1, LevelManager.enemiesSpawned);
        Do("wait 2.1");
        Assert.Equal(3, LevelManager.enemiesSpawned);
        Do("wait 3");
        Assert.Equal(3, LevelManager.enemiesSpawned);
    }

    [Theory]
    [InlineData(SpawnStopType.AfterNumberToSpawn, 3, 3)]
    [InlineData(SpawnStopType.AfterNumberToSpawn, 0, 5)]
    [InlineData(SpawnStopType.ByDeathMessage, 1, 3)]
    public void SpawnersStopAfterTheirNumberOrOnTheirDeathMessage(SpawnStopType stop, int number, int spawned)
    {
        TestGame.Fresh();
        Play("Scene01");
        var wave = new SpawnParameters(EnemyType.Oscillating)
        {
            enemy = new[] { Enemies.Get("Oscillating") }, numberToSpawn = number, spawnInterval = 0.5f,
            spawnStopType = stop, spawnerDeathMessage = "Stop", setBulletParameters = false,
        };
        // Posted right after entry, before any camera-triggered wave, so enemiesSpawned counts
        // this spawner alone.
        Post("SpawnEnemy_Point_N", wave);
        Do("wait 1.2");
        Post("ReleaseDeathMessage", "Stop");
        Do("wait 1");
        // With a 0.5 s interval and spawns at 0, 0.5, 1.0, 1.5 and 2.0, a number of 0 runs
        // unchecked to 5 in 2.2 s. The death message at 1.2 s stops ByDeathMessage after 3,
        // whatever its number. AfterNumberToSpawn ignores the message.
        Assert.Equal(spawned, LevelManager.enemiesSpawned);
    }

    [Fact]
    public void ShotsHurtEnemiesAndAKillExplodesScoresAndDropsCoins()
    {
        TestGame.Fresh();
        Play("Scene01");
        // At 10.5 s the first Scene01 enemy is on screen and in the line of fire.
        Do("wait 10.5");
        var enemy = UnityEngine.Object.FindObjectsOfType<EnemyOneDirection>().Single();
        // A hit takes the enemy below its starting 40 HP and leaves a medium damage sprite.
        Assert.True(WaitFor(() => enemy.HP < 40, 2));
        Assert.NotNull(GameObject.Find("DamageMedium(Clone)"));
        Assert.True(WaitFor(() => !enemy, 3));
        Assert.Equal("SCORE: 10", Text("TxtScoreLabel"));
        Assert.Equal(1, Manager.enemiesKilled);
        Assert.NotNull(GameObject.Find("ExplosionMedium(Clone)"));
        Assert.Contains("acMediumExp", Do("played SoundFXController"));
        // The first kill gives 10 points and a medium explosion with its sound, but no coin.
        Assert.Equal(0, Count("Coin"));
        // Every third kill of a one-coin enemy drops a coin.
        Assert.True(WaitFor(() => Manager.enemiesKilled == 3, 5));
        // The coin from the third kill is either still in flight or already collected, so the two
        // counts together come to exactly 1.
        Assert.Equal(1, Count("Coin") + Manager.coinsCount);
    }

    /// <summary>Damage sprites and a boss's chain of large explosions stay on the object hit when
    /// another is hit before their delayed parts come.</summary>
    [Fact]
    public void DamageSpritesAndLargeExplosionsStayOnTheObjectHit()
    {
        TestGame.Fresh();
        Play("Scene01");
        Do("wait 0.1");
        var a = new GameObject("A", typeof(SpriteRenderer)).transform;
        var b = new GameObject("B", typeof(SpriteRenderer)).transform;
        a.position = new Vector3(-20f, 0f, 0f);
        b.position = new Vector3(20f, 0f, 0f);
        // Every damage sprite and large explosion seen, sampled more often than they last.
        var seen = new System.Collections.Generic.HashSet<Component>();
        // The lambda always returns false, so WaitFor samples on every step for the whole time
        // given. The HashSet keeps each damage renderer and large explosion once, however many
        // samples see it.
        Func<float, bool> look = t => WaitFor(() => { seen.UnionWith(UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.name.StartsWith("Damage"))); seen.UnionWith(UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "ExplosionLarge(Clone)")); return false; }, t);
        // side -1 counts objects left of x -19, next to A, and side 1 counts objects right of x
        // 19, next to B. The 40-unit gap keeps the two apart.
        Func<string, int, int> on = (name, side) => seen.Count(c => c.name == name && c.transform.position.x * side > 19f);

        NotificationCenter.DefaultCenter().PostNotification(a, "SpawnDamage", "Medium|4");
        NotificationCenter.DefaultCenter().PostNotification(b, "SpawnDamage", "Small|4");
        NotificationCenter.DefaultCenter().PostNotification(a, "ProcessExplosion", "Boss");
        // The boss chain on A is already under way when B is hit with a large explosion 0.6 s
        // later.
        look(0.6f);
        NotificationCenter.DefaultCenter().PostNotification(b, "ProcessExplosion", "Large");
        look(4f);
        // Expected: 4 medium sprites on A, 4 small sprites on B, 8 large explosions from A's boss
        // chain, and exactly 1 large explosion on B.
        Assert.Equal(new[] { 4, 4, 8, 1 }, new[] { on("DamageMedium(Clone)", -1), on("DamageSmall(Clone)", 1), on("ExplosionLarge(Clone)", -1), on("ExplosionLarge(Clone)", 1) });
    }

    [Theory]
    [InlineData("OneDirection", 1f, false, false)]
    [InlineData("OneDirection", 1f, true, true)]
    [InlineData("OneDirection", 0f, false, true)]
    [InlineData("EnemyBullet", 1f, false, false)]
    [InlineData("EnemyBullet", 1f, true, true)]
    public void ShotsHurtOnlyOnceTheTargetHasMovedItsDamageDistance(string prefab, float distance, bool moving, bool hurt)
    {
        TestGame.Fresh();
        Play("Scene01");
        // Stops the missile launches so that only the gun's straight shots can reach the target.
        Player.GetComponentInChildren<Gun>().CancelInvoke("LaunchMissiles");
        Do("wait 5.5");
        // Placed 6 units ahead of the ship at 5.5 s, when shooting has already begun.
        var target = (GameObject)UnityEngine.Object.Instantiate(Enemies.Get(prefab), Player.position + new Vector3(6f, 0f, 0f), Quaternion.identity);
        var enemy = target.GetComponent<EnemyOneDirection>();
        // A 10 s delay keeps the enemy still for the whole 1.5 s wait, while 0.01 s sets it moving
        // almost at once.
        if (enemy) { enemy.takeDamageAfterDistance = distance; enemy.movementDelay = moving ? 0.01f : 10f; }
        else
        {
            target.GetComponent<EnemyBullet>().takeDamageAfterDistance = distance;
            target.GetComponent<Rigidbody2D>().velocity = new Vector2(moving ? 1.5f : 0f, 0f);
        }
        Do("wait 1.5");
        // A target counts as hurt if it was destroyed or its HP fell below 40. For the EnemyBullet
        // rows, enemy is null, so only destruction counts.
        Assert.Equal(hurt, !target || (enemy && enemy.HP < 40));
    }

    [Fact]
    public void ACoinDriftsAndBobsToTheShipAndAnUncollectedOneExpires()
    {
        TestGame.Fresh();
        Play("Scene01");
        Assert.True(WaitFor(() => Count("Coin") > 0, 20));
        var coin = GameObject.FindWithTag("Coin").transform;
        Vector3 a = coin.position;
        Do("wait 0.3");
        // Over 0.3 s the coin drifts left by 1.4 to 1.6 units, and its y changes as it bobs.
        Assert.InRange(coin.position.x - a.x, -1.6f, -1.4f);
        Assert.NotEqual(a.y, coin.position.y);
        Assert.True(WaitFor(() => Text("TxtCoinsLabel") == "COINS: 1", 3));
        // Collection both adds to the label and destroys the coin.
        Assert.False(coin);

        // Two coins dropped above the view are never reached and are gone after 20 s.
        var before = GameObject.FindGameObjectsWithTag("Coin");
        // Two coins are spawned at the Point_N spawner.
        NotificationCenter.DefaultCenter().PostNotification(GameObject.Find("Point_N").GetComponent<Spawner>(), "SpawnCoins", 2);
        // Except removes coins that already existed, leaving only the two new ones.
        var dropped = GameObject.FindGameObjectsWithTag("Coin").Except(before).ToArray();
        Assert.Equal(2, dropped.Length);
        Do("wait 19.9");
        Assert.All(dropped, c => Assert.True(c));
        // Both coins are still alive at 19.9 s and gone by 20.1 s.
        Do("wait 0.2");
        Assert.All(dropped, c => Assert.False(c));
    }

    [Fact]
    public void AHitKillsTheShipSavesTheStatsAndReloadsAtTheLastCheckpointWithAnAdOnTheFourthDeath()
    {
        TestGame.Fresh(s => s.Score = 100);
        Play("Scene01");
        // The test waits for checkpoint 02 to be reached before forcing a death.
        Assert.True(WaitFor(() => GameManager.Instance.playerSpawnPoint == "PlayerSpawnPoint_02", 80));
        Do("pointer 1270 673");
        // The test holds the pointer at a fixed screen spot and waits up to 25 s for the ship to
        // be hit.
        Assert.True(WaitFor(() => Ship.dead, 25));
        Assert.False(Gun.shoot);
        var saved = Helper.GetSavedData();
        Assert.Equal(Manager.coinsCount, saved.CoinsCount);
        // The save taken at death holds the coins and a score that has grown past 100, with more
        // enemies spawned than killed.
        Assert.True(saved.Score > 100 && saved.Killed > 0 && saved.Spawned > saved.Killed);
        float x = CameraX;
        Do("release", "wait 3.3");
        Assert.Equal(x, CameraX);
        // 3.3 s after the death the camera has not moved, and the ship is back at its fly-in
        // start.
        Near(-12f, Player.localPosition.x, 0.5f);
        Assert.Equal(0, Ads());
        Do("wait 6.8");
        Assert.Equal(1, Ads("defaultZone"));
        Assert.Equal(4, GameManager.Instance.deathCount);
        // deathCount goes from 3 to 4, an ad from the default zone is shown, and the reload puts
        // the camera at checkpoint 02's x of 75.
        Assert.Equal(75f, CameraX);
        Assert.False(Ship.dead);
    }

    [Fact]
    public void DeathIsHandledOnceAndWaitsForTheGameToResume()
    {
        TestGame.Fresh();
        Play("Scene01");
        Do("wait 5.1", "press PauseButton");
        Post("PlayerCollision", -10f);
        Post("PlayerCollision", -10f);
        // Two collisions arrive while the game is paused, and neither kills the ship until the
        // game resumes.
        Do("wait 2");
        Assert.False(Ship.dead);
        Do("press ResumeButton", "wait 0.6");
        Assert.True(Ship.dead);
        Do("wait 10");
        // The count rises by one, not two, and one ad is shown, so the double hit is handled as a
        // single death.
        Assert.Equal(4, GameManager.Instance.deathCount);
        Assert.Equal(1, Ads());
    }

    [Theory]
    [InlineData("Scene01", 3, 0, false, "defaultZone")]
    [InlineData("Scene01", 2, 0, false, null)]
    [InlineData("Scene03", 5, 0, false, "defaultZone")]
    [InlineData("Scene06", 0, 0, false, null)]
    [InlineData("Scene07", 0, 2, false, "rewardedVideoZone")]
    [InlineData("Scene08", 0, 0, true, null)]
    public void AnAdShowsEveryNthDeathByScene(string scene, int deaths, int adsShown, bool purchased, string zone)
    {
        TestGame.Fresh(s => s.PurchaseMade = purchased);
        GameManager.Instance.deathCount = deaths;
        GameManager.Instance.showVideoCount = adsShown;
        Do("scene " + scene, "wait 0.1");
        Post("PlayerCollision", -10f);
        Do("wait 10.1");
        // The rows expect an ad on the 4th and the 6th death, none in Scene06, the rewarded zone
        // in Scene07 once two videos have been shown, and none after a purchase.
        Assert.Equal(zone == null ? new string[0] : new[] { "Ad shown: " + zone }, TestGame.Log.Where(l => l.StartsWith("Ad shown")));
        // With a purchase made, the death is not added to deathCount.
        Assert.Equal(purchased ? deaths : deaths + 1, GameManager.Instance.deathCount);
        Assert.False(Ship.dead);
    }

    [Fact]
    public void FinishingScene01ShowsTheStatisticsAndContinueLoadsScene02()
    {
        TestGame.Fresh();
        Play("Scene01", false);
        Assert.True(WaitFor(() => GameManager.Instance.levelCompleted, 200));
        // The level runs unskipped for up to 200 s. At completion the pause and nuke buttons are
        // removed, and the stats are saved.
        Assert.Null(GameObject.Find("PauseButton"));
        Assert.Null(GameObject.Find("NukeButton"));
        var saved = Helper.GetSavedData();
        Assert.True(saved.Score > 0 && saved.Spawned >= saved.Killed && saved.Killed > 0);
        Do("wait 4");
        Assert.Equal(new[] { "Score", "Coins", "Enemies Killed", "Enemies Spawned", "Kill Ratio" }, Enumerable.Range(1, 5).Select(i => Text("StatName" + i)));
        Do("wait 1.5");
        Assert.Equal(saved.Score.ToString(), Text("StatValue1"));
        // The kill ratio is a rounded percentage: for example, 7 killed out of 9 spawned gives
        // 77.8, which shows as 78.
        Assert.Equal(Mathf.RoundToInt(100f * saved.Killed / saved.Spawned).ToString(), Text("StatValue5"));
        Assert.StartsWith("Making any coins purchase", Text("TxtBottomInfoLabel"));
        // The next level is enabled only when Continue is pressed, together with a rewarded-video
        // ad.
        Assert.Equal(1, Helper.GetSavedData().EnabledLevel);

        Do("press StatsContinue", "wait 2");
        Assert.Equal(1, Ads("rewardedVideoZone"));
        Assert.Equal("Scene02", Application.loadedLevelName);
        Assert.Equal(2, Helper.GetSavedData().EnabledLevel);
    }

    [Fact]
    public void Scene08MarksTheGameCompletedSavesOnceAndReturnsToTheMenu()
    {
        TestGame.Fresh();
        GameManager.Instance.deathCount = 3;
        GameManager.Instance.playerSpawnPoint = "PlayerSpawnPoint_02";
        Do("seed 1", "scene Scene08");
        // Past the last boss (EnemyTests goes through it): the camera's trigger reaches the end.
        CameraMove.MoveToPosition(new Vector3(135f, 0f, -10f));
        Assert.True(WaitFor(() => GameManager.Instance.gameCompleted, 20));
        int score = Helper.GetSavedData().Score;
        Manager.score += 500;
        Manager.SaveCoinsAndScore();
        // After completion a second save leaves the stored score unchanged, even with 500 added.
        Assert.Equal(score, Helper.GetSavedData().Score);
        float x = CameraX;
        Assert.True(WaitFor(() => GameObject.Find("StatsContinue"), 12));
        // The camera keeps scrolling for more than 5 units before Continue appears.
        Assert.True(CameraX > x + 5f);
        Do("press StatsContinue", "wait 2");
        Assert.Equal("MenuScene", Application.loadedLevelName);
        // Returning to the menu clears the gameCompleted flag.
        Assert.False(GameManager.Instance.gameCompleted);
    }

    [Fact]
    public void MessagersShowTheirTextAndADeathMessagePosterHoldsTheCameraUntilTheWaveGoes()
    {
        TestGame.Fresh();
        Play("Scene01");
        Assert.True(WaitFor(() => GameObject.Find("TxtMessage") && Text("TxtMessage") == "Enemies ahead!", 10));
        Do("wait 2.3");
        Assert.Null(GameObject.Find("TxtMessage"));
        Assert.True(WaitFor(() => !CameraMove.moveCamera, 60));
        // The camera stops at 52.25, the position at which the trigger 9.75 ahead reaches the
        // death-message poster at x 62.
        Near(62f - 9.75f, CameraX, 0.1f);
        Assert.True(WaitFor(() => UnityEngine.Object.FindObjectsOfType<EnemyLerpOneDir>().Length == 1, 0.2f));
        Assert.True(WaitFor(() => CameraMove.moveCamera, 15));
        // Scrolling resumes only once the wave's single EnemyLerpOneDir is gone, and no more
        // enemies spawn for 3 s after that.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<EnemyLerpOneDir>());
        int spawned = LevelManager.enemiesSpawned;
        Do("wait 3");
        Assert.Equal(spawned, LevelManager.enemiesSpawned);
    }

    [Fact]
    public void TheCameraWaitsForEveryDeathMessageAndTempAdScriptShowsItsMessage()
    {
        TestGame.Fresh();
        Play("Scene02");
        Do("wait 5.1");
        Post("WaitForDeathMessage", "A");
        Post("WaitForDeathMessage", "B");
        Post("ReleaseDeathMessage", "A");
        float x = CameraX;
        Do("wait 1");
        // With B still held, the camera stays stopped even though A has been released.
        Assert.Equal(x, CameraX);
        Post("ReleaseDeathMessage", "B");
        Do("wait 1");
        // Once every message is released, the camera moves at 1 unit/s, the same rate as the t - 5
        // scroll.
        Near(x + 1f, CameraX, 0.05f);

        new GameObject("Ad", typeof(TempAdScript));
        Do("wait 1.1");
        Assert.Equal("Project G", Text("TxtMessage"));
        Do("wait 3");
        // The TempAdScript message appears within 1.1 s and is still showing 3 s later.
        Assert.Equal("Project G", Text("TxtMessage"));
    }

    [Fact]
    public void MusicChainsByClipLengthAndSoundsPlayOnceOrRepeatedlyAtTheSavedVolumes()
    {
        TestGame.Fresh(s => { s.MusicVolume = 50; s.FXVolume = 40; });
        Play("Scene01");
        // A 1 s clip replaces the tracks so the chaining can be timed.
        Manager.musicTracks = new[] { Make.Clip("Short", 1f) };
        Assert.Equal(0.5f, Manager.GetComponent<AudioSource>().volume);
        Assert.Equal(0.4f, GameObject.Find("SoundFXController").GetComponent<AudioSource>().volume);
        // The music and effects sources take the saved percentages as fractions: 50 gives 0.5 and
        // 40 gives 0.4.
        Assert.Equal(0.125f, Player.GetComponentInChildren<Gun>().GetComponent<AudioSource>().volume);
        Do("wait 5.1");
        Assert.Equal("Short x1", Do("played _LevelManager"));
        Do("wait 1");
        // The music starts at 5 s, and the next play follows after the clip's 1 s length.
        Assert.Equal("Short x2", Do("played _LevelManager"));

        Post("SoundFX", new SoundFX(SoundFXType.Rocket, 3, 0.2f));
        Post("SoundFX", new SoundFX(SoundFXType.GunSingle2));
        Do("wait 0.5", "press PauseButton", "press PauseUpgradesButton");
        // The rocket effect repeats 3 times within 0.5 s, the single shot plays once, and the two
        // button presses log one buttonPress.
        Assert.Equal(new[] { "rocket x3", "gunSingle2 x1", "buttonPress x1" }, Do("played SoundFXController").Split('\n'));
    }

    [Fact]
    public void PauseFreezesTheLevelAndUpgradesFromThePauseScreenReloadTheGun()
    {
        TestGame.Fresh(s => s.CoinsCount = 1000);
        Play("Scene01");
        Assert.True(WaitFor(() => Count("Enemy") > 0 && Count("Bullet") > 0, 15));
        Do("press PauseButton");
        var watched = new[] { Camera.main.gameObject, GameObject.FindWithTag("Enemy"), GameObject.FindWithTag("Bullet") };
        // The snapshot records the positions of the camera, one enemy and one bullet, with "gone"
        // for any destroyed object, followed by the bullet count.
        Func<string> snapshot = () => string.Join(";", watched.Select(g => g ? g.transform.position.x.ToString("F3") + "," + g.transform.position.y.ToString("F3") : "gone")) + Count("Bullet");
        string before = snapshot();
        Do("wait 1");
        Assert.Equal(before, snapshot());

        Do("press PauseUpgradesButton");
        // The upgrades screen hides ResumeButton until it is closed.
        Assert.Null(GameObject.Find("ResumeButton"));
        Do("press BuyElectricBolt", "press UpgradesClose", "wait 0.1");
        Assert.NotNull(GameObject.Find("ResumeButton"));
        // Buying ElectricBolt reloads the gun at 15 power in Scene01, against 16 in Scene07, while
        // the level stays frozen.
        Assert.Equal(15, Gun.bulletPower);
        Assert.Equal(before, snapshot());
        Do("press ResumeButton", "wait 1");
        Assert.NotEqual(before, snapshot());
        // After resuming, the level moves again and the gun fires ElectricBolt shots.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Bullet"), b => b.name == "ElectricBolt(Clone)");
    }
}
