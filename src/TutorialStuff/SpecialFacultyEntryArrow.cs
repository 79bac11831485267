/*
 * The arrow ends once the given faculty is owned, sleeps while the special faculty panel is
 * hidden, and resumes when the panel is shown. Its target is the first SpecialFacultyEntry in the
 * scene of the matching type.
 */
using System.Linq;

namespace TutorialStuff
{
	public class SpecialFacultyEntryArrow: TutorialArrow<SpecialFacultyEntry>
	{
		private SpecialFaculty.SpecialFacultyType facultyType;
		
		public SpecialFacultyEntryArrow(SpecialFaculty.SpecialFacultyType faculty, System.Func<bool> startTrigger) : 
			base(Localizer.LookUp("click_here"), null, startTrigger, () => SpecialFacultyManager.instance.Has(faculty), 
				() => !PanelManager.instance.specialFacultyPanel.gameObject.activeSelf, 
				() => PanelManager.instance.specialFacultyPanel.gameObject.activeSelf)
		{
			this.facultyType = faculty;
		}

		protected override UnityEngine.Transform GetTarget()
		{
			// First throws InvalidOperationException if no such entry exists.
			return UnityEngine.Object.FindObjectsOfType<SpecialFacultyEntry>().First(e => e.facultyType.Equals(facultyType)).transform;
		}
	}
}
