/*
 * Condition checks that the notification panel calls through INotificationHelper. A return of true
 * from isDone means the situation is over, so AddNotification skips creating the banner and
 * CheckCondition removes it. The generic helper never reports done, so its banners stay until they
 * are removed some other way.
 */
using UnityEngine;
using System.Linq;
using Notification;

namespace Notification {
    public struct NotificationGenericHelper : INotificationHelper {
        public bool isDone()
        {
            return false;
        }
    }

    public struct NotificationNoTeachersHelper : INotificationHelper {
        public bool isDone()
        {
            return TeacherManager.instance.teachers.Count > 0;
        }
    }

    public struct NotificationSubjectsHelper : INotificationHelper {

        public bool isDone()
        {
            // With no teachers at all this reports done, so the no-teachers banner covers that
            // case alone.
            if (TeacherManager.instance.teachers.Count() == 0)
            {
                //Handled by NotificationNoTeachers
                return true;
            }
            else
            {
                // Done only if every unrestricted subject has at least one teacher; for example,
                // three subjects with teachers covering two returns false.
                foreach (SubjectType subject in SubjectManager.instance.unrestrictedSubjects)
                {
                    int numWithSubject = TeacherManager.instance.teachers.Where(t => t.subjectType == subject).Count();
                    if (numWithSubject == 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }

    public struct UnassignedStudentsHelper : INotificationHelper {
        public bool isDone()
        {
            // A single student not enrolled in all subjects is enough to keep the banner.
            Student student = StudentManager.instance.students.FirstOrDefault(s => !s.IsEnrolledInAllSubjects());
            return student == null;
        }
    }

    public struct UnassignedTeacherHelper : INotificationHelper {
        public bool isDone()
        {
            //If you don't have teachers, let the notification handle it.
            if (TeacherManager.instance.teachers.Count == 0)
            {
                return true;
            }

            int unassignedTeachers = TeacherManager.instance.teachers.Where(t => t.GetClassroom() == null).Count();
            return unassignedTeachers == 0;
        }
    }

    public struct IxmelixHelper : INotificationHelper {
        public bool isDone()
        {
            // The cast throws if the current scenario is not a IxmelixScenario; the check reports
            // done once Ixmelix is not teased.
            var scenario = (Scenario.IxmelixScenario)Scenario.ScenarioManager.currentScenario;
            return !scenario.IsIxmelixTeased();
        }
    }

}
