/*
 * Holds a coin's position and rotation; the position starts at the origin.
 */
using UnityEngine;

public class CoinData
{
	public Vector3 m_v3Position = new Vector3(0.0f, 0.0f, 0.0f);
	public Quaternion m_rotRotation;
}
