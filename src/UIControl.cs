/*
 * Drives a bobsleigh course's in-race and result screens: it switches panel groups by game state,
 * moves progress markers, animates countdown, road-sign, crash and timing highlights through
 * coroutines, and runs the ranking list and name entry after a run. A GameManager, found by the
 * course number, supplies the state, the movement transform and the game actions. FixedUpdate
 * reads that state to poll the pause and camera buttons and to tilt the front model. StartGameUI
 * needs the course number already set, and it ends in Clear, which resets the number to -1. Init
 * must then set it again, because FixedUpdate and OnGUI do nothing while it is negative.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIControl : MonoBehaviour {

	/// <summary>
	/// Skin applied only while the name-entry text area is drawn in OnGUI.
	/// </summary>
	public GUISkin m_Skin;

	public GameObject	m_objDistance;
	public GameObject	m_objPlayInit;
	public GameObject	m_objPlayCount;
	public GameObject	m_objPlayStart;
	public GameObject	m_objPlayControl;
	public GameObject	m_objPlayText;
	public GameObject	m_objFinish;
	public GameObject	m_objRegDlg;
	public GameObject	m_objPause;
	public GameObject	m_objGameTip;
	public GameObject	m_objPointDlg;
	public GameObject   m_objCoinInfo;
	public GameObject	m_objLevel1;
	public GameObject	m_objLevel21;
	public GameObject	m_objLevel22;
	public GameObject	m_objLocal;
	public GameObject	m_objLocalEmpty;
	public GameObject	m_objWorld;
	public GameObject	m_objWorldEmpty;
	public GameObject	m_objCountDown;
	public GameObject	m_objResultSuccess;
	public GameObject	m_objResultFail;
	public GameObject	m_objNoticeDlg;
	public GameObject	m_objRoadSign1;
	public GameObject	m_objRoadSign2;
	public GameObject	m_objExitDlg;
	public GameObject	m_objBestTime;
	public GameObject	m_objBestKind;
	public GameObject	m_objChangeScreen;
	public GameObject  	m_objReplayDisplay;
	public GameObject  	m_objExitMode;
	/// <summary>
	/// Ranking row objects. DisplayRankData fills them in order from index 0, one row per list
	/// entry on the current page, and SetRankBtn hides the first five while new data loads.
	/// </summary>
	public GameObject[] m_oaRankData;
	public GameObject   m_objPointInfo;
	public GameObject	m_objRestartBtn;
	public GameObject	m_objShadowPos;

	public Texture[] m_texLevel;
	public Texture[] m_texRoadSign;
	public Texture[] m_texBobImage;
	public Texture[] m_texBobIcon;
	public Texture[] m_texDevice;
	
	/// <summary>
	/// Text fields addressed by fixed index throughout the class, for example 23 speed, 24 time, 29
	/// best time, 36 and 37 angles. The FINISH, REGDLG and POINTINFO branches read m_objTextList
	/// with the same index, so it needs at least as many entries as this array.
	/// </summary>
	public SpriteText[] m_stTextList;
	public GameObject[] m_objTextList;

	// UI
	public CUIBase	m_ubWorldEmpty;
	public CUIBase	m_ubCountDown;
	public CUIBase	m_ubBobPosition;
	public CUIBase	m_ubShadowPosition;
	public CUIBase	m_ubContinueChk1;
	public CUIBase	m_ubContinueChk2;
	public CUIBase	m_ubDisplaySpeed;
	public CUIBase	m_ubDisplayTime;
	public CUIBase	m_ubBestRankTime;
	public CUIBase	m_ubCourseFail;
	public CUIBase	m_ubRegButton;
	public CUIBase	m_ubRankLoading;
	public CUIBase	m_ubLocalRankBtn;
	public CUIBase	m_ubWorldRankBtn;
	public CUIBase	m_ubRankUpBtn;
	public CUIBase	m_ubRankDownBtn;
	public CUIBase 	m_ubPauseBtn;
	public CUIBase	m_ubExitBtn;
	public CUIBase	m_ubReplayBtn;
	public CUIBase 	m_ubRoadSign1;
	public CUIBase 	m_ubRoadSign2;
	public CUIBase	m_ubCameraMode;
	public CUIBase 	m_ubChangeScreen;
	public CUIBase	m_ubRankTime;
	public CUIBase	m_ubPauseBack;
	public CUIBase	m_ubPauseContinue;
	public CUIBase	m_ubPauseStop;
	public CUIBase	m_ubTipNext;
	public CUIBase	m_ubTipBack;
	public CUIBase	m_ubFootHit;
	public CUIBase	m_ubHandBreak;
	public CUIBase	m_ubArrowLeft;
	public CUIBase	m_ubArrowRight;
	public CUIBase	m_ubExitMode;
	public CUIBase  m_ubInitBack;
	public CUIBase 	m_ubRotDisplay;
	public CUIBase	m_ubResultBack;
	public CUIBase m_ubRestartBtn;
	public CUIBase[] m_ubRankKind;
	
	/// <summary>
	/// Front view model of the sled. SetBobsleighAngle sets its material, rotation and crash
	/// overlays, and skips all of that while the object is inactive.
	/// </summary>
	public GameObject m_objBobFront;
	/// <summary>
	/// Rider figure on the front view. SetAngle eases its local z toward a target and yaws it by
	/// the steering value.
	/// </summary>
	public GameObject m_objBobFrontChar;
	/// <summary>
	/// Indexed by the GameManager's m_nBobKind when the front model returns to its default pose.
	/// </summary>
	public Material[] m_matBobFront;
	public GameObject m_objPhoneGyro;
	/// <summary>
	/// Top angle from the last angle update, in the 0..360 scale and taken before any replay
	/// reflection. Clear resets it to 0.
	/// </summary>
	public float	  m_fFrontAngle = 0;

	public GameObject m_objCrashTop;
	public GameObject m_objCrashLeft;
	public GameObject m_objCrashRight;

	/// <summary>
	/// Slope angle in degrees from the last angle update. Clear resets it to 0.
	/// </summary>
	public float m_fSlopeAngle = 0;

	/// <summary>
	/// Indexed by CXMLManager.m_nRacingID, but only for IDs 0 to 4 in SetShadowPosition.
	/// </summary>
	public Texture[] m_texShadowPos;
	/// <summary>
	/// Four foot-button textures. Entries 2 and 3 are used for auto-start in a GameScene, and 0 and
	/// 1 otherwise.
	/// </summary>
	public Texture[] m_texFoot;
	
	GameManager m_clsGameManager;

	CSoundManager m_csSoundManager;
	CInputManager m_clsInputManager;
	DataManager	m_clsDataManager;

	/// <summary>
	/// True from the first ShowCountUI until CountUI finishes. While it is set, repeated
	/// ShowCountUI calls neither restart the countdown nor schedule a second recording start.
	/// </summary>
	bool	m_isCountDown = false;
	/// <summary>
	/// Course number. A value of -1 makes FixedUpdate and OnGUI return at once. The number also
	/// forms the GameManager object name and indexes the rank, level and point tables.
	/// </summary>
	int 	m_nSelCourse = -1;
	/// <summary>
	/// Ranking page, kept between 0 and 4 by the page buttons.
	/// </summary>
	int	 	m_nDisplayPage = 0;
	byte	m_bRankKind;
	/// <summary>
	/// Course length already multiplied by m_fScaleX in SetCourseDistance, so the scale cancels out
	/// in the marker formulas.
	/// </summary>
	float 	m_fCourseLen = 0;
	string  m_szInputName = string.Empty;
	/// <summary>
	/// Time of the last accepted button press or swipe. FixedUpdate ignores buttons for 0.5 s after
	/// it, and Update ignores swipes for 0.3 s after it, so one press counts once.
	/// </summary>
	float	m_fSendTime;
	/// <summary>
	/// Last flip of the blinking replay label, checked against a 0.5 s interval in FixedUpdate.
	/// </summary>
	float	m_fOnOffTime;
	/// <summary>
	/// Screen position where the last ranking swipe began.
	/// </summary>
	Vector3 m_v3DownPos = new Vector3(0, 0, 0);
	/// <summary>
	/// Name of the last road-sign collider handled. The same sign is not shown twice in a row.
	/// </summary>
	string	m_strSignName = string.Empty;
	/// <summary>
	/// Sled transform taken from the GameManager and read for the front-model angles.
	/// </summary>
	Transform	m_trsMove;
	bool	m_isRealMode = true;
	bool	m_isTopCrash = false;
	bool	m_isLeftCrash = false;
	bool	m_isRightCrash = false;
	/// <summary>
	/// Turns on the half-second blinking of the replay label during REPLAY and REVIEW.
	/// </summary>
	bool	m_isOnOff = false;
	/// <summary>
	/// Last recorded state handled by ReplayGameState, so each state change is acted on once.
	/// </summary>
	GAME_STATE m_eOldRepGameState = GAME_STATE.READY;
	bool	m_isRankRegOK = false;
	bool	m_isWorldTime = false;
	int		m_nCheckLapTime = 0;
	float 	m_fScaleX = 1.0f;
	float	m_fTargetPos = -1f;
	/// <summary>
	/// Rank filter selection. The value 5 is what resets restore, and it highlights the sixth of
	/// the six m_ubRankKind buttons.
	/// </summary>
	byte	m_bBobSelect = 5;
	/// <summary>
	/// Set while a server ranking request is outstanding. DisplayRankData clears it; until then
	/// ServerRankBtn and BobKindSelect ignore input.
	/// </summary>
	bool	m_isWaitServerData = false;

	/// <summary>
	/// Scene object named BobSleighClone. Each update gives it the pose of m_trsMove, and the angle
	/// math reads its axes; without it the angle update is skipped.
	/// </summary>
	GameObject m_objTrsMoveClone;

	/// <summary>
	/// Finds the sound, input and data managers and the course's GameManager by object name,
	/// skipping any lookup whose object is absent. The GameManager name is "GameManager" plus
	/// m_nSelCourse, so course 3 looks for "GameManager3". The course number must therefore be set
	/// before this call.
	/// </summary>
	public void StartGameUI() {
		if(GameObject.Find("SoundManager")) {
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
		}
		if(GameObject.Find("InputManager")) {
			m_clsInputManager = GameObject.Find("InputManager").GetComponent<CInputManager>();
			if(m_clsInputManager) {
				m_clsInputManager.SetUIList("UIGame");
			}
		}

		if(GameObject.Find("DataManager")) {
			m_clsDataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}

		string strGameManager = "GameManager" + m_nSelCourse;
		if(GameObject.Find(strGameManager)) {
			m_clsGameManager = GameObject.Find(strGameManager).GetComponent<GameManager>();
			m_trsMove = m_clsGameManager.m_trsMove;

			string strLevel = Application.loadedLevelName;
			// Auto-start in a scene whose name contains GameScene gives the foot button texture
			// pair 2/3. Every other case gives it pair 0/1.
			if(strLevel.Contains("GameScene") && CXMLManager.IsAutoStart()) {
				m_ubFootHit.SetTexture(TEXTURE_STATE.normal, m_texFoot[2]);
				m_ubFootHit.SetTexture(TEXTURE_STATE.hover, m_texFoot[3]);
				m_ubFootHit.SetTexture(TEXTURE_STATE.armed, m_texFoot[3]);
			} else {
				m_ubFootHit.SetTexture(TEXTURE_STATE.normal, m_texFoot[0]);
				m_ubFootHit.SetTexture(TEXTURE_STATE.hover, m_texFoot[1]);
				m_ubFootHit.SetTexture(TEXTURE_STATE.armed, m_texFoot[1]);
			}

			// The four control buttons are passed to the GameManager, which reads their touch
			// states during play.
			m_clsGameManager.SetButtonUIBase(m_ubFootHit, m_ubHandBreak, m_ubArrowLeft, m_ubArrowRight);
		}

		GameObject objSpriteCamera = GameObject.Find("SpriteCamera");
		if(objSpriteCamera) {
			SpriteCamera scSprite = objSpriteCamera.GetComponent<SpriteCamera>();
			// Without a SpriteCamera, m_fScaleX keeps its previous value, which starts at 1.
			m_fScaleX = scSprite.GetScaleX();
		}

		m_objTrsMoveClone = GameObject.Find("BobSleighClone");
		// Clear runs last, so the course number is -1 again on return and Init has to follow.
		Clear();
	}
	
	/// <summary>
	/// Returns the UI to its pre-race state: hides the play panels, resets button states, texts,
	/// markers and crash flags, and puts the sled front back in its default pose. It reaches
	/// m_clsGameManager through SetTimeText, so a GameManager must already be found.
	/// </summary>
	public void Clear() {
		m_nSelCourse = -1;
		// A countdown still running belongs to the scene being left.
		StopCoroutine("CountUI");
		m_isCountDown = false;

		SetActiveUI(m_objPlayInit, false, true);
		SetActiveUI(m_objDistance, false, true);
		SetActiveUI(m_objPlayCount, false, true);
		SetActiveUI(m_objPlayStart, false, true);
		SetActiveUI(m_objPlayControl, false, true);
		SetActiveUI(m_objPlayText, false, true);
		SetActiveUI(m_objFinish, false, true);
		SetActiveUI(m_objRegDlg, false, true);
		SetActiveUI(m_objPointDlg, false, true);
		SetActiveUI(m_objCoinInfo, false, true);

		Define.SetActiveRecursively(m_objExitDlg, false);
		m_ubExitBtn.SetButtonState(TOUCH_STATE.TS_NONE);
		m_ubPauseBtn.SetButtonState(TOUCH_STATE.TS_NONE);
		m_ubHandBreak.SetButtonState(TOUCH_STATE.TS_NONE);

		m_ubExitMode.SetButtonManualState(TOUCH_STATE.TS_NONE);
		m_ubExitMode.SetButtonState(TOUCH_STATE.TS_NONE);
		m_ubExitMode.SetUseStatus(false);
	
		m_ubPauseContinue.SetButtonManualState(TOUCH_STATE.TS_NONE);
		m_ubPauseContinue.SetButtonState(TOUCH_STATE.TS_NONE);
		m_ubPauseContinue.SetUseStatus(false);

		m_ubPauseStop.SetButtonManualState(TOUCH_STATE.TS_NONE);
		m_ubPauseStop.SetButtonState(TOUCH_STATE.TS_NONE);

		m_ubHandBreak.SetUseStatus(false);

		// SetTimeText writes only while the GameManager is not in its gained-time highlight.
		SetTimeText("00:00.000");
		SetSpeedText(0);
		// Distance 0 puts the bob marker at x 390, the left end of the progress bar.
		SetPosition(0);
		// Zero hides the shadow marker instead of placing it.
		SetShadowPosition(0);

		m_objShadowPos.SetActive(false);

		m_strSignName = string.Empty;
		m_fTargetPos = -1f;
		m_fFrontAngle = 0;
		m_isTopCrash = false;
		m_isLeftCrash = false;
		m_isRightCrash = false;
		m_isRankRegOK = false;
		m_isOnOff = false;
		m_fSlopeAngle = 0;
		m_bBobSelect = 5;
		
		Define.SetActiveRecursively(m_objReplayDisplay, false);
		Define.SetActiveRecursively(m_objExitMode, false);
		
		m_eOldRepGameState = GAME_STATE.READY;
		
		SetAngle(0f, CONTROL_STATE.CONTROL_NONE);
		SetBobsleighAngle(true);
	}
	
	/// <summary>
	/// On the result screen, a vertical drag of more than 20 pixels pages the ranking list.
	/// Input.mousePosition has its origin at the bottom left, so a drag ending lower pages up and
	/// one ending higher pages down. For example, pressing at y 300 and releasing at y 250 gives
	/// -50 and calls RankUpBtn. A page button marked m_isNoUse blocks its swipe.
	/// </summary>
	void Update() {
		if(m_clsGameManager && m_clsGameManager.m_eGameState == GAME_STATE.FINISH) {
			float fSendElapsed = Time.time - m_fSendTime;
			if(fSendElapsed > 0.3f) {
				if(Input.GetMouseButtonDown(0)) {
					m_v3DownPos = Input.mousePosition;
				} else if(Input.GetMouseButtonUp(0)) {
					Vector3 v3Drag = Input.mousePosition - m_v3DownPos;
					if(Mathf.Abs(v3Drag.y) > 20) {
						if(v3Drag.y < 0) {
							if(!m_ubRankUpBtn.m_isNoUse) {
								RankUpBtn();
								m_fSendTime = Time.time;
							}
						} else if(v3Drag.y > 0) {
							if(!m_ubRankDownBtn.m_isNoUse) {
								RankDownBtn();
								m_fSendTime = Time.time;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// On every physics step in a running state, keeps the front model's angle in step with the
	/// sled; in PLAY and PAUSE it also polls the on-screen buttons. A press counts only 0.5 s after
	/// the previous accepted one, through the shared m_fSendTime, so a held button does not toggle
	/// pause or the camera on consecutive steps.
	/// </summary>
	void FixedUpdate() {
		if(m_nSelCourse < 0 || m_clsGameManager == null) return;
	
		switch(m_clsGameManager.m_eGameState) {
		case GAME_STATE.TUTORIAL:
			SetBobsleighAngle(false);
			break;
		case GAME_STATE.REPLAY:
		case GAME_STATE.REVIEW:
			// While blinking is on, the replay label flips visibility every 0.5 s, one full on/off
			// cycle per second.
			if(m_isOnOff) {
				float fOnOffElapsed = Time.time - m_fOnOffTime;
				if(fOnOffElapsed > 0.5f) {
					m_fOnOffTime = Time.time;
					Define.SetActiveRecursively(m_objReplayDisplay, !Define.IsActive(m_objReplayDisplay));
				}				
			}
			SetBobsleighAngle(false);
			break;
		case GAME_STATE.COUNT:
		case GAME_STATE.START:
			SetBobsleighAngle(false);
			break;
		case GAME_STATE.PLAY:
			float fPlayElapsed = Time.time - m_fSendTime;
			if(fPlayElapsed > 0.5f) {
				// Both TS_DOWN and TS_DOWNED count as a press, so a held button is still seen
				// after the first step.
				if(m_ubPauseBtn.GetButtonState() == TOUCH_STATE.TS_DOWN || m_ubPauseBtn.GetButtonState() == TOUCH_STATE.TS_DOWNED) {
					if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_BUTTON);

					m_fSendTime = Time.time;
					m_clsGameManager.Pause();
				}
			
				if(m_ubCameraMode.GetButtonState() == TOUCH_STATE.TS_DOWN || m_ubCameraMode.GetButtonState() == TOUCH_STATE.TS_DOWNED) {
					if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
						
					m_fSendTime = Time.time;
					ChangeCameraMode();
				}
			}
			SetBobsleighAngle(false);
			break;
		case GAME_STATE.PAUSE:
			float fPauseElapsed = Time.time - m_fSendTime;
			if(fPauseElapsed > 0.5f) {
				if(m_ubPauseContinue.GetButtonState() == TOUCH_STATE.TS_DOWN || m_ubPauseContinue.GetButtonState() == TOUCH_STATE.TS_DOWNED) {
					if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
				
					m_fSendTime = Time.time;
					m_clsGameManager.PauseContinue();
				}
				
				if(m_ubPauseStop.GetButtonState() == TOUCH_STATE.TS_DOWN || m_ubPauseStop.GetButtonState() == TOUCH_STATE.TS_DOWNED) {
					if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
					
					m_fSendTime = Time.time;
					m_clsGameManager.PauseStop();
				}
			}
			SetBobsleighAngle(false);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Draws the name-entry field only in REGDLG.
	/// </summary>
	void OnGUI() {
		if(m_nSelCourse < 0 || m_clsGameManager == null) return;
		
	    if (m_clsGameManager.m_eGameState == GAME_STATE.REGDLG) {
	        const int nMaxLength = 10;
	        GUI.skin = m_Skin;
	        // The matrix scales an 800x480 layout to the screen and offsets it by one pixel. On a
	        // 1600x960 screen the box at (240, 197) lands at (481, 395) and is 620x80.
	        GUI.matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, new Vector3((float)Screen.width / 800, (float)Screen.height / 480, 1));
	        GUI.depth = 0;
			
	        m_szInputName = GUI.TextArea(new Rect(240, 197, 310, 40), m_szInputName, nMaxLength, "Daum_30");
	        // Input is capped at 10 characters, and typed spaces are stripped every frame.
	        m_szInputName = m_szInputName.Replace(" ", string.Empty);
	    }
	}

	/// <summary>
	/// Starts a course's ready screen: shows the READY panels, sets the level number and fills the
	/// local and world best-record panels.
	/// </summary>
	public void Init(int nSelCourse) {
		m_nSelCourse = nSelCourse;
		SetUIActive(GAME_STATE.READY);
		// Courses 0 to 8 show one digit texture, m_texLevel[n+1], so course 3 shows index 4. From
		// course 9 up, the displayed number n+1 is split into ones and tens. Course 11 gives 12,
		// so Level21 shows index 2 and Level22 index 1; course 9 gives 10, showing 0 and 1.
		if(nSelCourse < 9) {
			Define.SetActiveRecursively(m_objLevel1, true);
			Define.SetActiveRecursively(m_objLevel21, false);
			Define.SetActiveRecursively(m_objLevel22, false);
			m_objLevel1.guiTexture.texture = m_texLevel[nSelCourse+1];
			
		} else {
			Define.SetActiveRecursively(m_objLevel1, false);
			Define.SetActiveRecursively(m_objLevel21, true);
			Define.SetActiveRecursively(m_objLevel22, true);
			
			m_objLevel21.guiTexture.texture = m_texLevel[(nSelCourse+1) % 10];
			m_objLevel22.guiTexture.texture = m_texLevel[(nSelCourse+1) / 10];
		}
		SetInitData(true);
			
		// In review mode, the GameManager's review data is loaded two seconds later through
		// Invoke.
		if(m_clsGameManager.m_eGameState == GAME_STATE.REVIEW) {
			Invoke("ReviewDataLoad" , 2);
		}
	}
	
	void ReviewDataLoad() {
		m_clsGameManager.ReviewDataLoad();
	}

	/// <summary>
	/// Enters the countdown. The first call starts CountUI and schedules GameRecordStart three
	/// seconds later, the moment the third beat ends. Later calls while it runs only refresh the
	/// panels and markers.
	/// </summary>
	public void ShowCountUI(float fContinueChk1, float fContinueChk2) {
		SetUIActive(GAME_STATE.COUNT);
		
		if(!m_isCountDown) {
			m_isCountDown = true;
			Invoke("GameRecordStart", 3);
			
			StopCoroutine("CountUI");
			StartCoroutine("CountUI");
		}

		// Hides the ready-screen record panels.
		SetInitData(false);

		// Places the continue-point markers with the same mapping as SetPosition. A value at or
		// below 0.00001 parks the marker at x -1000, off the visible bar.
		if(fContinueChk1 > 0.00001f) {
			float fPos = 390f + (fContinueChk1 * m_fScaleX / m_fCourseLen * 340f);
			m_ubContinueChk1.SetPosition(new Vector2(fPos, 30));
		} else {
			m_ubContinueChk1.SetPosition(new Vector2(-1000, 30));
		}

		if(fContinueChk2 > 0.00001f) {
			float fPos = 390f + (fContinueChk2 * m_fScaleX / m_fCourseLen * 340f);
			m_ubContinueChk2.SetPosition(new Vector2(fPos, 30));
		} else {
			m_ubContinueChk2.SetPosition(new Vector2(-1000, 30));
		}
	}

	/// <summary>
	/// Plays three one-second beats, each switching m_ubCountDown to the next manual state with a
	/// one-second scale change, fade and tick sound. A fourth state follows at base scale and full
	/// alpha, with a different sound.
	/// </summary>
	IEnumerator CountUI() {
		Vector2 v2BaseScale = new Vector2(100, 100);
		
		m_ubCountDown.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
		m_ubCountDown.ScaleChange(v2BaseScale, new Vector2(1, 1), 1);
		m_ubCountDown.FadeOut(1);
		if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_TIME);

		yield return new WaitForSeconds(1);
		m_ubCountDown.SetButtonManualState(TOUCH_STATE.TS_ON);
		m_ubCountDown.ScaleChange(v2BaseScale, new Vector2(1, 1), 1);
		m_ubCountDown.FadeOut(1);
		if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_TIME);
		
		yield return new WaitForSeconds(1);
		m_ubCountDown.SetButtonManualState(TOUCH_STATE.TS_DOWN);
		m_ubCountDown.ScaleChange(v2BaseScale, new Vector2(1, 1), 1);
		m_ubCountDown.FadeOut(1);
		if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_TIME);
		
		yield return new WaitForSeconds(1);
		m_ubCountDown.SetButtonManualState(TOUCH_STATE.TS_NOUSE);
		m_ubCountDown.SetScale(v2BaseScale);
		m_ubCountDown.SetAlpha(1);
		if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_TIME2);

		yield return new WaitForSeconds(0.3f);
		
		// After a further 0.3 s and an end-of-frame wait, about 3.3 s from the start, the state at
		// that moment decides whether the tutorial, review or normal game starts.
		yield return new WaitForEndOfFrame();
		
		m_isCountDown = false;
		if(m_clsGameManager.m_eGameState == GAME_STATE.TUTORIAL) {
			ReplayUISet(true);
			m_clsGameManager.TutorialStart();
		} else if(m_clsGameManager.m_eGameState == GAME_STATE.REVIEW) {
			ReplayUISet(true);
			m_clsGameManager.ReviewStart();
		} else {
			m_clsGameManager.GameStart();
		}
	}
	
	/// <summary>
	/// Shows and hides panel groups for a game state. Each branch sets most panels explicitly
	/// instead of relying on the previous state. States without a branch leave the UI untouched.
	/// </summary>
	public void SetUIActive(GAME_STATE eGameState) {
		switch(eGameState) {
		case GAME_STATE.READY:
			SetActiveUI(m_objPlayInit, true, true);
			SetActiveUI(m_objDistance, false, true);
			SetActiveUI(m_objPlayCount, false, true);
			SetActiveUI(m_objPlayStart, false, true);
			SetActiveUI(m_objPlayControl, false, true);
			SetActiveUI(m_objPlayText, false, true);
			SetActiveUI(m_objFinish, false, true);
			SetActiveUI(m_objRegDlg, false, true);
			SetActiveUI(m_objPause, false, true);
			SetActiveUI(m_objGameTip, false, true);
			SetActiveUI(m_objPointDlg, false, true);
			SetActiveUI(m_objCoinInfo, false, true);

			m_ubHandBreak.SetUseStatus(false);
			break;
		case GAME_STATE.COUNT:
			SetActiveUI(m_objPlayInit, false, true);
			SetActiveUI(m_objDistance, true, true);
			SetActiveUI(m_objPlayCount, true, true);
			SetActiveUI(m_objPlayStart, true, true);
			SetActiveUI(m_objPlayControl, false, true);
			SetActiveUI(m_objPlayText, true, true);
			SetActiveUI(m_objFinish, false, true);
			SetActiveUI(m_objRegDlg, false, true);
			SetActiveUI(m_objPause, false, true);
			SetActiveUI(m_objGameTip, false, true);
			SetActiveUI(m_objPointDlg, false, true);
			// The coin counter appears only in a normal run, not in review or tutorial.
			if(m_clsGameManager.m_isReview || m_clsGameManager.m_isTutorial) {
				SetActiveUI(m_objCoinInfo, false, true);
			} else {
				SetActiveUI(m_objCoinInfo, true, true);
			}
			// An empty name adds zero coins and refreshes the coin text.
			CoinGain(string.Empty);

			m_ubFootHit.SetButtonState(TOUCH_STATE.TS_NONE);
			m_ubFootHit.SetButtonManualState(TOUCH_STATE.TS_NONE);
			m_ubHandBreak.SetUseStatus(false);
			SetBobsleighAngle(true);
			break;
		case GAME_STATE.START:
			SetActiveUI(m_objPlayInit, false, true);
			SetActiveUI(m_objDistance, true, true);
			SetActiveUI(m_objPlayCount, false, true);
			SetActiveUI(m_objPlayStart, true, true);
			SetActiveUI(m_objPlayControl, false, true);
			SetActiveUI(m_objPlayText, true, true);
			SetActiveUI(m_objFinish, false, true);
			SetActiveUI(m_objRegDlg, false, true);
			SetActiveUI(m_objPointDlg, false, true);
			if(m_clsGameManager.m_isReview || m_clsGameManager.m_isTutorial) {
				SetActiveUI(m_objCoinInfo, false, true);
			} else {
				SetActiveUI(m_objCoinInfo, true, true);
			}
			
			m_ubFootHit.SetButtonState(TOUCH_STATE.TS_NONE);
			m_ubFootHit.SetButtonManualState(TOUCH_STATE.TS_NONE);
			SetBobsleighAngle(true);
			break;
		case GAME_STATE.PLAY:
			SetActiveUI(m_objPlayInit, false, true);
			SetActiveUI(m_objDistance, true, true);
			SetActiveUI(m_objPlayCount, false, true);
			SetActiveUI(m_objPlayStart, false, true);
			SetActiveUI(m_objPlayControl, true, true);
			SetActiveUI(m_objPlayText, true, true);
			SetActiveUI(m_objFinish, false, true);
			SetActiveUI(m_objRegDlg, false, true);
			SetActiveUI(m_objPointDlg, false, true);
			if(m_clsGameManager.m_isReview || m_clsGameManager.m_isTutorial) {
				SetActiveUI(m_objCoinInfo, false, true);
			} else {
				SetActiveUI(m_objCoinInfo, true, true);
			}

			SetAngle(0f, CONTROL_STATE.CONTROL_NONE);
			m_ubHandBreak.SetUseStatus(false);
			// The hand brake becomes usable two seconds after play begins, through
			// HandBreakActive.
			Invoke("HandBreakActive", 2);
			SetBobsleighAngle(true);

			// Gyro control in a normal run dims the steering arrows to 0.25 and shows the phone
			// art. Every other case uses 0.5 and hides the phone art.
			if(!m_clsGameManager.m_isReview && !m_clsGameManager.m_isTutorial && CXMLManager.m_clsOptionData.m_nControl >= Define.CONTROL_1GYRO) {
				m_ubArrowLeft.SetAlpha(0.25f);
				m_ubArrowRight.SetAlpha(0.25f);
				m_objPhoneGyro.SetActive(true);
			} else {
				m_ubArrowLeft.SetAlpha(0.5f);
				m_ubArrowRight.SetAlpha(0.5f);
				m_objPhoneGyro.SetActive(false);
			}
			break;
		case GAME_STATE.FINISH:
			// Stopping the crash blinks early skips the line where each clears its own flag. The
			// flags are cleared here so CheckSpeedDisplay can start those blinks again.
			StopCoroutine("CrashTopOn");
			StopCoroutine("CrashLeftOn");
			StopCoroutine("CrashRightOn");
			m_isTopCrash = m_isLeftCrash = m_isRightCrash = false;
		
			SetActiveUI(m_objPlayInit, false, true);
			SetActiveUI(m_objDistance, false, true);
			SetActiveUI(m_objPlayCount, false, true);
			SetActiveUI(m_objPlayStart, false, true);
			SetActiveUI(m_objPlayControl, false, true);
			SetActiveUI(m_objPlayText, false, true);
			SetActiveUI(m_objRegDlg, false, true);
			SetActiveUI(m_objFinish, true, true);
			SetActiveUI(m_objPause, false, true);
			SetActiveUI(m_objGameTip, false, true);
			SetActiveUI(m_objPointDlg, false, true);
			SetActiveUI(m_objCoinInfo, false, true);
			
			// Restores full alpha on every visible text and ranking row, undoing the 0.1 dimming
			// applied by REGDLG and POINTINFO.
			for(int    i  = 0; i < m_stTextList.Length; i++) {
				if(Define.IsActive(m_objTextList[i])) {
					m_stTextList[i].SetAlpha(1);
				}
			}
			foreach(GameObject objRank in m_oaRankData) {
				if(!Define.IsActive(objRank)) continue;
			
				SpriteText[] arrSprite = objRank.GetComponentsInChildren<SpriteText>(true);
				foreach(SpriteText item in arrSprite) {
					item.SetAlpha(1);
				}
			}
			break;
		case GAME_STATE.REGDLG:
			SetActiveUI(m_objPlayInit, false, true);
			SetActiveUI(m_objDistance, false, true);
			SetActiveUI(m_objPlayCount, false, true);
			SetActiveUI(m_objPlayStart, false, true);
			SetActiveUI(m_objPlayControl, false, true);
			SetActiveUI(m_objPlayText, false, true);
			// The finish panel gets false for its controls but is not deactivated. It stays
			// visible behind the dialog while its CUIBase children get SetUseStatus(false).
			SetActiveUI(m_objFinish, false, false);
			SetActiveUI(m_objRegDlg, true, true);
			SetActiveUI(m_objPointDlg, false, true);
			SetActiveUI(m_objCoinInfo, false, true);

			// Dims every visible text and ranking row to 0.1 so the dialog stands out.
			for(int    i  = 0; i < m_stTextList.Length; i++) {
				if(Define.IsActive(m_objTextList[i])) {
					m_stTextList[i].SetAlpha(0.1f);
				}
			}
			foreach(GameObject objRank in m_oaRankData) {
				if(!Define.IsActive(objRank)) continue;
			
				SpriteText[] arrSprite = objRank.GetComponentsInChildren<SpriteText>(true);
				foreach(SpriteText item in arrSprite) {
					item.SetAlpha(0.1f);
				}
			}
			// Entries 16 to 19 are brought back to full alpha after the dimming: the coin total
			// and the dialog's own labels.
			m_stTextList[16].SetAlpha(1.0f);
			m_stTextList[17].SetAlpha(1.0f);
			m_stTextList[18].SetAlpha(1.0f);
			m_stTextList[19].SetAlpha(1.0f);
			break;
		case GAME_STATE.POINTINFO:
			SetActiveUI(m_objPlayInit, false, true);
			SetActiveUI(m_objDistance, false, true);
			SetActiveUI(m_objPlayCount, false, true);
			SetActiveUI(m_objPlayStart, false, true);
			SetActiveUI(m_objPlayControl, false, true);
			SetActiveUI(m_objPlayText, false, true);
			SetActiveUI(m_objFinish, false, false);
			SetActiveUI(m_objRegDlg, false, true);
			SetActiveUI(m_objPointDlg, true, true);
			SetActiveUI(m_objCoinInfo, false, true);

			for(int    i  = 0; i < m_stTextList.Length; i++) {
				if(Define.IsActive(m_objTextList[i])) {
					m_stTextList[i].SetAlpha(0.1f);
				}
			}
			foreach(GameObject objRank in m_oaRankData) {
				if(!Define.IsActive(objRank)) continue;
			
				SpriteText[] arrSprite = objRank.GetComponentsInChildren<SpriteText>(true);
				foreach(SpriteText item in arrSprite) {
					item.SetAlpha(0.1f);
				}
			}
			// Entry 38 is the point dialog's OK label, set in SetActiveUI.
			m_stTextList[38].SetAlpha(1f);
			break;
		case GAME_STATE.REPLAY:
			StopCoroutine("CrashTopOn");
			StopCoroutine("CrashLeftOn");
			StopCoroutine("CrashRightOn");
			
			SetActiveUI(m_objPlayInit, false, true);
			SetActiveUI(m_objDistance, true, true);
			SetActiveUI(m_objPlayCount, false, true);
			SetActiveUI(m_objPlayStart, true, true);
			SetActiveUI(m_objPlayControl, false, true);
			SetActiveUI(m_objPlayText, true, true);
			SetActiveUI(m_objFinish, false, true);
			SetActiveUI(m_objRegDlg, false, true);
			SetActiveUI(m_objPointDlg, false, true);
			SetActiveUI(m_objCoinInfo, false, true);
			
			// Replay hides the live readouts and the front model until ReplayUISet(true) brings
			// them back.
			ReplayUISet(false);
			break;
		case GAME_STATE.TUTORIAL:
			SetActiveUI(m_objPlayInit, false, true);
			SetActiveUI(m_objDistance, false, true);
			SetActiveUI(m_objPlayCount, false, true);
			SetActiveUI(m_objPlayStart, false, true);
			SetActiveUI(m_objPlayControl, false, true);
			SetActiveUI(m_objPlayText, false, true);
			SetActiveUI(m_objFinish, false, true);
			SetActiveUI(m_objRegDlg, false, true);
			SetActiveUI(m_objPointDlg, false, true);
			SetActiveUI(m_objCoinInfo, false, true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Passes isActive to SetUseStatus on every CUIBase under the object, inactive children
	/// included. When isActiveRecursive is true, it also activates or deactivates the whole tree.
	/// Showing the finish, registration or point dialog, matched by a substring of the object's
	/// name, rewrites their fixed labels each time.
	/// </summary>
	void SetActiveUI(GameObject objActiveUI, bool isActive, bool isActiveRecursive) {
		CUIBase[] arrUI = objActiveUI.GetComponentsInChildren<CUIBase>(true);
		foreach(CUIBase item in arrUI) {
			item.SetUseStatus(isActive);
		}
		
		if(isActiveRecursive) {
			Define.SetActiveRecursively(objActiveUI, isActive);
			if(objActiveUI.name.Contains("UIFinish") && isActive) {
				m_stTextList[12].SetText(Define.STRING_EXIT, Color.black);
				m_stTextList[15].SetText(Define.STRING_REG, Color.black);
				m_stTextList[32].SetText(Define.STRING_FINISH, Color.black);
			} else if(objActiveUI.name.Contains("UIRegDlg") && isActive) {
				m_stTextList[17].SetText(Define.STRING_OK, Color.black);
				m_stTextList[18].SetText(Define.STRING_RANKEXP1, Color.white);
				m_stTextList[19].SetText(Define.STRING_RANKEXP2, Color.white);
			} else if(objActiveUI.name.Contains("UIPointDlg") && isActive) {
				m_stTextList[38].SetText(Define.STRING_OK, Color.black);
			}
		}
	}

	/// <summary>
	/// Stores the course number and the course length multiplied by fScaleX. SetPosition multiplies
	/// the moved length by the same m_fScaleX, so the scale cancels and only the ratio of distance
	/// moved to course length matters.
	/// </summary>
	public void SetCourseDistance(int nCourse, float fCourseLen, float fScaleX) {
		m_fScaleX = fScaleX;
		m_fCourseLen = fCourseLen * m_fScaleX;
		m_nSelCourse = nCourse;
	}
	
	/// <summary>
	/// Maps a distance to an x between 390 at the start and 730 at the end of the bar. For a length
	/// of 2000 and 500 moved, x is 390 + 0.25 * 340 = 475. With a zero course length, float
	/// division gives infinity or NaN instead of throwing.
	/// </summary>
	public void SetPosition(float fMoveLen) {
		float fPos = 390 + ((fMoveLen * m_fScaleX) / m_fCourseLen * 340);
		m_ubBobPosition.SetPosition(new Vector2(fPos, 30));
	}

	/// <summary>
	/// A distance above zero shows a second marker, using the same mapping as SetPosition; zero or
	/// less hides it. When it is first shown, a racing ID from 0 to 4 picks its texture from
	/// m_texShadowPos, and any other ID keeps the current one.
	/// </summary>
	public void SetShadowPosition(float fMoveLen) {
		if(fMoveLen > 0) {
			if(!Define.IsActive(m_objShadowPos)) {
				m_objShadowPos.SetActive(true);
				if(CXMLManager.m_nRacingID >= 0 && CXMLManager.m_nRacingID <= 4) {
					m_ubShadowPosition.SetTexture(TEXTURE_STATE.nouse, m_texShadowPos[CXMLManager.m_nRacingID]);
				}
				m_ubShadowPosition.SetUseStatus(false);
			}
			float fPos = 390 + ((fMoveLen * m_fScaleX) / m_fCourseLen * 340);
			m_ubShadowPosition.SetPosition(new Vector2(fPos, 30));
		} else {
			if(Define.IsActive(m_objShadowPos)) {
				m_objShadowPos.SetActive(false);
			}
		}
	}
	
	public void SetFinishStop() {
		m_ubCourseFail.SetButtonManualState(TOUCH_STATE.TS_DOWN);
	}
	
	/// <summary>
	/// Acts only on the replay button kind, whose use status follows whether the course was
	/// finished.
	/// </summary>
	public void SetButtonNoUse(byte bBtnKind) {
		if(bBtnKind == Define.RESULT_REPLAYBTN) {
			if(m_clsGameManager.IsCourseFinish()) {
				m_ubReplayBtn.SetUseStatus(true);
			} else {
				m_ubReplayBtn.SetUseStatus(false);
			}
		}
	}

	/// <summary>
	/// With true, fills the two ready-screen record panels; with false, hides all four panel
	/// variants. The local panel comes from the stored course rank at index 0 and the world panel
	/// from the top server entry. A record of 0 means no entry.
	/// </summary>
	public void SetInitData(bool isActive) {
		if(isActive) {
			CCourseRankData clsRank = CXMLManager.GetCourseRankData(m_nSelCourse, 0);
			// Review mode shows the empty local panel with background TS_TEX2, whatever record is
			// stored.
			if(m_clsGameManager.m_isReview) {
				Define.SetActiveRecursively(m_objLocalEmpty, true);
				m_objLocalEmpty.GetComponent<CUIBase>().SetUseStatus(false);
				Define.SetActiveRecursively(m_objLocal, false);
				m_ubInitBack.SetTextureDisplay(TOUCH_STATE.TS_TEX2);
			} else if(clsRank.m_nRecord > 0) {
				Define.SetActiveRecursively(m_objLocal, true);
				Define.SetActiveRecursively(m_objLocalEmpty, false);
                m_stTextList[0].SetText(clsRank.m_szName, Color.black);
				m_stTextList[1].SetText(Define.ParseTimeToString(clsRank.m_nRecord / 1000.0f, true), Color.black);
				// A nation or world rank of 0 is shown as ----.
				m_stTextList[2].SetText(m_clsDataManager.m_clsMyRank.m_dwNationRank == 0 ? "----" : m_clsDataManager.m_clsMyRank.m_dwNationRank.ToString());
				m_stTextList[3].SetText(m_clsDataManager.m_clsMyRank.m_dwWorldRank == 0 ? "----" : m_clsDataManager.m_clsMyRank.m_dwWorldRank.ToString());
				// Child widgets are told apart by substrings of their names: Star, Device, Flag
				// and BobKind. The first match wins, so a name containing two of them gets only
				// the earlier branch.
				CUIBase[] arrUI = m_objLocal.GetComponentsInChildren<CUIBase>(true);
				foreach(CUIBase item in arrUI) {
					if(item.name.Contains("Star")) {
						SetStarDisplay(item, clsRank.m_nGainStar);
					} else if(item.name.Contains("Device")) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, m_texDevice[CXMLManager.m_bMyDevice]);
					} else if(item.name.Contains("Flag")) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, m_clsDataManager.GetNationFlag(AndroidManager.GetNationCode()));
					} else if(item.name.Contains("BobKind")) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, m_texBobImage[clsRank.m_bBobKind]);
					}
				}
				m_ubInitBack.SetTextureDisplay(TOUCH_STATE.TS_TEX0);
			} else {
				Define.SetActiveRecursively(m_objLocal, false);
				Define.SetActiveRecursively(m_objLocalEmpty, true);
				m_ubInitBack.SetTextureDisplay(TOUCH_STATE.TS_TEX1);
			}
			
			CServerRank clsWorldRank = m_clsDataManager.GetServerTopData(m_nSelCourse);
			if(clsWorldRank.m_dwRecord == 0) {
				Define.SetActiveRecursively(m_objWorld, false);
				Define.SetActiveRecursively(m_objWorldEmpty, true);
				// The empty world panel shows TS_NORMAL when the network is down or a local record
				// exists. It shows TS_DOWN only when online with no local record.
				if(!NetManager._IsNetworkOK() || clsRank.m_nRecord > 0) {
					m_ubWorldEmpty.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
				} else {
					m_ubWorldEmpty.SetButtonManualState(TOUCH_STATE.TS_DOWN);
				}
			} else {
				Define.SetActiveRecursively(m_objWorld, true);
				Define.SetActiveRecursively(m_objWorldEmpty, false);
				m_stTextList[4].SetText(clsWorldRank.m_szRegName, Color.black);
				m_stTextList[5].SetText(Define.ParseTimeToString(clsWorldRank.m_dwRecord / 1000.0f, true), Color.black);
				CUIBase[] arrUI = m_objWorld.GetComponentsInChildren<CUIBase>(true);
				foreach(CUIBase item in arrUI) {
					if(item.name.Contains("Star")) {
						SetStarDisplay(item, clsWorldRank.m_dwStarGain);
					} else if(item.name.Contains("Device")) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, m_texDevice[clsWorldRank.m_bDeviceKind]);
					} else if(item.name.Contains("Flag")) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, m_clsDataManager.GetNationFlag((uint)clsWorldRank.m_dwNationCode));
					} else if(item.name.Contains("BobKind")) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, m_texBobImage[clsWorldRank.m_bBobKind]);
					}
				}
			}
		} else {
			Define.SetActiveRecursively(m_objLocal, false);
			Define.SetActiveRecursively(m_objLocalEmpty, false);
			Define.SetActiveRecursively(m_objWorld, false);
			Define.SetActiveRecursively(m_objWorldEmpty, false);
		}
	}
	
	/// <summary>
	/// Shared by the ready and result panels. Zero to three stars map to TS_NORMAL, TS_ON, TS_DOWN
	/// and TS_NOUSE; any other value falls back to TS_ACTIVE.
	/// </summary>
	void SetStarDisplay(CUIBase ubStarBase, int nGainStar) {
		TOUCH_STATE eTouchState = TOUCH_STATE.TS_ACTIVE;
		switch(nGainStar) {
		case Define.STARGAIN_ZERO:
			eTouchState = TOUCH_STATE.TS_NORMAL;
			break;
		case Define.STARGAIN_ONE:
			eTouchState = TOUCH_STATE.TS_ON;
			break;
		case Define.STARGAIN_TWO:
			eTouchState = TOUCH_STATE.TS_DOWN;
			break;
		case Define.STARGAIN_THREE:
			eTouchState = TOUCH_STATE.TS_NOUSE;
			break;
		default:
			break;
		}
		ubStarBase.SetButtonManualState(eTouchState);
	}

	/// <summary>
	/// Fills the result screen after a run. A failed run zeroes the pending point gain and shows
	/// the fail panel. A successful run shows time, top speed, local rank and nation and world
	/// ranks, and may add a ranking bonus. Both paths end by resetting the filter, loading the
	/// local ranking and refreshing the points.
	/// </summary>
	public void SetFinishData(bool isSuccess, int nRecord, string strRecord, string strMaxSpeed, int nGainStar) {
		m_stTextList[26].SetText(Define.STRING_REPLAY, Color.black);
		if(!isSuccess) {
			m_clsGameManager.m_nGainPoint = 0;
			Define.SetActiveRecursively(m_objResultSuccess, false);
			Define.SetActiveRecursively(m_objResultFail, true);

			m_ubResultBack.SetUseStatus(false);
		} else {
			Define.SetActiveRecursively(m_objResultSuccess, true);
			Define.SetActiveRecursively(m_objResultFail, false);
			
			m_ubResultBack.SetUseStatus(false);

			int nRank = CXMLManager.GetRank(m_nSelCourse, nRecord);
			// Registration stays usable only until it succeeds for this run. Clear resets
			// m_isRankRegOK.
			if(!m_isRankRegOK) {
				m_ubRegButton.SetUseStatus(true);
			} else {
				m_ubRegButton.SetUseStatus(false);
			}

			m_stTextList[6].SetText(strRecord, Color.yellow);
			m_stTextList[7].SetText(strMaxSpeed, Color.red);
			m_stTextList[8].SetText(nRank.ToString(), Color.white);
			m_stTextList[9].SetText(m_clsDataManager.m_clsMyRank.m_dwNationRank == 0 ? "----" : m_clsDataManager.m_clsMyRank.m_dwNationRank.ToString(), Color.white);
			m_stTextList[10].SetText(m_clsDataManager.m_clsMyRank.m_dwWorldRank == 0 ? "----" : m_clsDataManager.m_clsMyRank.m_dwWorldRank.ToString(), Color.white);
			
			// The bonus applies only when this run is the local best (rank 1) and a world rank is
			// known. World ranks 1 to 10 index Rank_Point directly, so rank 7 uses index 6. Ranks
			// 11-20 use 10, 21-30 use 11, 31-40 use 12, and 41 or more use 13. The bonus is added,
			// so a second call for the same run adds it again.
			if(nRank == 1 && m_clsDataManager.m_clsMyRank.m_dwWorldRank > 0) {
				int nRankNo = (int)m_clsDataManager.m_clsMyRank.m_dwWorldRank;
				if(nRankNo < 11) {
					m_clsGameManager.m_nGainPoint += Define.Rank_Point[nRankNo - 1];
				} else if(nRankNo >= 11 && nRankNo < 21) {
					m_clsGameManager.m_nGainPoint += Define.Rank_Point[10];
				} else if(nRankNo >= 21 && nRankNo < 31) {
					m_clsGameManager.m_nGainPoint += Define.Rank_Point[11];
				} else if(nRankNo >= 31 && nRankNo < 41) {
					m_clsGameManager.m_nGainPoint += Define.Rank_Point[12];
				} else {
					m_clsGameManager.m_nGainPoint += Define.Rank_Point[13];
				}
			}

			CUIBase[] arrUI = m_objResultSuccess.GetComponentsInChildren<CUIBase>(true);
			foreach(CUIBase item in arrUI) {
				if(item.name.Contains("Flag")) {
					uint dwNationCode = AndroidManager.GetNationCode();
					Texture2D texFlag = m_clsDataManager.GetNationFlag(dwNationCode);
					item.SetUseStatus(false);
					item.SetTexture(TEXTURE_STATE.nouse, texFlag);
				} else if(item.name.Contains("BobKind")) {
					int nBobSelect = CXMLManager.m_nBobSelect;
					// An out-of-range bob kind or device falls back to texture index 0.
					if(nBobSelect >= Define.BOBKIND_MAX) nBobSelect = 0;
					item.SetUseStatus(false);
					item.SetTexture(TEXTURE_STATE.nouse, m_texBobImage[nBobSelect]);
				} else if(item.name.Contains("Device")) {
					byte bDevice = CXMLManager.m_bMyDevice;
					if(bDevice >= Define.DEVICE_MAX) bDevice = 0;
					item.SetUseStatus(false);
					item.SetTexture(TEXTURE_STATE.nouse, m_texDevice[bDevice]);
				} else if(item.name.Contains("ResultStar")) {
					SetStarDisplay(item, nGainStar);
				}
			}
		}

		// Every result display starts from the default filter and the local list.
		m_bBobSelect = 5;
		LocalRankBtn();
		PointValue();
	}
	
	/// <summary>
	/// Fills the ranking rows for the current page and kind, then sets the page buttons. Page p
	/// covers list indexes from p*MAX_LISTRANK up to one less than (p+1)*MAX_LISTRANK, written into
	/// rows from 0 upward. Server replies also land here, so it clears the waiting flag and the
	/// loading indicator.
	/// </summary>
	public void DisplayRankData() {
		m_isWaitServerData = false;
		m_ubRankLoading.SetUseStatus(false);
		
		int nSetCount = 0;
		int nCount = 0;
		ArrayList arList = null;
		// The local list is fetched once, filtered by m_bBobSelect. Server lists are read entry by
		// entry inside the loop.
		if(m_bRankKind == Define.RANKKIND_LOCAL) {
			arList = CXMLManager.GetCourseRankGroup(m_nSelCourse, m_bBobSelect);
		}

		for(int i = m_nDisplayPage * Define.MAX_LISTRANK; i < Define.MAX_LISTRANK + (m_nDisplayPage * Define.MAX_LISTRANK); i++) {
			string strRank = string.Empty;
			string strName = string.Empty;
			int nTime = 0;
			
			//BobSelect 선택
			byte bDevice = CXMLManager.m_bMyDevice;
			int nBobSelect = 0x0;
			Texture2D texFlag = null;
			
			// After the loop, nCount is one past the page's last index: the index probed for a
			// next page.
			nCount = i + 1;
			switch(m_bRankKind) {
			case Define.RANKKIND_LOCAL:
				// A local index past the end of the list leaves nTime at 0, which hides the row.
				if(arList != null && i < arList.Count) {
					CCourseRankData clsData = (CCourseRankData)arList[i];
					strRank = (i+1).ToString();
					strName = clsData.m_szName;
					nTime = clsData.m_nRecord;
					nBobSelect = clsData.m_bBobKind;
					// Local rows show this device's kind and nation flag, not values from the
					// entry.
					bDevice = CXMLManager.m_bMyDevice;
					
					uint dwNationCode = AndroidManager.GetNationCode();
					texFlag = m_clsDataManager.GetNationFlag(dwNationCode);
				}
				break;
			case Define.RANKKIND_NATION:
			case Define.RANKKIND_WORLD:
				CServerRank clsSRank = m_clsDataManager.GetServerRank(m_bRankKind, m_nSelCourse, i);
				strRank = (i+1).ToString();
				strName = clsSRank.m_szRegName;
				nTime = clsSRank.m_dwRecord;
				nBobSelect = clsSRank.m_bBobKind;
				bDevice = clsSRank.m_bDeviceKind;
				texFlag = m_clsDataManager.GetNationFlag((uint)clsSRank.m_dwNationCode);
				break;
			}
		
			GameObject objUISet = m_oaRankData[nSetCount++];
			// A time of 0 marks a missing entry and hides the row.
			if(nTime > 0) {
				Define.SetActiveRecursively(objUISet, true);

				SpriteText[] arrSprite = objUISet.GetComponentsInChildren<SpriteText>(true);
                foreach (SpriteText item in arrSprite)
                {
                    if (item.name.Contains("Rank"))
                    {
                        item.SetText(strRank);
                    }
                    else if (item.name.Contains("Name"))
                    {
                        item.SetText(strName);
                    }
                    else if (item.name.Contains("Result"))
                    {
						string strTime = Define.ParseTimeToString(nTime / 1000.0f, true);
                        item.SetText(strTime);
                    }
                }

				CUIBase[] arrCUIBase = objUISet.GetComponentsInChildren<CUIBase>(true);
				foreach(CUIBase item in arrCUIBase) {
					if(item.name.Contains("Flag")) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, texFlag);
					} else if(item.name.Contains("BobKind") && nBobSelect < Define.BOBKIND_MAX) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, m_texBobIcon[nBobSelect]);
					} else if(item.name.Contains("Device") && bDevice < Define.DEVICE_MAX) {
						item.SetUseStatus(false);
						item.SetTexture(TEXTURE_STATE.nouse, m_texDevice[bDevice]);
					}
				}
			} else {
				Define.SetActiveRecursively(objUISet, false);
			}
		}
		
		// Paging up is possible only beyond the first page.
		if(m_nDisplayPage == 0) {
			m_ubRankUpBtn.SetUseStatus(false);
		} else {
			m_ubRankUpBtn.SetUseStatus(true);
		}
		
		// Paging down is allowed when an entry exists at nCount. With MAX_LISTRANK 5 on page 1,
		// rows show indexes 5 to 9 and nCount is 10. Paging down then needs more than 10 local
		// entries, or a record at server index 10.
		bool isRankDownOK = false;
		if(m_bRankKind == Define.RANKKIND_LOCAL) {
			Define.Log("Local Rank = " + nCount + " Count = " + arList.Count);
			if(arList != null && nCount < arList.Count) isRankDownOK = true;
		} else {
			CServerRank clsSRank = m_clsDataManager.GetServerRank(m_bRankKind, m_nSelCourse, nCount);
			if(clsSRank.m_dwRecord > 0) isRankDownOK = true;
		}
		
		if(isRankDownOK) {
			m_ubRankDownBtn.SetUseStatus(true);
		} else {
			m_ubRankDownBtn.SetUseStatus(false);
		}
	}
	
	/// <summary>
	/// Switches to the local list: resets the filter to 5, highlights its button, returns to page 0
	/// and redraws at once, since local data needs no server round trip.
	/// </summary>
	void LocalRankBtn() {
		m_bBobSelect = 5;
		for(int i = 0; i < 6; i++) {
			if(m_bBobSelect == i) {
				m_ubRankKind[i].SetButtonManualState(TOUCH_STATE.TS_DOWN);
			} else {
				m_ubRankKind[i].SetButtonManualState(TOUCH_STATE.TS_NONE);
			}
		}
		
		m_bRankKind = Define.RANKKIND_LOCAL;
		m_nDisplayPage = 0;
		SetRankBtn();
		m_ubRankLoading.SetUseStatus(true);
		m_ubRankLoading.SetButtonManualState(TOUCH_STATE.TS_DOWN);
		DisplayRankData();
	}
	
	/// <summary>
	/// Ignored while a server list is already shown or still awaited. Otherwise resets the filter
	/// to 5 and requests the world list.
	/// </summary>
	void ServerRankBtn() {
		if(m_bRankKind == Define.RANKKIND_NATION || m_bRankKind == Define.RANKKIND_WORLD || m_isWaitServerData) return;
			
		m_bBobSelect = 5;
		for(int i = 0; i < 6; i++) {
			if(m_bBobSelect == i) {
				m_ubRankKind[i].SetButtonManualState(TOUCH_STATE.TS_DOWN);
			} else {
				m_ubRankKind[i].SetButtonManualState(TOUCH_STATE.TS_NONE);
			}
		}

		WorldRank();
	}
	
	/// <summary>
	/// Requests the nation list, filtered by m_bBobSelect, and marks the wait. The rows are drawn
	/// when DisplayRankData runs after the reply.
	/// </summary>
	void NationRank() {
		m_bRankKind = Define.RANKKIND_NATION;
		m_nDisplayPage = 0;
		SetRankBtn();
		m_ubRankLoading.SetUseStatus(true);
		m_ubRankLoading.SetButtonManualState(TOUCH_STATE.TS_DOWN);
		m_isWaitServerData = true;
		NetManager._RankListReq(Define.RANKKIND_NATION, m_nSelCourse, m_bBobSelect);
	}
	
	/// <summary>
	/// Same as NationRank for the world list, except that the request carries the stored nation
	/// code instead of the filter.
	/// </summary>
	void WorldRank() {
		m_bRankKind = Define.RANKKIND_WORLD;
		m_nDisplayPage = 0;
		SetRankBtn();
		m_ubRankLoading.SetUseStatus(true);
		m_ubRankLoading.SetButtonManualState(TOUCH_STATE.TS_DOWN);
		m_isWaitServerData = true;
		NetManager._RankListReq(Define.RANKKIND_WORLD, m_nSelCourse, CXMLManager.GetNationCode());
	}
	
	/// <summary>
	/// Handler for a filter button. The first character of the value is parsed as the filter
	/// number, so "3" gives 3, and a non-digit makes Convert.ToByte throw FormatException.
	/// Repeating the current filter, or pressing during a server wait, does nothing.
	/// </summary>
	void BobKindSelect(System.Object Value) {
		byte bSelect = Convert.ToByte(Value.ToString().Substring(0, 1));
		if(m_bBobSelect == bSelect || m_isWaitServerData) return;
		
		Define.Log("BobKindSelect Select = " + bSelect + " Old = " + m_bBobSelect);
		m_bBobSelect = bSelect;
		for(int i = 0; i < 6; i++) {
			if(m_bBobSelect == i) {
				m_ubRankKind[i].SetButtonManualState(TOUCH_STATE.TS_DOWN);
			} else {
				m_ubRankKind[i].SetButtonManualState(TOUCH_STATE.TS_NONE);
			}
		}
	
		// Local data is redrawn in place. For server data, filter 5 requests the world list and
		// any other filter the nation list.
		if(m_bRankKind == Define.RANKKIND_LOCAL) {
			DisplayRankData();
		} else {
			if(m_bBobSelect == 5) {
				WorldRank();
			} else {
				NationRank();
			}
		}
	}
	
	/// <summary>
	/// Moves one page back, stopping at page 0.
	/// </summary>
	void RankUpBtn() {
		m_nDisplayPage--;
		if(m_nDisplayPage < 0) m_nDisplayPage = 0;
		DisplayRankData();
	}
	
	/// <summary>
	/// Moves one page forward, stopping at page 4 whatever the list length.
	/// </summary>
	void RankDownBtn() {
		m_nDisplayPage++;
		if(m_nDisplayPage > 4) m_nDisplayPage = 4;
		DisplayRankData();
	}

	/// <summary>
	/// Highlights the local or the server button by kind, and RANKKIND_NONE leaves both unchanged.
	/// The server button is usable only while the network is reported up. The first five rows are
	/// hidden until new data is drawn.
	/// </summary>
	void SetRankBtn() {
		switch(m_bRankKind) {
		case Define.RANKKIND_LOCAL:
			m_ubLocalRankBtn.SetButtonManualState(TOUCH_STATE.TS_DOWN);
			m_ubWorldRankBtn.SetButtonManualState(TOUCH_STATE.TS_NONE);
			break;
		case Define.RANKKIND_NATION:
		case Define.RANKKIND_WORLD:
			m_ubLocalRankBtn.SetButtonManualState(TOUCH_STATE.TS_NONE);
			m_ubWorldRankBtn.SetButtonManualState(TOUCH_STATE.TS_DOWN);
			break;
		}

		if(!NetManager._IsNetworkOK()) {
			m_ubWorldRankBtn.SetUseStatus(false);
		} else {
			m_ubWorldRankBtn.SetUseStatus(true);
		}

		for(int i = 0; i < 5; i++) {
			Define.SetActiveRecursively(m_oaRankData[i], false);
		}
	}
	
	/// <summary>
	/// Prefills the name field with the last name entered, or "User" when none is stored.
	/// </summary>
	public void RankRegDialog() {
		string strLastInputName = CXMLManager.m_clsOptionData.m_szLastInputName;
		if(strLastInputName.Length == 0) {
			m_szInputName = "User";
		} else {
			m_szInputName = strLastInputName;
		}
	}
	
	/// <summary>
	/// Confirms the name entry: registers with the entered name, returns to FINISH, moves the
	/// pending gain into the coin total and zeroes it. PointValue then shows the new total with a
	/// gain of 0.
	/// </summary>
	void RankRegOK() {
		m_isRankRegOK = true;
		m_clsGameManager.RankReg(true, m_szInputName);

		SetUIActive(GAME_STATE.FINISH);
		
		int nGainPoint = m_clsGameManager.m_nGainPoint;
		CXMLManager.SetCoin(nGainPoint);
		PointValue();
		
		m_clsGameManager.m_nGainPoint = 0;
		
		m_ubRegButton.SetUseStatus(false);
		SetButtonNoUse(Define.RESULT_REPLAYBTN);
		// The kind is cleared and the list for the previous kind requested again, so it can
		// include the new record. Any kind other than local or nation, including NONE, goes to the
		// world list.
		byte bOldRankKind = m_bRankKind;
		m_bRankKind = Define.RANKKIND_NONE;
		if(bOldRankKind == Define.RANKKIND_LOCAL) {
			LocalRankBtn();
		} else if(bOldRankKind == Define.RANKKIND_NATION) {
			NationRank();
		} else {
			WorldRank();
		}

		Define.SetActiveRecursively(m_objResultSuccess, true);
		Define.SetActiveRecursively(m_objResultFail, false);
	}

	/// <summary>
	/// Closes the dialog without registering or paying coins, and redraws the list already
	/// selected.
	/// </summary>
	void RankRegCancle() {
		m_clsGameManager.RankReg(false, string.Empty);
		SetUIActive(GAME_STATE.FINISH);
		SetRankBtn();
		PointValue();
		Define.SetActiveRecursively(m_objResultSuccess, true);
		Define.SetActiveRecursively(m_objResultFail, false);
		
		DisplayRankData();
		SetButtonNoUse(Define.RESULT_REPLAYBTN);
	}
	
	/// <summary>
	/// Passes the registration request to the GameManager when one is present.
	/// </summary>
	void RegRecord() {
		if(m_clsGameManager) {
			m_clsGameManager.RegRecord();
		}
	}
	
	/// <summary>
	/// Reacts only to colliders whose names contain RoadSign, once per distinct name, so touching
	/// the same sign again does nothing. The second dot-separated part, or the whole name if there
	/// is no dot, gives two two-digit sign numbers: "RoadSign.0307" gives 3 and 7. A non-numeric
	/// start throws FormatException, and fewer than four characters throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void TriggerEnter(string strColliderName) {
		if(m_strSignName != strColliderName && strColliderName.Contains("RoadSign")) {
			m_strSignName = strColliderName;
			
			string strSignNo = string.Empty;
			string[] arrSign = m_strSignName.Split(new char[]{'.'});
			if(arrSign.Length == 1) {
				strSignNo = arrSign[0];
			} else {
				strSignNo = arrSign[1];
			}

			int nSign1 = 0;
			int nSign2 = 0;
			nSign1 = Convert.ToInt32(strSignNo.Substring(0, 2));
			nSign2 = Convert.ToInt32(strSignNo.Substring(2, 2));
			// Numbers outside 0 to MAX_ROADSIGN-1 show texture 0.
			m_ubRoadSign1.SetNormalTexture((nSign1 >= 0 && nSign1 < Define.MAX_ROADSIGN) ? m_texRoadSign[nSign1] : m_texRoadSign[0]);
			m_ubRoadSign2.SetNormalTexture((nSign2 >= 0 && nSign2 < Define.MAX_ROADSIGN) ? m_texRoadSign[nSign2] : m_texRoadSign[0]);
			
			Define.SetActiveRecursively(m_objRoadSign1, true);
			Define.SetActiveRecursively(m_objRoadSign2, true);
			
			// A new sign restarts the blink from its first step.
			StopCoroutine("RoadSignDisplay");
			StartCoroutine("RoadSignDisplay");
		}
	}
	
	/// <summary>
	/// Alternates both signs NORMAL, DOWN, NORMAL, DOWN, NORMAL in 0.3 s steps, then hides them:
	/// 1.5 s in total.
	/// </summary>
	IEnumerator RoadSignDisplay() {
 		m_ubRoadSign1.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
		m_ubRoadSign2.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.3f);

 		m_ubRoadSign1.SetButtonManualState(TOUCH_STATE.TS_DOWN);
		m_ubRoadSign2.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.3f);

 		m_ubRoadSign1.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
		m_ubRoadSign2.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.3f);

 		m_ubRoadSign1.SetButtonManualState(TOUCH_STATE.TS_DOWN);
		m_ubRoadSign2.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.3f);

 		m_ubRoadSign1.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
		m_ubRoadSign2.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.3f);
		
		Define.SetActiveRecursively(m_objRoadSign1, false);
		Define.SetActiveRecursively(m_objRoadSign2, false);
		
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Shows the exit dialog and writes its question and button labels.
	/// </summary>
	public void DisplayExitDlg () {
		Define.SetActiveRecursively(m_objExitDlg, true);
		m_stTextList[20].SetText(Define.STRING_EXITQUESTION, Color.white);
		m_stTextList[21].SetText(Define.STRING_CANCLE, Color.black);
		m_stTextList[22].SetText(Define.STRING_OK, Color.black);
	}
	
	/// <summary>
	/// Hides the dialog and also clears the main menu's exit dialog when a MainManager exists.
	/// </summary>
	void ClearExitDlg () {
		Define.SetActiveRecursively(m_objExitDlg, false);
	    if(GameObject.Find("MainManager")) {
			GameObject.Find("MainManager").GetComponent<MainManager>().ClearExitDlg();
		}	
	}

	void ExitOK() {
		ClearExitDlg();
		Application.Quit();
	}
	
	/// <summary>
	/// Flips between the real camera and the other mode, passes the choice to the GameManager and
	/// saves it as option 0 for real or 1 otherwise.
	/// </summary>
	public void ChangeCameraMode() {
		m_isRealMode = !m_isRealMode;
		if(m_clsGameManager) m_clsGameManager.ChangeCameraMode(m_isRealMode);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_CAMERAMODE, m_isRealMode ? 0 : 1);
	}
	
	public void SetDefaultCameraMode(CAMERA_MODE camMode) {
		// Only CAMERAMODE_REAL counts as real mode. Every other camera mode maps to false.
		m_isRealMode = camMode == CAMERA_MODE.CAMERAMODE_REAL;
	}
	
	/// <summary>
	/// True means the real camera mode.
	/// </summary>
	public bool IsCameraMode() {
		return m_isRealMode;
	}
	
	/// <summary>
	/// Resets the speed, time, best-time and angle texts to black.
	/// </summary>
	public void SetTextInit() {
		m_stTextList[23].SetColor(Color.black);
		m_stTextList[24].SetColor(Color.black);
		m_stTextList[29].SetColor(Color.black);
		m_stTextList[36].SetColor(Color.black);
		m_stTextList[37].SetColor(Color.black);
	}

	/// <summary>
	/// Below 80 the speed shows black, below 120 blue, otherwise red. So 95 is blue and exactly 120
	/// is red.
	/// </summary>
	public void SetSpeedText(float fSpeed) {
		Color clrSpeed = Color.black;
		if(fSpeed < 80) clrSpeed = Color.black;
		else if(fSpeed < 120) clrSpeed = Color.blue;
		else clrSpeed = Color.red;
		m_stTextList[23].SetText(Define.ParseSpeedToString(fSpeed), clrSpeed);
	}

	/// <summary>
	/// Shows the start speed, cleared two seconds later by StartSpeedClose.
	/// </summary>
	public void StartSpeed(float fSpeed) {
		m_stTextList[33].SetText("Start Speed", Color.blue);
		m_stTextList[34].SetText(Define.ParseSpeedToString(fSpeed) + " Km", Color.red);
		Invoke("StartSpeedClose", 2);
	}
	
	/// <summary>
	/// Empties and deactivates both start-speed texts. ReplayGameState also calls it directly when
	/// a plain replay reaches PLAY.
	/// </summary>
	public void StartSpeedClose() {
		m_stTextList[33].SetText(string.Empty);
		m_stTextList[34].SetText(string.Empty);

		Define.SetActiveRecursively(m_objTextList[33], false);
		Define.SetActiveRecursively(m_objTextList[34], false);
	}
	
	/// <summary>
	/// With no reduction, the speed box returns to normal one second later. Otherwise it is
	/// highlighted at once and, if the front model is visible, the blink for that crash side
	/// starts. Each side's flag blocks a second blink of that side until the running one ends about
	/// 1.5 s later; the three sides can blink at the same time.
	/// </summary>
	public void CheckSpeedDisplay(byte bReduceKind) {
		if(bReduceKind == Define.REDUCESPEED_NONE) {
			Invoke("SpeedNormal", 1);
		} else {
			m_ubDisplaySpeed.SetButtonManualState(TOUCH_STATE.TS_DOWN);
			if(Define.IsActive(m_objBobFront)) {
				switch(bReduceKind) {
				case Define.REDUCESPEED_TOP:
					if(!m_isTopCrash) {
						m_isTopCrash = true;
						StartCoroutine("CrashTopOn");
					}
					break;
				case Define.REDUCESPEED_LEFT:
					if(!m_isLeftCrash) {
						m_isLeftCrash = true;
						StartCoroutine("CrashLeftOn");
					}
					break;
				case Define.REDUCESPEED_RIGHT:
					if(!m_isRightCrash) {
						m_isRightCrash = true;
						StartCoroutine("CrashRightOn");
					}
					break;
				}
			}
		}
	}

	void SpeedNormal() {
		m_ubDisplaySpeed.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
	}
	
	/// <summary>
	/// Blinks the speed box DOWN/NORMAL in 0.5 s steps, three times, over about 2.5 s.
	/// </summary>
	IEnumerator SpeedDisplay() {
 		m_ubDisplaySpeed.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplaySpeed.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplaySpeed.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplaySpeed.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplaySpeed.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplaySpeed.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// The speed box switches to TS_DOWN while the brake is on and to TS_NOUSE when it is off.
	/// </summary>
	public void BreakSignal(bool isOn) {
		m_ubDisplaySpeed.SetButtonManualState(isOn ? TOUCH_STATE.TS_DOWN : TOUCH_STATE.TS_NOUSE);
	}
	
	/// <summary>
	/// Skipped while the GameManager's m_isCheckTime is set, so the running clock does not
	/// overwrite the yellow text from SetTimeGainText during the highlight.
	/// </summary>
	public void SetTimeText(string strText) {
		if(!m_clsGameManager.m_isCheckTime) {
			m_stTextList[24].SetText(strText, Color.black);
		}
	}
	
	public void SetTimeGainText(string strText, byte bTimeKind) {
		m_stTextList[24].SetText(strText, Color.yellow);
	}
	
	/// <summary>
	/// Starts the time highlight only when none is flagged. The flag is set here and cleared at the
	/// end of GainTimeDisplay.
	/// </summary>
	public void CheckGainDisplay() {
		if(!m_clsGameManager.m_isCheckTime) {
			m_clsGameManager.m_isCheckTime = true;
			StopCoroutine("GainTimeDisplay");
			StartCoroutine("GainTimeDisplay");
		}
	}
	
	/// <summary>
	/// Blinks the time box over about 2.5 s, then clears m_isCheckTime so SetTimeText writes again.
	/// </summary>
	IEnumerator GainTimeDisplay() {
 		m_ubDisplayTime.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplayTime.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplayTime.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplayTime.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplayTime.SetButtonManualState(TOUCH_STATE.TS_ON);
 		yield return new WaitForSeconds(0.5f);

 		m_ubDisplayTime.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
		yield return new WaitForEndOfFrame();		
		m_clsGameManager.m_isCheckTime = false;
	}
	
	/// <summary>
	/// A lap time of 0 shows dashes; otherwise milliseconds are converted to seconds for
	/// formatting, so 83456 becomes 83.456. The marker reads WB in red or LB in blue. Both values
	/// are kept for GetBestTime.
	/// </summary>
	public void SetBestTime(bool isWorldTime, int nCheckLapTime) {
		string strBestTime = (nCheckLapTime == 0) ? "--:--:---" : Define.ParseTimeToString(nCheckLapTime / 1000.0f, true);
		m_stTextList[29].SetText(strBestTime, Color.black);
		if(isWorldTime) {
			m_stTextList[30].SetText("WB", Color.red);
		} else {
			m_stTextList[30].SetText("LB", Color.blue);
		}
		m_isWorldTime = isWorldTime;
		m_nCheckLapTime = nCheckLapTime;
	}

	public void SetBestTimeDiffer(string strDifferTime, byte bTimeKind) {
		// TIMEKIND_BAD shows the difference in blue; any other kind shows it in red.
		Color clrText = (bTimeKind == Define.TIMEKIND_BAD) ? Color.blue : Color.red;
		m_stTextList[29].SetText(strDifferTime, clrText);
		
		StopCoroutine("BestTimeDisplay");
		StartCoroutine("BestTimeDisplay");
	}

	/// <summary>
	/// In READY and COUNT the rotation readout is forced to 00.00, whatever value is passed.
	/// </summary>
	public void SetRotAngle(string strAngle, Color clrText) {
		if(m_clsGameManager.m_eGameState == GAME_STATE.READY || m_clsGameManager.m_eGameState == GAME_STATE.COUNT) {
			strAngle = "00.00";
		}

		m_stTextList[36].SetText(strAngle, clrText);
	}
	
	public void SetHorAngle(string strAngle, Color clrText) {
		m_stTextList[37].SetText(strAngle, clrText);
	}
	
	/// <summary>
	/// Blinks the best-time box over about 2.5 s, then asks the GameManager to update its best
	/// time. That request is made only if the state is still PLAY, TUTORIAL or REVIEW, so a run
	/// that ended meanwhile is left alone.
	/// </summary>
	IEnumerator BestTimeDisplay() {
	    m_ubBestRankTime.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.5f);

 		m_ubBestRankTime.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.5f);

 		m_ubBestRankTime.SetButtonManualState(TOUCH_STATE.TS_DOWN);
 		yield return new WaitForSeconds(0.5f);

 		m_ubBestRankTime.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
 		yield return new WaitForSeconds(0.5f);

 		m_ubBestRankTime.SetButtonManualState(TOUCH_STATE.TS_ON);
 		yield return new WaitForSeconds(0.5f);

 		m_ubBestRankTime.SetButtonManualState(TOUCH_STATE.TS_NORMAL);
		yield return new WaitForEndOfFrame();
		
		if(m_clsGameManager.m_eGameState == GAME_STATE.PLAY ||
			m_clsGameManager.m_eGameState == GAME_STATE.TUTORIAL ||
			m_clsGameManager.m_eGameState == GAME_STATE.REVIEW) {
			m_clsGameManager.SetBestTime();
		}
	}
	
	/// <summary>
	/// Returns the stored lap time through the ref argument and whether it is the world best.
	/// </summary>
	public bool GetBestTime(ref int nBestTime) {
		nBestTime = m_nCheckLapTime;
		return m_isWorldTime;
	}
	
	/// <summary>
	/// Eases the rider toward z -2 under CONTROL_DOWN and -0.5 otherwise, moving at most 0.08 per
	/// call and snapping when within 0.08. From -0.5 toward -2 this takes 19 calls: -0.58, -0.66,
	/// up to -1.94, then -2. Steering becomes yaw at 40 degrees per unit, so 0.5 gives 20.
	/// </summary>
	public void SetAngle(float fAngle, CONTROL_STATE conUDState) {
		if(Define.IsActive(m_objBobFrontChar)) {
			float fZTargetPos = -0.5f;
			if(conUDState == CONTROL_STATE.CONTROL_DOWN) {
				fZTargetPos = -2f;
			}
		
			m_fTargetPos = fZTargetPos;
			float fPreTargetPos = m_objBobFrontChar.transform.localPosition.z;
			if(Math.Abs(fPreTargetPos - m_fTargetPos) < 0.08f) {
				fPreTargetPos = m_fTargetPos;
			} else {
				fPreTargetPos = (fPreTargetPos - m_fTargetPos > 0) ? fPreTargetPos - 0.08f : fPreTargetPos + 0.08f;
			}
			
			Vector3 v3BobPos = new Vector3(0, -10, fPreTargetPos);
			m_objBobFrontChar.transform.localPosition = v3BobPos;
			
			fAngle *= 40; 
			Quaternion quatAngle = Quaternion.Euler(0, fAngle, 0);
			m_objBobFrontChar.transform.localRotation = quatAngle;
		}
	}
	
	/// <summary>
	/// With isDefault, resets the front model to its rest pose and material. Otherwise it derives
	/// the slope and roll of the sled from the movement transform, turns the model to match and
	/// writes both angle readouts. Nothing happens while the model is inactive.
	/// </summary>
	void SetBobsleighAngle(bool isDefault) {
		if(Define.IsActive(m_objBobFront)) {
			if(isDefault) {
				int nBobKind = m_clsGameManager.m_nBobKind;
				m_objBobFront.renderer.sharedMaterial = m_matBobFront[nBobKind];
				// The rest pose is Euler (90, 90, 270). The live update replaces only the first
				// component with the computed top angle.
				Quaternion quatRot = Quaternion.Euler(90, 90, 270);
				m_objBobFront.transform.localRotation = quatRot;
				Define.SetActiveRecursively(m_objCrashTop, false);
				Define.SetActiveRecursively(m_objCrashLeft, false);
				Define.SetActiveRecursively(m_objCrashRight, false);
				
				SetAngle(0f, CONTROL_STATE.CONTROL_NONE);
			} else {
				float fTopAngle = 90;
				// Without the pose copy, the live update is skipped entirely.
				if(!m_objTrsMoveClone) {
					return;
				}

				m_objTrsMoveClone.transform.position = m_trsMove.position;
				m_objTrsMoveClone.transform.rotation = m_trsMove.rotation;
			
				// 하단 각도 설정
				float fAngle = 0;
				Vector3 v3Cross = new Vector3(0, 0, 0);
				// The rotation that takes the sled's right axis onto world up is 90 degrees when
				// right is level, so 90 minus it is how far right tilts upward. A right axis
				// raised 10 degrees gives an 80-degree rotation and an fAngle of 10.
				Quaternion quatCurve = Quaternion.FromToRotation(m_objTrsMoveClone.transform.right, Vector3.up);
				quatCurve.ToAngleAxis(out fAngle, out v3Cross);
				fAngle = 90f - fAngle;
				
				Vector3 v3AxisCross = new Vector3(0, 0, 0);
				float fZAngle = 0;			
				Vector3 v3BackTop = new Vector3(0, -1, 0);
				// The slope, applied about the same axis to straight down, gives a reference up
				// vector. The rotation from the sled's up onto that vector gives the roll
				// magnitude, fZAngle, between 0 and 180.
				Quaternion quatAngle = Quaternion.AngleAxis(fAngle, v3Cross);
				
				Vector3 v3Up = quatAngle * v3BackTop;
				v3Up.Normalize();

				Quaternion quatZAngle = Quaternion.FromToRotation(m_objTrsMoveClone.transform.up, v3Up);
				quatZAngle.ToAngleAxis(out fZAngle, out v3AxisCross);
				
				Vector3 v3preRight = m_trsMove.right.normalized * -1.0f;
				v3AxisCross = v3AxisCross.normalized;
				
				fTopAngle = fZAngle;
				
				// ToAngleAxis gives only a magnitude, so the side comes from the rotation axis.
				// When that axis points more than 90 degrees away from the sled's negated right,
				// the angle becomes 360 minus it, putting both sides on one 0..360 scale.
				float fAngleBetween = Vector3.Angle(v3AxisCross, v3preRight);
				if(fAngleBetween > 90f) {
					fTopAngle = 360f - fTopAngle;
				}

				// 상단 각도 설정 
				m_fFrontAngle = fTopAngle;
				// In REPLAY the angle is reflected about 90: 120 becomes 60 and 30 becomes 150.
				// Values from 270 up come out unchanged, so 300 stays 300.
				if(m_clsGameManager.m_eGameState == GAME_STATE.REPLAY) {
					if(fTopAngle > 90 && fTopAngle < 270) {
						fTopAngle = 90 - Math.Abs(90 - fTopAngle);
					} else {
						fTopAngle = 90 + Math.Abs(90 - fTopAngle);
					}
				}

				Quaternion quaTopRot = Quaternion.Euler(fTopAngle, 90, 270);
				m_objBobFront.transform.localRotation = quaTopRot;

				// The readout is the distance from the 90-degree rest pose. 100 shows 10; 350, in
				// the 270..360 band, shows 90 + 10 = 100. Values above 80 turn red.
				float fTopDisplay = 0;
				if(fTopAngle >= 270 && fTopAngle <= 360) {
					fTopDisplay = Math.Abs(90 + (360 - fTopAngle));
				} else {
					fTopDisplay = Math.Abs(90 - fTopAngle);
				}
				string strAngle = Define.ParseAngleToString(fTopDisplay);
				Color clrText = fTopDisplay > 80 ? Color.red : Color.black;
				SetRotAngle(strAngle, clrText);
				
				// The slope readout turns red above 15 degrees and is also stored in
				// m_fSlopeAngle.
				strAngle = Define.ParseAngleToString(fAngle);
				m_fSlopeAngle = fAngle;
				clrText = fAngle > 15 ? Color.red : Color.black;
				SetHorAngle(strAngle, clrText);
			}
		}
	}

	/// <summary>
	/// Three on/off flashes of 0.25 s each, 1.5 s in all, then clears m_isTopCrash so
	/// CheckSpeedDisplay can start it again. A stop before the end leaves the flag set, which the
	/// FINISH branch and Clear reset.
	/// </summary>
	IEnumerator CrashTopOn() {
		Define.SetActiveRecursively(m_objCrashTop, true);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashTop, false);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashTop, true);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashTop, false);
		yield return new WaitForSeconds(0.25f);

		Define.SetActiveRecursively(m_objCrashTop, true);
		yield return new WaitForSeconds(0.25f);
	
		Define.SetActiveRecursively(m_objCrashTop, false);
		yield return new WaitForSeconds(0.25f);
		
		m_isTopCrash = false;
		yield return new WaitForEndOfFrame();
	}

	
	/// <summary>
	/// Same timing and flag rule as CrashTopOn, for the left overlay and m_isLeftCrash.
	/// </summary>
	IEnumerator CrashLeftOn() {
		Define.SetActiveRecursively(m_objCrashLeft, true);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashLeft, false);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashLeft, true);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashLeft, false);
		yield return new WaitForSeconds(0.25f);

		Define.SetActiveRecursively(m_objCrashLeft, true);
		yield return new WaitForSeconds(0.25f);
	
		Define.SetActiveRecursively(m_objCrashLeft, false);
		yield return new WaitForSeconds(0.25f);
		
		m_isLeftCrash = false;
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Same timing and flag rule as CrashTopOn, for the right overlay and m_isRightCrash.
	/// </summary>
	IEnumerator CrashRightOn() {
		Define.SetActiveRecursively(m_objCrashRight, true);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashRight, false);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashRight, true);
		yield return new WaitForSeconds(0.25f);
		
		Define.SetActiveRecursively(m_objCrashRight, false);
		yield return new WaitForSeconds(0.25f);

		Define.SetActiveRecursively(m_objCrashRight, true);
		yield return new WaitForSeconds(0.25f);
	
		Define.SetActiveRecursively(m_objCrashRight, false);
		yield return new WaitForSeconds(0.25f);
		
		m_isRightCrash = false;
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Shows road-sign texture 20 on both signs with the usual blink and resets the front model's
	/// pose.
	/// </summary>
	public void SetCheckContinue() {
		m_ubRoadSign1.SetNormalTexture(m_texRoadSign[20]);
		m_ubRoadSign2.SetNormalTexture(m_texRoadSign[20]);
			
		Define.SetActiveRecursively(m_objRoadSign1, true);
		Define.SetActiveRecursively(m_objRoadSign2, true);
			
		StopCoroutine("RoadSignDisplay");
		StartCoroutine("RoadSignDisplay");
	
		SetBobsleighAngle(true);
	}	

	/// <summary>
	/// Invoked three seconds after the countdown starts. It does nothing when the GameManager has
	/// no replay manager.
	/// </summary>
	void GameRecordStart() {
		if(m_clsGameManager.GetReplayManager()) {
			m_clsGameManager.GetReplayManager().GameRecordStart();
		}
	}

	/// <summary>
	/// Runs a four-second fade around a switch into or out of replay. The fade-in takes 2 s and the
	/// fade-out 2 s. The position change is invoked at 2 s, where fade-in turns to fade-out, and
	/// the replay start or end at 4 s. Leaving replay turns off the blinking label first.
	/// </summary>
	public void ChangeScreenView(bool isStart) {
		if(isStart) {
			Invoke("ReplayStartPosition", 2);
			Invoke("ReplayStart", 4);
		} else {
			m_isOnOff = false;
			Define.SetActiveRecursively(m_objReplayDisplay, false);
			Define.SetActiveRecursively(m_objExitMode, false);

			Invoke("ReplayEndPosition", 2);
			Invoke("ReplayEnd", 4);
		}
		StopCoroutine("ChangeScreenEffect");
		StartCoroutine("ChangeScreenEffect");
	}

	/// <summary>
	/// Brings the readouts back, then moves the replay to its start position when a replay manager
	/// exists.
	/// </summary>
	void ReplayStartPosition() {
		ReplayUISet(true);
		if(m_clsGameManager.GetReplayManager()) {
			m_clsGameManager.GetReplayManager().ReplayStartPosition();
		}
	}

	void ReplayEndPosition() {
		m_clsGameManager.ReplayEndPosition();
	}
	
	/// <summary>
	/// Shows the cover, fades it in over 2 s and out over 2 s, then disables and hides it.
	/// </summary>
	IEnumerator ChangeScreenEffect() {
		Define.SetActiveRecursively(m_objChangeScreen, true);
		m_ubChangeScreen.FadeIn(2);
 		yield return new WaitForSeconds(2);

		m_ubChangeScreen.FadeOut(2);
 		yield return new WaitForSeconds(2);

		m_ubChangeScreen.SetUseStatus(false);
		Define.SetActiveRecursively(m_objChangeScreen, false);
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Starts playback and shows the replay label and exit control. m_isOnOff then makes
	/// FixedUpdate blink the label.
	/// </summary>
	void ReplayStart() {
		if(m_clsGameManager.GetReplayManager()) {
			m_clsGameManager.GetReplayManager().ReplayStart();				
		}
		Define.SetActiveRecursively(m_objReplayDisplay, true);
		Define.SetActiveRecursively(m_objExitMode, true);
		m_objReplayDisplay.GetComponent<CUIBase>().SetUseStatus(true);
		m_ubExitMode.SetUseStatus(true);
		
		m_isOnOff = true;
	}

	void ReplayEnd() {
		Define.SetActiveRecursively(m_objReplayDisplay, false);
		Define.SetActiveRecursively(m_objExitMode, false);
	}

	/// <summary>
	/// With false, the race readouts go to zero alpha and the replay controls and front model are
	/// hidden. With true, the readouts return to full alpha, the controls for the current mode are
	/// set and the front model is reset.
	/// </summary>
	public void ReplayUISet(bool isActive) {
		if(!isActive) {
			m_stTextList[23].SetAlpha(0);	// Speed Value
			m_stTextList[24].SetAlpha(0);	// Time Value
			m_stTextList[25].SetAlpha(0);	// Best Time Text
			m_stTextList[29].SetAlpha(0);	// Best Time Value
			m_stTextList[30].SetAlpha(0);	// WB or LB
			m_stTextList[36].SetAlpha(0); 	// Rotation Value
			m_stTextList[37].SetAlpha(0); 	// Horizontal Value

			m_ubRankTime.SetUseStatus(false);
			m_ubRotDisplay.SetUseStatus(false);
			Define.SetActiveRecursively(m_objReplayDisplay, false);
			Define.SetActiveRecursively(m_objExitMode, false);
			
			Define.SetActiveRecursively(m_objBobFront, false);
		} else {
			m_stTextList[23].SetAlpha(1.0f);	// Speed Value
			m_stTextList[24].SetAlpha(1.0f);	// Time Value
			m_stTextList[25].SetAlpha(1.0f);	// Best Time Text
			m_stTextList[29].SetAlpha(1.0f);	// Best Time Value
			m_stTextList[30].SetAlpha(1.0f);	// WB or LB
			m_stTextList[36].SetAlpha(1.0f); 	// Rotation Value
			m_stTextList[37].SetAlpha(1.0f); 	// Horizontal Value
		      
			// The tutorial shows only the exit control. Review shows the label blinking, with its
			// own use status false. Other states get empty best-time and angle texts, which later
			// updates refill.
			if(m_clsGameManager.m_eGameState == GAME_STATE.TUTORIAL) {
				Define.SetActiveRecursively(m_objReplayDisplay, false);
				Define.SetActiveRecursively(m_objExitMode, true);
				m_ubExitMode.SetUseStatus(true);
			} else if(m_clsGameManager.m_eGameState == GAME_STATE.REVIEW) {
				m_isOnOff = true;
				Define.SetActiveRecursively(m_objReplayDisplay, true);
				m_objReplayDisplay.GetComponent<CUIBase>().SetUseStatus(false);
				Define.SetActiveRecursively(m_objExitMode, true);
				m_ubExitMode.SetUseStatus(true);
			} else {
				m_stTextList[29].SetText(string.Empty);
				m_stTextList[30].SetText(string.Empty);
				m_stTextList[36].SetText(string.Empty);
				m_stTextList[37].SetText(string.Empty);
			}

			m_ubRankTime.SetUseStatus(true);
			m_ubRotDisplay.SetUseStatus(true);
			Define.SetActiveRecursively(m_objBobFront, true);
			SetBobsleighAngle(true);
		}
	}
	
	/// <summary>
	/// Handles recorded state changes during playback, once per distinct state. InitReplayGameState
	/// resets the memory to READY, so a restarted playback reacts to START and PLAY again.
	/// </summary>
	public void ReplayGameState(GAME_STATE eGameState) {
		if(m_eOldRepGameState == eGameState) return;
	
		if(eGameState == GAME_STATE.START) {
			SetBobsleighAngle(true);
		}
		
		if(eGameState == GAME_STATE.PLAY) {
			SetActiveUI(m_objPlayStart, false, true);
			SetActiveUI(m_objPlayControl, true, true);
			SetAngle(0, CONTROL_STATE.CONTROL_NONE);
			SetBobsleighAngle(true);
			
			// In tutorial and review, the pause and camera buttons stay usable and the gyro art is
			// hidden. In a plain replay both buttons get false, the gyro art follows the saved
			// control option, and the start-speed text is closed.
			if(m_clsGameManager.m_eGameState == GAME_STATE.TUTORIAL || m_clsGameManager.m_eGameState == GAME_STATE.REVIEW) {
				m_ubPauseBtn.SetUseStatus(true);
				m_ubCameraMode.SetUseStatus(true);
				m_objPhoneGyro.SetActive(false);
				m_ubArrowLeft.SetAlpha(0.5f);
				m_ubArrowRight.SetAlpha(0.5f);
			} else {
				if(CXMLManager.m_clsOptionData.m_nControl >= Define.CONTROL_1GYRO) {
					m_objPhoneGyro.SetActive(true);
					m_ubArrowLeft.SetAlpha(0.25f);
					m_ubArrowRight.SetAlpha(0.25f);
				} else {
					m_objPhoneGyro.SetActive(false);
					m_ubArrowLeft.SetAlpha(0.5f);
					m_ubArrowRight.SetAlpha(0.5f);
				}
				m_ubPauseBtn.SetUseStatus(false);
				m_ubCameraMode.SetUseStatus(false);
				StartSpeedClose();
			}
			
			Define.SetActiveRecursively(m_objCrashTop, false);
			Define.SetActiveRecursively(m_objCrashLeft, false);
			Define.SetActiveRecursively(m_objCrashRight, false);
		}
		
		m_eOldRepGameState = eGameState;
	}
	
	public void InitReplayGameState() {
		m_eOldRepGameState = GAME_STATE.READY;
	}
	
	/// <summary>
	/// Only false has an effect: it hides the exit control and clears its states. True does nothing
	/// here.
	/// </summary>
	public void SetExitMode(bool isExitMode) {
		if(!isExitMode) {
			Define.SetActiveRecursively(m_objExitMode, false);
			m_ubExitMode.SetButtonManualState(TOUCH_STATE.TS_NONE);
			m_ubExitMode.SetButtonState(TOUCH_STATE.TS_NONE);
			m_ubExitMode.SetUseStatus(false);
		}
	}
	
	/// <summary>
	/// Invoked two seconds after entering PLAY. It makes the hand brake usable and tells the
	/// GameManager.
	/// </summary>
	public void HandBreakActive() {
		m_ubHandBreak.SetUseStatus(true);
		if(m_clsGameManager) {
			m_clsGameManager.SetHandBrakeActive();
		}
	}
	
	/// <summary>
	/// Showing pause makes both pause buttons usable and clears their states, so a press left over
	/// from earlier does not count in FixedUpdate. Hiding clears the states and passes false to
	/// SetUseStatus.
	/// </summary>
	public void SetPauseUI(bool isPauseUI) {
		if(isPauseUI) {
			SetActiveUI(m_objPause, true, true);
			m_ubPauseBack.SetUseStatus(false);

			m_ubPauseContinue.SetUseStatus(true);
			m_ubPauseContinue.SetButtonManualState(TOUCH_STATE.TS_NONE);
			m_ubPauseContinue.SetButtonState(TOUCH_STATE.TS_NONE);

			m_ubPauseStop.SetUseStatus(true);
			m_ubPauseStop.SetButtonManualState(TOUCH_STATE.TS_NONE);
			m_ubPauseStop.SetButtonState(TOUCH_STATE.TS_NONE);
		} else {
			SetActiveUI(m_objPause, false, true);
			m_ubPauseBack.SetUseStatus(false);

			m_ubPauseContinue.SetButtonManualState(TOUCH_STATE.TS_NONE);
			m_ubPauseContinue.SetButtonState(TOUCH_STATE.TS_NONE);
			m_ubPauseContinue.SetUseStatus(false);

			m_ubPauseStop.SetButtonManualState(TOUCH_STATE.TS_NONE);
			m_ubPauseStop.SetButtonState(TOUCH_STATE.TS_NONE);
			m_ubPauseStop.SetUseStatus(false);
		}
	}
	
	/// <summary>
	/// Showing a tip hides the front model and angle readouts and sizes the tip text to 20 with
	/// 0.95 spacing. Hiding restores those elements, resets the front pose and empties the tip
	/// text.
	/// </summary>
	public void SetGameTipUI (bool isTipUI, int  nTipUI) {		
		if(isTipUI) {
			Define.SetActiveRecursively(m_objBobFront, false);
			SetActiveUI(m_objGameTip, true, true);
			m_ubRotDisplay.SetUseStatus(false);
			Define.SetActiveRecursively(m_objTextList[36], false);
			Define.SetActiveRecursively(m_objTextList[37], false);
			
			m_stTextList[35].SetCharacterSize(20.0f);
			m_stTextList[35].characterSpacing = 0.95f;
		} else {
			Define.SetActiveRecursively(m_objBobFront, true);
			SetBobsleighAngle(true);
			m_ubRotDisplay.SetUseStatus(true);
			Define.SetActiveRecursively(m_objTextList[36], true);
			Define.SetActiveRecursively(m_objTextList[37], true);
			
			SetActiveUI(m_objGameTip, false, true);
			
			m_stTextList[35].SetText(string.Empty);
		}
	}
	
	/// <summary>
	/// Picks a tip string by step and, for step 2, by text number 1 to 3. Any other combination
	/// writes an empty string, which clears the tip.
	/// </summary>
	public void SetGameTipText(int nTipProcess, int nTipTextNo) {
		string strText = string.Empty;
		switch(nTipProcess) {
		case 1: 
			strText = Define.TIPDATA01_01;
			break;
		case 2:
			switch(nTipTextNo) {
			case 1:
				strText = Define.TIPDATA02_01;
				break;
			case 2:
				strText = Define.TIPDATA02_02;
				break;
			case 3:
				strText = Define.TIPDATA02_03;
				break;
			}
			break;
		case 3: 
			strText = Define.TIPDATA03_01;
			break;
		case 4: 
			strText = Define.TIPDATA04_01;
			break;
		}
		m_stTextList[35].SetText(strText);
	}

	/// <summary>
	/// Sets the GameManager's state to POINTINFO directly and redraws, dimming the result screen
	/// behind the point dialog.
	/// </summary>
	void PointInfo() {
		if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		m_clsGameManager.m_eGameState = GAME_STATE.POINTINFO;
		SetUIActive(m_clsGameManager.m_eGameState);
	}

	/// <summary>
	/// Returns to FINISH. An unfinished course runs SetFinishData again as a failure, which zeroes
	/// the pending gain and already switches to the local list. A finished course just shows the
	/// success panel again. The list for the previous kind is then requested as in RankRegOK, so
	/// after the failure path the local list is drawn twice.
	/// </summary>
	void PointOK() {
		if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		m_clsGameManager.m_eGameState = GAME_STATE.FINISH;
		SetUIActive(m_clsGameManager.m_eGameState);
		if(!m_clsGameManager.IsCourseFinish()) {
			SetFinishData(false, 0, string.Empty, string.Empty, 0);
		} else {
			Define.SetActiveRecursively(m_objResultSuccess, true);
			Define.SetActiveRecursively(m_objResultFail, false);
		}

		byte bOldRankKind = m_bRankKind;
		m_bRankKind = Define.RANKKIND_NONE;
		if(bOldRankKind == Define.RANKKIND_LOCAL) {
			LocalRankBtn();
		} else if(bOldRankKind == Define.RANKKIND_NATION) {
			NationRank();
		} else {
			WorldRank();
		}
		PointValue();
	}

	/// <summary>
	/// Shows the coin total in text 16 and the pending gain in text 14, in blue. After a
	/// registration the gain reads 0 in black, since it has already moved into the total. The
	/// restart button's use status follows CXMLManager.IsTicket().
	/// </summary>
	void PointValue() {
		Define.SetActiveRecursively(m_objPointInfo, true);
		
		Define.SetActiveRecursively(m_objRestartBtn, true);
		int nCoin = CXMLManager.GetCoin();

		bool isTicket = CXMLManager.IsTicket();
		if(isTicket) {
			m_ubRestartBtn.SetUseStatus(true);
		} else {
			m_ubRestartBtn.SetUseStatus(false);
		}

		if(m_isRankRegOK) {
			m_stTextList[16].SetText(nCoin.ToString(), Color.black);
			m_stTextList[14].SetText("0", Color.black);
		} else {		
			int nGainPoint = m_clsGameManager.m_nGainPoint;
			m_stTextList[16].SetText(nCoin.ToString(), Color.black);
			m_stTextList[14].SetText(nGainPoint.ToString(), Color.blue);
		}
	}
	
	void TipNext() {
		m_clsGameManager.TipNext();
	}

	void ExitMode() {
		if(m_csSoundManager) m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		
		m_clsGameManager.ExitMode();
	}
	
	public void DisplayPhoneGyro(float fGyro) {
		if(Define.IsActive(m_objPhoneGyro)) {
			float fPhoneRot = (90 + (90 * (fGyro / 10.0f)));
			Quaternion quatAngle = Quaternion.Euler(fPhoneRot, 90, 270);
			m_objPhoneGyro.transform.localRotation = quatAngle;
		}
	}
	
	void SceneExit() {
		m_clsGameManager.SceneExit();
	}

	void Restart() {
		m_clsGameManager.ReStart();
	}

	void NextLevel() {
		m_clsGameManager.NextLevel();
	}

	void Replay() {
		m_clsGameManager.ReplayProcess();
	}
	
	// Coin Gain Routine
	public void CoinGain(string strCoinName) {
		// The name is tested in a fixed order and the first matching substring decides. So
		// "FinishCoin" pays the finish reward, and a name containing both Coin and GhostWin pays
		// 1. GainStar pays 10 times (course + 1), so course 2 gives 30. An empty or unmatched name
		// adds 0 and still refreshes the text.
		int nGainCoin = 0;
		
		if(strCoinName == string.Empty) {
			nGainCoin = 0;
		} else if(strCoinName.Contains("GainStar")) {
			nGainCoin = 10 * (m_nSelCourse + 1);
		} else if(strCoinName.Contains("Finish")) { 
			nGainCoin = Define.Finish_Point[m_nSelCourse];
		} else if(strCoinName.Contains("Coin")) {
			nGainCoin = 1;
		} else if(strCoinName.Contains("GhostWin")) {
			// The racing reward is indexed by racing ID, and its notice is cleared three seconds
			// later by CloseRacingText.
			nGainCoin = Define.GHOSTWIN_COIN[CXMLManager.m_nRacingID];
			
			string strNotice = "Racing Win +" + nGainCoin + " coins";
			Define.Log(strNotice);
			m_stTextList[28].SetText(strNotice);
			Invoke("CloseRacingText", 3);
		}
		
		CXMLManager.SetCoin(nGainCoin);
		int nCoin = CXMLManager.GetCoin();
		// The total is saved in every case, but the on-screen counter is rewritten only while the
		// coin panel is visible.
		if(Define.IsActive(m_objCoinInfo)) {
			m_stTextList[27].SetText(nCoin.ToString());
		}
		
	}
	
	void CloseRacingText() {
		m_stTextList[28].SetText(string.Empty);
	}
}
