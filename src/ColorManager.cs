/*
 * Holds the game's named colors and builds NGUI color-tagged strings from them. Text is colored by
 * wrapping it in a hex tag built from the color's red, green and blue channels, and subjects map
 * to their own color through an equality chain against the SubjectManager's subject instances.
 */
using UnityEngine;

public class ColorManager
{
    /// <summary>
    /// Channels are given as 0–255 values divided by 255, because Unity colors take floats from 0
    /// to 1.
    /// </summary>
    public static Color BlueContainer = new Color(41f/255f, 128f/255f, 185f/255f);
    public static Color BlueLight = new Color(52f / 255f, 152f / 255f, 219f / 255f);
    public static Color BlueDark = new Color(23f / 255f, 79f / 255f, 115f / 255f);
    public static Color Orange = new Color(211f / 255f, 84f / 255f, 0);
    public static Color Red = new Color(192f / 255f, 57f / 255f, 43f / 255f);
    public static Color Green = new Color(22f / 255f, 160f / 255f, 133f / 255f);
    public static Color RedLight = new Color(231f / 255f, 76f / 255f, 60f / 255f);
    public static Color Pink = new Color(253f / 255f, 141f / 255f, 1);
    public static Color Cantaloupian = new Color(230f / 255f, 126f / 255f, 34f / 255f);
    public static Color English = new Color(39f / 255f, 174f/ 255f, 96f/255f);
    public static Color History = new Color(231f/255f, 76f/255f, 60f/255f);
    public static Color Math = new Color(210f/255f, 82f/255f, 127f/255f);
    public static Color Science = new Color(34f/255f, 167f/255f, 240f/255f);
    public static Color DarkGray = new Color(54f / 255f, 54f / 255f, 54f / 255f);
    public static Color EnergyWarning = new Color(243f / 255f, 156f / 255f, 18f / 255f);
    public static Color EnergyLow = new Color(231f / 255f, 76f / 255f, 60f / 255f);
    public static Color Memorizer = new Color(227f / 255f, 227f / 255f, 227f / 255f);
    public static Color RedDark = new Color(102f / 255f, 28f / 255f, 19f / 255f);
    /// <summary>
    /// White with zero alpha, so it is fully see-through.
    /// </summary>
    public static Color Transparent = new Color(1, 1, 1, 0);

    /// <summary>
    /// For example ColorSomeWords("hi", Color.green) gives "[00FF00]hi[-]", where "[-]" closes the
    /// color; alpha is not written.
    /// </summary>
    public static string ColorSomeWords(string words, Color color)
    {
        return "[" + ColorToHex(color) + "]" + words + "[-]";
    }

    /// <summary>
    /// The bold tag sits inside the color tag, so the result is "[00FF00][b]words[/b][-]".
    /// </summary>
    public static string GreenAndBold(string words)
    {
        string boldWords = "[b]" + words + "[/b]";
        return ColorSomeWords(boldWords, Color.green);
    }

    public static string ColorToHex(Color color)
    {
        // Each channel is scaled to 0–255 and cut to an int, then printed as two uppercase hex
        // digits; Color.green (0, 1, 0) gives "00FF00".
        string hex = string.Format("{0:X2}{1:X2}{2:X2}", ((int)(color.r * 255)), ((int)(color.g * 255)), ((int)(color.b * 255)));
        return hex;
    }

    /// <summary>
    /// Subjects are matched with Equals against the manager's fixed subjects; any other subject
    /// gets white.
    /// </summary>
    public static Color colorBySubject(Subject subject)
    {
        if (subject.Equals(SubjectManager.instance.Cantaloupian)){
            return Cantaloupian;
        }else if(subject.Equals(SubjectManager.instance.English)){
            return English;
        }else if(subject.Equals(SubjectManager.instance.History)){
            return History;
        }else if(subject.Equals(SubjectManager.instance.Math)){
            return Math;
        }else if(subject.Equals(SubjectManager.instance.Science)){
            return Science;
        }else{
            return Color.white;
        }
    }

}
