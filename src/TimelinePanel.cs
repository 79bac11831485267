using UnityEngine;
using System.Collections.Generic;
using Scenario;

/// <summary>
/// The strip of the day's blocks at the top of the screen. With class warfare allowed, clicking a
/// block edits it (ClassWarfare.setBlock); clicking it again or the done button stops editing.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class TimelinePanel : MonoBehaviour
{
	[Header("Blocks")]
	public List<UIButton> blockButtons = new List<UIButton>();	// one per Block, A first
	public Color blockColor = Color.white;
	public Color editingColor = Color.green;

	[Header("Editing")]
	public GameObject editingHolder;
	public UIButton btnDoneEditing;

	void Start()
	{
		int numBlocks = ScenarioManager.currentScenario.GetNumBlocks();
		for (int i = 0; i < blockButtons.Count; i++)
		{
			Block block = (Block)i;
			blockButtons[i].gameObject.SetActive(i < numBlocks);
			blockButtons[i].GetComponentInChildren<UILabel>().text = block.ToString();
			EventDelegate.Add(blockButtons[i].onClick, () => SelectBlock(block));
		}
		EventDelegate.Add(btnDoneEditing.onClick, () => ClassWarfare.instance.nullBlock());
		editingHolder.SetActive(false);
	}

	void SelectBlock(Block block)
	{
		if (!ScenarioManager.currentScenario.AllowClassWarfare())
			return;

		if (ClassWarfare.instance.isBlock && ClassWarfare.instance.block.Equals(block))
			ClassWarfare.instance.nullBlock();
		else
			ClassWarfare.instance.setBlock(block);
	}

	/// <summary>
	/// Marks the block being edited and shows the editing controls.
	/// </summary>
	public void SetEditing()
	{
		editingHolder.SetActive(true);
		for (int i = 0; i < blockButtons.Count; i++)
			SetColor(blockButtons[i], (int)ClassWarfare.instance.block == i ? editingColor : blockColor);
	}

	public void HideEditing()
	{
		foreach (UIButton btn in blockButtons)
			SetColor(btn, blockColor);
	}

	void SetColor(UIButton btn, Color color)
	{
		btn.defaultColor = color;
		btn.UpdateColor(true);
	}
}
