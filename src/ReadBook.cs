/*
 * Reading where the child stands raises humanity by 2 to 11, and the log line uses a random line
 * from talk.txt as the book.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReadBook : ConsumeMedia
{
	public ReadBook(Child child) : base(child){ }

	protected override int GetDefaultWeight()
	{
		return 1;
	}

	protected override int HumanityMin()
	{
		return 2;
	}

	protected override int HumanityMax()
	{
		return 12;
	}

	protected override string GetHistoryString(int delta)
	{
		string book = Util.getRandomLine(Localizer.GetChildData("talk.txt"));
		// The delta is inserted as plain text, with no coloring.
		return Localizer.LookUp("read_book_log", new List<string>() { book, delta.ToString() });
	}

	protected override string SpeechBubbleText()
	{
		return "hmm";
	}

}
