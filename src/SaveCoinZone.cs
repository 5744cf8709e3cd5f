/*
 * During PLAY, samples play snapshots at most once per m_fSaveDelay seconds while Space is held or
 * SetCoinDataSave(true) is in effect. In FINISH, it writes the collected list through
 * XMLPlayData.SaveCoinData and empties it.
 */
using UnityEngine;
using System.Collections;

public class SaveCoinZone : MonoBehaviour
{
	public float m_fSaveDelay = 0.5f;

	protected float m_fSaveTime;

	protected GameManager m_clsGameManager;

	protected ArrayList m_alCoinData;

	protected bool m_isSave;

	private void Start()
	{
		this.m_alCoinData = new ArrayList();
	}

	public void Init(GameManager clsGameManager)
	{
		this.m_clsGameManager = clsGameManager;
	}

	private void FixedUpdate()
	{
		if (this.m_clsGameManager)
		{
			if (this.m_clsGameManager.m_eGameState == GAME_STATE.PLAY)
			{
				if (Input.GetKey(KeyCode.Space) || this.m_isSave)
				{
					// With the default 0.5 s delay, a snapshot taken at 10.0 s blocks the next one
					// until just after 10.5 s.
					float fElapsed = Time.time - this.m_fSaveTime;
					if (fElapsed > this.m_fSaveDelay)
					{
						ReplayData playData = this.m_clsGameManager.GetPlayData();
						this.m_alCoinData.Add(playData);
						this.m_fSaveTime = Time.time;
					}
				}
			}
		}
		this.ControlKeyCheck();
	}

	private void ControlKeyCheck()
	{
		if (this.m_clsGameManager && this.m_clsGameManager.m_eGameState == GAME_STATE.FINISH)
		{
			// The list is cleared after saving, so this check makes the save happen once per
			// finish.
			if (this.m_alCoinData.Count > 0)
			{
				Define.Log("SaveCoinZone = " + this.m_alCoinData.Count);
				XMLPlayData.SaveCoinData(this.m_alCoinData);
				this.m_alCoinData.Clear();
			}
		}
	}

	public void SetCoinDataSave(bool isSave)
	{
		Define.LogWarning("SetCoinDataSave = " + isSave);
		this.m_isSave = isSave;
	}
}
