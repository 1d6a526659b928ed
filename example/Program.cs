// Stand-in for Unity's host: it loads the registered scenes, runs the frames and turns typed
// commands into presses of the on-screen buttons, then prints what the screen shows.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const float FrameLength = 1 / 30f;

	public static void Main()
	{
		Scenes.Register();
		Engine.Load(0);
		Console.Write(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Do(line);
			Console.Write(Screen());
		}
	}

	// A button's name presses it; "wait S" lets S seconds pass; "load N" loads scene N.
	public static void Do(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float number = 0;
		if (words.Length == 0) return;
		if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
		{
			if (words[0] == "wait") Wait(number);
			else if (words[0] == "load")
			{
				// The new scene starts on its first frame.
				Engine.Load((int)number);
				Engine.Frame(FrameLength);
			}
			return;
		}
		GameObject button = GameObject.Find(words[0]);
		if (!button || button.GetComponent<Button>() == null)
		{
			Console.WriteLine(words[0] + " is not on screen");
			return;
		}
		// A press takes a frame, as a tap on the screen does.
		GameObject.Find("GameManager").SendMessage(words[0]);
		Engine.Frame(FrameLength);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / FrameLength); i++) Engine.Frame(FrameLength);
	}

	// The screens that are up, with their texts, sliders and buttons.
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		foreach (Transform panel in GameObject.Find("Canvas").transform)
		{
			if (!panel.gameObject.activeInHierarchy) continue;
			screen.Append(panel.name + ":");
			Describe(panel, screen);
			screen.AppendLine();
		}
		return screen.ToString();
	}

	static void Describe(Transform parent, StringBuilder screen)
	{
		foreach (Transform part in parent)
		{
			if (!part.gameObject.activeInHierarchy) continue;
			Text text = part.GetComponent<Text>();
			if (text != null && text.text != "") screen.Append(" \"" + text.text + "\"" + (text.color.Equals(Color.white) ? "" : " " + text.color));
			if (part.GetComponent<Slider>() != null) screen.Append(" " + part.name + "=" + part.GetComponent<Slider>().value.ToString("0.00", CultureInfo.InvariantCulture));
			if (part.GetComponent<Button>() != null) screen.Append(" [" + part.name + "]");
			Describe(part, screen);
		}
	}
}
