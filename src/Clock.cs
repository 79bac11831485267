/*
 * Shows the scaled game date as the weekday name followed by month/day/year, refreshed on each
 * newMinute event from TimeManager.
 */
using UnityEngine;

public class Clock : MonoBehaviour {

	public UILabel txt;

	void Start(){
		TimeManager.instance.newMinute += Set;
	}

	public void Set(){
		txt.text = TimeManager.instance.scaledRealTime.ToString ("dddd, M/d/yyyy");
	}
}
