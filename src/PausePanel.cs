/*
 * Pause menu: while shown it stops the clock and displays a random fact from a localized file. Its
 * buttons resume, open options, restart, load the main menu or map scene, or quit. Restart and the
 * map return first ask for confirmation through the shared confirmation panel.
 */
using System;
using UnityEngine;
using System.IO;
using Email;
using UnityEngine.SceneManagement;

public class PausePanel : MonoBehaviour
{
    public UIButton btnResume;
    public UIButton btnOptions;
    public UIButton btnMainMenu;
    public UIButton btnQuit;
    public UIButton btnRestart;
    public UIButton btnNewBellona;
    public UILabel txtFact;
    public OptionsPanel optionsPanel;

    private string[] facts;

    void Awake()
    {
        // Read once on load; each line is one fact, and the file needs at least one line for the
        // random pick.
        facts = File.ReadAllLines(Localizer.GetLangPath("Facts.txt"));
    }

    void Start()
    {
        // EventDelegates
        EventDelegate.Add(btnResume.onClick, Resume);
        EventDelegate.Add(btnOptions.onClick, Options);
        EventDelegate.Add(btnMainMenu.onClick, MainMenu);
        EventDelegate.Add(btnQuit.onClick, Quit);
        EventDelegate.Add(btnRestart.onClick, Restart);
        if (Util.isScenario) {
            EventDelegate.Add(btnNewBellona.onClick, GoToMap);
        } else {
            btnNewBellona.gameObject.SetActive(false);
        }
    }

    void Restart()
    {
        // The string is a key passed to the confirmation panel, along with the action to run on
        // confirm.
        PanelManager.instance.confirmationPanel.Set("really_restart", Loader.RestartLevel);
    }

    void OnEnable()
    {
        txtFact.text = facts[UnityEngine.Random.Range(0, facts.Length)];

        TimeManager.instance.Pause();
    }

    void OnDisable()
    {
        TimeManager.instance.RegularSpeed();
    }

    void Resume()
    {
        Audio();
        gameObject.SetActive(false);
    }

    void Options()
    {
        Audio();
        // This panel is disabled first, which restores regular speed; the options panel's OnEnable
        // then pauses again, so the clock stays stopped.
        gameObject.SetActive(false);
        optionsPanel.gameObject.SetActive(true);
    }

    void MainMenu()
    {
        SceneManager.LoadScene("slash");
    }

    void GoToMap()
    {
        if (!Util.isScenario) {
            return;
        }

        PanelManager.instance.confirmationPanel.Set("main_menu_new_bellona_confirm", NewBellona);

    }

    void NewBellona()
    {
        SceneManager.LoadScene("New Bellona");
    }

    void Quit()
    {
        Application.Quit();
    }

    void Audio()
    {
        UISoundManager.instance.Play(UISoundManager.instance.menuButton);
    }
}
