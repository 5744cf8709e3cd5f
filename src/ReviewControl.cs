/*
 * Loads a full review recording on Init and skips to its first START frame. After StartPlayReview,
 * it plays one frame per physics step through the game manager with the review camera, and leaves
 * the scene when the frames run out. An empty recording exits the scene immediately.
 */
using UnityEngine;
using System.Collections;

public class ReviewControl : MonoBehaviour
{
	private GameManager m_clsGameManager;

	public bool m_isReplaying;

	private int m_nZoneStep;

	private ArrayList m_alReviewData = new ArrayList();

	public ReviewControl()
	{
	}

	public void Init(GameManager clsGameManager)
	{
		this.m_clsGameManager = clsGameManager;
		this.m_alReviewData.Clear();
		this.FullProcess();
	}

	private void FixedUpdate()
	{
		if (this.m_isReplaying)
		{
			if (this.m_alReviewData.Count > this.m_nZoneStep)
			{
				ReplayData replayData = (ReplayData)this.m_alReviewData[this.m_nZoneStep];
				this.m_clsGameManager.ReplayGameData(replayData, Define.REPLAYCAM_REVIEW);
				this.m_nZoneStep++;
			}
			else
			{
				this.m_isReplaying = false;
				if (this.m_clsGameManager)
				{
					this.EndReview();
				}
			}
		}
	}

	private void Exit()
	{
		this.m_clsGameManager.SceneExit();
	}

	private void FullReview()
	{
		this.FullProcess();
	}

	private void FullProcess()
	{
		// FullReview reloads through this same path, replacing the list and restarting from the
		// first START frame.
		this.m_alReviewData = XMLPlayData.LoadFileData(Define.LOADKIND_REVIEWFULL);
		if (this.m_alReviewData.Count > 0)
		{
			this.SetStartDataMove();
			this.m_clsGameManager.ReviewPrepare();
		}
		else
		{
			this.m_clsGameManager.SceneExit();
		}
	}

	private void SetStartDataMove()
	{
		this.m_nZoneStep = 0;
		for (; ; )
		{
			ReplayData replayData = (ReplayData)this.m_alReviewData[this.m_nZoneStep];
			if (replayData.m_eGameState == GAME_STATE.START)
			{
				break;
			}
			this.m_nZoneStep++;
		}
	}

	public void StartPlayReview()
	{
		Define.Log("StartPlayReview");
		this.m_isReplaying = true;
	}

	public void StopReview()
	{
		// Only the flag is cleared and m_nZoneStep is kept, so a later StartPlayReview resumes
		// from the same frame.
		this.m_isReplaying = false;
	}

	public void EndReview()
	{
		this.m_clsGameManager.SceneExit();
	}
}
