/*
 * Drives the player controller through walking, looking, jumping, riding a lift, splitting into
 * colour bots, the three-bot cap, the colour mix table, selecting and merging bots, and shooting.
 * Each test loads Main, holds inputs through Play.frames and checks the controller's fields,
 * transforms and sounds. Play.split and Play.faceGhost set up the bot layouts most tests start
 * from.
 */
using UnityEngine;
using Xunit;

public class PlayerTests {

	[Fact]
	public void MoveAndLook(){
		Play.load("Main");
		Play.frames(25, "Vertical=1");
		float full = Play.player.transform.position.z;
		// 25 frames are 0.5 s, so full walking speed is about 6 units per second; holding Walk
		// halves it.
		Assert.Equal(3, full, 0.2);
		Assert.Contains("walk", Play.sounds);

		Play.teleport(0, 1, 0);
		Play.frames(25, "Vertical=1", "Walk");
		Assert.Equal(full / 2, Play.player.transform.position.z, 0.2);

		Play.teleport(0, 1, 0);
		// Mouse X 22.5 turns the body so that forward runs along +x. Mouse Y 100 drives rotationY
		// to its 89 limit, which the camera root shows as 271 degrees, that is −89.
		Play.frames(1, "Mouse X=22.5", "Mouse Y=100");
		Vector3 start = Play.player.transform.position;
		Play.frames(10, "Vertical=1");
		Vector3 moved = Play.player.transform.position - start;
		Assert.True(moved.x > 0.9f && System.Math.Abs(moved.z) < 0.01f);
		Assert.Equal(89, Play.player.rotationY);
		Assert.Equal(271, Play.player.cameraRoot.transform.localEulerAngles.x, 0.01);

		Play.frames(2, "Jump");
		Assert.Contains("jump", Play.sounds);
		Play.frames(5);
		Assert.True(Play.player.transform.position.y > 1.5f);

		// Starts on the lift at (6, 1.6, 10); after 110 frames the lift stands at y 3 with the
		// player about 1.25 above it.
		Play.teleport(6, 1.6f, 10);
		Play.frames(40);
		MovingPlatform lift = Play.find<MovingPlatform>("lift");
		lift.setActive(true);
		Play.frames(110);
		Play.near(6, 3, 10, lift.transform.position);
		Play.frames(20);
		Play.near(6, 4.25f, 10, Play.player.transform.position);
	}

	[Fact]
	public void Split(){
		Play.load("Main");
		Play.split();
		FPSInputController fps = Play.player;
		Assert.Equal(2, fps.splitCount);
		Assert.Equal(1, fps.selectedSplit);
		Assert.Equal(new[]{ 1, 2 }, new[]{ fps.splits[0].colorId, fps.splits[1].colorId });
		Assert.Contains("split", Play.sounds);
		// The two split cameras share the screen side by side, each half wide.
		Assert.Equal(0.5f, fps.splitCameras[1].GetComponent<Camera>().rect.x, 0.001);
		Assert.Equal(0.5f, fps.splitCameras[0].GetComponent<Camera>().rect.width, 0.001);

		Play.frames(1);
		// A second split changes nothing because the selected blue bot, colour 2, has no split:
		// splitColor(2) is null.
		Play.split();
		Assert.Equal(2, fps.splitCount);
	}

	[Fact]
	public void BotLimitOfThree(){
		Play.load("Main");
		FPSInputController fps = Play.player;
		fps.splits[0].colorId = 6;
		Play.split();
		Play.frames(1);
		Play.split();
		Assert.Equal(3, fps.splitCount);

		fps.splits[2].colorId = 6;
		Play.frames(1);
		Play.split();
		fps.addRed();
		Play.frames(10);
		Assert.Equal(3, fps.splitCount);
		Assert.Equal(new[]{ 0, 1, 6 }, new[]{ fps.splits[0].colorId, fps.splits[1].colorId, fps.splits[2].colorId });
	}

	[Fact]
	public void ColoursMixAndSplit(){
		// mergeColor ignores order, and both 0 with 0 and 3 with 0 give 6; splitColor reverses the
		// table and returns null for a colour that does not split.
		Assert.Equal(5, FPSInputController.mergeColor(0, 1));
		Assert.Equal(5, FPSInputController.mergeColor(1, 0));
		Assert.Equal(3, FPSInputController.mergeColor(1, 2));
		Assert.Equal(4, FPSInputController.mergeColor(2, 0));
		Assert.Equal(6, FPSInputController.mergeColor(0, 0));
		Assert.Equal(6, FPSInputController.mergeColor(3, 0));

		Assert.Equal(new[]{ 0, 1 }, FPSInputController.splitColor(5));
		Assert.Equal(new[]{ 2, 1 }, FPSInputController.splitColor(3));
		Assert.Equal(new[]{ 0, 2 }, FPSInputController.splitColor(4));
		Assert.Equal(new[]{ 3, 0 }, FPSInputController.splitColor(6));
		Assert.Null(FPSInputController.splitColor(2));
	}

	[Fact]
	public void Select(){
		Play.load("Main");
		Play.split();
		Play.teleport(2, 1, 2);
		Play.frames(1);
		// Alpha1 moves control to bot 0, which stayed at (0, 1, 0); scrolling up returns to bot 1,
		// left at (2, 1, 2).
		Play.frames(1, "Alpha1");
		Assert.Equal(0, Play.player.selectedSplit);
		Play.near(0, 1, 0, Play.player.transform.position);
		Assert.Contains("botSwitch", Play.sounds);

		Play.frames(1, "Mouse ScrollWheel=1");
		Assert.Equal(1, Play.player.selectedSplit);
		Play.near(2, 1, 2, Play.player.transform.position);
	}

	[Fact]
	public void Merge(){
		Play.load("Main");
		Play.faceGhost();
		Assert.True(Play.player.mergeRay);

		Play.frames(10, "E");
		FPSInputController fps = Play.player;
		Assert.Equal(1, fps.splitCount);
		Assert.Equal(0, fps.selectedSplit);
		Assert.Equal(3, fps.splits[0].colorId);
		Assert.Contains("merge", Play.sounds);

		// Of three bots, merging the first two moves the third into the second slot.
		Play.load("Main");
		fps = Play.player;
		fps.splits[0].colorId = 6;
		Play.split();
		Play.frames(1);
		Play.split();
		Play.teleport(10, 1, 0);
		Play.frames(2);
		Play.frames(1, "Alpha2");
		Play.teleport(0, 1, 3, 180);
		Play.frames(3);
		Play.frames(10, "E");
		Assert.Equal(2, fps.splitCount);
		Assert.Equal(new[]{ 5, 2 }, new[]{ fps.splits[0].colorId, fps.splits[1].colorId });
		Assert.True(fps.splitGhosts[1].activeInHierarchy && !fps.splitGhosts[2].activeInHierarchy);
		// The second ghost that remains is the one that stood at x 10.
		Assert.Equal(10, fps.splitGhosts[1].transform.position.x, 0.01);

		// A first hit on the merge layers that is no ghost merges nothing.
		GameObject wall = new GameObject();
		// The merge ray hits layer 9, and the wall at z 1 stands between the player and the ghost
		// near z 0.
		wall.layer = 9;
		wall.AddComponent<BoxCollider>();
		wall.transform.position = new Vector3(0, 1.8f, 1);
		Play.frames(1);
		Play.frames(2, "E");
		Assert.True(fps.mergeRay);
		Assert.Equal(2, fps.splitCount);
	}

	[Fact]
	public void Shoot(){
		Play.load("Main");
		Play.split();
		Play.frames(1, "Fire1");
		Assert.Equal(new[]{ "doorUp", "zap" }, Play.sounds.GetRange(0, 2));
		Assert.Contains(Play.sounds[2], new[]{ "shoot1", "shoot2" });
		Assert.True(Play.find<Target>("target").particles.isPlaying);
		Assert.NotNull(GameObject.Find("KillTrail(Clone)"));

		Play.frames(1);
		Play.frames(1, "Fire1");
		// The second shot makes no zap. Within 110 frames the lift reaches (6, 3, 10) and the
		// trail is gone.
		Assert.DoesNotContain("zap", Play.sounds);
		Play.frames(110);
		Play.near(6, 3, 10, GameObject.Find("lift").transform.position);
		Assert.Null(GameObject.Find("KillTrail(Clone)"));
	}
}
