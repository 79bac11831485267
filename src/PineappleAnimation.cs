/*
 * Pineapple animation that plays the sit trigger and snaps to the chair, with a yip from the
 * PineappleSounds on the same GameObject both when sitting and when leaving the seat.
 */
using UnityEngine;


/// <summary>
/// Animation class for pineapples. Record scratch.
/// </summary>
public class PineappleAnimation : StudentAnimation
{

	/// <summary>
	/// A reference to pineapple sounds.
	/// </summary>
	private PineappleSounds pineappleSounds;

	public PineappleAnimation()
	{}
	// Use this for initialization
	void Start ()
	{
		// Sit and Unseat use this cached reference, so they need Start to have run on an object
		// carrying PineappleSounds.
		pineappleSounds = GetComponent<PineappleSounds>();
	}

	public override void Sit()
	{
		//Play the sit animation, snap to the chair and yip.
		animator.SetTrigger ("sit");
		SnapToChair();
		pineappleSounds.audioSource.PlayOneShot(pineappleSounds.yip);
	}

	/// <summary>
	/// This is the new unseat, since pineapples don't sit on chairs, we won't want the "move to the chair" function to be called on unseat.
	/// </summary>
	public override void Unseat()
	{
		pineappleSounds.audioSource.PlayOneShot(pineappleSounds.yip);
	}
}
