/*
 * Shows one laser in a teacher's laser list and handles clicks on it. Set fills the icon, name,
 * energy and explanation from the shared LaserManager table and colors the button by state. The
 * four states are the teacher's current laser, a laser already in the teacher's book, one the
 * teacher has enough XP to learn, and one still out of reach. A click learns or selects the laser,
 * or plays a refusal sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lasers;

public class LaserEntry : MonoBehaviour
{
    public UISprite laserIcon;
    public UILabel txtName;
    public UILabel txtEnergy;
    public UILabel txtExplanation;
    public UIButton btn;

    [Header("Special")]
    public UILabel txtSpecial;

    Teacher teacher;
    LaserType laserType;

    Laser laser
    {
        get
        {
            // Looked up on every access, so laserType must be a key of laserDict.
            return LaserManager.instance.laserDict[laserType];
        }
    }

    bool canSelect
    {
        get{ return teacher.laserBook.Contains(laserType); }
    }

    public bool canLearn
    {
        // True only for a laser not yet in the book whose XP cost the teacher's XP meets: 50 XP
        // against a cost of 40 qualifies.
        get { return teacher.XP >= laser.getXP() && !canSelect; }
    }

    bool isCurrentLaser
    {
        get { return teacher.laserType.Equals(laserType); }
    }

    public void Set(Teacher teacher, LaserType laserType)
    {
        this.laserType = laserType;
        this.teacher = teacher;

        laserIcon.spriteName = laser.getSpriteName();
        txtName.text = laser.getName();
        txtEnergy.text = laser.getEnergy().ToString();
        txtExplanation.text = laser.getExplanation();

        // The GameObject is renamed to the laser's name.
        name = laser.getName();

        if (isCurrentLaser)
        {
            btn.defaultColor = ColorManager.Green;
            btn.enabled = true;
            btn.UpdateColor(true);
            txtSpecial.gameObject.SetActive(false);
        }
        else if (canSelect)
        {
            btn.defaultColor = Color.black;
            btn.UpdateColor(true);
            txtSpecial.gameObject.SetActive(false);
        }
        else
        {
            btn.defaultColor = Color.black;
            btn.UpdateColor(true);
            // A laser not yet known shows an extra line with its XP cost, in green when it can be
            // afforded and in white on a dark red button when it cannot.
            txtSpecial.gameObject.SetActive(true);

            if (canLearn)
            {
                txtSpecial.text = Localizer.LookUp("laser_entry_unlock", new List<string>() { laser.getXP().ToString() });
                txtSpecial.color = ColorManager.Green;
                btn.enabled = true;
            }
            else
            {
                btn.defaultColor = ColorManager.RedDark;
                btn.UpdateColor(true);
                txtSpecial.text = Localizer.LookUp("laser_entry_problem", new List<string>() { laser.getXP().ToString() });
                txtSpecial.color = Color.white;
            }
        }
    }

    void Select()
    {
        // Switching lasers rebuilds the laser panel, and it also refreshes the teacher panel when
        // that panel is open on this same teacher.
        teacher.laserType = laserType;

        PanelManager.instance.laserPanel.Set(teacher);

        if (PanelManager.instance.teacherPanel.gameObject.activeSelf && PanelManager.instance.teacherPanel.teacher.Equals(teacher))
            PanelManager.instance.teacherPanel.ToggleOn(teacher);
    }

    void OnClick()
    {
        if (!canLearn && !canSelect)
        {
            UISoundManager.instance.Play(UISoundManager.instance.cannotLearn);
            return;
        }

        // The sound is chosen before anything changes, so a learnable laser plays the learn sound.
        if (canSelect)
            UISoundManager.instance.Play(UISoundManager.instance.selectSpell);
        else if (canLearn)
            UISoundManager.instance.Play(UISoundManager.instance.learnSpell);

        if (canLearn)
            Learn();
        // canSelect is read again after Learn, so if learning puts the laser into the teacher's
        // book, the same click also makes it the current laser.
        if (canSelect)
            Select();
    }

    void Learn()
    {
        teacher.LearnLaser(laserType);
    }
}
