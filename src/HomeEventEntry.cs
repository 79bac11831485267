/*
 * One parent phone call in the home event panel: what the parent demands, the penalty if it is not
 * met by sunset, and a button that spends influence to ignore the call.
 */
using System.Collections.Generic;
using SchoolQuests;
using UnityEngine;

public class HomeEventEntry : MonoBehaviour
{
    /// <summary>
    /// Influence spent to make a parent's demand go away.
    /// </summary>
    public const int ignoreInfluence = 1;

    public UILabel txtDescription;
    public UILabel txtPenalty;
    public UIButton btnIgnore;
    public UILabel txtIgnore;

    SchoolQuest quest;

    void Start()
    {
        EventDelegate.Add(btnIgnore.onClick, Ignore);
    }

    public void Set(SchoolQuest quest)
    {
        this.quest = quest;
        name = "call" + quest.uniqueID;
        Refresh();
    }

    public void Refresh()
    {
        txtDescription.text = quest.GetDescription();
        txtPenalty.text = Util.GetMoneyString(quest.GetPenalty(), true);
        txtIgnore.text = Localizer.LookUp("school_quest_ignore", new List<string>() { ignoreInfluence.ToString() });
    }

    void Ignore()
    {
        if (!Influence.instance.SetInfluence(-ignoreInfluence))
        {
            UISoundManager.instance.Play(UISoundManager.instance.cannotHire);
            return;
        }
        UISoundManager.instance.Play(UISoundManager.instance.coolClick);
        SchoolQuestManager.instance.IgnoreEvent(quest);
        if (TutorialManager.instance.OnIgnoreQuest != null)
            TutorialManager.instance.OnIgnoreQuest();
    }
}
