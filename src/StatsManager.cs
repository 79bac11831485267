/*
 * Counts what the end screen reports: the school grade each sunset, who is teased, morphs between
 * children and pineapples, and the player's clicks. Each stat is one localized line; a fun stat
 * with nothing to tell is empty, and the end screen leaves it out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scenario;
using UnityEngine;

public class StatsManager : MonoBehaviour, ISaver
{
    /// <summary>
    /// Set in Awake, so it stays null until this component wakes, and then refers to the most
    /// recently woken one.
    /// </summary>
    public static StatsManager instance;

    /// <summary>
    /// Holds one grade per OnSunset call, in call order, and AverageGrades averages them all.
    /// </summary>
    List<int> dailyGrades = new List<int>();
    /// <summary>
    /// Maps a student's uniqueID to how many times Teased was called for that student. A student
    /// who was never teased has no entry.
    /// </summary>
    Dictionary<int, int> timesTeased = new Dictionary<int, int>();
    int childrenToPineapples;
    int pineapplesToChildren;
    int clicks;
    /// <summary>
    /// Set when the component is created, but Load overwrites it with the saved value, so a loaded
    /// game keeps its first date.
    /// </summary>
    DateTime firstDay = DateTime.Now;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Counts only left-button presses, at most one per frame.
        if (Input.GetMouseButtonDown(0))
            clicks++;
    }

    public void OnSunset()
    {
        dailyGrades.Add(Money.instance.GetSchoolGrade());
    }

    public void SetChildToPineapple()
    {
        childrenToPineapples++;
    }

    public void SetPineappleToChildren()
    {
        pineapplesToChildren++;
    }

    public void Teased(Student student)
    {
        int times;
        // For a student with no entry, TryGetValue leaves times at 0, so the first tease stores 1.
        timesTeased.TryGetValue(student.uniqueID, out times);
        timesTeased[student.uniqueID] = times + 1;
    }

    #region Fun stats
    public string AverageGrades()
    {
        if (dailyGrades.Count == 0)
            return string.Empty;
        // The cast truncates: daily grades of 80, 85 and 86 average 83.67, which is reported as
        // 83.
        int average = (int)dailyGrades.Average();
        return LookUp("average_grades", Util.GetLetterGrade(average), average.ToString());
    }

    /// <summary>
    /// The child with the most friends.
    /// </summary>
    public string MostPopular()
    {
        // Children with the most friends come first. On a tie, the stable sort keeps the earlier
        // child in the list. An empty list gives null.
        Child popular = StudentManager.instance.children.OrderByDescending(FriendCount).FirstOrDefault();
        if (popular == null || FriendCount(popular) == 0)
            return string.Empty;
        return LookUp("most_popular", popular.getName(), FriendCount(popular).ToString());
    }

    int FriendCount(Child child)
    {
        return child.attributes.Count(a => a is ChildAttributes.FriendAttribute);
    }

    /// <summary>
    /// The student teased most often who is still at the school.
    /// </summary>
    public string MostBullied()
    {
        // Counts are tried from highest to lowest. A student no longer in StudentManager's list is
        // skipped, and the next count is tried.
        foreach (KeyValuePair<int, int> teased in timesTeased.OrderByDescending(t => t.Value))
        {
            Student student = StudentManager.instance.students.FirstOrDefault(s => s.uniqueID == teased.Key);
            if (student != null)
                return LookUp("most_bullied", student.getName(), teased.Value.ToString());
        }
        return string.Empty;
    }

    public string ChildrenToPineapples()
    {
        return childrenToPineapples == 0 ? string.Empty : LookUp("children_to_pineapples", childrenToPineapples.ToString());
    }

    public string PineapplesToChildren()
    {
        return pineapplesToChildren == 0 ? string.Empty : LookUp("pineapples_to_children", pineapplesToChildren.ToString());
    }
    #endregion

    #region Boring stats
    public string NumClicked()
    {
        return LookUp("num_clicked", clicks.ToString());
    }

    public string FOV()
    {
        // Rounds the main camera's field of view to a whole number.
        return LookUp("fov", Mathf.Round(Camera.main.fieldOfView).ToString());
    }

    /// <summary>
    /// The school's own colour.
    /// </summary>
    public string BestColor()
    {
        return LookUp("best_color", ColorManager.ColorSomeWords("■", ScenarioManager.currentScenario.GetSchool().GetColor()));
    }

    public string GraphicsDevice()
    {
        // Reports the screen resolution, for example 1920x1080.
        return LookUp("graphics_device", Screen.width + "x" + Screen.height);
    }

    /// <summary>
    /// The real date this game of the level began.
    /// </summary>
    public string Birthday()
    {
        return LookUp("birthday", firstDay.ToShortDateString());
    }

    public string Ducks()
    {
        return Localizer.LookUp("stats_ducks");
    }
    #endregion

    /// <summary>
    /// Prefixes every key with stats_. For example, LookUp("fov", "60") asks the Localizer for
    /// stats_fov with 60 as its one argument.
    /// </summary>
    string LookUp(string key, params string[] args)
    {
        return Localizer.LookUp("stats_" + key, args.ToList());
    }

    #region Save
    public void Save()
    {
        // Saves each field under its own key, made from the save file, the stats tag and a field
        // suffix such as _clicks.
        string path = Util.saveFile + "?tag=" + GetTag(this);
        ES2.Save(dailyGrades, path + "_dailyGrades");
        ES2.Save(timesTeased, path + "_timesTeased");
        ES2.Save(childrenToPineapples, path + "_childrenToPineapples");
        ES2.Save(pineapplesToChildren, path + "_pineapplesToChildren");
        ES2.Save(clicks, path + "_clicks");
        ES2.Save(firstDay, path + "_firstDay");
    }

    public void Load()
    {
        // Reads the same keys that Save writes, so the two suffix lists must stay in step.
        string path = Util.saveFile + "?tag=" + GetTag(this);
        dailyGrades = ES2.LoadList<int>(path + "_dailyGrades");
        timesTeased = ES2.LoadDictionary<int, int>(path + "_timesTeased");
        childrenToPineapples = ES2.Load<int>(path + "_childrenToPineapples");
        pineapplesToChildren = ES2.Load<int>(path + "_pineapplesToChildren");
        clicks = ES2.Load<int>(path + "_clicks");
        firstDay = ES2.Load<DateTime>(path + "_firstDay");
    }

    /// <summary>
    /// Returns stats whatever o is, so the keys for every field share that tag.
    /// </summary>
    public string GetTag(object o)
    {
        return "stats";
    }
    #endregion
}
