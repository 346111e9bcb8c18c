// The bonus pickups along each level: a bonus weapon, the side guns and the StopSideGuns
// marker after them, the bonus bendy lazer and a bonus nuke. Each scene's wave table in Waves.cs
// ends with .WithPickups(scene). The pickups come in above or below the line a ship holds without
// input, so only a player who flies into them collects them.
using System;
using System.Collections.Generic;
using Shooter;
using UnityEngine;

public static class Pickups
{
    public static List<(float X, Action<GameObject> Setup)> WithPickups(this List<(float X, Action<GameObject> Setup)> table, int scene)
    {
        // The bonus nuke comes through the Spawner at Point_EESE, which no wave uses near x = 105.
        bool late = scene > 4;
        table.AddRange(new List<(float, Action<GameObject>)>
        {
            (20, BonusWeapon(SpawnPoint.Point_EENE, late ? new[] { "MAGMABALL", "PLASMABULLET", "FIREBOLT" } : new[] { "ELECTRICBOLT", "MAGMABALL", "PLASMABULLET" })),
            (40, SideGuns(SpawnPoint.Point_EESE, late ? BonusGunType.Circulating : BonusGunType.Straight, late ? 2 : 3, 30)),
            (60, g => { g.name = "StopSideGuns"; g.AddComponent<StopSideGuns>(); }),
            (95, g => { g.name = "ActivateBonusBendyLazer"; g.AddComponent<ActivateBonusBendyLazer>(); }),
            (105, Nuke(SpawnPoint.Point_EESE)),
        });
        return table;
    }

    /// <summary>A pickup: a body without gravity and a solid box, so touching the ship sends it OnCollisionEnter2D.</summary>
    static GameObject Pickup(string name, Type script)
    {
        return Enemies.Body(Make.Prefab(name), 0.8f, false, script);
    }

    /// <summary>A SpawnBonusWeapon: at the camera trigger it drops a BonusWeapon with one of the weapons at the point.</summary>
    public static Action<GameObject> BonusWeapon(SpawnPoint point, string[] weapons, int time = 50)
    {
        return g => Make.Add<SpawnBonusWeapon>(g, s =>
        {
            g.name = "SpawnBonusWeapon";
            s.bonusCoin = Pickup("BonusWeapon", typeof(BonusWeapon));
            s.weapons = weapons;
            s.spawnPoint = point;
            s._weaponTime = time;
        });
    }

    /// <summary>A SpawnBonusSideGunsCoin: at the camera trigger it drops the side-guns pickup (unless side guns are on).</summary>
    public static Action<GameObject> SideGuns(SpawnPoint point, BonusGunType type, int frequency, int time)
    {
        return g => Make.Add<SpawnBonusSideGunsCoin>(g, s =>
        {
            g.name = "SpawnBonusSideGunsCoin";
            s.bonusSideGunCoin = Pickup("BonusSideGunsCoin", typeof(BonusSideGunsCoin));
            s._bonusGunType = type;
            s._frequency = frequency;
            s._weaponTime = time;
            s.spawnPoint = point;
        });
    }

    /// <summary>A BonusNuke comes in like a wave: the Spawner at the point spawns it as a generic object.</summary>
    public static Action<GameObject> Nuke(SpawnPoint point)
    {
        return g => Make.Add<SpawnNotifier>(g, n =>
        {
            g.name = "SpawnNotifier_BonusNuke";
            n._enemy = new[] { Pickup("BonusNuke", typeof(BonusNuke)) };
            n._enemyType = EnemyType.GenericObject;
            n._spawnPoint = point;
        });
    }

    /// <summary>The nuke's explosion flares: a Light that PPFXLightFlare fades out over the explosion.</summary>
    public static GameObject Flare(GameObject explosion)
    {
        var light = explosion.AddComponent<Light>();
        Make.Add<PPFXLightFlare>(explosion, f => { f.li = light; f.fadeTime = 1.5f; });
        return explosion;
    }
}
