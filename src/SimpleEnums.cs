using UnityEngine;

public enum CAMERA_MODE
{
	CAMERAMODE_REAL			= 0,	
	CAMERAMODE_FOLLOW,	
};

public enum CAMERA_FOLLOW
{
	CAMERA_NORMAL			= 0,
	CAMERA_ZOOM,
	CAMERA_HIGH,
	CAMERA_EYEMODE,
};

/// <summary>
/// RacingManager reacts to changes into PLAY, PAUSE and FINISH. Replay frames use START, PLAY and
/// FINISH.
/// </summary>
public enum GAME_STATE
{
	READY 					= 0,
									
	COUNT					= 1,
	
	START					= 2,
									
	PLAY					= 3,
									
	FINISH					= 4,	//	결과보기 : 재도전, 내차 등록, 다음단계, 셋업.
	
	REGDLG					= 5,	//	결과보기 에서 등록하기 누르면 넘어 오는 부분.
	
	PAUSE					= 6,	//	게임 진행 중 일시 정지 할 수 있고, 이를 표현.
	
	TUTORIAL				= 7,
	
	REPLAY					= 8,	// 	결과보기 에서 바로 다시 리플레이 해 보는 부분.
	
	REVIEW					= 9,
	
	GAMETIP					= 10,	//	게임 초기 팁 화면으로 진입하는 부분.
	
	POINTINFO				= 11,
};

public enum CONTROL_STATE
{
    CONTROL_NONE			= 0,
    CONTROL_UP				= 1,
    CONTROL_DOWN			= 2,
    CONTROL_LEFT			= 3,
    CONTROL_RIGHT			= 4,
	CONTROL_ANGLELEFT		= 5,
	CONTROL_ANGLERIGHT		= 6,
};

public enum INPUT_STATE
{	
	NO_TOUCH				= 0,	//	터치 아님.
	DOWN					= 1,	//	터치 시작
	DOWNED					= 2,	//	터치 중
	UP						= 3		//	터치 종료.
};
