// Part of the host, the start: stands in for the Unity scene files, one builder per scene name
// (the loading scene with its kept managers, and the main menu here).
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>One builder per scene name. A scene with no builder loads empty.</summary>
	public static partial class SceneTable
	{
		/// <summary>The host's --develop setting: race scenes get the developer's recorders, as a
		/// TestScene always does. Normal runs never have them.</summary>
		public static bool Develop;

		public static void Register()
		{
			Player.Scenes["1_LoadingScene"] = LoadingScene;
			Player.Scenes["2_MainScene"] = MainScene;
			Player.Scenes["3_OptionScene"] = OptionScene;
			Player.Scenes["4_CourseScene"] = CourseScene;
			RaceScenes();
			TutorialScenes();
		}

		/// <summary>The sound clips, named after Define's SOUND_* and BGM_* ids.</summary>
		static AudioClip[] DefineClips(string prefix, int count)
		{
			AudioClip[] clips = Clips(prefix, count);
			foreach (FieldInfo f in typeof(Define).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.Name.StartsWith(prefix) && f.FieldType == typeof(byte)))
			{
				int id = (byte)f.GetValue(null);
				if (id < count)
					clips[id].name = f.Name;
			}
			return clips;
		}

		/// <summary>1_LoadingScene: LoadingManager and the managers it keeps for the whole run.</summary>
		static void LoadingScene()
		{
			GameObject loading = Obj("LoadingManager");
			Image(loading, 400, 240, 800, 480);
			LoadingManager lm = Add<LoadingManager>(loading);
			Image("Loading", loading, 400, 240, 200, 60);
			Image("LoadingBG", loading, 400, 240, 800, 480).gameObject.transform.position = new Vector3(0.5f, 0.5f, -1f);
			lm.m_texLoding = new Texture2D[] { Art("m_texLoding[0]"), Art("m_texLoding[1]"), Art("m_texLoding[2]") };

			GameObject[] kept = Managers();
			lm.m_InputManager = kept[0];
			lm.m_SoundManager = kept[1];
			lm.m_NetManager = kept[2];
			lm.m_MsgRouter = kept[3];
			lm.m_DataManager = kept[4];
			lm.m_objSpriteCam = kept[5];
			lm.m_UIGame = kept[6];
		}

		/// <summary>The managers that the loading scene keeps for the whole run: InputManager,
		/// SoundManager, NetManager, MsgRouter, DataManager, SpriteCamera and UIGame.</summary>
		static GameObject[] Managers()
		{
			GameObject input = Obj("InputManager");
			CInputManager im = Add<CInputManager>(input);
			im.m_objFpsText = Obj("FpsText", input);
			Add<GUIText>(im.m_objFpsText);
			im.m_objGyroText = Obj("GyroText", input);
			Add<GUIText>(im.m_objGyroText);

			GameObject sound = Obj("SoundManager");
			CSoundManager sm = Add<CSoundManager>(sound);
			sm.m_BGM = Obj("BGM", sound);
			Add<AudioSource>(sm.m_BGM).loop = true;
			sm.m_Sound = Obj("Sound", sound);
			for (int i = 0; i < 4; i++)
				Add<AudioSource>(Obj("Sound" + i, sm.m_Sound));
			sm.m_vecBGM = DefineClips("BGM_", 2);
			sm.m_vecSound = DefineClips("SOUND_", 20);

			GameObject net = Obj("NetManager");
			Add<NetManager>(net);
			GameObject router = Obj("MsgRouter");
			Add<CMsgRouter>(router);
			GameObject data = Obj("DataManager");
			Add<DataManager>(data).m_texTotalNation = new Texture2D(300, 300) { name = "m_texTotalNation" };

			GameObject spriteCam = Obj("SpriteCamera");
			SpriteCamera sc = Add<SpriteCamera>(spriteCam);
			sc.m_camParent = Add<Camera>(spriteCam);
			sc.m_trsPosition = spriteCam.transform;
			ScreenText.SpriteCamera = sc.m_camParent;

			return new[] { input, sound, net, router, data, spriteCam, UIGame() };

		}

		/// <summary>2_MainScene: the main menu.</summary>
		static void MainScene()
		{
			GameObject main = Obj("MainManager");
			MainManager mm = Add<MainManager>(main);
			mm.m_objMainChar = Obj("MainChar");
			Add<Animation>(mm.m_objMainChar).AddClip("Idle");
			Add<ObjAnimation>(mm.m_objMainChar);

			GameObject set = Obj("UISet");
			Image("BackGround", set, 400, 240, 800, 480).transform.position = new Vector3(0.5f, 0.5f, -1f);
			string[] messages = { "StartGame", "Tutorial", "Review", "Option" };
			string[] names = { "Start", "Tutorial", "Preview", "Option" };
			for (int i = 0; i < 4; i++)
			{
				float y = 120 + i * 80;
				Button(names[i], set, 620, y, 240, 60, main, messages[i]);
				Label((i + 1) + "_Text", set, 620, y);
			}
		}
	}
}
