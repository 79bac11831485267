/*
 * Shared helpers: the save file and the morning autosave over every ISaver, the texts for signed
 * numbers, money and letter grades, random picks (ChildData lines, weighted objects, colours,
 * marital status), reflection over the game's own types, and positions from the world to the UI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scenario;
using UnityEngine;
using Random = UnityEngine.Random;

public class Util : MonoBehaviour
{
    public static Util instance;

    /// <summary>
    /// The Easy Save file, under Application.persistentDataPath; values go in by "?tag=".
    /// </summary>
    public static string saveFile = "save.txt";

    /// <summary>
    /// Set when a fresh level is saved: saves are skipped until its first sunset, so that leaving
    /// on the first day restarts the level.
    /// </summary>
    public static bool ignoreFirstSave;

    /// <summary>
    /// True while a level is loaded.
    /// </summary>
    public static bool isScenario
    {
        get { return ScenarioManager.instance != null; }
    }

    /// <summary>
    /// The NGUI camera that draws the UI.
    /// </summary>
    public Camera uicamera;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Every ISaver writes its part. The fresh-level marker goes, so the next load continues this
    /// game instead of restarting the level.
    /// </summary>
    public void Save()
    {
        if (ignoreFirstSave)
            return;
        ES2.Delete(saveFile + "?tag=freshLevel_index");
        ES2.Delete(saveFile + "?tag=freshLevel_max");
        InterfaceHelper.FindObjects<ISaver>(false).ForEach(s => s.Save());
    }

    public void OnSunset()
    {
        ignoreFirstSave = false;
    }

    /// <summary>
    /// The UI position over a world point, for labels that follow an agent. The UI camera is
    /// NGUI's orthographic camera of size 1, so a pixel from the screen's centre is 2 / Screen.height
    /// units from the camera.
    /// </summary>
    public Vector3 transformFromWorldSpace(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Vector3 fromCentre = new Vector3(screen.x - Screen.width * 0.5f, screen.y - Screen.height * 0.5f, 0f) * (2f / Screen.height);
        Vector3 ui = uicamera.transform.position + uicamera.transform.rotation * fromCentre;
        ui.z = 0f;
        return ui;
    }

    #region Text
    /// <summary>
    /// 5 gives "+5", -3 gives "-3" and 0 gives "0".
    /// </summary>
    public static string GetStringFromInt(int i)
    {
        return i > 0 ? "+" + i : i.ToString();
    }

    /// <summary>
    /// 500 gives "+$500" (or "$500" without the sign), -300 gives "-$300" and 0 gives "$0".
    /// </summary>
    public static string GetMoneyString(int money, bool showSign = true)
    {
        string amount = "$" + Math.Abs(money);
        if (money < 0)
            return "-" + amount;
        return showSign && money > 0 ? "+" + amount : amount;
    }

    /// <summary>
    /// The same steps as Money.GetFruitcoinModifier: 98 and up is A+, 60 is D-, below is F.
    /// </summary>
    public static string GetLetterGrade(int percent)
    {
        int[] mins = { 98, 93, 90, 87, 83, 80, 77, 73, 70, 67, 63, 60 };
        string[] letters = { "A+", "A", "A-", "B+", "B", "B-", "C+", "C", "C-", "D+", "D", "D-" };
        for (int i = 0; i < mins.Length; i++)
        {
            if (percent >= mins[i])
                return letters[i];
        }
        return "F";
    }

    /// <summary>
    /// Two tooltip parts on two lines; an empty part is left out.
    /// </summary>
    public static string CombineStrings(string first, string second)
    {
        if (string.IsNullOrEmpty(first))
            return second ?? string.Empty;
        if (string.IsNullOrEmpty(second))
            return first;
        return first + "\n" + second;
    }
    #endregion

    #region Random
    /// <summary>
    /// A random non-blank line of Data/path, where path is "lang/ChildData/file" as
    /// Localizer.GetChildData gives it.
    /// </summary>
    public static string getRandomLine(string path)
    {
        string[] lines = File.ReadAllLines(Application.dataPath + "/Data/" + path)
            .Select(l => l.Trim()).Where(l => l != string.Empty).ToArray();
        return lines[Random.Range(0, lines.Length)];
    }

    /// <summary>
    /// The weights are running totals, as the callers build them: a roll below the last total
    /// picks the first object whose total is above it. An empty list gives the default.
    /// </summary>
    public static WeightedObject GetWeightedRandom(List<WeightedObject> objects)
    {
        if (objects.Count == 0)
            return default(WeightedObject);
        int roll = Random.Range(0, objects.Max(w => w.weight));
        return objects.FirstOrDefault(w => w.weight > roll);
    }

    public static Color RandomColor()
    {
        return new Color(Random.value, Random.value, Random.value);
    }

    /// <summary>
    /// For women teachers: Mrs, Miss or Ms.
    /// </summary>
    public static MarriageState GetRandomMaritalStatus()
    {
        MarriageState[] states = { MarriageState.mrs, MarriageState.miss, MarriageState.ms };
        return states[Random.Range(0, states.Length)];
    }
    #endregion

    #region Types
    /// <summary>
    /// The concrete subclasses of T in the game, ready for Activator.CreateInstance.
    /// </summary>
    public static IEnumerable<Type> GetSubclasses<T>()
    {
        return typeof(T).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(T)) && !t.IsAbstract && !t.ContainsGenericParameters);
    }

    public static T GetNewObject<T>(Type type)
    {
        return (T)Activator.CreateInstance(type);
    }

    /// <summary>
    /// The T on the object under the mouse, or on one of its parents; null if there is none.
    /// </summary>
    public static T Raycasted<T>() where T : Component
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity))
            return hit.collider.GetComponentInParent<T>();
        return null;
    }
    #endregion
}
