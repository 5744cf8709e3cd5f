/*
 * Reads mouse input in the editor and touch input on a device each frame, and turns it into an
 * INPUT_STATE and a position. It then hands the hit to the first CUIBase in a shared, sorted list
 * whose HitTest matches, setting that control's m_isHit, m_isDown or m_isUp flag for CUIBase to
 * consume in its own Update. It also reads the tilt axis chosen in the option data and keeps
 * frame-rate figures. Logging and identity calls are forwarded to Define and CXMLManager. A
 * once-a-second timer grants a ticket every 480 seconds while fewer than 5 tickets are held.
 */
using UnityEngine;
using System.Collections;
using System;

class CInputManager : MonoBehaviour 
{
	public INPUT_STATE m_eInputState;
	public Vector2 m_v2TouchPostion;
	public float m_fSlopeValue;
	public float m_fGyroValue;
	public string m_eInputUnitName = string.Empty;

	public GameObject m_objFpsText;
	public GameObject m_objGyroText;
	public GameObject m_objSlopeText;

	public uint m_dwFPSframes;
	public uint m_dwAvgFPS;

	private uint m_dwAvgCount;
	private uint m_dwFPSSum;
	private float m_fFPSTimeCheck;

	/// <summary>
	/// Static, so every instance shares one list; SetUIList fills it and UIProcess reads it in
	/// sorted order.
	/// </summary>
	static ArrayList m_vecUIList = new ArrayList ();
	private COptionData m_clsOptionData;
	private int m_nAutoTicketSecond;
	private bool m_isCountSecond;

	void Awake ()
	{
		// Both text objects must be assigned, since Awake writes to their guiText directly.
		Application.targetFrameRate = 50;
		Application.backgroundLoadingPriority = ThreadPriority.High;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		m_v2TouchPostion = new Vector2 ();
		m_fFPSTimeCheck = 0;
		m_dwFPSframes = 0;
		m_dwFPSSum = 0;
		m_dwAvgFPS = 0;
		m_objFpsText.guiText.text = string.Empty;
		m_objGyroText.guiText.text = string.Empty;
	}

	void OnApplicationQuit () {
		Define.Log ("OnApplicationQuit");
		CXMLManager.SetEndTime ();
	}

	void Start ()
	{
		m_clsOptionData = CXMLManager.GetOptionData ();
		m_nAutoTicketSecond = CXMLManager.GetRemainSecond ();

		// The ticket timer resumes from the stored remaining seconds, and only while fewer than 5
		// tickets are held.
		if (CXMLManager.GetTicketNo () < 5) {
			m_isCountSecond = true;
			Invoke ("AutoTicketCount", 1.0f);
		}
	}

	void Update ()
	{
		if (Application.isEditor) {
  			CheckMouseInput ();
		} else {
  			CheckPhoneInput ();
		}
	}
	
	public void SetUIList ()
	{
		// Rebuilds the list from the UISet object. Sorting puts larger z first, so controls with
		// larger z win hit tests.
		m_vecUIList.Clear ();
		GameObject objUIList = GameObject.Find ("UISet");
		if (objUIList) 
		{
			CUIBase[] UILst = objUIList.GetComponentsInChildren<CUIBase> (true);
			foreach (CUIBase obj in UILst) 
			{
				m_vecUIList.Add (obj);
			}
		}
		m_vecUIList.Sort ();
	}

	/// <summary>
	/// Appends without clearing, so calling this twice with the same name adds each control twice.
	/// The whole list is then resorted.
	/// </summary>
	public void SetUIList (string strUIName)
	{
		GameObject objUIList = GameObject.Find (strUIName);
		if (objUIList) 
		{
			CUIBase[] UILst = objUIList.GetComponentsInChildren<CUIBase> (true);
			foreach (CUIBase obj in UILst) 
			{
				m_vecUIList.Add (obj);
			}
		}
		
		m_vecUIList.Sort ();
	}
	
	void CheckPhoneInput ()
	{
		if (0 == Input.touchCount) 
		{
			m_eInputState = INPUT_STATE.NO_TOUCH;
			m_v2TouchPostion = new Vector2 (0, 0);
		}
		// Each touch sets the state and position and calls UIProcess, so after the loop the last
		// touch's values remain. A canceled touch maps to NO_TOUCH.
		for (int i = 0;  i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch (i);
			if (touch.phase == TouchPhase.Began) 
			{
				m_eInputState = INPUT_STATE.DOWN;
			}
			else if (touch.phase == TouchPhase.Ended) 
			{
				m_eInputState = INPUT_STATE.UP;
			}
			else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) 
			{
				m_eInputState = INPUT_STATE.DOWNED;
			}
			else {
				m_eInputState = INPUT_STATE.NO_TOUCH;
			}

			m_v2TouchPostion = touch.position;
			UIProcess ();
		}
	}

	public float GetGyroValue ()
	{
		float fGyroValue = 0;
		
		// On a device, m_nControl 1 reads the Y value, 2 the X value and any higher value the Z
		// value, each rounded to two decimals. Below 1 the method returns 0 and leaves
		// m_fGyroValue unchanged.
		if (!Application.isEditor && m_clsOptionData.m_nControl >= 1) 
		{
			if(m_clsOptionData.m_nControl == 1)
			{
				fGyroValue = (float)Math.Round(AndroidManager.GetYValue(), 2);
			}
			else if(m_clsOptionData.m_nControl == 2)
			{
				fGyroValue = (float)Math.Round(AndroidManager.GetXValue(), 2);
			}
			else
			{
				fGyroValue = (float)Math.Round(AndroidManager.GetZValue(), 2);
			}

			m_fGyroValue = fGyroValue;
		}
		else if( Application.isEditor )
		{
			// In the editor the arrow keys give -3.5 or 3.5, and left wins when both are held.
			bool isLeft = Input.GetKey (KeyCode.LeftArrow);
			bool isRight = Input.GetKey (KeyCode.RightArrow);
			if ( isLeft || isRight) 
			{
				fGyroValue = isLeft ? -3.5f : 3.5f;
			}
			m_fGyroValue = fGyroValue;
		}

		return fGyroValue;
	}

	void CheckMouseInput ()
	{
		if (Input.GetMouseButtonDown (0)) 
		{
			m_eInputState = INPUT_STATE.DOWN;
		}
		else if (Input.GetMouseButtonUp(0)) 
		{
			m_eInputState = INPUT_STATE.UP;
		}
		else if (Input.GetMouseButton (0)) 
		{
			m_eInputState = INPUT_STATE.DOWNED;
		}
		else 
		{
			m_eInputState = INPUT_STATE.NO_TOUCH;
		}

		m_v2TouchPostion = Input.mousePosition;
		UIProcess ();
	}

	/// <summary>
	/// Only the first matching control in list order gets the hit, and its name is stored in
	/// m_eInputUnitName. Controls that are unused or inactive are skipped. Returns false on
	/// NO_TOUCH, on an empty list or when nothing is hit.
	/// </summary>
	bool UIProcess ()
	{
		if (INPUT_STATE.NO_TOUCH == m_eInputState || m_vecUIList == null || m_vecUIList.Count == 0) 
		{
			return false;
		}

		foreach( CUIBase clsUIBase in m_vecUIList )
		{
			if( !clsUIBase.m_isNoUse && clsUIBase.m_isActive && clsUIBase.HitTest(m_v2TouchPostion) )
			{
				clsUIBase.m_isHit = true;
				if( m_eInputState == INPUT_STATE.DOWN || m_eInputState == INPUT_STATE.DOWNED)
				{
					clsUIBase.m_isDown = true;
				}
				else if( m_eInputState == INPUT_STATE.UP) 
				{
					clsUIBase.m_isUp = true;
				}
				m_eInputUnitName = clsUIBase.name;
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Once at least a second has passed, shows the frame count in black above 30, yellow from 16
	/// to 30 and red at 15 or less. The count is then folded into an integer running average:
	/// windows of 50 and 40 give (50 + 40) / 2 = 45.
	/// </summary>
	void DrawFrameRate (float fDeltaTime)
	{
		m_fFPSTimeCheck += fDeltaTime;
		++m_dwFPSframes;
		
		if( m_fFPSTimeCheck >= 1)
		{
			m_objFpsText.guiText.text = string.Empty;
			string strTemp = "FPS : " + m_dwFPSframes;
			m_objFpsText.guiText.text = strTemp;
			if (30 < m_dwFPSframes) 
			{
				m_objFpsText.guiText.material.color = Color.black;
			}
			else if(15 < m_dwFPSframes)
			{
				m_objFpsText.guiText.material.color = Color.yellow;
			}
			else {
				m_objFpsText.guiText.material.color = Color.red;
			}

			m_objFpsText.guiText.text = strTemp;
			
			++m_dwAvgCount; 
			m_dwFPSSum += m_dwFPSframes;
			m_dwAvgFPS = m_dwFPSSum / m_dwAvgCount;
			
			m_dwFPSframes = 0;
			m_fFPSTimeCheck = 0;
		}
	}
	
	/// <summary>
	/// Restarts the running average but keeps the frame count of the current window.
	/// </summary>
	public void ClearFrame ()
	{
		m_dwFPSSum = 0;
		m_dwAvgFPS = 0;
		m_dwAvgCount = 0;
	}

	public uint GetAvgFrame ()
	{
		return m_dwAvgFPS;
	}

	/// <summary>
	/// Returns the frames counted so far in the current window, not the last value shown.
	/// </summary>
	public uint GetFrame ()
	{
		return m_dwFPSframes;
	}

	/// <summary>
	/// Element 0 is cast to string, so an empty list or a non-string element throws.
	/// </summary>
	public void ServerIdentity (ArrayList arrData)
	{
		string strIdentity = (string)arrData[0];
		CXMLManager.SetIdentity (strIdentity);
	}

	public void SetStatus (GameObject objTarget, bool isUseStatus)
	{
		if (null == objTarget) 
		{
			return;
		}

		// Includes inactive children; controls with m_isUseStateChange set to false ignore
		// SetUseStatus.
		CUIBase[] UIMap = objTarget.GetComponentsInChildren<CUIBase> (true) ;
		
		foreach(CUIBase obj in UIMap)
		{
			if(obj)
				obj.SetUseStatus (isUseStatus);
		}

		return;
	}

	public void Log (ArrayList arrData)
	{
		Define.Log ((string)arrData [0]);
	}

	public void LogError (ArrayList arrData)
	{
		Define.LogError ((string)arrData [0]);
	}

	public void LogWarning (ArrayList arrData)
	{
		Define.LogWarning ((string)arrData [0]);
	}

	/// <summary>
	/// Reschedules itself through Invoke every second while m_isCountSecond is true. Each call adds
	/// a second and updates UICourse if it exists. At 480 seconds it adds a ticket, resets the
	/// counter and stops once 5 or more tickets are held.
	/// </summary>
	void AutoTicketCount ()
	{
		if (m_isCountSecond) 
		{
			m_nAutoTicketSecond++;
			GameObject objCourse = GameObject.Find("UICourse");
			UICourse clsCourse = null;

			if( null != objCourse )
			{
				clsCourse = GameObject.Find("UICourse").GetComponent<UICourse>();
				clsCourse.AutoTicketTime(m_nAutoTicketSecond);
			}
			if (m_nAutoTicketSecond >= 480) 
			{
				CXMLManager.SetTicketValue (1);

				if (null != clsCourse) {
					clsCourse.EventTicketShow (true);
				}

				if (CXMLManager.GetTicketNo () >= 5) 
				{
					m_isCountSecond = false;
				}

				m_nAutoTicketSecond = 0;
			}
		}

		if (m_isCountSecond) 
		{
			Invoke ("AutoTicketCount", 1.0f);
		}
	}

	public void SetAutoTicketCount ()
	{
		// The guard keeps a second Invoke chain from starting. The immediate call counts one
		// second at once, so the counter is 1 right after this.
		if (!m_isCountSecond) 
		{
			m_isCountSecond = true;
			m_nAutoTicketSecond = 0;
			AutoTicketCount();
		}
	}
}
