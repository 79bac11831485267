using UnityEngine;
using UnityEngine.SceneManagement;
using Scenario;

/// <summary>
/// The main menu ("slash"). It loads the player's settings and progress, and offers New Game while
/// there is no save, Continue once there is one (Options can clear it), the map, options, credits
/// and quit. Its music position carries over to the map through musicTime.
/// </summary>
public class SplashManager : MonoBehaviour, IMusicProducer, ISoundProducer
{
    public static SplashManager instance;
    public static float musicTime;

    [Header("Audio")]
    public AudioSource music;
    public AudioSource UIAudio;
    public AudioClip menuButton;
    public AudioClip checkBox;
    public AudioClip close;

    [Header("Buttons")]
    public UIButton btnNewGame;
    public UIButton btnContinue;
    public UIButton btnMap;
    public UIButton btnOptions;
    public UIButton btnCredits;
    public UIButton btnQuit;

    [Header("Panels")]
    public OptionsPanel optionsPanel;
    public CreditsPanel creditsPanel;

    void Awake()
    {
        instance = this;
        OptionsManager.Load();
        KeyManager.LoadFromCSV();

        // progress for the map and Continue, read the way Loader reads it in a level
        Loader.LoadType loadType = Loader.loadType;
        if (loadType.Equals(Loader.LoadType.freshLevel))
            ScenarioManager.LoadFresh();
        else if (loadType.Equals(Loader.LoadType.loadedGame))
            Loader.ScenarioMetaData();
    }

    void Start()
    {
        EventDelegate.Add(btnNewGame.onClick, NewGame);
        EventDelegate.Add(btnContinue.onClick, Continue);
        EventDelegate.Add(btnMap.onClick, Map);
        EventDelegate.Add(btnOptions.onClick, () => Show(optionsPanel.gameObject));
        EventDelegate.Add(btnCredits.onClick, () => Show(creditsPanel.gameObject));
        EventDelegate.Add(btnQuit.onClick, Application.Quit);
        SetButtons();

        music.Play();
        music.time = musicTime;
    }

    void Update()
    {
        musicTime = music.time;
    }

    public void SetButtons()
    {
        bool hasSave = ES2.Exists(Util.saveFile);
        btnContinue.gameObject.SetActive(hasSave);
        btnNewGame.gameObject.SetActive(!hasSave);
    }

    void NewGame()
    {
        Loader.NewGame();
        LoadLevel();
    }

    void Continue()
    {
        LoadLevel();
    }

    void LoadLevel()
    {
        UIAudio.PlayOneShot(menuButton);
        LoadingScreen.scene = ScenarioManager.currentScenario.GetLevel();
        SceneManager.LoadScene("Loading");
    }

    void Map()
    {
        UIAudio.PlayOneShot(menuButton);
        SceneManager.LoadScene("New Bellona");
    }

    void Show(GameObject panel)
    {
        UIAudio.PlayOneShot(menuButton);
        panel.SetActive(true);
    }

    public float GetMaxVolume()
    {
        return 1f;
    }

    // IMusicProducer: the menu music
    public void SetVolumeTo(float amount)
    {
        music.volume = amount;
    }

    public AudioSource GetAudioSource()
    {
        return music;
    }

    // ISoundProducer: the buttons' sound effects
    void ISoundProducer.SetVolumeTo(float amount)
    {
        UIAudio.volume = amount;
    }

    AudioSource ISoundProducer.GetAudioSource()
    {
        return UIAudio;
    }
}
