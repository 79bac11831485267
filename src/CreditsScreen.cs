/*
 * Plays the end credits: it picks the voiced or unvoiced track from gaveUp, shows the matching
 * result text and uses the track length to time everything else. Posters loaded from resources are
 * shuffled and cycled evenly after a short splash delay. The credits table's scroll strength is
 * tuned from its height and the track length. The scene changes to "slash" when the track ends or
 * on any key press. Credit entries are parsed from an XML file into two lists, and music volume is
 * adjusted by adding a change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class CreditsScreen : MonoBehaviour, IMusicProducer 
{
    public UI2DSprite image;
    Sprite[] posters;
    [Header("Empty space")]
    public GameObject emptySpace;

    [Header("Audio")]
    public AudioClip vox;
    public AudioClip noVox;
    [Header("Winner")]
    public UILabel lblWinner;
    /// <summary>
    /// Static so an earlier scene can set it before this one loads; left at true, the unvoiced
    /// track and the gave-up text are used.
    /// </summary>
    public static bool gaveUp = true;
    float posterTime; // Time in seconds that each poster will stay before changing.
    int posterCount; // Number of posters that have already shown.

    const float deltaScroll = 0.01f;
    List<SubalternStruct> subalternData = new List<SubalternStruct>();
    List<SubalternStruct> helpData = new List<SubalternStruct>();

    float totalTime;

    SpringPanel spring;

    internal struct SubalternStruct
    {
        internal string name;
        internal string image;
        internal string job;

        internal SubalternStruct(string name, string job, string image)
        {
            this.name = name;
            this.job = job;
            this.image = image;
        }
    }

    /// <summary>
    /// Time scale is reset to 1 because WaitForSeconds in the coroutines runs on scaled time.
    /// totalTime is read from the clip before they start, since NextPoster, WaitForEnd and
    /// CalculateVelocity all depend on it.
    /// </summary>
    void Start()
    {
        posters = Resources.LoadAll<Sprite>("credits/posters");

        CreditsPanel panel = FindObjectOfType<CreditsPanel>();
        spring = panel.GetComponentInChildren<SpringPanel>();
        spring.enabled = true;
        
        Time.timeScale = 1f;
        
        if (gaveUp)
        {
            GetAudioSource().clip = noVox;
            lblWinner.text = Localizer.LookUp("you_gave_up");
        }
        else
        {
            GetAudioSource().clip = vox;
            lblWinner.text = Localizer.LookUp("you_won");
        }
        GetAudioSource().Play();
        totalTime = GetAudioSource().clip.length;
        LoadXML();
        posters = posters.ToList().Shuffle().ToArray();
        StartCoroutine(SplashPoster());
        StartCoroutine(WaitForEnd());
        StartCoroutine(LateStart());
    }

    /// <summary>
    /// Sums the child widget heights plus one padding per child, takes twice that height minus the
    /// panel's y offset as the distance and divides it by the track length. Example: a height of
    /// 1000, panelY of 200 and a totalTime of 180 give (2000 - 200) / 180 = 10, so the spring
    /// strength becomes 0.1.
    /// </summary>
    void CalculateVelocity(UITable table)
    {
        // Calculate height of the table
        List<Transform> list = table.GetChildList();
        float height = list.Sum(t => t.GetComponent<UIWidget>().height) + list.Count * table.padding.y;

        float panelY = table.transform.parent.localPosition.y;
        float delta = height * 2f - panelY; // This value seems arbitrary, but it works.
        float velocity = delta / totalTime;
        FindObjectOfType<SpringPanel>().strength = 1f/velocity;
    }

    /// <summary>
    /// Waits until the end of the frame before appending the spacer, repositioning and measuring
    /// the table.
    /// </summary>
    IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        var table = FindObjectOfType<CreditsPanel>().table;
        NGUITools.AddChild(table.gameObject, emptySpace);
        table.Reposition();
        CalculateVelocity(table);
    }

    /// <summary>
    /// Reads Data/Credits.xml under the data path with no XmlResolver, so external resources are
    /// not fetched. Entries with a subaltern attribute go to subalternData, those with help go to
    /// helpData, and those with neither are ignored.
    /// </summary>
    void LoadXML()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(Application.dataPath + "/Data/Credits.xml");
        XmlNodeList nodes = xmlDoc.GetElementsByTagName("Entry");
        foreach(XmlNode node in nodes)
        {
            if(node.Attributes["subaltern"] != null)
            {
                subalternData.Add(GetSubalternData(node));
            }
            else if(node.Attributes["help"] != null)
            {
                helpData.Add(GetSubalternData(node));
            }
        }
    }

    /// <summary>
    /// The first and job elements are required, since InnerText is read from them directly; last is
    /// appended after a space when present, and image defaults to empty.
    /// </summary>
    SubalternStruct GetSubalternData(XmlNode node)
    {
        string name = node.SelectSingleNode("first").InnerText;
        if(node.SelectSingleNode("last") != null)
        {
            name += " " + node.SelectSingleNode("last").InnerText;
        }
        string job = node.SelectSingleNode("job").InnerText;
        string image = string.Empty;
        if(node.SelectSingleNode("image") != null)
        {
            image = node.SelectSingleNode("image").InnerText;
        }
        return new SubalternStruct(name, job, image);
    }



    /// <summary>
    /// Each poster stays for totalTime divided by the poster count. Example: 10 posters over 200
    /// seconds gives 20 seconds each.
    /// </summary>
    IEnumerator NextPoster()
    {
        float posterTime = totalTime / posters.Length;
        while (posterCount < posters.Length)
        {
            image.sprite2D = posters[posterCount];
            posterCount++;
            yield return new WaitForSeconds(posterTime);
        }
    }

    IEnumerator SplashPoster()
    {
        yield return new WaitForSeconds(4.5f);
        StartCoroutine(NextPoster());
    }

    void Update()
    {
        if(Input.anyKeyDown)
        {
            SceneManager.LoadScene("slash");
        }
    }

    IEnumerator WaitForEnd()
    {
        yield return new WaitForSeconds(totalTime);
        SceneManager.LoadScene("slash");
    }

    public float GetMaxVolume()
    {
        return 1;
    }

    /// <summary>
    /// Adds adjust to the current volume rather than setting it, so callers pass a change.
    /// </summary>
    public void SetVolumeTo(float adjust)
    {
        GetAudioSource().volume += adjust;
    }

    /// <summary>
    /// Fetched on every call; RequireComponent guarantees the AudioSource exists.
    /// </summary>
    public AudioSource GetAudioSource()
    {
        return GetComponent<AudioSource>();
    }
}
