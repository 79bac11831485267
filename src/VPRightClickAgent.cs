/*
 * Rejects only right-clicks on bathrooms, and calls the tutorial's OnBathroom callback when one is
 * registered.
 */
using UnityEngine;

public class VPRightClickAgent : RightClickAgent {

	protected override bool IsValidDestination(RaycastHit hit){
		SchoolRoom seeRoom = hit.collider.GetComponent<SchoolRoom>();

		bool yep = seeRoom == null || !(seeRoom is Bathroom);

		if(!yep && TutorialManager.instance.OnBathroom != null){
			TutorialManager.instance.OnBathroom();
		}
		return yep;
	
		
	}
}
