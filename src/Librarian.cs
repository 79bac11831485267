/*
 * Defines the librarian, a library-bound staff member; besides fixed identity and spawn data,
 * firing it reassigns teachers' spells.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(LibrarianUI))]
public class Librarian : SpecialFacultyStatic
{
    public override string GetJobTitle()
    {
        return Localizer.LookUp("librarian_title");
    }

    public override SpecialFaculty.SpecialFacultyType GetSpecialFacultyType()
    {
        return SpecialFaculty.SpecialFacultyType.librarian;
    }

    public override Vector3 GetSpawnPosition()
    {
        return SchoolRoomManager.instance.library.libarianSpot.position;
    }

    protected override string GetUniqueTag()
    {
        return "librarian";
    }

    public override void Fire()
    {
        // Runs the shared pin-panel removal first, then switches every teacher whose spell has a
        // prerequisite to Memorizer; ToList exists only to reach List.ForEach.
        base.Fire();
        TeacherManager.instance.teachers
            .Where(t => t.spell.prereq != null)
            .ToList()
            .ForEach(t => t.spellType = SpellType.Memorizer);
    }

    public override string GetSpriteName()
    {
        return "librarian";
    }
    protected override RoomType GetRoom()
    {
        return RoomType.Library;
    }
    
}
