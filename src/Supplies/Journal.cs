/*
 * Journal is an English-only Supply costing 20, with grade 0 and humanity 5. It applies the shared
 * Supply effect to a non-Dyslexic Child and then removes that child's TeasedByAttribute.
 */
using System.Collections.Generic;

namespace Supplies
{
	/**
	 * SubjectBuffer for English
	 * Raises humanity quite a bit
	 * Removes the teased by attribute
	 * 
	 * Has no effect on dyslexic students.
	 */
	public class Journal : Supply
	{
		public Journal()
		{
			this.validSubjects = new HashSet<Subject>();
			this.validSubjects.Add(SubjectManager.instance.English);
		}
		
		public override string getName()
		{
			return Localizer.LookUp("supply_journal_name");
		}

		public override string getSpriteName()
		{
			return "journal";
		}

		public override string getMiscDescription()
		{
			return Localizer.LookUp("supply_journal_misc");
		}

		public override string getFlavor()
		{
			return Localizer.LookUp("supply_journal_flavor");
		}
		
		protected override int getGrade()
		{
			return 0;
		}
		
		protected override int getHumanity()
		{
			return 5;
		}
		
		public override int getCost()
		{
			return 20;
		}

		public override void ModifyCastUpon(ref int grade, ref int humanity, Student student)
		{
			// There is no else branch, so non-Child students and Dyslexic children leave grade and
			// humanity unchanged, and base is never called for them.
			if(student is Child)
			{
				Child child = (Child)student;
				if(!child.hasAttributeType(ChildAttributes.ChildAttributeType.Dyslexic))
				{
					base.ModifyCastUpon(ref grade, ref humanity, student);
					// The removal comes after the shared effect, so the effect runs while the
					// attribute is still present.
					child.RemoveAttribute<ChildAttributes.TeasedByAttribute>();
				}
			}
		}

        public override SupplyType GetSupplyType()
        {
            return SupplyType.journal;
        }
    }
}
