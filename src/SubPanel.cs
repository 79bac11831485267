using UnityEngine;



public abstract class SubPanel : PanelWithGrid
{
	/// <summary>
	/// X position of the panel creating this
	/// </summary>
	protected abstract float getParentX();

	/// <summary>
	/// Y position of the panel creating this
	/// </summary>
	protected abstract float getParentY();

	/// <summary>
	/// Width of the panel creating this
	/// </summary>
	protected abstract float getParentWidth();

	/// <summary>
	/// The panel running this popup
	/// </summary>
	protected abstract GameObject getParentPanel();
	

	protected override Vector3 GetStartingPos()
	{
		// Position it next to the window that created it
		float x = getParentX() + getParentWidth() + 5;
		float y = getParentY();

		transform.localPosition = new Vector3(x, y, 0);

		return base.GetStartingPos();
	}

	/// <summary>
	/// Adjusts the subPanel's position, even if it's already active
	/// </summary>
	private System.Collections.IEnumerator AdjustPosition(float x, float y)
	{
		transform.localPosition = new Vector3(x, y, 0);

		yield return new WaitForEndOfFrame();

		transform.localPosition = GetStartingPos();
	}

	protected override void Update()
	{
		if (!getParentPanel().activeSelf)
			gameObject.SetActive(false);
	}

	protected override void SpecialEnable()
	{
		base.SpecialEnable();
		SetStartingPos();
		transform.localPosition = startingPos;
	}
}
