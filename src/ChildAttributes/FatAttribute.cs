/*
 * Defines the fat trait, whose teasing and selection odds depend on the pupil. Girls are a
 * likelier tease target than boys, and pupils whose mesh is flagged fat are likelier to get the
 * trait.
 */
using System;

namespace ChildAttributes
{
	public class FatAttribute : ChildPersonalAttribute
	{
		public FatAttribute(Child child) : base(child)
		{
		}

		public FatAttribute() : base()
		{
		}

		private Gender gender
		{
			get
			{
				return this.child.gender;
			}
		}

		public override string getName()
		{
			return Localizer.LookUp("fat_name");
		}

		public override int getTeaseeWeight()
		{
			int result;
			// Boys get weight 2; every other gender value, including any beyond m and f, gets 6.
			if (this.gender.Equals(Gender.m))
			{
				result = 2;
			}
			else
			{
				result = 6;
			}
			return result;
		}

		public override int getTeaserWeight()
		{
			return 1;
		}

		public override float getSelectionWeight()
		{
			if (this.child.meshData.isFat)
			{
				return 0.25f;
			}
			return 0.15f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Fat;
		}
	}
}
