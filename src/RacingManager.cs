/*
 * Drives a second racer alongside the player. It forwards race start, pause and finish to
 * RacingControl, reports the result through NetManager, and can be posed from recorded replay
 * frames. Init must run first: until it sets m_isInit, FixedUpdate does nothing. After that, each
 * physics step reads GameManager's state and acts only when that state has just changed.
 * ReplayGameData shares m_eRacingGameState with that flow, so a finish applied from a replay is
 * not ended twice.
 */
using System;
using UnityEngine;

public class RacingManager : MonoBehaviour
{	
		public UnityEngine.GameObject m_objRacer;
		public Transform m_trsMove;
	
	public GameObject m_objMainChar;
	public EffectRender m_clsEffect;
	
	public RacingControl m_clsRacingControl;
	
	public bool			m_isSaveDevelop;
	public bool			m_isSaveUser;
	
	private GameManager				m_clsGameManager;
	private GAME_STATE				m_eMainGameState;
	/// <summary>
	/// The main state from the previous physics step. Comparing against it makes each handler run
	/// once per change, not on every step.
	/// </summary>
	private GAME_STATE				m_eOldMainGameState;
	/// <summary>
	/// The racer's own state, set by the start, pause and end methods and by replay frames. A
	/// FINISH here keeps RacingEnd from running a second time.
	/// </summary>
	private GAME_STATE				m_eRacingGameState;
	private bool					m_isInit;
	
	private int						m_nSelCourseID;

	/// <summary>
	/// m_isFootHit is re-armed by any replay frame without the hit bit, so a held hit counts once.
	/// m_fCountFootHit grows over the start phase to raise the start animation's speed.
	/// </summary>
	private bool					m_isFootHit;
	private float					m_fCountFootHit;
	private int						m_nRacingKind;
		public Material[] m_matBobsleigh;
		public GameObject m_objChar;

	public void Init(GameManager clsGameManager, int nSelCourseID)
	{
		Define.Log("Racing Init");
		m_clsGameManager	= clsGameManager;
		m_nSelCourseID		= nSelCourseID;
		
		m_clsRacingControl.Init(this, m_clsGameManager, m_nSelCourseID);
		
		m_isInit			= true;
		
		// Must be read before SetMatrial, which indexes m_matBobsleigh by it. The racer stays
		// hidden until RacingStart shows it.
		m_nRacingKind = CXMLManager.m_nRacingID;
		SetMatrial();
		Define.SetActiveRecursively(m_objRacer, false);
	}
	
	void FixedUpdate()
	{
		// Casting a Unity object to bool gives false when it is null or destroyed, so this also
		// stops once the game manager is gone.
		if(m_isInit == false || (bool)m_clsGameManager == false ) return;
				
		// With m_isSaveDevelop set, start, pause and finish are never handled; the state is still
		// kept, as the race's too, so neither the finish that ends the recording nor a later one,
		// such as the replay's end, is taken for a race's end.
		if(m_isSaveDevelop == true )
		{
			m_eOldMainGameState = m_eRacingGameState = m_clsGameManager.m_eGameState;
			return;
		}	
		
		m_eMainGameState = m_clsGameManager.m_eGameState;
		
		// For READY then PLAY, the old state READY differs, so RacingStart runs once; on the next
		// step the old state is PLAY and it does not repeat. Returning from PAUSE to PLAY starts
		// the race again.
		if( m_eOldMainGameState != m_eMainGameState && m_eMainGameState == GAME_STATE.PLAY )
		{
			RacingStart();
		}	
		
		if( m_eOldMainGameState != m_eMainGameState && m_eMainGameState == GAME_STATE.PAUSE )
		{
			RacingPause();
		}	
		
		if( m_eOldMainGameState != m_eMainGameState && m_eMainGameState == GAME_STATE.FINISH )
		{			
			Define.SetActiveRecursively(m_objRacer, false);
			
			// A FINISH replay frame may already have ended the race, in which case RacingEnd is
			// not called again.
			if( m_eRacingGameState != GAME_STATE.FINISH )
			{					
				RacingEnd(m_clsGameManager.m_isCourseSuccess);
			}			
		}
		
		m_eOldMainGameState = m_eMainGameState;
	}

	
	
	
	void RacingStart()
	{
		Define.Log("RacingStart");
		
		Define.SetActiveRecursively(m_objRacer, true);
	
		m_eRacingGameState = GAME_STATE.PLAY;		
		
		m_clsRacingControl.RacingStart();
	}

	
	void RacingEnd(bool isUserWin)
	{
		Define.Log("RacingEnd");
		m_eRacingGameState = GAME_STATE.FINISH;		
		
		m_clsRacingControl.RacingEnd();
		m_clsGameManager.SetShadowPos(-1.0f);
		
		if(isUserWin == true)
		{
			m_clsGameManager.RacingWin();
			
			// The coin amount comes from Define.GHOSTWIN_COIN, indexed by the current racing ID.
			int nPrice = Define.GHOSTWIN_COIN[CXMLManager.m_nRacingID];
				
			string strTmp = CXMLManager.GetOptionData().m_szLastInputName
						+ " Racing Win User = "
						+ CXMLManager.GetSelectBob() + " Ghost = "
						+ CXMLManager.m_nRacingID
						+ " Course = " + m_nSelCourseID;
			
			// The text is cut to at most 99 characters before it is sent.
			if( strTmp.Length > 99 ) strTmp = strTmp.Substring(0,99);
				
			// The first argument is 400 plus the store kind, e.g. 402 for kind 2. A win sends flag
			// 0 with the coin amount, while a loss sends flag 1 with amount 0.
			NetManager._PaidInfo(400+CXMLManager.m_nAppStoreKind, 0, nPrice, strTmp);
		}
		else
		{
			string strTmp = CXMLManager.GetOptionData().m_szLastInputName
						+ " Racing Loss User = "
						+ CXMLManager.GetSelectBob() + " Ghost = "
						+ CXMLManager.m_nRacingID
						+ " Course = " + m_nSelCourseID;
			
			if( strTmp.Length > 99 ) strTmp = strTmp.Substring(0,99);
			
			NetManager._PaidInfo(400+CXMLManager.m_nAppStoreKind, 1, 0, strTmp);
		}
	}
	
	
	void RacingPause()
	{
		Define.Log("RacingStart");
		
		// Only the racer state becomes PAUSE, not FINISH, so a later finish still runs RacingEnd.
		// The control is stopped through the same call used at the finish.
		m_eRacingGameState = GAME_STATE.PAUSE;		
		m_clsRacingControl.RacingEnd();
	}
	
	
	
	#region Replay
	/// <summary>
	/// Applies one recorded frame. A FINISH frame ends the race as a loss, so the loss report is
	/// also sent. Any other frame sets position, rotation, shadow, animation and effects from the
	/// frame.
	/// </summary>
	public void ReplayGameData(ReplayData csReplayData)
	{
		m_eRacingGameState = csReplayData.m_eGameState;
		
		if(m_eRacingGameState == GAME_STATE.FINISH)
		{
			RacingEnd(false);
		}
		else
		{
			m_trsMove.position			= csReplayData.m_v3ReplayPosition;
			m_trsMove.rotation			= csReplayData.m_rotReplayRotation;		
			m_clsGameManager.SetShadowPos(csReplayData.m_fDistance);
		
			var strAni =  csReplayData.m_strReplayAniName;
			
			if(csReplayData.m_eGameState == GAME_STATE.START)
			{
				// START frames restart "StartRun" on every frame, and each new foot hit raises its
				// speed.
				m_objMainChar.GetComponent<ObjAnimation>().Start("StartRun", string.Empty, true, string.Empty, false);						
				
				bool isFoot = (csReplayData.m_dwKeyInput & Define.ARROWINFO_HIT) == Define.ARROWINFO_HIT;
				
				if( isFoot == true )
				{
					if(m_isFootHit == true)
					{
						m_isFootHit = false;
						if(strAni != "StartIdle")
						{							
							// The speed is 0.5 plus a tenth of the count. With a count of 1.0 this
							// gives 0.6, and each hit then adds 0.5 to the count while each frame
							// not on "StartIdle" adds 0.05.
							m_objMainChar.GetComponent<ObjAnimation>().SetAniSpeed(0.5f + m_fCountFootHit/10.0f);						
							m_fCountFootHit += 0.5f;
						}
					}
				}
				else
				{
					m_isFootHit = true;
				}
				
				if(strAni != "StartIdle")
				{
					m_fCountFootHit += 0.05f;
				}		
				
			}
			else if(csReplayData.m_eGameState == GAME_STATE.PLAY)
			{
				// The recorded clip is started only if it is not already playing, then its speed
				// is set to 0.
				if( !m_objMainChar.GetComponent<ObjAnimation>().IsPlaying(csReplayData.m_strReplayAniName) )
				{				
					bool isLoop = true;
					// Clips whose names contain StartIdle or RideBob are started without looping;
					// every other clip loops.
					if(strAni.Contains("StartIdle") || strAni.Contains("RideBob")) isLoop = false;					
					m_objMainChar.GetComponent<ObjAnimation>().Start(csReplayData.m_strReplayAniName, string.Empty, isLoop, string.Empty, false);
					
					
					m_objMainChar.GetComponent<ObjAnimation>().SetAniSpeed(0.0f);
				}
			}
			else
			{
				m_objMainChar.GetComponent<ObjAnimation>().Start(csReplayData.m_strReplayAniName, string.Empty, true, string.Empty, false);
				
				m_objMainChar.GetComponent<ObjAnimation>().SetAniSpeed(0.0f);				
			}
			
			// Effects are switched from the frame's recorded effect bits.
			m_clsEffect.ManualEffect(csReplayData.m_dwEffecOn, false);
		}
	}	
	#endregion	

	/// <summary>
	/// Puts the m_matBobsleigh entry chosen by m_nRacingKind into all five material slots of
	/// m_objRacer and of m_objChar. For example, kind 2 with four materials gives five copies of
	/// m_matBobsleigh[2]. Nothing changes when the kind has no entry or is 5 or more.
	/// </summary>
	private void SetMatrial()
	{		       
		if(m_objRacer != null
		   && m_matBobsleigh.Length > m_nRacingKind
		   && m_nRacingKind < 5)
        {
			Material[] mats = new Material[5];
			mats[0] = m_matBobsleigh[m_nRacingKind];
            mats[1] = m_matBobsleigh[m_nRacingKind];
            mats[2] = m_matBobsleigh[m_nRacingKind];
            mats[3] = m_matBobsleigh[m_nRacingKind];
            mats[4] = m_matBobsleigh[m_nRacingKind];
			m_objRacer.renderer.sharedMaterials = mats;
		}
		if(m_objChar != null
		   && m_matBobsleigh.Length > m_nRacingKind
		   && m_nRacingKind < 5)
        {
			Material[] mats = new Material[5];
			mats[0] = m_matBobsleigh[m_nRacingKind];
            mats[1] = m_matBobsleigh[m_nRacingKind];
            mats[2] = m_matBobsleigh[m_nRacingKind];
            mats[3] = m_matBobsleigh[m_nRacingKind];
            mats[4] = m_matBobsleigh[m_nRacingKind];
			m_objChar.renderer.sharedMaterials = mats;
		}
	}
}
