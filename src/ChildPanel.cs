/*
 * Extends the pineapple panel with child content. Setup binds a child and rebuilds the personal
 * and social attribute lists. It also fills the history newest-first, the schedule and the quest
 * texts, and subscribes to the child's AddAttributeEvent so that new attributes redraw the lists.
 * Modify adds each subject's attribute grade bonus to the base grade view. The history and
 * schedule sub-panels toggle exclusively. The subscription is dropped when another child is set or
 * the panel is disabled.
 */
using UnityEngine;

/// <summary>
/// Set() must be called before this panel can be functional.
/// </summary>
public class ChildPanel : PineapplePanel
{
    #region Data
    [Header("Main")]
    public UILabel txtQuest;
    public UILabel txtQuestSuccess;
    public UILabel txtQuestFailure;

    public UITable tblPerAttributes;
    public UIScrollView scrlPerAttributes;

    public UITable tblSocAttributes;
    public UIScrollView scrlSocAttributes;

    public GameObject childPerAttributeEntryPrefab;
    public GameObject childSocAttributeEntryPrefab;
    #endregion

    #region Data
    [Header("History")]
    public GameObject historyPanel;
    public UILabel txtChildHistory;
    public UIScrollView scrollHistory;
    #endregion

    #region Data
    [Header("Schedule")]
    public GameObject schedulePanel;
    public UILabel txtChildSchedule;
    #endregion

    #region Data
    [Header("Quest")]
    public ChildQuestTooltip questTooltip;
    #endregion

    #region Data
    [Header("Grades")]
    public UILabel txtFromTraits;
    #endregion

    /// <summary>
    /// Assigned only by Setup; every member that reads child relies on Setup having run first.
    /// </summary>
    private Child _child;
    public Child child
    {
        get
        {
            return _child;
        }
    }

    protected override void Start()
    {
        base.Start();

        historyPanel.gameObject.SetActive(false);
        schedulePanel.gameObject.SetActive(false);
    }

    protected override void Modify()
    {
        base.Modify();

        // Writes one line per unrestricted subject, in the same order and with the same "\n\n"
        // spacing as the base panel's grade text, so each bonus lines up with its subject. A zero
        // bonus leaves an empty line.
        txtFromTraits.text = string.Empty;
        for(int i = 0; i < SubjectManager.instance.unrestrictedSubjects.Count; i++)
        {
            txtFromTraits.text += ExtraGradeData(SubjectManager.instance.subjectsDict[SubjectManager.instance.unrestrictedSubjects[i]]);
            if(i < SubjectManager.instance.unrestrictedSubjects.Count - 1)
            {
                txtFromTraits.text += "\n\n";
            }
        }
    }

    public void Setup(Child child)
    {
        // Unsubscribes from the previous child so its attribute events stop redrawing this panel;
        // the same handler is re-added at the end of Setup.
        if (_child != null)
            _child.AddAttributeEvent -= new System.Action<Student>(OnAddAttribute);

        _child = child;

        // base.Setup calls Modify, which reads child, so _child must be assigned before this call.
        base.Setup(_child);

        // ATTRIBUTES
        SetAttributes();

        // HISTORY
        string c = string.Empty;
        // Walks backwards so the latest entry is on top; e.g. history [a, b, c] renders as c, b,
        // a, each followed by a blank line.
        for (int i = _child.history.Count-1; i >= 0; i--)
        {
            c = c + _child.history[i] + "\n\n";
        }

        txtChildHistory.text = c;
        // Rewinds the history scroll view to its start for the new child.
        scrollHistory.ResetPosition();
        scrollHistory.verticalScrollBar.value = 0f;

        // SCHEDULE
        txtChildSchedule.text = _child.GetScheduleAsString();

        // QUEST
        if (_child.quest == null)
        {
            txtQuest.text = string.Empty;
            txtQuestSuccess.text = string.Empty;
            txtQuestFailure.text = string.Empty;
        }
        else
        {
            txtQuest.text = _child.quest.getName().Replace("\n", " ");
            txtQuestFailure.text = _child.quest.GetLoseMessage();
            txtQuestSuccess.text = _child.quest.GetWinMessage();
        }

        // Resets every scroll bar under the panel, including those of both attribute lists.
        foreach (var s in GetComponentsInChildren<UIScrollBar>())
        {
            s.value = 0f;
        }

        _child.AddAttributeEvent += new System.Action<Student>(OnAddAttribute);
    }

    private void SetAttributes()
    {
        // Both lists are cleared first, so a repeat call from OnAddAttribute rebuilds the lists
        // instead of appending to them.
        ClearGrid(tblPerAttributes, scrlPerAttributes);
        ClearGrid(tblSocAttributes, scrlSocAttributes);

        foreach (var a in child.attributes)
        {            
            // Social attributes go to their own table, using a prefab that carries
            // ChildSocialAttributeEntry; all other attributes go to the personal table.
            if (a is ChildAttributes.ChildSocialAttribute)
            {
                var entry = NGUITools.AddChild(tblSocAttributes.gameObject, childSocAttributeEntryPrefab).GetComponent<ChildSocialAttributeEntry>();
                entry.Set(a);
                tblSocAttributes.Reposition();
            }
            else
            {
                var entry = NGUITools.AddChild(tblPerAttributes.gameObject, childPerAttributeEntryPrefab).GetComponent<ChildAttributeEntry>();
                entry.Set(a);
                tblPerAttributes.Reposition();
            }
        }
    }

    protected override string getTitle()
    {
        // Appends the child's gender in upper case, in parentheses, after the base title.
        return base.getTitle() + " (" + child.gender.ToString().ToUpper() + ")";
    }

    public void ShowHistoryPanel()
    {
        UISoundManager.instance.Play(UISoundManager.instance.openPanel);
	    // Toggles history and always closes schedule, so at most one of the two is shown;
	    // ShowSchedulePanel does the reverse.
	    historyPanel.SetActive(!historyPanel.activeSelf);
	    schedulePanel.SetActive(false);
    }
    
    public void HideHistoryPanel()
    {
        HideAudio();
	    historyPanel.SetActive(false);
    }
    
    public void HideSchedulePanel()
    {
        HideAudio();
	    schedulePanel.SetActive(false);
    }

    public void ShowSchedulePanel()
    {
        UISoundManager.instance.Play(UISoundManager.instance.openPanel);
	    schedulePanel.SetActive(!schedulePanel.activeSelf);
	    historyPanel.SetActive(false);
    }

    public override void Pin()
    {
        base.Pin();
        PanelManager.instance.pinPanel.AddEntry<Child>(_child);
        if (TutorialManager.instance.OnPin != null)
            TutorialManager.instance.OnPin();
    }

    private void HideAudio()
    {
        UISoundManager.instance.Play(UISoundManager.instance.hidePanel);
    }

    private string ExtraGradeData(Subject subject)
    {
        // Sums every attribute's bonus for this subject; e.g. bonuses of +2 and -1 give 1, which
        // Util.GetStringFromInt formats. A sum of zero returns an empty string, so no number is
        // shown.
        int totalChildAttributeBonus = 0;
        foreach(var attribute in child.attributes)
        {
            totalChildAttributeBonus += attribute.gradesPerSubject[subject.subjectType];
        }
        string addedChildAttribute;
        if (totalChildAttributeBonus != 0)
        {
            addedChildAttribute = Util.GetStringFromInt(totalChildAttributeBonus);
        }
        else
        {
            addedChildAttribute = string.Empty;
        }
        return addedChildAttribute;
    }

    public override void Hide()
    {
        base.Hide();
        // Also restores the sub-panel backgrounds to white.
        questTooltip.gameObject.SetActive(false);
        HideQuestTooltip();
    }

    public void ShowQuestTooltip()
    {
        // Makes the history and schedule backgrounds transparent while the quest tooltip is up;
        // HideQuestTooltip sets them back to white.
        historyPanel.GetComponent<UISprite>().color = ColorManager.Transparent;
        schedulePanel.GetComponent<UISprite>().color = ColorManager.Transparent;        
    }

    public void HideQuestTooltip()
    {
        historyPanel.GetComponent<UISprite>().color = Color.white;
        schedulePanel.GetComponent<UISprite>().color = Color.white;
    }

    private void OnAddAttribute(Student student)
    {
        // Matches on uniqueID, so events about other students are ignored.
        if (student is Child && student.uniqueID == child.uniqueID)
            SetAttributes();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Drops the subscription so a disabled panel does not rebuild on attribute changes.
        _child.AddAttributeEvent -= new System.Action<Student>(OnAddAttribute);
    }
}
