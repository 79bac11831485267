using UnityEngine;

/// <summary>
/// Smoke rising from a bathroom stall: Set puts it at the stall, from where it rises riseSpeed
/// units a second and is gone after duration seconds.
/// </summary>
public class CigaretteSmoke : MonoBehaviour
{
    public float duration = 4f;
    public float riseSpeed = 0.5f;

    private float endTime;

    public void Set(BathroomStall stall)
    {
        transform.position = stall.transform.position;
        endTime = Time.time + duration;
    }

    void Update()
    {
        transform.position += Vector3.up * (riseSpeed * Time.deltaTime);
        if (Time.time >= endTime) Destroy(gameObject);
    }
}
