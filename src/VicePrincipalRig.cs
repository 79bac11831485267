/*
 * Staff rig that also exposes the right hand, where the hack beam starts.
 */
using UnityEngine;

public class VicePrincipalRig : SpecialFacultyRig
{
    public Transform rightHand;
}
