// Transitions, paths, screen aspect and helpers, each in a small scene built in code.
using System.Collections.Generic;
using System.Linq;
using Splines;
using TransitionalObjects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A clean engine for each test; the screen and platform put back afterwards.
public abstract class SmallSceneTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards. Calling Dispose here
    /// gives each test the same reset state.
    /// </summary>
    protected SmallSceneTests() { Dispose(); }

    public void Dispose()
    {
        // Restores 1280x720 (16:9) and a Linux platform before the engine is reset, because tests
        // change both.
        Screen.SetResolution(1280, 720, true);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Engine.Reset();
    }

    /// <summary>
    /// The active state is set before parenting. SetParent with false keeps local values, so x, y
    /// and z are relative to the parent.
    /// </summary>
    protected static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    protected static T Add<T>(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, bool active = true) where T : Component
        => Obj(name, x, y, z, parent, active).AddComponent<T>();

    /// <summary>
    /// The MainCamera tag lets camera lookups such as Helper.ScreenCentre find it. At z −10 it sits
    /// in front of objects at z 0.
    /// </summary>
    protected static Camera MainCamera(float x = 0, float y = 0, float z = -10)
    {
        var camera = Add<Camera>("Main Camera", x, y, z);
        camera.tag = "MainCamera";
        return camera;
    }

    /// <summary>
    /// A 1e-3 tolerance absorbs float drift from stepping.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual)
        => Assert.True(Vector3.Distance(expected, actual) <= 1e-3f, "expected " + expected + " but was " + actual);
}

public class ScriptTests : SmallSceneTests
{
    // A TransitionGroup shows its panels and plays them in (alpha up to each one's own,
    // scale, colour), then out, hiding each panel when its fade ends.
    [Fact]
    public void TransitionGroupPlaysPanelsInAndOut()
    {
        // Panel and Tinted start inactive, so the trigger must activate them. Panel fades its
        // alpha in from faded and scales over 1 s. Tinted goes from red to blue over 0.5 s.
        var group = Add<TransitionGroup>("Container");
        var panel = Obj("Panel", parent: group.transform, active: false);
        var fader = panel.AddComponent<TransitionalObject>();
        fader.alphaTransition = new AlphaTransition { duration = 1f, startFaded = true };
        fader.scalingTransition = new ScalingTransition { duration = 1f };
        var icon = Add<Image>("Icon", parent: panel.transform);
        icon.color = new Color(1, 0, 0, 0.8f);
        var sprite = Add<SpriteRenderer>("Sprite", parent: panel.transform);
        sprite.material.color = new Color(1, 1, 1, 0.5f);
        var tint = Add<TransitionalObject>("Tinted", parent: group.transform, active: false);
        var tinted = tint.gameObject;
        tint.colourTransition = new ColourTransition { duration = 0.5f, startColour = Color.red, endColour = Color.blue };
        var tintedImage = Add<Image>("TintedImage", parent: tinted.transform);
        group.transitionalObjects = new[] { fader, tint };

        group.TriggerGroupTransition();
        // startFaded puts the icon at alpha 0 at the moment of the trigger.
        Assert.True(panel.activeSelf && tinted.activeSelf && icon.color.a == 0f);
        Engine.Run(0.5f);
        // Half-way, each graphic has half of its own alpha: icon 0.8 × 0.5 = 0.4, sprite 0.5 × 0.5
        // = 0.25. The 0.5 s tint has already reached blue, and the scale is 0.5.
        Assert.True(icon.color == new Color(1, 0, 0, 0.4f) && sprite.material.color == new Color(1, 1, 1, 0.25f) && tintedImage.color == Color.blue);
        Near(Vector3.one * 0.5f, panel.transform.localScale);
        Engine.Run(0.5f);
        Assert.Equal(0.8f, icon.color.a, 3);
        Near(Vector3.one, panel.transform.localScale);

        group.TriggerGroupFadeOut();
        Engine.Run(0.5f);
        Assert.Equal(0.4f, icon.color.a, 3);
        // Half-way out, the icon is back at 0.4. The tint has returned to red and its object is
        // hidden at once, while the panel stays active until its own fade ends.
        Assert.True(tintedImage.color == Color.red && panel.activeSelf && !tinted.activeSelf);
        // 0.52 s instead of 0.5 s makes sure the fade passes its end.
        Engine.Run(0.52f);
        Assert.Equal(0f, icon.color.a, 3);
        Assert.False(panel.activeSelf);
    }

    // A fade turned back half-way goes on from where it is; a canvas group fades its own alpha
    // (not its images'); a zero duration jumps to the end.
    [Fact]
    public void TransitionsTurnBackWhereTheyAreAndFadeCanvasGroups()
    {
        var panel = Obj("Panel", active: false);
        var fader = panel.AddComponent<TransitionalObject>();
        fader.alphaTransition = new AlphaTransition { duration = 1f };
        var canvas = panel.AddComponent<CanvasGroup>();
        var image = Add<Image>("Icon", parent: panel.transform);
        image.color = new Color(1, 1, 1, 0.5f);
        var instant = Add<TransitionalObject>("Instant", active: false);
        // A zero duration with startFaded checks that the transition jumps to the end instead of
        // dividing by the duration.
        instant.alphaTransition = new AlphaTransition { duration = 0f, startFaded = true };
        var instantImage = Add<Image>("InstantIcon", parent: instant.transform);
        var group = Add<TransitionGroup>("Container");
        group.transitionalObjects = new[] { fader, instant };

        group.TriggerGroupTransition();
        Engine.Run(0.6f);
        Assert.Equal(0.6f, canvas.alpha, 3);
        // The canvas group takes the fade: the image keeps its 0.5 alpha, and the instant object
        // is already at 1.
        Assert.True(image.color.a == 0.5f && instantImage.color.a == 1f);
        group.TriggerGroupFadeOut();
        Engine.Run(0.2f);
        // Turning back at 0.6 goes down from there: 0.6 − 0.2 = 0.4, not 1 − 0.2. The instant
        // object hides at once.
        Assert.Equal(0.4f, canvas.alpha, 3);
        Assert.False(instant.gameObject.activeSelf);
        fader.TriggerTransition();
        Engine.Run(0.2f);
        // Turning in again from 0.4 rises 0.2 to 0.6.
        Assert.Equal(0.6f, canvas.alpha, 3);
        Engine.Run(1f);
        // The extra second checks that alpha clamps at 1 and the panel stays shown.
        Assert.True(canvas.alpha == 1f && panel.activeSelf);
    }

    static PathFollow Follower(PathFollow.MoveType type, params Vector3[] points)
    {
        var path = Add<PathDefinition>("Path");
        // Each waypoint is a transform named Point0, Point1 and so on, at the given world
        // position.
        path.Points = points.Select((p, i) => Obj("Point" + i, p.x, p.y, p.z).transform).ToArray();
        var follow = Add<PathFollow>("Platform");
        follow.path = path; follow.type = type;
        return follow;
    }

    // PathFollow starts on the first waypoint and walks the path back and forth.
    [Fact]
    public void PathFollowWalksThePathBackAndForth()
    {
        var follow = Follower(PathFollow.MoveType.MoveTowards, new Vector3(0, 0), new Vector3(1, 0), new Vector3(1, 1));
        follow.speed = 5f;
        var visits = new List<int>();
        for (int f = 0; f < 80; f++)
        {
            Engine.Step();
            // A waypoint counts as visited within 0.15, since a frame may pass near a point
            // without landing on it. Repeats in a row are dropped.
            int i = System.Array.FindIndex(follow.path.Points, p => Vector3.Distance(p.position, follow.transform.position) < 0.15f);
            if (i >= 0 && (visits.Count == 0 || visits[visits.Count - 1] != i)) visits.Add(i);
        }
        // 0,1,2,1,0,1,2 shows the follower turning at each end without revisiting the end point.
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1, 2 }, visits.Take(7));
    }

    // MoveTowards steps speed * dt; Lerp and Slerp a fraction speed * dt of the gap, Slerp turning
    // the position about the origin.
    [Theory]
    [InlineData(PathFollow.MoveType.MoveTowards, 1.978787f, 0.021213f)]
    [InlineData(PathFollow.MoveType.Lerp, 1.94f, 0.06f)]
    [InlineData(PathFollow.MoveType.Slerp, 1.997780f, 0.094211f)]
    public void PathFollowMovesByItsType(PathFollow.MoveType type, float x, float y)
    {
        var follow = Follower(type, new Vector3(2, 0), new Vector3(0, 2));
        Engine.Run(0.04f);
        // All three types move 3% of the way in 0.04 s. MoveTowards goes 0.03 along the diagonal
        // to (1.9788, 0.0212). Lerp goes 3% of the (−2, 2) gap, 0.06 on each axis. Slerp turns 3%
        // of 90° (0.0471 rad) and keeps radius 2, giving (1.9978, 0.0942).
        Near(new Vector3(x, y), follow.transform.position);
    }

    // BySwitch: still until "SwitchFlipped" brings "id|ON"; other ids are ignored, other states stop it.
    [Fact]
    public void PathFollowBySwitchWaitsForItsSwitch()
    {
        var follow = Follower(PathFollow.MoveType.MoveTowards, new Vector3(0, 0), new Vector3(10, 0));
        follow.controlType = PathFollow.ControlType.BySwitch;
        follow.SwitchID = "Gate";
        var center = NotificationCenter.DefaultCenter();
        Engine.Run(0.5f);
        center.PostNotification(follow, "SwitchFlipped", "Door|ON");
        Engine.Run(0.5f);
        // The "Door" id is ignored, so the follower stays at the origin.
        Assert.Equal(Vector3.zero, follow.transform.position);
        center.PostNotification(follow, "SwitchFlipped", "Gate|ON");
        Engine.Run(1f);
        Near(new Vector3(1.47f, 0), follow.transform.position);
        center.PostNotification(follow, "SwitchFlipped", "Gate|OFF");
        Engine.Run(1f);
        // "Gate|OFF" stops it where it was after 1 s, at x 1.47.
        Near(new Vector3(1.47f, 0), follow.transform.position);
    }

    // 4:3 shrinks the screens and letterboxes both cameras over a black background camera;
    // 1.41 only shrinks; 16:10 and 3:2 widen the view.
    [Theory]
    [InlineData(1024, 768, true, 6f, 0.125f)]
    [InlineData(1412, 1000, true, 5f, 0f)]
    [InlineData(1280, 800, false, 5.75f, 0f)]
    [InlineData(1440, 960, false, 6f, 0f)]
    [InlineData(1280, 720, false, 5f, 0f)]
    public void SetScreenAspectGameFitsTheLevel(int width, int height, bool shrunk, float size, float inset)
    {
        Screen.SetResolution(width, height, true);
        var main = MainCamera();
        var space = Add<Camera>("SpaceCamera");
        var screens = new[] { "StatisticsContainer", "UpgradesContainer", "StoreContainer" }.Select(n => Obj(n).transform).ToArray();
        var buttons = new[] { "PauseButtonContainer", "NukeButtonContainer" }.Select(n => Obj(n).transform).ToArray();
        Add<SetScreenAspectGame>("Aspect");

        // 1024x768 (1.333) scales the screens to 0.8 by 0.75 and the buttons to 0.8. 1412x1000
        // (1.412) shrinks them too. 16:10, 3:2 and 16:9 leave them at one.
        Assert.All(screens, s => Near(shrunk ? new Vector3(0.8f, 0.75f, 1) : Vector3.one, s.localScale));
        Assert.All(buttons, b => Near(shrunk ? new Vector3(0.8f, 0.8f, 1) : Vector3.one, b.localScale));
        Assert.Equal(size, main.orthographicSize);
        foreach (var c in new[] { main, space })
            Assert.True(Mathf.Abs(c.rect.y - inset) < 1e-3f && Mathf.Abs(c.rect.height + 2 * inset - 1) < 1e-3f, c.rect.ToString());
        var cam = GameObject.Find("BackgroundCam")?.GetComponent<Camera>();
        Assert.Equal(inset > 0, cam != null);
        // A background camera exists only when letterboxed. It draws black behind everything
        // (depth −100) and renders no layers.
        Assert.True(cam == null || (cam.depth == -100 && cam.clearFlags == CameraClearFlags.SolidColor && cam.backgroundColor == Color.black && cam.cullingMask == 0));
    }

    // The menu shrinks its five screens on 4:3 (below 1.4) only.
    [Theory]
    [InlineData(1024, 768, true)]
    [InlineData(1412, 1000, false)]
    [InlineData(1280, 720, false)]
    public void SetScreenAspectMainMenuShrinksOn4By3(int width, int height, bool shrunk)
    {
        Screen.SetResolution(width, height, true);
        var names = new[] { "MainMenuContainer", "MissionsScreenContainer", "OptionsScreenContainer", "UpgradesScreenContainer", "StoreScreenContainer" };
        var widths = new[] { 0.8f, 0.85f, 0.9f, 0.9f, 0.9f };
        var screens = names.Select(n => Obj(n).transform).ToArray();
        Add<SetScreenAspectMainMenu>("Aspect");
        for (int i = 0; i < names.Length; i++) Near(shrunk ? new Vector3(widths[i], 0.9f, 1) : Vector3.one, screens[i].localScale);
    }

    // Helper's angles, force vectors, screen centre, splined waypoints around it and Bezier
    // points; CRSpline through its points and CubicBez.
    [Fact]
    public void HelperComputesAnglesVectorsAndCurves()
    {
        MainCamera(3, 4, -10);
        Assert.Equal(45f, Helper.GetAngle(Vector3.zero, new Vector3(1, 1)), 4);
        Near(new Vector3(0, 25), Helper.GetForceVectorFromRotation(90));
        Near(new Vector3(-1, 0), Helper.GetNormalizedForceVectorFromRotation(180));
        Near(new Vector3(15, 20), Helper.GetRelativeVector(new Vector2(1, 1), new Vector2(4, 5)));
        Near(new Vector3(3, 4), Helper.ScreenCentre());

        // Step 0.25 gives 6 points, each shifted by the screen centre (3,4): the first input point
        // becomes (3,4), the second (5,4) at index 3 and the last (5,6).
        var splined = Helper.GetSplinedWayPoints(new List<Vector3> { new Vector3(0, 0), new Vector3(2, 0), new Vector3(2, 2) }, 0.25f).points;
        Assert.Equal(6, splined.Count);
        Assert.True(splined[0] == new Vector3(3, 4) && splined[3] == new Vector3(5, 4) && splined[5] == new Vector3(5, 6));
        var bezier = Helper.GetCubezPoints(new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), 0.5f);
        // Step 0.5 gives t = 0, 0.5 and 1. At t = 0.5 the Bernstein weights 1/8, 3/8, 3/8, 1/8
        // give x = 0.375 + 0.125 = 0.5 and y = 0.375 + 0.375 = 0.75.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0.5f, 0.75f), new Vector2(1, 0) }, bezier);

        var points = new[] { new Vector3(0, 0), new Vector3(1, 2), new Vector3(3, 2), new Vector3(4, 0) };
        var spline = new CRSpline(points);
        // CRSpline passes through its i-th point at t = i/3 and bulges to y 2.25 above the flat
        // middle segment.
        for (int i = 0; i < points.Length; i++) Near(points[i], spline.Interp(i / 3f));
        Near(new Vector3(2, 2.25f), spline.Interp(0.5f));
        // CubicBez takes start, end, then two controls. At t = 0.5, x = 0.375·1 + 0.375·3 +
        // 0.125·4 = 2 and y = 0.375·2 + 0.375·2 = 1.5.
        Near(new Vector3(2, 1.5f), new CubicBez(points[0], points[3], points[1], points[2]).Interp(0.5f));

        // 400 draws, deduplicated and sorted, must produce every value in the range and nothing
        // outside it.
        int[] Drawn(System.Func<int> draw) { return Enumerable.Range(0, 400).Select(_ => draw()).Distinct().OrderBy(v => v).ToArray(); }
        Assert.Equal(new[] { 0, 1 }, Drawn(Helper.GetZeroOrOne));
        Assert.Equal(new[] { 1, 2, 3 }, Drawn(Helper.GetOneTwoOrThree));
        Assert.Equal(new[] { 1, 2, 3, 4 }, Drawn(Helper.GetOneToFour));
    }

    // WayPoints: back and forth (a single point stays), one way then zero, round and round, at random; SetCurrentIndex.
    [Fact]
    public void WayPointsWalkFourWays()
    {
        Vector3 a = new Vector3(1, 0), b = new Vector3(2, 0), c = new Vector3(3, 0);
        var list = new List<Vector3> { a, b, c };
        var next = new WayPoints(list);
        // GetNext walks back and forth, turning at the ends without repeating them.
        Assert.Equal(new[] { a, b, c, b, a, b, c }, Enumerable.Range(0, 7).Select(_ => next.GetNext()));
        var oneWay = new WayPoints(list);
        // GetNextOneDirection returns Vector3.zero after the last point instead of wrapping.
        Assert.Equal(new[] { a, b, c, Vector3.zero }, Enumerable.Range(0, 4).Select(_ => oneWay.GetNextOneDirection()));
        var loop = new WayPoints(list);
        Assert.Equal(new[] { a, b, c, a, b }, Enumerable.Range(0, 5).Select(_ => loop.GetNextLoop()));
        var random = new WayPoints(list);
        Assert.Equal(list, Enumerable.Range(0, 100).Select(_ => random.GetRandom()).Distinct().OrderBy(v => v.x));
        random.SetCurrentIndex(2);
        // SetCurrentIndex(2) puts the walk on c at the end, so the next step goes back to b.
        Assert.True(random.GetCurrent() == c && random.GetNext() == b);
        var single = new WayPoints(new List<Vector3> { a });
        // A single-point list always returns that point.
        Assert.Equal(new[] { a, a, a }, Enumerable.Range(0, 3).Select(_ => single.GetNext()));
    }

    // MyMaths sorts objects by name either way; Percentage is a fraction.
    [Fact]
    public void MyMathsSortsByNameBothWays()
    {
        var objects = new[] { Obj("C"), Obj("A"), Obj("B") };
        Assert.Equal("ABC", string.Concat(MyMaths.SortAlphabetically(objects).Select(g => g.name)));
        // Passing false sorts in descending order.
        Assert.Equal("CBA", string.Concat(MyMaths.SortAlphabetically(objects, false).Select(g => g.name)));
        Assert.Equal(0.25f, MyMaths.Percentage(25, 100));
    }

    // IsVisibleFrom: a 1x1 sprite against the view (8.89 by 5 either side), in front of the camera only.
    [Theory]
    [InlineData(9.3f, 0f, 0f, true)]
    [InlineData(9.5f, 0f, 0f, false)]
    [InlineData(0f, -5.4f, 0f, true)]
    [InlineData(0f, 5.6f, 0f, false)]
    [InlineData(0f, 0f, -20f, false)]
    public void IsVisibleFromTestsTheCameraView(float x, float y, float z, bool visible)
    {
        var camera = MainCamera();
        var sprite = Add<SpriteRenderer>("Enemy", x, y, z);
        // The 16:9 view spans ±8.89 by ±5 and the sprite's half size is 0.5. At x 9.3 its edge is
        // at 8.8, inside; at 9.5 it is at 9.0, outside. At y −5.4 the edge is at −4.9, inside; at
        // 5.6 it is at 5.1, outside. At z −20 the sprite is behind the camera at −10.
        Assert.Equal(visible, sprite.IsVisibleFrom(camera));
    }
}
