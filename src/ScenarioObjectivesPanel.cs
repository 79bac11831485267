/*
 * Scenario objectives button and panel. Start hides everything in sandbox mode. Otherwise it fills
 * the title, descriptions, starting budget and students, wires up the button, and after a frame
 * moves the widget clear of the timeline. The button toggles the panel and its show/hide sprites,
 * refreshes the days-left text on opening, and in the union scenario toggles the union panel too.
 * OnSchoolOpen refreshes the days left only while the panel is open.
 */
using System.Collections;
using System.Collections.Generic;
using Scenario;
using UnityEngine;

public class ScenarioObjectivesPanel : MonoBehaviour
{
	#region Button Data
	[Header("Button")]
	public UIButton btn;
	public UISprite showSprite;
	public UISprite hideSprite;
	public UILabel txtTitle;
	public UILabel txtSpecialText;
	#endregion

	#region Panel Data
	[Header("Panel")]
	public GameObject panel;
	public UILabel txtShortDescription;
	public UILabel txtLongDescription;
	public UILabel txtDuration;
	public UILabel txtBudget;
	public UILabel txtStudents;
	#endregion
	
    [Header("Ayn Rand")]
    public UnionPanel unionPanel;

	void Start()
	{
		panel.gameObject.SetActive(false);

		var scenario = ScenarioManager.currentScenario;
		if (scenario.isSandbox)
		{
			gameObject.SetActive(false);
			return;
		}
		
		txtTitle.text = scenario.getName();
		txtShortDescription.text = "[b]" + scenario.getShortDescription();	// make short description always bold
		txtLongDescription.text = scenario.getLongDescription();
		
		txtBudget.text = scenario.GetStartingMoney().ToString();
		
		txtStudents.text = scenario.getStudents();
		
		EventDelegate.Add(btn.onClick, OnClick);
		StartCoroutine(ScaleToTimeline());
	}

	void SetDaysLeft()
	{
		var scenario = ScenarioManager.currentScenario;
		
		if (scenario.HasEndDay())
		{
			var endingDay = scenario.GetEndingDay();
			// Days left is a difference of days of year; e.g. an ending day of 150 and today 140
			// gives 10, shown with the plural key, while exactly 1 uses the singular key.
			int daysRemaining = endingDay.DayOfYear - TimeManager.instance.scaledRealTime.DayOfYear;
			
			if (daysRemaining == 1)
				txtDuration.text = Localizer.LookUp("scenario_panel_one_day_remaining");
			else
				txtDuration.text = Localizer.LookUp("scenario_panel_days_remaining", new List<string>() { daysRemaining.ToString() });

		}
		else
			txtDuration.text = Localizer.LookUp("no_time_limit");
	}
	
	void OnClick()
	{
		bool showNow = !panel.activeSelf;
		ShowPanel(showNow);
		UISoundManager.instance.Play(UISoundManager.instance.openPanel);
	}

	public void ShowPanel(bool showNow)
	{
		panel.SetActive(showNow);

		showSprite.gameObject.SetActive(!showNow);
		hideSprite.gameObject.SetActive(showNow);
		
		if (showNow)
		{
			SetDaysLeft();
		}
		
        if (ScenarioManager.currentScenario is DestroyTheUnion)
        {
            unionPanel.gameObject.SetActive(showNow);
        }
	}
	
	public void OnSchoolOpen()
	{
		if (panel.activeSelf)
		{
			SetDaysLeft();
		}
	}
	
	IEnumerator ScaleToTimeline()
	{
		// Measures only after the first frame has ended.
		yield return new WaitForEndOfFrame();
		
		UIWidget widget = GetComponent<UIWidget>();
		TimelinePanel t = GameObject.FindObjectOfType<TimelinePanel>();
		
		// Positions are measured from the screen center: half the screen width is the right edge,
		// and the timeline's right edge is its local x plus half its width.
		int maxX = Screen.width / 2;	// Left is negative, Right is positive
		float timelineRightX = t.transform.localPosition.x + t.GetComponent<UIWidget>().width / 2f;
		int leftX = maxX - widget.width;

		// E.g. a screen 1280 wide gives maxX 640, and a widget 400 wide gives leftX 240. A
		// timeline edge at 300 then triggers the move with w = -(640 - 300) = -340, which is below
		// 360, so the budget row is hidden.
		if (leftX < timelineRightX)
		{
			int w = (int)(-1 * (maxX - timelineRightX)); // move to the right side if it's colliding
			widget.leftAnchor.absolute = w;
			txtTitle.fontSize = 16;
			if (w < 360)
			{
				txtBudget.transform.parent.gameObject.SetActive(false);
			}
		}
	}
}
