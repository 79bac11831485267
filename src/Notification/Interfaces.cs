/*
 * Declares contracts with no implementation: a saver that saves and gives a tag for any object,
 * sound and music producers that report a maximum volume, set their volume and hand out their
 * AudioSource, a notification helper that reports whether it is done, and a read-only named
 * property. It also holds the supply and laser kind enums, each in its own namespace. The sound
 * and music interfaces have the same members yet are separate types, so one cannot stand in for
 * the other.
 */
using UnityEngine;

public interface ISaver{
	void Save ();
	string GetTag(object o);
}


public interface ISoundProducer{
	float GetMaxVolume ();					//What is max volume?
	void SetVolumeTo (float adjust);		//Set volume
	AudioSource GetAudioSource ();		//Get Audio Source
}

public interface IMusicProducer {
	float GetMaxVolume ();
	void SetVolumeTo (float adjust);
	AudioSource GetAudioSource ();
}


namespace Notification
{
	public interface INotificationHelper
	 {
		bool isDone ();
	 }
}

namespace Supplies
{
	/// <summary>
	/// EMPTY is member zero, so it is the value of any SupplyType field that was never assigned.
	/// </summary>
	public enum SupplyType {EMPTY,abacus, book, guestSpeaker, journal, juice,neocolonialism, polygons, textbookCan, textbookEng, textbookHis, textbookMat, textbookSci , worksheet, panopticon, folkSong}
}

namespace Lasers {
	public enum LaserType {negatory, pineapple, cheating, defriender, antiTeasing, DEBUG}
}



public interface IGenericProperty{
	string propertyName {get;}
}

namespace ChildAttributes
{
	// Hard-coded list of attributes that a Child can have.
	public enum ChildAttributeType
	{
		InABand,
		Rich,
		Bullied,
		Friend,
		Expressive,
		Queer,
		Gay,
		Straight,
		Fruity,
		Dating,
		Rejected,
		Crush,
		ProudOfGrades,
		Ex,
		Strong,
		Weak,
		Fat,
		Bully,
		Teased,
		Nerd,
		NoFriends,
		Bookish,
		Funny,
		Gamer,
		ADD,
		Dyslexic,
		HighPoly,
		CrossDresser,
		Cantaloupian,
		Slow,
		Fast,
		Studious,
		Smoker,
		Depressed,
		Stinky,
		Tired,
		Cheerful,
		Goth,
		Angry,
		Confident,
		Agile,
		Clumsy,
		Enemy,
		Frenemy
	}
}
