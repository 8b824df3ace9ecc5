/*
 * Checks how levels are loaded, switched, reloaded and left, by driving the Main scene through
 * Play with frames, key presses and teleports. A level request takes effect only at the next
 * frame, so each test asserts state before and after stepping frames. One test points
 * Application.dataPath at a temporary folder and always restores it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests {

	[Fact]
	public void LevelLoading(){
		Play.load("Main");
		Assert.Equal(3, Game.currentLevel);
		Assert.NotNull(GameObject.Find("Level_3(Clone)"));
		Play.near(0, 1, 0, Play.player.transform.position);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.True(Game.inFocus);

		// No level 7 is loaded: after a frame the game is at level 0, with no error logged, and
		// the player stays at x 40 over ten more frames.
		Game.startLevel(7);
		Play.frames(1);
		Assert.Equal(0, Game.currentLevel);
		Assert.DoesNotContain(Debug.messages, message => message.StartsWith("error"));
		Play.near(40, 1, 0, Play.player.transform.position);
		Play.frames(10);
		Play.near(40, 1, 0, Play.player.transform.position);
	}

	[Fact]
	public void LevelRequests(){
		Play.load("Main");
		Game.startLevel(4);
		// A request for the level that is already loaded does not replace the pending request for
		// 4, and currentLevel changes only when the frame runs.
		Game.startLevel(3);
		Assert.Equal(3, Game.currentLevel);

		Play.frames(1);
		Assert.Equal(4, Game.currentLevel);
		Assert.NotNull(GameObject.Find("Level_4(Clone)"));
		Assert.Null(GameObject.Find("Level_3(Clone)"));
	}

	[Fact]
	public void HotSwap(){
		string dataPath = Application.dataPath;
		// A temporary data folder holds an empty Level_3.fbx whose write time can be moved
		// forward; the finally block puts the original path back for the other tests.
		Application.dataPath = Directory.CreateTempSubdirectory().FullName;
		string file = Path.Combine(Application.dataPath, "Resources/Levels/Level_3.fbx");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, "");
		try {
			Play.load("Main");
			Play.teleport(2, 1, 2);
			Play.frames(30);
			GameObject level = GameObject.Find("Level_3(Clone)");

			// Pushing the file's time a minute ahead makes the level reload: the old instance is
			// destroyed and a new one exists, while the player keeps its position.
			File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));
			Play.frames(30);
			Assert.False(level);
			Assert.NotNull(GameObject.Find("Level_3(Clone)"));
			Play.near(2, 1, 2, Play.player.transform.position);
		} finally {
			Application.dataPath = dataPath;
		}
	}

	[Fact]
	public void Restart(){
		Play.load("Main");
		Play.split();
		Play.frames(1, "Fire1");
		Play.frames(50);
		MovingPlatform lift = Play.find<MovingPlatform>("lift");
		Assert.True(lift.transform.position.y > 1);

		Game.restartLevel();
		// Restarting puts the lift back at its start at once, without waiting for a frame.
		Play.near(6, 0.25f, 10, lift.transform.position);
		Play.frames(1, "Fire1");
		Assert.Contains("zap", Play.sounds);

		GameObject character = GameObject.Find("Character");
		// Pressing R reloads the scene, so the old character counts as destroyed.
		Play.frames(1, "R");
		Assert.False(character);

		character = GameObject.Find("Character");
		Play.teleport(-3, 1, 0);
		Play.frames(3, "Horizontal=-1");
		Assert.False(character);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void Exits(){
		Play.load("Main");
		Play.teleport(0, 1, -4);
		Play.frames(2);
		Assert.Equal(4, Game.LEVEL_ID);
		Assert.Equal(4, Game.currentLevel);

		// The first teleport reaches the exit to level 4; the second, in that level, leads to the
		// end screen.
		Play.teleport(-60, -1.5f, -4);
		Play.frames(2);
		Assert.Equal("EndScreen", Application.loadedLevelName);
	}

	[Fact]
	public void CursorFocus(){
		Play.load("Main");
		Application.isEditor = true;
		Play.frames(1, "Escape");
		Assert.False(Game.inFocus);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		// While out of focus the cursor is free and movement is ignored: ten frames forward leave
		// the player at its start.
		Play.frames(10, "Vertical=1");
		Play.near(0, 1, 0, Play.player.transform.position);

		// A click takes the focus back, locks and hides the cursor, and movement works again.
		Play.frames(1, "Mouse0");
		Assert.True(Game.inFocus);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
		Play.frames(10, "Vertical=1");
		Assert.True(Play.player.transform.position.z > 0.5f);
	}
}
