/*
 * Keeps a replay split into zones, each zone a list of play snapshots. Trigger names reported
 * through TriggerEnter start or stop recording: a name containing Start picks the zone from its
 * first two characters and clears it, and one containing End stops saving. FixedUpdate records
 * into the current zone, capped by Define.MAX_RECORDNUM. Once ReplayStart is called, it plays the
 * zones in order from zone 0 up to the last zone named, setting each zone's camera from the
 * parallel inspector arrays on its first frame. GameRecordStart must be called before any trigger
 * is accepted.
 */
using UnityEngine;
using System;
using System.Collections;

public class ReplayManager : MonoBehaviour
{
	private GameManager m_clsGameManager;

	private bool m_isReplaying;

	/// <summary>
	/// Concatenation of every trigger name already handled; a name found in it by substring match
	/// is ignored.
	/// </summary>
	private string m_strZoneCollider = string.Empty;

	private bool m_isReplaySave;

	private ArrayList m_alReplayGroup = new ArrayList();

	private int m_nZoneStep;

	/// <summary>
	/// Last zone named by a trigger; -1 means none, which IsExistReplayData and ReplayStart test.
	/// </summary>
	private int m_nZoneIndex = -1;

	private int m_nNowReplayZone;

	private bool m_isRecordStart;

	private bool m_isEnableReplay = true;

	private int m_nIntervalCount;

	private int m_nBasicInterVal;

	public Vector3[] m_v3CameraPos;

	public Vector3[] m_v3CameraRot;

	public bool[] m_isFollowCam;

	private void Start()
	{
		for (int i = 0; i < Define.MAX_REPLAYLIST; i++)
		{
			ArrayList zoneData = new ArrayList();
			this.m_alReplayGroup.Add(zoneData);
		}
	}

	public void Init(GameManager clsGameManager)
	{
		this.m_clsGameManager = clsGameManager;
		for (int i = 0; i < this.m_alReplayGroup.Count; i++)
		{
			ArrayList zoneData = (ArrayList)this.m_alReplayGroup[i];
			zoneData.Clear();
		}
		this.m_strZoneCollider = string.Empty;
		this.m_isReplaySave = false;
		this.m_nZoneIndex = -1;
		this.m_isReplaying = false;
		this.m_nZoneStep = 0;
		this.m_nNowReplayZone = 0;
		this.m_isRecordStart = false;
		this.m_isEnableReplay = true;
		this.m_nIntervalCount = 0;
		this.m_nBasicInterVal = 0;
	}

	public void ContinueSet()
	{
		this.m_strZoneCollider = string.Empty;
	}

	private void FixedUpdate()
	{
		if (!this.m_isEnableReplay)
		{
			return;
		}
		// Work runs only on steps where the counter wraps to 0: with an interval of 0 every step
		// runs, and with 2 the count goes 1, 2, then resets, so every third step runs.
		this.m_nIntervalCount++;
		if (this.m_nIntervalCount > this.m_nBasicInterVal)
		{
			this.m_nIntervalCount = 0;
		}
		if (this.m_nIntervalCount > 0)
		{
			return;
		}
		if (this.m_isReplaySave)
		{
			if (this.m_clsGameManager.m_eGameState != GAME_STATE.PAUSE)
			{
				if (this.m_alReplayGroup.Count > this.m_nZoneIndex)
				{
					ArrayList zoneData = (ArrayList)this.m_alReplayGroup[this.m_nZoneIndex];
					if (zoneData != null)
					{
						ReplayData playData = this.m_clsGameManager.GetPlayData();
						zoneData.Add(playData);
						// The check follows the add, so recording stops after MAX_RECORDNUM + 1
						// frames in a zone.
						if (zoneData.Count > Define.MAX_RECORDNUM)
						{
							this.m_isReplaySave = false;
						}
					}
				}
			}
		}
		if (this.m_isReplaying)
		{
			// Zones play from 0 up to m_nZoneIndex; once the current zone passes it, playback ends
			// and ReplayEnd is called.
			if (this.m_nZoneIndex >= this.m_nNowReplayZone)
			{
				ArrayList list = (ArrayList)this.m_alReplayGroup[this.m_nNowReplayZone];
				if (list.Count > this.m_nZoneStep)
				{
					if (this.m_nZoneStep == 0)
					{
						// A zone's camera pose is applied once, before its first frame; its follow
						// flag also picks the camera mode below.
						this.m_clsGameManager.ReplaySetCamera(this.m_v3CameraPos[this.m_nNowReplayZone], this.m_v3CameraRot[this.m_nNowReplayZone], this.m_isFollowCam[this.m_nNowReplayZone]);
					}
					ReplayData replayData = (ReplayData)list[this.m_nZoneStep++];
					this.m_clsGameManager.ReplayGameData(replayData, (!this.m_isFollowCam[this.m_nNowReplayZone]) ? Define.REPLAYCAM_FIXED : Define.REPLAYCAM_FOLLOW);
				}
				else
				{
					// Moving past an exhausted zone uses up one step, so an empty zone is skipped
					// without playing anything.
					this.m_nZoneStep = 0;
					this.m_nNowReplayZone++;
				}
			}
			else
			{
				this.m_isReplaying = false;
				this.m_clsGameManager.ReplayEnd(true);
			}
		}
	}

	public void TriggerEnter(string strColliderName)
	{
		if (!this.m_isEnableReplay)
		{
			return;
		}
		if (!this.m_isRecordStart)
		{
			return;
		}
		if (this.m_clsGameManager.m_eGameState == GAME_STATE.REPLAY)
		{
			return;
		}
		if (this.m_strZoneCollider.Contains(strColliderName))
		{
			return;
		}
		this.m_strZoneCollider += strColliderName;
		// Names start with a two-digit zone number, for example 03.Start selects zone 3.
		if (strColliderName.Contains("Start"))
		{
			this.m_isReplaySave = true;
			this.m_nZoneIndex = Convert.ToInt32(strColliderName.Substring(0, 2));
			// A zone past the list's end is added as a new list; otherwise the existing zone is
			// cleared for re-recording.
			if (this.m_alReplayGroup.Count <= this.m_nZoneIndex)
			{
				ArrayList zoneData = new ArrayList();
				this.m_alReplayGroup.Insert(this.m_nZoneIndex, zoneData);
			}
			else
			{
				ArrayList zoneData = (ArrayList)this.m_alReplayGroup[this.m_nZoneIndex];
				zoneData.Clear();
			}
		}
		else if (strColliderName.Contains("End"))
		{
			this.m_isReplaySave = false;
			this.m_nZoneIndex = Convert.ToInt32(strColliderName.Substring(0, 2));
		}
	}

	public void GameRecordStart()
	{
		this.m_isRecordStart = true;
		if (GameObject.Find("InputManager"))
		{
			this.m_nBasicInterVal = 0;
		}
		// Opens zone 0 straight away, without a collider.
		this.TriggerEnter("00.Start");
	}

	public bool IsExistReplayData()
	{
		return this.m_nZoneIndex > -1;
	}

	public void ReplayStartPosition()
	{
		ArrayList list = (ArrayList)this.m_alReplayGroup[0];
		ReplayData replayData = (ReplayData)list[0];
		this.m_clsGameManager.ReplayGameData(replayData, Define.REPLAYCAM_FIXED);
		this.m_clsGameManager.ReplaySetCamera(this.m_v3CameraPos[0], this.m_v3CameraRot[0], false);
	}

	public void ReplayStart()
	{
		if (this.m_nZoneIndex > -1)
		{
			// A section still recording ends here, so the replay adds no frames to it.
			this.m_isReplaySave = false;
			this.m_isReplaying = true;
			this.m_nNowReplayZone = 0;
			this.m_nZoneStep = 0;
		}
		else
		{
			this.m_clsGameManager.ReplayEnd(true);
		}
	}

	public void ReplayEscape()
	{
		// 100 exceeds any two-digit zone index, so the next processed step ends the replay through
		// ReplayEnd.
		this.m_nNowReplayZone = 100;
	}
}
