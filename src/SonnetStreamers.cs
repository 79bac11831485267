/*
 * Streams sonnet text letter by letter along curves of an IambicSynecdoche spell.
 * FillSonnetDetails pairs each sonnet with the curve at the same index in spell.sonnetStreams. On
 * each effect update, SendInTheSonnets spawns due letters at the curve's first control point,
 * hands them to a CurveFollower, and destroys them once they reach the end. Letters and their
 * particle bursts are parented under one lazily created holder, which DestroyEffects removes when
 * the effect ends.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class SonnetVars
{
	public float lettersRate;
	public float nextLetterGenPercent;
	public string letters;
	public int lastLetter ;
	public int assignedCurveIndex;

	public Dictionary<TextMesh,CurveFollower> letterToPositionDict = new Dictionary<TextMesh, CurveFollower>();
	
	/// <summary>
	/// lettersRate spaces letters evenly over the effect: a 4-letter sonnet gets 0.25, so letters
	/// appear once progress passes 0, 0.25, 0.5 and 0.75. An empty sonnet never spawns, since
	/// lastLetter is never below a length of 0.
	/// </summary>
	public SonnetVars(string sonnet, float duration, int curveIDX)
	{
		this.letters = sonnet;
		lettersRate = 1f / letters.Length;
		assignedCurveIndex = curveIDX;
	}

}

public class SonnetStreamers : UpdatingSelfTimedEffect
{
	public IambicSynecdoche spell;
	
	
	[HideInInspector]
	public List<SonnetVars> sonnetDetails;

	protected GameObject _partToDestroy;

	private TextMesh templateLetter{
		get{ return SpellPropsManager.instance.sonnetLetter;}
	}

	private GameObject particleEffect  {
		get{return SpellPropsManager.instance.iambicParticles.gameObject;}
	}

	/// <summary>
	/// Created on first access with a SelfTimedEffect set to 6 seconds and destroyAfterTime, so the
	/// letters spawned while it exists share one holder.
	/// </summary>
	public GameObject partToDestroy
	{
		get
		{
			if (_partToDestroy == null)
			{
				_partToDestroy = new GameObject();
				_partToDestroy.name = "VolatileIambicSynecdoche";
				SelfTimedEffect sef = _partToDestroy.AddComponent<SelfTimedEffect>();
				sef.duration = 6.0f;
				sef.destroyAfterTime = true;
				sef.StartEffect();
			}
			return _partToDestroy;
		}
	}

	public void FillSonnetDetails(string[] sonnets)
	{
		int sonnetIDX = 0;
		sonnetDetails = new List<SonnetVars>();
		foreach (string sonnet in sonnets)
		{
			// Sonnets beyond the number of curves are dropped.
			if (sonnetIDX >= spell.sonnetStreams.Count) break;
			sonnetDetails.Add(new SonnetVars(sonnet, duration, sonnetIDX));
			sonnetIDX++;
		}
	}

	public override void StartEffect ()
	{
		ModifyEffectUpdate(SendInTheSonnets,true);
		ModifyEffectEnd(DestroyEffects, true);
		base.StartEffect ();
	}

	public void SendInTheSonnets()
	{

		foreach (SonnetVars vars in sonnetDetails)
		{

			// At most one letter per sonnet spawns per call, so if several slots pass within one
			// update, letters fall behind and then catch up one per call.
			if (vars.lastLetter < vars.letters.Length && PercentComplete > vars.nextLetterGenPercent)
			{
				TextMesh letter = Instantiate(
					templateLetter,
					spell.sonnetStreams[vars.assignedCurveIndex].curveControlPoints[0].transform.position,
					Quaternion.identity) as TextMesh;


				letter.transform.parent = partToDestroy.transform;
				// The letter faces the curve's third control point and is then turned -90 degrees
				// about world up.
				letter.transform.LookAt(spell.sonnetStreams[vars.assignedCurveIndex].curveControlPoints[+2].transform);
				letter.transform.rotation = Quaternion.Euler(Vector3.up * -90) * letter.transform.rotation;
			
				// Letters are taken from the end of the string backwards: for "abc", lastLetter 0
				// gives 'c'.
				letter.text = vars.letters[vars.letters.Length-1 - vars.lastLetter] + string.Empty;

				// The dictionary keeps each letter's CurveFollower, both to set its path below and
				// for the finish check.
				vars.letterToPositionDict.Add(letter, letter.gameObject.GetComponent<CurveFollower>());

				// Every fifth letter (lastLetter 0, 5, 10, …) gets a particle burst parented to it
				// at zero local offset, so the burst travels with the letter.
				if (vars.lastLetter % 5 == 0) 
				{
					GameObject firework = Instantiate(particleEffect, spell.sonnetStreams[vars.assignedCurveIndex].curveControlPoints[0].transform.position, 
						                                  vars.letterToPositionDict[letter].transform.rotation) as GameObject;
					firework.transform.parent = vars.letterToPositionDict[letter].transform;
					firework.transform.localPosition = Vector3.zero;
				}
				
				vars.letterToPositionDict[letter].path = spell.sonnetStreams[vars.assignedCurveIndex];
				vars.lastLetter++;
				vars.nextLetterGenPercent = vars.lastLetter * vars.lettersRate;
			}

			// Removals go to a copy because a Dictionary cannot be modified while its keys are
			// being enumerated; the copy then replaces the original.
			var msg = new Dictionary<TextMesh, CurveFollower>(vars.letterToPositionDict);

			foreach (TextMesh ob in vars.letterToPositionDict.Keys)
			{
				if (vars.letterToPositionDict[ob].percent >= 1.0f)
				{
					msg.Remove(ob);
					Destroy(ob.gameObject);
				}
			}
			
			vars.letterToPositionDict = msg;
		}
	}

	public void DestroyEffects()
	{
		// This goes through the property, so if no holder exists one is created here and then
		// destroyed. Clearing the field lets the next letter create a fresh holder.
		Destroy(partToDestroy.gameObject);
		_partToDestroy = null;
	}
}
