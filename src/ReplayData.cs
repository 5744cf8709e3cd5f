/*
 * Holds one replay sample: recorded time, speed, animation name and frame, position and rotation,
 * input and effect values, game state, distance, and timing and motion values, all starting at
 * defaults.
 */
using UnityEngine;

public class ReplayData
{
	public int m_nRecordTime = 0;
	public float m_fSpeed = 0.0f;
	public string m_strReplayAniName = string.Empty;
	public int m_nReplayAniFrame = 0;
	public Vector3 m_v3ReplayPosition = new Vector3(0.0f, 0.0f, 0.0f);
	public Quaternion m_rotReplayRotation;
	public uint m_dwKeyInput = 0;
	public uint m_dwEffecOn = 0;
	public float m_fCharAngle = 0.0f;
	public GAME_STATE m_eGameState = GAME_STATE.START;
	public float m_fDistance = 0.0f;
	public bool m_isWorldTime = false;
	public int m_nBestTime = 0;
	public float m_fAccelation = 0.0f;
	public float m_fGyroValue = 0.0f;
}
