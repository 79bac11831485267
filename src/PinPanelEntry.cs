/*
 * Base row for a pinned agent. Init shows the name and a secondary text supplied by the subclass,
 * and clicking selects the agent and toggles camera tracking on it.
 */
using UnityEngine;

public abstract class PinPanelEntry : MonoBehaviour
{
    public UILabel txtName;
    public UILabel txtSecondary;

    protected SchoolAgent _agent;
    public SchoolAgent agent { get { return _agent; } }

    public virtual void Init(SchoolAgent agent)
    {
        this._agent = agent;
        txtName.text = agent.getName();
        SetSecondary();
    }

    protected void SetSecondary()
    {
        txtSecondary.text = GetSecondary();
    }

    protected abstract string GetSecondary();

    public virtual void Remove()
    {
        UISoundManager.instance.Play(UISoundManager.instance.pin);
    }

    /// <summary>
    /// NGUI sends OnClick to the clicked object, so no delegate is registered for it.
    /// </summary>
    void OnClick()
    {
        Select();
        Track();
    }

    public void Track()
    {
        // Clicking an agent the camera already follows stops tracking; otherwise the camera starts
        // following that agent.
        if (PlanarCameraController.instance.IsTrackingTarget(_agent.transform)) {
            PlanarCameraController.instance.StopTracking();
        } else {
            PlanarCameraController.instance.StartTracking(_agent.transform);
        }
    }

    protected abstract void Select();
}
