/*
 * Builds the subject list and a by-type lookup from Data/Subjects.xml under the application data
 * path, once, during Awake. Each child of the Subjects element gives a lookup key, prefixed with
 * subject_ to form the localization tag. It also gives an icon name, which selects the display
 * symbol and the SubjectType whose lowercased name equals it. The named properties then fetch
 * subjects by type from the dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Scenario;

public class SubjectManager : MonoBehaviour
{
    public static SubjectManager instance;
    public List<Subject> subjects = new List<Subject>();
    public Dictionary<SubjectType, Subject> subjectsDict = new Dictionary<SubjectType, Subject>();

    private void Awake()
    {
        instance = this;
        createDefaultSubjects();
    }
    /// <summary>
    /// Recomputed on each read: every SubjectType value not in the current scenario's restricted
    /// list.
    /// </summary>
    public List<SubjectType> unrestrictedSubjects
    {
        get
        {
            return Enum.GetValues(typeof(SubjectType)).Cast<SubjectType>().Where(s => !ScenarioManager.currentScenario.GetRestrictedSubjects().Contains(s)).ToList();
        }
    }
    /// <summary>
    /// Each throws KeyNotFoundException if the XML lacked that subject.
    /// </summary>
    public Subject Cantaloupian { get { return subjectsDict[SubjectType.Cantaloupian]; } }
    public Subject English { get { return subjectsDict[SubjectType.English]; } }
    public Subject History { get { return subjectsDict[SubjectType.History]; } }
    public Subject Math { get { return subjectsDict[SubjectType.Math]; } }
    public Subject Science { get { return subjectsDict[SubjectType.Science]; } }

    public void createDefaultSubjects()
    {
        // Returns early once subjects are loaded, so a repeat call adds no duplicates.
        if (subjects.Count > 0) return;

        string path = Application.dataPath + "/Data/Subjects.xml";

        XDocument xmlDocument = XDocument.Load(path);

        var collection = xmlDocument.Descendants("Subjects");

        foreach (var xmlResource in collection.Elements())
        {
            string lookupTag = "subject_" + xmlResource.Element("lookup").Value;

            string icon = xmlResource.Element("icon").Value;

            string symbol;
            switch (icon)
            {
                case "cantaloupian":
                    symbol = "▢";
                    break;
                case "english":
                    symbol = "▣";
                    break;
                case "history":
                    symbol = "▤";
                    break;
                case "math":
                    symbol = "▥";
                    break;
                case "science":
                    symbol = "▦";
                    break;
                // An unknown icon gets a placeholder symbol and an error log; the enum lookup
                // below then throws if no type matches.
                default:
                    symbol = "AAAAAH";
                    Debug.LogError(icon + " not defined");
                    break;
            }
            var subject = Enum.GetValues(typeof(SubjectType)).OfType<SubjectType>().First(su => su.ToString().ToLower() == icon);
            Subject s = new Subject(lookupTag, icon, symbol, subject);
            subjects.Add(s);
            // Add throws ArgumentException if the XML lists the same subject type twice.
            subjectsDict.Add(subject, s);
        }
    }
}
