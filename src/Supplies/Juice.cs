/*
 * Juice can be used in any subject, costs 50 and has grade and humanity of 0. Its effect falls on
 * the casting Teacher, whose energy it raises by the energy constant.
 */
using System.Collections.Generic;
namespace Supplies
{
	/**
	 * SubjectBuffer for all subjects
	 * Raises their energy quite a bit
	 */
	public class Juice : Supply
	{
		private const int energy = 3;
		
		public Juice()
		{
			setAllSubjects();
		}

		public override string getName()
		{
			return Localizer.LookUp("supply_juice_name");
		}

		public override string getSpriteName()
		{
			return "coffee";
		}

		public override string getFlavor()
		{
			return Localizer.LookUp("supply_juice_flavor");
		}
		
		public override void ModifyCasting(Teacher teacher)
		{
			base.ModifyCasting(teacher);
			// Energy is set to the current value plus 3, and this happens after the shared casting
			// step in base.ModifyCasting.
			teacher.SetEnergy(teacher.energy + Juice.energy, false);
		}
		
		protected override int getGrade()
		{
			return 0;
		}
		
		protected override int getHumanity()
		{
			return 0;
		}
		
		public override int getCost()
		{
			return 50;
		}

		public override string getMiscDescription()
		{
			// The constant is passed as a parameter to the localized text, so the description
			// always shows the amount actually given.
			return Localizer.LookUp(
				"supply_juice_misc",new List<string>{Util.GetStringFromInt(Juice.energy)});
		}

        public override SupplyType GetSupplyType()
        {
            return SupplyType.juice;
        }
    }
}
