using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SchoolQuests;
using System;
using System.Linq;

public class SchoolQuestManager : MonoBehaviour, ISaver
{
    public static SchoolQuestManager instance;
    static List<SchoolEventType> allowedQuestTimes;

    //used to track each quest perfect for save files
    public static int id;
    public struct FailedPhoneCall
    {
        public string name;
        public string penalty;
        public int dayOfYear;

        public FailedPhoneCall(string name, string penalty, int dayOfYear)
        {
            this.name = name;
            this.penalty = penalty;
            this.dayOfYear = dayOfYear;
        }
    }

    //child, quest
    public Dictionary<Child, SchoolQuest> activeEvents = new Dictionary<Child, SchoolQuest>();
    public List<FailedPhoneCall> failedQuests = new List<FailedPhoneCall>();

    float eventProbability => Scenario.ScenarioManager.currentScenario.GetSchoolQuest();

    static SchoolQuestManager()
    {
        allowedQuestTimes = new List<SchoolEventType> { SchoolEventType.ClassEnd, SchoolEventType.Lunch, SchoolEventType.SchoolOpen };
        id = 0;
    }

    private void Awake()
    {
        instance = this;
        id = 0;
    }

    private void OnEnable()
    {
        TimeManager.instance.newEventLate += CheckNewQuest;
    }
    private void OnDisable()
    {
        TimeManager.instance.newEventLate -= CheckNewQuest;
    }

    void CheckNewQuest()
    {
        if (IsNewQuest())
        {
            Child child = GetValidChild();

            if (child != null)
            {
                NewQuest(child);
            }
        }
    }

    /// <summary>
    /// Tests if each quest can reasonibly be chosen.
    /// This includes if the child isn't in a quest, if the child has available quests, and if the random number generator agrees
    /// </summary>
    /// <returns>true if the current world state should prompt a new quest</returns>
    bool IsNewQuest()
    {
        SchoolEventType time = TimeManager.instance.currentEvent;

        return Scenario.ScenarioManager.currentScenario.AllowParentPhoneCalls() && allowedQuestTimes.Contains(time)
                && UnityEngine.Random.Range(0f, 1f) <= eventProbability;
    }

    Child GetValidChild()
    {
        IEnumerable<Child> validStudents = StudentManager.instance.children.Where(c => !activeEvents.Keys.Contains(c) && GetValidQuests(c).Count() > 0);
        return validStudents.ElementAtOrDefault(UnityEngine.Random.Range(0, validStudents.Count()));
    }

    /// <summary>
    /// Reflects on all implemented quests and queries them to see if they are a valid precondition
    /// </summary>
    /// <param name="child">the child that will be receiving the quest</param>
    /// <returns>All quests that can be given to the child</returns>
    List<WeightedObject> GetValidQuests(Child child)
    {
        List<WeightedObject> weightedQuests = new List<WeightedObject>();
        int totalWeight = 0;
        foreach (Type t in Util.GetSubclasses<SchoolQuest>())
        {
            object[] args = { child };
            SchoolQuest quest = (SchoolQuest)Activator.CreateInstance(t, args);
            if (quest.IsValidSelection())
            {
                totalWeight += quest.GetWeight();
                weightedQuests.Add(new WeightedObject(quest, totalWeight));
            }
        }
        return weightedQuests.ToList();
    }

    void NewQuest(Child child)
    {
        SchoolQuest quest = (SchoolQuest)Util.GetWeightedRandom(GetValidQuests(child)).o;
        quest.Start();
        activeEvents.Add(quest.getChild(), quest);
        PanelManager.instance.homeEventPanel.Add(quest);

        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationNewSchoolQuest>();
    }

    public void IgnoreEvent(SchoolQuest e)
    {
        activeEvents.Remove(e.getChild());
        PanelManager.instance.homeEventPanel.Remove(e);
    }

    public void RemoveEventOnMorph(Child c)
    {
        if (activeEvents.ContainsKey(c))
        {
            SchoolQuest e = activeEvents[c];
            PanelManager.instance.homeEventPanel.Remove(e);
            activeEvents.Remove(c);
        }
    }

    public void RemoveAllEvents()
    {
        foreach(SchoolQuest e in activeEvents.Values)
        {
            PanelManager.instance.homeEventPanel.Remove(e);
        }
        activeEvents.Clear();
    }

    public void Save()
    {
        //Store list of tags
        ES2.Save(activeEvents.Values.Select(q => GetTag(q)).ToList(), Util.saveFile + "?tag=schoolQuestTags");
        activeEvents.Values.ToList().ForEach(q => { ES2.Save(q, Util.saveFile + "?tag=" + GetTag(q)); });
    }

    public string GetTag(object o)
    {
        SchoolQuest q = (SchoolQuest)o;
        return "schoolQuest_" + q.GetType().ToString() + "_" + q.uniqueID;
    }
}
