/*
 * Pairs an event type with a time and dispatches itself through a static map from type to handler.
 * setupEventActionMap rebuilds the map from the private events, then gives every remaining enum
 * value a null entry so invoke can index any type. invoke calls the handler, or logs a warning
 * when it is null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public struct SchoolEvent {
    public SchoolEventType eventType;
    public DateTime time;
     
    public SchoolEvent(SchoolEventType eventType, DateTime time) {
        this.eventType = eventType;
        this.time = time;
    }
     
    public static Dictionary<SchoolEventType, Action<SchoolEvent>> EventActionMap = new Dictionary<SchoolEventType, Action<SchoolEvent>>();
     
     
    private static event Action<SchoolEvent> SchoolOpen;
    private static event Action<SchoolEvent> BlockA;
    private static event Action<SchoolEvent> BlockB;
    private static event Action<SchoolEvent> BlockC;
    private static event Action<SchoolEvent> BlockD;
    private static event Action<SchoolEvent> BlockE;
    private static event Action<SchoolEvent> ClassEnd;
    private static event Action<SchoolEvent> SchoolClose;
    private static event Action<SchoolEvent> Lunch;
    private static event Action<SchoolEvent> DebugEvent;
    private static event Action<SchoolEvent> DayStart;
    private static event Action<SchoolEvent> WeekStart;
    private static event Action<SchoolEvent> WeekEnd;
     
    public static void setupEventActionMap() {
        // Clearing first lets the method run again without Add throwing on duplicate keys.
        EventActionMap.Clear ();
         
        // Each entry stores the delegate the event holds at this moment; because delegates are
        // immutable, handlers added to an event later do not reach the map.
        EventActionMap.Add (SchoolEventType.Debug, DebugEvent);
        EventActionMap.Add (SchoolEventType.SchoolOpen, SchoolOpen);
        EventActionMap.Add (SchoolEventType.Lunch, Lunch);
        EventActionMap.Add (SchoolEventType.ClassEnd, ClassEnd);
        EventActionMap.Add (SchoolEventType.BlockA, BlockA);
        EventActionMap.Add (SchoolEventType.BlockB, BlockB);
        EventActionMap.Add (SchoolEventType.BlockC, BlockC);
        EventActionMap.Add (SchoolEventType.BlockD, BlockD);
        EventActionMap.Add (SchoolEventType.BlockE, BlockE);
        EventActionMap.Add (SchoolEventType.SchoolClose, SchoolClose);
        EventActionMap.Add (SchoolEventType.DayStart, DayStart);
        EventActionMap.Add (SchoolEventType.WeekStart, WeekStart);
        EventActionMap.Add (SchoolEventType.WeekEnd, WeekEnd);
        // Enum values without a listed event get null, so the indexer in invoke never throws for a
        // defined type.
        foreach (SchoolEventType type in Enum.GetValues(typeof(SchoolEventType)))
            if (!EventActionMap.ContainsKey(type)) EventActionMap.Add(type, null);
    }
     
    /// <summary>
    /// True only for the five block types A through E.
    /// </summary>
    public static bool isBlock(SchoolEventType type) {
    return type == SchoolEventType.BlockA || type == SchoolEventType.BlockB || type == SchoolEventType.BlockC || type == SchoolEventType.BlockD || type == SchoolEventType.BlockE;
}
     
    public void invoke() {
        if (EventActionMap [eventType] != null) {
            EventActionMap [eventType].Invoke(this);
        } else {
            Debug.LogWarning("Event action " + eventType + " was null");
        }            
    }
     
    public override string ToString() {
        return eventType.ToString();
    }
}
