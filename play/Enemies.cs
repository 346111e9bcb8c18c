// Enemy prefabs by name: each factory builds one template under Engine.PrefabRoot (blank art, a
// 1x1 sprite, a body without gravity, a solid box). Get builds a prefab once per loaded scene.
using System;
using System.Collections.Generic;
using Shooter;
using UnityEngine;

public static class Enemies
{
    public static readonly Dictionary<string, Func<GameObject>> Factories = new Dictionary<string, Func<GameObject>>
    {
        { "EnemyBullet", () => Body(Make.Prefab("EnemyBullet", "EnemyBullet"), 0.25f, true, typeof(EnemyBullet)) },
        { "OneDirection", () => Shooting(Enemy<EnemyOneDirection>("OneDirection", e => { e.angle = 180f; e.movementDelay = 0.1f; }), BulletPattern.SingleShot, ShootDirection.LaunchDirection) },
        { "Oscillating", () => Enemy<EnemyOscillating>("Oscillating", e => e.sinAmplitude = 0.5f) },
        { "OscillatingShooter", () => Shooting(Enemy<EnemyOscillating>("OscillatingShooter", e => { e.sinAmplitude = 0.5f; e.isShooter = true; e.HP = 60; e.coinsCount = 3; }),
            BulletPattern.TripleNarrow, ShootDirection.LaunchDirection, s => { s.numberOfWaves = 2; s.timeBetweenWaves = 1f; s.soundFXType = SoundFXType.BlasterLight; }) },
        { "LerpOneDir", () => Enemy<EnemyLerpOneDir>("LerpOneDir", e => { e.HP = 150; e.playerPoints = 50; e.coinsCount = 5; e.explosion = Explosion.Large; }, 2f) },
    };

    static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

    /// <summary>The prefab of that name in the loaded scene (prefabs go with the scene they were built in).</summary>
    public static GameObject Get(string name)
    {
        GameObject prefab;
        if (!built.TryGetValue(name, out prefab) || !prefab) built[name] = prefab = Factories[name]();
        return prefab;
    }

    public static Rigidbody2D Bullet(string name = "EnemyBullet") { return Get(name).GetComponent<Rigidbody2D>(); }

    /// <summary>A body without gravity, a box of that size and the scripts; trigger boxes for shots.</summary>
    public static GameObject Body(GameObject g, float size, bool trigger, params Type[] scripts)
    {
        Make.Add<Rigidbody2D>(g, b => b.gravityScale = 0f);
        Make.Add<BoxCollider2D>(g, c => { c.size = new Vector2(size, size); c.isTrigger = trigger; });
        Make.Add<SpriteRenderer>(g);
        foreach (var t in scripts) g.AddComponent(t);
        return g;
    }

    public static GameObject Enemy<T>(string name, Action<T> init = null, float scale = 1f) where T : EnemyBase
    {
        var g = Body(Make.Prefab(name, "Enemy"), 1f, false);
        g.layer = LayerMask.NameToLayer("Enemy");
        g.transform.localScale = new Vector3(scale, scale, 1f);
        Make.Add<Animator>(g);
        Make.Add(g, init);
        return g;
    }

    /// <summary>Adds a ShootBullets firing the enemy bullet from a launch point ahead of the enemy (facing right until flipped).</summary>
    public static GameObject Shooting(GameObject g, BulletPattern pattern, ShootDirection direction, Action<ShootBullets> init = null)
    {
        var point = Make.Obj("LaunchPoint", g.transform).transform;
        point.localPosition = new Vector3(0.6f, 0f, 0f);
        var shooter = Make.Add<ShootBullets>(g, s => { s.bulletPattern = pattern; s.shootDirection = direction; s.bullet = Bullet(); s.bulletLaunchPoint = point; });
        if (init != null) init(shooter);
        // The enemy hands its own launch point to ShootBullets when it starts.
        var enemy = g.GetComponent<EnemyBase>();
        var field = enemy.GetType().GetField("bulletLaunchPoint");
        if (field != null) field.SetValue(enemy, point);
        return g;
    }
}
