// The bonus pickups and the nuke through the levels as play builds them, and the rules
// they rest on: the bonus weapon list and countdown, the side guns' end, the nuke button's guards,
// its re-enable and the nuke damage by scene.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class PickupTests
{
    static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    static string[] Shots() { return GameObject.FindGameObjectsWithTag("Bullet").Select(b => b.name.Replace("(Clone)", "")).Distinct().ToArray(); }

    /// <summary>A level from the menu, seeded, without the instructions: scrolling and shooting start at
    /// 5 s, the camera is then at x = t - 5 and its trigger reaches an entry at x when t = x - 4.</summary>
    static void Play(string scene, string spawnPoint = "PlayerSpawnPoint_01")
    {
        GameManager.Instance.deathCount = 3;
        GameManager.Instance.playerSpawnPoint = spawnPoint;
        Do("seed 1", "scene " + scene);
    }

    [Fact]
    public void BonusWeaponSideGunsBendyLazerAndBonusNukeAlongScene01()
    {
        TestGame.Fresh();
        Play("Scene01");
        // Up into the bonus weapon's path from Point_EENE: its countdown runs and the gun fires it.
        Do("pointer 388 510");
        Assert.True(WaitFor(() => Text("TxtTopInfoLabelLeft") == "Bonus Weapon Bullets: ", 25));
        int left = int.Parse(Text("TxtTopInfoLabelRight"));
        Do("wait 1.1");
        Assert.True(int.Parse(Text("TxtTopInfoLabelRight")) < left);
        Assert.Contains(Assert.Single(Shots()), new[] { "ElectricBolt", "MagmaBall", "PlasmaBullet" });

        // Down into the side-guns pickup from Point_EESE once the wave below has passed: two side
        // guns fire with the gun until the StopSideGuns marker.
        Assert.True(WaitFor(() => CameraX > 30f, 30));
        Do("pointer 388 210");
        Assert.True(WaitFor(() => Gun.sideGunOn, 25));
        Do("wait 1");
        var guns = All<SpriteRenderer>().Where(r => r.name == "SideGun(Clone)").Select(r => r.transform).ToArray();
        Assert.Equal(new[] { 1f, -1f }, guns.Select(g => (float)Math.Round(g.position.y - Player.position.y, 1)).OrderByDescending(y => y));
        Assert.Contains(GameObject.FindGameObjectsWithTag("Bullet"), b => Mathf.Abs(b.transform.position.y - guns[0].position.y) < 0.25f && Mathf.Abs(b.GetComponent<Rigidbody2D>().velocity.y) < 0.01f);
        Assert.True(WaitFor(() => !Gun.sideGunOn, 20));
        Assert.InRange(CameraX, 50.2f, 50.4f);
        Assert.All(guns, g => Assert.False(g));

        // The countdown ends: both labels clear and the saved weapon is back.
        Assert.True(WaitFor(() => Text("TxtTopInfoLabelLeft") == "", 30));
        Assert.Equal("", Text("TxtTopInfoLabelRight"));
        Do("wait 1.1");
        Assert.Equal(new[] { "Bullet" }, Shots());

        // The bonus bendy lazer: its message, then the lazer links the ship to an enemy in view.
        Assert.True(WaitFor(() => Shown("TxtMessage") && Text("TxtMessage") == "Bendy Lazer\nBonus Weapon", 60));
        Assert.True(WaitFor(() => All<BendyLazer>().Any(l => l.lineRenderer.enabled && l.lineRenderer.positions.Length > 2), 10));

        // The bonus nuke from Point_EESE fires the ship's nuke.
        Assert.True(WaitFor(() => All<Nuke>().Any(), 30));
        Assert.True(WaitFor(() => GameObject.Find("NukeExplosion(Clone)"), 2));
    }

    [Fact]
    public void TheNukeButtonKillsTheEnemiesOnScreenOnceShootingStartedAndComesBackWithNukeHot()
    {
        TestGame.Fresh(s => s.PurchasedNuke = s.NukeHot = true);
        Play("Scene01");
        Do("wait 1", "press NukeButton", "wait 2");
        Assert.Empty(All<Nuke>());
        Assert.True(Shown("NukeButton"));

        Assert.True(WaitFor(() => Count("Enemy") >= 3, 40));
        var enemies = GameObject.FindGameObjectsWithTag("Enemy");
        string score = Text("TxtScoreLabel");
        Do("press NukeButton");
        Assert.False(Shown("NukeButton"));
        Do("wait 2.4");
        Assert.NotNull(GameObject.Find("NukeExplosion(Clone)"));
        Assert.All(enemies, e => Assert.False(e));
        Assert.NotEqual(score, Text("TxtScoreLabel"));
        Do("wait 47.5");
        Assert.False(Shown("NukeButton"));
        Do("wait 0.2");
        Assert.True(Shown("NukeButton"));
    }

    // Each list is ordered so that seed 1's pick would land on a weapon that must have been taken out.
    [Theory]
    [InlineData("E", "MAGMABALL,ELECTRICBOLT", "MAGMABALL")]
    [InlineData("M", "FIREBOLT,ELECTRICBOLT,MAGMABALL", "FIREBOLT")]
    [InlineData("EMP", "ELECTRICBOLT,MAGMABALL,PLASMABULLET", null)]
    public void TheBonusWeaponOffersOnlyWeaponsNotBoughtAndNoneOncePlasmaBulletIs(string bought, string weapons, string offered)
    {
        TestGame.Fresh(s => { s.Purchased2ElectricBolt = bought.Contains('E'); s.Purchased3MagmaBall = bought.Contains('M'); s.Purchased4PlasmaBullet = bought.Contains('P'); });
        Play("Scene01");
        var marker = All<SpawnBonusWeapon>().Single();
        marker.weapons = weapons.Split(',');
        Assert.True(WaitFor(() => !marker, 20));
        Assert.Equal(offered, All<BonusWeapon>().Select(b => b.weaponName).SingleOrDefault());
    }

    [Fact]
    public void TheBonusCountsDownRevertsToTheSelectedWeaponAndStopsWhenTheLevelEnds()
    {
        TestGame.Fresh(s => s.SelectedWeapon = "MAGMABALL");
        Play("Scene01");
        Do("wait 5.1");
        Post("BonusWeaponCollected", "LAZER|10");
        Assert.Equal(20, Gun.bulletPower);
        Do("wait 5");
        Assert.InRange(int.Parse(Text("TxtTopInfoLabelRight")), 490, 510);
        Do("wait 5.1");
        Assert.Equal(new[] { "", "" }, new[] { Text("TxtTopInfoLabelLeft"), Text("TxtTopInfoLabelRight") });
        Assert.Equal(15, Gun.bulletPower);

        // A second bonus during the countdown starts it over: the first one's end does not cut it short.
        Post("BonusWeaponCollected", "LAZER|10");
        Do("wait 5");
        Post("BonusWeaponCollected", "FIREBOLT|10");
        Do("wait 5.1");
        Assert.Equal(18, Gun.bulletPower);
        Assert.InRange(int.Parse(Text("TxtTopInfoLabelRight")), 470, 500);
        Do("wait 5");
        Assert.Equal(15, Gun.bulletPower);

        // Completing the level stops the countdown: the labels clear and the bonus weapon stays.
        Post("BonusWeaponCollected", "LAZER|10");
        Do("wait 1");
        Post("LevelCompleted", "");
        Assert.Equal("", Text("TxtTopInfoLabelLeft"));
        Do("wait 10");
        Assert.Equal("", Text("TxtTopInfoLabelRight"));
        Assert.Equal(20, Gun.bulletPower);
    }

    [Theory]
    [InlineData(3, false, true)]
    [InlineData(0, true, false)]
    public void SideGunsStopAfterTheirTimeAndNoPickupComesWhileTheyAreOn(int time, bool stillOn, bool pickup)
    {
        TestGame.Fresh();
        Play("Scene01");
        Do("wait 5.1");
        Post("StartBonusSideGuns", "2|" + time);
        Assert.True(Gun.sideGunOn);
        Do("wait 3.1");
        Assert.Equal(stillOn, Gun.sideGunOn);
        Assert.Equal(stillOn ? 2 : 0, All<SpriteRenderer>().Count(r => r.name == "SideGun(Clone)"));
        Assert.True(WaitFor(() => !All<SpawnBonusSideGunsCoin>().Any(), 35));
        Assert.Equal(pickup, All<BonusSideGunsCoin>().Any());
    }

    [Fact]
    public void ASecondSideGunPickupReplacesTheFirstAndTheGunAfterADeathStartsWithout()
    {
        TestGame.Fresh();
        Play("Scene01");
        Do("wait 5.1");
        Post("StartBonusSideGuns", "2|3");
        Do("wait 2");
        Post("StartBonusSideGuns", "2|3");
        Do("wait 1.5");
        Assert.True(Gun.sideGunOn);
        Assert.Equal(2, All<SpriteRenderer>().Count(r => r.name == "SideGun(Clone)"));
        Do("wait 2");
        Assert.False(Gun.sideGunOn);

        // A pickup in the step of the hit that kills the ship leaves the flag on for the reload.
        Post("PlayerCollision", -1f);
        Post("StartBonusSideGuns", "2|0");
        Do("wait 10.5");
        Assert.False(Gun.sideGunOn);
        Assert.DoesNotContain(TestGame.Log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void TheNukeButtonIsIgnoredWhilePausedOrPendingAndReturnsOnlyWhenHotBeforeTheLevelEnds()
    {
        TestGame.Fresh(s => s.CoinsCount = 2000);
        Play("Scene01");
        Do("wait 5.1", "press PauseButton", "press NukeButton", "press ResumeButton");
        Assert.Empty(All<Nuke>());
        Do("press NukeButton");
        Manager.NukeButtonPressed();
        Assert.Single(All<Nuke>());
        Do("wait 55");
        Assert.False(Shown("NukeButton"));

        // Buying the Nuke from the pause screen brings the button back 50 s of play later.
        Do("press PauseButton", "press PauseUpgradesButton", "press BuyNuke", "wait 5", "press UpgradesClose", "wait 0.5", "press ResumeButton");
        Assert.True(TestGame.Saved.NukeHot);
        Do("wait 49.9");
        Assert.False(Shown("NukeButton"));
        Do("wait 0.2", "press NukeButton");
        Assert.False(Shown("NukeButton"));

        // Hot, but the level ends before the 50 s are up: the button stays hidden.
        Post("LevelCompleted", "");
        Do("wait 51");
        Assert.False(Shown("NukeButton"));
    }

    [Theory]
    [InlineData("Scene01", "OneDirection", false, 2300)]
    [InlineData("Scene04", "OneDirection", false, 2100)]
    [InlineData("Scene06", "LerpOneDir", false, 1000)]
    [InlineData("Scene08", "LerpOneDir", false, 500)]
    [InlineData("Scene02", "LerpOneDir", true, 3000)]
    public void TheNukeHitsEveryEnemyTwiceByTheSceneAndDestroysEnemyBullets(string scene, string enemy, bool starting, int hp)
    {
        TestGame.Fresh();
        Play(scene);
        var target = ((GameObject)UnityEngine.Object.Instantiate(Enemies.Get(enemy), Player.position + new Vector3(6f, 2f, 0f), Quaternion.identity)).GetComponent<EnemyBase>();
        target.HP = 3000;
        target.speed = 0f;
        if (target is EnemyLerpBase lerp) { lerp.suppressHPDuringInitialLerp = starting; lerp.initialLerpX = starting ? -50f : 0f; lerp.initialLerpSpeed = 0.001f; }
        var bullet = UnityEngine.Object.Instantiate(Enemies.Get("EnemyBullet"), Player.position + new Vector3(6f, -2f, 0f), Quaternion.identity);
        Player.GetComponentInChildren<Gun>().FireNuke();
        Do("wait 1.2");
        Assert.False(bullet);
        Do("wait 1");
        Assert.Equal(hp, target.HP);
    }
}
