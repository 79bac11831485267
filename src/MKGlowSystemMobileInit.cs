/*
 * On Start, reloads the glow system of the MKGlow component on this same object, which must be
 * present or the call fails.
 */
using UnityEngine;
using MKGlowSystem;

//Droid can loose context when apps going to background (due lowe device memory?)
// recreate on start
public class MKGlowSystemMobileInit : MonoBehaviour {

	void Start () {
		gameObject.GetComponent<MKGlow>().ReloadMKGlowSystem();  
	}
}
