/*
 * Records and plays back per-frame race data, one step per physics tick. While a save flag on the
 * racing manager is set, it appends the game manager's play snapshots to a list. On the step the
 * state first becomes FINISH, it either writes them to XML for the course and bob kind or converts
 * them into a delimited string, then clears the flag to stop recording. Otherwise, after Init has
 * loaded saved data for the course and RacingStart has been called, it feeds one stored frame per
 * step to the racing manager until the list runs out.
 */
using UnityEngine;
using System.Collections;

public class RacingControl : MonoBehaviour
{
	private RacingManager m_clsRacingManager;

	private GameManager m_clsGameManager;

	private XMLRacingData m_clsXMLRacing;

	public bool m_isReplaying;

	private int m_nSelCourse;

	private ArrayList m_alRacingData = new ArrayList();

	/// <summary>
	/// Index of the next frame to replay; SetStartDataMove moves it to the first frame in PLAY
	/// state.
	/// </summary>
	private int m_nZoneStep;

	private int m_nRacingKind;

	/// <summary>
	/// State seen on the previous step, so the FINISH handling runs once, on the change into FINISH
	/// rather than on every FINISH step.
	/// </summary>
	private GAME_STATE m_eGameState;

	private ArrayList m_alUserRacingData = new ArrayList();

	private string m_strUserRacingData = string.Empty;

	public RacingControl()
	{
	}

	public void Init(RacingManager clsRacingManager, GameManager clsGameManager, int nSelCourseID)
	{
		this.m_clsRacingManager = clsRacingManager;
		this.m_clsGameManager = clsGameManager;
		this.m_nSelCourse = nSelCourseID;
		this.m_nRacingKind = CXMLManager.m_nRacingID;
		this.m_alRacingData.Clear();
		this.m_clsXMLRacing = new XMLRacingData();
		// With the development save flag set, the list starts empty and is filled by FixedUpdate
		// instead of loaded from file.
		if (!this.m_clsRacingManager.m_isSaveDevelop)
		{
			this.LoadRacingData();
		}
		this.m_strUserRacingData = string.Empty;
	}

	private void FixedUpdate()
	{
		if (this.m_clsRacingManager)
		{
			if (this.m_clsRacingManager.m_isSaveDevelop || this.m_clsRacingManager.m_isSaveUser)
			{
				if (this.m_clsRacingManager.m_isSaveDevelop)
				{
					GAME_STATE eGameState = this.m_clsGameManager.m_eGameState;
					// Development recording keeps PLAY and FINISH frames only; user recording
					// below also keeps START frames.
					if (eGameState == GAME_STATE.PLAY || eGameState == GAME_STATE.FINISH)
					{
						ReplayData playData = this.m_clsGameManager.GetPlayData();
						this.m_alRacingData.Add(playData);
						if (eGameState != this.m_eGameState)
						{
							if (eGameState == GAME_STATE.FINISH)
							{
								this.m_clsXMLRacing.SaveRacingData(this.m_alRacingData, this.m_nSelCourse, this.m_clsGameManager.m_nBobKind);
								this.m_alRacingData.Clear();
								this.m_clsRacingManager.m_isSaveDevelop = false;
							}
						}
					}
					// Updated even outside PLAY and FINISH, so a later entry into FINISH still
					// counts as a change.
					this.m_eGameState = eGameState;
				}
				if (this.m_clsRacingManager.m_isSaveUser)
				{
					GAME_STATE eGameState = this.m_clsGameManager.m_eGameState;
					if (eGameState == GAME_STATE.START || eGameState == GAME_STATE.PLAY || eGameState == GAME_STATE.FINISH)
					{
						ReplayData playData = this.m_clsGameManager.GetPlayData();
						this.m_alUserRacingData.Add(playData);
						if (eGameState != this.m_eGameState)
						{
							if (eGameState == GAME_STATE.FINISH)
							{
								this.ConvertUserRacingData();
								this.m_alUserRacingData.Clear();
								this.m_clsRacingManager.m_isSaveUser = false;
							}
						}
					}
					this.m_eGameState = eGameState;
				}
			}
		}
		// Playback is held off while development data is being recorded into the same list.
		if (this.m_clsRacingManager && !this.m_clsRacingManager.m_isSaveDevelop && this.m_isReplaying)
		{
			if (this.m_alRacingData.Count > this.m_nZoneStep)
			{
				ReplayData replayData = (ReplayData)this.m_alRacingData[this.m_nZoneStep];
				this.m_clsRacingManager.ReplayGameData(replayData);
				this.m_nZoneStep++;
			}
			else
			{
				this.m_isReplaying = false;
			}
		}
	}

	private void LoadRacingData()
	{
		this.m_alRacingData = this.m_clsXMLRacing.LoadFileData(this.m_nSelCourse, this.m_nRacingKind);
		Define.Log("RacingData Load Kind = " + this.m_nRacingKind + " Count = " + this.m_alRacingData.Count);
		// SetStartDataMove runs only on a non-empty list; it skips leading frames until it finds
		// one in PLAY state.
		if (this.m_alRacingData.Count > 0)
		{
			this.SetStartDataMove();
		}
	}

	private void SetStartDataMove()
	{
		this.m_nZoneStep = 0;
		for (; ; )
		{
			ReplayData replayData = (ReplayData)this.m_alRacingData[this.m_nZoneStep];
			if (replayData.m_eGameState == GAME_STATE.PLAY)
			{
				break;
			}
			this.m_nZoneStep++;
		}
	}

	public void RacingStart()
	{
		this.m_isReplaying = true;
	}

	public void RacingEnd()
	{
		this.m_isReplaying = false;
	}

	public void RacingPause()
	{
		this.m_isReplaying = false;
	}

	private void ConvertUserRacingData()
	{
		this.m_strUserRacingData = string.Empty;
		Define.Log2("ConvertUserRacingData1 Count = " + this.m_alUserRacingData.Count);
		for (int i = 0; i < this.m_alUserRacingData.Count; i++)
		{
			ReplayData replayData = (ReplayData)this.m_alUserRacingData[i];
			// Each frame becomes position/rotation/state byte/distance/ followed by the literal
			// 00#, so records split on # and fields on /.
			this.m_strUserRacingData += replayData.m_v3ReplayPosition.ToString() + "/";
			this.m_strUserRacingData += replayData.m_rotReplayRotation.ToString() + "/";
			this.m_strUserRacingData += ((byte)replayData.m_eGameState).ToString() + "/";
			this.m_strUserRacingData += replayData.m_fDistance.ToString() + "/";
			this.m_strUserRacingData += "00#";
			if (i == 0)
			{
				Define.Log2("ConvertUserRacingData2 Line1 = " + this.m_strUserRacingData + " Len = " + this.m_strUserRacingData.Length);
			}
		}
		Define.Log2("ConvertUserRacingData2 Total Length = " + this.m_strUserRacingData.Length);
	}
}
