/*
 * Keeps the list of pinned people: one entry per agent, built from a prefab chosen by the agent's
 * type and tracked in the entries dictionary. Adding an entry shows the panel. Removing one always
 * drops it from the dictionary, but its object is destroyed only if the panel is active. Otherwise
 * Cull removes it on the next enable, along with entries whose agent is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PinPanel : PanelWithGrid
{
    public UITable table;

    public GameObject childPrefab;
    public GameObject teacherPrefab;
    public GameObject specialFacultyPrefab;

    /// <summary>
    /// Keyed by the pinned agent, so pinning the same agent twice adds nothing.
    /// </summary>
    Dictionary<SchoolAgent, PinPanelEntry> entries = new Dictionary<SchoolAgent, PinPanelEntry>();

    protected override void SpecialEnable()
    {
        Cull();
    }

    IEnumerator AdjustPosition()
    {
        yield return new WaitForEndOfFrame();

        if (TutorialManager.instance.popup.gameObject.activeSelf || TutorialManager.instance.popupOK.gameObject.activeSelf) {

            UIWidget widget;
            if (TutorialManager.instance.popup.gameObject.activeSelf) {
                widget = TutorialManager.instance.popup.GetComponent<UIWidget>();
            } else {
                widget = TutorialManager.instance.popupOK.GetComponent<UIWidget>();
            }

            // Places the panel left of the visible tutorial popup with a 20 unit gap: a popup at x
            // 100 with width 400 gives x = 100 - 200 - 20 = -120.
            float x = widget.transform.localPosition.x - widget.width / 2 - 20f;
            transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        }
    }

    public void RemoveEntry(SchoolAgent agent)
    {
        if (entries.ContainsKey(agent)) {
            PinPanelEntry entry = entries[agent];
            entries.Remove(agent);

            if (gameObject.activeSelf) {
                StartCoroutine(removeFromGrid(entry.gameObject, table));
                table.Reposition();
            }
        }
    }

    public void AddEntry<T>(SchoolAgent agent) where T : SchoolAgent
    {
        gameObject.SetActive(true);

        if (!entries.ContainsKey(agent)) {
            PinPanelEntry entry;
            // Agents that are neither Child nor Teacher get the special faculty prefab.
            if (agent is Child) {
                entry = NGUITools.AddChild(table.gameObject, childPrefab).GetComponent<ChildPinPanelEntry>();
            } else if (agent is Teacher) {
                entry = NGUITools.AddChild(table.gameObject, teacherPrefab).GetComponent<TeacherPinPanelEntry>();
            } else {
                entry = NGUITools.AddChild(table.gameObject, specialFacultyPrefab).GetComponent<SpecialFacultyPinEntry>();
            }
            entry.Init(agent);

            table.Reposition();

            entries.Add(agent, entry);
        }
    }

    void Cull()
    {
        IEnumerable<PinPanelEntry> ents = table.GetChildList().Select(t => t.GetComponent<PinPanelEntry>());
        foreach(var _entry in ents) {
            // A destroyed agent compares equal to null in Unity, so entries for removed people are
            // cleared too.
            if (!entries.ContainsValue(_entry) || _entry.agent == null) {
                StartCoroutine(removeFromGrid(_entry.gameObject, table));
            }
        }

        table.Reposition();
    }
}
