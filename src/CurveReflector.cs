/*
 * Traces a ray from this transform's forward direction each physics step, follows its reflections
 * off colliders, and shows the path as a CurveObject or as a LineRenderer polyline. GetBounce does
 * one raycast and reflection; GetBounces chains these into the shared reflections list until a ray
 * misses, maxNBounces is reached or the length budget is spent. Curve mode needs curve to be
 * assigned or created by StartEffect before FixedUpdate runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurveReflector : MonoBehaviour
{
	/// <summary>
	/// When reflects is false the ray hit nothing and the other fields keep their defaults;
	/// otherwise direction is the outgoing reflected direction and distance is measured from the
	/// previous point.
	/// </summary>
	public class CurveReflectionData
	{
		public bool reflects;
		public Vector3 direction;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public GameObject hitThing;

		public override string ToString()
		{
			return string.Format("reflects: {0}, normal: {1}, point: {2}, distance: {3}, gameObjectHit: {4}"
				, reflects, direction, point, distance, hitThing != null ? hitThing.name : string.Empty);
		}


	}

	public CurveObject curve;

	public bool maskReflections = true;

	public float bounceLength = 1000;
	/// <summary>
	/// When set, bounceLength is one budget shared by all legs rather than a limit for each leg.
	/// </summary>
	public bool useBounceLengthForTotalLength = true;

	private CurveReflector.CurveReflectionData startBounce = new CurveReflectionData();

	public int maxNBounces = 20;
	public bool useCurve = true;
	public float curvature = 0.25f;

	/// <summary>
	/// Called with null to build the curve; without it a plain CurveObject is created.
	/// customizeCurve runs only on a newly created curve.
	/// </summary>
	public System.Func<Object, CurveObject> createReflectCurve;

	public System.Action<CurveObject> customizeCurve;

	/// <summary>
	/// GetBounces returns this same list, so each call overwrites what an earlier caller holds.
	/// </summary>
	protected List<CurveReflector.CurveReflectionData> reflections = new List<CurveReflector.CurveReflectionData>();
	public bool startOnAwake;
	public bool startOnEnable;

	public void Awake()
	{
		if (startOnAwake)
			StartEffect();
	}

	public void OnEnable()
	{
		if (startOnEnable)
			StartEffect();
	}

	public void StartEffect()
	{
		if (curve == null)
		{
			if (createReflectCurve != null)
			{
				curve = createReflectCurve(null);
			} else
			{
				curve = CurveObject.CreateCurve ("CurveObject");
			}

			if (customizeCurve != null)
			{
				customizeCurve (curve);
			}
		} else
		{
			curve.Clear (true);
		}
	}

	public void FixedUpdate()
	{
		startBounce.direction = transform.forward.normalized;
		startBounce.point = transform.position;
		startBounce.reflects = true;
		// After the insert, reflections[0] is the emitter, so each entry is a leg start and the
		// next entry is its end.
		List<CurveReflectionData> reflections = GetBounces(startBounce);
		reflections.Insert(0, startBounce);

		List<Vector3> reflectionPoints = new List<Vector3>();


		if (useCurve)
		{
			for (int i = 0; i < reflections.Count - 1; i++)
			{
				reflectionPoints.Add(reflections[i].point);
				// The final leg uses half of its start entry's stored distance, since the last
				// entry's point stays unset when that ray missed.
				float dist = reflections[i].distance / 2.0f;
				if (i != reflections.Count - 2)
					dist = Vector3.Distance(reflections[i].point, reflections[i + 1].point) / 2.0f;
				// Two inner points along the outgoing direction: curvature 0.25 on a 10-unit leg
				// (dist 5) puts them at 0.625 and 4.375 from the leg start.
				reflectionPoints.Add(reflections[i].point + reflections[i].direction * (curvature * 0.5f) * dist);
				reflectionPoints.Add(reflections[i].point + reflections[i].direction * (1 - curvature * 0.5f) * dist);
			}

			if (reflectionPoints.Count > 2)
			{

				// Extra control points are destroyed from the end, or missing ones are added at
				// their targets; existing points move only when the counts already match, so after
				// a resize they are updated on the next step.
				if (curve.curveControlPoints.Count != reflectionPoints.Count)
				{
					int dCount = reflectionPoints.Count - curve.curveControlPoints.Count;
					if (dCount < 0)
					{
						for (int i = curve.curveControlPoints.Count - 1; i >= reflectionPoints.Count; i--)
						{
							GameObject go = curve.curveControlPoints[i];
							curve.curveControlPoints.RemoveAt(i);
							DestroyImmediate(go);
						}
					}
					else if (dCount > 0)
					{
						for (int i = curve.curveControlPoints.Count; i < reflectionPoints.Count; i++)
						{
							curve.AddControlPoint(reflectionPoints[i], false);
						}
					}
				}
				else
				{
					for (int i = 0; i < reflectionPoints.Count; i++)
					{
						curve.curveControlPoints[i].transform.position = reflectionPoints[i];
					}
				}
				curve.UpdateCurve();
			}
		} else
		{
			// A ray that hit nothing has no point, so the line ends at the last hit.
			foreach (var item in reflections)
			{
				if (item.reflects)
					reflectionPoints.Add (item.point);
				Debug.Log (item.point);
			}
			if (reflectionPoints.Count > 1)
			{
				LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer> ();
				if (lineRenderer == null)
					lineRenderer = gameObject.AddComponent<LineRenderer> ();
				lineRenderer.enabled = true;
				lineRenderer.SetVertexCount (reflectionPoints.Count);
				for (int i = 0; i < reflectionPoints.Count; i++)
				{
					lineRenderer.SetPosition (i, reflectionPoints [i]);
				}
			}
		}
	}

	public CurveReflector.CurveReflectionData GetBounce(float segmentLength)
	{
		return GetBounce(startBounce, segmentLength);
	}

	public CurveReflector.CurveReflectionData GetBounce(CurveReflector.CurveReflectionData incomingBounceData, float segmentLength)
	{
		CurveReflector.CurveReflectionData bounceData = new CurveReflectionData();
		RaycastHit hit;
		if (Physics.Raycast(new Ray(incomingBounceData.point, incomingBounceData.direction), out hit, segmentLength))
		{
			bounceData.reflects = true;
			bounceData.direction = Vector3.Reflect(incomingBounceData.direction, hit.normal).normalized;
			bounceData.point = hit.point;
			bounceData.distance = Vector3.Distance(incomingBounceData.point, hit.point);
			bounceData.hitThing = hit.collider.gameObject;
			bounceData.normal = hit.normal;
		} else
		{
			bounceData.reflects = false;
		}

		return bounceData;
	}

	public List<CurveReflector.CurveReflectionData> GetBounces()
	{
		return GetBounces(this.startBounce);
	}

	public List<CurveReflector.CurveReflectionData> GetBounces(CurveReflector.CurveReflectionData incomingBounceData)
	{
		reflections.Clear();

		CurveReflectionData r = GetBounce(incomingBounceData, bounceLength);
		reflections.Add(r);


		float totalDistance = bounceLength;
		int totalReflections = 0;

		while (r.reflects)
		{
			// Example: bounceLength 1000 with a first hit at 300 leaves 700 for the next ray.
			if (useBounceLengthForTotalLength)
				totalDistance -= r.distance;

			r = GetBounce(r, totalDistance);
			reflections.Add(r);

			// The first cast is outside this count, so the list holds at most maxNBounces + 1
			// entries.
			++totalReflections;
			if (totalReflections >= maxNBounces)
				break;



		}

		return reflections;
	}

	public void ClearCurve()
	{
		if (curve != null)
		{
			Destroy(curve.gameObject);
			// Clearing the reference makes StartEffect create a new curve next time.
			curve = null;
		}
	}
}
