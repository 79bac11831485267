/*
 * Neocolonialism is a History-only Supply costing 10, with grade 0 and humanity 15. A cast on a
 * Child with the Gamer attribute raises the humanity passed in by 5. The shared Supply effect then
 * runs for every student.
 */
using System.Collections.Generic;
namespace Supplies
{
    /**
	 * SubjectBuffer for History
	 * Slightly increased humanity for all students
	 * Gamer students get 5 more humanity
	 */
    public class Neocolonialism : Supply
    {
        public Neocolonialism()
        {
            // The set holds only SubjectManager.instance.History, so SubjectManager must be set up
            // before this constructor runs.
            this.validSubjects = new HashSet<Subject>();
            this.validSubjects.Add(SubjectManager.instance.History);
        }

        public override string getName()
        {
            return Localizer.LookUp("supply_neocolonialism_name");
        }

        public override string getSpriteName()
        {
            return "neocolonialism";
        }

        protected override int getGrade()
        {
            return 0;
        }

        protected override int getHumanity()
        {
            return 15;
        }

        public override int getCost()
        {
            return 10;
        }

        public override string getMiscDescription()
        {
            return Localizer.LookUp("supply_neocolonialism_misc");
        }

        public override void ModifyCastUpon(ref int grade, ref int humanity, Student student)
        {
            // Short-circuit evaluation means the cast to Child only happens after the is check
            // passes. The +5 is added to the ref humanity argument before base runs, so base sees
            // the raised value, for example 10 in becomes 15.
            if(student is Child && ((Child)student).hasAttributeType(ChildAttributes.ChildAttributeType.Gamer))
                humanity += 5;
            base.ModifyCastUpon(ref grade, ref humanity, student);
        }

        public override string getFlavor()
        {
            return Localizer.LookUp("supply_neocolonialism_flavor");
        }

        public override SupplyType GetSupplyType()
        {
            return SupplyType.neocolonialism;
        }
    }
}
