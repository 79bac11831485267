/*
 * The part of MapManager that keeps the district tooltip on the screen.
 */
using UnityEngine;

public partial class MapManager
{
    /// <summary>
    /// p is relative to the screen's centre, as GetMousePos gives it, and is the tooltip's top
    /// left corner: it is moved so that the whole tooltip stays inside the screen.
    /// </summary>
    void SnapToBoundaries(ref Vector3 p)
    {
        float halfWidth = Screen.width * 0.5f;
        float halfHeight = Screen.height * 0.5f;
        p.x = Mathf.Clamp(p.x, -halfWidth, halfWidth - tooltipWidget.width);
        p.y = Mathf.Clamp(p.y, -halfHeight + tooltipWidget.height, halfHeight);
    }
}
