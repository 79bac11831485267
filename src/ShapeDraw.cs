/*
 * ShapeDraw builds a mesh one row of points at a time. Each DrawShape call appends the row's
 * vertices, UVs, tangents and normals to growing arrays. It then adds triangles that link the row
 * to the row before, or that fold the row onto itself when it is the first row. After each call
 * the whole mesh is rebuilt from those arrays, the renderer gets shapeMat, and an optional
 * MeshCollider is refreshed. Clear must run before a new shape, so that the first row starts at
 * index 0 and the normal and tangent arrays exist.
 */
using UnityEngine;

public class ShapeDraw : MonoBehaviour
{
	
	/// <summary>
	/// The mesh.
	/// </summary>
	Mesh shapeMesh;
	
	/// <summary>
	/// The material.
	/// </summary>
	public Material shapeMat;
	
	/// <summary>
	/// The mesh vertices.
	/// </summary>
	public Vector3[] shapeVertices = new Vector3[0];
	
	/// <summary>
	/// The mesh UV.
	/// </summary>
	Vector2[] shapeUV = new Vector2[0];
	
	/// <summary>
	/// The mesh triangles.
	/// </summary>
	public int[] shapeTriangles = new int[0];
	
	/// <summary>
	/// Swaps which UV axis takes the running vertex index and which takes the column within the
	/// row.
	/// </summary>
	public bool swapUV = false;
	
	/// <summary>
	/// The mesh filter.
	/// </summary>
	MeshFilter mf;
	
	/// <summary>
	/// The mesh renderer.
	/// </summary>
    MeshRenderer mr;

	/// <summary>
	/// Found or added only when createCollider is set.
	/// </summary>
	MeshCollider mCollider;
	
	/// <summary>
	/// The do double sided mesh.
	/// </summary>
	public bool doubleSidedMesh = false;
	
	/// <summary>
	/// Choose if you want your Normals Facing In our out
	/// </summary>
	public bool reverseNormals = false;

	public bool createCollider = false;
	
	/// <summary>
	/// The normals of drawn shape 
	/// </summary>
	public Vector3[] Normals;

	/// <summary>
	/// The tangents drawn.
	/// </summary>
	public Vector3[] Tangents;
	
	/// <summary>
	/// Gets the mesh renderer.
	/// </summary>
	/// <value>
	/// The mesh renderer.
	/// </value>
	public MeshRenderer meshRenderer
	{
		get 
		{
			return mr;
		}
	}
	
	/// <summary>
	/// The n cols.
	/// </summary>
	public int nCols;
	
	/// <summary>
	/// Scratch corner indices for the current cell, overwritten on every loop step.
	/// </summary>
	private int a;
	private int b;
	private int c;
	private int d;
	
	public void DrawShape(Vector3[] points, bool firstRow)
	{
		int pointsLength = points.Length;
		// Triangle indices reserved: 3 per point for the first row and 6 per point for later rows,
		// doubled when double-sided; e.g. a later row of 10 points reserves 60, or 120
		// double-sided.
		int vertCount = pointsLength * (firstRow ? 3 : 6);
		if(doubleSidedMesh)
		vertCount *= 2;

		// The old lengths mark where this row's vertices and triangle indices begin.
		int lastShapeVertextLength = shapeVertices.Length;
		int lastShapeTriangleLength = shapeTriangles.Length;


		System.Array.Resize(ref shapeVertices, shapeVertices.Length + pointsLength);
		System.Array.Resize(ref shapeUV, shapeUV.Length + pointsLength);
		System.Array.Resize(ref shapeTriangles, shapeTriangles.Length + vertCount);		
		// Reads Normals.Length and Tangents.Length, so both must already be arrays, as Clear
		// leaves them.
		System.Array.Resize(ref Normals, Normals.Length + pointsLength);
		System.Array.Resize(ref Tangents, Tangents.Length + pointsLength);
	
		
		int pos = 0;

		// Each row's frame starts over from right and up.
		Vector3 tanPrev = Vector3.right;
		Vector3 normPrev = Vector3.up;
		for(int i = 0; i < pointsLength;i++)
		{
			pos = lastShapeVertextLength + i;
			
			// u divides pos, the index across all rows, by the row length minus one, so u keeps
			// growing on later rows; e.g. in the second row of 5 points, i = 2 gives pos 7, u =
			// 7/4 = 1.75, and v = 2/(nCols+1).
			if(swapUV)
			shapeUV[pos] = new Vector2(i/(float)(nCols+1),(pos)/(pointsLength-1f));
			else
			shapeUV[pos] = new Vector2((pos)/(pointsLength-1f),i/(float)(nCols+1));
 			
			
			shapeVertices[pos] = points[i];

			// The tangent points from two points ahead back to this one, while the last two points
			// look two back instead; a row therefore needs at least 3 points, or points[i-2] is
			// out of range.
			if(i + 2 >= points.Length)
			{
				Tangents[pos] = points[i] - points[i-2];
			}
			else
			{
				Tangents[pos] = -(points[i+2] - points[i]);
			}
 
			// The previous normal is rotated by the angle between the previous and current
			// tangents about their cross product, so it turns only as much as the row bends;
			// OrthoNormalize then makes it exactly perpendicular to the tangent.
			Vector3 binormal = Vector3.Cross(Tangents[pos], tanPrev);
            float theta = Mathf.Atan2(binormal.magnitude, Vector3.Dot(Tangents[pos], tanPrev)) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.AngleAxis(theta, binormal);
 			Vector3 normal = rotation* normPrev;
 			
 			
			Normals[pos] = normal.normalized; 			
 
 
			Vector3.OrthoNormalize(ref Tangents[pos],ref Normals[pos]);
			tanPrev = Tangents[pos];
			normPrev = Normals[pos];
		}
		


		
		if(firstRow)
		{
			// In the first row point i is paired with point i+half, folding the row in two; e.g. 4
			// points give half = 1, and the loop emits triangles (2,1,0) and (2,3,1).
			int half = (int)((pointsLength-1)/2);
			for(int i = lastShapeVertextLength; i < pointsLength/2f;i++)
			{
				
				a = i;
				b = i+half;
				c = i+1;
				d = i+half+1;	
				
				// Double-sided emits both windings over the same vertices, so both faces share one
				// set of normals.
				if(doubleSidedMesh)
				{
					// A cell's first triangle is emitted only while i is below start+half, and its
					// second is skipped on the first step.
					if(i < lastShapeVertextLength+half)
					{
						// Back of the Shape
						shapeTriangles[lastShapeTriangleLength++] = a;
						shapeTriangles[lastShapeTriangleLength++] = c;
						shapeTriangles[lastShapeTriangleLength++] = d;
					}
					if(i != lastShapeVertextLength )
					{
						shapeTriangles[lastShapeTriangleLength++] = a;
						shapeTriangles[lastShapeTriangleLength++] = d;
						shapeTriangles[lastShapeTriangleLength++] = b;
					}
					if(i < lastShapeVertextLength+half)
					{
						// Front of the Shape
						shapeTriangles[lastShapeTriangleLength++] = d;
						shapeTriangles[lastShapeTriangleLength++] = c;
						shapeTriangles[lastShapeTriangleLength++] = a;
					}
					if(i != lastShapeVertextLength )
					{
						shapeTriangles[lastShapeTriangleLength++] = b;
						shapeTriangles[lastShapeTriangleLength++] = d;
						shapeTriangles[lastShapeTriangleLength++] = a;
					}
					
				}		
				else if(reverseNormals)
				{
					// The default branch's winding reversed, which flips the side that faces out.
					if(i < lastShapeVertextLength+half)
					{
						// Back of the Shape
						shapeTriangles[lastShapeTriangleLength++] = a;
						shapeTriangles[lastShapeTriangleLength++] = c;
						shapeTriangles[lastShapeTriangleLength++] = d;
					}
					if(i != lastShapeVertextLength )
					{
						shapeTriangles[lastShapeTriangleLength++] = a;
						shapeTriangles[lastShapeTriangleLength++] = d;
						shapeTriangles[lastShapeTriangleLength++] = b;
					}
				}else
				{
					if(i < lastShapeVertextLength+half)
					{
						// Front of the Shape
						shapeTriangles[lastShapeTriangleLength++] = d;
						shapeTriangles[lastShapeTriangleLength++] = c;
						shapeTriangles[lastShapeTriangleLength++] = a;
					}
					if(i != lastShapeVertextLength )
					{
						shapeTriangles[lastShapeTriangleLength++] = b;
						shapeTriangles[lastShapeTriangleLength++] = d;
						shapeTriangles[lastShapeTriangleLength++] = a;
					}
				}
			}	
		}
		else
		{
			// Each cell joins vertices i and i+1 to the same columns of the previous row,
			// pointsLength back, so each row must have as many points as the row before.
			for(int i = lastShapeVertextLength; i < shapeVertices.Length-1;i++)
			{
				a = i;
				b = i+1;
				c = i - pointsLength;
				d = i-pointsLength+1;
				
				if(doubleSidedMesh)
				{
					shapeTriangles[lastShapeTriangleLength++] = a;
					shapeTriangles[lastShapeTriangleLength++] = c;
					shapeTriangles[lastShapeTriangleLength++] = d;
					shapeTriangles[lastShapeTriangleLength++] = a;
					shapeTriangles[lastShapeTriangleLength++] = d;
					shapeTriangles[lastShapeTriangleLength++] = b;
					shapeTriangles[lastShapeTriangleLength++] = b;
					shapeTriangles[lastShapeTriangleLength++] = d;
					shapeTriangles[lastShapeTriangleLength++] = a;
					shapeTriangles[lastShapeTriangleLength++] = d;
					shapeTriangles[lastShapeTriangleLength++] = c;
					shapeTriangles[lastShapeTriangleLength++] = a;
				}
				else if(reverseNormals)
				{
					shapeTriangles[lastShapeTriangleLength++] = a;
					shapeTriangles[lastShapeTriangleLength++] = c;
					shapeTriangles[lastShapeTriangleLength++] = d;
					shapeTriangles[lastShapeTriangleLength++] = a;
					shapeTriangles[lastShapeTriangleLength++] = d;
					shapeTriangles[lastShapeTriangleLength++] = b;	
				}
				else
				{
					shapeTriangles[lastShapeTriangleLength++] = b;
					shapeTriangles[lastShapeTriangleLength++] = d;
					shapeTriangles[lastShapeTriangleLength++] = a;
					shapeTriangles[lastShapeTriangleLength++] = d;
					shapeTriangles[lastShapeTriangleLength++] = c;
					shapeTriangles[lastShapeTriangleLength++] = a;
				}

			}	
		}

		
		if(mf == null)
			mf = gameObject.GetComponent<MeshFilter>();
		if(mf == null)
			mf = gameObject.AddComponent<MeshFilter>();
		// Reading mf.mesh gives this object its own mesh instance; clearing it first keeps the new
		// vertex array from being checked against the old triangles.
		shapeMesh = mf.mesh;
		shapeMesh.Clear();
		shapeMesh.vertices = shapeVertices;
		shapeMesh.triangles = shapeTriangles;
		shapeMesh.uv = shapeUV;
		
		if(mr == null)
			mr = gameObject.GetComponent<MeshRenderer>();
		if(mr == null)
			mr = gameObject.AddComponent<MeshRenderer>();
		if(createCollider)
		{
			if(mCollider == null)
			{
				mCollider = gameObject.GetComponent<MeshCollider>();
				if(mCollider == null)
				{
					mCollider = gameObject.AddComponent<MeshCollider>();
					mCollider.sharedMesh = mf.sharedMesh;
				}
			}
			// Setting sharedMesh to null and then back makes the collider rebuild from the changed
			// mesh.
			mCollider.sharedMesh = null;
			mCollider.sharedMesh = mf.sharedMesh;
		}
		
		mr.material = shapeMat;
		// Normals hold one entry per vertex, matching the vertex array; bounds are recalculated
		// because the vertices changed.
		shapeMesh.normals = Normals;
		shapeMesh.RecalculateBounds();
	}
	
	public void Clear()
	{
		// Only the arrays are reset; the mesh keeps its geometry until the next DrawShape.
		shapeVertices = new Vector3[0];
		shapeTriangles = new int[0];
		shapeUV = new Vector2[0];
		Normals = new Vector3[0];
		Tangents = new Vector3[0];
	}
	
}
