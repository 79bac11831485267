using UnityEngine;

namespace AI
{
    public abstract class ChildGetDistracted : DecisionTask
    {
        protected abstract void DoTheRightThing();

        public ChildGetDistracted(SchoolAgent agent) : base(agent)
        {
        }

        protected Child child
        {
            get
            {
                return (Child)agent;
            }
        }

        protected override void End()
        {
            if (child.quest == null || child.hacked)
            {
                DoTheRightThing();
                return;
            }
            float roll = Random.Range(0f, 1f);
            if (roll < 0.4f)
            {
                if (child.minorQuest.CanEmbarkNow())
                    MinorQuest();
                else
                    DoTheRightThing();
            }
            else if (roll < 0.6f)
            {
                if (child.quest.CanEmbarkNow())
                    MajorQuest();
                else
                    DoTheRightThing();
            }
            else
                DoTheRightThing();
        }

        protected virtual void MinorQuest()
        {
            agent.currentTask = new GoToMinorChildQuest(agent, child.minorQuest.GetDestination());
        }

        protected virtual void MajorQuest()
        {
            agent.currentTask = new GoToChildQuest(agent, child.quest.GetDestination());
        }
    }

    public class ChildGoToRoomTask : ChildGetDistracted
    {
        private SchoolRoom room;

        public ChildGoToRoomTask(SchoolAgent agent, SchoolRoom room) : base(agent)
        {
            this.room = room;
        }

        protected override void DoTheRightThing()
        {
            if (room is Classroom)
                agent.currentTask = new GoToDesk(agent);
            else
                agent.currentTask = new GoToRoomTask(agent, room);
        }
    }

    public class ChildInCafeteria : ChildGetDistracted
    {
        public ChildInCafeteria(SchoolAgent agent) : base(agent)
        {
        }

        protected override void DoTheRightThing()
        {
            agent.currentTask = new IdleTask(agent);
        }
    }
}
