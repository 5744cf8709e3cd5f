/************************************************************
 * FileName		: OptionManager.cs
 * Description	: 옵션 메인관리 클래스
 ************************************************************/

using UnityEngine;
using System;

#region 옵션 메인관리 클래스
/***********************************************************
 * Description	: 옵션 메인관리 클래스
 ***********************************************************/
class OptionManager : MonoBehaviour
{
	/// <summary>
	/// Shown only when the control mode is not button mode; PhoneCheck switches it.
	/// </summary>
	public GameObject m_objGyroObject;
	public SpriteText m_sptGyroExplain;
	/// <summary>
	/// Its rotation follows the gyro reading in DisplayPhoneGyro while it is active.
	/// </summary>
	public GameObject m_objPhoneStatus;

	/// <summary>
	/// Each of these is looked up by object name in Start and stays null if that object is absent;
	/// DisplayPhoneGyro uses m_csInputManager without a null check.
	/// </summary>
	CSoundManager m_csSoundManager;
	LoadingManager m_csLoadingManager;
	CInputManager m_csInputManager;

	private void Start()
	{
		if(GameObject.Find("SoundManager"))
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();

		if (GameObject.Find("LoadingManager"))
			m_csLoadingManager = GameObject.Find("LoadingManager").GetComponent<LoadingManager>();

		if (GameObject.Find("InputManager"))
		{
			m_csInputManager = GameObject.Find("InputManager").GetComponent<CInputManager>();
			m_csInputManager.SetUIList();
		}

		// Everything except BackGround starts hidden or transparent; EnableComponents, called at
		// the end of Start, enables and fades it in.
		GUITexture[] aChildrenGUI = GameObject.Find("UISet").GetComponentsInChildren<GUITexture>(true);

		foreach(GUITexture subChild in aChildrenGUI)
		{
			if(subChild.name != "BackGround")
				subChild.enabled = false;
		}

		CUIBase[] aChildren = GameObject.Find("UISet").GetComponentsInChildren<CUIBase>(true);

		foreach (CUIBase subChild in aChildren)
		{
			if (subChild.name != "BackGround")
				subChild.SetAlpha(0.0f);
		}

		// Each label is filled from saved option data at alpha 0, picked by name in else-if order,
		// so a name matching several keys takes the first.
		COptionData optionData = CXMLManager.GetOptionData();

		SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText subChild in aChildText)
		{
			if(subChild.name.Contains("BGM"))
				subChild.SetAlphaText(0.0f, optionData.m_nBGM > 0 ? Define.STRING_ON : Define.STRING_OFF);
			else if(subChild.name.Contains("Effect"))
				subChild.SetAlphaText(0.0f, optionData.m_nEffect > 0 ? Define.STRING_ON : Define.STRING_OFF);
			else if (subChild.name.Contains("Control"))
			{
				string strTemp = Define.STRING_BUTTON;

				// A control value matching none of the cases keeps the STRING_BUTTON default.
				switch (optionData.m_nControl)
				{
					case Define.CONTROL_BUTTON:
						strTemp = Define.STRING_BUTTON;
						break;
					case Define.CONTROL_1GYRO:
						strTemp = Define.STRING_ANGLE1;
						break;
					case Define.CONTROL_2GYRO: 
						strTemp = Define.STRING_ANGLE2;
						break;
					case Define.CONTROL_3GYRO: 
						strTemp = Define.STRING_ANGLE3;
						break;
				}
				
				subChild.SetAlphaText(0.0f, strTemp);
			}
			else if (subChild.name.Contains("Camera"))
				subChild.SetAlphaText(0.0f, optionData.m_nCameraMode == 0 ? Define.STRING_CAMERAREAL : Define.STRING_CAMERAFOLLOW);
			else if (subChild.name.Contains("Crash"))
				subChild.SetAlphaText(0.0f, optionData.m_nVibrateMode == 0 ? Define.STRING_VIBRATION : Define.STRING_NONEVIBRATION);
			else if (subChild.name.Contains("OKText"))
				subChild.SetAlphaText(0.0f, Define.STRING_BACK);
			else if (subChild.name.Contains("BackText"))
				subChild.SetAlphaText(0.0f, Define.STRING_BACK);
		}

		EnableComponents();
	}

	private void EnableComponents()
	{
		if (null == GameObject.Find("UISet"))
			return;

		GUITexture[] aChildrenGUI = GameObject.Find("UISet").GetComponentsInChildren<GUITexture>(true);

		foreach (GUITexture subChild in aChildrenGUI)
		{
			subChild.enabled = true;
		}

		CUIBase[] aChildren = GameObject.Find("UISet").GetComponentsInChildren<CUIBase>(true);

		foreach (CUIBase subChild in aChildren)
		{
			if (subChild.name != "BackGround")
				subChild.FadeIn(1.0f);

			// Contains("Back") also matches BackGround, so that element is moved to (400, 400) as
			// well.
			if (subChild.name.Contains("Back"))
				subChild.SetPosition(new Vector2(400.0f, 400.0f));
		}

		SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText subChild in aChildText)
		{
			// OKText stays at alpha 0, and every other text, including BackText, becomes fully
			// visible.
			if (subChild.name.Contains("BackText"))
				subChild.SetAlpha(1.0f);
			else if (subChild.name.Contains("OKText"))
				subChild.SetAlpha(0.0f);
			else
				subChild.SetAlpha(1.0f);
		}

		PhoneCheck();
	}

	/// <summary>
	/// Reads option data on every fixed step, so gyro display starts or stops as soon as
	/// ControlButton changes the mode.
	/// </summary>
	void FixedUpdate()
	{
		COptionData optionData = CXMLManager.GetOptionData();

		if(Define.CONTROL_BUTTON != optionData.m_nControl)
			DisplayPhoneGyro();
	}

	private void BGMButton()
	{
		if (null != LoadingManager.m_LodingProcess)
			return;

		if (null != m_csSoundManager)
			m_csSoundManager.GetComponent<CSoundManager>().PlaySound(Define.SOUND_BUTTON);

		COptionData optionData = CXMLManager.GetOptionData();
		// Saves the flipped value (positive becomes 0, otherwise 1), then sets the BGM label and
		// music state from optionData.m_nBGM.
		CXMLManager.SetOptionData(Define.OPTIONTYPE_BGM, 0 < optionData.m_nBGM ? 0 : 1);

		SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText subChild in aChildText)
		{
			if (subChild.name.Contains("BGM"))
				subChild.SetText(optionData.m_nBGM > 0 ? Define.STRING_ON : Define.STRING_OFF);
		}

		if (m_csSoundManager)
		{
			if (optionData.m_nBGM > 0)
				m_csSoundManager.BGM_On();
			else
				m_csSoundManager.BGM_Off();
		}
	}

	private void SoundButton()
	{
		if (null != LoadingManager.m_LodingProcess)
			return;

		if (null != m_csSoundManager)
			m_csSoundManager.GetComponent<CSoundManager>().PlaySound(Define.SOUND_BUTTON);

		COptionData optionData = CXMLManager.GetOptionData();
		// Applies the same flip to the effect setting, then sets the label and sound state from
		// optionData.m_nEffect.
		CXMLManager.SetOptionData(Define.OPTIONTYPE_EFFECT, 0 < optionData.m_nEffect ? 0 : 1);

		SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText subChild in aChildText)
		{
			if (subChild.name.Contains("Effect"))
				subChild.SetText(optionData.m_nEffect > 0 ? Define.STRING_ON : Define.STRING_OFF);
		}

		if (m_csSoundManager)
		{
			if (optionData.m_nEffect > 0)
				m_csSoundManager.Sound_On();
			else
				m_csSoundManager.Sound_Off();
		}
	}

	private void ControlButton()
	{
		if (null != LoadingManager.m_LodingProcess)
			return;

		if (null != m_csSoundManager)
			m_csSoundManager.GetComponent<CSoundManager>().PlaySound(Define.SOUND_BUTTON);

		COptionData optionData = CXMLManager.GetOptionData();
		// Cycles the mode upward; going past CONTROL_MAX wraps to CONTROL_BUTTON. The new value is
		// written directly into optionData and then saved.
		++(optionData.m_nControl);
		if (Define.CONTROL_MAX < optionData.m_nControl)
			optionData.m_nControl = Define.CONTROL_BUTTON;
		CXMLManager.SetOptionData(Define.OPTIONTYPE_CONTROL, optionData.m_nControl);

		SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText subChild in aChildText)
		{
			if (subChild.name.Contains("Control"))
			{
				string strTemp = Define.STRING_BUTTON;

				switch (optionData.m_nControl)
				{
					case Define.CONTROL_BUTTON:
						strTemp = Define.STRING_BUTTON;
						break;
					case Define.CONTROL_1GYRO:
						strTemp = Define.STRING_ANGLE1;
						break;
					case Define.CONTROL_2GYRO:
						strTemp = Define.STRING_ANGLE2;
						break;
					case Define.CONTROL_3GYRO:
						strTemp = Define.STRING_ANGLE3;
						break;
				}
				
				subChild.SetText(strTemp);
			}
		}

		// Shows or hides the gyro panel to match the new mode.
		PhoneCheck();
	}

	private void CameraButton()
	{
		if (null != LoadingManager.m_LodingProcess)
			return;

		if (null != m_csSoundManager)
			m_csSoundManager.GetComponent<CSoundManager>().PlaySound(Define.SOUND_BUTTON);

		COptionData optionData = CXMLManager.GetOptionData();
		// Flips camera mode between 0 and 1, with the same positive-becomes-0 rule as the BGM
		// toggle.
		CXMLManager.SetOptionData(Define.OPTIONTYPE_CAMERAMODE, 0 < optionData.m_nCameraMode ? 0 : 1);

		SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText subChild in aChildText)
		{
			if (subChild.name.Contains("Camera"))
				subChild.SetText(optionData.m_nCameraMode == 0 ? Define.STRING_CAMERAREAL : Define.STRING_CAMERAFOLLOW);
		}
	}

	private void CrashButton()
	{
		if (null != LoadingManager.m_LodingProcess)
			return;

		if (null != m_csSoundManager)
			m_csSoundManager.GetComponent<CSoundManager>().PlaySound(Define.SOUND_BUTTON);

		COptionData optionData = CXMLManager.GetOptionData();
		CXMLManager.SetOptionData(Define.OPTIONTYPE_VIBRATEMODE, 0 < optionData.m_nVibrateMode ? 0 : 1);
		// Vibrates the device only outside the editor and only when optionData.m_nVibrateMode
		// reads 0 after the save.
		if (!Application.isEditor && 0 == optionData.m_nVibrateMode)
			Handheld.Vibrate();

		SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText subChild in aChildText)
		{
			if (subChild.name.Contains("Crash"))
				subChild.SetText(optionData.m_nVibrateMode == 0 ? Define.STRING_VIBRATION : Define.STRING_NONEVIBRATION);
		}
	}

	private void BackButton()
	{
		if (null != LoadingManager.m_LodingProcess)
			return;

		if (null != m_csSoundManager)
			m_csSoundManager.GetComponent<CSoundManager>().PlaySound(Define.SOUND_BUTTON);

		// Returns to the main scene through LoadingManager's loading flow; if no LoadingManager
		// object was found, the app quits.
		if (null != m_csLoadingManager)
			m_csLoadingManager.GotoMainScene();
		else
			Application.Quit();
	}

	private void PhoneCheck()
	{
		COptionData optionData = CXMLManager.GetOptionData();

		// Button mode hides the gyro object with SetActive(false); gyro modes show it recursively
		// and set the explanation text.
		if (Define.CONTROL_BUTTON == optionData.m_nControl)
			m_objGyroObject.SetActive(false);
		else
		{
			Define.SetActiveRecursively(m_objGyroObject, true);
			m_sptGyroExplain.SetText(Define.STRING_GYROEXPLAIN);
		}
	}

	private void DisplayPhoneGyro()
	{
		if (Define.IsActive(m_objPhoneStatus))
		{
			float fGyroValue = m_csInputManager.GetGyroValue();

			// Maps the gyro reading to a pitch of 90 + 9 times the value: 0 gives 90 degrees, 10
			// gives 180 and -10 gives 0.
			float fPitch = 90.0f + (90.0f * (fGyroValue / 10.0f));

			Quaternion rot = Quaternion.Euler(fPitch, 90.0f, 270.0f);
			m_objPhoneStatus.transform.localRotation = rot;
		}
	}
}
#endregion
