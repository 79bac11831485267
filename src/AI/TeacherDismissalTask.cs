/*
 * While any student object is still active, the teacher wanders the hall; once none remain, the
 * teacher's own object is deactivated.
 */
using System;
using System.Linq;
using UnityEngine;

namespace AI
{
	public class TeacherDismissalTask : DecisionTask
	{
		#region Constructors

		public TeacherDismissalTask (SchoolAgent agent) : base (agent)
		{

		}
		#endregion

		#region Overrides

		protected override void End ()
		{
			bool moreStudents = StudentManager.instance.students.Count (s => s.gameObject.activeSelf) > 0;
			if (moreStudents) {
				agent.currentTask = new GoToRoomTask (agent, SchoolRoomManager.instance.specialRooms [RoomType.Hall]);
			} else {
				agent.gameObject.SetActive (false);
			}
		}
		#endregion
	}
}
