/*
 * Staff bound to one room who need no hiring or school-open logic. Their AI loops indefinitely:
 * PerpetualPace walks to the room, its End swaps in PerpetualIdle, and that task's End swaps back.
 */
using UnityEngine;
using AI;

public abstract class SpecialFacultyStatic : SpecialFaculty
{

    protected abstract RoomType GetRoom();

    protected override void Start()
    {
        base.Start();
        animator = GetComponentInChildren<Animator>();
    }

    public class PerpetualPace : GoToRoomTask
    {
        public PerpetualPace(SchoolAgent agent)
            : base(agent, SchoolRoomManager.instance.specialRooms[((SpecialFacultyStatic) agent).GetRoom()])
        {
        }

        protected override void End()
        {
            agent.currentTask = new PerpetualIdle(agent);
        }
    }

    public class PerpetualIdle : IdleTask
    {
        public PerpetualIdle(SchoolAgent agent) : base(agent) {}
        
        protected override void End()
        {
            agent.currentTask = new PerpetualPace(agent);
        }
    }
    
    protected sealed override SchoolEventType eventICareAboutAtSchoolOpen()
    {
        return SchoolEventType.SchoolOpen;
    }

    protected sealed override void OnSchooolOpen() {}

    public sealed override void Hire() {}

    public sealed override void startAI()
    {
        // Starts the pace-and-idle cycle, which never ends on its own.
        currentTask = new PerpetualPace(this);
    }
}
