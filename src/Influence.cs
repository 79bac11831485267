/*
 * Tracks the school's influence points, adds a daily amount when the daily influence event fires,
 * and saves and loads the value.
 */
using UnityEngine;
using System;

public class Influence : MonoBehaviour, ISaver {
	
	public static Influence instance;
	
	public const int dailyIncrease = 1;
	
	/// <summary>
	/// Starts at 3 until a save is loaded.
	/// </summary>
	private int _influence = 3;
    public int influence { get { return _influence; } }
    public event Action influenceAction;
	
	void Awake(){
		instance = this;
	}

    void Start()
    {
        // The += on the shared event map means DailyInfluence runs each time the daily influence
        // event is raised.
        SchoolEvent.EventActionMap[SchoolEventType.dailyinfluence] += DailyInfluence;
    }

    void DailyInfluence(SchoolEvent e)
    {
        SetInfluence(dailyIncrease);
    }

    /// <summary>
    /// Refuses a change that would drop below zero: with 3 points, −4 returns false and changes
    /// nothing, while −3 leaves 0, fires influenceAction and returns true.
    /// </summary>
    public bool SetInfluence(int delta)
    {
        if (_influence + delta < 0)
            return false;

        _influence += delta;
        
        if (influenceAction != null)
            influenceAction();

        return true;
    }

    /// <summary>
    /// Unlike SetInfluence, this sets the value without the zero check and without raising
    /// influenceAction; Load does the same.
    /// </summary>
    public void LoadInfluence(int influence)
    {
        _influence = influence;    
    }

    public void Save()
    {
        ES2.Save(_influence, Util.saveFile + "?tag=" + GetTag(this));
    }

    public void Load()
    {
        _influence = ES2.Load<int>(Util.saveFile + "?tag=" + GetTag(this));
    }

    public string GetTag(object o)
    {
        return "influence";
    }
}
