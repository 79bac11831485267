/*
 * Connects four buttons to the time manager and recolours them from its speed events, so the
 * highlight also follows speed changes made elsewhere. Start subscribes to those events and then
 * calls SetColorsPlay directly, assuming the game starts at regular speed.
 */
using UnityEngine;

public class SpeedSelector : MonoBehaviour {
	public UIButton btnPause;
	public UIButton btnFastForward;
	public UIButton btnPlay;
	public UIButton btnSlowMo;
	void Start () {
		EventDelegate.Add (btnPause.onClick, Pause);
		EventDelegate.Add (btnPlay.onClick, Play);
		EventDelegate.Add (btnFastForward.onClick, FastFoward);
		EventDelegate.Add (btnSlowMo.onClick, SlowMo);

		TimeManager.instance.OnPause += SetColorsPause;
		TimeManager.instance.OnRegularSpeed += SetColorsPlay;
		TimeManager.instance.OnFastForward += SetColorsFastForward;
		TimeManager.instance.OnSlowMo += SetColorsSlowMo;
		SetColorsPlay ();
	}

	/// <summary>
	/// Works as a toggle: while paused, this button resumes regular speed instead of pausing again.
	/// </summary>
	void Pause(){
		if (TimeManager.instance.isPaused) {
			TimeManager.instance.RegularSpeed ();
		} else {
			TimeManager.instance.Pause ();
		}

	}
	void Play(){
		TimeManager.instance.RegularSpeed ();
	}
	void FastFoward(){
		TimeManager.instance.FastForward ();
	}
	void SlowMo(){
		TimeManager.instance.SlowMo ();
	}
	/// <summary>
	/// Each SetColors method highlights one button and turns the other three black. Pause is
	/// highlighted in red, and the other speeds in green.
	/// </summary>
	void SetColorsPause(){
		btnPause.defaultColor = ColorManager.RedLight;
		btnPlay.defaultColor = Color.black;
		btnFastForward.defaultColor = Color.black;
		btnSlowMo.defaultColor = Color.black;
	}
	void SetColorsPlay(){
		btnPause.defaultColor = Color.black;
		btnPlay.defaultColor = ColorManager.Green;
		btnFastForward.defaultColor = Color.black;
		btnSlowMo.defaultColor = Color.black;
	}
	void SetColorsFastForward(){
		btnPause.defaultColor = Color.black;
		btnPlay.defaultColor = Color.black;
		btnFastForward.defaultColor = ColorManager.Green;
		btnSlowMo.defaultColor = Color.black;
	}
	void SetColorsSlowMo(){
		btnPause.defaultColor = Color.black;
		btnPlay.defaultColor = Color.black;
		btnFastForward.defaultColor = Color.black;
		btnSlowMo.defaultColor = ColorManager.Green;
	}
}
