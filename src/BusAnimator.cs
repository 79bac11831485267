/*
 * Handles a bus's door triggers and hyperspace sounds. Leave tells the parent Bus to leave, then
 * fires the close trigger.
 */
using UnityEngine;

public class BusAnimator : MonoBehaviour {

	public Animator animator;
	public AudioClip idle;
	public AudioClip hyperspaceIn;

	public AudioClip hyperspaceOut;

	public AudioSource audioSource;

	public void OpenDoor(){
		animator.SetTrigger("open");
	}
	public void Leave(){
		GetComponentInParent<Bus>().Leave();
		animator.SetTrigger("close");
	}
	public void BeginHyperspaceEnter(){
		audioSource.PlayOneShot(hyperspaceIn);
	}
	public void BeginHyperspaceLeave(){
		audioSource.PlayOneShot(hyperspaceOut);
	}
}
