/*
 * Sets the text and colour of the GUIText on this object and fades its alpha with a coroutine. The
 * coroutine edits m_v4Color, and FixedUpdate pushes that colour to the material.
 */
using UnityEngine;
using System.Collections;

// This Script must be attached on GUIText which will display on screen!!

public class CUIText : MonoBehaviour
{
	private GUIText m_gtText;
	private float m_fTargetAlpha;
	private float m_fPrevAlpha;
	private float m_fFadeTime;
	public Color m_v4Color = new Color (0.5f, 0.5f, 0.5f, 0.5f);

	// Use this for initialization
	void Awake ()
	{
		m_gtText = GetComponent (typeof(GUIText)) as GUIText;
		
		if (m_gtText)
			m_gtText.material.color = m_v4Color;
		
		m_fTargetAlpha = m_v4Color.a;
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		// Re-applies the colour on each fixed step, which is how the alpha changes made by
		// FadeProcess reach the screen.
		m_gtText.material.color = m_v4Color;
	}
	
	public void SetAlpha (float fAlpha)
	{
		m_v4Color.a = fAlpha;
		m_gtText.material.color = m_v4Color;
	}
	
	public void FadeIn (float fTime)
	{
		m_fPrevAlpha = 0.0f;
		m_fFadeTime = fTime;
		m_fTargetAlpha = 1.0f;
		
		// The fade is started by name so that StopCoroutine by name can cancel a fade that is
		// already running.
		StopCoroutine ("FadeProcess");
		StartCoroutine ("FadeProcess");
	}
	
	public void FadeOut (float fTime)
	{
		// Fade-out starts from the current alpha.
		m_fPrevAlpha = m_v4Color.a;
		m_fTargetAlpha = 0.0f;
		m_fFadeTime = fTime;
		
		StopCoroutine ("FadeProcess");
		StartCoroutine ("FadeProcess");
	}
	
	IEnumerator FadeProcess ()
	{
		// This is the alpha change per second: fading in over 0.5 seconds gives 2, so a 0.02
		// second frame adds 0.04.
		float fOffSet = m_fTargetAlpha - m_fPrevAlpha;
		fOffSet /= m_fFadeTime;
		m_v4Color.a = m_fPrevAlpha;
		
		while (m_fFadeTime > 0) {
			float fTime = Time.deltaTime;
			m_v4Color.a += (fOffSet * fTime);
			m_fFadeTime -= fTime;
			yield return new WaitForEndOfFrame ();
		}
		
		// Snaps to the target to remove any overshoot left by the last frame.
		m_v4Color.a = m_fTargetAlpha;
	}
	
	public void SetText (string strText)
	{
		m_gtText.text = strText;
	}
	
	public void SetText (string strText, Color v4Color)
	{
		m_gtText.text = strText;
		m_v4Color = v4Color;
		
		m_gtText.material.color = m_v4Color;
	}
}
