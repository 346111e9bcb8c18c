// Enemies and bosses along the levels as play builds them and the hit rules they rest
// on: hits count once the starting phase is over, parts pass them to their parent, and enemy
// shots can be shot down unless they are unshootable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class EnemyTests
{
    static CameraMove CameraMove { get { return Camera.main.GetComponent<CameraMove>(); } }
    static Gun Gun { get { return Player.GetComponentInChildren<Gun>(); } }
    static IEnumerable<string> Shots { get { return GameObject.FindGameObjectsWithTag("EnemyBullet").Select(g => g.name); } }
    static T Find<T>(string name) where T : Component { var g = GameObject.Find(name); return g ? g.GetComponent<T>() : null; }

    /// <summary>A level from the menu, seeded, once scrolling has started (no instructions); the ship
    /// cannot be hit when shielded and fires only when asked, so the enemies can be watched.</summary>
    static void Play(int scene, bool fire = false, bool shielded = true)
    {
        TestGame.Fresh();
        GameManager.Instance.deathCount = 3;
        Do("seed 1", string.Format("press Scene{0:00}", scene), "wait 5.1");
        Gun.shoot = fire;
        foreach (var c in Player.GetComponents<Collider2D>()) c.enabled = !shielded;
    }

    /// <summary>Play, with the camera moved to just before the first wave that spawns `kind`.</summary>
    static void Reach(int scene, string kind, bool shielded = true)
    {
        Play(scene, false, shielded);
        CameraMove.MoveToPosition(new Vector3(GameObject.Find("SpawnNotifier_" + kind).transform.position.x - 10f, 0f, -10f));
    }

    static void NoErrors() { Assert.Empty(TestGame.Log.Where(l => l.StartsWith("Error"))); }
    /// <summary>The angle in degrees between two directions.</summary>
    static float Turn(Vector2 a, Vector2 b) { a = a.normalized; b = b.normalized; return (float)(Math.Acos(Math.Clamp(a.x * b.x + a.y * b.y, -1f, 1f)) * 180.0 / Math.PI); }

    [Fact]
    public void Scene02sShootersComeInMoveAndFire()
    {
        Play(2);
        // The wave at x = 25 is reached when the camera is at 25 - 9.25, 20.25 s from the start.
        Do("wait 15.5");
        Assert.Contains("LerpShootOneDir(Clone)", Do("count Enemy"));
        string at = Do("where LerpShootOneDir(Clone)");
        Do("wait 0.5");
        Assert.NotEqual(at, Do("where LerpShootOneDir(Clone)"));
        Do("wait 1.5");
        Assert.Contains("LerpShootOneDir(Clone), LerpShootOneDir(Clone)", Do("count Enemy"));
        Assert.Contains("Rocket(Clone)", Do("count EnemyBullet"));
    }

    [Fact]
    public void TheWarBotHoldsTheCameraUntilANukeDestroysItThenTheGameIsCompleted()
    {
        Reach(8, "BossWarBot");
        Assert.True(WaitFor(() => !CameraMove.moveCamera, 10));
        string camera = Do("where Main Camera");
        // Its sniper rifle fires a big bullet from its animation; turrets and an unseen gunner join in.
        Assert.True(WaitFor(() => Shots.Contains("BigBullet(Clone)"), 15));
        Assert.Equal(camera, Do("where Main Camera"));
        Assert.Contains("Turret(Clone), Turret(Clone)", Do("count Enemy"));
        Assert.NotNull(GameObject.Find("GhostShooter(Clone)"));

        // A nuke hits twice for 650 in Scene08.
        Find<EnemyBase>("BossWarBot(Clone)").HP = 1300;
        Gun.shoot = true;
        Do("press NukeButton", "wait 2.5");
        Assert.Null(GameObject.Find("BossWarBot(Clone)"));
        Assert.Null(GameObject.Find("GhostShooter(Clone)"));
        Assert.DoesNotContain("Turret", Do("count Enemy"));
        Assert.NotEqual(camera, Do("where Main Camera"));
        Assert.True(WaitFor(() => GameManager.Instance.gameCompleted, 30));
        Assert.True(WaitFor(() => GameObject.Find("StatsContinue"), 12));
        NoErrors();
    }

    /// <summary>Each enemy kind comes in where its wave is, moves and attacks (`sign` appears: its shot
    /// or beam); some leave something behind when they die.</summary>
    [Theory]
    [InlineData(1, "Asteroid", null, null, null)]
    [InlineData(1, "LerpZOneDir", null, null, null)]
    [InlineData(1, "Invader", null, null, null)]
    [InlineData(2, "LerpOscillating", null, "EnemyBullet(Clone)", null)]
    [InlineData(2, "OneDirCirculate", null, "EnemyBullet(Clone)", null)]
    [InlineData(2, "SSpline", null, "EnemyBullet(Clone)", null)]
    [InlineData(2, "Snake", "SnakePart", "Grenade(Clone)", null)]
    [InlineData(3, "LerpJagOneDir", null, "EnemyBullet(Clone)", null)]
    [InlineData(3, "LerpJagSpawnLil", null, "EnemyBullet(Clone)", "Lil(Clone)")]
    [InlineData(3, "OscillatingBalls", "Ball", "EnemyBullet(Clone)", null)]
    [InlineData(3, "Volcano", null, "LavaBall(Clone)", null)]
    [InlineData(4, "LerpEOneDir", null, "EnemyBullet(Clone)", null)]
    [InlineData(4, "SplinedSnake1", "SnakeBody(Clone)", "EnemyBullet(Clone)", null)]
    [InlineData(4, "CirculatingOrb", "Orb(Clone)", "BigBullet(Clone)", "ExplosionLarge(Clone)")]
    [InlineData(5, "Droner", null, "BigBullet(Clone)", null)]
    [InlineData(5, "TripleCirculating", "Drone(Clone)", "DivingMissile(Clone)", null)]
    [InlineData(5, "SplinedSnake2", null, "EnemyBullet(Clone)", null)]
    [InlineData(6, "BeamDroid", null, "EnergyBeam(Clone)", null)]
    public void EachKindComesInMovesAndAttacks(int scene, string kind, string mover, string sign, string remains)
    {
        Reach(scene, kind);
        EnemyBase enemy = null;
        Assert.True(WaitFor(() => (enemy = Find<EnemyBase>(kind + "(Clone)")) != null, 3));
        Transform moving = null;
        Assert.True(WaitFor(() => (moving = Find<Transform>(mover ?? kind + "(Clone)")) != null, 3));
        Vector3 at = moving.position;
        Assert.True(WaitFor(() => moving.position != at, 4));
        if (sign != null) Assert.True(WaitFor(() => GameObject.Find(sign), 12));
        if (kind == "BeamDroid") Assert.NotNull(enemy.GetComponentInChildren<BulletFire>());
        if (remains != null)
        {
            enemy.HP = 0;
            Assert.True(WaitFor(() => GameObject.Find(remains), 1));
        }
        NoErrors();
    }

    /// <summary>Each boss comes in, stops the camera while it lives, attacks with each of `shots` and lets
    /// the camera go when it dies; its helpers (turrets, an unseen gunner, a glow) go with it.</summary>
    [Theory]
    [InlineData(1, "BossFighter2", "EnemyBullet FighterLaser", "BossGlow")]
    [InlineData(2, "BossTortoise", "EnemyBullet BigBullet", null)]
    [InlineData(3, "BossDragonHead", "EnemyBullet Grenade", "Turret")]
    [InlineData(4, "BossHoverScout", "EnemyBullet EnemyMissile", "GhostShooter")]
    [InlineData(5, "BossDroner", "EnemyBullet BigBullet", null)]
    [InlineData(5, "BossRhino", "EnemyBullet", "BossGlow")]
    [InlineData(6, "BossSnake", "EnemyBullet", null)]
    [InlineData(6, "BossFighter4", "EnemyBullet FighterLaser", "GhostShooter")]
    [InlineData(7, "BossShip02", "EnemyBullet EnergyBeam", "GhostShooter")]
    [InlineData(8, "BossTortoisePlus", "EnemyBullet BigBullet", null)]
    public void BossesHoldTheCameraWhileTheyLiveAndAttack(int scene, string boss, string shots, string helper)
    {
        Reach(scene, boss);
        Assert.True(WaitFor(() => !CameraMove.moveCamera, 10));
        float x = CameraX;
        var seen = new HashSet<string>();
        var expected = shots.Split(' ').Select(s => s + "(Clone)").ToArray();
        Assert.True(WaitFor(() => { seen.UnionWith(Shots); return expected.All(seen.Contains); }, 30), string.Join(",", seen));
        Assert.Equal(x, CameraX);
        if (helper != null) Assert.NotNull(GameObject.Find(helper + "(Clone)"));

        Find<EnemyBase>(boss + "(Clone)").HP = 0;
        Assert.True(WaitFor(() => CameraX > x, 5));
        Assert.Null(GameObject.Find(boss + "(Clone)"));
        if (helper != null) Assert.Null(GameObject.Find(helper + "(Clone)"));
        NoErrors();
    }

    [Fact]
    public void AHammerBotWalksUpToTheShipSpotsItAndStrikes()
    {
        Reach(5, "WarBotHammer", false);
        Assert.True(WaitFor(() => Find<EnemyWarBotHammer>("WarBotHammer(Clone)"), 3));
        var bot = Find<EnemyWarBotHammer>("WarBotHammer(Clone)");
        var ship = Player.GetComponent<ShipController2D>();
        Assert.True(WaitFor(() => bot.GetComponent<Animator>().triggers.Contains("Attack"), 15));
        Assert.InRange(Vector2.Distance(bot.transform.position, Player.position), 0f, 2.8f);
        Assert.False(CameraMove.moveCamera);
        Assert.True(WaitFor(() => ship.dead, 6));
    }

    /// <summary>A shot of the player's gun at the target, caught by the next physics step.</summary>
    static GameObject Hit(Component target, GameObject shot = null)
    {
        var g = (GameObject)UnityEngine.Object.Instantiate(shot ?? Gun._bullet.gameObject, target.transform.position, Quaternion.identity);
        Engine.Step();
        return g;
    }

    /// <summary>Hits on an enemy (or on a part: the parent loses the HP) count only after the starting
    /// phase where it is protected.</summary>
    [Theory]
    [InlineData(1, "LerpZOneDir", "LerpZOneDir(Clone)", true)]
    [InlineData(3, "BossDragonHead", "BossDragonHead(Clone)", true)]
    [InlineData(2, "Snake", "SnakePart", true)]
    [InlineData(4, "CirculatingOrb", "Orb(Clone)", true)]
    [InlineData(5, "TripleCirculating", "Drone(Clone)", true)]
    [InlineData(3, "OscillatingBalls", "Ball", false)]
    [InlineData(4, "SplinedSnake1", "SnakeBody(Clone)", false)]
    [InlineData(6, "BossSnake", "BossSnakeBody(Clone)", false)]
    public void HitsCountAfterTheStartingPhaseAndPartsPassThemToTheirParent(int scene, string kind, string target, bool protectedAtFirst)
    {
        Reach(scene, kind);
        EnemyBase part = null;
        Assert.True(WaitFor(() => (part = Find<EnemyBase>(target)) != null, 3));
        var parent = Find<EnemyBase>(kind + "(Clone)");
        int hp = parent.HP, partHp = part.HP;
        Hit(part);
        Assert.Equal(protectedAtFirst ? hp : hp - Gun.bulletPower, parent.HP);
        // Later, where only the part is hit.
        Do("wait 5");
        Assert.True(WaitFor(() => part == parent || !parent.GetComponent<Collider2D>() || Vector2.Distance(part.transform.position, parent.transform.position) > 1f, 5));
        hp = parent.HP;
        Hit(part);
        Assert.Equal(hp - Gun.bulletPower, parent.HP);
        if (part != parent) Assert.Equal(partHp, part.HP);
    }

    /// <summary>A shootable enemy shot loses the gun's power per bullet (with a damage sprite) or the
    /// missile's, and explodes at zero; an unshootable one lets the player's shot through.</summary>
    [Theory]
    [InlineData("BigBullet", 60, false, 50, "DamageSmall(Clone)")]
    [InlineData("BigBullet", 60, true, 10, "ExplosionBlueSmall(Clone)")]
    [InlineData("BigBullet", 10, false, 0, "ExplosionSmall(Clone)")]
    [InlineData("LavaBall", 1, false, 1, null)]
    public void EnemyShotsCanBeShotDownUnlessUnshootable(string prefab, int startHp, bool missile, int hp, string sign)
    {
        Play(1);
        var shot = ((GameObject)UnityEngine.Object.Instantiate(Enemies.Get(prefab), Player.position + new Vector3(6f, 2f, 0f), Quaternion.identity)).GetComponent<EnemyBullet>();
        shot.HP = startHp;
        var body = shot.GetComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.velocity = new Vector2(-2f, 0f);
        Do("wait 1");
        var hit = Hit(shot, missile ? Gun.homingMissile : null);
        Assert.Equal(hp, shot.HP);
        Assert.Equal(hp > 0, (bool)shot);
        Assert.Equal(prefab == "LavaBall", (bool)hit);
        if (sign != null) Assert.True(WaitFor(() => GameObject.Find(sign), 0.5f));
    }

    /// <summary>Enemy shots go where they are aimed: at a set angle (one shot, or a spread of several),
    /// a missile that does not lerp first towards the ship, and a beam turning back to its rest angle
    /// until it goes.</summary>
    [Fact]
    public void ShotsAtAnAngleMissilesAndTurningBeamsGoWhereTheyAreAimed()
    {
        Play(1);
        Do("wait 2");
        var old = GameObject.FindGameObjectsWithTag("EnemyBullet");
        var gunner = new GameObject("Gunner");
        gunner.transform.position = Player.position + new Vector3(8f, 0f, 0f);
        foreach (var gun in new ShootBullets[] { gunner.AddComponent<ShootBullets>(), gunner.AddComponent<ShootBullets2>() })
        {
            gun.bullet = Enemies.Bullet(); gun.bulletLaunchPoint = gunner.transform; gun.bulletSpeed = 12f;
            gun.shootDirection = Shooter.ShootDirection.AtAngle; gun.angle = 180f;
            gun.bulletPattern = gun is ShootBullets2 ? Shooter.BulletPattern.Multiple : Shooter.BulletPattern.SingleShot;
            gun.numberOfBulletsToFire = 6;
            gun.Shoot(true);
        }
        var missile = (GameObject)UnityEngine.Object.Instantiate(Enemies.Get("EnemyMissile"), Player.position + new Vector3(8f, 3f, 0f), Quaternion.identity);
        Vector2 aim = Player.position + new Vector3(-2f, 0f, 0f) - missile.transform.position;
        var beam = ((GameObject)UnityEngine.Object.Instantiate(Enemies.Get("EnergyBeam"), Player.position + new Vector3(8f, -3f, 0f), Quaternion.identity)).GetComponent<EnergyBeam>();
        beam.initialAngle = 90f;
        Do("wait 1");
        var shots = GameObject.FindGameObjectsWithTag("EnemyBullet").Except(old).Where(g => g.name == "EnemyBullet(Clone)").ToArray();
        Assert.Equal(7, shots.Length);
        Assert.All(shots, g => Assert.InRange(Turn(g.GetComponent<Rigidbody2D>().velocity, new Vector2(-1f, 0f)), 0f, 25f));
        Assert.InRange(Turn(missile.GetComponent<Rigidbody2D>().velocity, aim), 0f, 1f);
        Assert.True(WaitFor(() => !beam, 8));
        NoErrors();
    }

    /// <summary>A snake's head takes its own hits, and a missile on a drone costs the drone's parent the
    /// missile's power once both are in.</summary>
    [Fact]
    public void AHitOnASnakesHeadOrAMissileOnADroneCountsInFull()
    {
        Reach(2, "Snake");
        EnemySnake head = null;
        Assert.True(WaitFor(() => (head = Find<EnemySnake>("Snake(Clone)")) != null, 3));
        head.gameObject.AddComponent<BoxCollider2D>();
        Assert.True(WaitFor(() => head.enemyMode != Shooter.EnemyMode.Engaging, 10));
        int hp = head.HP;
        Hit(head);
        Assert.Equal(hp - Gun.bulletPower, head.HP);
        NoErrors();

        Reach(5, "TripleCirculating");
        EnemyTripleCirculating drone = null;
        Assert.True(WaitFor(() => (drone = Find<EnemyTripleCirculating>("Drone(Clone)")) != null, 3));
        var parent = Find<EnemyTripleCirculating>("TripleCirculating(Clone)");
        Assert.True(WaitFor(() => drone.enemyMode == Shooter.EnemyMode.Engaged, 10));
        hp = parent.HP;
        Hit(drone, Gun.homingMissile);
        Assert.Equal(hp - Gun.missilePower, parent.HP);
    }

    /// <summary>An enemy circling on an ellipse starts it where it stands and leaves after one round.</summary>
    [Fact]
    public void AnEnemyCirclingOnAnEllipseStartsWhereItIsAndLeavesAfterOneRound()
    {
        Play(1);
        var enemy = ((GameObject)UnityEngine.Object.Instantiate(Enemies.Get("OneDirCirculate"), Player.position + new Vector3(8f, 2f, 0f), Quaternion.identity)).GetComponent<EnemyOneDirCirculate>();
        enemy.angle = 180f; enemy.radiusYmultiplier = 0.5f; enemy.isShooter = false; enemy.HP = 100000; // shots still in flight cannot kill it
        var path = new List<Vector3>();
        for (int i = 0; i < 300 && enemy; i++) { Engine.Step(); if (enemy) path.Add(enemy.transform.position); }
        Assert.Equal(300, path.Count);
        for (int i = 1; i < path.Count; i++) Assert.InRange(Vector3.Distance(path[i], path[i - 1]), 0f, 0.5f);
        Assert.True(path.Last().x < path[50].x - 3f);
    }
}
