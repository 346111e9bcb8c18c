// Enemy prefabs by name: each factory builds one template under Engine.PrefabRoot (blank art, a
// 1x1 sprite, a body without gravity, a solid box) with the prefabs it refers to (shots, parts,
// beams, warm-ups). Get builds a prefab once per loaded scene. Enemies face right until flipped on
// spawn; bosses and mini-bosses that hold the camera get wait and release messages from the waves.
using System;
using System.Collections.Generic;
using Shooter;
using UnityEngine;

/// <summary>
/// Factories maps each name to a builder that puts a prefab together from the helpers below. Enemy
/// or Boss makes the object and its script, Point and Gun add child launch points and shooters, and
/// Shot or Beam makes projectiles. Get stores what a builder returns, and builders also call Get
/// for the shots, parts and warm-ups they point to, so asking for one enemy builds those first,
/// once per scene. Within a builder the order matters: the script's init runs inside Enemy, then
/// guns and points are added, and later lines may read points made earlier.
/// </summary>
public static class Enemies
{
    /// <summary>
    /// Keys are the names Get takes, and each value builds a new object whenever it is called; Get
    /// is what keeps the result. Among the one-line entries, Shot's gravity argument of 1 makes the
    /// grenade and lava ball fall while the other shots keep 0. BulletFire is scaled to half.
    /// BossGlow ends on the "Boss" death message where BackGroundEffect ends after 12 s. Lil has
    /// speed 0 and 20 HP and is also fired as a shot by LerpJagSpawnLil.
    /// </summary>
    public static readonly Dictionary<string, Func<GameObject>> Factories = new Dictionary<string, Func<GameObject>>
    {
        // Enemy shots, beams and effects.
        { "EnemyBullet", () => Body(Make.Prefab("EnemyBullet", "EnemyBullet"), 0.25f, true, typeof(EnemyBullet)) },
        { "BigBullet", () => Shot<EnemyBullet>("BigBullet", 0.8f, b => { b.HP = 60; b.renderDamage = b.renderExplosion = true; b.explosion = Explosion.Small; }) },
        { "Grenade", () => Shot<EnemyBullet>("Grenade", 0.4f, b => { b.renderExplosion = true; b.explosion = Explosion.Small; }, 1f) },
        { "Rocket", () => Shot<EnemyBullet>("Rocket", 0.4f, b => b.isRocket = true) },
        { "LavaBall", () => Shot<EnemyBullet>("LavaBall", 0.5f, b => b.shootable = false, 1f) },
        { "DivingMissile", () => Shot<EnemyDivingMissile>("DivingMissile", 0.4f, b => b.renderExplosion = true) },
        { "EnemyMissile", () =>
        {
            var g = Shot<EnemyMissile>("EnemyMissile", 0.4f, m => { m.renderExplosion = true; m.explosion = Explosion.Missile; });
            // The exhaust is a child object holding only a particle system, so it follows the
            // missile's transform.
            Make.Obj("Exhaust", g.transform, null).AddComponent<ParticleSystem>();
            return g;
        } },
        { "EnergyBeam", () => Beam("EnergyBeam", 0f) },
        { "FighterLaser", () => Beam("FighterLaser", 1.5f) },
        { "LaserWarmup", () => LevelScene.Effect("LaserWarmup", 0.8f) },
        { "BulletFire", () => Make.Add<BulletFire>(Scaled(Make.Prefab("BulletFire"), 0.5f)).gameObject },
        { "BackGroundEffect", () => Make.Add<BackGroundEffect>(Scaled(Make.Prefab("BackGroundEffect"), 3f), e => { e.randomRotation = true; e.destroyTime = 12f; }).gameObject },
        { "BossGlow", () => Make.Add<BackGroundEffect>(Scaled(Make.Prefab("BossGlow"), 3f), e => { e.destroyType = BackGroundEffect.DestroyType.ByDeathMessage; e.deathMessage = "Boss"; }).gameObject },

        // Enemies and their parts.
        { "OneDirection", () => Shooting(Enemy<EnemyOneDirection>("OneDirection", e => { e.angle = 180f; e.movementDelay = 0.1f; }).gameObject, BulletPattern.SingleShot, ShootDirection.LaunchDirection) },
        { "Oscillating", () => Enemy<EnemyOscillating>("Oscillating", e => e.sinAmplitude = 0.5f).gameObject },
        { "OscillatingShooter", () => Shooting(Enemy<EnemyOscillating>("OscillatingShooter", e => { e.sinAmplitude = 0.5f; e.isShooter = true; e.HP = 60; e.coinsCount = 3; }).gameObject,
            BulletPattern.TripleNarrow, ShootDirection.LaunchDirection, s => { s.numberOfWaves = 2; s.timeBetweenWaves = 1f; s.soundFXType = SoundFXType.BlasterLight; }) },
        { "LerpOneDir", () => Enemy<EnemyLerpOneDir>("LerpOneDir", e => { e.HP = 150; e.playerPoints = 50; e.coinsCount = 5; e.explosion = Explosion.Large; }, 2f).gameObject },
        { "Lil", () => Enemy<EnemyOneDirection>("Lil", e => { e.speed = 0f; e.HP = 20; e.explosion = Explosion.Small; }, 0.4f).gameObject },
        { "LerpZOneDir", () => Enemy<EnemyLerpZOneDir>("LerpZOneDir", e => { e.speed = 3f; e.initialLerpX = -6f; e.secondLerpX = 4f; e.secondLerpY = -3f; e.angle = 180f; e.leaveSpeed = 10f; e.suppressHPDuringInitialLerp = true; }, 0.8f).gameObject },
        { "LerpShootOneDir", () =>
        {
            var e = Enemy<EnemyLerpShootOneDir>("LerpShootOneDir", o => { o.speed = 3f; o.initialLerpX = -4f; o.angle = 200f; o.shootSequences = 2; o.shootInterval = 1f; o.leaveSpeed = 10f; }, 0.8f);
            // Rockets start at 6 rather than Gun's 12, with accumulatingSpeed 3, and leave from
            // 0.5 ahead aimed at the player.
            Gun<ShootBullets>(e, "Rocket", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, 0.5f, 0f, s => { s.isRocket = true; s.accumulatingSpeed = 3f; s.bulletSpeed = 6f; });
            return e.gameObject;
        } },
        { "LerpJagOneDir", () =>
        {
            // Jag is passed as the init itself, so this enemy gets exactly the shared jag settings
            // at scale 0.9.
            var e = Enemy<EnemyLerpJagOneDir>("LerpJagOneDir", Jag, 0.9f);
            // The two barrels sit 0.3 above and below the nose: Barrel1 aims at the player and
            // Barrel2 fires along the launch direction.
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.Triple, ShootDirection.TowardsPlayer, 0.5f, 0.3f);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.TripleNarrow, ShootDirection.LaunchDirection, 0.5f, -0.3f);
            return e.gameObject;
        } },
        { "LerpJagSpawnLil", () =>
        {
            // Dying, it looses a ring of little ones.
            var e = Enemy<EnemyLerpJagOneDirSpawnLil>("LerpJagSpawnLil", j => { Jag(j); j.noOfBulletPoints = 1; });
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.Triple, ShootDirection.TowardsPlayer, 0.5f, 0f);
            // Eight Lils with no delay in one wave make the ring around the centre (0, 0). This is
            // the second ShootBullets-type component, so its barrel is named Barrel2 even though
            // the class is ShootBullets4.
            Gun<ShootBullets4>(e, "Lil", BulletPattern.Circulating, ShootDirection.Forward, 0f, 0f, s => { s.numberOfBulletsToFire = 8; s.timeBetweenBullets = 0f; s.numberOfWaves = 1; s.bulletSpeed = 4f; });
            return e.gameObject;
        } },
        { "LerpEOneDir", () =>
        {
            // MiniBoss runs inside the init, after the HP is set, so the Large explosion, 200
            // points and 5 coins apply to this enemy.
            var e = Enemy<EnemyLerpEOneDir>("LerpEOneDir", o => { o.speed = 3f; o.initialLerpX = -4f; o.HP = 300; o.suppressHPDuringInitialLerp = true; MiniBoss(o); }, 1.2f);
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, 0.5f, 0f);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.Triple, ShootDirection.LaunchDirection, 0.5f, 0f);
            return e.gameObject;
        } },
        { "LerpOscillating", () =>
        {
            var e = Enemy<EnemyLerpOscillating>("LerpOscillating", o => { o.speed = 3f; o.initialLerpX = -3f; o.sinAmplitude = 1.5f; o.sinFrequency = 0.5f; o.isOscillatingShooter = true; o.shootInterval = 1.5f; }, 0.8f);
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.LaunchDirection, 0.5f, 0f);
            return e.gameObject;
        } },
        { "OneDirCirculate", () =>
        {
            var e = Enemy<EnemyOneDirCirculate>("OneDirCirculate", o => { o.speed = 3f; o.timeTillCirculate = 1f; o.radius = 1.5f; o.isShooter = true; }, 0.8f);
            // The enemy keeps its own reference to the barrel Gun made, read back from the
            // returned ShootBullets. One wave of Arc bullets 0.05 s apart replaces Gun's two waves
            // 0.1 s apart.
            e.bulletLaunchPoint = Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.Arc, ShootDirection.TowardsPlayer, 0.5f, 0f, s => { s.numberOfWaves = 1; s.timeBetweenBullets = 0.05f; }).bulletLaunchPoint;
            return e.gameObject;
        } },
        { "OscillatingBalls", () =>
        {
            // Only the balls take hits: the centre has no collider. The centre posts its hold on each step until
            // it is in place, after its death check, so it takes its place on its first step, before any hit.
            var e = Enemy<EnemyOscillatingBalls>("OscillatingBalls", o => { o.isParent = true; o.HP = 500; o.speed = 3f; o.initialLerpX = -4f; o.initialLerpSpeed = 50f; MiniBoss(o); }, solid: false);
            // y = (i - 1.5) * 1.2 spaces the four balls evenly about the centre at -1.8, -0.6, 0.6
            // and 1.8. Each ball is a child with its own box but no Rigidbody2D, since Enemy gives
            // a body only to objects without a parent.
            for (int i = 0; i < 4; i++) Enemy<EnemyOscillatingBalls>("Ball", b => { b.ballID = i; b.sinAmplitude = 1.5f; b.sinFrequency = 0.4f; }, 0.6f, e.transform, 0f, (i - 1.5f) * 1.2f);
            // All four guns sit on the centre at x 0: a 12-bullet ring, bursts aimed at the player
            // from 0.5 above and below, and single shots at 180 degrees with a random offset of
            // 30.
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.Circulating, ShootDirection.LaunchDirection, 0f, 0f, s => { s.numberOfBulletsToFire = 12; s.timeBetweenBullets = 0.05f; s.numberOfWaves = 1; });
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.Multiple, ShootDirection.TowardsPlayer, 0f, 0.5f);
            Gun<ShootBullets3>(e, "EnemyBullet", BulletPattern.TripleNarrow, ShootDirection.TowardsPlayer, 0f, -0.5f);
            Gun<ShootBullets4>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.AtAngle, 0f, 0f, s => { s.angle = 180f; s.randomOffset = 30f; });
            return e.gameObject;
        } },
        { "Snake", () =>
        {
            // The head has no collider: its body parts take the hits.
            var e = Enemy<EnemySnake>("Snake", o => { o.isParent = true; o.HP = 200; o.speed = 3f; o.initialLerpX = -4f; o.angle = 180f; o.shootSequences = 2; o.shootInterval = 1.5f; o.explosion = Explosion.Large; }, 0.9f, solid: false);
            // Parts trail the head at x -0.8, -1.6, -2.4 and -3.2, behind it while it faces right,
            // and each has a box of its own.
            for (int i = 1; i <= 4; i++) Enemy<EnemySnake>("SnakePart", b => { b.ballID = i; b.sinAmplitude = 0.4f; }, 0.7f, e.transform, -i * 0.8f, 0f);
            // Grenades leave at 6, 0.3 s apart, and fall because Shot gave the Grenade prefab
            // gravity 1.
            Gun<ShootBullets>(e, "Grenade", BulletPattern.Grenade, ShootDirection.LaunchDirection, 0.5f, 0f, s => { s.bulletSpeed = 6f; s.timeBetweenBullets = 0.3f; });
            return e.gameObject;
        } },
        { "SSpline", () =>
        {
            var e = Enemy<EnemySSpline>("SSpline", o => { o.speed = 4f; o.shootInterval = 0.5f; }, 0.8f);
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.OnceRandom, ShootDirection.TowardsPlayer, 0.5f, 0f);
            return e.gameObject;
        } },
        { "Invader", () => Enemy<EnemyInvader>("Invader", o => { o.speed = 3f; o.initialLerpX = -4f; o.horizontalMovesCount = 4; o.horizontalMoveDistance = 1f; o.verticalMoveDistance = -1f; o.updateMoveTime = 0.5f; }, 0.7f).gameObject },
        { "Orb", () => Enemy<EnemyCirculatingOrb>("Orb", o => { o.radius = 2f; o.radiusXMultiplier = 1.5f; o.explosion = Explosion.BlueLarge; }, 0.7f).gameObject },
        { "CirculatingOrb", () =>
        {
            // Only the orbs take hits: the centre has no collider.
            var e = Enemy<EnemyCirculatingOrb>("CirculatingOrb", o => { o.isParent = true; o.HP = 600; o.speed = 1.5f; MiniBoss(o); }, solid: false);
            // Both orb slots hold the same Orb prefab, built once by Get; only their launch
            // points, 0.5 above and below the centre, differ.
            e.orb1 = e.orb2 = Get("Orb"); e.laserWarmup = Get("LaserWarmup");
            e.orb1LaunchPoint = Point(e, "Orb1Launch", 0f, 0.5f); e.orb2LaunchPoint = Point(e, "Orb2Launch", 0f, -0.5f);
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, 0f, 0.5f);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.Multiple, ShootDirection.TowardsPlayer, 0f, -0.5f);
            Gun<ShootBullets3>(e, "EnemyBullet", BulletPattern.Arc, ShootDirection.LaunchDirection, 0f, 0f, s => s.numberOfWaves = 1);
            // BigBullet gets speed 6 here in place of Gun's 12; its own 60 HP comes from the
            // BigBullet prefab.
            Gun<ShootBullets4>(e, "BigBullet", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, 0f, 0f, s => s.bulletSpeed = 6f);
            return e.gameObject;
        } },
        { "Drone", () =>
        {
            var e = Enemy<EnemyTripleCirculating>("Drone", o => { o.speed = 2f; o.radius = 2f; o.radiusXMultiplier = 1.2f; }, 0.8f);
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, 0.4f, 0f);
            return e.gameObject;
        } },
        { "TripleCirculating", () =>
        {
            // Unlike the orb and ball centres, this parent is solid and keeps a box, at scale 1.2.
            var e = Enemy<EnemyTripleCirculating>("TripleCirculating", o => { o.isParent = true; o.HP = 600; o.speed = 2f; o.initialLerpX = -4f; o.radius = 1f; o.radiusXMultiplier = 1f; MiniBoss(o); }, 1.2f);
            // Both drone slots share the Drone prefab, with launch points 2 above and below the
            // parent.
            e.drone1 = e.drone2 = Get("Drone"); e.laserWarmup = Get("LaserWarmup");
            e.drone1LaunchPoint = Point(e, "Drone1Launch", 0f, 2f); e.drone2LaunchPoint = Point(e, "Drone2Launch", 0f, -2f);
            // Two diving missiles leave forward at angle 180, 0.5 s apart in one wave, at speed 3
            // with accumulatingSpeed 2.
            Gun<ShootBullets>(e, "DivingMissile", BulletPattern.DivingMissile, ShootDirection.Forward, 0.5f, 0f, s => { s.angle = 180f; s.bulletSpeed = 3f; s.accumulatingSpeed = 2f; s.numberOfBulletsToFire = 2; s.timeBetweenBullets = 0.5f; s.numberOfWaves = 1; });
            return e.gameObject;
        } },
        { "Droner", () =>
        {
            // It turns to face the ship: its barrels fire forward.
            var e = Enemy<EnemyDroner>("Droner", o => { o.speed = 2f; o.initialLerpX = -4f; o.HP = 400; o.shootBigBullet = true; o.suppressHPDuringInitialLerp = true; MiniBoss(o); }, 1.2f);
            // Guns are added in class order, so the five barrels are Barrel1 to Barrel5. Two fire
            // forward from 0.4 above and below the nose, two fire 6-bullet rings from behind at x
            // -0.5, and the big bullet leaves from 0.6 ahead at speed 6.
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.Forward, 0.5f, 0.4f);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.Forward, 0.5f, -0.4f);
            Gun<ShootBullets3>(e, "EnemyBullet", BulletPattern.Circulating, ShootDirection.LaunchDirection, -0.5f, 0.4f, s => { s.numberOfBulletsToFire = 6; s.numberOfWaves = 1; });
            Gun<ShootBullets4>(e, "EnemyBullet", BulletPattern.Circulating, ShootDirection.LaunchDirection, -0.5f, -0.4f, s => { s.numberOfBulletsToFire = 6; s.numberOfWaves = 1; });
            Gun<ShootBullets5>(e, "BigBullet", BulletPattern.SingleShot, ShootDirection.Forward, 0.6f, 0f, s => s.bulletSpeed = 6f);
            return e.gameObject;
        } },
        { "BeamDroid", () =>
        {
            // No scale argument is passed, so this droid stays at scale 1.
            var e = Enemy<EnemyBeamDroid>("BeamDroid", o => { o.speed = 2f; o.initialLerpY = -2f; o.angle = -90f; o.secondAngle = 30f; o.rotateSpeed = 1f; o.HP = 300; o.turnOffAndOn = true; o.displayBulletFireCount = 1; o.suppressHPDuringInitialLerp = true; MiniBoss(o); });
            e.beam = Get("EnergyBeam"); e.warmUp = Get("LaserWarmup"); e.beamLaunchPosition = Point(e, "BeamLaunch", 0.5f, 0f);
            // This reads e.beamLaunchPosition, so it has to come after the line above. The
            // BulletFire sparks show at the beam launch point with a 0.1 s location change time,
            // bounds of 0.1 and an auto-destroy time of 4 s.
            Make.Add<BulletFireDisplay>(e.gameObject, d => { d.bulletFire = Get("BulletFire"); d.bulletFireLocation = e.beamLaunchPosition; d.autoDestroyTime = 4f; d.locationChangeTime = 0.1f; d.xBoundDistance = d.yBoundDistance = 0.1f; });
            return e.gameObject;
        } },
        { "Asteroid", () => Enemy<Asteroid>("Asteroid", o => { o.speed = 4f; o.angle = 180f; o.HP = 60; o.accumulatingSpeed = 0f; o.explosion = Explosion.Large; }).gameObject },
        { "Volcano", () =>
        {
            var e = Enemy<Volcano>("Volcano", o => { o.speed = 2f; o.initialLerpY = 2f; o.HP = 300; o.shootRate = 0.6f; o.autoDestroyTime = 12f; o.minForce = 8f; o.maxForce = 14f; MiniBoss(o); }, 1.5f);
            // The bullet is the Rigidbody2D of the LavaBall prefab built through Get. The crater
            // point is handed over as a GameObject, 0.5 above the centre.
            e.bullet = Bullet("LavaBall"); e.bulletLaunchPoint = Point(e, "Crater", 0f, 0.5f).gameObject;
            return e.gameObject;
        } },
        { "SnakeBody", () => Enemy<EnemySplinedSnakeBase>("SnakeBody", o => o.childrenLookForward = true, 0.7f).gameObject },
        { "SplinedSnake1", () => SplinedSnake<EnemySplinedSnake1>("SplinedSnake1") },
        { "SplinedSnake2", () => SplinedSnake<EnemySplinedSnake2>("SplinedSnake2") },
        { "GhostShooter", () =>
        {
            // Unseen, it comes with the boss, waits 3 s and fires from two of the camera's spawn points until the boss dies.
            var g = Make.Prefab("GhostShooter");
            // There are two shoot points: the first starts after 3 s and fires every 2.5 s, the
            // second after 4.2 s every 3 s, and both stop on the "Boss" death message.
            Make.Add<EnemyGhostBulletShooter>(g, s => { s.shoot1InitialPause = 3f; s.shoot1ShootRate = 2.5f; s.shoot2InitialPause = 4.2f; s.shoot2ShootRate = 3f; s.stopDeathMessage = "Boss"; });
            // from makes one init per camera spawn point. No barrel children are made because the
            // shots start at the camera's spawn points, and they fly at 10 toward the player.
            Action<ShootBullets> from(SpawnPoint point) => s => { s.bullet = Bullet(); s.bulletPattern = BulletPattern.SingleShot; s.shootDirection = ShootDirection.TowardsPlayer; s.bulletSpeed = 10f; s.bulletSpawnPointType = BulletSpawnPointType.AtCameraSpawnPoint; s.cameraSpawnPoint = point; };
            Make.Add<ShootBullets>(g, from(SpawnPoint.Point_NE));
            Make.Add<ShootBullets2>(g, from(SpawnPoint.Point_SE));
            return g;
        } },
        { "Turret", () =>
        {
            // A plain EnemyBase with 100 HP. Its behaviour comes from the Turret, ghost shooter
            // and gun components added below.
            var e = Enemy<EnemyBase>("Turret", o => o.HP = 100, 0.8f);
            Make.Add<Turret>(e.gameObject, t => { t.randomSpeedRange = new Vector2(1f, 2f); t.randomAmplitudeRange = new Vector2(0.5f, 1.5f); });
            Make.Add<EnemyGhostBulletShooter>(e.gameObject, s => { s.numberOfShootPoints = 1; s.shoot1InitialPause = 1f; s.stopDeathMessage = "Boss"; });
            // The barrel sits 0.5 behind the centre, so an unflipped turret fires from its back
            // side.
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, -0.5f, 0f);
            return e.gameObject;
        } },
        { "WarBotHammer", () =>
        {
            // MiniBoss runs in the init after Boss's defaults, so this bot gets the Large
            // explosion, 200 points and 5 coins instead of the boss values. Its scale is 1.5
            // rather than 2.5.
            var e = Boss<EnemyWarBotHammer>("WarBotHammer", 800, b => { b.speed = 1.5f; MiniBoss(b); }, 1.5f);
            e.rayPoints = new[] { Point(e, "RayFront", 1.5f, 0f), Point(e, "RayBack", -1.5f, 0f) };
            // The hammer reaches as far as the bot sees: what it spots, it strikes.
            var hammer = Make.Obj("Hammer", e.transform, "Enemy");
            // The trigger box is centred at x 1 and is 1 wide, so it spans 0.5 to 1.5 and ends
            // where RayFront sits. It has no Rigidbody2D of its own, since it is a child of the
            // bot, whose root has one.
            hammer.transform.localPosition = new Vector3(1f, 0f, 0f);
            Make.Add<BoxCollider2D>(hammer, c => { c.isTrigger = true; c.size = new Vector2(1f, 0.6f); });
            Make.Add<TriggerDamageOnCollide>(hammer, t => { t.damageToPlayerOnCollide = 20f; t.explosion = Explosion.OrangeMedium; });
            return e.gameObject;
        } },

        // Bosses.
        { "BossDragonHead", () =>
        {
            // Boss supplies the defaults here: scale 2.5, speed 2, a lerp to x -4, the Boss
            // explosion, 500 points and 10 coins.
            var e = Boss<EnemyBossDragonHead>("BossDragonHead", 1500);
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.Multiple, ShootDirection.TowardsPlayer, -0.5f, -0.2f, s => s.numberOfBulletsToFire = 8);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.Arc, ShootDirection.LaunchDirection, -0.5f, 0f, s => s.timeBetweenBullets = 0.05f);
            Gun<ShootBullets3>(e, "Grenade", BulletPattern.Grenade, ShootDirection.LaunchDirection, -0.2f, 0.5f, s => { s.numberOfBulletsToFire = 3; s.bulletSpeed = 7f; });
            return e.gameObject;
        } },
        { "BossDroner", () =>
        {
            // It turns to face the ship: its barrels fire forward.
            var e = Boss<EnemyBossDroner>("BossDroner", 1500);
            // The laser is the shared FighterLaser prefab, whose beam box auto-destroys after 1.5
            // s, and the warm-up is the shared LaserWarmup.
            e.laserLaunch = Point(e, "LaserLaunch", 0.5f, 0f); e.laserWarmup = Get("LaserWarmup"); e.laser = Get("FighterLaser");
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.Forward, 0.5f, 0.4f);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.Forward, 0.5f, -0.4f);
            Gun<ShootBullets3>(e, "BigBullet", BulletPattern.SingleShot, ShootDirection.Forward, 0.5f, 0f, s => s.bulletSpeed = 6f);
            Gun<ShootBullets4>(e, "EnemyBullet", BulletPattern.Multiple, ShootDirection.TowardsPlayer, 0.5f, 0f, s => s.numberOfBulletsToFire = 8);
            return e.gameObject;
        } },
        { "BossFighter2", () => Fighter("BossFighter2", EnemyBossFighter.NoOfBarrels.Two) },
        { "BossFighter4", () => Fighter("BossFighter4", EnemyBossFighter.NoOfBarrels.Four) },
        { "BossHoverScout", () =>
        {
            var e = Boss<EnemyBossHoverScout>("BossHoverScout", 1500);
            e.barrelFrontPos = Point(e, "BarrelFront", 0.5f, 0f); e.laserWarmup = Get("LaserWarmup"); e.missile = Get("EnemyMissile");
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.TripleNarrow, ShootDirection.TowardsPlayer, 0.5f, 0.2f, s => s.numberOfWaves = 3);
            Gun<ShootBullets2>(e, "BigBullet", BulletPattern.SingleShot, ShootDirection.LaunchDirection, 0.5f, 0f, s => s.bulletSpeed = 8f);
            return e.gameObject;
        } },
        { "BossRhino", () =>
        {
            var e = Boss<EnemyBossRhino>("BossRhino", 1800);
            e.barrelFront = Point(e, "BarrelFront", 0.5f, 0f); e.laserWarmup = Get("LaserWarmup");
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.Multiple, ShootDirection.TowardsPlayer, 0.5f, 0.2f, s => s.numberOfBulletsToFire = 8);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.Circulating, ShootDirection.LaunchDirection, 0.5f, 0f, s => { s.numberOfBulletsToFire = 18; s.timeBetweenBullets = 0.05f; });
            Gun<ShootBullets3>(e, "EnemyBullet", BulletPattern.Triple, ShootDirection.TowardsPlayer, 0.5f, -0.2f, s => s.numberOfWaves = 3);
            return e.gameObject;
        } },
        { "BossShip02", () =>
        {
            var e = Boss<EnemyBossShip02>("BossShip02", 2000);
            // The three barrels sit 0.35 apart, all 0.5 ahead, and the beam and warm-up are the
            // shared prefabs.
            e.barrelTop = Point(e, "BarrelTop", 0.5f, 0.35f); e.barrelMiddle = Point(e, "BarrelMiddle", 0.5f, 0f); e.barrelBottom = Point(e, "BarrelBottom", 0.5f, -0.35f);
            e.laserWarmup = Get("LaserWarmup"); e.energyBeam = Get("EnergyBeam");
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.TripleNarrow, ShootDirection.LaunchDirection, 0.5f, 0f, s => s.numberOfWaves = 4);
            return e.gameObject;
        } },
        { "BossSnakeBody", () => Enemy<EnemyBossSnake>("BossSnakeBody", o => o.dieOnPlayerCollision = false, 1.2f).gameObject },
        { "BossSnake", () =>
        {
            // This is built with Enemy rather than Boss, so it keeps scale 1.5, sets its boss
            // explosion, points and coins itself, and gets no initialLerpX.
            var e = Enemy<EnemyBossSnake>("BossSnake", o => { o.isParent = true; o.HP = 2000; o.speed = 4f; o.explosion = Explosion.Boss; o.playerPoints = 500; o.coinsCount = 10; }, 1.5f);
            // Both body slots share BossSnakeBody, whose segments do not die when they touch the
            // player.
            e.bodyClockWise = e.bodyAntiClockWise = Get("BossSnakeBody");
            Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, 0.5f, 0f);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.Triple, ShootDirection.TowardsPlayer, 0.5f, 0f);
            // This ring fires 36 bullets 0.02 s apart in a single wave from the centre.
            Gun<ShootBullets3>(e, "EnemyBullet", BulletPattern.Circulating, ShootDirection.LaunchDirection, 0f, 0f, s => { s.numberOfBulletsToFire = 36; s.timeBetweenBullets = 0.02f; s.numberOfWaves = 1; });
            Gun<ShootBullets4>(e, "EnemyBullet", BulletPattern.Multiple, ShootDirection.TowardsPlayer, 0.5f, 0f);
            return e.gameObject;
        } },
        { "BossTortoise", () => Tortoise<EnemyBossTortoise>("BossTortoise", 1600).gameObject },
        { "BossTortoisePlus", () =>
        {
            // Tortoise already added Barrel1 and Barrel2, so this gun's barrel is Barrel3, at the
            // same (0.5, 0) as Barrel2.
            var e = Tortoise<EnemyBossTortoisePlus>("BossTortoisePlus", 2200);
            Gun<ShootBullets3>(e, "EnemyBullet", BulletPattern.Circulating, ShootDirection.LaunchDirection, 0.5f, 0f, s => { s.numberOfBulletsToFire = 18; s.timeBetweenBullets = 0.05f; });
            return e.gameObject;
        } },
        { "BossWarBot", () =>
        {
            var e = Boss<EnemyBossWarBot>("BossWarBot", 2500);
            e.barrelEnergyWeapon = Point(e, "BarrelEnergy", 0.5f, -0.3f); e.laserWarmup = Get("LaserWarmup"); e.energyBeam = Get("EnergyBeam");
            // The big bullet leaves at 14, faster than Gun's default of 12.
            Gun<ShootBullets>(e, "BigBullet", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, 0.5f, 0.2f, s => s.bulletSpeed = 14f);
            Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.Multiple, ShootDirection.LaunchDirection, 0.5f, 0f, s => { s.numberOfBulletsToFire = 12; s.timeBetweenBullets = 0.08f; s.numberOfWaves = 1; });
            // The sniper rifle fires from its animation.
            e.GetComponent<Animator>().events.Add(new AnimationEvent { trigger = "ShootRifleSniper", time = 0.5f, functionName = "ProcessShootRifleSniperFromAnim" });
            // The Animator used just above is the one Enemy adds to every enemy, so GetComponent
            // finds it.
            return e.gameObject;
        } },
    };

    /// <summary>
    /// Keyed by factory name. An entry whose object tests false, destroyed along with its scene,
    /// counts as missing.
    /// </summary>
    static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

    /// <summary>The prefab of that name in the loaded scene (prefabs go with the scene they were built in).</summary>
    public static GameObject Get(string name)
    {
        GameObject prefab;
        // This builds on a miss and also when the stored object no longer exists; a name with no
        // factory throws KeyNotFoundException. A builder that calls Get in turn fills its own
        // entry first, so a second Get("LaserWarmup") in the same scene returns the first object.
        if (!built.TryGetValue(name, out prefab) || !prefab) built[name] = prefab = Factories[name]();
        return prefab;
    }

    /// <summary>
    /// This returns the shot prefab's Rigidbody2D, which is what ShootBullets and Volcano hold as
    /// their bullet.
    /// </summary>
    public static Rigidbody2D Bullet(string name = "EnemyBullet") { return Get(name).GetComponent<Rigidbody2D>(); }

    /// <summary>A body without gravity, a box of that size and the scripts; trigger boxes for shots.</summary>
    public static GameObject Body(GameObject g, float size, bool trigger, params Type[] scripts)
    {
        // Gravity is turned off here; Shot sets it again afterwards for shots that should fall.
        Make.Add<Rigidbody2D>(g, b => b.gravityScale = 0f);
        Make.Add<BoxCollider2D>(g, c => { c.size = new Vector2(size, size); c.isTrigger = trigger; });
        Make.Add<SpriteRenderer>(g);
        // Scripts are added after the body, box and renderer, in the order given.
        foreach (var t in scripts) g.AddComponent(t);
        return g;
    }

    /// <summary>An enemy prefab, or a part of one at x, y under its parent (a part has no body of its
    /// own; a centre that is not solid has no box).</summary>
    public static T Enemy<T>(string name, Action<T> init = null, float scale = 1f, Transform parent = null, float x = 0f, float y = 0f, bool solid = true) where T : EnemyBase
    {
        // With no parent, the object is a standalone prefab; with a parent, it is a child object
        // made under that transform.
        var g = parent == null ? Make.Prefab(name, "Enemy") : Make.Obj(name, parent, "Enemy");
        g.layer = LayerMask.NameToLayer("Enemy");
        g.transform.localPosition = new Vector3(x, y, 0f);
        Scaled(g, scale);
        // Only the root gets a Rigidbody2D, so parts move with their parent.
        if (parent == null) Make.Add<Rigidbody2D>(g, b => b.gravityScale = 0f);
        // solid false leaves the object without a box, so it cannot be hit directly.
        if (solid) Make.Add<BoxCollider2D>(g);
        Make.Add<SpriteRenderer>(g);
        Make.Add<Animator>(g);
        // The init runs as the script is added, so fields it sets are already in place when the
        // caller goes on to add guns and points.
        return Make.Add(g, init);
    }

    /// <summary>Adds a ShootBullets firing the enemy bullet from a launch point ahead of the enemy (facing right until flipped).</summary>
    public static GameObject Shooting(GameObject g, BulletPattern pattern, ShootDirection direction, Action<ShootBullets> init = null)
    {
        // The launch point is 0.6 ahead on +x, in front of an enemy that has not been flipped.
        var point = Make.Obj("LaunchPoint", g.transform).transform;
        point.localPosition = new Vector3(0.6f, 0f, 0f);
        // Apart from pattern, direction, bullet and launch point, the shooter keeps its own
        // defaults, unlike Gun, which sets speed, counts and timings.
        var shooter = Make.Add<ShootBullets>(g, s => { s.bulletPattern = pattern; s.shootDirection = direction; s.bullet = Bullet(); s.bulletLaunchPoint = point; });
        if (init != null) init(shooter);
        // The enemy hands its own launch point to ShootBullets when it starts.
        var enemy = g.GetComponent<EnemyBase>();
        // GetField finds only a public instance field of that exact name. Enemy types without one
        // are left as they are.
        var field = enemy.GetType().GetField("bulletLaunchPoint");
        if (field != null) field.SetValue(enemy, point);
        return g;
    }

    /// <summary>A ShootBullets (or 2 ... 5, added in that order) firing that shot from its own barrel at x, y.</summary>
    static T Gun<T>(Component owner, string bullet, BulletPattern pattern, ShootDirection direction, float x, float y, Action<T> init = null) where T : ShootBullets
    {
        // The count includes ShootBullets2 to 5 because they derive from ShootBullets, and it is
        // taken before the new component is added. A third gun on an enemy that already has two is
        // therefore placed at Barrel3.
        var barrel = Point(owner, "Barrel" + (owner.GetComponents<ShootBullets>().Length + 1), x, y);
        return Make.Add<T>(owner.gameObject, s =>
        {
            s.bullet = Bullet(bullet); s.bulletPattern = pattern; s.shootDirection = direction; s.bulletLaunchPoint = barrel;
            // These are defaults for every gun: speed 12, aimed at the player, five bullets 0.1 s
            // apart, two waves 0.4 s apart, and a random start and end time between 0.5 and 2.
            s.bulletSpeed = 12f; s.lookAtPlayer = true; s.numberOfBulletsToFire = 5; s.timeBetweenBullets = 0.1f;
            s.numberOfWaves = 2; s.timeBetweenWaves = 0.4f; s.randomStartTime = 0.5f; s.randomEndTime = 2f;
            // The init runs last, so its values override the defaults above.
            if (init != null) init(s);
        });
    }

    static Transform Point(Component owner, string name, float x, float y)
    {
        // The point is a child of the owner, so it moves, turns and flips with it.
        var t = Make.Obj(name, owner.transform).transform;
        t.localPosition = new Vector3(x, y, 0f);
        return t;
    }

    static GameObject Scaled(GameObject g, float scale)
    {
        // Only x and y scale; z stays 1.
        g.transform.localScale = new Vector3(scale, scale, 1f);
        return g;
    }

    static GameObject Shot<T>(string name, float size, Action<T> init, float gravity = 0f) where T : EnemyBullet
    {
        var g = Body(Make.Prefab(name, "EnemyBullet"), size, true, typeof(T));
        // This overrides the zero gravity Body set, so a shot falls only when gravity is 1, as for
        // the grenade and lava ball.
        g.GetComponent<Rigidbody2D>().gravityScale = gravity;
        // The script is fetched from the object Body just built, so the init always receives that
        // shot's own T.
        init(g.GetComponent<T>());
        return g;
    }

    /// <summary>A beam along its own x from where it is launched: a long trigger box that turns with it.</summary>
    static GameObject Beam(string name, float seconds)
    {
        var g = Make.Prefab(name, "EnemyBullet");
        // A box 16 long offset by 8 runs from the launch point to 16 units along local +x, and it
        // turns with the beam. The beam gets no Rigidbody2D.
        Make.Add<BoxCollider2D>(g, c => { c.isTrigger = true; c.size = new Vector2(16f, 0.4f); c.offset = new Vector2(8f, 0f); });
        Make.Add<SpriteRenderer>(g);
        Make.Add<EnergyBeam>(g, b => b.autoDestroyTime = seconds);
        return g;
    }

    static T Boss<T>(string name, int hp, Action<T> init = null, float scale = 2.5f) where T : EnemyBossBase
    {
        return Enemy<T>(name, b =>
        {
            // These defaults come first, so a caller's init can replace any of them, as
            // WarBotHammer does with speed and MiniBoss.
            b.HP = hp; b.speed = 2f; b.initialLerpX = -4f; b.explosion = Explosion.Boss; b.playerPoints = 500; b.coinsCount = 10;
            if (init != null) init(b);
        }, scale);
    }

    /// <summary>
    /// Because this is called inside inits, it overrides whatever explosion, points and coins were
    /// set before it.
    /// </summary>
    static void MiniBoss(EnemyBase e) { e.explosion = Explosion.Large; e.playerPoints = 200; e.coinsCount = 5; }

    static void Jag(EnemyLerpJagOneDir e)
    {
        // LerpJagSpawnLil reuses this and then lowers noOfBulletPoints from 2 to 1.
        e.speed = 3f; e.initialLerpX = -4f; e.radius = 1f; e.HP = 80; e.noOfBulletPoints = 2; e.leaveAfterShooting = true;
        e.shootSequences = 3; e.shootInterval = 1f; e.angle = 180f; e.leaveSpeed = 8f;
    }

    static GameObject SplinedSnake<T>(string name) where T : EnemySplinedSnakeBase
    {
        var e = Enemy<T>(name, o => { o.isParent = true; o.HP = 400; o.speed = 4f; o.shootInterval = 1.5f; o.timeBetweenFirstBodyPart = 0.4f; o.timeBetweenBodyParts = 0.3f; MiniBoss(o); });
        // Both body slots share the SnakeBody prefab, whose children look forward.
        e.bodyClockWise = e.bodyAntiClockWise = Get("SnakeBody");
        Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.SingleShot, ShootDirection.TowardsPlayer, 0.5f, 0f);
        return e.gameObject;
    }

    static GameObject Fighter(string name, EnemyBossFighter.NoOfBarrels barrels)
    {
        // A two-barrel fighter gets 1200 HP and a four-barrel one 2000.
        var e = Boss<EnemyBossFighter>(name, barrels == EnemyBossFighter.NoOfBarrels.Two ? 1200 : 2000, b => b.noOfBarrels = barrels);
        e.barrelFront = Point(e, "BarrelFront", 0.5f, 0f); e.laserWarmup = Get("LaserWarmup"); e.laser = Get("FighterLaser");
        Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.Triple, ShootDirection.LaunchDirection, 0.4f, 0.4f, s => s.numberOfWaves = 3);
        Gun<ShootBullets2>(e, "EnemyBullet", BulletPattern.Triple, ShootDirection.LaunchDirection, 0.4f, -0.4f, s => s.numberOfWaves = 3);
        // Only the four-barrel fighter gets Barrel3 and Barrel4, at 0.3 ahead and 0.2 above and
        // below, aimed at the player.
        if (barrels == EnemyBossFighter.NoOfBarrels.Four)
        {
            Gun<ShootBullets3>(e, "EnemyBullet", BulletPattern.TripleNarrow, ShootDirection.TowardsPlayer, 0.3f, 0.2f, s => s.numberOfWaves = 3);
            Gun<ShootBullets4>(e, "EnemyBullet", BulletPattern.TripleNarrow, ShootDirection.TowardsPlayer, 0.3f, -0.2f, s => s.numberOfWaves = 3);
        }
        return e.gameObject;
    }

    // The two tortoises share their multiple-shot barrel, big bullet barrel and laser warm-up.
    static T Tortoise<T>(string name, int hp) where T : EnemyBossBase
    {
        var e = Boss<T>(name, hp);
        var front = Point(e, "BarrelFront", 0.5f, 0f);
        var warmup = Get("LaserWarmup");
        // Each tortoise type has its own barrelFront and laserWarmup fields, so both types are
        // checked. Any other type gets neither field but still gets the two guns.
        if (e is EnemyBossTortoise t) { t.barrelFront = front; t.laserWarmup = warmup; }
        if (e is EnemyBossTortoisePlus p) { p.barrelFront = front; p.laserWarmup = warmup; }
        Gun<ShootBullets>(e, "EnemyBullet", BulletPattern.Multiple, ShootDirection.TowardsPlayer, 0.5f, 0.2f, s => s.numberOfBulletsToFire = 8);
        Gun<ShootBullets2>(e, "BigBullet", BulletPattern.SingleShot, ShootDirection.LaunchDirection, 0.5f, 0f, s => s.bulletSpeed = 8f);
        return e;
    }
}
