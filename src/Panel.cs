/*
 * Base for movable game panels. It remembers a starting position, moves unanchored panels back to
 * it each time they are enabled, and plays open and hide sounds. Subclasses add their own enable
 * steps through SpecialEnable.
 */
using UnityEngine;

public class Panel : MonoBehaviour
{
    public UIButton btnHide;
    public UIWidget bg;

    protected Vector3 startingPos;

    protected virtual void Awake()
    {
        SetStartingPos();
    }

    protected virtual void Start()
    {
        UIDragObject dragObject = GetComponent<UIDragObject>();
        if (dragObject != null) {
            dragObject.restrictWithinPanel = true;
        }
    }

    protected void OnEnable()
    {
        if (UISoundManager.instance != null) {
            UISoundManager.instance.Play(UISoundManager.instance.openPanel);
        }

        UIWidget uiWidget = GetComponent<UIWidget>();
        // Anchored widgets are placed by their anchors, so only free ones are reset, which undoes
        // any drag.
        if (uiWidget != null && !uiWidget.isAnchored) {
            transform.localPosition = startingPos;
        }

        SpecialEnable();
    }

    protected virtual void SpecialEnable()
    {
        //Nothing By default for extenders to use.
    }

    public virtual void Hide()
    {
        if (UISoundManager.instance != null) {
            UISoundManager.instance.Play(UISoundManager.instance.hidePanel);
        }
        
        gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        // dummy function to enable disabling components
    }

    protected void SetStartingPos()
    {
        startingPos = GetStartingPos();
    }

    protected virtual Vector3 GetStartingPos()
    {
        // Raises the panel if its background would reach below the root's bottom edge: with
        // activeHeight 1080, y -300 and height 400, the bottom at -700 is under -540, so y becomes
        // -540 + 400 + 20 = -120.
        float targetY = transform.localPosition.y;

        if (bg != null) {
            float tooHigh = targetY - bg.height;
            UIRoot root = FindObjectOfType<UIRoot>();
            float tooLow = root.activeHeight * -1f / 2;

            if (tooHigh < tooLow) {
                targetY = tooLow + bg.height + 20f;
            }
        }

        return new Vector3(transform.localPosition.x, targetY, transform.localPosition.z);
    }
}
