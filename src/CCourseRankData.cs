/*
 * Holds one course's ranking fields; m_vecTime is an untyped ArrayList whose element type callers
 * decide.
 */
using System.Collections;
using UnityEngine;

internal class CCourseRankData
{
	public int m_nCourseID;

	public string m_szName = string.Empty;

	public ArrayList m_vecTime = new ArrayList();

	public int m_nRecord;

	public int m_nSpeed;

	public int m_nGainStar;

	public byte m_bBobKind;
}
