/*
 * Pairs an action with a DateTime.
 */
using UnityEngine;
using System;
 
[System.Serializable]
public struct OneShotEvent
{
    public Action thing;
    public DateTime time;
     
    public OneShotEvent(Action thing, DateTime time) {
        this.thing = thing;
        this.time = time;
    }
}
