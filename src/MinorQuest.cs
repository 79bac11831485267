/*
 * Base for small filler quests. It gives them no text, no win or lose effects and no reward or
 * failure entries. The sealed members stop subclasses from changing that. On arrival a minor quest
 * attempts its action only while still valid, then always hands the child a fresh minor quest,
 * whatever TryToSucceed returns.
 */
using System.Collections.Generic;

public abstract class MinorQuest : ChildQuest
{
    public MinorQuest(Child child) : base(child)
    {
        this.child = child;
    }

    protected override string GetLookupTag()
    {
        return string.Empty;
    }

    public sealed override string GetWinMessage()
    {
        return string.Empty;
    }

    public sealed override string GetLoseMessage()
    {
        return string.Empty;
    }

    public override void OnArrival()
    {
        if (IsStillValid()) { TryToSucceed(); }
        // Runs whether or not the attempt happened, so a minor quest never lingers after arrival.
        child.SetMinorQuest();
    }

    public sealed override void Lose()
    {
    }

    public sealed override void Win()
    {
    }

    public override void Start() { }

    public sealed override string GetImmediateMessage()
    {
        return string.Empty;
    }

    public sealed override List<string> GetBonusEntries()
    {
        return base.GetBonusEntries();
    }

    public sealed override Dictionary<string, List<string>> GetFailureEntries()
    {
        return new Dictionary<string, List<string>>();
    }

    public sealed override Dictionary<string, List<string>> GetSuccessEntries()
    {
        return new Dictionary<string, List<string>>();
    }
}
