/*
 * A Unity component that plays named clips on the object's legacy Animation. On each switch it
 * stops the previous sound object and plays a new one found by name. It can also queue a follow-up
 * clip, which FixedUpdate starts once the current clip ends. Speeds are set as an offset from 1,
 * and Pause saves one speed value that resume restores to every state.
 */
using System;
using UnityEngine;

public class ObjAnimation : MonoBehaviour
{
	public bool m_isDefaultAni		= false;
	public bool m_isDefalutLoop		= true;
	public float m_fDefaultAniSpeed = 0.0f;
	
	public string m_szCurAniName	= string.Empty;
	string m_szNextAniName			= string.Empty;
	bool m_isNextAniLoop			= false;

	string m_szCurSound				= string.Empty;
	
	bool m_isAniCommand				= false;
	float m_fPauseSpeed				= 1.0f;

	void Start()
	{
		m_szCurAniName		= string.Empty;
		m_szNextAniName		= string.Empty;
		m_isNextAniLoop		= false;

		m_szCurSound		= string.Empty;

		m_fPauseSpeed		= 1.0f;

		// "Move" starts looped, at 1 plus the configured offset.
		if(m_isDefaultAni)
		{
			Start("Move", string.Empty, true, string.Empty, false);

			SetAniSpeed(m_fDefaultAniSpeed);
		}
	}

	void FixedUpdate()
	{
		if(m_szNextAniName != string.Empty)
		{
			// The queued clip starts only after the current one stops, and then it runs at speed
			// 1.
			if(!animation.IsPlaying(m_szCurAniName))
			{
				Start(m_szNextAniName, string.Empty, m_isNextAniLoop, string.Empty, false);

				SetAniSpeed(0.0f);
			}
		}
	}
	
	/// <summary>
	/// 애니메이션 시작. (애니가 설정되지 않은 Obj까지 범용으로 사용할 수 있도록 한다.)
	/// </summary>
	public void Start(string szAniName, string szSoundName, bool isLoop, string szNextAniName, bool isNextAniLoop)
	{
		// The follow-up is replaced even when the requested clip is already current, so a repeat
		// call changes the queue without restarting anything.
		m_szNextAniName	= szNextAniName;
		m_isNextAniLoop	= isNextAniLoop;
		
		// Stop clears the current name, which lets the same clip start again.
		if(m_szCurAniName != szAniName)
		{
			//이전 사운드 멈추고
			if(m_szCurSound != string.Empty)
			{
				GameObject geCurSound = GameObject.Find(m_szCurSound);

				if(null != geCurSound && null != geCurSound.audio)
				{
					AudioSource geSoundSource = geCurSound.audio;
					geSoundSource.Stop();
				}
			}			

			m_szCurAniName = szAniName;
			m_szCurSound = szSoundName;
			
			//애니가 실행중이지 않을때만실행시킨다.
			if(!animation.IsPlaying(szAniName))
			{
				animation.Stop();
				if (m_szCurAniName != string.Empty)
				{
					try
					{
						animation[szAniName].wrapMode = isLoop == true ? WrapMode.Loop : WrapMode.Once;
						// Fades over a fifth of the clip length, e.g. 0.4 s for a 2 s clip.
						animation.CrossFade(szAniName,animation[szAniName].length/5);
						
						
						if(szSoundName != string.Empty)
						{
							GameObject TargetObj = GameObject.Find (szSoundName);
							if(TargetObj != null)
							{
								AudioSource AS = TargetObj.GetComponent<AudioSource> ();
								AS.loop = isLoop;
								AS.Play ();
							}
						}
					}

					catch(NullReferenceException e)
					{
						Define.LogError("animation[" + szAniName + "] is Null " + e.Message);
					}
				}
			}
		}
	}

	public bool IsPlaying()
	{
		return animation.isPlaying;
	}

	public bool IsPlaying(string strAniName)
	{
		return animation.IsPlaying(strAniName);
	}

	public void Stop()
	{
		animation.Stop();

		m_szCurAniName	= string.Empty;

		m_szCurSound	= string.Empty;
	}

	public void SetAniSpeed(float fAniSpeed)
	{
		foreach(AnimationState aniState in animation)
		{
        	// Speed is 1 plus the argument: 0 gives normal speed, 0.5 gives 1.5, and -1 freezes
        	// the clip.
        	aniState.speed = 1+fAniSpeed * 1f;
        }
    }
    
	public void Pause(bool isPause)
	{
		if(isPause)
		{
		    foreach(AnimationState aniState in animation)
			{
				// A second pause keeps the speed the first one saved.
				if(aniState.speed != 0.0f)
					m_fPauseSpeed = aniState.speed;
			}
			 
		    foreach(AnimationState aniState in animation)
			{
	        	aniState.speed = 0.0f;
         	}
		}
		
		else
		{
         	foreach(AnimationState aniState in animation)
			{
	        	// Every state resumes at the one saved speed, even if the states ran at different
	        	// speeds before the pause.
	        	aniState.speed = m_fPauseSpeed;
         	}
		}

	}
}
