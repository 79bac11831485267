/*
 * Faux particle that bursts a word into physics-driven letters. SpawnThings strips spaces from the
 * TextMesh text and spawns one copy of the first toSpawn prefab per remaining character. Each copy
 * gets its letter and an upward-biased velocity kick.
 */
using UnityEngine;

public class WordExplodeFauxParticleEffect : FauxParticleEffect
{
	public TextMesh _myWord;

	public TextMesh myWord
	{
		get
		{
			if (_myWord == null)
			{
				_myWord = GetComponent<TextMesh>();
			}
			return _myWord;
		}
		
		set
		{
			
		}
	}

	public string ExplosionText{get{return MyWordForExplosion(myWord.text);}}

	protected string MyWordForExplosion(string originalText)
	{
		string returnValue =originalText;
		returnValue = returnValue.Replace(" ", string.Empty);
		return returnValue;
	}

	protected override void SpawnThings ()
	{
		spawnAll = false;
		// ExplosionText is recomputed on each iteration; "HI THERE" yields 7 letters.
		for (int i = 0; i < ExplosionText.Length; i ++)
		{
			// A missing prefab stops spawning before any further letter is made.
			if (toSpawn == null || toSpawn[0] == null)return;

			WordExplodeFauxParticleEffect particle = (Instantiate(toSpawn[0], transform.position, Quaternion.identity) as GameObject).GetComponent<WordExplodeFauxParticleEffect>();
			PeriodicPropOmitter.instance.AddProp(particle.transform);

			if (particle == null)Debug.LogWarning("The desired particle does not have the correct component, is: " + toSpawn[0].name +" the prefab you were looking for?");
			if (particle.myWord != null)
			{
				particle.myWord.text = System.Convert.ToString(ExplosionText[i]);
			}
			// lerpPosition is turned off so that the Rigidbody, rather than the faux-particle
			// path, moves the letter.
			particle.lerpPosition = false;
			
			Rigidbody rig = particle.gameObject.GetComponent<Rigidbody>();
			particle.gameObject.SetActive(true);
			particle.enabled = true;
			// Adding Vector3.up to a point in the unit sphere keeps the y component at 0 or above,
			// so letters never fly downward. The normalized direction times 3 is applied as an
			// instant velocity change.
			rig.AddForceAtPosition((Random.insideUnitSphere + Vector3.up).normalized * 3.0f, transform.position, ForceMode.VelocityChange);
		}
	}
}
