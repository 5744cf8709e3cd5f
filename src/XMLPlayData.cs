/*
 * Stores tutorial replay recordings and coin placements as XML files and reads them back. Init
 * sets the course id used in every file name and should run first. Saving builds an XmlDocument
 * with a ReplayData root carrying a Count attribute and child elements Data_0, Data_1 and so on,
 * then writes it under the first file number not yet taken. Loading picks a path per platform,
 * parses the document, and fills one shared static list that both replay and coin loads clear and
 * return by reference, so a list a caller holds changes on the next load. Replay loads may also
 * fill a second list of tutorial help entries.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.IO;
using System.Text;
using System.Globalization;

class XMLPlayData
{
	//.. 2011-04-26 변경
	private static GameManager m_clsGameManager = null;
	/// <summary>
	/// Shared result list for both load paths. It holds ReplayData after a replay load and CoinData
	/// after a coin load, and each load clears it and returns this same object.
	/// </summary>
	private static ArrayList m_alXMLData = new ArrayList();
	/// <summary>
	/// Help entries read from a replay file. Init and each replay parse clear this list, but coin
	/// loads do not.
	/// </summary>
	private static ArrayList m_alTutorialHelp = new ArrayList();

	private static int 		m_nCourseID = 0;
	/// <summary>
	/// Kind of the load in progress, set by LoadXMLData so the XmlDocument parser knows whether to
	/// read help entries.
	/// </summary>
	private static uint		m_dwLoadKind = 0;
	
	/// <summary>
	/// Init with the specified game manager.
	/// </summary>
	/// <param name="clsGameManager">Game manager.</param>
	public static void Init( GameManager clsGameManager )
	{
		m_clsGameManager = clsGameManager;
		// Every later file name embeds this course id. Before Init runs, the id is 0.
		m_nCourseID = m_clsGameManager.m_nSelCourse;
		
		m_alXMLData.Clear();
		
		m_alTutorialHelp.Clear();
	}
	/// <summary>
	/// Saves the file data.
	/// </summary>
	public static bool SaveFileData( bool isFullSave, ArrayList alTutorialData )
	{
		string strPath = string.Empty;
		
		// Full recordings go to files starting with _Full_ and partial ones to _Part_. Both live
		// under Resources, in persistentDataPath on Android and in dataPath elsewhere.
		if( isFullSave )
		{
			if( Application.platform == RuntimePlatform.Android )
			{
				strPath = Application.persistentDataPath + "/Resources/_Full_";
			}
			else
			{
				strPath = Application.dataPath + "/Resources/_Full_";	
			}
		}
		else
		{
			if( Application.platform == RuntimePlatform.Android )
			{
				strPath = Application.persistentDataPath + "/Resources/_Part_";
			}
			else
			{
				strPath = Application.dataPath + "/Resources/_Part_";	
			}
		}
		
		return SaveXMLData( strPath, alTutorialData );
	}
	/// <summary>
	/// Saves the XML data.
	/// </summary>
	/// <param name="strPath">String path.</param>
	/// <param name="alData">Al data.</param>
	public static bool SaveXMLData( string strPath, ArrayList alData )
	{
		int 			nLoadNumber = 0;
		
		string			strFinalPath;
		bool			isSaveResult;

		// Picks the first free number. For course 3 with _Part_3_0.xml and _Part_3_1.xml present,
		// the loop stops at _Part_3_2.xml, so an earlier recording is never overwritten.
		strFinalPath = strPath + m_nCourseID.ToString() + "_" + nLoadNumber.ToString() + ".xml";
		
		while( File.Exists( strFinalPath ) )
		{
			nLoadNumber += 1;
				
			strFinalPath = strPath + m_nCourseID.ToString() + "_" + nLoadNumber.ToString() + ".xml";
		}
		
		// The result and the chosen name are logged whether or not the write succeeded.
		isSaveResult = CreateSaveData( strFinalPath, alData );
		Define.Log( "File Save Result = " + isSaveResult + " FileName = " + strFinalPath + " Count = " + alData.Count );
		
		return isSaveResult;
	}
	/// <summary>
	/// Creates the save data.
	/// </summary>
	/// <returns><c>true</c>, if save data was created, <c>false</c> otherwise.</returns>
	/// <param name="strPath">String path.</param>
	/// <param name="alData">Al data.</param>
	private static bool CreateSaveData( string strPath, ArrayList alData )
	{
		XmlDocument 	curDoc		= new XmlDocument();
		// RecordTime, ReplayAniFrame, KeyInput, EffecOn and GameState are written as plain
		// integers, with the game state cast to int first.
		XmlElement 		elDataRoot	= curDoc.CreateElement( "ReplayData" );
		
		//Root element property save
		elDataRoot.SetAttribute( "Count", alData.Count.ToString() );
		
		//Replay data
		for( int i = 0; i < alData.Count; i++ )
		{
			// Element names carry the index, and the loader looks records up by these names,
			// counting from 0 to Count minus one.
			string 		strDataNum	= "Data_" + i.ToString();

			XmlElement		curEle 		= curDoc.CreateElement( strDataNum );
			// Every entry must be a ReplayData, or the cast throws.
			ReplayData 		curData		= (ReplayData)alData[i];
			
			// Floats are written and parsed in the invariant culture, so a file reads the same
			// under any device's number format.
			curEle.SetAttribute( "RecordTime"	, curData.m_nRecordTime.ToString() );
			
			curEle.SetAttribute( "PositionX" 	, curData.m_v3ReplayPosition.x.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "PositionY" 	, curData.m_v3ReplayPosition.y.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "PositionZ" 	, curData.m_v3ReplayPosition.z.ToString( CultureInfo.InvariantCulture ) );
			
			curEle.SetAttribute( "RotationX" 	, curData.m_rotReplayRotation.x.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "RotationY" 	, curData.m_rotReplayRotation.y.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "RotationZ" 	, curData.m_rotReplayRotation.z.ToString( CultureInfo.InvariantCulture ) );
			// The quaternion's w component is stored under RotationA and read back from there.
			curEle.SetAttribute( "RotationA" 	, curData.m_rotReplayRotation.w.ToString( CultureInfo.InvariantCulture ) );
			
			curEle.SetAttribute( "Speed" 		, curData.m_fSpeed.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "AniName" 		, curData.m_strReplayAniName );
			curEle.SetAttribute( "ReplayAniFrame" 	, curData.m_nReplayAniFrame.ToString() );
			curEle.SetAttribute( "KeyInput" 		, curData.m_dwKeyInput.ToString() );
			curEle.SetAttribute( "EffecOn" 		, curData.m_dwEffecOn.ToString() );
			
			curEle.SetAttribute( "CharAngle" 	, curData.m_fCharAngle.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "Distance" 	, curData.m_fDistance.ToString( CultureInfo.InvariantCulture ) );
			
			//.. 2010-07-21 추가
			curEle.SetAttribute( "GameState"		, ((int)curData.m_eGameState).ToString() );
			
			elDataRoot.AppendChild( curEle );
		}
		
		curDoc.AppendChild( elDataRoot );
		
		// The finished document is written through FileSaveXMLData, serialized with its own
		// runtime type.
		return FileSaveXMLData( strPath, curDoc, curDoc.GetType() );
	}
	/// <summary>
	/// Files the save XM.
	/// </summary>
	/// <returns><c>true</c>, if save XM was filed, <c>false</c> otherwise.</returns>
	/// <param name="strPath">String path.</param>
	/// <param name="type">Type.</param>
	public static bool FileSaveXMLData( string strPath, object obj, System.Type type )
	{
		bool			isResult = false;
		
		// A file in a missing folder can't be opened: the save fails.
		if( !Directory.Exists( Path.GetDirectoryName( strPath ) ) )
			return false;
		
		// FileMode.Create truncates an existing file of the same name, and FileShare.None keeps
		// other opens out while writing.
		using( FileStream curFileStream = File.Open( strPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None ) ) 
		{
		    using( StreamWriter curStreamWriter = new StreamWriter( curFileStream, Encoding.UTF8 ) )
			{
				try
				{
					XmlSerializerNamespaces xsnNameSpaces = new XmlSerializerNamespaces();
					// Mapping the empty prefix to the empty namespace keeps the serializer from
					// adding its default xsi and xsd namespace declarations.
					xsnNameSpaces.Add("", "" );
					
					XmlSerializer curXMLSerializer = new XmlSerializer( type );
					curXMLSerializer.Serialize( curStreamWriter, obj, xsnNameSpaces );
					
					// True is set only after Serialize returns. Any exception during serialization
					// is logged, and the method returns false.
					isResult = true;
				}
				catch ( System.Exception e )
				{
					Define.LogWarning( e.ToString() );
					isResult = false;
				}
				finally
				{
					curStreamWriter.Close();
					curFileStream.Close();
				}
			}
		}
		
		return isResult;
	}
	/// <summary>
	/// 접속 하는 패스 스트링을 관리함.
	/// </summary>
	/// <returns>경로를 분기 해줌.</returns>
	/// <param name="fileName">File name.</param>
	public static string PathForDocumentsFile( string fileName )
	{
		string strPath = string.Empty;

        // On iPhone, five characters are cut from the end of dataPath, then everything from the
        // last slash, and Documents/fileName.xml is appended. For a dataPath of the form A/B/Data,
        // this gives A/Documents/fileName.xml.
        if( Application.platform == RuntimePlatform.IPhonePlayer )
        {			
			strPath = Application.dataPath.Substring( 0, Application.dataPath.Length - 5 );
			strPath = strPath.Substring( 0, strPath.LastIndexOf( "/" ) );
			strPath = Path.Combine( Path.Combine( strPath, "Documents" ), fileName );
			
			strPath = strPath + ".xml";
        }
        else if( Application.platform == RuntimePlatform.Android )
        {
			// On Android the bare name is returned, with no folder and no extension, since
			// Resources.Load takes a resource name.
			strPath = fileName;
        }
        else
        {	
			// Elsewhere, cutting at the last slash removes only the trailing one, so the result is
			// dataPath/Resources/fileName.xml.
			strPath = Application.dataPath + "/Resources/";
			strPath = strPath.Substring( 0, strPath.LastIndexOf( "/" ) );
			strPath = Path.Combine( strPath, fileName );

			strPath = strPath + ".xml";
        }

		return strPath;
	}
	/// <summary>
	/// Loads the file data.
	/// </summary>
	/// <returns><c>true</c>, if file data was loaded, <c>false</c> otherwise.</returns>
	public static ArrayList LoadFileData( uint dwLoadKind )
	{
		string strPath = string.Empty;

		// A full review loads _Full_ plus the course id. Any other kind value is used as the file
		// number; for example, kind 2 on course 3 loads _Part_3_2.
		if( dwLoadKind == Define.LOADKIND_REVIEWFULL )
			strPath = PathForDocumentsFile( "_Full_" + m_nCourseID.ToString() );
		else
			strPath = PathForDocumentsFile( "_Part_" + m_nCourseID.ToString() + "_" + dwLoadKind.ToString() );
		
		return LoadXMLData( strPath, dwLoadKind );
	}
	/// <summary>
	/// Loads the XM.
	/// </summary>
	/// <returns><c>true</c>, if XM was loaded, <c>false</c> otherwise.</returns>
	/// <param name="strPath">String path.</param>
	public static ArrayList LoadXMLData( string strPath, uint dwLoadKind )
	{
		// Must be set before parsing, since LoadFileData(XmlDocument) reads it to decide whether
		// to read help entries.
		m_dwLoadKind = dwLoadKind;
		
		// A missing file or an empty asset returns the list empty. If an exception occurs while
		// reading, it is logged, and any records added before it stay in the list.
		m_alXMLData.Clear();

		if( Application.platform == RuntimePlatform.Android )
		{
			// On Android the data comes from a TextAsset packed in Resources rather than from the
			// file system.
			TextAsset txaXMLData = Resources.Load( strPath, typeof( TextAsset ) ) as TextAsset;
			
			if( txaXMLData != null )
			{
				string strText = txaXMLData.text;
				
				if( strText.Length > 0 )
				{
					byte[] 			arrBuffer = Encoding.UTF8.GetBytes( strText );  
					MemoryStream 	curMemoryStream = new MemoryStream( arrBuffer );		
					XmlDocument 	curXMLDocument = new XmlDocument();
					// With no resolver set, external entities and DTDs referenced by the document
					// are not fetched.
					curXMLDocument.XmlResolver = null;
					
					try
					{
						curXMLDocument.Load( curMemoryStream );
						
						LoadFileData( curXMLDocument );
					}
					catch( System.Exception e )
					{
						Define.LogWarning( e.ToString() );
					}
					finally
					{
						curMemoryStream.Close();
					}
				}
			}
		}
		else
		{
			// On other platforms, a missing file returns the cleared list without throwing.
			if( !File.Exists( strPath ) )
				return m_alXMLData;
			
			FileStream 		curFileStream 		= File.Open( strPath, FileMode.Open );
			
			if( curFileStream != null )
			{
				StreamReader curStreamReader = new StreamReader( curFileStream, Encoding.UTF8 );
				XmlDocument curXMLDocument = new XmlDocument();
				curXMLDocument.XmlResolver = null;

				try
				{
					// The whole file is read into one string before parsing.
					curXMLDocument.LoadXml( curStreamReader.ReadToEnd() );

					LoadFileData( curXMLDocument );
				}
				catch( System.Exception e )
				{
					Define.LogWarning( e.ToString() );
				}
				finally
				{
					curStreamReader.Close();
					curFileStream.Close();
				}
			}
		}
		
		return m_alXMLData;		
	}
	/// <summary>
	/// Loads the file data of XML.
	/// </summary>
	/// <returns><c>true</c>, if file data of XML was loaded, <c>false</c> otherwise.</returns>
	/// <param name="xmlDoc">XML document.</param>
	private static bool LoadFileData( XmlDocument xmlDoc )
	{
		// Both lists are cleared here too, so the help list always matches the last replay
		// document parsed.
		m_alXMLData.Clear();
		m_alTutorialHelp.Clear();
		
		XmlNodeList elNodeList = xmlDoc.GetElementsByTagName("ReplayData");
		
		if( elNodeList == null )
			return false;
		
		// Only the first ReplayData element is read. Its Count attribute sets how many Data_
		// records are expected, and a missing or non-numeric Count throws to the caller's catch.
		XmlAttributeCollection attributes = elNodeList[0].Attributes;
		
		if( attributes == null )
			return false;
		
		int		nCount = int.Parse( attributes["Count"].Value );
		
		//.. 2011-06-09 - 튜토리얼용 셋팅
		int		nHelpCount = 0;
		// Only part files carry HelpCount, and one fresh from the recorder has none yet: then no
		// help data is read.
		if( m_dwLoadKind != Define.LOADKIND_REVIEWFULL && attributes["HelpCount"] != null )
			nHelpCount = int.Parse( attributes["HelpCount"].Value );
		
		for( int i = 0; i < nCount; i++ )
		{
			string 			strDataNum	= "Data_" + i.ToString();
			// Records are found by name anywhere in the document, taking the first match for each
			// index.
			XmlNodeList		elNodeInfo	= xmlDoc.GetElementsByTagName( strDataNum );
			
			if( elNodeInfo == null )
				break;
			
			XmlAttributeCollection dataAttributes = elNodeInfo[0].Attributes;
			
			if( dataAttributes == null )
				break;
			
			ReplayData	curData = new ReplayData();
			
			// Integer fields use int.Parse and uint.Parse with no culture argument. A missing
			// attribute throws, which ends the load at this record.
			curData.m_nRecordTime			= 	int.Parse( dataAttributes["RecordTime"].Value );
			
			Vector3	v3Pos = new Vector3( float.Parse(dataAttributes["PositionX"].Value, CultureInfo.InvariantCulture), 
						      float.Parse(dataAttributes["PositionY"].Value, CultureInfo.InvariantCulture),
						      float.Parse(dataAttributes["PositionZ"].Value, CultureInfo.InvariantCulture) );
			
			curData.m_v3ReplayPosition		= 	v3Pos;
			
			Quaternion	quaRot = new Quaternion( float.Parse(dataAttributes["RotationX"].Value, CultureInfo.InvariantCulture),
							 float.Parse(dataAttributes["RotationY"].Value, CultureInfo.InvariantCulture),
							 float.Parse(dataAttributes["RotationZ"].Value, CultureInfo.InvariantCulture),
							 float.Parse(dataAttributes["RotationA"].Value, CultureInfo.InvariantCulture) );
			
			curData.m_rotReplayRotation		= 	quaRot;
			
			curData.m_fSpeed				= 	float.Parse(dataAttributes["Speed"].Value, CultureInfo.InvariantCulture);
			curData.m_strReplayAniName 		=	dataAttributes["AniName"].Value;
			curData.m_nReplayAniFrame		= 	int.Parse(dataAttributes["ReplayAniFrame"].Value);
			curData.m_dwKeyInput 			= 	uint.Parse(dataAttributes["KeyInput"].Value);
			curData.m_dwEffecOn 			= 	uint.Parse(dataAttributes["EffecOn"].Value);
			curData.m_fCharAngle			=	float.Parse(dataAttributes["CharAngle"].Value, CultureInfo.InvariantCulture);
			curData.m_fDistance				=	float.Parse(dataAttributes["Distance"].Value, CultureInfo.InvariantCulture);
			
			//.. 2010-07-21 추가
			curData.m_eGameState			= (GAME_STATE)int.Parse(dataAttributes["GameState"].Value);
			
			m_alXMLData.Add(curData);
		}
		
		//.. 2011-06-09 - 튜토리얼용 셋팅
		for( int i = 0; i < nHelpCount; i++ )
		{
			// Help entries are named Help_0 up to HelpCount minus one, each with ZoneStep,
			// HelpText, Image1, Image2 and AfterActive attributes. AfterActive must parse as a
			// bool such as True or false.
			string 			strDataNum	= "Help_" + i.ToString();
			XmlNodeList		elNodeInfo	= xmlDoc.GetElementsByTagName( strDataNum );
			
			if( elNodeInfo == null )
				break;
			
			XmlAttributeCollection helpAttributes = elNodeInfo[0].Attributes;
			
			if( helpAttributes == null )
				break;
			
			TutorialHelpData	tutoHelp = new TutorialHelpData();
			
			tutoHelp.m_nZoneStep		= int.Parse( helpAttributes["ZoneStep"].Value );
			tutoHelp.m_nTextIndex 		= int.Parse( helpAttributes["HelpText"].Value );
			tutoHelp.m_strHelpImage1    = helpAttributes["Image1"].Value;
			tutoHelp.m_strHelpImage2    = helpAttributes["Image2"].Value;
			tutoHelp.m_isAfterActive    = bool.Parse( helpAttributes["AfterActive"].Value );
			
			m_alTutorialHelp.Add( tutoHelp );
		}
		
		// Succeeds only when at least one record was read, so a file with Count 0 returns false.
		return m_alXMLData.Count > 0;
	}
	/// <returns>The tutorial help data.</returns>
	public static ArrayList GetTutorialHelpData()
	{
		// Returns the stored list itself, which the next replay parse or Init clears.
		return m_alTutorialHelp;
	}
	//...............................................................................
	// 튜토리얼 코인 API
	//...............................................................................
	/// <summary>
	/// Saves the file data.
	/// </summary>
	public static bool SaveCoinData( ArrayList alCoinData )
	{
		string strPath = string.Empty;
		
		// Coin files use the _Coin_ prefix in the same folders as replays.
		if( Application.platform == RuntimePlatform.Android )
		{
			strPath = Application.persistentDataPath + "/Resources/_Coin_";
		}
		else
		{
			strPath = Application.dataPath + "/Resources/_Coin_";	
		}
		
		return SaveXMLData2( strPath, alCoinData );
	}
	/// <summary>
	/// Saves the XML data.
	/// </summary>
	/// <param name="strPath">String path.</param>
	/// <param name="alData">Al data.</param>
	public static bool SaveXMLData2( string strPath, ArrayList alData )
	{
		int 			nLoadNumber = 0;
		
		string			strFinalPath;
		bool			isSaveResult;

		// Same free-number search as SaveXMLData. For example, course 3 with _Coin_3_0.xml present
		// writes _Coin_3_1.xml.
		strFinalPath = strPath + m_nCourseID.ToString() + "_" + nLoadNumber.ToString() + ".xml";
		
		while( File.Exists( strFinalPath ) )
		{
			nLoadNumber += 1;
				
			strFinalPath = strPath + m_nCourseID.ToString() + "_" + nLoadNumber.ToString() + ".xml";
		}
		
		isSaveResult = CreateSaveData2( strFinalPath, alData );
		Define.Log( "File Save Result = " + isSaveResult + " FileName = " + strFinalPath + " Count = " + alData.Count );
		
		return isSaveResult;
	}
	/// <summary>
	/// Creates the save data.
	/// </summary>
	/// <returns><c>true</c>, if save data was created, <c>false</c> otherwise.</returns>
	/// <param name="strPath">String path.</param>
	/// <param name="alData">Al data.</param>
	private static bool CreateSaveData2( string strPath, ArrayList alData )
	{
		XmlDocument 	curDoc		= new XmlDocument();
		// The root keeps the name ReplayData, which LoadFileData2 looks for. Each entry is cast to
		// ReplayData, but only its position and rotation are written.
		XmlElement 		elDataRoot	= curDoc.CreateElement( "ReplayData" );
		
		//Root element property save
		elDataRoot.SetAttribute( "Count", alData.Count.ToString() );
		
		//Position data
		for( int i = 0; i < alData.Count; i++ )
		{
			string 		strDataNum	= "Data_" + i.ToString();

			XmlElement		curEle 		= curDoc.CreateElement( strDataNum );
			ReplayData 		curData		= (ReplayData)alData[i];
			
			curEle.SetAttribute( "PositionX" 	, curData.m_v3ReplayPosition.x.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "PositionY" 	, curData.m_v3ReplayPosition.y.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "PositionZ" 	, curData.m_v3ReplayPosition.z.ToString( CultureInfo.InvariantCulture ) );
			
			curEle.SetAttribute( "RotationX" 	, curData.m_rotReplayRotation.x.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "RotationY" 	, curData.m_rotReplayRotation.y.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "RotationZ" 	, curData.m_rotReplayRotation.z.ToString( CultureInfo.InvariantCulture ) );
			curEle.SetAttribute( "RotationA" 	, curData.m_rotReplayRotation.w.ToString( CultureInfo.InvariantCulture ) );
			
			elDataRoot.AppendChild( curEle );
		}
		
		curDoc.AppendChild( elDataRoot );
		
		return FileSaveXMLData( strPath, curDoc, curDoc.GetType() );
	}
	/// <summary>
	/// Loads the coin data.
	/// </summary>
	public static ArrayList LoadCoinData()
	{
		// The coin file is named _Coin_ plus the course id, with no number.
		string strPath = PathForDocumentsFile( "_Coin_" + m_nCourseID.ToString() );
		
		return LoadXMLData2( strPath );
	}
	/// <summary>
	/// Loads the XM.
	/// </summary>
	/// <param name="strPath">String path.</param>
	public static ArrayList LoadXMLData2( string strPath )
	{
		// Follows the same loading steps as LoadXMLData, but leaves m_dwLoadKind and the help list
		// untouched and parses with LoadFileData2.
		m_alXMLData.Clear();

		if( Application.platform == RuntimePlatform.Android )
		{
			TextAsset txaXMLData = Resources.Load( strPath, typeof( TextAsset ) ) as TextAsset;
			
			if( txaXMLData != null )
			{
				string strText = txaXMLData.text;
				
				if( strText.Length > 0 )
				{
					byte[] 			arrBuffer = Encoding.UTF8.GetBytes( strText );  
					MemoryStream 	curMemoryStream = new MemoryStream( arrBuffer );		
					XmlDocument 	curXMLDocument = new XmlDocument();
					curXMLDocument.XmlResolver = null;
					
					try
					{
						curXMLDocument.Load( curMemoryStream );
						
						LoadFileData2( curXMLDocument );
					}
					catch( System.Exception e )
					{
						Define.LogWarning( e.ToString() );
					}
					finally
					{
						curMemoryStream.Close();
					}
				}
			}
		}
		else
		{
			if( !File.Exists( strPath ) )
				return m_alXMLData;
			
			FileStream 		curFileStream 		= File.Open( strPath, FileMode.Open );
			
			if( curFileStream != null )
			{
				StreamReader curStreamReader = new StreamReader( curFileStream, Encoding.UTF8 );
				XmlDocument curXMLDocument = new XmlDocument();
				curXMLDocument.XmlResolver = null;

				try
				{
					curXMLDocument.LoadXml( curStreamReader.ReadToEnd() );

					LoadFileData2( curXMLDocument );
				}
				catch( System.Exception e )
				{
					Define.LogWarning( e.ToString() );
				}
				finally
				{
					curStreamReader.Close();
					curFileStream.Close();
				}
			}
		}
		
		return m_alXMLData;		
	}
	/// <summary>
	/// Loads the file data of XML.
	/// </summary>
	/// <returns><c>true</c>, if file data of XML was loaded, <c>false</c> otherwise.</returns>
	/// <param name="xmlDoc">XML document.</param>
	private static bool LoadFileData2( XmlDocument xmlDoc )
	{
		m_alXMLData.Clear();
		
		XmlNodeList elNodeList = xmlDoc.GetElementsByTagName("ReplayData");
		
		if( elNodeList == null )
			return false;
		
		XmlAttributeCollection attributes = elNodeList[0].Attributes;
		
		if( attributes == null )
			return false;
		
		int		nCount = int.Parse( attributes["Count"].Value );
		
		for( int i = 0; i < nCount; i++ )
		{
			string 			strDataNum	= "Data_" + i.ToString();
			XmlNodeList		elNodeInfo	= xmlDoc.GetElementsByTagName( strDataNum );
			
			if( elNodeInfo == null )
				break;
			
			XmlAttributeCollection dataAttributes = elNodeInfo[0].Attributes;
			
			if( dataAttributes == null )
				break;
			
			// Each record becomes a CoinData holding only position and rotation, so the shared
			// list now holds CoinData rather than ReplayData.
			CoinData		curData = new CoinData();
			
			Vector3	v3Pos = new Vector3( float.Parse(dataAttributes["PositionX"].Value, CultureInfo.InvariantCulture), 
						      float.Parse(dataAttributes["PositionY"].Value, CultureInfo.InvariantCulture),
						      float.Parse(dataAttributes["PositionZ"].Value, CultureInfo.InvariantCulture) );
			
			curData.m_v3Position		= 	v3Pos;
			
			Quaternion	quaRot = new Quaternion( float.Parse(dataAttributes["RotationX"].Value, CultureInfo.InvariantCulture),
							 float.Parse(dataAttributes["RotationY"].Value, CultureInfo.InvariantCulture),
							 float.Parse(dataAttributes["RotationZ"].Value, CultureInfo.InvariantCulture),
							 float.Parse(dataAttributes["RotationA"].Value, CultureInfo.InvariantCulture) );
			
			curData.m_rotRotation		= 	quaRot;
			
			m_alXMLData.Add(curData);
		}
		
		Define.Log( "Coin Replay Count = " + m_alXMLData.Count );
		// Logs the count and, as with replays, returns true only when at least one coin was read.
		return m_alXMLData.Count > 0;
	}
}
