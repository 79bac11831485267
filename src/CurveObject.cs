using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A curve through control points (child objects, moved by their world positions). UpdateCurve
/// samples a Catmull-Rom spline through them into CurvePoints, subdivisions samples per span (with
/// spiral, the samples wind around that spline), then builds the curve's mesh into the MeshFilter:
/// a tube (or, without tube, a half-round ribbon) of radius, widthDivisions around, shaped by
/// twist, taper, taperCurve and edgeOffset; then runs UpdateAdditions. The queries take a curve
/// parameter from 0 to 1, either by sample (GetCurveLerp) or by length
/// (GetCurveLengthDistributedLerp).
/// </summary>
[ExecuteInEditMode]
public class CurveObject : MonoBehaviour
{
    public List<GameObject> curveControlPoints = new List<GameObject>();
    public List<Vector3> CurvePoints = new List<Vector3>();

    /// <summary>
    /// When set, the curve is rebuilt every frame.
    /// </summary>
    public bool updateCurve;
    public Action UpdateAdditions;

    public Material curveMat;
    public bool meshDisplay = true;
    public bool allowLineRenderer;
    public bool doubleSided;
    public bool tube = true;
    public bool cap;
    public bool createCollider;
    public bool reverseNormals;
    public bool swapUV;

    public int subdivisions = 8;
    public int widthDivisions = 8;
    public float radius = 0.1f;
    /// <summary>
    /// A tube with an inner radius above 0 gets an inner wall as well.
    /// </summary>
    public float innerRadius;
    /// <summary>
    /// Degrees the first vertex of each ring is turned by.
    /// </summary>
    public float edgeOffset;
    /// <summary>
    /// Degrees the rings turn by from the start to the end.
    /// </summary>
    public float twist;
    /// <summary>
    /// Radius added by the end, in proportion along the curve.
    /// </summary>
    public float taper;
    /// <summary>
    /// The radius is multiplied by this curve's value at the share of the way along.
    /// </summary>
    public AnimationCurve taperCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));

    public bool spiral;
    public bool reverseSpiral;
    public float spiralRadius;
    public float spiralOffset;
    public float spiralTaper;
    public float spiralTwist;

    public float uRepeat = 1f;
    public float vRepeat = 1f;
    public float uOffset;
    public float vOffset;

    protected Mesh curveMesh;
    protected MeshFilter mf;
    protected MeshRenderer mr;
    protected MeshCollider mCollider;
    protected Vector3[] verts = new Vector3[0];
    protected Vector3[] normals = new Vector3[0];
    protected Vector3[] tangents = new Vector3[0];
    protected Vector3[] meshNormals = new Vector3[0];
    protected Vector2[] uvs = new Vector2[0];
    protected int[] tris = new int[0];
    protected Vector3 lastNormal;

    protected float totalCurveAngle { get { return tube ? 360f : 180f; } }

    /// <summary>
    /// The spline samples before any spiral, and the length along CurvePoints up to each sample.
    /// </summary>
    private readonly List<Vector3> basePoints = new List<Vector3>();
    private readonly List<float> distances = new List<float>();

    public static CurveObject CreateCurve(string name)
    {
        return new GameObject(name).AddComponent<CurveObject>();
    }

    protected virtual void Awake()
    {
        if (curveMat == null) curveMat = new Material(Shader.Find("Standard"));
    }

    public virtual void Update()
    {
        if (updateCurve) UpdateCurve();
    }

    public float TotalDistance
    {
        get { return distances.Count > 0 ? distances[distances.Count - 1] : 0f; }
    }

    #region Control points

    public void AddControlPoint(Vector3 position, bool update = true)
    {
        GameObject point = new GameObject("Point " + curveControlPoints.Count);
        point.transform.parent = transform;
        point.transform.position = position;
        curveControlPoints.Add(point);
        if (update) UpdateCurve();
    }

    /// <summary>
    /// Adds a point on top of the last one (or at the curve's own position).
    /// </summary>
    public void AddControlPoint(bool update)
    {
        AddControlPoint(curveControlPoints.Count > 0 ? curveControlPoints[curveControlPoints.Count - 1].transform.position : transform.position, update);
    }

    public void CreatePoints(params Vector3[] points)
    {
        foreach (Vector3 p in points)
            AddControlPoint(p, false);
        UpdateCurve();
    }

    /// <summary>
    /// Destroys every control point and forgets the samples; clearMesh empties the mesh too.
    /// </summary>
    public void Clear(bool clearMesh)
    {
        foreach (GameObject point in curveControlPoints)
        {
            if (point != null) Destroy(point);
        }
        curveControlPoints.Clear();
        CurvePoints.Clear();
        basePoints.Clear();
        distances.Clear();
        if (clearMesh && curveMesh != null) curveMesh.Clear();
    }

    #endregion

    #region Building

    public virtual void UpdateCurve()
    {
        SamplePoints();

        if (meshDisplay && CurvePoints.Count > 1)
            DrawMesh(CurvePoints, twist, taper);
        else if (curveMesh != null)
            curveMesh.Clear();

        if (allowLineRenderer)
        {
            LineRenderer line = GetComponent<LineRenderer>();
            if (line != null)
            {
                line.SetVertexCount(CurvePoints.Count);
                for (int i = 0; i < CurvePoints.Count; i++)
                    line.SetPosition(i, CurvePoints[i]);
            }
        }

        if (UpdateAdditions != null) UpdateAdditions();
    }

    private void SamplePoints()
    {
        basePoints.Clear();
        int n = curveControlPoints.Count;
        int steps = Math.Max(1, subdivisions);
        for (int i = 0; i < n - 1; i++)
        {
            Vector3 p0 = ControlPoint(i - 1), p1 = ControlPoint(i), p2 = ControlPoint(i + 1), p3 = ControlPoint(i + 2);
            for (int s = 0; s < steps; s++)
            {
                float t = s / (float)steps;
                basePoints.Add(0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t)));
            }
        }
        if (n > 0) basePoints.Add(ControlPoint(n - 1));

        CurvePoints.Clear();
        CurvePoints.AddRange(basePoints);
        if (spiral)
        {
            Vector3 normal = Vector3.zero;
            for (int j = 0; j < basePoints.Count; j++)
            {
                float along = Along(j, basePoints.Count);
                Vector3 direction = GetDirectionOfCurvePoint(j, false);
                normal = Transport(normal, direction);
                float angle = (spiralOffset + spiralTwist * along) * (reverseSpiral ? -1f : 1f);
                CurvePoints[j] = basePoints[j] + (Quaternion.AngleAxis(angle, direction) * normal) * (spiralRadius + spiralTaper * along);
            }
        }

        distances.Clear();
        for (int j = 0; j < CurvePoints.Count; j++)
            distances.Add(j == 0 ? 0f : distances[j - 1] + Vector3.Distance(CurvePoints[j - 1], CurvePoints[j]));
    }

    private Vector3 ControlPoint(int i)
    {
        return curveControlPoints[Mathf.Clamp(i, 0, curveControlPoints.Count - 1)].transform.position;
    }

    private static float Along(int j, int count)
    {
        return count > 1 ? j / (float)(count - 1) : 0f;
    }

    /// <summary>
    /// Carries a normal on to the next sample: the part of it square to the new direction, or a
    /// fresh one square to the direction and the world up (or right) when there is none.
    /// </summary>
    private static Vector3 Transport(Vector3 normal, Vector3 direction)
    {
        Vector3 n = normal - direction * Vector3.Dot(normal, direction);
        if (n.sqrMagnitude < 1e-8f) n = Vector3.Cross(direction, Vector3.up);
        if (n.sqrMagnitude < 1e-8f) n = Vector3.Cross(direction, Vector3.right);
        return n.normalized;
    }

    /// <summary>
    /// Rings of widthDivisions + 1 vertices (relative to this object) around each sample, joined
    /// ring to ring; an inner wall for a tube with an inner radius; caps at both ends with cap.
    /// </summary>
    public virtual void DrawMesh(List<Vector3> curvePoints, float twist, float taper)
    {
        int rings = curvePoints.Count;
        int divisions = Math.Max(1, widthDivisions);
        int ringSize = divisions + 1;
        int walls = tube && innerRadius > 0f ? 2 : 1;

        verts = new Vector3[rings * ringSize * walls];
        uvs = new Vector2[verts.Length];
        meshNormals = new Vector3[verts.Length];
        normals = new Vector3[rings];
        tangents = new Vector3[rings];
        tris = new int[(rings - 1) * divisions * (doubleSided ? 12 : 6) * walls];
        int tIndex = 0;

        lastNormal = Vector3.zero;
        for (int j = 0; j < rings; j++)
        {
            float along = Along(j, rings);
            float vVal = distanceToPoint(j) * vRepeat + vOffset;
            tangents[j] = GetDirectionOfCurvePoint(j, spiral);
            normals[j] = lastNormal = Transport(lastNormal, tangents[j]);

            for (int wall = 0; wall < walls; wall++)
            {
                float r = (wall == 0 ? radius : innerRadius) * taperCurveCoefAtPoint(j) + taper * along;
                for (int i = 0; i <= divisions; i++)
                {
                    int index = (wall * rings + j) * ringSize + i;
                    Vector3 outward = Quaternion.AngleAxis(totalCurveAngle * i / divisions + edgeOffset + twist * along, tangents[j]) * normals[j];
                    verts[index] = curvePoints[j] - transform.position + outward * r;
                    meshNormals[index] = (wall == 0) != reverseNormals ? outward : -outward;
                    float u = uRepeat * i / divisions + uOffset;
                    uvs[index] = swapUV ? new Vector2(vVal, u) : new Vector2(u, vVal);
                }
            }
        }

        for (int wall = 0; wall < walls; wall++)
        {
            for (int j = 0; j < rings - 1; j++)
            {
                for (int i = 0; i < divisions; i++)
                {
                    int a = (wall * rings + j) * ringSize + i;
                    int c = a + ringSize;
                    if (wall == 0)
                    {
                        AddTriangle(tris, ref tIndex, a, c, c + 1);
                        AddTriangle(tris, ref tIndex, a, c + 1, a + 1);
                    }
                    else
                    {
                        AddTriangle(tris, ref tIndex, a, c + 1, c);
                        AddTriangle(tris, ref tIndex, a, a + 1, c + 1);
                    }
                }
            }
        }

        if (cap) AddCaps(divisions, ref tIndex, ref verts, ref uvs, ref tris);

        if (mf == null) mf = GetComponent<MeshFilter>();
        if (mf == null) mf = gameObject.AddComponent<MeshFilter>();
        if (mr == null) mr = GetComponent<MeshRenderer>();
        if (mr == null) mr = gameObject.AddComponent<MeshRenderer>();

        curveMesh = mf.mesh;
        curveMesh.Clear();
        curveMesh.vertices = verts;
        curveMesh.triangles = tris;
        curveMesh.uv = uvs;
        curveMesh.normals = meshNormals;
        curveMesh.RecalculateBounds();

        if (curveMat != null) mr.material = curveMat;

        if (createCollider)
        {
            if (mCollider == null) mCollider = GetComponent<MeshCollider>();
            if (mCollider == null) mCollider = gameObject.AddComponent<MeshCollider>();
            mCollider.sharedMesh = curveMesh;
        }
    }

    /// <summary>
    /// Closes both ends: a centre vertex at the first and at the last sample is appended to verts,
    /// uvs and meshNormals, and a fan joins it to the first and the last outer ring.
    /// </summary>
    protected void AddCaps(int widthDivisions, ref int tIndex, ref Vector3[] verts, ref Vector2[] uvs, ref int[] tris)
    {
        int rings = CurvePoints.Count;
        if (rings < 2) return;
        int ringSize = widthDivisions + 1;
        int start = verts.Length;
        int last = (rings - 1) * ringSize;

        Array.Resize(ref verts, start + 2);
        Array.Resize(ref uvs, start + 2);
        Array.Resize(ref meshNormals, start + 2);
        verts[start] = CurvePoints[0] - transform.position;
        verts[start + 1] = CurvePoints[rings - 1] - transform.position;
        uvs[start] = new Vector2(0.5f, 0f);
        uvs[start + 1] = new Vector2(0.5f, 1f);
        meshNormals[start] = -GetDirectionOfCurvePoint(0, spiral);
        meshNormals[start + 1] = GetDirectionOfCurvePoint(rings - 1, spiral);

        int needed = tIndex + widthDivisions * 2 * (doubleSided ? 6 : 3);
        if (tris.Length < needed) Array.Resize(ref tris, needed);
        for (int i = 0; i < widthDivisions; i++)
        {
            AddTriangle(tris, ref tIndex, start, i + 1, i);
            AddTriangle(tris, ref tIndex, start + 1, last + i, last + i + 1);
        }
    }

    /// <summary>
    /// reverseNormals turns the triangle round; doubleSided adds the back face.
    /// </summary>
    private void AddTriangle(int[] tris, ref int tIndex, int a, int b, int c)
    {
        if (reverseNormals)
        {
            int swap = b;
            b = c;
            c = swap;
        }
        tris[tIndex++] = a;
        tris[tIndex++] = b;
        tris[tIndex++] = c;
        if (doubleSided)
        {
            tris[tIndex++] = a;
            tris[tIndex++] = c;
            tris[tIndex++] = b;
        }
    }

    #endregion

    #region Queries

    /// <summary>
    /// The direction of the curve at sample i (of CurvePoints with spiral, else of the spline under
    /// it), from the sample before to the sample after.
    /// </summary>
    protected Vector3 GetDirectionOfCurvePoint(int i, bool spiral)
    {
        List<Vector3> points = spiral ? CurvePoints : basePoints;
        if (points.Count < 2) return Vector3.forward;
        int before = Math.Max(0, Math.Min(points.Count - 1, i - 1));
        int after = Math.Max(0, Math.Min(points.Count - 1, i + 1));
        if (before == after) return Vector3.forward;
        return (points[after] - points[before]).normalized;
    }

    protected float taperCurveCoefAtPoint(int i)
    {
        return taperCurve.Evaluate(Along(i, CurvePoints.Count));
    }

    /// <summary>
    /// The length along the curve from its start to sample i.
    /// </summary>
    public float distanceToPoint(int i)
    {
        if (distances.Count == 0) return 0f;
        return distances[Math.Max(0, Math.Min(distances.Count - 1, i))];
    }

    /// <summary>
    /// The point at the parameter a + (b - a) * t, counted in samples.
    /// </summary>
    public Vector3 GetCurveLerp(float a, float b, float t)
    {
        EnsurePoints();
        if (CurvePoints.Count == 0) return transform.position;
        float f = Mathf.Lerp(a, b, t) * (CurvePoints.Count - 1);
        int i = Math.Max(0, Math.Min(CurvePoints.Count - 2, (int)f));
        if (CurvePoints.Count == 1) return CurvePoints[0];
        return Vector3.Lerp(CurvePoints[i], CurvePoints[i + 1], f - i);
    }

    /// <summary>
    /// The point at the parameter a + (b - a) * t, counted in length along the curve.
    /// </summary>
    public Vector3 GetCurveLengthDistributedLerp(float a, float b, float t)
    {
        EnsurePoints();
        if (CurvePoints.Count == 0) return transform.position;
        float d = Mathf.Lerp(a, b, t) * TotalDistance;
        for (int i = 1; i < CurvePoints.Count; i++)
        {
            if (distances[i] >= d)
            {
                float span = distances[i] - distances[i - 1];
                return Vector3.Lerp(CurvePoints[i - 1], CurvePoints[i], span > 0f ? (d - distances[i - 1]) / span : 0f);
            }
        }
        return CurvePoints[CurvePoints.Count - 1];
    }

    /// <summary>
    /// The curve's normal at the parameter t, carried sample by sample from the start.
    /// </summary>
    public Vector3 GetNormalRecursive(float t)
    {
        EnsurePoints();
        int index = (int)Mathf.Round(Math.Clamp(t, 0f, 1f) * Math.Max(0, CurvePoints.Count - 1));
        Vector3 normal = Vector3.zero;
        for (int j = 0; j <= index; j++)
            normal = Transport(normal, GetDirectionOfCurvePoint(j, true));
        return normal;
    }

    /// <summary>
    /// How far the surface is from the curve at the parameter t.
    /// </summary>
    public float GetSurfaceDistance(float t)
    {
        return radius * taperCurve.Evaluate(t) + taper * t;
    }

    private void EnsurePoints()
    {
        if (CurvePoints.Count == 0 && curveControlPoints.Count > 0) SamplePoints();
    }

    #endregion

    #region Save

    /// <summary>
    /// The control points (local positions as "x y z" strings) and the taper curve.
    /// </summary>
    public virtual JSONObject SaveCurve()
    {
        JSONObject o = JSONObject.Create();
        JSONObject points = JSONObject.Create();
        foreach (GameObject point in curveControlPoints)
        {
            Vector3 p = point.transform.localPosition;
            points.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", p.x, p.y, p.z));
        }
        o.AddField("points", points);
        o.AddField("taperCurve", JSONTemplates.FromAnimationCurve(taperCurve));
        return o;
    }

    public virtual void LoadCurve(JSONObject curveJSON, bool clearPointsFirst = true, bool loadPointsFromSave = true)
    {
        if (clearPointsFirst) Clear(true);

        if (loadPointsFromSave && curveJSON.HasField("points"))
        {
            foreach (JSONObject point in curveJSON.GetField("points").list)
            {
                string[] xyz = point.str.Split(' ');
                AddControlPoint(false);
                curveControlPoints[curveControlPoints.Count - 1].transform.localPosition = new Vector3(
                    float.Parse(xyz[0], CultureInfo.InvariantCulture),
                    float.Parse(xyz[1], CultureInfo.InvariantCulture),
                    float.Parse(xyz[2], CultureInfo.InvariantCulture));
            }
        }

        if (curveJSON.HasField("taperCurve"))
            taperCurve = JSONTemplates.ToAnimationCurve(curveJSON.GetField("taperCurve"));

        UpdateCurve();
    }

    #endregion
}
