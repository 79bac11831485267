using UnityEngine;

/// <summary>
/// The puff played where a child and a pineapple swap: it stays on target, swells to size and
/// shrinks away over duration seconds, then destroys itself.
/// </summary>
public class MorphEffect : MonoBehaviour
{
    public Transform target;
    public float duration = 1f;
    public float size = 1.5f;

    private float startTime;

    void Start()
    {
        startTime = Time.time;
        Follow(0f);
    }

    void Update()
    {
        float p = System.Math.Min(1f, (Time.time - startTime) / duration);
        Follow(p);
        if (p >= 1f) Destroy(gameObject);
    }

    private void Follow(float p)
    {
        if (target != null) transform.position = target.position;
        transform.localScale = Vector3.one * (size * Mathf.Sin(Mathf.PI * p));
    }
}
