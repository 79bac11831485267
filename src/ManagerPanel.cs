/*
 * Keeps at most one ManagerPanel open, since enabling one deactivates every other active one in
 * the scene.
 */
using UnityEngine;

public class ManagerPanel : MonoBehaviour
{
    void OnEnable()
    {
        foreach (ManagerPanel panel in FindObjectsOfType<ManagerPanel>())
        {
            if (!panel.Equals(this))
                panel.gameObject.SetActive(false);
        }
    }
}
