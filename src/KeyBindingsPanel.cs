/*
 * Builds one row per key command from KeyManager, with a header for each binding type, and writes
 * edits back to KeyManager. Rows are stored in entries in the same order as KeyManager.commands,
 * and both UpdateEntries and Reset pair rows with commands purely by index, so the two lists must
 * stay aligned. UpdateEntries first clears any other row that holds the same key as the edited
 * row. It then rebuilds every command from the rows' keys and saves the file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class KeyBindingsPanel : OptionsSubPanel
{
    UITable table;
    UIScrollView scrollView;

    [Header("Prefabs")]
    public GameObject headerPrefab;
    public GameObject entryPrefab;

    /// <summary>
    /// Filled in Start in the order of KeyManager.commands, so index i here is command i.
    /// </summary>
    List<KeyBindingEntry> entries = new List<KeyBindingEntry>();

    /// <summary>
    /// Binding types that already have a header; a header is added just before the first command of
    /// each type, in list order.
    /// </summary>
    HashSet<KeyCommand.BindingType> categories = new HashSet<KeyCommand.BindingType>();

    void Start()
    {
        table = GetComponentInChildren<UITable>();
        scrollView = GetComponentInChildren<UIScrollView>();

        for (int i = 0; i < KeyManager.commands.Count; i++) {

            // Check if cateogry exists
            if (!categories.Contains(KeyManager.commands[i].bindingType)) {
                GameObject category = NGUITools.AddChild(table.gameObject, headerPrefab);
                // [u] is NGUI markup that underlines the header text.
                category.GetComponentInChildren<UILabel>().text = "[u]" + KeyCommand.GetBindingTypeAsString(KeyManager.commands[i].bindingType);
                categories.Add(KeyManager.commands[i].bindingType);
            }

            // The values are set on the prefab's own component, so the clone made below starts
            // with this command's text and keys.
            KeyBindingEntry template = entryPrefab.GetComponent<KeyBindingEntry>();
            template.txt.text = KeyManager.commands[i].text;
            template.alt.value = KeyManager.commands[i].alt == null ? string.Empty : KeyManager.commands[i].alt.ToString();
            template.main.value = KeyManager.commands[i].main == null ? string.Empty : KeyManager.commands[i].main.ToString();
            template.main.defaultText = string.Empty;
            template.alt.defaultText = string.Empty;

            KeyBindingEntry entry = NGUITools.AddChild(table.gameObject, entryPrefab).GetComponent<KeyBindingEntry>();
            entries.Add(entry);

            entry.keyMain = KeyManager.commands[i].main;
            entry.keyAlt = KeyManager.commands[i].alt;
        }

        table.Reposition();

        // Waits until the end of the frame so the table's new layout is in place before the scroll
        // position is reset.
        StartCoroutine(ResetScroll());
    }

    IEnumerator ResetScroll()
    {
        yield return new WaitForEndOfFrame();
        scrollView.ResetPosition();
        // Zero puts the scroll bar at its start.
        GetComponentInChildren<UIScrollBar>().value = 0;
    }

    public void UpdateEntries(KeyBindingEntry entry)
    {
        for (int i = 0; i < entries.Count; i++) {
            // Each slot of another row is cleared, with its key, when it holds either of the
            // edited row's keys.
            if (!entries[i].Equals(entry)) {
                if (entries[i].main.value != string.Empty && (entries[i].main.value == entry.main.value || entries[i].main.value == entry.alt.value)) {
                    // Clear identical binding
                    entries[i].main.label.text = string.Empty;
                    entries[i].main.valueForced = string.Empty;
                    entries[i].main.defaultText = string.Empty;
                    entries[i].keyMain = null;
                }
                if (entries[i].alt.value != string.Empty && (entries[i].alt.value == entry.main.value || entries[i].alt.value == entry.alt.value)) {
                    // Clear identical binding
                    entries[i].alt.label.text = string.Empty;
                    entries[i].alt.valueForced = string.Empty;
                    entries[i].alt.defaultText = string.Empty;
                    entries[i].keyAlt = null;
                }
            }
        }

        for (int i = 0; i < entries.Count; i++) {
            KeyCode? _main = entries[i].keyMain;
            KeyCode? _alt = entries[i].keyAlt;

            // Pairs row i with command i, relying on the order built in Start.
            KeyCommand command = KeyManager.commands[i];
            string main = _main == null ? string.Empty : _main.ToString();
            string alt = _alt == null ? string.Empty : _alt.ToString();
            string hold = command.isHold ? "1" : "0";
            // Serialised form is command, lookup, main, alt, hold flag, binding type, sort key; a
            // hold command with main Space and no alt gives "Space," for the keys and "1" for the
            // flag.
            string line = command.commandString + "," + command.lookup + "," + main + "," + alt + "," + hold + "," + command.bindingType.ToString() + "," + command.sortKey + "\n";
            // Commands are replaced rather than edited, using the row's current keys and the
            // rebuilt line.
            KeyCommand cmd = new KeyCommand(command.commandString, command.command, _main, _alt, command.id, command.isHold, command.bindingType, line, command.sortKey);
            KeyManager.commands[i] = cmd;
        }

        KeyManager.WriteToFile();
    }

    override protected void Reset()
    {
        // Restores the default map first; the loop then copies it into the existing rows by index,
        // assuming one row per command.
        KeyManager.ResetMap();
        for (int i = 0; i < KeyManager.commands.Count; i++) {
            KeyBindingEntry entry = entries[i];

            entry.txt.text = KeyManager.commands[i].text;
            entry.main.defaultText = string.Empty;
            entry.alt.defaultText = string.Empty;
            entry.alt.valueForced = KeyManager.commands[i].alt == null ? string.Empty : KeyManager.commands[i].alt.ToString();
            entry.main.valueForced = KeyManager.commands[i].main == null ? string.Empty : KeyManager.commands[i].main.ToString();
            entry.keyMain = KeyManager.commands[i].main;
            entry.keyAlt = KeyManager.commands[i].alt;
        }
    }
}
