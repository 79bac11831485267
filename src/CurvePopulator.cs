/*
 * Positions a list of transforms along a CurveObject and can turn them to face along the curve's
 * normal. Six lists are kept index-aligned with placedObjects: AddObject appends an entry to each
 * and RemoveObject removes the same index from each, and UpdatePlacement relies on that alignment.
 * While updatePlacement is on, UpdatePlacement is registered on the curve's UpdateAdditions
 * delegate, so the curve triggers repositioning. Each object gets a parameter from 0 to 1, either
 * spaced evenly or read from objectPlacement.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurvePopulator : MonoBehaviour {


	public CurveObject placementCurve;

	public List<Transform> placedObjects = new List<Transform>();

	public List<float> objectPlacement = new List<float>();
	public List<Vector3> objectPlacementOffset = new List<Vector3>();

	[SerializeField]
	public bool placeEvenly = true;
	public bool placeOnEnds = true;
	public bool lengthPlacement = true;
	public bool aroundCurve;
	/// <summary>
	/// Angles in radians, fed to Cos and Sin to offset an object in the XZ plane; read only when
	/// aroundCurve is set.
	/// </summary>
	public List<float> angleAroundCurve = new List<float>();
	public List<float> distanceFromCurve = new List<float>();

	public bool onSurface;
	[SerializeField]
	public bool orientObjects;
	public bool useOrientationOffsets;
	public Vector3 universalOrientationOffset;
	[SerializeField]
	public bool _updatePlacement = true;
	public List<Vector3> orientationOffsets = new List<Vector3>();

	public bool ShowListOfObjects;

	public bool updatePlacement
	{
		get { return _updatePlacement; }
		// The subscription changes only when the value changes; with no curve assigned only the
		// flag is stored, and Awake subscribes from it later.
		set
		{
			if (_updatePlacement != value)
			{
				if (placementCurve)
				{
					if (_updatePlacement)
					{
						placementCurve.UpdateAdditions -= UpdatePlacement;
					} else
					{
						// Removing before adding keeps UpdatePlacement registered at most once,
						// since removing an absent handler does nothing; Awake repeats this
						// pattern for the same reason.
						if (placementCurve.UpdateAdditions != null)
							placementCurve.UpdateAdditions -= UpdatePlacement;
						placementCurve.UpdateAdditions += UpdatePlacement;
					}


				}
				_updatePlacement = value;
			}
		}
	}

	protected virtual void Awake ()
	{
		if (!placementCurve)
		{
			placementCurve = GetComponent<CurveObject> ();
		}

		if (!placementCurve)
		{
			return;
		}

		if (placementCurve.UpdateAdditions != null)
			placementCurve.UpdateAdditions -= UpdatePlacement;

		if (updatePlacement)
			placementCurve.UpdateAdditions += UpdatePlacement;
	}

	public virtual void UpdatePlacement ()
	{
		// Example: five objects with placeOnEnds give a step of 1/4 and parameters 0, 0.25, 0.5,
		// 0.75, 1; without it the step is 1/6 and parameters run 1/6 to 5/6, leaving both curve
		// ends empty.
		float toAdd = 1.0f / System.Math.Max (1, placedObjects.Count - 1 + (placeOnEnds ? 0 : 2));
		for (int i = 0; i < placedObjects.Count; i++)
		{
			float objectPlacementPercent = placeEvenly ? (i + (placeOnEnds ? 0 : 1)) * toAdd : objectPlacement [i];
			UpdatePlacement (i, objectPlacementPercent);
		}
	}

	/// <summary>
	/// Position is the curve point at the parameter, by arc length when lengthPlacement is set or
	/// by raw curve parameter otherwise, plus the object's offset. With aroundCurve, angle 0 and
	/// distance 2 move the object +2 on x and angle π/2 moves it +2 on z; onSurface widens that
	/// radius by the curve's surface distance.
	/// </summary>
	public virtual void UpdatePlacement (int i, float percent)
	{
		if (aroundCurve)
		{
			placedObjects [i].position = (lengthPlacement ? placementCurve.GetCurveLengthDistributedLerp (0.0f, 1.0f, percent) : placementCurve.GetCurveLerp (0.0f, 1.0f, percent))
										 + new Vector3 (Mathf.Cos (angleAroundCurve [i]), 0.0f, Mathf.Sin (angleAroundCurve [i]))
										 * (distanceFromCurve [i] + (onSurface ? placementCurve.GetSurfaceDistance (percent) : 0.0f)) + objectPlacementOffset [i];
		} else
		{
			placedObjects [i].position = lengthPlacement ? placementCurve.GetCurveLengthDistributedLerp (0.0f, 1.0f, percent) + objectPlacementOffset [i] 
											: placementCurve.GetCurveLerp (0.0f, 1.0f, percent) + objectPlacementOffset [i];
		}
		// Rotation looks along the curve normal at the parameter, then applies the object's own
		// Euler offset or the shared one.
		if (orientObjects)
		{
			if (useOrientationOffsets)
			{
				placedObjects [i].rotation = Quaternion.LookRotation (placementCurve.GetNormalRecursive (percent).normalized) * Quaternion.Euler (orientationOffsets [i]);
			} else
			{
				placedObjects [i].rotation = Quaternion.LookRotation (placementCurve.GetNormalRecursive (percent).normalized) * Quaternion.Euler (universalOrientationOffset);
			}
		}
	}

	public void SetObjectPlacementAsEven ()
	{
		for (int i = 0; i < placedObjects.Count; i++)
		{
			// Evenly spaced including both ends, e.g. three objects get 0, 0.5 and 1; this fills
			// objectPlacement only and leaves placeEvenly unchanged.
			objectPlacement [i] = i * (1.0f / System.Math.Max (1, placedObjects.Count - 1));
		}
	}

	public void SetObjectOrientationAsUniversal ()
	{
		for (int i = 0; i < placedObjects.Count; i++)
		{
			orientationOffsets [i] = universalOrientationOffset;
		}
	}

	/// <summary>
	/// Allows you to add an object to the curve
	/// </summary>
	/// <returns>The index of the added object.</returns>
	/// <param name="AddedObject">Added object, the transform of the object you are adding.</param>
	public int AddObject (Transform AddedObject)
	{
		return AddObject (AddedObject, true);
	}

	/// <summary>
	/// Adds an object to the curve.
	/// </summary>
	/// <returns>The index of the added object.</returns>
	/// <param name="AddedObject">Added object, the transform of the object you are adding.</param>
	/// <param name="parentObject"><c>true</c> If the curve should become the parent of the transform.</param>
	public int AddObject (Transform AddedObject, bool parentObject)
	{
		if (parentObject)
			AddedObject.parent = this.transform;
		// The new index is the count before adding; the matching entries in the other lists start
		// at zero.
		int index = placedObjects.Count;

		placedObjects.Add (AddedObject);
		objectPlacement.Add (0.0f);
		angleAroundCurve.Add (0.0f);
		distanceFromCurve.Add (0.0f);
		orientationOffsets.Add (Vector3.zero);
		objectPlacementOffset.Add (Vector3.zero);

		return index;
	}

	/// <summary>
	/// Removes the object.
	/// </summary>
	/// <param name="toRemove">To remove.</param>
	/// <param name="destroy">If set to <c>true</c> destroy.</param>
	public void RemoveObject (Transform toRemove, bool destroy = false)
	{
		// An unknown transform gives index -1, which makes the list indexer in the overload below
		// throw.
		int index = placedObjects.IndexOf (toRemove);
		RemoveObject (index, destroy);
	}

	/// <summary>
	/// Removes the object.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="destroy">If set to <c>true</c> destroy.</param>
	public void RemoveObject (int index, bool destroy = false)
	{
		Transform toRemove = placedObjects [index];

		// Detaches the object only if this transform is its parent, leaving other parents
		// untouched.
		if (placedObjects [index].parent == this.transform)
			placedObjects [index].parent = null;

		placedObjects.RemoveAt (index);
		objectPlacement.RemoveAt (index);
		angleAroundCurve.RemoveAt (index);
		distanceFromCurve.RemoveAt (index);
		orientationOffsets.RemoveAt (index);
		objectPlacementOffset.RemoveAt (index);

		if (destroy)
			Destroy (toRemove.gameObject);
	}

	/// <summary>
	/// Populates the curve with provided game objects.
	/// </summary>
	/// <param name="toPlace">The array of objects you wish to populate the curve with.</param>
	public void PopulateCurveWith (GameObject[] toPlace)
	{
		foreach (var gameObject in toPlace)
		{
			// Each object is parented here, then even spacing is written for all objects,
			// including ones added earlier.
			AddObject (gameObject.transform);
		}
		SetObjectPlacementAsEven ();
	}

	/// <summary>
	/// Populates the curve with the provided game object.
	/// </summary>
	/// <param name="toPlace">The game object you wish to duplicate.</param>
	/// <param name="numberOfDuplicates">The number of times you wish to duplicate the object.</param>
	public void PopulateCurveWith (GameObject toPlace, int numberOfDuplicates)
	{
		for (int i = 0; i < numberOfDuplicates; i++)
		{
			AddObject (((GameObject)Instantiate (toPlace)).transform);
		}
		SetObjectPlacementAsEven ();
	}

	public string Save() {
		JSONObject jsonPopulator = JSONObject.Create ();

		return jsonPopulator.Print (false);
	}

	public void Load (string loadString) {

	}

}
