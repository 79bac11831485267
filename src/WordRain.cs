/*
 * Spawner that writes one of wordsToRain into each spawned particle's TextMesh, using either a
 * random word per particle or the same word throughout.
 */
using UnityEngine;

public class WordRain : ToFromFauxParticleSpawner {

	public string[] wordsToRain;
	public bool randomWord;

	private int wordToUse = 0;

	public override void StartEffect ()
	{
		if (randomWord)
		{
			wordToUse = Random.Range(0, wordsToRain.Length);
		}
		base.StartEffect ();
	}

	public override FauxParticleEffect SpawnFauxParticle ()
	{
		FauxParticleEffect effect = base.SpawnFauxParticle();
		WordExplodeFauxParticleEffect wordExParticle = effect.gameObject.GetComponent<WordExplodeFauxParticleEffect>();

		if (randomWord)
		{
			wordToUse = Random.Range(0, wordsToRain.Length);
		}

		// Without randomWord, wordToUse stays 0, so every particle shows the first word. The
		// spawned prefab needs a WordExplodeFauxParticleEffect component.
		wordExParticle.myWord.text = wordsToRain[wordToUse];

		return wordExParticle;
	}
}
