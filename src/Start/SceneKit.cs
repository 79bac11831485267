/*
 * Small helpers the scene builders share: an object under a parent with its components, a label, a button,
 * a sound clip, and an inspector field set by name (for the many look-alike prefab and panel fields).
 */
using System;
using UnityEngine;

public static class SceneKit
{
    // A new object named name under parent (a root when null), on the parent's layer, carrying the components.
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.layer = parent.gameObject.layer;
        }
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    // A new object named name under parent carrying T; returns that component.
    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, string text)
    {
        var label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    // A button with a collider and a "Label" child showing text (none when text is null); onClick may be null.
    public static UIButton Button(string name, Transform parent, string text, EventDelegate.Callback onClick)
    {
        var button = Make(name, parent, typeof(BoxCollider)).AddComponent<UIButton>();
        if (text != null) Label("Label", button.transform, text);
        if (onClick != null) EventDelegate.Add(button.onClick, onClick);
        return button;
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip(name, 1f);
    }

    // Sets the field (public or [SerializeField]) named field of target, as the inspector would.
    public static void Set(object target, string field, object value)
    {
        var type = target.GetType();
        for (; type != null; type = type.BaseType)
        {
            var f = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
