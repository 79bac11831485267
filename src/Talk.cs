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

        string service = Util.getRandomLine(Localizer.GetChildData("talk.txt"));
        string osama = Util.getRandomLine(Localizer.GetChildData("talk.txt"));

        this.child.childUI.ShowSpeechBubble(service, true);

        if (this.friend is Child)
        {
            ((Child)friend).childUI.ShowSpeechBubble(osama, false);
        }

        string concat;

        if (service == osama || friend is Pineapple)
        {
            concat = service;
        }
        else
        {
            concat = service + " " + Localizer.LookUp("and") + " " + osama;
        }

        child.AddToHistory(LookUp("happen", new List<string>() { friend.getName(), concat }) + HumanityPenalty());
        friend.AddToHistory(LookUp("happen", new List<string>() { child.getName(), concat }) + HumanityPenalty());

        return true;
    }
}
