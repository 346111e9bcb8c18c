// Scene01 ... Scene08: one builder for the objects, names, tags and components the level scripts
// look up, the player's weapons, and the scene's wave table (Waves.cs) along the level.
using System;
using Shooter;
using TransitionalObjects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the play scene for one level number entirely in code. It makes a scrolling camera that
/// carries the player, a trigger and a ring of 24 spawner objects; a level manager with its music;
/// the player's ship with its gun and weapon templates; the explosion, damage, sound and coin
/// controllers; and the canvas with its dialogues. It then makes one trigger object per entry of
/// that level's wave table. The camera is built first because the player and spawners are its
/// children, and the manager comes before the UI because buttons call its methods. Templates come
/// from Make.Prefab and live objects from Make.Obj.
/// </summary>
public static class LevelScene
{
    /// <summary>Units a second: the 150 units of a level take two and a half minutes.</summary>
    public const float CameraSpeed = 1f;

    /// <summary>
    /// number must be a key of Waves.Tables (1 to 8); any other value makes the lookup in the last
    /// step throw KeyNotFoundException after everything else is already built.
    /// </summary>
    public static void Build(int number)
    {
        var camera = MainCamera();
        // The manager's object gets an AudioSource for its three music tracks, placeholder clips
        // of lengths 142, 118 and 96.
        var manager = Make.Add<LevelManager>(Make.Obj("_LevelManager", null, null, typeof(AudioSource)),
            m => m.musicTracks = new[] { Make.Clip("LevelMusic1", 142f), Make.Clip("LevelMusic2", 118f), Make.Clip("LevelMusic3", 96f) });
        Player(camera);
        Effects();
        Ui(manager);
        // The level's first player spawn point stands at the start, ahead of the
        // PlayerSpawnPoint_02 that every table places at x = 75.
        Place(0f, Waves.Checkpoint("PlayerSpawnPoint_01"));
        // List order does not matter here, because each entry gets its own object at its own x and
        // the camera's trigger meets them by position.
        foreach (var wave in Waves.Tables[number]) Place(wave.X, wave.Setup);
    }

    /// <summary>An object at x with a tall trigger box for the camera's trigger, set up by the wave table.</summary>
    static void Place(float x, Action<GameObject> setup)
    {
        var g = Make.Obj("Wave");
        g.transform.position = new Vector3(x, 0f, 0f);
        // The box is 14 tall against the camera trigger's 12, so the two overlap over the
        // trigger's full height as it passes.
        Make.Add<BoxCollider2D>(g, c => { c.isTrigger = true; c.size = new Vector2(1f, 14f); });
        // setup runs after the box exists, so a wave's function only has to rename the object and
        // add its script.
        setup(g);
    }

    static Transform MainCamera()
    {
        var camera = Make.Obj("Main Camera", null, "MainCamera", typeof(Camera), typeof(CameraMove)).transform;
        camera.position = new Vector3(0f, 0f, -10f);
        camera.GetComponent<CameraMove>().speed = CameraSpeed;
        var trigger = Make.Obj("MainCameraTrigger", camera, "MainCameraTrigger");
        // Local z 10 against the camera's -10 puts the trigger, like the spawners and the player,
        // at world z 0, the plane of the wave objects. x = 9 is the distance ahead at which it
        // meets each wave.
        trigger.transform.localPosition = new Vector3(9f, 0f, 10f);
        // Kinematic and without gravity, the body follows its parent camera instead of falling or
        // being pushed by contacts.
        Make.Add<Rigidbody2D>(trigger, b => { b.isKinematic = true; b.gravityScale = 0f; });
        Make.Add<BoxCollider2D>(trigger, c => { c.isTrigger = true; c.size = new Vector2(0.5f, 12f); });
        // The spawn points ring the view: N to S down the right side in 16 steps, S to N up the left in 8.
        for (int i = 0; i < 24; i++)
        {
            // Examples: i = 4 gives 45°, i = 16 gives 180°, i = 17 gives 202.5° and i = 23 gives
            // 337.5°. 0° points up because x takes the sine and y the cosine.
            float angle = (i <= 16 ? i * 11.25f : 180f + (i - 16) * 22.5f) * Mathf.Deg2Rad;
            var dir = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
            // reach is the distance along dir to the edge of a 21 by 13 rectangle round the
            // camera, and the 1e-3 floor keeps a zero component from dividing by zero. At 45°, dir
            // is (0.707, 0.707), 10.5/0.707 = 14.85 and 6.5/0.707 = 9.19, so the point lands at
            // (6.5, 6.5); at 0° it lands at (0, 6.5).
            float reach = Mathf.Min(10.5f / Mathf.Max(Mathf.Abs(dir.x), 1e-3f), 6.5f / Mathf.Max(Mathf.Abs(dir.y), 1e-3f));
            // The name is the SpawnPoint member whose value is i, so which name sits at which
            // position follows that enum's order. Each point carries its own Spawner.
            Make.Obj(((SpawnPoint)i).ToString(), camera, null, typeof(Spawner)).transform.localPosition = new Vector3(dir.x * reach, dir.y * reach, 10f);
        }
        // The second camera is not parented to the main camera, so it does not scroll with it.
        Make.Obj("SpaceCamera", null, null, typeof(Camera), typeof(SpaceSceneCamera));
        return camera;
    }

    static void Player(Transform camera)
    {
        // As a child of the camera, the ship is carried along by the scroll.
        var player = Make.Obj("Player", camera, "Player", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), typeof(ShipController2D));
        player.layer = LayerMask.NameToLayer("Player");
        // The ship starts 12 left of the camera centre, 1.5 beyond the 10.5 half-width used by the
        // spawn ring.
        player.transform.localPosition = new Vector3(-12f, 0f, 10f);
        var body = player.GetComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.mass = 10f;
        player.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);

        // The gun sits 0.6 ahead of the ship's centre. The barrels below are offsets from it: top
        // and bottom at ±1, and three front barrels 0.3 ahead at heights 0.3, 0 and -0.3.
        var gun = Make.Add<Gun>(Make.Obj("Gun", player.transform, null, typeof(AudioSource)));
        gun.transform.localPosition = new Vector3(0.6f, 0f, 0f);
        Func<string, float, float, Transform> barrel = (name, x, y) =>
        {
            var t = Make.Obj(name, gun.transform).transform;
            t.localPosition = new Vector3(x, y, 0f);
            return t;
        };
        gun.barrelTop = barrel("BarrelTop", 0f, 1f);
        gun.barrelTopFront = barrel("BarrelTopFront", 0.3f, 0.3f);
        gun.barrelCentre = barrel("BarrelCentre", 0.3f, 0f);
        gun.barrelFrontBottom = barrel("BarrelFrontBottom", 0.3f, -0.3f);
        gun.barrelBottom = barrel("BarrelBottom", 0f, -1f);
        gun.timeBetweenBullets = 0.25f;
        gun.threeWay = gun.homingMissiles = true;
        gun.shootSound = Make.Clip("GunShot", 0.2f);
        // Each weapon template is held by its Rigidbody2D from Shot, one prefab per weapon.
        gun._bullet = Shot("Bullet");
        gun._electricBolt = Shot("ElectricBolt");
        gun._magmaBall = Shot("MagmaBall");
        gun._plasmaBullet = Shot("PlasmaBullet");
        gun._fireBolt = Shot("FireBolt");
        gun._lazer = Shot("Lazer");
        // The homing missile template gets a particle trail as a child.
        gun.homingMissile = Enemies.Body(Make.Prefab("HomingMissile", "Missile"), 0.3f, true, typeof(HomingMissile));
        Make.Obj("MissileTrail", gun.homingMissile.transform, null, typeof(ParticleSystem));
        gun._bendyLazer = Make.Prefab("BendyLazer", null, typeof(LineRenderer), typeof(BendyLazer));
        Make.Add<SortingLayerSetter>(gun._bendyLazer, s => s.layerType = SortingLayerSetter.LayerType.LineRenderer);
        Make.Obj("LaserFiringEmit", gun._bendyLazer.transform, null, typeof(ParticleSystem), typeof(SetToZero));
        // The bendy lazer's invisible bullet is a separate shot template, passed as its
        // GameObject.
        gun._bendyLazer.GetComponent<BendyLazer>().invisibleBendyPlayerBullet = Shot("BendyLazerBullet").gameObject;
        // The nuke's explosion is a 2-unit effect that Pickups.Flare gives a fading Light.
        gun.nuke = Make.Add<Nuke>(Make.Prefab("Nuke", null, typeof(SpriteRenderer)), n => n.nukeExplosion = Pickups.Flare(Effect("NukeExplosion", 2f))).gameObject;
        gun.sideGunObject = Make.Prefab("SideGun", null, typeof(SpriteRenderer));
        gun.warmUpObject = Effect("SideGunWarmUp", 1f);
    }

    /// <summary>A player shot: tagged Bullet, a small trigger box; it expires after a second.</summary>
    static Rigidbody2D Shot(string name)
    {
        return Enemies.Body(Make.Prefab(name, "Bullet"), 0.3f, true, typeof(Bullet)).GetComponent<Rigidbody2D>();
    }

    /// <summary>A one-off particle effect that destroys itself when it has played.</summary>
    public static GameObject Effect(string name, float duration)
    {
        var g = Make.Prefab(name, null, typeof(ParticleSystem), typeof(PPFXAutodestruct));
        var particles = g.GetComponent<ParticleSystem>();
        // Non-looping with a fixed duration, the effect has an end for PPFXAutodestruct; each
        // particle lives 0.5.
        particles.loop = false;
        particles.duration = duration;
        particles.startLifetime = 0.5f;
        return g;
    }

    /// <summary>
    /// The explosion controller's fields are arrays, and each gets a single 1-second variant.
    /// </summary>
    static GameObject[] Effects(string name) { return new[] { Effect(name, 1f) }; }

    static GameObject[] Damage(string name)
    {
        // Damage sprites are one-element arrays as well, and each template carries a Destroyer
        // with time 0.4.
        return new[] { Make.Add<Destroyer>(Make.Prefab(name, null, typeof(SpriteRenderer)), d => d.time = 0.4f).gameObject };
    }

    /// <summary>Sound effects and explosions share the SoundFXController object, so its clips list both.</summary>
    static void Effects()
    {
        var fx = Make.Obj("SoundFXController", null, null, typeof(AudioSource));
        // Make.Clips fills every public AudioClip field with a clip named after that field and
        // each AudioClip[] field with six clips.
        Make.Clips(Make.Add<SoundFXController>(fx));
        Make.Add<ExplosionController>(fx, e =>
        {
            e.smallExplosions = Effects("ExplosionSmall");
            e.blueSmall = Effects("ExplosionBlueSmall");
            e.mediumExplosions = Effects("ExplosionMedium");
            e.blueMedium = Effects("ExplosionBlueMedium");
            e.greenMedium = Effects("ExplosionGreenMedium");
            e.fireMedium = Effects("ExplosionFireMedium");
            e.largeExplosions = Effects("ExplosionLarge");
            e.blueLarge = Effects("ExplosionBlueLarge");
            e.orangeLarge = Effects("ExplosionOrangeLarge");
            e.vertical = Effects("ExplosionVertical");
            // Here each AudioClip[] field gets two clips. Clips only writes audio fields, so
            // running it after the explosion arrays leaves them as set.
            Make.Clips(e, 2);
        });
        Make.Add<DamageController>(Make.Obj("DamageController"), d =>
        {
            d.SmallDamageSprite = Damage("DamageSmall");
            d.MediumDamageSprite = Damage("DamageMedium");
            d.LargeDamageSprite = Damage("DamageLarge");
            d.PlayerDamageSprite = Damage("DamagePlayer");
        });
        // The coin template is a body tagged Coin, made like the pickups but with size 0.5.
        Make.Add<CoinController>(Make.Obj("CoinController"), c => c.coin = Enemies.Body(Make.Prefab("SpinningCoin", "Coin"), 0.5f, false, typeof(SpinningCoin)));
    }

    static GameObject Hide(GameObject g)
    {
        // Only direct children are switched off; g itself stays active.
        foreach (Transform child in g.transform) child.gameObject.SetActive(false);
        return g;
    }

    static void Ui(LevelManager manager)
    {
        var canvas = Make.Obj("Canvas", null, null, typeof(SetScreenAspectGame)).transform;
        // These labels start with empty text.
        foreach (var name in new[] { "TxtScoreLabel", "TxtCoinsLabel", "TxtTopInfoLabelLeft", "TxtTopInfoLabelRight", "TxtBottomInfoLabel" }) Make.Label(name, canvas);
        // The nuke button sits in its own container under the canvas.
        Make.Button("NukeButton", Make.Obj("NukeButtonContainer", canvas).transform, manager.NukeButtonPressed);

        var message = Make.Obj("MessageDialogue", canvas, null, typeof(MessageDialogue));
        Make.Label("TxtMessage", message.transform);
        Hide(message);

        var confirm = Make.Add<ConfirmDialogueScreen>(Make.Obj("ConfirmDialogueScreen", canvas));
        Make.Label("DisplayDialogText", confirm.transform);
        Make.Button("ConfirmOk", confirm.transform, confirm.Close);
        Hide(confirm.gameObject);

        // The upgrades screen is built before the pause screen because the PauseUpgradesButton
        // handler calls upgrades.Show.
        var upgrades = Upgrades(canvas);
        var pause = Make.Add<PauseDialogueScreen>(Make.Obj("PauseDialogueScreen", canvas));
        // The pause button lives in its own container, so hiding the pause screen's children
        // leaves the button visible.
        Make.Button("PauseButton", Make.Obj("PauseButtonContainer", canvas).transform, pause.Show);
        Make.Label("TxtPaused", pause.transform, "PAUSED");
        Make.Button("ResumeButton", pause.transform, pause.Close);
        // The pause screen steps aside (the game stays paused) while the upgrades screen is open.
        Make.Button("PauseUpgradesButton", pause.transform, () => { Hide(pause.gameObject); upgrades.Show("pause"); });
        Hide(pause.gameObject);

        var stats = Make.Add<StatisticsScreen>(Make.Obj("StatisticsContainer", canvas));
        for (int i = 1; i <= 5; i++)
        {
            var row = Make.Obj("StatRow" + i, stats.transform);
            // The init runs at once inside Make.Add, so it reads i while i still holds this row's
            // number; a call made later would see the loop's final value of 6.
            Make.Add<StatDisplay>(row, d =>
            {
                d.nameLabel = Make.Label("StatName" + i, row.transform);
                d.valueLabel = Make.Add<TextStepper>(Make.Label("StatValue" + i, row.transform).gameObject);
            });
        }
        Make.Button("StatsContinue", stats.transform, manager.StatsScreenContinuePressed);
        Hide(stats.gameObject);

        // The store container is left empty in a level.
        Make.Obj("StoreContainer", canvas);
        Make.Obj("EventSystem", null, null, typeof(EventSystem));
    }

    /// <summary>
    /// These are the same eight rows as MenuScene's table. Bullet costs 0 and so gets no cost
    /// label.
    /// </summary>
    static readonly (string Name, int Cost)[] Weapons =
    {
        ("Bullet", 0), ("ElectricBolt", 1000), ("MagmaBall", 2000), ("PlasmaBullet", 3000), ("FireBolt", 4000), ("Lazer", 5000), ("BendyLazer", 2000), ("Nuke", 2000),
    };

    /// <summary>The upgrades screen: the UpgradesScreen hides its own object once started; its
    /// TransitionGroup shows the panel of labels and buttons.</summary>
    static UpgradesScreen Upgrades(Transform canvas)
    {
        var container = Make.Obj("UpgradesContainer", canvas);
        var screen = Make.Add<UpgradesScreen>(Make.Obj("UpgradesScreen", container.transform));
        var panel = Make.Obj("UpgradesPanel", container.transform, null, typeof(TransitionalObject));
        // The TransitionGroup sits on the container and drives the panel's TransitionalObject.
        screen.mainTransition = Make.Add<TransitionGroup>(container, t => t.transitionalObjects = new[] { panel.GetComponent<TransitionalObject>() });
        foreach (var weapon in Weapons)
        {
            // Example: ElectricBolt gives command BUYELECTRICBOLT, a button BuyElectricBolt with
            // the child label TxtBuyElectricBolt, and a label TxtElectricBoltCost reading 1000.
            // command is a fresh variable each pass, so each button keeps its own.
            string command = "BUY" + weapon.Name.ToUpperInvariant();
            Make.Label("TxtBuy" + weapon.Name, Make.Button("Buy" + weapon.Name, panel.transform, () => screen.BuyButtonSelected(command)).transform);
            if (weapon.Cost > 0) Make.Label("Txt" + weapon.Name + "Cost", panel.transform, weapon.Cost.ToString());
        }
        Make.Label("CreditsAmount", panel.transform);
        screen.upgradesButton = Make.Add<UpgradesButton>(Make.Button("UpgradesPurchase", panel.transform, screen.Purchase).gameObject);
        Make.Button("UpgradesClose", panel.transform, screen.Close);
        // The panel starts inactive.
        panel.SetActive(false);
        return screen;
    }
}
