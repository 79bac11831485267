// Stand-in for the NGUI user-interface plug-in: the widgets, events, layout, tweens and localization header the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public struct AnchorPoint
    {
        public Transform target;
        public int absolute;
    }

    public AnchorPoint leftAnchor;
    public AnchorPoint rightAnchor;

    public bool isAnchored { get { return leftAnchor.target != null || rightAnchor.target != null; } }
}

public class UIWidget : UIRect
{
    Color mColor = Color.white;
    int mWidth = 100;
    int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }

    /// <summary>The widget's rectangle around its position, in world space.</summary>
    public Bounds CalculateBounds()
    {
        return new Bounds { center = transform.position, extents = new Vector3(width / 2f, height / 2f, 0f) };
    }
}

public class UILabel : UIWidget, IHostWidget
{
    string mText = "";
    int mFontSize = 16;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

    public string HostText() { return string.IsNullOrEmpty(mText) ? null : mText; }
    public bool HostSet(string value) { return false; }
}

public class UISprite : UIWidget, IHostWidget
{
    string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    public string HostText() { return string.IsNullOrEmpty(mSpriteName) ? null : mSpriteName; }
    public bool HostSet(string value) { return false; }
}

public class UI2DSprite : UIWidget, IHostWidget
{
    Sprite mSprite;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

    public string HostText() { return mSprite != null ? mSprite.name : null; }
    public bool HostSet(string value) { return false; }
}

public class UIPanel : UIRect
{
}

public class UIRoot : MonoBehaviour
{
    /// <summary>The height the UI is laid out for: the screen's, as with pixel-perfect scaling.</summary>
    public int activeHeight { get { return Screen.height; } }
}

public class UICamera : MonoBehaviour
{
    /// <summary>The touch that sent the current event: -1 is the left mouse button, -2 the right.</summary>
    public static int currentTouchID = -1;

    public static GameObject hoveredObject { get { return Host.hovered; } set { Host.hovered = value; } }

    public static bool isOverUI
    {
        get { return Host.hovered != null && Host.hovered.GetComponentInParent<UIRoot>() != null; }
    }

    public static bool IsPressed(GameObject go)
    {
        return go != null && Input.GetMouseButton(0) && Host.hovered == go;
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public Color disabledColor = Color.gray;
    Color mDefaultColor = Color.white;
    State mState = State.Normal;

    public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }

    /// <summary>A disabled component reports Disabled whatever its last state was.</summary>
    public State state
    {
        get { return enabled ? mState : State.Disabled; }
        set { mState = value; UpdateColor(false); }
    }

    /// <summary>Gives the widget on this object (or below it) the colour of the current state.</summary>
    public void UpdateColor(bool instant)
    {
        UIWidget w = GetComponentInChildren<UIWidget>();
        if (w != null) w.color = state == State.Disabled ? disabledColor : mDefaultColor;
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

/// <summary>Serializable so that an instantiated copy calls the copy's own methods.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    internal void Execute() { if (mCallback != null) mCallback(); }

    /// <summary>Adds the callback unless the list already holds it; returns the list's delegate for it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate found = list.FirstOrDefault(d => d != null && Equals(d.mCallback, callback));
        if (found != null) return found;
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        int i = list.FindIndex(d => d != null && Equals(d.mCallback, callback));
        if (i < 0) return false;
        list.RemoveAt(i);
        return true;
    }

    /// <summary>Runs each delegate of the list; one removed by an earlier callback does not run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) {
            if (d != null && list.Contains(d)) d.Execute();
        }
    }
}

public class UIInput : MonoBehaviour, IHostWidget
{
    /// <summary>The input that has the keyboard focus, if any.</summary>
    public static UIInput selection;

    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mValue = "";
    string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (value == mValue) return;
            mValue = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>Sets the value and the shown text without running onChange.</summary>
    public string valueForced { set { mValue = value ?? ""; UpdateLabel(); } }

    public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) selection = this;
            else if (selection == this) selection = null;
        }
    }

    public void RemoveFocus() { isSelected = false; }

    void Start() { UpdateLabel(); }

    void UpdateLabel()
    {
        if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
    }

    public string HostText() { return mValue; }

    /// <summary>A player types the text; while it arrives, the key of that name (if any) is down, as when binding a key.</summary>
    public bool HostSet(string text)
    {
        KeyCode key;
        bool pressed = Input.TryKey(text, out key) && Input.down.Add(key);
        value = text;
        if (pressed) Input.down.Remove(key);
        return true;
    }
}

public class UIProgressBar : MonoBehaviour, IHostWidget
{
    public delegate void OnDragFinished();

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnDragFinished onDragFinished;
    /// <summary>More than 1 makes the value snap to that many evenly spaced steps.</summary>
    public int numberOfSteps;

    float mValue;
    UIWidget mForeground;

    public float value { get { return mValue; } set { Set(value, true); } }

    /// <summary>The filled part of the bar; a child widget is made for it when none was given.</summary>
    public UIWidget foregroundWidget
    {
        get
        {
            if (mForeground == null) {
                GameObject go = new GameObject("Foreground");
                go.transform.parent = transform;
                mForeground = go.AddComponent<UISprite>();
            }
            return mForeground;
        }
        set { mForeground = value; }
    }

    internal void Set(float v, bool notify)
    {
        v = Math.Max(0f, Math.Min(1f, v));
        if (numberOfSteps > 1) v = (float)Math.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
        if (v == mValue) return;
        mValue = v;
        if (notify) EventDelegate.Execute(onChange);
    }

    public string HostText() { return mValue.ToString("0.###", CultureInfo.InvariantCulture); }

    /// <summary>A player drags the bar to the value and lets go.</summary>
    public bool HostSet(string text)
    {
        float v;
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return false;
        value = v;
        if (onDragFinished != null) onDragFinished();
        return true;
    }
}

public class UISlider : UIProgressBar
{
    public float valueNoEvent { get { return value; } set { Set(value, false); } }
}

public class UIScrollBar : UIProgressBar
{
}

public class UIPopupList : MonoBehaviour, IHostWidget
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    readonly List<object> mItemData = new List<object>();
    string mValue;
    object mData;

    /// <summary>Setting it selects that item (its data too) and runs onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            int i = value == null ? -1 : items.IndexOf(value);
            mData = i >= 0 && i < mItemData.Count ? mItemData[i] : null;
            EventDelegate.Execute(onChange);
        }
    }

    public object data { get { return mData; } }

    public void AddItem(string text) { AddItem(text, null); }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        mItemData.Add(data);
    }

    public void Clear()
    {
        items.Clear();
        mItemData.Clear();
    }

    public string HostText() { return mValue + " [" + string.Join(" | ", items) + "]"; }

    public bool HostSet(string text)
    {
        if (!items.Contains(text)) return false;
        value = text;
        return true;
    }
}

public class UITable : MonoBehaviour
{
    public Vector2 padding;

    /// <summary>The active children, ordered by name (creation order among equal names).</summary>
    public virtual List<Transform> GetChildList()
    {
        return NGUITools.ActiveChildren(transform).OrderBy(t => t.name, StringComparer.OrdinalIgnoreCase).ToList();
    }

    /// <summary>Lays the children out top-down in a column, each below the previous one's height plus padding.</summary>
    public void Reposition()
    {
        float y = 0f;
        foreach (Transform t in GetChildList()) {
            UIWidget w = t.GetComponent<UIWidget>();
            t.localPosition = new Vector3(padding.x, -(y + padding.y), t.localPosition.z);
            y += (w != null ? w.height : 0) + padding.y * 2f;
        }
    }
}

public class UIGrid : MonoBehaviour
{
    const float cellSize = 200f;

    /// <summary>Cells per row; 0 puts every child on one row.</summary>
    public int maxPerLine;

    public List<Transform> GetChildList() { return NGUITools.ActiveChildren(transform); }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++) {
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            list[i].localPosition = new Vector3(x * cellSize, -y * cellSize, list[i].localPosition.z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIProgressBar verticalScrollBar;

    /// <summary>Scrolls back to the start of the content.</summary>
    public void ResetPosition()
    {
        if (verticalScrollBar != null) verticalScrollBar.Set(0f, false);
    }
}

public class UITooltip : MonoBehaviour, IHostWidget
{
    static UITooltip instance;
    string mText;

    void Awake() { instance = this; }

    /// <summary>Shows the text in the tooltip object; null or empty hides it.</summary>
    public static void Show(string text)
    {
        if (instance == null) instance = new GameObject("Tooltip").AddComponent<UITooltip>();
        instance.mText = string.IsNullOrEmpty(text) ? null : text;
    }

    public static void Hide()
    {
        if (instance != null) instance.mText = null;
    }

    public string HostText() { return mText; }
    public bool HostSet(string value) { return false; }
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent (none: at the top), on the parent's layer, reset and active.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        if (parent != null) {
            go.transform.parent = parent.transform;
            go.layer = parent.layer;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        return go;
    }

    /// <summary>The top-most object above go.</summary>
    public static GameObject GetRoot(GameObject go)
    {
        if (go == null) return null;
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    internal static List<Transform> ActiveChildren(Transform parent)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++) {
            Transform child = parent.GetChild(i);
            if (child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }
}

public static class NGUIMath
{
    /// <summary>The rectangle that holds every widget under content, relative to relativeTo's position.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds { center = content.position - relativeTo.position };
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (UIWidget w in widgets) {
            Vector3 c = w.transform.position - relativeTo.position;
            min = new Vector3(Math.Min(min.x, c.x - w.width / 2f), Math.Min(min.y, c.y - w.height / 2f), Math.Min(min.z, c.z));
            max = new Vector3(Math.Max(max.x, c.x + w.width / 2f), Math.Max(max.y, c.y + w.height / 2f), Math.Max(max.z, c.z));
        }
        return new Bounds { center = (min + max) * 0.5f, extents = (max - min) * 0.5f };
    }
}

/// <summary>Moves its object towards target, faster with more strength, and turns itself off there.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    void Update()
    {
        float step = 1f - (float)Math.Exp(-strength * Time.deltaTime);
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, step);
        if ((target - transform.localPosition).magnitude < 0.01f) {
            transform.localPosition = target;
            enabled = false;
        }
    }
}

/// <summary>Fades the colour of the widget on its object to a target over a duration.</summary>
public class TweenColor : MonoBehaviour
{
    Color from, to;
    float duration, elapsed;

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tw = go.GetComponent<TweenColor>();
        if (tw == null) tw = go.AddComponent<TweenColor>();
        UIWidget w = go.GetComponent<UIWidget>();
        tw.from = w != null ? w.color : color;
        tw.to = color;
        tw.duration = duration;
        tw.elapsed = 0f;
        tw.enabled = true;
        if (duration <= 0f) tw.Update();
        return tw;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) {
            w.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
                from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
        if (t >= 1f) enabled = false;
    }
}

/// <summary>Scales its object to a target local scale over a duration.</summary>
public class TweenScale : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tw = go.GetComponent<TweenScale>();
        if (tw == null) tw = go.AddComponent<TweenScale>();
        tw.from = go.transform.localScale;
        tw.to = scale;
        tw.duration = duration;
        tw.elapsed = 0f;
        tw.enabled = true;
        if (duration <= 0f) tw.Update();
        return tw;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
        transform.localScale = Vector3.Lerp(from, to, t);
        if (t >= 1f) enabled = false;
    }
}

public class UIDragObject : MonoBehaviour
{
    public bool restrictWithinPanel;
}

public class UIDragDropRoot : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}

/// <summary>The languages are the column headers after KEY in Resources/Localization.csv.</summary>
public static class Localization
{
    static string mLanguage;

    public static string[] knownLanguages
    {
        get
        {
            string path = Path.Combine(Application.dataPath, "Resources", "Localization.csv");
            if (!File.Exists(path)) return new string[0];
            string header;
            using (StreamReader reader = new StreamReader(path)) header = reader.ReadLine() ?? "";
            return header.Split(',').Skip(1).Select(s => s.Trim().Trim('"').Trim()).Where(s => s.Length > 0).ToArray();
        }
    }

    /// <summary>The active language; the table's first language until one is set.</summary>
    public static string language
    {
        get
        {
            if (mLanguage == null) mLanguage = knownLanguages.FirstOrDefault();
            return mLanguage;
        }
        set { mLanguage = value; }
    }
}
