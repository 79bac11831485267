/*
 * A student that starts with random humanity and a random five-digit id, which serves as its
 * displayed name and GameObject name. Once humanity reaches 100, Morph spawns a Child in its place
 * carrying the same uniqueID. It then records the change in morph data and stats and informs the
 * scenario, notifications and selection UI. Save and Load add the id to the base student data so a
 * reloaded pineapple keeps its number.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;


/// <summary>
/// A type of student that occasionally spawns, that can grow up into a child.
/// You don't get as much humanity from growing up a pineapple though, in exchange for not having to need to
/// work with the child at all.
/// </summary>
public class Pineapple : Student
{
	/// <summary>
	/// The identification number of this pineapple.
	/// </summary>
	private int id = -1;
	/// <summary>
	/// a public constructor.
	/// </summary>
	public Pineapple ()
	{}

	#region ID stuff.
	/// <summary>
	/// A list of used id's. This is used to generate random pineapple id's.
	/// </summary>
	private static List<int> usedID = new List<int>();

	/// <summary>
	/// Generates a random, unused ID number.
	/// </summary>
	public static int RandomID()
	{
		// Integer Range excludes 99999, so ids run from 10000 to 99998; the loop redraws until the
		// id is not in usedID, a static list shared by every pineapple, and records it so later
		// calls skip it.
		int i = UnityEngine.Random.Range( 10000,99999);
		while( usedID.Contains(i) )
			i = UnityEngine.Random.Range( 10000, 99999 );
		usedID.Add(i);
		return i;
	}
	#endregion

	#region pineapple specific overrides

	protected override void Awake ()
	{
		//Give us a random humanity for funsies.
		base.Awake();
		// Integer Range excludes 10, so starting humanity is 0 to 9; the id is only drawn while it
		// still holds -1.
		humanPoints = UnityEngine.Random.Range(0,10);
		//Generate a pineapple number.
		if( id == -1 )
			id = Pineapple.RandomID();
		//Set the game object name (store the number in the persistent manner, so when we load later, we get 
		//the pineapple correctly.
		name = id.ToString();
	}

	protected override bool IsMorph ()
	{
		//Morph once humanity reaches 100.
		return humanPoints >= 100;
	}

	public override void Morph ()
	{
		//Add to his record the fact he was a pineapple.
		AddToHistory( Localizer.LookUp( "pineapple_morph" ) );

		//When making a new pineapple child, spawn it in the usual way, but give it the pineapple's unique ID,
		//so the game knows the child and the pineapple are the same student.
		//Every other aspect is similar to the way you spawn a child as normal.

		bool alternate = UnityEngine.Random.Range(0f,1f)>0.75f;
		// Roughly one morph in four uses the alternate mesh; the child spawns at the pineapple's
		// position and then takes its uniqueID.
		Child child = StudentManager.instance.SpawnChild( gender, new ChildMeshData(alternate, StudentManager.GetDecal(gender), 
		                                                       StudentManager.instance.GetHairIndex( gender, alternate ), gender ), false, transform.position);
		child.uniqueID = uniqueID;
		BuildNewAspect( child );

		// Random attributes are only set when the pineapple has none.
		if( attributes.Count == 0 )
			child.SetRandomAttributes();

		//Morph effects are nice.
		child.audioSource.PlayOneShot( ChildSoundManager.instance.pineappleToChildMorph );

		//Add to morph data and such, so the school and the child can correctly show/hide them.
		StudentManager.instance.morphData.Add( new 
		                                      StudentManager.MorphData( this, child, TimeManager.instance.scaledRealTime.DayOfYear ) );
		//To make the stat for the year correct.
		StatsManager.instance.SetPineappleToChildren();
		//Let the scenario know.
		Scenario.ScenarioManager.currentScenario.MorphHappened( this, child );

		//Create a new notification object when the morph happens.
		Notification.NotificationChild notification = PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationChild>();
		//Set it as this
		notification.SetAgent( this );
		//Hide the pineapple name mouseover.
		PanelManager.instance.pineappleMouseover.gameObject.SetActive( false );

		StudentManager.instance.MorphEffect( child.transform );

		//change the ui if relevant
		if (SchoolAgentUI.SELECTED_AGENT != null && SchoolAgentUI.SELECTED_AGENT.agent is Child &&
			SchoolAgentUI.SELECTED_AGENT.agent.uniqueID == this.uniqueID) {
			// Deselects only when the selected agent is a Child sharing this uniqueID, which after
			// the copy above includes the new child.
			SchoolAgentUI.DeSelectAll ();
		}

	}

	public override string getName()
	{
		// The displayed name is the id, the same text Awake gives the GameObject.
		return id.ToString();
	}

	protected override void modifyCastUponByAttributes( ref int grade, ref int humanity, Subject subject )
	{
		// There are no attributes that interact with pineapples yet.
	}

	protected override void modifyCastUponByQuest( ref int grade, ref int humanity, Teacher teacher )
	{
		//Nothing for pineapples to do here for the same reason as above.
	}

	protected override SchoolEventType eventICareAboutAtSchoolOpen()
	{
		//Needed to correctly show/hide pineapples and children when dropping them off.
		return SchoolEventType.BlockA;
	}

	public override void SetRandomAttributes ()
	{
		//Nothing for pineapple to do here. Pineapples are too dumb/special to support that.
	}

	protected override Transform GetDeskSeat ( Desk d )
	{
		//Slightly different loc aspect of desk for pineapple. They have a party hat - so they must place them somewhere. u m.
		return d.pineappleSeat;
	}

	protected override string GetTag ()
	{
		//Used for saving and loading.
		return "pineapple";
	}

	public override void Save ()
	{
		//Save this base data and store if as we do above (Needs to load back to the correct id descriptor, yknow?
		base.Save ();
		// Stored after the base data under GetPath() plus "id".
		ES2.Save(this.id, GetPath() + "id");
	}

	public override void Load(int i)
	{
		//Load base data, id.
		base.Load(i);
		// Reads the id from GetPath of the tag, the index i and "id", after the base data has
		// loaded.
		string path = GetTag() + i.ToString();
		this.id = ES2.Load<int>(GetPath( path + "id" ));
	}
	#endregion



}
