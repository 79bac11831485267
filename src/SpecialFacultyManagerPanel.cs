/*
 * The special faculty window: one SpecialFacultyEntry per type the scenario allows, each with its
 * cost and a hire or fire button. Entries are made the first time the window opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialFacultyManagerPanel : Panel
{
    public UITable table;
    public GameObject entryPrefab;

    List<SpecialFacultyEntry> entries = new List<SpecialFacultyEntry>();

    protected override void SpecialEnable()
    {
        if (entries.Count == 0)
        {
            foreach (SpecialFaculty.SpecialFacultyType type in SpecialFacultyManager.instance.faculty.Keys)
            {
                SpecialFacultyEntry entry = NGUITools.AddChild(table.gameObject, entryPrefab).GetComponent<SpecialFacultyEntry>();
                entry.Set(type);
                entries.Add(entry);
            }
            table.Reposition();
        }
        Refresh();
    }

    /// <summary>
    /// Hiring spends influence, so every entry is updated after a hire or a fire.
    /// </summary>
    public void Refresh()
    {
        entries.ForEach(e => e.Refresh());
    }
}
