// Part of the host, the start: stands in for the device's screen, printed as text by `show`.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// What a person sees: the scene, each visible GUITexture, SpriteText and GUIText, and the
	/// text field drawn with GUI.TextArea, from the top of the screen down (a button the game has
	/// moved or resized also gives its place and size), the audio that is playing, and the device
	/// events since the last look.
	/// </summary>
	public static class ScreenText
	{
		/// <summary>The sprite camera's far clip: the game sets it to 1 to hide its sprite text.</summary>
		public static Camera SpriteCamera;

		class Item
		{
			public float x, y;
			public string line;
		}

		public static GUIElement FindElement(string name)
		{
			foreach (GameObject go in Player.Objects)
				if (go.name == name && go.activeInHierarchy)
				{
					GUITexture t = go.GetComponent<GUITexture>();
					if (t != null && t.enabled)
						return t;
				}
			return null;
		}

		/// <summary>The colour of a coloured text; nothing for black or white ones.</summary>
		static string Colour(Color c)
		{
			foreach (string name in new[] { "red", "blue", "yellow", "green", "cyan" })
			{
				Color k = (Color)typeof(Color).GetProperty(name).GetValue(null);
				if (Mathf.Abs(c.r - k.r) + Mathf.Abs(c.g - k.g) + Mathf.Abs(c.b - k.b) < 0.01f)
					return " " + name;
			}
			return string.Empty;
		}

		static string Alpha(float a)
		{
			return a < 0.999f ? " alpha " + a.ToString("0.##", CultureInfo.InvariantCulture) : string.Empty;
		}

		/// <summary>Which way a turned element faces (its forward axis); nothing for an unturned one.</summary>
		static string Facing(Transform t)
		{
			Quaternion q = t.rotation;
			if (Mathf.Abs(q.w) > 0.9999f)
				return string.Empty;
			Vector3 f = q * new Vector3(0f, 0f, 1f);
			return string.Format(CultureInfo.InvariantCulture, " facing ({0}, {1}, {2})", Round(f.x), Round(f.y), Round(f.z));
		}

		static float Round(float v)
		{
			return (float)System.Math.Round(v, 2) + 0f;
		}

		/// <summary>Where a button stands and how large it is (design pixels), once the game has moved or resized it.</summary>
		static string Moved(CUIBase ui)
		{
			if (ui == null || (ui.m_v3Position.Equals(ui.GetBasePosition()) && ui.m_v3Scale.Equals(ui.GetBaseScale())))
				return string.Empty;
			return string.Format(CultureInfo.InvariantCulture, " at {0:0.#},{1:0.#} size {2:0.#}x{3:0.#}", ui.m_v3Position.x, ui.m_v3Position.y, ui.m_v3Scale.x, ui.m_v3Scale.y);
		}

		public static string Show()
		{
			List<Item> items = new List<Item>();
			bool spritesVisible = SpriteCamera == null || !SpriteCamera || SpriteCamera.farClipPlane > 1f;
			foreach (GameObject go in Player.Objects)
			{
				if (!go.activeInHierarchy)
					continue;
				GUITexture tex = go.GetComponent<GUITexture>();
				if (tex != null && tex.enabled && tex.color.a > 0.001f)
				{
					Rect r = tex.GetScreenRect();
					items.Add(new Item { x = r.x, y = r.y + r.height / 2f, line = go.name + " [" + (tex.texture != null ? tex.texture.name : "") + "]" + Facing(go.transform) + Moved(go.GetComponent<CUIBase>()) });
				}
				GUIText text = go.GetComponent<GUIText>();
				if (text != null && text.enabled && text.text.Length > 0)
				{
					Vector3 p = go.transform.position;
					items.Add(new Item { x = p.x * Screen.width, y = p.y * Screen.height, line = go.name + " \"" + text.text + "\"" });
				}
				SpriteText sprite = go.GetComponent<SpriteText>();
				if (spritesVisible && sprite != null && sprite.Color.a > 0.001f && sprite.Text.Length > 0)
				{
					Vector3 p = go.transform.position;
					items.Add(new Item { x = p.x, y = p.y, line = go.name + " \"" + sprite.Text.Replace("\n", "\\n") + "\"" + Colour(sprite.Color) + Alpha(sprite.Color.a) });
				}
			}
			// The text field the game drew with GUI.TextArea in the last frame (IMGUI: y down).
			if (GUI.DrawnFrame == Player.Frame && GUI.DrawnText != null)
				items.Add(new Item { x = GUI.DrawnRect.x, y = Screen.height - GUI.DrawnRect.y - GUI.DrawnRect.height / 2f, line = "TextArea \"" + GUI.DrawnText + "\"" });
			StringBuilder sb = new StringBuilder();
			sb.Append("scene ").Append(Application.loadedLevelName).Append('\n');
			foreach (Item item in items.OrderByDescending(i => (int)i.y).ThenBy(i => i.x))
				sb.Append("  ").Append(item.line).Append('\n');
			foreach (GameObject go in Player.Objects)
			{
				AudioSource audio = go.GetComponent<AudioSource>();
				if (audio != null && go.activeInHierarchy && audio.isPlaying)
					sb.Append("audio ").Append(go.name).Append(": ").Append(audio.clip.name)
						.Append(" volume ").Append(audio.volume.ToString("0.##", CultureInfo.InvariantCulture))
						.Append(audio.loop ? " loop" : "").Append('\n');
			}
			foreach (string e in Device.Events)
				sb.Append("device ").Append(e).Append('\n');
			Device.Events.Clear();
			return sb.ToString();
		}
	}
}
