/*
 * Triangulator splits a simple polygon into triangles by ear clipping. Area picks the winding.
 * Triangulate then keeps cutting off a vertex whose triangle Snip accepts, and InsideTriangle
 * tests the remaining points against each candidate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
	private List<Vector2> m_points = new List<Vector2>();

	public Triangulator(Vector2[] points)
	{
		m_points = new List<Vector2>(points);
	}

	public int[] Triangulate()
	{
		List<int> indices = new List<int>();

		int n = m_points.Count;
		if (n < 3)
			return indices.ToArray();

		// V holds the indices of the remaining vertices. It is reversed when the signed area is
		// not positive, so the loop always walks counterclockwise with y pointing up.
		int[] V = new int[n];
		if (Area() > 0)
		{
			for (int v = 0; v < n; v++)
				V[v] = v;
		}
		else
		{
			for (int v = 0; v < n; v++)
				V[v] = (n - 1) - v;
		}

		int nv = n;

		int count = 2 * nv;
		int triangles = 0;
		for (int m = 0, v = nv - 1; nv > 2; )
		{
			// After 2*nv tries with no ear found, the indices gathered so far are returned, which
			// stops self-intersecting or degenerate input from looping forever.
			if ((count--) <= 0)
				return indices.ToArray();

			int u = v;
			if (nv <= u)
				u = 0;
			v = u + 1;
			if (nv <= v)
				v = 0;
			int w = v + 1;
			if (nv <= w)
				w = 0;

			if (Snip(u, v, w, nv, V))
			{
				int a, b, c, s, t;
				a = V[u];
				b = V[v];
				c = V[w];
				indices.Add(a);
				indices.Add(b);
				indices.Add(c);
				triangles++;
				for (s = v, t = v + 1; t < nv; s++, t++)
					V[s] = V[t];
				nv--;

				count = 2 * nv;
			}
		}

		// For the square (0,0),(1,0),(1,1),(0,1), the ears found are 3,0,1 and then 1,2,3. The
		// list is returned reversed as 3,2,1,1,0,3, which flips each triangle's winding.
		indices.Reverse();
		return indices.ToArray();
	}

	private float Area()
	{
		int n = m_points.Count;

		float A = 0.0f;
		for (int p = n - 1, q = 0; q < n; p = q++)
		{
			Vector2 pVal = m_points[p];
			Vector2 qVal = m_points[q];
			A += pVal.x * qVal.y - qVal.x * pVal.y;
		}
		return (A * 0.5f);
	}

	private bool Snip(int u, int v, int w, int n, int[] V)
	{
		int p;
		Vector2 A = m_points[V[u]];
		Vector2 B = m_points[V[v]];
		Vector2 C = m_points[V[w]];

		// A cross product below Mathf.Epsilon means a reflex or collinear corner, which cannot be
		// an ear.
		if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
			return false;

		for (p = 0; p < n; p++)
		{
			if ((p == u) || (p == v) || (p == w))
				continue;
			Vector2 P = m_points[V[p]];
			if (InsideTriangle(A, B, C, P))
				return false;
		}

		return true;
	}

	private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	{
		float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
		float cCROSSap, bCROSScp, aCROSSbp;

		ax = C.x - B.x; ay = C.y - B.y;
		bx = A.x - C.x; by = A.y - C.y;
		cx = B.x - A.x; cy = B.y - A.y;
		apx = P.x - A.x; apy = P.y - A.y;
		bpx = P.x - B.x; bpy = P.y - B.y;
		cpx = P.x - C.x; cpy = P.y - C.y;

		aCROSSbp = ax * bpy - ay * bpx;
		cCROSSap = cx * apy - cy * apx;
		bCROSScp = bx * cpy - by * cpx;

		// P counts as inside, even when it lies on an edge, if it is on the left of all three
		// edges of the counterclockwise triangle.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}
}
