/*
 * Holds the pineapple's clips and plays a bounce sound each time an animation calls Bounce.
 */
using System;
using UnityEngine;
/// <summary>
/// Sound class for pineapples..
/// </summary>
public class PineappleSounds : SchoolAgentSounds
{
	/// <summary>
	/// unique sounds that it plays.
	/// </summary>
	[Header("Bounce")]
	public AudioClip yip;
	public AudioClip bounce,soft;


	/// <summary>
	/// called from a character animation when it to-and-fro's
	/// </summary>
	public void Bounce()
	{
		//There's a small change to play the bounce, but otherwise you play the soft bounce.
		//.15 is a bit too easy to hear otherwise.
		float chance = UnityEngine.Random.Range(0.0f,1.0f );
		// A draw at or below 0.15 plays bounce, about 15% of bounces, and the rest play soft.
		if( chance <= 0.15 )
			audioSource.PlayOneShot(bounce);
		else audioSource.PlayOneShot(soft);
	}
}
