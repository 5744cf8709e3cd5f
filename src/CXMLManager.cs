/*
 * Keeps the game's persistent state in three files under the platform data folder: a plain option
 * XML, a plain ranking XML, and a DES-encrypted XML holding coins, tickets, bob slots, course
 * membership and auto-start flags. Init must run before anything else, because it creates the
 * crypto provider that every encrypted save uses and fills the static fields and in-memory
 * XmlDocuments from disk. Each value lives twice: in a static field and as an attribute in the
 * matching loaded document. Setters change the field, patch the attribute in the document, then
 * rewrite the whole file from that document. Rankings are fixed-length per-course lists kept best
 * first, where a lower nonzero record is better and 0 marks an empty slot.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Collections;
using System.Text;
using UnityEngine;

class CXMLManager {
    /// <summary>
    /// Holds the ranking file. Every course has a run of sibling elements named Level_N, and
    /// SaveRank edits them in place before the whole document is saved.
    /// </summary>
    public static XmlDocument m_xmlRankDoc = new XmlDocument();
    public static XmlDocument m_xmlOptionDoc = new XmlDocument();
    /// <summary>
    /// Reflects only the most recent LoadXMLData parse, so after Init it reports the ranking file,
    /// which is loaded second.
    /// </summary>
    public static bool m_isLoaded = false;

	/// <summary>
	/// In-memory copy of the Option element's attributes. The option setters keep it and
	/// m_xmlOptionDoc in step.
	/// </summary>
	public static COptionData	m_clsOptionData = new COptionData();
	/// <summary>
	/// Copied from the last course ID at the end of Init.
	/// </summary>
	public static int m_nSelCourseID = 0;

	/// <summary>
	/// On Android the files go under persistentDataPath and elsewhere under dataPath. LoadXMLData
	/// tells the files apart by matching against these exact strings.
	/// </summary>
	private static string m_szSaveFilePath = Application.platform == RuntimePlatform.Android ? Application.persistentDataPath + "/_BobsleighXSaveData.xml" : Application.dataPath + "/_BobsleighXSaveData.xml";
	private static string m_szOptionFilePath = Application.platform == RuntimePlatform.Android ? Application.persistentDataPath + "/_BobsleighXOptionData.xml" : Application.dataPath + "/_BobsleighXOptionData.xml";

	// 앱스토어 버전을 체크하기 위한 변수
	public static int m_nAppStoreKind = 0;

	public static byte m_bMyDevice = 0;

	#region ItemData

	/// <summary>
	/// These initializers double as the defaults that CreateXML writes and that LoadOption2XML and
	/// InitData restore. m_strSlotBob holds one digit per slot, with 5 marking an empty slot.
	/// m_strMembership holds one digit per course, and any digit above 0 means the course is owned.
	/// </summary>
	public static int m_nCoinValue = 100;
	public static int m_nBobSelect = 0;
	public static int m_nTicket = 5;
	public static string m_strSlotBob = "05555";
	public static string m_strMembership = "000000000000000";

	#endregion

	/// <summary>
	/// Decrypted contents of the encrypted file. Every item setter patches its ImportData element
	/// and then re-encrypts the whole document.
	/// </summary>
	public static XmlDocument m_xmlOptionDoc2 = new XmlDocument();


	// 티켓
	public static double m_dbEndTime = 0;
	/// <summary>
	/// Set by AutoTicket to the seconds that have passed since the last whole 480-second ticket
	/// interval, or 0 when tickets are full.
	/// </summary>
	public static int m_nAutoTicketSecond = 0;


	// 보브선택
	public static int m_nRacingID = 4;

	// 서버에서 받아오는 메시지
	public static string m_strServerMsg = string.Empty;
	// 보브 무료선택제 적용 여부
	public static byte m_bAutoStartBuy = 0;
	public static byte m_bAutoStart = 0;


	// 파일 경로
	private static string m_szOptionFilePath2 = Application.platform == RuntimePlatform.Android ? Application.persistentDataPath + "/_BobData.dat" : Application.dataPath + "/_BobData.dat";

	// 암호화 클래스
    private static System.Security.Cryptography.DESCryptoServiceProvider m_CryptoProvider = null;

    // 암호화 키
    private static readonly string SECRET_KEY = "CHANGEME";

	#region OnInit

	// 초기화
    public static void Init()
    {
        // Key and IV both come from the same ASCII string. DES accepts only 8-byte keys and IVs,
        // so the setters below throw if that string is any other length.
        m_CryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();

        m_CryptoProvider.Key = System.Text.Encoding.ASCII.GetBytes(SECRET_KEY);
        m_CryptoProvider.IV = System.Text.Encoding.ASCII.GetBytes(SECRET_KEY);

		// 파일이 존재하지 않을때 예외처리
		if(!System.IO.File.Exists(m_szOptionFilePath2))
		{
			// 전부 삭제해준다.
			System.IO.File.Delete(m_szOptionFilePath);
			// Together with the delete above, this wipes all three files whenever the encrypted
			// file is missing, so option and ranking defaults are rebuilt along with fresh item
			// data. File.Delete does nothing for a path that does not exist.
			System.IO.File.Delete(m_szOptionFilePath2);
			System.IO.File.Delete(m_szSaveFilePath);
		}

		AndroidManager.CreateNationCode();

		// The option file is loaded before the ranking file. Each call first creates its file with
		// defaults if the file is missing.
		LoadXMLData(m_szOptionFilePath);
		LoadXMLData(m_szSaveFilePath);

        // Returns an empty string when decryption or reading fails, for example on a corrupted
        // file. That empty string is how the branch below detects damage.
        string szXMLDoc = LoadXmlFromEncryptFile(m_CryptoProvider);

        // 파일이 깨져서 복호화가 안되면 새로 만들어준다.
        if(szXMLDoc.Length == 0)
        {
        	// CreateXML writes whatever the static item fields hold at this moment, which at
        	// startup are their initializer defaults, so the file is read back afterwards.
        	CreateXML();
        	szXMLDoc = LoadXmlFromEncryptFile(m_CryptoProvider);
        }

        if(szXMLDoc.Length > 0)
        {
            m_xmlOptionDoc2.LoadXml(szXMLDoc);

            // False means there is no ImportData element or a later attribute group is missing. In
            // the second case LoadOption2XML has already put defaults for that group into the
            // static fields, so the rewrite keeps the values read before it. For example, a file
            // without Ticket keeps its Point value but gets 5 tickets and EndTime set to now.
            if(LoadOption2XML() == false)
            {
            	// 기존 파일을 삭제하고 새로 만들어준다.
            	Define.Log("Delete OptionFile 2");
            	System.IO.File.Delete(m_szOptionFilePath2);

            	CreateXML();
            	szXMLDoc = LoadXmlFromEncryptFile(m_CryptoProvider);
            	if(szXMLDoc.Length > 0)
        		{
		            m_xmlOptionDoc2.LoadXml(szXMLDoc);

		            LoadOption2XML();
		        }
            }
        }

        // Resumes on the highest course recorded in the option data.
        m_nSelCourseID = m_clsOptionData.m_nLastCourseID;

		// 자동충전 개수
		AutoTicket();
    }


	/// <summary>
	/// Picks the target document by checking whether strPath contains the option path. Every other
	/// path is read into the ranking document. A missing file is created with defaults first. A
	/// parse failure, including a missing required option attribute, is logged and sets m_isLoaded
	/// to false. If the option file lacks nVibrateMode or nTipPlay, it is rewritten from
	/// m_clsOptionData and loaded again, so SetOptionData can later find every attribute it
	/// patches.
	/// </summary>
	public static void LoadXMLData(string strPath)
	{
		// 값이 없으면 만들어준다.
		if(System.IO.File.Exists(strPath) == false)
		{
			// A missing option file gets fresh defaults (isInit true). A missing ranking file gets
			// empty slots for every course.
			if(strPath.Contains(m_szOptionFilePath))
			{
				CreateOptionData(true);
			}
			else if(strPath.Contains(m_szSaveFilePath))
			{
				CreateRankData();
			}
		}

		// Set only on the option branch, when LoadOptionXML filled in missing attributes with
		// defaults.
		bool bIsNewCreate = false;

		using(System.IO.FileStream xmlStream = System.IO.File.Open(strPath, System.IO.FileMode.Open))
		{
			using(System.IO.StreamReader xmlReader = new System.IO.StreamReader(xmlStream, Encoding.UTF8))
	        {
	            try
	            {
					if(strPath.Contains(m_szOptionFilePath))
					{
						m_xmlOptionDoc.LoadXml(xmlReader.ReadToEnd());
						bIsNewCreate = LoadOptionXML();
					}
					else
					{
						// 없으면 LoadXmlDoc
						m_xmlRankDoc.LoadXml(xmlReader.ReadToEnd());
					}

					m_isLoaded = true;
	            }
	            catch(Exception exc)
	            {
					m_isLoaded = false;
	                Define.LogWarning(exc.ToString());
	            }
	            finally
	            {
	                xmlReader.Close();
					xmlStream.Close();
	            }
	        }
    	}

    	// The rewrite runs only after the first stream is closed, because CreateOptionData deletes
    	// and recreates this same file.
    	if(bIsNewCreate == true)
    	{
    		CreateOptionData(false);

			using(System.IO.FileStream xmlStream = System.IO.File.Open(strPath, System.IO.FileMode.Open))
			{
				using(System.IO.StreamReader xmlReader = new System.IO.StreamReader(xmlStream, Encoding.UTF8))
		        {
		            try
		            {
						m_xmlOptionDoc.LoadXml(xmlReader.ReadToEnd());
						LoadOptionXML();

						m_isLoaded = true;
		            }
		            catch(Exception exc)
		            {
						m_isLoaded = false;
		                Define.LogWarning("IsNewCreate = " + exc.ToString());
		            }
		            finally
		            {
		                xmlReader.Close();
						xmlStream.Close();
		            }
		        }
	    	}
	    }
	}
	#endregion


	#region SaveXML

	// 세이브 데이터
	public static void SaveXMLData(string strPath, object obj, Type type)
	{
		// FileMode.Create truncates the existing file. The empty namespace mapping keeps the xsi
		// and xsd declarations out of the output. An exception during serialization is only
		// logged, and the file keeps whatever was written before it, possibly nothing.
		using(System.IO.FileStream xmlStream = System.IO.File.Open(strPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
		{
			using(System.IO.StreamWriter xmlWriter = new System.IO.StreamWriter(xmlStream, Encoding.UTF8))
	        {
	            try
	            {
	                XmlSerializerNamespaces xmlSN = new XmlSerializerNamespaces();
		            xmlSN.Add("", "");

		            XmlSerializer xmlSrlz = new XmlSerializer(type);
					xmlSrlz.Serialize(xmlWriter, obj, xmlSN);
	            }
	            catch(Exception exc)
	            {
	                Define.LogWarning(exc.ToString());
	            }
	            finally
	            {
	                xmlWriter.Close();
					xmlStream.Close();
	            }
	        }
    	}
	}
	#endregion

	#region Option XML

	// 옵션 데이터 초기화
	private static void CreateOptionData(bool isInit)
	{
		// With isInit true, every option is reset to its default. With isInit false, the values
		// loaded from disk are kept, and the old file is deleted so it can be rebuilt with all
		// attributes. m_szIdentity is written as it currently stands in both cases.
		if(isInit == true)
		{
			m_clsOptionData.m_nCameraMode = 1;
			m_clsOptionData.m_nUseCourseID = 0;
			m_clsOptionData.m_nLastCourseID = 0;
			m_clsOptionData.m_szLastInputName = "User";
			m_clsOptionData.m_nBGM = 1;
			m_clsOptionData.m_nEffect = 1;
			m_clsOptionData.m_nControl = 0;
			m_clsOptionData.m_nVibrateMode = 0;
			m_clsOptionData.m_nTipPlay = 0;
		}
		else
		{
			System.IO.File.Delete(m_szOptionFilePath);
		}

    	XmlDocument doc = new XmlDocument();

    	// Element and attribute names here must match the lookups in LoadOptionXML, SetOptionData,
    	// SetLastInputName and SetIdentity.
    	XmlElement saveDataElement = doc.CreateElement("OptionData");

		// Option 노드 작성
		XmlElement optionElement = doc.CreateElement("Option");
	    optionElement.SetAttribute("nCameraMode", m_clsOptionData.m_nCameraMode.ToString());
	    optionElement.SetAttribute("nUseCourseID", m_clsOptionData.m_nUseCourseID.ToString());
	    optionElement.SetAttribute("nLastCourseID", m_clsOptionData.m_nLastCourseID.ToString());
	    optionElement.SetAttribute("szLastInputName", m_clsOptionData.m_szLastInputName);
	    optionElement.SetAttribute("nBGM", m_clsOptionData.m_nBGM.ToString());
	    optionElement.SetAttribute("nEffect", m_clsOptionData.m_nEffect.ToString());
	    optionElement.SetAttribute("nControl", m_clsOptionData.m_nControl.ToString());
		optionElement.SetAttribute("nVibrateMode", m_clsOptionData.m_nVibrateMode.ToString());
		optionElement.SetAttribute("nTipPlay", m_clsOptionData.m_nTipPlay.ToString());

		// 난수화
		optionElement.SetAttribute("szIdentity", m_clsOptionData.m_szIdentity);

	    saveDataElement.AppendChild(optionElement);


	    doc.AppendChild(saveDataElement);

		SaveXMLData(m_szOptionFilePath, doc, doc.GetType());
	}

	private static bool LoadOptionXML()
	{
		bool bIsNewCreate = false;

		// Reads only the first Option element. A missing required attribute makes .Value throw,
		// and LoadXMLData's catch handles it.
		XmlNodeList xmlNodeList = m_xmlOptionDoc.GetElementsByTagName("Option");
    	XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;

    	m_clsOptionData.m_nCameraMode = int.Parse(xmlAttrc["nCameraMode"].Value);
    	m_clsOptionData.m_nUseCourseID = int.Parse(xmlAttrc["nUseCourseID"].Value);
    	m_clsOptionData.m_nLastCourseID = int.Parse(xmlAttrc["nLastCourseID"].Value);
		m_clsOptionData.m_szLastInputName = xmlAttrc["szLastInputName"].Value;
    	m_clsOptionData.m_nBGM = int.Parse(xmlAttrc["nBGM"].Value);
    	m_clsOptionData.m_nEffect = int.Parse(xmlAttrc["nEffect"].Value);
    	m_clsOptionData.m_nControl = int.Parse(xmlAttrc["nControl"].Value);

    	// 난수화 로드
		m_clsOptionData.m_szIdentity = xmlAttrc["szIdentity"].Value;

		// 진동 모드 체크
		if(xmlAttrc.GetNamedItem("nVibrateMode") == null)
		{
			m_clsOptionData.m_nVibrateMode = 0;
			// 디폴트 값으로 초기화
			m_clsOptionData.m_nCameraMode = 1;
			// A missing nVibrateMode also resets the camera mode to 1. The true result makes
			// LoadXMLData rewrite the file with these defaults.
			bIsNewCreate = true;
		}
		else
			m_clsOptionData.m_nVibrateMode = int.Parse(xmlAttrc["nVibrateMode"].Value);

		// nTipPlay is optional in the same way. When it is absent it defaults to 0, and the file
		// is flagged for a rewrite.
		if(xmlAttrc.GetNamedItem("nTipPlay") == null)
		{
			m_clsOptionData.m_nTipPlay = 0;
			bIsNewCreate = true;
		}
		else
			m_clsOptionData.m_nTipPlay = int.Parse(xmlAttrc["nTipPlay"].Value);

		return bIsNewCreate;
	}

    public static COptionData GetOptionData() { return m_clsOptionData; }

	/// <summary>
	/// Each known option type maps to one field and one attribute name. An unknown type returns
	/// before anything is changed or saved. The attribute is patched on the loaded document, which
	/// LoadXMLData guarantees contains all of them, and then the whole option file is rewritten.
	/// </summary>
	public static void SetOptionData(byte bOptionType, int nValue)
	{
		string szValueType = string.Empty;

		switch(bOptionType)
		{
		case Define.OPTIONTYPE_CAMERAMODE:
			szValueType = "nCameraMode";
			m_clsOptionData.m_nCameraMode = nValue;
			break;
		case Define.OPTIONTYPE_LASTCOURSEID:
			szValueType = "nLastCourseID";
			// The last course only moves forward. With a stored value of 3, passing 2 returns
			// without saving, while passing 3 or 5 stores the value and saves.
			if( m_clsOptionData.m_nLastCourseID > nValue  ) return;
			m_clsOptionData.m_nLastCourseID = nValue;
			break;
		case Define.OPTIONTYPE_USECOURSEID:
			szValueType = "nUseCourseID";
			m_clsOptionData.m_nUseCourseID = nValue;
			break;
		case Define.OPTIONTYPE_BGM:
			szValueType = "nBGM";
			m_clsOptionData.m_nBGM = nValue;
			break;
		case Define.OPTIONTYPE_EFFECT:
			szValueType = "nEffect";
			m_clsOptionData.m_nEffect = nValue;
			break;
		case Define.OPTIONTYPE_CONTROL:
			szValueType = "nControl";
			m_clsOptionData.m_nControl = nValue;
			break;
		case Define.OPTIONTYPE_VIBRATEMODE:
			szValueType = "nVibrateMode";
			m_clsOptionData.m_nVibrateMode = nValue;
			break;
		case Define.OPTIONTYPE_TIPPLAY:
			szValueType = "nTipPlay";
			m_clsOptionData.m_nTipPlay = nValue;
			break;
		default:
			return;
		}

		XmlNodeList xmlNodeList = m_xmlOptionDoc.GetElementsByTagName("Option");
    	XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
    	xmlAttrc[szValueType].Value = nValue.ToString();

		SaveXMLData(m_szOptionFilePath, m_xmlOptionDoc, m_xmlOptionDoc.GetType());
	}

	/// <summary>
	/// Patches the loaded option document and the in-memory copy, then rewrites the option file.
	/// </summary>
	public static void SetLastInputName(string szName)
	{
		XmlNodeList xmlNodeList = m_xmlOptionDoc.GetElementsByTagName("Option");
    	XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
    	xmlAttrc["szLastInputName"].Value = szName;

    	m_clsOptionData.m_szLastInputName = szName;

		SaveXMLData(m_szOptionFilePath, m_xmlOptionDoc, m_xmlOptionDoc.GetType());
	}

	// 난수화 처리
	public static void SetIdentity(string szIdentity)
	{
		// Same pattern as SetLastInputName: the field and the Option attribute are updated, then
		// the whole option file is saved.
		m_clsOptionData.m_szIdentity = szIdentity;

    	XmlNodeList xmlNodeList = m_xmlOptionDoc.GetElementsByTagName("Option");
    	XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
    	xmlAttrc["szIdentity"].Value = szIdentity;

    	SaveXMLData(m_szOptionFilePath, m_xmlOptionDoc, m_xmlOptionDoc.GetType());
	}

	public static string GetIdentity()
	{
		return m_clsOptionData.m_szIdentity;
	}

	/// <summary>
	/// Joins device ID and MAC address. For any store kind other than 1, the phone number is
	/// appended as well.
	/// </summary>
	public static string GetPhoneIdentity()
	{
		string szPhoneID = string.Empty;

		switch(m_nAppStoreKind)
		{
		case 1:
			{
				szPhoneID = AndroidManager.GetDeviceID() + AndroidManager.GetMacAddress();
				break;
			}
		default:
			{
				szPhoneID = AndroidManager.GetDeviceID() + AndroidManager.GetMacAddress() + AndroidManager.GetPhoneNumber();
				break;
			}
		}

		return szPhoneID;
	}

	// 국가코드 얻어오기.
	public static uint GetNationCode()
	{
		uint uNationCode = (uint)Define.NATION_CODE_KR;
		// 기본값을 한국으로 해준다.
		uNationCode = AndroidManager.GetNationCode();
		return uNationCode;
	}
	#endregion


	#region Save XML

	// 랭킹 데이터 초기화
	private static void CreateRankData()
	{
    	// For each zero-based course i, appends MAX_RANKDATA empty Level_{i+1} elements directly
    	// under SaveData. Course 0 therefore gets a run of Level_1 elements, all with record 0.
    	XmlDocument doc = new XmlDocument();

    	XmlElement saveDataElement = doc.CreateElement("SaveData");

    	// 15코스
    	for(int i=0;i<Define.MAX_COURSE;i++)
    	{
    		for(int j=0;j<Define.MAX_RANKDATA;j++)
    		{
    			string szLevel = "Level_" + (i+1).ToString();

				XmlElement recordElement = doc.CreateElement(szLevel);

	    		recordElement.SetAttribute("szName",  "");
	    		recordElement.SetAttribute("nRecord",  "0");
	    		recordElement.SetAttribute("nSpeed",  "0");
	    		recordElement.SetAttribute("nChkTime1",  "0");
	    		recordElement.SetAttribute("nChkTime2",  "0");
	    		recordElement.SetAttribute("nChkTime3",  "0");
	    		recordElement.SetAttribute("nGainStar",  "0");
	    		recordElement.SetAttribute("bBobKind",  "0");

	    		saveDataElement.AppendChild(recordElement);
    		}
    	}

	    doc.AppendChild(saveDataElement);

		SaveXMLData(m_szSaveFilePath, doc, doc.GetType());
	}


	// 랭킹 확인하는 함수.
	public static int GetRank(int nCourseID, int nRecord)
	{
		// Course IDs are zero-based, so course 0 is read from Level_1.
		string szLevel = "Level_" + (nCourseID + 1).ToString();

    	XmlNodeList xmlNodeList = m_xmlRankDoc.GetElementsByTagName(szLevel);

    	// 모든 기록보다 나쁘면 랭킹 밖
    	int nRank = xmlNodeList.Count + 1;

    	// Returns the one-based position of the first slot that is empty or whose record is no
    	// better than nRecord, and Count+1 when none qualify. With records 50, 60, 0, a record of
    	// 55 gives rank 2, and a record of 50 ties at rank 1.
    	for(int i=0;i<xmlNodeList.Count;i++)
    	{
    		XmlAttributeCollection xmlAttrc = xmlNodeList[i].Attributes;

    		if(xmlAttrc == null)
    		{
    			Define.Log("xmlAttrc is null");
    			continue;
    		}

    		int nRankRecord = int.Parse(xmlAttrc["nRecord"].Value);

    		// 기록이 없거나 기록이 좋으면 랭킹
    		if(nRankRecord == 0 || nRankRecord >= nRecord)
    		{
    			nRank = i+1;
    			break;
    		}
    	}

    	return nRank;
	}

	// 코스랭킹을 호출하는 함수.
	public static CCourseRankData GetCourseRankData(int nCourseID, int nRank)
	{
		// nRank is a zero-based slot index. An index past the list returns a default object whose
		// record is 0, which callers read as no record.
		CCourseRankData clsRankData = new CCourseRankData();

		if(m_xmlRankDoc == null) return clsRankData;

		string szLevel = "Level_" + (nCourseID + 1).ToString();

    	XmlNodeList xmlNodeList = m_xmlRankDoc.GetElementsByTagName(szLevel);

    	if(xmlNodeList == null || xmlNodeList.Count <= nRank) return clsRankData;

    	XmlAttributeCollection xmlAttrc = xmlNodeList[nRank].Attributes;

    	if(xmlAttrc != null)
    	{
    		clsRankData.m_nCourseID = nCourseID;

	    	clsRankData.m_szName = xmlAttrc["szName"].Value;
	    	clsRankData.m_nRecord = int.Parse(xmlAttrc["nRecord"].Value);
	    	clsRankData.m_nSpeed = int.Parse(xmlAttrc["nSpeed"].Value);
	    	clsRankData.m_nGainStar = int.Parse(xmlAttrc["nGainStar"].Value);

	    	clsRankData.m_vecTime.Add(int.Parse(xmlAttrc["nChkTime1"].Value));
	    	clsRankData.m_vecTime.Add(int.Parse(xmlAttrc["nChkTime2"].Value));
	    	clsRankData.m_vecTime.Add(int.Parse(xmlAttrc["nChkTime3"].Value));

	    	clsRankData.m_bBobKind = byte.Parse(xmlAttrc["bBobKind"].Value);
    	}

    	return clsRankData;
	}

	// 해당 코스의 랭킹데이터
	public static ArrayList GetCourseRankGroup(int nCourseID, byte bBobKind)
	{
		// Walks the slots best first and stops at the first empty record, since SaveRank keeps
		// filled slots contiguous at the top. Passing bBobKind 5 accepts every kind. Any other
		// value keeps only matching entries but does not stop the walk.
		ArrayList arrData = new ArrayList();

		if(m_xmlRankDoc == null) return arrData;

		string szLevel = "Level_" + (nCourseID + 1).ToString();

    	XmlNodeList xmlNodeList = m_xmlRankDoc.GetElementsByTagName(szLevel);

    	if(xmlNodeList == null) return arrData;

    	for(int i=0; i<xmlNodeList.Count; i++)
    	{
    		XmlAttributeCollection xmlAttrc = xmlNodeList[i].Attributes;

    		if(xmlAttrc != null && int.Parse(xmlAttrc["nRecord"].Value) > 0)
    		{
	    		if(bBobKind == byte.Parse(xmlAttrc["bBobKind"].Value) || bBobKind == 5)
	    		{
	    			CCourseRankData clsRankData = new CCourseRankData();
	    			clsRankData.m_nCourseID = nCourseID;

			    	clsRankData.m_szName = xmlAttrc["szName"].Value;
			    	clsRankData.m_nRecord = int.Parse(xmlAttrc["nRecord"].Value);
			    	clsRankData.m_nSpeed = int.Parse(xmlAttrc["nSpeed"].Value);
			    	clsRankData.m_nGainStar = int.Parse(xmlAttrc["nGainStar"].Value);

			    	clsRankData.m_vecTime.Add(int.Parse(xmlAttrc["nChkTime1"].Value));
			    	clsRankData.m_vecTime.Add(int.Parse(xmlAttrc["nChkTime2"].Value));
			    	clsRankData.m_vecTime.Add(int.Parse(xmlAttrc["nChkTime3"].Value));

			    	clsRankData.m_bBobKind = byte.Parse(xmlAttrc["bBobKind"].Value);

	    			arrData.Add(clsRankData);
	    		}
    		}
    		else
    		{
    			break;
    		}
    	}

    	return arrData;
	}

	// 체크 기록이랑 비교한다.
	public static int CheckLap(int nSelCourse, int nCheckNo, int nCheckTime)
	{
		// Compares against the best entry (slot 0). Checkpoints 1 to 3 use the stored split times
		// and 4 uses the final record. A negative result means ahead of the best: with a stored
		// split of 30000 and a current one of 29500, the result is -500. It returns 0 when no
		// record exists or nCheckNo is outside 1 to 4.
		int nValue = 0;
		CCourseRankData clsRankData = GetCourseRankData(nSelCourse, 0);

		if(clsRankData.m_nRecord != 0)
		{
			switch(nCheckNo)
			{
			case 1:
				nValue = nCheckTime - (int)clsRankData.m_vecTime[0];
				break;
			case 2:
				nValue = nCheckTime - (int)clsRankData.m_vecTime[1];
				break;
			case 3:
				nValue = nCheckTime - (int)clsRankData.m_vecTime[2];
				break;
			case 4:
				nValue = nCheckTime - clsRankData.m_nRecord;
				break;
			}
		}

		return nValue;
	}

	// 기록 저장 부분.
	public static bool SaveRank(CCourseRankData data)
	{
		// Inserts the new entry before the first slot that is empty or no better than it, then
		// drops the course's last slot so the count stays fixed. data.m_vecTime must hold three
		// split times. The file is saved and true is returned even when no slot qualifies.
		string szLevel = "Level_" + (data.m_nCourseID + 1).ToString();

		XmlNodeList xmlNodeList = m_xmlRankDoc.GetElementsByTagName(szLevel);

    	for(int i=0;i<xmlNodeList.Count;i++)
    	{
    		XmlAttributeCollection xmlAttrc = xmlNodeList[i].Attributes;

    		int nRankRecord = int.Parse(xmlAttrc["nRecord"].Value);

    		// 처음 기록이거나 랭킹에 들어갈 경우 저장
    		if(nRankRecord == 0 || nRankRecord > data.m_nRecord || nRankRecord == data.m_nRecord)
    		{
				XmlElement recordElement = m_xmlRankDoc.CreateElement(szLevel);

	    		recordElement.SetAttribute("szName",  data.m_szName);
	    		recordElement.SetAttribute("nRecord",  data.m_nRecord.ToString());
		    	recordElement.SetAttribute("nSpeed",  data.m_nSpeed.ToString());
		    	recordElement.SetAttribute("nGainStar", data.m_nGainStar.ToString());

		    	recordElement.SetAttribute("nChkTime1",  ((int)data.m_vecTime[0]).ToString());
		    	recordElement.SetAttribute("nChkTime2",  ((int)data.m_vecTime[1]).ToString());
		    	recordElement.SetAttribute("nChkTime3",  ((int)data.m_vecTime[2]).ToString());

		    	recordElement.SetAttribute("bBobKind", data.m_bBobKind.ToString());

	    		// 해당 위치에 넣어주고 마지막 기록을 삭제하면 된다.
				xmlNodeList[i].ParentNode.InsertBefore(recordElement, xmlNodeList[i]);
				// GetElementsByTagName returns a live list, so after the insert Count is one
				// higher and Count-1 points at the former last slot. For example, 50, 60, 0 plus
				// 55 becomes 50, 55, 60, 0, and the trailing 0 is removed.
				xmlNodeList[i].ParentNode.RemoveChild(xmlNodeList[(xmlNodeList.Count - 1)]);

				break;
    		}
    	}

		SaveXMLData(m_szSaveFilePath, m_xmlRankDoc, m_xmlRankDoc.GetType());

		return true;
	}

	#endregion


	#region Option Ver2 XML

	// 파일에서 읽어옴
	private static string LoadXmlFromEncryptFile(SymmetricAlgorithm key)
    {
    	// 파일이 존재하지 않을때 예외처리
		if(File.Exists(m_szOptionFilePath2) == false)
			CreateXML();

		// If the file is missing, CreateXML rebuilds it with m_CryptoProvider rather than the key
		// passed in, so both must match. Read errors are only logged, and the string stays empty.
		string message = string.Empty;

		using(FileStream fs = File.Open(m_szOptionFilePath2, FileMode.Open))
		{
	        using(CryptoStream decryptor = new CryptoStream(fs, key.CreateDecryptor(), CryptoStreamMode.Read))
	        {
		        using(StreamReader sr = new StreamReader(decryptor, Encoding.UTF8))
		        {
		            try
		            {
		                message = sr.ReadToEnd();
		            }
		            catch(Exception exc)
		            {
		                Define.LogWarning(exc.ToString());
		            }
		            finally
		            {
		                sr.Close();
		                decryptor.Close();
						fs.Close();
		            }
		        }
		    }
		}

        return message;
	}

	// XML을 만들어 버림.
	private static void CreateXML()
	{
    	// Overwrites the encrypted file with a single ImportData element holding every item
    	// attribute from the current static fields.
    	XmlDocument doc = new XmlDocument();

    	XmlElement saveDataElement = doc.CreateElement("OptionData2");

		// Item 노드 작성
		XmlElement itemElement = doc.CreateElement("ImportData");

		itemElement.SetAttribute("Point", m_nCoinValue.ToString());
	    itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

		itemElement.SetAttribute("BobSlot", m_strSlotBob);
		itemElement.SetAttribute("Membership", m_strMembership);

		itemElement.SetAttribute("Ticket", m_nTicket.ToString());
		itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

		itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
		itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

	    saveDataElement.AppendChild(itemElement);

	    doc.AppendChild(saveDataElement);

		SerializeEncryptObject(doc, doc.GetType(), m_CryptoProvider);
	}

	/// <summary>
	/// 객체를 XML로 직렬화하여 암호화된 파일로 저장함.
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="type"></param>
	/// <param name="key"></param>
	private static void SerializeEncryptObject(object obj, Type type, SymmetricAlgorithm key)
	{
		// Closing the writer first flushes its buffered text into the CryptoStream. Closing the
		// CryptoStream then writes the final padded block before the file closes. Serialization
		// errors are only logged.
		using(FileStream fs = File.Open(m_szOptionFilePath2, FileMode.Create, FileAccess.Write, FileShare.None))
		{
			using(CryptoStream encryptor = new CryptoStream(fs, key.CreateEncryptor(), CryptoStreamMode.Write))
	        {
				using(StreamWriter sw = new StreamWriter(encryptor, Encoding.UTF8))
		        {
		            try
		            {
		                XmlSerializerNamespaces xmlSN = new XmlSerializerNamespaces();
			            xmlSN.Add("", "");

			            XmlSerializer xmlSrlz = new XmlSerializer(type);
						xmlSrlz.Serialize(sw, obj, xmlSN);
		            }
		            catch(Exception exc)
		            {
		                Debug.LogWarning(exc.ToString());
		            }
		            finally
		            {
		                sw.Close();
		                encryptor.Close();
						fs.Close();
		            }
		        }
	        }
	    }
	}

	private static bool LoadOption2XML()
	{
		// Attribute groups are checked in the order the format gained them. At the first missing
		// group, that group's defaults are set and false is returned so Init rebuilds the file.
		// True is returned only when every group is present.
		bool bResult = false;

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;

			if(xmlAttrc != null)
			{
				bResult = true;

				m_nCoinValue = int.Parse(xmlAttrc["Point"].Value);
				m_nBobSelect = int.Parse(xmlAttrc["BobSelect"].Value);

				// 추가버전

				if(xmlAttrc["BobSlot"] == null || xmlAttrc["Membership"] == null)
				{
		            m_strSlotBob = "05555";
		            m_nBobSelect = 0;
		            m_strMembership = "000000000000000";

		            // 한번 새로 초기화 해줘야 한다.
		            return false;
				}

				m_strSlotBob = xmlAttrc["BobSlot"].Value;
				m_strMembership = xmlAttrc["Membership"].Value;


				if(xmlAttrc["Ticket"] == null || xmlAttrc["EndTime"] == null)
				{
		            // 앱 새로 설치했을경우 디폴트 값
		            m_nTicket = 5;
		            // Starting EndTime at the current time means AutoTicket counts the recharge
		            // from this load.
		            m_dbEndTime = System.DateTime.Now.ToOADate();
		            return false;
				}

				m_nTicket = int.Parse(xmlAttrc["Ticket"].Value);
				m_dbEndTime = double.Parse(xmlAttrc["EndTime"].Value);


				// 보브 자동선택 버전
				if(xmlAttrc["AutoStartBuy"] == null || xmlAttrc["AutoStart"] == null)
				{
					// 디폴트 값.
					m_bAutoStartBuy = 0;
					m_bAutoStart = 0;
					// 초기화 해줌.
					return false;
				}

				// 기본 버전
				m_strSlotBob = xmlAttrc["BobSlot"].Value;
				m_strMembership = xmlAttrc["Membership"].Value;

				// 추가버전
				m_bAutoStartBuy = byte.Parse(xmlAttrc["AutoStartBuy"].Value);
				m_bAutoStart = byte.Parse(xmlAttrc["AutoStart"].Value);
			}
    	}

    	return bResult;
	}

	// 코인
	public static int GetCoin() { return m_nCoinValue; }

	/// <summary>
	/// Adds a signed delta and clamps at zero, so 30 plus -50 leaves 0. If ImportData is absent, a
	/// complete element is built from all current fields so the document stays loadable, and then
	/// the whole document is re-encrypted.
	/// </summary>
	public static void SetCoin(int nChangeCoin)
	{
		m_nCoinValue += nChangeCoin;

		// 0보다 작아지면 0으로
		if(m_nCoinValue < 0) m_nCoinValue = 0;

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
			xmlAttrc["Point"].Value = m_nCoinValue.ToString();
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);

			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}


	// 보브선택
	public static int GetSelectBob() { return m_nBobSelect; }
	public static void SetSelectBob(int nBobSelect)
	{
		// Only values above 4 are rejected. Accepted values are stored and saved with the same
		// fallback as SetCoin.
		if(nBobSelect > 4) return;

		m_nBobSelect = nBobSelect;

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
			xmlAttrc["BobSelect"].Value = m_nBobSelect.ToString();
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);


			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}

	// 슬롯
	public static byte GetSlotBobKind(byte nSlopNo)
	{
		// Reads the single digit at that slot index. An index past the five-character string
		// throws.
		string szSlot = m_strSlotBob.Substring(nSlopNo, 1);
		byte bBob = Convert.ToByte(szSlot);
		return bBob;
	}

	// 보브가 이미 있는지 체크
	public static bool IsExistsBob(byte bBobKind)
	{
		bool bResult = false;

		// Scans slots 1 to 4 and skips slot 0 and empty slots (digit 5). For "03555", kind 3
		// returns true and kind 0 returns false.
		for(byte i=1; i<5; i++)
		{
			byte bBob = GetSlotBobKind(i);
			if(bBob != 5)
			{
				if(bBobKind == bBob)
				{
					bResult = true;
					break;
				}
			}
		}

		return bResult;
	}
	public static void SetSlotBob(byte bBobKind)
	{
		// Fills the first empty slot, the first digit 5, with the kind. For example, "03555" with
		// kind 2 becomes "03255". If no slot is empty, the string is unchanged but it is still
		// saved.
		for(int i=0; i<5; i++)
		{
			string szSlot = m_strSlotBob.Substring(i, 1);
			byte bBob = Convert.ToByte(szSlot);

			if(bBob == 5)
			{
				m_strSlotBob = m_strSlotBob.Remove(i, 1);
				m_strSlotBob = m_strSlotBob.Insert(i, bBobKind.ToString());
				break;
			}
		}

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
			xmlAttrc["BobSlot"].Value = m_strSlotBob;
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);

			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}

	public static void SetAllBob()
	{
		// 무료로 모든 보브를 선택하게 해줌
		m_strSlotBob = "01234";

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
			xmlAttrc["BobSlot"].Value = m_strSlotBob;
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);

			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}

	// 멤버쉽
	public static bool IsMembership(int nCourseNo)
	{
		// Reads the digit at the course index, and any digit above 0 counts as owned. An index
		// past the string throws.
		string szIsMembership = m_strMembership.Substring(nCourseNo, 1);
		byte bIsGet = Convert.ToByte(szIsMembership);

		return bIsGet > 0 ? true : false;
	}
	public static void SetMembership(int nCourseNo)
	{
		Define.Log("SetMembership before = " + m_strMembership);

		// Replaces only the digit at nCourseNo with 1 and leaves the rest of the string as it was.
		m_strMembership = m_strMembership.Remove(nCourseNo, 1);
		m_strMembership = m_strMembership.Insert(nCourseNo, "1");

		Define.Log("SetMembership after  = " + m_strMembership);

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
			xmlAttrc["Membership"].Value = m_strMembership;
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);

			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}

	// 티켓
	public static bool IsTicket() { return m_nTicket > 0 ? true : false; }
	public static int GetTicketNo() { return m_nTicket; }
	public static void SetTicketValue(int nTicketNum)
	{
		// Adds a signed count and clamps at zero, then saves with the same fallback as SetCoin.
		m_nTicket += nTicketNum;

		// 0보다 작아지면 0으로
		if(m_nTicket < 0) m_nTicket = 0;

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
			xmlAttrc["Ticket"].Value = m_nTicket.ToString();
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);


			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}

	// 무제한 티켓
	public static void SetUnlimitedTicket()
	{
		// SetTicketValue both adds the tickets and saves the file.
		SetTicketValue(100000000);
	}


	// 무료 올버전
	public static void SetFreeTicket()
	{
		// SetTicketValue saves once, and then the membership change is saved again separately.
		SetTicketValue(100000000);
		m_strMembership = "111111111111111";

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
			xmlAttrc["Membership"].Value = m_strMembership;
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);

			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}


	// 종료 시간 저장
	public static void SetEndTime()
	{
		// Stored as an OLE Automation date, meaning days as a double, so AutoTicket can measure
		// the time since this moment.
		DateTime endDt = System.DateTime.Now;
		m_dbEndTime = endDt.ToOADate();

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;

			xmlAttrc["EndTime"].Value = m_dbEndTime.ToString();
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);

			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}


	// 자동으로 충전.
	// 5개 -> 게임 끝난 시간에 따른 자동충전.
	public static void AutoTicket()
	{
		// 티켓이 부족할때만
		if(m_nTicket < 5)
		{
			// Runs only below 5 tickets and grants one ticket per 480 seconds since EndTime. With
			// 2 tickets and 1000 seconds elapsed, it adds 2 and leaves a 40-second remainder, for
			// 4 in total. Reaching 5 or more caps the count at 5 and clears the remainder. EndTime
			// itself is not moved here, and only an existing Ticket attribute is patched.
			DateTime dtStart = System.DateTime.FromOADate(m_dbEndTime);
			DateTime dtEnd = System.DateTime.Now;

	        TimeSpan difference = dtEnd - dtStart;

	        uint uDiffSecond = (uint)difference.TotalSeconds;

	        // 티켓수
	        uint uNextTicket = uDiffSecond / 480;
	        // 남은시간(다음 티켓까지)
	        m_nAutoTicketSecond = (int)(uDiffSecond % 480);

	        // 가진 티켓과 합쳐 5개가 넘으면, 최대 개수 5개로 저장을해줌(한번만 줘야함)
	        if(m_nTicket + uNextTicket >= 5)
	        {
	        	m_nTicket = 5;
	        	m_nAutoTicketSecond = 0;
	        }
	        else
	        {
	        	m_nTicket += (int)uNextTicket;
	        }

			XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

			if(xmlNodeList.Count > 0)
	    	{
				XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
				xmlAttrc["Ticket"].Value = m_nTicket.ToString();
			}

			SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
		}
		else
		{
			m_nAutoTicketSecond = 0;
		}
	}


	// 남은시간(다음 티켓까지)를 리턴
	public static int GetRemainSecond() { return m_nAutoTicketSecond; }

	// 자동선택 금액지불여부
	public static bool IsAutoStart()
	{
		bool bResult = false;

		// True only when auto start has been bought and is also switched on.
		if(m_bAutoStartBuy == 1 && m_bAutoStart == 1)
		{
			bResult = true;
		}

		return bResult;
	}

	// 자동선택 가능한지 체크
	public static bool IsAutoStartBuy()
	{
		bool bResult = false;

		if(m_bAutoStartBuy == 1)
		{
			bResult = true;
		}

		return bResult;
	}

	// 선택 자동버튼 구매
	public static void SetAutoStartBuy()
	{
		// Marks auto start as bought, patches or rebuilds ImportData as SetCoin does, and saves.
		m_bAutoStartBuy = 1;

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;

			xmlAttrc["AutoStartBuy"].Value = m_bAutoStartBuy.ToString();
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);

			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}

	// 자동선택 여부
	public static void SetAutoStart(bool isAutoStart)
	{
		// buy를 해서 페이를 한 상태가 아니라면 리턴
		if(m_bAutoStartBuy == 0) return;

		// Ignored until auto start has been bought. Otherwise the flag is stored as 1 or 0 and
		// saved.
		m_bAutoStart = (byte)(isAutoStart == true ? (int)1 : (int)0);

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;

			xmlAttrc["AutoStart"].Value = m_bAutoStart.ToString();
		}
		else
		{
			XmlElement itemElement = m_xmlOptionDoc2.CreateElement("ImportData");

			itemElement.SetAttribute("Point", m_nCoinValue.ToString());
			itemElement.SetAttribute("BobSelect", m_nBobSelect.ToString());

			//ver2
			itemElement.SetAttribute("BobSlot", m_strSlotBob);
			itemElement.SetAttribute("Membership", m_strMembership);

			//ver3
			itemElement.SetAttribute("Ticket", m_nTicket.ToString());
			itemElement.SetAttribute("EndTime", m_dbEndTime.ToString());

			//ver4
			itemElement.SetAttribute("AutoStartBuy", m_bAutoStartBuy.ToString());
			itemElement.SetAttribute("AutoStart", m_bAutoStart.ToString());

			m_xmlOptionDoc2.DocumentElement.AppendChild(itemElement);
		}

		SerializeEncryptObject(m_xmlOptionDoc2, m_xmlOptionDoc2.GetType(), m_CryptoProvider);
	}


	// 설문이나 패치등에 데이터가 오면 데이터를 저장한다.
	public static void RewardData(ArrayList arrData)
	{
		// Elements 0 and 1 must be boxed uint values for the double cast to succeed. Element 2 is
		// a bob slot string or "AutoStart", element 3 is a membership string, and element 4 is a
		// server message. Points and tickets go through their setters, which save right away,
		// before the bob and membership changes are made.
		int nSavePoint = (int)(uint)arrData[0];
		int nSaveTicket = (int)(uint)arrData[1];
		string szSaveBob = (string)arrData[2];
		string szSaveMemberShip = (string)arrData[3];

		m_strServerMsg = (string)arrData[4];

		if(nSavePoint > 0)		SetCoin(nSavePoint);
		if(nSaveTicket > 0)		SetTicketValue(nSaveTicket);

		if(szSaveBob.Length > 0)
		{
			// 보브가 들어옴.
			if(szSaveBob.Length == 5)
			{
				// A five-character value replaces all slots. These bob and membership changes only
				// patch the in-memory document and reach the file on the next call that
				// re-encrypts it.
				m_strSlotBob = szSaveBob;

				XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

				if(xmlNodeList.Count > 0)
		    	{
					XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
					xmlAttrc["BobSlot"].Value = m_strSlotBob;
				}
			}
			else
			{
				// Among values of any other length, only "AutoStart" is acted on, and it marks
				// auto start as bought.
				if(szSaveBob == "AutoStart")
				{
					m_bAutoStartBuy = 1;

					XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

					if(xmlNodeList.Count > 0)
			    	{
						XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;

						xmlAttrc["AutoStartBuy"].Value = m_bAutoStartBuy.ToString();
					}
				}
			}
		}

		if(szSaveMemberShip.Length > 0)
		{
			m_strMembership = szSaveMemberShip;

			XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

			if(xmlNodeList.Count > 0)
	    	{
				XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;

				xmlAttrc["Membership"].Value = m_strMembership;
			}
		}
	}


	// 사용자 초기화 부분.
	public static void InitData(ArrayList arrData)
	{
		// Element 0 is the server message. The item fields are reset to the same defaults as their
		// initializers, but BobSelect and EndTime are left unchanged. The document is patched
		// without saving, so the reset reaches the file on the next re-encrypting setter.
		m_strServerMsg = (string)arrData[0];

        m_nCoinValue = 100;
        m_nTicket = 5;
        m_strSlotBob = "05555";
        m_strMembership = "000000000000000";
        m_bAutoStartBuy = 0;
        m_bAutoStart = 0;

		XmlNodeList xmlNodeList = m_xmlOptionDoc2.GetElementsByTagName("ImportData");

		if(xmlNodeList.Count > 0)
    	{
			XmlAttributeCollection xmlAttrc = xmlNodeList[0].Attributes;
			xmlAttrc["Point"].Value = m_nCoinValue.ToString();
			xmlAttrc["Ticket"].Value = m_nTicket.ToString();
			xmlAttrc["BobSlot"].Value = m_strSlotBob;
			xmlAttrc["Membership"].Value = m_strMembership;
			xmlAttrc["AutoStartBuy"].Value = m_bAutoStartBuy.ToString();
			xmlAttrc["AutoStart"].Value = m_bAutoStart.ToString();
		}
	}
	#endregion
}
