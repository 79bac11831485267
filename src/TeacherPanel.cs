using UnityEngine;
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
        txt = GetComponentInChildren<UILabel>();
    }
    #endregion

	public void SetBars(Teacher teacher, bool longTitle)
	{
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
