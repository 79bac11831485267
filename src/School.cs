/*
 * Describes the playable schools as map districts. Each school's name, district, mascot and
 * flavour text come from Localizer keys built from a short key. The raw key is kept as
 * lightmapDirectory and is the only thing used for equality. The static schools and the schools
 * array are built when the type is initialized, so their text is in whatever language Localizer
 * serves at that moment.
 */
using UnityEngine;
using System;

public struct School : IEquatable<School>, IMapDistrict {

	public string schoolName;
	public string districtName;
	public string map;
    public string team;
	public string lightmapDirectory;
	public string flavor;
	public Color color;

    /// <summary>
    /// For key "william", the lookups are scenario_william_school_name, scenario_william_district,
    /// scenario_william_mascot and scenario_william_school_flavor.
    /// </summary>
    public School(string key, string map, Color color) {
        schoolName = Localizer.LookUp("scenario_" + key + "_school_name");
        districtName = Localizer.LookUp("scenario_" + key + "_district");
        this.map = map;
        team = Localizer.LookUp("scenario_" + key + "_mascot");
        lightmapDirectory = key;
        this.color = color;
        flavor = Localizer.LookUp("scenario_" + key + "_school_flavor");
    }

    public static School william = new School("william", "SouthBellona", new Color(0.576f, 0f, 0.188f));
    public static School frederick = new School("frederick", "UpperMieville", new Color(0f, 0.576f, 0.502f));
    public static School rutherford = new School("rutherford", "Cambrianville", new Color(0f, 0f, 0.576f));
    public static School john = new School("john", "Benthic", new Color(0.918f, 1f, 0f));
    public static School stephen = new School("stephen", "FoxRun", new Color(0f, 0.918f, 1f));
    public static School ayn = new School("ayn", "Blighton", new Color(1f, 0.424f, 0f));
    public static School ananas = new School("ananas", "LittleCantaloupia", new Color( 1f, 0f, 0.4f));
    public static School midvale = new School("midvale", "Midvale", new Color(0f, 0.541f, 0.039f));
    public static School markov = new School("markov", "MarkovHeights", new Color(0f, 1f, 0.094f));
    public static School[] schools = new School[] {william, frederick, rutherford, john, stephen, ayn, ananas, midvale, markov };

    #region IMapDistrict Members

    public string GetName() {
        return districtName;
    }

    public string GetFlavorText() {
        return flavor;
    }

    public Color GetColor() {
        return color;
    }

    #endregion

    /// <summary>
    /// Only lightmapDirectory is compared, so two values with the same key are equal even when
    /// their text or colour differ.
    /// </summary>
    public bool Equals(School school) {
        return lightmapDirectory == school.lightmapDirectory;
    }
}
