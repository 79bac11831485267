/*
 * Translates text keys through rows read from the "Localization" CSV, choosing the column named by
 * the current Localization.language. After lookup it replaces placeholder tokens with symbols,
 * colour markup and subject names from a token table. Both tables are built lazily on the first
 * lookup or symbol replacement. Argument lookups then substitute up to five marker characters with
 * caller-supplied values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Localizer
{
	public static Dictionary<string, string> unicode;
	/// <summary>
	/// Each row maps column names to cell text. The "KEY" column identifies the row, and other
	/// columns are keyed by language name.
	/// </summary>
	private static List<Dictionary<string, string>> lookUp = new List<Dictionary<string, string>>();
	/// <summary>
	/// Position matters: args[i] replaces replacers[i], so the first argument fills "~" and the
	/// second fills "@".
	/// </summary>
	private static List<string> replacers = new List<string>()
	{
		"~","@","#","^","&"
	};

    private static string language {
        get {
            return(Localization.language);
        }
    }

    public static void LoadDictionary()
	{
		lookUp = CSVReader.Read("Localization");
        SubjectManager subjectManager;
		// Entries are looked up with isUnicode true because unicode is still null while this table
		// is built. Replacing symbols here would call LoadDictionary again and recurse.
		unicode = new Dictionary<string, string>
		{
			{"|E|", "˦ " + LookUp("energy", true)},
			{"|C|", "˨ " + LookUp("child", true)},
			{"|CP|", "˨ " + LookUp("children", true)},
			{"|H|", "˧ " + LookUp("humanity", true)},
			{"|G|", "˥ " + LookUp("grades", true)},
			{"|XP|", LookUp("xp", true)},
			{"|S|", "▩ " + LookUp("spell", true)},
			{"|SP|", "▩ " + LookUp("spells", true)},
			{"|P|", "˩ " + LookUp("pineapple", true)},
			{"|PP|", "˩ " + LookUp("pineapples", true)},
			{"|T|", "▧ " + LookUp("teacher", true)},
			{"|TP|", "▧ " + LookUp("teachers", true)},
			{"|L|", "▨ " + LookUp("laser", true)},
			{"|LP|", "▨ " + LookUp("lasers", true)},
			{"|SU|", "▰ " + LookUp("supply", true)},
			{"|SUP|", "▰ " + LookUp("supplies", true)},
			{"|I|", "▱ " + LookUp("influence", true)},
			{"|GB|", "[b][" + ColorManager.ColorToHex(Color.green) + "]"},//Green bold
			{"|GR|", "[" + ColorManager.ColorToHex(ColorManager.Green) + "]"},//Green
			{"|RL|", "[" + ColorManager.ColorToHex(ColorManager.RedLight) + "]"},//RedLight
			{"|GRADE|", "˥ " + LookUp("grade_singular", true)},
			{"[n]", "\n"},
			{"|/GB|", "[/b][-]"},
			{"|/C|", "[-]"}
		};
		// When no instance is registered yet, the scene is searched and default subjects are
		// created so the subject tokens can still be filled.
		if (SubjectManager.instance == null)
		{
			subjectManager = UnityEngine.Object.FindObjectOfType<SubjectManager>();
			if (subjectManager != null)
				subjectManager.createDefaultSubjects();
		}
		else
			subjectManager = SubjectManager.instance;
		if (subjectManager != null)
		{
			Dictionary<string, string> toAdd = new Dictionary<string, string>()
			{
				{"|CAN|", subjectManager.Cantaloupian.getColoredName()},
				{"|ENG|", subjectManager.English.getColoredName()},
				{"|HIS|", subjectManager.History.getColoredName()},
				{"|MAT|", subjectManager.Math.getColoredName()},
				{"|SCI|", subjectManager.Science.getColoredName()},
			};
			// Merges the subject tokens into the table and rebuilds it as a dictionary.
			unicode = unicode.Union(toAdd).ToDictionary(k => k.Key, v => v.Value);
		}
	}
	
	public static string LookUp(string key)
	{
		return LookUp(key, false);
	}
	public static string LookUp(string key, bool isUnicode)
	{
		// An empty row list triggers loading, so the first lookup also builds the symbol table.
		if (lookUp.Count == 0)
			LoadDictionary();
		Dictionary<string, string> entry = lookUp.FirstOrDefault(k => k["KEY"] == key);
		if (entry == null)
			Debug.LogError("Lookup key missing: " + key);
        // A missing key falls back to the key text itself, and the missing key is logged as an
        // error.
        string result = entry == null ? key : entry[language];
        if (! isUnicode) {
            result = ReplaceWithSymbols(result);
        }
        return(result);
	}

    public static string ReplaceWithSymbols(string raw) {
        if(unicode == null) LoadDictionary();
        foreach (string k in unicode.Keys) {
			// Each token is replaced everywhere it occurs, so "[n]" becomes a newline and "|GB|"
			// opens bold green markup.
			raw = raw.Replace(k, unicode[k]);
        }
        return(raw);
    }

	public static string LookUp(string key, List<string> args)
	{
		string result = LookUp(key);
		for (int i = 0; i < args.Count; i++)
		{
			// For example LookUp(key, ["3", "Bob"]) swaps every "~" for "3" and every "@" for
			// "Bob". A sixth argument would index past the five markers and throw.
			result = result.Replace(replacers[i], args[i]);
		}
		return result;
	}

	public static string GetChildData(string filename)
	{
		// The localized value of "child_data", lowercased, names the language folder. A value of
		// "English" gives "english/ChildData/" plus the file name.
		string language = LookUp("child_data").ToLower();
		return language + "/ChildData/" + filename;
	}

	public static string GetLangPath(string filename)
	{
		string language = LookUp("child_data").ToLower();
		return Application.dataPath + "/Data/" + language + "/" + filename;
	}
}
