/*
 * The vice principal, a roaming staff member who hacks children into going to their desks. It
 * keeps a RAM charge from 0 to 1 that a coroutine refills while enabled; a hack needs a full
 * charge and empties it. VPHack, a Zapper, checks targets, animates, draws the beam and applies
 * the effect. AutoHack starts hacks every two seconds when the vice principal is not selected and
 * the scenario allows it, and while a hack has a child, Update only turns toward it.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using AI;

[RequireComponent(typeof(VicePrincipalUI))]
[RequireComponent(typeof(VPRightClickAgent))]
public class VicePrincipal : SpecialFaculty
{
    public Transform hackTargeter;
    
    /// <summary>
    /// RAM ranges from 0 to this value; the setter clamps only the upper bound.
    /// </summary>
    public const float maxRam = 1;

    /// <summary>
    /// Serves as both the amount added per tick and the tick length in seconds.
    /// </summary>
    private const float cooldownRate = 0.05f;

    private VicePrincipalRig _rig;
    public VicePrincipalRig rig { get { return _rig; } }

    private RightClickAgent _rightClicker;
    public RightClickAgent rightClicker { get { return _rightClicker; } }

    public VicePrincipalUI vpUI
    {
        get { return (VicePrincipalUI) ui; }
    }

    private float _ram = maxRam;
    public float ram
    {
        get { return _ram; }
        // The bar and recharge sound update only while the panel is open and the value differs, so
        // a refill reached with the panel closed plays no sound.
        set
        {
            _ram = value;
            if (_ram > maxRam)
            {
                _ram = maxRam;
            }
            if (PanelManager.instance.vicePrincipalPanel.gameObject.activeSelf && PanelManager.instance.vicePrincipalPanel.ramBar.value != _ram)
            {
                PanelManager.instance.vicePrincipalPanel.ramBar.value = _ram;
                if (_ram == maxRam)
                {
                    UISoundManager.instance.Play(UISoundManager.instance.ramRecharged);
                }
            }
        }
    }

    private VPHack _hack;
    public VPHack hack { get { return _hack; } }

    protected override void Start()
    {
        base.Start();
        _hack = new VPHack();
        _rightClicker = GetComponent<RightClickAgent>();
        _rig = GetComponentInChildren<VicePrincipalRig>();
    }

    public override string GetJobTitle()
    {
        return Localizer.LookUp("vice_principal_title");
    }


    public override SpecialFaculty.SpecialFacultyType GetSpecialFacultyType()
    {
        return SpecialFaculty.SpecialFacultyType.vicePrincipal;
    }

    public override Vector3 GetSpawnPosition()
    {
        return ((Office) SchoolRoomManager.instance.specialRooms[RoomType.Office]).vicePrincipalSpot.position;
    }

    protected override string GetUniqueTag()
    {
        return "vicePrincipal";
    }

    protected override SchoolEventType eventICareAboutAtSchoolOpen()
    {
        return SchoolEventType.SchoolOpen;
    }

    private IEnumerator DoCooldown()
    {
        while (gameObject.activeSelf)
        {
            // Example: from 0, adding 0.05 every 0.05 s takes about 20 ticks, roughly one second,
            // and the setter clamps any overshoot to 1.
            if (ram < maxRam)
            {
                ram += cooldownRate;
            }

            yield return new WaitForSeconds(cooldownRate);
        }
    }

    public override void Hire()
    {
        // Only the MakeMoney scenario records this hire.
        if (Scenario.ScenarioManager.currentScenario is Scenario.MakeMoney)
        {
            ((Scenario.MakeMoney)Scenario.ScenarioManager.currentScenario).hiredVicePrincipal = true;
        }
    }

    protected override void OnSchooolOpen()
    {
        //no special behavior for the VP
    }

    public override string GetSpriteName()
    {
        return "vice principal";
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Written to the field, not the property, so re-enabling refills RAM without touching the
        // panel or sound.
        _ram = maxRam;

        // Both loops stop when the object is deactivated, and each enable starts new ones.
        StartCoroutine(DoCooldown());
        StartCoroutine(AutoHack());
    }

    protected override float GetMaxSpeed()
    {
        return base.GetMaxSpeed() * 2f;
    }

    protected override void Update()
    {
        // Facing the hacked child replaces the normal Update for the length of the hack.
        if (hack.child != null)
        {
            transform.LookAt(hack.child.transform.position);
        }
        else
        {
            base.Update();
        }
    }

    protected override void LateUpdate() {}

    private IEnumerator AutoHack()
    {
        while (gameObject.activeSelf)
        {
            // Skipped while the vice principal is the selected agent.
            if (SchoolAgentUI.SELECTED_AGENT == null || !(SchoolAgentUI.SELECTED_AGENT.agent is VicePrincipal))
            {
                if (Scenario.ScenarioManager.currentScenario.AllowAutoHack())
                {
                    // Picks the first child in list order that CanBeHacked(true) accepts.
                    Child target = StudentManager.instance.children.FirstOrDefault(c => c.childUI.CanBeHacked(true));
                    if (target != null)
                    {
                        hack.StartZap(this, target);
                    }
                }
            }
            yield return new WaitForSeconds(2f);
        }
    }

    public class VPHack : Zapper
    {
        private VicePrincipal vp
        {
            get { return (VicePrincipal) agent; }
        }

        public override string getSpriteName()
        {
            return "hack";
        }

        protected override sealed string GetLookupPrefix()
        {
            return "hack";
        }

        protected override string getLookUp()
        {
            return "hack";
        }

        protected override sealed bool SpecialZapStartCondition()
        {
            // Same full-RAM rule as IsValidTarget.
            return vp.ram >= maxRam;
        }

        protected override sealed void StartAnimation()
        {
            vp.Stop();
            vp.rig.anim.SetTrigger("laser");
        }

        protected override void BuildZapBeam()
        {
            // The beam runs from the rig's right hand to the child's laser point.
            MiscPropsManager.instance.brainWashLaser.StartBrainWashing(vp.rig.rightHand, _child.childUI.laserPosition, _child);
            vp.audioSource.PlayOneShot(MiscPropsManager.instance.hackSound);

            //publish event
            if (TutorialManager.instance.OnHack != null)
            {
                TutorialManager.instance.OnHack();
            }
            // OnAutoHack fires only when the vice principal is not the selected agent.
            if (SchoolAgentUI.SELECTED_AGENT == null || !(SchoolAgentUI.SELECTED_AGENT.agent is VicePrincipal))
            {
                if (TutorialManager.instance.OnAutoHack != null)
                {
                    TutorialManager.instance.OnAutoHack();
                }
            }
        }

        public override bool IsValidTarget(SchoolAgent a, Child child)
        {
            if (((VicePrincipal) a).ram < VicePrincipal.maxRam)
                return false;
            return TargetHasClass(child);
        }

        private bool TargetHasClass(Child child)
        {
            // During the SchoolOpen event every child is judged against SchoolOpen; otherwise
            // against the event the child cares about now.
            SchoolEventType e = TimeManager.instance.currentEvent.Equals(SchoolEventType.SchoolOpen) ?
                SchoolEventType.SchoolOpen : child.EventICareAboutNow();
            if (SchoolEvent.isBlock(e))
            {
                Block block = (Block) e;
                // A block event qualifies only if the child is not already heading to a desk and
                // has a desk for that block.
                return !(child.currentTask is GoToDesk) && child.GetDesk(block) != null;
            }
            return false;
        }

        protected override void ZapEffect()
        {
            // Empties RAM, so the next hack waits for a full refill.
            vp.ram = 0;
            _child.hacked = true;
            _child.currentTask = new GoToDesk(_child);
        }

        protected override void EndZap()
        {
            _child = null;
        }

        protected override void SpecialZapFail()
        {
            _child = null;
        }

        protected override string GetCannotMessage()
        {
            return Localizer.LookUp("hack_no_los");
        }

        protected override string GetSpecialFailureMessage(Child target)
        {
            // Checks run in order: already going to a desk, low RAM, a block event, then anything
            // else.
            if (target.currentTask is GoToDesk)
            {
                return Localizer.LookUp("hack_failure");
            }
            // Reads RAM through the manager's vice principal rather than this hack's agent.
            if (SpecialFacultyManager.instance.vicePrincipal.ram < maxRam)
            {
                return Localizer.LookUp("hack_failure_ram");
            }

            SchoolEventType e = TimeManager.instance.currentEvent.Equals(SchoolEventType.SchoolOpen) ?
                SchoolEventType.SchoolOpen : target.EventICareAboutNow();
            if (SchoolEvent.isBlock(e))
            {
                return Localizer.LookUp("hack_failure_no_class");
            }
            return Localizer.LookUp("hack_failure_not_class");
        }

        public override string GetSuccessMessage()
        {
            return Localizer.LookUp("hack_success_message");
        }

        protected override Vector3 GetSpecialTargeterPosition()
        {
            // The position comes from the vice principal registered in the manager's faculty map.
            return ((VicePrincipal) SpecialFacultyManager.instance.faculty[SpecialFacultyType.vicePrincipal]).hackTargeter.position;
        }

        public sealed override string GetFailureMessage(Child target)
        {
            // A target without a class gets the line-of-sight message plus a no-class note; others
            // fall back to the base message.
            if (!TargetHasClass(target))
            {
                return GetCannotMessage() + " (" + Localizer.LookUp("hack_no_class") + ")";
            }
            return base.GetFailureMessage(target);
        }
    }
}
