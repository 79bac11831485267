/*
 * A win or lose end screen. Init sets the headline, the next button's label, icon and click
 * handler, the victory or defeat animation, the explanation and two stats pages, then shows
 * itself, which pauses the game through OnEnable. The three Show methods switch among the default,
 * boring and fun pages, leaving exactly one of them active. A win goes to the next level scene, or
 * to the end credits when it is the end, and a loss restarts the level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndScreen : MonoBehaviour {

	[Header("Different screens")]
	public GameObject dfault;
	public GameObject boring;
	public GameObject fun;

	[Header("all the animations")]
	public GameObject victory;
	public GameObject defeat;

	[Header("Default screen")]
	public UILabel txtDeclaration;
	public UILabel txtExplanation;

	[Header("Boring stats")]
	public UILabel txtBoringStats;

	[Header("Fun stats")]
	public UILabel txtFunStats;

	[Header("Misc")]
	public UIButton btnNext;
	public UILabel txtNext;
	public UISprite sprNext;
    

	/// <summary>
	/// isEnd matters only on a win, where it picks the credits scene instead of the next level.
	/// Init also tells MusicManager the outcome and stops the Fruitbol music source when that
	/// manager exists.
	/// </summary>
	public void Init(string explanation, bool isWin, bool isEnd){
		if (isWin) {
			txtDeclaration.text = Localizer.LookUp ("end_screen_win");
			txtDeclaration.color = ColorManager.Green;
			txtNext.text = Localizer.LookUp ("end_screen_next");
			sprNext.spriteName = "play";
			if (isEnd) {
				EventDelegate.Add (btnNext.onClick, EndGame);
			} else {
				EventDelegate.Add (btnNext.onClick, Next);
			}
		} else {
			txtDeclaration.text = Localizer.LookUp ("end_screen_lose");
			txtDeclaration.color = ColorManager.RedLight;
			txtNext.text = Localizer.LookUp ("end_screen_restart");
			sprNext.spriteName = "MainMenuEnd";
			EventDelegate.Add (btnNext.onClick, Restart);
		}

		victory.SetActive(isWin);
		defeat.SetActive (!isWin);

		txtExplanation.text = explanation;
		SetBoringStats ();
		SetFunStats ();
		gameObject.SetActive (true);

		MusicManager.instance.WinLose (isWin);
        if (Fruitbol.FruitbolMusicManager.instance != null)
            Fruitbol.FruitbolMusicManager.instance.GetAudioSource().Stop();
    }

	void OnEnable(){
		// A time scale of 0 freezes scaled time, physics and WaitForSeconds coroutines while the
		// screen is up.
		Time.timeScale = 0;
	}

	void Next(){
		SceneManager.LoadScene ("New Bellona");
	}

	void EndGame(){
		SceneManager.LoadScene ("endCredits");
	}

	void Restart(){
		Loader.RestartLevel ();
	}

	void SetFunStats(){
		string[] array = { 
			StatsManager.instance.AverageGrades (),
			StatsManager.instance.MostPopular (),
			StatsManager.instance.MostBullied (),
			StatsManager.instance.ChildrenToPineapples (),
			StatsManager.instance.PineapplesToChildren ()
		};
		// Empty stats are dropped before joining, so a stat with nothing to report leaves no blank
		// line.
		txtFunStats.text = string.Join ("\n", array.Where (s => s != string.Empty).ToArray ());
	}

	void SetBoringStats(){
		string[] array = {
			StatsManager.instance.NumClicked (),
			StatsManager.instance.FOV (),
			StatsManager.instance.BestColor (),
			StatsManager.instance.GraphicsDevice (),
			StatsManager.instance.Birthday (),
			StatsManager.instance.Ducks ()
		};
		// Unlike the fun stats, these entries are joined as they are, so an empty one leaves an
		// empty line.
		txtBoringStats.text = string.Join ("\n", array);
	}

	public void ShowBoringStats(){
		dfault.SetActive (false);
		boring.SetActive (true);
		fun.SetActive (false);
	}

	public void ShowFunStats(){
		dfault.SetActive (false);
		boring.SetActive (false);
		fun.SetActive (true);
	}

	public void ShowDefault(){
		dfault.SetActive (true);
		boring.SetActive (false);
		fun.SetActive (false);
	}

	public void Quit(){
		Application.Quit ();
	}

}
