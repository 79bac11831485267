/*
 * A parent's phone call about one child, active from the call until sunset (or until the player
 * ignores it, or the child morphs). At sunset a met demand posts a won banner; an unmet one costs
 * its penalty, is listed in SchoolQuestManager.failedQuests and posts a failed banner.
 * Subclasses are found by Util.GetSubclasses and built with (Child), or empty before loading.
 */
using System;
using UnityEngine;

namespace SchoolQuests
{
    public abstract class SchoolQuest
    {
        public int uniqueID;

        protected Child child;

        protected SchoolQuest(Child child)
        {
            this.child = child;
        }

        protected SchoolQuest() { }

        public Child getChild()
        {
            return child;
        }

        public abstract int GetWeight();

        public abstract bool IsValidSelection();

        /// <summary>
        /// What the parent asks for, as listed in the home event panel.
        /// </summary>
        public abstract string GetDescription();

        /// <summary>
        /// Money lost at sunset if the demand is not met; negative.
        /// </summary>
        public abstract int GetPenalty();

        protected abstract bool IsSuccess();

        public virtual void Start()
        {
            uniqueID = SchoolQuestManager.id++;
        }

        public void OnSunset()
        {
            if (IsSuccess())
            {
                PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationWonSchoolQuest>();
                return;
            }
            int penalty = GetPenalty();
            SchoolQuestManager.instance.failedQuests.Add(new SchoolQuestManager.FailedPhoneCall(
                child.getName(), Util.GetMoneyString(penalty, true), TimeManager.instance.scaledRealTime.DayOfYear));
            Money.instance.ApplyFailedPhoneCall(penalty);
            PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationFailedSchoolQuest>();
        }

        public virtual void Write(ES2Writer writer)
        {
            writer.Write(uniqueID);
            writer.Write(child.uniqueID);
        }

        /// <summary>
        /// Loader reads school quests after the children, so the child is found at once.
        /// </summary>
        public virtual void Read(ES2Reader reader)
        {
            uniqueID = reader.Read<int>();
            child = (Child) StudentManager.instance.StudentByID(reader.Read<int>());
            SchoolQuestManager.id = Math.Max(SchoolQuestManager.id, uniqueID + 1);
        }
    }
}
