/*
 * Draws the officer's reach as a closed LineRenderer ring of radius PoliceLOS.radius just above
 * the floor, pulling each ring point in to where a wall blocks it. Points are rebuilt only when
 * the transform has moved and the game is not paused.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class PoliceLOSUI : MonoBehaviour
{

    private const int numPoints = 32;

    private const float PointHeight = 0.1f;

    private LineRenderer line;

    private Vector3 currentPos = Vector3.zero;

    private Vector3[] optimal;

    private int layerMask;

    private float deltaTheta;

    private float radius { get { return PoliceLOS.radius; } }

    private void Start()
    {
        line = GetComponent<LineRenderer>();
        layerMask = 1 << LayerMask.NameToLayer("Walls");
        // A full turn split into 32 steps, about 0.196 radians (11.25°) between points.
        deltaTheta = 360 * Mathf.Deg2Rad / numPoints;
        optimal = new Vector3[numPoints];
        // One extra vertex so the last can repeat the first and close the ring.
        line.SetVertexCount(numPoints + 1);
        InitOptimal();
        UpdatePoints();
    }

    private void Update()
    {
        if (!TimeManager.instance.isPaused && !currentPos.Equals(transform.position))
        {
            currentPos = transform.position;
            UpdatePoints();
        }
    }

    private float X(float theta)
    {
        return transform.position.x + radius * Mathf.Cos(theta);
    }

    private float Z(float theta)
    {
        return transform.position.z + radius * Mathf.Sin(theta);
    }

    private void InitOptimal()
    {
        float currentTheta = 0;
        for (int i = 0; i < optimal.Length; i++)
        {
            optimal[i] = new Vector3(X(currentTheta), PointHeight, Z(currentTheta));
            currentTheta += deltaTheta;
        }
    }

    private void UpdatePoints()
    {
        float currentTheta = 0;
        for (int i = 0; i < optimal.Length; i++)
        {
            optimal[i] = new Vector3(X(currentTheta), PointHeight, Z(currentTheta));
            currentTheta += deltaTheta;
            RaycastHit hit;
            // A wall hit on the way to the ideal point clips the ring to the hit's x and z, kept
            // at PointHeight.
            if (Physics.Linecast(transform.position, optimal[i], out hit, layerMask))
            {
                line.SetPosition(i, new Vector3(hit.point.x, PointHeight, hit.point.z));
            }
            else
            {
                line.SetPosition(i, optimal[i]);
            }
        }
        line.SetPosition(optimal.Length, optimal[0]);
    }
}
