/*
 * Books is an English-only Supply costing 25, with grade 5 and humanity 7. On a Child without the
 * Dyslexic attribute it applies the shared effect and may add a BookishAttribute. Other Student
 * types get only the shared effect.
 */
using System.Collections.Generic;

namespace Supplies
{
	/**
	 * SubjectBuffer for English
	 * Increases grade a lot
	 * Increases humanity a lot
	 * Has a 5% chance to add a bookish attribute
	 * Cannot remove the teased by attribute
	 */
	public class Books : Supply
	{
		public Books()
		{
			// SubjectManager.instance must already exist when Books is constructed, because its
			// English subject is the only entry in the set.
			this.validSubjects = new HashSet<Subject>();
			this.validSubjects.Add(SubjectManager.instance.English);
		}
		
		public override string getName()
		{
			return Localizer.LookUp("supply_book_name");
		}

		public override string getSpriteName()
		{
			return "books";
		}
		
		protected override int getGrade()
		{
			return 5;
		}
		
		protected override int getHumanity()
		{
			return 7;
		}

		public override string getMiscDescription()
		{
			return Localizer.LookUp("supply_book_misc");
		}

		public override string getFlavor()
		{
			return Localizer.LookUp("supply_book_flavor");
		}
		
		public override int getCost()
		{
			return 25;
		}

		public override void ModifyCastUpon(ref int grade, ref int humanity, Student student)
		{
			if (student is Child)
			{
				Child child = (Child) student;
				// A Dyslexic child gets nothing: base is never called, so grade and humanity stay
				// as passed in, and no roll is made.
				if (!child.hasAttributeType(ChildAttributes.ChildAttributeType.Dyslexic))
				{
					base.ModifyCastUpon(ref grade, ref humanity, student);
					float rand = UnityEngine.Random.Range(0f, 1f);
					if (rand < 0.05f)
						child.AddAttribute(new ChildAttributes.BookishAttribute(child));
				}
			}
			else
				base.ModifyCastUpon(ref grade, ref humanity, student);
		}

        public override SupplyType GetSupplyType()
        {
            return SupplyType.book;
        }
    }
}
