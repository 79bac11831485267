/*
 * Base for options sub-panels: it hooks Back and Reset to its buttons while enabled and finds the
 * parent OptionsPanel for sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class  OptionsSubPanel : MonoBehaviour
{
    [Header("Buttons")]
    public UIButton btnBack;
    public UIButton btnReset;

    protected OptionsPanel options;

    virtual protected void OnEnable()
    {
        // Added here and removed in OnDisable, so reopening the panel does not stack duplicate
        // handlers.
        EventDelegate.Add(btnBack.onClick, Back);
        EventDelegate.Add(btnReset.onClick, Reset);

    }

    virtual protected void OnDisable()
    {
        EventDelegate.Remove(btnBack.onClick, Back);
        EventDelegate.Remove(btnReset.onClick, Reset);
    }

    virtual protected void Awake()
    {
        options = GetComponentInParent<OptionsPanel>();
    }

    void Back()
    {
        //Close without any save operations
        options.PlaySound(options.menuButton);
        gameObject.SetActive(false);
    }

    protected abstract void Reset();
}
