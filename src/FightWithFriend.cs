/*
 * Makes a child quarrel with one of its human friends. Start picks the friend at random and caches
 * its ID for saving. On arrival in a shared room, Win always runs: both children log the fight,
 * friendship points drop by one on each side that holds the friendship, and a small chance turns
 * them into enemies. The quest stays valid while the target is registered and still a friend. Like
 * AskOut, it saves the target's ID and resolves it in SecondPass.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ChildAttributes;

public class FightWithFriend : ChildQuest
{
    /// <summary>
    /// Change applied to FriendAttribute.ap; -1 lowers friendship by one point.
    /// </summary>
    private const int ap = -1;
    private Child target;
    public FightWithFriend(Child me) : base(me) { }

    public FightWithFriend() { }

    protected override string GetLookupTag()
    {
        return "fight_friend";
    }

    public override void Start()
    {
        // IsValidSelection guarantees this collection is not empty before Start draws from it.
        var friends = (child.getMyHumanFriends());
        target = friends[Random.Range(0, friends.Count())];
        targetID = target.uniqueID;
        _name = LookUp("name", new List<string> { target.getName() });
    }

    protected override int GetDefaultWeight()
    {
        return 2;
    }

    public override bool IsValidSelection()
    {
        return child.getMyHumanFriends().Count() > 0;
    }

    public override string GetWinMessage()
    {
        return LookUp("win", new List<string> { target.myName.first });
    }

    protected override bool TryToSucceed()
    {
        Win();
        return true;
    }

    public override void Win()
    {
        child.AddToHistory(LookUp("history", new List<string> { target.getName() }));
        target.AddToHistory(LookUp("history", new List<string> { child.getName() }));
        // The child's side is updated unconditionally because IsStillValid requires it to exist.
        // The target's side is updated only if the friendship is mutual.
        child.GetSocialAttribute<FriendAttribute>(target).ap += ap;
        if (target.IsSocialWith<FriendAttribute>(child))
        {
            target.GetSocialAttribute<FriendAttribute>(child).ap += ap;
        }
        // There is a 15% chance the fight also creates enemies.
        if (Random.Range(0f, 1f) < 0.15f)
        {
            EnemyAttribute.AddEnemyAttribute(child, target);
        }
    }

    public override void Lose()
    {
    }

    public override bool CanEmbarkNow()
    {
        return CanTalkTo(target);
    }

    public override bool IsStillValid()
    {
        return StudentManager.instance.students.Contains(target) && child.IsSocialWith<FriendAttribute>(target);
    }

    protected override bool IsValidOnArrival()
    {
        return CanTalkTo(target);
    }

    public override Vector3 GetDestination()
    {
        FreezeTarget(target);
        return target.transform.position;
    }

    public override void Write(ES2Writer writer)
    {
        base.Write(writer);
        // Written after the base fields, in the same order Read consumes them.
        writer.Write(target.uniqueID);
    }

    public override void Read(ES2Reader reader)
    {
        base.Read(reader);
        targetID = reader.Read<int>();
    }

    public override void SecondPass()
    {
        base.SecondPass();
        // The target is resolved only after the base class has restored the child.
        target = (Child)StudentManager.instance.StudentByID(targetID);
    }
    private int targetID;

    #region text
    public override string GetImmediateMessage()
    {
        return LookUp("immediate", new List<string> { target.getName() });
    }

    public override Dictionary<string, List<string>> GetSuccessEntries()
    {
        Dictionary<string, List<string>> successEntries = new Dictionary<string, List<string>>();
        // Shows ap itself, -1, as the health change.
        successEntries.Add(LookUp("success_health", new List<string> { ap.ToString() }), new List<string>
        {
            LookUp("success_health_ex")
        });
        return successEntries;
    }

    public override Dictionary<string, List<string>> GetFailureEntries()
    {
        return new Dictionary<string, List<string>>();
    }
    #endregion
}
