/*
 * Lists today's parent phone calls, one HomeEventEntry per active school quest. Calls that Loader
 * restored into SchoolQuestManager.activeEvents are added when the panel opens.
 */
using System.Collections.Generic;
using System.Linq;
using SchoolQuests;
using UnityEngine;

public class HomeEventPanel : PanelWithGrid
{
    public UITable table;
    public GameObject entryPrefab;

    Dictionary<SchoolQuest, HomeEventEntry> entries = new Dictionary<SchoolQuest, HomeEventEntry>();

    protected override void SpecialEnable()
    {
        foreach (SchoolQuest quest in SchoolQuestManager.instance.activeEvents.Values.Where(q => !entries.ContainsKey(q)))
        {
            Add(quest);
        }
        foreach (HomeEventEntry entry in entries.Values)
        {
            entry.Refresh();
        }
    }

    public void Add(SchoolQuest quest)
    {
        if (entries.ContainsKey(quest))
            return;
        HomeEventEntry entry = NGUITools.AddChild(table.gameObject, entryPrefab).GetComponent<HomeEventEntry>();
        entry.Set(quest);
        entries.Add(quest, entry);
        table.Reposition();
    }

    public void Remove(SchoolQuest quest)
    {
        if (!entries.ContainsKey(quest))
            return;
        GameObject go = entries[quest].gameObject;
        entries.Remove(quest);
        // Detached first so the Reposition below no longer counts it (Destroy waits for the frame's end).
        go.transform.parent = null;
        Destroy(go);
        table.Reposition();
    }
}
