/*
 * One bus in the queue that BusManager runs. A cycle goes like this: Arrive shows the bus, and a
 * rift's DoEnd calls SpawnOrConsume, which either unloads passengers one at a time or switches to
 * Consuming. Then BusAnimator.Leave calls back into Leave, and Exit hides the bus and advances
 * BusManager.currentBus. manifest holds the students assigned to this bus, and passengers holds
 * the ones aboard. Both are saved as student IDs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Bus : MonoBehaviour, ISoundProducer {
    private const float spawnRate = 0.5f;

    public BusAnimator busAnimator;
    private BusState state;
    public HashSet<Student> manifest = new HashSet<Student>();
    public HashSet<Student> passengers = new HashSet<Student>();

    [HideInInspector]
    public int uniqueID;

    /// <summary>
    /// Scenarios with an index below 5 get 20 seats and later ones get 40. UpdateBuses fills each
    /// manifest up to this limit.
    /// </summary>
    public static int capacity {
        get {
            if (Scenario.ScenarioManager.currentScenario.GetIndex() < 5)
                return 20;
            return 40;
        }
    }
    /// <summary>
    /// The position is on the ground plane beside the bus. A bus at (10, 3, 5) places students at
    /// (7.9, 0, 6.2).
    /// </summary>
    public Vector3 spawnPosition{
		get{
			return new Vector3(transform.position.x-2.1f, 0, transform.position.z + 1.2f);
		}
	}
	

	// Use this for initialization
	void Awake () {	
		// With no BusManager, the bus stays where it was placed and stays active. Otherwise it
		// waits hidden at the spawn point until Arrive.
		if(BusManager.instance != null){
			transform.position = BusManager.instance.busSpawn.position;
			state = BusState.Waiting;
			gameObject.SetActive(false);
		}
		
	}

    void OnEnable() {
        SetVolumeTo(MetaSoundManager.sfxVolume * GetMaxVolume());
    }

    /// <summary>
    /// The ID is one above the highest existing ID, or 0 for the first bus, so IDs 0, 1 and 3 give
    /// 4. UpdateBuses calls this before adding the bus, so the bus never counts itself.
    /// </summary>
    public void SetID() {
        if (BusManager.instance.buses.Count == 0) {
            uniqueID = 0;
        }
        else {
            uniqueID = BusManager.instance.buses.Max(b => b.uniqueID) + 1;
        }
    }

    IEnumerator unloadStudents() {
        state = BusState.Spawning;
		if (BusManager.instance.isArrival) { // The bus is arriving
            foreach (Student passenger in passengers.ToList()) { // Copy the list
                passenger.transform.position = spawnPosition;
                if (StudentManager.instance.students.Contains(passenger))
                    passenger.gameObject.SetActive(true);
                yield return new WaitForSeconds(spawnRate);
			}
		}
        else { // The bus is leaving
            // This is true when no manifest student is still counted as a passenger. Otherwise the
            // bus waits one extra second before closing.
            bool doneLoading = manifest.Count(m => passengers.Contains(m)) == 0;

            if (!doneLoading) {
                yield return new WaitForSeconds(1f);
            }
        }

        passengers.Clear();
        state = BusState.ClosingDoor;
        busAnimator.Leave();
	} 

	public void Arrive(){
		gameObject.SetActive(true);
        gameObject.GetComponentInChildren<SideWipeEffect>().reverse = false;
        gameObject.GetComponentInChildren<SideWipeEffect>().StartEffect();
		busAnimator.BeginHyperspaceEnter();
		state = BusState.Arriving;
		
	}
	public void Leave(){
		state = BusState.Leaving;
        gameObject.GetComponentInChildren<SideWipeEffect>().reverse = true;
        gameObject.GetComponentInChildren<SideWipeEffect>().StartEffect();
		busAnimator.BeginHyperspaceLeave();
	}
	public void Exit(){
		state = BusState.Waiting;
		gameObject.SetActive(false);
		BusManager.instance.currentBus++;
	}
	public void SpawnOrConsume(){
		state = BusState.OpeningDoor;
        busAnimator.OpenDoor();
		if(BusManager.instance.isArrival){
            foreach (Student s in manifest)
                passengers.Add(s);
			StartCoroutine(unloadStudents());
		}
		else{
			state = BusState.Consuming;
		}
	}
	public bool IsWaiting(){
		return state.Equals(BusState.Waiting);
	}
	public bool IsConsuming(){
		return state.Equals(BusState.Consuming);
	}

    public float GetMaxVolume() {
        return 1f;
    }

    public void SetVolumeTo(float amount) {
        GetComponentInChildren<AudioSource>().volume = amount;
    }

    public AudioSource GetAudioSource() {
        return GetComponentInChildren<AudioSource>();
    }
    public void Save() {
        ES2.Save(manifest.Select(m => m.uniqueID).ToList(), GetPath() + "manifest");
        ES2.Save(passengers.Select(p => p.uniqueID).ToList(), GetPath() + "passengers");
    }

    /// <summary>
    /// IDs are turned back into students through StudentManager.StudentByID, so students must be
    /// loaded first. The bus restarts in Waiting.
    /// </summary>
    public void Load(int id) {
        state = BusState.Waiting;
        uniqueID = id;
        manifest = new HashSet<Student>(ES2.LoadList<int>(GetPath() + "manifest").Select(i => StudentManager.instance.StudentByID(i)));
        passengers = new HashSet<Student>(ES2.LoadList<int>(GetPath() + "passengers").Select(i => StudentManager.instance.StudentByID(i)));
    }

    /// <summary>
    /// This is the per-bus tag in the save file. For bus 3, the data goes under
    /// ...?tag=bus3manifest and ...?tag=bus3passengers.
    /// </summary>
    private string GetPath() {
        return Util.saveFile + "?tag=bus" + uniqueID;
    }
}
