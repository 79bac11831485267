/*
 * Fills the hover card shown over a child. The base class places the card and sets the name, and
 * this class adds the child's quest, humanity points and a line telling whether the currently
 * selected agent could laser or hack this child. SetZapMessage reads the inherited agent field, so
 * it only works after base.Set has stored the child.
 */
using UnityEngine;

public class ChildMouseover : MouseoverUI
{
    public UILabel txtQuest;
    public UILabel txtHumanity;

    [Header("Zap message")]
    public UILabel txtZapMessage;
    public UISprite zapIcon;

    public void Set(SchoolAgent agent, bool showLaser, bool showHack)
    {
        // The cast throws if an agent that is not a Child is passed.
        Child child = (Child)agent; 

        // A child with no quest gets no card at all, and the card is hidden before base.Set runs,
        // so it is neither moved nor shown.
        if (child.quest == null)
        {
            gameObject.SetActive(false);
            return;
        }

        base.Set(child);
        txtQuest.text = child.quest.getName();
        // Runs after base.Set so the inherited agent field already holds this child.
        SetZapMessage(SchoolAgentUI.SELECTED_AGENT);
        txtHumanity.text = "˧ " + child.humanPoints.ToString();
    }

    public void SetZapMessage(SchoolAgentUI zapper)
    {
        // With no selected agent there is no zap line.
        if(zapper == null)
        {
            txtZapMessage.gameObject.SetActive(false);
            return;
        }

        if (zapper is TeacherUI)
        {
            // A teacher only gets a zap line when the current scenario allows lasers, while the
            // vice principal branch makes no such check.
            if (!Scenario.ScenarioManager.currentScenario.AllowLasers())
            {
                txtZapMessage.gameObject.SetActive(false);
                return;
            }

            Child child = (Child)agent;
            txtZapMessage.gameObject.SetActive(true);
            Teacher teacher = ((TeacherUI)zapper).teacher;

            // Success shows the laser's message in green with the lasers icon, and failure shows
            // the child-specific reason in red with an untinted CantLaser icon.
            if (child.childUI.CanBeLasered())
            {
                txtZapMessage.text = ColorManager.ColorSomeWords(teacher.laser.GetSuccessMessage(), ColorManager.Green);
                zapIcon.spriteName = "lasers";
                zapIcon.color = ColorManager.Green;
            }
            else
            {
                txtZapMessage.text = ColorManager.ColorSomeWords(teacher.laser.GetFailureMessage(child), ColorManager.Red);
                zapIcon.spriteName = "CantLaser";
                zapIcon.color = Color.white;
            }
        }
        else if (zapper is VicePrincipalUI)
        {
            Child child = (Child)agent;
            txtZapMessage.gameObject.SetActive(true);
            // The vice principal is read from the UI's agent field and cast, unlike the teacher
            // branch, which uses TeacherUI.teacher.
            VicePrincipal vp = (VicePrincipal)zapper.agent;

            if (child.childUI.CanBeHacked(false))
            {
                txtZapMessage.text = ColorManager.ColorSomeWords(vp.hack.GetSuccessMessage(), ColorManager.Green);
                zapIcon.spriteName = "hack";
                zapIcon.color = ColorManager.Green;
            }
            else
            {
                txtZapMessage.text = ColorManager.ColorSomeWords(vp.hack.GetFailureMessage(child), ColorManager.Red);
                zapIcon.spriteName = "CantHack";
                zapIcon.color = Color.white;
            }
        }
        else
            txtZapMessage.gameObject.SetActive(false);
    }
}
