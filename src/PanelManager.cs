/*
 * Holds inspector-set references to the game's panels, popups and special faculty windows. It
 * publishes itself through the static instance so other code reaches them as
 * PanelManager.instance. The instance and the UI root are set in Awake, so callers need Awake to
 * have run, and a second PanelManager would replace the first.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    #region INSTANCE OF MANAGERS

    static public PanelManager instance;

    public HiringPanel hiringPanel;
    public PineapplePanel pineapplePanel;
    public ChildPanel childPanel;
    public StudentManagerPanel studentManagerPanel;
    public TeacherManagerPanel teacherManagerPanel;
    public TeacherPanel teacherPanel;
    public UIDragDropRoot dragDropRoot;
    public SpellPanel spellPanel;
    public LaserPanel laserPanel;
    public TimelinePanel timelinePanel;
    public NotificationPanel notificationPanel;
    public SpecialRoomsPanel specialRoomsPanel;
    public BudgetLabel budgetLabel;
    public RechargePanel rechargePanel;
    public SupplyPanel supplyPanel;
    public HomeEventPanel homeEventPanel;

    public UIPanel tutorialPanel;
    public UIPanel classroomPanel;
    public PinPanel pinPanel;

    public EndScreen endScreen;
    public PausePanel pausePanel;
    public ScenarioObjectivesPanel scenarioObjectivesPanel;
    public PauseBorder pauseBorder;

    public BudgetPanel budgetPanel;

    public SpecialFacultyManagerPanel specialFacultyPanel;

    public UIPanel classWarfarePanel;

    public ConfirmationPanel confirmationPanel;
    public OKPanel okPanel;

    /// <summary>
    /// Hidden from the inspector because Awake fills it.
    /// </summary>
    [HideInInspector]
    public UIRoot uiRoot;

    #endregion
    #region Special Faculty Panels
    [Header("Special Faculty Panels")]
    public LibrarianPanel librarianPanel;
    public VicePrincipalPanel vicePrincipalPanel;
    public CoachPanel coachPanel;
    public CopPanel copPanel;
    #endregion

    #region Pop Ups
    [Header("Popups")]
    public ChildMouseover childMouseover;
    public PineappleMouseover pineappleMouseover;
    public TeacherMouseover teacherMouseover;
    public SpecialFacultyMouseover specialFacultyMouseover;
    public WidgetTooltip widgetTooltip;
    #endregion

    #region Fruitbol
    [Header("Fruitbol")]
    public Fruitbol.FruitbolSelectionScreen fruitbolSelectionScreen;
    public Fruitbol.FruitbolStatusUI fruitbolStatusUI;
    public Fruitbol.FruitbolChangePanel fruitbolChangePanel;
    #endregion

    void Awake()
    {
        instance = this;
        // Cached once; FindObjectOfType returns the first UIRoot found, so one root per scene is
        // assumed.
        uiRoot = FindObjectOfType<UIRoot>();
    }

    /// <summary>
    /// Clones the prefab with no parent and returns the first T on it or its children, or null if
    /// there is none.
    /// </summary>
    T Setup<T>(GameObject panel) where T : MonoBehaviour
    {
        return NGUITools.AddChild(null, panel).GetComponentInChildren<T>();
    }
}
