/*
 * Polygons is a Math-only Supply costing 15, with grade 3 and humanity 0. It applies the shared
 * Supply effect to any student and then gives a Child a 2% chance of the HighPoly attribute.
 */
using System.Collections.Generic;
using ChildAttributes;

namespace Supplies
{
	/**
	 * SubjectBuffer for Math
	 * Buffs student grade quite a lot
	 * doesn't modify humanity
	 * Gives student 2% chance to get HighPoly attribute
	 */
	public class Polygons : Supply
	{
		public Polygons()
		{
			this.validSubjects = new HashSet<Subject>();
			this.validSubjects.Add(SubjectManager.instance.Math);
		}
		
		public override string getName()
		{
			return Localizer.LookUp("supply_polygons_name");
		}

		public override string getSpriteName()
		{
			return "polys";
		}
		
		protected override int getGrade()
		{
			return 3;
		}
		
		protected override int getHumanity()
		{
			return 0;
		}
		
		public override int getCost()
		{
			return 15;
		}

		public override string getMiscDescription()
		{
			return Localizer.LookUp("supply_polygons_misc");
		}

		public override string getFlavor()
		{
			return Localizer.LookUp("supply_polygons_flavor");
		}

		public override void ModifyCastUpon(ref int grade, ref int humanity, Student student)
		{
			// The shared effect runs first and for every student, including Dyslexic children,
			// unlike Books or Textbook.
			base.ModifyCastUpon(ref grade, ref humanity, student);

			// The test uses <= rather than <, so a roll of exactly 0.02 still counts. HighPoly is
			// built from the student, while AddAttribute is called on the Child cast.
			if(student is Child && UnityEngine.Random.Range(0f,1f) <= 0.02f)
                ((Child) student).AddAttribute(new HighPoly(student));
		}

        public override SupplyType GetSupplyType()
        {
            return SupplyType.polygons;
        }
    }
}
