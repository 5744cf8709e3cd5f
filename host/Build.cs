// Part of the host, the start: helpers with which the scene builders stand in for Unity scene files.
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The host's part of loading a scene: objects made by name, with the inspector fields the
	/// scripts read. Positions of buttons are in the game's design pixels (800x480, y down).
	/// </summary>
	public static class Build
	{
		public static GameObject Obj(string name, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		/// <summary>A blank placeholder for a piece of art.</summary>
		public static Texture2D Art(string name)
		{
			return new Texture2D(64, 64) { name = name };
		}

		/// <summary>A field's array of blank placeholders, named field[i].</summary>
		public static Texture[] Arts(string field, int count)
		{
			Texture[] arts = new Texture[count];
			for (int i = 0; i < count; i++)
				arts[i] = Art(field + "[" + i + "]");
			return arts;
		}

		/// <summary>A still image: a GUITexture placed like a CUIBase would place it.</summary>
		public static GUITexture Image(string name, GameObject parent, float x, float y, float w, float h)
		{
			return Image(Obj(name, parent), x, y, w, h);
		}

		public static GUITexture Image(GameObject go, float x, float y, float w, float h)
		{
			string name = go.name;
			GUITexture tex = Add<GUITexture>(go);
			tex.texture = Art(name);
			go.transform.position = new Vector3(x / 800f, 1f - y / 480f, 0f);
			go.transform.localScale = new Vector3(w / 800f, h / 480f, 1f);
			return tex;
		}

		/// <summary>A CUIBase button that sends message to target when released.</summary>
		public static CUIBase Button(string name, GameObject parent, float x, float y, float w, float h, GameObject target, string message, float z = 1f)
		{
			GameObject go = Obj(name, parent);
			GUITexture tex = Add<GUITexture>(go);
			tex.texture = Art(name);
			CUIBase ui = Add<CUIBase>(go);
			ui.m_Textures.normal = tex.texture;
			ui.m_v3Position = new Vector3(x, y, z);
			ui.m_v3Scale = new Vector3(w, h, 1f);
			ui.m_szMessageTarget = target;
			ui.m_szMessage = message ?? string.Empty;
			go.transform.position = new Vector3(x / 800f, 1f - y / 480f, z);
			go.transform.localScale = new Vector3(w / 800f, h / 480f, 1f);
			return ui;
		}

		/// <summary>A text label at design pixel (x, y).</summary>
		public static SpriteText Label(string name, GameObject parent, float x, float y)
		{
			GameObject go = Obj(name, parent);
			go.transform.position = new Vector3(x, 480f - y, 0f);
			return Add<SpriteText>(go);
		}

		public static AudioClip Clip(string name)
		{
			return new AudioClip { name = name };
		}

		public static AudioClip[] Clips(string field, int count)
		{
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++)
				clips[i] = Clip(field + "[" + i + "]");
			return clips;
		}
	}
}
