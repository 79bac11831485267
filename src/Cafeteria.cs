/*
 * Manages a cafeteria room's kitchen props and its seats. On each Lunch event it turns on a random
 * subset of the pot, food and pan lists, and OnClassEnd turns all of them off. Seats come from
 * child CafeteriaSeat components at Awake, can be added later with AddSeat, and
 * GetRandomUnusedSeat picks one with no student in it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class Cafeteria : SchoolRoom
{
    public List<GameObject> pots = new List<GameObject>();
    public List<GameObject> food = new List<GameObject>();
    public List<GameObject> pans = new List<GameObject>();

    private HashSet<CafeteriaSeat> _seats = new HashSet<CafeteriaSeat>();

    public HashSet<CafeteriaSeat> seats { get { return _seats; } }

    // Initialize
    void Awake()
    {
        roomType = RoomType.Cafeteria;
        // This replaces the set created by the field initializer, so any AddSeat call made before
        // Awake is discarded.
        _seats = new HashSet<CafeteriaSeat>(GetComponentsInChildren<CafeteriaSeat>());
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means a disabled cafeteria
        // ignores Lunch events.
        SchoolEvent.EventActionMap[SchoolEventType.Lunch] += SetLunch;
    }

    void OnDisable()
    {
        SchoolEvent.EventActionMap[SchoolEventType.Lunch] -= SetLunch;
    }

    void SetLunch(SchoolEvent e)
    {
        ShowRandom(pots);
        ShowRandom(food);
        ShowRandom(pans);
    }

    public void OnClassEnd(SchoolEvent e)
    {
        HideAll(pots);
        HideAll(food);
        HideAll(pans);
    }

    void ShowRandom(List<GameObject> objects)
    {
        // show a random number of objects
        foreach (GameObject obj in objects)
        {
            // Each object is switched on or off independently with about even odds.
            obj.SetActive(Random.Range(0f, 1f) > 0.5f);
        }
        // always at least one object
        if (objects.Count(go => go.activeSelf) == 0)
        {
            // The int overload of Random.Range excludes its maximum, so the index falls in
            // 0..Count-1. An empty list would make objects[0] throw here.
            objects[Random.Range(0, objects.Count())].SetActive(true);
        }
    }

    void HideAll(List<GameObject> objects)
    {
        foreach (GameObject photo in objects)
        {
            photo.SetActive(false);
        }
    }

    public void AddSeat(CafeteriaSeat seat)
    {
        _seats.Add(seat);
    }

    public CafeteriaSeat GetRandomUnusedSeat()
    {
        List<CafeteriaSeat> unusedSeats = _seats.Where(s => !s.isOccupied).ToList();
        // Returns null when there are no seats or every seat is occupied, so callers must check
        // for null.
        if (unusedSeats.Count == 0) return null;
        else return unusedSeats[Random.Range(0, unusedSeats.Count())];
    }
}
