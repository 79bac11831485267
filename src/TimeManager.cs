/*
 * The game clock. scaledRealTime runs 20 game seconds per second of scaled time, so the 5 minutes
 * between a bell and the next block give pupils 15 seconds to walk to their next room. Time.timeScale
 * gives the speeds: paused 0, slow motion 0.5, regular 1 and fast forward 3. From school open to
 * the first block it runs at the scenario's SchoolOpenTimeCompression game seconds per second
 * instead, so the buses have time to unload. A school day: sunrise and DayStart at 6:30, the
 * scenario's events (school open 6:45, the bells, blocks and lunch, school close 3:40 PM, Friday's
 * week end 4:00 PM), sunset at 6:00 PM, and at 6:30 PM the next weekday begins, once no fruitbol
 * match is on. Scheduled events are kept sorted by time and dispatched through
 * SchoolEvent.EventActionMap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Scenario;
using UnityEngine;

public class TimeManager : MonoBehaviour, ISaver
{
    enum Speed { Paused, SlowMo, Regular, FastForward }

    public static TimeManager instance;

    const float gameSecondsPerSecond = 20f;
    const float slowMoScale = 0.5f;
    const float fastForwardScale = 3f;
    static readonly TimeSpan sunriseTime = new TimeSpan(6, 30, 0);
    static readonly TimeSpan sunsetTime = new TimeSpan(18, 0, 0);
    static readonly TimeSpan nightEndTime = new TimeSpan(18, 30, 0);

    List<SchoolEvent> schedule = new List<SchoolEvent>();
    Speed speed = Speed.Regular;
    bool pausedByPlayer;
    bool morning;
    bool started;

    public event Action Sunrise;
    public event Action Sunset;
    public event Action newMinute;
    public event Action newEvent;
    public event Action newEventLate;

    public event Action OnPause;
    public event Action OnUnPause;
    public event Action OnRegularSpeed;
    public event Action OnSlowMo;
    public event Action OnFastForward;

    public DateTime scaledRealTime { get; set; }
    public SchoolEventType currentEvent { get; set; }
    public bool isDay { get; private set; }
    DateTime nightEnd;
    public bool isWeekend { get; private set; }

    /// <summary>
    /// The next scheduled event; at night, when nothing is left, the default event.
    /// </summary>
    public SchoolEvent nextEvent
    {
        get { return schedule.Count > 0 ? schedule[0] : default(SchoolEvent); }
    }

    public bool isPaused { get { return speed == Speed.Paused; } }
    public bool isSlowMo { get { return speed == Speed.SlowMo; } }
    public bool isRegularSpeed { get { return speed == Speed.Regular; } }
    public bool isFastFoward { get { return speed == Speed.FastForward; } }

    /// <summary>
    /// The event map is set up here, before anything subscribes to it in OnEnable or Start.
    /// </summary>
    void Awake()
    {
        instance = this;
        SchoolEvent.setupEventActionMap();
        SchoolEvent.EventActionMap[SchoolEventType.WeekEnd] += e => isWeekend = true;
        Time.timeScale = 1f;
        currentEvent = SchoolEventType.DayStart;
        scaledRealTime = ScenarioManager.currentScenario.GetStartingDay().Date + sunriseTime;
    }

    /// <summary>
    /// A new or fresh level starts on the scenario's first day; a loaded game has already started
    /// its saved day through Load.
    /// </summary>
    void Start()
    {
        if (!started)
            StartDay(ScenarioManager.currentScenario.GetStartingDay());
        if (PanelManager.instance != null && PanelManager.instance.pauseBorder != null)
            PanelManager.instance.pauseBorder.Set();
    }

    void Update()
    {
        if (!started || isPaused)
            return;

        float rate = morning ? ScenarioManager.currentScenario.SchoolOpenTimeCompression() : gameSecondsPerSecond;
        DateTime before = scaledRealTime;
        scaledRealTime = scaledRealTime.AddSeconds(Time.deltaTime * rate);
        if (scaledRealTime.Minute != before.Minute || scaledRealTime.Hour != before.Hour)
        {
            if (newMinute != null)
                newMinute();
        }

        while (schedule.Count > 0 && schedule[0].time <= scaledRealTime)
        {
            SchoolEvent e = schedule[0];
            schedule.RemoveAt(0);
            if (SchoolEvent.isBlock(e.eventType))
                morning = false;
            if (e.eventType != SchoolEventType.WeekEnd)   // the week's end only sets isWeekend: Friday's dismissal goes on
                currentEvent = e.eventType;
            e.invoke();
            if (newEvent != null)
                newEvent();
            if (newEventLate != null)
                newEventLate();
        }

        if (isDay && scaledRealTime.TimeOfDay >= sunsetTime)
        {
            isDay = false;
            nightEnd = scaledRealTime.Date + nightEndTime;
            new SchoolEvent(SchoolEventType.dailyinfluence, scaledRealTime).invoke();
            if (Sunset != null)
                Sunset();
        }
        else if (!isDay && scaledRealTime >= nightEnd && !FruitbolOn())   // a match may last past midnight
        {
            StartDay(NextSchoolDay(nightEnd));
        }
    }

    bool FruitbolOn()
    {
        return Fruitbol.FruitbolManager.instance != null && Fruitbol.FruitbolManager.instance.doingFruitbol;
    }

    static DateTime NextSchoolDay(DateTime day)
    {
        day = day.Date.AddDays(1);
        while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
            day = day.AddDays(1);
        return day;
    }

    /// <summary>
    /// Sunrise: the clock goes to 6:30 of the day, which is DayStart, and the scenario schedules
    /// the day's events.
    /// </summary>
    void StartDay(DateTime day)
    {
        started = true;
        morning = false;
        isDay = true;
        isWeekend = false;
        schedule.Clear();
        scaledRealTime = day.Date + sunriseTime;
        currentEvent = SchoolEventType.DayStart;
        ScenarioManager.currentScenario.ScheduleEvents(day.Date);
        if (Sunrise != null)
            Sunrise();
    }

    /// <summary>
    /// timeOfDay is a short time such as "3:40 PM", in the current culture or the invariant one.
    /// Events at the same time keep the order they were scheduled in.
    /// </summary>
    public void scheduleEventOnDay(SchoolEventType eventType, DateTime day, string timeOfDay)
    {
        DateTime clock;
        if (!DateTime.TryParse(timeOfDay, out clock))
            clock = DateTime.Parse(timeOfDay, CultureInfo.InvariantCulture);
        SchoolEvent e = new SchoolEvent(eventType, day.Date + clock.TimeOfDay);
        schedule.Insert(schedule.FindLastIndex(s => s.time <= e.time) + 1, e);
    }

    /// <summary>
    /// True while a class block runs; block is then that block, else Block.A.
    /// </summary>
    public bool getCurrentBlock(out Block block)
    {
        bool isBlock = SchoolEvent.isBlock(currentEvent);
        block = isBlock ? (Block)currentEvent : Block.A;
        return isBlock;
    }

    /// <summary>
    /// Scheduler calls this once school has opened: the morning runs at the scenario's compression
    /// until the first block.
    /// </summary>
    public void OnSchoolOpen(SchoolEvent e)
    {
        morning = true;
    }

    #region Speed
    /// <summary>
    /// byPlayer is false when a tutorial pauses; a pause the player made stays when the tutorial
    /// lets time go again.
    /// </summary>
    public void Pause(bool byPlayer = true)
    {
        if (!isPaused)
            pausedByPlayer = byPlayer;
        SetSpeed(Speed.Paused, 0f, OnPause);
    }

    /// <summary>
    /// byPlayer is false when a tutorial lets time go. The player cannot start time while a
    /// tutorial popup forces the pause: the pause reminder shows instead.
    /// </summary>
    public void RegularSpeed(bool byPlayer = true)
    {
        if (byPlayer ? TutorialHoldsPause() : isPaused && pausedByPlayer)
            return;
        SetSpeed(Speed.Regular, 1f, OnRegularSpeed);
    }

    public void SlowMo()
    {
        if (!TutorialHoldsPause())
            SetSpeed(Speed.SlowMo, slowMoScale, OnSlowMo);
    }

    public void FastForward()
    {
        if (!TutorialHoldsPause())
            SetSpeed(Speed.FastForward, fastForwardScale, OnFastForward);
    }

    bool TutorialHoldsPause()
    {
        TutorialManager tutorial = TutorialManager.instance;
        if (!isPaused || tutorial == null || !tutorial.popup.gameObject.activeSelf || !tutorial.popup.forcePause)
            return false;
        tutorial.ShowPauseReminder();
        return true;
    }

    void SetSpeed(Speed newSpeed, float timeScale, Action changed)
    {
        bool wasPaused = isPaused;
        speed = newSpeed;
        Time.timeScale = timeScale;
        if (wasPaused && !isPaused && OnUnPause != null)
            OnUnPause();
        if (changed != null)
            changed();
    }
    #endregion

    #region Save
    /// <summary>
    /// The save is made at school open, so a loaded game starts that day again from its saved
    /// time, and the school open event, already due, runs at once.
    /// </summary>
    public void Load()
    {
        DateTime saved = ES2.Load<DateTime>(Util.saveFile + "?tag=" + GetTag(this));
        StartDay(saved);
        scaledRealTime = saved;
    }

    public void Save()
    {
        ES2.Save(scaledRealTime, Util.saveFile + "?tag=" + GetTag(this));
    }

    public string GetTag(object o)
    {
        return "timeManager";
    }
    #endregion
}
