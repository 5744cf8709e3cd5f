/*
 * Stores and restores a race replay as XML: a list of ReplayData frames, each holding a position,
 * rotation, animation name, effect flag, distance and game state. Saving builds a RacingData
 * element whose Count attribute gives the number of Data_0, Data_1, … children, picks the first
 * unused numbered file name and serializes the document to disk. Loading builds a
 * platform-specific path, reads the XML from Unity Resources on Android or from a file elsewhere,
 * and parses the children back into the shared m_alXMLData list. That one list is cleared and
 * refilled by each load, so callers receive the same instance every time.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Globalization;

/// <summary>
/// Description : 레이싱 정보 xml
/// </summary>
public class XMLRacingData
{
    /// <summary>
    /// Holds the frames of the last load; LoadXMLData returns this very list, so a later load
    /// clears the list an earlier caller still holds.
    /// </summary>
    ArrayList m_alXMLData = new ArrayList();

    public XMLRacingData() { }

    #region - Load Xml Data
    /// <summary>
    /// Example: course 3 and kind 1 give the name "_Racing_3_1", which PathForDocumentsFile turns
    /// into a full path, or leaves bare on Android.
    /// </summary>
    public ArrayList LoadFileData(int nCourseID, int nKind)
    {
        string strPath = PathForDocumentsFile("_Racing_" + nCourseID.ToString() + "_" + nKind.ToString());
        return LoadXMLData(strPath);
    }

    public ArrayList LoadXMLData(string strPath)
    {
        // Cleared first so that a missing file or unreadable text returns an empty list rather
        // than the previous load's frames.
        m_alXMLData.Clear();

        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android strPath is a bare resource name with no extension, as
            // PathForDocumentsFile returns it.
            TextAsset txt = Resources.Load(strPath, typeof(TextAsset)) as TextAsset;

            if (txt != null)
            {
                string strText = txt.text;

                if (strText.Length > 0)
                {
                    byte[] _Bytes = System.Text.Encoding.UTF8.GetBytes(strText);

                    System.IO.MemoryStream stream = new System.IO.MemoryStream(_Bytes);

                    System.Xml.XmlDocument _Doc = new System.Xml.XmlDocument();
                    // With no resolver, DTDs or external entities named in the file are not
                    // fetched.
                    _Doc.XmlResolver = null;

                    try
                    {
                        _Doc.Load(stream);
                        // Any error in the XML or in LoadRacingData is only logged; the list is
                        // still returned, holding whatever frames were added before the failure.
                        LoadRacingData(_Doc);
                    }
                    catch (Exception _e)
                    {
                        Define.LogWarning(_e.ToString());
                    }
                    finally
                    {
                        stream.Close();
                    }
                }
            }
        }
        else
        {
            // For a missing file, the list already emptied above is returned.
            if (File.Exists(strPath) == false)
                return m_alXMLData;

            FileStream oFileStream = File.Open(strPath, FileMode.Open);
            if (oFileStream != null)
            {
                StreamReader oStreamReader = new StreamReader(oFileStream, System.Text.Encoding.UTF8);
                XmlDocument _Doc = new XmlDocument();
                _Doc.XmlResolver = null;

                try
                {
                    _Doc.LoadXml(oStreamReader.ReadToEnd());
                    LoadRacingData(_Doc);
                }
                catch (Exception _e)
                {
                    Define.LogWarning(_e.ToString());
                }
                finally
                {
                    oStreamReader.Close();
                    oFileStream.Close();
                }
            }
        }

        return m_alXMLData;
    }

    bool LoadRacingData(System.Xml.XmlDocument xmlDoc)
    {
        m_alXMLData.Clear();

        // If the document has no RacingData element, NodeList[0] is null and reading Attributes
        // throws, which the caller's catch logs.
        XmlNodeList NodeList = xmlDoc.GetElementsByTagName("RacingData");

        if (NodeList == null)
            return false;

        XmlAttributeCollection listAttr = NodeList[0].Attributes;

        if (listAttr == null)
            return false;

        // Count decides how many Data_i elements are read; a missing Count attribute, or a Count
        // larger than the number of Data_i elements, throws the same way.
        int nCount = int.Parse(listAttr["Count"].Value);

        for (int i = 0; i < nCount; i++)
        {
            string strDataName = "Data_" + i.ToString();
            // Each frame is looked up by name anywhere in the document, so only the index suffix
            // matters, not the element's position in the file.
            NodeList = xmlDoc.GetElementsByTagName(strDataName);

            if (NodeList == null)
                break;

            XmlAttributeCollection dataAttr = NodeList[0].Attributes;

            if (dataAttr == null)
                break;

            ReplayData replayData = new ReplayData();

            // Floats are parsed in the invariant culture, as ToString writes them when saving, so a
            // file reads the same under any device's number format.
            Vector3 vec3Pos = new Vector3(float.Parse(dataAttr["PositionX"].Value, CultureInfo.InvariantCulture), float.Parse(dataAttr["PositionY"].Value, CultureInfo.InvariantCulture), float.Parse(dataAttr["PositionZ"].Value, CultureInfo.InvariantCulture));
            replayData.m_v3ReplayPosition = vec3Pos;

            // RotationA holds the quaternion's w, matching the save side; the constructor takes x,
            // y, z, w in that order.
            Quaternion quaRoate = new Quaternion(float.Parse(dataAttr["RotationX"].Value, CultureInfo.InvariantCulture), float.Parse(dataAttr["RotationY"].Value, CultureInfo.InvariantCulture), float.Parse(dataAttr["RotationZ"].Value, CultureInfo.InvariantCulture), float.Parse(dataAttr["RotationA"].Value, CultureInfo.InvariantCulture));
            replayData.m_rotReplayRotation = quaRoate;

            replayData.m_strReplayAniName = dataAttr["AniName"].Value;
            replayData.m_dwEffecOn = uint.Parse(dataAttr["EffecOn"].Value);
            replayData.m_fDistance = float.Parse(dataAttr["Distance"].Value, CultureInfo.InvariantCulture);
            // GameState is stored as the enum's integer value and cast back without checking that
            // it names a defined member.
            replayData.m_eGameState = (GAME_STATE)(int.Parse(dataAttr["GameState"].Value));

            m_alXMLData.Add(replayData);
        }

        Define.Log("LoadXML RacingData Count = " + m_alXMLData.Count);

        // True only when at least one frame was read; LoadXMLData ignores this result.
        return m_alXMLData.Count > 0;
    }

    public string PathForDocumentsFile(string fileName)
    {
        string strPath = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters, then everything from the last slash on. Example:
            // "/a/b/App.app/Data" becomes "/a/b/App.app", then "/a/b", and the result is
            // "/a/b/Documents/_Racing_3_1.xml".
            strPath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            strPath = strPath.Substring(0, strPath.LastIndexOf("/"));
            strPath = Path.Combine(Path.Combine(strPath, "Documents"), fileName);
            strPath += ".xml";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            strPath = fileName;
        }
        else
        {
            // Example: dataPath "/p/Assets" gives "/p/Assets/Resources/", cutting at the last
            // slash drops the trailing slash, and the result is
            // "/p/Assets/Resources/_Racing_3_1.xml".
            strPath = Application.dataPath + "/Resources/";
            strPath = strPath.Substring(0, strPath.LastIndexOf("/"));
            strPath = Path.Combine(strPath, fileName);
            strPath += ".xml";
        }

        return strPath;
    }
    #endregion

    #region - Save Xml Data
    /// <summary>
    /// 리플레이 플레이 캐릭터 정보 .xml 파일로 저장
    /// </summary>
    public bool SaveRacingData(ArrayList alRacingData, int nCourseID, int nKind)
    {
        string strPath = string.Empty;
        
        // Android saves under persistentDataPath, other platforms under dataPath; in both cases
        // the "_Racing_" prefix is part of strPath and SaveXMLData appends the rest of the name.
        if (Application.platform == RuntimePlatform.Android)
            strPath = Application.persistentDataPath + "/Resources/_Racing_";
        else
            strPath = Application.dataPath + "/Resources/_Racing_";

        return SaveXMLData(strPath, alRacingData, nCourseID, nKind);
    }

    public bool SaveXMLData(string strPath, ArrayList alData, int nCourseID, int nKind)
    {
        int nFileNo = 0;
        string strFilePath = strPath + nCourseID.ToString() + "_" + nKind.ToString() + "_" + nFileNo.ToString() + ".xml";

        // Probes numbered names until one is free, so earlier saves are not overwritten: if
        // _Racing_3_1_0.xml and _Racing_3_1_1.xml exist, the new file is _Racing_3_1_2.xml.
        while (true)
        {
            if (File.Exists(strFilePath) == false)
                break;

            nFileNo++;
            strFilePath = strPath + nCourseID.ToString() + "_" + nKind.ToString() + "_" + nFileNo.ToString() + ".xml";
        }

        bool bRes = CreateSaveData(strFilePath, alData);
        Define.Log("Racing Data Save = " + bRes + " FileName = " + strFilePath + " Count = " + alData.Count.ToString());

        return bRes;
    }

    /// <summary>
    /// .xml 정보 만들기
    /// </summary>
    bool CreateSaveData(string strPath, ArrayList alData)
    {
        XmlDocument _Doc = new XmlDocument();
        XmlElement Node = _Doc.CreateElement("RacingData");
        Node.SetAttribute("Count", alData.Count.ToString());

        for (int i = 0; i < alData.Count; i++)
        {
            string strDataName = "Data_" + i.ToString();

            XmlElement subNode = _Doc.CreateElement(strDataName);
            // Each entry must be a ReplayData, or the cast throws and nothing is written.
            ReplayData replayData = (ReplayData)alData[i];

            subNode.SetAttribute("PositionX", replayData.m_v3ReplayPosition.x.ToString(CultureInfo.InvariantCulture));
            subNode.SetAttribute("PositionY", replayData.m_v3ReplayPosition.y.ToString(CultureInfo.InvariantCulture));
            subNode.SetAttribute("PositionZ", replayData.m_v3ReplayPosition.z.ToString(CultureInfo.InvariantCulture));

            subNode.SetAttribute("RotationX", replayData.m_rotReplayRotation.x.ToString(CultureInfo.InvariantCulture));
            subNode.SetAttribute("RotationY", replayData.m_rotReplayRotation.y.ToString(CultureInfo.InvariantCulture));
            subNode.SetAttribute("RotationZ", replayData.m_rotReplayRotation.z.ToString(CultureInfo.InvariantCulture));
            subNode.SetAttribute("RotationA", replayData.m_rotReplayRotation.w.ToString(CultureInfo.InvariantCulture));

            subNode.SetAttribute("AniName", replayData.m_strReplayAniName);
            subNode.SetAttribute("EffecOn", replayData.m_dwEffecOn.ToString());
            subNode.SetAttribute("Distance", replayData.m_fDistance.ToString(CultureInfo.InvariantCulture));
            subNode.SetAttribute("GameState", ((int)replayData.m_eGameState).ToString());

            Node.AppendChild(subNode);
        }

        _Doc.AppendChild(Node);

        // The XmlDocument itself is handed to XmlSerializer, which writes it out as the file's
        // content.
        return FileSaveXMLData(strPath, _Doc, _Doc.GetType());
    }

    public bool FileSaveXMLData(string strPath, object obj, Type type)
    {
        bool bRes = false;

        // A file in a missing folder can't be opened: the save fails.
        if (Directory.Exists(Path.GetDirectoryName(strPath)) == false)
            return false;

        // FileMode.Create truncates any file of the same name, and FileShare.None keeps others
        // from opening it during the write.
        using (FileStream oFileStream = File.Open(strPath, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            using (StreamWriter oStreamWriter = new System.IO.StreamWriter(oFileStream, Encoding.UTF8))
            {
                try
                {
                    System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace keeps the serializer from
                    // adding its own namespace declarations to the root element.
                    ns.Add(string.Empty, string.Empty);
                    System.Xml.Serialization.XmlSerializer Serializer = new System.Xml.Serialization.XmlSerializer(type);
                    Serializer.Serialize(oStreamWriter, obj, ns);

                    bRes = true;
                }
                catch (Exception _e)
                {
                    Define.LogWarning(_e.ToString());
                    bRes = false;
                }
                finally
                {
                    oStreamWriter.Close();
                    oFileStream.Close();
                }
            }
        }

        // False when the folder is missing or serialization threw.
        return bRes;
    }
    #endregion
}
