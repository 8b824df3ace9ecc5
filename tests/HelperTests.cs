using System;
using Object = UnityEngine.Object;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

public class HelperTests {

	/// <summary>
	/// Keeps the Transform sent by a SetTarget message, so the test can see which object
	/// PlaceTargetWithMouse named as the target.
	/// </summary>
	class TargetReceiver : MonoBehaviour {
		public Transform target;

		void SetTarget(Transform target){ this.target = target; }
	}

	// Made inactive, filled in, then activated, so that it comes alive with its fields set as in a scene.
	static T place<T>(Action<T> fill) where T : Component {
		GameObject gameObject = new GameObject();
		gameObject.SetActive(false);
		T component = gameObject.AddComponent<T>();
		fill(component);
		// Going from inactive to active wakes every component on the object and its children, so
		// Awake and Start see the fields that fill set.
		gameObject.SetActive(true);
		return component;
	}

	[Fact]
	public void MenuAndSampleSceneHelpers(){
		Play.load("Empty");
		GameObject[] objects = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
		CameraSwitch cameraSwitch = place<CameraSwitch>(c => { c.objects = objects; c.text = new GameObject().AddComponent<Text>(); });
		Assert.Equal("a", cameraSwitch.text.text);
		cameraSwitch.NextCamera();
		Assert.Equal("b", cameraSwitch.text.text);
		// After one switch only the second object is active, and the label shows its name.
		Assert.Equal(new[]{ false, true, false }, Array.ConvertAll(objects, o => o.activeInHierarchy));
		cameraSwitch.NextCamera();
		// From index 1, two more switches go to 2 and then wrap round to 0 of the three objects.
		cameraSwitch.NextCamera();
		Assert.Equal("a", cameraSwitch.text.text);

		GameObject eventSystem = Engine.MakePrefab(() => new GameObject("EventSystem"));
		eventSystem.AddComponent<EventSystem>();
		place<EventSystemChecker>(c => c.eventSystem = eventSystem);
		place<MenuSceneLoader>(c => c.menuUI = Engine.MakePrefab(() => new GameObject("MenuUI")));
		Assert.NotNull(GameObject.Find("MenuUI(Clone)"));
		// The EventSystem prefab only counts once a frame has run; after three frames there must
		// still be exactly one, so the checker makes no second copy.
		Assert.Null(Object.FindObjectOfType<EventSystem>());
		Play.frames(1);
		Assert.NotNull(Object.FindObjectOfType<EventSystem>());
		Play.frames(2);
		Assert.Single(Object.FindObjectsOfType(typeof(EventSystem)));

		Camera camera = place<Camera>(c => c.gameObject.tag = "MainCamera");
		camera.transform.position = new Vector3(0, 5, 0);
		// The camera sits 5 above the origin with a pitch of 90 degrees, so its forward points
		// straight down at the flat box below; the Mouse0 frame then places the target from that
		// ray.
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		new GameObject().AddComponent<BoxCollider>().size = new Vector3(10, 0, 10);
		TargetReceiver receiver = new GameObject().AddComponent<TargetReceiver>();
		PlaceTargetWithMouse placer = place<PlaceTargetWithMouse>(c => c.setTargetOn = receiver.gameObject);
		Input.mousePosition = new Vector3(640, 360, 0);
		Play.frames(1, "Mouse0");
		Play.near(0, 1.5f, 0, placer.transform.position);
		Assert.Same(placer.transform, receiver.target);

		place<LevelReset>(c => { }).OnPointerClick(new PointerEventData());
		Play.frames(1);
		// Once a frame has passed, the click has reloaded the scene, so the receiver counts as
		// destroyed.
		Assert.False(receiver);
		Assert.Equal("Empty", Application.loadedLevelName);

		PauseMenu menu = null;
		SceneAndURLLoader loader = place<SceneAndURLLoader>(c => {
			GameObject child = new GameObject();
			child.transform.SetParent(c.transform);
			menu = child.AddComponent<PauseMenu>();
			menu.menuOn = true;
		});
		// Console.Out is swapped only around LoadURL, so the check sees just the URL that it
		// wrote.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		loader.LoadURL("http://localhost/");
		Console.SetOut(console);
		Assert.Contains("http://localhost/", output.ToString());
		loader.SceneLoad("EndScreen");
		// The child's PauseMenu is closed at once, but the new scene is loaded only after a frame.
		Assert.False(menu.menuOn);
		Play.frames(1);
		Assert.Equal("EndScreen", Application.loadedLevelName);
	}

	/// <summary>
	/// Counts RestartLevelCallback messages, to show that each object gets one.
	/// </summary>
	class RestartProbe : MonoBehaviour {
		public int restarts;

		void RestartLevelCallback(){ ++restarts; }
	}

	[Fact]
	public void UnityUtilsHelpers(){
		Play.load("Empty");
		Debug.messages.Clear();
		Assert.True(UnityUtils.checkQualityLevelAtLeast("Medium"));
		Assert.False(UnityUtils.checkQualityLevelAtLeast("Ultra"));
		Assert.Empty(Debug.messages);
		// An unknown quality name gives true and logs one error, while known names log nothing.
		Assert.True(UnityUtils.checkQualityLevelAtLeast("Best"));
		Assert.Equal("error: Quality level doesn't exist!", Assert.Single(Debug.messages));

		Assert.Equal(HideFlags.HideAndDontSave, UnityUtils.createMaterial(null).hideFlags);

		// Halfway: x 0 to 10 gives 5, y 0 to 20 gives 10, width 10 to 30 gives 20, height 10 to 40
		// gives 25.
		Rect rect = UnityUtils.LerpRect(new Rect(0, 0, 10, 10), new Rect(10, 20, 30, 40), 0.5f);
		Assert.Equal(new[]{ 5f, 10f, 20f, 25f }, new[]{ rect.x, rect.y, rect.width, rect.height });

		RestartProbe root = new GameObject().AddComponent<RestartProbe>();
		RestartProbe child = new GameObject().AddComponent<RestartProbe>();
		child.transform.SetParent(root.transform);
		// The child sits under the root, yet each one counts exactly one call, so a broadcast to
		// all reaches no object twice.
		UnityUtils.BroadcastAll("RestartLevelCallback", null);
		Assert.Equal(new[]{ 1, 1 }, new[]{ root.restarts, child.restarts });

		// In standard Base64, three '?' bytes end in '/', so the expected '-' shows that this
		// encoding swaps that character.
		Assert.Equal("Pz8-", UnityUtils.Base64SeumEncode("???"));
		Assert.Equal("???", UnityUtils.Base64SeumDecode("Pz8-"));
	}
}
