/*
 * Keeps the ranking data received from the server: the top record per course, the player's own
 * rank, and the nation and world rank lists. On Awake it cuts per-nation flag textures out of one
 * atlas. The handlers clear and refill their lists from ArrayList payloads. The getters return
 * copies of stored entries, or an all-zero entry when nothing matches.
 */
using UnityEngine;
using System.Collections;

internal class DataManager : MonoBehaviour
{
	// for my info
	public CMyRank m_clsMyRank = new CMyRank ();
		
	// for ranked records
	public ArrayList m_alTopRecord = new ArrayList ();
	public ArrayList m_alRankNation = new ArrayList ();
	public ArrayList m_alRankWorld = new ArrayList ();
	
	// for Nation Flags
	public static Texture2D[] m_texNation = null;
	public Texture2D m_texTotalNation;
	
	// Use this for initialization
	void Awake ()
	{
		CreateNationTexture ();
	}
	
	void CreateNationTexture ()
	{
		const int MAX_NATION = Define.NATION_NUM;
		const int NATION_IN_LINE = (10);
		
		m_texNation = new Texture2D[MAX_NATION];
		
		for (int i = 0; i < MAX_NATION; i++) {
			Texture2D tex = new Texture2D (30, 30);
			
			// Tiles are 30 by 30, ten to a row, counted from the top. Because texture y starts at
			// the bottom, index 23 is row 2, column 3, read at x 90 and y equal to the height
			// minus 90.
			int nRow = (i / NATION_IN_LINE);
			int nColumn = (i % NATION_IN_LINE);
			
			int x = (nColumn * tex.width);
			int y = (m_texTotalNation.height - (nRow + 1) * tex.height);
			
			tex.SetPixels (m_texTotalNation.GetPixels (x, y, tex.width, tex.height));
			tex.Apply ();
			
			m_texNation [i] = tex;
		}
	}
	
	public Texture2D GetNationFlag (uint dwNationCode)
	{
		Texture2D texRet = null;
		
		// Codes at or above the flag count fall back to the flag at index 99.
		if (dwNationCode < Define.NATION_NUM)
			texRet = m_texNation [dwNationCode];
		else
			texRet = m_texNation [99];	// if All
		
		return texRet;
	}
	
	void TopRecord (ArrayList arrData)
	{
		m_alTopRecord.Clear ();
		
		// Element 0 is itself a list of CServerRank entries; an empty payload leaves the top list
		// empty.
		if (arrData.Count > 0) {
			ArrayList alTop = (ArrayList)arrData [0];
			for (int i = 0; i < alTop.Count; i++) {
				m_alTopRecord.Add ((CServerRank)alTop [i]);
			}
		}
	}
	
	void MyRankInfo (ArrayList arrData)
	{
		m_clsMyRank.Clear ();
		
		if (arrData.Count > 0) {
			CMyRank clsMyRank = (CMyRank)arrData [0];
			m_clsMyRank.m_bKind = clsMyRank.m_bKind;
			m_clsMyRank.m_dwCourseID = clsMyRank.m_dwCourseID;
			m_clsMyRank.m_dwNationRank = clsMyRank.m_dwNationRank;
			m_clsMyRank.m_dwWorldRank = clsMyRank.m_dwWorldRank;
		}
		
		// if reg failed, try again!
		if (m_clsMyRank.m_bKind == Define.MYRANK_REGREQ) {
			CCourseRankData clsCourseRank = CXMLManager.GetCourseRankData ((int)m_clsMyRank.m_dwCourseID, 0);
			
			if (NetManager._IsNetworkOK () && m_clsMyRank.m_dwCourseID >= 0 && clsCourseRank.m_nRecord > 10000) {
				NetManager._RecordReg (clsCourseRank.m_szName, (int)m_clsMyRank.m_dwCourseID, (uint)clsCourseRank.m_nRecord, (uint)clsCourseRank.m_nSpeed, (uint)clsCourseRank.m_nGainStar, (uint)(int)clsCourseRank.m_vecTime [0], (uint)(int)clsCourseRank.m_vecTime [1], (uint)(int)clsCourseRank.m_vecTime [2],
	                    CXMLManager.GetNationCode (), clsCourseRank.m_bBobKind);
			}
		}
	}
	
	void RankList (ArrayList arrData)
	{
		byte bRankKind = byte.MaxValue;
		
		// Element 0 is the rank kind and element 1 the list. Other kinds leave both lists
		// untouched, and the UI refresh below runs in every case.
		if (arrData.Count > 1) {
			bRankKind = (byte)arrData [0];
			if (bRankKind == Define.RANKKIND_NATION) {
				m_alRankNation.Clear ();
				
				ArrayList alNation = (ArrayList)arrData [1];
				for (int i = 0; i < alNation.Count; i++) {
					m_alRankNation.Add ((CServerRank)alNation [i]);
				}
			} else if (bRankKind == Define.RANKKIND_WORLD) {
				m_alRankWorld.Clear ();
				
				ArrayList alWorld = (ArrayList)arrData [1];
				for (int i = 0; i < alWorld.Count; i++) {
					m_alRankWorld.Add ((CServerRank)alWorld [i]);
				}
			}
		}
		
		//Call Modify UI Func!!
		if (GameObject.Find ("UIGame")) {
			UIControl uiCtrl = GameObject.Find ("UIGame").GetComponent<UIControl> ();
			if (uiCtrl)
				uiCtrl.DisplayRankData ();
		}
	}
	
	public CServerRank GetServerTopData (int nSelCourse)
	{
		for (int i = 0; i < m_alTopRecord.Count; i++) {
			CServerRank stTemp = (CServerRank)m_alTopRecord [i];
			
			if (stTemp.m_dwCourseID == nSelCourse) {
				return new CServerRank (stTemp);
			}
		}
		
		return new CServerRank ();
	}
	
	public CServerRank GetServerRank (byte bRankKind, int nSelCourse, int nRank)
	{
		// Only the entry at index nRank is checked, and it counts only if it belongs to the
		// selected course; otherwise an all-zero entry is returned.
		if (bRankKind == Define.RANKKIND_NATION) {
			if (nRank < m_alRankNation.Count) {
				CServerRank stTemp = (CServerRank)m_alRankNation [nRank];
				
				if (stTemp.m_dwCourseID == nSelCourse) {
					return new CServerRank (stTemp);
				}
			}
		} else if (bRankKind == Define.RANKKIND_WORLD) {
			if (nRank < m_alRankWorld.Count) {
				CServerRank stTemp = (CServerRank)m_alRankWorld [nRank];
				
				if (stTemp.m_dwCourseID == nSelCourse) {
					return new CServerRank (stTemp);
				}
			}
		}
		
		return new CServerRank ();
	}
	
	public int CheckLap (int nSelCourse, int nCheckNo, int nCheckTime)
	{
		int nDiff = 0;
		
		CServerRank stTopRank = GetServerTopData (nSelCourse);
		// A zero record means there is no top data for the course, so the difference stays 0.
		// Check numbers 1 to 3 use the checkpoint times and 4 uses the record; for example, 5200
		// against a top of 5000 gives 200.
		if (stTopRank.m_dwRecord != 0) {
			switch (nCheckNo) {
			case 1:
				nDiff = nCheckTime - stTopRank.m_dwChkTime1;
				break;
				
			case 2:
				nDiff = nCheckTime - stTopRank.m_dwChkTime2;
				break;
				
			case 3:
				nDiff = nCheckTime - stTopRank.m_dwChkTime3;
				break;
				
			case 4:
				nDiff = nCheckTime - stTopRank.m_dwRecord;
				break;
			}
		}
		
		return nDiff;
	}
}
