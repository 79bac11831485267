/*
 * Textbook is the abstract base of five nested subject textbooks, each limited to the subject its
 * getSubject returns. Cost 100, grade 5, humanity -3, the sprite and the cast rule are all sealed.
 * Subclasses choose only the subject, flavor text and SupplyType, and can optionally change the
 * name and stat text.
 */
using System.Collections.Generic;

namespace Supplies
{
	public abstract class Textbook : Supply
	{
		/// <summary>
		/// getSubject is abstract and is called here, during base construction, before any subclass
		/// constructor body runs. Overrides must therefore not depend on subclass instance state;
		/// the ones shown only read SubjectManager.instance.
		/// </summary>
		public Textbook()
		{
			validSubjects = new HashSet<Subject>();
			validSubjects.Add(getSubject());
		}
		
		public sealed override string getSpriteName()
		{
			return "textbook";
		}

		protected sealed override int getGrade()
		{
			return 5;
		}

		public sealed override int getCost()
		{
			return 100;
		}

		protected sealed override int getHumanity()
		{
			return -3;
		}

		protected abstract Subject getSubject();

		public override string getName()
		{
			// The name is the subject's name, a space, then the localized textbook word.
			return getSubject().getName() + " " + Localizer.LookUp("textbook_name");
		}

		public sealed override void ModifyCastUpon(ref int grade, ref int humanity, Student student)
		{
			// A Dyslexic child gets no change at all. Non-Child students and all other children
			// get the shared Supply effect.
			if (student is Child)
			{
				if (!((Child) student).hasAttributeType(ChildAttributes.ChildAttributeType.Dyslexic))
				{
					base.ModifyCastUpon(ref grade, ref humanity, student);
				}
			}
			else
			{
				base.ModifyCastUpon(ref grade, ref humanity, student);
			}
		}

		/// <summary>
		/// Its name and flavor are literal strings rather than Localizer keys, and its stat text
		/// uses fixed suffixes.
		/// </summary>
		public class CantaloupianTextbook : Textbook
		{
			public CantaloupianTextbook()
			{
			}

			public override string getName()
			{
				return "Kantaloepa Iliniutit";
			}

			public override string getFlavor()
			{
				return "A Kantaloepa lea kulisimas avan opa gielashones.";
			}

			protected override Subject getSubject()
			{
				return SubjectManager.instance.Cantaloupian;
			}
			public override SupplyType GetSupplyType()
			{
				return SupplyType.textbookCan;
			}

			protected override string GetGradesString(int grades)
			{
				// The text shows getGrade(), which is always 5 for a Textbook, in green with a
				// fixed suffix.
				return ColorManager.ColorSomeWords(Util.GetStringFromInt(getGrade()) + " ˥ Noutis", ColorManager.Green);
			}

			protected override string GetHumanityString(int humanity)
			{
				// The text shows getHumanity(), which is always -3 here, colored green like the
				// grade text.
				return ColorManager.ColorSomeWords(Util.GetStringFromInt(getHumanity()) + " ˧ Eemeesis", ColorManager.Green);
			}
		}

		public class EnglishTextbook : Textbook
		{
			public EnglishTextbook()
			{
			}

			public override string getFlavor()
			{
				return Localizer.LookUp("textbook_english");
			}

			protected override Subject getSubject()
			{
				return SubjectManager.instance.English;
			}

            public override SupplyType GetSupplyType()
            {
                return SupplyType.textbookEng;
            }
        }

		public class HistoryTextbook : Textbook
		{
			public HistoryTextbook()
			{
			}

			public override string getFlavor()
			{
				return Localizer.LookUp("textbook_history");
			}

			protected override Subject getSubject()
			{
				return SubjectManager.instance.History;
			}
			public override SupplyType GetSupplyType()
			{
				return SupplyType.textbookHis;
			}
		}

		public class MathTextbook : Textbook
		{
			public MathTextbook()
			{
			}

			public override string getFlavor()
			{
				return Localizer.LookUp("textbook_math");
			}

			protected override Subject getSubject()
			{
				return SubjectManager.instance.Math;
			}
			public override SupplyType GetSupplyType()
			{
				return SupplyType.textbookMat;
			}
		}

		public class ScienceTextbook : Textbook
		{
			public ScienceTextbook()
			{
			}

			public override string getFlavor()
			{
				return Localizer.LookUp("textbook_science");
			}

			protected override Subject getSubject()
			{
				return SubjectManager.instance.Science;
			}

			public override SupplyType GetSupplyType()
			{
				return SupplyType.textbookSci;
			}
		}
	}
}
