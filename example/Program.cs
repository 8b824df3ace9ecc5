using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Plays Unity's part: registers the scenes, loads "MainMenu", then runs the frames that each line of
/// standard input asks for and prints what they show. A line names what is held in its frames: key
/// names (Q, E, R, Alpha1, Escape), buttons (Fire1, Jump, Walk), mouse buttons (Mouse0), axes as
/// name=value (Horizontal=1, "Mouse X"=45 is written Mouse_X=45), the mouse as mouse=x,y in screen
/// pixels from the bottom left, and *N to run N frames instead of one.
/// </summary>
public static class Program {

	const float frameLength = 0.02f;
	static readonly string[] colorNames = { "red", "green", "blue", "cyan", "magenta", "yellow", "white" };

	public static void Main(){
		Screen.width = 1280;
		Screen.height = 720;
		Scenes.register();
		Application.LoadLevel("MainMenu");
		run(2);

		string line;
		while((line = Console.ReadLine()) != null){
			Input.held.Clear();
			Input.axes.Clear();
			int frames = 1;

			foreach(string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)){
				string[] parts = word.Replace('_', ' ').Split('=', ',');
				if(word.StartsWith("*")){ frames = int.Parse(word.Substring(1)); }
				else if(parts[0] == "mouse"){ Input.mousePosition = new Vector3(number(parts[1]), number(parts[2]), 0); }
				else if(parts.Length == 2){ Input.axes[parts[0]] = number(parts[1]); }
				else{ Input.held.Add(word); }
			}

			run(frames);
		}
	}

	static float number(string text){
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// Runs the frames, then prints one status line and what the game logged.
	static void run(int frames){
		List<string> sounds = new List<string>();

		for(int i = 0; i < frames; ++i){
			Engine.RunFrame(frameLength);
			sounds.AddRange(AudioSource.played);
		}

		string status = "scene=" + Application.loadedLevelName;
		GameObject character = GameObject.Find("Character");

		if(character){
			FPSInputController fps = character.GetComponent<FPSInputController>();
			Vector3 p = character.transform.position;
			status += string.Format(CultureInfo.InvariantCulture, " level={0} pos=({1:0.00}, {2:0.00}, {3:0.00}) bots={4} selected={5} [{6}]",
				Game.currentLevel, p.x, p.y, p.z, fps.splitCount, fps.selectedSplit + 1, string.Join(" ", fps.splits.Take(fps.splitCount).Select(s => colorNames[s.colorId])));
		}

		status += " | gui: " + string.Join(", ", GUI.drawn.Select(d => d.texture ?? "\"" + Regex.Replace(d.text, "<[^>]*>", "") + "\""));
		Console.WriteLine(status + " | sounds: " + string.Join(", ", sounds));

		foreach(string message in Debug.messages){ Console.WriteLine("  log: " + message); }
		Debug.messages.Clear();
	}
}
