/*
 * Makes a dating child end the relationship. The quest always succeeds once both are in the same
 * room. Win removes the dating link, gives both children humanity and sometimes turns them into
 * enemies. There is no failure path: TryToSucceed never spends points and Lose does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using ChildAttributes;

public class BreakUp : ChildQuest
{
    /// <summary>
    /// Humanity each partner gains on a breakup; GetSuccessEntries shows the same value.
    /// </summary>
    private const int humanityWin = 5;
    public BreakUp(Child me) : base(me) { }

    public BreakUp() { }
    protected override string GetLookupTag()
    {
        return "break_up";
    }

    public override void Start()
    {
        _name = LookUp("name", new List<string> { child.getPartner().getName() });
    }

    public override bool IsValidSelection()
    {
        return child.getPartner() != null;
    }

    protected override int GetDefaultWeight()
    {
        // A base weight of 5 makes breaking up more likely to be picked than AskOut's 1, before
        // attribute adjustments in GetWeight.
        return 5;
    }

    public override bool CanEmbarkNow()
    {
        return CanTalkTo(child.getPartner());
    }

    public override bool IsStillValid()
    {
        var partner = child.getPartner();
        // The partner must still be present: active in the scene and still in the student list.
        return partner != null && partner.gameObject.activeSelf && StudentManager.instance.students.Contains(partner);
    }

    protected override bool IsValidOnArrival()
    {
        return CanTalkTo(child.getPartner());
    }

    protected override bool TryToSucceed()
    {
        // Arrival always succeeds, and returning true makes OnArrival choose a new quest.
        Win();
        return true;
    }

    public override void Win()
    {
        Child partner = child.getPartner();
        partner.humanPoints += humanityWin;
        child.humanPoints += humanityWin;
        // The dating link is removed from the child's side via RemoveSocialAttribute.
        child.RemoveSocialAttribute<DatingAttribute>(partner);
        // There is a coin flip, with a half chance, that the breakup also leaves the two as
        // enemies.
        if (Random.Range(0f, 1f) < 0.5f)
        {
            EnemyAttribute.AddEnemyAttribute(child, partner);
        }
    }

    public override string GetWinMessage()
    {
        return LookUp("win", new List<string> { child.getPartner().myName.first });
    }

    public override void Lose()
    {
    }

    public override Vector3 GetDestination()
    {
        var partner = child.getPartner();
        // Holds the partner idle so the child can walk to the returned position.
        FreezeTarget(partner);
        return partner.transform.position;
    }

    #region text

    public override string GetImmediateMessage()
    {
        List<string> args = new List<string> { child.getPartner().getName() };
        return LookUp("immediate", args);
    }

    public override Dictionary<string, List<string>> GetSuccessEntries()
    {
        Dictionary<string, List<string>> successEntries = new Dictionary<string, List<string>>();
        string success = LookUp("success_break", new List<string> { child.getPartner().getName() });
        string successExDating = LookUp("success_break_ex_dating");
        string successExEx = LookUp("success_break_ex_ex");
        // The break line has two sub-lines; a second entry reports the humanity both children
        // gain.
        successEntries.Add(success, new List<string> { successExDating, successExEx });
        successEntries.Add(Localizer.LookUp("humanity_for_both", new List<string> { Util.GetStringFromInt(humanityWin) }), new List<string>());
        return successEntries;
    }

    public override Dictionary<string, List<string>> GetFailureEntries()
    {
        return new Dictionary<string, List<string>>();
    }

    #endregion
}
