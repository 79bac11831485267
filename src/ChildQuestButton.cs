/*
 * Hover handler that shows the child panel's quest tooltip, filled with the current child's quest,
 * and hides it when the hover ends.
 */
using UnityEngine;

public class ChildQuestButton : MonoBehaviour {

	ChildPanel c
	{
		get
		{
			return PanelManager.instance.childPanel;
		}
	}

	void OnHover(bool isOver)
	{
		if (isOver)
		{
			c.questTooltip.gameObject.SetActive(true);
			c.questTooltip.Set(c.child.quest);
		}
		else
		{
			c.questTooltip.gameObject.SetActive(false);
		}
	}
}
