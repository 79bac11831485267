/*
 * Keyboard shortcuts are loaded from a CSV table into commands, each mapped to an action through a
 * fixed name table. Start fills the list of every Unity key code and loads the table; each frame
 * Update runs commands whose main or alternate key was pressed, or is held for hold commands,
 * unless input is locked. The table can be written back to a file or reset from a defaults file.
 * The actions open panels, step game speed up or down, toggle pause and close the panel under the
 * pointer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// One shortcut binding: its action, up to two keys, whether it repeats while held, its group, and
/// the CSV line that writes it back.
/// </summary>
public struct KeyCommand : IEquatable<KeyCommand>
{
    public Action command;
    public string commandString;
    public string text;
    public KeyCode? main;
    public KeyCode? alt;
    public bool isHold;
    public BindingType bindingType;
    public string id;
    public string csv;
    public string lookup;
    public string sortKey;
    
    public enum BindingType
    {
        Panel,
        Speed,
        Cam
    }

    // Constructor creates text
    public KeyCommand(string commandString, Action command, KeyCode? main, KeyCode? alt, string lookUpKey, bool isHold, BindingType bindingType, string csv, string sortKey)
    {
        this.command = command;
        this.commandString = commandString;
        this.text = Localizer.LookUp(lookUpKey);
        this.lookup = lookUpKey;
        this.main = main;
        this.alt = alt;
        this.isHold = isHold;
        this.bindingType = bindingType;
        this.id = lookUpKey;
        this.csv = csv;
        // An empty sort key falls back to the localized text, so such commands sort by their shown
        // name.
        if (sortKey == string.Empty)
        {
            this.sortKey = text;
        }
        else
        {
            this.sortKey = sortKey;
        }
    }

    /// <summary>
    /// Equality compares only the lookup key stored in id, so two bindings with the same key are
    /// equal whatever their keys.
    /// </summary>
    public bool Equals(KeyCommand cmd)
    {
        return id == cmd.id;
    }

    public static string GetBindingTypeAsString(BindingType bindingType)
    {
        if (bindingType == BindingType.Cam)
        {
            return Localizer.LookUp("binding_type_camera");
        }
        else if (bindingType == BindingType.Panel)
        {
            return Localizer.LookUp("binding_type_panel");
        }
        else
        {
            // Any type other than Cam or Panel gets the speed label.
            return Localizer.LookUp("binding_type_speed");
        }
    }
}

public class KeyManager : MonoBehaviour 
{
    public static List<KeyCommand> commands = new List<KeyCommand>();
    /// <summary>
    /// Maps the COMMAND column of the CSV to the code it runs; AddCommand fetches from it by that
    /// name.
    /// </summary>
    public static Dictionary<string, Action> actions = new Dictionary<string, Action>()
    {
        {"open_hiring", () => OpenHiringPanel() },
        {"open_parents", () => OpenParents() },
        {"open_students", () => PanelManager.instance.studentManagerPanel.gameObject.SetActive(true) },
        {"open_teachers", () => OpenTMP() },
        {"open_special_faculty", () => OpenSFMP() },
        {"open_budget", () => OpenBudget() },
        {"open_daily_report", () => OpenDR() },
        {"open_pin", () => PanelManager.instance.pinPanel.gameObject.SetActive(true) },
        {"open_lasers", () => OpenLasers() },
        {"open_spells", () => OpenSpells() },
        {"main_menu", () => TogglePausePanel() },
        {"close_a_panel", () => HidePanel() },
        {"zoom_in", () => isZoomIn = true },
        {"zoom_out", () => isZoomOut = true },
        {"plus_time", () => AccelerateTime() },
        {"slow_time", () => SlowTime() },
        {"pause", () => TogglePause() },
        {"slow_motion", () => TimeManager.instance.SlowMo() },
        {"regular_speed", () => TimeManager.instance.RegularSpeed() },
        {"fast_forward", () => TimeManager.instance.FastForward() }
    };
    Scenario.Scenario s;
    static KeyCode[] keys;
    /// <summary>
    /// The zoom commands only set these flags; they don't zoom here.
    /// </summary>
    public static bool isZoomIn = false;
    public static bool isZoomOut = false;

    /// <summary>
    /// Runs the action only when the condition holds, which is how panels stay shut when the
    /// current scenario does not allow them.
    /// </summary>
    private static void OpenPanel(Func<bool> condition, Action Action)
    {
        if (condition())
            Action();
    }

    private static void OpenHiringPanel()
    {
        OpenPanel(() => Scenario.ScenarioManager.currentScenario.AllowHiring(), 
            () => PanelManager.instance.hiringPanel.gameObject.SetActive(true));
    }

    private static void OpenParents()
    {
        OpenPanel(() => Scenario.ScenarioManager.currentScenario.AllowParentPhoneCalls(),
            () => PanelManager.instance.homeEventPanel.gameObject.SetActive(true));
    }

    private static void OpenTMP()
    {
        OpenPanel(
            () => Scenario.ScenarioManager.currentScenario.AllowBudget(),
            () => PanelManager.instance.teacherManagerPanel.gameObject.SetActive(true)
            );
    }

    private static void OpenSFMP()
    {
        OpenPanel(() => Scenario.ScenarioManager.currentScenario.AllowSpecialFaculty(),
            () => PanelManager.instance.specialFacultyPanel.gameObject.SetActive(true));
    }

    private static void OpenDR()
    {
        OpenPanel(() => Scenario.ScenarioManager.currentScenario.AllowRecharge(),
            () => PanelManager.instance.rechargePanel.gameObject.SetActive(true));
    }

    private static void OpenBudget()
    {
        OpenPanel(() => Scenario.ScenarioManager.currentScenario.AllowBudget(),
            () => PanelManager.instance.budgetPanel.gameObject.SetActive(true));
    }

    public static bool inputHasFocus
    {
        get { return UIInput.selection != null; }
    }

    public static bool isCtrlKey
    {
        get { return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl); }
    }

    /// <summary>
    /// Scans every KeyCode value and returns the first one pressed this frame, or null; keys is
    /// filled in Start, so this needs Start to have run.
    /// </summary>
    public static KeyCode? GetKeyDown()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (Input.GetKeyDown(keys[i]))
            {
                return keys[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Shortcuts are blocked outside a scenario, after it is done, while options are open, while a
    /// text input has focus, or when it is not the correct scenario.
    /// </summary>
    bool lockKeys
    {
        get { return !Util.isScenario 
            || s.isDone 
            || optionsOpen 
            || inputHasFocus
            || !s.isCorrectScenario; }
    }

    static bool pauseOpen
    {
        get { return PanelManager.instance.pausePanel.gameObject.activeSelf; }
    }

    bool optionsOpen
    {
        get
        {
            // Outside a scenario this returns before reading the pause panel.
            if (!Util.isScenario)
                return false;

            return PanelManager.instance.pausePanel.optionsPanel.gameObject.activeSelf;
        }
    }

    void Start()
    {
        s = Scenario.ScenarioManager.currentScenario;
        keys = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().ToArray();
        LoadFromCSV();
    }

	void Update () 
    {
        if (lockKeys) return;

        // On a frame with a new press every command is checked; on frames with keys only held,
        // just hold commands are checked.
        if (Input.anyKeyDown)
        {
            foreach (KeyCommand cmd in commands)
            {
                EvaluateKeystroke(cmd);
            }
        }

        else if (Input.anyKey)
        {
            foreach (KeyCommand cmd in commands)
            {
                if (cmd.isHold)
                {
                    EvaluateKeystroke(cmd);
                }
                else
                {
                    continue;
                }
            }
        }
	
	}

    void EvaluateKeystroke(KeyCommand cmd)
    {
        // Hold commands test with GetKey, so they fire every frame the key is down; others use
        // GetKeyDown and fire once. The alternate key is tested only if the main one did not fire,
        // so the action runs once per frame even with both pressed.
        if (cmd.main != null && (cmd.isHold ? Input.GetKey((KeyCode) cmd.main) : Input.GetKeyDown((KeyCode) cmd.main)))
        {
            cmd.command();
        }

        else if (cmd.alt != null && (cmd.isHold ? Input.GetKey((KeyCode) cmd.alt) : Input.GetKeyDown((KeyCode) cmd.alt)))
        {
            cmd.command();
        }
    }

    /// <summary>
    /// Steps speed up one level: paused to slow motion, slow motion to regular, regular to fast
    /// forward; at fast forward nothing changes.
    /// </summary>
    static void AccelerateTime()
    {
        if (TimeManager.instance.isPaused)
        {
            TimeManager.instance.SlowMo();
        }

        else if (TimeManager.instance.isSlowMo)
        {
            TimeManager.instance.RegularSpeed();
        }

        else if (TimeManager.instance.isRegularSpeed)
        {
            TimeManager.instance.FastForward();
        }
    }

    /// <summary>
    /// Steps speed down one level: fast forward to regular, regular to slow motion, slow motion to
    /// paused; when paused nothing changes.
    /// </summary>
    static void SlowTime()
    {
        if (TimeManager.instance.isFastFoward)
        {
            TimeManager.instance.RegularSpeed();
        }

        else if (TimeManager.instance.isRegularSpeed)
        {
            TimeManager.instance.SlowMo();
        }

        else if (TimeManager.instance.isSlowMo)
        {
            TimeManager.instance.Pause();
        }
    }

    static void TogglePause()
    {
        // Pausing is ignored while the selection screen or the pause panel is showing.
        if (PanelManager.instance.fruitbolSelectionScreen != null 
            && PanelManager.instance.fruitbolSelectionScreen.gameObject.activeSelf)
        {
            return;
        }

        if (pauseOpen)
            return;

        if (TimeManager.instance.isPaused)
        {
            TimeManager.instance.RegularSpeed();
        }
        else
        {
            TimeManager.instance.Pause();
        }
    }

    /// <summary>
    /// The laser and spell panels only open while the teacher panel is showing.
    /// </summary>
    private static void OpenLasers()
    {
        if (PanelManager.instance.teacherPanel.gameObject.activeSelf)
        {
            PanelManager.instance.teacherPanel.OpenLaserPanel();
        }
    }

    private static void OpenSpells()
    {
        if (PanelManager.instance.teacherPanel.gameObject.activeSelf)
        {
            PanelManager.instance.teacherPanel.OpenSpellPanel();
        }
    }

    private static void TogglePausePanel()
    {
        PanelManager.instance.pausePanel.gameObject.SetActive(!PanelManager.instance.pausePanel.gameObject.activeSelf);
    }

	//================================//
	// READ/WRITE CSV
	//================================//
	public static void LoadFromCSV(string file)
    {
        // Each row is read as a dictionary from column name to value, and the command list is
        // rebuilt from scratch.
        List<Dictionary<string, string>> csv = CSVReader.ReadData(file);
        commands.Clear();
        foreach (Dictionary<string, string> row in csv)
        {
            bool found = row["SHORTCUT"] != string.Empty || row["SECONDARY"] != string.Empty || actions.ContainsKey(row["COMMAND"]);

            if (found)
            {
                // HOLD counts as true only for the exact value "1".
                bool hold = row["HOLD"] != string.Empty && row["HOLD"] == "1";
                AddCommand(row["COMMAND"], row["SHORTCUT"], row["SECONDARY"], row["LOOKUP"], hold, row["BINDING_TYPE"], row["SORT"]);
            }
        }
        // Sorts by the binding type's enum name (Cam, then Panel, then Speed), then by sort key
        // within each group.
        commands = commands.OrderBy(c => c.bindingType.ToString()).ThenBy(c => c.sortKey).ToList();
    }

    public static void LoadFromCSV()
    {
        LoadFromCSV("KeyControls");
    }

    public static void WriteToFile()
    {
        string path = Application.dataPath + "/Data/" + "KeyControls.csv";
        // Column order matches the line each command builds in AddCommand, so a written file
        // reloads the same way.
        string csvString = "COMMAND,LOOKUP,SHORTCUT,SECONDARY,HOLD,BINDING_TYPE,SORT\n";
        foreach (KeyCommand cmd in commands)
        {
            csvString += cmd.csv;
        }
        File.WriteAllText(path, csvString);
    }

    public static void ResetMap()
    {
        // The defaults replace the current bindings and are then saved over the user's file.
        LoadFromCSV("KeyControlsDefault");
        WriteToFile();
    }


    private static void AddCommand(string command, string mainShortcut, string altShortcut, string text, bool hold, string binding, string sortKey)
    {
        // Key names must match KeyCode enum names, as Enum.Parse throws on anything else; an empty
        // cell means no key for that slot.
        KeyCode? main = mainShortcut == string.Empty ? (KeyCode?) null : (KeyCode?) Enum.Parse(typeof(KeyCode), mainShortcut);
        KeyCode? alt = altShortcut == string.Empty ? (KeyCode?) null : (KeyCode?) Enum.Parse(typeof(KeyCode), altShortcut);
        KeyCommand.BindingType bindingType = (KeyCommand.BindingType) Enum.Parse(typeof(KeyCommand.BindingType), binding);

        Action cmd = actions[command];

        string holdString = hold ? "1" : "0";
        // The command's CSV line is rebuilt from the raw cell values, so WriteToFile writes back
        // what was read.
        string csv = command + ","
            + text + ","
            + mainShortcut + ","
            + altShortcut + ","
            + holdString + ","
            + binding + ","
            + sortKey + "\n";

        KeyCommand keyCommand = new KeyCommand(command, cmd, main, alt, text, hold, bindingType, csv, sortKey);
        commands.Add(keyCommand);
    }

    static void HidePanel()
    {
        // Closes the nearest Panel above the hovered UI object; nothing happens when no UI object
        // is hovered or none of its parents has a Panel.
        if(UICamera.hoveredObject != null)
        {
            Panel p = UICamera.hoveredObject.GetComponentInParent<Panel>();
            if (p != null)
                p.Hide();
        }
    }


}
