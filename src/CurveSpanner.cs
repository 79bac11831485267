/*
 * Slides a shorter curve along the husk curve as a moving window. StartEffect creates or clears
 * newCurve and gives it control points in proportion to the husk's points. Each Update then
 * advances beginning by speed per second and places each control point at an arc-length position
 * on the husk, pushed out along the husk normal by spaceFromHusk.
 */
using UnityEngine;

public class CurveSpanner : MonoBehaviour
{

	public CurveObject husk;

	public CurveObject newCurve;

	public System.Func<Object, CurveObject> createSpannerCurve;

	public System.Action<CurveObject> customizeCurve;

	public float percentAssumed;
	public float beginning;

	public float speed = 0.1f;

	public float spaceFromHusk;

	public bool startReceeding;
	bool rewind;

	public bool loop = true;

	bool effectStarted;

	public bool includeUndo = true;
	public bool startOnAwake;

	void Awake()
	{
		if (startOnAwake)
			if (!effectStarted)
			StartEffect();
	}

	public void StartEffect()
	{
		if (startReceeding)
		{
			rewind = true;
		}

		husk.UpdateCurve();

		if (newCurve == null)
		{
			Debug.Log("creating new curve");
			if (createSpannerCurve != null)
			{
				newCurve = createSpannerCurve(null);
			} else
			{
				newCurve = CurveObject.CreateCurve ("CurveObject");
			}

			if (customizeCurve != null)
			{
				customizeCurve (newCurve);
			}

		} else
		{
			Debug.Log("clearing curve");
			newCurve.Clear(true);
		}

		// Example: 20 husk points with percentAssumed 0.25 add points until newCurve has 5.
		for (int i = newCurve.curveControlPoints.Count; i < husk.CurvePoints.Count * percentAssumed; i++)
		{

			newCurve.AddControlPoint(false);
		}
		newCurve.updateCurve = true;

		effectStarted = true;
	}

	public void Update()
	{
		UpdateCurve();
	}

	public void UpdateCurve()
	{
		if (effectStarted)
		{
			beginning += Time.deltaTime * speed * (rewind ? -1.0f : 1.0f);
			// Keeps beginning near -1 to 1: dropping below -1 adds 1, and reaching 1 flips its
			// sign.
			if (beginning < -1.0f)
			{
				beginning = 1.0f + beginning;
			} else if (beginning >= 1.0f)
			{
				beginning = -beginning;
			}
			// Points span percentAssumed of the husk; 0.25 over 5 points puts them 0.0625 apart.
			float percentPer = percentAssumed / (newCurve.curveControlPoints.Count - 1.0f);
			for (int i = 0; i < newCurve.curveControlPoints.Count; i++)
			{
				float beg = beginning + i * percentPer;
				// A single wrap brings the parameter into 0 to 1, e.g. -0.1 becomes 0.9.
				if (beg < 0)
				{
					beg = 1 + beg;
				} else if (beg > 1)
				{
					beg--;
				}
				newCurve.curveControlPoints[i].transform.position = husk.GetCurveLengthDistributedLerp(0, 1, beg)
																	+ husk.GetNormalRecursive(beg) * spaceFromHusk;
			}
			newCurve.UpdateCurve();
		}
	}

	public void EndEffect()
	{
		effectStarted = false;
		Destroy(newCurve.gameObject);
	}

}
