/*
 * A parent demands a good grade today in one of the child's classes that has not been held yet.
 */
using System.Collections.Generic;
using System.Linq;

namespace SchoolQuests
{
    /// <summary>
    /// Asks for a grade of at least targetGrade in one subject the child has a class in today but
    /// no grade for yet; it is judged at sunset.
    /// </summary>
    public class GradeRequest : SchoolQuest
    {
        /// <summary>
        /// IsSuccess compares the grade with &gt;=, so a grade of 80 passes and 79 fails.
        /// </summary>
        public const int targetGrade = 80;
        /// <summary>
        /// Negative by design; OnSunset passes it to Money.ApplyFailedPhoneCall when the grade
        /// falls short.
        /// </summary>
        public const int penalty = -500;

        /// <summary>
        /// Only the enum is stored and saved; the Subject object is looked up again whenever it is
        /// needed.
        /// </summary>
        SubjectType subjectType;

        public GradeRequest(Child child) : base(child)
        {
            // Takes the first open subject in schedule order; if there is none, subjectType keeps
            // its default value.
            Subject subject = GetOpenSubjects().FirstOrDefault();
            if (subject != null)
                subjectType = subject.subjectType;
        }

        /// <summary>
        /// Used when loading: Read then fills in the child and subjectType.
        /// </summary>
        public GradeRequest() { }

        Subject subject
        {
            // Looked up again on each use, so it always returns the manager's current Subject for
            // the stored type.
            get { return SubjectManager.instance.subjectsDict[subjectType]; }
        }

        /// <summary>
        /// Subjects the child has a class with a teacher in today and no grade in yet.
        /// </summary>
        IEnumerable<Subject> GetOpenSubjects()
        {
            // A class counts as open only if it has a teacher and the child has no grade yet for
            // its subject type.
            return child.GetSchedule().Values
                .Where(c => c.teacher != null && !child.grades.ContainsKey(c.subject.subjectType))
                .Select(c => c.subject);
        }

        public override int GetWeight()
        {
            return 1;
        }

        public override bool IsValidSelection()
        {
            return GetOpenSubjects().Any();
        }

        public override string GetDescription()
        {
            return Localizer.LookUp("school_quest_grade_request", new List<string>()
            {
                child.getName(), Util.GetLetterGrade(targetGrade), subject.getColoredName()
            });
        }

        public override int GetPenalty()
        {
            return penalty;
        }

        protected override bool IsSuccess()
        {
            return child.GetGradeInSubject(subject) >= targetGrade;
        }

        public override void Write(ES2Writer writer)
        {
            base.Write(writer);
            // Written after the base fields, so Read must read the base fields first in the same
            // order.
            writer.Write((int) subjectType);
        }

        public override void Read(ES2Reader reader)
        {
            base.Read(reader);
            subjectType = (SubjectType) reader.Read<int>();
        }
    }
}
