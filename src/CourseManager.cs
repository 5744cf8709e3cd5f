/*
 * Runs the course-selection lobby. Start hides the UI set, registers each modal dialog with the
 * input manager, then fades the UI in and checks for a server message. Each dialog opener records
 * m_bDlgKind and hides the course and UI-set roots, and the matching exit restores them and
 * refreshes the course UI, so Escape in Update can close whichever dialog is open. Coin packages
 * are bought through the store bridge on a device, or through a timed fake callback in the editor,
 * and CallBackBuyPoint then grants items through CXMLManager and reports the result through
 * NetManager. Bob, free-pass and ticket purchases spend stored coins directly, and m_isBuyProcess
 * blocks a second purchase until CloseNotice or a shop exit clears it.
 */
using UnityEngine;
using System.Collections;

public class CourseManager : MonoBehaviour
{
	public UICourse m_csUICourse;		// Course별 UI 자식 
	public CUIBase	m_ubStart;
	public CUIBase	m_ubMainBackGround;
	
	////////Dlg - Point System ////////////////////
	public GameObject m_objCoinInfo;
	////////Dlg - Buy Coin  ///////////////////////
	public GameObject m_objBuyCoin;
	
	///////Dlg - Buy Bob ////////////////////////
	public GameObject m_objBuyBob;
	
	///////Dlg - Free Pass ////////////////////////
	public GameObject m_objFreePass;	
	
	/////Dlg - Buy Ticket ////////////////
	public GameObject m_objBuyTicket;
	
	////Dlg - Ghose Racer //////////
	public GameObject m_objGhostRace;
	/// <summary>
	/// Ghost buttons indexed by racer ID 0–4; ShowRandom and SelectGhost index it with values up to
	/// 4, so it needs at least five entries.
	/// </summary>
	public CUIBase[]  m_ubGhost;
	public SpriteText m_ubGhostText;
	public CUIBase	  m_ubAcceptBtn;
	public CUIBase	  m_ubSkipBtn;
	
	public GameObject	m_objUICourse;
	public GameObject	m_objUISet;
	public GameObject	m_objNoticeBack;
	public SpriteText	m_sptNoticeText;
	public SpriteText   m_sptOK;

	//Dlg - Buy Bob
	public CUIBase[] m_ubBobBuyButton;
	
	//Dlg - Free Pass
	public Texture[] m_texFreePassCourse;
	public CUIBase 	m_ubBuyFreePass;
	public CUIBase	m_ubFreePassExit;
	public CUIBase	m_ubFreePassCourse;
	public SpriteText m_sptFreePassPrice;

	//Dlg - Server Notice
	public GameObject m_objServerNotice;
	public SpriteText m_sptServerText;
	
	//Dlg = Buy Coin - Auto Start
	public CUIBase	m_ubAutoStartBtn;
	/// <summary>
	/// Blinked by SetAutoStartNotice while the auto-start package is not yet owned.
	/// </summary>
	public CUIBase	m_ubAutoStartNotice;

	private CSoundManager	m_csSoundManager;
	private CInputManager	m_csInputManager;
	/// <summary>
	/// Stays null when the scene has no LoadingManager object, and ExitClick then quits the
	/// application instead of changing scene.
	/// </summary>
	private LoadingManager	m_csLoadingManager = null;

	/// <summary>
	/// Built by StartClick and read later by GameStart, possibly after the ghost-racer dialog
	/// delays the load.
	/// </summary>
	private string m_strSceneName = string.Empty;
	/// <summary>
	/// Set from the first '_' field of BuyCoin's argument; CallBackBuyPoint picks the package from
	/// it and also reports it.
	/// </summary>
	private int		m_nBuyCoin = 0;
	private byte	m_bDlgKind = 0; // 0:Course 1:Point Info 2:Coin 3:Bob 4:Free Pass 5:Ticket 6:GhostRace
	private int	m_nFreePassCourseID = 0;
	/// <summary>
	/// Set by every Buy* entry point and cleared by CloseNotice or a shop exit, so only one
	/// purchase runs at a time.
	/// </summary>
	private bool	m_isBuyProcess = false;
	/// <summary>
	/// While true, SetAutoStartNotice keeps rescheduling itself; m_isAutoStartOn is the blink phase
	/// it toggles.
	/// </summary>
	private bool	m_isAutoStartNotice = false;
	private bool	m_isAutoStartOn = true;

	// Use this for initialization
	void Start () {
		// LoadingManager is optional here; without it the field stays null.
		if(GameObject.Find("LoadingManager"))
		{
			m_csLoadingManager = GameObject.Find("LoadingManager").GetComponent(typeof(LoadingManager)) as LoadingManager;
		}
		// Every GUITexture except BackGround is hidden until EnableComponents turns them back on
		// 0.5 s later.
		GUITexture[] aChildrenGUI = GameObject.Find("UISet").GetComponentsInChildren<GUITexture>(true);
		foreach(GUITexture subChild in aChildrenGUI)
		{
			if(subChild.name != "BackGround") 
				subChild.enabled = false;
		}

		// Alpha starts at 0 so the FadeIn in EnableComponents begins from fully transparent.
		CUIBase[] aChildren = GameObject.Find("UISet").GetComponentsInChildren<CUIBase>(true);
		foreach(CUIBase subChild in aChildren)
		{
			if(subChild.name != "BackGround")
				subChild.SetAlpha(0);
		}
		
		// Labels are found by name fragment, so any SpriteText whose name contains PlayText or
		// ExitText gets the shared string.
		SpriteText[] aChildText = GameObject.Find("UISet").GetComponentsInChildren<SpriteText>(true);
		foreach(SpriteText subChild in aChildText)
		{
			if(subChild.name.Contains("PlayText"))
				subChild.SetAlphaText(1,Define.STRING_PLAY);
			else if(subChild.name.Contains("ExitText"))
				subChild.SetAlphaText(1,Define.STRING_EXIT);
		}

	
		if(GameObject.Find("SoundManager"))
		{
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent(typeof(CSoundManager)) as CSoundManager;
			m_csSoundManager.PlayBGM(Define.BGM_LOBY);
		}
		
		//---------------------------------
		//	Link Object UI
		//---------------------------------	
		if(GameObject.Find("InputManager"))
		{
			// Every dialog setup below runs only when an InputManager object exists.
			m_csInputManager = GameObject.Find("InputManager").GetComponent(typeof(CInputManager)) as CInputManager;
			m_csInputManager.SetUIList();
		
			//Dlg - Point System 
			m_objCoinInfo.SetActive(true);
			// Each dialog is switched on just around its input-manager calls with its status
			// false, then hidden again, so all dialogs start closed; only the openers later set
			// their status true.
			m_csInputManager.SetStatus(m_objCoinInfo,false);
			m_csInputManager.SetUIList("DlgCoinInfo");
			m_sptOK.SetText(Define.STRING_OK);
			m_objCoinInfo.SetActive(false);
	
	
			////Dlg - Buy Coin  ///////////////////////
			m_objBuyCoin.SetActive(true);
			m_csInputManager.SetStatus(m_objBuyCoin,false);
			m_csInputManager.SetUIList("DlgBuyCoin");
			m_objBuyCoin.SetActive(false);

			//Dlg - Buy Bob 
			m_objBuyBob.SetActive(true);
			m_csInputManager.SetStatus(m_objBuyBob,false);
			m_csInputManager.SetUIList("DlgBuyBob");
			m_objBuyBob.SetActive(false);
			
			///Dlg - Free Pass 
			m_objFreePass.SetActive(true);
			m_csInputManager.SetStatus(m_objFreePass,false);
			m_csInputManager.SetUIList("DlgFreePass");
			m_objFreePass.SetActive(false);

			//Dlg - Buy Ticket 
			m_objBuyTicket.SetActive(true);
			m_csInputManager.SetStatus(m_objBuyTicket,false);
			m_csInputManager.SetUIList("DlgBuyTicket");
			m_objBuyTicket.SetActive(false);

			//Dlg - GhostRace
			m_objGhostRace.SetActive(true);
			m_csInputManager.SetStatus(m_objGhostRace, false);
			m_csInputManager.SetUIList("DlgGhostRace");
			m_objGhostRace.SetActive(false);


			//Dlg - Notice
			m_objServerNotice.SetActive(true);
			m_csInputManager.SetStatus(m_objServerNotice, false);
			m_csInputManager.SetUIList("ServerMessage");
			m_objServerNotice.SetActive(false);
		}
		
		m_ubMainBackGround.SetTextureDisplay(TOUCH_STATE.TS_TEX0);

		// The delay lets Start finish hiding and zeroing alpha before the fade-in starts.
		Invoke( "EnableComponents" , 0.5f );
		
		//Setup UI
		m_csUICourse.InitUI(this);
		//ServerNotice Check
		Invoke( "ServerMsgCheck" , 2.0f);

	}
	
	void Update()
	{
		// Escape closes the open dialog. The ghost-racer case starts the game directly, so
		// m_nRacingID keeps the -1 that StartClick set unless GhostAccept has run. With no dialog
		// open, including while the server notice is shown because it never sets m_bDlgKind,
		// Escape leaves the scene.
		if(Input.GetKeyUp(KeyCode.Escape)) 
		{
			switch(m_bDlgKind)
			{
			case Define.DLGKIND_COININFO: 	PointOK();break;
			case Define.DLGKIND_COINSHOP:	DlgCoinShopExit();break;
			case Define.DLGKIND_BOBSHOP:	DlgBobShopExit();break;
			case Define.DLGKIND_FREEPASS: 	DlgFreePassExit();break;
			case Define.DLGKIND_TICKETSHOP:	DlgTicketShopExit();break;
			case Define.DLGKIND_GHOSTRACER:	GameStart();break;
			default:	ExitClick();break;
			}
		}
	}
	
	void EnableComponents()
	{
		// Returns quietly if the UI set has already been destroyed before the delayed call runs.
		if(null == GameObject.Find("UISet"))
			return ;
		
		// Unlike Start, this also enables the BackGround texture, but only non-background elements
		// fade.
		GUITexture[] aChildrenGUI = GameObject.Find("UISet").GetComponentsInChildren<GUITexture>(true);
		foreach(GUITexture subChild in aChildrenGUI)
		{
			subChild.enabled = true;
		}

		CUIBase[] aChildren = GameObject.Find("UISet").GetComponentsInChildren<CUIBase>(true);
		foreach(CUIBase subChild in aChildren)
		{ 
			if(subChild.name != "BackGround")
				subChild.FadeIn(1); 
		}
	}

	public void SetStartButton(bool isActive)
	{
		m_ubStart.SetUseStatus(isActive);
	}
	
	public void StartClick(int nSelCourseID)
	{
		Define.Log("StartClick = " + nSelCourseID);
		// Course IDs under 10 are zero-padded to two digits: 3 gives GameScene_03 and 12 gives
		// GameScene_12.
		m_strSceneName = "GameScene_";
		if(nSelCourseID < 10)
		{
			m_strSceneName = m_strSceneName + "0" + nSelCourseID;
		}else{
			m_strSceneName = m_strSceneName + nSelCourseID;
		}
		
		// Cleared so a course that skips the ghost dialog loads with no ghost racer chosen.
		CXMLManager.m_nRacingID = -1;
		// Only course IDs below 5 go through the ghost-racer selection before loading.
		if(nSelCourseID < 5)
		{
			DlgGhostRacer();
		}else{
			GameStart();
		}
	}
	
	void GameStart()
	{
		// A non-null static loading process means a scene load is already running, so a second
		// request is ignored; the dialog openers use the same guard.
		if(null != LoadingManager.m_LodingProcess) return ;
		LoadingManager.LodingProcess(Application.LoadLevelAsync(m_strSceneName), m_strSceneName );
	}
	
	void ExitClick()
	{
		if(null != LoadingManager.m_LodingProcess) return ;
		SoundButton();
		
		// Returns to the main scene through the loading manager when one exists, otherwise quits.
		if(m_csLoadingManager != null )
		{
			m_csLoadingManager.GotoMainScene();
		}else{
			Application.Quit();
		}
	}
	
	public void SoundButton()
	{
		if(m_csSoundManager)
		{
			m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		}
	}
		
		
	//Dlg - Point System 
	public void PointSystem()
	{
		if(null != LoadingManager.m_LodingProcess) return ;
		SoundButton();
		// Opener pattern shared by all dialogs: record the kind for Escape, enable the dialog and
		// its input, and hide the course and UI-set roots until the exit restores them.
		m_bDlgKind = Define.DLGKIND_COININFO;
		
		m_objCoinInfo.SetActive(true);
		m_csInputManager.SetStatus(m_objCoinInfo,true);
		
		m_objUICourse.SetActive(false);
		m_objUISet.SetActive(false);

	}

	void PointOK()
	{
		SoundButton();
		m_bDlgKind = Define.DLGKIND_NONE;
		
		m_csInputManager.SetStatus(m_objCoinInfo,false);
		m_objCoinInfo.SetActive(false);
		
		m_objUICourse.SetActive(true);
		m_objUISet.SetActive(true);
		
		// Refreshes the course UI because the dialog may have changed coins or items shown there.
		m_csUICourse.RefreshData();
	}
	
	
	////Dlg - Buy Coin  ///////////////////////
	public void DlgCoinShop()
	{
		if(null != LoadingManager.m_LodingProcess) return ;
		SoundButton();
		m_bDlgKind = Define.DLGKIND_COINSHOP;
		m_objBuyCoin.SetActive(true);
		m_csInputManager.SetStatus(m_objBuyCoin,true);
		
		m_objUICourse.SetActive(false);
		m_objUISet.SetActive(false);
		
		// If auto-start was already bought, its button is disabled and the notice stays static;
		// otherwise the notice starts blinking every 0.5 s.
		bool isAutoStart = CXMLManager.IsAutoStartBuy() ; 
		if(isAutoStart)
		{
			m_ubAutoStartBtn.SetUseStatus(false);
			m_ubAutoStartNotice.SetButtonManualState(TOUCH_STATE.TS_NONE);
		}else{
			m_isAutoStartNotice = true;
			m_isAutoStartOn = true;
			m_ubAutoStartNotice.SetButtonManualState(TOUCH_STATE.TS_NONE);
			Invoke("SetAutoStartNotice",0.5f);
		}

		// Clears any notice left from an earlier purchase.
		Define.SetActiveRecursively(m_objNoticeBack , false);
		m_sptNoticeText.SetText(string.Empty);
	}
	
	void SetAutoStartNotice()
	{
		// Each tick reschedules itself before drawing, alternating TS_TEX1 and TS_TEX0. Once
		// BuyCoin or DlgCoinShopExit clears the flag, the next tick resets the notice to TS_NONE
		// and the chain stops.
		if(m_isAutoStartNotice)
		{
			m_isAutoStartOn = !m_isAutoStartOn;
			Invoke( "SetAutoStartNotice" , 0.5f );
			
			TOUCH_STATE tsStatus = TOUCH_STATE.TS_TEX0;
			if(m_isAutoStartOn == false) tsStatus = TOUCH_STATE.TS_TEX1;
			m_ubAutoStartNotice.SetButtonManualState(tsStatus);
		}else{
			m_isAutoStartOn = true;
			m_ubAutoStartNotice.SetButtonManualState(TOUCH_STATE.TS_NONE);
		}
	}
	
	void DlgCoinShopExit()
	{
		SoundButton();
		m_bDlgKind = Define.DLGKIND_NONE;
		m_isAutoStartNotice = false;

		m_csInputManager.SetStatus(m_objBuyCoin,false);
		m_objBuyCoin.SetActive(false);
		
		m_objUICourse.SetActive(true);
		m_objUISet.SetActive(true);
		
		m_csUICourse.RefreshData();

		// Clearing here lets a failed or cancelled purchase be retried after the shop is reopened.
		m_isBuyProcess = false;
	}
	
	

	void BuyCoin(object Value)
	{
		// Ignored while a scene load or another purchase is running, or when no value is passed.
		if(null != LoadingManager.m_LodingProcess || Value == null || m_isBuyProcess ) return ;
		m_isAutoStartNotice = false;
		m_isBuyProcess =true;
		// Value's text before the first '_' is the coin amount, so "5000_x" gives 5000; a
		// non-numeric first field makes Convert.ToInt32 throw.
		string[] strSplit = Value.ToString().Split('_');
		SoundButton();
		m_nBuyCoin = System.Convert.ToInt32(strSplit[0]);
		
		// On a device the store bridge is called; in the editor a successful callback is simulated
		// after 3 seconds.
		if(!Application.isEditor)
		{
			switch(CXMLManager.m_nAppStoreKind)
			{
			// Store kind 0 maps each listed amount to its own product code, and any unlisted
			// amount sends 0.
			case 0: 
				{
					int nBuyKind=0;
					switch(m_nBuyCoin)
					{
					case 1000: 	nBuyKind = 20000;	break;
					case 2000: 	nBuyKind = 60000;	break;
					case 3000: 	nBuyKind = 120000;	break;
					case 5000: 	nBuyKind = 260000;	break;
					case 10000: 	nBuyKind = 560000;	break;
					case 20000: 	nBuyKind = 1500000;	break;
					default: 	nBuyKind = 0;	break;
					}
					AndroidManager.BuyPoint(nBuyKind);
					break;
				}
			// Store kind 1 maps the six listed amounts to indices 0–5, and unlisted amounts leave
			// 0. Any other store kind makes no call, so m_isBuyProcess stays set until the shop is
			// closed.
			case 1 : 
				{
					int nBuyKind=0;
					switch(m_nBuyCoin)
					{
					case 10000: 	nBuyKind = 0;	break;
					case 40000: 	nBuyKind = 1;	break;
					case 80000: 	nBuyKind = 2;	break;
					case 200000: 	nBuyKind = 3;	break;
					case 600000: 	nBuyKind = 4;	break;
					case 1800000: 	nBuyKind = 5;	break;
					}
					AndroidManager.BuyPoint(nBuyKind);
					break;
				}
			}
		}else{		
			Invoke("AutoCallBack", 3);
		}


	}
	
	void AutoCallBack()
	{
			// The leading 0 field makes CallBackBuyPoint take the success branch.
			string strResult = "0#Success_Program";
			CallBackBuyPoint (strResult);
	}
	/// <summary>
	/// Receives "code#detail" strings from PurchaseComplete and AutoCallBack; "0#Success_Program"
	/// splits to code 0.
	/// </summary>
	public void CallBackBuyPoint(string strResult)
	{
		Define.Log("CallBackBuyPoint Return = " + strResult);
		
		string[] strSplitResult = strResult.ToString().Split('#');
		int nResultKind = System.Convert.ToInt32(strSplitResult[0]) ; //0 success , 1 user cancel , 2 fail

		bool isResult = false;			
		string strString = string.Empty;
		bool isAutoStart = false;
		switch(nResultKind)
		{
		case 0: 
			{
				string strNotice = string.Empty;
				// Grants depend on the amount chosen in BuyCoin. Bob slots are only set when that
				// bob is not already owned, and an unlisted amount grants nothing but still
				// reports success with an empty package name.
				switch(m_nBuyCoin)
				{
				case 1000: 	
					strNotice = "the Package A ";
					CXMLManager.SetTicketValue(100);	
					CXMLManager.SetCoin(10000);
					byte bSlot01 = 1;	
					if(false == CXMLManager.IsExistsBob(bSlot01))
						CXMLManager.SetSlotBob(bSlot01);	
					bSlot01 = 3;	
					if(false == CXMLManager.IsExistsBob(bSlot01))
						CXMLManager.SetSlotBob(bSlot01);	break;
				case 2000: 	
					strNotice = "the Package B ";
					CXMLManager.SetTicketValue(500);	
					CXMLManager.SetCoin(30000);	
					byte bSlot02 = 2;	
					if(false == CXMLManager.IsExistsBob(bSlot02))
						CXMLManager.SetSlotBob(bSlot02);	
					bSlot02 = 4;	
					if(false == CXMLManager.IsExistsBob(bSlot02))
						CXMLManager.SetSlotBob(bSlot02);	break;
				case 3000: 	
					strNotice = "the Package C ";
					CXMLManager.SetTicketValue(1000);	
					CXMLManager.SetCoin(60000);	
					byte bSlot03 = 2;	
					if(false == CXMLManager.IsExistsBob(bSlot03))
						CXMLManager.SetSlotBob(bSlot03);	
					bSlot03 = 3;	
					if(false == CXMLManager.IsExistsBob(bSlot03))
						CXMLManager.SetSlotBob(bSlot03);
					bSlot03 = 4;	
					if(false == CXMLManager.IsExistsBob(bSlot03))
						CXMLManager.SetSlotBob(bSlot03);	break;
				case 5000: 	
					strNotice = "the Package D ";
					CXMLManager.SetUnlimitedTicket();	
					CXMLManager.SetCoin(150000);	
					CXMLManager.SetAllBob();
					break;
				case 10000: 	
					strNotice = "the Package E ";
					CXMLManager.SetFreeTicket();
					CXMLManager.SetCoin(400000);	
					CXMLManager.SetAllBob();
					break;
				case 20000: 	
					strNotice = "the Package F ";
					CXMLManager.SetAutoStartBuy();
					CXMLManager.SetAutoStart(true);	
					CXMLManager.SetTicketValue(10);	
					// Rewritten to 1000 so the report below carries 1000 rather than 20000 for
					// this package.
					m_nBuyCoin = 1000;
					isAutoStart = true;
					break;
				}
				Define.Log("Ticket Num = " + CXMLManager.GetTicketNo());
				Define.Log("Coin      = " + CXMLManager.GetCoin());
				strString = strNotice + Define.STRING_BUYPACKAGE;
				isResult = true;
				break;
			}
		case 1: 
			{
				strString = Define.STRING_BUYPOINTCANCEL;
				isResult = false;break;
			}
		default: 		
			{
				// Any code other than 0 or 1 is treated as failure and normalised to 2 for
				// reporting.
				nResultKind = 2;
				strString = Define.STRING_BUYPOINTFAIL;
				isResult = false;
				// A store-initialisation result containing FAIL is reported separately, with the
				// store kind offset by 1000 and the text cut to at most 99 characters.
				string strFAIL = AndroidManager.GetInAppInitResult();
				if(strFAIL.Contains("FAIL"))
				{
					strFAIL = strFAIL.Substring(0,strFAIL.Length>99?99:strFAIL.Length );
					NetManager._PaidInfo( 1000+CXMLManager.m_nAppStoreKind , nResultKind , 	m_nBuyCoin , strFAIL);
				}
				break;
			}
		}

		Define.SetActiveRecursively(m_objNoticeBack , true);
		m_sptNoticeText.SetText(strString);

		// CloseNotice also clears m_isBuyProcess after 3 s. Only a success closes the shop, so
		// after a cancel or failure the shop stays open for another try.
		Invoke("CloseNotice",3);
		if(isResult)
		{
			Invoke("DlgCoinShopExit",3);
		}
		// Cut to the first 99 characters; a 150-character message is sent as its first 99.
		string strErrorMessage = CXMLManager.GetOptionData().m_szLastInputName + (isAutoStart?"AutoStart":string.Empty) + " Result = " + strResult;
			strErrorMessage = strErrorMessage.Substring(0,strErrorMessage.Length>99?99:strErrorMessage.Length );
		
		// Coin-package results are reported with the plain store kind; bob, free-pass and ticket
		// reports add 100, 200 and 300.
		NetManager._PaidInfo( CXMLManager.m_nAppStoreKind , nResultKind , 	m_nBuyCoin , strErrorMessage);
	}
	
	void CloseNotice()
	{
		// Clearing the purchase lock here means every purchase path unlocks 3 s after its notice
		// appears.
		m_isBuyProcess = false;
		
		Define.SetActiveRecursively( m_objNoticeBack , false );
	}
	
	////////Dlg - Buy Bob ////////////////////
	public void DlgBobShop()
	{
		if(null != LoadingManager.m_LodingProcess) return ;
		SoundButton();
		m_bDlgKind = Define.DLGKIND_BOBSHOP;
		
		m_objBuyBob.SetActive(true);
		m_csInputManager.SetStatus(m_objBuyBob,true);
		
		m_objUICourse.SetActive(false);
		m_objUISet.SetActive(false);
		
		// Slots 1–4 are read; kind 5 is skipped, and every other kind disables that bob's buy
		// button so an owned bob cannot be picked again. Null button entries are skipped.
		for(byte i=1 ; i< 5; i++)
		{
			byte bSlotBob = CXMLManager.GetSlotBobKind(i);
			if(bSlotBob != 5)
			{
				if(null != m_ubBobBuyButton[(int)bSlotBob])
				m_ubBobBuyButton[(int)bSlotBob].SetUseStatus(false);
			}
		}

		Define.SetActiveRecursively(m_objNoticeBack , false );
		m_sptNoticeText.SetText(string.Empty);
	}
	
	void DlgBobShopExit()
	{
		SoundButton();
		m_bDlgKind = Define.DLGKIND_NONE;
		
		m_csInputManager.SetStatus(m_objBuyBob,false);
		m_objBuyBob.SetActive(false);
		
		m_objUICourse.SetActive(true);
		m_objUISet.SetActive(true);
		
		m_csUICourse.RefreshData();
	}
	
	void BuyBob(object Value)
	{
		if(null != LoadingManager.m_LodingProcess || Value == null || m_isBuyProcess ) return ;
		m_isBuyProcess =true;
		SoundButton();
		string[] strSplit = Value.ToString().Split('_');
		
		// The first '_' field is the bob kind and indexes BOBPRICE_COIN, so it must be within that
		// array.
		byte bSelectItem = System.Convert.ToByte(strSplit[0]); 
		int nBobPrice = Define.BOBPRICE_COIN[(int)bSelectItem];
		int nCoin = CXMLManager.GetCoin();
		bool isAlreadyExists = false;
		// Scans slots 1–4, skipping kind 5, to see whether the chosen bob is already owned.
		for(byte i=1 ; i< 5; i++)
		{
			byte bSlotBob = CXMLManager.GetSlotBobKind(i);
			if(bSlotBob != 5)
			{
				if(bSelectItem == bSlotBob)
				{
					isAlreadyExists = true;
					break;
				}
			}
		}
		
		// Too few coins is checked before ownership. The notice closes at 3 s, which unlocks
		// purchases, and at 4 s the bob shop closes and the coin shop opens.
		if(nBobPrice > nCoin)
		{
			string strNotice = Define.STRING_BUYPOINTLESS;
			Define.SetActiveRecursively(m_objNoticeBack , true);
			m_sptNoticeText.SetText(strNotice);
			Invoke("CloseNotice",3);
			
			Invoke("DlgBobShopExit",4);
			Invoke("DlgCoinShop",4);
		}else if(true == isAlreadyExists)
		{
			// Owned already: only the notice is shown, and the shop stays open.
			string strNotice = Define.STRING_ALREADYITEM;
			Define.SetActiveRecursively(m_objNoticeBack , true);
			m_sptNoticeText.SetText(strNotice);
			Invoke("CloseNotice",3);
		}else{
			// The success text names the bob for kinds 0–4; any other kind keeps the default text.
			string strBob = "the Blue-";
			switch(bSelectItem)
			{
			case 0: strBob = Define.STRING_REDBOB ; break;
			case 1: strBob = Define.STRING_BLUEBOB ; break;
			case 2: strBob = Define.STRING_ORANGEBOB ; break;
			case 3: strBob = Define.STRING_PURPLEOB ; break;
			case 4: strBob = Define.STRING_WHITE ; break;
			}
			
			string strNotice = strBob + Define.STRING_BUYBOBOK;
			Define.SetActiveRecursively(m_objNoticeBack , true);
			m_sptNoticeText.SetText(strNotice);
			Invoke("CloseNotice",3);
			
			// The bob is granted first, then SetCoin receives the negated price to take the cost
			// off the coin balance.
			CXMLManager.SetSlotBob(bSelectItem);
			CXMLManager.SetCoin(-1*nBobPrice);

			// Buy buttons are refreshed from the slots, so the newly bought bob's button is
			// disabled too.
			for(byte i=1 ; i< 5; i++)
			{
				byte bSlotBob = CXMLManager.GetSlotBobKind(i);
				if(bSlotBob != 5)
				{
					if(null != m_ubBobBuyButton[(int)bSlotBob])
						m_ubBobBuyButton[(int)bSlotBob].SetUseStatus(false);
				}
			}
		
		string strErrorMessage = CXMLManager.GetOptionData().m_szLastInputName + " Result = " + strNotice;
			 strErrorMessage = strErrorMessage.Substring(0,strErrorMessage.Length>99?99:strErrorMessage.Length );
			NetManager._PaidInfo( 100+CXMLManager.m_nAppStoreKind , 0, 		nBobPrice , strErrorMessage);
		}
		
	}
	
	///////////Dlg - Free Pass ////////////////////
	public void DlgFreePass(int nSelCourseID)
	{
		if(null != LoadingManager.m_LodingProcess) return ;
		SoundButton();
		m_bDlgKind = Define.DLGKIND_FREEPASS;
		// The course ID is kept for BuyFreePass and also indexes the course texture and price
		// arrays below, so it must be within both.
		m_nFreePassCourseID = nSelCourseID;
		
		m_objFreePass.SetActive(true);
		m_csInputManager.SetStatus(m_objFreePass,false);
		
		// The buy button is enabled only when this course has no membership yet.
		m_ubBuyFreePass.SetUseStatus(!CXMLManager.IsMembership(m_nFreePassCourseID) );
		m_ubFreePassExit.SetUseStatus(true);

		m_ubFreePassCourse.SetTexture(TEXTURE_STATE.nouse, m_texFreePassCourse[m_nFreePassCourseID]);
		
		m_sptFreePassPrice.SetText((Define.FREEPASS_COIN[m_nFreePassCourseID]).ToString());
		
		m_objUICourse.SetActive(false);
		m_objUISet.SetActive(false);
		
		Define.SetActiveRecursively(m_objNoticeBack , false);
		m_sptNoticeText.SetText(string.Empty);
	}
	
	void DlgFreePassExit()
	{
		SoundButton();
		
		m_bDlgKind = Define.DLGKIND_NONE;
		m_csInputManager.SetStatus(m_objFreePass,false);
		m_objFreePass.SetActive(false);
		
		m_objUICourse.SetActive(true);
		m_objUISet.SetActive(true);
		
		m_csUICourse.RefreshData();
	}
	
	void BuyFreePass()
	{
		if(null != LoadingManager.m_LodingProcess || m_isBuyProcess ) return ;
		m_isBuyProcess =true;
		SoundButton();
	
		// Uses the course ID stored by DlgFreePass, so this must be called only after that dialog
		// has opened.
		int nCoinPrice = Define.FREEPASS_COIN[m_nFreePassCourseID];
		int nCoin = CXMLManager.GetCoin();
		bool isMembershipKind = CXMLManager.IsMembership(m_nFreePassCourseID);
		
		// The same order as BuyBob: too few coins first, then already owned, then the purchase.
		if(nCoinPrice > nCoin)
		{
			string strNotice = Define.STRING_BUYPOINTLESS;
			Define.SetActiveRecursively(m_objNoticeBack , true);
			m_sptNoticeText.SetText(strNotice);
			Invoke("CloseNotice",3);
			
			Invoke("DlgFreePassExit",4);
			Invoke("DlgCoinShop",4);
		}else if(true == isMembershipKind)
		{
			string strNotice = Define.STRING_ALREADYITEM;
			Define.SetActiveRecursively(m_objNoticeBack , true);
			m_sptNoticeText.SetText(strNotice);
			Invoke("CloseNotice",3);
		}else{
			CXMLManager.SetCoin(-1*nCoinPrice);
			CXMLManager.SetMembership(m_nFreePassCourseID);
			// The course number shown is one-based: course ID 0 is shown as Course 1.
			string strNotice = "the Course " + (m_nFreePassCourseID+1) + Define.STRING_BUYMEMBERSHIP;
			Define.SetActiveRecursively(m_objNoticeBack , true);
			m_sptNoticeText.SetText(strNotice);
			Invoke("CloseNotice",3);
			Invoke("DlgFreePassExit",3);
			
			string strErrorMessage = CXMLManager.GetOptionData().m_szLastInputName + " Result : " + strNotice;
			strErrorMessage = strErrorMessage.Substring(0,strErrorMessage.Length>99?99:strErrorMessage.Length );
			NetManager._PaidInfo( 200+CXMLManager.m_nAppStoreKind , 0, 	nCoinPrice , strErrorMessage);
		}
	}



	///// Dlg Ticket Shop //////
	public void DlgTicketShop()
	{
		if(null != LoadingManager.m_LodingProcess) return ;
		SoundButton();
		m_bDlgKind = Define.DLGKIND_TICKETSHOP;
		
		m_objBuyTicket.SetActive(true);
		m_csInputManager.SetStatus(m_objBuyTicket,true);
		
		m_objUICourse.SetActive(false);
		m_objUISet.SetActive(false);

		Define.SetActiveRecursively(m_objNoticeBack , false);
		m_sptNoticeText.SetText(string.Empty);
	}
	
	void DlgTicketShopExit()
	{
		SoundButton();
		
		m_bDlgKind = Define.DLGKIND_NONE;
		
		m_csInputManager.SetStatus(m_objBuyTicket,false);
		m_objBuyTicket.SetActive(false);
		
		m_objUICourse.SetActive(true);
		m_objUISet.SetActive(true);

		m_csUICourse.RefreshData();
		
		m_isBuyProcess = false;
	}

	void BuyTicket(object Value)
	{
		if(null != LoadingManager.m_LodingProcess || Value == null || m_isBuyProcess ) return ;
		m_isBuyProcess =true;
		string[] strSplit = Value.ToString().Split('_');
		
		SoundButton();
		int nTicketNum = System.Convert.ToInt32(strSplit[0]);
		
		SoundButton();
	
		// Prices for the listed ticket counts, so 30 tickets cost 10000 coins; any unlisted count
		// keeps the 200000 default.
		int nCoinPrice = 200000;
		switch(nTicketNum)
		{
		case 10		:	nCoinPrice = 5000;	break;
		case 30		:	nCoinPrice = 10000;	break;
		case 100	:	nCoinPrice = 20000;	break;
		case 300	:	nCoinPrice = 40000;	break;
		case 900	:	nCoinPrice = 100000;	break;
		case 2000	:	nCoinPrice = 200000;	break;
		}
		int nCoin = CXMLManager.GetCoin();
		
		// With too few coins the notice closes at 3 s, then at 4 s the ticket shop closes and the
		// coin shop opens.
		if(nCoinPrice > nCoin)
		{
			string strNotice = Define.STRING_BUYPOINTLESS;
			Define.SetActiveRecursively(m_objNoticeBack , true);
			m_sptNoticeText.SetText(strNotice);
			Invoke("CloseNotice",3);
			
			Invoke("DlgTicketShopExit",4);
			Invoke("DlgCoinShop",4);
		}else{
			// The cost is taken by passing SetCoin a negated price, and the ticket count goes to
			// SetTicketValue.
			CXMLManager.SetCoin(-1*nCoinPrice);
			CXMLManager.SetTicketValue(nTicketNum);

			string strNotice = nTicketNum + Define.STRING_BUYTICKET;
			Define.SetActiveRecursively(m_objNoticeBack , true);
			m_sptNoticeText.SetText(strNotice);
			Invoke("CloseNotice",3);
			Invoke("DlgTicketShopExit",3);
			
			string strErrorMessage = CXMLManager.GetOptionData().m_szLastInputName + " Result : " + strNotice;
			strErrorMessage = strErrorMessage.Substring(0,strErrorMessage.Length>99?99:strErrorMessage.Length );
			NetManager._PaidInfo( 300+CXMLManager.m_nAppStoreKind , 0, 		nCoinPrice , strErrorMessage);
		}
	}

	/// <summary>
	/// Takes the same "code#detail" format as CallBackBuyPoint and forwards it unchanged.
	/// </summary>
	void PurchaseComplete(string strResult)
	{
		Define.Log("PurchaseComplete = " + strResult);
		CallBackBuyPoint(strResult);
	}

	void CommandComplete(string strResult)
	{
		Define.Log("CommandComplete = " + strResult);
	}

	public void DlgGhostRacer()
	{
		if(null != LoadingManager.m_LodingProcess) return ;
		SoundButton();
		m_bDlgKind = Define.DLGKIND_GHOSTRACER;
		
		m_ubGhostText.SetText(string.Empty);

		m_objGhostRace.SetActive(true);
		m_csInputManager.SetStatus(m_objGhostRace,true);
		
		m_objUICourse.SetActive(false);
		m_objUISet.SetActive(false);

		Define.SetActiveRecursively(m_objNoticeBack , false);
		m_sptNoticeText.SetText(string.Empty);
	}
	
	void GhostAccept()
	{
		// Both buttons are disabled so Accept or Skip cannot fire again while the selection
		// animation runs.
		m_ubAcceptBtn.SetUseStatus(false);
		m_ubSkipBtn.SetUseStatus(false);
		SoundButton();
		int nUserBobInfo = CXMLManager.GetSelectBob();
		// Random.Range with integer bounds excludes the upper bound, so nRacing runs from 0 to 99.
		int nRacing = Random.Range(0,100);
		int nSelectRacing = 0; 
		switch(nUserBobInfo)
		{
		// For red, 0–59 picks ghost 0 (60%), 60–79 ghost 1, 80–94 ghost 2, 95–97 ghost 3, and
		// 98–99 ghost 4. A bob kind matching no case leaves ghost 0.
		case Define.BOBKIND_RED:	
			if(nRacing<60) nSelectRacing = 0;
			else if(nRacing<80)	nSelectRacing = 1;
			else if(nRacing<95)	nSelectRacing = 2;
			else if(nRacing<98)	nSelectRacing = 3;
			else nSelectRacing = 4;break;
		case Define.BOBKIND_BLUE:
			if(nRacing<50) nSelectRacing = 0;
			else if(nRacing<80)	nSelectRacing = 1;
			else if(nRacing<92)	nSelectRacing = 2;
			else if(nRacing<97)	nSelectRacing = 3;
			else nSelectRacing = 4;
			break;
		case Define.BOBKIND_YELLOW:
			if(nRacing<30) nSelectRacing = 0;
			else if(nRacing<55)	nSelectRacing = 1;
			else if(nRacing<85)	nSelectRacing = 2;
			else if(nRacing<95)	nSelectRacing = 3;
			else nSelectRacing = 4;
			break;
		case Define.BOBKIND_PURPLE:
			if(nRacing<30) nSelectRacing = 0;
			else if(nRacing<20)	nSelectRacing = 1;
			else if(nRacing<20)	nSelectRacing = 2;
			else if(nRacing<20)	nSelectRacing = 3;
			else nSelectRacing = 4;			
			break;
		// For white, each ghost 0–4 gets an equal band of 20 values.
		case Define.BOBKIND_WHITE:
			if(nRacing<20) nSelectRacing = 0;
			else if(nRacing<40)	nSelectRacing = 1;
			else if(nRacing<60)	nSelectRacing = 2;
			else if(nRacing<80)	nSelectRacing = 3;
			else nSelectRacing = 4;
			break;
		}
		
		Define.Log("GhostAccept User = "+nUserBobInfo + " GhostID = "+nSelectRacing + " Random = " + nRacing);
		// Stored where SelectGhost reads it; it replaces the -1 set by StartClick.
		CXMLManager.m_nRacingID = nSelectRacing;

		// The coroutine is stopped first so a repeated accept never runs two spinners at once.
		StopCoroutine("ShowRandom");
		StartCoroutine("ShowRandom");	
		// After 3 s SelectGhost stops the spinner and shows the ghost chosen above, whatever the
		// animation last highlighted.
		Invoke("SelectGhost",3.0f);
	}
	
	IEnumerator ShowRandom()
	{	
		// The wait shrinks by 0.1 s per tick and is held at 0.1: waits are 0.4, 0.3, about 0.2,
		// then 0.1 from the fourth tick on.
		float fDelayTime= 0.5f;
		while(true)
		{
			foreach(CUIBase ubSelect in m_ubGhost)
			{
				ubSelect.SetButtonManualState(TOUCH_STATE.TS_TEX0);
			}
			// Only the animation picks at random here; the real result is already fixed in
			// m_nRacingID.
			int nRandom = Random.Range(0,5);
			m_ubGhost[nRandom].SetButtonManualState(TOUCH_STATE.TS_TEX1);
			
			fDelayTime -=0.1f;
			if(fDelayTime<0.1f) fDelayTime =0.1f;
			
			Color clrText = Color.yellow;
			switch(nRandom)
			{
			case 0: 	clrText = Color.red;break;
			case 1: 	clrText = Color.blue;break;
			case 2: 	clrText = new Color(1.0f,0.53f,0.0f,1.0f);break;
			case 3: 	clrText = new Color(0.71f,0f,1.0f,1.0f);break;
			case 4: 	clrText = Color.white;break;
			}
			// The text tint follows the highlighted index, using the same color table as
			// SelectGhost.
			m_ubGhostText.SetText(Define.STRING_GHOSTSELECTING,clrText);
			
		 	yield return new WaitForSeconds(fDelayTime);
		}
	}
	
	void SelectGhost()
	{
		// The coroutine is named by string, so it must match the string used in StartCoroutine for
		// the stop to work.
		StopCoroutine("ShowRandom");
		
		foreach(CUIBase ubSelect in m_ubGhost)
		{
			ubSelect.SetButtonManualState(TOUCH_STATE.TS_TEX0);
		}
		string stSelectGhost = "the Blue-";
		switch(CXMLManager.m_nRacingID)
		{
		case 0: stSelectGhost = Define.STRING_REDBOB;break;
		case 1: stSelectGhost = Define.STRING_BLUEBOB;break;
		case 2: stSelectGhost = Define.STRING_ORANGEBOB;break;
		case 3: stSelectGhost = Define.STRING_PURPLEOB;break;
		case 4: stSelectGhost = Define.STRING_WHITE;break;
		}
		Color clrText = Color.yellow;
		switch(CXMLManager.m_nRacingID)
		{
		case 0: 	clrText = Color.red;break;
		case 1: 	clrText = Color.blue;break;
		case 2: 	clrText = new Color(1.0f,0.53f,0.0f,1.0f);break;
		case 3: 	clrText = new Color(0.71f,0f,1.0f,1.0f);break;
		case 4: 	clrText = Color.white;break;
		}
		
		stSelectGhost = stSelectGhost + Define.STRING_GHOSTSELECTED;
		m_ubGhostText.SetText(stSelectGhost ,clrText);
		
		// Indexes the ghost array with the stored ID, which GhostAccept always sets to 0–4.
		m_ubGhost[CXMLManager.m_nRacingID].SetButtonManualState(TOUCH_STATE.TS_TEX1);
		
		// Loads the course scene 1 s after showing the result.
		Invoke("GameStart",1);
	}

	void ServerMsgCheck()
	{
		string strMsg = CXMLManager.m_strServerMsg;
		// An empty message leaves the lobby as it is; otherwise the notice replaces the course UI
		// until ServerMsgClick.
		if( strMsg.Length > 0)
		{
			m_csInputManager.SetStatus(m_objServerNotice,true);
			m_objUICourse.SetActive(false);
			m_objUISet.SetActive(false);
			m_objServerNotice.SetActive(true);
			m_sptServerText.SetText( strMsg );
		}
	}
	
	void ServerMsgClick()
	{
		SoundButton();
		
		m_csInputManager.SetStatus(m_objServerNotice,false);
		
		m_objUICourse.SetActive(true);
		m_objUISet.SetActive(true);
		
		// Cleared so a later ServerMsgCheck does not show the same message again.
		CXMLManager.m_strServerMsg = string.Empty;
		m_objServerNotice.SetActive(false);

		m_csUICourse.RefreshData(); 
	}
}
