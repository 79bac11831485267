/*
 * Runs the options screen, wiring its buttons, the language list and the checkboxes to the static
 * settings they control. It opens one of three sub-panels at a time. While the screen is shown the
 * game clock is paused, and regular speed returns when it is hidden. All sounds go through
 * PlaySound, which the sub-panels also call. The clear-save confirmation is wired only when no
 * scenario is running; otherwise its button is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Scenario;

public class OptionsPanel : MonoBehaviour
{
    [Header("Checkboxes")]
    public CheckBox chkTutorials;
    public CheckBox chkMapToolbox;

    [Header("Restart Message")]
    public GameObject lblRestartMessage;

    UIPopupList drpLanguages;

    [Header("Buttons")]
    public UIButton btnBack;
    public UIButton btnReset;
    public UIButton btnClearSave;

    [Header("SubWindow Buttons")]
    public UIButton btnShortcuts;
    public UIButton btnVideoSettings;
    public UIButton btnAudioSettings;

    [Header("Audio")]
    public AudioClip menuButton;
    public AudioClip slider;
    public AudioClip reset;

    [Header("Sub Windows")]
    public KeyBindingsPanel keyBindings;
    public VideoSettingsPanel videoSettings;
    public AudioSettingsPanel audioSettings;

    /// <summary>
    /// Maps each sub-window to its panel object so OpenSubWindow can show one and hide the rest.
    /// </summary>
    Dictionary<SubWindow, GameObject> subWindows;

    enum SubWindow
    {
        KeyBindings,
        VideoSettings,
        AudioSettings
    }

    [Header("Clear save file")]
    public GameObject clearSave;
    public UIButton btnClearSaveYes;
    public UIButton btnClearSaveNo;

    void Back()
    {
        gameObject.SetActive(false);
        PlaySound(menuButton);
    }

    /// <summary>
    /// Falls back from the UI sound manager to the splash screen's audio source and then to the
    /// scenario panel's, whichever exists in the current scene.
    /// </summary>
    public void PlaySound(AudioClip audioClip)
    {
        if (UISoundManager.instance != null) {
            UISoundManager.instance.Play(audioClip);
        } else if (SplashManager.instance != null) {
            SplashManager.instance.UIAudio.PlayOneShot(audioClip);
        } else {
            ScenarioPanel.instance.audioSource.PlayOneShot(audioClip);
        }
    }

    void Start()
    {
        subWindows = new Dictionary<SubWindow, GameObject>() {
            { SubWindow.KeyBindings, keyBindings.gameObject },
            { SubWindow.VideoSettings, videoSettings.gameObject },
            { SubWindow.AudioSettings, audioSettings.gameObject },
        };

        drpLanguages = GetComponentInChildren<UIPopupList>();
        SetLanguages();
        // The handler is attached after SetLanguages fills and sets the list, so that initial
        // value is not passed to UpdateLanguage.
        EventDelegate.Add(drpLanguages.onChange, UpdateLanguage);

        // Buttons
        EventDelegate.Add(btnBack.onClick, Back);
        EventDelegate.Add(btnReset.onClick, Reset);
        EventDelegate.Add(btnShortcuts.onClick, delegate {
            OpenSubWindow(SubWindow.KeyBindings);
        });
        EventDelegate.Add(btnVideoSettings.onClick, delegate {
            OpenSubWindow(SubWindow.VideoSettings);
        });
        EventDelegate.Add(btnAudioSettings.onClick, delegate {
            OpenSubWindow(SubWindow.AudioSettings);
        });

        // Only display on main menu
        if (ScenarioManager.instance == null) {
            // A null ScenarioManager is taken to mean the main menu, the only place where clearing
            // the save is offered.
            EventDelegate.Add(btnClearSave.onClick, ClickClearSave);
            EventDelegate.Add(btnClearSaveYes.onClick, ClearSave);
            EventDelegate.Add(btnClearSaveNo.onClick, DoNotClearSave);
        } else {
            btnClearSave.gameObject.SetActive(false);
        }

        // Checkboxes start from the current static values, and their actions then write changes
        // back to those values.
        chkTutorials.Toggle(TutorialManager.doTutorial);
        chkTutorials.SetAction(UpdateTutorial);

        chkMapToolbox.Toggle(MapManager.showToolbox);
        chkMapToolbox.SetAction(UpdateMapToolbox);
    }

    void OnEnable()
    {
        if (TimeManager.instance != null) {
            // Pausing on enable and restoring regular speed on disable keeps the clock stopped
            // exactly while this screen is up.
            TimeManager.instance.Pause();
        }
        lblRestartMessage.SetActive(false);
    }

    void OnDisable()
    {
        if (TimeManager.instance != null) {
            TimeManager.instance.RegularSpeed();
        }
    }

    void SetLanguages()
    {
        drpLanguages.Clear();
        Localization.knownLanguages.ToList().ForEach(a => drpLanguages.AddItem(a));
        drpLanguages.value = OptionsManager.GetLanguage();
    }

    void UpdateLanguage()
    {
        // The choice is only stored here, so the restart message is shown while it differs from
        // the active language.
        OptionsManager.Write(OptionsManager.OptionType.Language, drpLanguages.value);
        lblRestartMessage.SetActive(drpLanguages.value != Localization.language);
        PlaySound(slider);
    }

    void OpenSubWindow(SubWindow window)
    {
        PlaySound(menuButton);
        // Activates the chosen window and deactivates all the others, so at most one sub-panel is
        // open.
        foreach(var w in subWindows.Keys) {
            subWindows[w].SetActive(w == window);
        }
    }

    void CloseAllSubWindows()
    {
        foreach (var w in subWindows.Keys) {
            subWindows[w].SetActive(false);
        }
    }

    void UpdateTutorial()
    {
        TutorialManager.doTutorial = chkTutorials.toggle;
    }

    void UpdateMapToolbox()
    {
        MapManager.showToolbox = chkMapToolbox.toggle;
    }

    void Reset()
    {
        // After defaults are restored, the controls are refreshed from the static values rather
        // than set directly.
        OptionsManager.ResetAllToDefault();

        chkTutorials.Toggle(TutorialManager.doTutorial);
        chkMapToolbox.Toggle(MapManager.showToolbox);
        SetLanguages();

        PlaySound(reset);
    }

    void ClickClearSave()
    {
        // Only opens the yes/no confirmation; nothing is cleared until btnClearSaveYes calls
        // ClearSave.
        clearSave.SetActive(true);
        PlaySound(reset);
    }

    void ClearSave()
    {
        // If scenario doesn't get reset and we go back to the map
        // You'll start from where you left off instead of the beginning of the scenario
        // So we prevent that by explicitly resetting the save data every time 
        // on the main menu
        Loader.NewGame();

        // Outside the slash scene, loading it replaces the current scene; inside it, only the
        // confirmation is closed.
        if (SceneManager.GetActiveScene().name != "slash") {
            SceneManager.LoadScene("slash");
        } else {
            PlaySound(reset);
            clearSave.SetActive(false);
        }
    }

    void DoNotClearSave()
    {
        PlaySound(reset);
        clearSave.SetActive(false);
    }
}
