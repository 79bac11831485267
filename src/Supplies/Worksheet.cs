/*
 * Worksheet is a Supply allowed in every subject, costing 10, with grade 0 and humanity -1. It
 * overrides neither the cast nor the misc description, so its effect and extra text come from the
 * Supply base.
 */
namespace Supplies
{
	/**
	 * Decreases humanity
	 */
	public class Worksheet : Supply
	{
		public Worksheet()
		{
            this.setAllSubjects();
		}

		public override int getCost()
		{
			return 10;
		}

		protected override int getHumanity()
		{
			return -1;
		}

		public override string getFlavor()
		{
			return Localizer.LookUp("supply_worksheet_flavor");
		}

		protected override int getGrade()
		{
			return 0;
		}

		public override string getSpriteName()
		{
			return "worksheet";
		}

		public override string getName()
		{
			return Localizer.LookUp("supply_worksheet_name");
		}

        public override SupplyType GetSupplyType()
        {
            return SupplyType.worksheet;
        }
    }
}
