/*
 * Plays game audio through two objects: m_BGM carries one AudioSource for music, and the
 * AudioSources under m_Sound form a pool of effect voices. Callers pass a byte index into m_vecBGM
 * or m_vecSound, not a clip. Muting works through volume, so sources keep playing silently, while
 * the two flags make the Play methods return early. Pool methods find voices by clip reference: a
 * voice is free when not playing, and a finished one-shot keeps its clip until something clears
 * it.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSoundManager : MonoBehaviour
{
	/// <summary>
	/// Indices of looping effects captured by PauseAllSound(true), replayed in capture order by
	/// PauseAllSound(false).
	/// </summary>
	private ArrayList m_alPlaySound = new ArrayList();

	public GameObject m_BGM;

	public GameObject m_Sound;

	public AudioClip[] m_vecBGM;

	public AudioClip[] m_vecSound;

	/// <summary>
	/// Set in the inspector for the initial state, then kept in step by the On and Off methods.
	/// </summary>
	public bool m_isBGM_On;

	public bool m_isSound_On;

	private void Awake()
	{
	}

	private void Start()
	{
		if (this.m_isBGM_On)
		{
			this.BGM_On();
		}
		else
		{
			this.BGM_Off();
		}
		if (this.m_isSound_On)
		{
			this.Sound_On();
		}
		else
		{
			this.Sound_Off();
		}
	}

	/// <summary>
	/// Music on means volume 0.4, not full volume; clip and play position are untouched.
	/// </summary>
	public void BGM_On()
	{
		AudioSource audioSource = this.m_BGM.GetComponent<AudioSource>();
		audioSource.volume = 0.4f;
		this.m_isBGM_On = true;
	}

	public void BGM_Off()
	{
		AudioSource audioSource = this.m_BGM.GetComponent<AudioSource>();
		audioSource.volume = 0f;
		this.m_isBGM_On = false;
	}

	/// <summary>
	/// Passing true includes inactive children, so disabled voices are unmuted too, while the Play
	/// methods search only active ones. Resetting to 1 also overrides volumes set by the Volumn
	/// methods.
	/// </summary>
	public void Sound_On()
	{
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			audioSource.volume = 1f;
		}
		this.m_isSound_On = true;
	}

	public void Sound_Off()
	{
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			audioSource.volume = 0f;
		}
		this.m_isSound_On = false;
	}

	/// <summary>
	/// Returns when music is off or Define.IsActive rejects m_BGM, so BGM_Off also keeps new tracks
	/// from starting. The source is stopped before its clip is swapped.
	/// </summary>
	public void PlayBGM(byte bBGM)
	{
		if (!this.m_isBGM_On || !Define.IsActive(this.m_BGM))
		{
			return;
		}
		AudioSource audioSource = this.m_BGM.GetComponent<AudioSource>();
		audioSource.Stop();
		audioSource.clip = this.m_vecBGM[bBGM];
		audioSource.Play();
	}

	/// <summary>
	/// Pause, resume and stop ignore m_isBGM_On.
	/// </summary>
	public void PauseBGM()
	{
		AudioSource audioSource = this.m_BGM.GetComponent<AudioSource>();
		audioSource.Pause();
	}

	public void ResumeBGM()
	{
		AudioSource audioSource = this.m_BGM.GetComponent<AudioSource>();
		audioSource.Play();
	}

	public void StopBGM()
	{
		AudioSource audioSource = this.m_BGM.GetComponent<AudioSource>();
		if (audioSource.isPlaying)
		{
			audioSource.Stop();
		}
	}

	/// <summary>
	/// Plays once on the first idle voice; when every voice is busy the request is dropped. The
	/// voice keeps whatever volume it last had.
	/// </summary>
	public void PlaySound(byte bSound)
	{
		if (!this.m_isSound_On)
		{
			return;
		}
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			if (!audioSource.isPlaying)
			{
				audioSource.clip = this.m_vecSound[bSound];
				audioSource.loop = false;
				audioSource.Play();
				break;
			}
		}
	}

	/// <summary>
	/// Stops only the first playing voice with this clip, so duplicates from repeated PlaySound
	/// calls need repeated calls.
	/// </summary>
	public void StopSound(byte bSound)
	{
		if (!this.m_isSound_On)
		{
			return;
		}
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			if (audioSource.isPlaying && audioSource.clip == this.m_vecSound[bSound])
			{
				audioSource.Stop();
				audioSource.clip = null;
				audioSource.loop = false;
				break;
			}
		}
	}

	/// <summary>
	/// Cuts every voice, then plays the clip on the first one only; with no active voices nothing
	/// plays.
	/// </summary>
	public void PlaySound2(byte bSound)
	{
		if (!this.m_isSound_On)
		{
			return;
		}
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			audioSource.Stop();
			audioSource.loop = false;
			audioSource.clip = null;
		}
		for (int j = 0; j < componentsInChildren.Length; j++)
		{
			AudioSource audioSource = componentsInChildren[j];
			audioSource.clip = this.m_vecSound[bSound];
			audioSource.Play();
			break;
		}
	}

	public void PlaySoundGroupVolumn(byte bMinIndex, byte bMaxIndex, float fVolumn)
	{
		if (!this.m_isSound_On)
		{
			return;
		}
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			if (audioSource.isPlaying)
			{
				// Clears playing voices whose clip index lies in [bMinIndex, bMaxIndex), so
				// bMaxIndex itself is not stopped.
				for (byte b = bMinIndex; b < bMaxIndex; b += 1)
				{
					if (audioSource.clip == this.m_vecSound[b])
					{
						audioSource.Stop();
						audioSource.clip = null;
						audioSource.loop = false;
					}
				}
			}
		}
		// Integer Random.Range excludes its upper bound, hence the +1: for 3 and 5 the index is 3,
		// 4 or 5. The volume stays on that voice after the clip ends.
		byte bSound = (byte)UnityEngine.Random.Range(bMinIndex, bMaxIndex + 1);
		int j = 0;
		while (j < componentsInChildren.Length)
		{
			AudioSource audioSource = componentsInChildren[j];
			if (!audioSource.isPlaying)
			{
				audioSource.clip = this.m_vecSound[bSound];
				audioSource.loop = false;
				audioSource.volume = fVolumn;
				audioSource.Play();
				return;
			}
			j++;
		}
	}

	/// <summary>
	/// A voice already holding the clip is reused even if stopped, so a finished one-shot of the
	/// same index becomes the loop; a matching voice already looping and playing is left alone,
	/// making repeated calls harmless.
	/// </summary>
	public void PlayLoopSound(byte bSound)
	{
		if (!this.m_isSound_On)
		{
			return;
		}
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			if (audioSource.clip == this.m_vecSound[bSound])
			{
				if (audioSource.loop && audioSource.isPlaying)
				{
					return;
				}
				audioSource.loop = true;
				audioSource.Play();
				return;
			}
		}
		// Reached only when no voice holds the clip; if all voices are busy the loop does not
		// start.
		int j = 0;
		while (j < componentsInChildren.Length)
		{
			AudioSource audioSource = componentsInChildren[j];
			if (!audioSource.isPlaying)
			{
				audioSource.clip = this.m_vecSound[bSound];
				audioSource.loop = true;
				audioSource.Play();
				return;
			}
			j++;
		}
	}

	/// <summary>
	/// Makes this clip the only effect: every voice holding another clip is stopped and cleared,
	/// and each voice already holding it is set looping.
	/// </summary>
	public void PlayLoopSound2(byte bSound)
	{
		if (!this.m_isSound_On)
		{
			return;
		}
		bool isFound = false;
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			if (audioSource.clip == this.m_vecSound[bSound])
			{
				if (!audioSource.loop || !audioSource.isPlaying)
				{
					audioSource.loop = true;
					audioSource.Play();
				}
				isFound = true;
			}
			else
			{
				audioSource.loop = false;
				audioSource.Stop();
				audioSource.clip = null;
			}
		}
		// The first pass cleared every non-matching voice, so the first voice is free to take the
		// clip.
		if (!isFound)
		{
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				AudioSource audioSource = componentsInChildren[j];
				audioSource.clip = this.m_vecSound[bSound];
				audioSource.loop = true;
				audioSource.Play();
				break;
			}
		}
	}

	/// <summary>
	/// Not gated by m_isSound_On, so loops can be stopped while effects are muted. Only the first
	/// voice holding the clip is checked; if it is idle, its clip stays and the search ends.
	/// </summary>
	public void StopLoopSound(byte bSound)
	{
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			if (audioSource.clip == this.m_vecSound[bSound])
			{
				if (audioSource.isPlaying)
				{
					audioSource.Stop();
					audioSource.loop = false;
					audioSource.clip = null;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Ignores the mute flag and leaves volumes as they are.
	/// </summary>
	public void StopAllSound()
	{
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			audioSource.Stop();
			audioSource.loop = false;
			audioSource.clip = null;
		}
	}

	/// <summary>
	/// Same voice search as PlayLoopSound, but the volume is applied even to a loop already
	/// running, so repeated calls can adjust it.
	/// </summary>
	public void PlayLoopSoundVolumn(byte bSound, float fVolumn)
	{
		if (!this.m_isSound_On)
		{
			return;
		}
		AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AudioSource audioSource = componentsInChildren[i];
			if (audioSource.clip == this.m_vecSound[bSound])
			{
				if (audioSource.loop && audioSource.isPlaying)
				{
					audioSource.volume = fVolumn;
					return;
				}
				audioSource.loop = true;
				audioSource.volume = fVolumn;
				audioSource.Play();
				return;
			}
		}
		int j = 0;
		while (j < componentsInChildren.Length)
		{
			AudioSource audioSource = componentsInChildren[j];
			if (!audioSource.isPlaying)
			{
				audioSource.clip = this.m_vecSound[bSound];
				audioSource.loop = true;
				audioSource.volume = fVolumn;
				audioSource.Play();
				return;
			}
			j++;
		}
	}

	/// <summary>
	/// Pausing keeps only looping, playing voices; one-shots are stopped and lost. Both directions
	/// return early while effects are muted.
	/// </summary>
	public void PauseAllSound(bool isPause)
	{
		if (!this.m_isSound_On)
		{
			return;
		}
		if (isPause)
		{
			this.m_alPlaySound.Clear();
			AudioSource[] componentsInChildren = this.m_Sound.GetComponentsInChildren<AudioSource>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				AudioSource audioSource = componentsInChildren[i];
				if (audioSource.loop && audioSource.isPlaying)
				{
					// Maps the voice's clip back to its first matching index; a clip not in
					// m_vecSound is skipped.
					for (byte b = 0; b < (byte)this.m_vecSound.Length; b += 1)
					{
						if (audioSource.clip == this.m_vecSound[b])
						{
							this.m_alPlaySound.Add(b);
							break;
						}
					}
				}
			}
			this.StopAllSound();
		}
		else
		{
			// The list is not cleared, so a second resume replays the same loops, though
			// PlayLoopSound skips any already looping. Loops restart from the beginning at the
			// voice's current volume.
			for (int j = 0; j < this.m_alPlaySound.Count; j++)
			{
				byte bSound = (byte)this.m_alPlaySound[j];
				this.PlayLoopSound(bSound);
			}
		}
	}
}
