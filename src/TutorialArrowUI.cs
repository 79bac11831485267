using UnityEngine;

public class TutorialArrowUI : MonoBehaviour
{
	public UILabel txt;

	/// <summary>
	/// Where the arrow sits relative to the target's screen position, in UI pixels.
	/// </summary>
	public Vector3 offset = new Vector3(0, 40, 0);

	[HideInInspector]
	public Transform target;

	// NGUI targets are already in UI space; anything else is a point in the world.
	bool isUI;

	void Start()
	{
		isUI = target != null && target.GetComponentInParent<UIRoot>() != null;
		Update();
	}

	void Update()
	{
		if (target == null)
			return;

		transform.position = isUI ? target.position : Util.instance.transformFromWorldSpace(target.position);
		transform.localPosition += offset;
	}
}
