/*
 * Plays recorded tutorials. RunTutorial takes a selection, fades out, and one second later
 * TutorialLoad reads the frames and help entries for that kind. StartTutorial sets the first step,
 * and SetPlaying(true) turns on playback. Each physics step then sends one frame to
 * GameManager.ReplayGameData. Playback pauses when the step reaches the next help entry, until
 * NextStep resumes it, and EndTutorial runs when the frames run out. While m_dwLoadKind is
 * anything but LOADKIND_NONE, new selections are ignored; EndTutorial or an empty load resets it.
 */
using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// INIT_VIEW is set while nothing is loaded and PART_VIEW once frames are loaded; each value is
/// passed to UITutorial.SetUIActive.
/// </summary>
public enum TUTO_STATE
{
	INIT_VIEW		= 0,
	PART_VIEW		= 1,	
}


public class TutorialManager : MonoBehaviour 
{		
	public bool				m_isReplaying; 
	public TUTO_STATE		m_eTutoState;
	public bool				m_isPause;	
	
	/// <summary>
	/// The index of the next frame in m_alTutorialData, also matched against each help entry's zone
	/// step.
	/// </summary>
	private int				m_nZoneStep;		//	Cam Work & HUD Flag
	/// <summary>
	/// Help entries are matched in order and only by equality. An entry whose zone step has already
	/// passed never matches and blocks all entries after it.
	/// </summary>
	private int				m_nHelpIndex;		// 	Help Index
	private uint			m_dwLoadKind;
	
	private GameManager 	m_clsGameManager;
	
	private ArrayList		m_alTutorialData = new ArrayList();
	private ArrayList		m_alTutorialHelp = new ArrayList();
	
	private UITutorial		m_clsUITut;
	
	private CSoundManager	m_csSoundManager;
	private LoadingManager	m_csLoadingManager;
	
	#region Start 
	private void Start()
	{
		if(GameObject.Find("SoundManager"))
		{
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
		}
		if(GameObject.Find("LoadingManager"))
		{			
			m_csLoadingManager = GameObject.Find("LoadingManager").GetComponent<LoadingManager>();
		}
	}
	#endregion
	
	#region Init 
	public void Init(GameManager clsGameManager)
	{
		m_clsGameManager	= clsGameManager;
		
		m_alTutorialData.Clear();
		m_alTutorialHelp.Clear();
		
		m_nHelpIndex	= 0;		
		m_isReplaying	= false;
		m_isPause		= false;
		m_eTutoState	= TUTO_STATE.INIT_VIEW;
		m_dwLoadKind	= Define.LOADKIND_NONE;
		
		if(GameObject.Find("UITutorial"))
		{		 
			m_clsUITut = GameObject.Find("UITutorial").GetComponent<UITutorial>();
			m_clsUITut.InitManager(this);
		}		
	}
	#endregion
	
	#region Update
	private void FixedUpdate()
	{
		// Escape exits only while no tutorial is replaying.
		if( false == m_isReplaying && Input.GetKeyUp(KeyCode.Escape))
		{
			Exit();	
		}
		
		if(m_isReplaying)
		{
			if(!m_isPause && m_alTutorialHelp.Count > m_nHelpIndex) // 일시정지 시점 체크 	
			{
				TutorialHelpData csHelpData = (TutorialHelpData)m_alTutorialHelp[m_nHelpIndex];
			
				// For a help entry at zone step 40, the check fires before frame 40 is sent, so
				// frame 40 plays only after NextStep clears the pause.
				if(m_nZoneStep == csHelpData.m_nZoneStep)
				{	
					m_isPause = true;
					
					m_clsUITut.SetHelpData(csHelpData.m_nTextIndex, csHelpData.m_strHelpImage1, csHelpData.m_strHelpImage2, csHelpData.m_isAfterActive);					
					m_clsGameManager.TutorialPause(true);			
					
					m_nHelpIndex++;				
				}
			}
			
			if(!m_isPause)
			{
				if(m_alTutorialData.Count > m_nZoneStep)
				{
					ReplayData csReplayData = (ReplayData)m_alTutorialData[m_nZoneStep];
					m_clsGameManager.ReplayGameData(csReplayData, Define.REPLAYCAM_TUTORIAL);
					
					m_nZoneStep++;					
				}
				else
				{
					// Playback is switched off before EndTutorial so no further frames are fed.
					m_isReplaying = false;
					EndTutorial();				
				}
			}
		}	
	}
	#endregion
	
	#region Exit 
	private void Exit()
	{
		if( LoadingManager.m_LodingProcess != null ) return;
		
		if(m_csSoundManager)
			m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		
		if(null != m_csLoadingManager)
		{
			m_csLoadingManager.GotoMainScene();
		}
        else
        {
			Application.Quit();
		}
	}
	#endregion
	
	#region RunTutorial 
	private void RunTutorial(System.Object Value)
	{
		if(m_dwLoadKind != Define.LOADKIND_NONE)
		{
			return;
		}
		
		if(m_csSoundManager)
		{
			m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		}

		// The first two characters are parsed as the load kind, e.g. "03..." gives 3. A shorter or
		// non-numeric value throws.
		m_dwLoadKind	= Convert.ToUInt32(Value.ToString().Substring(0,2));

		m_clsUITut.ScreenFade(Define.SCREEN_FADEOUT);
		// The one-second delay lets the fade-out run before loading.
		Invoke("TutorialLoad", 1.0f);

	}
	#endregion
	
	#region TutorialLoad 
	private void TutorialLoad()
	{
		m_alTutorialData.Clear();
		m_alTutorialHelp.Clear();

		m_alTutorialData	= XMLPlayData.LoadFileData(m_dwLoadKind);
		m_alTutorialHelp	= XMLPlayData.GetTutorialHelpData();

		if(m_alTutorialData.Count > 0)
		{
			m_eTutoState = TUTO_STATE.PART_VIEW;		
			m_clsUITut.SetUIActive(m_eTutoState);		
					
			// The flag is true only for the LOADKIND_STARTUI kind.
			m_clsGameManager.TutorialPrepare( m_dwLoadKind == Define.LOADKIND_STARTUI );
		}
		else
		{
			// An empty load clears the kind, so a new selection is accepted, and returns to the
			// selection view.
			m_dwLoadKind	= Define.LOADKIND_NONE;
			
			m_eTutoState = TUTO_STATE.INIT_VIEW;		
			m_clsUITut.SetUIActive(m_eTutoState);		
			
			m_clsUITut.ScreenFade(Define.SCREEN_FADEIN);
		}
	}
	#endregion
	
	#region StartTutorial 
	/// <summary>
	/// Start the tutorial.
	/// </summary>
	public void StartTutorial()
	{
		Define.Log("StartTutorial");
		
		m_clsUITut.ScreenFade(Define.SCREEN_FADEIN);
		
		m_nZoneStep = 0;			
		
		if(m_dwLoadKind == Define.LOADKIND_STARTUI)	// 소개
		{			
			// This loop skips to the first START frame without sending any frames. The data must
			// hold a START frame, or the index runs past the end and throws.
			while(true)
			{
				ReplayData csReplayData = (ReplayData)m_alTutorialData[m_nZoneStep];
				if(GAME_STATE.START == csReplayData.m_eGameState)
				{
					break;
				}
				m_nZoneStep++;
			}					
		}
		else					// 조작법
		{
			// Other kinds send frame 0 at once and set the replay camera for its state.
			ReplayData csReplayData = (ReplayData)m_alTutorialData[m_nZoneStep];		
			m_clsGameManager.ReplayGameData(csReplayData, Define.REPLAYCAM_TUTORIAL);
			
			m_clsGameManager.XMLReplayCamera(csReplayData.m_eGameState, 0.0f);
		}
	}
	#endregion
	
	#region SetPlaying 
	public void SetPlaying(bool isPlaying)
	{
		Define.Log("SetPlaying = " + m_isReplaying + " " +  isPlaying );
				
		m_isReplaying = isPlaying;
	}
	#endregion
	
	#region EndTutorial 
	public void EndTutorial()
	{
		m_clsUITut.ScreenFade(Define.SCREEN_FADEOUT);
	
		// Clearing the kind lets RunTutorial accept a new selection.
		m_dwLoadKind = Define.LOADKIND_NONE;
		m_clsGameManager.TutorialEnd();
		
		m_alTutorialData.Clear();
		m_alTutorialHelp.Clear();
		
		m_nHelpIndex		= 0;
		m_eTutoState 		= TUTO_STATE.INIT_VIEW;
		m_clsUITut.SetUIActive(m_eTutoState);
		
		m_clsUITut.ScreenFade(Define.SCREEN_FADEIN);
		
		if(m_csSoundManager)
		{
			m_csSoundManager.PlayBGM(Define.BGM_LOBY);
			m_csSoundManager.StopAllSound();
		}
	}
	#endregion
	
	#region NextStep 
	public void NextStep()
	{
		// Resuming lets FixedUpdate send frames again and check the next help entry.
		m_clsGameManager.TutorialPause(false);
		
		m_isPause 		= false;
	}
	#endregion
	
	#region TutorialEnd 
	public void TutorialEnd()
	{
		// Playback stops before the UI moves on and EndTutorial resets the state.
		m_isReplaying = false;
		m_clsUITut.NextStep();
		
		EndTutorial();
	}	
	#endregion
}
