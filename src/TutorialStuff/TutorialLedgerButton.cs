/*
 * This arrow points at the first LedgerButton in the scene whose buttonType matches. It uses the
 * localized "click_here" text and the caller's end, sleep and resume conditions.
 */
using System.Linq;
using UnityEngine;

namespace TutorialStuff
{
	public class TutorialLedgerButton: TutorialArrow<LedgerButton>
	{
		private LedgerButtonType buttonType;
		
		public TutorialLedgerButton(LedgerButtonType buttonType, System.Func<bool> startTrigger, System.Func<bool> endTrigger,
			System.Func<bool> sleepTrigger, System.Func<bool> resumeTrigger) : 
			base(Localizer.LookUp("click_here"), null, startTrigger, endTrigger, sleepTrigger, resumeTrigger)
		{
			this.buttonType = buttonType;
		}

		protected override Transform GetTarget()
		{
			// First throws if no matching button exists.
			return Object.FindObjectsOfType<LedgerButton>().First(b => b.buttonType == buttonType).transform;
		}
	}
}
