/*
 * The union strength bar of the scenario objectives panel (Ayn): at 0 the player wins, at maxUnion
 * the player loses.
 */
using UnityEngine;

public class UnionPanel : MonoBehaviour
{
    const int maxUnion = 10;

    public UIProgressBar slider;
    public UILabel txtStrength;

    public void SetSlider(int unionStrength)
    {
        slider.value = (float) unionStrength / maxUnion;
        txtStrength.text = unionStrength + " / " + maxUnion;
    }
}
