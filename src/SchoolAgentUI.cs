/*
 * Shared selection and mouseover handling for clickable school agents. A single static
 * SELECTED_AGENT holds the current selection, and Select clears all others through DeSelectAll
 * before taking it. The static Select helpers open the matching panels. Hovering swaps every skin
 * material to the mouseover material and back, while subclasses supply the mouseover panels and
 * selection sound.
 */
using System.Linq;
using UnityEngine;

public abstract class SchoolAgentUI : MonoBehaviour
{
    /// <summary>
    /// Null when nothing is selected; DeSelectAll resets it.
    /// </summary>
    public static SchoolAgentUI SELECTED_AGENT;

    public GameObject highlight;

    [HideInInspector]
    public SchoolAgent agent;

    public Transform laserPosition;

    [Header("Selection materials")]
    public SkinnedMeshRenderer skin;

    public Material defaultMaterial;

    public Material mouseoverMaterial;

    public GameObject mouseoverHighlight;

    public static Teacher SELECTED_TEACHER
    {
        // Null unless the selected agent's UI is a TeacherUI.
        get { return (SELECTED_AGENT is TeacherUI) ? ((TeacherUI) SELECTED_AGENT).teacher : null; }
    }

    private void OnEnable()
    {
        // Each enable starts in the unhovered look, whatever was showing before.
        skin.material = defaultMaterial;
        mouseoverHighlight.SetActive(false);
    }

    protected virtual void Select()
    {
        // agent is assigned in Start, so selecting before Start does nothing.
        if (agent == null)
            return;
        // Clearing first hides every panel and highlight, so overrides can open their own panel
        // after base.Select.
        DeSelectAll();
        PlanarCameraController.instance.StopTracking();
        SELECTED_AGENT = this;
        highlight.gameObject.SetActive(true);
        AudioClip clip = GetSelectionClip();
        if (null != clip)
        {
            UISoundManager.instance.Play(GetSelectionClip());
        }
        // Refreshes the zap message only when the child mouseover panel is already showing.
        if (PanelManager.instance.childMouseover.gameObject.activeSelf)
        {
            PanelManager.instance.childMouseover.SetZapMessage(this);
        }
    }

    protected virtual void DeSelect()
    {
        if (highlight != null)
        {
            highlight.SetActive(false);
        }
    }

    public static void DeSelectAll()
    {
        // With nothing selected, only the zap message below is hidden.
        if (SELECTED_AGENT != null)
        {
            PlanarCameraController.instance.StopTracking();
            PanelManager.instance.childPanel.gameObject.SetActive(false);
            PanelManager.instance.pineapplePanel.gameObject.SetActive(false);
            PanelManager.instance.teacherPanel.gameObject.SetActive(false);
            PanelManager.instance.librarianPanel.gameObject.SetActive(false);
            PanelManager.instance.vicePrincipalPanel.gameObject.SetActive(false);
            PanelManager.instance.coachPanel.gameObject.SetActive(false);
            PanelManager.instance.copPanel.gameObject.SetActive(false);
            SELECTED_AGENT = null;
            foreach (var s in StudentManager.instance.students)
            {
                s.ui.DeSelect();
            }
            foreach (var t in TeacherManager.instance.teachers)
            {
                t.ui.DeSelect();
            }
            // Null entries in the faculty map are skipped.
            foreach (var sf in SpecialFacultyManager.instance.faculty.Values.Where(q => q != null))
            {
                sf.ui.DeSelect();
            }
        }
        PanelManager.instance.childMouseover.txtZapMessage.gameObject.SetActive(false);
    }

    public static void SelectTeacher(Teacher teacher)
    {
        // Scenario rules can forbid teacher selection, and teachers missing from the manager's
        // list are ignored.
        if (!Scenario.ScenarioManager.currentScenario.AllowTeacherSelection())
            return;
        if (!TeacherManager.instance.teachers.Contains(teacher))
            return;
        teacher.ui.Select();
        PanelManager.instance.teacherPanel.ToggleOn(teacher);
        // The spell, laser and supply panels close once the teacher panel opens.
        PanelManager.instance.spellPanel.gameObject.SetActive(false);
        PanelManager.instance.laserPanel.gameObject.SetActive(false);
        PanelManager.instance.supplyPanel.gameObject.SetActive(false);
    }

    public static void SelectPineapple(Pineapple pineapple)
    {
        pineapple.ui.Select();
        PanelManager.instance.pineapplePanel.Setup(pineapple);
    }

    public static void SelectChild(Child child)
    {
        child.ui.Select();
        PanelManager.instance.childPanel.Setup(child);
    }

    public static void SelectSpecialFaculty(SpecialFaculty specialFaculty)
    {
        // Only staff the manager currently has for that type can be selected.
        if (specialFaculty != null && specialFaculty.gameObject != null && SpecialFacultyManager.instance.Has(specialFaculty.GetSpecialFacultyType()))
        {
            specialFaculty.ui.Select();
        }
    }

    protected virtual void OnMouseEnter()
    {
        // Hovering over UI elements does not highlight the agent behind them.
        if (UICamera.isOverUI) return;
        MouseEnter();
        MouseEnterMaterial();
    }

    protected abstract void MouseEnter();

    protected virtual void MouseEnterMaterial()
    {
        // Renderer.materials returns a copy, so a new array with the mouseover material in every
        // slot is assigned back as a whole.
        var materials = new Material[skin.materials.Length];
        for (int i = 0; i < skin.materials.Length; i++)
        {
            materials[i] = mouseoverMaterial;
        }
        skin.materials = materials;
        mouseoverHighlight.SetActive(true);
    }

    protected virtual void OnMouseExit()
    {
        // Unlike enter, exit is not gated on UI hover, so the default look is restored.
        MouseExitMaterial();
        MouseExit();
    }

    protected virtual void MouseExitMaterial()
    {
        var materials = new Material[skin.materials.Length];
        for (int i = 0; i < skin.materials.Length; i++)
        {
            materials[i] = defaultMaterial;
        }
        skin.materials = materials;
        mouseoverHighlight.SetActive(false);
    }

    protected abstract void MouseExit();

    protected virtual void Start()
    {
        agent = GetComponent<SchoolAgent>();
    }

    protected abstract AudioClip GetSelectionClip();

    public virtual void OnRightClick() {}
    
}
