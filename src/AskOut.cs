/*
 * Drives a child's attempt to ask out a crush. Start picks the crush, favouring current crushes,
 * and IsValidSelection gates whether the quest can be chosen at all. TryToSucceed runs on arrival:
 * a die roll decides whether the child works up the nerve. If so, an attribute-weighted score
 * picks Win, which sets mutual dating, or Lose, which records rejection. A cowardly roll costs a
 * quest point and blocks retrying until the next day. Save data stores only the crush's ID, which
 * SecondPass turns back into the Student after all students exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ChildAttributes;

public class AskOut : ChildQuest
{
    public Student crush;
    /// <summary>
    /// Holds the crush's ID between Read and SecondPass, because the Student cannot be looked up
    /// until every student is loaded.
    /// </summary>
    private int crushID;

    /// <summary>
    /// Day of the last cowardly attempt. CanEmbarkNow refuses while the clock is still on this day,
    /// and -1 never matches a real day.
    /// </summary>
    public int day = -1;

    private const string heart = "<3";

    /// <summary>
    /// Humanity points a Pineapple crush gains when Lose runs; GetFailureEntries shows the same
    /// number.
    /// </summary>
    private const int pineappleHumanity = 10;

    public AskOut(Child me) : base(me) { }

    public AskOut() { }

    public override void Start()
    {
        List<Student> students = new List<Student>();
        // This query is lazy, so every Contains call below re-reads child.attributes.
        var currentCrushes = (from a in child.attributes where a is CrushAttribute select ((CrushAttribute)a).other);
        foreach (var crush in currentCrushes)
        {
            // Each existing crush is added twice, so it has double the chance of being drawn
            // against each compatible newcomer. With one crush and three newcomers the odds are 2
            // in 5.
            students.Add(crush); students.Add(crush);
        }
        foreach (Student s in from s in StudentManager.instance.students where !currentCrushes.Contains(s) select s)
        {
            if (IsCompatible(child, s)) { students.Add(s); }
        }
        // Unity's integer Random.Range excludes its upper bound, so any index into the list can be
        // drawn.
        crush = students[Random.Range(0, students.Count())];
        crushID = crush.uniqueID;
        // A CrushAttribute is added only for a newly chosen student, so a crush is never recorded
        // twice.
        if (!currentCrushes.Contains(crush))
        {
            child.AddAttribute(new CrushAttribute(child, crush));
        }
        _name = LookUp("name", new List<string> { crush.getName() });
    }

    public override bool IsValidSelection()
    {
        if (child.hasAttributeType(ChildAttributeType.Dating)) { return false; }

        // Without Fruity, a Pineapple is not an option, so at least one other child must exist.
        if (!child.hasAttributeType(ChildAttributeType.Fruity) && StudentManager.instance.children.Count <= 1) { return false; }
        if (child.hasAttributeType(ChildAttributeType.Gay))
        {
            // The same-gender search skips the asking child by ID. The opposite-gender search
            // below needs no such check.
            if (StudentManager.instance.children.FirstOrDefault(c => c.uniqueID != child.uniqueID && c.gender == child.gender) == null)
            { return false; }
        }
        if (child.hasAttributeType(ChildAttributeType.Straight))
        {
            if (StudentManager.instance.children.FirstOrDefault(c => c.gender != child.gender) == null)
            { return false; }
        }
        return true;
    }

    protected override int GetDefaultWeight()
    {
        return 1;
    }

    /// <summary>
    /// Nobody is compatible with themselves. A Pineapple is compatible only with Fruity children.
    /// Otherwise Gay requires the same gender, Queer accepts any gender, and the default requires a
    /// different gender.
    /// </summary>
    private bool IsCompatible(Child me, Student s)
    {
        if (me.uniqueID == s.uniqueID) { return false; }

        if (s is Pineapple)
        {
            return me.hasAttributeType(ChildAttributeType.Fruity);
        }

        // Any Student that is not a Pineapple is treated as a Child here.
        Child c = (Child)s;
        if (me.hasAttributeType(ChildAttributeType.Gay))
        {
            return c.gender == me.gender;
        }
        if (me.hasAttributeType(ChildAttributeType.Queer))
        {
            return true;
        }
        return c.gender != me.gender;
    }

    protected override bool TryToSucceed()
    {
        int random;
        // Only a roll of 1 counts as nerve. The range is 1..3 for a Pineapple, 1..7 for the same
        // gender and 1..4 otherwise.
        if (crush is Pineapple)
        {
            random = Random.Range(1, 4);
        }
        else if (((Child)crush).gender.Equals(child.gender))
        {
            random = Random.Range(1, 8);
        }
        else
        {
            random = Random.Range(1, 5);
        }
        if (random == 1)
        {
            child.childUI.ShowSpeechBubble(heart + " ?", true);
            if (crush is Pineapple)
            {
                // Asking a Pineapple always ends in Lose.
                Lose();
            }
            else
            {
                // The score starts at a random 0..1. It adds the crush's per-attribute willingness
                // towards this child, then the child's appeal to the crush's gender. Example: 0.5
                // + 0.1 + 0.1 = 0.7, which is over 0.66, so Win runs.
                float sayYesWeight = Random.Range(0f, 1f);
                if (crush is Child)
                {
                    foreach (ChildAttribute attribute in crush.attributes)
                    {
                        sayYesWeight += attribute.GetSayYesWeight(child);
                    }
                }
                if (!(crush is Pineapple))
                {
                    foreach (ChildAttribute attribute in child.attributes)
                    {
                        sayYesWeight += attribute.GetSexAppeal(crush.gender);
                    }
                }
                if (sayYesWeight > 0.66f)
                {
                    Win();
                }
                else
                {
                    Lose();
                }
            }
            // Returning true after either outcome makes OnArrival pick a new quest.
            return true;
        }
        else
        {
            child.childUI.ShowSpeechBubble("...", true);
            child.AddToHistory(LookUp("coward", new List<string> { crush.getName() }));
            // Stamping today's day stops CanEmbarkNow from letting the child try again until
            // tomorrow.
            day = TimeManager.instance.scaledRealTime.Day;
            // Returns true only when the lost point drops questPoints to failPoint and Lose has
            // run. Example: 1 becomes 0.
            return setPoints(-1);
        }
    }

    /// <summary>
    /// Besides the daily lockout, the child and crush must currently share a room.
    /// </summary>
    public override bool CanEmbarkNow()
    {
        if (day == TimeManager.instance.scaledRealTime.Day) { return false; }
        var room = GetSharedRoom(crush);
        return room != null;
    }

    /// <summary>
    /// If the crush is already partnered, the rejection also makes an enemy of the crush. Any
    /// existing friendship with the crush is dropped.
    /// </summary>
    public override void Lose()
    {
        if (crush is Pineapple)
        {
            crush.humanPoints += pineappleHumanity;
        }
        else if (((Child)crush).getPartner() != null)
        {
            EnemyAttribute.AddEnemyAttribute(child, crush);
        }
        child.AddAttribute(new RejectedAttribute(child, crush));

        if (child.IsSocialWith<FriendAttribute>(crush))
        {
            child.RemoveSocialAttribute<FriendAttribute>(crush);
        }

        child.childUI.ShowSpeechBubble(":(", true);
    }

    /// <summary>
    /// Dating is recorded on both children, and each shows a heart bubble.
    /// </summary>
    public override void Win()
    {
        Child crushAsChild = (Child)crush;
        child.AddAttribute(new DatingAttribute(child, crushAsChild));
        crushAsChild.AddAttribute(new DatingAttribute(crushAsChild, child));

        child.childUI.ShowSpeechBubble(heart.ToString(), true);
        crushAsChild.childUI.ShowSpeechBubble(heart.ToString(), false);

        // If the crush was pursuing its own AskOut, that quest is replaced so it does not continue
        // now that they are dating.
        if (crushAsChild.quest is AskOut)
        {
            crushAsChild.SetNewQuest(GetType());
        }
    }

    public override bool IsStillValid()
    {
        // The quest stays valid only while the CrushAttribute survives and the child is not dating
        // anyone.
        return crush != null && child.GetSocialAttribute<CrushAttribute>(crush) != null && !child.hasAttributeType(ChildAttributeType.Dating);
    }

    protected override bool IsValidOnArrival()
    {
        return CanTalkTo(crush);
    }

    public override Vector3 GetDestination()
    {
        // Freezing the crush keeps it still for a while so the returned position stays reachable.
        FreezeTarget(crush);
        return crush.transform.position;
    }

    public override void Write(ES2Writer writer)
    {
        base.Write(writer);
        // Must stay in step with Read: the base fields come first, then the crush ID.
        writer.Write(crush.uniqueID);
    }

    public override void Read(ES2Reader reader)
    {
        base.Read(reader);
        crushID = reader.Read<int>();
    }

    public override void SecondPass()
    {
        base.SecondPass();
        crush = StudentManager.instance.StudentByID(crushID);
    }
    #region text
    protected override string GetLookupTag()
    {
        return "ask_out";
    }

    public override string GetImmediateMessage()
    {
        // The chance text is chosen by the same three cases as the roll in TryToSucceed.
        string chance;
        if (crush is Pineapple)
        {
            chance = "25%";
        }
        else if (((Child)crush).gender.Equals(child.gender))
        {
            chance = "12.5%";
        }
        else
        {
            chance = "20%";
        }
        List<string> args = new List<string>{
                crush.getName(),
                chance,
                questPoints.ToString()
            };
        var info = LookUp("immediate", args);
        if (crush is Pineapple)
        {
            info += "\n" + LookUp("immediate_pineapple", new List<string>{
                    crush.getName()
                });
        }
        else
        {
            Child crushAsChild = (Child)crush;
            if (crushAsChild.hasAttributeType(ChildAttributeType.Dating))
            {
                // The pronoun appears twice to fill two slots of the immediate_dating template.
                args = new List<string>{
                    crushAsChild.pronoun,
                    crushAsChild.getPartner().getName(),
                    crushAsChild.pronoun,
                    crushAsChild.getPartner().myName.first
                };
                info += "\n" + LookUp("immediate_dating", args);
            }
        }
        return info;
    }

    public override Dictionary<string, List<string>> GetSuccessEntries()
    {
        Dictionary<string, List<string>> successEntries = new Dictionary<string, List<string>>();
        string success = LookUp("success_crush");
        string successEx = LookUp("success_crush_ex");
        successEntries.Add(success, new List<string> { successEx });
        success = LookUp("success_dating");
        successEx = LookUp("success_dating_ex");
        successEntries.Add(success, new List<string> { successEx });
        return successEntries;
    }

    /// <summary>
    /// Keys are the main lines and values are their explanatory sub-lines. A Pineapple failure has
    /// no sub-lines.
    /// </summary>
    public override Dictionary<string, List<string>> GetFailureEntries()
    {
        Dictionary<string, List<string>> failureEntries = new Dictionary<string, List<string>>();
        if (crush is Pineapple)
        {
            failureEntries.Add(LookUp("failure_pineapple", new List<string> { crush.getName(), Util.GetStringFromInt(pineappleHumanity) }), new List<string>());
        }
        else
        {
            string failure = LookUp("failure_rejected");
            string failureEx = LookUp("failure_rejected_ex", new List<string> { crush.getName(), crush.getName() });
            failureEntries.Add(failure, new List<string> { failureEx });
        }
        return failureEntries;
    }

    public override List<string> GetBonusEntries()
    {
        // For a Pineapple, no bonus breakdown is shown.
        if (crush is Pineapple) { return base.GetBonusEntries(); }

        List<string> bonuses = new List<string>();

        var bonus = LookUp("bonus", new List<string> { crush.getName(), "25%" });
        bonuses.Add(bonus);

        if (crush is Child)
        {
            bool firstLine = false;
            foreach (var attribute in crush.attributes)
            {
                var weight = attribute.GetSayYesWeight(child);
                if (weight != 0)
                {
                    if (!firstLine) { bonuses.Add(crush.getName() + ":"); firstLine = true; }
                    // Weights are shown as whole percents by truncation, so 0.159 is shown as 15%.
                    var weightInt = (int)(weight * 100);
                    bonuses.Add(attribute.getName() + ": " + Util.GetStringFromInt(weightInt) + "%");
                }
            }
            bool firstLine2 = false;
            if (!(crush is Pineapple))
            {
                foreach (var attribute in child.attributes)
                {
                    var weight = attribute.GetSexAppeal(crush.gender);
                    if (weight != 0)
                    {
                        if (!firstLine2) { bonuses.Add(child.getName() + ":"); firstLine2 = true; }
                        var weightInt = (int)(weight * 100);
                        bonuses.Add(attribute.getName() + ": " + Util.GetStringFromInt(weightInt) + "%");
                    }
                }
            }
        }

        return bonuses;
    }

    #endregion
}
