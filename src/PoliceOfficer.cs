/*
 * Defines the police officer, a roaming staff member whose humanity drain lives in the required
 * PoliceLOS component. It has no hiring or school-open behavior, spawns at the office
 * vice-principal spot and moves at twice the base speed. LateUpdate is overridden with an empty
 * body. Start caches the right-click agent and rig for its UI.
 */
using UnityEngine;

[RequireComponent(typeof(PoliceLOS))]
[RequireComponent(typeof(PoliceOfficerUI))]
[RequireComponent(typeof(VPRightClickAgent))]
public class PoliceOfficer : SpecialFaculty
{
    private RightClickAgent _rightClicker;
    public RightClickAgent rightClicker { get { return _rightClicker; } }

    private SpecialFacultyRig _rig;
    public SpecialFacultyRig rig { get { return _rig; } }

    protected override void Start()
    {
        base.Start();
        // Both stay null until Start runs, so rightClicker cannot be used earlier.
        _rightClicker = GetComponent<RightClickAgent>();
        _rig = GetComponentInChildren<SpecialFacultyRig>();
    }

    public override string GetJobTitle()
    {
        return Localizer.LookUp("cop_title");
    }

    protected override string GetHonorific()
    {
        return Localizer.LookUp("cop_honorific") + " ";
    }

    protected override string GetUniqueTag()
    {
        return "policeOfficer";
    }

    protected override SchoolEventType eventICareAboutAtSchoolOpen()
    {
        return SchoolEventType.SchoolOpen;
    }

    public override SpecialFaculty.SpecialFacultyType GetSpecialFacultyType()
    {
        return SpecialFaculty.SpecialFacultyType.policeOfficer;
    }

    public override Vector3 GetSpawnPosition()
    {
        return ((Office)SchoolRoomManager.instance.specialRooms[RoomType.Office]).vicePrincipalSpot.position;
    }

    public override void Hire() {}

    protected override void OnSchooolOpen() {}

    public override string GetSpriteName()
    {
        return "police officer";
    }

    protected override float GetMaxSpeed()
    {
        return base.GetMaxSpeed() * 2f;
    }

    protected override void LateUpdate() {}

}
