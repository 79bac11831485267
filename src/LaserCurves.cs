/*
 * Shapes myCurve as a beam between two points. SetPositions is the entry point. EVEN_STRETCH
 * writes the ends into control points 0 and 2 and keeps point 1 halfway between them. SIN_WAVE and
 * SPIRAL store startPoint and endPoint and lay frequency points between them, pushed sideways by
 * amount times the sine of each point's index, and for SPIRAL also its cosine.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LaserCurves : MonoBehaviour
{

	public CurveObject myCurve;

	public Vector3 startPoint;
	public Vector3 endPoint;

	public eLaserCurveBehviour curveBehaviour;

	Vector3 direction;
	Vector3 point;
	public int frequency = 10;
	public float amount = 10.0f;

	public float TMPDistance = 20;

	public void UpdateMyCurve()
	{
		switch (curveBehaviour)
		{
			case eLaserCurveBehviour.EVEN_STRETCH:
			{
				// Needs at least three control points.
				myCurve.curveControlPoints[1].transform.position = Vector3.Lerp(myCurve.curveControlPoints[0].transform.position, myCurve.curveControlPoints[2].transform.position, 0.5f);
				break;
			}
			case eLaserCurveBehviour.SIN_WAVE:
			{
				SetupLaserDirection();

				for (int i = 0; i < frequency; i++)
				{
					// Runs from endPoint to startPoint; frequency 10 gives steps of 1/9. Sin(i)
					// takes the index in radians, so the phase moves one radian per point.
					float percent = i * (1.0f / (frequency - 1.0f));
					point = Vector3.Lerp(endPoint, startPoint, percent);
					// The cross product with up gives a horizontal sideways axis; for a vertical
					// beam it is zero, so no offset is added.
					point += Vector3.Cross(Vector3.up, direction).normalized * Mathf.Sin(i) * amount;
					CurvePointPlaceAssurance(i);
				}

				break;
			}
			case eLaserCurveBehviour.SPIRAL:
			{
				SetupLaserDirection();

				for (int i = 0; i < frequency; i++)
				{
					float percent = i * (1.0f / (frequency - 1.0f));
					point = Vector3.Lerp(endPoint, startPoint, percent);
					point += Vector3.Cross(Vector3.up, direction).normalized * Mathf.Sin(i) * amount;
					point += Vector3.Cross(Vector3.forward, direction).normalized * Mathf.Cos(i) * amount;
					CurvePointPlaceAssurance(i);
				}

				break;
			}
		}

		myCurve.UpdateCurve();
	}

	public void SetupLaserDirection()
	{
		direction = (startPoint - endPoint);
		direction.Normalize();
	}

	public void CurvePointPlaceAssurance(int pointN)
	{
		// Points past the end are appended; existing points beyond frequency stay where they were.
		if (pointN >= myCurve.curveControlPoints.Count)
		{
			myCurve.AddControlPoint(point, false);
		} else
		{
			myCurve.curveControlPoints[pointN].transform.position = point;
		}
	}

	public void SetPositions(Vector3 start, Vector3 end)
	{
		if (myCurve == null)
			return;
		if (curveBehaviour == eLaserCurveBehviour.EVEN_STRETCH)
		{
			myCurve.curveControlPoints[0].transform.position = start;
			myCurve.curveControlPoints[2].transform.position = end;
		} else
		{
			startPoint = start;
			endPoint = end;
		}
		UpdateMyCurve();
	}

	public enum eLaserCurveBehviour { INVALID, EVEN_STRETCH, SIN_WAVE, SPIRAL };

}
