using UnityEngine;

/// <summary>
/// Rides along path: percent grows from 0 to 1 over duration seconds and the object is kept at
/// that share of the path's length; at 1 it stays at the end.
/// </summary>
public class CurveFollower : MonoBehaviour
{
    public CurveObject path;
    public float percent;
    public float duration = 2f;

    void Update()
    {
        if (path == null) return;
        percent = System.Math.Min(1f, percent + Time.deltaTime / duration);
        transform.position = path.GetCurveLengthDistributedLerp(0f, 1f, percent);
    }
}
