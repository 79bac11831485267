/*
 * Builds a curved strip mesh along a CurveObject curve, plus a second copy of the strip turned 90
 * degrees around the curve so that the two strips cross. DrawMesh writes the first strip into the
 * inherited verts, uvs and meshNormals arrays and the second strip into the extra arrays. It then
 * copies the extras into the upper half of the inherited arrays before giving them to the mesh.
 * Arrays are kept between calls and reallocated only when their needed length changes. The
 * MeshFilter, MeshRenderer and optional MeshCollider are looked up or added on demand during each
 * draw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script expands upon the CurveObject's functionality, allowing the user to make a curvy sprite, 
/// Ex: M.U.G.E.N. health bar, Mortal Kombat t-rex's tail, Kirby 64's health bar.
/// For it to work with billboarding, you need a MeshRenderer.
/// </summary>

[ExecuteInEditMode]
public class CurveBillboard : CurveObject
{
    /// <summary>
    /// Per-vertex data for the second, perpendicular strip. They are kept as fields so repeated
    /// redraws reuse them, and they start empty so the first DrawMesh allocates them.
    /// </summary>
    protected Vector3[] extraVerts = new Vector3[0];
    protected Vector2[] extraUvs = new Vector2[0];
    protected int[] extraTris = new int[0];
    protected Vector3[] extraNormals = new Vector3[0];

    /// <summary>
    /// Makes a new GameObject with the given name and attaches this component; no points are set.
    /// </summary>
    public static CurveBillboard CreateCurve(string name = "CurveBillboardObject")
    {
        CurveBillboard c = new GameObject(name).AddComponent<CurveBillboard>();
        return c;
    }

    /// <summary>
    /// Same as above, then passes the points to CreatePoints. A call with only a name binds to the
    /// overload above.
    /// </summary>
    public static CurveBillboard CreateCurve(string name = "CurveBillboardObject", params Vector3[] points)
    {
        CurveBillboard c = CreateCurve(name);
        c.CreatePoints(points);
        return c;
    }




    /// <summary>
    /// Defers entirely to CurveObject.
    /// </summary>
    public override void UpdateCurve()
    {
        base.UpdateCurve();
    }




    public override void DrawMesh(List<Vector3> curvePoints, float twist, float taper)
    {
        // One ring of widthDivisions+1 vertices per curve point, for one strip; for example, 10
        // points and 4 divisions give 50 vertices.
        int v = curvePoints.Count * (widthDivisions + 1);
        int t = ((curvePoints.Count * (widthDivisions + 1)) * 6) * (doubleSided ? 2 : 1);
        if (cap)
        {
            t += (widthDivisions * 6) * (doubleSided ? 2 : 1);
        }

        int vIndex = 0, tIndex = 0;

        if (extraNormals.Length != v)
        {
            extraNormals = new Vector3[v];
        }

        if (extraVerts.Length != v)
        {
            extraVerts = new Vector3[v];
        }

        if (extraTris.Length != t)
        {
            extraTris = new int[t];
        }

        if (extraUvs.Length != v)
        {
            extraUvs = new Vector2[v];
        }

        // The combined arrays hold both strips, so v doubles (50 to 100) and t is recomputed from
        // the doubled count, then doubled again when both windings are written.
        v *= 2;
        t = v * 6;

        if (doubleSided)
        {
            t *= 2;
        }

        if (verts.Length != v)
        {
            verts = new Vector3[v];
        }

        if (uvs.Length != v)
        {
            uvs = new Vector2[v];
        }

        // normals and tangents are indexed per curve point j inside the loop below.
        if (normals.Length != curvePoints.Count)
        {
            normals = new Vector3[v];
        }

        if (meshNormals.Length != v)
        {
            meshNormals = new Vector3[v];
        }

        if (tangents.Length != curvePoints.Count)
        {
            tangents = new Vector3[v];
        }

        if (tris.Length != t)
        {
            tris = new int[t];
        }

        // The ring angle is spread across the divisions, so 180 degrees over 4 divisions gives
        // 45-degree steps; twist and taper then grow linearly with the point index.
        float angIncrease = totalCurveAngle / widthDivisions;
        float twistModifier = twist / curvePoints.Count;
        float taperModifier = taper / (curvePoints.Count - 2);
        Vector3 up = Vector3.up;
        // The starting frame uses right, which is perpendicular to the first direction and world
        // up; it seeds lastNormal for the first point.
        Vector3 forward = GetDirectionOfCurvePoint(0, spiral);
        Vector3 right = Vector3.Cross(forward, Vector3.up);
        normals[0] = right;
        lastNormal = normals[0];
        tangents[0] = forward;
        // Reading index Count-2 requires at least two curve points.
        normals[curvePoints.Count - 1] = normals[curvePoints.Count - 2];
        tangents[curvePoints.Count - 1] = tangents[curvePoints.Count - 2];

        float taperChange;

        for (int j = 0; j < curvePoints.Count; j++)
        {
            // The v texture coordinate follows the distance along the curve, scaled by vRepeat and
            // shifted by vOffset.
            float vVal = (distanceToPoint(j) * (((1f) * vRepeat))) + vOffset;

            taperChange = taperCurveCoefAtPoint(j);
            Vector3 curVertex = curvePoints[j] - transform.position;

            tangents[j] = forward = GetDirectionOfCurvePoint(j, spiral);

            // The previous normal is turned by the angle between the previous tangent (held in up)
            // and this one, about their common perpendicular. Atan2 of the cross magnitude and the
            // dot gives that angle, so the frame is carried along the bend instead of being
            // rebuilt from world up.
            Vector3 tang = Vector3.Cross(up, forward);
            right = Quaternion.AngleAxis(Mathf.Atan2(tang.magnitude, Vector3.Dot(forward, up)) * Mathf.Rad2Deg, tang) * lastNormal;

            normals[j] = right.normalized;
            // Makes the normal unit length and perpendicular to the tangent before the ring is
            // built around it.
            Vector3.OrthoNormalize(ref tangents[j], ref normals[j]);

            for (int i = 0; i <= widthDivisions; i++)
            {
                // Each ring direction is the normal turned about the tangent by i steps, plus
                // edgeOffset, plus the twist accumulated for point j.
                meshNormals[vIndex] = Quaternion.AngleAxis(((angIncrease * i) + edgeOffset) + (twistModifier * j), tangents[j]) * normals[j];

                // Same direction turned a further 90 degrees, which gives the crossing strip.
                extraNormals[vIndex] = Quaternion.AngleAxis(((angIncrease * i) + (edgeOffset + 90)) + (twistModifier * j), tangents[j]) * normals[j];

                // The offset is the radius scaled by the taper curve, plus the linear taper for
                // point j.
                verts[vIndex] = curVertex + (meshNormals[vIndex]).normalized * ((taperChange * radius) + (taperModifier * j));
                extraVerts[vIndex] = curVertex + (extraNormals[vIndex]).normalized * ((taperChange * radius) + (taperModifier * j));

                if (!swapUV)
                {
                    // For example, with widthDivisions 4, uRepeat 1 and uOffset 0, u runs 0, 0.25,
                    // 0.5, 0.75, 1 across the ring.
                    uvs[vIndex] = new Vector2(i * (((1f) * uRepeat) / widthDivisions) + uOffset, vVal);
                    extraUvs[vIndex] = new Vector2(i * (((1f) * uRepeat) / widthDivisions) + uOffset, vVal);
                }

                else
                {
                    uvs[vIndex] = new Vector2(vVal, i * (((1f) * uRepeat) / widthDivisions) + uOffset);
                    extraUvs[vIndex] = new Vector2(vVal, i * (((1f) * uRepeat) / widthDivisions) + uOffset);
                }

                vIndex++;
            }

            // This point's tangent and normal become the reference for the next point's rotation.
            up = tangents[j];
            lastNormal = right;
        }

        int a;
        int b;
        int c;
        int d;

        // Quads for the first strip over indices below vIndex. For example, with widthDivisions 4,
        // i=0 gives a=0, b=1, c=4, d=5.
        for (int i = 0; i < vIndex - (widthDivisions) - 1; ++i)
        {
            a = i;
            b = (i + 1);
            c = ((i) + widthDivisions);
            d = ((i) + widthDivisions + 1);

            // Double-sided writes both windings so each face shows from either side; otherwise
            // reverseNormals picks a single winding.
            if (doubleSided)
            {
                tris[tIndex++] = a;
                tris[tIndex++] = c;
                tris[tIndex++] = d;
                tris[tIndex++] = a;
                tris[tIndex++] = d;
                tris[tIndex++] = b;

                tris[tIndex++] = b;
                tris[tIndex++] = d;
                tris[tIndex++] = a;
                tris[tIndex++] = d;
                tris[tIndex++] = c;
                tris[tIndex++] = a;
            }

            else
            {
                if (!reverseNormals)
                {
                    tris[tIndex++] = a;
                    tris[tIndex++] = c;
                    tris[tIndex++] = d;
                    tris[tIndex++] = a;
                    tris[tIndex++] = d;
                    tris[tIndex++] = b;
                }

                else
                {
                    tris[tIndex++] = b;
                    tris[tIndex++] = d;
                    tris[tIndex++] = a;
                    tris[tIndex++] = d;
                    tris[tIndex++] = c;
                    tris[tIndex++] = a;
                }
            }
        }

        // The second strip's indices start at vIndex, which is where the extra vertices land after
        // the copy below.
        for (int i = vIndex; i < ((vIndex - widthDivisions) * (2)) + 1; ++i)
        {
            a = i;
            b = (i + 1);
            c = ((i) + widthDivisions);
            d = ((i) + widthDivisions + 1);

            if (doubleSided)
            {
                tris[tIndex++] = a;
                tris[tIndex++] = c;
                tris[tIndex++] = d;
                tris[tIndex++] = a;
                tris[tIndex++] = d;
                tris[tIndex++] = b;

                tris[tIndex++] = b;
                tris[tIndex++] = d;
                tris[tIndex++] = a;
                tris[tIndex++] = d;
                tris[tIndex++] = c;
                tris[tIndex++] = a;
            }

            else
            {
                if (!reverseNormals)
                {
                    tris[tIndex++] = a;
                    tris[tIndex++] = c;
                    tris[tIndex++] = d;
                    tris[tIndex++] = a;
                    tris[tIndex++] = d;
                    tris[tIndex++] = b;
                }

                else
                {
                    tris[tIndex++] = b;
                    tris[tIndex++] = d;
                    tris[tIndex++] = a;
                    tris[tIndex++] = d;
                    tris[tIndex++] = c;
                    tris[tIndex++] = a;
                }
            }
        }

        if (cap)
        {
            // AddCaps appends its triangles after both strips, continuing from tIndex.
            AddCaps(widthDivisions, ref tIndex, ref verts, ref uvs, ref tris);
        }

        if (mf == null)
        {
            mf = this.gameObject.GetComponent<MeshFilter>();
        }

        if (mf == null)
        {
            mf = this.gameObject.AddComponent<MeshFilter>();
        }
 
        // Clearing first stops the new vertex array, whose size may differ, from clashing with the
        // old triangle indices.
        curveMesh = mf.mesh;
        curveMesh.Clear();
        // Copying at offset extraVerts.Length (equal to vIndex) fills the upper half of each
        // combined array, matching the second triangle loop. This must happen before the arrays
        // are assigned.
        extraVerts.CopyTo(verts, extraVerts.Length);
        extraNormals.CopyTo(meshNormals, extraNormals.Length);
        extraUvs.CopyTo(uvs, extraUvs.Length);
        // Vertices are set before triangles so every triangle index refers to an existing vertex.
        curveMesh.vertices = verts;
        curveMesh.triangles = tris;
        curveMesh.uv = uvs;

        if (mr == null)
        {
            mr = this.gameObject.GetComponent<MeshRenderer>();
        }

        if (mr == null)
        {
            mr = this.gameObject.AddComponent<MeshRenderer>();
        }

        if (createCollider)
        {
            if (mCollider == null)
            {
                mCollider = this.gameObject.GetComponent<MeshCollider>();
                if (mCollider == null)
                {
                    mCollider = this.gameObject.AddComponent<MeshCollider>();
                    mCollider.sharedMesh = mf.sharedMesh;
                }
            }

            // Clearing and then reassigning sharedMesh makes the collider rebuild from the changed
            // mesh.
            mCollider.sharedMesh = null;
            mCollider.sharedMesh = mf.sharedMesh;
        }

        if (curveMat != null)
        {
            mr.material = curveMat;
        }

        // Normals come from the computed ring directions rather than being recalculated, and the
        // bounds are refreshed for the new vertices.
        curveMesh.normals = meshNormals;
        curveMesh.RecalculateBounds();
    }
}
