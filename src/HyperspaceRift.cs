/*
 * On an entry rift, DoEnd makes the current bus open and unload or board. On an exit rift it calls
 * Exit. Either way, the rift then hides itself.
 */
using UnityEngine;

public class HyperspaceRift : MonoBehaviour, ISoundProducer {

    public bool isSpawn;

    public AudioSource audioSource;

    public void Open(){
		gameObject.SetActive(true);
	}
	public void DoEnd(){
		if(isSpawn){
			BusManager.instance.GetCurrentBus().SpawnOrConsume();
		}
		else{
			BusManager.instance.GetCurrentBus().Exit();
		}
		gameObject.SetActive(false);
		
	}
    #region ISoundProducer Members

    public float GetMaxVolume() {
        return 1f;
    }

    public void SetVolumeTo(float amount) {
        audioSource.volume = amount;
    }

    public AudioSource GetAudioSource() {
        return audioSource;
    }

    #endregion
}
