/*
 * Tracks who is in a stall through its trigger: an entering agent becomes the occupier, and
 * leaving clears it and plays a random flush. Setting occupier shows the mesh only while the stall
 * is occupied and plays the blur clip on occupy. Bathroom reads occupied to hand out free stalls.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(Rigidbody))]
public class BathroomStall : MonoBehaviour, ISoundProducer
{
    public bool occupied { get { return occupier != null; } }
    MeshRenderer meshRenderer;
    [HideInInspector]
    public AudioSource audioSource;
    public AudioClip blurAudio;
    SchoolAgent _occupier;
    public SchoolAgent occupier
    {
        get
        {
            return _occupier;
        }
        set
        {
            _occupier = value;
            meshRenderer.enabled = occupied;
            if (occupied)
                audioSource.PlayOneShot(blurAudio);
        }
    }

    void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        audioSource = GetComponent<AudioSource>();
        // meshRenderer and audioSource must be fetched before this, because the setter uses them;
        // setting null starts the mesh hidden.
        occupier = null;
    }

    /// <summary>
    /// A second agent entering replaces the occupier, and any agent leaving clears it.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        SchoolAgent agent = col.gameObject.GetComponent<SchoolAgent>();
        if (agent != null)
        {
            occupier = agent;
        }
    }

    void OnTriggerExit(Collider col)
    {
        SchoolAgent agent = col.gameObject.GetComponent<SchoolAgent>();
        if (agent != null)
        {
            occupier = null;
            Flush();
        }
    }

    void Flush()
    {
        // ChildSoundManager's toilet list must be non-empty.
        AudioClip clip = ChildSoundManager.instance.toilet[Random.Range(0, ChildSoundManager.instance.toilet.Count)];
        audioSource.PlayOneShot(clip);
    }

    public float GetMaxVolume()
    {
        return 0.5f;
    }

    public void SetVolumeTo(float amount)
    {
        // SetVolumeTo and GetAudioSource may run before Start, so the source is fetched here when
        // it is still missing.
        if(audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        audioSource.volume = amount;
    }

    public AudioSource GetAudioSource()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        return audioSource;
    }
}
