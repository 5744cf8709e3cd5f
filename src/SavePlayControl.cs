/*
 * Collects GameManager play frames into one buffer while a full-course or part-course recording
 * flag is on, and saves them through XMLPlayData on the first unpaused step after both flags are
 * off. The flags are set by F5 to F8 releases, read every physics step, or by SetControlKey. Init
 * must supply the GameManager before anything is recorded or saved.
 */
using UnityEngine;
using System.Collections;

public class SavePlayControl : MonoBehaviour
{
	protected GameManager m_clsGameManager;

	protected bool m_isFullReplaySave;

	protected bool m_isPartReplaySave;

	protected ArrayList m_alTutorialData;

	/// <summary>
	/// 0 means nothing is pending, 1 a full-course save and 2 a part-course save; it is set again
	/// on every recorded frame.
	/// </summary>
	protected int m_nSaveKind;

	private void Start()
	{
		this.m_isFullReplaySave = false;
		this.m_isPartReplaySave = false;
		this.m_nSaveKind = 0;
		this.m_alTutorialData = new ArrayList();
	}

	public void Init(GameManager clsGameManager)
	{
		this.m_clsGameManager = clsGameManager;
	}

	/// <summary>
	/// F5/F6 switch a full-course recording and F7/F8 a part-course one; when both stop, the buffer
	/// is saved once.
	/// </summary>
	private void FixedUpdate()
	{
		this.ControlKeyCheck();
		if (this.m_clsGameManager)
		{
			// During PAUSE nothing is recorded and no save happens, so a stop made while paused is
			// saved on the first step after the pause.
			if (this.m_clsGameManager.m_eGameState != GAME_STATE.PAUSE)
			{
				if (this.m_isFullReplaySave || this.m_isPartReplaySave)
				{
					ReplayData playData = this.m_clsGameManager.GetPlayData();
					this.m_alTutorialData.Add(playData);
					// If both kinds are recording, the frames are saved as full-course.
					this.m_nSaveKind = ((!this.m_isFullReplaySave) ? 2 : 1);
				}
				else if (this.m_nSaveKind > 0)
				{
					// true marks a full-course save; false marks a part-course save.
					XMLPlayData.SaveFileData(this.m_nSaveKind == 1, this.m_alTutorialData);
					this.m_alTutorialData.Clear();
					this.m_nSaveKind = 0;
				}
			}
		}
	}

	private void ControlKeyCheck()
	{
		// In one step only the first released key is handled, in the order F5, F6, F7, F8.
		if (Input.GetKeyUp(KeyCode.F5))
		{
			this.m_isFullReplaySave = true;
			Define.Log("FullCourse Tutorial Save Start");
		}
		else if (Input.GetKeyUp(KeyCode.F6))
		{
			this.m_isFullReplaySave = false;
			Define.Log("FullCourse Tutorial Save End");
		}
		else if (Input.GetKeyUp(KeyCode.F7))
		{
			this.m_isPartReplaySave = true;
			Define.Log("PartCourse Tutorial Save Start");
		}
		else if (Input.GetKeyUp(KeyCode.F8))
		{
			this.m_isPartReplaySave = false;
			Define.Log("PartCourse Tutorial Save End");
		}
	}

	/// <summary>
	/// Only F5 and F6 are handled here, so the part-course recording can't be switched from this
	/// method.
	/// </summary>
	public void SetControlKey(KeyCode keyCode)
	{
		if (keyCode != KeyCode.F5)
		{
			if (keyCode == KeyCode.F6)
			{
				this.m_isFullReplaySave = false;
				Define.Log("FullCourse Tutorial Save End");
			}
		}
		else
		{
			this.m_isFullReplaySave = true;
			Define.Log("FullCourse Tutorial Save Start");
		}
	}
}
