/*
 * Drives an on-screen drag control built from the CUIBase children of this object. The first child
 * hit by a DOWNED touch becomes the moving control and follows the touch. Any other child touched
 * during the drag becomes the target and is enlarged. UIProcess takes the input state and position
 * from its caller, and FixedUpdate either moves the held control or, after release, snaps it back
 * to where it was grabbed. While a control is held, the objects named AttackBtn and ResetBtn are
 * set inactive.
 */
using UnityEngine;
using System.Collections;

class CControllerUI : MonoBehaviour {
	public GameObject m_ObjControl;
	private CUIBase m_objUIMove = null;
	private CUIBase m_objTarget = null;
	private Vector3 m_v3MoveCenterPos = new Vector3();
	private bool m_isMoveTouch = false;

	/// <summary>
	/// Sorted with CUIBase.CompareTo, so larger z comes first, and UIProcess walks the controls in
	/// that order.
	/// </summary>
	ArrayList m_vecUIList = new ArrayList();
	Vector2 m_v2Pos = new Vector2 ();
		
	void Awake () 
	{
		m_isMoveTouch = false;
	}

	void Start () 
	{
		m_vecUIList.Clear ();
		// Passing true also collects inactive children, so controls hidden at start are still
		// hit-tested.
		CUIBase[] UILst = GetComponentsInChildren<CUIBase> (true);
		foreach (CUIBase objUI in UILst) 
		{
			m_vecUIList.Add (objUI);
		}
		m_vecUIList.Sort ();
	}
	
	void FixedUpdate () 
	{
		float fDelta = Time.deltaTime;
		MoveControllProcess (fDelta);
	}
		
	/// <summary>
	/// The previous target is reset to the fixed size (49, 50, 3) before the new one is enlarged by
	/// 1.5. Calling this every frame on the same target therefore keeps it at (73.5, 75, 4.5)
	/// instead of compounding.
	/// </summary>
	void ControllerTargetBall (CUIBase objTarget)
	{
		if (m_objTarget != null) 
		{
			m_objTarget.m_v3Scale = new Vector3 (49, 50, 3);
		}

		if (objTarget) 
		{
			m_objTarget = objTarget;
			m_objTarget.m_v3Scale = m_objTarget.m_v3Scale * 1.5f;
		}
	}

	void ControllerMoveTouch (System.Object objMove)
	{
		m_isMoveTouch = true;
		// Only the first grab records the return position; later calls during the same drag keep
		// it.
		if (null == m_objUIMove) 
		{
			m_objUIMove = (CUIBase)objMove;
			m_v3MoveCenterPos = m_objUIMove.m_v3Position;
			if(GameObject.Find("AttackBtn"))
				GameObject.Find("AttackBtn").GetComponent<CUIBase>().m_isActive = false;
			if(GameObject.Find("ResetBtn"))
				GameObject.Find("ResetBtn").GetComponent<CUIBase>().m_isActive = false;
		}
	}

	void ControllerMoveTouchEnd ()
	{
		m_isMoveTouch = false;
		if (m_objTarget != null) 
		{
			m_objTarget.m_v3Scale = m_objTarget.GetBaseScale ();
		}
	}

	void MoveControllProcess (float fDeltaTime)
	{
		// The drag ends when the touch flag is cleared, the control is gone or its GUITexture is
		// disabled. The restore runs only once, because m_objUIMove is nulled afterwards.
		if (!m_isMoveTouch || !m_objUIMove || !m_objUIMove.GetComponent<GUITexture>().enabled) 
		{
			if (null != m_objUIMove) 
			{
				if (null != m_objTarget) 
				{
					m_objTarget.m_v3Scale = m_objTarget.GetBaseScale ();
					m_objTarget = null;
				}

				m_objUIMove.m_v3Position = m_v3MoveCenterPos;
				m_objUIMove = null;
				if(GameObject.Find("AttackBtn"))
					GameObject.Find("AttackBtn").GetComponent<CUIBase>().m_isActive = true;
				if(GameObject.Find("ResetBtn"))
					GameObject.Find("ResetBtn").GetComponent<CUIBase>().m_isActive = true;
			}
			return;
		}
		 
		// Converts screen pixels to design-resolution units and flips y, since touch y grows
		// upward while m_v3Position y grows downward. fGap places the control above the touch
		// point, and z is raised by 2 over the grab position.
		float fX = Define.SCREEN_WIDTH / Screen.width * m_v2Pos.x;
		float fY = Define.SCREEN_HEIGHT - (Define.SCREEN_HEIGHT / Screen.height) * m_v2Pos.y;
		float fGap = (Screen.height / Define.SCREEN_HEIGHT) * 50;

		m_objUIMove.m_v3Position = new Vector3(fX, fY - fGap , m_v3MoveCenterPos.z + 2);
	}
		
	public bool UIProcess (INPUT_STATE eInputState, Vector2 v2TouchPos)
	{
		m_v2Pos = v2TouchPos;
		Vector2 v2NewTouchPos = v2TouchPos;
		
		// Touch y values strictly between 0 and 17 are tested as 17, so 5 becomes 17, while 0
		// stays 0.
		if (v2NewTouchPos.y > 0 && 17 > v2NewTouchPos.y) 
		{
			v2NewTouchPos.y = 17;
		}

		bool isControlHit = false;
		foreach(CUIBase objUI in m_vecUIList)
		{
			if (objUI.HitTest (v2NewTouchPos) && eInputState == INPUT_STATE.DOWNED) 
			{
				// The held control, or any control when none is held, continues the drag; any
				// other control hit becomes the target.
				if(null == m_objUIMove || m_objUIMove == objUI)
				{
					ControllerMoveTouch(objUI);
				}
				else if(m_objUIMove != objUI)
				{
					ControllerTargetBall(objUI);
					isControlHit = true;
				}
			}
		}

		// With no drag, or no target hit in this call, the target drops back to (49, 50, 3).
		if( null == m_objUIMove || !isControlHit )
		{
			if (m_objTarget != null) 
			{
				m_objTarget.m_v3Scale = new Vector3 (49, 50, 3);
			}
		}

		foreach(CUIBase objUI in m_vecUIList)
		{
			if(objUI == m_objUIMove)
			{
				// Release only clears the touch flag and returns true; the snap back happens in
				// the next FixedUpdate.
				if(eInputState == INPUT_STATE.UP || eInputState == INPUT_STATE.NO_TOUCH )
				{
					ControllerMoveTouchEnd();
					return true;
				}
			}
		}
		return false;
	}
}
