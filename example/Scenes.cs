/*
 * Registers a build action for each of three scenes and one prefab for each of three level paths.
 * SceneManager.LoadPending runs a scene action inside Engine.Build, so no component's Awake runs
 * until the whole action has set every field. The level builders run once, here at registration,
 * under Engine.MakePrefab, so their objects stay dormant until the game instantiates them. Every
 * object comes from make, which parents and places it; box adds a sized BoxCollider; target,
 * platform and plate add the puzzle components on top of box.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the scenes and level prefabs that the game's code loads, as the editor's scene files would
/// hold them: "MainMenu", "Main" and "EndScreen", and Resources "Levels/Level_0" (where a level number
/// with no prefab falls back), "Levels/Level_3" and "Levels/Level_4".
/// </summary>
public static class Scenes {

	/// <summary>
	/// These index Program's colorNames when the status line is printed: 1 is green, 2 blue, 3
	/// cyan.
	/// </summary>
	const int COLOR_GREEN = 1;
	const int COLOR_BLUE = 2;
	const int COLOR_CYAN = 3;

	public static void register(){
		SceneManager.Register("MainMenu", () => { make("MainMenu").AddComponent<MainMenu>(); make("GameCursor").AddComponent<GameCursor>(); });
		SceneManager.Register("EndScreen", () => { make("EndScreen").AddComponent<EndScreenScript>(); make("GameCursor").AddComponent<GameCursor>(); });
		SceneManager.Register("Main", buildMain);
		// Each prefab is built once, here, so every Resources.Load of a path returns this same
		// dormant object.
		Resources.Register("Levels/Level_0", Engine.MakePrefab(level0));
		Resources.Register("Levels/Level_3", Engine.MakePrefab(level3));
		Resources.Register("Levels/Level_4", Engine.MakePrefab(level4));
	}

	static GameObject make(string name, GameObject parent = null, Vector3 position = default(Vector3)){
		GameObject gameObject = new GameObject(name);
		if(parent != null){ gameObject.transform.SetParent(parent.transform); }
		// The position is local, so a child of a level root is placed relative to that root; with
		// no parent it is the world position.
		gameObject.transform.localPosition = position;
		return gameObject;
	}

	static GameObject box(string name, GameObject parent, Vector3 position, Vector3 size){
		GameObject gameObject = make(name, parent, position);
		gameObject.AddComponent<BoxCollider>().size = size;
		return gameObject;
	}

	static AudioManager.Sound sound(string clipName){
		// The clip's length is 44100 samples over 44100 Hz, one second, so an AudioSource playing
		// it stops reporting isPlaying one second after Play.
		return new AudioManager.Sound{ clip = AudioClip.Create(clipName, 44100, 1, 44100, false) };
	}

	static void buildMain(){
		GameObject character = make("Character");
		FPSInputController fps = character.AddComponent<FPSInputController>();
		character.AddComponent<CollisionRule>();
		fps.cameraRoot = make("cameraRoot", character, new Vector3(0, 0.8f, 0));
		fps.playerCamera = make("playerCamera", fps.cameraRoot);
		fps.playerCamera.AddComponent<Camera>();
		fps.playerCamera.tag = "MainCamera";

		// The loop writes slots 0 to 2, so the FPSInputController must already hold splitCameras
		// and splitGhosts arrays of at least three entries, or the assignment throws.
		for(int i = 0; i < 3; ++i){
			fps.splitCameras[i] = make("splitCamera" + i);
			fps.splitCameras[i].AddComponent<Camera>();
			fps.splitCameras[i].AddComponent<ScreenOverlay>();
			fps.splitGhosts[i] = make("ghost" + i);
			fps.splitGhosts[i].layer = 8;
			fps.splitGhosts[i].AddComponent<CapsuleCollider>();
			make("ghostBody" + i, fps.splitGhosts[i]).AddComponent<SkinnedMeshRenderer>();
		}

		// KillTrail is built dormant, as a prefab for the controller to instantiate.
		fps.trail = Engine.MakePrefab(() => make("KillTrail"));

		GameObject game = make("Game");
		// Setting the field straight after AddComponent is enough, because Engine.Build holds back
		// Awake until buildMain returns.
		game.AddComponent<Game>().character = character;
		game.AddComponent<GameManager>();

		AudioManager audio = make("AudioManager").AddComponent<AudioManager>();
		// Only these four names are exposed; SetFloat on any other name returns false and GetFloat
		// finds nothing.
		audio.masterMixer = new AudioMixer("MusicVolume", "SoundsVolume", "VoicesVolume", "MasterVolume");
		audio.musicGroup = new AudioMixerGroup();
		audio.soundsGroup = new AudioMixerGroup();
		audio.voicesGroup = new AudioMixerGroup();
		// Volume falls from 1 to 0.2 at the midpoint and rises back to 1; for example,
		// Evaluate(0.25) lerps 1 towards 0.2 by half, giving 0.6.
		audio.defaultVolumeDimCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0.2f), new Keyframe(1, 1));
		audio._musicTrack = sound("music");

		// Every Sounds entry gets a blank clip named after it; shoot gets two.
		foreach(FieldInfo field in typeof(AudioManager.Sounds).GetFields()){
			// An array field gets clips with the suffixes 1 and 2 (shoot1 and shoot2), and these
			// are the names Program lists under sounds; _sounds must already be an object, or
			// SetValue throws.
			field.SetValue(audio._sounds, field.FieldType.IsArray ? (object)new[]{ sound(field.Name + "1"), sound(field.Name + "2") } : sound(field.Name));
		}

		make("Hud").AddComponent<Hud>().fps = character;
		make("GameCursor").AddComponent<GameCursor>();
	}

	static void target(GameObject level, Vector3 position, int colorId, string activates){
		GameObject gameObject = box("target", level, position, Vector3.one);
		Target target = gameObject.AddComponent<Target>();
		target.colorId = colorId;
		// A target activates exactly one named object.
		target.activateTargets = new[]{ activates };
		target.particles = gameObject.AddComponent<ParticleSystem>();
		target.audioSource = gameObject.AddComponent<AudioSource>();
		target.audioSource.clip = AudioClip.Create("zap", 44100, 1, 44100, false);
	}

	static void platform(GameObject level, string name, Vector3 from, Vector3 to){
		GameObject gameObject = box(name, level, from, new Vector3(3, 0.5f, 3));
		// A single waypoint: the platform travels from its start to the target position over a
		// duration of 2.
		gameObject.AddComponent<MovingPlatform>().waypoints = new[]{ new MovingPlatform.Waypoint{ position = to, rotation = Quaternion.identity, duration = 2 } };
		gameObject.AddComponent<OnActivateSound>().clipName = "doorUp";
	}

	static void plate(GameObject level, string name, Vector3 position, int colorId, params string[] activates){
		GameObject gameObject = box(name, level, position, new Vector3(2, 0.5f, 2));
		// As a trigger, the plate's CollisionRule records OnTriggerEnter and OnTriggerExit pairs
		// rather than controller hits.
		gameObject.GetComponent<BoxCollider>().isTrigger = true;
		gameObject.AddComponent<CollisionRule>().isPressurePlate = true;
		PressurePlate plate = gameObject.AddComponent<PressurePlate>();
		plate.colorId = colorId;
		// This can be empty, as it is for the exit plates.
		plate.activateTargets = activates;
		plate.particles = gameObject.AddComponent<ParticleSystem>();
		plate.audioSource = gameObject.AddComponent<AudioSource>();
	}

	static GameObject level0(){
		GameObject level = make("Level_0");
		// The floor is 1 thick at y -0.5, so its top is at y 0 and the spawn point stands 1 above
		// it.
		box("floor", level, new Vector3(40, -0.5f, 0), new Vector3(10, 1, 10));
		make("SpawnPoint", level, new Vector3(40, 1, 0)).tag = "SpawnPoint";
		return level;
	}

	// Spawn at the origin facing +z: the blue target ahead, the cyan plate to the right, the kill
	// collider to the left, the exit behind.
	static GameObject level3(){
		GameObject level = make("Level_3");
		box("floor", level, new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
		make("SpawnPoint", level, new Vector3(0, 1, 0)).tag = "SpawnPoint";
		target(level, new Vector3(0, 1.8f, 10), COLOR_BLUE, "lift");
		// The lift's 0.5-thick box at y 0.25 rests on the floor top at 0, then rises to y 3.
		platform(level, "lift", new Vector3(6, 0.25f, 10), new Vector3(6, 3, 10));
		plate(level, "plate", new Vector3(4, 0, 0), COLOR_CYAN, "bridge");
		// The bridge slides along z, from -6 to 0.
		platform(level, "bridge", new Vector3(8, 0.25f, -6), new Vector3(8, 0.25f, 0));
		GameObject greenWall = box("greenWall", level, new Vector3(-8, 1, 5), new Vector3(1, 2, 4));
		greenWall.AddComponent<MeshRenderer>();
		greenWall.AddComponent<ColorSolid>().colorId = COLOR_GREEN;
		box("blueWall", level, new Vector3(-12, 1, 5), new Vector3(1, 2, 4)).AddComponent<ColorToggle>().colorId = COLOR_BLUE;
		// This is a solid 1-unit box, not a trigger, so the character meets it as a controller
		// hit.
		box("killCollider", level, new Vector3(-4, 0.5f, 0), Vector3.one).AddComponent<CollisionRule>().canKill = true;
		plate(level, "level1Exit", new Vector3(0, 0, -4), COLOR_CYAN);
		return level;
	}

	// Level 4 is entered facing -z, near the point where "rud" puts its red bot.
	static GameObject level4(){
		GameObject level = make("Level_4");
		// The floor's top is at -3 + 0.5 = -2.5, so the spawn at -1.5 is 1 above it, and rud's
		// 0.5-thick box at -2.25 rests on it before rising to 0.
		box("floor", level, new Vector3(-60, -3, -10), new Vector3(40, 1, 40));
		make("SpawnPoint", level, new Vector3(-60, -1.5f, -8)).tag = "SpawnPoint";
		target(level, new Vector3(-60, -0.7f, -18), COLOR_BLUE, "rud");
		platform(level, "rud", new Vector3(-54, -2.25f, -18), new Vector3(-54, 0, -18));
		plate(level, "level2Exit", new Vector3(-60, -2.5f, -4), COLOR_CYAN);
		return level;
	}
}
