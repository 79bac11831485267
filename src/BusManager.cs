/*
 * Queues the buses that bring students in and take them home. UpdateBuses fills manifests from
 * enrolled students, and SetSchedule gives each bus a time. Each game minute, OnMinute starts the
 * next bus once no bus is active and its time has come. currentBus indexes the queue and Bus.Exit
 * advances it. isArrival tells each bus whether to unload or board.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class BusManager : MonoBehaviour, ISaver {
    public static BusManager instance;
    public GameObject busPrefab;
    public List<Bus> buses;

    public int currentBus;

    public bool isArrival;

    private Dictionary<Bus, DateTime> schedule = new Dictionary<Bus, DateTime>();

    public Transform busSpawn {
        get {
            return GameObject.FindGameObjectWithTag("outside plane").transform;
        }
    }
    #region Awake Start

    /// <summary>
    /// This subscribes to StudentManager, so StudentManager.instance must already be set when this
    /// Awake runs.
    /// </summary>
    void Awake() {
        instance = this;
        buses = new List<Bus>();
        StudentManager.instance.enrollEvent += UpdateBuses;
    }

    void Start() {
        TimeManager.instance.newMinute += OnMinute;
    }

    #endregion

    /// <summary>
    /// For the afternoon run, this switches to departure mode and sends the first bus at once,
    /// without waiting for the schedule.
    /// </summary>
    public void OnSchoolClose(SchoolEvent e) {
        currentBus = 0;
        isArrival = false;
        if (buses.Count > 0 && currentBus == 0 && buses[currentBus]) {
            buses[currentBus].Arrive();
        }
    }

    public void OnSchoolOpen(SchoolEvent e) {
        Arrive();
    }

    /// <summary>
    /// A loaded game keeps its saved manifests instead of reshuffling them.
    /// </summary>
    public void Arrive() {
        currentBus = 0;
        if (!Loader.loadType.Equals(Loader.LoadType.loadedGame))
            UpdateBuses();
		SetSchedule();
        isArrival = true;
    }

    /// <summary>
    /// FindObjectsOfType returns only active buses, so a bus still on screen blocks the next one.
    /// canLoad is checked before the schedule lookup, so a finished queue never indexes past the
    /// list.
    /// </summary>
    bool readyForNextBus() {
        bool busFinished = FindObjectsOfType<Bus>().Length == 0; // No active buses are doing things
        bool busInQueue = buses.Count > 0;
        bool canLoad = currentBus < buses.Count;
        bool timePasses = canLoad && DateTime.Compare(TimeManager.instance.scaledRealTime, schedule[buses[currentBus]]) >= 0;
        return busFinished && busInQueue && canLoad && timePasses;
    }

    /// <summary>
    /// The first bus is at 6:45 on the current scaled day, and each later bus comes GetBusDelay
    /// minutes after the one before. With a delay of 10, three buses get 6:45, 6:55 and 7:05.
    /// </summary>
    void SetSchedule() {
        schedule.Clear();
        DateTime time = new DateTime(TimeManager.instance.scaledRealTime.Year, TimeManager.instance.scaledRealTime.Month, TimeManager.instance.scaledRealTime.Day);
        time = time.AddHours(6);
        time = time.AddMinutes(45);
        foreach (Bus bus in buses) {
            schedule.Add(bus, time);
            time = time.AddMinutes(Scenario.ScenarioManager.currentScenario.GetBusDelay());
        }
    }

    /// <summary>
    /// Only students who are on no manifest get placed. Each one goes to a random open seat on the
    /// first bus with room, and any leftovers get a new bus before the loop runs again. With
    /// capacity 20, one empty bus and 45 students, the buses end up with 20, 20 and 5.
    /// </summary>
    void UpdateBuses() {
        System.Random rng = new System.Random();

        List<Student> allManifests = buses.SelectMany(b => b.manifest).ToList();
        List<Student> students = StudentManager.instance.students.Where(s => !allManifests.Contains(s)).ToList();

        while (students.Count > 0) {
            foreach (Bus bus in buses) {
                while (bus.manifest.Count < Bus.capacity && students.Count > 0) { // Didnt want any issues with limiting the number within a bus
                    int index = rng.Next(0, students.Count);
                    Student s = students[index];
                    students.Remove(s);
                    bus.manifest.Add(s);
                }
            }

            if (students.Count > 0) { 
                Bus newBus = (Instantiate(busPrefab) as GameObject).GetComponent<Bus>();
                newBus.SetID();
                buses.Add(newBus);
            }
        }
		SetSchedule();
    }

    public void LoadBus(int id) {
        Bus b = (Instantiate(BusManager.instance.busPrefab) as GameObject).GetComponent<Bus>();
        b.Load(id);
        buses.Add(b);
    }

    #region Update Stuff

    void OnMinute() {
		if (readyForNextBus()) {
			nextBus();
		}
    }

    void nextBus() {
        buses[currentBus].Arrive();
    }

    #endregion

    public Bus GetCurrentBus() {
        if(currentBus>=buses.Count){
        	return null;
        }
        return buses[currentBus];
    }

    public void Save() {
        ES2.Save(buses.Select(b => GetTag(b)).ToList(), Util.saveFile + "?tag=busesTags");
        buses.ForEach(b => b.Save());
    }

    public string GetTag(object o) {
        return "bus_" + (o as Bus).uniqueID;
    }
}
