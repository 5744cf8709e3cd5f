// Part of the host, the start: stands in for the Unity scene file of 3_OptionScene.
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class SceneTable
	{
		/// <summary>3_OptionScene: the five toggles, their labels, back, and the gyro preview.</summary>
		static void OptionScene()
		{
			GameObject option = Obj("OptionManager");
			OptionManager om = Add<OptionManager>(option);

			GameObject set = Obj("UISet");
			Image("BackGround", set, 400, 240, 800, 480).transform.position = new Vector3(0.5f, 0.5f, -1f);
			string[] buttons = { "BGMButton", "SoundButton", "ControlButton", "CameraButton", "CrashButton" };
			string[] labels = { "BGMText", "EffectText", "ControlText", "CameraText", "CrashText" };
			for (int i = 0; i < buttons.Length; i++)
			{
				float y = 80 + i * 60;
				Button(buttons[i], set, 560, y, 240, 50, option, buttons[i]);
				Label(labels[i], set, 560, y);
			}
			Button("BackButton", set, 400, 400, 160, 50, option, "BackButton");
			Label("OKText", set, 400, 400);
			Label("BackText", set, 400, 400);

			om.m_objGyroObject = Obj("GyroObject");
			om.m_sptGyroExplain = Label("GyroExplain", om.m_objGyroObject, 200, 120);
			om.m_objPhoneStatus = Image("PhoneStatus", om.m_objGyroObject, 200, 240, 80, 140).gameObject;
		}
	}
}
