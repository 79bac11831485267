/*
 * Base class for a child's current goal. A quest is chosen by weight from
 * IsValidSelection-approved types and named in Start. The child walks to GetDestination, and
 * OnArrival checks validity and calls TryToSucceed. The return value decides whether the child
 * gets a new quest. Points start at winPoint and fall through setPoints, with Lose triggered at
 * failPoint. Saving is two-pass: Read keeps IDs and SecondPass resolves them into objects once
 * every student is loaded.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ChildAttributes;

public abstract class ChildQuest
{
    public Child child;
    /// <summary>
    /// Points start equal to winPoint, so a fresh quest is already maxed.
    /// </summary>
    private int _questPoints = 3;
    public int questPoints
    {
        get { return _questPoints; }
        set { _questPoints = value; }
    }
    protected const int failPoint = 0;
    public const int winPoint = 3;
    public bool isMaxed
    {
        get { return questPoints >= winPoint; }
    }

    /// <summary>
    /// Maps each quest type to its short tag; the tags match the quests' own GetLookupTag values.
    /// </summary>
    public static Dictionary<Type, string> weightTags;
    protected string _name;

    static ChildQuest()
    {
        weightTags = new Dictionary<Type, string>
        {
            { typeof(AskOut), "ask_out" }, { typeof(BreakUp), "break_up" },
            { typeof(FightWithFriend), "fight_friend" }, { typeof(FormABand), "form_band" },
            { typeof(GetAnA), "get_a" }, { typeof(NewFriend), "new_friend" },
            { typeof(CheatOnTest), "cheat" }, { typeof(PlayGame), "play_game" },
            { typeof(Fart), "fart" }, { typeof(ReadBook), "read_book" },
            { typeof(TellAJoke), "joke" }, { typeof(CigaretteBreak), "cigarette" }
        };
    }
    #region helpers

    /// <summary>
    /// Changes that would push points above winPoint are refused and return false with no effect.
    /// Otherwise, reaching failPoint or below calls Lose and returns true so the caller replaces
    /// the quest. Example: 3 + 1 is refused; 1 - 1 = 0 loses.
    /// </summary>
    protected bool setPoints(int points)
    {
        if (questPoints + points > winPoint) { return false; }
        questPoints += points;
        if (questPoints <= failPoint)
        {
            Lose();
            return true;
        }
        return false;
    }

    protected SchoolRoom GetSharedRoom(Student friend)
    {
        //no one null, everyone alive
        if (child == null || friend == null || !child.gameObject.activeSelf || !friend.gameObject.activeSelf || child.hacked || 
            friend is Child && ((Child)friend).hacked)
        {
            return null;
        }
        SchoolRoom room = child.room;
        // A shared room is simply both students reporting an equal room.
        if (room.Equals(friend.room))
        {
            return room;
        }
        else
        {
            return null;
        }
    }
    protected void FreezeTarget(SchoolAgent target)
    {
        if (target.gameObject.activeSelf)
        {
            // Parks the target in a 5-second idle task so it stays where the child is heading.
            target.currentTask = new AI.IdleTask(target, 5f);
        }
    }

    public string getName()
    {
        return _name;
    }

    #endregion

    #region text
    public virtual string GetWinMessage()
    {
        return Localizer.LookUp("child_quest_" + GetLookupTag() + "_win");
    }

    public virtual string GetLoseMessage()
    {
        return Localizer.LookUp("child_quest_" + GetLookupTag() + "_lose");
    }

    protected string LookUp(string tag)
    {
        // Builds keys such as "child_quest_ask_out_name" from the subclass tag.
        return Localizer.LookUp("child_quest_" + GetLookupTag() + "_" + tag);
    }
    protected string LookUp(string tag, List<string> args)
    {
        return Localizer.LookUp("child_quest_" + GetLookupTag() + "_" + tag, args);
    }
    #endregion
    public abstract void Win();
    public abstract void Lose();
    public abstract bool IsStillValid();
    protected abstract string GetLookupTag();

    public abstract bool IsValidSelection();

    public int GetWeight()
    {
        // Attribute adjustments can be negative, and the total is floored at 0. Example: default 1
        // plus -3 gives 0, not -2.
        int weight = GetDefaultWeight() + GetWeightFromAttributes();
        if (weight < 0) { weight = 0; }
        return weight;
    }

    protected abstract int GetDefaultWeight();

    private int GetWeightFromAttributes()
    {
        // Every attribute on the child votes on this concrete quest type.
        return (from a in child.attributes select a.GetQuestChoiceWeight(GetType())).Sum();
    }

    public abstract void Start();

    public abstract string GetImmediateMessage();

    public abstract Dictionary<string, List<string>> GetSuccessEntries();

    public abstract Dictionary<string, List<string>> GetFailureEntries();

    public virtual List<string> GetBonusEntries()
    {
        return new List<string>();
    }

    public abstract bool CanEmbarkNow();

    public abstract Vector3 GetDestination();

    public virtual void OnArrival()
    {
        bool setNewQuest;
        // An invalid quest is abandoned straight away. A valid one leaves the decision to
        // TryToSucceed's return value.
        if (IsStillValid() && IsValidOnArrival())
        {
            setNewQuest = TryToSucceed();
        }
        else
        {
            setNewQuest = true;
        }
        if (setNewQuest)
        {
            child.SetNewQuest(GetType());   // this quest: a morph during TryToSucceed may have cleared child.quest
        }
    }

    protected abstract bool IsValidOnArrival();

    protected abstract bool TryToSucceed();

    protected bool CanTalkTo(Student target)
    {
        return (GetSharedRoom(target) != null);
    }
    
    protected static bool targetFriendIsValid(Child me, Child friend)
    {
        // The friend must be a different, active, still-registered child whom this child counts as
        // a friend.
        return friend != null && friend.uniqueID != me.uniqueID && friend.gameObject.activeSelf
            && StudentManager.instance.students.Contains(friend) && me.IsSocialWith<FriendAttribute>(friend);
    }

    protected bool targetNonFriendIsValid(Child me, Student friend)
    {
        // The target must not already be a friend and must share a room with the child right now.
        return friend != null && friend.uniqueID != me.uniqueID && !me.IsSocialWith<FriendAttribute>(friend) && CanTalkTo(friend);
    }

    public virtual void Write(ES2Writer writer)
    {
        writer.Write(_questPoints);
        writer.Write(_name);
        writer.Write(child.uniqueID);
    }

    public virtual void Read(ES2Reader reader)
    {
        _questPoints = reader.Read<int>();
        _name = reader.Read<string>();
        // Only the ID is kept here; SecondPass turns it into the Child and reattaches this quest.
        childUniqueID = reader.Read<int>();
    }

    public virtual void SecondPass()
    {
        child = (Child)StudentManager.instance.StudentByID(childUniqueID);
        // Reattaches the loaded quest as the child's current quest.
        child.quest = this;
    }
    private int childUniqueID;

    public ChildQuest(Child child)
    {
        this.child = child;
        // The ID is also cached at construction, so Write and SecondPass-style lookups do not
        // depend on loading.
        childUniqueID = child.uniqueID;
    }

    public ChildQuest() { }
}
