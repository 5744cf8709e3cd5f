/************************************************************
 * FileName		: MainManager.cs
 * Description	: 메인화면 메인관리 클래스
 ************************************************************/

using UnityEngine;
using System;

#region 메인화면 메인관리 클래스
/***********************************************************
 * Description	: 메인화면 메인관리 클래스
 ***********************************************************/
class MainManager : MonoBehaviour
{
    /// <summary>
    /// Plays Idle in Awake and again in EnableComponents once the menu fades in.
    /// </summary>
    public GameObject m_objMainChar;

    /// <summary>
    /// True while the exit dialog is shown; every menu action returns early while it is set, and
    /// ClearExitDlg resets it.
    /// </summary>
    public bool m_isDlg = false;
    CSoundManager m_csSoundManager;

    private void Awake()
    {
        if (null != m_objMainChar)
            m_objMainChar.GetComponent<ObjAnimation>().Start("Idle", string.Empty, true, string.Empty, false);

        // Every UISet texture except BackGround is hidden, and UI elements are set to alpha 0
        // below, so EnableComponents can reveal them 0.5 seconds later with a fade-in from
        // transparent.
        GUITexture[] aChildrenGUI = GameObject.Find("UISet").GetComponentsInChildren<GUITexture>(true);

        foreach (GUITexture subChild in aChildrenGUI)
        {
            if (subChild.name != "BackGround")
                subChild.enabled = false;
        }

        CUIBase[] aChildren = GameObject.Find("UISet").GetComponentsInChildren<CUIBase>(true);

        foreach (CUIBase subChild in aChildren)
        {
            if (subChild.name != "BackGround")
                subChild.SetAlpha(0.0f);
        }

        SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

        foreach (SpriteText subChild in aChildText)
        {
            // Only texts whose names contain an underscore are blanked; EnableComponents later
            // fills the numbered ones with menu labels.
            if (subChild.name.Contains("_"))
                subChild.SetAlphaText(0.0f, string.Empty);
        }

		if (GameObject.Find("SoundManager"))
		{
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
			m_csSoundManager.PlayBGM(Define.BGM_LOBY);
			m_csSoundManager.StopAllSound();
		}

		if (GameObject.Find("InputManager"))
			GameObject.Find("InputManager").GetComponent<CInputManager>().SetUIList();

        Invoke("EnableComponents", 0.5f);
    }

    private void AppQuit()
    {
        Application.Quit();
    }

    private void Update()
    {
		// Escape goes through GameExit, so it obeys the same dialog and pending-load guards as the
		// menu buttons.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GameExit();
		}
    }

    private void EnableComponents()
    {
        // Returns early if UISet no longer exists when the delayed call runs.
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
        }

        SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

        foreach (SpriteText subChild in aChildText)
        {
            // These are separate if statements, not else-if, so a name containing several prefixes
            // ends with the label of the last match.
            if (subChild.name.Contains("1_"))
                subChild.SetAlphaText(1.0f, Define.STRING_START);
            if (subChild.name.Contains("2_"))
                subChild.SetAlphaText(1.0f, Define.STRING_TUTORIAL);
            if (subChild.name.Contains("3_"))
                subChild.SetAlphaText(1.0f, Define.STRING_REVIEW);
            if (subChild.name.Contains("4_"))
                subChild.SetAlphaText(1.0f, Define.STRING_OPTION);
        }

        if (null != m_objMainChar)
            m_objMainChar.GetComponent<ObjAnimation>().Start("Idle", string.Empty, true, string.Empty, false);
    }

	private void StartGame()
	{
		// Menu actions are ignored while the exit dialog is open or a scene load is pending.
		if (m_isDlg || null != LoadingManager.m_LodingProcess)
			return;

		if (m_csSoundManager)
			m_csSoundManager.PlaySound(Define.SOUND_BUTTON);

		if (null != LoadingManager.m_LodingProcess)
			return;

		string strSceneName = "4_CourseScene";
		// Registers the async load with LoadingManager; it is ignored if another load is pending.
		LoadingManager.LodingProcess(Application.LoadLevelAsync(strSceneName), strSceneName);
	}

	private void Tutorial()
	{
		if (m_isDlg || null != LoadingManager.m_LodingProcess)
			return;

		if (m_csSoundManager)
			m_csSoundManager.PlaySound(Define.SOUND_BUTTON);

		string strSceneName = "5_TutorialScene";
		// Uses the same guard-sound-load pattern as StartGame, aimed at the tutorial scene.
		LoadingManager.LodingProcess(Application.LoadLevelAsync(strSceneName), strSceneName);
	}

	private void Review()
	{
		if (m_isDlg || null != LoadingManager.m_LodingProcess)
			return;

		if (m_csSoundManager)
			m_csSoundManager.PlaySound(Define.SOUND_BUTTON);

		string strSceneName = "6_ReviewScene";
		// Uses the same pattern, aimed at the review scene.
		LoadingManager.LodingProcess(Application.LoadLevelAsync(strSceneName), strSceneName);
	}

    private void Option()
    {
		if (m_isDlg || null != LoadingManager.m_LodingProcess)
			return;

		if (m_csSoundManager)
			m_csSoundManager.PlaySound(Define.SOUND_BUTTON);

		if (null != LoadingManager.m_LodingProcess)
			return;

		string strSceneName = "3_OptionScene";
		// Uses the same pattern, aimed at the option scene.
		LoadingManager.LodingProcess(Application.LoadLevelAsync(strSceneName), strSceneName);
    }

    private void GameExit()
    {
		if (m_isDlg || null != LoadingManager.m_LodingProcess)
			return;

		if (m_csSoundManager)
			m_csSoundManager.PlaySound(Define.SOUND_BUTTON);

		GameObject uiGame = GameObject.Find("UIGame");

		// If a UIGame object exists, the menu labels are dimmed to 0.2, the exit dialog is shown,
		// and input is limited to UIExitDlg. Without UIGame, the app quits at once.
		if (uiGame)
		{
			SpriteText[] spt = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

			foreach (SpriteText subChild in spt)
			{
				if (subChild.name.Contains("_"))
					subChild.SetAlpha(0.2f);
			}

			UIControl uiControl = uiGame.GetComponent<UIControl>();
			uiControl.DisplayExitDlg();

			GameObject.Find("InputManager").GetComponent<CInputManager>().SetUIList("UIExitDlg");

			// Blocks all menu actions until ClearExitDlg runs.
			m_isDlg = true;
		}
		else
			AppQuit();
    }

	public void ClearExitDlg()
	{
		// Restores the label alpha dimmed by GameExit; it does not change the input manager's UI
		// list.
		m_isDlg = false;

		SpriteText[] spt = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);

		foreach (SpriteText subChild in spt)
		{
			if (subChild.name.Contains("_"))
				subChild.SetAlpha(1.0f);
		}
	}
}
#endregion
