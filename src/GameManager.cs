/*
 * Runs one bobsleigh run in a Unity scene: Awake reads the course number and the mode (normal,
 * review, tutorial or test) from the scene name and finds the scene's managers by GameObject name,
 * and Start applies physics settings and bob tuning and then starts the chosen mode. FixedUpdate
 * steps a state machine (COUNT, START, PLAY, FINISH). It pushes, steers, brakes and adds extra
 * weight to the rigidbody on m_trsMove. In REPLAY, TUTORIAL and REVIEW it does nothing, and
 * outside callers drive the bob frame by frame through ReplayGameData instead. Trigger callbacks
 * (TriggerEnter, SetCourseActive) handle checkpoints, stars, continue zones and the finish. Each
 * zone fires once, guarded by a flag in m_vecCollider. Several steps are scheduled with Invoke by
 * method name, so renaming PauseInit, StopBobsleigh, StopAllSound, FootHitOff, InitCourse or
 * StopFullSave silently breaks those calls.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// SetBobPhysData writes this value into both dynamic and static friction of every collider
	/// under each m_objCourse entry, including inactive children.
	/// </summary>
	public float m_fICEFriction = 0.1f;
	/// <summary>
	/// Multipliers for the extra downforce added in FixedUpdate during PLAY, picked by
	/// m_bBobWeight, which SetCourseActive sets from the track piece's name: 1 Rot360, 2 Line_03, 3
	/// Line_06, 4 WaveJump, 5 JumpDown. While the skates are off the ice, only the jump multiplier
	/// still applies.
	/// </summary>
	public float m_fRot360 = 1.0f;
	public float m_fSteepSmall = 0.8f;
	public float m_fSteepBig = 0.6f;
	public float m_fWave = 0.2f;
	public float m_fJump = 1.0f;

	/// <summary>
	/// Selects both the tuning row in SetBobPhysData and the material index in m_matBobsleigh.
	/// Start replaces it with CXMLManager.m_nBobSelect unless the run is a review, a tutorial or a
	/// full-course save.
	/// </summary>
	public int	m_nBobKind = 0;

	/// <summary>
	/// Start overwrites this from CXMLManager.IsAutoStart. When true, FootHitProcess fakes a push
	/// every m_fAutoFootDelay seconds instead of reading the button.
	/// </summary>
	public bool m_isAutoFoot = false;
	/// <summary>
	/// When true, SetBobPhysData replaces the private tuning fields below with the fixed
	/// per-bob-kind table.
	/// </summary>
	private bool m_isSystemData = true;
	/// <summary>
	/// Seconds since the last automatic push. FootHitProcess adds the fixed step to it and resets
	/// it to zero on each push.
	/// </summary>
	public float m_fAutoFootTime = 0.0f;
	public float m_fAutoFootDelay = 0.18f;

	/// <summary>
	/// One material per bob kind. SetBobPhysData puts the selected one into all five material slots
	/// of the object named BobSleigh.
	/// </summary>
	public Material[] m_matBobsleigh;
	#region Member Variable

	/// <summary>
	/// Crash bits tested against the mask returned by EffectControl.CrashProcess. If any one is
	/// set, ControlProcess treats the step as a crash and skips the front-angle steering
	/// correction.
	/// </summary>
	private const uint dw_LEFT_CRASH = Define.EFFECTINFO_LEFT;
	private const uint dw_RIGHT_CRASH = Define.EFFECTINFO_RIGHT;
	private const uint dw_TOP_CRASH = Define.EFFECTINFO_TOP;

	/// <summary>
	/// Bits kept in m_dwTipIndex, so each game tip opens at most once per run.
	/// </summary>
	private const uint dwTIP_BREAK = 1;
	private const uint dwTIP_CURVE = 2;
	private const uint dwTIP_DOWN = 4;
	private const uint dwTIP_LINE = 8;

	/// <summary>
	/// Input bits packed into ReplayData.m_dwKeyInput by GetPlayData and unpacked again by
	/// ReplayGameData.
	/// </summary>
	private const uint dwLEFT = Define.ARROWINFO_LEFT;
	private const uint dwRIGHT = Define.ARROWINFO_RIGHT;
	private const uint dwHIT = Define.ARROWINFO_HIT;
	private const uint dwBREAK = Define.ARROWINFO_BREAK;

	/// <summary>
	/// Each fixed step FixedUpdate adds Physics.gravity times this value as a force. With the
	/// default mass of 400, 1000 gives an extra 2.5 times gravity on top of the rigidbody's own
	/// gravity.
	/// </summary>
	private float m_fBobWeight = 1000.0f;
	private float m_fFriction = 0.17f;
	/// <summary>
	/// Scales the automatic speed-up in ControlCalc below speed 120. The boost factor is 1 +
	/// m_fIncSpeed * (120 - speed) / 120.
	/// </summary>
	private float m_fIncSpeed = 2.9f;
	private float m_fFootForce = 1.07f;
	private float m_fArrowForce = 2.8f;
	private float m_fRigidbodyMass = 400.0f;
	/// <summary>
	/// Added to the z of the rigidbody's center of mass once in GameStart, and once in
	/// XMLReplayInit for playback.
	/// </summary>
	private float m_fLowMass = -0.1f;
	private float m_fPlusSpeed = 1.0f;
	private float m_fJumpGravity = 1.0f;
	/// <summary>
	/// Divides how long an arrow has been held. Held 0.3 s with 10 gives an angle of 0.03, which
	/// ControlProcess multiplies by 20 to get a steering value of 0.6.
	/// </summary>
	private float m_fArrowSense = 10.0f;

	//공기저항
	private float m_fAirDrag = 0;

	/// <summary>
	/// Base gravity scale: Physics.gravity.y becomes -9.8 times this in Start and whenever
	/// SetGravity(false) runs.
	/// </summary>
	private float m_fGravity = 1.0f;
	public Transform	m_trsMove;
	public GameObject	m_objMainChar;
	public CameraControl	m_clsCamera;
	private EffectControl	m_clsEffect;

	/// <summary>
	/// Course length handed to the UI for the distance bar. The two continue values go to
	/// ShowCountUI during the countdown.
	/// </summary>
	public float	m_fCourseLen = 0f;
	public float	m_fContinueChk1 = 0f;
	public float	m_fContinueChk2 = 0f;
	public int		m_nTestCourseID = 0;

	/// <summary>
	/// Parallel star arrays of at least Define.MAX_STAR entries. A disabled renderer marks a
	/// collected star, and Finish counts those to get m_nGainStar.
	/// </summary>
	public GameObject[]		m_objStar;
	public MeshRenderer[]		m_objStarRender;

	public GameObject m_objLeftCrash;
	public GameObject m_objRightCrash;

	public GameObject		m_objNormalCamera;
	public GameObject		m_objFocusCamera;

	//타임체크bool
	public bool m_isCheckTime = false;

	/// <summary>
	/// Current phase. It picks the FixedUpdate branch and gates Pause, tips, continue capture and
	/// replay handling.
	/// </summary>
	public GAME_STATE	m_eGameState;

	/// <summary>
	/// When above 3 and within m_objCourse, the course object at index m_nPointCourse-1 is hidden
	/// for the countdown and shown again at GameStart and XMLReplayInit.
	/// </summary>
	public int			m_nPointCourse = 0;
	/// <summary>
	/// m_nNowCourseUnit only advances to units below m_nMaxCourseUnit - 1.
	/// </summary>
	public int			m_nMaxCourseUnit;
	/// <summary>
	/// Track pieces indexed by course unit minus one, so unit 5 named in a trigger uses element 4.
	/// </summary>
	public GameObject[]	m_objCourse;
	/// <summary>
	/// While braking on the ice, ControlCalc removes m_fBreakValue * 80 from the velocity each
	/// fixed step. With 0.01 that is 0.8 per step, about 40 per second at a 0.02 s step.
	/// </summary>
	public float		m_fBreakValue = 0.01f;
	public float		m_fSlipRate = 1.0f;
	/// <summary>
	/// Lists of course unit numbers matched in SetCourseActive to choose the camera mode, turn off
	/// alignment, change gravity or show the under-skate colliders. m_faJumpGravity is read at the
	/// same index as the matching entry of m_naJumpCourse, so it must be at least as long.
	/// </summary>
	public int[]		m_naZoomCourse;
	public int[]		m_naHighCourse;
	public int[]		m_naSliderCourse;
	public int[]		m_naJumpCourse;
	public float[]		m_faJumpGravity;
	public GameObject	m_objUnderSkate;
	public int[]		m_naUnderSkate;

	/// <summary>
	/// Center-of-mass steering: while braking, m_fCenterMass is added to x; m_fArrowMass times the
	/// steering value becomes y; m_fMassForce scales the airborne steering torque.
	/// </summary>
	public float		m_fCenterMass = 1.0f;
	public float		m_fArrowMass = -0.3f;
	public float		m_fArrowAutoMass = -0.8f;
	public float		m_fMassForce = 20.0f;
	public float		m_fWeightGravity = 4.0f;

	/// <summary>
	/// Course number. In game and review scenes it comes from the last two characters of the scene
	/// name.
	/// </summary>
	public int			m_nSelCourse;

	/// <summary>
	/// Skate pivot, support and view objects. ControlCalc rotates them each step to show steering
	/// and resets them when no arrow is held.
	/// </summary>
	public GameObject	m_objLeftSkate;
	public GameObject	m_objLeftSkateSupport;
	public GameObject	m_objLeftSkateView;
	public GameObject	m_objRightSkate;
	public GameObject	m_objRightSkateSupport;
	public GameObject	m_objRightSkateView;

	/// <summary>
	/// Scene helpers shown by TipProcess for their tip and hidden again by TipNext.
	/// </summary>
	public GameObject	m_objTipCurve;
	public GameObject	m_objTipLine;
	public GameObject	m_objTipDown;

	CSoundManager		m_csSoundManager = null;
	CInputManager		m_clsInputManager = null;

	ReplayManager		m_clsReplayManager;
	UIControl			m_clsUI;

	/// <summary>
	/// Furthest course unit reached. It only moves forward, in SetCourseActive.
	/// </summary>
	private int			m_nNowCourseUnit = 1;

	/// <summary>
	/// Distance travelled, summed as speed times fixed step in DisplaySpeed. It drives the UI
	/// progress and is saved and restored by the continue snapshot.
	/// </summary>
	private float		m_fDistanceLen = 0f;

	/// <summary>
	/// Arrow state from the previous step, used to detect the step a press begins.
	/// </summary>
	private bool		m_isOldLeft = false;
	private bool		m_isOldRight = false;

	/// <summary>
	/// Time.time at which the current arrow hold began, or 0 while released. ControlProcess turns
	/// this into hold time.
	/// </summary>
	private float		m_fLeftDownTime = 0f;
	private float		m_fRightDownTime = 0f;

	/// <summary>
	/// Elapsed run time in seconds. It is recomputed from m_fStartTime each step, so changing
	/// m_fStartTime changes the reported time.
	/// </summary>
	private float		m_fTime = 0;
	private float		m_fMaxSpeed = 0;
	private int			m_nGainStar = 0;

	private DataManager		m_clsDataManager;

	/// <summary>
	/// Split times in milliseconds: entries 0 to 2 are checkpoints 1 to 3 and entry 3 is reserved
	/// for the finish. GameStart and XMLReplayInit refill it with four zeros.
	/// </summary>
	private ArrayList m_vecLapTime	= new ArrayList(); //CP Start Finish

	/// <summary>
	/// CallMyRank only sends a request when this is nonzero. Finish sets it to the game-result
	/// kind.
	/// </summary>
	private byte		m_bCallKind = 0;

	private bool		m_isUpsideDown = false;

	/// <summary>
	/// One int flag per Define.ZONE_* index: 0 means the zone has not fired yet, 1 means it has. It
	/// must be filled with MAX_COLLIDERZONE entries before any trigger arrives, because
	/// TriggerEnter indexes it directly.
	/// </summary>
	private ArrayList m_vecCollider	= new ArrayList(); //충돌을 시행했는지 지역으로 판단

	//MoveCourse
	private Transform	m_trsMoveCourse = null;
	/// <summary>
	/// Position of the moving track piece at the previous fixed step. SetMovementBob pushes the bob
	/// by the difference.
	/// </summary>
	private Vector3		m_v3OldMoveCoursePos = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Grows with each push and each start step. It speeds up the start-run animation, for example
	/// 0.05 + 1.5/10 = 0.2 after 1.5 has built up.
	/// </summary>
	private float		m_fCountFootHit = 0.0f;

	public bool			m_isCourseSuccess = false;

	/// <summary>
	/// Set to false for units listed in m_naSliderCourse. That turns off the roll alignment in
	/// MoveDirection.
	/// </summary>
	private bool		m_isSlerp = true;

	private GameObject	m_objMoveCourse = null;

	/// <summary>
	/// Time.time when the clock started. Moving it forward lowers the elapsed time: a star adds 1
	/// second, and each paused step adds its length.
	/// </summary>
	private float		m_fStartTime;

	private COptionData	m_clsOption;

	private CAMERA_MODE	m_nCameraMode;

	/// <summary>
	/// True on a jump unit from m_naJumpCourse. While set, SetGravity leaves the unit's gravity
	/// alone.
	/// </summary>
	private bool		m_isCourseGravity = false;

	/// <summary>
	/// Base center of mass. GameStart and XMLReplayInit replace it with the rigidbody's value
	/// shifted by m_fLowMass, and ControlCalc builds each step's center from a copy of it.
	/// </summary>
	private Vector3 m_v3CenterOfmass = new Vector3(4.4f, 0.0f, -0.3f);

	/// <summary>
	/// True when the best-time reference came from the server's top record rather than the local
	/// rank. CheckLapTime then compares splits against the server data.
	/// </summary>
	private bool m_isWorldTime = false;
	/// <summary>
	/// Which split SetBestTime shows: 0 to 2 pick a checkpoint time and 3 picks the full record.
	/// CheckLapTime updates it.
	/// </summary>
	private int  m_nCheckNo = 0;

	/// <summary>
	/// Brake input is ignored until SetHandBrakeActive is called. InitCourse clears it again.
	/// </summary>
	bool		m_isCanHandBreak = false;

	/// <summary>
	/// Set by SetCourseActive from the piece's name. MoveDirection uses a rate factor of 20 on
	/// straight pieces and 1 elsewhere.
	/// </summary>
	bool		m_isStraighCourse = true;

	/// <summary>
	/// Continue snapshot: CheckContinue fills these fields when the bob enters a continue zone in
	/// PLAY, and Continue puts them back.
	/// </summary>
	private int m_nRestartTime = 0;
	private float m_fRestartDistance = 0;
	private Vector3				m_v3RestartPosition = new Vector3(0.0f, 0.0f, 0.0f);
	private Quaternion			m_rotRestartRotation = new Quaternion();
	private Vector3				m_v3RestartVelocity = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3				m_v3RestartAngVelocity = new Vector3(0.0f, 0.0f, 0.0f);
	private string				m_strRestartAniName = string.Empty;
	private int					m_nRestartCheckNo = -1;
	private Vector3				m_v3RestartCamPos = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Continues used since the last continue zone, capped by Define.CONTINUE_MAX. CheckContinue()
	/// resets it to 0.
	/// </summary>
	private byte				m_bContinueNo = 0;
	/// <summary>
	/// Star indices collected since the last continue zone. Continue shows those stars again so
	/// they can be taken again.
	/// </summary>
	private ArrayList			m_alRestartGain = new ArrayList();

	/// <summary>
	/// Result values saved by ReplayProcess before playback overwrites them, and restored by
	/// ReplayEndPosition.
	/// </summary>
	private float			m_fOrginalTime = 0;
	private float			m_fOriginalSpeed = 0;
	private int				m_nOriginalGain = 0;
	private uint			m_dwOldEffrectInfo = 0;
	/// <summary>
	/// Last steering value passed to ControlVisual. GetPlayData records it for replays.
	/// </summary>
	private float			m_fCharAngle = 0;

	TutorialManager	m_clsTutorialManaer;
	/// <summary>
	/// Camera and bob pose saved before replay or tutorial playback so they can be restored
	/// afterwards.
	/// </summary>
	private Vector3		m_v3CamOriginalPos = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3		m_v3MoveOriginalPos = new Vector3(0.0f, 0.0f, 0.0f);
	private Quaternion	m_rotMoveOriginalRot = new Quaternion();

	//Review
	ReviewControl m_clsReviewControl;
	/// <summary>
	/// Last state passed to XMLReplayCamera. The camera is moved only when the incoming state
	/// differs from it.
	/// </summary>
	public GAME_STATE	m_eReviewGameState = GAME_STATE.PLAY;

	public bool m_isTutorial = false;
	public bool m_isReview = false;

	/// <summary>
	/// Armed flag for a push: a press counts once, and the flag is re-armed only after the button
	/// reports TS_NONE. This stops a held button from pushing every step.
	/// </summary>
	private bool		m_isFootHit = true;

	// Game UI
	private CUIBase		m_ubFootHit = null;
	/// <summary>
	/// Arrow and brake buttons supplied through SetButtonUIBase. It must run before the first START
	/// or PLAY step, because FootHitProcess and ControlProcess call into them without null checks.
	/// </summary>
	private CUIBase		m_ubLeft = null;
	private CUIBase		m_ubRight = null;
	private CUIBase		m_ubBreak = null;

	/// <summary>
	/// Track kind set by SetCourseActive: 0 default, 1 Rot360, 2 moving piece, 3 straight. Kind 1
	/// turns off the automatic speed-up in ControlCalc and gravity changes in SetGravity.
	/// </summary>
	private byte		m_bCourseKind = 0;

	// Game Tip
	private uint		m_dwTipIndex = 0;
	/// <summary>
	/// Tip on screen, its page index and its page count. m_eTipGameState keeps the state to return
	/// to when the tip closes.
	/// </summary>
	private uint		m_unTipProcess = 0;
	private GAME_STATE	m_eTipGameState = GAME_STATE.PLAY;
	private int			m_nTipTextNo = 0;
	private int			m_nTipTextCount = 1;

	private bool m_isTestScene = false;

	//Joystick
	private float		m_fAccelation = 0;

	/// <summary>
	/// Horizontal UI scale from SpriteCamera, passed on to the UI's course-distance setup.
	/// </summary>
	private float m_fScaleX = 1.0f;

	/// <summary>
	/// True when a SavePlayControl object exists. Start then skips the stored bob selection, and
	/// F5/F6 keys are sent at the countdown and after finishing.
	/// </summary>
	private bool		m_isFullCourseSave = false;
	private SavePlayControl	m_clsSaveContrl;

	//충돌처리
	private float		m_fOldSpeed = 0;
	/// <summary>
	/// Time since the last sudden-stop check in DisplaySpeed. The check runs once this passes 0.1
	/// s.
	/// </summary>
	float				m_fSpeedCheckTime = 0f;
	/// <summary>
	/// Short guard set around pause, continue and tutorial exit and cleared by PauseInit through
	/// Invoke. While set, Finish does not offer a continue and DisplaySpeed ignores sudden speed
	/// drops.
	/// </summary>
	private bool		m_isCoursePause = false;

	/// <summary>
	/// m_isCrashing comes from SetCrashAction. While true, MoveDirection and the landed arrow
	/// steering in ControlCalc are skipped.
	/// </summary>
	public int			m_nGainPoint = 0;

	private bool		m_isCrashing = false;

	/// <summary>
	/// Weight category from SetCourseActive, used to choose the downforce multiplier in
	/// FixedUpdate. Zero means no multiplier.
	/// </summary>
	private byte		m_bBobWeight = 0;

	/// <summary>
	/// Pushes counted during START. It is only written to the log when PLAY begins.
	/// </summary>
	private int			m_nFootCount = 0;

	/// <summary>
	/// Latest tilt reading in gyro control. It is recorded in replay data.
	/// </summary>
	private float m_fGyroValue = 0.0f;
	/// <summary>
	/// True while a failed run waits in a pause that offers a continue. When PauseFunction(false)
	/// sees it set, it calls Continue instead of a plain resume.
	/// </summary>
	private bool m_isContinuePause = false;
	/// <summary>
	/// Pose and velocity saved when the game pauses. PauseFunction restores the velocity on resume.
	/// </summary>
	private Vector3 m_v3PausePos = new Vector3(0.0f, 0.0f, 0.0f);
	private Quaternion m_rotPauseRot = new Quaternion();
	private Vector3 m_v3PauseSpeed = new Vector3(0.0f, 0.0f, 0.0f);
	#endregion

	/// <summary>
	/// Parses the course and mode from the scene name and links to scene objects found by name.
	/// Game and review scene names must end in two digits, so "GameScene_07" selects course 7.
	/// Non-digit endings make Convert.ToInt32 throw.
	/// </summary>
	void Awake()
	{
		string CurLevelName = Application.loadedLevelName;
		if (CurLevelName.Contains("GameScene") || CurLevelName.Contains("ReviewScene"))
		{
			if (CurLevelName.Contains("ReviewScene"))
			{
				m_isReview = true;
			}

			int nLen = CurLevelName.Length;
			m_nSelCourse = Convert.ToInt32(CurLevelName.Substring(nLen - 2, 2));
		}
		else if (CurLevelName.Contains("TutorialScene"))
		{
			m_nSelCourse = 0;
			m_isTutorial = true;
		}
		else if (CurLevelName.Contains("TestScene"))
		{
			// Test scenes take the course number from the inspector field m_nTestCourseID.
			m_nSelCourse = m_nTestCourseID;
			m_isTestScene = true;
		}

		GameObject objSpriteCamera = GameObject.Find("SpriteCamera");
		if (objSpriteCamera != null)
		{
			SpriteCamera cScales = objSpriteCamera.GetComponent<SpriteCamera>();
			if (cScales != null)
			{
				m_fScaleX = cScales.GetScaleX();
			}
		}

		if (GameObject.Find("SoundManager") != null) {
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
			if (m_csSoundManager != null) 
			{
				if( !m_isTutorial && !m_isReview ) {
					m_csSoundManager.PlayBGM(Define.BGM_PLAY);
				}
				m_csSoundManager.StopAllSound();
			}
		}

		if (GameObject.Find("InputManager") != null) {
			m_clsInputManager = GameObject.Find("InputManager").GetComponent<CInputManager>();
			// The input manager is told to rebuild its UI list and clear its frame state before
			// any FixedUpdate reads input from it.
			m_clsInputManager.SetUIList();
			m_clsInputManager.ClearFrame();
		}

		if (GameObject.Find("UIGame") != null) {
			m_clsUI = GameObject.Find("UIGame").GetComponent<UIControl>();
			// The course distance is set before Start, which later resets the UI text and calls
			// Init with the course.
			m_clsUI.SetCourseDistance(m_nSelCourse, m_fCourseLen, m_fScaleX);
			m_clsUI.StartGameUI();
		}
		else
		{
			Define.LogError("UIGame Fail");
		}

		if (GameObject.Find("EffectControl") != null) {
			m_clsEffect = GameObject.Find("EffectControl").GetComponent<EffectControl>();
		}

		if (GameObject.Find("DataManager") != null) {
			m_clsDataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}

		Define.SetActiveRecursively(m_objNormalCamera, true);
		Define.SetActiveRecursively(m_objFocusCamera, false);

		// Only one driver is linked, in this priority: the replay manager, then the tutorial
		// manager, then the review control. The tutorial and review branches also set the state so
		// that FixedUpdate skips live physics.
		m_clsReplayManager = null;
		if (GameObject.Find("ReplayManager") != null) {
			m_clsReplayManager = GameObject.Find("ReplayManager").GetComponent<ReplayManager>();
			m_clsReplayManager.Init( this );
		}
		else if( GameObject.Find("TutorialManager") != null ) {
			m_eGameState = GAME_STATE.TUTORIAL;
			m_clsTutorialManaer = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
		}
		else if (GameObject.Find("ReviewControl") != null)
		{
			m_eGameState = GAME_STATE.REVIEW;
			m_clsReviewControl = GameObject.Find("ReviewControl").GetComponent<ReviewControl>();
		}

		Define.Log("InitCourse = " + m_nSelCourse + " BobKind = " + m_nBobKind + " Review = " + m_isReview + "Tuto = " + m_isTutorial);
	}

	// Use this for initialization
	void Start()
	{
		// Start runs after every Awake in the scene, so objects looked up in Awake are already
		// linked. Tutorial and review always use the follow camera; a normal run reads the camera
		// mode from options and stores the course as the last one used.
		m_clsOption = CXMLManager.GetOptionData();

		if (true == m_isTutorial || true == m_isReview)
		{
			m_nCameraMode = CAMERA_MODE.CAMERAMODE_FOLLOW;
		}
		else
		{
			m_nCameraMode = (CAMERA_MODE)m_clsOption.m_nCameraMode;
			CXMLManager.SetOptionData(Define.OPTIONTYPE_USECOURSEID, m_nSelCourse);
		}

		if( null != m_clsUI ) {
			m_clsUI.SetDefaultCameraMode( m_nCameraMode );
		}

		if (true == m_isTutorial || true == m_isReview)
		{
			XMLPlayData.Init(this);
		}

		//전체영상저장여부
		GameObject objSavePlayControl = GameObject.Find("SavePlayControl");
		if (null != objSavePlayControl)
		{
			m_clsSaveContrl = objSavePlayControl.GetComponent<SavePlayControl>();
			m_clsSaveContrl.Init(this);
			XMLPlayData.Init(this);
			m_isFullCourseSave = true;
		}

		GameObject objSaveCoinZone = GameObject.Find("SaveCoinZone");
		if (null != objSaveCoinZone)
		{
			XMLPlayData.Init(this);
			SaveCoinZone cSaveCoinZone = objSaveCoinZone.GetComponent<SaveCoinZone>();
			cSaveCoinZone.Init(this);
		}

		//코인획득치 체크
		GameObject objCoinControl = GameObject.Find("CoinControl");
		if (null != objCoinControl)
		{
			XMLPlayData.Init(this);
			CoinControl cCoinControl = objCoinControl.GetComponent<CoinControl>();
			if (cCoinControl != null)
			{
				cCoinControl.Init(m_csSoundManager, m_clsUI);
			}
		} 

		// Racing setup runs only when a RacingManager exists and CXMLManager.m_nRacingID lies in
		// [0, Define.MAX_GHOSTCOURSE).
		GameObject objRacingManager = GameObject.Find("RacingManager");
		if (null != objRacingManager && CXMLManager.m_nRacingID >= 0 && CXMLManager.m_nRacingID < Define.MAX_GHOSTCOURSE)
		{
			RacingManager cRacingManager = objRacingManager.GetComponent<RacingManager>();
			if (cRacingManager != null)
			{
				cRacingManager.Init(this, m_nSelCourse);
			}
		}

		if (!m_isReview && !m_isTutorial && !m_isFullCourseSave) {
			m_nBobKind = CXMLManager.m_nBobSelect;
		}
		// The auto-start option is re-read here even if the inspector value differs, and the auto
		// push interval is reset to 0.18 s.
		m_isAutoFoot = CXMLManager.IsAutoStart();
		if( m_isAutoFoot ) {
			m_fAutoFootDelay = 0.18f;
		}

		// Physics.gravity is global to the scene, so every rigidbody uses this scale. With zero
		// sleep thresholds, bodies do not fall asleep at low speed; only explicit Sleep calls stop
		// them.
		Physics.gravity = new Vector3 (0, -9.8f * m_fGravity, 0);
		Physics.sleepVelocity = 0;
		Physics.sleepAngularVelocity = 0;

		// This must follow the m_nBobKind assignment above, because the tuning table and the
		// material are chosen by the final bob kind.
		SetBobPhysData ();

		// Member Variable .....
		m_fTime = 0;
		m_isCheckTime = false;

		m_fCountFootHit = 0.0f;
		m_objMoveCourse = null;
		m_isCourseGravity = false;
		m_nCheckNo = 0;
		m_bContinueNo = 0;
		m_isStraighCourse = true;

		m_fOldSpeed = 0.0f;
		m_fSpeedCheckTime = 0.0f;
		m_isCoursePause = false;

		m_nGainPoint = 0;

		m_nNowCourseUnit = 1;

		if( m_objUnderSkate != null ) {
			Define.SetActiveRecursively( m_objUnderSkate, false );
		}

		// m_objStar must hold at least Define.MAX_STAR objects; each is set to loop its Jump
		// animation.
		m_objMainChar.GetComponent<ObjAnimation>().Start( "StartReady", string.Empty, true, string.Empty, false );
		for( int ii=0; ii<Define.MAX_STAR; ii++) {
			m_objStar[ii].GetComponent<ObjAnimation>().Start( "Jump", string.Empty, true, string.Empty, false );
		}

		m_clsUI.SetTextInit();
		m_bCallKind = 0;

		if (m_isTutorial)
		{
			m_clsTutorialManaer.Init(this);
			TutorialInit();
		}
		else if (m_isReview)
		{
			ReviewInit();
		}
		else
		{
			// With a network connection, InitCourse is deferred two seconds through Invoke by
			// name. SetBestTime runs at once in both branches, using whatever server or local
			// record is available.
			if (!NetManager._IsNetworkOK())
			{
				SetBestTime();
				InitCourse();
			}
			else
			{
				SetBestTime();
				Invoke("InitCourse", 2f);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Escape is read in Update rather than FixedUpdate, so a key release is checked every
		// rendered frame. ExitMode handles replay, review and tutorial; a finished run then leaves
		// the scene.
		bool IsEscape = Input.GetKeyUp (KeyCode.Escape);

		if (IsEscape) {
			ExitMode ();
			if (m_eGameState == GAME_STATE.FINISH)
			{
				SceneExit();
				return;
			}
		}
	}

	void FixedUpdate()
	{
		// Playback modes are driven entirely from outside through ReplayGameData, so live physics
		// and input must not touch the bob here.
		if (m_eGameState == GAME_STATE.REPLAY ||
			m_eGameState == GAME_STATE.TUTORIAL ||
			m_eGameState == GAME_STATE.REVIEW)
		{
			return;
		}

		bool IsPause = Input.GetKeyUp (KeyCode.P);

		if (IsPause) {
			Pause();
		}

		float fDeltaTimer = Time.fixedDeltaTime;

		// CrashProcess runs every step before the state logic. The crash bits it returns feed
		// ControlProcess in PLAY.
		uint dwEffectOn = 0;
		if (m_clsEffect != null)
		{
			dwEffectOn = m_clsEffect.CrashProcess(fDeltaTimer);
		}

		// DisplaySpeed runs in every live state, including PAUSE, where it shifts m_fStartTime so
		// paused time is not counted.
		DisplaySpeed (fDeltaTimer);

		switch (m_eGameState) 
		{
		// During the countdown the bob is pinned: gravity is off and velocity is zeroed each step.
		case GAME_STATE.COUNT:
			// Fix Gravity
			m_trsMove.rigidbody.useGravity = false;
			m_trsMove.rigidbody.velocity = Vector3.zero;
			break;
		// Push-off phase. When none of the three start animations is playing any more, the run
		// enters PLAY: the character animation is frozen, the launch speed is shown, and the
		// camera follows the player's chosen mode.
		case GAME_STATE.START:		// 출발 신호 대기 중
			m_trsMove.rigidbody.drag = 0.0f;
			FootHitProcess (fDeltaTimer);
			if (!m_objMainChar.GetComponent<ObjAnimation>().IsPlaying("RideBob") &&
			    !m_objMainChar.GetComponent<ObjAnimation>().IsPlaying("StartRun") &&
			    !m_objMainChar.GetComponent<ObjAnimation>().IsPlaying("StartIdle"))
			{	// 출발 애니가 끝난 후에는 상태변경
				m_eGameState = GAME_STATE.PLAY;
				m_objMainChar.GetComponent<ObjAnimation>().SetAniSpeed(0.0f);
				float fSpeed = m_trsMove.rigidbody.velocity.magnitude;
				Define.Log("Foot Hit Count = " + m_nFootCount + " fSpeed = " + fSpeed);
				m_clsUI.StartSpeed( fSpeed );
				ChangeCameraMode( m_nCameraMode!=CAMERA_MODE.CAMERAMODE_FOLLOW );
				SetBestTime();
			}
			break;
		case GAME_STATE.PLAY:		// 코스경주
			// Falling below Define.MINIMUM_SPEED counts as a failed run. Finish may turn this into
			// a continue pause instead, and the rest of the branch still runs in the same step.
			if (m_trsMove.rigidbody.velocity.magnitude < Define.MINIMUM_SPEED) {
				Finish( false );
			}
			m_trsMove.rigidbody.drag = m_fAirDrag;
			ControlProcess( fDeltaTimer, dwEffectOn );
			MoveDirection( fDeltaTimer );
			if (null != m_trsMoveCourse) {
				SetMovementBob(fDeltaTimer);
			}
			break;
		// After finishing, 1 % of the current velocity is removed each step, so 100 becomes 99.
		// Below 5, StopBobsleigh runs; later calls return at once because drag is already 3 or
		// 100.
		case GAME_STATE.FINISH:
			ChangeCameraMode( false );

			if( m_trsMove.rigidbody.velocity.magnitude > 0.00001f ) {
				m_trsMove.rigidbody.velocity -= m_trsMove.rigidbody.velocity.normalized * m_trsMove.rigidbody.velocity.magnitude * 1.0f/100f;
			}

			if (m_trsMove.rigidbody.velocity.magnitude < 5.0f) {
				StopBobsleigh( );
			}
			break;
		}

		// Extra weight is a force of Physics.gravity times fWeight. On a Line_06 piece with
		// m_fSteepBig 0.6 and mass 400, that is 600 / 400 = 1.5 times gravity added. Off the ice,
		// only jump pieces keep a multiplier.
		if( m_eGameState == GAME_STATE.START || m_eGameState == GAME_STATE.PLAY || m_eGameState == GAME_STATE.FINISH ) {
			float fWeight = m_fBobWeight;
			if( m_eGameState == GAME_STATE.PLAY ) {
				if (m_clsEffect.IsLandSkate()) {
					switch( m_bBobWeight ) {
					case 1:	// 회전
						fWeight *= m_fRot360;
						break;
					case 2:	// 경사
						fWeight *= m_fSteepSmall;
						break;
					case 3:
						fWeight *= m_fSteepBig;
						break;
					case 4:	// 웨이브
						fWeight *= m_fWave;
						break;
					case 5:	// 수직
						fWeight *= m_fJump;
						break;
					}
				}
				else {
					if( m_bBobWeight == 5 ) {
						fWeight *= m_fJump;
					}
				}
			}
			m_trsMove.rigidbody.AddForce( Physics.gravity * fWeight );
		}
	}

	/// <summary>
	/// Escape or exit handler. In replay it stops playback and returns the character to the idle
	/// ride pose. In review it stops the review and leaves the scene. In tutorial it ends the
	/// tutorial and sets the pause guard for 3 s. Other states do nothing here.
	/// </summary>
	public void ExitMode()
	{
		if (m_eGameState == GAME_STATE.REPLAY) {
			if (null != m_clsReplayManager) {
				m_clsReplayManager.ReplayEscape();
			}
			m_objMainChar.GetComponent<ObjAnimation>().Start("RideIdle", string.Empty, true, string.Empty, false);
			m_objMainChar.GetComponent<ObjAnimation>().SetAniSpeed(0.0f);

			m_clsUI.SetExitMode(false);
		}
		else {
			if (m_eGameState == GAME_STATE.REVIEW)
			{
				if (m_clsReviewControl != null)
				{
					m_clsReviewControl.StopReview();
				}

				if( m_csSoundManager != null ) {
					m_csSoundManager.StopAllSound();
					m_clsUI.Clear();
				}
				SceneExit();
				return;
			}
			else if (m_eGameState == GAME_STATE.TUTORIAL) {
				if (m_clsTutorialManaer != null) {
					m_clsTutorialManaer.TutorialEnd();
				}
			
				m_clsUI.SetExitMode(false);
				m_clsUI.Clear();
				m_isCoursePause = true;
				Invoke("PauseInit", 3.0f);
			}
		}
	}


	/// <summary>
	/// On a moving track piece, pushes the bob by the distance the piece moved this step, more
	/// weakly the faster the bob goes. A move of 0.05 at speed 40 gives 0.05 * 200 * 60 / 100 = 6
	/// velocity change; speeds of 100 and above get none. The old position is updated even while
	/// airborne, so the next difference covers one step only.
	/// </summary>
	void SetMovementBob(float fFixedDeltaTime)
	{
		Vector3 v3MovePos = m_trsMoveCourse.position - m_v3OldMoveCoursePos;

		if (m_clsEffect.IsLandSkate())
		{
			float fMaxRate = 100.0f;

			float fSpeed = m_trsMove.rigidbody.velocity.magnitude;
			if (fSpeed > fMaxRate)
				fSpeed = fMaxRate;

			float fPower = v3MovePos.magnitude * 200.0f * (fMaxRate - fSpeed) / fMaxRate;

			Vector3 v3TempForce = v3MovePos.normalized * fPower;
			m_trsMove.rigidbody.AddForce(v3TempForce, ForceMode.VelocityChange);
		}
		m_v3OldMoveCoursePos = m_trsMoveCourse.position;
	}

	/// <summary>
	/// Push-off during START. A counted press adds an impulse along the current velocity of speed *
	/// 0.06..0.08 * m_fFootForce. After that, every step adds a velocity change of speed * step *
	/// 16 (auto) or 14..18, which is 32 % of the current speed with auto push at a 0.02 s step.
	/// Both terms scale with the existing velocity, so they rely on the nonzero start velocity set
	/// in GameStart.
	/// </summary>
	void FootHitProcess (float fFixedDeltaTime)
	{
		Vector3 v3Dir = m_trsMove.rigidbody.velocity.normalized;
		float fSpeed = m_trsMove.rigidbody.velocity.magnitude;
		TOUCH_STATE eBtn = m_ubFootHit.GetButtonState();
		
		m_fAutoFootTime += fFixedDeltaTime;

		//OnFootHit
		if( m_isAutoFoot ) {
			// In auto mode a push is faked every m_fAutoFootDelay seconds. The button is shown
			// pressed, and FootHitOff releases it 0.03 s before the next push is due.
			if( m_fAutoFootTime >= m_fAutoFootDelay ) {
				m_isFootHit = true;
				m_fAutoFootTime = 0.0f;

				m_ubFootHit.SetButtonManualState( TOUCH_STATE.TS_DOWN );
				Invoke( "FootHitOff", m_fAutoFootDelay-0.03f );
			}
			else {
				m_isFootHit = false;
			}
		}

		if ((m_isAutoFoot && m_isFootHit) || (m_isFootHit && (eBtn == TOUCH_STATE.TS_DOWN || eBtn == TOUCH_STATE.TS_DOWNED)))
		{
			m_isFootHit = false;

			Vector3 v3Default = v3Dir * fSpeed * UnityEngine.Random.Range (0.06f, 0.08f) * m_fFootForce;
			m_trsMove.rigidbody.AddForce(v3Default, ForceMode.Impulse);		// 벤 타는 사람이 추바는 힘

			m_objMainChar.GetComponent<ObjAnimation>().SetAniSpeed(0.3f + m_fCountFootHit / 10.0f);
			m_fCountFootHit += 0.3f;

			if (m_csSoundManager != null)
			{
				m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
			}

			m_nFootCount++;
		}
		// Releasing the button re-arms the push, so holding it down counts only one push.
		if( eBtn == TOUCH_STATE.TS_NONE ) {
			m_isFootHit = true;
		}
		
		Vector3 v3Speed = v3Dir * fSpeed * fFixedDeltaTime * (m_isAutoFoot?16:UnityEngine.Random.Range (14f, 18f) );
		m_trsMove.rigidbody.AddForce(v3Speed, ForceMode.VelocityChange);		// 벹 추가 추진력
		
		m_objMainChar.GetComponent<ObjAnimation> ().SetAniSpeed (0.05f + m_fCountFootHit / 10.0f);
		m_fCountFootHit += 0.05f;
	}

	/// <summary>
	/// Called only through Invoke by name from FootHitProcess.
	/// </summary>
	void FootHitOff()
	{
		m_ubFootHit.SetButtonManualState( TOUCH_STATE.TS_NONE );
	}


	/// <summary>
	/// Rolls the bob about its forward axis so its up axis turns toward perpendicular to both its
	/// forward axis and its direction of travel. This runs only when the skates are on the ice, the
	/// bob is not crashing and its speed is above 10.
	/// </summary>
	void MoveDirection(float fFixedDeltaTime)
	{
		if (m_isSlerp)
		{
			if (true == m_clsEffect.IsLandSkate() && !m_isCrashing && m_trsMove.rigidbody.velocity.magnitude > 10.0f)
			{
				float fVel = m_trsMove.rigidbody.velocity.magnitude;

				Quaternion rotTemp = Quaternion.LookRotation(m_trsMove.forward, -Vector3.Cross(m_trsMove.forward, m_trsMove.rigidbody.velocity.normalized));

				// Rate example at speed 50 with a 0.02 s step: on a straight piece 3 + 0.75 * 20 =
				// 18 gives a slerp fraction of 0.36; on other pieces 3 + 0.75 = 3.75 gives 0.075.
				// Speeds above 200 push the rate below 3.
				float fAngleRate = (m_isStraighCourse) ? 20.0f : 1.0f;
				float fDirectValue = 3.0f + (200.0f - fVel ) / 200.0f * fAngleRate;
				float fVal = fFixedDeltaTime * fDirectValue;
				m_trsMove.rotation = Quaternion.Slerp(m_trsMove.rotation, rotTemp, fVal);
			}
		}
	}

	/// <summary>
	/// Turns the player's input into a steering value in [-1, 1], a hold time and a brake flag,
	/// then hands them to ControlCalc. Button mode and gyro mode fill the same values.
	/// </summary>
	void ControlProcess( float fFixedDeltaTime, uint dwEffectOn )
	{
		bool isLeft = false;
		bool isRight = false;
		bool isBreak = false;
		float fAngle = 0.0f;
		float fAngleValue = 0.0f;
		float fDir = 0;
		float fAccelation = 20.0f;

		CONTROL_STATE eCon = CONTROL_STATE.CONTROL_NONE;
		CONTROL_STATE eDir = CONTROL_STATE.CONTROL_NONE;
		CONTROL_STATE eAngle = CONTROL_STATE.CONTROL_NONE;

		if( m_clsOption.m_nControl == Define.CONTROL_BUTTON ) {		// 왼쪽/오른쪽 화살표 버튼 사용 모드
			isLeft = (m_ubLeft.GetButtonState( ) == TOUCH_STATE.TS_DOWN || m_ubLeft.GetButtonState( ) == TOUCH_STATE.TS_DOWNED || Input.GetKey( KeyCode.LeftArrow ));
			if (isLeft)
			{
				// Steering grows with hold time: held 0.3 s with m_fArrowSense 10 gives -0.03 * 20
				// = -0.6, and from 0.5 s on it is capped at -1. The first step of a press uses
				// -0.01, which gives -0.2.
				if( m_isOldLeft && m_fLeftDownTime > 0.00001f ) {
					fDir = Time.time - m_fLeftDownTime;
					fAngle = -1.0f * fDir / m_fArrowSense;
				}
				else {
					fAngle = -0.01f;
				}
				fAngleValue = fAngle * fAccelation;
				fAngleValue = (fAngleValue < -1.0f) ? -1.0f : fAngleValue;
				eAngle = CONTROL_STATE.CONTROL_ANGLELEFT;
			}
			if (isLeft && isLeft != m_isOldLeft) {
				m_fLeftDownTime = Time.time;
			}
			else if (!isLeft) {
				m_fLeftDownTime = 0f;
			}
			m_isOldLeft = isLeft;

			// Right is evaluated after left, so when both arrows are held the right-hand values
			// replace the left-hand ones.
			isRight = (m_ubRight.GetButtonState( ) == TOUCH_STATE.TS_DOWN || m_ubRight.GetButtonState( ) == TOUCH_STATE.TS_DOWNED || Input.GetKey( KeyCode.RightArrow ));

			if (isRight)
			{
				if( m_isOldRight && m_fRightDownTime > 0.00001f ) {
					fDir = Time.time - m_fRightDownTime;
					fAngle = 1.0f * fDir / m_fArrowSense;
				}
				else {
					fAngle = 0.01f;
				}
				fAngleValue = fAngle * fAccelation;
				fAngleValue = (fAngleValue > 1.0f) ? 1.0f : fAngleValue;
				eAngle = CONTROL_STATE.CONTROL_ANGLERIGHT;
			}

			if (isRight && isRight != m_isOldRight) {
				m_fRightDownTime = Time.time;
			}
			else if (!isRight) {
				m_fRightDownTime = 0f;
			}
			m_isOldRight = isRight;
		}
		else {									// IOS GYRO Sensor 이용
			// Gyro mode has a dead zone of ±0.6, and fDir stays 0, so ControlCalc takes its
			// no-arrow branch. A reading of -0.9 gives -0.3 / 150 * 20, about -0.04 of steering.
			m_fGyroValue = m_clsInputManager.GetGyroValue();

			isLeft = m_fGyroValue < -0.6f;
			isRight = m_fGyroValue > 0.6f;
			m_ubLeft.SetButtonManualState( (isLeft)?TOUCH_STATE.TS_DOWNED:TOUCH_STATE.TS_NONE );
			m_ubRight.SetButtonManualState( (isRight)?TOUCH_STATE.TS_DOWNED:TOUCH_STATE.TS_NONE );
			m_clsUI.DisplayPhoneGyro( m_fGyroValue );

			if( isLeft ) {
				float fLVal = -1.0f * (Math.Abs( m_fGyroValue ) - 0.6f);
				fAngle = fLVal / 150.0f;
				fAngleValue = fAngle * fAccelation;
				fAngleValue = (fAngleValue < -1.0f) ? -1.0f : fAngleValue;
				eAngle = CONTROL_STATE.CONTROL_ANGLELEFT;
			}
			else if( isRight ) {
				float fLVal = 1.0f * (Math.Abs( m_fGyroValue ) - 0.6f);
				fAngle = fLVal / 150.0f;
				fAngleValue = fAngle * fAccelation;
				fAngleValue = (fAngleValue > 1.0f) ? 1.0f : fAngleValue;
				eAngle = CONTROL_STATE.CONTROL_ANGLERIGHT;
			}
		}

		// The brake only takes effect after SetHandBrakeActive has been called.
		isBreak = ( m_ubBreak.GetButtonState( ) == TOUCH_STATE.TS_DOWN || m_ubBreak.GetButtonState( ) == TOUCH_STATE.TS_DOWNED || Input.GetKey( KeyCode.DownArrow ) );
		if (!m_isCanHandBreak)
			isBreak = false;

		if (isBreak)
			eCon = CONTROL_STATE.CONTROL_DOWN;

		if (isLeft)
			eDir = CONTROL_STATE.CONTROL_LEFT;
		else if (isRight)
			eDir = CONTROL_STATE.CONTROL_RIGHT;

		bool isCrash	= ((dwEffectOn & dw_LEFT_CRASH)==dw_LEFT_CRASH) ||
		((dwEffectOn & dw_RIGHT_CRASH)==dw_RIGHT_CRASH) ||
		((dwEffectOn & dw_TOP_CRASH)==dw_TOP_CRASH);

		// fDir holds the arrow's hold time in seconds, clamped to 1. ControlCalc receives it as
		// its acceleration argument.
		if( fDir > 1.0f ) fDir = 1.0f;
		else if( fDir < -1.0f ) fDir = -1.0f;

		// Unless the step is a crash, the UI's front angle overrides the steering input: values in
		// 0–80 or above 320 up to 360 force -0.8 to the left, and 100–220 forces 0.8 to the right.
		// Values in 80–100 and 220–320 leave the input as it is.
		if( !isCrash ) {
			if( (m_clsUI.m_fFrontAngle >= 0.0f && m_clsUI.m_fFrontAngle <= 80.0f) ||
			   (m_clsUI.m_fFrontAngle > 320.0f && m_clsUI.m_fFrontAngle <= 360.0f) ) {
				fAngleValue = -0.8f;
				eAngle = CONTROL_STATE.CONTROL_ANGLELEFT;
			}
		   	else if( m_clsUI.m_fFrontAngle >= 100.0f && m_clsUI.m_fFrontAngle <= 220.0f ) {
				fAngleValue = 0.8f;
				eAngle = CONTROL_STATE.CONTROL_ANGLERIGHT;
			}
		}

		ControlCalc( fAngleValue, eAngle, fDir, eDir, eCon, isBreak, fFixedDeltaTime, dwEffectOn );
	}

	#region Control Calc
	/// <summary>
	/// Applies one control step to the rigidbody. On the ice it brakes or adds automatic speed. It
	/// sets the center of mass from the steering value, adds roll torque while not all skates are
	/// down, bends the bob's velocity sideways while an arrow is held, and poses the skate models.
	/// ControlVisual then handles animation and sound.
	/// </summary>
	void ControlCalc(float fAngle, CONTROL_STATE conAngle, float fAccelation, CONTROL_STATE conLRState, CONTROL_STATE conUDState, bool isBreak, float fixedDeltaTime, uint dwEffectOn)
	{
		float fSpeed = m_trsMove.rigidbody.velocity.magnitude;
		
		float fBreakValue = (isBreak) ? m_fBreakValue : m_fPlusSpeed;
		
		if (true == m_clsEffect.IsLandSkate()) {
			Vector3 v3Dir = m_trsMove.rigidbody.velocity.normalized;
			
			if (isBreak) {
				m_trsMove.rigidbody.velocity -= v3Dir * fBreakValue * 80f;
			}
			else {
				// Automatic speed-up runs only with no arrow held, no crash and not on a Rot360
				// piece. At speed 60 with m_fIncSpeed 3, the factor is 1 + 3 * 60 / 120 = 2.5,
				// giving 120 * 0.02 * 2.5 = 6 velocity change per step. Between 120 and 150 the
				// boost fades linearly: at 135 it is 0.02 * 150 * 15 / 30 = 1.5. At 150 and above
				// it stops.
				if( CONTROL_STATE.CONTROL_NONE == conLRState && false == m_clsEffect.IsCrash() && 1 != m_bCourseKind ) {
					if( fSpeed < 120.0f ) {
						fBreakValue *= 1.0f + m_fIncSpeed * (120.0f - fSpeed)/120.0f;
						Vector3 v3Default = v3Dir * 120.0f * fixedDeltaTime * fBreakValue;
						m_trsMove.rigidbody.AddForce(v3Default, ForceMode.VelocityChange);
					}
					else if( fSpeed < 150.0f ) {
						Vector3 v3Default = v3Dir * fixedDeltaTime * fBreakValue * (150.0f * (150.0f - fSpeed)/30.0f );
						m_trsMove.rigidbody.AddForce(v3Default, ForceMode.VelocityChange);
					}
				}

				if (m_csSoundManager != null)
				{
					m_csSoundManager.StopLoopSound(Define.SOUND_BOBBREAK);
				}
			}
		}

		// The brake loop sound plays only while braking with the skates on the ice; every other
		// case stops it.
		if (m_clsEffect.IsLandSkate() && isBreak)
		{
			if (m_csSoundManager != null)
			{
				m_csSoundManager.PlayLoopSound(Define.SOUND_BOBBREAK);
			}
		}
		else
		{
			if (m_csSoundManager != null)
			{
				m_csSoundManager.StopLoopSound(Define.SOUND_BOBBREAK);
			}
		}

		// The center of mass is rebuilt from the base each step, so offsets never accumulate.
		// Steering 1 with m_fArrowMass -0.3 puts y at -0.3, and braking moves x forward by
		// m_fCenterMass.
		Vector3 vTemp = m_v3CenterOfmass;
		vTemp.y = fAngle * m_fArrowMass;
		if (conUDState == CONTROL_STATE.CONTROL_DOWN)
		{
			vTemp.x += m_fCenterMass;
		}
		
		m_trsMove.rigidbody.centerOfMass = vTemp;

		// While not all skates touch the ice, steering adds torque about the bob's left axis of
		// size speed * steering * m_fMassForce. For example 50 * 0.5 * 20 = 500.
		if (conAngle != CONTROL_STATE.CONTROL_NONE && !m_clsEffect.IsAllLandSkate()) {
			Vector3 v3Temp = -1f * m_trsMove.right.normalized;
			float fMass = fSpeed * fAngle * m_fMassForce;
			
			Vector3 v3Torg = v3Temp * fMass;
			
			m_trsMove.rigidbody.AddRelativeTorque(v3Torg);
		}

		// A nonzero hold time means an arrow is held. With every skate down and no crash, the
		// velocity is bent along the cross product of forward and travel direction, in proportion
		// to hold time, speed and m_fArrowForce. The bob is also eased toward a matching roll.
		if (Math.Abs (fAccelation) > 0.0f) {
			m_fAccelation = fAccelation;
			float fValue = m_fArrowForce/3.5f;
			if (m_clsEffect.IsAllLandSkate() && !m_isCrashing) {
				float fAngularValue = 3.0f;
				Vector3 v3Cross = Vector3.Cross(m_trsMove.forward, m_trsMove.rigidbody.velocity.normalized);
				m_trsMove.rigidbody.velocity += v3Cross * fAccelation * fSpeed * fixedDeltaTime * fAngularValue * m_fArrowForce;
				
				Quaternion rotTemp = Quaternion.LookRotation(m_trsMove.forward, -Vector3.Cross(m_trsMove.forward, v3Cross * fAccelation * fValue));
				float fDirectValue = 0.2f;
				float fVal = fixedDeltaTime * fDirectValue;
				m_trsMove.rotation = Quaternion.Slerp(m_trsMove.rotation, rotTemp, fVal);
			}

			// The skate models are tilted by 12 * hold time * m_fArrowForce / 3.5 degrees. With a
			// hold of 1 and m_fArrowForce 7, that is 24 degrees. The else branch resets them to
			// their rest pose.
			float fRotate = (-12f * fAccelation) * fValue;
			
			//좌,우 앞바퀴 축들을 회전시킨다.
			Quaternion QBend = Quaternion.Euler(fRotate, 90f, 0f);
			m_objLeftSkate.transform.localRotation = QBend;
			m_objRightSkate.transform.localRotation = QBend;

			fRotate = (12f * fAccelation) * fValue;

			Quaternion QSupBend = Quaternion.Euler(0f, 0f, fRotate);
			
			m_objLeftSkateSupport.transform.localRotation = QSupBend;
			m_objRightSkateSupport.transform.localRotation = QSupBend;

			fRotate = (-12f * fAccelation) * fValue;
			
			Quaternion QViewBend = Quaternion.Euler(0f, 180f, fRotate);
			m_objLeftSkateView.transform.localRotation = QViewBend;
			m_objRightSkateView.transform.localRotation = QViewBend;
		}
		else {
			//좌,우 앞바퀴 축들을 회전시킨다.
			Quaternion QBend = Quaternion.Euler(0, 90f, 0f);
			m_objLeftSkate.transform.localRotation = QBend;
			m_objRightSkate.transform.localRotation = QBend;

			Quaternion QSupBend = Quaternion.Euler(0f, 0f, 0f);
			
			m_objLeftSkateSupport.transform.localRotation = QSupBend;
			m_objRightSkateSupport.transform.localRotation = QSupBend;

			Quaternion QViewBend = Quaternion.Euler(0f, 180f, 0f);
			m_objLeftSkateView.transform.localRotation = QViewBend;
			m_objRightSkateView.transform.localRotation = QViewBend;
		}
		ControlVisual(fAngle, conAngle, fAccelation, conLRState, conUDState, fixedDeltaTime);
	}

	/// <summary>
	/// Chooses a character animation pair and a loop sound from brake, arrow and steering state,
	/// and lights the matching UI buttons. The animation is restarted only when neither the first
	/// nor the follow-up clip is playing, so held input does not restart it every step. A top crash
	/// overrides it with DangerIdle.
	/// </summary>
	void ControlVisual(float fAngle, CONTROL_STATE conAngle, float fAccelation, CONTROL_STATE conLRState, CONTROL_STATE conUDState, float fixedDeltaTime)
	{
		m_clsEffect.BreakEffect( false );

		string strAniName1 = "RideIdle";
		bool isLoop = false;
		string strAniName2 = string.Empty;
		bool isFinishAniCountinue = false;
		byte bSoundOff = Define.SOUND_NONE;
		byte bSoundOn = Define.SOUND_NONE;

		switch (conUDState)
		{
		case CONTROL_STATE.CONTROL_NONE:// 중립 상태
				m_ubBreak.SetButtonManualState(TOUCH_STATE.TS_NONE);
				switch (conLRState)
				{
				case CONTROL_STATE.CONTROL_NONE:	//중립 상태
						strAniName1 = "RideIdle";
						isLoop = true;
						bSoundOff = Define.SOUND_BOBROTATE;
						
						m_ubLeft.SetButtonManualState(TOUCH_STATE.TS_NONE);
						m_ubRight.SetButtonManualState(TOUCH_STATE.TS_NONE);
						
						if( conAngle == CONTROL_STATE.CONTROL_ANGLELEFT ) {
							strAniName1 = "MidRideLeft";
							isLoop = false;
							strAniName2 = "MidRideLeftIdle";
							isFinishAniCountinue = true;
						}
						else if( conAngle == CONTROL_STATE.CONTROL_ANGLERIGHT ) {
							strAniName1 = "MidRideRight";
							isLoop = false;
							strAniName2 = "MidRideRightIdle";
							isFinishAniCountinue = true;
						}
					break;
				case CONTROL_STATE.CONTROL_LEFT: //왼쪽 가속
						strAniName1 = "ArrowLeft";
						isLoop = false;
						strAniName2 = "ArrowLeftIdle";
						isFinishAniCountinue = true;
						
						bSoundOn = Define.SOUND_BOBROTATE;

						m_ubLeft.SetButtonManualState(TOUCH_STATE.TS_ON);
						m_ubRight.SetButtonManualState(TOUCH_STATE.TS_NONE);
					break;

				case CONTROL_STATE.CONTROL_RIGHT:	//오른른쪽 가속
						strAniName1 = "ArrowRight";
						isLoop = false;
						strAniName2 = "ArrowRightIdle";
						isFinishAniCountinue = true;
						
						bSoundOn = Define.SOUND_BOBROTATE;
						
						bSoundOn = Define.SOUND_BOBROTATE;

						m_ubLeft.SetButtonManualState(TOUCH_STATE.TS_NONE);
						m_ubRight.SetButtonManualState(TOUCH_STATE.TS_ON);
					break;
				default:	//무조건 나올 수 없게			
					break;
				}
			break;
		case CONTROL_STATE.CONTROL_DOWN:// 아래키를 누른 상태
				m_clsEffect.BreakEffect( true );
				m_ubBreak.SetButtonManualState(TOUCH_STATE.TS_ON);
				
				switch (conLRState)
				{
				case CONTROL_STATE.CONTROL_NONE:		// 미누른 상태
						strAniName1 = "CenterRear";
						isLoop = false;
						strAniName2 = "CenterRearIdle";
						isFinishAniCountinue = true;
						if( conAngle == CONTROL_STATE.CONTROL_ANGLELEFT ) {
							strAniName1 = "RearDownLeft";
							isLoop = false;
							strAniName2 = "RearDownLeftIdle";
							isFinishAniCountinue = true;
						}else if( conAngle == CONTROL_STATE.CONTROL_ANGLERIGHT ) {
							strAniName1 = "RearDownRight";
							isLoop = false;
							strAniName2 = "RearDownRightIdle";
							isFinishAniCountinue = true;
						}
						
						bSoundOff = Define.SOUND_BOBROTATE;

						m_ubLeft.SetButtonManualState(TOUCH_STATE.TS_NONE);
						m_ubRight.SetButtonManualState(TOUCH_STATE.TS_NONE);
					break;
				case CONTROL_STATE.CONTROL_LEFT:		//왼쪽키를 누른 상태
						strAniName1 = "CenterRearLeft";
						isLoop = false;
						strAniName2 = "CenterRearLeftIdle";
						isFinishAniCountinue = true;

						m_ubLeft.SetButtonManualState(TOUCH_STATE.TS_ON);
						m_ubRight.SetButtonManualState(TOUCH_STATE.TS_NONE);
					break;
				case CONTROL_STATE.CONTROL_RIGHT:	//오른쪽키를 누른 상태
						strAniName1 = "CenterRearRight";
						isLoop = false;
						strAniName2 = "CenterRearRightIdle";
						isFinishAniCountinue = true;

						m_ubLeft.SetButtonManualState(TOUCH_STATE.TS_NONE);
						m_ubRight.SetButtonManualState(TOUCH_STATE.TS_ON);
					break;
				default:	//무조건 나올 수 없게		
					break;
				}
			break;
		}

		if (!m_objMainChar.GetComponent<ObjAnimation>().IsPlaying(strAniName1) &&
			!m_objMainChar.GetComponent<ObjAnimation>().IsPlaying(strAniName2))
		{
			m_objMainChar.GetComponent<ObjAnimation>().Start(strAniName1, string.Empty, isLoop, strAniName2, isFinishAniCountinue);
		}

		if (m_csSoundManager != null)
		{
			if (bSoundOff != Define.SOUND_NONE)
			{
				m_csSoundManager.StopLoopSound(bSoundOff);
			}
			if (bSoundOn != Define.SOUND_NONE)
			{
				m_csSoundManager.PlayLoopSound(bSoundOn);
			}
		}

		if (m_clsEffect.IsTopCrash() && !m_objMainChar.GetComponent<ObjAnimation>().IsPlaying("DangerIdle"))
		{
			m_objMainChar.GetComponent<ObjAnimation>().Start("DangerIdle", string.Empty, true, string.Empty, false);
		}

		m_fCharAngle = fAngle;
		m_clsUI.SetAngle(fAngle, conUDState);
	}
	#endregion

	#region Pause
	/// <summary>
	/// Puts back the pose saved by PauseFunction when it paused.
	/// </summary>
	private void PauseProcess()
	{
		m_trsMove.position = m_v3PausePos;
		m_trsMove.rotation = m_rotPauseRot;
	}
	#endregion

	#region Finish
	/// <summary>
	/// Clears the cached rank, then asks the server for it only when online and a call kind has
	/// been set. Time is sent in milliseconds (65.4321 s becomes 65432) and top speed in
	/// hundredths.
	/// </summary>
	void CallMyRank()
	{
		m_clsDataManager.m_clsMyRank.Clear();
		if( NetManager._IsNetworkOK( ) && m_bCallKind != 0 ) {
			NetManager._MyRankInfo(m_bCallKind, CXMLManager.GetIdentity(), m_nSelCourse, Convert.ToUInt32(m_fTime*1000.0f),
				Convert.ToUInt32(m_fMaxSpeed*100),(uint)m_nGainStar, (uint)CXMLManager.m_nBobSelect );
		}
	}

	/// <summary>
	/// Flag set from outside; InitCourse clears it.
	/// </summary>
	public void SetUpsideDown(bool isUpsideDown)
	{
		m_isUpsideDown = isUpsideDown;
	}
	public bool IsUpsideDown()
	{
		return m_isUpsideDown;
	}
		
	/// <summary>
	/// Enables brake input for the rest of the run; InitCourse clears it again.
	/// </summary>
	public void SetHandBrakeActive()
	{
		m_isCanHandBreak = true;
	}
		
	#endregion

	#region InitCourse
	/// <summary>
	/// Resets per-run flags and initializes UI, effects and camera for the selected course, leaving
	/// the run in READY. The countdown is started from outside through CountStart.
	/// </summary>
	private void InitCourse()
	{
		m_eGameState = GAME_STATE.READY;
			
		m_isUpsideDown = false;
		m_isCanHandBreak = false;
			
		m_isFootHit = false;
		m_fCountFootHit = 0f;
		
		m_fOldSpeed = 0.0f;
		m_fSpeedCheckTime = 0.0f;
		
		m_isCoursePause = false;
		
		
		m_clsUI.Init(m_nSelCourse);
		m_clsEffect.Init(m_nSelCourse);
		m_clsCamera.Init(m_nSelCourse, false);
	}
		
	/// <summary>
	/// Normal sequence: CountStart, then GameStart, then StartRideBob when the start zone trigger
	/// fires, then Finish. This step moves the camera to the countdown position, hides the
	/// configured course object and plays the start-idle animation.
	/// </summary>
	public void CountStart()
	{
		if( m_isFullCourseSave && m_clsSaveContrl != null ) {
			m_clsSaveContrl.SetControlKey(KeyCode.F5);	// Start Count
		}
		
		m_eGameState = GAME_STATE.COUNT;
		
		m_clsCamera.SetCameraPos(Define.CAMERAPOS_COUNT);
		
		// Same guard as GameStart and XMLReplayInit: only a point course index above 3 and inside
		// the array is toggled.
		if (m_nPointCourse > 3 && m_objCourse.Length > m_nPointCourse)
		{
			if( null != m_objCourse[m_nPointCourse-1] ) {
				Define.SetActiveRecursively( m_objCourse[m_nPointCourse-1], false );
			}
		}
		
		m_objMainChar.GetComponent<ObjAnimation>().Start("StartIdle", string.Empty, false, "StartRun", true);
		
		m_clsUI.ShowCountUI(m_fContinueChk1, m_fContinueChk2);
	}
		
	/// <summary>
	/// Starts the push-off phase. It re-shows the course object, turns gravity on, lowers the
	/// center of mass by m_fLowMass, resets laps, stars and time, starts the bob moving, and
	/// records the start time.
	/// </summary>
	public void GameStart()
	{
		if (m_nPointCourse > 3 && m_objCourse.Length > m_nPointCourse)
		{
			if( null != m_objCourse[m_nPointCourse-1] ) {
				Define.SetActiveRecursively( m_objCourse[m_nPointCourse-1], true );
			}
		}
		
		if (m_csSoundManager != null)
		{
			m_csSoundManager.StopBGM();
		}
		
		m_eGameState = GAME_STATE.START;
		
		m_clsUI.SetUIActive(m_eGameState);
		
		m_clsCamera.SetCameraPos(Define.CAMERAPOS_START);	// 스타트대기
		m_clsCamera.m_isCameraMove = true;
		
		m_trsMove.rigidbody.useGravity = true;
		
		// The base center of mass is taken from the rigidbody here, so ControlCalc later offsets
		// from this lowered value.
		m_v3CenterOfmass = m_trsMove.rigidbody.centerOfMass;
		m_v3CenterOfmass.z += m_fLowMass;
		
		Define.Log("centerOfMass1 = " + m_trsMove.rigidbody.centerOfMass);
		Define.Log("centerOfMass2 = " + m_v3CenterOfmass);
		
		m_trsMove.rigidbody.centerOfMass = m_v3CenterOfmass;
		
		m_eGameState = GAME_STATE.START;
		m_fMaxSpeed = 0f;
		
		m_vecLapTime.Clear();
		m_vecLapTime.Add( 0 );	// CheckPoint 1
		m_vecLapTime.Add( 0 );	// CheckPoint 2
		m_vecLapTime.Add( 0 );	// CheckPoint 3
		m_vecLapTime.Add( 0 );	// Finish
		
		m_nGainStar = 0;
		m_fTime = 0f;
		
		// The start velocity of 3 along the bob's left (its negative right axis) gives
		// FootHitProcess a direction to push along, since its pushes are proportional to the
		// existing velocity.
		Vector3 v3Dir = m_trsMove.right;
		
		if( m_isTestScene ) {
			m_trsMove.rigidbody.velocity = v3Dir * -3.0f;	// 벨 방향으로 강제 이동
		}
		else {
			m_trsMove.rigidbody.velocity = v3Dir * -3.0f;	// 벨 방향으로 강제 이동
		}
		
		// Zone flags are appended here, one zero per zone, so that TriggerEnter can index them
		// from now on.
		for( byte ii=0; ii<Define.MAX_COLLIDERZONE; ii++ ) {
			m_vecCollider.Add( 0 );
		}
		
		if( m_csSoundManager != null ) {
			m_csSoundManager.PlaySound( Define.SOUND_STARTFOOT );
		}

		// Run time from here on is Time.time - m_fStartTime, shifted by stars, pauses and
		// continues.
		m_fStartTime = Time.time;
		
		SetShadowPos( -1.0f );
	}
		
	/// <summary>
	/// Called when the start zone is first crossed: the rider animation changes to riding and the
	/// camera switches to play position.
	/// </summary>
	public void StartRideBob()
	{
		m_objMainChar.GetComponent<ObjAnimation>().Start("RideBob", string.Empty, false, "RideIdle", true);
		
		m_clsCamera.SetCameraPos(Define.CAMERAPOS_PLAY);	// 스타트지점통과후 카메라
			
		if( m_csSoundManager != null ) {
			m_csSoundManager.StopSound( Define.SOUND_STARTFOOT );
		}
	}
		
	void AutoFinish()	// 조건 맞추어 도착
	{
		Finish( true );
	}
		
	/// <summary>
	/// Ends the run once. A failure that is not already finished and not inside the pause guard may
	/// be turned into a continue pause by CheckContinue, and then the method returns. Otherwise it
	/// settles the result, schedules stopping the bob and sounds, and sets FINISH, so further calls
	/// return at the second check.
	/// </summary>
	public void Finish( bool isSuccess )
	{
		if ((m_eGameState != GAME_STATE.FINISH) && !m_isCoursePause) {
			if (CheckContinue( isSuccess ) == true) {
				return;
			}
		}
		
		if (m_eGameState == GAME_STATE.FINISH) {
			return;
		}

		if (m_csSoundManager != null) {
			if( m_isTutorial || m_isReview ) {
				m_csSoundManager.PlayBGM( Define.BGM_LOBY );
			}
			else {
				m_csSoundManager.PlayBGM( Define.BGM_PLAY );
			}
		}
		

		GameObject objCoinControl = GameObject.Find("CoinControl");
		if (objCoinControl != null)
		{
			CoinControl cCoinControl = objCoinControl.GetComponent<CoinControl>();
			cCoinControl.Clear();
		}
		
		SetShadowPos( -1.0f );
		if( isSuccess ) {
			// Live runs take the time from the clock. Tutorial and review keep m_fTime as set by
			// replay playback, because their m_fStartTime is not a live start.
			float fTime = Time.time - m_fStartTime;
			if (m_isTutorial || m_isReview)
			{
				fTime = m_fTime;
			}
			else
			{
				m_fTime = fTime;
			}
			CheckLapTime( Define.ZONE_FINISH );
			Define.Log( "Finish Time = " + (int)(fTime*1000) );

			m_clsUI.SetTimeText( Define.ParseTimeToString(fTime, true) );
			if( m_isFullCourseSave && m_clsSaveContrl != null ) {
				Invoke( "StopFullSave", 2f );
			}

			m_clsUI.CoinGain( "Finish" );
		}
		
		if( m_objMoveCourse != null && m_objMoveCourse.GetComponent<ObjAnimation>() != null ) {
			m_objMoveCourse.GetComponent<ObjAnimation>().Stop();
		}
			
		// A collected star has its renderer disabled, so counting disabled renderers gives the
		// stars gained this run.
		if( isSuccess ) {
			for (int ii=0; ii<Define.MAX_STAR; ii++)
			{
				if (m_objStarRender[ii].enabled == false)
				{
					m_nGainStar++;
				}
			}
			
			m_bCallKind = Define.MYRANK_GAMERESULT;
			CallMyRank();
	
			m_clsCamera.SetCameraPos(Define.CAMERAPOS_FINISH);	// 종료 후 카메라
	
			// Unlocks the next course number when one exists, except in tutorial and review.
			if (m_nSelCourse + 1 < Define.MAX_COURSE && !m_isTutorial && !m_isReview)			//최초해금더함//리뷰비교
			{
				CXMLManager.SetOptionData(Define.OPTIONTYPE_LASTCOURSEID, m_nSelCourse+1);
			}
			
			m_clsUI.SetButtonNoUse(Define.RESULT_REPLAYBTN);
			
			if( m_csSoundManager != null ) {
				m_csSoundManager.PlaySound( Define.SOUND_COURSESUCCESS );
			}

			m_clsEffect.FinishOn( true );
			m_isCourseSuccess = true;
			// A successful run keeps sliding while FINISH slows it; StopBobsleigh runs five
			// seconds later unless the slowdown in FixedUpdate reaches it first.
			Invoke( "StopBobsleigh", 5f );
			Invoke( "StopAllSound", 4f);
		}
		else {
			m_isCourseSuccess = false;
			m_clsUI.SetUIActive( GAME_STATE.FINISH );
			m_clsUI.SetFinishData( false, 0, string.Empty, string.Empty, 0 );
			m_clsUI.SetButtonNoUse(Define.RESULT_REPLAYBTN);

			if( m_csSoundManager != null ) {
				m_csSoundManager.PlaySound( Define.SOUND_COURSEFAIL );
			}
			
			m_clsCamera.SetCameraFail();
			Invoke( "StopAllSound", 2f );
		}

		if( m_csSoundManager != null ) {
			m_csSoundManager.StopLoopSound(Define.SOUND_BOBRUN);
		}

		m_eGameState = GAME_STATE.FINISH;
	}

	/// <summary>
	/// Called through Invoke by name from several places.
	/// </summary>
	void StopAllSound()
	{
		if (m_csSoundManager != null) {
			m_csSoundManager.StopAllSound();
		}
	}
		
	/// <summary>
	/// Fills the result screen: time in milliseconds and as text, top speed as text, and stars.
	/// </summary>
	public void ResultDisplay()
	{
		m_clsUI.SetUIActive( m_eGameState );
		m_clsUI.SetFinishData( true, Convert.ToInt32(m_fTime*1000), Define.ParseTimeToString(m_fTime, true), Define.ParseSpeedToString(m_fMaxSpeed), m_nGainStar  );
		Invoke( "StopAllSound", 2.0f );
	}

	/// <summary>
	/// Halts the bob after the finish. Drag above 2 means it has already run, so it returns.
	/// Success stops the bob dead with drag 100 and starts replay handling; failure only raises
	/// drag to 3 so the bob slides to rest.
	/// </summary>
	public void StopBobsleigh() //코스 완료 이후 처리
	{
		if( m_trsMove.rigidbody.drag > 2.0f ) {
			return;
		}
		if (m_isCourseSuccess) {
			m_trsMove.rigidbody.drag = 100f;
			m_trsMove.rigidbody.velocity = new Vector3( 0, 0, 0 );
		}
		else
			m_trsMove.rigidbody.drag = 3.0f;


		m_clsEffect.FinishOff();
			
		Invoke( "StopAllSound", 4f );

		if (m_isCourseSuccess) {
			ReplayProcess();
		}
	}
		
	/// <summary>
	/// Shows results after replay, or straight away when there is no replay data, and repeats the
	/// unlock of the next course.
	/// </summary>
	private void BobsleighFinish()
	{
		ResultDisplay();
			
		if (m_nSelCourse + 1 < Define.MAX_COURSE && !m_isTutorial && !m_isReview)			//최초해금더함//리뷰비교
		{
			CXMLManager.SetOptionData(Define.OPTIONTYPE_LASTCOURSEID, m_nSelCourse+1);
		}
		
		m_clsUI.SetButtonNoUse(Define.RESULT_REPLAYBTN);
	}
		
	/// <summary>
	/// Opens the rank-entry dialog and moves to REGDLG until RankReg puts the run back to FINISH.
	/// </summary>
	public void RegRecord()
	{
		m_clsUI.RankRegDialog();
		
		m_eGameState = GAME_STATE.REGDLG;
		m_clsUI.SetUIActive(m_eGameState);
	}
		
	/// <summary>
	/// Saves the finished run locally and, when online, sends it to the server. Time is in
	/// milliseconds, speed in hundredths, and the first three splits are included, with 0 for any
	/// missing entry.
	/// </summary>
	public void RankReg(bool isReg, string strInputName)
	{
		m_eGameState = GAME_STATE.FINISH;
			
		if( isReg ) {
			CCourseRankData cCourse = new CCourseRankData();
			cCourse.m_nCourseID = m_nSelCourse;
			cCourse.m_szName = strInputName;
			cCourse.m_nRecord = Convert.ToInt32(m_fTime * 1000);
			cCourse.m_nSpeed = Convert.ToInt32(m_fMaxSpeed * 100);
			cCourse.m_nGainStar = m_nGainStar;
				
			cCourse.m_vecTime.Add( (m_vecLapTime.Count > 0)? Convert.ToInt32(m_vecLapTime[0]) : 0 );
			cCourse.m_vecTime.Add( (m_vecLapTime.Count > 1)? Convert.ToInt32(m_vecLapTime[1]) : 0 );
			cCourse.m_vecTime.Add( (m_vecLapTime.Count > 2)? Convert.ToInt32(m_vecLapTime[2]) : 0 );
				
			cCourse.m_bBobKind = (byte)m_nBobKind;
		
			CXMLManager.SaveRank(cCourse);
			CXMLManager.SetLastInputName( strInputName );
			if( NetManager._IsNetworkOK( ) ) {
				NetManager._RecordReg( strInputName, m_nSelCourse, (uint)cCourse.m_nRecord, (uint)cCourse.m_nSpeed, (uint)cCourse.m_nGainStar,
								      (uint)((int)cCourse.m_vecTime[0]), (uint)((int)cCourse.m_vecTime[1]), (uint)((int)cCourse.m_vecTime[2]),
								      CXMLManager.GetNationCode(), (byte)m_nBobKind );
			}
		}
	}
		
	/// <summary>
	/// Loads the next course only when nothing is loading, the current run succeeded and a next
	/// course exists. A course outside the membership needs a ticket, and one is taken. The scene
	/// name is zero-padded to two digits, so next course 9 loads "GameScene_09", matching the parse
	/// in Awake.
	/// </summary>
	public void NextLevel()
	{
		int nNextCourse = m_nSelCourse + 1;
		if( null != LoadingManager.m_LodingProcess || !IsCourseFinish() || nNextCourse >= Define.MAX_COURSE ) {
			return;
		}
		if (!CXMLManager.IsMembership(nNextCourse))
		{
			if( !CXMLManager.IsTicket() ) return;
			CXMLManager.SetTicketValue(-1);
		}
		CXMLManager.m_nSelCourseID = nNextCourse;
		m_clsUI.StartGameUI();

		string strLoadLevelName = string.Empty;
		if ((m_nSelCourse + 1) < 10)
		{
			strLoadLevelName = "GameScene_0" + (m_nSelCourse + 1).ToString();
		}
		else
		{
			strLoadLevelName = "GameScene_" + (m_nSelCourse + 1).ToString();
		}
		LoadingManager.LodingProcess (Application.LoadLevelAsync(strLoadLevelName), strLoadLevelName);
	}
		
	/// <summary>
	/// Reloads the current scene. For a course outside the membership, one ticket is deducted
	/// first. Nothing happens while another load is in progress.
	/// </summary>
	public void ReStart()
	{
		Define.Log("Restart = " + LoadingManager.m_LodingProcess );
		if( null != LoadingManager.m_LodingProcess ) {
			return;
		}
		if (!CXMLManager.IsMembership(CXMLManager.m_nSelCourseID))
		{
			CXMLManager.SetTicketValue(-1);
		}
		m_clsUI.StartGameUI();

		string strLevel = Application.loadedLevelName;
		LoadingManager.LodingProcess (Application.LoadLevelAsync(strLevel), strLevel);
		Define.Log ("Restart = " + strLevel);
	}
		
	/// <summary>
	/// Leaves for the course menu by default, the review list from review scenes, or the main menu
	/// from the tutorial. It waits if a load is already in progress.
	/// </summary>
	public void SceneExit()
	{	
		if( null != LoadingManager.m_LodingProcess ) {
			return;
		}

		m_clsUI.StartGameUI();

		string strLoadLevel = Application.loadedLevelName;
		string strSceneName = "4_CourseScene";
		if (true == strLoadLevel.Contains("ReviewScene"))
			strSceneName = "6_ReviewScene";
		else if (true == strLoadLevel.Contains("TutorialScene"))
			strSceneName = "2_MainScene";
			
		Define.Log("SceneExit = " + strSceneName);
		LoadingManager.LodingProcess (Application.LoadLevelAsync(strSceneName), strSceneName);
	}
		
	#endregion

	#region UI Display
	/// <summary>
	/// Updates the speed, time and distance shown each fixed step and keeps track of top speed. In
	/// PAUSE it only pushes m_fStartTime forward by the step, so the paused time is left out of the
	/// run time.
	/// </summary>
	void DisplaySpeed(float fDeltaTime)
	{
		if( m_eGameState == GAME_STATE.PAUSE ) {
			m_fStartTime += fDeltaTime;
			return;
		}

		float fSpeed = m_trsMove.rigidbody.velocity.magnitude;
			
		if( m_eGameState == GAME_STATE.START || m_eGameState == GAME_STATE.PLAY) {
			m_clsUI.SetSpeedText( fSpeed );
		
			//MaxSpeed
			if( fSpeed > m_fMaxSpeed ) {
				m_fMaxSpeed = fSpeed;
			}
		
			float fTime = Time.time - m_fStartTime;
			m_fTime = fTime;
			if( m_isCheckTime == false ) {
				m_clsUI.SetTimeText( Define.ParseTimeToString(fTime, false) );
			}
		
			// Distance is integrated as speed times step: 50 units per second over a 0.02 s step
			// adds 1.
			m_fDistanceLen += fDeltaTime * fSpeed;
			m_clsUI.SetPosition( m_fDistanceLen );
		}

		if( m_eGameState == GAME_STATE.PLAY ) {
            m_fSpeedCheckTime += fDeltaTime;
            // Every 0.1 s, a speed drop of more than 50 is treated as a crash. If the new speed is
            // below 70, the bob gets a random shove roughly along its travel direction and
            // slightly upward, of size 40 times the old speed (4800 when dropping from 120 to 60),
            // and random torque of 20 to 49 on each axis.
            if (m_fSpeedCheckTime > 0.1f) {
                // Bob Crash Reset
                // 0.1초 간격으로 속도 변화가 있을 경우 회전으로 처리...
                if (m_fOldSpeed - fSpeed > 50 && !m_isCoursePause) {
                    m_clsEffect.SuddenEffect();
                    Vector3 v3TempForce = Vector3.zero;
                    if (fSpeed < 70.0f && m_eGameState != GAME_STATE.FINISH)
                    {
                        Vector3 v3Dir = m_trsMove.rigidbody.velocity.normalized;
                        v3TempForce = new Vector3(UnityEngine.Random.Range(v3Dir.x - 0.1f, v3Dir.x + 0.1f),
											      UnityEngine.Random.Range(0.00f, 0.05f),
											      UnityEngine.Random.Range(v3Dir.z - 0.1f, v3Dir.z + 0.1f)).normalized
						               * 40.0f * m_fOldSpeed;
                        m_trsMove.rigidbody.AddForce(v3TempForce, ForceMode.Force);

                        m_trsMove.rigidbody.AddTorque(UnityEngine.Random.Range(20, 50), UnityEngine.Random.Range(20, 50), UnityEngine.Random.Range(20, 50));
                    }
                    Define.LogWarning("Sudden Stop = " + m_fOldSpeed + " " + fSpeed + " " + v3TempForce);
                }
                m_fOldSpeed = fSpeed;
                m_fSpeedCheckTime = 0.0f;
            }
        }
	}
		
	/// <summary>
	/// Shows the reference time for the current split. It prefers the server's top record when its
	/// total is positive, and otherwise uses the local best. When neither exists, 0 is shown.
	/// m_nCheckNo chooses the split: 0 to 2 for checkpoints and 3 for the full record.
	/// </summary>
	public void SetBestTime()
	{
		m_isWorldTime = false;
		int nCheckTime = 0;
		
		CServerRank cList = m_clsDataManager.GetServerTopData( m_nSelCourse );
		if (cList != null && cList.m_dwRecord > 0)
		{
			m_isWorldTime = true;
			switch( m_nCheckNo ) {
			case 0:	nCheckTime = cList.m_dwChkTime1;	break;
			case 1:	nCheckTime = cList.m_dwChkTime2;	break;
			case 2:	nCheckTime = cList.m_dwChkTime3;	break;
			case 3:	nCheckTime = cList.m_dwRecord;	break;
			}
		}
		else
		{
			// Server Recorecd NULL > local Record 검색
			CCourseRankData cLocalList = CXMLManager.GetCourseRankData(m_nSelCourse, Define.RANKKIND_LOCAL);
			m_isWorldTime = false;
			if( cLocalList != null && cLocalList.m_nRecord > 0 ) {
				switch( m_nCheckNo ) {
				case 0:	nCheckTime = (int)cLocalList.m_vecTime[0];	break;
				case 1:	nCheckTime = (int)cLocalList.m_vecTime[1];	break;
				case 2:	nCheckTime = (int)cLocalList.m_vecTime[2];	break;
				case 3:	nCheckTime = cLocalList.m_nRecord;	break;
				}
			}
		}
		
		m_clsUI.SetBestTime( m_isWorldTime, nCheckTime );
	}
		
	/// <summary>
	/// Records a split and shows how it compares with the best. Checkpoints 1 to 3 go to entries 0
	/// to 2, and the finish is not stored in the list. The difference comes from local or server
	/// data, depending on where the best time came from.
	/// </summary>
	void CheckLapTime(int nCheckNo)
	{
		int nTime = Convert.ToInt32(m_fTime * 1000);
		m_nCheckNo = nCheckNo;
		if (nCheckNo < Define.ZONE_FINISH) {
			m_vecLapTime[nCheckNo-1] = nTime;
		}
		int nDiff = 0;
		if( !m_isWorldTime ) {
			nDiff = CXMLManager.CheckLap( m_nSelCourse, nCheckNo, Convert.ToInt32(m_fTime * 1000) );
		}
		else {
			nDiff = m_clsDataManager.CheckLap( m_nSelCourse, nCheckNo, Convert.ToInt32(m_fTime * 1000) );
		}
	
		if (nDiff == 0) {
			m_clsUI.SetBestTimeDiffer("0.000", Define.TIMEKIND_GOOD);
		}
		else
		{
			// The difference in milliseconds is padded to three decimals: 1230 gives "1.23" plus
			// "0", 1500 gives "1.5" plus "00", and 2000 gives "2" plus ".000". Positive values are
			// slower and get a "+".
			float fValue = nDiff / 1000.0f;
			string strValue = fValue.ToString();
			if (strValue.Contains(".") == false)
				strValue = strValue + ".000";
			else if (nDiff % 100 == 0 && nDiff % 10 == 0)
				strValue = strValue + "00";
			else if (nDiff % 10 == 0)
				strValue = strValue + "0";
				
			if( nDiff > 0 ) {
				strValue = "+" + strValue;
				m_clsUI.SetBestTimeDiffer(strValue, Define.TIMEKIND_BAD );
			}
			else {
				m_clsUI.SetBestTimeDiffer(strValue, Define.TIMEKIND_GOOD );
			}
		}
		
		if( m_csSoundManager != null ) {
			m_csSoundManager.PlaySound( Define.SOUND_CHECKLAP );
		}
	}
		
	/// <summary>
	/// Hands the slowdown kind to the UI's speed display.
	/// </summary>
	public void ReduceSpeed(byte bReduceKind)
	{
		m_clsUI.CheckSpeedDisplay(bReduceKind );
	}
		
	public void BreakSignal(bool isOn)
	{
		m_clsUI.BreakSignal( isOn );
	}
		
	/// <summary>
	/// Takes star nIndex once. It hides the star, takes 1 second off the run time by moving
	/// m_fStartTime forward, and logs the index so a later Continue can show the star again.
	/// Indexes at or above Define.MAX_STAR are ignored.
	/// </summary>
	private void GainStar(int nIndex)
	{
		
		if( nIndex < Define.MAX_STAR ) {
			m_objStarRender[nIndex].enabled = false;
	
			m_clsEffect.StarEffect( nIndex );
	
			m_fStartTime = m_fStartTime + 1.0f;
			
			m_clsUI.SetTimeGainText("-1.000", 1);
			m_clsUI.CheckGainDisplay();
			if( m_eGameState == GAME_STATE.PLAY ) {
				m_clsUI.CoinGain( "GainStar" );
			}

			if( m_csSoundManager != null ) {
				m_csSoundManager.PlaySound( Define.SOUND_GAINSTAR );
			}
		
			m_alRestartGain.Add( nIndex );
		}
	}
		
	/// <summary>
	/// Called with the name of the track piece under the bob. The name decides the weight category,
	/// the course kind, a moving-piece link and whether the piece counts as straight. A numeric
	/// prefix before the first dot, as in "12.Line_03", selects course-unit settings for camera,
	/// alignment, gravity and under-skate colliders.
	/// </summary>
	public void SetCourseActive( string strColliderName )
	{
		m_bBobWeight = 0;
		if( strColliderName.Contains( "Rot360" ) ) {
			m_bBobWeight = 1;
		}
		else if( strColliderName.Contains( "Line_03" ) ) {
			m_bBobWeight = 2;
		}
		else if( strColliderName.Contains( "Line_06" ) ) {
			m_bBobWeight = 3;
		}
		else if( strColliderName.Contains( "WaveJump" ) ) {
			m_bBobWeight = 4;
		}
		else if( strColliderName.Contains( "JumpDown" ) ) {
			m_bBobWeight = 5;
		}


		m_bCourseKind = 0;
		if( strColliderName.Contains( "Rot360" ) ) {
			m_bCourseKind = 1;
		}

		// A name containing ChildMove links that piece's transform so SetMovementBob can follow
		// it; any other name drops the link.
		if (strColliderName.Contains("ChildMove")) {
			GameObject objColl = GameObject.Find(strColliderName);
			if (null != objColl) {
				m_trsMoveCourse = objColl.transform;
				m_v3OldMoveCoursePos = m_trsMoveCourse.position;
				m_bCourseKind = 2;
			}
		}
		else {
			m_trsMoveCourse = null;
		}
			
		// Check Straight Course
		if( strColliderName.Contains("Convex_01") || strColliderName.Contains("Convex_02") || strColliderName.Contains("Convex_03") ||
		   strColliderName.Contains("Convex_04") || strColliderName.Contains("End_01") || strColliderName.Contains("End_02") ||
		   strColliderName.Contains("Joint") || strColliderName.Contains("Jump") || strColliderName.Contains("Line_03") ||
		   strColliderName.Contains("Line_05") || strColliderName.Contains("Line_06") || strColliderName.Contains("Move") ||
		   strColliderName.Contains("Start") || strColliderName.Contains("WaveJump") ) {
			// Because "ChildMove" contains "Move", a moving piece also matches this test, so
			// m_bCourseKind ends as 3 while m_trsMoveCourse stays linked.
			m_isStraighCourse = true;
			m_bCourseKind = 3;
		}
		else {
			m_isStraighCourse = false;
		}
		
		m_clsCamera.SetCourseKind( m_bCourseKind );
		
		// A name without a dot ends here and leaves the camera, alignment, gravity and under-skate
		// settings from the previous piece. A non-numeric prefix makes Convert.ToInt32 throw.
		string[] strTemp = strColliderName.Split('.');
		if (strTemp.Length == 1)
			return;
		
		int nCourseUnit = Convert.ToInt32(strTemp[0]);
		if( m_nNowCourseUnit < nCourseUnit ) {
			if( nCourseUnit < (m_nMaxCourseUnit-1) ) {
				m_nNowCourseUnit = nCourseUnit;
			}
		}
		
		
		// Zoom is checked first and high second, so a unit found in both lists ends with the high
		// camera. A unit in neither gets the normal camera.
		bool isModeOn = false;
		foreach (int nCommand in m_naZoomCourse)
		{
			if (nCourseUnit == nCommand)
			{
				m_clsCamera.SetCameraMode(CAMERA_FOLLOW.CAMERA_ZOOM, 1.0f);
				isModeOn = true;
				break;
			}
		}
		
		foreach (int nCommand in m_naHighCourse)
		{
			if (nCourseUnit == nCommand)
			{
				m_clsCamera.SetCameraMode(CAMERA_FOLLOW.CAMERA_HIGH, 1.0f);
				isModeOn = true;
				break;
			}
		}
		
		if( isModeOn == false ) {
			m_clsCamera.SetCameraMode(CAMERA_FOLLOW.CAMERA_NORMAL, 1.0f);
		}
		
		m_isSlerp = true;
		
		foreach (int nCommand in m_naSliderCourse)
		{
			if (nCourseUnit == nCommand)
			{
				m_isSlerp = false;
				break;
			}
		}
		
		// Leaving a jump unit clears m_isCourseGravity but does not restore Physics.gravity here;
		// the next SetGravity call does that.
		m_isCourseGravity = false;
		int nJumpIndex = 0;
		foreach (int nCommand in m_naJumpCourse) {
			if (nCourseUnit == nCommand)
			{
				Physics.gravity = new Vector3 (0, -9.8f * m_faJumpGravity[nJumpIndex], 0);
				m_isCourseGravity = true;
				break;
			}
			nJumpIndex++;
		}
		
		// The under-skate colliders are active only on units listed in m_naUnderSkate.
		if( m_objUnderSkate != null ) {
			Define.SetActiveRecursively( m_objUnderSkate, false );
			foreach (int nCommand in m_naUnderSkate) {
				if (nCourseUnit == nCommand)
				{
					Define.SetActiveRecursively( m_objUnderSkate, true );
					break;
				}
			}
		}
		
	}
		
	/// <summary>
	/// Handles zone triggers by name, each guarded by its m_vecCollider flag so it fires once.
	/// Matching is by substring, so a name such as "11.Check" also counts as checkpoint one.
	/// Finish, stop, mountain, star and move zones form a second chain, so they are checked even
	/// when the first chain matched.
	/// </summary>
	public void TriggerEnter( string strColliderName )
	{
		if (strColliderName.Contains("StartZone"))		//시작구간통과카운트등록
		{
			if ((int)m_vecCollider[Define.ZONE_START] == 0) {
				m_clsUI.SetUIActive(GAME_STATE.PLAY);
				StartRideBob();		//위치조정후시간측정시작
				m_vecCollider[Define.ZONE_START] = 1;
			}
		}
		else if (strColliderName.Contains("1.Check"))	{			//체크포인트1//이수
			if ((int)m_vecCollider[Define.ZONE_CHECK1] == 0) {
	            CheckLapTime( Define.ZONE_CHECK1 );
				m_vecCollider[Define.ZONE_CHECK1] = 1;
			}
		}
		else if (strColliderName.Contains("2.Check"))	{			//체크포인트2//이수
			if ((int)m_vecCollider[Define.ZONE_CHECK2] == 0) {
	            CheckLapTime( Define.ZONE_CHECK2 );
				m_vecCollider[Define.ZONE_CHECK2] = 1;
			}
		}
		else if (strColliderName.Contains("3.Check"))	{			//체크포인트3//이수
			if ((int)m_vecCollider[Define.ZONE_CHECK3] == 0) {
	            CheckLapTime( Define.ZONE_CHECK3 );
				m_vecCollider[Define.ZONE_CHECK3] = 1;
			}
		}
		else if( strColliderName.Contains("1.Continue") ) {
			if( (int)m_vecCollider[Define.ZONE_CONTINUE1] == 0 ) {
				CheckContinue();
				m_vecCollider[Define.ZONE_CONTINUE1] = 1;
			}
		}
		else if( strColliderName.Contains("2.Continue") ) {
			if( (int)m_vecCollider[Define.ZONE_CONTINUE2] == 0 ) {
				CheckContinue();
				m_vecCollider[Define.ZONE_CONTINUE2] = 1;
			}
		}
			
		if (strColliderName.Contains("FinishZone"))		//여기서 카운트 중지(코스종료)//이수
		{
			if ((int)m_vecCollider[Define.ZONE_FINISH] == 0) {
				Finish(true);
				m_vecCollider[Define.ZONE_FINISH] = 1;
			}
		}
		else if (strColliderName.Contains("StopZone"))		//봅슬레이 정지//이수
		{
			if ((int)m_vecCollider[Define.ZONE_STOP] == 0) {
				StopBobsleigh();
				m_vecCollider[Define.ZONE_STOP] = 1;
			}
		}
		else if (strColliderName.Contains("Mountain"))	{
			if ((int)m_vecCollider[Define.ZONE_MOUNTAIN] == 0) {
				Define.Log("Mountain Crash Collider");

				Finish(false);
				
				// Crash Effect
				m_clsEffect.MountainCrashEffect();
				m_vecCollider[Define.ZONE_MOUNTAIN] = 1;
			}
		}
		else if (strColliderName.Contains("1.Star"))
		{
			if ((int)m_vecCollider[Define.ZONE_STAR1] == 0) {
				GainStar(0);
				m_vecCollider[Define.ZONE_STAR1] = 1;
			}
		}
		else if (strColliderName.Contains("2.Star"))
		{
			if ((int)m_vecCollider[Define.ZONE_STAR2] == 0) {
				GainStar(1);
				m_vecCollider[Define.ZONE_STAR2] = 1;
			}
		}
		else if (strColliderName.Contains("3.Star"))
		{
			if ((int)m_vecCollider[Define.ZONE_STAR3] == 0) {
				GainStar(2);
				m_vecCollider[Define.ZONE_STAR3] = 1;
			}
		}
		else if (strColliderName.Contains("MoveZone"))
		{
			if ((int)m_vecCollider[Define.ZONE_COURSESTART] == 0)
			{
				Define.Log("MoveZone1 = " + strColliderName);
				string[] strTemp = strColliderName.Split('.');
				if (strTemp.Length == 1)
					return;
				int nCourseUnit = Convert.ToInt32(strTemp[0]);
				m_objMoveCourse = m_objCourse[nCourseUnit-1];

                if (m_objMoveCourse == null)
                {
                    return;
                }
				ObjAnimation cMove = m_objMoveCourse.GetComponent<ObjAnimation>();
				if (cMove == null)
					return;
				cMove.Stop();
				cMove.Start("Move", string.Empty, cMove.m_isDefalutLoop, string.Empty, false);
				cMove.SetAniSpeed(cMove.m_fDefaultAniSpeed);

				// 강제 움직임
				Define.Log("MoveZone2 = " + m_objMoveCourse);

				m_vecCollider[Define.ZONE_COURSESTART] = 1;
			}
		}
		else if( strColliderName.Contains("CourseMove") ) {		// 장애물이 강제로 움직이는 코스
			if( (int)m_vecCollider[Define.ZONE_COURSEMOVE] == 0 ) {
				Define.Log("CourseMove = " + strColliderName);
				string[] strTemp = strColliderName.Split('.');
				if (strTemp.Length == 1) {
					return;
				}
				int nCourseUnit = Convert.ToInt32(strTemp[0]);
				m_objMoveCourse = m_objCourse[nCourseUnit-1];
				
				if (m_objMoveCourse == null) {
					return;
				}
				ObjAnimation cMove = m_objMoveCourse.GetComponent<ObjAnimation>();
				if (cMove == null) {
					return;
				}
				cMove.Stop();
				cMove.Start("Move", string.Empty, cMove.m_isDefalutLoop, string.Empty, false);
				cMove.SetAniSpeed(cMove.m_fDefaultAniSpeed);
				
				// 강제 움직임
				Define.Log("CourseMove2 = " + m_objMoveCourse);
			
				m_vecCollider[Define.ZONE_COURSEMOVE] = 1;
			}
		}
	}

	/// <summary>
	/// Switches between jump gravity and normal gravity. It does nothing on a jump unit, whose own
	/// gravity wins, and on a Rot360 piece.
	/// </summary>
	public void SetGravity(bool IsCrashJump)
	{
		if (m_isCourseGravity || 1 == m_bCourseKind)
			return;
			
		if (true == IsCrashJump)
		{
			Physics.gravity = new Vector3 (0, -9.8f * m_fJumpGravity, 0);
		}
		else
		{
			Physics.gravity = new Vector3 (0, -9.8f * m_fGravity, 0);
		}
	}
		
	/// <summary>
	/// true shows the focus camera and hides the normal one; false does the opposite.
	/// </summary>
	public void ChangeCameraMode( bool isRealMode )
	{
		if( isRealMode ) {
			Define.SetActiveRecursively(m_objNormalCamera, false);
			Define.SetActiveRecursively(m_objFocusCamera, true);
		}
		else {
			Define.SetActiveRecursively(m_objNormalCamera, true);
			Define.SetActiveRecursively(m_objFocusCamera, false);
		}
	}
		
	/// <summary>
	/// The high camera always uses the normal view; other modes follow the UI's camera toggle.
	/// </summary>
	public void CheckCameraChange( CAMERA_FOLLOW eCamMode )
	{
		if( eCamMode == CAMERA_FOLLOW.CAMERA_HIGH ) {
			ChangeCameraMode( false );
		}
		else {
			Define.Log("Original Mode = " + m_clsUI.IsCameraMode());
			ChangeCameraMode( m_clsUI.IsCameraMode() );
		}
	}

	#region Continue
	/// <summary>
	/// Only in PLAY, saves the bob's pose, velocities, time, animation, checkpoint, distance and
	/// camera as the restart point. It also resets the continue count and the list of stars gained
	/// since the snapshot.
	/// </summary>
	void CheckContinue()
	{
		int nTime = Convert.ToInt32(m_fTime * 1000);
		if( m_eGameState == GAME_STATE.PLAY ) {
			m_bContinueNo = 0;

			m_alRestartGain.Clear();	// 획득기록리셋

			m_v3RestartPosition = m_trsMove.position;
			m_rotRestartRotation = m_trsMove.rotation;
			m_v3RestartVelocity = m_trsMove.rigidbody.velocity;
			m_v3RestartAngVelocity = m_trsMove.rigidbody.angularVelocity;
			m_nRestartTime = nTime;
			m_strRestartAniName = m_objMainChar.GetComponent<ObjAnimation>().m_szCurAniName;
			m_nRestartCheckNo = m_nCheckNo;
			m_fRestartDistance = m_fDistanceLen;
			m_v3RestartCamPos = m_clsCamera.m_trsMainCam.position;
			m_clsUI.SetCheckContinue();

			if( m_csSoundManager != null ) {
				m_csSoundManager.PlaySound( Define.SOUND_CONTINUEZONE );
			}

			Define.Log("CheckContinue = " + nTime + " Len = " + m_fDistanceLen );
		}
	}

	/// <summary>
	/// Restores the last continue snapshot if a continue zone was passed and continues remain. The
	/// saved time gets a 1000 ms penalty: 42300 ms resumes at 43.3 s, with m_fStartTime set to
	/// Time.time - 43.3. Zone flags from ZONE_CHECK1 through ZONE_COURSEMOVE are cleared, and stars
	/// taken after the snapshot are shown again. Without a usable snapshot, only the replay button
	/// is disabled.
	/// </summary>
	public void Continue()
	{
		if ((int)m_vecCollider[Define.ZONE_CONTINUE1] == 1 || (int)m_vecCollider[Define.ZONE_CONTINUE2] == 1 )
		{
			if( m_bContinueNo < Define.CONTINUE_MAX ) {
				m_isCoursePause = true;
				// The pause guard is lifted half a second later, so a speed check right after the
				// restore does not fail the run or trigger the sudden-stop shove.
				Invoke( "PauseInit", 0.5f );

				m_clsEffect.EffectAllStop();

				if (null != m_clsReplayManager) {
					m_clsReplayManager.ContinueSet();
				}
				
				m_bContinueNo++;

				m_trsMove.position = m_v3RestartPosition;
				m_trsMove.rotation = m_rotRestartRotation;
				m_trsMove.rigidbody.angularVelocity = m_v3RestartAngVelocity;
				m_trsMove.rigidbody.velocity = m_v3RestartVelocity;
				m_trsMove.rigidbody.angularDrag = 0.0f;
				m_trsMove.rigidbody.drag = m_fAirDrag;

				m_nRestartTime = m_nRestartTime + 1 * 1000;
				m_fTime = m_nRestartTime / 1000.0f;
				m_fStartTime = Time.time - m_fTime;

				m_fDistanceLen = m_fRestartDistance;
				m_objMainChar.GetComponent<ObjAnimation>().Start( m_strRestartAniName, string.Empty, true, string.Empty, false );

				m_nCheckNo = m_nRestartCheckNo;
				SetBestTime( );
				m_clsCamera.SetCameraPos( m_v3RestartCamPos );
				ChangeCameraMode( m_nCameraMode!=CAMERA_MODE.CAMERAMODE_FOLLOW );
				m_clsCamera.m_isCameraMove = true;

				m_clsUI.StartGameUI();
				m_clsUI.Init( m_nSelCourse );

				m_clsUI.SetPosition( m_fDistanceLen );
				m_clsUI.SetUIActive( GAME_STATE.PLAY );

				m_clsEffect.FinishOff();

				for( byte ii=Define.ZONE_CHECK1; ii<=Define.ZONE_COURSEMOVE; ii++ ) {
					m_vecCollider[ii] = 0;
				}

				for( int ii=0; ii<m_alRestartGain.Count; ii++ ) {
					int nIndex = (int)m_alRestartGain[ii];
					m_objStarRender[nIndex].enabled = true;
				}

				m_eGameState = GAME_STATE.PLAY;

				m_clsUI.SetTimeGainText("+1.000", 1);
				m_clsUI.CheckGainDisplay();

				if (m_csSoundManager != null) {
					m_csSoundManager.StopBGM();
				}

				if ( m_csSoundManager != null ) {
					m_csSoundManager.PlaySound( Define.SOUND_CONTINUEZONE );
				}

				m_clsUI.StartSpeedClose();
				Define.Log("CheckContinue = " + m_nRestartTime + " " + m_trsMove.rigidbody.velocity.magnitude );

				return;
			}
		}
		m_clsUI.SetButtonNoUse(Define.RESULT_REPLAYBTN);
	}
	#endregion
	#endregion

	#region Game Pause
	/// <summary>
	/// Enters PAUSE, shows the pause UI and freezes the bob.
	/// </summary>
	public void Pause()
	{
		// Only a race in play pauses, as PauseContinue resumes it in play.
		if (m_eGameState != GAME_STATE.PLAY)
			return;

		m_eGameState = GAME_STATE.PAUSE;
		m_clsUI.SetPauseUI( true );
		PauseFunction( true );
	}

	/// <summary>
	/// Resumes from the pause menu. If the pause was a continue offer, PauseFunction(false)
	/// performs the Continue. The guard stays on for 0.5 s.
	/// </summary>
	public void PauseContinue()
	{
		m_isCoursePause = true;
		m_eGameState = GAME_STATE.PLAY;
		m_clsUI.SetPauseUI( false );
		m_objMainChar.GetComponent<ObjAnimation>().Pause( false );
		PauseFunction( false );

		m_isContinuePause = false;

		Invoke( "PauseInit", 0.5f );
	}
	/// <summary>
	/// Gives up from the pause menu. With the guard set first, Finish does not offer another
	/// continue and ends the run as a failure.
	/// </summary>
	public void PauseStop()
	{
		m_isCoursePause = true;
		Finish( false );
		m_isContinuePause = false;
		
		m_clsUI.SetFinishStop();
		Invoke( "PauseInit", 0.5f );
	}

	/// <summary>
	/// Target of Invoke calls that end the short pause guard.
	/// </summary>
	void PauseInit()
	{
		m_isCoursePause = false;
	}

	/// <summary>
	/// Pausing freezes the animation and sound and stops the bob with drag 10000 and Sleep, saving
	/// its pose and velocity. A continue-offer pause skips this freeze. Resuming either performs
	/// the pending Continue, or restores drag and the saved velocity and wakes the body.
	/// </summary>
	public void PauseFunction( bool isPause )
	{
		if( isPause ) {
			if( !m_isContinuePause ) {
				m_objMainChar.GetComponent<ObjAnimation>().Pause( true );
				if( m_csSoundManager != null ) {
					m_csSoundManager.PauseAllSound( true );
				}
				m_v3PausePos = m_trsMove.position;
				m_rotPauseRot = m_trsMove.rotation;
				m_v3PauseSpeed = m_trsMove.rigidbody.velocity;

				m_trsMove.rigidbody.drag = 10000.0f;
				m_trsMove.rigidbody.Sleep();
			}
		}
		else {
			if( m_isContinuePause ) {
				Continue();
				m_isContinuePause = false;
			}
			else {
				m_objMainChar.GetComponent<ObjAnimation>().Pause( false );
				if( m_csSoundManager != null ) {
					m_csSoundManager.PauseAllSound( false );
				}
				m_trsMove.rigidbody.drag = m_fAirDrag;
				m_trsMove.rigidbody.velocity = m_v3PauseSpeed;
				m_trsMove.rigidbody.WakeUp();
			}
		}
	}
	#endregion
	#region Game Tip
	/// <summary>
	/// m_nTipPlay is the stored number of tips already seen across runs. Tip N opens only when that
	/// number is below N, the run is in START or PLAY, and the tip has not opened in this run.
	/// </summary>
	public void SetTipTrigger( string strTipName )
	{
		int nTipPlay = m_clsOption.m_nTipPlay;
		
		if( nTipPlay >= Define.MAX_GAMETIP ) {
			return;
		}
		
		if( m_eGameState == GAME_STATE.START || m_eGameState == GAME_STATE.PLAY ) {
			if( strTipName.Contains( "GameTip_01" ) && nTipPlay < 1 ) {
				if( (m_dwTipIndex & dwTIP_BREAK) != dwTIP_BREAK ) {
					m_dwTipIndex |= dwTIP_BREAK;
					m_nTipTextCount = 1;
					TipProcess(Define.BTN_TIP_BREAK);
				}
			}
			else if( strTipName.Contains( "GameTip_02" ) && nTipPlay < 2 ) {
				if( (m_dwTipIndex & dwTIP_CURVE ) != dwTIP_CURVE ) {
					m_dwTipIndex |= dwTIP_CURVE;
					m_nTipTextCount = 3;
					TipProcess(Define.BTN_TIP_CURVE);
				}
			}
			else if( strTipName.Contains( "GameTip_03" ) && nTipPlay < 3 ) {
				if( (m_dwTipIndex & dwTIP_DOWN) != dwTIP_DOWN ) {
					m_dwTipIndex |= dwTIP_DOWN;
					m_nTipTextCount = 1;
					TipProcess(Define.BTN_TIP_DOWN);
				}
			}
			else if( strTipName.Contains( "GameTip_04" ) && nTipPlay < 4 ) {
				if( (m_dwTipIndex & dwTIP_LINE) != dwTIP_LINE ) {
					m_dwTipIndex |= dwTIP_LINE;
					m_nTipTextCount = 1;
					TipProcess(Define.BTN_TIP_LINE);
				}
			}
		}
	}

	/// <summary>
	/// Stores the tip's id as the option value that SetTipTrigger compares next time. It then
	/// pauses the run like Pause does, keeping the state to return to, moves the camera to the
	/// tip's fixed view, shows its helper object and opens page 1.
	/// </summary>
	void TipProcess( uint unTipProcess )
	{
		Define.Log("Tip Process = " + unTipProcess);
		CXMLManager.SetOptionData( Define.OPTIONTYPE_TIPPLAY, (int)unTipProcess );	// Tip Count
		m_eTipGameState = m_eGameState;
		m_eGameState = GAME_STATE.PAUSE;
		m_unTipProcess = unTipProcess;
		PauseFunction( true );
		m_clsUI.SetGameTipUI( true, (int)unTipProcess );
		
		switch( unTipProcess ) {
		case Define.BTN_TIP_CURVE:
			m_clsCamera.SetCameraPos( new Vector3(1030.765f, 1012.532f, 2267.19f) );
			if( m_objTipCurve != null ) {
				Define.SetActiveRecursively( m_objTipCurve, true );
			}
			break;
		case Define.BTN_TIP_DOWN:
			m_clsCamera.SetCameraPos( new Vector3(795.1758f, 914.7936f, 1959.161f) );
			if( m_objTipDown != null ) {
				Define.SetActiveRecursively( m_objTipDown, true );
			}
			break;
		case Define.BTN_TIP_LINE:
			m_clsCamera.SetCameraPos( new Vector3(302.4887f, 752.0554f, 1537.275f) );
			if( m_objTipLine != null ) {
				Define.SetActiveRecursively( m_objTipLine, true );
			}
			break;
		}
		

		m_nTipTextNo++;
		m_clsUI.SetGameTipText( (int)m_unTipProcess, m_nTipTextNo );
	}
	
	/// <summary>
	/// Advances the tip's pages. After the last page it restores the saved state, resumes physics,
	/// hides every helper object, and for the brake tip replays the push-off sound.
	/// </summary>
	public void TipNext()
	{
		if( m_nTipTextNo >= m_nTipTextCount ) {
			m_nTipTextNo = 0;
			m_eGameState = m_eTipGameState;
			PauseFunction( false );
			m_clsUI.SetGameTipUI( false, (int)m_unTipProcess );

			if( m_objTipCurve != null ) {
				Define.SetActiveRecursively( m_objTipCurve, false );
			}
			if( m_objTipLine != null ) {
				Define.SetActiveRecursively( m_objTipLine, false );
			}
			if( m_objTipDown != null ) {
				Define.SetActiveRecursively( m_objTipDown, false );
			}
			if( m_unTipProcess == Define.BTN_TIP_BREAK ) {
				if( m_csSoundManager != null ) {
					m_csSoundManager.PlaySound( Define.SOUND_STARTFOOT );
				}
			}
		}
		else {
			m_nTipTextNo++;
			m_clsUI.SetGameTipText( (int)m_unTipProcess, m_nTipTextNo );
		}
	}
	#endregion
	#region Replay Control
	/// <summary>
	/// After a successful finish with recorded data, switches to REPLAY. It saves the result values
	/// and the bob and camera pose, freezes the body, shows all stars again and shortens the near
	/// clip planes. Without data it goes straight to the result screen.
	/// </summary>
	public void ReplayProcess()
	{
		Define.Log("ReplayProcess");
		m_fCountFootHit = 0.0f;
		m_isFootHit = false;
		if (null != m_clsReplayManager && m_clsReplayManager.IsExistReplayData()) {

			if (m_csSoundManager != null) {
				m_csSoundManager.StopBGM();
				m_csSoundManager.StopAllSound();
			}

			m_vecCollider[Define.ZONE_COURSESTART] = 0;
			m_eGameState = GAME_STATE.REPLAY;
			m_clsUI.SetUIActive(m_eGameState);
			m_clsUI.SetCourseDistance(m_nSelCourse, m_fCourseLen, m_fScaleX);
			m_nCheckNo = 0;
			
			m_clsCamera.m_isCameraMove = false;
			
			m_v3CamOriginalPos = m_objNormalCamera.transform.position;
			m_v3MoveOriginalPos = m_trsMove.position;
			m_rotMoveOriginalRot = m_trsMove.rotation;
			
			m_fOrginalTime = m_fTime;
			m_fOriginalSpeed = m_fMaxSpeed;
			m_nOriginalGain = m_nGainStar;
			
			m_trsMove.rigidbody.useGravity = false;
			m_trsMove.rigidbody.drag = 100f;
			m_trsMove.rigidbody.Sleep();
			
			for (int ii = 0; ii < Define.MAX_STAR; ii++) {
				m_objStarRender[ii].enabled = true;
			}
			m_vecCollider[Define.ZONE_STAR1] = 0;
			m_vecCollider[Define.ZONE_STAR2] = 0;
			m_vecCollider[Define.ZONE_STAR3] = 0;
			
			m_clsUI.ChangeScreenView(true);
			
			m_clsEffect.EffectAllStop();
			
			Camera mainCam = m_objNormalCamera.GetComponent<Camera>();
			if( null != mainCam ) {
				mainCam.nearClipPlane = 0.05f;
			}
			
			Camera focusCam = m_objFocusCamera.GetComponent<Camera>();
			if( null != focusCam ) {
				focusCam.nearClipPlane = 0.01f;
			}
		}
		else
		{
			ReplayEnd( false );
		}
	}
	
	/// <summary>
	/// On a good replay end, only sound and screen view are reset and the pause guard holds for 3
	/// s. Otherwise the result screen is shown.
	/// </summary>
	public void ReplayEnd( bool isReplayOK )
	{
		Define.Log("ReplayEnd = " + isReplayOK );
	
		if( isReplayOK ) {
			m_clsUI.ChangeScreenView(false);

			if( null != m_csSoundManager ) {
				m_csSoundManager.PlayBGM( Define.BGM_PLAY );
				m_csSoundManager.StopAllSound();
			}

			m_isCoursePause = true;
			Invoke("PauseInit", 3.0f);
		}
		else {
			BobsleighFinish();
		}
	}

	/// <summary>
	/// Puts everything back after playback: FINISH state, camera and bob pose, frozen body, the
	/// saved time, speed and stars, and the usual near clip planes. Then it shows results.
	/// </summary>
	public void ReplayEndPosition()
	{
		m_eGameState = GAME_STATE.FINISH;
		m_clsUI.SetUIActive( m_eGameState );

		m_objNormalCamera.transform.parent = m_clsCamera.transform;
		m_objNormalCamera.transform.position = m_v3CamOriginalPos;
		
		m_trsMove.position = m_v3MoveOriginalPos;
		m_trsMove.rotation = m_rotMoveOriginalRot;
			
		m_trsMove.rigidbody.useGravity = true;
		m_trsMove.rigidbody.velocity = Vector3.zero;
		m_trsMove.rigidbody.drag = 100f;
		m_trsMove.rigidbody.WakeUp();
			
		
		m_fTime = m_fOrginalTime;
		m_fMaxSpeed = m_fOriginalSpeed;
		m_nGainStar = m_nOriginalGain;
			
		m_clsEffect.FinishOff();

		BobsleighFinish();		// 리뷰완료!!
		
		Camera mainCam = m_objNormalCamera.GetComponent<Camera>();
		if( null != mainCam ) {
			mainCam.nearClipPlane = 1.5f;
		}
		
		Camera focusCam = m_objFocusCamera.GetComponent<Camera>();
		if( null != focusCam ) {
			focusCam.nearClipPlane = 1.0f;
		}
	}

	/// <summary>
	/// Captures one replay frame: time in milliseconds, pose, speed, animation, effects, steering,
	/// distance, best time and input bits. The push bit is only recorded during START.
	/// </summary>
	public ReplayData GetPlayData()
	{
		ReplayData cData = new ReplayData();
		
		cData.m_nRecordTime	= Convert.ToInt32(m_fTime * 1000);
		cData.m_v3ReplayPosition	= m_trsMove.position;
		cData.m_rotReplayRotation = m_trsMove.rotation;
		cData.m_fSpeed			= m_trsMove.rigidbody.velocity.magnitude;
		cData.m_strReplayAniName	= m_objMainChar.GetComponent<ObjAnimation>().m_szCurAniName;
		
		cData.m_nReplayAniFrame	= 0;
		
		cData.m_dwEffecOn	 = m_clsEffect.GetEffectInfo();
		cData.m_fCharAngle = m_fCharAngle;
		cData.m_eGameState = m_eGameState;
		cData.m_fDistance = m_fDistanceLen;
		cData.m_isWorldTime = m_clsUI.GetBestTime( ref cData.m_nBestTime );
		cData.m_fAccelation = m_fAccelation;
		cData.m_fGyroValue = m_fGyroValue;
		
		bool isLeft = ( m_ubLeft.GetButtonState() == TOUCH_STATE.TS_DOWN || m_ubLeft.GetButtonState() == TOUCH_STATE.TS_DOWNED || Input.GetKey( KeyCode.LeftArrow ) );
		bool isRight = ( m_ubRight.GetButtonState() == TOUCH_STATE.TS_DOWN || m_ubRight.GetButtonState() == TOUCH_STATE.TS_DOWNED || Input.GetKey( KeyCode.RightArrow ) );
		bool isBreak = ( m_ubBreak.GetButtonState() == TOUCH_STATE.TS_DOWN || m_ubBreak.GetButtonState() == TOUCH_STATE.TS_DOWNED || Input.GetKey( KeyCode.DownArrow ) );
		bool isHit = false;
		
		if( m_eGameState == GAME_STATE.START ) {
			if( m_clsUI.m_ubFootHit.GetButtonManualState() == TOUCH_STATE.TS_DOWN || m_clsUI.m_ubFootHit.GetButtonState() == TOUCH_STATE.TS_DOWN ) {
				isHit = true;
			}
		}
		
		cData.m_dwKeyInput = 0;
		cData.m_dwKeyInput |= (isLeft)?dwLEFT:0;
		cData.m_dwKeyInput |= (isRight)?dwRIGHT:0;
		cData.m_dwKeyInput |= (isHit)?dwHIT:0;
		cData.m_dwKeyInput |= (isBreak)?dwBREAK:0;
		
		return cData;
	}

	/// <summary>
	/// Fixed cameras are placed in world space and aimed at the bob; follow cameras are parented to
	/// the bob and placed in its local space.
	/// </summary>
	public void ReplaySetCamera(Vector3 v3ReplayCamPos, Vector3 v3ReplayCamRot, bool isFollowCam )
	{
		// Camera
		if( !isFollowCam ) {
			m_objNormalCamera.transform.parent = m_clsCamera.transform;
			m_objNormalCamera.transform.position = v3ReplayCamPos;
			m_objNormalCamera.transform.rotation = Quaternion.Euler( v3ReplayCamRot );
			m_objNormalCamera.transform.LookAt(m_trsMove);
		}
		else {
			m_objNormalCamera.transform.parent = m_trsMove;
			m_objNormalCamera.transform.localPosition = v3ReplayCamPos;
			m_objNormalCamera.transform.localRotation = Quaternion.Euler( v3ReplayCamRot );
		}
	}
		
	/// <summary>
	/// Applies one recorded frame: pose, time, UI and camera, then animation, button highlights and
	/// loop sounds from the stored input bits. In tutorial and review, the camera changes only when
	/// the recorded state changes, through XMLReplayCamera.
	/// </summary>
	public void ReplayGameData(ReplayData csReplayData, byte bCamKind )
	{
		// Position, Rotation
		m_trsMove.position = csReplayData.m_v3ReplayPosition;
		m_trsMove.rotation = csReplayData.m_rotReplayRotation;
		m_fTime = csReplayData.m_nRecordTime / 1000.0f;
		if( m_eGameState == GAME_STATE.REPLAY ) {
			m_clsUI.SetBestTime( csReplayData.m_isWorldTime, csReplayData.m_nBestTime );
		}
		// Display
		float fSpeed = csReplayData.m_fSpeed;
		m_clsUI.SetSpeedText( fSpeed );
		m_clsUI.SetTimeText( Define.ParseTimeToString(m_fTime, true) );
			
		m_clsUI.SetPosition( csReplayData.m_fDistance );
		
		m_clsUI.ReplayGameState( csReplayData.m_eGameState );
		if( m_eGameState == GAME_STATE.REPLAY ) {
			if( bCamKind == Define.REPLAYCAM_FIXED ) {
				m_objNormalCamera.transform.LookAt(m_trsMove);
			}
		}
		else if( m_eGameState == GAME_STATE.TUTORIAL || m_eGameState == GAME_STATE.REVIEW ) {
			XMLReplayCamera( csReplayData.m_eGameState, csReplayData.m_fSpeed );
		}
		
		CONTROL_STATE eTemp = CONTROL_STATE.CONTROL_NONE;
		bool isLeft		 = (csReplayData.m_dwKeyInput & dwLEFT)==dwLEFT;
		bool isRight	 = (csReplayData.m_dwKeyInput & dwRIGHT)==dwRIGHT;
		bool isBreak	 = (csReplayData.m_dwKeyInput & dwBREAK)==dwBREAK;

		string strAniName = csReplayData.m_strReplayAniName;
		// The start animations are chosen from the recorded state, not the recorded clip name.
		if( csReplayData.m_eGameState == GAME_STATE.READY ) {
			if( !m_objMainChar.GetComponent<ObjAnimation>().IsPlaying("StartReady") ) {
				m_objMainChar.GetComponent<ObjAnimation>().Start("StartReady", string.Empty, true, string.Empty, false);
			}
		}
		else if( csReplayData.m_eGameState == GAME_STATE.COUNT ) {
			m_objMainChar.GetComponent<ObjAnimation>().Start("StartIdle", string.Empty, false, "StartRun", true);
		}
		else if( csReplayData.m_eGameState == GAME_STATE.START ) {
			m_objMainChar.GetComponent<ObjAnimation>().Start("StartRun", string.Empty, true, string.Empty, false);
			bool isHit		 = (csReplayData.m_dwKeyInput & dwHIT)==dwHIT;

			// Recorded pushes follow the live arming rule: a push counts once until a frame
			// without the push bit re-arms it.
			if( isHit ) {
				if( m_isFootHit ) {
					m_isFootHit = false;

					if( strAniName != "StartIdle" ) {
						m_objMainChar.GetComponent<ObjAnimation>().SetAniSpeed(0.5f + m_fCountFootHit / 10.0f);
						m_fCountFootHit += 0.5f;
					}
					m_clsUI.m_ubFootHit.SetButtonManualState( TOUCH_STATE.TS_DOWN );
				}
			}
			else {
				m_isFootHit = true;
				m_clsUI.m_ubFootHit.SetButtonManualState( TOUCH_STATE.TS_NONE );
			}
			if( strAniName != "StartIdle" ) {
				m_fCountFootHit += 0.05f;
			}
		}
		else {
			// The skate view tilt is rebuilt from the recorded hold time at 12 degrees per unit.
			float fArrowValue = -12.0f * csReplayData.m_fAccelation;
			
			Quaternion QViewBend = Quaternion.Euler(0f, 180f, fArrowValue);
			m_objLeftSkateView.transform.localRotation = QViewBend;
			m_objRightSkateView.transform.localRotation = QViewBend;

			float fTempGyro = csReplayData.m_fGyroValue;
			// Live replays in a gyro control mode take the left and right state from the recorded
			// tilt, with the same ±0.6 dead zone, instead of from the arrow bits.
			if( !m_isReview && !m_isTutorial && m_clsOption.m_nControl >= Define.CONTROL_1GYRO ) {
				// 디바이스에 화살표 버튼처리로 check
				isLeft = fTempGyro < -0.6f;
				isRight = fTempGyro > 0.6f;
				m_clsUI.DisplayPhoneGyro( fTempGyro );
			}

			if( !m_objMainChar.GetComponent<ObjAnimation>().IsPlaying( csReplayData.m_strReplayAniName ) ) {
				bool isLoop = true;
				if( strAniName.Contains("StartIdle") || strAniName.Contains("RideBob") ) {
					isLoop = false;
				}
				m_objMainChar.GetComponent<ObjAnimation>().Start(csReplayData.m_strReplayAniName,  string.Empty, isLoop, string.Empty, false);
				m_objMainChar.GetComponent<ObjAnimation>().SetAniSpeed( 0.0f );
			}
			if( !isLeft && !isRight && !isBreak ) {
				m_ubLeft.SetButtonManualState( TOUCH_STATE.TS_NONE );
				m_ubRight.SetButtonManualState( TOUCH_STATE.TS_NONE );
				m_ubBreak.SetButtonManualState( TOUCH_STATE.TS_NONE );
				
				if( m_csSoundManager != null ) {
					m_csSoundManager.StopLoopSound(Define.SOUND_BOBROTATE);
					m_csSoundManager.StopLoopSound(Define.SOUND_BOBBREAK);
				}
			}
			else {
				if( isBreak ) {
					m_ubBreak.SetButtonManualState( TOUCH_STATE.TS_ON );
					eTemp = CONTROL_STATE.CONTROL_DOWN;
					if( m_csSoundManager != null ) {
						m_csSoundManager.PlayLoopSound(Define.SOUND_BOBBREAK);
					}
				}
				else {
					m_ubBreak.SetButtonManualState( TOUCH_STATE.TS_NONE );
					if( m_csSoundManager != null ) {
						m_csSoundManager.StopLoopSound(Define.SOUND_BOBBREAK);
					}
				}
				
				if( isLeft || isRight ) {
					if( isLeft ) {
						m_ubLeft.SetButtonManualState( TOUCH_STATE.TS_ON );
					}
					else {
						m_ubLeft.SetButtonManualState( TOUCH_STATE.TS_NORMAL );
					}
					
					if( isRight ) {
						m_ubRight.SetButtonManualState( TOUCH_STATE.TS_ON );
					}
					else {
						m_ubRight.SetButtonManualState( TOUCH_STATE.TS_NORMAL );
					}
					
					if( m_csSoundManager != null ) {
						m_csSoundManager.PlayLoopSound(Define.SOUND_BOBROTATE);
					}
				}
				else {
					m_ubLeft.SetButtonManualState( TOUCH_STATE.TS_NORMAL );
					m_ubRight.SetButtonManualState( TOUCH_STATE.TS_NORMAL );
					
					if( m_csSoundManager != null ) {
						m_csSoundManager.StopLoopSound(Define.SOUND_BOBROTATE);
					}
				}
			}
		}

		m_clsEffect.ManualEffect( csReplayData.m_dwEffecOn, bCamKind==Define.REPLAYCAM_FOLLOW );
		if( m_eGameState != GAME_STATE.REPLAY ) {
			m_clsEffect.SoundManualEffect( fSpeed, m_dwOldEffrectInfo );
		}
		else {
			float fDist = (m_trsMove.position - m_clsCamera.m_trsMainCam.position).magnitude;
			m_clsEffect.ReplaySoundEffect( fSpeed, fDist, m_dwOldEffrectInfo );
		}

		// The steering shown is mirrored for live replays and kept as recorded in tutorial and
		// review.
		float fChar = ((m_isTutorial || m_isReview)?1.0f:-1.0f);
		m_clsUI.SetAngle( fChar * csReplayData.m_fCharAngle, eTemp );
	}

	public ReplayManager GetReplayManager()
	{
		return m_clsReplayManager;
	}
	#endregion

	#region Tutorial
	/// <summary>
	/// Resets playback state so the tutorial starts from READY with the ready animation.
	/// </summary>
	void TutorialInit()
	{
		Define.Log("TutorialInit");
		m_eGameState = GAME_STATE.TUTORIAL;
		m_eReviewGameState = GAME_STATE.READY;
		m_clsUI.SetUIActive( m_eGameState );
		XMLReplayInit();

		m_objMainChar.GetComponent<ObjAnimation>().Start( "StartReady", string.Empty, true, string.Empty, false );
	}

	/// <summary>
	/// Prepares tutorial playback. With isCount the countdown camera and animation run first;
	/// without it the UI switches straight to playing.
	/// </summary>
	public void TutorialPrepare( bool isCount )
	{
		Define.Log("TutorialPrepare = " + isCount );

		if (m_csSoundManager != null) {
			m_csSoundManager.StopBGM();
			m_csSoundManager.StopAllSound();
		}

		m_eGameState = GAME_STATE.TUTORIAL;
		m_eReviewGameState = GAME_STATE.READY;
		m_v3MoveOriginalPos = m_trsMove.position;
		m_rotMoveOriginalRot = m_trsMove.rotation;

		// UI
		m_clsUI.SetCourseDistance(m_nSelCourse, m_fCourseLen, m_fScaleX);
		// Camera
		m_clsCamera.m_isCameraMove = true;
		m_clsCamera.m_isFixedLook = true;
			
		SetXMLReplay ();
		if (isCount) {
			XMLReplayCamera( GAME_STATE.COUNT, 0.0f );
			m_objMainChar.GetComponent<ObjAnimation>().Start("StartIdle", string.Empty,false, "StartRun", true);
			m_clsTutorialManaer.StartTutorial();
		}
		else {
			m_clsUI.SetUIActive(GAME_STATE.REPLAY);
			m_clsTutorialManaer.StartTutorial();
			m_clsTutorialManaer.SetPlaying(true);
			m_clsUI.ReplayUISet(true);
		}
		m_nCheckNo = 0;
		
		SetBestTime();
	}


	public void TutorialStart()
	{
		m_clsUI.SetUIActive( GAME_STATE.REPLAY );
		m_clsTutorialManaer.SetPlaying(true);
		m_clsUI.ReplayUISet(true);
	}

	/// <summary>
	/// Pausing stops the camera, the character animation and all sound. Resuming restarts camera
	/// movement only if the playback had reached PLAY.
	/// </summary>
	public void TutorialPause( bool isPause )
	{
		if( isPause ) {
			m_clsCamera.m_isCameraMove = false;
			m_objMainChar.GetComponent<ObjAnimation>().Stop();
			if( m_csSoundManager != null ) {
				m_csSoundManager.StopAllSound();
			}
		}
		else {
			if( m_eReviewGameState == GAME_STATE.PLAY ) {
				m_clsCamera.m_isCameraMove = true;
			}
		}
	}

	/// <summary>
	/// Returns the bob to its saved pose and resets to the tutorial's opening state.
	/// </summary>
	public void TutorialEnd()
	{
		m_trsMove.position = m_v3MoveOriginalPos;
		m_trsMove.rotation = m_rotMoveOriginalRot;
		m_isTutorial = true;
		m_eGameState = GAME_STATE.TUTORIAL;
		m_clsUI.ReplayUISet(false);

		TutorialInit();
	}
	#endregion Tutorial	
	#region Review
	/// <summary>
	/// Resets the course UI and playback state for a review, starting from READY.
	/// </summary>
	void ReviewInit()
	{
		Define.Log("ReviewInit");
		m_eGameState = GAME_STATE.REVIEW;
		m_eReviewGameState = GAME_STATE.READY;
		m_clsUI.Init(m_nSelCourse);
		XMLReplayInit();

		m_objMainChar.GetComponent<ObjAnimation>().Start("StartReady", string.Empty, true, string.Empty, false);
	}
	
	/// <summary>
	/// Lets the review control load its data with this manager as owner.
	/// </summary>
	public void ReviewDataLoad()
	{
		m_clsReviewControl.Init(this);
	}
	
	/// <summary>
	/// Resets playback and puts camera and character into the countdown, waiting for ReviewStart.
	/// </summary>
	public void ReviewPrepare()
	{
		Define.Log("ReviewPrepare");
		
		XMLReplayInit();
		
		if (m_csSoundManager != null) {
			m_csSoundManager.StopBGM();
			m_csSoundManager.StopAllSound();
		}
		
		m_eGameState = GAME_STATE.REVIEW;
		m_eReviewGameState = GAME_STATE.READY;
		
		// UI
		m_clsUI.SetCourseDistance(m_nSelCourse, m_fCourseLen, m_fScaleX);
		// Camera
		m_clsCamera.m_isCameraMove = true;
		m_clsCamera.m_isFixedLook = true;
		SetXMLReplay ();
		XMLReplayCamera( GAME_STATE.COUNT, 0.0f );
		m_objMainChar.GetComponent<ObjAnimation>().Start("StartIdle", string.Empty,false, "StartRun", true);
	}
	
	public void ReviewStart()
	{
		Define.Log("ReviewStart");
		m_clsUI.SetUIActive(GAME_STATE.REPLAY);
		m_clsUI.ReplayUISet(true);
		m_clsReviewControl.StartPlayReview();
	}

	/// <summary>
	/// Common reset for tutorial and review: shows the course object, freezes the body with drag
	/// 100 and no gravity, lowers the center of mass, and clears laps, time, zone flags and stars.
	/// </summary>
	private void XMLReplayInit()
	{		
		if (m_nPointCourse > 3 && m_objCourse.Length > m_nPointCourse)
		{
			if( null != m_objCourse[m_nPointCourse-1] ) {
				Define.SetActiveRecursively( m_objCourse[m_nPointCourse-1], true );
			}
		}
		
		m_clsCamera.SetCameraPos(Define.CAMERAPOS_INIT);
		// Camera
		m_clsCamera.m_isCameraMove = false;
		m_clsCamera.m_isFixedLook = false;

		m_trsMove.rigidbody.useGravity = false;

		m_trsMove.rigidbody.drag = 100.0f;
		m_trsMove.rigidbody.angularDrag = 100.0f;
		m_eReviewGameState = GAME_STATE.READY;
		
		m_v3CenterOfmass = m_trsMove.rigidbody.centerOfMass;
		m_v3CenterOfmass.z += m_fLowMass;
		
		Define.Log("centerOfMass1 = " + m_trsMove.rigidbody.centerOfMass);
		Define.Log("centerOfMass2 = " + m_v3CenterOfmass);
			
		m_trsMove.rigidbody.centerOfMass = m_v3CenterOfmass;
		
		m_vecLapTime.Clear();
		m_vecLapTime.Add( 0 );	// CheckPoint 1
		m_vecLapTime.Add( 0 );	// CheckPoint 2
		m_vecLapTime.Add( 0 );	// CheckPoint 3
		m_vecLapTime.Add( 0 );	// Finish
		
		m_nGainStar = 0;
		m_fTime = 0f;
		m_fStartTime = 0f;
		
		m_vecCollider.Clear();
		
		for( byte ii=0; ii<Define.MAX_COLLIDERZONE; ii++ ) {
			m_vecCollider.Add( 0 );
		}

		for (int ii = 0; ii < Define.MAX_STAR; ii++) {
			m_objStarRender[ii].enabled = true;
		}
	}

	/// <summary>
	/// Freezes the body for playback and zeroes the UI. It marks the start zone as done so passing
	/// it during playback does not run StartRideBob.
	/// </summary>
	private	void SetXMLReplay()
	{			
		m_trsMove.rigidbody.useGravity = false;
		
		m_trsMove.rigidbody.drag = 100.0f;
		m_trsMove.rigidbody.Sleep();

		m_clsUI.SetSpeedText( 0.0f );
		m_clsUI.SetTimeText( Define.ParseTimeToString(0.0f, true) );
		m_clsUI.SetPosition( 0.0f );
		m_clsUI.InitReplayGameState();

		for (int ii = 0; ii < Define.MAX_STAR; ii++) {
			m_objStarRender[ii].enabled = true;
		}
		
		for( byte ii=0; ii<Define.MAX_COLLIDERZONE; ii++ ) {
			m_vecCollider.Add( 0 );
		}
		m_vecCollider[Define.ZONE_START] = 1;
		m_nCheckNo = 0;
		
		SetBestTime();
	}

	/// <summary>
	/// Moves the camera only when the playback state changes. Entering PLAY from START shows the
	/// recorded launch speed; entering PLAY from any other state closes that display.
	/// </summary>
	public void XMLReplayCamera( GAME_STATE eNewGameState, float fSpeed )
	{
		if( m_eReviewGameState != eNewGameState ) {
			Define.Log("XMLReplayCamera = " + eNewGameState + " " + m_eReviewGameState );
			int nNo = 0;
			if( eNewGameState == GAME_STATE.COUNT ) {
				nNo = Define.CAMERAPOS_COUNT;
				m_clsCamera.m_isCameraMove = false;
				m_clsUI.ShowCountUI( m_fContinueChk1, m_fContinueChk2 );
			}
			else if( eNewGameState == GAME_STATE.START ) {
				nNo = Define.CAMERAPOS_START;
				if( m_csSoundManager != null ) {
					m_csSoundManager.PlaySound( Define.SOUND_STARTFOOT );
				}
			}
			else if( eNewGameState == GAME_STATE.PLAY ) {
				nNo = Define.CAMERAPOS_PLAY;
				m_clsCamera.m_isCameraMove = true;
				if( m_csSoundManager != null ) {
					m_csSoundManager.StopSound( Define.SOUND_STARTFOOT );
				}

				if (m_eReviewGameState == GAME_STATE.START)
				{
					m_clsUI.StartSpeed(fSpeed);
				}
				else
				{
					m_clsUI.StartSpeedClose();
				}
			}
			else if( eNewGameState == GAME_STATE.FINISH ) {
				nNo = Define.CAMERAPOS_FINISH;
				m_clsCamera.m_isCameraMove = false;
			}
			m_clsCamera.SetCameraPos( nNo );
		}
		
		m_eReviewGameState = eNewGameState;
	}
	#endregion

	/// <summary>
	/// True only after a successful Finish. NextLevel requires it.
	/// </summary>
	public bool IsCourseFinish()
	{
		return m_isCourseSuccess;
	}


	/// <summary>
	/// Must run before live input is read, since the push, arrow and brake handlers use these
	/// buttons without null checks.
	/// </summary>
	public void SetButtonUIBase(CUIBase ubFootHit, CUIBase ubHandBreak, CUIBase ubArrowLeft, CUIBase ubArrowRight)
	{
		m_ubFootHit = ubFootHit;
		m_ubBreak = ubHandBreak;
		m_ubLeft = ubArrowLeft;
		m_ubRight = ubArrowRight;
		
		m_ubLeft.SetButtonManualState(TOUCH_STATE.TS_NONE);
		m_ubRight.SetButtonManualState(TOUCH_STATE.TS_NONE);
	}

	#region Save Replay
	/// <summary>
	/// Target of an Invoke from Finish; sends F6 to stop the full-course save started by F5 in
	/// CountStart.
	/// </summary>
	void StopFullSave()
	{
		if (m_isFullCourseSave && m_clsSaveContrl != null) {
			m_clsSaveContrl.SetControlKey(KeyCode.F6);	// Stop
		}
	}
	#endregion

	public void SetBobPhysData()
	{
		#region Setting Phys Value
		// Each bob kind sets its own tuning. For example, a mass of 300 with weight 1000 gives an
		// extra 1000 / 300 ≈ 3.3 times gravity in FixedUpdate, compared with 2.5 at mass 400. An
		// unknown kind keeps the current values.
		if (m_isSystemData) {
			switch (m_nBobKind) {
			case Define.BOBKIND_RED:
				m_fBobWeight = 1000.0f ;
				m_fFriction = 0.15f;
				m_fIncSpeed = 3.0f ;

				m_fFootForce = 1.07f ;	// 추진
				m_fArrowForce = 5.0f ;	// 화살표 전진
				m_fRigidbodyMass = 400;
				m_fLowMass = -0.5f;
				m_fPlusSpeed = 1.0f;
				m_fJumpGravity = 1.0f;
				break;
			case Define.BOBKIND_BLUE:
				m_fBobWeight = 1000.0f;
				m_fFriction = 0.15f;
				m_fIncSpeed = 3.9f ;

				m_fFootForce = 1.17f ;	// 추진
				m_fArrowForce = 6.0f ;	// 화살표 전진
				m_fRigidbodyMass = 400;
				m_fLowMass = -0.35f;
				m_fPlusSpeed = 1.0f;
				m_fJumpGravity = 1.0f;
				break;
			case Define.BOBKIND_YELLOW:
				m_fBobWeight = 1000.0f;
				m_fFriction = 0.15f;
				m_fIncSpeed = 4.3f ;

				m_fFootForce = 1.2f ;	// 추진
				m_fArrowForce = 8.0f ;	// 화살표 전진
				m_fRigidbodyMass = 400;
				m_fLowMass = -0.32f;
				m_fPlusSpeed = 1.0f;
				m_fJumpGravity = 1.0f;
				break;
			case Define.BOBKIND_PURPLE:
				m_fBobWeight = 1000.0f ;
				m_fFriction = 0.15f;
				m_fIncSpeed = 4.1f ;

				m_fFootForce = 1.11f ;	// 추진
				m_fArrowForce = 6.5f ;	// 화살표 전진
				m_fRigidbodyMass = 350;
				m_fLowMass = -0.42f;
				m_fPlusSpeed = 1.0f;
				m_fJumpGravity = 1.0f;
				break;
			case Define.BOBKIND_WHITE:
				m_fBobWeight = 1000.0f ;
				m_fFriction = 0.15f;
				m_fIncSpeed = 4.5f ;

				m_fFootForce = 1.13f ;	// 추진
				m_fArrowForce = 7.0f ;	// 화살표 전진
				m_fRigidbodyMass = 300;
				m_fLowMass = -0.45f;
				m_fPlusSpeed = 1.0f;
				m_fJumpGravity = 1.0f;
				break;
			}
			#endregion
		}

		// Runs in every case, including when m_isSystemData is false: track friction, bob mass,
		// material and skate friction are always applied.
		for (int ii = 0; ii < m_objCourse.Length; ii++) {
			GameObject objCourse = m_objCourse[ii];
			if( objCourse != null ) {
				Collider[] atCol = objCourse.GetComponentsInChildren<Collider>(true);
				foreach( Collider tempCo in atCol ) {
					tempCo.material.dynamicFriction = m_fICEFriction;
					tempCo.material.staticFriction = m_fICEFriction;
				}
			}
		}
		m_trsMove.rigidbody.mass = m_fRigidbodyMass;

		GameObject objBob = GameObject.Find( "BobSleigh" );
		// The chosen material fills all five slots of the BobSleigh renderer. It needs an index
		// inside both m_matBobsleigh and Define.BOBKIND_MAX, otherwise an error is logged.
		if( objBob != null && m_matBobsleigh.Length > m_nBobKind && m_nBobKind < Define.BOBKIND_MAX ) {
			Material[] matSelect = new Material[5];
			matSelect[0] = m_matBobsleigh[m_nBobKind];
			matSelect[1] = m_matBobsleigh[m_nBobKind];
			matSelect[2] = m_matBobsleigh[m_nBobKind];
			matSelect[3] = m_matBobsleigh[m_nBobKind];
			matSelect[4] = m_matBobsleigh[m_nBobKind];
			objBob.renderer.sharedMaterials = matSelect;
		}
		else {
			Define.LogError("BobSleigh Material Error");
		}

		GameObject objSkateReal = GameObject.Find( "Skate_Real" );
		if( objSkateReal != null ) {
			Collider[] atCollider = objSkateReal.GetComponentsInChildren<Collider>(true);
			foreach( Collider tempCo in atCollider ) {
				tempCo.material.dynamicFriction = m_fFriction;
				tempCo.material.staticFriction = m_fFriction;
			}
		}
		else {
			Define.LogError("Friction Skate_Real Error");
		}

		GameObject objSkateSupport = GameObject.Find( "Skate_Support" );
		if( objSkateSupport != null ) {
			Collider[] atCollider = objSkateSupport.GetComponentsInChildren<Collider>(true);
			foreach( Collider tempCo in atCollider ) {
				tempCo.material.dynamicFriction = m_fFriction;
				tempCo.material.staticFriction = m_fFriction;
			}
		}
		else {
			Define.LogError("Friction Skate_Support Error");
		}

		if( m_objUnderSkate != null ) {
			Collider[] atCollider = m_objUnderSkate.GetComponentsInChildren<Collider>(true);
			foreach( Collider tempCo in atCollider ) {
				tempCo.material.dynamicFriction = m_fFriction;
				tempCo.material.staticFriction = m_fFriction;
			}
		}
		else {
			Define.LogError("Friction Under_Skate Error");
		}
	}

	/// <summary>
	/// Set from outside while a crash is under way. It turns off roll alignment and landed arrow
	/// steering.
	/// </summary>
	public void SetCrashAction( bool isCrash )
	{
		m_isCrashing = isCrash;
	}

	/// <summary>
	/// Turns a failed finish into a pause that offers a continue. This needs a failure, no pending
	/// offer, continues left, and a snapshot taken after at least one checkpoint (m_nRestartCheckNo
	/// starts at -1). The return value stays true while the offer is pending, so Finish returns
	/// early during that time.
	/// </summary>
	public bool CheckContinue( bool isSuccess )
	{
		if( !isSuccess && !m_isContinuePause && m_bContinueNo < Define.CONTINUE_MAX ) {
			if( m_nRestartCheckNo > 0 ) {
				m_isContinuePause = true;
				Pause();
			}
		}
		return m_isContinuePause;
	}

	/// <summary>
	/// Passes the shadow marker distance to the UI; -1 is passed at start and finish.
	/// </summary>
	public void SetShadowPos( float fDistance )
	{
		m_clsUI.SetShadowPosition( fDistance );
	}

	/// <summary>
	/// Awards the racing-win coins through the UI.
	/// </summary>
	public void RacingWin()
	{
		m_clsUI.CoinGain( "GhostWin" );
	}
}
