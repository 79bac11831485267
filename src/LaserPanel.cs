/*
 * Lists every laser as a LaserEntry for one teacher, in a sub-panel tied to the teacher panel.
 * Opening it hides the spell panel, and the parent overrides hand the teacher panel's object,
 * position and background width to the SubPanel base.
 */
using UnityEngine;
using Lasers;

public class LaserPanel : SubPanel
{
    public GameObject laserEntryPrefab;
    public UITable table;

    protected override void SpecialEnable()
    {
        base.SpecialEnable();

        PanelManager.instance.spellPanel.gameObject.SetActive(false);
    }

    public void Set(Teacher teacher)
    {
        // Old entries are cleared first so that repeated Set calls, such as the one made after a
        // laser is picked, do not stack rows.
        ClearGrid(table);
        foreach (LaserType type in LaserManager.instance.laserDict.Keys)
        {
            LaserEntry laserEntry = NGUITools.AddChild(table.gameObject, laserEntryPrefab).GetComponent<LaserEntry>();
            laserEntry.Set(teacher, type);

            table.Reposition();
        }
    }

    protected override GameObject getParentPanel()
    {
        return PanelManager.instance.teacherPanel.gameObject;
    }

    protected override float getParentX()
    {
        return PanelManager.instance.teacherPanel.transform.localPosition.x;
    }

    protected override float getParentY()
    {
        return PanelManager.instance.teacherPanel.transform.localPosition.y;
    }

    protected override float getParentWidth()
    {
        return PanelManager.instance.teacherPanel.bg.GetComponent<UIWidget>().width;
    }
}
