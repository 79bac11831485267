/*
 * Dispatches the school day's timeline events to the rest of the game. Start hooks one handler per
 * event type into SchoolEvent.EventActionMap, all five blocks sharing OnBlock, and subscribes to
 * TimeManager's Sunset; each handler then calls managers, students, desks and panels in a fixed
 * order. The static helpers read TimeManager's current and next event to decide whether classes
 * have run and whether staffing changes are allowed. Awake publishes the static instance that
 * callers use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Scheduler : MonoBehaviour
{
    public static Scheduler instance;
    public event Action ScenarioSunset;
    /// <summary>
    /// Rebuilt on every access by flattening each classroom's desks into a new list, so each
    /// handler sees the current set of classrooms.
    /// </summary>
    List<Desk> desks => SchoolRoomManager.instance.classrooms.SelectMany(c => c.desks).ToList();

    /// <summary>
    /// False at SchoolOpen and DayStart; at a ClassEnd, false only when the next event is BlockA;
    /// for every other event the result is TimeManager's isDay.
    /// </summary>
    public static bool ClassesHappened()
    {
        SchoolEventType currentEvent = TimeManager.instance.currentEvent;

        if (currentEvent == SchoolEventType.SchoolOpen || currentEvent == SchoolEventType.DayStart)
        {
            return false;
        }
        else if (currentEvent == SchoolEventType.ClassEnd)
        {
            return TimeManager.instance.nextEvent.eventType != SchoolEventType.BlockA;
        }
        else
        {
            return TimeManager.instance.isDay;
        }
    }

    public static bool CanHireOrFire()
    {
        // Requires daytime and no running block, plus either no classes yet or SchoolClose.
        // Example: during BlockB it is false; at a daytime SchoolClose it is true even though
        // ClassesHappened returns true.
        return TimeManager.instance.isDay && SchoolEvent.isBlock(TimeManager.instance.currentEvent) == false && (ClassesHappened() == false || TimeManager.instance.currentEvent == SchoolEventType.SchoolClose);
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        //Add all event subscriptions
        SchoolEvent.EventActionMap[SchoolEventType.SchoolOpen] += OnSchoolOpen;
        SchoolEvent.EventActionMap[SchoolEventType.ClassEnd] += OnClassEnd;
        SchoolEvent.EventActionMap[SchoolEventType.SchoolClose] += OnSchoolClose;
        SchoolEvent.EventActionMap[SchoolEventType.Lunch] += OnLunch;

        SchoolEvent.EventActionMap[SchoolEventType.BlockA] += OnBlock;
        SchoolEvent.EventActionMap[SchoolEventType.BlockB] += OnBlock;
        SchoolEvent.EventActionMap[SchoolEventType.BlockC] += OnBlock;
        SchoolEvent.EventActionMap[SchoolEventType.BlockD] += OnBlock;
        SchoolEvent.EventActionMap[SchoolEventType.BlockE] += OnBlock;

        TimeManager.instance.Sunset += Sunset;
    }

    private void OnBlock(SchoolEvent e)
    {
        // Desks are notified before StudentManager, and the bathroom flags are cleared afterwards,
        // so each block lets every child use the bathroom again.
        desks.ForEach(d => d.OnClassStart());
        StudentManager.instance.OnBlock();
        StudentManager.instance.children.ForEach(c => c.usedBathroom = false);

        //Achievements
        if (SteamAchievements.instance != null)
        {
            // The achievement hook is a delegate and is invoked only when something is assigned to
            // it.
            if (SteamAchievements.instance.OnBlock != null)
            {
                SteamAchievements.instance.OnBlock();
            }
        }
    }

    /// <summary>
    /// Every day resets whether a child has used the bathroom
    /// </summary>
    /// <param name="e"></param>
    private void OnLunch(SchoolEvent e)
    {
        StudentManager.instance.children.ForEach(c => c.usedBathroom = false);
    }

    private void OnSchoolOpen(SchoolEvent e)
    {
        //Destroy notifications
        IEnumerable<Notification.Notification> destroyed = GameObject.FindObjectsOfType<Notification.Notification>().Where(go => go.GetComponent<TweenScale>() == null);

        foreach (Notification.Notification n in destroyed)
        {
            GameObject.Destroy(n.gameObject);
        }

        DateTime today = TimeManager.instance.scaledRealTime;
        // The clock is cut back to midnight of the same date, then moved to 6:46.
        // TimeManager.OnSchoolOpen runs only after this, so every opening starts from that time.
        TimeManager.instance.scaledRealTime = new DateTime(today.Year, today.Month, today.Day);
        TimeManager.instance.scaledRealTime = TimeManager.instance.scaledRealTime.AddHours(6);
        TimeManager.instance.scaledRealTime = TimeManager.instance.scaledRealTime.AddMinutes(46);

        TimeManager.instance.OnSchoolOpen(e);
        BusManager.instance.OnSchoolOpen(e);
        StudentManager.instance.students.ForEach(s => s.OnSchoolOpen(e));
        SpecialFacultyManager.instance.SpawnSpecialFaculty();

        AdjustBudget();

        SchoolRoomManager.instance.classrooms.ForEach(c => c.chalkboard.Set());
        TeacherManager.instance.OnSchoolOpen();

        PanelManager.instance.scenarioObjectivesPanel.OnSchoolOpen();

        // Saving comes last, after the clock reset, faculty spawning and chalkboard updates, so
        // the save includes them.
        Util.instance.Save();
    }

    private void OnClassEnd(SchoolEvent e)
    {
        // The cafeteria getter returns null when no cafeteria is registered, so that room is
        // skipped.
        if (SchoolRoomManager.instance.cafeteria != null)
        {
            SchoolRoomManager.instance.cafeteria.OnClassEnd(e);
        }

        StudentManager.instance.students.ForEach(s => s.OnClassEnd(e));
        desks.ForEach(d => d.OnClassEnd());
        AdjustBudget();


        // Teacher pin entries get their OnSunset call at every class end as well as at sunset.
        TeacherPinPanelEntry[] pinEntries = GameObject.FindObjectsOfType<TeacherPinPanelEntry>();

        foreach (TeacherPinPanelEntry entry in pinEntries)
        {
            entry.OnSunset();
        }
    }

    private void OnSchoolClose(SchoolEvent e)
    {
        Money.instance.OnSchoolClose(e);

        BusManager.instance.OnSchoolClose(e);
        StudentManager.instance.students.ForEach(s => s.OnSchoolClose(e));
        // Closing reuses the desks' class-end step, because no block follows the last class.
        desks.ForEach(d => d.OnClassEnd());
        AdjustBudget();

        SchoolRoomManager.instance.classrooms.ForEach(c => c.chalkboard.Set());
    }

    private void Sunset()
    {
        //Achievements
        if (SteamAchievements.instance != null)
        {
            if (SteamAchievements.instance.OnSunset != null)
            {
                SteamAchievements.instance.OnSunset();
            }
        }

        StatsManager.instance.OnSunset();

        //Util save
        Util.instance.OnSunset();

        // The cost is read before Money.OnSunset runs and is shown in the warning at the end.
        int cost = Money.instance.GetSunsetCost();

        Money.instance.OnSunset();

        TeacherManager.instance.OnSunset();

        TeacherPinPanelEntry[] pinEntries = GameObject.FindObjectsOfType<TeacherPinPanelEntry>();
        foreach (TeacherPinPanelEntry entry in pinEntries)
        {
            entry.OnSunset();
        }

        // Each active quest gets OnSunset from a copied list. RemoveAllEvents then removes their
        // panel entries and clears the dictionary, so no quest carries over to the next day.
        SchoolQuestManager.instance.activeEvents.Values.ToList().ForEach(e => e.OnSunset());
        SchoolQuestManager.instance.RemoveAllEvents();

        Scenario.ScenarioManager.currentScenario.SunsetAnalytic();

        if (ScenarioSunset != null)
        {
            ScenarioSunset();
        }

        if (Fruitbol.FruitbolManager.instance != null)
        {
            Fruitbol.FruitbolManager.instance.StartTeamSelection();
        }

        PanelManager.instance.budgetLabel.Set();
        SchoolAgentUI.DeSelectAll();

        WarningMessage.InitWarningMessage(Util.GetMoneyString(cost, true));
    }

    /// <summary>
    /// The budget label is always refreshed; the full budget panel only when its GameObject is
    /// active.
    /// </summary>
    private void AdjustBudget()
    {
        PanelManager.instance.budgetLabel.Set();

        if (PanelManager.instance.budgetPanel.gameObject.activeSelf)
        {
            PanelManager.instance.budgetPanel.Set();
        }
    }
}
