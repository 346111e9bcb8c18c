// The effect scripts, each in a small scene built the way the scripts expect.
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : SmallSceneTests
{
    // Effects remove themselves on time: a one-shot particle system after duration plus
    // lifetime (a looping one never), a countdown, a Destroyer (or its message).
    [Fact]
    public void EffectsDestroyThemselvesOnTime()
    {
        var burst = Add<ParticleSystem>("Burst");
        burst.loop = false; burst.duration = 2f; burst.startLifetime = 1f;
        burst.gameObject.AddComponent<PPFXAutodestruct>();
        var looping = Add<PPFXAutodestruct>("Smoke");
        looping.gameObject.AddComponent<ParticleSystem>();
        var spark = Add<ParticleSystem>("Spark");
        spark.duration = spark.startLifetime = 0.5f;
        var countdown = Add<PPFXCountdownDestruct>("Flash");
        countdown.time = 0.5f;
        var timed = Add<Destroyer>("Debris");
        timed.time = 1.5f;
        Destroyer untimed = Add<Destroyer>("Wreck"), messaged = Add<Destroyer>("Scrap");

        Engine.Step();
        looping.DestroyPSystem(spark.gameObject);
        messaged.SendMessage("DestroyObject");
        Engine.Run(0.4f);
        Assert.True(!messaged && countdown && spark);
        Engine.Run(0.2f);
        Assert.True(!countdown && spark);
        Engine.Run(0.5f);
        Assert.True(!spark && timed);
        Engine.Run(0.5f);
        Assert.True(!timed);
        Engine.Run(1.3f);
        Assert.True(burst);
        Engine.Run(0.1f);
        Assert.True(!burst && looping && untimed);
    }

    // Pixel (960, 540) of a camera looking down hits the "plane" ground at (4.44, 0, 2.5), or a rock.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ClickScriptsAnswerOnlyClicksOnTheirTag(bool onPlane)
    {
        MainCamera(0, 10, 0).transform.rotation = Quaternion.Euler(90, 0, 0);
        var ground = Add<BoxCollider>("Ground");
        ground.size = new Vector3(40, 0, 40); ground.tag = "plane";
        if (!onPlane) Add<BoxCollider>("Rock", 4.44f, 1f, 2.5f);
        var mover = Add<PPFXClickMove>("Mover", -1, 0, 0);
        var glider = Add<PPFXClickMoveSmooth>("Glider", -4, 1, -2);
        var spawner = Add<PPFXSpawnOnClick>("Spawner");
        spawner.tagName = "plane"; spawner.inst = Obj("Sparkle", 0, 5, 0, Engine.PrefabRoot);
        Engine.Step();

        Input.Hold(960, 540, false);
        Engine.Step();
        Input.Release();
        Engine.Run(1.2f);
        var target = new Vector3(4.444f, 0, 2.5f);
        var spawned = GameObject.Find("Sparkle(Clone)");
        Assert.Equal(onPlane, spawned != null);
        if (!onPlane)
        {
            Assert.True(mover.transform.position == new Vector3(-1, 0, 0) && glider.transform.position == new Vector3(-4, 1, -2));
            return;
        }
        Near(target, mover.transform.position);
        float left = Vector3.Distance(glider.transform.position, target);
        Assert.True(left > 1.8f && left <= 2f, "glider " + glider.transform.position);
        Near(target, spawned.transform.position);
        Assert.Equal("_Container", spawned.transform.parent.name);

        // On Android a held touch spawns one more on every frame.
        Application.platform = RuntimePlatform.Android;
        Input.Hold(960, 540, true);
        Engine.Run(0.1f);
        Assert.Equal(6, spawned.transform.parent.childCount);
    }

    // PPFXPhysicForce pushes, after its delay, the bodies within its radius at Start.
    [Fact]
    public void PhysicForcePushesTheBodiesNearbyAtStart()
    {
        Add<PPFXPhysicForce>("Bomb").radius = 5f;
        Rigidbody Body(string name, float x)
        {
            var body = Add<SphereCollider>(name, x).gameObject.AddComponent<Rigidbody>();
            body.useGravity = false;
            return body;
        }
        Rigidbody near = Body("Near", 3f), far = Body("Far", 6f);
        Engine.Step();
        var late = Body("Late", 1f);
        Engine.Run(0.14f);
        Assert.Equal(Vector3.zero, near.velocity);
        Engine.Run(0.1f);
        Assert.NotEqual(Vector3.zero, near.velocity);
        Assert.True(far.velocity == Vector3.zero && late.velocity == Vector3.zero);
    }

    // AddExplosionForce: within the radius only, (body - centre - offset) * force / 5, Force by default.
    [Theory]
    [InlineData(5f, 0f, true, 6f, 8f)]
    [InlineData(4.9f, 0f, true, 0f, 0f)]
    [InlineData(5f, 1f, true, 4f, 8f)]
    [InlineData(5f, 0f, false, 0.12f, 0.16f)]
    public void ExplosionForceFollowsRadiusAndDirection(float radius, float offset, bool impulse, float x, float y)
    {
        var body = Add<Rigidbody>("Body", 3, 4);
        if (impulse) body.AddExplosionForce(10f, Vector3.zero, radius, new Vector3(offset, 0, 0), ForceMode.Impulse);
        else body.AddExplosionForce(10f, Vector3.zero, radius);
        Near(new Vector3(x, y), body.velocity);
    }

    // A light flare fades from 1 to 0; ParticleScale scales size and speed by a fraction;
    // SortingLayerSetter sets the layer and order on the renderer of its kind; SetToZero centres.
    [Fact]
    public void EffectSettingsApply()
    {
        var flare = Add<PPFXLightFlare>("Flare");
        flare.li = flare.gameObject.AddComponent<Light>(); flare.fadeTime = 1f;
        var particles = Add<ParticleSystem>("Particles");
        particles.startSize = 2f; particles.startSpeed = 5f;
        var scale = particles.gameObject.AddComponent<ParticleScale>();
        Renderer Sorted(SortingLayerSetter.LayerType type, System.Type renderer)
        {
            var g = Obj(type.ToString());
            if (type == SortingLayerSetter.LayerType.ParticleSys) g.AddComponent<ParticleSystem>();
            var setter = g.AddComponent<SortingLayerSetter>();
            setter.layerType = type; setter.sortingOrder = 3;
            return (Renderer)g.AddComponent(renderer);
        }
        var sorted = new[] { Sorted(SortingLayerSetter.LayerType.ParticleSys, typeof(Renderer)),
            Sorted(SortingLayerSetter.LayerType.Trail, typeof(TrailRenderer)), Sorted(SortingLayerSetter.LayerType.LineRenderer, typeof(LineRenderer)) };
        var centred = Add<SetToZero>("Muzzle", 1, 2, 0, Obj("Gun", 5, 5).transform);

        Engine.Run(0.5f);
        Assert.Equal(0.5f, flare.li.intensity, 1);
        Assert.All(sorted, r => Assert.True(r.sortingLayerName == "Explosion" && r.sortingOrder == 3));
        Near(new Vector3(5, 5), centred.transform.position);
        Engine.Run(0.6f);
        Assert.Equal(0f, flare.li.intensity);

        scale.UpdateScale(0.1f);
        Assert.True(Mathf.Approximately(2.2f, particles.startSize) && Mathf.Approximately(5.5f, particles.startSpeed));
        scale.ReduceScale(0.1f);
        Assert.True(Mathf.Approximately(1.98f, particles.startSize) && Mathf.Approximately(4.95f, particles.startSpeed));
        Add<ParticleScale>("Empty").UpdateScale(0.1f);
    }

    // rotatorScript spins 1.5 degrees a frame about each axis; RotateShip turns about its own up
    // axis at speed degrees a second; both stay where they are.
    [Fact]
    public void RotatorsSpinInPlace()
    {
        var rotator = Add<rotatorScript>("Rock", 1, 2);
        var ship = Add<RotateShip>("Ship", 1, 2);
        var tilt = Quaternion.Euler(0, 0, 30);
        ship.transform.rotation = tilt;
        Engine.Step();
        Assert.True(rotator.transform.rotation == Quaternion.Euler(1.5f, 1.5f, 1.5f));
        Engine.Run(0.98f);
        Assert.Equal(10f, Quaternion.Angle(tilt, ship.transform.rotation), 2);
        Near(tilt * Vector3.up, ship.transform.up);
        Assert.True(ship.transform.position == new Vector3(1, 2) && rotator.transform.position == new Vector3(1, 2));
    }

    // The space cameras turn 0.15 degrees a step about their up axis; after switchTime they tilt
    // that axis for 800 steps (16 s), then turn steadily again.
    [Theory]
    [InlineData(typeof(CameraSkybox))]
    [InlineData(typeof(SpaceSceneCamera))]
    public void SpaceCamerasTurnAndTiltInTurns(System.Type type)
    {
        var t = Obj("SpaceCamera").transform;
        type.GetField("switchTime").SetValue(t.gameObject.AddComponent(type), 2f);
        Engine.Run(1f);
        Assert.Equal(7.5f, Quaternion.Angle(Quaternion.identity, t.rotation), 2);
        Engine.Run(1f);
        Near(Vector3.up, t.up);
        Engine.Run(9f);
        Assert.True(Vector3.Distance(Vector3.up, t.up) > 0.01f, "tilting " + t.up);
        Engine.Run(7.3f);
        var up = t.up;
        Engine.Run(1.5f);
        Near(up, t.up);
        Engine.Run(5f);
        Assert.True(Vector3.Distance(up, t.up) > 0.01f, "tilting again " + t.up);
    }

    // PPFXRandomPosition sways along its chosen axis to sin(turbulence * time) * amplitude from where it started.
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void RandomPositionSwaysOnItsAxis(bool xAxis, bool yAxis)
    {
        var sway = Add<PPFXRandomPosition>("Glow");
        sway.amplitude = new Vector2(0.5f, 0.5f); sway.turbulence = new Vector2(3f, 3f);
        sway.xAxis = xAxis; sway.yAxis = yAxis;
        Engine.Run(0.5f);
        float moved = Mathf.Sin(3f * 0.48f) * 0.5f;
        Near(new Vector3(xAxis ? moved : 0, yAxis ? moved : 0), sway.transform.position);
    }

    // TestSpawner drops an explosion within 5 units every 0.25 s from 2 s; TempReloadLevel loads
    // its scene when a body enters its trigger.
    [Fact]
    public void TestSpawnerAndReloadTrigger()
    {
        var spawner = Add<TestSpawner>("Spawner", 10, 0);
        spawner.explosions = new[] { Obj("Boom", 0, 0, 0, Engine.PrefabRoot), Obj("Bang", 0, 0, 0, Engine.PrefabRoot) };
        Engine.Run(1.98f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), x => x.name.EndsWith("(Clone)"));
        Engine.Run(0.54f);
        var spawned = Object.FindObjectsOfType<Transform>().Where(x => x.name.EndsWith("(Clone)")).ToList();
        Assert.Equal(3, spawned.Count);
        Assert.All(spawned, x => Assert.True(Mathf.Abs(x.position.x - 10) <= 5 && Mathf.Abs(x.position.y) <= 5));

        Engine.RegisterScene("Target", () => new GameObject("TargetMarker"));
        Add<TempReloadLevel>("Reload", 20, 0).sceneToLoad = "Target";
        GameObject.Find("Reload").AddComponent<BoxCollider2D>().isTrigger = true;
        Engine.Step();
        Assert.NotEqual("Target", Application.loadedLevelName);
        Add<BoxCollider2D>("Ship", 20.5f, 0).gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        Engine.Step();
        Assert.Equal("Target", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("TargetMarker"));
        Assert.Null(GameObject.Find("Spawner"));
    }
}
