/*
 * Shares the door open and close sound lists through a static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorManager : MonoBehaviour {

    public static DoorManager instance;

	void Awake(){
		instance = this;
    }

    public List<AudioClip> openSounds = new List<AudioClip>();
    public List<AudioClip> closeSounds = new List<AudioClip>();
}
