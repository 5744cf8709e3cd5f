/*
 * Drives a vehicle's visual and sound feedback: crash particles, runner trails, finish, star,
 * sudden-stop and mountain effects, plus the speed penalties and finish calls they cause. Trigger
 * events turn renderers on through TriggerOn and off through TriggerOff. CrashProcess reads those
 * enabled flags into a bitmask, slows the rigidbody, tracks flight time, sets gravity and drives
 * the looping sounds, then clears the crash flags so triggers must raise them again. During
 * playback, ManualEffect sets renderers from a recorded mask, while SoundManualEffect and
 * ReplaySoundEffect drive sounds with a fixed step. LateUpdate shuts effects and loops off once
 * the run finishes or speed falls below 10.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectControl : MonoBehaviour
{
	public GameManager m_clsGameManager;

	public Rigidbody m_Rigidbody;

	public TrailRenderer m_trailLeft;

	public TrailRenderer m_trailRight;

	public ParticleRenderer m_partCenterRearLeft;

	public ParticleRenderer m_partCenterRearRight;

	public ParticleRenderer m_partLeftCrash;

	public ParticleRenderer m_partRightCrash;

	public ParticleRenderer m_partTopCrash;

	public ParticleRenderer m_partFinishCrash;

	public ParticleRenderer[] m_partStarEffect;

	public ParticleRenderer m_partFrontLeft;

	public ParticleRenderer m_partFrontRight;

	public ParticleRenderer m_partSuddenEffect;

	public ParticleRenderer m_partMountainCrash;

	public GameObject m_objSuddenEffect;

	/// <summary>
	/// Original parent of m_objSuddenEffect, saved while the effect is detached so
	/// DestroySuddenEffect can reattach it.
	/// </summary>
	private Transform m_trsSuddenParent;

	/// <summary>
	/// Star slot chosen by StarEffect and read by StarProcess; only values below 3 touch a
	/// renderer.
	/// </summary>
	private int m_nStarIndex;

	/// <summary>
	/// Looked up in Start and may stay null; every sound call checks it first.
	/// </summary>
	private CSoundManager m_csSoundManager;

	/// <summary>
	/// Seconds spent with neither runner trail on; more than 7.5 during play ends the run.
	/// </summary>
	private float m_fFlyTime;

	/// <summary>
	/// Countdown to the next wind sound, reset to a random 2–4 seconds each time it fires.
	/// </summary>
	private float m_fWindTime;

	/// <summary>
	/// Countdown to the next refresh of the run loop's volume.
	/// </summary>
	private float m_fRunVolumnTime;

	private COptionData m_clsOption;

	/// <summary>
	/// Time.time of the last vibration; keeps vibrations at least 0.4 seconds apart.
	/// </summary>
	private float m_fVibratorTime;

	/// <summary>
	/// Set while a side crash loop is treated as playing, so that loop is stopped once when
	/// crashing ends.
	/// </summary>
	private bool m_isSideCrash;

	private bool m_isTopCrash;

	/// <summary>
	/// Effect bitmask rebuilt by CrashProcess from the renderers' enabled state and handed out by
	/// GetEffectInfo.
	/// </summary>
	private uint m_dwEffectOn;
	
	void Start()
	{
		// Finds the sound manager by object name; if it is absent, the component runs without
		// sound.
		if (GameObject.Find("SoundManager"))
		{
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
		}
	}

	/// <summary>
	/// Turns off the crash, trail, rear, finish, sudden and mountain renderers and zeroes the
	/// timers. CrashProcess reads m_clsOption when it vibrates, so this must run first.
	/// </summary>
	public void Init(int nSelCourse)
	{
		m_clsOption = CXMLManager.GetOptionData();
		m_partLeftCrash.enabled = false;
		m_partRightCrash.enabled = false;
		m_partTopCrash.enabled = false;
		m_trailLeft.enabled = false;
		m_trailRight.enabled = false;
		m_partFinishCrash.enabled = false;
		m_partCenterRearLeft.enabled = false;
		m_partCenterRearRight.enabled = false;
		m_partSuddenEffect.enabled = false;
		m_partMountainCrash.enabled = false;
		m_fFlyTime = 0f;
		m_fWindTime = 0f;
		m_fRunVolumnTime = 0f;
		m_isSideCrash = false;
		m_isTopCrash = false;
	}
/// <summary>
/// Runs one step of crash handling and returns the effect mask. Example: a top crash at speed 50
/// outside replay uses factor 0.03, so velocity loses 50 × 0.03 = 1.5 along its own direction and
/// drops to 48.5. Below speed 20 the same crash also calls Finish(false). If the game is already in
/// FINISH, the method returns 0 at once and leaves the crash flags set.
/// </summary>
public uint CrashProcess(float fDeltaTime)
{
    float fSpeed = m_Rigidbody.velocity.magnitude;
    float fSlowFactor = 0f;
    // The mask is rebuilt each call from whichever renderers are enabled now, before the crash
    // flags are cleared below.
    m_dwEffectOn = Define.EFFECTINFO_NONE;
    m_dwEffectOn |= ((!m_partLeftCrash.enabled) ? Define.EFFECTINFO_NONE : Define.EFFECTINFO_LEFT);
    m_dwEffectOn |= ((!m_partRightCrash.enabled) ? Define.EFFECTINFO_NONE : Define.EFFECTINFO_RIGHT);
    m_dwEffectOn |= ((!m_partTopCrash.enabled) ? Define.EFFECTINFO_NONE : Define.EFFECTINFO_TOP);
    m_dwEffectOn |= ((!m_trailLeft.enabled) ? Define.EFFECTINFO_NONE : Define.EFFECTINFO_LEFTTRAIL);
    m_dwEffectOn |= ((!m_trailRight.enabled) ? Define.EFFECTINFO_NONE : Define.EFFECTINFO_RIGHTTRAIL);
    m_dwEffectOn |= ((!m_partFinishCrash.enabled) ? Define.EFFECTINFO_NONE : Define.EFFECTINFO_FINISH);
    m_dwEffectOn |= ((!m_partCenterRearLeft.enabled) ? Define.EFFECTINFO_NONE : Define.EFFECTINFO_REARLEFT);
    m_dwEffectOn |= ((!m_partCenterRearRight.enabled) ? Define.EFFECTINFO_NONE : Define.EFFECTINFO_REARRIGHT);
    if (m_partLeftCrash.enabled || m_partRightCrash.enabled || m_partTopCrash.enabled)
    {
        // A left hit requests REDUCESPEED_RIGHT and a right hit REDUCESPEED_LEFT; if both are on,
        // only the left branch runs.
        if (m_partLeftCrash.enabled || m_partRightCrash.enabled)
        {
            fSlowFactor = 0.005f;
            if (m_partLeftCrash.enabled)
            {
                m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_RIGHT);
            }
            else
            {
                m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_LEFT);
            }
        }
        // Checked after the side case, so the top factor of 0.03 replaces the side factor of 0.005
        // when both are on.
        if (m_partTopCrash.enabled)
        {
            fSlowFactor = 0.03f;
            if (fSpeed < 20f)
            {
                if (m_clsGameManager.m_eGameState == GAME_STATE.FINISH)
                {
                    return 0u;
                }
                m_clsGameManager.Finish(false);
            }
            m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_TOP);
        }
    }
    else
    {
        // No crash this step, so REDUCESPEED_NONE is requested.
        m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_NONE);
    }
    // A nonzero factor means a crash slowed the vehicle this step.
    if (Math.Abs(fSlowFactor) > 1E-05f)
    {
        // Vibrates for 400 only outside the editor, only with vibrate mode 0, and at most once per
        // 0.4 seconds.
        if (!Application.isEditor && m_clsOption.m_nVibrateMode == 0 && Time.time - m_fVibratorTime > 0.4f)
        {
            AndroidManager.SetTimeVibrator(400);
            m_fVibratorTime = Time.time;
        }
        // In replay the velocity is left untouched.
        if (m_clsGameManager.m_eGameState != GAME_STATE.REPLAY)
        {
            // Subtracting normalized × speed × factor scales velocity by (1 − factor) and keeps
            // its direction.
            m_Rigidbody.velocity -= m_Rigidbody.velocity.normalized * fSpeed * fSlowFactor;
            m_clsGameManager.SetCrashAction(true);
        }
    }
    else
    {
        m_clsGameManager.SetCrashAction(false);
    }
    // Crash flags are cleared on every call, so a crash lasts only while triggers keep enabling it
    // again, for example through OnTriggerStay.
    m_partLeftCrash.enabled = false;
    m_partRightCrash.enabled = false;
    m_partTopCrash.enabled = false;
    if (m_clsGameManager.m_eGameState == GAME_STATE.PLAY)
    {
        // Either trail being on resets the airborne timer.
        if (IsLandSkate())
        {
            m_fFlyTime = 0f;
        }
        else
        {
            m_fFlyTime += fDeltaTime;
            if (m_fFlyTime > 7.5f && m_clsGameManager.m_eGameState == GAME_STATE.PLAY)
            {
                m_clsGameManager.Finish(false);
            }
        }
        // A crash that happens while a runner trail is on counts as a runner crash.
        bool isSkateCrash = Math.Abs(fSlowFactor) > 1E-05f && ((m_dwEffectOn & Define.EFFECTINFO_RIGHTTRAIL) == Define.EFFECTINFO_RIGHTTRAIL || (m_dwEffectOn & Define.EFFECTINFO_LEFTTRAIL) == Define.EFFECTINFO_LEFTTRAIL);
        // Gravity is switched on for a runner crash, or whenever the two trails are not both on.
        // It is off only with both trails on and no runner crash.
        if (isSkateCrash || !IsAllLandSkate())
        {
            m_clsGameManager.SetGravity(true);
        }
        else
        {
            m_clsGameManager.SetGravity(false);
        }
        // Volume rises with speed and has no cap: speed 60 gives 0.1 + 60/150 = 0.5, and speed 150
        // gives 1.1.
        float fVolume = 0.1f + fSpeed / 150f;
        m_fRunVolumnTime -= fDeltaTime;
        // While a trail is on, the run loop is refreshed at random 4–7 second intervals. Otherwise
        // the loop stops and the countdown is zeroed, so it plays again on the next call after
        // touching down.
        if (IsLandSkate())
        {
            if (m_fRunVolumnTime < 0f)
            {
                if (m_csSoundManager)
                {
                    m_csSoundManager.PlayLoopSoundVolumn(Define.SOUND_BOBRUN, fVolume);
                }
                m_fRunVolumnTime = UnityEngine.Random.Range(4f, 7f);
            }
        }
        else
        {
            if (m_csSoundManager)
            {
                m_csSoundManager.StopLoopSound(Define.SOUND_BOBRUN);
            }
            m_fRunVolumnTime = 0f;
        }
        // Plays one sound from the WIND1–WIND3 group every 2–4 seconds at the same volume.
        m_fWindTime -= fDeltaTime;
        if (m_csSoundManager && m_fWindTime < 0f)
        {
            if (m_csSoundManager)
            {
                m_csSoundManager.PlaySoundGroupVolumn(Define.SOUND_WIND1, Define.SOUND_WIND3, fVolume);
            }
            m_fWindTime = UnityEngine.Random.Range(2f, 4f);
        }
        // Once nothing slows the vehicle, the matching loop is stopped. The side loop is checked
        // first, so if both flags are set, the top loop waits for a later call.
        if (Math.Abs(fSlowFactor) <= 1E-05f)
        {
            if (m_isSideCrash)
            {
                if (m_csSoundManager)
                {
                    m_csSoundManager.StopLoopSound(Define.SOUND_BOBSIDECRASH);
                }
                m_isSideCrash = false;
            }
            else if (m_isTopCrash)
            {
                if (m_csSoundManager)
                {
                    m_csSoundManager.StopLoopSound(Define.SOUND_BOBCRASH);
                }
                m_isTopCrash = false;
            }
        }
    }
    // Returns the mask captured before the crash flags were cleared.
    return m_dwEffectOn;
}


	/// <summary>
	/// Replay, tutorial and review states are left alone so recorded masks keep control. Otherwise,
	/// after finishing or below speed 10, the crash, trail and rear effects and the three loop
	/// sounds are shut off.
	/// </summary>
	private void LateUpdate()
	{
		if (m_clsGameManager.m_eGameState == GAME_STATE.REPLAY || m_clsGameManager.m_eGameState == GAME_STATE.TUTORIAL || m_clsGameManager.m_eGameState == GAME_STATE.REVIEW)
		{
		}
		else if (m_clsGameManager.m_eGameState == GAME_STATE.FINISH || m_Rigidbody.velocity.magnitude < 10f)
		{
			m_partLeftCrash.enabled = false;
			m_partRightCrash.enabled = false;
			m_partTopCrash.enabled = false;
			m_trailLeft.enabled = false;
			m_trailRight.enabled = false;
			m_partCenterRearLeft.enabled = false;
			m_partCenterRearRight.enabled = false;
			if (m_csSoundManager)
			{
				m_csSoundManager.StopLoopSound(Define.SOUND_BOBSIDECRASH);
				m_csSoundManager.StopLoopSound(Define.SOUND_BOBCRASH);
				m_csSoundManager.StopLoopSound(Define.SOUND_BOBRUN);
			}
		}
	}

	/// <summary>
	/// Ignored below speed 10 or after finishing. The trigger object's name selects the effect by
	/// substring, tested in the order shown, so only the first match applies.
	/// </summary>
	public void TriggerOn(string strTriggerName)
	{
		if (!(m_Rigidbody.velocity.magnitude < 10f) && m_clsGameManager.m_eGameState != GAME_STATE.FINISH)
		{
			if (strTriggerName.Contains("LeftCrash"))
			{
				m_partLeftCrash.enabled = true;
				if (null != m_csSoundManager)
				{
					m_csSoundManager.PlayLoopSound(Define.SOUND_BOBSIDECRASH);
				}
				m_isSideCrash = true;
			}
			else if (strTriggerName.Contains("RightCrash"))
			{
				m_partRightCrash.enabled = true;
				if (null != m_csSoundManager)
				{
					m_csSoundManager.PlayLoopSound(Define.SOUND_BOBSIDECRASH);
				}
				m_isSideCrash = true;
			}
			else if (strTriggerName.Contains("TopCrash"))
			{
				m_partTopCrash.enabled = true;
				if (null != m_csSoundManager)
				{
					m_csSoundManager.PlayLoopSound(Define.SOUND_BOBCRASH);
				}
                // A top crash also reports the vehicle as upside down to the game manager.
                m_clsGameManager.SetUpsideDown(true);
                m_isTopCrash = true;
			}
			else if (strTriggerName.Contains("LeftSkateTrail"))
			{
				m_trailLeft.enabled = true;
			}
			else if (strTriggerName.Contains("RightSkateTrail"))
			{
				m_trailRight.enabled = true;
			}
		}
	}

	/// <summary>
	/// Has no speed or state check, so effects can always be switched off; name matching mirrors
	/// TriggerOn.
	/// </summary>
	public void TriggerOff(string strTriggerName)
	{
		if (strTriggerName.Contains("LeftCrash"))
		{
			m_partLeftCrash.enabled = false;
			if (null != m_csSoundManager)
			{
				m_csSoundManager.StopLoopSound(Define.SOUND_BOBSIDECRASH);
			}
			m_isSideCrash = false;
		}
		else if (strTriggerName.Contains("RightCrash"))
		{
			m_partRightCrash.enabled = false;
			if (null != m_csSoundManager)
			{
				m_csSoundManager.StopLoopSound(Define.SOUND_BOBSIDECRASH);
			}
			m_isSideCrash = false;
		}
		else if (strTriggerName.Contains("TopCrash"))
		{
            m_partTopCrash.enabled = false;
            if (null != m_csSoundManager)
            {
				m_csSoundManager.StopLoopSound(Define.SOUND_BOBCRASH);
            }
            m_clsGameManager.SetUpsideDown(false);
            m_isTopCrash = false;
        }
        else if (strTriggerName.Contains("LeftSkateTrail"))
        {
            m_trailLeft.enabled = false;
        }
        else if (strTriggerName.Contains("RightSkateTrail"))
        {
            m_trailRight.enabled = false;
        }
    }

    /// <summary>
    /// The finish burst is skipped while a top crash is showing; isSound only decides whether the
    /// break sound plays.
    /// </summary>
    public void FinishOn(bool isSound)
    {
        if (!m_partTopCrash.enabled)
        {
            m_partFinishCrash.enabled = true;
            if (m_csSoundManager && isSound)
            {
                m_csSoundManager.PlaySound(Define.SOUND_FINISHBREAK);
            }
        }
    }

    /// <summary>
    /// Ends the finish burst and stops its sound.
    /// </summary>
    public void FinishOff()
    {
        m_partFinishCrash.enabled = false;
        if (m_csSoundManager)
        {
            m_csSoundManager.StopSound(Define.SOUND_FINISHBREAK);
        }
    }

    /// <summary>
    /// Restarting by name stops any running StarProcess first, so the 1.5-second timer starts over
    /// for the new index.
    /// </summary>
    public void StarEffect(int nIndex)
    {
        m_nStarIndex = nIndex;
        StopCoroutine("StarProcess");
        StartCoroutine("StarProcess");
    }

    /// <summary>
    /// Shows the chosen star particle for 1.5 seconds plus one end-of-frame wait, then hides it; an
    /// index of 3 or more only waits.
    /// </summary>
    private IEnumerator StarProcess()
    {
        if (m_nStarIndex < 3)
        {
            m_partStarEffect[m_nStarIndex].enabled = true;
        }
        yield return new WaitForSeconds(1.5f);
        yield return new WaitForEndOfFrame();
        if (m_nStarIndex < 3)
        {
            m_partStarEffect[m_nStarIndex].enabled = false;
        }
    }

    /// <summary>
    /// Each rear particle copies the state of the trail on its side; switching off clears both.
    /// </summary>
    public void BreakEffect(bool isOn)
    {
        if (isOn)
        {
            m_partCenterRearLeft.enabled = m_trailLeft.enabled;
            m_partCenterRearRight.enabled = m_trailRight.enabled;
        }
        else
        {
            m_partCenterRearLeft.enabled = false;
            m_partCenterRearRight.enabled = false;
        }
    }

    public bool IsTopCrash()
    {
        return m_partTopCrash.enabled;
    }

    public bool IsCrash()
    {
        return m_partTopCrash.enabled || m_partLeftCrash.enabled || m_partRightCrash.enabled;
    }

    /// <summary>
    /// True when at least one trail is on; CrashProcess uses this as its ground test for flight
    /// time and the run sound.
    /// </summary>
    public bool IsLandSkate()
    {
        return m_trailLeft.enabled || m_trailRight.enabled;
    }

    /// <summary>
    /// True only with both trails on; CrashProcess uses this to decide gravity.
    /// </summary>
    public bool IsAllLandSkate()
    {
        return m_trailLeft.enabled && m_trailRight.enabled;
    }

    /// <summary>
    /// Returns the last mask and resets it to EFFECTINFO_NONE, so a second read before the next
    /// CrashProcess returns EFFECTINFO_NONE.
    /// </summary>
    public uint GetEffectInfo()
    {
        uint dwEffectOn = m_dwEffectOn;
        m_dwEffectOn = Define.EFFECTINFO_NONE;
        return dwEffectOn;
    }

    /// <summary>
    /// Applies a recorded mask. Either side's crash bit sets m_isSideCrash. Front particles show
    /// only when isNearFollow is true.
    /// </summary>
    public void ManualEffect(uint dwEffecInfo, bool isNearFollow)
    {
        // Crash renderers start off, so the mask alone decides them.
        m_partLeftCrash.enabled = false;
        m_partRightCrash.enabled = false;
        m_partTopCrash.enabled = false;
        if ((dwEffecInfo & Define.EFFECTINFO_LEFT) == Define.EFFECTINFO_LEFT)
        {
            m_partLeftCrash.enabled = true;
            m_isSideCrash = true;
            // In tutorial and review, the left bit requests REDUCESPEED_RIGHT; elsewhere it
            // requests REDUCESPEED_LEFT. The right bit below maps the other way round.
            if (m_clsGameManager.m_eGameState == GAME_STATE.TUTORIAL || m_clsGameManager.m_eGameState == GAME_STATE.REVIEW)
            {
                m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_RIGHT);
            }
            else
            {
                m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_LEFT);
            }
        }
        else
        {
            m_isSideCrash = false;
        }
        if ((dwEffecInfo & Define.EFFECTINFO_RIGHT) == Define.EFFECTINFO_RIGHT)
        {
            m_partRightCrash.enabled = true;
            m_isSideCrash = true;
            if (m_clsGameManager.m_eGameState == GAME_STATE.TUTORIAL || m_clsGameManager.m_eGameState == GAME_STATE.REVIEW)
            {
                m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_LEFT);
            }
            else
            {
                m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_RIGHT);
            }
        }
        else if ((dwEffecInfo & Define.EFFECTINFO_LEFT) != Define.EFFECTINFO_LEFT)
        {
            m_isSideCrash = false;
        }
        // When side and top bits are both set, the top speed request is made last.
        if ((dwEffecInfo & Define.EFFECTINFO_TOP) == Define.EFFECTINFO_TOP)
        {
            m_partTopCrash.enabled = true;
            m_isTopCrash = true;
            m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_TOP);
        }
        else
        {
            m_isTopCrash = false;
        }
        // Front particles follow their trail but show only when isNearFollow is true.
        if ((dwEffecInfo & Define.EFFECTINFO_LEFTTRAIL) == Define.EFFECTINFO_LEFTTRAIL)
        {
            m_trailLeft.enabled = true;
            m_partFrontLeft.enabled = isNearFollow;
        }
        else
        {
            m_trailLeft.enabled = false;
            m_partFrontLeft.enabled = false;
        }
        if ((dwEffecInfo & Define.EFFECTINFO_RIGHTTRAIL) == Define.EFFECTINFO_RIGHTTRAIL)
        {
            m_trailRight.enabled = true;
            m_partFrontRight.enabled = isNearFollow;
        }
        else
        {
            m_trailRight.enabled = false;
            m_partFrontRight.enabled = false;
        }
        if ((dwEffecInfo & Define.EFFECTINFO_FINISH) == Define.EFFECTINFO_FINISH)
        {
            m_partFinishCrash.enabled = true;
        }
        else
        {
            m_partFinishCrash.enabled = false;
        }
        if ((dwEffecInfo & Define.EFFECTINFO_REARLEFT) == Define.EFFECTINFO_REARLEFT)
        {
            m_partCenterRearLeft.enabled = true;
        }
        else
        {
            m_partCenterRearLeft.enabled = false;
        }
        if ((dwEffecInfo & Define.EFFECTINFO_REARRIGHT) == Define.EFFECTINFO_REARRIGHT)
        {
            m_partCenterRearRight.enabled = true;
        }
        else
        {
            m_partCenterRearRight.enabled = false;
        }
    }

    /// <summary>
    /// Plays crash, run and wind sounds from a recorded mask, advancing timers by a fixed 0.02
    /// seconds per call as if called 50 times a second. It stops crash loops through m_isSideCrash
    /// and m_isTopCrash, but never sets those flags itself.
    /// </summary>
    public void SoundManualEffect(float fSpeed, uint dwEffecInfo)
    {
        bool isCrash = false;
        // Any side or top bit counts as a crash; a side bit selects the side loop, otherwise the
        // top loop plays.
        if ((dwEffecInfo & Define.EFFECTINFO_LEFT) == Define.EFFECTINFO_LEFT || (dwEffecInfo & Define.EFFECTINFO_RIGHT) == Define.EFFECTINFO_RIGHT || (dwEffecInfo & Define.EFFECTINFO_TOP) == Define.EFFECTINFO_TOP)
        {
            isCrash = true;
            if ((dwEffecInfo & Define.EFFECTINFO_RIGHT) == Define.EFFECTINFO_RIGHT || (dwEffecInfo & Define.EFFECTINFO_LEFT) == Define.EFFECTINFO_LEFT)
            {
                if (null != m_csSoundManager)
                {
                    m_csSoundManager.PlayLoopSound(Define.SOUND_BOBSIDECRASH);
                }
            }
            else if (null != m_csSoundManager)
            {
                m_csSoundManager.PlayLoopSound(Define.SOUND_BOBCRASH);
            }
        }
        float fDeltaTime = 0.02f;
        float fVolume = 0.1f + fSpeed / 150f;
        m_fRunVolumnTime -= fDeltaTime;
        if (IsLandSkate())
        {
            if (m_fRunVolumnTime < 0f)
            {
                if (null != m_csSoundManager)
                {
                    m_csSoundManager.PlayLoopSoundVolumn(Define.SOUND_BOBRUN, fVolume);
                }
                m_fRunVolumnTime = UnityEngine.Random.Range(4f, 7f);
            }
        }
        else
        {
            if (null != m_csSoundManager)
            {
                m_csSoundManager.StopLoopSound(Define.SOUND_BOBRUN);
            }
            m_fRunVolumnTime = 0f;
        }
        if (!isCrash)
        {
            if (m_isSideCrash)
            {
                if (null != m_csSoundManager)
                {
                    m_csSoundManager.StopLoopSound(Define.SOUND_BOBSIDECRASH);
                }
                m_isSideCrash = false;
            }
            else if (m_isTopCrash)
            {
                if (null != m_csSoundManager)
                {
                    m_csSoundManager.StopLoopSound(Define.SOUND_BOBCRASH);
                }
                m_isTopCrash = false;
            }
            // With no crash bit, the speed penalty is lifted.
            m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_NONE);
        }
        m_fWindTime -= fDeltaTime;
        if (m_fWindTime < 0f)
        {
            if (null != m_csSoundManager)
            {
                m_csSoundManager.PlaySoundGroupVolumn(Define.SOUND_WIND1, Define.SOUND_WIND3, fVolume);
            }
            m_fWindTime = UnityEngine.Random.Range(2f, 4f);
        }
    }

    /// <summary>
    /// Replay sound with a camera-distance term. Example: speed 300 and distance 150 give 0.1 +
    /// 300/1500 + (300 − 150)/300 × 0.8 = 0.1 + 0.2 + 0.4 = 0.7. Distances over 300 count as 300
    /// and add nothing.
    /// </summary>
    public void ReplaySoundEffect(float fSpeed, float fCamDistance, uint dwEffecInfo)
    {
        float fDeltaTime = 0.02f;
        fCamDistance = ((fCamDistance > 300f) ? 300f : fCamDistance);
        float fDistanceVolume = (300f - fCamDistance) / 300f * 0.8f;
        float fVolume = 0.1f + fSpeed / 1500f + fDistanceVolume;
        bool isCrash = false;
        if ((dwEffecInfo & Define.EFFECTINFO_LEFT) == Define.EFFECTINFO_LEFT || (dwEffecInfo & Define.EFFECTINFO_RIGHT) == Define.EFFECTINFO_RIGHT || (dwEffecInfo & Define.EFFECTINFO_TOP) == Define.EFFECTINFO_TOP)
        {
            isCrash = true;
            if ((dwEffecInfo & Define.EFFECTINFO_RIGHT) == Define.EFFECTINFO_RIGHT || (dwEffecInfo & Define.EFFECTINFO_LEFT) == Define.EFFECTINFO_LEFT)
            {
                if (null != m_csSoundManager)
                {
                    m_csSoundManager.PlayLoopSoundVolumn(Define.SOUND_BOBSIDECRASH, fVolume);
                }
            }
            else if (null != m_csSoundManager)
            {
                m_csSoundManager.PlayLoopSoundVolumn(Define.SOUND_BOBCRASH, fVolume);
            }
        }
        m_fRunVolumnTime -= fDeltaTime;
        if (IsLandSkate())
        {
            if (m_fRunVolumnTime < 0f)
            {
                if (null != m_csSoundManager)
                {
                    m_csSoundManager.PlayLoopSoundVolumn(Define.SOUND_BOBRUN, fVolume);
                }
                // Here the run loop is refreshed every 0.1–0.2 seconds, far more often than in
                // live play.
                m_fRunVolumnTime = UnityEngine.Random.Range(0.1f, 0.2f);
            }
        }
        else
        {
            if (null != m_csSoundManager)
            {
                m_csSoundManager.StopLoopSound(Define.SOUND_BOBRUN);
            }
            m_fRunVolumnTime = 0f;
        }
        if (!isCrash)
        {
            if (m_isSideCrash)
            {
                if (null != m_csSoundManager)
                {
                    m_csSoundManager.StopLoopSound(Define.SOUND_BOBSIDECRASH);
                }
                m_isSideCrash = false;
            }
            else if (m_isTopCrash)
            {
                if (null != m_csSoundManager)
                {
                    m_csSoundManager.StopLoopSound(Define.SOUND_BOBCRASH);
                }
                m_isTopCrash = false;
            }
            m_clsGameManager.ReduceSpeed(Define.REDUCESPEED_NONE);
        }
        m_fWindTime -= fDeltaTime;
        if (m_fWindTime < 0f)
        {
            if (null != m_csSoundManager)
            {
                // Wind plays at half the computed volume.
                m_csSoundManager.PlaySoundGroupVolumn(Define.SOUND_WIND1, Define.SOUND_WIND3, fVolume / 2f);
            }
            m_fWindTime = UnityEngine.Random.Range(2f, 4f);
        }
    }

    /// <summary>
    /// Detaches the effect object so it stays where it fired while the vehicle moves on. The parent
    /// check blocks a repeat call before DestroySuddenEffect reattaches it, which would otherwise
    /// save a null parent.
    /// </summary>
    public void SuddenEffect()
    {
        if (m_partSuddenEffect && null != m_objSuddenEffect.transform.parent)
        {
            m_trsSuddenParent = m_objSuddenEffect.transform.parent;
            m_objSuddenEffect.transform.parent = null;
            m_partSuddenEffect.enabled = true;
            if (null != m_csSoundManager)
            {
                m_csSoundManager.PlaySound(Define.SOUND_SUDDENSTOP);
            }
            Invoke("DestroySuddenEffect", 2f);
        }
    }

    /// <summary>
    /// Puts the effect back under its saved parent at a fixed local position, rotated 270 degrees
    /// about z, then hides it.
    /// </summary>
    private void DestroySuddenEffect()
    {
        m_objSuddenEffect.transform.parent = m_trsSuddenParent;
        m_objSuddenEffect.transform.localPosition = new Vector3(-0.05914651f, -0.08742937f, -0.4749875f);
        m_objSuddenEffect.transform.localRotation = Quaternion.Euler(0f, 0f, 270f);
        m_partSuddenEffect.enabled = false;
    }

    /// <summary>
    /// Shows the mountain crash particles for 5 seconds.
    /// </summary>
    public void MountainCrashEffect()
    {
        m_partMountainCrash.enabled = true;
        Invoke("DestroyMountainEffect", 5f);
    }

    private void DestroyMountainEffect()
    {
        m_partMountainCrash.enabled = false;
    }

    /// <summary>
    /// Turns off the same renderers as Init; star particles, front particles and all sounds are
    /// left as they are.
    /// </summary>
    public void EffectAllStop()
    {
        m_partLeftCrash.enabled = false;
        m_partRightCrash.enabled = false;
        m_partTopCrash.enabled = false;
        m_trailLeft.enabled = false;
        m_trailRight.enabled = false;
        m_partFinishCrash.enabled = false;
        m_partCenterRearLeft.enabled = false;
        m_partCenterRearRight.enabled = false;
        m_partSuddenEffect.enabled = false;
        m_partMountainCrash.enabled = false;
    }
}
