// Part of the host, the start: stands in for the Unity scene files of the tutorial, the preview list
// and the previews.
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class SceneTable
	{
		/// <summary>The hint objects that the lesson files (src/Resources/_Part_0_k) name in
		/// Image1/Image2, each over the race control it points at (design pixels); the lessons also
		/// name HelpPhoneGyro, UITutorial's phone picture.</summary>
		static readonly (string name, float x, float y, float w, float h)[] Hints =
		{
			("HelpFootHit", 700, 400, 130, 130),
			("HelpHandBreak", 700, 400, 130, 130),
			("HelpArrowLeft", 80, 400, 130, 130),
			("HelpArrowRight", 240, 400, 130, 130),
			("HelpPauseBtn", 760, 30, 70, 60),
			("HelpCameraMode", 690, 30, 70, 60),
			("HelpDistance", 560, 30, 350, 20),
			("HelpBalance", 400, 330, 120, 80),
		};

		static void TutorialScenes()
		{
			Player.Scenes["5_TutorialScene"] = TutorialScene;
			Player.Scenes["6_ReviewScene"] = ReviewScene;
			for (int c = 0; c < 5; c++)
				Player.Scenes["ReviewScene_0" + c] = ReviewCourseScene;
		}

		/// <summary>5_TutorialScene: course 0 played from the lesson files, under the lesson menu
		/// (UIInit) and the lesson overlay (UIPart) of UITutorial.</summary>
		static void TutorialScene()
		{
			Race(0, false);
			GameObject manager = Obj("TutorialManager");
			Add<TutorialManager>(manager);

			GameObject root = Obj("UITutorial");
			UITutorial ui = Add<UITutorial>(root);
			ui.m_alSpriteText = new SpriteText[12];

			GameObject init = ui.m_objUIInit = Obj("UIInit", root);
			for (int i = 0; i < 5; i++)
			{
				float y = 90 + i * 60;
				ui.m_alSpriteText[6 + i] = Label("Title" + (i + 1), init, 300, y);
				Button((i + 1).ToString("00") + "Run", init, 560, y, 140, 50, manager, "RunTutorial");
				ui.m_alSpriteText[i] = Label("RunText" + (i + 1), init, 560, y);
			}
			Button("Exit", init, 400, 420, 160, 50, manager, "Exit");
			ui.m_alSpriteText[5] = Label("ExitText", init, 400, 420);

			GameObject part = ui.m_objUIPart = Obj("UIPart", root);
			ui.m_ubTutorialDisplay = Button("TutorialDisplay", part, 400, 110, 140, 40, null, null);
			ui.m_ubExplainBack = Button("ExplainBack", part, 400, 220, 520, 260, null, null, 4f);
			ui.m_sptExplainText = Label("ExplainText", part, 400, 200);
			ui.m_objExplainText = ui.m_sptExplainText.gameObject;
			ui.m_ubNextButton = Button("NextStep", part, 580, 320, 120, 50, root, "NextStep", 5f);
			ui.m_alSpriteText[11] = Label("NextText", part, 580, 320);
			foreach (CUIBase off in new[] { ui.m_ubTutorialDisplay, ui.m_ubExplainBack, ui.m_ubNextButton })
				off.m_Textures.nouse = Art(off.name + ".nouse");
			foreach ((string name, float x, float y, float w, float h) in Hints)
				Image(name, part, x, y, w, h);
			ui.m_objPhoneGyro = Image("HelpPhoneGyro", part, 400, 420, 70, 70).gameObject;

			ui.m_ubScreenFade = Button("ScreenFade", root, 400, 240, 800, 480, null, null, 8f);
			ui.m_objScreenFade = ui.m_ubScreenFade.gameObject;
			// Until a lesson runs, only the menu is up.
			part.SetActive(false);
			ui.m_objScreenFade.SetActive(false);
		}

		/// <summary>6_ReviewScene: the preview list.</summary>
		static void ReviewScene()
		{
			GameObject manager = Obj("ReviewManager");
			Add<ReviewManager>(manager);

			GameObject set = Obj("UISet");
			Image("BackGround", set, 400, 240, 800, 480).transform.position = new Vector3(0.5f, 0.5f, -1f);
			Label("ViewText", set, 400, 50);
			for (int d = 1; d <= 5; d++)
			{
				float y = 60 + d * 60;
				Button(d + "_Review", set, 400, y, 300, 50, manager, "Review");
				Label(d + "_Text", set, 400, y);
			}
			Button("Exit", set, 400, 440, 160, 50, manager, "BackButton");
			Label("ExitText", set, 400, 440);
		}

		/// <summary>ReviewScene_0N: course N played from its preview file.</summary>
		static void ReviewCourseScene()
		{
			string scene = Application.loadedLevelName;
			Race(int.Parse(scene.Substring(scene.Length - 2)), false);
			Add<ReviewControl>(Obj("ReviewControl"));
		}
	}
}
