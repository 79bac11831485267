/*
 * Makes a ledger button toggle its admin panel and show a tooltip naming the keys bound to that
 * same panel. The button type maps to a command name, and KeyManager resolves that name to an
 * action and then to the key command holding the main and alternate keys.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LedgerButton : MonoBehaviour
{
    public LedgerButtonType buttonType;
    public string tooltip;

    static Dictionary<LedgerButtonType, string> commands = new Dictionary<LedgerButtonType, string>()
    {
        { LedgerButtonType.hireTeachers, "open_hiring" },
        { LedgerButtonType.schoolQuests, "open_parents" },
        { LedgerButtonType.pin, "open_pin" },
        { LedgerButtonType.students, "open_students" },
        { LedgerButtonType.teachers, "open_teachers" },
        { LedgerButtonType.specialFaculty, "open_special_faculty" },
        { LedgerButtonType.budget, "open_budget" },
        { LedgerButtonType.dailyReport, "open_daily_report" }
    };

    string key
    {
        get
        {
            // First throws if no key command matches the action, and the commands map has no entry
            // for any button type outside the eight listed.
            KeyCommand command = KeyManager.commands.First(c => KeyManager.actions[commands[buttonType]].Equals(c.command));
            string main = command.main == null ? string.Empty : command.main.ToString();
            string alt = command.alt == null ? string.Empty : command.alt.ToString();

            // Formats the binding: both keys give 'main/alt', a single key gives just that key,
            // and no keys give an empty string.
            if (main == string.Empty && alt == string.Empty) return string.Empty;

            if (main != string.Empty && alt != string.Empty) return main + "/" + alt;
            else
            {
                if (main != string.Empty) return main;
                else return alt;
            }
        }
    }

    GameObject panel
    {
        get
        {
            // The panel comes from AdminButtons.buttonData, so each buttonType needs an entry
            // there.
            return AdminButtons.buttonData[buttonType].panel;
        }
    }

    void OnClick()
    {
        if (panel.activeSelf)
            panel.SetActive(false);
        else
            panel.SetActive(true);
    }

    void OnTooltip(bool show)
    {
        if (show)
        {
            // The key is wrapped in underline markup, and with no keys bound the text still ends
            // in empty parentheses.
            string message = Localizer.LookUp(tooltip) + " ([u]" + key + "[/u])";
            UITooltip.Show(message);
        }
        else
            UITooltip.Hide();
    }
}
