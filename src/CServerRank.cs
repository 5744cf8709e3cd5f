/*
 * Holds one server ranking entry for a course: the record, three checkpoint times, nation code,
 * star count and two kind bytes. The three constructors build an all-zero entry, a copy of another
 * entry, or an entry from explicit values.
 */
using UnityEngine;

internal class CServerRank
{
	public int m_dwCourseID;
	public string m_szRegName = string.Empty;
	public int m_dwRecord;
	public int m_dwChkTime1;
	public int m_dwChkTime2;
	public int m_dwChkTime3;
	public int m_dwNationCode;
	public int m_dwStarGain;
	
	public byte m_bDeviceKind;
	public byte m_bBobKind;
	
	public CServerRank ()
	{
		m_dwCourseID = 0;
		m_szRegName = string.Empty;
		m_dwRecord = 0;
		m_dwChkTime1 = 0;
		m_dwChkTime2 = 0;
		m_dwChkTime3 = 0;
		m_dwNationCode = 0;
		m_dwStarGain = 0;
		
		m_bDeviceKind = 0;
		m_bBobKind = 0;
	}
	
	/// <summary>
	/// Copies every field so the caller gets an entry that is independent of the one kept in a
	/// list. The name string is shared, which does no harm because strings are immutable.
	/// </summary>
	public CServerRank (CServerRank data)
	{
		m_dwCourseID = data.m_dwCourseID;
		m_szRegName = data.m_szRegName;
		m_dwRecord = data.m_dwRecord;
		m_dwChkTime1 = data.m_dwChkTime1;
		m_dwChkTime2 = data.m_dwChkTime2;
		m_dwChkTime3 = data.m_dwChkTime3;
		m_dwNationCode = data.m_dwNationCode;
		m_dwStarGain = data.m_dwStarGain;
		
		m_bDeviceKind = data.m_bDeviceKind;
		m_bBobKind = data.m_bBobKind;
	}
	
	public CServerRank (int dwCourseID, string szRegName, int dwRecord, int dwChkTime1, int dwChkTime2, int dwChkTime3, int dwNationCode, int dwStarGain, byte bDeviceKind, byte bBobKind)
	{
		m_dwCourseID = dwCourseID;
		m_szRegName = szRegName;
		m_dwRecord = dwRecord;
		m_dwChkTime1 = dwChkTime1;
		m_dwChkTime2 = dwChkTime2;
		m_dwChkTime3 = dwChkTime3;
		m_dwNationCode = dwNationCode;
		m_dwStarGain = dwStarGain;
		
		m_bDeviceKind = bDeviceKind;
		m_bBobKind = bBobKind;
	}
}
