/*
 * Fills the scenario selection screen from the current scenario, shows map layers for finished,
 * current and next scenarios, and starts the chosen level through the loading scene. It keeps menu
 * music continuous by syncing its playback time with SplashManager every frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Scenario;

public class ScenarioPanel : MonoBehaviour, IMusicProducer
{

    [Header("Panel stuff")]
    public UILabel txtDistrictName;
    public UILabel txtSchoolName;
    public UILabel txtScenarioTitle;
    public UILabel txtScenarioDescription;
    public UILabel txtDuration;
    public UILabel txtBudget;
    public UILabel txtStudents;

    [Header("Options")]
    public OptionsPanel optionsPanel;

    [Header("Map stuff")]
    public List<Image> mapLayers;

    [Header("Music")]
    public AudioSource audioSource;
    public AudioClip menuButton;
    public AudioClip applyButton;
    public AudioClip checkBox;

    [Header("Checkboxes")]
    public CheckBox chkSandbox;
    public CheckBox chkMillion;

    public static ScenarioPanel instance;
    Sprite[] maps;

    void Awake()
    {
        instance = this;
        // Loads every sprite under the "NewBellona" resources path; Set picks map layers from
        // these by name.
        maps = Resources.LoadAll<Sprite>("NewBellona");
        // Resumes the music at the time the previous screen reached.
        audioSource.time = SplashManager.musicTime;
        SetVolumeTo(MetaSoundManager.musicVolume * GetMaxVolume());
    }

    void Start()
    {
        Set();
    }

    void Update()
    {
        SplashManager.musicTime = audioSource.time;
    }

    public void Set()
    {
        Scenario.Scenario scenario = ScenarioManager.currentScenario;
        txtDistrictName.text = "[u]" + scenario.getDistrictName();
        txtSchoolName.text = scenario.getSchoolName();
        txtScenarioTitle.text = scenario.getName();
        txtScenarioDescription.text = scenario.getShortDescription();
        txtDuration.text = scenario.getDuration();
        txtBudget.text = scenario.GetStartingMoney().ToString();
        txtStudents.text = scenario.getStudents();

        var index = scenario.GetIndex();
        var maxIndex = ScenarioManager.GetMaxIndex();
        chkSandbox.Toggle(false);
        chkMillion.Toggle(false);
        // Sandbox is offered for any scenario before the furthest unlocked one, or once a save
        // carries the GAMEOVER tag. Both boxes are reset to off first, and the million option is
        // enabled only when sandbox is ticked.
        var canPlaySandbox = index < maxIndex || ES2.Exists(Util.saveFile + "?tag=GAMEOVER");
        chkSandbox.isEnabled = canPlaySandbox;
        chkMillion.isEnabled = chkSandbox.toggle;
        // Re-evaluates the million checkbox whenever sandbox is toggled.
        chkSandbox.SetAction(ToggleSandbox);

        // mapLayers needs at least as many entries as there are scenarios. The current and
        // furthest-unlocked scenarios show their normal map, earlier ones show their finished map,
        // and later ones are hidden. First throws if no loaded sprite has the requested name.
        for (int i = 0; i < ScenarioManager.scenarios.Count; i++)
        {
            Scenario.Scenario s = ScenarioManager.scenarios[i];

            if (i == index)
            {
                mapLayers[i].enabled = true;
                mapLayers[i].sprite = maps.First(m => m.name == s.GetMap());
            }
            else if (i == maxIndex)
            {
                mapLayers[i].enabled = true;
                mapLayers[i].sprite = maps.First(m => m.name == s.GetMap());
            }
            else if (i < maxIndex)
            {
                mapLayers[i].enabled = true;
                mapLayers[i].sprite = maps.First(m => m.name == s.GetMapDone());
            }
            else
            {
                mapLayers[i].enabled = false;
                mapLayers[i].sprite = null;
            }
        }
    }

    void ToggleSandbox()
    {
        chkMillion.isEnabled = chkSandbox.toggle;
    }

    public void Achieve()
    {
        Scenario.Scenario scenario = ScenarioManager.currentScenario;
        // Each flag counts only when its box is both enabled and ticked, so a ticked but disabled
        // million box is ignored.
        scenario.isSandbox = chkSandbox.isEnabled && chkSandbox.toggle;
        scenario.isMillion = chkMillion.isEnabled && chkMillion.toggle;
        // The loading scene reads this static to know which level to load next.
        LoadingScreen.scene = scenario.GetLevel();
        SceneManager.LoadScene("Loading");
    }

    public void MainMenu()
    {
        audioSource.PlayOneShot(menuButton);
        SceneManager.LoadScene("slash");
    }

    public void Options()
    {
        if (!optionsPanel.gameObject.activeSelf)
        {
            optionsPanel.gameObject.SetActive(true);
        }
        audioSource.PlayOneShot(menuButton);
    }

    public float GetMaxVolume()
    {
        return 1f;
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
