/*
 * Collects the game's shared constants and a few static helpers in one class so that other code
 * reads ids, limits, bit flags, tables and English display text from one place. Most members are
 * integer codes grouped by name prefix, and the per-course and per-bob arrays are laid out in the
 * same order as those codes. The helpers at the end switch a GameObject tree on or off, test
 * whether an object is active, and turn speed, time and angle floats into fixed-pattern strings.
 * The members declared static but not const can be reassigned at runtime by any code that sees
 * them.
 */
using UnityEngine;
using System;

class Define
{
	/// <summary>
	/// Screen size as floats; these are static rather than const, so code may overwrite them at
	/// runtime.
	/// </summary>
	public static float SCREEN_WIDTH =	800;
	public static float SCREEN_HEIGHT =	480;
	
	/// <summary>
	/// Count of nation codes; the NATION_CODE_* values below run from 0 to 99 without gaps, so each
	/// one is a valid index into an array of NATION_NUM entries.
	/// </summary>
	public const int NATION_NUM = 100;
	/// <summary>
	/// Nation codes are kept under the names given here, including the entries named only by their
	/// number; NATION_CODE_UN is the last one at 99.
	/// </summary>
	public static int NATION_CODE_GN = 0;			
	public static int NATION_CODE_GR = 1;			
	public static int NATION_CODE_ZA = 2;			
	public static int NATION_CODE_NL = 3;			
	public static int NATION_CODE_NO = 4;			
	public static int NATION_CODE_NZ = 5;			
	public static int NATION_CODE_NI = 6;			
	public static int NATION_CODE_TW = 7;			
	public static int NATION_CODE_KR = 8;			
	public static int NATION_CODE_DK = 9;			
	public static int NATION_CODE_DE = 10;			
	public static int NATION_CODE_LV = 11;			
	public static int NATION_CODE_RU = 12;			
	public static int NATION_CODE_RO = 13;			
	public static int NATION_CODE_LU = 14;			
	public static int NATION_CODE_LT = 15;			
	public static int NATION_CODE_MX = 16;			
	public static int NATION_CODE_MT = 17;			
	public static int NATION_CODE_US = 18;			
	public static int NATION_CODE_BE = 19;			
	public static int NATION_CODE_BG = 20;			
	public static int NATION_CODE_BR = 21;			
	public static int NATION_CODE_SR = 22;			
	public static int NATION_CODE_SN = 23;			
	public static int NATION_CODE_SE = 24;			
	public static int NATION_CODE_CH = 25;			
	public static int NATION_CODE_ES = 26;			
	public static int NATION_CODE_SK = 27;			
	public static int NATION_CODE_SI = 28;			
	public static int NATION_CODE_SG = 29;			
	public static int NATION_CODE_AR = 30;			
	public static int NATION_CODE_MG = 31;			
	public static int NATION_CODE_IE = 32;			
	public static int NATION_CODE_EE = 33;			
	public static int NATION_CODE_GB = 34;			
	public static int NATION_CODE_AU = 35;			
	public static int NATION_CODE_AT = 36;			
	public static int NATION_CODE_PH = 37;			
	public static int NATION_CODE_IL = 38;			
	public static int NATION_CODE_IT = 39;			
	public static int NATION_CODE_IN = 40;			
	public static int NATION_CODE_JP = 41;			
	public static int NATION_CODE_CZ = 42;			
	public static int NATION_CODE_CM = 43;			
	public static int NATION_CODE_CA = 44;			
	public static int NATION_CODE_KE = 45;			
	public static int NATION_CODE_CI = 46;			
	public static int NATION_CODE_TH = 47;			
	public static int NATION_CODE_PT = 48;			
	public static int NATION_CODE_PL = 49;			
	public static int NATION_CODE_FR = 50;			
	public static int NATION_CODE_FI = 51;			
	public static int NATION_CODE_52 = 52;			
	public static int NATION_CODE_HU = 53;			
	public static int NATION_CODE_HK = 54;			
	public static int NATION_CODE_CN = 55;			
	public static int NATION_CODE_AL = 56;			
	public static int NATION_CODE_BS = 57;			
	public static int NATION_CODE_BH = 58;			
	public static int NATION_CODE_BO = 59;			
	public static int NATION_CODE_BW = 60;			
	public static int NATION_CODE_CF = 61;			
	public static int NATION_CODE_CL = 62;			
	public static int NATION_CODE_CO = 63;			
	public static int NATION_CODE_CR = 64;			
	public static int NATION_CODE_HR = 65;			
	public static int NATION_CODE_DM = 66;			
	public static int NATION_CODE_DO = 67;			
	public static int NATION_CODE_EC = 68;			
	public static int NATION_CODE_EG = 69;			
	public static int NATION_CODE_SV = 70;			
	public static int NATION_CODE_GT = 71;			
	public static int NATION_CODE_72 = 72;			
	public static int NATION_CODE_HN = 73;			
	public static int NATION_CODE_ID = 74;			
	public static int NATION_CODE_JM = 75;			
	public static int NATION_CODE_JO = 76;			
	public static int NATION_CODE_KW = 77;			
	public static int NATION_CODE_78 = 78;			
	public static int NATION_CODE_79 = 79;			
	public static int NATION_CODE_MY = 80;			
	public static int NATION_CODE_MA = 81;			
	public static int NATION_CODE_MZ = 82;			
	public static int NATION_CODE_83 = 83;			
	public static int NATION_CODE_NG = 84;			
	public static int NATION_CODE_OM = 85;			
	public static int NATION_CODE_PA = 86;			
	public static int NATION_CODE_PY = 87;			
	public static int NATION_CODE_PE = 88;			
	public static int NATION_CODE_QA = 89;			
	public static int NATION_CODE_SA = 90;			
	public static int NATION_CODE_91 = 91;			
	public static int NATION_CODE_92 = 92;			
	public static int NATION_CODE_TR = 93;			
	public static int NATION_CODE_YU = 94;			
	public static int NATION_CODE_VN = 95;			
	public static int NATION_CODE_96 = 96;			
	public static int NATION_CODE_97 = 97;			
	public static int NATION_CODE_98 = 98;			
	public static int NATION_CODE_UN = 99;

	
	/// <summary>
	/// Sample rate in samples per second, held as ulong.
	/// </summary>
	public static ulong SOUND_SAMPLE =			44100;
	
	/// <summary>
	/// Background music ids and sound effect ids below both start at 0, so they form separate id
	/// spaces and must only be compared within their own group.
	/// </summary>
	public static byte BGM_LOBY =				0;
	public static byte BGM_PLAY =				1;
	/// <summary>
	/// Effect ids run from 0 to 19 in order; SOUND_NONE at 100 lies outside that range, so it can
	/// mark no sound without colliding with a real effect.
	/// </summary>
	public static byte SOUND_BOBBREAK =			0;
	public static byte SOUND_BOBCRASH =			1;
	public static byte SOUND_BOBROTATE =		2;
	public static byte SOUND_BOBRUN	=			3;
	public static byte SOUND_BOBSIDECRASH =		4;
	public static byte SOUND_BUTTON =			5;
	public static byte SOUND_CHECKLAP =			6;
	public static byte SOUND_COURSEFAIL =		7;
	public static byte SOUND_COURSESUCCESS =	8;
	public static byte SOUND_GAINSTAR =			9;
	public static byte SOUND_STARTFOOT =		10;
	public static byte SOUND_TIME =				11;
	public static byte SOUND_FINISHBREAK =		12;
	public static byte SOUND_TIME2 =			13;
	public static byte SOUND_WIND1 =			14;
	public static byte SOUND_WIND2 =			15;
	public static byte SOUND_WIND3 =			16;
	public static byte SOUND_CONTINUEZONE =		17;
	public static byte SOUND_SUDDENSTOP =		18;
	public static byte SOUND_COINGAIN =			19;
	public static byte SOUND_NONE =				100;
	
	/// <summary>
	/// Message framing values: a header of 10 bytes, a default buffer of 4096 bytes, and an id
	/// stored 3 bytes into the header.
	/// </summary>
	public const uint MSG_HEADER_SIZE =			10;
	/// <summary>
	/// ushort.MaxValue (65535) widened to uint, so it can be compared directly with 16-bit message
	/// ids read into a uint.
	/// </summary>
	public const uint MSG_INVALID_MSG =			ushort.MaxValue;
	public const uint MSG_DEFAULT_SIZE =		4096;
	public const int MSG_ID_OFFSET =			3;
	/// <summary>
	/// Two-state connection flag, 0 for disconnected and 1 for connected.
	/// </summary>
	public const byte NET_DISCONNECT =			0;
	public const byte NET_CONNECT =				1;

	/// <summary>
	/// Tolerance used as a zero threshold: ParseSpeedToString and ParseAngleToString treat any
	/// value below FLOAT_ZERO, including every negative value, as zero. MFLOAT_ZERO is its negative
	/// counterpart.
	/// </summary>
	public const float FLOAT_ZERO =				0.00001f;
	public const float MFLOAT_ZERO =			-0.00001f;
	public const float DEFAULT_DELAY =			46;
	public const int PAGEPER_MAX =				5;
	
	public static byte MAX_SERVER_NUM =		3;
	
	/// <summary>
	/// Result codes for an in-app purchase call: 0 success, 1 cancel, 2 fail.
	/// </summary>
	public const int INAPPCALL_SUCCESS =		0;
	public const int INAPPCALL_CANCEL =			1;
	public const int INAPPCALL_FAIL =			2;
	
	/// <summary>
	/// Build codes are a base number times ten plus a store digit. The ...GOOGLE.. entries end in 0
	/// (1024*10 = 10240), and the ...TSTORE.. entries end in 1 (1002*10 + 1 = 10021).
	/// </summary>
	public const byte VERSION_FREE =			0;
	public const byte VERSION_NOFREE =			1;
	public const int VERSION_CODE_GOOGLE24 =	1024*10;
	public const int VERSION_CODE_GOOGLE25 =	1025*10;
	public const int VERSION_CODE_GOOGLE27 =	1027*10;
	public const int VERSION_CODE_GOOGLE28 =	1028*10;
	public const int VERSION_CODE_TSTORE02 =	1002*10 + 1;
	public const int VERSION_CODE_TSTORE03 =	1003*10 + 1;	
	/// <summary>
	/// The current build code, 1028*10 = 10280, which equals VERSION_CODE_GOOGLE28.
	/// </summary>
	public const int VERSION_CODE =				1028*10;
	
	/// <summary>
	/// Connection attempt states, from none through started to success or failure.
	/// </summary>
	public const byte CONNECT_NONE =			0;
	public const byte CONNECT_START =			1;
	public const byte CONNECT_SUCCESS =			2;
	public const byte CONNECT_FAIL =			3;
	public const float INVALID_GYRO =			99;
	public const float GYRO_HORIMINVALUE =		3;
	public const float GYRO_VERTUPMAXVALUE =	4;
	public const float GYRO_VERTDOWNMINVALUE =	9;
	
	/// <summary>
	/// Keys for stored options, numbered 0 to 7 without gaps.
	/// </summary>
	public const byte OPTIONTYPE_LASTCOURSEID =	0;
	public const byte OPTIONTYPE_BGM =			1;
	public const byte OPTIONTYPE_EFFECT =		2;
	public const byte OPTIONTYPE_CONTROL =		3;
	public const byte OPTIONTYPE_USECOURSEID =	4;
	public const byte OPTIONTYPE_CAMERAMODE =	5;
	public const byte OPTIONTYPE_VIBRATEMODE =	6;
	public const byte OPTIONTYPE_TIPPLAY =		7;
	/// <summary>
	/// MAX_COURSE is 15, which is also the length of each BobInfo_* array, FREEPASS_COIN and
	/// Finish_Point, so a course index from 0 to 14 is valid in all of them.
	/// </summary>
	public const int MAX_COURSE =				15;
	public const int MAX_FIRSTPAGE =			3;
	public const int MAX_RANKDATA =				100;
	/// <summary>
	/// Stars gained on a course; values 0 to 3 equal the star count (MAX_STAR is 3), while 4 and 5
	/// are the extra states none and locked.
	/// </summary>
	public const byte STARGAIN_ZERO =			0;
	public const byte STARGAIN_ONE =			1;
	public const byte STARGAIN_TWO =			2;
	public const byte STARGAIN_THREE =			3;
	public const byte STARGAIN_NONE =			4;
	public const byte STARGAIN_LOCK =			5;
	/// <summary>
	/// CAMERAPOS_MAX is a count: the positions 0 to 5 fit in an array of 6. CAMERAPOS_INIT equals
	/// 6, so it lies outside that array and cannot be used as an index into it.
	/// </summary>
	public const int CAMERAPOS_MAX =			6;
	public const int CAMERAPOS_COUNT =			0;
	public const int CAMERAPOS_START =			1;
	public const int CAMERAPOS_PLAY =			2;
	public const int CAMERAPOS_FINISH =			3;
	public const int CAMERAPOS_PROLOG1 =		4;
	public const int CAMERAPOS_PROLOG2 =		5;
	public const int CAMERAPOS_INIT =			6;
	public const int MAX_LISTRANK =				8;
	public const int MAX_STAR =					3;
	public const float NETCHECKTIME =			30.0f;
	
	/// <summary>
	/// Which ranking list is meant: local, nation or world, with 3 meaning none.
	/// </summary>
	public const byte RANKKIND_LOCAL =			0;
	public const byte RANKKIND_NATION =			1;
	public const byte RANKKIND_WORLD =			2;
	public const byte RANKKIND_NONE =			3;
	
	/// <summary>
	/// Connection steps in the order they advance, from the three connect steps through login to
	/// finish at 6.
	/// </summary>
	public const byte CONNECTSTEP_CONNECT1 =	0;	
	public const byte CONNECTSTEP_CONNECT2 =	1;	
	public const byte CONNECTSTEP_CONNECT3 =	2;	
	public const byte CONNECTSTEP_CONNECTING =	3;	
	public const byte CONNECTSTEP_LOGIN =		4;	
	public const byte CONNECTSTEP_LOGINING =	5;	
	public const byte CONNECTSTEP_FINISH =		6;	
	
	public const float MAXWAIT_CONNECT =		3.0f;
	public const float MINIMUM_SPEED =			10.0f;
	
	/// <summary>
	/// Contexts in which the player's own rank is handled.
	/// </summary>
	public const byte MYRANK_GAMEINIT =			0;
	public const byte MYRANK_GAMERESULT =		1;
	public const byte MYRANK_REGREQ =			2;
	
	public const float GAMEOVER_FLYTIME =		7.5f;
	
	public const int PAGE_NUM =					5;
	public const int MAX_ROADSIGN =				20;
	
	/// <summary>
	/// Classifies a time shown to the player as default, good or bad.
	/// </summary>
	public const byte TIMEKIND_DEFAULT =		0;
	public const byte TIMEKIND_GOOD =			1;
	public const byte TIMEKIND_BAD =			2;
	
	/// <summary>
	/// Control modes: 0 for buttons, 1 to 3 for the gyro axis count. Unlike CAMERAPOS_MAX,
	/// CONTROL_MAX is the highest valid value rather than a count, so checks against it must be
	/// inclusive.
	/// </summary>
	public const int CONTROL_BUTTON =			0;
	public const int CONTROL_1GYRO =			1;
	public const int CONTROL_2GYRO =			2;
	public const int CONTROL_3GYRO =			3;
	public const int CONTROL_MAX =				3;	

	
	
	/// <summary>
	/// Side on which speed is reduced, with 0 meaning none.
	/// </summary>
	public const byte REDUCESPEED_NONE =		0;
	public const byte REDUCESPEED_TOP =			1;
	public const byte REDUCESPEED_LEFT =		2;
	public const byte REDUCESPEED_RIGHT =		3;
	public const byte RESULT_REPLAYBTN =		1;
	public const byte CONTINUE_MAX =			2;
	
	/// <summary>
	/// Collider zone kinds numbered 0 to 13; MAX_COLLIDERZONE is 20, above the highest zone value.
	/// </summary>
	public const byte ZONE_START =				0;
	public const byte ZONE_CHECK1 =				1;
	public const byte ZONE_CHECK2 =				2;
	public const byte ZONE_CHECK3 =				3;
	public const byte ZONE_FINISH =				4;
	public const byte ZONE_STOP =				5;
	public const byte ZONE_MOUNTAIN =			6;
	public const byte ZONE_STAR1 =				7;
	public const byte ZONE_STAR2 =				8;
	public const byte ZONE_STAR3 =				9;
	public const byte ZONE_COURSESTART =		10;
	public const byte ZONE_COURSEMOVE =			11;
	public const byte ZONE_CONTINUE1 =			12;
	public const byte ZONE_CONTINUE2 =			13;
	public const byte MAX_COLLIDERZONE =		20;

	/// <summary>
	/// Tip buttons are numbered from 1, not 0.
	/// </summary>
	public const uint BTN_TIP_BREAK =			1;
	public const uint BTN_TIP_CURVE =			2;
	public const uint BTN_TIP_DOWN =			3;
	public const uint BTN_TIP_LINE =			4;
	public const int MAX_GAMETIP =				4;
	public const int MAX_REPLAYLIST =			20;
	public const int MAX_RECORDNUM =			400;	
	
	/// <summary>
	/// About 1/30 of a second; REPLAY_INTERVAL below is 0.02, which is 1/50 of a second.
	/// </summary>
	public const float REPLAY_DELAY =			0.03333333f;	
	
	/// <summary>
	/// Bit flags, one bit each, so several can be combined with | and tested with &amp;. For
	/// example, ARROWINFO_UP | ARROWINFO_HIT = 1 | 16 = 17.
	/// </summary>
	public const uint ARROWINFO_NONE =			0;	
	public const uint ARROWINFO_UP =			1<<0;	
	public const uint ARROWINFO_DOWN =			1<<1;	
	public const uint ARROWINFO_LEFT =			1<<2;	
	public const uint ARROWINFO_RIGHT =			1<<3;	
	public const uint ARROWINFO_HIT =			1<<4;
	public const uint ARROWINFO_BREAK =			1<<5;	
	public const uint ARROWINFO_SPEED =			1<<6;	
	
	/// <summary>
	/// Effect flags use bits 0 to 7, so any combination fits in one byte (at most 255).
	/// </summary>
	public const uint EFFECTINFO_NONE =			0;	
	public const uint EFFECTINFO_LEFT =			1<<0;	
	public const uint EFFECTINFO_RIGHT =		1<<1;	
	public const uint EFFECTINFO_TOP =			1<<2;	
	public const uint EFFECTINFO_LEFTTRAIL =	1<<3;	
	public const uint EFFECTINFO_RIGHTTRAIL =	1<<4;	
	public const uint EFFECTINFO_FINISH =		1<<5;	
	public const uint EFFECTINFO_REARLEFT =		1<<6;	
	public const uint EFFECTINFO_REARRIGHT =	1<<7;	
	
	public const float REPLAY_INTERVAL =		0.02f;
	/// <summary>
	/// Load kinds 0 to 5 match the tutorial topics in STRING_EXPLAIN0 to 4 plus none;
	/// LOADKIND_REVIEWFULL at 1000 is set well apart from that range.
	/// </summary>
	public const uint LOADKIND_NONE =			0;	
	public const uint LOADKIND_STARTUI =		1;
	public const uint LOADKIND_SPEEDUPDOWN =	2;	
	public const uint LOADKIND_CURVECOURSE =	3;	
	public const uint LOADKIND_SCOURSE =		4;	
	public const uint LOADKIND_BALANCESPEED =	5;
	public const uint LOADKIND_REVIEWFULL =		1000;
	
	public const byte SCREEN_FADEOUT =			0;
	public const byte SCREEN_FADEIN =			1;
	
	/// <summary>
	/// Replay camera modes.
	/// </summary>
	public const byte REPLAYCAM_FOLLOW =		0;
	public const byte REPLAYCAM_FIXED =			1;
	public const byte REPLAYCAM_TUTORIAL =		2;
	public const byte REPLAYCAM_REVIEW =		3;
	
	/// <summary>
	/// Course, bob weight and acceleration kinds; each group starts at 0 and is numbered on its
	/// own.
	/// </summary>
	public const byte COURSEKIND_NORMAL =		0;
	public const byte COURSEKIND_ROT360 =		1;
	public const byte COURSEKIND_MOVE =			2;
	public const byte COURSEKIND_LINE =			3;
	
	public const byte BOBWEIGHT_NORMAL =		0;
	public const byte BOBWEIGHT_ROT360 =		1;
	public const byte BOBWEIGHT_STEEP25 =		2;
	public const byte BOBWEIGHT_STEEP60 =		3;
	public const byte BOBWEIGHT_WAVE =			4;
	public const byte BOBWEIGHT_JUMP =			5;
	
	public const byte ACCELKIND_NONE =			0;
	public const byte ACCELKIND_HALF =			1;
	public const byte ACCELKIND_NORMAL =		2;
	public const byte ACCELKIND_DOUBLE =		3;
	
	/// <summary>
	/// Tip flags as single bits, so a set of tips already shown can be held in one uint.
	/// </summary>
	public const uint GAMETIP_01 =				1<<0;
	public const uint GAMETIP_02 =				1<<1;
	public const uint GAMETIP_03 =				1<<2;
	public const uint GAMETIP_04 =				1<<3;
	public const uint GAMETIP_05 =				1<<4;
	
	/// <summary>
	/// Display strings are static fields, not const, so any code can replace them at runtime.
	/// </summary>
	public static string STRING_ON =				"On";
	public static string STRING_OFF =			"Off";
	
	public static string STRING_ANGLE1 =			"Gyro 1-axis";
	public static string STRING_ANGLE2 =			"Gyro 2-axis";
	public static string STRING_ANGLE3 =			"Gyro 3-axis";
	public static string STRING_BUTTON =			"Button";
	
	public static string STRING_EXIT =			"Back";
	public static string STRING_GAMEEXIT =		"Exit";
	public static string STRING_REPLAY =			"Restart";
	public static string STRING_NEXT =			"Next";
	public static string STRING_CONTINUE =		"Continue";
	public static string STRING_REG =			"Reg";
	public static string STRING_CANCLE =			"Cancel";
	public static string STRING_OK =				"OK";
	
	public static string STRING_RANKEXP1 =		"Complete the course";
	public static string STRING_RANKEXP2 =		"Please enter your nick name";
	public static string STRING_START =			"Start";
	public static string STRING_OPTION =			"Option";
	public static string STRING_PLAY =			"Start";
	public static string STRING_EXITQUESTION =	"Do you want to exit game?";
	public static string STRING_CAMERAREAL =		"Real Mode";
	public static string STRING_CAMERAFOLLOW =	"Control Mode";
	public static string STRING_BACK =			"Back";
	
	public static string STRING_SENSETIVEHIGH =	"High Sensitivity";
	public static string STRING_SENSETIVEMID =	"Mid  Sensitivity";
	public static string STRING_SENSETIVELOW =	"Low  Sensitivity";
	public static string STRING_SENSETIVEAUTO =	"Automatic";
	public static string STRING_VIBRATION =		"On  Vibration";
	public static string STRING_NONEVIBRATION =	"Off Vibration";
	
	
	public static string STRING_RUNTUTORIAL =	"Run";
	public static string STRING_TUTORIAL =		"Tutorial";
	public static string STRING_REVIEW =			"Preview";
	
	public static string STRING_EXPLAIN0 =		"Game UI & Start";
	public static string STRING_EXPLAIN1 =		"Speed Acceleration";
	public static string STRING_EXPLAIN2 =		"Curve Course Control";
	public static string STRING_EXPLAIN3 =		"S Type Course Control";
	public static string STRING_EXPLAIN4 =		"Balance Control";
	
	public static string STRING_COURSE =			"Complete the course ";
	public static string STRING_COMMITRUN =		" ";
	public static string STRING_FINISH =			"Replay";
	
	/// <summary>
	/// Tutorial texts carry their own \n breaks, so the text wraps at those fixed points and is not
	/// reflowed.
	/// </summary>
	public static string STRING_EXPDATA0 =		"  When the 'Go!' Signal,  please click on \nthe Hit button.   Each time you click, the\nspeed is increased.\n Bobsleigh is called the Standing Start.";
	public static string STRING_EXPDATA1 =		"  This button is the brake of bobsled.\n If you use the brakes properly, You can\nsafely pass through.\n This button is moved the center of mass\nto the rear, use for the balance control.";
	public static string STRING_EXPDATA2 =		"  The left/right button is handle in Bob.\n You can use turn left/right and balance\nalso. Slip is considered on the ice.\n If you are not familiar with you shortly\nclick frequent.";
	
	public static string STRING_EXPDATA2_1 =		"  You can choose the Button way or the\nGyro way in the option. Increment control\nvalue proportional to the button downed\ntime or the slope of the phone.\n You can select Gyro-axis. the button is\ndowned signal according the gyro value";
	
	public static string STRING_EXPDATA3 =		"  The top left of the red button when you\nwish to pause the race is used.\n  The camera button of the game is used\nto change the camera mode.\n The default is selected from the options.";
	public static string STRING_EXPDATA4 =		"  Green Image the location of the current.\n The yellow 3 line is the check point.\n When you pass this point, The system\nis compare with the best record.\n The blue line is the continue point.";
	public static string STRING_EXPDATA5 =		"  The curve course exists the centrifugal\nacceleration.\n The Bobsled will reduce the acceleration.\n The most effective acceleration is a line\ncourse.";
	public static string STRING_EXPDATA6 =		"  The bobsled is droped a straight track\nin the end point of the curve course.\n In this case, acceleration can be quite.";
	public static string STRING_EXPDATA7 =		"  There are three stars in all the course.\nIf you gain the star, the current time is\nreduced -1 second.\n Your star is exists the course record.";
	public static string STRING_EXPDATA8 =		"  If you change direction in the line\ncourse, the acceleration reduced.\n Please turn minimize.";
	public static string STRING_EXPDATA9 =		"  Most of the crash in the game, the\nend point of the curve course  is more\nlikely to occur.\n Thus, control is the key section.";
	public static string STRING_EXPDATA10 =		"  This game exists the left and right\ncurves course repeat zone.\n You must be in / out  the center zone\nof each course In this region.";
	
	public static string STRING_EXPDATA11 =		"  Right in the center of the screen UI,\nBobsleigh horizontal slope and the player\nis position the center of mass.\n If you don't use the arrow button, the\ncentripetal force is switched auto.";
	public static string STRING_EXPDATA12 =		"  The UI have been expressed the mirror\nimage for understand quickly.\n There is expressed normally UI in the\nreplay mode.";
	public static string STRING_EXPDATA13 =		"  This UI  is  displayed  that the course\ninformation in the center of the right side\nof the screen.\n An important signal of the Max / Min\nspeed limit is displayed. ";
	public static string STRING_EXPDATA14 =		"  The S-shaped straight course in front\nof the a head.\n This course in order to pass safely and\nquickly change direction in advance to\nsecure the road and straight line is the\npoint.";

	public static string STRING_EXPDATA15 =		"  After 5 Course the same pattern, but\nslope different.\n If you don't use the brake button,\n Bobsled is status the fast acceleration.\n Thus, the accident-prone zone.";	
	public static string STRING_EXPDATA16 =		"  The curve course directly behind the\nS-shaped straight course is exists often\nthe case.\n you pass center the course for the next\ncourse preparation";
	public static string STRING_EXPDATA17 =		"  The helmet of player is the location \nthe center of mass position.\n If you change the direction of the bob\nor the horizontal tilt. Automatically the\ncenter of mass is switched.";
	public static string STRING_EXPDATA18 =		"  If the bobsled is crashed on the track,\nit is yellow lights in the bobsled crash\nzone.\n Bobsled will be lost the speed and\nthe balance lost.";
	public static string STRING_EXPDATA19 =		"  This status is that the bobsled is lost\nthe balance.\n If you use the handle in the opposite\narrow button, The bobsleigh can balance.";
	public static string STRING_EXPDATA20 =		"  The 12, 14 course is a course that is\nsimilar to a ski jump.\n Floating in the air as if this will occur.\n You must maintain the balance landing.";
	
	/// <summary>
	/// Tip texts are named by tip number and then by page within that tip.
	/// </summary>
	public static string TIPDATA01_01 =			"   If you are shortening 0.1 sec from the start, the result has the effect of shortening\nthe 0.3 sec. The Start speed is determined by the click number of the hit button.";
	public static string TIPDATA02_01 =			"   If you do not control your direction, you will move to the red path. If you exceed\nthe speed of 100 Km and the radius of the curve is less, Bob will be a shock.";
	public static string TIPDATA02_02 =			"   The Yellow path is shortest distance, but small acceleration path. You are difficult\ndriving on the path because of the Bob's structure and the control characteristic.";
	public static string TIPDATA02_03 =			"   The green path is the optimal running on straight path in a curve. You must rise smooth\non curved surface of the curve in the direction of align on the entry point.";
	public static string TIPDATA03_01 =			"   If you do not control your direction will move the red path. And at the end point\nof the curve will be in conflict. you must change direction similar to the green.";
	public static string TIPDATA04_01 =			"   If you run to the red path, by the height difference loss of balance also the distance\nis longer. The green path is the shortest path and acceleration increase.";
	
	/// <summary>
	/// Per-course tables in course order; index i in each array describes the same course as
	/// BobInfo_Name[i]. Length and grade values are stored as ready-made strings.
	/// </summary>
	public static string[] BobInfo_Name =	{"Course 1","Course 2","Course 3","Course 4","Course 5","Course 6","Course 7","Course 8","Course 9","Course 10","Course 11","Course 12","Course 13","Course 14","Course 15"};
	public static string[] BobInfo_Length =	{"1358","1588","1361","1567","1504","1696","1668","1844","2046","2167","2092","2513","2358","2643","3490"};
	public static string[] BobInfo_Grade =	{"10.34","12.28","11.53","14.23","14.95","12.25","13.56","13.97","15.75","15.48","15.81","17.54","17.21","17.83","12.67"};
	/// <summary>
	/// Course summaries, one per course, in the same order as BobInfo_Name.
	/// </summary>
	public static string[] BobInfo_Point =	{"a basic course consisting of big radius curve",
											 "a rapid acceleration of 30' incline track",
											  "Artificial obstructions, 360' vertical rotation",
											 "a repeat track consisting of curve slope of 20'",
											 "a vert drop track and hori moving track",
											 "a valley type track consisting of continuous 90'",
											 "a tunnel type obstacles, a unprotected moving",
											 "a tunnel type curve, moving step track, slip track",
											 "a tunnel type drop, a wave type jump track",
											 "a Step moving track, a straight curve slope of 20'",
											 "a wave type jump, a domed artificial obstacle",
											 "a domed artificial obstacle, a high jump track",
											 "a unprotected obstacles, a minimum radius curve",
											 "a link moving track, a repeat curve track",
											 "a half best a difficult part later the basic track"
											};
	/// <summary>
	/// Caution notes, one per course, aligned with BobInfo_Name.
	/// </summary>
	public static string[] BobInfo_Caution =	{"At the time of In / Out of the curve track",
												 "Keeping balance in 150Km over zone",
												 "Maintain speed when entering the 360'",
												 "Keeping balance in the repeat steep slope",
												 "The braking point in the vertical drop track",
												 "Crash in a valley type track",
												 "falling accidents in the unprotected zone",
												 "Speed holding in moving, balance in a slip",
												 "Keeping balance in a wave type jump track",
												 "Speed control in moving, line curve slope",
												 "Falling accidents in a domed obstacle",
												 "Keeping balance in the air after high jump",
												 "Keeping balance in a minimum radius curve",
												 "Timing adjustment in a link moving track",
												 "Timing adjustment in continuously a moving"
												};

	/// <summary>
	/// Three values for each bob; the array names follow the BOBKIND order red, blue, yellow,
	/// purple, white.
	/// </summary>
	public static int[] BobValue_Red =		{40,45,90};
	public static int[] BobValue_Blue	=	{60,60,65};
	public static int[] BobValue_Yellow	=	{73,96,50};
	public static int[] BobValue_Purple	=	{82,65,72};
	public static int[] BobValue_White	=	{95,80,80};

	/// <summary>
	/// Notice texts numbered 0 to 6.
	/// </summary>
	public static string STRING_TEXTNOTICE0 =	"If you look a developer 1~5 preview\nyou can know easily how to game play.";
	public static string STRING_TEXTNOTICE1 =	"Compared to the Gyro Control, Delicate\nthe Button control is easy and safe.";
	public static string STRING_TEXTNOTICE2 =	"Press the camera button in play will\nImmediately change the camera mode.";
	public static string STRING_TEXTNOTICE3 =	"Please send your comments 'contact\n@studio.example'. we will actively reflect.";
	public static string STRING_TEXTNOTICE4 =	"Our team applaud the passion and\ncourage of a bobsleigh athletes.";
	public static string STRING_TEXTNOTICE5 =	"To view information about the coin\nsystem. Please click on this panel";
	/// <summary>
	/// The eight minutes stated here match TICKET_AUTOCREATE, since 8 * 60 = 480.
	/// </summary>
	public static string STRING_TEXTNOTICE6 =	"a Course admission tickets will be\nissued auto per every 8 Minute";
	
	/// <summary>
	/// Continue zones are numbered from 0, while ZONE_CONTINUE1 and 2 are 12 and 13; the two
	/// numberings are separate.
	/// </summary>
	public const byte CONTINUE_ZONE1 =			0;
	public const byte CONTINUE_ZONE2 =			1;

	public static string STRING_TICKETNONE =		"You do not have a ticket";
	public static string STRING_NEXTCOURSE =		"You can start after completing the previous course";
	
	public static string STRING_COINSHOP =		"Package Shop";
	public static string STRING_BOBSHOP =		"Bob Shop";
	public static string STRING_FREEPASS =		"Membership";
	public static string STRING_TICKETSHOP =		"Ticket Shop";
	public static string STRING_GYROEXPLAIN =	"To check the phone,\nPlease set the reference\naxis.";
	
	
	/// <summary>
	/// Strings that begin with a space read as the end of a sentence, so they follow a count or an
	/// item name, for example "500" + STRING_BUYPOINTSUCCESS.
	/// </summary>
	public static string STRING_BUYPOINTSUCCESS =" coins have been earned";
	public static string STRING_BUYPOINTFAIL =	"Buy Package has not been approved";
	public static string STRING_BUYPOINTCANCEL =	"Buy Package has been canceled";
	public static string STRING_BUYBOBOK =		"Bobsleigh has been buy";
	public static string STRING_BUYMEMBERSHIP =	" was issued a lifetime free membership";
	public static string STRING_BUYTICKET =		" tickets has been buy";
	public static string STRING_BUYPACKAGE =		" has been buy";
	public static string STRING_ALREADYITEM =	"Already purchased this item";
	public static string STRING_BUYPOINTLESS =	"You do not have enough coins for a buy";
	public static string STRING_TICKETFREE =		"Free";
	public static string STRING_TICKETNEED =		"Need";
	
	/// <summary>
	/// Dialog kinds 0 to 6, with 0 meaning no dialog.
	/// </summary>
	public const byte DLGKIND_NONE =			0;
	public const byte DLGKIND_COININFO =		1;
	public const byte DLGKIND_COINSHOP =		2;
	public const byte DLGKIND_BOBSHOP =			3;
	public const byte DLGKIND_FREEPASS =		4;
	public const byte DLGKIND_TICKETSHOP =		5;
	public const byte DLGKIND_GHOSTRACER =		6;
	
	/// <summary>
	/// Ticket cap and auto-issue period; the period of 480 is 8 minutes if counted in seconds.
	/// </summary>
	public const int TICKET_MAX =				5;
	public const int TICKET_AUTOCREATE =		480;
	
	/// <summary>
	/// Result codes of a check, 0 to 3.
	/// </summary>
	public const byte CHECKRESULT_SUCCESS =		0;
	public const byte CHECKRESULT_REWARD =		1;
	public const byte CHECKRESULT_DISCONNECT =	2;
	public const byte CHECKRESULT_INIT =		3;
	
	/// <summary>
	/// Bob prices in coins, one per BOBKIND (5 entries); the first bob is priced at 0.
	/// </summary>
	public static int[] BOBPRICE_COIN =		{0,1000,5000,10000,20000};
	
	public static string STRING_GHOSTSELECTING =		"the random selection...";
	public static string STRING_GHOSTSELECTED =		"Ghost has been selected as the challenger";
	public static string STRING_REDBOB =		"the Red-";
	public static string STRING_BLUEBOB =	"the Blue-";
	public static string STRING_ORANGEBOB =	"the Orange-";
	public static string STRING_PURPLEOB =	"the Purple-";
	public static string STRING_WHITE =		"the White-";
	
	/// <summary>
	/// MAX_GHOSTCOURSE is 5, matching the 5 entries in GHOSTWIN_COIN.
	/// </summary>
	public const int MAX_GHOSTCOURSE =		5;
	
	public static int[] GHOSTWIN_COIN =		{100,500,1000,5000,10000};
	
	/// <summary>
	/// Bob kinds 0 to 4; BOBKIND_MAX is the count 5, which is also the length of BOBPRICE_COIN.
	/// </summary>
	public const byte BOBKIND_RED =			0;
	public const byte BOBKIND_BLUE =		1;
	public const byte BOBKIND_YELLOW =		2;
	public const byte BOBKIND_PURPLE =		3;
	public const byte BOBKIND_WHITE =		4;
	public const byte BOBKIND_MAX =			5;
	
	/// <summary>
	/// Device families, with DEVICE_MAX as their count.
	/// </summary>
	public const byte DEVICE_ANDROID =		0;
	public const byte DEVICE_APPLE =		1;
	public const byte DEVICE_MAX =			2;
	
	/// <summary>
	/// Store ids form their own numbering, 0 to 3, separate from the DEVICE_* values.
	/// </summary>
	public const int ANDROID_GOOGLE =		0;
	public const int ANDROID_TSTORE =		1;
	public const int ANDROID_OLLEH =		2;
	public const int APPLE_IPON =			3;
	
	/// <summary>
	/// Fifteen rising coin amounts, one per course index.
	/// </summary>
	public static int[] FREEPASS_COIN =
	{
		3000	,5000	,7000	,9000	,11000	,13000	,15000	,17000	,
		19000	,24000	,30000	,50000	,70000	,80000	,100000
	};
	
	/// <summary>
	/// Points per course, 15 rising entries aligned with the course order.
	/// </summary>
	public static int[] Finish_Point =
	{
		10,30,50,70,100,300,500,700,1000,1300,1600,2000,3000,5000,10000
	};
	
	/// <summary>
	/// Fourteen falling point values; the first entry is the largest.
	/// </summary>
	public static int[] Rank_Point =
	{
		10000,8000,7000,6000,5000,4000,3000,2000,1000,500,300,100,50,10
	};
	
	/// <summary>
	/// Sets the object's own active flag first, then walks each direct child of its transform and
	/// repeats for that child, so the whole subtree ends in the same state, depth first.
	/// </summary>
	public static void SetActiveRecursively(GameObject objGame, bool isActive ){
		objGame.SetActive( isActive );
		foreach(Transform child in objGame.transform) { 
			SetActiveRecursively(child.gameObject,isActive);
 		}
	}
	
	/// <summary>
	/// True when the object's own flag is set or when it is active in the scene hierarchy.
	/// </summary>
	public static bool IsActive(GameObject objGame)
	{
		return objGame.activeSelf || objGame.activeInHierarchy;
	}
	
	/// <summary>
	/// Formats a speed with exactly two decimal places by cutting the text form, not by rounding:
	/// 12.345 gives "12.34" and 7.5 gives "7.50". The whole part is not padded, so only the zero
	/// case has three leading digits.
	/// </summary>
	public static string ParseSpeedToString(float fSpeed)
	{
		// Zero, tiny values and all negative inputs return the fixed "000.00".
		if(fSpeed < FLOAT_ZERO ){
			return "000.00";
		}
		
		string strResult = string.Empty;
		
		// Invariant culture guarantees '.' as the decimal mark, so the split works whatever the
		// device locale is.
		string[] strValue = fSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
		
		// A whole number prints with no '.', so the split yields one part: 100 gives "100.00".
		if(strValue.Length == 1){
			return strValue[0] + ".00";
		}
		
		string strTemp1 = strValue[0];
		string strTemp2 = strValue[1];
		
		// Cuts the fraction to two digits or pads it on the right with zeros, for example "3"
		// becomes "30".
		if(strTemp2.Length > 2){
			strTemp2 = strTemp2.Remove(2);
		}else if(strTemp2.Length < 2){
			while(strTemp2.Length < 2){
				strTemp2 = strTemp2 + "0";
			}
		}
		
		strResult = strTemp1 + "." + strTemp2;
		
		return strResult;
	}

	/// <summary>
	/// Formats seconds as "MM:SS.mmm". Example with fTime = 75.4321: 75432 ms gives seconds "75"
	/// and remainder "432"; 75 seconds becomes minute 1 and second 15, so the result is
	/// "01:15.432". Minutes are padded only to two digits, so 100 minutes or more prints three.
	/// When isTrue is false, the last millisecond digit is replaced.
	/// </summary>
	public static string ParseTimeToString(float fTime,bool isTrue)
	{
		// Convert.ToInt32 rounds to the nearest integer, with halves going to the even value,
		// rather than truncating. It throws OverflowException when the product is outside the int
		// range.
		int iMilliSec = Convert.ToInt32(fTime*1000.0f);
		
		// Returned before any splitting, so times under about half a millisecond print as all
		// zeros whatever isTrue is.
		if(iMilliSec == 0){
			return "00:00.000";
		}
		
		string strResult;
		
		// Whole seconds and leftover milliseconds; for example 5007 ms gives "5" and "7".
		string strTemp1 = (iMilliSec/1000).ToString();
		string strTemp2 = (iMilliSec%1000).ToString();
		
		//Min Sec Change
		
		int iMin = Convert.ToInt32(strTemp1);
		// Both values start as the whole second count; minutes are only derived when it reaches
		// 60. Below that the minute field is the fixed "00:".
		int iSec2 = Convert.ToInt32(strTemp1);

		if(iSec2 >= 60){
			iMin = iSec2 / 60;
			iSec2 %= 60;
			
			
			if(iMin < 10){
				strTemp1 = "0" + iMin.ToString() + ":";
			}
			else{
				strTemp1 = iMin.ToString() + ":";
			}
		}else{
			strTemp1 = "00:";
		}
		
		// Seconds get a leading zero below 10, so 5 prints as "05.".
		if(iSec2 > 9){
			strTemp1 += iSec2.ToString() + ".";
		}
		else{
			strTemp1 += "0" + iSec2.ToString() + ".";
		}

		// In this branch the milliseconds are padded to three digits, only the first two are kept,
		// and a third digit is appended. Random.Range with int arguments excludes the upper bound,
		// so that digit is always 0 to 8.
		if(!isTrue){
			while(strTemp2.Length < 3){
				strTemp2 = "0" + strTemp2;
			}
			strTemp2 = strTemp2.Remove(2);
			strTemp2 = strTemp2 + UnityEngine.Random.Range(0, 9).ToString();
		}
		else{
			// For non-negative input the remainder is at most 999, so the usual case is
			// left-padding: "7" becomes "007".
			if(strTemp2.Length > 3){
				strTemp2 = strTemp2.Remove(3);
			}
			else if(strTemp2.Length < 3){
				while(strTemp2.Length < 3){
					strTemp2 = "0" + strTemp2;
				}
			}
		}
		
		
		strResult = strTemp1 + strTemp2;
		
		return strResult;
	}

	/// <summary>
	/// Same cutting and right-padding of the fraction as ParseSpeedToString, but the whole part is
	/// padded to two digits: 5.5 gives "05.50", while 123.4 gives "123.40".
	/// </summary>
	public static string ParseAngleToString(float fAngel)
	{
		// Values below FLOAT_ZERO, negatives included, return "00.00".
		if(fAngel < FLOAT_ZERO){
			return "00.00";
		}
		
		string strResult = string.Empty;
		
		string[] strValue = fAngel.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
		
		// A whole number prints with no '.': 45 gives "45.00" and 5 gives "05.00".
		if(strValue.Length == 1){
			return (strValue[0].Length < 2 ? "0" : "") + strValue[0] + ".00";
		}
		
		string strTemp1 = strValue[0];
		string strTemp2 = strValue[1];
		
		if(strTemp2.Length > 2){
			strTemp2 = strTemp2.Remove(2);
		}else if(strTemp2.Length < 2){
			while(strTemp2.Length < 2){
				strTemp2 = strTemp2 + "0";
			}
		}
		
		// Only a single-digit whole part is padded; longer parts are kept as they are.
		if(strTemp1.Length < 2){
			strTemp1 = "0" + strTemp1;
		}
		
		strResult = strTemp1 + "." + strTemp2;
		
		return strResult;
	}
	
	/// <summary>
	/// Multiplies by 180/π written as a float literal; DegreeToRadian below multiplies by π/180.
	/// </summary>
	public static float RadianToDegree(float fRadian)
	{
		return fRadian*57.2957763671875f;
	}
	
	public static float DegreeToRadian(float fDegree)
	{
		return fDegree*0.0174532923847437f;
	}
	
	public static void Log(string strLog)
	{
	}
	
	public static void Log2(string strLog)
	{
	}
	
	public static void LogError(string strLog)
	{
	}
	public static void LogWarning(string strLogWarning)
	{
	}
}
