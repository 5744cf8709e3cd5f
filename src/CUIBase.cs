/*
 * Provides a screen-space button built on GUITexture, with textures for normal, hover, armed and
 * unused looks. Position and scale are kept in design-resolution pixels with y pointing down, and
 * are copied to the transform in viewport units. CInputManager sets the hit, down and up flags,
 * and Update turns them into a TOUCH_STATE, picks a texture and sends SendMessage calls to
 * m_szMessageTarget. Static and unused buttons skip input handling and show the texture set by
 * m_eManualState or the unused texture. Coroutines animate alpha, position and scale over time.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class CButton_Textures
{
	public Texture normal;
	public Texture hover;
	public Texture armed;
	public Texture nouse;

	/// <summary>
	/// Any state without its own texture, such as TEXTURE_STATE.all, yields null.
	/// </summary>
	public Texture this[TEXTURE_STATE state]
	{
		get {
			switch (state) {
			case TEXTURE_STATE.normal:
				return normal;
			case TEXTURE_STATE.hover:
				return hover;
			case TEXTURE_STATE.armed:
				return armed;
			case TEXTURE_STATE.nouse:
				return nouse;
			default:
				return null;
			}
		}
	}
}

public class CUIBase : MonoBehaviour, IComparable
{
	public CButton_Textures m_Textures = new CButton_Textures();

	/// <summary>
	/// When false, CInputManager no longer hits this control; Update clears it for TS_INACTIVE.
	/// </summary>
	public bool m_isActive = true;

	/// <summary>
	/// Set by CInputManager and cleared at the end of UIProcess, so each flag covers a single pass.
	/// </summary>
	public bool m_isHit;
	public bool m_isDown;
	public bool m_isUp;
	public bool m_isNoUse = false;

	/// <summary>
	/// When false, SetUseStatus leaves m_isNoUse untouched.
	/// </summary>
	public bool m_isUseStateChange = true;

	/// <summary>
	/// Copied to the GUITexture every FixedUpdate, which is how FadeProcess's alpha changes become
	/// visible.
	/// </summary>
	public Color m_v4Color = new Color(0.5f,0.5f,0.5f,0.5f);
	/// <summary>
	/// Held in design-resolution pixels with y pointing down; Start and FixedUpdate convert it to
	/// viewport units.
	/// </summary>
	public Vector3 m_v3Position = new Vector3();
	public Vector3 m_v3Scale = new Vector3();
	public TOUCH_STATE m_eManualState = TOUCH_STATE.TS_NONE;
	private Vector3 m_v3PrevScale = new Vector3();
	private Vector3 m_v3TargetScale = new Vector3();
	/// <summary>
	/// The base position and scale are captured from the inspector values in Awake, so GetBaseScale
	/// returns the original size.
	/// </summary>
	private Vector3 m_v3BaseScale = new Vector3();
	private Vector3 m_v3PrevPosition = new Vector3();
	private Vector3 m_v3TargetPosition = new Vector3();
	private Vector3 m_v3BasePosition = new Vector3();
	private float m_fFadeTime;
	private float m_fPrevAlpha;
	private float m_fTargetAlpha;
	private float m_fTime;
	private float m_fDownTime;
	private GUITexture m_GUITexture;
	public TOUCH_STATE m_eState;
	public bool m_isSendMessage = true;
	public bool m_isStatic = false;
	public string m_szMessage = string.Empty;
	public string m_szMessageClicked = string.Empty;
	public string m_szMessageCancle = string.Empty;
	public GameObject m_szMessageTarget;


	/// <summary>
	/// Returns 1 when this z is less than or equal to the other's, so an ascending sort puts larger
	/// z first. For example, z 3 against z 1 gives -1, which places 3 ahead. It never returns 0,
	/// and obj must be a CUIBase.
	/// </summary>
	public int CompareTo (object obj)
	{
		CUIBase clsObj = obj as CUIBase;
		CUIBase clsOwn = base.gameObject.GetComponent< CUIBase > ();
		CUIBase clsObject = clsObj.gameObject.GetComponent< CUIBase > ();
		return ( clsOwn.m_v3Position.z <= clsObject.m_v3Position.z ) ? 1 : -1;
	}
	
	void Awake ()
	{
		m_fDownTime = 0.0f;
		m_eState = TOUCH_STATE.TS_NONE;
		m_eManualState = TOUCH_STATE.TS_NONE;
		
		m_GUITexture = this.GetComponent(typeof(GUITexture)) as GUITexture;
		
		SetButtonTexture (TEXTURE_STATE.normal);
		
		m_fPrevAlpha = 0;
		m_fTargetAlpha = 0;
		m_fFadeTime = 0;
		m_v3PrevPosition = new Vector3();
		m_v3TargetPosition = new Vector3();
		// Awake also forces m_isActive and m_isSendMessage back to true, whatever the inspector
		// holds.
		m_v3BasePosition = m_v3Position;
		m_v3PrevScale = new Vector3();
		m_v3TargetScale = new Vector3();
		m_v3BaseScale = m_v3Scale;
		m_fTime = 0;
		m_isActive = true;
		m_isSendMessage = true;
	}

	void Start ()
	{
		this.guiTexture.color = m_v4Color;
		// Maps to the viewport as x / SCREEN_WIDTH and 1 - y / SCREEN_HEIGHT, so y = 0 lands at
		// the top edge. Scale is divided the same way, and z passes through unchanged.
		this.transform.position = new Vector3 (m_v3Position.x / Define.SCREEN_WIDTH, 1.0f - (m_v3Position.y / Define.SCREEN_HEIGHT), m_v3Position.z);
		this.transform.localScale = new Vector3 (m_v3Scale.x / Define.SCREEN_WIDTH, m_v3Scale.y / Define.SCREEN_HEIGHT, m_v3Scale.z);
	}

	void FixedUpdate ()
	{
		this.guiTexture.color = m_v4Color;
		this.transform.position = new Vector3 (m_v3Position.x / Define.SCREEN_WIDTH, 1.0f - (m_v3Position.y / Define.SCREEN_HEIGHT), m_v3Position.z);
		this.transform.localScale = new Vector3 (m_v3Scale.x / Define.SCREEN_WIDTH, m_v3Scale.y / Define.SCREEN_HEIGHT, m_v3Scale.z);
		
		// Because Update skips unused and static buttons, their texture is chosen here instead.
		if (m_isNoUse) {
			SetButtonTexture (TEXTURE_STATE.nouse);
		} else if (m_isStatic) {
			switch (m_eManualState) {
			case TOUCH_STATE.TS_NONE:
			case TOUCH_STATE.TS_NORMAL:
			case TOUCH_STATE.TS_TEX0:
				SetButtonTexture (TEXTURE_STATE.normal);
				break;
			case TOUCH_STATE.TS_ON:
			case TOUCH_STATE.TS_TEX1:
				SetButtonTexture (TEXTURE_STATE.hover);
				break;
			case TOUCH_STATE.TS_DOWN:
			case TOUCH_STATE.TS_TEX2:
				SetButtonTexture (TEXTURE_STATE.armed);
				break;
			case TOUCH_STATE.TS_NOUSE:
			case TOUCH_STATE.TS_TEX3:
				SetButtonTexture (TEXTURE_STATE.nouse);
				break;
			default:
				break;
			}
		}
	}

	void Update ()
	{
		// Unused and static buttons never change touch state, so they send no messages.
		if (m_isNoUse || m_isStatic) 
			return;

		UIProcess ();

		switch (m_eState) {
		case TOUCH_STATE.TS_ON:
			SetButtonTexture (TEXTURE_STATE.hover);
			break;
		case TOUCH_STATE.TS_NONE:
			SetButtonTexture (TEXTURE_STATE.normal);
			break;
		case TOUCH_STATE.TS_DOWN:
			SetButtonTexture (TEXTURE_STATE.armed);
			break;
		case TOUCH_STATE.TS_NOUSE:
			SetButtonTexture (TEXTURE_STATE.nouse);
			// Returns before the manual override and EventProcess run.
			return;
		}
		
		// A manual state other than TS_NONE overrides the texture chosen above. TS_INACTIVE clears
		// m_isActive, and every other state sets it back to true.
		if (TOUCH_STATE.TS_NONE != m_eManualState) {
			m_isActive = true;
			if (TOUCH_STATE.TS_NORMAL == m_eManualState || TOUCH_STATE.TS_TEX0 == m_eManualState) {
				SetButtonTexture (TEXTURE_STATE.normal);
			} else if (TOUCH_STATE.TS_ON == m_eManualState || TOUCH_STATE.TS_TEX1 == m_eManualState) {
				SetButtonTexture (TEXTURE_STATE.hover);
			} else if (TOUCH_STATE.TS_DOWN == m_eManualState || TOUCH_STATE.TS_TEX2 == m_eManualState) {
				SetButtonTexture (TEXTURE_STATE.armed);
			} else if (TOUCH_STATE.TS_NOUSE == m_eManualState || TOUCH_STATE.TS_TEX3 == m_eManualState) {
				SetButtonTexture (TEXTURE_STATE.nouse);
			} else if (m_eManualState == TOUCH_STATE.TS_INACTIVE) {
				m_isActive = false;
			}
		} else {
			m_isActive = true;
		}
		
		EventProcess ();

	}

	public bool HitTest (Vector2 v2Pos)
	{
		if (m_GUITexture != null) {
			return m_GUITexture.HitTest (new Vector3 (v2Pos.x, v2Pos.y, 0));
		}

		return false;
	}

	public void SetButtonTexture (TEXTURE_STATE state)
	{
		if (m_Textures [state] != null) {
			m_GUITexture.texture = m_Textures [state];
		}
	}

	public void SetNormalTexture(Texture texNormal)
	{
		m_Textures.normal = texNormal;
	}
	
	/// <summary>
	/// Trace of a tap: on the first pressed pass, NONE becomes ON and then DOWN, so the clicked
	/// message goes out at once and again on every held pass. Releasing over the button turns DOWN
	/// into UP, which sends m_szMessage. On the next pass without a hit, UP or ON sends the cancel
	/// message if m_isSendMessage is set, and the state returns to NONE.
	/// </summary>
	private void UIProcess()
	{
		if (m_isHit) 
		{
			if (m_eState == TOUCH_STATE.TS_NONE) 
			{
				m_eState = TOUCH_STATE.TS_ON;
			}

			if (m_isDown) 
			{
				if (m_eState == TOUCH_STATE.TS_ON || m_eState == TOUCH_STATE.TS_DOWN) 
				{
					m_fDownTime += Time.deltaTime;
					m_eState = TOUCH_STATE.TS_DOWN;
				}
				else 
				{
					// Pressing again from TS_UP restarts at TS_ON and reaches TS_DOWN on the
					// following pass.
					m_fDownTime = 0.0f;
					m_eState = TOUCH_STATE.TS_ON;
				}
			}

			if (m_isUp) 
			{
				m_eState = (m_eState == TOUCH_STATE.TS_DOWN || m_eState == TOUCH_STATE.TS_DOWNED) ? TOUCH_STATE.TS_UP : TOUCH_STATE.TS_ON; 
			}
		} 
		else {
			if (m_eState == TOUCH_STATE.TS_UP || m_eState == TOUCH_STATE.TS_ON) {
				if (null != m_szMessageTarget && string.Empty != m_szMessageCancle && m_isSendMessage) {
					m_szMessageTarget.SendMessage (m_szMessageCancle, this);
				}
			}
			m_fDownTime = 0.0f;
			m_eState = TOUCH_STATE.TS_NONE;
		}

		// Clearing the flags means the next pass sees no hit unless CInputManager sets them again.
		m_isHit = false;
		m_isDown = false;
		m_isUp = false;
	}
	
	/// <summary>
	/// Only the cancel message checks m_isSendMessage; the clicked and release messages are sent
	/// whenever a target and a name are set.
	/// </summary>
	private void EventProcess()
	{
		switch (m_eState) 
		{
		case TOUCH_STATE.TS_ON:
			break;
		case TOUCH_STATE.TS_NONE:
			break;
		case TOUCH_STATE.TS_DOWN:
		case TOUCH_STATE.TS_DOWNED:
			if(null != m_szMessageTarget && string.Empty != m_szMessageClicked)
			{
				m_szMessageTarget.SendMessage(m_szMessageClicked, this);
			}	
			break;
		case TOUCH_STATE.TS_UP:
			if(null != m_szMessageTarget && string.Empty != m_szMessage)
			{
				m_szMessageTarget.SendMessage(m_szMessage, this);
			}	
			break;
		default:
			break;
		}
	}

	public void SetStatic (bool isStatic)
	{
		m_isStatic = isStatic;
	}

	public void SetColor (Color v4Color)
	{
		m_v4Color = v4Color;
		// Writes the color straight to the GUITexture instead of waiting for FixedUpdate.
		this.guiTexture.color = m_v4Color;
	}
	
	public void SetAlpha (float fAlpha)
	{
		m_v4Color.a = fAlpha;
		this.guiTexture.color = m_v4Color;
	}
		
	/// <summary>
	/// Fades alpha from 0 to 0.5. Stopping by name first keeps only one FadeProcess running.
	/// </summary>
	public void FadeIn (float fTime)
	{
		m_fPrevAlpha = 0;
		m_fTargetAlpha = 0.5f;
		m_fFadeTime = fTime;
		
		StopCoroutine ("FadeProcess");
		StartCoroutine ("FadeProcess");
	}
	
	public void FadeOut (float fTime)
	{
		m_fPrevAlpha = 0.5f;
		m_fTargetAlpha = 0;
		m_fFadeTime = fTime;

		StopCoroutine ("FadeProcess");
		StartCoroutine ("FadeProcess");		
	}
	
	/// <summary>
	/// The rate is the alpha change per second, so 0 to 0.5 over 0.5 s gives 1.0 per second. The
	/// final assignment removes any overshoot. With a time of zero the loop is skipped and alpha
	/// jumps to the target.
	/// </summary>
	IEnumerator FadeProcess ()
	{
		float fOffSet = m_fTargetAlpha - m_fPrevAlpha;
		fOffSet /= m_fFadeTime;
		m_v4Color.a = m_fPrevAlpha;
		
		while (0 < m_fFadeTime) 
		{
			float fTime = Time.deltaTime;
			m_v4Color.a += fOffSet * fTime; 
			m_fFadeTime -= fTime;
			yield return new WaitForEndOfFrame();
		}
		m_v4Color.a = m_fTargetAlpha;
	}

	public void SetPosition (Vector2 v2Pos)
	{
		m_v3Position.x = v2Pos.x; 
		m_v3Position.y = v2Pos.y;
	}
	
	public void SetPosition (Vector3 v3Pos)
	{
		m_v3Position = v3Pos;
	}
	
	public Vector3 GetBasePosition()
	{
		return m_v3BasePosition;
	}
	
	public Vector2 GetBasePosition2()
	{
		return new Vector2( m_v3BasePosition.x, m_v3BasePosition.y);
	}
	
	public void Move (Vector2 v2PrevPos, Vector2 v2TargetPos, float fTime) 
	{
		m_v3PrevPosition = new Vector3(v2PrevPos.x, v2PrevPos.y, m_v3Position.z);
		m_v3TargetPosition = new Vector3(v2TargetPos.x, v2TargetPos.y, m_v3Position.z);
		m_fTime = fTime;
		
		StopCoroutine ("MoveProcess");
		StartCoroutine ("MoveProcess");
	}
	
	/// <summary>
	/// Moves by v2MoveLen from the current position and keeps z.
	/// </summary>
	public void Move (Vector2 v2MoveLen, float fTime) 
	{
		m_v3PrevPosition = m_v3Position;
		m_v3TargetPosition = new Vector3(m_v3PrevPosition.x + v2MoveLen.x, m_v3PrevPosition.y + v2MoveLen.y, m_v3PrevPosition.z);
		m_fTime = fTime;
		
		StopCoroutine ("MoveProcess");
		StartCoroutine ("MoveProcess");
	}
	
	/// <summary>
	/// Interpolates by elapsed time over total time; Vector3.Lerp clamps at 1 and the last line
	/// lands exactly on the target. m_fTime is shared with ScaleProcess, so starting one animation
	/// changes the other's running duration.
	/// </summary>
	IEnumerator MoveProcess () 
	{
		m_v3Position = m_v3PrevPosition;
		float fTime = 0;
		while (m_fTime > fTime) 
		{
			fTime += Time.deltaTime;
			m_v3Position = Vector3.Lerp (m_v3PrevPosition, m_v3TargetPosition, (fTime / m_fTime));
			yield return new WaitForEndOfFrame();
		}
		m_v3Position = m_v3TargetPosition;
	}
	
	public void SetScale (Vector2 v2Scale)
	{
		m_v3Scale.x = v2Scale.x; 
		m_v3Scale.y = v2Scale.y;
	}
	
	public void SetScale (Vector3 v3Scale)
	{
		m_v3Scale = v3Scale;
	}
	
	/// <summary>
	/// The implicit conversion to Vector2 drops z.
	/// </summary>
	public Vector2 GetScale ()
	{
		return m_v3Scale;
	}
	
	public Vector3 GetBaseScale()
	{
		return m_v3BaseScale;
	}
	
	public Vector2 GetBaseScale2()
	{
		return new Vector2( m_v3BaseScale.x, m_v3BaseScale.y);
	}
	
	public void ScaleChange (Vector2 v2PrevScale, Vector2 v2TargetScale, float fTime) 
	{
		m_v3PrevScale = new Vector3(v2PrevScale.x, v2PrevScale.y, m_v3Scale.z);
		m_v3TargetScale = new Vector3(v2TargetScale.x, v2TargetScale.y, m_v3Scale.z);
		m_fTime = fTime;
		
		StopCoroutine ("ScaleProcess");
		StartCoroutine ("ScaleProcess");
	}

	IEnumerator ScaleProcess () 
	{
		m_v3Scale = m_v3PrevScale;
		float fTime = 0;
		while (m_fTime > fTime) 
		{
			fTime += Time.deltaTime;
			m_v3Scale = Vector3.Lerp (m_v3PrevScale, m_v3TargetScale, (fTime / m_fTime));
			yield return new WaitForEndOfFrame();
		}
		m_v3Scale = m_v3TargetScale;
	}

	public void SetUseStatus (bool isUse)
	{
		if (m_isUseStateChange) 
			m_isNoUse = !isUse;
	}

	/// <summary>
	/// Makes the button static, so input is ignored and FixedUpdate shows the texture for texState.
	/// </summary>
	public void SetTextureDisplay (TOUCH_STATE texState)
	{
		m_isStatic = true;
		m_eManualState = texState;
	}

	public void SetButtonManualState( TOUCH_STATE touchManualState )
	{
		m_eManualState = touchManualState;
	}

	public TOUCH_STATE GetButtonManualState()
	{
		return m_eManualState;
	}
	
	/// <summary>
	/// UIProcess can overwrite this on the next Update unless the button is static or unused.
	/// </summary>
	public void SetButtonState( TOUCH_STATE touchState )
	{
		m_eState = touchState;
	}
	
	public TOUCH_STATE GetButtonState()
	{
		return m_eState;
	}

	public void SetTexture (TEXTURE_STATE texState, Texture tex)
	{
		switch (texState) 
		{
		case TEXTURE_STATE.normal:
			m_Textures.normal = tex;
			break;
		case TEXTURE_STATE.hover:
			m_Textures.hover = tex;
			break;
		case TEXTURE_STATE.armed:
			m_Textures.armed = tex;
			break;
		case TEXTURE_STATE.nouse:
			m_Textures.nouse = tex;
			break;
		// all assigns the same texture to every slot.
		case TEXTURE_STATE.all:
			m_Textures.normal = tex;
			m_Textures.hover = tex;
			m_Textures.armed = tex;
			m_Textures.nouse = tex;
			break;
		}
	}
}
