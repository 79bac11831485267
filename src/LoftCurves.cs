/*
 * Builds a mesh by stitching consecutive curves in curvesToLoft. CreateShapeMeshFromCurves samples
 * curves at curveSamples + 1 arc-length positions and hands one row per neighbouring pair to
 * DrawShape. DrawShape appends that row's vertices, UVs, normals, tangents and triangle indices to
 * the member arrays, then re-uploads the whole mesh. Row 0 holds both the first and second curve's
 * samples; each later row holds only the next curve's and joins the previous row's vertices, so
 * rows must follow Clear in order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Use curve data to create a mesh
/// </summary>
[ExecuteInEditMode]
public class LoftCurves : MonoBehaviour
{
	public List<CurveObject> curvesToLoft;

	public bool updateLoft = true;
	public int curveSamples = 10;
	public Vector3[] shapeVertices = new Vector3[0];
	Vector2[] shapeUV = new Vector2[0];
	public int[] shapeTriangles = new int[0];

	private Mesh shapeMesh;
	public Material shapeMat;
	public bool swapUV;

	MeshFilter mf;
	MeshRenderer mr;
	MeshCollider mCollider;

	public bool doubleSidedMesh;
	public bool reverseNormals;
	public bool createCollider;
	public bool worldSpaceUVs;

	public float URepeat = 1.0f;
	public float VRepeat = 1.0f;

	public Vector3[] Normals;
	public Vector3[] Tangents;
	public System.Action ShapeMeshAdditions;

	public Semaphore impulseSemaphore = new Semaphore (1, 1);
	public Transform impulseEmitter;

	public bool offsetPosition;

	int vertA;
	int vertB;
	int vertC;
	int vertD;

	List<Vector3> points = new List<Vector3>();

	void Awake()
	{
		foreach (var item in curvesToLoft)
		{
			item.UpdateCurve();
		}
		if (curvesToLoft.Count > 1)
			CreateShapeMeshFromCurves();
	}

	void ClearAdditions()
	{
	}

	void Update()
	{
		if (updateLoft)
		{
			if (curvesToLoft.Count > 1)
			{
				Clear();
				CreateShapeMeshFromCurves();
			}
		}
	}

	public void CreateShapeMeshFromCurves()
	{
		// k runs from 0 to curveSamples inclusive; 10 gives 11 samples at 0, 0.1 … 1.
		float toAdd = 1.0f / curveSamples;

		Clear();

		for (int i = 0; i < curvesToLoft.Count - 1; i++)
		{

			points.Clear();

			// Only the first pair needs the first curve's samples; later pairs reuse the previous
			// row already in shapeVertices.
			if (i == 0)
			{
				for (int k = 0; k <= curveSamples; k++)
				{
					points.Add(curvesToLoft[i].GetCurveLengthDistributedLerp(0, 1, toAdd * k));
				}
			}

			for (int k = 0; k <= curveSamples; k++)
			{
				points.Add(curvesToLoft[i + 1].GetCurveLengthDistributedLerp(0, 1, toAdd * k));
			}

			int j = 0;
			// Rewrites each sample in place as (pos.x − x, pos.y + y, pos.z − z), where pos is
			// this transform's position.
			for (; j < points.Count; j++) points[j] = transform.position - new Vector3(points[j].x, -points[j].y, points[j].z);

			DrawShape (points.ToArray (), i);





		}

		if (ShapeMeshAdditions != null)
			ShapeMeshAdditions ();
	}

	public void Clear()
	{

		// Emptied arrays make the next DrawShape append from index zero.
		shapeVertices = new Vector3[0];
		shapeTriangles = new int[0];
		shapeUV = new Vector2[0];

		Normals = new Vector3[0];
		Tangents = new Vector3[0];

		if (shapeMesh)
		{
			shapeMesh.Clear ();
		}

	}

	public void DrawShape(Vector3[] points, int row)
	{

		int l = points.Length;

		//can only detect first row as needing a bot seal
		int triSize = l * (row == 0 ? 3 : 6);

		if (doubleSidedMesh)
			triSize *= 2;

		int vertexSize = shapeVertices.Length;
		int triSizeSize = shapeTriangles.Length;

		System.Array.Resize(ref shapeVertices, shapeVertices.Length + l); //each points gets its opposite on the other side
		System.Array.Resize(ref shapeUV, shapeUV.Length + l);
		System.Array.Resize(ref shapeTriangles, shapeTriangles.Length + triSize);
		System.Array.Resize(ref Normals, Normals.Length + l);
		System.Array.Resize(ref Tangents, Tangents.Length + l);



		int vertexI;


		Vector3 lastTangent = Vector3.right;
		Vector3 lastNormal = Vector3.up;

		for (int i = 0; i < l; i++)
		{

			vertexI = vertexSize + i;

			if (worldSpaceUVs)
			{
				if (swapUV)
				{
					shapeUV[vertexI] = new Vector2(points[i].x, points[i].z);
				}
				else
				{
					shapeUV[vertexI] = new Vector2(points[i].z, points[i].x);
				}
			}
			else
			{
				// eh is the curve a vertex came from and eh2 its sample index. The denominator
				// equals curveSamples in both branches, e.g. (22−1)/2 = 10 for row 0, so the
				// along-curve coordinate runs 0 to 1 times the repeat. The other coordinate is eh
				// times the repeat times that curve's length up to the sample, which is its share
				// eh2/curveSamples of the curve's length, as the samples are spread by length.
				int eh = row == 0 ? (i > curveSamples ? row + 1 : row) : row + 1;
				int eh2 = i >= (curveSamples + 1) ? i - (curveSamples + 1) : i;
				int denominator = eh < 2 ? (points.Length - 1) / 2 : (points.Length - 1);
				if (swapUV)
				{
					shapeUV[vertexI] = new Vector2(eh2 * (1.0f / denominator) * URepeat, eh * VRepeat * curvesToLoft[eh].TotalDistance * eh2 / curveSamples);
				}
				else
				{
					shapeUV[vertexI] = new Vector2(eh * URepeat * curvesToLoft[eh].TotalDistance * eh2 / curveSamples, eh2 * (1.0f / denominator) * VRepeat);
				}
			}

			shapeVertices[vertexI] = points[i];
			// The tangent is the negated step to the sample two ahead; the last two points use the
			// step from two behind instead.
			if ((i + 2) >= points.Length)
			{
				Tangents[vertexI] = points[i] - points[i - 2];
			} else
			{
				Tangents[vertexI] = -(points[i + 2] - points[i]);
			}

			Vector3 cross = Vector3.Cross(Tangents[vertexI], lastTangent);
			// Rotates the previous normal by the angle between the previous and current tangent,
			// about their cross product, carrying the frame along from up and right;
			// OrthoNormalize then makes tangent and normal perpendicular.
			Vector3 normal = Quaternion.AngleAxis(Mathf.Atan2(cross.magnitude, Vector3.Dot(Tangents[vertexI], lastTangent)) * Mathf.Rad2Deg, cross) * lastNormal;

			Normals[vertexI] = normal.normalized;
			Vector3.OrthoNormalize(ref Tangents[vertexI], ref Normals[vertexI]);

			lastTangent = Tangents[vertexI];
			lastNormal = Normals[vertexI];
		}

		if (row == 0)
		{
			// The first curve's samples sit at 0…half and the second's at half+1…l−1. For sample
			// i, D = i+half+1 is its partner and B = i+half the partner's predecessor, so (A,C,D)
			// and (A,D,B) zigzag between the curves; at each range end, the triangle that would
			// leave the strip is skipped.
			int half = (int)((l - 1) / 2.0f);

			for (int i = vertexSize; i < l / 2.0f; i++)
			{
				vertA = i;
				vertB = i + half;
				vertC = i + 1;
				vertD = i + half + 1;

				// Double-sided output emits both windings and ignores reverseNormals; otherwise
				// A,C,D faces one way and D,C,A the other.
				if (doubleSidedMesh)
				{

					if (i < vertexSize + half)
					{

						shapeTriangles[triSizeSize++] = vertA;
						shapeTriangles[triSizeSize++] = vertC;
						shapeTriangles[triSizeSize++] = vertD;
					}

					if (i != vertexSize)
					{
						shapeTriangles[triSizeSize++] = vertA;
						shapeTriangles[triSizeSize++] = vertD;
						shapeTriangles[triSizeSize++] = vertB;
					}


					if (i < vertexSize + half)
					{

						shapeTriangles[triSizeSize++] = vertD;
						shapeTriangles[triSizeSize++] = vertC;
						shapeTriangles[triSizeSize++] = vertA;
					}

					if (i != vertexSize)
					{
						shapeTriangles[triSizeSize++] = vertB;
						shapeTriangles[triSizeSize++] = vertD;
						shapeTriangles[triSizeSize++] = vertA;
					}
				}
				else if (reverseNormals)
				{
					if (i < vertexSize + half)
					{

						shapeTriangles[triSizeSize++] = vertA;
						shapeTriangles[triSizeSize++] = vertC;
						shapeTriangles[triSizeSize++] = vertD;
					}

					if (i != vertexSize)
					{
						shapeTriangles[triSizeSize++] = vertA;
						shapeTriangles[triSizeSize++] = vertD;
						shapeTriangles[triSizeSize++] = vertB;
					}
				} else
				{
					if (i < vertexSize + half)
					{
						shapeTriangles[triSizeSize++] = vertD;
						shapeTriangles[triSizeSize++] = vertC;
						shapeTriangles[triSizeSize++] = vertA;
					}

					if (i != vertexSize)
					{
						shapeTriangles[triSizeSize++] = vertB;
						shapeTriangles[triSizeSize++] = vertD;
						shapeTriangles[triSizeSize++] = vertA;
					}

				}

			}
		}
		else
		{
			// A and B are neighbouring new samples, and C and D are the same positions one row (l)
			// back, giving two triangles per quad; the loop stops one short so B stays in range.
			for (int i = vertexSize; i < shapeVertices.Length - 1; i++)
			{
				vertA = i;
				vertB = i + 1;
				vertC = i - l;
				vertD = i - l + 1;

				if (doubleSidedMesh)
				{
					shapeTriangles[triSizeSize++] = vertA;
					shapeTriangles[triSizeSize++] = vertC;
					shapeTriangles[triSizeSize++] = vertD;

					shapeTriangles[triSizeSize++] = vertA;
					shapeTriangles[triSizeSize++] = vertD;
					shapeTriangles[triSizeSize++] = vertB;

					shapeTriangles[triSizeSize++] = vertB;
					shapeTriangles[triSizeSize++] = vertD;
					shapeTriangles[triSizeSize++] = vertA;

					shapeTriangles[triSizeSize++] = vertD;
					shapeTriangles[triSizeSize++] = vertC;
					shapeTriangles[triSizeSize++] = vertA;
				}
				else if (reverseNormals)
				{
					shapeTriangles[triSizeSize++] = vertA;
					shapeTriangles[triSizeSize++] = vertC;
					shapeTriangles[triSizeSize++] = vertD;

					shapeTriangles[triSizeSize++] = vertA;
					shapeTriangles[triSizeSize++] = vertD;
					shapeTriangles[triSizeSize++] = vertB;
				}
				else
				{
					shapeTriangles[triSizeSize++] = vertB;
					shapeTriangles[triSizeSize++] = vertD;
					shapeTriangles[triSizeSize++] = vertA;

					shapeTriangles[triSizeSize++] = vertD;
					shapeTriangles[triSizeSize++] = vertC;
					shapeTriangles[triSizeSize++] = vertA;
				}
			}
		}

		if (mf == null) { mf = gameObject.GetComponent<MeshFilter>(); }
		if (mf == null) { mf = gameObject.AddComponent<MeshFilter>(); }

		shapeMesh = mf.mesh;
		// Clearing first and setting vertices before triangles keeps Unity from rejecting indices
		// beyond the old vertex count.
		shapeMesh.Clear();

		shapeMesh.vertices = shapeVertices;
		shapeMesh.triangles = shapeTriangles;
		shapeMesh.uv = shapeUV;

		if (mr == null) { mr = gameObject.GetComponent<MeshRenderer>(); }
		if (mr == null) { mr = gameObject.AddComponent<MeshRenderer>(); }

		if (createCollider)
		{
			if (mCollider == null)
			{
				mCollider = gameObject.GetComponent<MeshCollider>();
				// If not retrieved, add a new
				if (mCollider == null)
				{
					mCollider = gameObject.AddComponent<MeshCollider>();
					mCollider.sharedMesh = mf.sharedMesh;
				}
			}

			// Nulling and then reassigning sharedMesh makes the collider rebuild from the changed
			// mesh.
			mCollider.sharedMesh = null;
			mCollider.sharedMesh = mf.sharedMesh;
		}

		mr.material = shapeMat;
		// Only Normals are assigned to the mesh; Tangents stay in the component's array.
		shapeMesh.normals = Normals;
		shapeMesh.RecalculateBounds();

	}


}
