/*
 * On click, opens the first DoorAnimator found in the scene.
 */
using UnityEngine;


public class DoorSoundDebugger : MonoBehaviour
{
	DoorAnimator door;

    void Start()
    {
        door = FindObjectOfType<DoorAnimator>();
    }

    void OnClick()
    {
    	door.OpenDebug();
    }
}
