/*
 * Shows itself on pause and hides on unpause once Set subscribes it to TimeManager's events.
 */
using UnityEngine;

public class PauseBorder : MonoBehaviour
{
    public void Set()
    {
        TimeManager.instance.OnPause += Show;
        TimeManager.instance.OnUnPause += Hide;
    }

    void Show()
    {
        gameObject.SetActive(true);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
