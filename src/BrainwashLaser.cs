using UnityEngine;

/// <summary>
/// The Vice Principal's hack beam, a scene object: StartBrainWashing shows it and keeps its line
/// from the hand to the child's laser point for duration seconds, or until the child is gone; then
/// it is hidden again.
/// </summary>
public class BrainwashLaser : MonoBehaviour
{
    public float duration = 1.5f;
    public LineRenderer beam;

    private Transform from;
    private Transform to;
    private Child target;
    private float endTime;

    public void StartBrainWashing(Transform from, Transform to, Child target)
    {
        this.from = from;
        this.to = to;
        this.target = target;
        endTime = Time.time + duration;
        if (beam == null) beam = GetComponent<LineRenderer>();
        if (beam != null) beam.SetVertexCount(2);
        gameObject.SetActive(true);
        Aim();
    }

    void Update()
    {
        if (Time.time >= endTime || from == null || to == null || target == null || !target.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            return;
        }
        Aim();
    }

    private void Aim()
    {
        transform.position = from.position;
        if (beam != null)
        {
            beam.SetPosition(0, from.position);
            beam.SetPosition(1, to.position);
        }
    }
}
