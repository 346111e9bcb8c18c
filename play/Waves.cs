// The wave table of each scene: what stands along the level, by x position. LevelScene puts an
// object with a tall trigger box at each x (the camera's trigger reaches it at camera x + 9) and
// hands it to the entry's function, which names it and adds its script.
using System;
using System.Collections.Generic;
using Shooter;
using UnityEngine;

public static class Waves
{
    public static readonly Dictionary<int, List<(float X, Action<GameObject> Setup)>> Tables = new Dictionary<int, List<(float, Action<GameObject>)>>
    {
        // The gentle first level: straight lines, weavers above and below, shooters firing straight
        // ahead, and a hold where the camera waits until the big ship dies or leaves.
        { 1, new List<(float, Action<GameObject>)>
        {
            (12, Message("Enemies ahead!")),
            (15, Spawn("OneDirection", SpawnPoint.Point_E, EnemyType.OneDirection, n => { n._numberToSpawn = 3; n._spawnInterval = 1.2f; n._speed = 6f; })),
            (25, Spawn("Oscillating", SpawnPoint.Point_EENE, EnemyType.Oscillating, n => { n._numberToSpawn = 5; n._spawnInterval = 0.7f; n._speed = 3f; })),
            (32, Spawn("Oscillating", SpawnPoint.Point_EESE, EnemyType.Oscillating, n => { n._numberToSpawn = 5; n._spawnInterval = 0.7f; n._speed = 3f; })),
            (40, Spawn("OscillatingShooter", SpawnPoint.Point_ENE, EnemyType.Oscillating, n => { n._numberToSpawn = 3; n._spawnInterval = 1.5f; n._speed = 2f; n._flipOnSpawn = true; })),
            (50, Spawn("OneDirection", SpawnPoint.Point_E, EnemyType.OneDirection, n => { n._numberToSpawn = 4; n._spawnInterval = 1f; n._speed = 6f; n._spawnPointYOffset = -1f; n._takeDamageAfterDistance = 2f; })),
            (58, Message("Hold the line!")),
            (62, Hold(new[] { "Scene01Hold" }, new string[0])),
            (62, Spawn("LerpOneDir", SpawnPoint.Point_E, EnemyType.LerpOneDirection, n => { n._initialLerpX = -5f; n._angle = 150f; n._leaveDelay = 10f; n._leaveSpeed = 10f; n._speed = 3f; n._HP = 500;
                n._releaseDeathMessage = "Scene01Hold"; })),
            (62, Spawn("Oscillating", SpawnPoint.Point_ESE, EnemyType.Oscillating, n => { n._spawnStopType = SpawnStopType.ByDeathMessage; n._spawnerDeathMessage = "Scene01Hold"; n._spawnInterval = 1.5f; n._speed = 3f; })),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (80, Message("Checkpoint reached")),
            (90, Spawn("Oscillating", SpawnPoint.Point_ENE, EnemyType.Oscillating, n => { n._numberToSpawn = 4; n._spawnInterval = 0.8f; n._speed = 3f; n._sinAmplitude = 1f; })),
            (90, Spawn("Oscillating", SpawnPoint.Point_ESE, EnemyType.Oscillating, n => { n._numberToSpawn = 4; n._spawnInterval = 0.8f; n._speed = 3f; n._sinAmplitude = 1f; })),
            (102, Spawn("OneDirection", SpawnPoint.Point_E, EnemyType.OneDirection, n => { n._numberToSpawn = 4; n._spawnInterval = 1.2f; n._speed = 6f; })),
            (112, Spawn("OscillatingShooter", SpawnPoint.Point_ESE, EnemyType.Oscillating, n => { n._numberToSpawn = 3; n._spawnInterval = 1.5f; n._speed = 2f; n._flipOnSpawn = true; })),
            (124, Spawn("OneDirection", SpawnPoint.Point_EENE, EnemyType.OneDirection, n => { n._numberToSpawn = 5; n._spawnInterval = 0.6f; n._speed = 8f; })),
            (140, Message("Well done!")),
            (150, Finish("")),
        } },
        { 2, Default() }, { 3, Default() }, { 4, Default() }, { 5, Default() }, { 6, Default() }, { 7, Default() },
        // The last level marks the game completed, then the camera rolls on to the statistics.
        { 8, Default("Level08BossDefeated", (156, Finish("GameCompleted"))) },
    };

    /// <summary>A small table for the levels still to be filled.</summary>
    static List<(float, Action<GameObject>)> Default(string finish = "", params (float, Action<GameObject>)[] more)
    {
        var table = new List<(float, Action<GameObject>)>
        {
            (15, Spawn("OneDirection", SpawnPoint.Point_E, EnemyType.OneDirection, n => { n._numberToSpawn = 3; n._spawnInterval = 1f; n._speed = 7f; n._flipOnSpawn = true;
                n._isShooter = true; n._bulletPattern = BulletPattern.SingleShot; n._shootDirection = ShootDirection.LaunchDirection; })),
            (30, Spawn("Oscillating", SpawnPoint.Point_ENE, EnemyType.Oscillating, n => { n._numberToSpawn = 5; n._spawnInterval = 0.6f; n._speed = 4f; })),
            (45, Spawn("OscillatingShooter", SpawnPoint.Point_ESE, EnemyType.Oscillating, n => { n._numberToSpawn = 4; n._spawnInterval = 1.2f; n._speed = 3f; n._flipOnSpawn = true; })),
            (75, Checkpoint("PlayerSpawnPoint_02")),
            (90, Spawn("OneDirection", SpawnPoint.Point_EESE, EnemyType.OneDirection, n => { n._numberToSpawn = 5; n._spawnInterval = 0.8f; n._speed = 8f; })),
            (110, Spawn("Oscillating", SpawnPoint.Point_EENE, EnemyType.Oscillating, n => { n._numberToSpawn = 6; n._spawnInterval = 0.6f; n._speed = 4f; })),
            (150, Finish(finish)),
        };
        table.AddRange(more);
        return table;
    }

    /// <summary>A SpawnNotifier: the Spawner at that point spawns the prefab(s) with these parameters.</summary>
    public static Action<GameObject> Spawn(string enemy, SpawnPoint point, EnemyType type, Action<SpawnNotifier> init)
    {
        return g =>
        {
            g.name = "SpawnNotifier_" + enemy;
            var n = g.AddComponent<SpawnNotifier>();
            n._enemy = new[] { Enemies.Get(enemy) };
            n._enemyType = type;
            n._spawnPoint = point;
            n._bullet = Enemies.Bullet();
            init(n);
        };
    }

    public static Action<GameObject> Message(string text, float closeTime = 2.25f)
    {
        return g => { g.name = "Messager"; g.AddComponent<Messager>().message = text; g.GetComponent<Messager>().closeTime = closeTime; };
    }

    /// <summary>A DeathMessagePoster: the wait messages stop the camera, the release messages let it go.</summary>
    public static Action<GameObject> Hold(string[] wait, string[] release)
    {
        return g => { g.name = "DeathMessagePoster"; var p = g.AddComponent<DeathMessagePoster>(); p.waitDeathMessages = wait; p.releaseDeathMessages = release; };
    }

    public static Action<GameObject> Checkpoint(string name)
    {
        return g => { g.name = name; g.AddComponent<PlayerSpawnPoint>(); };
    }

    public static Action<GameObject> Finish(string parameter)
    {
        return g => { g.name = "LevelCompleted"; g.AddComponent<LevelCompleted>().parameter = parameter; };
    }
}
