/*
 * Runs the shared talk-quest success check, then on a pass shows speech bubbles and writes
 * matching history lines for teller and listener, each ending with the humanity gain text.
 */
using System.Collections.Generic;



/// <summary>
/// A simple quest where you tell a friend a joke! Ha ha ha!
/// </summary>
public class TellAJoke : GenericTalkQuest
{
	public TellAJoke( Child me ):base( me )
	{
		_name = LookUp( "name" );
	}


	protected override string GetLookupTag()
	{
		return "joke";
	}


	protected override bool TryToSucceed()
	{
		bool success = base.TryToSucceed();
		if( !success )
			return false;

		//Start telling the joke! Write some speech bubble and show it on both parties!
		child.childUI.ShowSpeechBubble( "..!", true );

		// Only a Child target gets a reply bubble, but the history line below is written for any
		// student.
		if( friend is Child )
			((Child)friend).childUI.ShowSpeechBubble( "rofl", false ); //Because jokes are funny I guess?

		//Now we will tell the history.
		child.AddToHistory( LookUp( "told", new List<string>() { friend.getName() } ) +  HumanityPenalty() );
		friend.AddToHistory( LookUp( "heard", new List<string>() { child.getName() } ) +  HumanityPenalty() );
		return true;
	}

}
