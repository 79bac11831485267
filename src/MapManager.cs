/*
 * Turns the district map image into a clickable selector by reading the pixel color under the
 * mouse and matching it against each district's color. Clicking a school switches the current
 * scenario to that school's scenario and refreshes the scenario panel. Moving the mouse shows a
 * tooltip with the district's flavor text, plus a sandbox note for schools below the max index.
 * The showToolbox flag controls the flavor text and is saved to the options when it is set through
 * its property.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class MapManager : MonoBehaviour
{
    [Header("Tooltip")]
    public GameObject tooltip;
    public UILabel txtTooltip;
    public UIWidget tooltipWidget;

    [Header("Map")]
    public Image map;

    [Header("nGUI Camera")]
    public Camera nguiCamera;

    private static bool _showToolbox = true;

    public static bool showToolbox
    {
        get
        {
            return _showToolbox;
        }
        set
        {
            _showToolbox = value;

            // Saved as '1' or '0' under the MapToolbox option.
            string show = _showToolbox ? "1" : "0";
            OptionsManager.Write(OptionsManager.OptionType.MapToolbox, show);
        }
    }

    /// <summary>
    /// Sets the flag without writing it to the options, unlike the property setter.
    /// </summary>
    public static void SetToolboxFromConfig(bool show)
    {
        _showToolbox = show;
    }
  
    /// <summary>
    /// Keys are district colors, filled in Start from the static School and NonResDistrict
    /// instances.
    /// </summary>
    Dictionary<Color, IMapDistrict> districts;

    void Start()
    {
        districts = new Dictionary<Color, IMapDistrict>()
        {
            { School.ananas.color, School.ananas },
            { School.ayn.color, School.ayn },
            { School.frederick.color, School.frederick },
            { School.john.color, School.john },
            { School.markov.color, School.markov },
            { School.midvale.color, School.midvale },
            { School.rutherford.color, School.rutherford },
            { School.stephen.color, School.stephen },
            { School.william.color, School.william },
            { NonResDistrict.airport.color, NonResDistrict.airport },
            { NonResDistrict.downtown.color, NonResDistrict.downtown },
            { NonResDistrict.harbor.color, NonResDistrict.harbor },
            { NonResDistrict.university.color, NonResDistrict.university },
        };
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Color myColor = GetColor();
            // When no color matches, FirstOrDefault yields the default Color, and ContainsKey then
            // fails unless some district uses exactly that color.
            Color key = districts.Keys.FirstOrDefault(color => EqualColors(color, myColor));

            if (districts.ContainsKey(key))
            {
                if(districts[key] is School)
                {
                    int index = Scenario.ScenarioManager.scenarios.First(s => s.GetSchool().Equals((School)districts[key])).GetIndex();

                    // The panel refresh and the apply sound only happen when SetIndex reports
                    // success.
                    if(Scenario.ScenarioManager.SetIndex(index))
                    {
                        ScenarioPanel scenario = FindObjectOfType<ScenarioPanel>();
                        scenario.Set();
                        scenario.GetAudioSource().PlayOneShot(scenario.applyButton);
                    }
                }
            }
        }
        else if (MouseMoved())
        {
            Color myColor = GetColor();
            Color key = districts.Keys.FirstOrDefault(color => EqualColors(color, myColor));

            if(districts.ContainsKey(key))
            {
                // With the toolbox off, the flavor text is dropped and only the sandbox note can
                // appear.
                if(_showToolbox)
                    txtTooltip.text = districts[key].GetFlavorText();
                else
                    txtTooltip.text = string.Empty;

                if(districts[key] is School)
                {
                    int index = Scenario.ScenarioManager.scenarios.First(s => s.GetSchool().Equals((School)districts[key])).GetIndex();

                    // A school whose scenario index is below GetMaxIndex gets the localized
                    // sandbox note added in front of the text, or shown alone when the toolbox is
                    // off.
                    if(index < Scenario.ScenarioManager.GetMaxIndex())
                    {
                        if(_showToolbox)
                            txtTooltip.text = Localizer.LookUp("sandbox_mode_unlocked") + "\n\n" + txtTooltip.text;
                        else
                            txtTooltip.text = Localizer.LookUp("sandbox_mode_unlocked");
                    }
                }

                // An empty tooltip is hidden rather than shown as a blank box.
                if (txtTooltip.text == string.Empty)
                    tooltip.SetActive(false);
                else
                {
                    if (!tooltip.activeSelf)
                        tooltip.SetActive(true);

                    Vector3 mousePos = GetMousePos();
                    SnapToBoundaries(ref mousePos);
                    tooltip.transform.localPosition = mousePos;
                }
            }
            else
                tooltip.SetActive(false);
        }
    }

    Vector3 GetMousePos()
    {
        Vector3 mouse = Input.mousePosition;
        // Moves the origin from the screen's lower-left corner to its center: on a 1920 by 1080
        // screen, a mouse at (960, 540) becomes (0, 0).
        mouse.x -= Screen.width * 0.5f;
        mouse.y -= Screen.height * 0.5f;
        mouse.x = Mathf.Round(mouse.x);
        mouse.y = Mathf.Round(mouse.y);

        return mouse;
    }

    bool MouseMoved()
    {
        // Any nonzero movement on either mouse axis this frame counts.
        return Mathf.Abs(Input.GetAxis("Mouse X")) > 0 || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0;
    }

    Color GetColor()
    {
        Texture2D tex = map.sprite.texture;
        Rect localPos = map.rectTransform.rect;

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(map.rectTransform, Input.mousePosition, Camera.main, out localPoint);

        // Scales the point's offset within the image rect to texture pixels: 100 units into a
        // 400-wide rect over a 1024-wide texture lands on pixel 256.
        int pointX = Mathf.Clamp(0, (int)((localPoint.x - localPos.x) * tex.width / localPos.width), tex.width);
        int pointY = Mathf.Clamp(0, (int)((localPoint.y - localPos.y) * tex.height / localPos.height), tex.height);

        var pickingResult = tex.GetPixel(pointX, pointY);
        // Channels are rounded to three decimals and the green and blue slots are swapped.
        // EqualColors swaps them back, so a district matches when its red, green and blue exactly
        // equal the pixel's rounded values.
        return new Color(Round(pickingResult.r), Round(pickingResult.b), Round(pickingResult.g), 1f);
    }

    float Round(float num)
    {
        return (float)Math.Round(num,3);
    }

    bool EqualColors(Color one, Color two)
    {
        return one.r == two.r && one.g == two.b && one.b == two.g;
    }
}
