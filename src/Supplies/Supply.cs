using System.Collections.Generic;
using System.Linq;

namespace Supplies
{
	/**
	 * A classroom supply that a teacher equips in a spell's slots. Each cast charges its cost and
	 * adds its grade and humanity bonus to every student cast upon.
	 */
	public abstract class Supply
	{
		protected HashSet<Subject> validSubjects = new HashSet<Subject>();

		public abstract SupplyType GetSupplyType();

		public virtual string getName()
		{
			return GetSupplyType().ToString();
		}

		public virtual string getSpriteName()
		{
			return "supply";
		}

		public virtual string getFlavor()
		{
			return string.Empty;
		}

		public virtual string getMiscDescription()
		{
			return string.Empty;
		}

		public virtual int getCost()
		{
			return 0;
		}

		protected virtual int getGrade()
		{
			return 0;
		}

		protected virtual int getHumanity()
		{
			return 0;
		}

		protected virtual string GetGradesString(int grades)
		{
			return GetBonusString(grades, Localizer.ReplaceWithSymbols("|G|"));
		}

		protected virtual string GetHumanityString(int humanity)
		{
			return GetBonusString(humanity, Localizer.ReplaceWithSymbols("|H|"));
		}

		string GetBonusString(int value, string symbol)
		{
			return ColorManager.ColorSomeWords(Util.GetStringFromInt(value) + " " + symbol, value > 0 ? ColorManager.Green : ColorManager.RedLight);
		}

		/// <summary>
		/// The grade and humanity bonuses, one per line; a bonus of 0 is left out.
		/// </summary>
		public string getDescription()
		{
			string grades = getGrade() == 0 ? string.Empty : GetGradesString(getGrade());
			string humanity = getHumanity() == 0 ? string.Empty : GetHumanityString(getHumanity());
			return Util.CombineStrings(grades, humanity);
		}

		/// <summary>
		/// Called once per cast by the teacher who has this supply equipped: the supply is used up,
		/// so its cost goes to today's supply costs.
		/// </summary>
		public virtual void ModifyCasting(Teacher teacher)
		{
			Money.instance.todaySupplyCost -= getCost();
			Money.instance.IncrementFruitcoins(-getCost());
		}

		public virtual void ModifyCastUpon(ref int grade, ref int humanity, Student student)
		{
			grade += getGrade();
			humanity += getHumanity();
		}

		/// <summary>
		/// A supply fits a spell of the teacher's subject and goes in at most one slot of that spell.
		/// </summary>
		public bool IsValid(Teacher teacher, SpellType spellType)
		{
			Subject subject = LessonPlanSpellManager.instance.spells[spellType].subject ?? teacher.subject;
			if (!validSubjects.Any(s => s.Equals(subject)))
				return false;
			return !teacher.supplyTypeMap[spellType].Contains(GetSupplyType());
		}

		protected void setAllSubjects()
		{
			validSubjects = new HashSet<Subject>(SubjectManager.instance.subjects);
		}

		protected void setStem()
		{
			validSubjects = new HashSet<Subject> { SubjectManager.instance.Math, SubjectManager.instance.Science };
		}

		public bool Equals(Supply other)
		{
			return other != null && GetSupplyType().Equals(other.GetSupplyType());
		}
	}
}
