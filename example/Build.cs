using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers for the scene builders: they stand for the editor's "create object" menus and
/// the Inspector. Every placeholder is blank: a box collider and a renderer with a plain material.
/// </summary>
public static class B
{
    /// <summary>The prefabs of the scene being built, by name (the host's `put` reads them).</summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    public static GameObject Obj(string name, GameObject parent = null, Vector3 pos = default, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = pos;
        return go;
    }

    /// <summary>A blank box standing on its position: BoxCollider (bottom at the position) and MeshRenderer.</summary>
    public static GameObject Box(string name, Vector3 pos, Vector3 size, GameObject parent = null, string tag = null, bool trigger = false)
    {
        var go = Obj(name, parent, pos, tag);
        var col = go.AddComponent<BoxCollider>();
        col.size = size;
        col.center = new Vector3(0, size.y / 2, 0);
        col.isTrigger = trigger;
        Mesh(go);
        return go;
    }

    public static MeshRenderer Mesh(GameObject go)
    {
        var r = go.AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material();
        return r;
    }

    public static Rigidbody Body(GameObject go, bool gravity, bool kinematic)
    {
        var rb = go.AddComponent<Rigidbody>();
        rb.useGravity = gravity;
        rb.isKinematic = kinematic;
        return rb;
    }

    /// <summary>Takes the object out of the scene as a prefab and keeps it under its name.</summary>
    public static GameObject Prefab(GameObject go)
    {
        var p = Engine.MakePrefab(go);
        Prefabs[go.name] = p;
        return p;
    }

    public static Canvas Canvas(string name, bool enabled)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        var c = go.AddComponent<Canvas>();
        c.enabled = enabled;
        return c;
    }

    static GameObject Ui(string name, Component parent)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform);
        return go;
    }

    public static GameObject Panel(string name, Component parent) => Ui(name, parent);

    public static Text Text(string name, Component parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Component parent)
    {
        var i = Ui(name, parent).AddComponent<Image>();
        return i;
    }

    /// <summary>A button whose onClick calls the given methods, in order, as wired in the Inspector.</summary>
    public static Button Button(string name, Component parent, params UnityAction[] onClick)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        foreach (var a in onClick) b.onClick.AddListener(a);
        return b;
    }

    public static Toggle Toggle(string name, Component parent, UnityAction<bool> onValueChanged = null)
    {
        var t = Ui(name, parent).AddComponent<Toggle>();
        if (onValueChanged != null) t.onValueChanged.AddListener(onValueChanged);
        return t;
    }

    public static Slider Slider(string name, Component parent, float value = 0f)
    {
        var s = Ui(name, parent).AddComponent<Slider>();
        s.value = value;
        return s;
    }

    /// <summary>A floating combat text prefab: RectTransform, Text and an Animator with Hit/Crit triggers.</summary>
    public static GameObject CombatTextPrefab()
    {
        var go = new GameObject("CombatText");
        go.AddComponent<RectTransform>();
        go.transform.localPosition = new Vector3(0, 2, 0);
        go.AddComponent<Text>();
        go.AddComponent<Animator>();
        return Prefab(go);
    }

    public static Color Rgb(float r, float g, float b) => new Color(r, g, b);
}
