// The start: does Unity's part for the game. It registers the scenes (built in code), loads
// MenuScene, runs the frame loop and answers typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Start registers the menu and eight level scenes, loads the menu and runs one frame. After that,
/// Execute drives the game one text command at a time. Commands that act on the game (press, wait,
/// scene) move time on through Frame; the rest read state or set inputs and leave time to the next
/// wait. A failure surfaces as an exception, an ArgumentException for an unknown command or a
/// missing object.
/// </summary>
public static class Host
{
    public static void Start()
    {
        Engine.Reset();
        Engine.RegisterScene("MenuScene", MenuScene.Build);
        for (int i = 1; i <= 8; i++)
        {
            // This gives each lambda its own copy of the level number. The for loop's i is one
            // variable shared by every iteration, and all closures would read 9 without the copy.
            int n = i;
            // {0:00} pads the number to two digits, giving Scene01 to Scene08.
            Engine.RegisterScene(string.Format("Scene{0:00}", n), () => LevelScene.Build(n));
        }
        // Stands for Unity's start-up initialisation of its built-in ads (enabled in the project's settings).
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        Application.LoadLevel("MenuScene");
        Frame();
    }

    /// <summary>Runs the game for that long (one frame by default), and one frame more when a scene
    /// loaded meanwhile, so every object has started.</summary>
    static void Frame(float seconds = 0.02f)
    {
        int loads = Engine.Loads;
        Engine.Run(seconds);
        // If a scene loaded during the run, one extra step lets the new scene's objects start
        // before the next command looks at them.
        if (Engine.Loads != loads) Engine.Step();
    }

    static GameObject Active(string name)
    {
        // GameObject.Find looks only at active objects, so a hidden panel counts as missing.
        var g = GameObject.Find(name);
        if (g == null) throw new ArgumentException("no active object " + name);
        return g;
    }

    /// <summary>
    /// This gives two decimals in the invariant culture, so (1, -2.5, 0) prints as "(1.00, -2.50,
    /// 0.00)" whatever the machine's locale.
    /// </summary>
    static string Coordinates(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z); }
    static float ParseFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command line and returns its answer (empty for none).</summary>
    public static string Execute(string line)
    {
        // Everything from the first '#' on is a comment.
        int hash = line.IndexOf('#');
        // A null separator with RemoveEmptyEntries splits on any run of whitespace. "press  Play
        // Button # go" becomes press, Play, Button.
        var words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // The rest is joined with single spaces, so the example above gives the object name "Play
        // Button".
        string arg = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "press":
                var button = Active(arg).GetComponent<Button>();
                if (button == null) throw new ArgumentException(arg + " is not a button");
                // The button is selected before it is clicked, and a frame runs afterwards so its
                // effects show.
                if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(button.gameObject);
                button.onClick.Invoke();
                Frame();
                return "";
            case "wait":
                Frame(ParseFloat(arg));
                return "";
            case "pointer":
                if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(null);
                // This clears the selection first. The third argument is true only when the
                // platform is Android or iPhone, which the platform command can change.
                Input.Hold(ParseFloat(words[1]), ParseFloat(words[2]), Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
                return "";
            case "release":
                Input.Release();
                return "";
            case "text":
                return Active(arg).GetComponent<Text>().text;
            case "texts":
                return string.Join("\n", UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.name + ": " + t.text));
            case "saved":
                var data = GameManager.Instance.savedData;
                return string.Join("\n", data.GetType().GetProperties().Select(p => p.Name + ": " + p.GetValue(data)));
            case "count":
                var tagged = GameObject.FindGameObjectsWithTag(arg);
                // The answer is the count, then the names when there are any, for example "2: Lil,
                // Lil".
                return tagged.Length + (tagged.Length > 0 ? ": " + string.Join(", ", tagged.Select(g => g.name)) : "");
            case "played":
                // Clips played by all of the object's audio sources are grouped by clip name, for
                // example "Shot x3".
                var clips = Active(arg).GetComponents<AudioSource>().SelectMany(s => s.played).GroupBy(c => c.name);
                return string.Join("\n", clips.Select(c => c.Key + " x" + c.Count()));
            case "where":
                var t = Active(arg).transform;
                var camera = t.GetComponent<Camera>();
                string answer = Coordinates(t.position) + " scale " + Coordinates(t.localScale);
                // Cameras also report their orthographic size and viewport rect.
                if (camera != null) answer += string.Format(CultureInfo.InvariantCulture, " size {0:F2} rect {1}", camera.orthographicSize, camera.rect);
                return answer;
            case "platform":
                // Enum.Parse needs a RuntimePlatform member name and throws on anything else.
                Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), arg);
                return "";
            case "screen":
                Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), true);
                return "";
            case "seed":
                UnityEngine.Random.InitState(int.Parse(arg));
                return "";
            case "scene":
                Application.LoadLevel(arg);
                Frame();
                return "";
        }
        throw new ArgumentException("unknown command " + words[0]);
    }
}
