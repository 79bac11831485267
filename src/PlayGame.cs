/*
 * Plays a video game where the child stands: humanity shifts by -2 to 1, and the log line names a
 * randomly made-up game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayGame : ConsumeMedia
{
	public PlayGame(Child child) : base(child) { }

	protected override int HumanityMax()
	{
		return 2;
	}

	protected override int HumanityMin()
	{
		return -2;
	}

	protected override string GetHistoryString(int delta)
	{
		string gameName = GetGameName();
		string humanityChange = string.Empty;

		//hacky hack for the UI renderer to put different color words in the same translated line
		if (delta != 0)
		{
			// A zero change leaves the colored part empty; gains are colored RedLight and losses
			// Green.
			Color c = delta > 0 ? ColorManager.RedLight : ColorManager.Green;
			humanityChange = ColorManager.ColorSomeWords("(" + Util.GetStringFromInt(delta) + " " + Localizer.unicode["|H|"] + ")", c);
		}

		return Localizer.LookUp("play_game_log", new List<string>() { gameName, humanityChange });
	}

	private string GetGameName()
	{
		// About one time in a thousand a fixed title is returned instead.
		if (UnityEngine.Random.Range(0f, 1f) < 0.001f)
		{
			return "No Pineapple Left Behind";
		}

		string adjective = Util.getRandomLine(Localizer.GetChildData("gameadj.txt"));
		string noun = Util.getRandomLine(Localizer.GetChildData("gamenoun.txt"));
		string name;
		if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
		{
			name = adjective + " " + noun;
		}
		else
		{
			name = noun;
		}

		// Half of the names get a sequel number of 2, 3 or 4, since the int max is exclusive.
		if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
		{
			name += " " + UnityEngine.Random.Range(2, 5);
		}
		return name;
	}

	protected override string SpeechBubbleText()
	{
		return "1337";
	}

	protected override int GetDefaultWeight()
	{
		return 1;
	}


}
