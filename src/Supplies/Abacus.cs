/*
 * Abacus is a Supply costing 40, with grade 2 and humanity 0. When cast on a Child it applies the
 * shared Supply effect and then may add a NerdAttribute. Other Student types get only the shared
 * effect.
 */
using System;
namespace Supplies
{
	/**
	 * SubjectBuffer for Math & Science
	 * Has a chance (5%) to give a nerd attribute to a student
	 */
	public class Abacus : Supply
	{
		public Abacus()
		{
			// The subjects come from the inherited setStem call, not from a validSubjects set
			// built in this constructor.
			setStem();
		}

		public override string getName()
		{
			return Localizer.LookUp("supply_abacus_name");
		}

		public override string getSpriteName()
		{
			return "abacus";
		}

		public override string getFlavor()
		{
			return Localizer.LookUp("supply_abacus_flavor");
		}

		public override string getMiscDescription()
		{
			return Localizer.LookUp("supply_abacus_misc");
		}

		public override int getCost()
		{
			return 40;
		}
		
		protected override int getGrade()
		{
			return 2;
		}
		
		
		protected override int getHumanity()
		{
			return 0;
		}

		public override void ModifyCastUpon(ref int grade, ref int humanity, Student student)
		{
			if(student is Child)
			{
				Child child = (Child)student;
				base.ModifyCastUpon(ref grade, ref humanity, student);

				// Random.Range with float bounds can return either bound, so rand < 0.05f passes
				// about one cast in twenty, and each cast rolls anew.
				float rand = UnityEngine.Random.Range(0f,1f);
				if(rand < 0.05f)
					child.AddAttribute(new ChildAttributes.NerdAttribute(child));
			}
			else
				base.ModifyCastUpon(ref grade, ref humanity, student);
		}

        public override SupplyType GetSupplyType()
        {
            return SupplyType.abacus;
        }
    }
}
