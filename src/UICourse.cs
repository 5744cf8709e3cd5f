/*
 * Drives a course-selection screen: a scrolling list of course panels, the selected course's
 * details and best records, bob slot choice with stat gauges, ticket counters and the start
 * button. InitUI must be called first. It resolves the managers, restores the saved course and
 * bob, fills every display and sets m_isInit, after which Update starts handling vertical drags.
 * Button handlers such as CourseSelect, BobSelect and StartClick change the shared selection
 * fields, then redraw through SetCourseInfo, SetBobInfo and SetPointInfo. Timed work runs through
 * Invoke and a coroutine: the rotating notice, the delayed panel scroll, the delayed game start
 * and the ticket blink.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UICourse : MonoBehaviour
{
	/// <summary>
	/// Texture tables indexed by values from save or server data: the course image by course ID;
	/// bob icons and slot textures by bob kind; devices by device kind; stars by gained-star count,
	/// with entry 4 used for courses without a record. Each array must cover every value those
	/// sources can return.
	/// </summary>
	public Texture[]	m_texCourseImage;
	public Texture[]	m_texBobIcon;
	public Texture[]	m_texStarGain;
	public Texture[]	m_texDevice;
	public Texture[]	m_texBobNormal;
	public Texture[]	m_texBobClick;
	
	/// <summary>
	/// One panel per course, in list order. SetCourseStar and SetCourseInfo treat a panel's
	/// position in this array as its course ID.
	/// </summary>
	public GameObject[]	m_objCoursePanel;

	public CUIBase		m_ubScrollUp;
	public CUIBase		m_ubScrollDown;
	
	public CUIBase[]	m_ubBobSelect;
	public CUIBase[]	m_ubGaugeBar;
		
	/// <summary>
	/// Record slot 0 shows the server top record and slot 2 is its placeholder. Slot 1 shows the
	/// player's own record and slot 3 is its placeholder. SetCourseRecord shows one of each pair at
	/// a time.
	/// </summary>
	public GameObject[] m_objRecord;
	public SpriteText[]	m_sptRecord;
	public CUIBase[]	m_ubRecord;
	
	public GameObject	m_objPoint;
	
	public SpriteText	m_sptPoint;
	public SpriteText   m_sptAdmission;
	public SpriteText   m_sptFinish;
	
	public CUIBase 		m_ubCourseImage;
	public SpriteText[]	m_sptCourseInfo;
	/// <summary>
	/// Entries 0 to 4 are set in InitUI, with 0 holding the rotating notice. Entry 5 holds the
	/// start-blocking message from SetPointInfo, and entry 6 holds the ticket timer or "FULL".
	/// </summary>
	public SpriteText[]	m_sptPointNotice;
	public CUIBase		m_ubMembership;
	
	/// <summary>
	/// Six ticket images. EventTicketShow uses entry 5 for any ticket count outside 1 to 5.
	/// </summary>
	public CUIBase[]	m_ubTicketImage;
	public CUIBase		m_ubAutoStart;
	
	/// <summary>
	/// First visible course row, kept within 0..7 by every writer. m_nOldTopIndex is the row the
	/// panels were last moved to, so SetCoursePanel animates only the difference.
	/// </summary>
	private int     	m_nTopIndex = 0;
	private int 		m_nOldTopIndex = 0;
	
	/// <summary>
	/// Courses with an ID at or below this are unlocked; higher ones need membership to start.
	/// </summary>
	private int			m_nLastCourseID = 0;
	private int			m_nUseCourseID = 0;
	private int			m_nSelCourseID = 0;
	
	private Vector3     m_v3DownPos = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Time of the last scroll step, shared by Update, ScrollUp and ScrollDown to enforce a 0.4
	/// second cooldown.
	/// </summary>
	private float       m_fSendTime = 0.0f;

	/// <summary>
	/// Vertical scale from the sprite camera. It is applied only to SpriteText movement in
	/// SetCoursePanel.
	/// </summary>
	private float       m_fScaleY = 1.0f;
	
	/// <summary>
	/// Selected bob kind and the slot (0 to 4) holding it. InitUI and BobSelect keep the two in
	/// step.
	/// </summary>
	private byte		m_bBobSelect = 0;
	private byte		m_bSelectSlot = 0;
	
	private COptionData	m_clsOptionData;
	
	private CInputManager	m_clsInputManager = null;
	private CourseManager	m_clsCourseManager = null;
	private CSoundManager	m_clsSoundManager = null;
	private DataManager		m_clsDataManager = null;
	
	private int				m_nNoticeIndex = 0;

	/// <summary>
	/// Set at the end of InitUI. Update does nothing before then, and the initial CourseDisplay
	/// call plays no sound.
	/// </summary>
	private bool			m_isInit = false;
	
	/// <summary>
	/// Ticket image being blinked by CreateTicket; cleared when the blink ends.
	/// </summary>
	private CUIBase			m_ubEventTicket = null;
	
	/// <summary>
	/// Blocks repeated StartClick calls during the one-second wait before GameStart.
	/// </summary>
	private bool			m_isGameStart = false;
	
	/// <summary>
	/// Any manager object not found by name leaves its field null. Later calls through
	/// m_clsInputManager and m_clsDataManager are made without a check.
	/// </summary>
	public void InitUI(CourseManager clsCourseManager)
	{
		m_clsCourseManager = clsCourseManager;
		if(GameObject.Find("InputManager"))
		{
			m_clsInputManager = GameObject.Find("InputManager").GetComponent<CInputManager>();
			if(m_clsInputManager)
			{
				m_clsInputManager.SetUIList("UICourse");
			}	
		}
		
		if(GameObject.Find("SoundManager"))
		{
			m_clsSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
		}
		
		if(GameObject.Find("DataManager"))
		{
			m_clsDataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}
		
		m_clsOptionData = CXMLManager.GetOptionData();
		m_nLastCourseID = m_clsOptionData.m_nLastCourseID;
		m_nUseCourseID = m_clsOptionData.m_nUseCourseID;
	
		GameObject objCamera = GameObject.Find("SpriteCamera");
		if(objCamera)
		{
			SpriteCamera sptCamera = objCamera.GetComponent<SpriteCamera>();
			m_fScaleY = sptCamera.GetScaleY();
		}	
		
		Define.Log("Top Course ID = " + m_nUseCourseID.ToString() + " : " + m_nSelCourseID.ToString());
		
		m_nSelCourseID = m_nUseCourseID;

      	// Places the saved course near the top of the visible list. IDs 3 to 6 set the top row to
      	// the ID minus 2, IDs of 7 or more pin it to row 7, and lower IDs keep row 0. For example,
      	// course 5 gives top index 3.
      	m_nTopIndex = 0;
      	if(m_nSelCourseID > 2 && m_nSelCourseID < 7)
      	{
			m_nTopIndex = m_nSelCourseID - 2;	
      	}
      	else if(m_nSelCourseID >= 7)
      	{
			m_nTopIndex = 7;	
      	}
		
		m_bBobSelect = (byte)CXMLManager.m_nBobSelect;

		// Searches all five slots for the saved bob kind without stopping early, so the last
		// matching slot wins. If no slot matches, both the kind and the slot fall back to 0.
		bool isFind = false;
		for(byte ii = 0; ii < 5; ii++)
		{
			byte bKind = CXMLManager.GetSlotBobKind(ii);
			Define.Log("Slot Check = " + ii + "_" + bKind + " " + m_bBobSelect);
			
			if(bKind == m_bBobSelect)
			{
				isFind = true;
				m_bSelectSlot = ii;
			}
		}
		
		if(!isFind)
		{
			m_bBobSelect = m_bSelectSlot = 0;
		}
		
		m_sptPointNotice[0].SetText(string.Empty);
		m_sptPointNotice[1].SetText(Define.STRING_COINSHOP);
		m_sptPointNotice[2].SetText(Define.STRING_BOBSHOP);
		m_sptPointNotice[3].SetText(Define.STRING_FREEPASS);
		m_sptPointNotice[4].SetText(Define.STRING_TICKETSHOP);
		
		// Random.Range with ints excludes the upper bound, so the notice rotation starts at 3, 4
		// or 5.
		m_nNoticeIndex = UnityEngine.Random.Range(3, 6); 
		ShowNoticeFree();
		
		ShowTicketImage();
		
		NetManager._TopRecordReq();
		
		SetCourseStar();
		
		SetCourseRecord();
		SetCourseInfo();
		
		SetSlotInfo();
		SetBobInfo();
		
		// Runs while m_isInit is still false, so no sound plays. Its start-button setting is then
		// decided again by SetPointInfo through SetCourseInfo.
		CourseDisplay(m_nUseCourseID);
		
		SetAutoStartInfo();
		
		// m_nOldTopIndex is still 0 here, so this delayed call scrolls the panels all the way to
		// the top index chosen above.
		Invoke("SetCoursePanel", 1.0f);
		
		m_isInit = true;
	}
	
	void Update() 
	{
		if(!m_isInit) return;
		
		// A press records where the drag began. A release is acted on only once the 0.4 second
		// cooldown shared with the scroll buttons has passed.
		float fElapsedTime = Time.time - m_fSendTime;	
			
		if(fElapsedTime > 0.4f)			
		{
			if(Input.GetMouseButtonDown(0))
			{
				m_v3DownPos = Input.mousePosition;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				// Gestures that start or end left of x 580 are discarded, but they still restart
				// the cooldown.
				if(Input.mousePosition.x < 580.0f || m_v3DownPos.x < 580.0f)
				{
					m_v3DownPos = new Vector3(0.0f, 0.0f, 0.0f);
					
					m_fSendTime = Time.time;
					
					return;
				}
				
				Vector3 v3Drag = Input.mousePosition - m_v3DownPos;
				// Each full 20 units of vertical drag moves the list one row, truncated toward
				// zero. A drag of +65 adds 3 to the top index and -45 subtracts 2, while drags of
				// 20 or less are ignored.
				if(Mathf.Abs(v3Drag.y) > 20.0f)
				{
					if(v3Drag.y < 0.0f)
					{
						int nSpeed = (int)(v3Drag.y / 20.0f);
		
						m_nTopIndex += nSpeed;	
						
						if(m_nTopIndex < 0)
						{
							m_nTopIndex = 0;
						}
					}
					else
					{
						int nSpeed = (int)(v3Drag.y / 20.0f);
		
						m_nTopIndex += nSpeed;	
						
						if(m_nTopIndex > 7)
						{
							m_nTopIndex = 7;
						}
					}
						
					SetCoursePanel();
					
					m_fSendTime = Time.time;
				}
			}
		}
	}
	
	void SetCoursePanel()
	{
		int nIndex = 0;
		// offset is the number of rows changed since the last move. Going from row 0 to row 2
		// moves each CUIBase by -120 and each SpriteText by about +119.75 times m_fScaleY, over
		// 0.3 seconds.
		float offset = m_nTopIndex - m_nOldTopIndex;	
		foreach(GameObject objPanel in m_objCoursePanel)
		{
			float endpoint = offset * -60.0f;	
		
			// Inactive children are included, so hidden elements stay aligned with the visible
			// ones.
			CUIBase[] ubPanel = objPanel.GetComponentsInChildren<CUIBase>(true);
			foreach(CUIBase ubTemp in ubPanel)
			{
				ubTemp.Move(new Vector2(0, endpoint), 0.3f);			
			}
			
			SpriteText[] sptPanel = objPanel.GetComponentsInChildren<SpriteText>(true);
			foreach(SpriteText sptTemp in sptPanel)
			{
				endpoint = offset * 59.8752f * m_fScaleY;
				sptTemp.Move(new Vector2(0, endpoint), 0.3f);				
			}
			
			nIndex++;
		}
		
		// Must be updated after the move, or the next call would apply the same offset again.
		m_nOldTopIndex = m_nTopIndex;
		
		DisplayScollStatus();
	}
	
	void DisplayScollStatus()
	{
		// Disables up at row 0 and down at row 7, the same limits used for clamping.
		m_ubScrollUp.SetUseStatus(m_nTopIndex != 0);
			
		m_ubScrollDown.SetUseStatus(m_nTopIndex != 7);
	}
	
	/// <summary>
	/// Steps one row with the same cooldown and clamping as Update; calls made inside the cooldown
	/// are dropped.
	/// </summary>
	void ScrollUp()
	{
		float fElapsedTime = Time.time - m_fSendTime;	
		if(fElapsedTime > 0.4f)
		{
			m_nTopIndex--;
			if(m_nTopIndex < 0)
			{
				m_nTopIndex = 0;
			}
		
			SetCoursePanel();
		
			m_fSendTime = Time.time;
		}
	}
	
	void ScrollDown()
	{
		float fElapsedTime = Time.time - m_fSendTime;	
		if(fElapsedTime > 0.4f)
		{
			m_nTopIndex++;
			if(m_nTopIndex > 7)
			{
				m_nTopIndex = 7;
			}
		
			SetCoursePanel();
		
			m_fSendTime = Time.time;
		}
	}
	
	void CourseSelect(object Value)
	{
		if(Value == null) return;
		
		// Parses the first two characters as the course ID, so "03" gives course 3. The string
		// needs at least two characters and they must parse as an integer, or Substring or Convert
		// throws.
		string strData = Value.ToString().Substring(0, 2);
	    int nValue = System.Convert.ToInt32(strData);
		
		CourseDisplay(nValue);
	}
	
	void CourseDisplay(int nUseCourseID)
	{	
		// Selection is ignored while a loading process exists.
		if(LoadingManager.m_LodingProcess != null) return;
		
		m_nSelCourseID = nUseCourseID;
		
		if(m_clsSoundManager && m_isInit)
		{
			m_clsSoundManager.PlaySound(Define.SOUND_BUTTON);	
		}
		
		// This lock check is preliminary: SetPointInfo, reached through SetCourseInfo, sets the
		// start button again and also considers membership and tickets.
		if(m_nLastCourseID < m_nSelCourseID)
		{
			m_clsCourseManager.SetStartButton(false);
		}
		else
		{
			m_clsCourseManager.SetStartButton(true);
		}
		
		SetCourseRecord();
		SetCourseInfo();		
	}
	
	void SetCourseStar()
	{
		int nIndex = 0;
		foreach(GameObject objPanel in m_objCoursePanel)
		{
			CUIBase[] ubList = objPanel.GetComponentsInChildren<CUIBase>(true);	
			foreach(CUIBase ubTemp in ubList)
			{
				// Only children named StarGain consume an index. Panels and their star widgets
				// must therefore be in course order, with one star widget per course.
				if(ubTemp.name.Contains("StarGain"))
				{
					ubTemp.SetStatic(true);
					ubTemp.SetButtonManualState(TOUCH_STATE.TS_NOUSE); 
					
					// Texture 4 is used when there is no local rank data or its record is 0;
					// otherwise the stored gained-star count picks the texture.
					int nStarValue = 4;
					
					CCourseRankData clsCourseRank = CXMLManager.GetCourseRankData(nIndex++, 0);
					if(clsCourseRank != null)					
					{
						if(clsCourseRank.m_nRecord > 0)
						{
							nStarValue = clsCourseRank.m_nGainStar;
						}
					}
	
					ubTemp.SetTexture(TEXTURE_STATE.nouse, m_texStarGain[nStarValue]);
				}
			}
		}		
	}
	
	void SetCourseRecord()
	{
		// Without a DataManager, both records fall back to their placeholders.
		if(null == m_clsDataManager)
		{
			Define.SetActiveRecursively(m_objRecord[0], false);
			Define.SetActiveRecursively(m_objRecord[1], false);
			Define.SetActiveRecursively(m_objRecord[2], true);
			Define.SetActiveRecursively(m_objRecord[3], true);
			
			return;
		}

		CServerRank clsServerRank = m_clsDataManager.GetServerTopData(m_nSelCourseID);
		// When the server has no entry for this course, slots 0 and 2 keep whatever state they
		// had.
		if(clsServerRank != null)
		{
			if(clsServerRank.m_dwRecord == 0)
			{
				Define.SetActiveRecursively(m_objRecord[0], false);
				Define.SetActiveRecursively(m_objRecord[2], true);
			}
			else
			{
				Define.SetActiveRecursively(m_objRecord[0], true);
				Define.SetActiveRecursively(m_objRecord[2], false);
		
				CUIBase[] ubList = m_objRecord[0].GetComponentsInChildren<CUIBase>(true);	
				foreach(CUIBase ubTemp in ubList)
				{
					if(ubTemp.name.Contains("Flag"))
					{
						ubTemp.SetTexture(TEXTURE_STATE.nouse, m_clsDataManager.GetNationFlag((uint)clsServerRank.m_dwNationCode));
					}
					else if(ubTemp.name.Contains("BobKind"))
					{
						ubTemp.SetTexture(TEXTURE_STATE.nouse, m_texBobIcon[clsServerRank.m_bBobKind]);
					}	 	
					else if(ubTemp.name.Contains("Device"))
					{
						ubTemp.SetTexture(TEXTURE_STATE.nouse, m_texDevice[clsServerRank.m_bDeviceKind]);
					}	 	
				}
				
				SpriteText[] sptList = m_objRecord[0].GetComponentsInChildren<SpriteText>(true);	
				foreach(SpriteText sptTemp in sptList)
				{
					if(sptTemp.name.Contains("Name"))
					{
						sptTemp.SetText(clsServerRank.m_szRegName);
					}
					else if(sptTemp.name.Contains("Record"))
					{
						// Records are stored in milliseconds, so 83500 is passed to
						// ParseTimeToString as 83.5 seconds.
						sptTemp.SetText(Define.ParseTimeToString(clsServerRank.m_dwRecord / 1000.0f, true));
					}		
				}
			}
		}
		
		CCourseRankData clsCourseRank = CXMLManager.GetCourseRankData(m_nSelCourseID, 0);
		if(clsCourseRank != null)		
		{	
			if(clsCourseRank.m_nRecord == 0)
			{
				Define.SetActiveRecursively(m_objRecord[1], false);
				Define.SetActiveRecursively(m_objRecord[3], true);
			}
			else
			{
				Define.SetActiveRecursively(m_objRecord[1], true);
				Define.SetActiveRecursively(m_objRecord[3], false);
				
				CUIBase[] ubList = m_objRecord[1].GetComponentsInChildren<CUIBase>(true);
				
				foreach(CUIBase ubTemp in ubList)
				{
					if(ubTemp.name.Contains("Flag"))
					{
						// The player's own flag comes from the device nation code, not from
						// anything stored with the record.
						ubTemp.SetTexture(TEXTURE_STATE.nouse, m_clsDataManager.GetNationFlag(AndroidManager.GetNationCode()));	
					}
					else if(ubTemp.name.Contains("BobKind"))	
					{
						ubTemp.SetTexture(TEXTURE_STATE.nouse, m_texBobIcon[clsCourseRank.m_bBobKind]);		
					}
					else if(ubTemp.name.Contains("Device"))	
					{
						ubTemp.SetTexture(TEXTURE_STATE.nouse, m_texDevice[CXMLManager.m_bMyDevice]);		
					}
				}
				
				SpriteText[] sptList = m_objRecord[1].GetComponentsInChildren<SpriteText>(true);	
				foreach(SpriteText sptTemp in sptList)
				{
					if(sptTemp.name.Contains("Name"))
					{
						sptTemp.SetText(clsCourseRank.m_szName);
					}
					else if(sptTemp.name.Contains("Record"))
					{
						sptTemp.SetText(Define.ParseTimeToString(clsCourseRank.m_nRecord / 1000.0f, true));
					}		
				}
			}
		}
	}
	
	void SetCourseInfo()
	{	
		// m_nSelCourseID indexes the course textures and every Define.BobInfo table, so it must
		// lie within all of them.
		m_ubCourseImage.SetTexture(TEXTURE_STATE.nouse, m_texCourseImage[m_nSelCourseID]);	
		
		m_sptCourseInfo[0].SetText(Define.BobInfo_Name[m_nSelCourseID]);
		m_sptCourseInfo[1].SetText(Define.BobInfo_Length[m_nSelCourseID]);
		m_sptCourseInfo[2].SetText(Define.BobInfo_Grade[m_nSelCourseID]);
		m_sptCourseInfo[3].SetText(Define.BobInfo_Point[m_nSelCourseID]);
		m_sptCourseInfo[4].SetText(Define.BobInfo_Caution[m_nSelCourseID]);
		
		m_ubMembership.SetButtonManualState((CXMLManager.IsMembership(m_nSelCourseID) ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0));
		
		int nIndex = 0;
		foreach(GameObject objPanel in m_objCoursePanel)
		{
			CUIBase[] ubList = objPanel.GetComponentsInChildren<CUIBase>(true);	
			foreach(CUIBase ubTemp in ubList)
			{
				if(ubTemp.name.Contains("Panel"))
				{
					// A panel is unlocked if its course is at or below the last reached course or
					// has membership. Unlocked panels use TEX0, or TEX1 when selected. Locked
					// panels use TEX2, or TEX3 when selected.
					if(m_nLastCourseID >= nIndex || CXMLManager.IsMembership(nIndex))
					{
						ubTemp.SetButtonManualState(TOUCH_STATE.TS_TEX0);
						if(m_nSelCourseID == nIndex)
						{
							ubTemp.SetButtonManualState(TOUCH_STATE.TS_TEX1);
						}
					}
					else
					{
						ubTemp.SetButtonManualState(TOUCH_STATE.TS_TEX2);
						if(m_nSelCourseID == nIndex)
						{
							ubTemp.SetButtonManualState(TOUCH_STATE.TS_TEX3);
						}
					}
				}
			}	
			nIndex++;
		}

		// SetPointInfo runs last, so its start-button decision is the final one.
		SetPointInfo();
	}
	
	void BobSelect(object Value)
	{
		if(LoadingManager.m_LodingProcess != null) return;
		
		if(Value == null) return;
		
		if(m_clsSoundManager)
		{
			m_clsSoundManager.PlaySound(Define.SOUND_BUTTON);	
		}
		
		// The first character of the value is the slot number. The bob kind is read from that slot
		// and saved as the current selection.
		m_bSelectSlot = System.Convert.ToByte(Value.ToString().Substring(0, 1));
		m_bBobSelect = CXMLManager.GetSlotBobKind(m_bSelectSlot);	
		
		CXMLManager.SetSelectBob(m_bBobSelect);
		
		SetSlotInfo();
		
		SetBobInfo();	
		
		SetPointInfo();
	}
	
	void SetSlotInfo()
	{
		for(byte ii = 0; ii < 5; ii++)
		{
			byte bKind = CXMLManager.GetSlotBobKind(ii);
			// A slot whose kind is 5 is disabled and keeps its previous textures; any other kind
			// indexes the slot texture tables.
			if(bKind == 5)
			{
				m_ubBobSelect[ii].SetUseStatus(false);		
			}
			else
			{
				m_ubBobSelect[ii].SetUseStatus(true);	
				m_ubBobSelect[ii].SetTexture(TEXTURE_STATE.normal, m_texBobNormal[bKind]);
				m_ubBobSelect[ii].SetTexture(TEXTURE_STATE.hover, m_texBobClick[bKind]);	
				m_ubBobSelect[ii].SetTexture(TEXTURE_STATE.armed, m_texBobClick[bKind]);	
			}
		}
	}
	
	void SetBobInfo()
	{
		for(byte ii = 0; ii < 5; ii++)
		{
			// Only the selected slot is shown pressed.
			if(ii == m_bSelectSlot)
			{
				m_ubBobSelect[ii].SetButtonManualState(TOUCH_STATE.TS_DOWN);
			}
			else
			{
				m_ubBobSelect[ii].SetButtonManualState(TOUCH_STATE.TS_NONE);
			}
		}
		
		// Each bob kind feeds its three Define stat values to the gauges. A kind matching no case
		// leaves the gauges as they were.
		switch(m_bBobSelect)
		{
		case Define.BOBKIND_RED:
			SetGaugeBar(0, Define.BobValue_Red[0]);			
			SetGaugeBar(1, Define.BobValue_Red[1]);
			SetGaugeBar(2, Define.BobValue_Red[2]);
		break;
		case Define.BOBKIND_BLUE:
			SetGaugeBar(0, Define.BobValue_Blue[0]);			
			SetGaugeBar(1, Define.BobValue_Blue[1]);
			SetGaugeBar(2, Define.BobValue_Blue[2]);
		break;
		case Define.BOBKIND_YELLOW:
			SetGaugeBar(0, Define.BobValue_Yellow[0]);			
			SetGaugeBar(1, Define.BobValue_Yellow[1]);
			SetGaugeBar(2, Define.BobValue_Yellow[2]);
		break;
		case Define.BOBKIND_PURPLE:
			SetGaugeBar(0, Define.BobValue_Purple[0]);			
			SetGaugeBar(1, Define.BobValue_Purple[1]);
			SetGaugeBar(2, Define.BobValue_Purple[2]);
		break;
		case Define.BOBKIND_WHITE:
			SetGaugeBar(0, Define.BobValue_White[0]);			
			SetGaugeBar(1, Define.BobValue_White[1]);
			SetGaugeBar(2, Define.BobValue_White[2]);
		break;
		}
	}
	
	void SetGaugeBar(int nIndex, int nValue)
	{	
		// Higher values shorten the bar and shift it right. Value 40 gives length 129 at x 358.2,
		// value 0 gives 215 at x 315, and value 100 gives 0 at x 423.
		float fLength = (100 - nValue) / 100.0f * 215.0f;
		float fPosition = 315.0f + (nValue / 100.0f * 108.0f);
		
		// Only x is replaced, so y and z of scale and position come from the bar's base values.
		Vector3 v3ScaleData = m_ubGaugeBar[nIndex].GetBaseScale();
		v3ScaleData.x = fLength;
		m_ubGaugeBar[nIndex].SetScale(v3ScaleData);
		
		Vector3 v3Position = m_ubGaugeBar[nIndex].GetBasePosition();
		v3Position.x = fPosition;
		m_ubGaugeBar[nIndex].SetPosition(v3Position);
	}
	
	public void SetPointInfo()
	{
		int nPointValue = CXMLManager.GetCoin();
		m_sptPoint.SetText(nPointValue.ToString());

		string strAdmission = (CXMLManager.IsMembership(m_nSelCourseID) ? Define.STRING_TICKETFREE : Define.STRING_TICKETNEED);
		m_sptAdmission.SetText(strAdmission);
		
		m_sptFinish.SetText(Define.Finish_Point[m_nSelCourseID].ToString());
		
		bool isTicket = CXMLManager.IsTicket();
		// Checks run in order. A locked course without membership shows the next-course message.
		// Otherwise, a missing ticket without membership shows the no-ticket message. Either case
		// disables start; if neither applies, start is enabled and the message cleared.
		if(m_nLastCourseID < m_nSelCourseID && !CXMLManager.IsMembership(m_nSelCourseID))
		{			
			m_sptPointNotice[5].SetText(Define.STRING_NEXTCOURSE, Color.blue);
			m_clsCourseManager.SetStartButton(false);
		}
		else if(!isTicket && !CXMLManager.IsMembership(m_nSelCourseID))
		{
			m_sptPointNotice[5].SetText(Define.STRING_TICKETNONE, Color.red);
			m_clsCourseManager.SetStartButton(false);
		}
		else
		{
			m_sptPointNotice[5].SetText(string.Empty);
			m_clsCourseManager.SetStartButton(true);
		}
	}
	
	void StartClick()
	{
		if(LoadingManager.m_LodingProcess != null) return;
		
		if(m_isGameStart) return;
		
		if(m_clsCourseManager)
		{
			m_clsCourseManager.SoundButton();
		}
				
		m_isGameStart = true;
		
		// 친구랭크확인위한 유저등록
		CallMyRank();
							
		// Stores the chosen course and bob in CXMLManager before the delayed start.
		CXMLManager.m_nSelCourseID = m_nSelCourseID;
		CXMLManager.SetSelectBob(m_bBobSelect);
		
		if(CXMLManager.IsMembership(m_nSelCourseID))
		{
			// Nothing
		}
		else
		{
			// Non-members spend one ticket. The animation runs first because EventTicketShow picks
			// the image from the ticket count before it drops.
			EventTicketShow(false);
			CXMLManager.SetTicketValue(-1);
		}
		
		// With fewer than 5 tickets left after spending, the input manager's auto ticket count is
		// set.
		if(CXMLManager.GetTicketNo() < 5)
		{
			m_clsInputManager.SetAutoTicketCount();
		}

		Define.Log("StartClick = " + CXMLManager.GetTicketNo());

		// GameStart runs one second later and clears m_isGameStart.
		Invoke ("GameStart", 1.0f);		
	}
	
	void GameStart()            
	{		
		m_isGameStart = false;
		
		m_clsCourseManager.StartClick(m_nSelCourseID);
	}
	
	void PayInstall()
	{
		
	}
	
	void PointSystem()
	{
		if(m_clsCourseManager != null)
		{
			m_clsCourseManager.PointSystem();
		}
	}
	
	void Quit()
	{
		Application.Quit();	
	}
	
	void ShowNoticeFree()
	{
		// Cycles notices 0 to 6, wrapping to 0. Each call schedules the next one 10 seconds later,
		// so the text changes every 10 seconds.
		if(m_nNoticeIndex > 6)
		{
			m_nNoticeIndex = 0;
		}
		
		string strNotice = string.Empty;	
		
		Color FontColor = Color.yellow;
		
		switch(m_nNoticeIndex)
		{
		case 0: 
			strNotice = Define.STRING_TEXTNOTICE0; 
			FontColor = Color.yellow;
		break;
		case 1: 
			strNotice = Define.STRING_TEXTNOTICE1; 
			FontColor = Color.cyan;
		break;
		case 2: 
			strNotice = Define.STRING_TEXTNOTICE2; 
			FontColor = Color.white;
		break;
		case 3: 
			strNotice = Define.STRING_TEXTNOTICE3; 
			FontColor = Color.green;
		break;
		case 4: 
			strNotice = Define.STRING_TEXTNOTICE4; 
			FontColor = Color.white;
		break;
		case 5: 
			strNotice = Define.STRING_TEXTNOTICE5; 
			FontColor = Color.green;
		break;
		case 6: 
			strNotice = Define.STRING_TEXTNOTICE6; 
			FontColor = Color.cyan;
		break;
		}
		
		m_sptPointNotice[0].SetText(strNotice, FontColor);
		m_nNoticeIndex++;
		
		Invoke("ShowNoticeFree", 10.0f);
	}
	
	private void CallMyRank()
	{			
		// The rank list is cleared even when nothing is sent, which happens if the network is down
		// or there is no local rank data.
		m_clsDataManager.m_clsMyRank.Clear();
		
		if(NetManager._IsNetworkOK())
		{
			CCourseRankData clsCourse = CXMLManager.GetCourseRankData(m_nSelCourseID, 0);
			if(clsCourse != null)
			{
				NetManager._MyRankInfo(Define.MYRANK_GAMEINIT, CXMLManager.GetIdentity(), m_nSelCourseID, (uint)clsCourse.m_nRecord, (uint)clsCourse.m_nSpeed, 0, clsCourse.m_bBobKind);			
			}
		}
	}
	
	public void ShowTicketImage()
	{
		// Resets all six images to their second base position and scale and hides them, undoing
		// any EventTicketShow animation.
		for(int ii = 0; ii < 6; ii++)
		{
			m_ubTicketImage[ii].SetPosition(m_ubTicketImage[ii].GetBasePosition2());
			m_ubTicketImage[ii].SetScale(m_ubTicketImage[ii].GetBaseScale2());
			m_ubTicketImage[ii].SetButtonManualState(TOUCH_STATE.TS_NOUSE);
		}
		
		// Then shows one image per owned ticket, capped at Define.TICKET_MAX, and writes "FULL" in
		// place of the timer when the cap is reached.
		if(CXMLManager.GetTicketNo() >= Define.TICKET_MAX)
		{
			m_sptPointNotice[6].SetText("FULL");
			
			for(int ii = 0; ii < Define.TICKET_MAX; ii++)
			{
				m_ubTicketImage[ii].SetButtonManualState(TOUCH_STATE.TS_NONE);
			}
		}
		else
		{
			for(int ii = 0; ii < CXMLManager.GetTicketNo(); ii++)
		 	{
				m_ubTicketImage[ii].SetButtonManualState(TOUCH_STATE.TS_NONE);
			}
		}
	}
	
	public void AutoTicketTime(int nAutoTicketSecond)
	{
		if(CXMLManager.GetTicketNo() < Define.TICKET_MAX)
		{
			// Shows the time left until the next automatic ticket as m:ss, so 125 remaining
			// seconds displays 2:05. Nothing is written when tickets are full, so "FULL" stays.
			int nSecond = Define.TICKET_AUTOCREATE - nAutoTicketSecond;
			int nMinutes = nSecond / 60;
			int nSecSecond = nSecond % 60;
			
			string strTime = nMinutes.ToString() + (nSecSecond < 10 ? ":0" + nSecSecond.ToString() : ":" + nSecSecond.ToString());
			
			m_sptPointNotice[6].SetText(strTime);
		}
	}
	
	public void EventTicketShow(bool isCreate)
	{
		CUIBase ubTicket = null;
		
		// Ticket counts 1 to 5 map to images 0 to 4. Any other count uses image 5, which is made
		// visible first.
		switch(CXMLManager.GetTicketNo())
		{
		case 1:
			ubTicket = m_ubTicketImage[0];
		break;
		case 2:
			ubTicket = m_ubTicketImage[1];
		break;
		case 3:
			ubTicket = m_ubTicketImage[2];
		break;
		case 4:
			ubTicket = m_ubTicketImage[3];
		break;
		case 5:
			ubTicket = m_ubTicketImage[4];
		break;
		default:
			m_ubTicketImage[5].SetButtonManualState(TOUCH_STATE.TS_NONE);
			
			ubTicket = m_ubTicketImage[5];
		break;
		}		
		
		if(null != ubTicket)
		{
			if(!isCreate)
			{
				// When spending, the image moves from its base position to (555, 440) while
				// scaling to (5, 6.5) over 0.8 seconds.
				ubTicket.Move(ubTicket.GetBasePosition2(), new Vector2(555, 440), 0.8f);
				ubTicket.ScaleChange(ubTicket.GetBaseScale2(), new Vector2(5, 6.5f), 0.8f);
			}
			else
			{
				ubTicket.SetPosition(ubTicket.GetBasePosition2());
				ubTicket.SetScale(ubTicket.GetBaseScale2());
				
				m_ubEventTicket = ubTicket;
				
				// Stopping by name first means a new ticket restarts the blink rather than running
				// two blinks that share m_ubEventTicket.
				StopCoroutine("CreateTicket");
				StartCoroutine("CreateTicket");
			}
		}
	}
	
	/// <summary>
	/// Blinks the stored ticket between TEX1 and TEX3 in 0.5 second steps and plays the coin sound
	/// twice. After about two seconds it redraws the tickets and point info.
	/// </summary>
	IEnumerator CreateTicket()
	{		
		m_ubEventTicket.SetButtonManualState(TOUCH_STATE.TS_TEX1);
		if(m_clsSoundManager)
		{
			m_clsSoundManager.PlaySound(Define.SOUND_COINGAIN);	
		}
		yield return new WaitForSeconds(0.5f);
		
		m_ubEventTicket.SetButtonManualState(TOUCH_STATE.TS_TEX3);
		yield return new WaitForSeconds(0.5f);
		
		m_ubEventTicket.SetButtonManualState(TOUCH_STATE.TS_TEX1);
		
		if(m_clsSoundManager)
		{
			m_clsSoundManager.PlaySound(Define.SOUND_COINGAIN);	
		}
		
		yield return new WaitForSeconds(0.5f);
		
		m_ubEventTicket.SetButtonManualState(TOUCH_STATE.TS_TEX3);
		yield return new WaitForSeconds(0.5f);
		
		m_ubEventTicket.SetButtonManualState(TOUCH_STATE.TS_TEX1);
		
		ShowTicketImage();
		SetPointInfo();
		
		m_ubEventTicket = null;
		
		yield return new WaitForEndOfFrame();
	}
	
	void CoinShop()
	{
		m_clsCourseManager.DlgCoinShop();		
	}
	
	void BobShop()
	{
		m_clsCourseManager.DlgBobShop();		
	}
	
	void FreePass()
	{
		m_clsCourseManager.DlgFreePass(m_nSelCourseID);	
	}
	
	void TicketShop()
	{
		m_clsCourseManager.DlgTicketShop();	
	}
	
	/// <summary>
	/// Without the purchase, this opens the coin shop instead of toggling auto start.
	/// </summary>
	void AutoStart()
	{
		bool isAutoStartBuy = CXMLManager.IsAutoStartBuy();
		if(!isAutoStartBuy)
		{
			m_clsCourseManager.DlgCoinShop();
			return;
		}
		
		if(m_clsSoundManager)
		{
			m_clsSoundManager.PlaySound(Define.SOUND_BUTTON);	
		}
		
		bool isAutoStart = CXMLManager.IsAutoStart();
		isAutoStart = !isAutoStart;
		
		CXMLManager.SetAutoStart(isAutoStart);
		
		SetAutoStartInfo();
	}
	
	void SetAutoStartInfo()
	{
		bool isAutoStart = CXMLManager.IsAutoStart();
		m_ubAutoStart.SetButtonManualState(isAutoStart ? TOUCH_STATE.TS_DOWN : TOUCH_STATE.TS_NONE);
	}	
	
	/// <summary>
	/// Redraws tickets, slots, gauges, points, course info and auto start from saved data; the
	/// scroll position and records are left unchanged.
	/// </summary>
	public void RefreshData()
	{
		ShowTicketImage();
		
		SetSlotInfo();
		SetBobInfo();
		
		SetPointInfo();
		
		SetCourseInfo();
		
		SetAutoStartInfo();
	}
}
