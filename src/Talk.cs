/*
 * Adds topics and shared history on top of the generic talk quest, whose TryToSucceed decides
 * whether the conversation happens.
 */
using System.Collections.Generic;

public class Talk : GenericTalkQuest
{
    public Talk(Child me) : base(me)
    {
        _name = LookUp("name");
    }

	protected override string GetLookupTag()
	{
		return "talk";
	}

    protected override bool TryToSucceed()
    {
        bool succeed = base.TryToSucceed();

        if (!succeed)
        {
            return false;
        }

        string topic = Util.getRandomLine(Localizer.GetChildData("talk.txt"));
        string friendTopic = Util.getRandomLine(Localizer.GetChildData("talk.txt"));

        this.child.childUI.ShowSpeechBubble(topic, true);

        // The friend may be a Pineapple, which gets no speech bubble.
        if (this.friend is Child)
        {
            ((Child)friend).childUI.ShowSpeechBubble(friendTopic, false);
        }

        string concat;

        // One topic is logged when both match or the friend is a Pineapple; otherwise both are
        // joined with the localized and.
        if (topic == friendTopic || friend is Pineapple)
        {
            concat = topic;
        }
        else
        {
            concat = topic + " " + Localizer.LookUp("and") + " " + friendTopic;
        }

        // Both sides get the same topic text, each naming the other.
        child.AddToHistory(LookUp("happen", new List<string>() { friend.getName(), concat }) + HumanityPenalty());
        friend.AddToHistory(LookUp("happen", new List<string>() { child.getName(), concat }) + HumanityPenalty());

        return true;
    }
}
