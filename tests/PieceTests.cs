/*
 * Exercises the level pieces (pressure plates, targets, gates, moving platforms, colour walls,
 * kill trails, texture scrolling and the cursor) by loading a scene through Play, running frames
 * of 0.02 s with input held, and checking positions, component states and recorded sound names.
 * Play.frames clears Play.sounds, so each sound check covers only the frames of the call just
 * before it.
 */
using UnityEngine;
using Xunit;

public class PieceTests {

	/// <summary>
	/// Counts each OnLoopDirectionChange message its object receives; it is attached to the
	/// bouncing platform below to count its turns.
	/// </summary>
	class TurnCounter : MonoBehaviour {
		public int turns;

		void OnLoopDirectionChange(){ ++turns; }
	}

	[Fact]
	public void PressurePlates(){
		Play.load("Main");
		Play.teleport(4, 1, 0);
		Play.frames(2);
		Assert.Equal(new[]{ "doorUp", "plateUp" }, Play.sounds);
		Assert.True(Play.find<PressurePlate>("plate").particles.isPlaying);

		Play.teleport(0, 1, 0);
		Play.frames(2);
		Assert.Equal(new[]{ "plateDown" }, Play.sounds);

		// A bot switched away from holds the plate; one that splits on it releases it on walking off.
		Play.load("Main");
		Play.player.splits[0].colorId = 6;
		Play.split();
		Play.teleport(4, 1, 0);
		Play.frames(2);
		// Switching to bot 1 leaves bot 2 on the plate, so no plateDown is heard.
		Play.frames(2, "Alpha1");
		Assert.DoesNotContain("plateDown", Play.sounds);
		Play.frames(2, "Alpha2");
		Play.split();
		Play.teleport(0, 1, 0);
		Play.frames(2);
		Assert.Equal(new[]{ "plateDown" }, Play.sounds);
	}

	[Fact]
	public void TargetsAndPlatesIgnoreAnotherColourAndARepeat(){
		Play.load("Main");
		Target target = Play.find<Target>("target");
		PressurePlate plate = Play.find<PressurePlate>("plate");
		// Cleared so that only the sounds of the calls below are compared, with no frames run
		// between them.
		AudioSource.played.Clear();
		// Colour 0 on either piece gives no sound, nor does a colour 3 deactivate on a plate that
		// was never activated in 3; the target answers colour 2 and the plate colour 3.
		target.activate(0);
		plate.activate(0);
		plate.deactivate(3);
		Assert.Empty(AudioSource.played);

		target.activate(2);
		target.activate(2);
		plate.activate(3);
		plate.activate(3);
		plate.deactivate(0);
		plate.deactivate(3);
		Assert.Equal(new[]{ "doorUp", "zap", "doorUp", "plateUp", "plateDown" }, AudioSource.played);
	}

	[Fact]
	public void MovingPlatforms(){
		Play.load("Main", 4);
		Play.find<MovingPlatform>("rud").setActive(true);
		Play.frames(10);
		FPSInputController fps = Play.player;
		Assert.Equal(2, fps.splitCount);
		Assert.Equal(1, fps.selectedSplit);
		Assert.Equal(0, fps.splits[1].colorId);
		Play.near(-60.36f, -1.5f, -12.95f, fps.transform.position);
	}

	/// <summary>
	/// Builds a bare platform at the origin with one waypoint at z 10: 0.5 s delay, 1 s of travel
	/// and 1 s of wait.
	/// </summary>
	static MovingPlatform platform(bool loop, bool loopBounce, int triggersRequired){
		MovingPlatform platform = new GameObject().AddComponent<MovingPlatform>();
		platform.waypoints = new[]{ new MovingPlatform.Waypoint{ position = new Vector3(0, 0, 10), rotation = Quaternion.identity, duration = 1, wait = 1 } };
		platform.delay = 0.5f;
		platform.loop = loop;
		platform.loopBounce = loopBounce;
		platform.triggersRequired = triggersRequired;
		return platform;
	}

	[Fact]
	public void PlatformTimingAndTriggers(){
		Play.load("Empty");
		// once gets setActive twice below to meet its two required triggers, while held, with the
		// same requirement, gets it once and stays at z 0.
		MovingPlatform once = platform(false, false, 2), looped = platform(true, false, -1), bouncing = platform(false, true, -1), held = platform(false, false, 2);
		TurnCounter counter = bouncing.gameObject.AddComponent<TurnCounter>();
		// A waypoint that only waits: the platform stands at it through its delay and its wait.
		MovingPlatform paused = platform(false, false, -1);
		paused.waypoints[0].duration = 0;
		paused.delay = 0.1f;
		Play.frames(1);
		once.setActive(true);
		once.setActive(true);
		looped.setActive(true);
		bouncing.setActive(true);
		held.setActive(true);
		paused.setActive(true);

		Play.frames(3);
		Play.near(0, 0, 10, paused.transform.position);
		// After 25 frames (0.5 s) the delay has just run out, so looped is still at z 0.
		Play.frames(22);
		Assert.Equal(0, looped.transform.position.z, 0.01);
		Play.near(0, 0, 10, paused.transform.position);
		// After 138 frames (2.76 s), once and bouncing have had 0.5 s of delay plus 1 s of travel
		// and sit at z 10.
		Play.frames(113);
		Assert.Equal(10, once.transform.position.z, 0.01);
		Assert.Equal(2.6, looped.transform.position.z, 0.3);
		Assert.Equal(10, bouncing.transform.position.z, 0.01);
		Assert.Equal(1, counter.turns);

		Play.frames(62);
		Assert.Equal(10, once.transform.position.z, 0.01);
		Assert.Equal(10, looped.transform.position.z, 0.01);
		Assert.Equal(5, bouncing.transform.position.z, 0.3);
		Assert.Equal(0, held.transform.position.z, 0.01);

		float z = bouncing.transform.position.z;
		// bouncing, heading back near z 5, is expected to reverse and move only 0.05 to 0.15 in 30
		// frames; held loses its one trigger, so a single setActive still leaves it short.
		bouncing.stopAndMoveToPreviousPosition();
		looped.toggle();
		held.deactivate();
		held.setActive(true);
		Play.frames(30);
		Assert.InRange(bouncing.transform.position.z, z + 0.05f, z + 0.15f);
		Assert.Equal(10, looped.transform.position.z, 0.01);
		Assert.Equal(0, held.transform.position.z, 0.01);
	}

	[Fact]
	public void Gate(){
		Play.load("Empty");
		GameObject gameObject = new GameObject();
		Gate gate = gameObject.AddComponent<Gate>();
		gate.collider = gameObject.AddComponent<BoxCollider>();
		gate.renderer = gameObject.AddComponent<MeshRenderer>();
		gate.triggersRequired = 2;
		Play.frames(1);

		// A third activate, undone by one deactivate, closes the gate again, so activations past
		// the two required are not counted.
		gate.activate();
		Play.frames(1);
		Assert.True(gate.collider.enabled);
		gate.activate();
		Play.frames(1);
		Assert.False(gate.collider.enabled || gate.renderer.enabled);
		gate.activate();
		gate.deactivate();
		Play.frames(1);
		Assert.True(gate.collider.enabled && gate.renderer.enabled);
	}

	[Fact]
	public void ColorSolidAndColorToggle(){
		Play.load("Main");
		Play.split();
		GameObject greenWall = GameObject.Find("greenWall"), blueWall = GameObject.Find("blueWall");
		// With blue bot 2 selected, the green wall is off entirely and the blue wall lets the bot
		// through.
		Assert.False(greenWall.GetComponent<BoxCollider>().enabled || greenWall.GetComponent<MeshRenderer>().enabled);
		Assert.False(blueWall.GetComponent<BoxCollider>().enabled);

		Play.frames(2, "Alpha1");
		Assert.True(greenWall.GetComponent<BoxCollider>().enabled && greenWall.GetComponent<MeshRenderer>().enabled);
		Assert.True(blueWall.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void KillTrailForceAnimationAndGameCursor(){
		Play.load("Main");
		GameObject gameObject = new GameObject();
		gameObject.AddComponent<KillTrail>().direction = new Vector3(1, 0, 0);
		gameObject.AddComponent<MeshRenderer>();
		gameObject.AddComponent<ForceAnimation>();
		Input.mousePosition = new Vector3(640, 180, 0);
		Play.frames(10);
		// 6 units in 10 frames of 0.02 s is 30 units per second along direction.
		Assert.Equal(6, gameObject.transform.position.x, 0.01);
		Assert.Equal(Time.time * -0.2f, gameObject.GetComponent<MeshRenderer>().material.mainTextureOffset.y, 0.001);
		// Input on the 1280x720 screen maps to 1920x1080 with y flipped: 640 × 1.5 = 960 and 1080
		// − 180 × 1.5 = 810.
		Play.near(960, 810, 0, GameCursor.position);

		Play.frames(96);
		Assert.False(gameObject);
	}
}
