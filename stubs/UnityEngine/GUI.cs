// Stand-in for Unity 4's 2D elements and renderers: GUIElement, GUITexture, GUIText, the IMGUI text
// field, textures, materials, renderers and the camera. Nothing is drawn, and a GUITexture's screen
// rect comes from its transform.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public virtual int width { get { return m_width; } }
		public virtual int height { get { return m_height; } }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(m_pixels, (y + j) * m_width + x, block, j * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }

		public void Apply() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material[] sharedMaterials;
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
	}

	public class GUIElement : Behaviour
	{
		/// <summary>The element's rect in screen pixels, y up from the bottom.</summary>
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(p.x * w - s.x * w * 0.5f, p.y * h - s.y * h * 0.5f, s.x * w, s.y * h);
		}

		public bool HitTest(Vector3 screenPosition)
		{
			return GetScreenRect().Contains(screenPosition);
		}
	}

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Material material = new Material();
	}

	public class GUISkin : Object { }

	public class GUIStyle
	{
		internal string m_name;

		public static implicit operator GUIStyle(string name) { return new GUIStyle { m_name = name }; }
	}

	public static class GUI
	{
		/// <summary>Text that the host's `type` command enters into the next text field.</summary>
		public static string TypedText;

		public static GUISkin skin { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static int depth { get; set; }

		/// <summary>The text field drawn in the frame DrawnFrame, for the host's show: its place and text.</summary>
		public static Rect DrawnRect;
		public static string DrawnText;
		public static int DrawnFrame = -1;

		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
		{
			if (TypedText != null)
			{
				text = TypedText;
				TypedText = null;
			}
			text = text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
			DrawnRect = position;
			DrawnText = text;
			DrawnFrame = Player.Frame;
			return text;
		}
	}
}
