/*
 * Panoptic is a Supply allowed in every subject, costing 50, with grade and humanity both 0. It
 * has no cast override, so its casts do only what the Supply base does.
 */
using ChildAttributes;

namespace Supplies
{
    /**
	 * All all_subjects buff
	 */
    public class Panoptic : Supply
    {
        public Panoptic()
        {
            // This is the same inherited setAllSubjects call that Juice and Worksheet use.
            this.setAllSubjects();
        }

        public override int getCost()
        {
            return 50;
        }

        protected override int getHumanity()
        {
            return 0;
        }

        public override string getName()
        {
            // The Localizer keys use the "panopticon" spelling, as does the SupplyType value.
            return Localizer.LookUp("supply_panopticon_name");
        }

        public override string getMiscDescription()
        {
            return Localizer.LookUp("supply_panopticon_misc");
		}

		public override string getFlavor()
		{
			return Localizer.LookUp("supply_panopticon_flavor");
		}

		public override string getSpriteName()
        {
            return "panoptic";
        }

        public override SupplyType GetSupplyType()
        {
            return SupplyType.panopticon;
        }

        protected override int getGrade()
        {
            return 0;
        }
    }
}
