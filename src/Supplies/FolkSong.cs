/*
 * FolkSong is a Supply limited to the Cantaloupian subject, costing 50, with humanity 10 and grade
 * 0. Its name, flavor and misc text are literal strings rather than Localizer keys. A cast on a
 * Child first rolls a 5% chance of adding a CantaloupianAttribute. Then every student, Child or
 * not, gets the shared Supply effect.
 */
using System.Collections.Generic;
using ChildAttributes;
using UnityEngine;

namespace Supplies
{
	/**
	 * Subject buffer for Cantaloupian
	 * +50 coins, +10 humanity
	 * Gives Cantaloupian attribute to 5% of students
	 */
	public class FolkSong : Supply
    {
        public FolkSong()
        {
            this.validSubjects = new HashSet<Subject>();
            this.validSubjects.Add(SubjectManager.instance.Cantaloupian);
        }

        public override int getCost()
        {
            return 50;
        }

        protected override int getHumanity()
        {
            return 10;
        }

        public override string getFlavor()
        {
            return "Oua zagga avan Kantaloepanuna";
        }

        public override string getName()
        {
            return "Kantaloepalaane Vulkslid";
        }

        public override string getSpriteName()
        {
            return "folkSong";
        }

        public override SupplyType GetSupplyType()
        {
            return SupplyType.folkSong;
        }

        public override void ModifyCastUpon(ref int grade, ref int humanity, Student student)
        {
            if(student is Child)
            {
                // The roll happens before base.ModifyCastUpon, so any new attribute is already on
                // the child when the shared effect runs.
                if (UnityEngine.Random.Range(0f,1f) < 0.05f)
                {
                    Child child = (Child) student;
                    child.AddAttribute(new CantaloupianAttribute(child));
                }
            }
            base.ModifyCastUpon(ref grade, ref humanity, student);
		}

		protected override string GetHumanityString(int humanity)
		{
			// The humanity number is joined to a fixed suffix, and the whole text is colored
			// green.
			return ColorManager.ColorSomeWords(Util.GetStringFromInt(humanity) + " ˧ Eemeesis", ColorManager.Green);
		}

        public override string getMiscDescription()
        {
            return "Mozhe fasa umia barn [b]Kantaloepalaane[/b]";
		}

		protected override int getGrade()
		{
			return 0;
		}
	}
}
