/*
 * Plays the match music on its own AudioSource and answers the wider music system through
 * IMusicProducer. While a match is pending it plays a single layer from the start. BeginGame swaps
 * in the full mix at the same playback time, and EndGame fades out and stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fruitbol {
	[RequireComponent(typeof(AudioSource))]
	public class FruitbolMusicManager : MonoBehaviour, IMusicProducer {
		
		public AudioClip layerA;
		public AudioClip allLayers;
		public AudioSource audioSource;
		public static FruitbolMusicManager instance;

		private void Awake() {
			instance = this;
		}

		public float GetMaxVolume() {
			return MusicManager.instance.GetMaxVolume();
		}

		public void SetVolumeTo(float amount) {
			audioSource.volume = amount;
		}

		public AudioSource GetAudioSource() {
			return audioSource;
		}

		public void PendingGame() {
			audioSource.clip = layerA;
			audioSource.time = 0;
			audioSource.Play();
		}

		/// <summary>
		/// Keeps the playback position across the clip swap, so the added layers join in step.
		/// </summary>
		public void BeginGame() {
			float t = audioSource.time;
			audioSource.clip = allLayers;
			audioSource.time = t;
			audioSource.Play();
		}

		public void EndGame() {
			StartCoroutine(FadeOut());
		}

		/// <summary>
		/// Lowers the volume by 0.01 every 0.01 seconds; from full volume 1 this takes 100 steps,
		/// at least a second.
		/// </summary>
		IEnumerator FadeOut() {
			while (audioSource.volume > 0) {
				audioSource.volume -= 0.01f;
				yield return new WaitForSeconds(0.01f);
			}
			audioSource.Stop();
		}

		private void Start() {
			audioSource = GetComponent<AudioSource>();
		}
	}
}
