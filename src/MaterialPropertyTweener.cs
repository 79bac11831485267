using UnityEngine;

/// <summary>
/// Tweens one float of a renderer's material, in the manner of NGUI's tweens: Begin puts (or
/// reuses) the tweener on the object, which moves the property from its last tweened value (0 at
/// first) to the target over duration seconds and then switches itself off.
/// </summary>
public class MaterialPropertyTweener : MonoBehaviour
{
    public string property;
    public float from;
    public float to;
    public float duration;
    public float value;

    private float startTime;

    public static MaterialPropertyTweener Begin(GameObject go, float duration, float to, string property)
    {
        MaterialPropertyTweener tween = go.GetComponent<MaterialPropertyTweener>();
        if (tween == null) tween = go.AddComponent<MaterialPropertyTweener>();
        tween.from = tween.property == property ? tween.value : 0f;
        tween.value = tween.from;
        tween.to = to;
        tween.duration = duration;
        tween.property = property;
        tween.startTime = Time.time;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        float p = duration > 0f ? System.Math.Min(1f, (Time.time - startTime) / duration) : 1f;
        value = Mathf.Lerp(from, to, p);
        Renderer r = GetComponent<Renderer>();
        if (r != null && r.material != null) r.material.SetFloat(property, value);
        if (p >= 1f) enabled = false;
    }
}
