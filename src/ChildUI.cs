/*
 * Handles a child's mouseover and targeting. Hovering opens the child panel and passes whether the
 * selected teacher can laser this child and the vice principal can hack it. Both checks need an
 * unobstructed linecast to laserLinecastPos. Leaving closes the panel and reapplies the child's
 * colors.
 */
using UnityEngine;

public class ChildUI : SchoolAgentUI
{
	[Header("Laser stuff")]
	public Transform laserLinecastPos;
	public Transform laserIconPosition;
	public bool isTargeted = false;

	public Transform speechBubblePos;

	private Child child
	{
		get { return (Child)agent; }
	}

	public void ShowSpeechBubble(string words, bool isInitialSpeaker)
	{
		SpeechBubbleManager.instance.Init(child, words, isInitialSpeaker);
	}

	protected override void MouseEnter()
	{
		if (!PanelManager.instance.childMouseover.gameObject.activeSelf)
			PanelManager.instance.childMouseover.Set(child, CanBeLasered(), CanBeHacked(false));
	}

	/// <summary>
	/// A manual hack needs the vice principal to be selected, while auto hacks skip that check.
	/// Inactive or sitting children are never hackable, and neither is any child when no vice
	/// principal exists.
	/// </summary>
	public bool CanBeHacked(bool isAutoHack)
	{
		if (!gameObject.activeSelf)
			return false;

		if (!isAutoHack && (SchoolAgentUI.SELECTED_AGENT == null || !(SchoolAgentUI.SELECTED_AGENT.agent is VicePrincipal)))
			return false;

		if (child.IsSitting())
			return false;

		VicePrincipal vp = (VicePrincipal)SpecialFacultyManager.instance.faculty[SpecialFaculty.SpecialFacultyType.vicePrincipal];
		if (vp == null)
			return false;

		if (IsLOS(vp.hackTargeter.position))
			return vp.hack.IsValidTarget(vp, child);

		return false;
	}

	public bool CanBeLasered()
	{
		if (SchoolAgentUI.SELECTED_AGENT == null || !(SchoolAgentUI.SELECTED_AGENT.agent is Teacher))
			return false;

		if (IsLOS(SchoolAgentUI.SELECTED_TEACHER.teacherUI.laserTargeter.position))
			return SchoolAgentUI.SELECTED_TEACHER.laser.IsValidTarget(SchoolAgentUI.SELECTED_TEACHER, child);

		return false;
	}

	/// <summary>
	/// True when the line hits nothing or its first hit is this object. Any other collider in
	/// between blocks the line.
	/// </summary>
	private bool IsLOS(Vector3 origin)
	{
		RaycastHit linecastInfo;
		if (Physics.Linecast(origin, laserLinecastPos.position, out linecastInfo))
		{
			//Make sure the linecast didn't hit me before I'm valid
			if (!linecastInfo.collider.gameObject.Equals(gameObject))
				return false;
		}

		return true;
	}

	protected override void MouseExit()
	{
		PanelManager.instance.childMouseover.gameObject.SetActive(false);
		child.SetColors();
	}

	protected override AudioClip GetSelectionClip()
	{
		if (child.gender.Equals(Gender.f))
			return UISoundManager.instance.AmandaSelectSound();
		return UISoundManager.instance.SethSelectSound();
	}
}
