using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with its scenes and levels, and runs frames with input held.
/// </summary>
static class Play {

	public static readonly List<string> sounds = new List<string>();

	static Play(){
		Scenes.register();
		SceneManager.Register("Empty", () => { });
	}

	public static void load(string scene, int levelId = -1){
		Screen.width = 1280;
		Screen.height = 720;
		Application.isEditor = false;
		Game.LEVEL_ID = levelId;
		Application.LoadLevel(scene);
		frames(2);
	}

	/// <summary>
	/// Runs frames holding keys, buttons and mouse buttons by name, and axes as name=value; keeps the
	/// sounds started and fails on a logged exception.
	/// </summary>
	public static void frames(int count, params string[] held){
		Input.held.Clear();
		Input.axes.Clear();
		foreach(string name in held){
			string[] axis = name.Split('=');
			if(axis.Length == 2){ Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture); }
			else{ Input.held.Add(name); }
		}
		sounds.Clear();
		Debug.messages.Clear();
		for(int i = 0; i < count; ++i){
			Engine.RunFrame(0.02f);
			sounds.AddRange(AudioSource.played);
		}
		Assert.DoesNotContain(Debug.messages, message => message.Contains("Exception"));
	}

	public static FPSInputController player { get { return GameObject.Find("Character").GetComponent<FPSInputController>(); } }

	public static T find<T>(string name){ return GameObject.Find(name).GetComponent<T>(); }

	public static void near(float x, float y, float z, Vector3 actual){
		Assert.True((new Vector3(x, y, z) - actual).magnitude < 0.05f, actual.x + ", " + actual.y + ", " + actual.z);
	}

	public static void teleport(float x, float y, float z, float yaw = 0){
		player.transform.position = new Vector3(x, y, z);
		player.transform.rotation = Quaternion.Euler(0, yaw, 0);
	}

	// Q on the cyan bot: bot 1 green, bot 2 blue and selected, the slots laid out.
	public static void split(){
		frames(10, "Q");
	}

	// Stands 3 units ahead of the first bot's ghost, facing it.
	public static void faceGhost(){
		split();
		teleport(0, 1, 3, 180);
		frames(3);
	}
}
