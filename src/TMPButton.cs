/*
 * On hover, shows the tooltip key's entry from Localizer.unicode if one exists, otherwise its
 * LookUp result, and hides the tooltip when hover ends.
 */
using UnityEngine;



public class TMPButton : MonoBehaviour
{
    public string tooltip;

    private void OnTooltip(bool show)
    {
        if (show)
        {
            if (Localizer.unicode.ContainsKey(tooltip))
                UITooltip.Show(Localizer.unicode[tooltip]);
            else
                UITooltip.Show(Localizer.LookUp(tooltip));
        }
        else
        {
            UITooltip.Hide();
        }
    }
}
