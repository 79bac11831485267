/*
 * Lets the player steer the selected agent by right-click: the click is raycast, flattened to
 * ground height and checked against the navmesh and IsValidDestination, then a marker is placed
 * and the agent sent there.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(SchoolAgent))]
public abstract class RightClickAgent : MonoBehaviour  {
	protected SchoolAgent agent;

	private RTSMarker rtsPrefab {
		get { return MiscPropsManager.instance.rtsPrefab; }
	}

	void Start ()
	{
		agent = GetComponent<SchoolAgent> ();
	}

	public void DoRightClick ()
	{
		// Only the agent matching the UI selection reacts, and only on the frame the right button
		// goes down.
		if (SchoolAgentUI.SELECTED_AGENT != null && SchoolAgentUI.SELECTED_AGENT.agent.Equals (agent) && Input.GetMouseButtonDown (1)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 100f)) {
				Vector3 invalidLocation = new Vector3 (hit.point.x, 0, hit.point.z);
				NavMeshHit navHit;
				if (NavMesh.SamplePosition (invalidLocation, out navHit, 0.1f, NavMesh.AllAreas)) {
					if (IsValidDestination (hit)) {
						RTSMarker rts = UnityEngine.Object.Instantiate (rtsPrefab);
						rts.transform.position = new Vector3 (invalidLocation.x, invalidLocation.y + 0.01f, invalidLocation.z);
						agent.Go (invalidLocation);
						if (TutorialManager.instance.OnRTSMove != null) {
							TutorialManager.instance.OnRTSMove ();
						}
					}
				}
			}
		}
	}

	protected abstract bool IsValidDestination (RaycastHit hit);
}
