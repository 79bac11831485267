/*
 * Map districts that have no school. Their name and flavour come from the Localizer keys
 * "<key>_name" and "<key>_flavor", with no scenario prefix.
 */
using UnityEngine;

public struct NonResDistrict : IMapDistrict {

    public string name;
    public string flavor;
    public Color color;

    public NonResDistrict(string key, Color color) {
        this.color = color;
        flavor = Localizer.LookUp(key + "_flavor");
        name = Localizer.LookUp(key + "_name");
    }

    /// <summary>
    /// These are built once when the type is initialized, and the stored strings do not follow
    /// later language changes.
    /// </summary>
    public static NonResDistrict airport = new NonResDistrict("airport", new Color(0.38f, 0.29f, 0.047f));
    public static NonResDistrict university = new NonResDistrict("university", new Color(1f, 0f, 0.871f));
    public static NonResDistrict harbor = new NonResDistrict("harbor", new Color(0.729f, 0f, 1f));
    public static NonResDistrict downtown = new NonResDistrict("downtown", new Color(0.871f, 0.871f, 0.871f));

    #region IMapDistrict Members

    public string GetName() {
        return name;
    }

    public string GetFlavorText() {
        return flavor;
    }

    public Color GetColor() {
        return color;
    }

    #endregion
}
