// The wave table of each scene: what stands along the level, by x position. LevelScene puts an
// object with a tall trigger box at each x (the camera's trigger reaches it at camera x + 9) and
// hands it to the entry's function, which names it and adds its script.
using System;
using System.Collections.Generic;
using Shooter;
using UnityEngine;

/// <summary>
/// Holds the eight level tables as lists of (x, setup) pairs, together with the helpers that build
/// each setup. A setup is a delegate that LevelScene.Place calls on the fresh trigger object at x;
/// it renames that object and adds one script, most often a SpawnNotifier that tells the Spawner at
/// a named point what to spawn. Spawn sets the common fields and then runs the entry's own init.
/// Guarded and Boss wrap Spawn to add a camera hold keyed on a death message, while Message, Hold,
/// Checkpoint and Finish add the other scripts. WithPickups appends the five pickup entries to each
/// list when the dictionary is first built.
/// </summary>
public static class Waves
{
    /// <summary>
    /// Keys are scene numbers 1 to 8. The lists are built once, so every LevelScene.Build reuses
    /// the same delegates, and those make new objects on each call. Entries need not be sorted:
    /// scene 1 lists x = 50 before x = 45 with no effect, since each entry is placed at its own x.
    /// With the camera at speed 1 and its trigger 9 ahead, an entry at x = 62 is met when the
    /// camera is near x = 53, about 53 seconds in if nothing holds it.
    /// </summary>
    public static readonly Dictionary<int, List<(float X, Action<GameObject> Setup)>> Tables = new Dictionary<int, List<(float, Action<GameObject>)>>
    {
        // The gentle first level: straight lines, weavers above and below, shooters firing straight
        // ahead, drifting asteroids, a hold where the camera waits until the big ship dies or leaves,
        // a Z-flyer, a row of invaders and, at the end, a weak two-barrelled Fighter.
        { 1, new List<(float, Action<GameObject>)>
        {
            (12, Message("Enemies ahead!")),
            (15, Spawn("OneDirection", SpawnPoint.Point_E, EnemyType.OneDirection, n => { n._numberToSpawn = 3; n._spawnInterval = 1.2f; n._speed = 6f; })),
            (20, Spawn("BackGroundEffect", SpawnPoint.Point_E, EnemyType.BackGroundEffect, n => { n._numberToSpawn = 2; n._spawnInterval = 3f; n._initialLerpX = 3f; n._initialLerpY = 4f; })),
            (25, Spawn("Oscillating", SpawnPoint.Point_EENE, EnemyType.Oscillating, n => { n._numberToSpawn = 5; n._spawnInterval = 0.7f; n._speed = 3f; })),
            (32, Spawn("Oscillating", SpawnPoint.Point_EESE, EnemyType.Oscillating, n => { n._numberToSpawn = 5; n._spawnInterval = 0.7f; n._speed = 3f; })),
            (40, Spawn("OscillatingShooter", SpawnPoint.Point_ENE, EnemyType.Oscillating, n => { n._numberToSpawn = 3; n._spawnInterval = 1.5f; n._speed = 2f; n._flipOnSpawn = true; })),
            (50, Spawn("OneDirection", SpawnPoint.Point_E, EnemyType.OneDirection, n => { n._numberToSpawn = 4; n._spawnInterval = 1f; n._speed = 6f; n._spawnPointYOffset = -1f; n._takeDamageAfterDistance = 2f; })),
            (45, Spawn("Asteroid", SpawnPoint.Point_NE, EnemyType.Asteroid, n => { n._numberToSpawn = 4; n._spawnInterval = 1f; n._angle = 190f; })),
            (58, Message("Hold the line!")),
            (62, Hold(new[] { "Scene01Hold" }, new string[0])),
            (62, Spawn("LerpOneDir", SpawnPoint.Point_E, EnemyType.LerpOneDirection, n => { n._initialLerpX = -5f; n._angle = 150f; n._leaveDelay = 10f; n._leaveSpeed = 10f; n._speed = 3f; n._HP = 500;
                // One name ties the three entries at x = 62 together. The Hold poster waits on
                // Scene01Hold, this ship uses it as its release message, and the Oscillating
                // spawner beside it stops on that same death message.
                n._releaseDeathMessage = "Scene01Hold"; })),
            (62, Spawn("Oscillating", SpawnPoint.Point_ESE, EnemyType.Oscillating, n => { n._spawnStopType = SpawnStopType.ByDeathMessage; n._spawnerDeathMessage = "Scene01Hold"; n._spawnInterval = 1.5f; n._speed = 3f; })),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (80, Message("Checkpoint reached")),
            (85, Spawn("LerpZOneDir", SpawnPoint.Point_ENE, EnemyType.EnemyLerpZOneDir, n => { n._numberToSpawn = 3; n._spawnInterval = 1f; n._flipOnSpawn = true; })),
            (90, Spawn("Oscillating", SpawnPoint.Point_ENE, EnemyType.Oscillating, n => { n._numberToSpawn = 4; n._spawnInterval = 0.8f; n._speed = 3f; n._sinAmplitude = 1f; })),
            (90, Spawn("Oscillating", SpawnPoint.Point_ESE, EnemyType.Oscillating, n => { n._numberToSpawn = 4; n._spawnInterval = 0.8f; n._speed = 3f; n._sinAmplitude = 1f; })),
            (102, Spawn("OneDirection", SpawnPoint.Point_E, EnemyType.OneDirection, n => { n._numberToSpawn = 4; n._spawnInterval = 1.2f; n._speed = 6f; })),
            (112, Spawn("OscillatingShooter", SpawnPoint.Point_ESE, EnemyType.Oscillating, n => { n._numberToSpawn = 3; n._spawnInterval = 1.5f; n._speed = 2f; n._flipOnSpawn = true; })),
            (118, Invaders()),
            (124, Spawn("OneDirection", SpawnPoint.Point_EENE, EnemyType.OneDirection, n => { n._numberToSpawn = 5; n._spawnInterval = 0.6f; n._speed = 8f; })),
            (130, Boss("BossFighter2", n => n._HP = 600)),
            (130, Glow()),
            (140, Message("Well done!")),
            (150, Finish("")),
        }.WithPickups(1) },
        // Shooters that stop to fire, weavers, circlers, a path flyer and a snake; the Tortoise at the end.
        { 2, new List<(float, Action<GameObject>)>
        {
            (15, Opening()),
            (25, Spawn("LerpShootOneDir", SpawnPoint.Point_NE, EnemyType.LerpShootOneDir, n => { n._numberToSpawn = 2; n._spawnInterval = 1.5f; n._initialLerpX = -3f; n._initialLerpY = -2.5f; n._flipOnSpawn = true; })),
            (35, Spawn("LerpOscillating", SpawnPoint.Point_E, EnemyType.LerpOscillating, n => { n._numberToSpawn = 4; n._spawnInterval = 0.8f; n._flipOnSpawn = true; })),
            (45, Spawn("OneDirCirculate", SpawnPoint.Point_ENE, EnemyType.OneDirCirculating, n => { n._numberToSpawn = 3; n._spawnInterval = 0.8f; n._angle = 190f; })),
            (55, Spawn("SSpline", SpawnPoint.Point_E, EnemyType.EnemySplineGeneric, n => { n._numberToSpawn = 3; n._spawnInterval = 1.5f; })),
            (65, Spawn("BackGroundEffect", SpawnPoint.Point_E, EnemyType.BackGroundEffect, n => { n._numberToSpawn = 3; n._spawnInterval = 2f; n._initialLerpX = 3f; n._initialLerpY = 4f; })),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (85, Spawn("LerpShootOneDir", SpawnPoint.Point_SE, EnemyType.LerpShootOneDir, n => { n._numberToSpawn = 2; n._spawnInterval = 1.5f; n._initialLerpX = -3f; n._initialLerpY = 2.5f; n._flipOnSpawn = true; })),
            (95, Guarded("Snake", SpawnPoint.Point_E, EnemyType.EnemySnake, "Snake02", n => n._flipOnSpawn = true)),
            (110, Spawn("Oscillating", SpawnPoint.Point_EENE, EnemyType.Oscillating, n => { n._numberToSpawn = 5; n._spawnInterval = 0.6f; n._speed = 4f; })),
            (120, Spawn("OneDirCirculate", SpawnPoint.Point_ESE, EnemyType.OneDirCirculating, n => { n._numberToSpawn = 3; n._spawnInterval = 0.8f; n._angle = 170f; n._circleDownwards = false; })),
            (130, Boss("BossTortoise")),
            (130, Spawn("Asteroid", SpawnPoint.Point_NE, EnemyType.Asteroid, n => { n._spawnStopType = SpawnStopType.ByDeathMessage; n._spawnerDeathMessage = "Boss"; n._initialSpawnDelay = 4f; n._spawnInterval = 3f; n._angle = 220f; })),
            (150, Finish("")),
        }.WithPickups(2) },
        // Zigzag shooters, an asteroid field, the oscillating balls, a volcano; the Dragon Head at the end.
        { 3, new List<(float, Action<GameObject>)>
        {
            (15, Opening()),
            (22, Spawn("LerpJagOneDir", SpawnPoint.Point_E, EnemyType.LerpJagOneDir, n => { n._numberToSpawn = 2; n._spawnInterval = 2f; n._flipOnSpawn = true; })),
            (28, Spawn("Asteroid", SpawnPoint.Point_NE, EnemyType.Asteroid, n => { n._numberToSpawn = 6; n._spawnInterval = 0.7f; n._angle = 215f; })),
            (40, Guarded("OscillatingBalls", SpawnPoint.Point_E, EnemyType.OscillatingBalls, "Balls03", n => n._flipOnSpawn = true)),
            (55, Spawn("LerpJagSpawnLil", SpawnPoint.Point_E, EnemyType.LerpJagOneDir, n => { n._numberToSpawn = 2; n._spawnInterval = 2f; n._flipOnSpawn = true; })),
            (65, Guarded("Volcano", SpawnPoint.Point_S, EnemyType.Volcano, "Volcano03", n => n._spawnPointXOffset = 3f)),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (85, Invaders()), (85, Invaders(SpawnPoint.Point_ENE)), (85, Invaders(SpawnPoint.Point_ESE)),
            (100, Spawn("LerpJagOneDir", SpawnPoint.Point_ESE, EnemyType.LerpJagOneDir, n => { n._initialLerpY = 2f; n._flipOnSpawn = true; })),
            (112, Spawn("LerpZOneDir", SpawnPoint.Point_ENE, EnemyType.EnemyLerpZOneDir, n => { n._numberToSpawn = 3; n._spawnInterval = 1f; n._flipOnSpawn = true; })),
            (130, Boss("BossDragonHead")),
            (130, Turret(SpawnPoint.Point_NE)), (130, Turret(SpawnPoint.Point_SE)),
            (150, Finish("")),
        }.WithPickups(3) },
        // A patrolling E-flyer, a splined snake, the circulating orbs; the Hover Scout and its hidden gunners at the end.
        { 4, new List<(float, Action<GameObject>)>
        {
            (15, Opening()),
            (25, Guarded("LerpEOneDir", SpawnPoint.Point_E, EnemyType.EnemyLerpEOneDir, "E04", n => { n._initialLerpX = -5f; n._flipOnSpawn = true; })),
            (40, Guarded("SplinedSnake1", SpawnPoint.Point_E, EnemyType.SplinedSnake, "Splined04")),
            (55, Spawn("OscillatingShooter", SpawnPoint.Point_ESE, EnemyType.Oscillating, n => { n._numberToSpawn = 4; n._spawnInterval = 1.2f; n._speed = 3f; n._flipOnSpawn = true; })),
            (65, Guarded("CirculatingOrb", SpawnPoint.Point_E, EnemyType.CirculatingOrb, "Orb04", n => n._spawnPointXOffset = -5f)),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (85, Spawn("LerpShootOneDir", SpawnPoint.Point_E, EnemyType.LerpShootOneDir, n => { n._numberToSpawn = 3; n._spawnInterval = 1.2f; n._flipOnSpawn = true; })),
            (95, Spawn("SSpline", SpawnPoint.Point_E, EnemyType.EnemySplineGeneric, n => { n._numberToSpawn = 3; n._spawnInterval = 1.5f; })),
            (110, Spawn("LerpJagSpawnLil", SpawnPoint.Point_E, EnemyType.LerpJagOneDir, n => { n._numberToSpawn = 2; n._spawnInterval = 2f; n._flipOnSpawn = true; })),
            (130, Boss("BossHoverScout")),
            (130, Spawn("GhostShooter", SpawnPoint.Point_EESE, EnemyType.GenericObject, n => { })),
            (130, Glow()),
            (150, Finish("")),
        }.WithPickups(4) },
        // A droner, the triple circler, the second splined snake, the Droner boss, a hammer bot and weavers
        // that hold their fire (NonShooter); the Rhino at the end.
        { 5, new List<(float, Action<GameObject>)>
        {
            (15, Opening()),
            (22, Guarded("Droner", SpawnPoint.Point_E, EnemyType.EnemyDroner, "Droner05")),
            (30, Guarded("TripleCirculating", SpawnPoint.Point_E, EnemyType.TripleCirculating, "Triple05")),
            (45, Guarded("SplinedSnake2", SpawnPoint.Point_E, EnemyType.SplinedSnake, "Splined05", n => n._invertOscillating = true)),
            (60, Spawn("Asteroid", SpawnPoint.Point_NE, EnemyType.Asteroid, n => { n._numberToSpawn = 5; n._spawnInterval = 0.8f; n._angle = 220f; })),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (85, Boss("BossDroner", n => n._flipOnSpawn = false)),
            (105, Guarded("WarBotHammer", SpawnPoint.Point_E, EnemyType.Boss, "Hammer05")),
            (118, Spawn("LerpOscillating", SpawnPoint.Point_E, EnemyType.LerpOscillating, n => { n._numberToSpawn = 4; n._spawnInterval = 0.8f; n._flipOnSpawn = true; n._invertOscillating = true;
                // These are the same LerpOscillating settings as scene 2 at x = 35, plus inverted
                // oscillation and a bullet pattern. Unlike Opening, which gives its pattern
                // together with _isShooter, this entry sets _setBulletParameters beside
                // _bulletPattern.
                n._setBulletParameters = true; n._bulletPattern = BulletPattern.NonShooter; })),
            (130, Boss("BossRhino")),
            (130, Glow()),
            (150, Finish("")),
        }.WithPickups(5) },
        // Beam droids above and below, invaders, the Snake boss; the four-barrelled Fighter at the end.
        { 6, new List<(float, Action<GameObject>)>
        {
            (15, Opening()),
            (22, Guarded("BeamDroid", SpawnPoint.Point_N, EnemyType.EnemyBeamDroid, "Beam06", n => n._spawnPointXOffset = 3f)),
            (30, Invaders(SpawnPoint.Point_ENE)), (30, Invaders()),
            (45, Spawn("OneDirCirculate", SpawnPoint.Point_ENE, EnemyType.OneDirCirculating, n => { n._numberToSpawn = 4; n._spawnInterval = 0.8f; n._angle = 190f; })),
            (60, Guarded("BeamDroid", SpawnPoint.Point_S, EnemyType.EnemyBeamDroid, "Beam06b", n => { n._spawnPointXOffset = 3f; n._angle = 90f; n._initialLerpY = 2f; n._invertOscillating = true; })),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (85, Boss("BossSnake", n => n._flipOnSpawn = false)),
            (105, Guarded("LerpEOneDir", SpawnPoint.Point_E, EnemyType.EnemyLerpEOneDir, "E06", n => { n._initialLerpX = -5f; n._flipOnSpawn = true; })),
            (118, Guarded("Volcano", SpawnPoint.Point_S, EnemyType.Volcano, "Volcano06", n => n._spawnPointXOffset = 2f)),
            (130, Boss("BossFighter4")),
            (130, Spawn("GhostShooter", SpawnPoint.Point_EESE, EnemyType.GenericObject, n => { })),
            (130, Turret(SpawnPoint.Point_NE)),
            (150, Finish("")),
        }.WithPickups(6) },
        // Everything at once; the Ship02 with its beams at the end.
        { 7, new List<(float, Action<GameObject>)>
        {
            (15, Opening()),
            (22, Guarded("TripleCirculating", SpawnPoint.Point_E, EnemyType.TripleCirculating, "Triple07")),
            (30, Guarded("OscillatingBalls", SpawnPoint.Point_E, EnemyType.OscillatingBalls, "Balls07", n => n._flipOnSpawn = true)),
            (45, Guarded("SplinedSnake1", SpawnPoint.Point_E, EnemyType.SplinedSnake, "Splined07", n => n._invertOscillating = true)),
            (60, Guarded("CirculatingOrb", SpawnPoint.Point_E, EnemyType.CirculatingOrb, "Orb07", n => n._spawnPointXOffset = -5f)),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (85, Guarded("Droner", SpawnPoint.Point_E, EnemyType.EnemyDroner, "Droner07")),
            (100, Guarded("WarBotHammer", SpawnPoint.Point_E, EnemyType.Boss, "Hammer07")),
            (115, Guarded("Snake", SpawnPoint.Point_E, EnemyType.EnemySnake, "Snake07", n => n._flipOnSpawn = true)),
            (130, Boss("BossShip02")),
            (130, Spawn("GhostShooter", SpawnPoint.Point_EESE, EnemyType.GenericObject, n => { })),
            (130, Glow()),
            (150, Finish("")),
        }.WithPickups(7) },
        // The Tortoise Plus halfway, then the War Bot: its defeat completes the game.
        { 8, new List<(float, Action<GameObject>)>
        {
            (15, Opening()),
            (22, Guarded("BeamDroid", SpawnPoint.Point_N, EnemyType.EnemyBeamDroid, "Beam08", n => n._spawnPointXOffset = 3f)),
            (30, Spawn("LerpJagSpawnLil", SpawnPoint.Point_E, EnemyType.LerpJagOneDir, n => { n._numberToSpawn = 2; n._spawnInterval = 2f; n._flipOnSpawn = true; })),
            (45, Boss("BossTortoisePlus")),
            (60, Guarded("SplinedSnake2", SpawnPoint.Point_E, EnemyType.SplinedSnake, "Splined08")),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (85, Guarded("Droner", SpawnPoint.Point_E, EnemyType.EnemyDroner, "Droner08")),
            (85, Spawn("Asteroid", SpawnPoint.Point_NE, EnemyType.Asteroid, n => { n._spawnStopType = SpawnStopType.ByDeathMessage; n._spawnerDeathMessage = "Droner08"; n._initialSpawnDelay = 3f; n._spawnInterval = 2.5f; n._angle = 220f; })),
            (100, Guarded("WarBotHammer", SpawnPoint.Point_E, EnemyType.Boss, "Hammer08")),
            (115, Guarded("TripleCirculating", SpawnPoint.Point_E, EnemyType.TripleCirculating, "Triple08")),
            (130, Boss("BossWarBot")),
            (130, Spawn("GhostShooter", SpawnPoint.Point_EESE, EnemyType.GenericObject, n => { })),
            (130, Turret(SpawnPoint.Point_NE)), (130, Turret(SpawnPoint.Point_SE)),
            (130, Glow()),
            (150, Finish("Level08BossDefeated")),
            (156, Finish("GameCompleted")),
        }.WithPickups(8) },
    };

    /// <summary>The opening wave of Scene02 ... Scene08: three ships that fire straight ahead.</summary>
    static Action<GameObject> Opening()
    {
        // Scene 1's first wave uses interval 1.2 and speed 6 and neither flips nor shoots; these
        // ships fire SingleShot along their launch direction.
        return Spawn("OneDirection", SpawnPoint.Point_E, EnemyType.OneDirection, n => { n._numberToSpawn = 3; n._spawnInterval = 1f; n._speed = 7f; n._flipOnSpawn = true;
            n._isShooter = true; n._bulletPattern = BulletPattern.SingleShot; n._shootDirection = ShootDirection.LaunchDirection; });
    }

    /// <summary>One enemy that holds the camera (WaitForDeathMessage) until it dies or leaves.</summary>
    static Action<GameObject> Guarded(string enemy, SpawnPoint point, EnemyType type, string message, Action<SpawnNotifier> init = null)
    {
        // Wait and release are set to one name, so the hold is tied to that enemy's message, and
        // init runs afterwards and can override either. Each scene gives its guarded waves
        // distinct names (Snake02, Volcano03 and so on). Scene 8's asteroids at x = 85 stop on
        // Droner08, the message of the Droner placed beside them.
        return Spawn(enemy, point, type, n => { n._waitForDeathMessage = n._releaseDeathMessage = message; if (init != null) init(n); });
    }

    /// <summary>A boss from Point_E, facing left, holding the camera until it dies ("Boss" also stops the
    /// turrets, hidden gunners and glow). A Spawner serves one wave at a time: waves reached together use other points.</summary>
    static Action<GameObject> Boss(string boss, Action<SpawnNotifier> init = null)
    {
        // The flip is set before init runs, so BossDroner in scene 5 and BossSnake in scene 6 turn
        // it back off through their init. "Boss" is also the death message that ends scene 2's
        // asteroid stream at x = 130.
        return Guarded(boss, SpawnPoint.Point_E, EnemyType.Boss, "Boss", n => { n._flipOnSpawn = true; if (init != null) init(n); });
    }

    /// <summary>Three invaders that step across and down the view.</summary>
    static Action<GameObject> Invaders(SpawnPoint point = SpawnPoint.Point_E)
    {
        // Scene 3 calls this for Point_E, Point_ENE and Point_ESE at x = 85, which gives nine
        // invaders in three groups of three.
        return Spawn("Invader", point, EnemyType.EnemyInvader, n => { n._numberToSpawn = 3; n._spawnInterval = 0.6f; n._initialLerpX = -6f; });
    }

    /// <summary>A floating turret just inside the view that fires at the ship until the boss dies.</summary>
    static Action<GameObject> Turret(SpawnPoint point)
    {
        // The y offset is -2.5 for Point_NE and +2.5 for any other point, and x moves by -1 in
        // both cases. The tables pass only Point_NE and Point_SE.
        return Spawn("Turret", point, EnemyType.GenericObject, n => { n._spawnPointXOffset = -1f; n._spawnPointYOffset = point == SpawnPoint.Point_NE ? -2.5f : 2.5f; });
    }

    /// <summary>A glow behind the boss that goes when the boss dies.</summary>
    static Action<GameObject> Glow()
    {
        // The glow is placed with a boss at x = 130 in scenes 1, 4, 5, 7 and 8, from Point_EENE so
        // it does not use the boss's Point_E spawner.
        return Spawn("BossGlow", SpawnPoint.Point_EENE, EnemyType.BackGroundEffect, n => { n._initialLerpX = 2f; n._initialLerpY = 2f; });
    }

    /// <summary>A SpawnNotifier: the Spawner at that point spawns the prefab(s) with these parameters.</summary>
    public static Action<GameObject> Spawn(string enemy, SpawnPoint point, EnemyType type, Action<SpawnNotifier> init)
    {
        // Nothing inside runs when the table is built. The body runs in LevelScene.Place, so
        // Enemies.Get and Enemies.Bullet are called once per entry each time a level is built.
        return g =>
        {
            // The name replaces Place's "Wave", for example SpawnNotifier_Oscillating.
            g.name = "SpawnNotifier_" + enemy;
            // The notifier goes on the wave object itself, the one that carries the tall trigger
            // box.
            var n = g.AddComponent<SpawnNotifier>();
            // Each entry spawns a single template, held in a one-element array.
            n._enemy = new[] { Enemies.Get(enemy) };
            n._enemyType = type;
            // _spawnPoint names one of the 24 Spawner objects that LevelScene hangs round the
            // camera.
            n._spawnPoint = point;
            // Every notifier gets the bullet template, whatever its type, including the
            // GenericObject turrets and GhostShooter.
            n._bullet = Enemies.Bullet();
            // init runs last, so an entry's values override the ones set above; n => { } keeps
            // just those.
            init(n);
        };
    }

    /// <summary>
    /// Every table entry uses the default closeTime of 2.25.
    /// </summary>
    public static Action<GameObject> Message(string text, float closeTime = 2.25f)
    {
        // GetComponent finds the Messager just added, the one Messager on this object.
        return g => { g.name = "Messager"; g.AddComponent<Messager>().message = text; g.GetComponent<Messager>().closeTime = closeTime; };
    }

    /// <summary>A DeathMessagePoster: the wait messages stop the camera, the release messages let it go.</summary>
    public static Action<GameObject> Hold(string[] wait, string[] release)
    {
        // Only scene 1 uses this, waiting on Scene01Hold with an empty release list.
        return g => { g.name = "DeathMessagePoster"; var p = g.AddComponent<DeathMessagePoster>(); p.waitDeathMessages = wait; p.releaseDeathMessages = release; };
    }

    public static Action<GameObject> Checkpoint(string name)
    {
        // No field of PlayerSpawnPoint is set, so checkpoints differ only by object name:
        // LevelScene adds PlayerSpawnPoint_01 at x = 0, and every table has PlayerSpawnPoint_02 at
        // x = 75.
        return g => { g.name = name; g.AddComponent<PlayerSpawnPoint>(); };
    }

    public static Action<GameObject> Finish(string parameter)
    {
        // Scenes 1 to 7 pass an empty parameter. Scene 8 has two finishes: Level08BossDefeated at
        // x = 150 and GameCompleted at x = 156.
        return g => { g.name = "LevelCompleted"; g.AddComponent<LevelCompleted>().parameter = parameter; };
    }
}
