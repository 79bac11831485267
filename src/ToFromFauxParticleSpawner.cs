/*
 * Spawns faux particles at a fixed interval while the effect runs, each flying from a random point
 * in startArea to one in endArea. Prefabs are picked in array order or at random. When the effect
 * ends, the linked Weterologi spell is ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToFromFauxParticleSpawner : UpdatingSelfTimedEffect
{
	public VolumetricSpawner startArea;
	public VolumetricSpawner endArea;
	public FauxParticleEffect[] particlesToSpawn;
	protected int indexToSpawn;

	public Weterologi spell;

	protected List<FauxParticleEffect> spawnedParticles = new List<FauxParticleEffect>();

	protected float lastSpawn;
	public float timeBetweenSpawns;

	public bool spawnInOrder = true;
	
	public override void StartEffect ()
	{
		if (!spawnInOrder)
		{
			indexToSpawn = Random.Range(0, particlesToSpawn.Length);
		}

		ModifyEffectUpdate(TimedSpawn, true);
		base.StartEffect ();
	}

	public void TimedSpawn()
	{
		// lastSpawn starts at 0, so the first spawn comes on the first update once Time.time
		// exceeds timeBetweenSpawns. At most one particle spawns per update.
		if (Time.time - lastSpawn > timeBetweenSpawns)
		{
			SpawnFauxParticle();
			lastSpawn = Time.time;
		}
	}

	public virtual FauxParticleEffect SpawnFauxParticle()
	{
		FauxParticleEffect effect;
		effect = Instantiate(particlesToSpawn[indexToSpawn]);
		effect.startPos = startArea.GetPosition();
		effect.endPos = endArea.GetPosition();
		effect.transform.position = effect.startPos;

		PeriodicPropOmitter.instance.AddProp(effect.transform);

		effect.gameObject.SetActive(true);
		effect.StartEffect();
		// The spawned particle is also returned, so overrides such as WordRain can adjust it.
		spawnedParticles.Add(effect);
		
		if (!spawnInOrder)
		{
			indexToSpawn = Random.Range(0, particlesToSpawn.Length);
		}
		else
		{
			// In order mode, three prefabs are used as 0, 1, 2, 0, …. Random.Range with ints
			// excludes the upper bound, so for a non-empty array a random pick is a valid index.
			indexToSpawn ++;
			if (indexToSpawn >= particlesToSpawn.Length)
			{
				indexToSpawn = 0;
			}
		}
		
		return effect;
	}

	protected override void OnEffectEnd ()
	{
        spell.End();
	}
}
