/************************************************************
 * FileName		: LoadingManager.cs
 * Description	: 로딩관리 클래스
 ************************************************************/

using UnityEngine;
using System;
using System.Collections;

#region 로딩관리 클래스
/***********************************************************
 * Description	: 로딩관리 클래스
 ***********************************************************/
class LoadingManager : MonoBehaviour
{
	public static GameObject m_LodingImage;
	public static GameObject m_LodingBG;

	public GameObject m_InputManager;
	public GameObject m_SoundManager;
	public GameObject m_NetManager;
	public GameObject m_MsgRouter;
	public GameObject m_UIGame;
	public GameObject m_DataManager;
	public GameObject m_objSpriteCam;
	public Texture2D[] m_texLoding;
	public static bool m_isEnglish = false;
	public static bool m_isNoAD = false;
	public static AsyncOperation m_LodingProcess;
	public static string m_strSceneName = string.Empty;
	public static bool m_isWaiting = false;

	private int m_nIndex;
	private float m_fTime;
	private float m_fLoadingMaxTime;
	private float m_fLoadingTime;
	private byte m_bConnect;
	private float m_fConnectTime = 0.0f;

	private void Awake()
	{
		// Keeps this manager alive across scene loads; the fields below are handed to the same
		// call so that input, sound, network, data, UI and sprite camera objects persist with it.
		DontDestroyOnLoad(this);

		DontDestroyOnLoad(m_InputManager);
		DontDestroyOnLoad(m_SoundManager);
		DontDestroyOnLoad(m_NetManager);
		DontDestroyOnLoad(m_MsgRouter);
		DontDestroyOnLoad(m_DataManager);
		DontDestroyOnLoad(m_UIGame);
		DontDestroyOnLoad(m_objSpriteCam);

		// GameObject.Find only returns active objects, so both loading visuals are looked up here
		// before they are hidden a few lines later, and the static references stay valid after
		// hiding.
		m_LodingImage = GameObject.Find("Loading");
		m_LodingBG = GameObject.Find("LoadingBG");

		m_LodingProcess = null;
		m_nIndex = 0;
		m_fTime = 0.0f;
		m_fLoadingMaxTime = 0.0f;
		m_fLoadingTime = 0.0f;
		m_bConnect = 0;

		// Option data must be loaded before GetOptionData is read just below for the sound
		// switches.
		CXMLManager.Init();

		if (null != m_SoundManager)
		{
			COptionData clsOptionData = CXMLManager.GetOptionData();

			m_SoundManager.GetComponent<CSoundManager>().m_isBGM_On = clsOptionData.m_nBGM > 0;
			m_SoundManager.GetComponent<CSoundManager>().m_isSound_On = clsOptionData.m_nEffect > 0;
		}

		Define.SetActiveRecursively(m_LodingImage, false);
		Define.SetActiveRecursively(m_LodingBG, false);
		// Starts the first scene load after a 3 second delay.
		Invoke("GotoMainScene", 3.0f);
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (null != m_LodingProcess)
		{
			// A zero m_fLoadingTime marks the first frame of a newly registered load: SetLoading
			// sets it to 2 seconds, shows the loading visuals and starts the server connection, so
			// this branch runs once per load.
			if (Define.FLOAT_ZERO > System.Math.Abs(m_fLoadingTime))
				SetLoading();

			m_fTime += Time.deltaTime;
			m_fLoadingMaxTime += Time.deltaTime;
			m_LodingImage.guiTexture.texture = m_texLoding[m_nIndex];
			// Advances the animation once more than 0.1 seconds have gathered and wraps to frame
			// 0, so m_texLoding must hold at least one texture.
			if (0.1f < m_fTime)
			{
				m_fTime = 0;
				++m_nIndex;

				if (m_nIndex >= m_texLoding.Length)
					m_nIndex = 0;
			}

			// The load only finishes when no connection attempt is in progress, the async
			// operation is complete, and more than m_fLoadingTime has passed. Example: if the
			// scene is ready at 0.8 s and the connection has ended, the loading screen still stays
			// up until m_fLoadingMaxTime exceeds 2.0 s.
			if (1 != m_bConnect &&
				m_LodingProcess.progress >= 1.0f &&
				m_fLoadingMaxTime > m_fLoadingTime)
			{
				// Clearing the pending operation lets LodingProcess accept the next request, and
				// zeroing m_fLoadingTime makes SetLoading run again for it.
				m_LodingProcess = null;
				m_fTime = 0.0f;
				m_fLoadingMaxTime = 0.0f;
				m_fLoadingTime = 0.0f;

				Define.SetActiveRecursively(m_LodingImage, false);
				Define.SetActiveRecursively(m_LodingBG, false);

				// Shows the sprite camera visuals that SetLoading hid.
				SpriteCamera spriteCam = (SpriteCamera)m_objSpriteCam.GetComponent(typeof(SpriteCamera));
				if (spriteCam)
					spriteCam.SetVisual(true);
			}
		}
		else if (m_isWaiting)
		{
			// Waiting mode only animates the image; it has no finish condition and stops when
			// PlayWaiting(false) clears m_isWaiting.
			m_fTime += Time.deltaTime;
			m_fLoadingMaxTime += Time.deltaTime;
			m_LodingImage.guiTexture.texture = m_texLoding[m_nIndex];
			if (0.1f < m_fTime)
			{
				m_fTime = 0;
				++m_nIndex;

				if (m_nIndex >= m_texLoding.Length)
					m_nIndex = 0;
			}
		}
	}

	/// <summary>
	/// Sets m_bConnect to 1 so Update holds the loading screen until ServerConnect, Connect or
	/// Login sets it to 2 or 3. ServerConnect is scheduled 0.5 seconds later.
	/// </summary>
	private void SetLoading()
	{
		m_fLoadingTime = 2.0f;

		SpriteCamera spriteCam = (SpriteCamera)m_objSpriteCam.GetComponent(typeof(SpriteCamera));
		if (spriteCam)
			spriteCam.SetVisual(false);

		Define.SetActiveRecursively(m_LodingImage, true);
		Define.SetActiveRecursively(m_LodingBG, true);
		m_bConnect = 1;
		Invoke("ServerConnect", 0.5f);
	}

	public void GotoMainScene()
	{
		GetComponent<GUITexture>().enabled = false;
		// Also called by the option scene's back button; if a load is already pending,
		// LodingProcess drops this request.
		LodingProcess(Application.LoadLevelAsync("2_MainScene"), "2_MainScene");
	}

	/// <summary>
	/// Shows or hides only the loading image, not the background, and switches Update into or out
	/// of its waiting animation.
	/// </summary>
	public static void PlayWaiting(bool isWaiting)
	{
		m_isWaiting = isWaiting;

		if (isWaiting)
			Define.SetActiveRecursively(m_LodingImage, true);
		else
			Define.SetActiveRecursively(m_LodingImage, false);
	}

	/// <summary>
	/// Only one load is tracked at a time; while one is pending, a new request is ignored and its
	/// AsyncOperation is not stored.
	/// </summary>
	public static void LodingProcess(AsyncOperation async, string strSceneName)
	{
		if (null != m_LodingProcess)
			return;

		m_strSceneName = strSceneName;
		m_LodingProcess = async;
	}

	/// <summary>
	/// Packs two 16-bit halves into one 32-bit value, for example hi 0x0001 and lo 0x0002 give
	/// 0x00010002; HIWORD and LOWORD split it back.
	/// </summary>
	public static uint MAKEDWORD(ushort wHiWord, ushort wLoWord)
	{
		return ((uint)wHiWord << 16) | ((uint)wLoWord & 0xffff);
	}

	public static ushort HIWORD(uint dwData)
	{
		return (ushort)((ushort)(dwData >> 16) & 0xffff);
	}

	public static ushort LOWORD(uint dwData)
	{
		return (ushort)(dwData);
	}

	/// <summary>
	/// Sets 2 if the network already reports success and 3 if the last connect took more than 10
	/// seconds; ProtectUser forces that second branch. Otherwise it starts a new attempt.
	/// </summary>
	public void ServerConnect()
	{
		if (NetManager._IsNetworkOK())
		{
			m_bConnect = 2;
			return;
		}

		if (10 < m_fConnectTime)
		{
			m_bConnect = 3;
			return;
		}

		StartCoroutine(Connect());
	}

	private IEnumerator Connect()
	{
		Define.Log("Connect Start");

		// Masking with Int32.MaxValue keeps both tick counts non-negative; the difference is in
		// milliseconds, so 1500 ms becomes 1.5 s.
		int nStartTick = System.Environment.TickCount & Int32.MaxValue;
		bool isConnect = NetManager._ServerConnect();
		int nEndTick = System.Environment.TickCount & Int32.MaxValue;
		m_fConnectTime = System.Math.Abs(nEndTick - nStartTick) / 1000f;

		if (isConnect)
		{
			// Connection state is polled twice, 0.5 seconds apart. If it is still not set after
			// about 1 second, the attempt fails with state 3 and disconnects.
			yield return new WaitForSeconds(0.5f);

			if (NetManager.m_isConnect)
				StartCoroutine(Login());
			else
			{
				yield return new WaitForSeconds(0.5f);

				if (NetManager.m_isConnect)
					StartCoroutine(Login());
				else
				{
					m_bConnect = 3;
					NetManager._ServerDisconnect();
				}
			}
		}
		else
		{
			m_bConnect = 3;
			NetManager._ServerDisconnect();
		}
	}

	private IEnumerator Login()
	{
		if (NetManager.m_isConnect)
		{
			// Sends the login request with the stored identity values, then checks m_isLogIn after
			// 1 and 2 seconds. On success it sets state 2 and requests top records; otherwise it
			// sets 3 and disconnects.
			NetManager._ConnectReq(1, CXMLManager.GetIdentity(), CXMLManager.GetPhoneIdentity(), CXMLManager.GetNationCode());

			yield return new WaitForSeconds(1.0f);

			if(NetManager.m_isLogIn)
			{
				NetManager._TopRecordReq();
				m_bConnect = 2;
			}
			else
			{
				yield return new WaitForSeconds(1.0f);

				if (NetManager.m_isLogIn)
				{
					m_bConnect = 2;
					NetManager._TopRecordReq();
				}
				else
				{
					m_bConnect = 3;
					NetManager._ServerDisconnect();
				}
			}
		}
	}

	public void ProtectUser(System.Collections.ArrayList arrData)
	{
		Define.Log("ProtectUser Check");
		// A 20 second connect time makes later ServerConnect calls take the over-10-seconds branch
		// and give up without reconnecting.
		m_fConnectTime = 20.0f;
		m_bConnect = 3;
		NetManager._ServerDisconnect();
	}

	/// <summary>
	/// Passes the received list straight to CXMLManager; InitData below does the same.
	/// </summary>
	public void RewardData(System.Collections.ArrayList arrData) {
		CXMLManager.RewardData(arrData);
	}

	public void InitData(System.Collections.ArrayList arrData) {
		CXMLManager.InitData(arrData);
	}
}
#endregion
