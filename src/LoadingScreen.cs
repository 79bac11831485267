/*
 * Shows a loading screen while the scene named in the static scene field loads in the background.
 * Start picks a random fact line and a random background, resets the shared music time and starts
 * this screen's own audio. The Load coroutine yields each frame until the async load finishes. The
 * audio source is exposed for volume control through ISoundProducer.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class LoadingScreen : MonoBehaviour, ISoundProducer
{
    /// <summary>
    /// Must be set before this screen starts, because Load passes it to LoadSceneAsync.
    /// </summary>
    public static string scene;
    public static bool isNebraska;
    AsyncOperation asy;
    string[] facts;

    public UILabel txtFact;
    public Image bg;
    public AudioSource audioSource;
    public List<Sprite> sprites = new List<Sprite>();

    void Awake()
    {
        MetaSoundManager.AdjustSFX();
        Time.timeScale = 1;

        // Records whether the first UILabel that Unity finds contains the text 'Nebraska', and is
        // false when there is no label.
        isNebraska = IsNebraska();
    }

    void Start()
    {
        facts = File.ReadAllLines(Localizer.GetLangPath("Facts.txt"));
        // Random.Range with ints excludes the upper bound, so any line can be picked, but an empty
        // file leaves nothing to index.
        txtFact.text = facts[Random.Range(0,facts.Length)];

        StartCoroutine(Load());

        bg.sprite = sprites[Random.Range(0, sprites.Count)];

        SplashManager.musicTime = 0f;

        audioSource.Play();

        StartCoroutine(LateStart());
    }

    IEnumerator Load()
    {
        //load level in background
        asy = SceneManager.LoadSceneAsync(scene);

        //wait for scene to be done
        while (!asy.isDone)
        {
            yield return null;
        }
    }

    public float GetMaxVolume()
    {
        return 1f;
    }

    public void SetVolumeTo(float amount)
    {
        GetAudioSource().volume = amount;
    }

    public AudioSource GetAudioSource()
    {
        return audioSource;
    }

    IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
    }

    bool IsNebraska()
    {
        UILabel label = FindObjectOfType<UILabel>();
        if (label == null) return false;

        return label.text.Contains("Nebraska");
    }
}
