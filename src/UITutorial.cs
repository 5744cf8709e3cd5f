/*
 * Drives the on-screen side of the tutorial. It switches between a button view and a gauge view,
 * shows numbered help text with optional help images, blinks those images and the top display
 * button while a replay runs, and dims the screen with a timed fade overlay. InitManager must run
 * before SetHelpData or NextStep, because SetSpriteText and NextStep read the TutorialManager it
 * stores. SetHelpData and NextStep work as a pair: the first detaches help images from their
 * parents and stores them in fields, and the second restores the parents, clears the fields and
 * then hands control back to the manager.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour {
	
	///--------------------------------------------------------------------------------
	/// UI Member Variables
	///--------------------------------------------------------------------------------
	public GUISkin 			m_Skin;					// Skin
	public GameObject		m_objScreenFade;		// ScreenFade Object
	public CUIBase			m_ubScreenFade;			// ScreenFade
	
	public CUIBase			m_ubTutorialDisplay;	// 튜토리얼 데모 상단 버튼
	public CUIBase			m_ubNextButton;			// Next 버튼
	public CUIBase			m_ubExplainBack;		// 설명창 Back
	
	public SpriteText		m_sptExplainText;		// 설명 Text

	public GameObject		m_objUIInit;			// 버튼 UI들
	public GameObject		m_objUIPart;			// 게이지 UI들
	public GameObject		m_objExplainText;		// 설명 Text
	public GameObject		m_objPhoneGyro;			// 핸드폰 회전 도움
	
	public SpriteText[]		m_alSpriteText;			// SpriteText Array

	///--------------------------------------------------------------------------------
	/// Private Member Variables
	///--------------------------------------------------------------------------------
	private TutorialManager m_clsTutorialMgr;
	
	/// <summary>
	/// Time of the last blink toggle, which FixedUpdate compares against Time.time to flip the
	/// display roughly every half second.
	/// </summary>
	private float	m_fSendTime;
	/// <summary>
	/// Current blink phase, applied to the display button and the help images on each toggle.
	/// Because it starts true, the first toggle hides them.
	/// </summary>
	private bool	m_isOnOff = true;
	
	/// <summary>
	/// True while help images from SetHelpData should blink with the display button. NextStep turns
	/// it off.
	/// </summary>
	private bool	m_isHelpSign;

	private GameObject		m_objHelpImage1;	// 도움 Image 1
	private GameObject		m_objHelpImage2;	// 도움 Image 2
	
	private Transform 		m_trsHelpParent1;
	private Transform 		m_trsHelpParent2;
	
	/// <summary>
	/// Active state given to the help images when NextStep releases them, copied from SetHelpData's
	/// isActiveAfter.
	/// </summary>
	private bool	m_isAfterActive;
	
	/// <summary>
	/// Set by SetHelpData when the first help image is BobFront, and reparented back under that
	/// image by NextStep. NextStep does not clear these references.
	/// </summary>
	private GameObject m_objCrashLeft;
	private GameObject m_objCrashRight;
	private GameObject m_objCrashTop;

	// Use this for initialization
	void Start ()
	{
		// Starts the blink timer. If the replay begins more than 0.5 s later, the first
		// FixedUpdate tick toggles at once.
		m_fSendTime = Time.time;
		
		m_isHelpSign = false;
		m_objHelpImage1 = null;
		m_objHelpImage2 = null;
		
		m_isAfterActive = false;
		
		m_objCrashLeft 	= null;
		m_objCrashRight = null;
		m_objCrashTop 	= null;
		
		// The explanation text object is switched on only while its size, line spacing and
		// character spacing are set, and it ends hidden.
		Define.SetActiveRecursively( m_objExplainText, true );

		m_sptExplainText.SetCharacterSize( 24.0f );
		m_sptExplainText.SetLineSpacing( 1.7f );
		m_sptExplainText.characterSpacing = 1.1f;
		
		Define.SetActiveRecursively( m_objExplainText, false );
	}
	/// <param name="tutoMgr">Tuto mgr.</param>
	public void InitManager( TutorialManager tutoMgr )
	{
		m_clsTutorialMgr = tutoMgr;
		
		//.. 2010-08-19 추가 .. 튜토리얼용 InputManager UITutorial 추가
		if( GameObject.Find("InputManager") ) 
		{
			// Registers this UI under the name "UITutorial" with the input manager. The step is
			// skipped when no InputManager object exists.
			GameObject.Find("InputManager").GetComponent<CInputManager>().SetUIList("UITutorial");
		}
		
		// Must come after the assignment above, since SetUIActive reaches SetSpriteText, which
		// reads the manager's state.
		SetUIActive( m_clsTutorialMgr.m_eTutoState );
		
		CUIBase[]	arrUIList;
		// Passing true includes inactive children, so every control under UIInit starts fully
		// transparent, including ones SetUIActive has just hidden.
		arrUIList = GameObject.Find("UIInit").GetComponentsInChildren<CUIBase>(true);
		
		foreach( CUIBase i_Info in arrUIList )
			i_Info.SetAlpha(0.0f);

		SpriteText[]	arrSpriteTextList;
		arrSpriteTextList = GameObject.Find("UIInit").GetComponentsInChildren<SpriteText>(true);
		
		foreach( SpriteText i_Info in arrSpriteTextList )
			i_Info.SetAlpha(0.0f);

		// After one second, EnableComponents brings the UI back. Until then the controls stay
		// transparent.
		Invoke( "EnableComponents", 1.0f );
	}
	//----------------------------------------------------------------------------------
	private void	EnableComponents()
	{
		GUITexture[]	arrUIList;
		// Each search below runs under the object named UITutorial and includes inactive children.
		arrUIList = GameObject.Find("UITutorial").GetComponentsInChildren<GUITexture>(true);
		
		foreach( GUITexture i_Info in arrUIList )
			i_Info.enabled = true;

		CUIBase[]	arrUIBaseList;
		arrUIBaseList = GameObject.Find("UITutorial").GetComponentsInChildren<CUIBase>(true);

		foreach( CUIBase i_Info in arrUIBaseList )
		{
			// GameObject.Find returns only active objects, so only controls currently shown fade
			// in over one second. Hidden ones keep their alpha.
			if( GameObject.Find(i_Info.name) )
				i_Info.FadeIn(1.0f);
		}
		
		SpriteText[]	arrSpriteTextList;
		arrSpriteTextList = GameObject.Find("UITutorial").GetComponentsInChildren<SpriteText>(true);
		
		// Sprite texts jump straight to full opacity rather than fading.
		foreach( SpriteText i_Info in arrSpriteTextList )
			i_Info.SetAlpha(1.0f);
	}
	//----------------------------------------------------------------------------------
	void FixedUpdate ()
	{
		// Nothing blinks until InitManager has stored the manager.
		if( m_clsTutorialMgr == null )
			return ;
		
		//..Replaying
		if( m_clsTutorialMgr.m_isReplaying )
		{
			float fPressTime = Time.time - m_fSendTime;
			
			// Toggles once more than 0.5 s have passed since the last flip. For example, with the
			// last flip at 10.0 s, a tick at 10.52 s flips the display and resets the timer, so a
			// full on-off cycle takes just over a second.
			if( fPressTime > 0.5f )
			{
				m_fSendTime = Time.time;
				m_isOnOff = !m_isOnOff;
				
				m_ubTutorialDisplay.SetUseStatus(m_isOnOff);
				
				// Help images blink only between SetHelpData and NextStep, and only the ones
				// actually found.
				if( m_isHelpSign )
				{
					if( m_objHelpImage1 )
						Define.SetActiveRecursively( m_objHelpImage1, m_isOnOff );
					
					if( m_objHelpImage2 )
						Define.SetActiveRecursively( m_objHelpImage2, m_isOnOff );
				}
			}
		}
	}
	/// <param name="eTutoState">E tuto state.</param>
	public void SetUIActive( TUTO_STATE eTutoState )
	{
		// INIT_VIEW shows the button group and hides the gauge group. PART_VIEW does the reverse
		// and also turns off the explanation back, the Next button and the phone rotation helper.
		// Other states change nothing here, but the text step below still runs.
		switch( eTutoState )
		{
		case TUTO_STATE.INIT_VIEW:
			//---------------------
			// Buttons
			//---------------------
			SetActiveUI( m_objUIInit, true, true );
			SetActiveUI( m_objUIPart, false, true );
			break;
		case TUTO_STATE.PART_VIEW:
			//---------------------
			// Gage
			//---------------------
			SetActiveUI( m_objUIInit, false, true );
			SetActiveUI( m_objUIPart, true, true );
			
			m_ubExplainBack.SetUseStatus( false );
			m_ubNextButton.SetUseStatus( false );
			
			Define.SetActiveRecursively( m_objPhoneGyro, false );
			break;
		}
		
		SetSpriteText();
	}
	/// <param name="objActiveUI">Object active UI.</param>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	/// <param name="isActiveRecursive">If set to <c>true</c> is active recursive.</param>
	void SetActiveUI( GameObject objActiveUI, 
			  bool isActive, 
			  bool isActiveRecursive )
	{
		//... UI Components
		CUIBase[]	arrUIList;
		// Includes inactive children, so use status is set on every control in the group before
		// the group itself is switched. With isActiveRecursive false, only the controls change.
		arrUIList = objActiveUI.GetComponentsInChildren<CUIBase>(true);
		
		foreach( CUIBase i_Info in arrUIList )
			i_Info.SetUseStatus( isActive );

		//... Objects
		if( isActiveRecursive )
			Define.SetActiveRecursively( objActiveUI, isActive );
	}
	
	void SetSpriteText()
	{
		// m_alSpriteText needs at least 12 entries. Slots 0 to 4 take the run label, 5 the exit
		// label, 6 to 10 the explanation lines, and 11 is the continue label that SetHelpData
		// fills and NextStep clears. Other states leave every text as it is.
		if( m_clsTutorialMgr.m_eTutoState == TUTO_STATE.INIT_VIEW )
		{
			//..Init View
			for( int i = 0; i < 5; i++ )
				m_alSpriteText[i].SetText( Define.STRING_RUNTUTORIAL, Color.black );

			m_alSpriteText[5].SetText( Define.STRING_EXIT, Color.black );
			
			m_alSpriteText[6].SetText( Define.STRING_EXPLAIN0, Color.black );
			m_alSpriteText[7].SetText( Define.STRING_EXPLAIN1, Color.black );
			m_alSpriteText[8].SetText( Define.STRING_EXPLAIN2, Color.black );
			m_alSpriteText[9].SetText( Define.STRING_EXPLAIN3, Color.black );
			m_alSpriteText[10].SetText( Define.STRING_EXPLAIN4, Color.black );
		}
		else if( m_clsTutorialMgr.m_eTutoState == TUTO_STATE.PART_VIEW )
		{
			//..Part View
			m_alSpriteText[11].SetText( string.Empty );
			
			m_sptExplainText.SetText( string.Empty );
		}
	}
	/// <param name="bFadeKind">B fade kind.</param>
	public void ScreenFade( byte bFadeKind )
	{
		// The overlay is switched on for both directions, and ScreenInActive switches it off again
		// after the scheduled delay.
		Define.SetActiveRecursively( m_objScreenFade, true );
		m_ubScreenFade.SetUseStatus( true );
		
		// SCREEN_FADEOUT fades the dimming overlay in. Any other value fades it out.
		if( bFadeKind == Define.SCREEN_FADEOUT )
		{
			//..Fade In
			m_ubScreenFade.FadeIn(1.0f);

			// While the screen is dimmed, all listed texts are hidden. ScreenInActive restores
			// them after 5 s, so the dim holds about 4 s beyond the 1 s fade.
			foreach( SpriteText i_Info in m_alSpriteText )
				i_Info.SetAlpha( 0.0f );
			
			Invoke( "ScreenInActive", 5.0f );
		}
		else
		{
			//..Fade Out
			m_ubScreenFade.FadeOut(1.0f);
			
			// Here ScreenInActive runs as the 1 s fade-out ends, which also resets every text to
			// full opacity.
			Invoke( "ScreenInActive", 1.0f );
		}
	}
	
	void ScreenInActive()
	{
		foreach( SpriteText i_Info in m_alSpriteText )
			i_Info.SetAlpha(1.0f);

		m_ubScreenFade.SetUseStatus( false );
		Define.SetActiveRecursively( m_objScreenFade, false );
	}
	/// <summary>
	/// Sets the help data.
	/// </summary>
	/// <param name="nHelpTextIndex">Help text index.</param>
	/// <param name="strHelpImage1">String help image1.</param>
	/// <param name="strHelpImage2">String help image2.</param>
	/// <param name="isActiveAfter">Active state of the help images afterwards.</param>
	public void SetHelpData( int nHelpTextIndex, 
				 string strHelpImage1, 
				 string strHelpImage2,
				 bool isActiveAfter )
	{
		// Shows the explanation panel, the text for the index, the Next button and the continue
		// label. Images are handled only when a first image name is given.
		m_ubExplainBack.SetUseStatus( true );

		string strHelpText = string.Empty;

		// An index with no case leaves the text empty, so the panel still appears, with a blank
		// text.
		switch( nHelpTextIndex  )
		{
		case 0: strHelpText = Define.STRING_EXPDATA0 	; break;
		case 1: strHelpText = Define.STRING_EXPDATA1 	; break;
		case 2: strHelpText = Define.STRING_EXPDATA2 	; break;
		case 3: strHelpText = Define.STRING_EXPDATA3 	; break;
		case 4: strHelpText = Define.STRING_EXPDATA4 	; break;
		case 5: strHelpText = Define.STRING_EXPDATA5 	; break;
		case 6: strHelpText = Define.STRING_EXPDATA6 	; break;
		case 7: strHelpText = Define.STRING_EXPDATA7 	; break;
			
		case 9: strHelpText = Define.STRING_EXPDATA9 	; break;
		case 10: strHelpText = Define.STRING_EXPDATA10 	; break;
		case 11: strHelpText = Define.STRING_EXPDATA11 	; break;
		case 12: strHelpText = Define.STRING_EXPDATA12 	; break;
		case 13: strHelpText = Define.STRING_EXPDATA13 	; break;
		case 14: strHelpText = Define.STRING_EXPDATA14 	; break;
		case 15: strHelpText = Define.STRING_EXPDATA15 	; break;
		case 16: strHelpText = Define.STRING_EXPDATA16 	; break;
		case 17: strHelpText = Define.STRING_EXPDATA17 	; break;
		case 18: strHelpText = Define.STRING_EXPDATA18 	; break;
		case 19: strHelpText = Define.STRING_EXPDATA19 	; break;
		case 20: strHelpText = Define.STRING_EXPDATA20 	; break;

		case 21: strHelpText = Define.STRING_EXPDATA2_1 	; break;
		}

		m_sptExplainText.SetText( strHelpText, Color.black );
		
		m_ubNextButton.SetUseStatus( true );
		m_alSpriteText[11].SetText( Define.STRING_CONTINUE, Color.black );

		// The second image is looked up only inside this branch. With an empty first name, no
		// image is touched and blinking stays off.
		if( strHelpImage1 != string.Empty )
		{
			m_isAfterActive = isActiveAfter;

			m_isHelpSign = true;
			
			if( strHelpImage1.Contains( "PhoneGyro" ) )
			{
				Define.SetActiveRecursively( m_objPhoneGyro, true );
			}
			
			// GameObject.Find sees only active objects, so a help image must be active to be used.
			// Its parent is stored, and the image is moved to the scene root until NextStep
			// restores it.
			if( GameObject.Find( strHelpImage1 ) )
			{
				m_objHelpImage1 = GameObject.Find( strHelpImage1 );
				m_trsHelpParent1 = m_objHelpImage1.transform.parent;
				m_objHelpImage1.transform.parent = null;

				if( strHelpImage1.Contains( "BobFront" ) )
				{
					// A BobFront image is forced active. Its CrashLeft, CrashRight and CrashTop
					// effects are detached, hidden and stored so NextStep can put them back under
					// it.
					Define.SetActiveRecursively( m_objHelpImage1, true );
					
					//.. 충돌 효과 위치변경
					if( GameObject.Find( "CrashLeft" ) )
					{
						m_objCrashLeft = GameObject.Find( "CrashLeft" );
						GameObject.Find( "CrashLeft" ).transform.parent = null;
						Define.SetActiveRecursively( GameObject.Find( "CrashLeft" ), false );
					}

					if( GameObject.Find( "CrashRight" ) )
					{
						m_objCrashRight = GameObject.Find( "CrashRight" );
						GameObject.Find( "CrashRight" ).transform.parent = null;
						Define.SetActiveRecursively( GameObject.Find( "CrashRight" ), false );
					}
					
					if( GameObject.Find( "CrashTop" ) )
					{
						m_objCrashTop = GameObject.Find( "CrashTop" );
						GameObject.Find( "CrashTop" ).transform.parent = null;
						Define.SetActiveRecursively( GameObject.Find( "CrashTop" ), false );
					}
				}
			}
			
			if( GameObject.Find( strHelpImage2 ) )
			{
				m_objHelpImage2 = GameObject.Find( strHelpImage2 );
				m_trsHelpParent2 = m_objHelpImage2.transform.parent;
				m_objHelpImage2.transform.parent = null;
			}
			
			// If neither image was found, blinking is turned off again.
			if( m_objHelpImage1 == null && m_objHelpImage2 == null )
			{
				m_isHelpSign	= false;
				m_objHelpImage1 = null;
				m_objHelpImage2 = null;
			}
		}
	}
	
	public void NextStep()
	{
		// The button sound plays only when a SoundManager object exists.
		if( GameObject.Find( "SoundManager" ) ) GameObject.Find( "SoundManager" ).GetComponent<CSoundManager>().PlaySound( Define.SOUND_BUTTON );
		
		m_ubTutorialDisplay.SetUseStatus( true );
		m_ubNextButton.SetUseStatus( false );
		m_ubExplainBack.SetUseStatus( false );
		
		m_alSpriteText[11].SetText( string.Empty );
		m_sptExplainText.SetText( string.Empty );
		
		m_isHelpSign = false;
		
		// Each stored image takes the isActiveAfter state from SetHelpData and returns to its
		// stored parent. A BobFront image is then made active regardless, and the stored crash
		// effects are reparented under it and hidden.
		if( m_objHelpImage1 )
		{
			Define.SetActiveRecursively( m_objHelpImage1, m_isAfterActive );
			
			if( m_trsHelpParent1 ) m_objHelpImage1.transform.parent = m_trsHelpParent1;
			
			if( m_objHelpImage1.name.Contains( "BobFront" ) )
			{
				Define.SetActiveRecursively( m_objHelpImage1, true );
				
				//.. 충돌 효과 위치변경
				if( null != m_objCrashLeft )
				{
					m_objCrashLeft.transform.parent = m_objHelpImage1.transform;
					Define.SetActiveRecursively( m_objCrashLeft, false );
				}
				
				if( null != m_objCrashRight )
				{
					m_objCrashRight.transform.parent = m_objHelpImage1.transform;
					Define.SetActiveRecursively( m_objCrashRight, false );
				}
				
				if( null != m_objCrashTop )
				{
					m_objCrashTop.transform.parent = m_objHelpImage1.transform;
					Define.SetActiveRecursively( m_objCrashTop, false );
				}
			}
		}

		if( m_objHelpImage2 )
		{
			Define.SetActiveRecursively( m_objHelpImage2, m_isAfterActive );
			
			if( m_trsHelpParent2 ) m_objHelpImage2.transform.parent = m_trsHelpParent2;
		}

		// Clears the step's references before the manager advances, so a SetHelpData call for the
		// next step never sees a stale image from this one.
		m_objHelpImage1 = null;
		m_objHelpImage2 = null;
		
		m_isAfterActive = false;
		
		m_clsTutorialMgr.NextStep();
	}
}
