/*
 * Sends a child to a bathroom stall as a minor quest. The stall is fetched on construction, and
 * CanEmbarkNow gates the trip by schedule and time left. While the child walks, IsStillValid keeps
 * pointing it at a free stall. Arrival marks the child as having used the bathroom and idles it
 * briefly, which drops its weight to zero.
 */
using System;
using UnityEngine;

public class BathroomQuest : ClassroomMinorQuest
{
	protected BathroomStall stall;

	public BathroomQuest(Child child) : base(child)
	{
		this.stall = SchoolRoomManager.instance.GetStall(child);
	}

	public override bool CanEmbarkNow()
	{
		Block block = (Block)this.child.EventICareAboutNow();

		// In class, leaving is allowed only if the child already has a grade in that block's
		// subject.
		if (this.child.isInClass)
		{
			return this.child.HasAGradeIn(this.child.GetSchedule()[block].subject.subjectType);
		}

		if (SchoolEvent.isBlock(TimeManager.instance.currentEvent) || TimeManager.instance.currentEvent == SchoolEventType.Lunch || TimeManager.instance.currentEvent == SchoolEventType.SchoolClose)
		{
			return true;
		}

		SchoolEventType nextEventType = TimeManager.instance.nextEvent.eventType;
		bool nextIsCurrentBlock = SchoolEvent.isBlock(nextEventType) && block.Equals((Block)nextEventType);

		// Outside a block the trip must not eat into the child's own next class: with 5 minutes to
		// go it is allowed, with 2 it is not.
		if (nextIsCurrentBlock)
		{
			var nextEvent = TimeManager.instance.nextEvent;
			return nextEvent.time.Subtract(TimeManager.instance.scaledRealTime).TotalMinutes > 3;
		}
		else
		{
			return true;
		}
	}

	protected override bool TryToSucceed()
	{
		this.child.usedBathroom = true;
		this.child.currentTask = new AI.IdleTask(this.child, UnityEngine.Random.Range(3.0f, 5.0f));
		return true;
	}

	protected override int GetDefaultWeight()
	{
		if (child.usedBathroom)
		{
			return 0;
		}
		return Scenario.ScenarioManager.currentScenario.GetBathroomQuestWeight();
	}

	protected override bool IsValidOnArrival()
	{
		return true;
	}

	public override Vector3 GetDestination()
	{
		return this.stall.transform.position;
	}

	public override bool IsStillValid()
	{
		if (this.child == null)
		{
			return false;
		}

		if (child.currentTask is AI.GoToDesk)
		{
			return false;
		}

		if (!this.stall.occupied)
		{
			return true;
		}

		if (this.stall.occupier.Equals(this.child))
		{
			return true;
		}

		// The stall is taken by someone else, so look for another one and, if the child is already
		// walking, retarget its move at floor height.
		this.stall = SchoolRoomManager.instance.GetStall(this.child);
		if (this.stall != null)
		{
			if (this.child.currentTask is AI.MoveTask)
			{
				Vector3 vector = new Vector3(this.stall.transform.position.x, 0f, this.stall.transform.position.z);
				((AI.MoveTask)this.child.currentTask).ResetPosition(vector);
			}

			return true;
		}

		return false;
	}

	public override bool IsValidSelection()
	{
		return SchoolRoomManager.instance.GetStall(this.child) != null;
	}
}
