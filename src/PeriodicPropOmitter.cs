using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the props that effects scatter (words, letters, particles) from piling up: every period
/// seconds it forgets the ones already gone and destroys, oldest first, those older than
/// propLifetime seconds or beyond maxProps.
/// </summary>
public class PeriodicPropOmitter : MonoBehaviour
{
    public static PeriodicPropOmitter instance;

    public float period = 1f;
    public float propLifetime = 10f;
    public int maxProps = 100;

    private readonly List<Transform> props = new List<Transform>();
    private readonly List<float> addedAt = new List<float>();
    private float lastSweep;

    void Awake()
    {
        instance = this;
    }

    public void AddProp(Transform prop)
    {
        props.Add(prop);
        addedAt.Add(Time.time);
    }

    void Update()
    {
        if (Time.time - lastSweep < period) return;
        lastSweep = Time.time;

        for (int i = props.Count - 1; i >= 0; i--)
        {
            if (props[i] == null)
            {
                props.RemoveAt(i);
                addedAt.RemoveAt(i);
            }
        }

        while (props.Count > 0 && (props.Count > maxProps || Time.time - addedAt[0] > propLifetime))
        {
            Destroy(props[0].gameObject);
            props.RemoveAt(0);
            addedAt.RemoveAt(0);
        }
    }
}
