using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AI;
using UnityEngine;

/// <summary>
/// This is the parent class to any agent in the school.
/// </summary>
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(BoxCollider))]
public abstract class SchoolAgent : MonoBehaviour, ISoundProducer, IEquatable<SchoolAgent>
{
	#region Variables
	/// <summary>
	/// The action the agent is currently taking, if any.
	/// </summary>
	public SchoolAgentTask currentTask;

	[HideInInspector]
	public int uniqueID;

	protected const float animationSpeed = 0.5f; // There's a relationship between animationSpeed and metersPerSpace. AnimationSpeed = half of metersPerSpace

	protected const float idleSpeedCutoff = 0.1f;

	static protected Vector3 standardGravity = new Vector3 (0f, -9.82f, 0f);

    float y;

    public Transform mesh;

	protected NavMeshAgent nav;
	/// <summary>
	/// Set this to true to have the agent print the current action to console.
	/// </summary>
	public bool printCurrentTask = false;

	/// <summary>
	/// ui [ : MonoBehavior] Refers to UI related ops, including selection based Events
	/// </summary>
	[HideInInspector]
	public SchoolAgentUI ui;
	[HideInInspector]
	public Animator animator;
	[HideInInspector]
	public BoxCollider boxCollider;
	[HideInInspector]
	public AudioSource audioSource;

	public Transform flyingTextStartPos;
	public Transform mouseoverUIPos;
	#endregion

	#region Abstract Methods
	public abstract string getName ();
	#endregion

	#region Properties

	/// <summary>
	/// This is true if the pathfinder is consistently working.
	/// </summary>
	public bool arrived {
		get {
			if (!nav.enabled || nav.pathPending) {
				return false;
			}
			if (nav.remainingDistance <= nav.stoppingDistance) {
				bool hasArrived = (!nav.hasPath || nav.velocity.sqrMagnitude == 0f);
				if (hasArrived) {
					Stop ();
				}
				return hasArrived; 
			}
			return false;
		}
	}

	protected string basicTag {
		get { return GetTag () + uniqueID.ToString (); }
	}
	#endregion

	#region Class Related Abstracts

	/// <summary>
	/// This is abstract because it is determined based on Student and Teacher specifically.
	/// Pineapples are also Students for this reason.
	/// It is up to the programmer to determine what classroom it's in, since it will not
	/// always be the case that the agent is in a class.
	/// </summary>
	protected abstract bool isInCorrectClassroom ();

	/// <summary>
	/// This is virtual because some agents, determined by the Programmer, will not correspond to
	/// EventICareAboutNow() determined by TimeManager for SchoolOpen. Obviously it is only
	/// the case that this is necessary at SchoolOpen.
	/// </summary>
	/// <returns>The I care about at school open.</returns>
	protected abstract SchoolEventType eventICareAboutAtSchoolOpen ();
	#endregion

	#region Properties
	/// <summary>
	/// This is true if the agent is constantly in the class.
	/// 
	/// At the moment, it is more true if they are in the class they are supposed to be in.
	/// This function will work best if you only call it when the time is changing.
	/// </summary>
	public bool isInClass {
		get { return isInCorrectClassroom (); }
	}

	/// <summary>
	/// This is true if the agent is currently in the cafeteria
	/// </summary>
	/// <value><c>true</c> if in cafeteria; otherwise, <c>false</c>.</value>
	public bool isInCafeteria {
		get { return room is Cafeteria; }
	}
	#endregion

	#region Abstract Methods
	public abstract int GetUniqueID ();

	protected abstract string GetTag ();
	#endregion

	#region Properties
	public float speed {
		get { return nav.velocity.magnitude * animationSpeed; }
	}

	/// <summary>
	/// A room is where you are right now based on your position. If you aren't in a room, (particularly if you're in the hall)
	/// then the Special Room of type Hall is returned.
	/// </summary>
	/// <value>The room.</value>
	public SchoolRoom room {
		get {
			Vector3 pos = new Vector3 (this.transform.position.x, 0, this.transform.position.z);

			SchoolRoom room;
			if (SchoolRoomManager.instance == null) {
				room = UnityEngine.Object.FindObjectsOfType<SchoolRoom> ().FirstOrDefault (c => c.col.bounds.Contains (pos));
			} else {
				room = SchoolRoomManager.instance.rooms.FirstOrDefault (c => c.col.bounds.Contains (pos));
			}

			if (room == null) {
				if (SchoolRoomManager.instance == null) {
					return UnityEngine.Object.FindObjectsOfType<SchoolRoom> ().FirstOrDefault (c => c.roomType == RoomType.Hall);
				}
				return SchoolRoomManager.instance.specialRooms [RoomType.Hall];
			}

			return room;
		}
	}
	#endregion

	#region Dictionaries
	/// <summary>
	/// The tasks the agent is intending to complete.
	/// This allows us to keep track of what the agent is doing, but ever since SchoolEvent was made
	/// a virtual IEnumerable, it's possible that this is unnecessary.
	/// Really, we could probably just use currentTask instead.
	/// </summary>
	public Dictionary<SchoolEventType, SchoolAgentTask> tasks = new Dictionary<SchoolEventType, SchoolAgentTask> ();
	#endregion

	#region Unity Methods
	protected virtual void Awake ()
	{
		if (mesh != null) {
			y = mesh.localPosition.y;
			animator = mesh.GetComponent<Animator> ();
		}
		ui = GetComponent<SchoolAgentUI> ();
		boxCollider = GetComponent<BoxCollider> ();
		audioSource = GetComponent<AudioSource> ();
		nav = GetComponent<NavMeshAgent> ();
	}

	protected virtual void OnEnable ()
	{
		if (this.mesh.transform.localPosition.x != 0 || this.mesh.transform.localPosition.y != y || this.mesh.transform.localPosition.z != 0) {
            this.mesh.transform.localPosition = new Vector3(0f, y, 0f);
		}
		this.SetVolumeTo (MetaSoundManager.sfxVolume * GetMaxVolume ());
		startAI ();
	}

	#endregion

	#region Public Methods
	/// <summary>
	/// Moves the agent to a certain <c>Vector3</c> position.
	/// </summary>
	/// <param name="pos">Position.</param>
	public virtual void Go (Vector3 pos)
	{
		nav.enabled = true;
		StartCoroutine (SetDestination (pos));
	}

	private IEnumerator SetDestination(Vector3 pos)
	{
		while (!nav.isOnNavMesh) {
			yield return new WaitForEndOfFrame ();
		}
		nav.SetDestination (pos);
		if (pos.x != nav.destination.x || pos.z != nav.destination.z) {
			if (currentTask is GoToDesk) {
				Debug.LogWarning (getName () + " failed to update destination correctly. Still going to: " + nav.destination + ". Current Task: " + currentTask + ". Wants to go to: " + pos);
			}
		}
	}

	/// <summary>
	/// This shorthand function will stop a student from moving.
	/// </summary>
	public void Stop ()
	{
        if (nav.isOnNavMesh)
        {
            nav.ResetPath();
        }
		this.nav.enabled = false;
		animator.SetFloat ("speed", 0);
	}

	/// <summary>
	/// This function should always be implemented by its subclass, since it initializes their starting AI method.
	/// </summary>
	public virtual void startAI ()
	{	
		currentTask = new MetaRootTask (this);
	}
	#endregion

	#region Virtual Methods
	protected virtual void Start ()
	{
		SetNav ();
	}

	protected virtual void SetNav ()
	{
		nav.acceleration = 12f;
		nav.radius = 0.1f;
		nav.height = 1;
		this.nav.stoppingDistance = 0.5f;
	}

	public void leaveSchool ()
	{
		this.gameObject.SetActive (false);
	}

	public virtual Dictionary<Block, Classroom> GetSchedule ()
	{
		return null;
	}

	protected virtual float GetMaxSpeed ()
	{
		return 2f;
	}

	protected virtual void Update ()
	{
		if (this.gameObject == null) {
			return;
		}
		if (TimeManager.instance.isPaused) {
			return;
		}
		this.nav.speed = this.GetMaxSpeed ();
		if (nav.velocity.magnitude > idleSpeedCutoff) {
			animator.speed = speed;
		} else {
			animator.speed = 1;
		}
		this.animator.SetFloat ("speed", speed);
	}

    /* 
        * Virtual function that can be called repeatedly to check whether or not the action is complete
        */
	protected virtual void LateUpdate ()
	{
		if (this.gameObject == null || !this.gameObject.activeSelf) {
			return;
		}
		if (TimeManager.instance.isPaused) {
			return;
		}
		if (currentTask != null) {
			this.currentTask.CheckEnd ();
		}
		if (printCurrentTask) {			
			if (currentTask is MoveTask) {
				Debug.Log (this.getName () + " " + this.currentTask + " " + this.nav.destination);
			} else {
				Debug.Log (this.getName () + " " + this.currentTask.ToString ());
			}
		}
	}
	#endregion

	#region Utility

	/// <summary>
	/// This function determines which event to care about based on the current event, except for <c>SchoolOpen</c>. It is specific to each agent.
	/// </summary>
	/// <returns>The the currently relevant event.</returns>
	public SchoolEventType EventICareAboutNow ()
	{
		if (TimeManager.instance.currentEvent.Equals (SchoolEventType.SchoolOpen)) {
			// Everyone's got to wait...
			return eventICareAboutAtSchoolOpen ();
		} else if (TimeManager.instance.currentEvent.Equals (SchoolEventType.ClassEnd)) {
			return TimeManager.instance.nextEvent.eventType;
		}
		return TimeManager.instance.currentEvent;
	}
	#endregion

	#region Sound Related
	public float GetMaxVolume ()
	{
		return .75f;
	}

	public void SetVolumeTo (float amount)
	{
		audioSource.volume = amount;
	}

	public AudioSource GetAudioSource ()
	{
		return audioSource;
	}
	#endregion

	#region Saving/Loading

	public virtual void Save()
	{
        ES2.Save(name, GetPath() + "name");
	}

	public virtual void Load(int id)
	{
		uniqueID = id;
        string tag = GetTag() + id.ToString();
        string startPath = GetPath(tag + "name");
		if (ES2.Exists(startPath)) {
			name = ES2.Load<string>(startPath);
		} else {
			Debug.LogWarning (startPath + " does not exist");
		}
	}

	protected string GetPath(string tag)
	{
		return Util.saveFile + "?tag=" + tag;
	}

	protected string GetPath()
	{
		return GetPath(basicTag);
	}

	#endregion

    private void StopTracking()
    {
        if (PlanarCameraController.instance.IsTrackingTarget(this.transform))
        {
            PlanarCameraController.instance.StopTracking();
        }
    }

    public virtual void OnDisable ()
    {
        StopTracking();
    }

    #region IEquatable

    public virtual bool Equals(SchoolAgent agent)
    {
        return base.GetType().Equals(agent.GetType()) && this.uniqueID == agent.uniqueID;
    }
    #endregion
}
