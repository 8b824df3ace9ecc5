// Stand-in for the Unity engine's rendering side. Nothing is drawn: textures are names, renderers and
// cameras keep their settings, and GUI keeps a list of what the last frame drew for the host to show.
// Leaves out meshes, shaders' work, lighting and GUI layout.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Shader : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;

		public Material(Shader shader) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] list = { new Material(null) };

		public Material material { get { return list[0]; } }

		// A copy of the array, as in Unity: a change shows only once the array is assigned back.
		public Material[] sharedMaterials { get { return (Material[])list.Clone(); } set { list = (Material[])value.Clone(); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		const float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main { get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).gameObject.tag == "MainCamera"); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		/// <summary>
		/// One texture or label drawn, its rect in screen pixels after GUI.matrix.
		/// </summary>
		public struct Drawing
		{
			public Rect rect;
			public string texture, text;
			public Color color;
		}

		/// <summary>
		/// What the last frame's OnGUI calls drew, in order.
		/// </summary>
		public static readonly List<Drawing> drawn = new List<Drawing>();
		public static Color color = new Color(1, 1, 1, 1);
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static readonly GUISkin skin = new GUISkin();

		public static void DrawTexture(Rect position, Texture image) { record(position, image ? image.name : null, null); }

		public static void Label(Rect position, string text) { record(position, null, text); }

		static void record(Rect r, string texture, string text)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0));
			drawn.Add(new Drawing { rect = new Rect(a.x, a.y, b.x - a.x, b.y - a.y), texture = texture, text = text, color = color });
		}
	}
}
