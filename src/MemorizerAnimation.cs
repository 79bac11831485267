using UnityEngine;

/// <summary>
/// The Memorizer spell on a teacher's rig. The cast itself is the rig's sound and the animator's
/// "memorizer" trigger (TeacherUI), so there is nothing of its own to end.
/// </summary>
public class MemorizerAnimation : SpellAnimation
{
    protected override void ForceEnd(SchoolEvent e)
    {
    }
}
