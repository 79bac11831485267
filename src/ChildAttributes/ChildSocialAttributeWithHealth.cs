/*
 * Adds a health value to a social trait. Lowering it to zero or below through the ap setter calls
 * endLow, which subclasses override to end the relationship. Health is shown in the tooltip and
 * saved after the base fields.
 */
namespace ChildAttributes
{
	public abstract class ChildSocialAttributeWithHealth : ChildSocialAttribute
	{
		protected int _ap;

		public ChildSocialAttributeWithHealth(Student me, Student friend) : base(me, friend)
		{
		}

		public ChildSocialAttributeWithHealth() : base()
		{
		}

		public int ap
		{
			get
			{
				return this._ap;
			}
			set
			{
				this._ap = value;
				if (this._ap <= 0)
				{
					this.endLow();
				}
			}
		}

		protected virtual void endLow()
		{
		}

		public override string GetTooltip()
		{
			string text = "[b]" + Localizer.LookUp("child_attribute_social_health") + ": " + this.ap + "[/b]";
			string tooltip = base.GetTooltip();
			if (tooltip != string.Empty)
			{
				tooltip = tooltip + "\n\n" + text;
			}
			else
			{
				tooltip = text;
			}
			return tooltip;
		}

		public sealed override void Write(ES2Writer writer)
		{
			base.Write(writer);
			writer.Write(this._ap);
		}

		public sealed override void Read(ES2Reader reader)
		{
			base.Read(reader);
			// Writes the field, not the property, so loading a save never fires endLow, even for a
			// value of zero.
			this._ap = reader.Read<int>();
		}
	}
}
