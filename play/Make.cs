// Small builders the scenes share: objects, labels, buttons, prefabs and placeholder clips (art is blank).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    public static GameObject Obj(string name, Transform parent = null, string tag = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    public static T Add<T>(GameObject g, Action<T> init = null) where T : Component
    {
        var c = g.AddComponent<T>();
        if (init != null) init(c);
        return c;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(Obj(name, parent));
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(Obj(name, parent, "UIButton", typeof(Image)));
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A template kept under the inactive prefab root: not found, not updated, cloned active.</summary>
    public static GameObject Prefab(string name, string tag = null, params Type[] components)
    {
        return Obj(name, Engine.PrefabRoot, tag, components);
    }

    public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

    /// <summary>Puts a placeholder clip, named after the field, in each AudioClip field; arrays get `count` clips.</summary>
    public static T Clips<T>(T c, int count = 6) where T : Component
    {
        foreach (var f in c.GetType().GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Clip(f.Name));
            else if (f.FieldType == typeof(AudioClip[])) f.SetValue(c, Enumerable.Range(1, count).Select(i => Clip(f.Name + i)).ToArray());
        return c;
    }
}
