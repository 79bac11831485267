/*
 * Shows a budget line with a red background for losses and a green one otherwise.
 */
using UnityEngine;
using System;

public class GoodBadPanel : MonoBehaviour {

	public UILabel txtHeader;
	public UISprite bg;
	public UILabel txtEntry;

	/// <summary>
	/// The sign is written separately from the absolute amount: -250 gives "- $250", 40 gives "+
	/// $40", and 0 gives "$0" on green.
	/// </summary>
	public void SetAsBudget(int money, string header){
		string sign = string.Empty;
		if (money < 0) {
			bg.color = ColorManager.Red;
			sign = "- ";
		} else if (money > 0) {
			bg.color = ColorManager.Green;
			sign = "+ ";
		} else {
			bg.color = ColorManager.Green;
		}

		txtHeader.text = header;
		txtEntry.text = sign + "$" + Math.Abs (money).ToString ();
	}
}
