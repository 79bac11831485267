/*
 * Base for personal traits marked temporary; IsTemporary is sealed to true so no subclass can turn
 * it off.
 */
namespace ChildAttributes
{
	public abstract class TemporaryAttribute : ChildPersonalAttribute
	{
		public TemporaryAttribute(Student me) : base(me)
		{
		}

		public TemporaryAttribute() : base()
		{
		}

		public sealed override bool IsTemporary()
		{
			return true;
		}
	}
}
