/*
 * Pin entry for a child that shows the child's humanity points and refreshes them whenever the
 * child raises OnHumanity.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChildPinPanelEntry : PinPanelEntry
{
    /// <summary>
    /// True until the first OnEnable, which runs during instantiation before Init has set the agent
    /// and subscribed.
    /// </summary>
    bool firstTimeOnly = true;

    private Child _child { get { return (Child)agent; } }

    public Child child { get { return _child;  } }

    public override void Init(SchoolAgent agent)
    {
        base.Init(agent);
        // Need this additional event subscription
        // Since selecting a child creates a duplicate entry
        // which would involve an additional and unecessary event subscription
        // which would lead to 2x the humanity points increasing in the case
        // where an agent is selected a second time
        child.OnHumanity += SetSecondary;
    }

    private void OnEnable()
    {
        // Another agent is always subscribed, so avoid a duplicate event subscription on the first enable of the script
        if (firstTimeOnly) {
            firstTimeOnly = false;
            return;
        } else if (agent != null && child != null) {
            child.OnHumanity += SetSecondary;
        }
    }

    protected override string GetSecondary()
    {
        return "˧ " + child.humanPoints;
    }

    public override void Remove()
    {
        base.Remove();
        // Tells the pin panel to drop this child, which destroys this entry if that panel is
        // active.
        PanelManager.instance.pinPanel.RemoveEntry(_child);

        if (child != null) {
            child.OnHumanity -= SetSecondary;
        }
    }

    protected override void Select()
    {
        SchoolAgentUI.SelectChild(_child);
    }

    private void OnDisable()
    {
        if (child != null) {
            child.OnHumanity -= SetSecondary;
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing here stops the child from calling SetSecondary on a destroyed entry.
        if (child != null) {
            child.OnHumanity -= SetSecondary;
        }
    }
}
