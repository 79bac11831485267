/*
 * Opens a door when a moving agent enters its trigger and closes it two seconds after an agent
 * leaves, playing a random sound from the shared DoorManager lists each time. The Animator's
 * current state name decides whether a trigger is sent, so an open door is not reopened and a
 * closed one is not closed again. Subclasses override Open and Close to use other triggers. It
 * exposes its volume through ISoundProducer with a maximum of 0.5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoorAnimator : MonoBehaviour, ISoundProducer
{
    protected Animator anim;
    List<AudioClip> openSounds { get { return DoorManager.instance.openSounds; } }
    List<AudioClip> closeSounds { get { return DoorManager.instance.closeSounds; } }
    public AudioSource audioSource;
    private int numEntities = 0;
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    protected virtual void OnTriggerEnter(Collider col)
    {
        SchoolAgent agent = col.gameObject.GetComponent<SchoolAgent>();
        // Agents whose speed is zero do not open the door.
        if (agent != null && agent.speed > 0f)
        {
            numEntities++;
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("closed")
                || anim.GetCurrentAnimatorStateInfo(0).IsName("closed_mirror"))
            {
                Open();
            }
        }
    }

    protected virtual void OnTriggerExit(Collider col)
    {
        StartCoroutine(CheckExit(col));
    }

    /// <summary>
    /// After the delay the collider may have been destroyed, and the Unity null check then skips
    /// it; the door is closed only if the animator is in an opened state at that moment.
    /// </summary>
    IEnumerator CheckExit(Collider col)
    {
        yield return new WaitForSeconds(2f);
        if (col != null)
        {
            SchoolAgent agent = col.gameObject.GetComponent<SchoolAgent>();
            if (agent != null)
            {
                numEntities--;
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("opened") ||
                    anim.GetCurrentAnimatorStateInfo(0).IsName("opened_mirror"))
                {
                    Close();
                }
            }
        }
    }
    
    protected virtual void Open()
    {
        anim.SetTrigger("open");
        // The sound lists must be non-empty; the int overload of Random.Range excludes its upper
        // bound, so every clip can be chosen.
        audioSource.PlayOneShot(openSounds[Random.Range(0, openSounds.Count)]);
    }

    protected virtual void Close()
    {
        anim.SetTrigger("close");
        audioSource.PlayOneShot(closeSounds[Random.Range(0, closeSounds.Count)]);
    }

    public void OpenDebug()
    {
        Open();
    }

    public float GetMaxVolume()
    {
        return 0.5f;
    }

    public void SetVolumeTo(float amount)
    {
        audioSource.volume = amount;
    }

    public AudioSource GetAudioSource()
    {
        return audioSource;
    }

}
