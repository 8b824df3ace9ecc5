/*
 * Checks the start and end screens and the in-game HUD through GUI.drawn, the record of each
 * texture or label drawn, and through button calls made inside OnGUI. Clicks move between scenes
 * by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests {

	/// <summary>
	/// Records whether each screen's button call reported a press in any OnGUI pass; |= keeps a
	/// true once it is seen.
	/// </summary>
	class ButtonProbe : MonoBehaviour {
		public bool hud, start, end;

		void OnGUI(){
			hud |= HudPsd.button_signRed();
			start |= StartScreen1.button_background();
			end |= global::EndScreen.button_background();
		}
	}

	static IEnumerable<string> textures(){ return GUI.drawn.Where(d => d.texture != null).Select(d => d.texture); }

	static IEnumerable<string> labels(){ return GUI.drawn.Where(d => d.text != null).Select(d => d.text); }

	[Fact]
	public void StartScreen(){
		Play.load("MainMenu");
		GUI.Drawing art = Assert.Single(GUI.drawn);
		Assert.Equal("background", art.texture);
		Assert.Equal(1280, art.rect.width, 0.01);
		Assert.Equal(720, art.rect.height, 0.01);

		Play.frames(1, "Mouse0");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(3, Game.LEVEL_ID);
	}

	[Fact]
	public void EndScreen(){
		Play.load("EndScreen");
		Assert.Equal("background", Assert.Single(GUI.drawn).texture);

		Play.frames(1, "Mouse0");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void Hud(){
		Play.load("Main");
		Assert.Equal(new[]{ "crosshair", "numberSelected", "signCyan" }, textures());
		Assert.Contains(labels(), label => label.Contains("[Q] Split Color Bot"));

		Play.faceGhost();
		// faceGhost leaves two slots with the second selected, and the crosshair switches to its
		// active form as the merge ray hits.
		Assert.Equal(new[]{ "crosshairActive", "number", "signGreen", "numberSelected", "signBlue" }, textures());
		Assert.Contains(labels(), label => label.Contains(">1<"));
		Assert.Contains(labels(), label => label.Contains("[E] Mix Color Bots"));
		Assert.DoesNotContain(labels(), label => label.Contains("[Q]"));

		ButtonProbe probe = new GameObject().AddComponent<ButtonProbe>();
		// A click at (100, 600) presses both screen backgrounds but not the HUD sign, which
		// answers only at (520, 626) with Fire1 held.
		Input.mousePosition = new Vector3(100, 600, 0);
		Play.frames(1, "Fire1");
		Assert.False(probe.hud);
		Assert.True(probe.start && probe.end);

		Input.mousePosition = new Vector3(520, 626, 0);
		Play.frames(1);
		Assert.False(probe.hud);
		Play.frames(1, "Fire1");
		Assert.True(probe.hud);
	}
}
