/*
 * Keeps the list of desks, saves them, and plays a random chair sound from one of three clip
 * lists. Each list is tied to a threshold in a dictionary filled at Start, and saving writes each
 * desk's tag list before asking each desk to save itself.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DeskManager : MonoBehaviour, ISaver{

	public static DeskManager instance;
    public int id;

    [HideInInspector]
	public List<Desk> desks = new List<Desk>();

    [Header("Child chair sounds")]
    public List<AudioClip> chairA = new List<AudioClip>();
    public List<AudioClip> chairB = new List<AudioClip>();
    public List<AudioClip> chairC = new List<AudioClip>();
    
    /// <summary>
    /// Maps a threshold to a clip list; ChairNoise picks the list whose threshold a random draw
    /// beats first.
    /// </summary>
    private Dictionary<float, List<AudioClip>> childChair = new Dictionary<float, List<AudioClip>>();

    void Awake()
    {
		instance = this;
	}

    void Start()
    {
        SetChildChair();
    }

    void SetChildChair()
    {
        // Dictionary.Add throws on a repeated key, so this mapping is filled only once, from
        // Start.
        childChair.Add(0.8f, chairA);
        childChair.Add(0, chairB);
        childChair.Add(0.9f, chairC);
    }

    public void ChairNoise(AudioSource source)
    {
        // Keys are tried as 0.9, 0.8, 0 and each test draws a fresh random number, so chairC has
        // about a 10% chance, chairA about 0.9 × 0.2 = 18%, and chairB the rest.
        List<AudioClip> chosenList = childChair.OrderByDescending(c => c.Key).FirstOrDefault(c => Random.Range(0f, 1f) > c.Key).Value;
        source.PlayOneShot(chosenList[Random.Range(0, chosenList.Count)]);
    }

    public void Save()
    {
        // The tag list is saved first, so the desks can be found by tag when loading.
        ES2.Save(desks.Select(d => GetTag(d)).ToList(), Util.saveFile + "?tag=deskTags");

        desks.ToList().ForEach(d =>
        {
            d.Save();
        });
    }

    public string GetTag(object o)
    {
        // The object must be a Desk, since it is cast without a check.
        return "desk_" + ((Desk)o).uniqueID.ToString();
    }

}
