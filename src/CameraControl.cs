/*
 * Positions and aims the main camera according to the GameManager's game state. Update measures
 * its own frame time from Time.time and, during PLAY, calls CameraPlayMove, while in START and
 * FINISH it only aims at the character. FixedUpdate drives the same follow routine in TUTORIAL and
 * REVIEW when m_isFixedLook is set. CameraPlayMove takes its height, back and distance lengths
 * from the current mode and blends them from the previous mode over the time given to
 * SetCameraMode. SetCameraMove has to run before following starts, because it seeds the previous
 * target position and the height that CameraPlayMove and SetCameraFail read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraControl : MonoBehaviour
{
	public GameManager		m_clsGameManager;
	public float			m_fDampingPos			= 7.0f;					// (키캐릭터 몇보 뒤로 갈것인가) -1.7m 기준으로 추적속도 6으로 변경
	/// <summary>
	/// Multiplied by the step time to give the Slerp fraction per step; at 6 and a 0.016 s step the
	/// rotation moves 9.6% of the way to its goal.
	/// </summary>
	public float			m_fDampingAngle			= 6.0f;					// (스피드 각도) 6배속
	/// <summary>
	/// When false, CameraPlayMove stops following. The FINISH pose and SetCameraFail clear it, and
	/// nothing in this class sets it back to true.
	/// </summary>
	public bool				m_isCameraMove			= true;					// Default Camera Move - Jump Check
	public Transform		m_trsMove;
	public Transform		m_trsFocusMove;
	public Transform		m_trsChar;
	public Transform		m_trsMainCam;
	public float			m_fHeightDamping		= 1.0f;					// 캐릭터 Height 따라 감 Damping
	/// <summary>
	/// Fixed world positions and Euler angles for each pose that SetCameraPos selects.
	/// </summary>
	public Vector3			m_v3CameraInit			= new Vector3( 0, 0, 0 );
	public Vector3			m_v3CameraInitLookAt	= new Vector3( 0, 0, 0 );
	public Vector3			m_v3CameraCount			= new Vector3( 0, 0, 0 );
	public Vector3			m_v3CameraCountLookAt	= new Vector3( 0, 0, 0 );
	public Vector3			m_v3CameraStart			= new Vector3( 0, 0, 0 );
	public Vector3			m_v3CameraPlay			= new Vector3( 0, 0, 0 );
	public Vector3			m_v3CameraFinish		= new Vector3( 0, 0, 0 );
	/// <summary>
	/// Enables the FixedUpdate follow path. Start forces it to false, overriding any inspector
	/// value.
	/// </summary>
	public bool				m_isFixedLook			= false;
	
	/// <summary>
	/// Vertical gap between the camera and m_trsMove, recorded by SetCameraMove; SetCameraFail
	/// places the camera at half of it.
	/// </summary>
	private float			m_fHeight;
	private float			m_fSmoothPosTime		= 0.4f;					// 카메라 따라가는 속도
	private float			m_fSmoothCamTime		= 0.2f;					// 카메라 바라보는 속도
	
	// 카메라 위치
	private float			m_fCamHeightLen			= 1.7f;					// 카메라 위 쪽으로 구하는 길이 - 기본 : 3.0, 보드1.7
	private float			m_fCamBackLen			= 6.0f;					// 카메라 플레이어 뒤로 구하는 길이 - 기본 : 6.0
	/// <summary>
	/// Each mode has a height, back and distance triple; only their ratio and the distance shape
	/// the offset computed in CameraPlayMove.
	/// </summary>
	private float			m_fCamDistance			= 10.0f;				// 플레이어 부터 카메라 거리 - 기본 : 10.0
	private float			m_fZoomCamHeightLen		= 1.7f;					// 카메라 위 쪽으로 구하는 길이
	private float			m_fZoomCamBackLen		= 6.0f;					// 카메라 플레이어 뒤로 구하는 길이
	private float			m_fZoomCamDistance		= 10.0f;				// 플레이어 부터 카메라 거리
	private float			m_fHighCamHeightLen		= 5.0f;					// 카메라 위 쪽으로 구하는 길이 - 기본 : 5.0
	private float			m_fHighCamBackLen		= 12.0f;				// 카메라 플레이어 뒤로 구하는 길이 - 기본 : 12.0
	private float			m_fHighCamDistance		= 17.0f;				// 플레이어 부터 카메라 거리 - 기본 : 17.0
	
	private Vector3			m_v3Dir					= new Vector3( 0, 0, 0 );
	/// <summary>
	/// Target position from the previous follow step; the direction from the current position back
	/// to it counts as "behind".
	/// </summary>
	private Vector3			m_v3TrsOldPos			= new Vector3( 0, 0, 0 );
	/// <summary>
	/// Up vector used by LookAt, eased toward either the target's forward axis or world up.
	/// </summary>
	private Vector3			m_v3CamLookUp			= new Vector3( 0, 0, 0 );
	/// <summary>
	/// While m_isCamModeChange is set, m_fCamReduceTime counts down from m_fCameraChgTime, and
	/// their ratio weights the old mode's lengths.
	/// </summary>
	private bool			m_isCamModeChange;
	private float			m_fCameraChgTime;										// 카메라 변경 시간
	private float			m_fCamReduceTime;										// 카메라 감소 시간
	private CAMERA_FOLLOW	m_eCamMode;												// 카메라 모드
	private CAMERA_FOLLOW	m_eOldCamMode;											// 카메라 이전 모드
	/// <summary>
	/// Only the value 3 changes behaviour here, switching the look-up vector to world up.
	/// </summary>
	private byte			m_bCourseKind;
	/// <summary>
	/// Time.time of the previous Update; it starts at 0, so the first measured step spans the whole
	/// of Time.time.
	/// </summary>
	private float			m_fOldDeltaTime;
	
	void Start()
	{
		m_eCamMode 			= CAMERA_FOLLOW.CAMERA_NORMAL;
		m_eOldCamMode 		= CAMERA_FOLLOW.CAMERA_NORMAL;
		
		m_isCamModeChange 	= false;
		m_fCameraChgTime 	= 0f;
		m_fCamReduceTime 	= 0f;
		m_isFixedLook		= false;
		m_bCourseKind		= 0;
	}
	
	void Update()
	{
		float fCurTime = Time.time;
		float dt = fCurTime - m_fOldDeltaTime;
		
		// In any state other than START, FINISH or PLAY, Update leaves the camera untouched.
		if( m_clsGameManager.m_eGameState == GAME_STATE.START || 
			m_clsGameManager.m_eGameState == GAME_STATE.FINISH )
		{
			m_trsMainCam.LookAt( m_trsChar );
		}
		else if( m_clsGameManager.m_eGameState == GAME_STATE.PLAY )
		{
			CameraPlayMove( dt );
		}
		
		m_fOldDeltaTime = fCurTime;
	}
	
	void FixedUpdate()
	{
		if( m_isFixedLook )
		{
			if( m_clsGameManager.m_eGameState == GAME_STATE.TUTORIAL || 
				m_clsGameManager.m_eGameState == GAME_STATE.REVIEW )
			{
				// Tutorial and review follow on the fixed physics step rather than the measured
				// frame time.
				CameraPlayMove( Time.fixedDeltaTime );
			}			
		}
	}
	
	/// <summary>
	/// Sets the pre-race pose, then, through the coroutine, asks the GameManager to begin the
	/// countdown.
	/// </summary>
	public void Init( int nSelCourse, bool isProlog )
	{
		m_trsMainCam.position		= m_v3CameraInit;
		Quaternion rot000			= Quaternion.Euler( m_v3CameraInitLookAt );
		m_trsMainCam.localRotation	= rot000;
		
		StartCoroutine( "CountStart" );
	}
	
	IEnumerator CountStart()
	{
        // WaitForSeconds uses scaled time, so a zero Time.timeScale holds the countdown back.
        yield return new WaitForSeconds( 4.0f );
        
        // Defers GameManager.CountStart until the current frame has finished rendering.
        yield return new WaitForEndOfFrame();
		m_clsGameManager.CountStart();
	}
	
	public void SetCameraPos( int nCameraPos )
	{
		bool isLook = false;
		
		// Values that match no case leave the camera as it was.
		switch( nCameraPos )
		{
		case Define.CAMERAPOS_INIT:	// 경기전 대기	
			m_trsMainCam.position		= m_v3CameraInit;
			Quaternion rot006 			= Quaternion.Euler( m_v3CameraInitLookAt );
			m_trsMainCam.localRotation	= rot006;
			break;
		case Define.CAMERAPOS_COUNT:	// 경기전 카운트다운
			m_trsMainCam.position		= m_v3CameraCount;
			Quaternion rot000 			= Quaternion.Euler( m_v3CameraCountLookAt );
			m_trsMainCam.localRotation	= rot000;
			break;
		case Define.CAMERAPOS_START: // 경기 시작
			m_trsMainCam.position = m_v3CameraStart;
			m_trsMainCam.LookAt( m_trsChar );
			break;
		case Define.CAMERAPOS_PLAY: // 경기 중간
			// SetCameraMove sets this position again and also seeds the follow state, so PLAY is
			// ready for CameraPlayMove.
			m_trsMainCam.position = m_v3CameraPlay;
			SetCameraMove();
			break;
		case Define.CAMERAPOS_FINISH: // 경기 종료
			m_trsMainCam.position = m_v3CameraFinish;
			Quaternion rot003 = Quaternion.Euler( 0, 0, 0 );
			m_trsMainCam.localRotation	= rot003;
			
			m_isCameraMove = false;
			break;
		}
		
		if( isLook )
		{
			m_trsMainCam.LookAt( m_trsMove );
		}
	}
	
	public void SetCameraPos( Vector3 v3CameraPos )
	{
		// Changes position only and keeps the current rotation.
		m_trsMainCam.position = v3CameraPos;
	}
	
	// 카메라 변경시 ( 감소 시간 )
	public void SetCameraMode( CAMERA_FOLLOW eCamMode, float fCamChgTime )
	{
		// Only a different mode starts a blend, and the blend restarts from the full values of the
		// mode being left rather than from any partly blended values. Asking again for the same
		// mode leaves a running blend alone.
		if( m_eCamMode != eCamMode )
		{
			m_eOldCamMode		= m_eCamMode;
			m_isCamModeChange	= true;
			
			// A change time of 0 or less ends the blend at the next follow step without dividing,
			// because the countdown is already at or below the threshold.
			m_fCameraChgTime	= fCamChgTime;
			m_fCamReduceTime	= fCamChgTime;
			
			// The manager is notified before m_eCamMode takes the new value.
			m_clsGameManager.CheckCameraChange( eCamMode );
		}

		m_eCamMode = eCamMode;
	}
	
	// 달리면서 카메라 컨트롤
	public void CameraPlayMove( float fDeltaTime )
	{
		if( m_isCameraMove == false )
		{
			// With following off, the camera aims at the character only during the review's COUNT
			// or START.
			if( m_clsGameManager.m_eReviewGameState == GAME_STATE.COUNT || 
				m_clsGameManager.m_eReviewGameState == GAME_STATE.START )
			{
				m_trsMainCam.LookAt( m_trsChar );
			}
			return;
		}
		
		Vector3 v3TrsPos = m_trsMove.position;
		// These defaults remain in effect for any mode outside the three cases.
		float fHeightLen = m_fCamHeightLen;
		float fBackLen = m_fCamBackLen;
		float fDistance = m_fCamDistance;
		
		switch( m_eCamMode )
		{
		case CAMERA_FOLLOW.CAMERA_NORMAL:	// 일반
			fHeightLen			= m_fCamHeightLen;
			fBackLen			= m_fCamBackLen;
			fDistance			= m_fCamDistance;
			break;
		case CAMERA_FOLLOW.CAMERA_ZOOM:		// 줌
			fHeightLen			= m_fZoomCamHeightLen;
			fBackLen			= m_fZoomCamBackLen;
			fDistance			= m_fZoomCamDistance;
			break;
		case CAMERA_FOLLOW.CAMERA_HIGH:		// 높이
			fHeightLen			= m_fHighCamHeightLen;
			fBackLen			= m_fHighCamBackLen;
			fDistance			= m_fHighCamDistance;
			break;
		}
		
		// 카메라 이전 모드에서 변경
		if( m_isCamModeChange ) 
		{
			// Counts down by the same step time that drives the easing.
			m_fCamReduceTime -= fDeltaTime;
			
			if( m_fCamReduceTime > 0.00001f ) //카메라변경 시간이 남음
			{
				// The first switch loads the old mode's lengths, and the second mixes them toward
				// the new mode's lengths by the remaining fraction of the change time.
				switch( m_eOldCamMode )
				{
				case CAMERA_FOLLOW.CAMERA_NORMAL:	// 일반
					fHeightLen	= m_fCamHeightLen;
					fBackLen	= m_fCamBackLen;
					fDistance	= m_fCamDistance;
					break;
				case CAMERA_FOLLOW.CAMERA_ZOOM:		// 줌
					fHeightLen	= m_fZoomCamHeightLen;
					fBackLen	= m_fZoomCamBackLen;
					fDistance	= m_fZoomCamDistance;
					break;
				case CAMERA_FOLLOW.CAMERA_HIGH:		// 높이
					fHeightLen	= m_fHighCamHeightLen;
					fBackLen	= m_fHighCamBackLen;
					fDistance	= m_fHighCamDistance;
					break;
				}
				
				switch( m_eCamMode )
				{
				case CAMERA_FOLLOW.CAMERA_NORMAL:	// 일반
					// The remaining fraction falls from 1 to 0. For example, going from NORMAL to
					// HIGH with 1 s and 0.25 s left gives distance 17 + (10 - 17) * 0.25 = 15.25.
					fHeightLen	= m_fCamHeightLen	+ ( fHeightLen	- m_fCamHeightLen	) * ( m_fCamReduceTime / m_fCameraChgTime ); 
					fBackLen	= m_fCamBackLen 	+ ( fBackLen	- m_fCamBackLen		) * ( m_fCamReduceTime / m_fCameraChgTime ); 
					fDistance	= m_fCamDistance	+ ( fDistance	- m_fCamDistance	) * ( m_fCamReduceTime / m_fCameraChgTime ); 
					break;
				case CAMERA_FOLLOW.CAMERA_ZOOM:		// 줌
					fHeightLen	= m_fZoomCamHeightLen + ( fHeightLen	- m_fZoomCamHeightLen	) * ( m_fCamReduceTime / m_fCameraChgTime ); 
					fBackLen	= m_fZoomCamBackLen + ( fBackLen	- m_fZoomCamBackLen		) * ( m_fCamReduceTime / m_fCameraChgTime ); 
					fDistance	= m_fZoomCamDistance + ( fDistance	- m_fZoomCamDistance	) * ( m_fCamReduceTime / m_fCameraChgTime ); 
					break;
				case CAMERA_FOLLOW.CAMERA_HIGH:		// 높이
					fHeightLen	= m_fHighCamHeightLen + ( fHeightLen	- m_fHighCamHeightLen	) * ( m_fCamReduceTime / m_fCameraChgTime ); 
					fBackLen	= m_fHighCamBackLen + ( fBackLen	- m_fHighCamBackLen		) * ( m_fCamReduceTime / m_fCameraChgTime ); 
					fDistance	= m_fHighCamDistance + ( fDistance	- m_fHighCamDistance	) * ( m_fCamReduceTime / m_fCameraChgTime );
					break;
				}
			}
			else  // 카메라변경 시간 없어짐
			{
				// This step already uses the new mode's full lengths from the first switch.
				m_isCamModeChange	= false;
				m_fCameraChgTime	= 0f;
				m_fCamReduceTime	= 0f;
			}
		}
		
		// The target's forward axis is scaled by the height length and added to the unit vector
		// toward the previous position scaled by the back length. For a target that did not move,
		// that unit vector is zero and only the forward part remains. NORMAL gives forward * 1.7 +
		// back * 6, normalised and then pushed out 10 units.
		Vector3 v3CameraPosDir		= m_trsMove.forward * ( fHeightLen ) + ( m_v3TrsOldPos - v3TrsPos ).normalized * fBackLen;
		Vector3 v3CamPos			= v3TrsPos + v3CameraPosDir.normalized * fDistance;
		
		// Interpolate.Ease receives the current position and the remaining offset to the goal,
		// timed by this step against m_fSmoothPosTime.
		Vector3 v3ResultPos			= v3CamPos- m_trsMainCam.position;
		Interpolate.EaseType easeType = Interpolate.EaseType.EaseOutCubic;
		
		Interpolate.Function easeFunc = Interpolate.Ease( easeType );
		m_trsMainCam.position = Interpolate.Ease( easeFunc, m_trsMainCam.position, v3ResultPos, fDeltaTime, m_fSmoothPosTime );
		
		Vector3 v3CamLookAt			= v3TrsPos;
		Quaternion rotResult		= Quaternion.LookRotation( v3CamLookAt - m_trsMainCam.position, m_trsMove.forward );
		m_trsMainCam.rotation		= Quaternion.Slerp( m_trsMainCam.rotation, rotResult, fDeltaTime * m_fDampingAngle );
		
		// Look At 부분
		if( ( m_clsGameManager.m_eGameState == GAME_STATE.PLAY ) || ( m_clsGameManager.m_eGameState == GAME_STATE.REVIEW && m_clsGameManager.m_eReviewGameState == GAME_STATE.PLAY ) )
		{
			Vector3 v3LookUp;
			
			if( m_bCourseKind == 3 )		// D타입 경기장
				v3LookUp = Vector3.up;	
			else
				v3LookUp = m_trsMove.forward;

			Interpolate.EaseType CamlookUpEaseType = Interpolate.EaseType.Linear;
			Interpolate.Function CamlookUpEaseFunc = Interpolate.Ease( CamlookUpEaseType );
			// Eases from the stored up vector toward its goal, so switching course kind turns the
			// view gradually.
			m_v3CamLookUp = Interpolate.Ease( CamlookUpEaseFunc, m_v3CamLookUp, v3LookUp - m_v3CamLookUp, fDeltaTime, m_fSmoothCamTime );
			
			m_trsMainCam.LookAt( m_trsFocusMove, m_v3CamLookUp );
		}
		else if( m_clsGameManager.m_eGameState == GAME_STATE.REPLAY )
		{
			m_trsMainCam.LookAt( m_trsMove, Vector3.up );
		}
		else
		{
			m_trsMainCam.LookAt( m_trsFocusMove, Vector3.up );
		}
		
		// Stored last so that the next step measures "behind" from this step's position.
		m_v3TrsOldPos = v3TrsPos;
	}
	
	/// <summary>
	/// Must run before following, or m_v3TrsOldPos and m_fHeight hold stale or zero values.
	/// </summary>
	public void SetCameraMove()
	{
		m_trsMainCam.position = m_v3CameraPlay;
		
		m_v3Dir 		= ( m_trsMainCam.position - m_trsMove.position );
		m_fHeight		= m_trsMainCam.position.y - m_trsMove.position.y;
		
		m_v3Dir			= m_v3Dir.normalized;
		m_v3TrsOldPos	= m_trsMove.position;
		
		m_trsMainCam.LookAt( m_trsMove );
	}
	
	/// <summary>
	/// Resets the rotation, places the camera at the target raised by half m_fHeight (2 units when
	/// m_fHeight is 4) and stops following.
	/// </summary>
	public void SetCameraFail()
	{
		Quaternion rot000			= Quaternion.Euler( 0, 0, 0 );
		m_trsMainCam.localRotation	= rot000;
		
		Vector3 v3CamPos 			= m_trsMove.position;
		v3CamPos.y					+= m_fHeight / 2.0f;
		m_trsMainCam.position 		= v3CamPos;
		
		m_isCameraMove = false;
	}
	
	public void SetCourseKind( byte bCourseKind )
	{
		m_bCourseKind = bCourseKind;
	}
	
	// 튜토리얼 Init
	public void TutoInit()
	{
		m_trsMainCam.position		= m_v3CameraInit;
		Quaternion rot000			= Quaternion.Euler( m_v3CameraInitLookAt );
		m_trsMainCam.localRotation	= rot000;
	}
}
