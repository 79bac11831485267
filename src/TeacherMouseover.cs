/*
 * Fills the shared mouseover card through the base class, then adds a teacher's XP label and spell
 * icon, tinted by the teacher UI's success color.
 */
using UnityEngine;

public class TeacherMouseover : MouseoverUI {

    public UILabel txtXP;
    public UISprite spellIcon;

    public override void Set(SchoolAgent agent) {
        base.Set(agent);

        Teacher t = (Teacher)agent;
        txtXP.text = t.XP.ToString() + " " + Localizer.unicode["|XP|"];
        spellIcon.spriteName = t.spell.iconName;
        spellIcon.color = t.teacherUI.GetSuccessColor();

    }

}
