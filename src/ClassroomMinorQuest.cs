/*
 * Abstract MinorQuest subtype that only passes the child to the base.
 */
using UnityEngine;
public abstract class ClassroomMinorQuest : MinorQuest
{
    public ClassroomMinorQuest(Child child) : base(child)
    {

    }
}
