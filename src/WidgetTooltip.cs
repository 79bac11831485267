using UnityEngine;

public class WidgetTooltip : MonoBehaviour
{
	public UILabel txt;

	/// <summary>
	/// Gap in pixels between the hovered widget and the tooltip.
	/// </summary>
	public float margin = 10f;

	/// <summary>
	/// Shows the text beside the widget's right edge, level with its centre.
	/// </summary>
	public void Set(UIWidget anchor, string text)
	{
		txt.text = text;
		gameObject.SetActive(true);
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, anchor.transform);
		transform.localPosition = new Vector3(b.max.x + margin, b.center.y, 0);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
