/*
 * Draws a graph that rises and falls across the classroom. It has a curve along the top, a filled
 * shape down to the floor, an arrow at the growing tip and sparks beneath it, with a hand model
 * posed near the chalkboard. StartEffect creates the sparks, takes the base location from the
 * classroom and calls StartGraph. StartGraph resets all graph state, places the hand and registers
 * UpdateGraph. UpdateGraph slides the tip toward nextPoint and calls CreateGraphPoint whenever the
 * tip arrives. OnEffectEnd restores alphas, clears the graph and destroys the sparks.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class InvisibleHandEffect : UpdatingSelfTimedEffect, ISoundProducer
{

	public InvisibleHandSpell spell;
	protected GameObject _handPrefab;
    private Material handMat;
	public ShapeDraw graph;
	public CurveObject graphCurve;
	public Transform graphArrow;
	public Transform graphSparks;
    /// <summary>
    /// Reaching a new point at or below this height plays a ping.
    /// </summary>
    public float floorThreshold = 0.3f;

    private float handHeight = 2.25f;
    private float handToChalkboardOffset = -0.8f;

    public float fadePercent = 0.7f;

	public Vector3 direction;
	public float distance = 1;

	/// <summary>
	/// Range of random point heights above the base.
	/// </summary>
	protected Vector2 graphRange = new Vector2 (0.1f, 3f);
	private Vector3 _baseLocation = Vector3.zero;

	private float lastPointTime;
	/// <summary>
	/// Time per segment in seconds of game time, not a share of the run; 10 points gives 0.1
	/// seconds.
	/// </summary>
	private float pointInterval;
	public int numberOfGraphPoints = 10;

	/// <summary>
	/// The last top point is the moving tip. Bottom points are the top points projected to height
	/// 0.
	/// </summary>
	protected List<Vector3> graphPointsTop = new List<Vector3>();
    protected List<Vector3> graphPointsBottom = new List<Vector3>();

	/// <summary>
	/// Zero means no target point is pending.
	/// </summary>
	private Vector3 nextPoint = Vector3.zero;

    private float startingLineAlpha = 1f;
    private float startingGraphAlpha = 0.8f;
    private float startingHandAlpha = 0.627451f;

	public GameObject handPrefab{
		get{
			// Creates a hand instance on first access; stays null if the manager or its prefab is
			// missing.
			if (_handPrefab == null && SpellPropsManager.instance!= null && SpellPropsManager.instance.invisibleHand!=null) {
				_handPrefab = Instantiate (SpellPropsManager.instance.invisibleHand);
			}
			return _handPrefab;
        }
    }

	public Vector3 baseLocation{
		get{
			return _baseLocation;
		}
	}

	public Vector3 basePointLocation{
		get{
			// Moves along the direction as the run progresses; for example, a distance of 5 at 40%
			// progress gives 2 units.
			return baseLocation + direction * distance * PercentComplete;
		}
	}

	public Vector3 basePointIncrement{
		get{
			// One graph step; for example, 5 / 10 = 0.5 units.
			return direction * distance * (1f / numberOfGraphPoints);
		}
	}

    public override void StartEffect()
    {
		if (graphArrow != null) {
			graphArrow.gameObject.SetActive (true);
		}
		// A new sparks object is made on every start and destroyed in OnEffectEnd.
		graphSparks = Instantiate (SpellPropsManager.instance.sparks) as Transform;

        if (spell != null && spell.MyTeacher != null)
        {
            _baseLocation = spell.MyTeacher.GetClassroom().transform.position;
        }
        StartGraph();
		base.StartEffect ();
	}

    public void StartGraph()
	{
        nextPoint = Vector3.zero;
        if (spell != null)
        {
            graph.transform.position = Vector3.zero;
            direction = spell.MyTeacher.GetClassroom().transform.forward;
            // Uses half the depth of the classroom collider.
            distance = spell.MyTeacher.GetClassroom().col.bounds.extents.z;
        }

        if (handPrefab != null)
		{
            // The material is fetched once, and its starting alpha is set on that first fetch.
            if(handMat == null)
            {
                handMat = handPrefab.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material;
                handMat.color = new Color(handMat.color.r, handMat.color.g, handMat.color.b, startingHandAlpha);
            }

			handPrefab.SetActive(true);
            handPrefab.transform.position = spell.MyTeacher.GetClassroom().transform.position + (Vector3.up * handHeight) + (spell.MyTeacher.GetClassroom().transform.forward * handToChalkboardOffset);
            // Aims at a chalkboard point two-thirds of the hand's height up, then turns 90 degrees
            // about the vertical axis.
            handPrefab.transform.LookAt(spell.MyTeacher.GetClassroom().chalkboard.transform.position + (Vector3.up * (handHeight / 1.5f)));
            handPrefab.transform.rotation = handPrefab.transform.rotation * Quaternion.AngleAxis(90f, new Vector3(0, 1, 0));
		}

        graphPointsTop.Clear();
        if (graph != null && graph.meshRenderer != null)
        {
            graph.meshRenderer.enabled = true;
            graph.Clear();
        }
        graphCurve.allowLineRenderer = false;
        graphCurve.meshDisplay = true;
        graphCurve.Clear(true);

        Color curveColor = graphCurve.curveMat.color;
        Color shapeColor = graph.shapeMat.color;

        curveColor = new Color(curveColor.r, curveColor.g, curveColor.b, startingLineAlpha);
        shapeColor = new Color(shapeColor.r, shapeColor.g, shapeColor.b, startingGraphAlpha);

        graphCurve.curveMat.color = curveColor;
        graph.shapeMat.color = shapeColor;

		pointInterval = 1f / numberOfGraphPoints;
		// The first point is made before the update is registered, so UpdateGraph always finds at
		// least two top points.
		CreateGraphPoint (true);
		ModifyEffectUpdate(UpdateGraph);
	}

	public void CreateGraphPoint(bool firstPoint = false){
		lastPointTime = Time.time;

        if (firstPoint)
        {
			graphPointsTop.Add( baseLocation
				+ Vector3.up * Random.Range (graphRange.x, graphRange.y)
			);
			// Duplicated so that both the tip and the point before it exist.
			graphPointsTop.Add (graphPointsTop[graphPointsTop.Count - 1]);
            // Three control points, because UpdateGraph indexes the last three.
            graphCurve.AddControlPoint (graphPointsTop[0], false);
			graphCurve.AddControlPoint (graphPointsTop[0], false);
			graphCurve.AddControlPoint (graphPointsTop[0], false);
            graphCurve.widthDivisions = 4;
            graphCurve.subdivisions = 2;
            graphCurve.radius = 0.05f;    
        }
        else
        {
            if (nextPoint != Vector3.zero)
            {
                // Four points at the reached spot; later updates move only the last two, so
                // earlier points stay fixed.
                graphCurve.AddControlPoint(nextPoint, false);
                graphCurve.AddControlPoint(nextPoint, false);
                graphCurve.AddControlPoint(nextPoint, false);
                graphCurve.AddControlPoint(nextPoint, false);
                graphPointsTop.Add(nextPoint);
            }
            if(nextPoint.y <= floorThreshold)
            {
                GetAudioSource().PlayOneShot(TeacherSoundManager.instance.trigPing);
            }
        }

        if (firstPoint)
        {
			// The first target is one step past the base. Later targets are one step past the
			// position for current progress.
			nextPoint = baseLocation + basePointIncrement + Vector3.up * Random.Range(graphRange.x, graphRange.y);
        }
        else
        {
			nextPoint = basePointLocation + basePointIncrement + Vector3.up * Random.Range(graphRange.x, graphRange.y);
        }
    }

	public void UpdateGraph(){
		// For example, 0.05 seconds elapsed with a 0.1-second interval gives 0.5.
		float pointPercent = (Time.time - lastPointTime) / pointInterval;

        graphPointsTop[graphPointsTop.Count - 1] = Vector3.Lerp(graphPointsTop[graphPointsTop.Count - 2], nextPoint, pointPercent);

		if (pointPercent >= 1f) {
			CreateGraphPoint ();
		}

		graphArrow.position = graphPointsTop [graphPointsTop.Count - 1];
		graphArrow.LookAt(nextPoint);

        // Top points come first, then their floor copies in the same order, so the shape fills
        // between the line and the floor; three tops give six points.
        Vector3[] allPoints = new Vector3[graphPointsTop.Count * 2];

		graphPointsBottom.Clear ();
		graphPointsTop.ForEach(t =>  graphPointsBottom.Add(new Vector3(t.x, 0, t.z)));
		graphPointsBottom.ToArray().CopyTo(allPoints, graphPointsTop.Count);
		graphPointsTop.ToArray().CopyTo(allPoints, 0);

        graph.Clear();
        // Sparks sit on the floor under the tip.
        graphSparks.position = graphPointsBottom[graphPointsTop.Count - 1];

        if (PercentComplete > fadePercent)
        {
            Color curveColor = graphCurve.curveMat.color;
            Color shapeColor = graph.shapeMat.color;

            // Each alpha moves from its start value toward 0; for example, with fadePercent at 0.7
            // and progress at 0.85, the hand reaches about 0.31.
            handMat.color = new Color(handMat.color.r, handMat.color.g, handMat.color.b, Mathf.Lerp(startingHandAlpha, 0f, (PercentComplete - fadePercent) / (1f - fadePercent)));
            curveColor = new Color(curveColor.r, curveColor.g, curveColor.b, Mathf.Lerp(startingLineAlpha, 0f, (PercentComplete - fadePercent) / (1f - fadePercent)));
            shapeColor = new Color(shapeColor.r, shapeColor.g, shapeColor.b, Mathf.Lerp(startingGraphAlpha, 0f, (PercentComplete - fadePercent) / (1f - fadePercent)));

            graphCurve.curveMat.color = curveColor;
            graph.shapeMat.color = shapeColor;
        }

        graph.DrawShape(allPoints, true);

        // Same tail handling as at creation: the last point follows the tip, and the one before it
        // stays at the midpoint.
        graphCurve.curveControlPoints[graphCurve.curveControlPoints.Count - 1].transform.position = graphPointsTop[graphPointsTop.Count - 1];
        graphCurve.curveControlPoints[graphCurve.curveControlPoints.Count - 2].transform.position = Vector3.Lerp(graphCurve.curveControlPoints[graphCurve.curveControlPoints.Count - 1].transform.position, graphCurve.curveControlPoints[graphCurve.curveControlPoints.Count - 3].transform.position, 0.5f);
        graphCurve.UpdateCurve();
    }

    protected override void OnEffectEnd()
    {
		if (handPrefab != null) {
			handPrefab.SetActive(false);
		}
		if (graphArrow != null) {
			graphArrow.gameObject.SetActive (false);
		}
        // Alphas go back to their starting values so the next run begins unfaded.
        Color curveColor = graphCurve.curveMat.color;
        Color shapeColor = graph.shapeMat.color;
            
        curveColor = new Color(curveColor.r, curveColor.g, curveColor.b, startingLineAlpha);
        shapeColor = new Color(shapeColor.r, shapeColor.g, shapeColor.b, startingGraphAlpha);
        handMat.color = new Color(handMat.color.r, handMat.color.g, handMat.color.b, startingHandAlpha);
        graphCurve.curveMat.color = curveColor;
        graph.shapeMat.color = shapeColor;
        graph.Clear();
        graph.meshRenderer.enabled = false;
        graphCurve.meshDisplay = false;
        graphCurve.UpdateCurve();
        graphCurve.Clear(true);
        nextPoint = Vector3.zero;
        graphPointsTop.Clear();
        base.OnEffectEnd();

        Destroy(graphSparks.gameObject);
    }

    public void OnDestroy()
    {
		// The hand instance is destroyed only if StartGraph got as far as taking its material.
		if (handMat != null) {
			Destroy (_handPrefab);
		}
    }

    public float GetMaxVolume()
    {
        return 1f;
    }

    public void SetVolumeTo(float adjust)
    {
        GetAudioSource().volume = adjust;
    }

    public AudioSource GetAudioSource()
    {
        // Looks up the component on each call; RequireComponent ensures there is one.
        return GetComponent<AudioSource>();
    }
}
