/*
 * Base for panels showing a selected school agent. Disabling any such panel deselects all agents,
 * Track toggles camera tracking of the selected agent, and Pin plays the pin sound for subclasses
 * to extend.
 */
using UnityEngine;

abstract public class SchoolAgentPanel : PanelWithGrid
{
    protected virtual void OnDisable()
    {
        SchoolAgentUI.DeSelectAll();
    }

    public void Track()
    {
        // If the selected agent is already tracked, tracking stops, so one button both starts and
        // stops it.
        if (PlanarCameraController.instance.IsTrackingTarget(SchoolAgentUI.SELECTED_AGENT.transform))
            PlanarCameraController.instance.StopTracking();
        else
        {
            UISoundManager.instance.Play(UISoundManager.instance.target);
            PlanarCameraController.instance.StartTracking(SchoolAgentUI.SELECTED_AGENT.transform);
            
            if (TutorialManager.instance.OnTarget != null)   
                TutorialManager.instance.OnTarget();
        }
    }

    public virtual void Pin()
    {
        UISoundManager.instance.Play(UISoundManager.instance.pin);
    }
}
