/*
 * Teacher detail UI. SalaryIncrement shows a salary tooltip, TeacherBar draws an energy bar
 * colored by spell success chance, and TeacherPanel displays one teacher. ToggleOn binds the panel
 * to a teacher, fills its name, subject, spell, laser and XP, and subscribes to the teacher's XP,
 * salary, energy and spell actions so those parts redraw on change. Scenario rules and union
 * membership decide whether the salary slider, recharge text, fire button and laser section
 * appear. The slider and SetBySalary convert between slider position and salary over a range of
 * 330 above Teacher.minSalary.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenario;

public class SalaryIncrement : MonoBehaviour
{
    void OnTooltip(bool show)
    {
        if (show)
            UITooltip.Show(Localizer.LookUp("salary_increment"));
        else
            UITooltip.Hide();
    }
}

public class TeacherBar : MonoBehaviour
{
    #region Data
	public UIProgressBar progressBar;
    private UILabel txt;

    void Start()
    {
        // Cached at Start; SetBars looks the label up again if it runs before Start.
        txt = GetComponentInChildren<UILabel>();
    }
    #endregion

	public void SetBars(Teacher teacher, bool longTitle)
	{
		// Energy is scaled by 0.01, so 60 energy fills 0.6 of the bar.
		progressBar.value = (teacher.energy * .01f);
		progressBar.foregroundWidget.color = GetSuccessColor(teacher);

        if(txt == null)
            txt = GetComponentInChildren<UILabel>();

        if (longTitle)
            txt.text = teacher.energy.ToString() + " " + Localizer.LookUp("energy");
        else
            txt.text = teacher.energy.ToString();
	}

    Color GetSuccessColor(Teacher teacher)
    {
        // 90 and above is green, 75–89 white, 50–74 the warning color, and below 50 the low color;
        // e.g. 80 gives white.
        int success = teacher.SpellSuccess();
        if (success >= 90)
            return ColorManager.Green;
        else if (success >= 75)
            return Color.white;
        else if (success >= 50)
            return ColorManager.EnergyWarning;
        else
            return ColorManager.EnergyLow;
    }
}

public class TeacherPanel : SchoolAgentPanel {
	[Header("Misc. Teacher Panel")]
	public UILabel txtTeacherName;
	public UILabel txtSalary;
	public UILabel txtSubject;
	public UILabel txtXP;
	public UILabel txtSuccess;
	public UILabel txtRecharge;
	[Header("Very important!")]
	public UISlider salarySlider;
	public UIButton btnFire;
	public UILabel lblUnionized;
	public TeacherBar bar;
	Teacher _teacher;
	public Teacher teacher{
		get{
			return _teacher;
		}
	}
	[Header("Spell")]
	public UISprite spellIcon;
	public UILabel txtSpell;
	[Header("Laser")]
	public GameObject laserTransform;
	public UISprite laserIcon;
	public UILabel txtLaser;
	[Header("Learn Alerts")]
	public UILabel lblNewSpells;
	public UILabel lblNewLasers;
	[Header("Supplies")]
	public GameObject slotPrefab;
	public UIGrid grid;

	protected override void Start(){
		base.Start();
		EventDelegate.Add(salarySlider.onChange, OnSlider);
		// Gives 33 slider positions across the salary range; OnSlider rounds each resulting salary
		// up to a multiple of 10.
		salarySlider.numberOfSteps = 33;
	}
	public void ToggleOn(Teacher t){
		// Unsubscribes from the previous teacher so their changes stop redrawing this panel.
		if(_teacher != null){
			_teacher.XPAction -= SetXP;
			_teacher.SalaryAction -= SetBySalary;
			_teacher.EnergyAction -= SetEnergy;
			_teacher.SpellAction -= SetSpell;
		}
		_teacher = t;
		gameObject.SetActive(true);
		txtTeacherName.text = _teacher.GetNameWithHonorific();
		// The letter grade is added only after the teacher has taught.
		if(_teacher.hasTaught){
			txtSubject.text = _teacher.subject.getColoredName()+ColorManager.ColorSomeWords(" ("+Util.GetLetterGrade(_teacher.grade)+")",_teacher.subject.getColor());
		}else{
			txtSubject.text = _teacher.subject.getColoredName();
		}
		SetSpell();

		laserIcon.spriteName = t.laser.getSpriteName();
		txtLaser.text = t.laser.getName();

		// Draws the current XP directly before subscribing to later changes.
		SetXP(t.XP);
		_teacher.SalaryAction += SetBySalary;
		_teacher.XPAction += SetXP;
		_teacher.EnergyAction += SetEnergy;
		_teacher.SpellAction += SetSpell;
		// Union teachers get neither the salary slider nor the fire button, whatever the scenario
		// allows; the recharge text shows if the slider shows or the teacher is unionized.
		salarySlider.gameObject.SetActive(ScenarioManager.currentScenario.AllowAdjustSalary()&&!(t is UnionTeacher));
		txtRecharge.gameObject.SetActive(salarySlider.gameObject.activeSelf||(t is UnionTeacher));
		// Runs after the slider and recharge visibility are set, because SetBySalary only updates
		// the widgets that are active.
		SetBySalary(_teacher.salary);
		lblUnionized.gameObject.SetActive(t is UnionTeacher);
		btnFire.gameObject.SetActive(ScenarioManager.currentScenario.AllowFire()&&!(t is UnionTeacher));
		laserTransform.SetActive(ScenarioManager.currentScenario.AllowLasers());
	}

	public void SetSpell(){
		// Skipped while the panel is hidden; ToggleOn calls this after activating the panel.
		if(!gameObject.activeSelf){
			return;
		}
		SetEnergy(_teacher.energy);
		spellIcon.spriteName = _teacher.spell.getSpriteName();
		txtSpell.text = _teacher.spell.getName();

		if(ScenarioManager.currentScenario.AllowSupplies()){
			// Rebuilds one supply slot per supply the current spell needs, indexed from 0.
			ClearGrid(grid);
			for(int i =0;i<_teacher.spell.numSupplies;i++){
				SupplySpellSlot slot = NGUITools.AddChild(grid.gameObject,slotPrefab).GetComponent<SupplySpellSlot>();
				slot.Set(teacher,teacher.spellType,i);
			}
			grid.Reposition();
		}
	}

	void SetEnergy(int energy){
		bar.SetBars(_teacher, true);
		txtSuccess.text = Localizer.LookUp("spell_panel_success", new List<string>(){_teacher.SpellSuccess().ToString()});
		txtSuccess.color = _teacher.teacherUI.GetSuccessColor();
	}
	protected override void OnDisable(){
		base.OnDisable();
		if(_teacher != null){
			_teacher.XPAction -= SetXP;
			_teacher.SalaryAction -= SetBySalary;
			_teacher.EnergyAction -= SetEnergy;
		}
	}
	void SetXP(int xp){
		txtXP.text = xp.ToString()+" "+Localizer.unicode["|XP|"];

		// Scans the spells of the teacher's subject that the teacher can afford with current XP
		// and has not learned, keeping the highest cost. A spell with a prerequisite counts only
		// if a librarian is present. Any match turns on the new-spells alert.
		int nextSpellXP = 0;
		foreach(LessonPlanSpell spell in LessonPlanSpellManager.instance.spells.Values){
			if(spell.subject!=null&&spell.xpCost<=this.teacher.XP&&teacher.subject.subjectType == spell.subject.subjectType){
				if(!teacher.spellBook.Contains(spell.spellType)){
					if(spell.xpCost > nextSpellXP){
						if(spell.prereq == null){
							nextSpellXP = spell.xpCost;
						}else if(SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.librarian)){
							nextSpellXP = spell.xpCost;
						}
					}
				}
			}
		}
		lblNewSpells.gameObject.SetActive(nextSpellXP>0);

		// Same for lasers: any unlearned laser that costs no more than current XP turns on the
		// alert; e.g. 120 XP and an unlearned laser costing 100 gives 100, which is above 0.
		int nextLaserXP = 0;
		foreach(Lasers.LaserType laserType in LaserManager.instance.laserDict.Keys){
			int xpCost = LaserManager.instance.laserDict[laserType].getXP();
			if(!teacher.laserBook.Contains(laserType)&&xpCost<=this.teacher.XP && xpCost > nextLaserXP){
				nextLaserXP = LaserManager.instance.laserDict[laserType].getXP();
			}
		}
		lblNewLasers.gameObject.SetActive(nextLaserXP>0);
	}
	public override void Hide() {
		base.Hide();
	}
	public void Fire(){
		_teacher.Fire();
		// Deactivating triggers OnDisable, which drops the teacher subscriptions.
		gameObject.SetActive(false);
		UISoundManager.instance.Play(UISoundManager.instance.fireTeacher);
	}
	public void OpenSpellPanel(){
		PanelManager.instance.spellPanel.gameObject.SetActive(true);
		PanelManager.instance.spellPanel.Set(_teacher);
	}
	public void OpenLaserPanel(){
		PanelManager.instance.laserPanel.gameObject.SetActive(true);
		PanelManager.instance.laserPanel.Set(_teacher);
	}
	public override void Pin(){
		PanelManager.instance.pinPanel.AddEntry<Teacher>(teacher);
		base.Pin();
	}
	void SetBySalary(int salary){
		txtSalary.text = Localizer.LookUp("hiring_entry_salary", new List<string>(){salary.ToString()});
		if(salarySlider.gameObject.activeSelf){
			float range = 330;
			// Inverse of OnSlider: with the range of 330, a salary of minSalary + 165 puts the
			// slider at 0.5. valueNoEvent sets the value without firing OnSlider.
			salarySlider.valueNoEvent = (_teacher.salary - Teacher.minSalary) / range;
		}
		if(txtRecharge.gameObject.activeSelf){
			// On Fridays the text shows the weekend recharge; on other days, the weekday recharge.
			if(TimeManager.instance.scaledRealTime.DayOfWeek == System.DayOfWeek.Friday){
				txtRecharge.text = "[i]"+Localizer.LookUp("teacher_panel_recharge_next_week", new List<string>(){teacher.deltaWeekendEnergy.ToString()});
			}else{
				txtRecharge.text = "[i]"+Localizer.LookUp("teacher_panel_recharge", new List<string>(){teacher.deltaWeekdayEnergy.ToString()});
			}
		}
	}
	void OnSlider(){
		UISoundManager.instance.Play(UISoundManager.instance.coolClick);
		int range = 330;
		// Turns the slider value into a salary, then rounds it up to a multiple of 10. E.g. a
		// value of 0.5 gives minSalary + 165; if that totals 173, (10 - 3) % 10 = 7 lifts it to
		// 180, while 170 stays 170.
		int salary = (int)(salarySlider.value*range+Teacher.minSalary);
		salary = (10 - salary%10)%10+salary;
		_teacher.salary = salary;
	}
}
