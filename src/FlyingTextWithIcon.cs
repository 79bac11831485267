/*
 * Flying text that also tints its icon with the label color after the base setup.
 */
using UnityEngine;

public class FlyingTextWithIcon : FlyingText {

	public UISprite icon;

	public override void Init (Color color, string words, SchoolAgent target)
	{
		base.Init (color, words, target);
		icon.color = color;
	}
	
}
