/*
 * Keeps one TCP link to one of several game servers in static state shared by every caller, and
 * splits the incoming byte stream into packets. _ServerConnect picks a server and opens a socket,
 * and WaitForData and OnDataReceived then keep an asynchronous receive loop running. Received
 * bytes gather in m_baRecvBuf and are copied into m_msg's buffer. CheckMessage checks each
 * packet's size and decrypts it, PacketReceive hands it to NetReceive by message ID, and Dispatch
 * shifts the remaining bytes to the front. The request wrappers send through NetSender only while
 * both m_isConnect and m_isLogIn are set, and FixedUpdate runs the keepalive and the receive
 * timeout.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using Network;

public class NetManager : MonoBehaviour
{
	//--------------------------------------------------------------------------------
	// vars
	public static bool m_isConnect			= false;	
	/// <summary>
	/// This class only ever sets it to false; every request wrapper below needs it true along with
	/// m_isConnect.
	/// </summary>
	public static bool m_isLogIn			= false;
	
	public static Network.NetReceive m_NetRecv = new Network.NetReceive();
	public static Network.NetSender m_NetSend = new Network.NetSender();
	
	public static System.Net.Sockets.Socket m_socket = null;
	public static string[] m_szIPAddress	= new string[Define.MAX_SERVER_NUM];
	public static int[] m_nPort				= new int[Define.MAX_SERVER_NUM];
	
	/// <summary>
	/// Receive staging area; bytes of a partly received packet stay at its start, and m_dwRead
	/// counts them.
	/// </summary>
	public static byte[] m_baRecvBuf 			= new byte[65535];
	public static AsyncCallback m_pfnCallBack 	= null;
	public static uint m_dwRead 				= 0;
	/// <summary>
	/// Upper bound on how many bytes are buffered at once; WaitForData asks only for the space left
	/// below it.
	/// </summary>
	public static uint m_dwRecvBuffer			= Define.MSG_DEFAULT_SIZE;
	
	
	/// <summary>
	/// Points at m_msg's own buffer; InitDispatch and Dispatch copy buffered bytes here so m_msg
	/// can parse them.
	/// </summary>
	public static byte[] m_pBuf					= null;
	public static PacketMsg m_msg				= new PacketMsg();
	public static SocketPacket m_theSocPkt 		= new SocketPacket();
	

	public static string m_szIdentity			= string.Empty;
	public static string m_szPhoneIdentity		= string.Empty;
	public static string m_szConnectError		= string.Empty;
		
	private static IAsyncResult m_result;
	
	public static uint	m_dwRoomID				= 0;	
		
	public static float	m_fNetSendTime			= 0;
	public static float	m_fNetRecvTime			= 0;
	/// <summary>
	/// Both keys are passed to m_msg.Decryption for flagged packets, and DataClear sets them to 0.
	/// </summary>
	public static byte	m_bFirstKey				= 0;
	public static byte	m_bSecondKey			= 0;    
	private static byte m_bConnectSeq			= 0;     // 서버 인덱스
//--------------------------------------------------------------------------------
	// procs
    void Awake() {
	
		DataClear();
		
		// Masking with Int32.MaxValue keeps the seed non-negative; Range with int bounds excludes
		// the upper bound, so the start index falls in 0 to MAX_SERVER_NUM - 1.
		UnityEngine.Random.seed = Environment.TickCount & Int32.MaxValue;
		m_bConnectSeq = (byte)UnityEngine.Random.Range(0, (int)Define.MAX_SERVER_NUM);

		// Only indices 0 to 2 are filled here; _ServerConnect reads whichever index m_bConnectSeq
		// holds.
		m_szIPAddress[0] = "203.0.113.10";
		m_szIPAddress[1] = "203.0.113.10";
		m_szIPAddress[2] = "203.0.113.10";
		m_nPort[0] = 8200;
		m_nPort[1] = 8201;
		m_nPort[2] = 8202;
		
		m_isConnect = false;
		m_isLogIn = false;
		
		m_fNetSendTime = 0;
		m_fNetRecvTime = 0;		
    }

	private void DataClear() {
		m_msg.Clear();
		m_pBuf = m_msg.m_buf;
		m_dwRead			= 0;
		m_dwRecvBuffer		= Define.MSG_DEFAULT_SIZE;
		m_szIdentity		= string.Empty;
		
		m_bFirstKey			= 0 ;
		m_bSecondKey		= 0 ;
	}
    
    void OnApplicationQuit() {
        if (m_isConnect) {
			Disconnect();
			m_isConnect = false;
        }
    }

    /// <summary>
    /// Timers advance only while connected and logged in, so after any Disconnect they stop,
    /// because it clears m_isLogIn.
    /// </summary>
    void FixedUpdate() {
		// connection check
		if (m_socket != null) {
			// Catches a link the socket reports as dropped while the flag still says connected.
			if (m_socket.Connected == false && m_isConnect) {
				Disconnect();				
			}
		}
				
		// login check  
		if (m_isConnect && m_isLogIn) {			
			// network sen check
			m_fNetSendTime += Time.deltaTime;
						
			// network recv check
			m_fNetRecvTime += Time.deltaTime;
			
			// Resetting before the check keeps it to one NETCHECK request per 30 seconds of fixed
			// steps.
			if (m_fNetSendTime > 30) // 30초에 한번
			{
				m_fNetSendTime = 0;
				_NetworkCheck();
			}
			 
			if (m_fNetRecvTime > 120) // 120초 동안 서버로 부터 넘어온 패킷이 하나도 없으면 연결 끊음
			{
				// m_fNetRecvTime is not reset here; the Disconnect behind _ServerDisconnect clears
				// m_isLogIn, which stops the timers.
				LogWarning("NetManager _ServerDisconnect fDelayTime = " + m_fNetRecvTime );
				_ServerDisconnect();
			}
		}
	}
	
	
    /// <summary>
    /// IDs with no case are dropped without any handler running.
    /// </summary>
    protected static void PacketReceive(PacketMsg msg)
    {
		switch (msg.GetID()) 
		{
			case Network.Protocol.CS_BS_WELCOME_ACK:	m_NetRecv.OnCS_BS_WELCOME_ACK(msg);	break;
			case Network.Protocol.CS_BS_CONNECT_ACK:    m_NetRecv.OnCS_BS_CONNECT_ACK(msg); break;
			case Network.Protocol.CS_BS_NETCHECK_ACK:   m_NetRecv.OnCS_BS_NETCHECK_ACK(msg); break;
			case Network.Protocol.CS_BS_TOPRECORD_ACK:  m_NetRecv.OnCS_BS_TOPRECORD_ACK(msg); break;
			case Network.Protocol.CS_BS_RANKLIST_ACK:   m_NetRecv.OnCS_BS_RANKLIST_ACK(msg); break;
			case Network.Protocol.CS_BS_MYRANKINFO_ACK: m_NetRecv.OnCS_BS_MYRANKINFO_ACK(msg); break;
			case Network.Protocol.CS_BS_RECORDREG_ACK:	m_NetRecv.OnCS_BS_RECORDREG_ACK(msg); break;
			case Network.Protocol.CS_BS_PAID_ACK:		m_NetRecv.OnCS_BS_PAID_ACK(msg);	break;
			case Network.Protocol.CS_BS_REWARD_ACK:		m_NetRecv.OnCS_BS_REWARD_ACK(msg);	break;
		}
    }
    
	protected static bool Connect(string szIPAddress, int nPort)
    {
        // Closes any earlier link first, so a reconnect never leaves two sockets open.
        Disconnect();

        try
        {
			// Names containing "www" go through DNS and use the first address returned; any other
			// string must parse as a literal address and gets an IPv4 socket.
			if (szIPAddress.Contains("www") || szIPAddress.Contains("WWW"))
			{
				IPHostEntry hostInf = Dns.GetHostEntry(szIPAddress);
				
				IPEndPoint ep = new IPEndPoint(IPAddress.Parse(hostInf.AddressList[0].ToString()), nPort);        
				m_socket	= new Socket(ep.AddressFamily, SocketType.Stream, ProtocolType.Tcp);        
				m_socket.Connect(hostInf.AddressList[0].ToString(), nPort);
			}
			else
			{
				IPEndPoint ep = new IPEndPoint(IPAddress.Parse(szIPAddress), nPort);        
				m_socket	= new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				m_socket.Connect(ep);				
			}
        }
        catch (Exception e)
        {
			LogError("Connect Error = " + e.ToString());
			// The exception is swallowed; the socket state checked below decides the result.
			m_szConnectError = e.ToString();
        }

        if (m_socket != null)
        {
			if (m_socket.Connected)
			{
				// These 5000 ms limits apply to synchronous Send and Receive calls, not to the
				// BeginReceive loop.
				m_socket.ReceiveTimeout = 5000;
				m_socket.SendTimeout = 5000;
				
				m_isConnect			= true;
				m_szConnectError	= string.Empty;
				WaitForData();
			}
			else
			{
				// A socket that was created but failed to connect, or an old closed one, is
				// dropped here.
				m_socket			= null;
				m_isConnect			= false;
			}
        }
		else
		{
			m_isConnect			= false;
		}
		return m_isConnect;
    }
    
    protected static void Disconnect()
    {
		if (m_socket != null)
		{
			if (m_socket.Connected)
			{
				// While still connected, a CONNECT_REQ with kind 0 and the stored identities goes
				// out before the shutdown.
				m_NetSend.SendCS_BS_CONNECT_REQ(0, m_szIdentity, m_szPhoneIdentity, 0);
				
				try
				{
					m_socket.Shutdown(SocketShutdown.Both);
					// Close(1000) waits up to one second for queued data to go out.
					m_socket.Close(1000);
				}
				catch(Exception e)
				{
					LogWarning("Error Disconnet Error : " + e.ToString());
				}
			}
		}		
        // Flags and receive state are reset even when there was no socket; m_socket itself keeps
        // its reference.
        m_isConnect 		= false;
        m_isLogIn			= false;
		m_msg.Clear();
		m_pBuf				= m_msg.m_buf;
		m_dwRead			= 0;
		m_dwRecvBuffer		= Define.MSG_DEFAULT_SIZE;
    }
    
	protected static void WaitForData()
    {
        if (m_isConnect && m_socket != null)
        {
            try
            {				
                if (m_pfnCallBack == null )
                {
                    // Built once and reused for every BeginReceive.
                    m_pfnCallBack = new AsyncCallback (OnDataReceived);
                }                
				
				if (m_socket != null)
				{
					// Both values are uint, so this test is false only when m_dwRead equals
					// m_dwRecvBuffer; a full buffer then restarts at 0 and its bytes are
					// overwritten.
					m_dwRead = ((m_dwRecvBuffer - m_dwRead) > 0) ? m_dwRead : 0;
					m_theSocPkt.thisSocket = m_socket;
					m_theSocPkt.length = (int)(m_dwRecvBuffer - m_dwRead);
					
					// Appends after the bytes already held, asking for at most the free space.
					m_socket.BeginReceive (m_baRecvBuf, (int)m_dwRead, m_theSocPkt.length, SocketFlags.None, m_pfnCallBack, m_theSocPkt);
					}
            }
            catch(SocketException e)
            {
                LogError("Error WaitForData : " + e.ToString());
                Disconnect();
            }
        }
    }
    
    protected static void OnDataReceived (IAsyncResult asyn)
    {
		// 리시브 처리 루틴
		try
		{			
			SocketPacket theSockId;
			theSockId = (SocketPacket) asyn.AsyncState ;	
			// The callback runs on a thread the socket chooses, so the packet handlers reached
			// from here also run off Unity's main thread.
			int iRx = theSockId.thisSocket.EndReceive (asyn);
			// Zero bytes means the server closed the link; a late one from a link already
			// replaced leaves the new link alone.
			if (iRx == 0)
			{
				if (theSockId.thisSocket == m_socket)
					Disconnect();
				return;
			}
			// Adds to the bytes still waiting, then parses as many whole packets as are present
			// before the next receive is started.
			m_dwRead += (uint)iRx;
			ReceiveProcess();

			// 다음 바이트 기다리기
			WaitForData();
		}
		catch(ObjectDisposedException)
		{
			LogError("OnDataReceived : Socket has been closed");
			Disconnect();
		}
		catch(SocketException e)
		{
			LogError("OnDataReceived : " + e.ToString());
			Disconnect();
		}
    }
    
    // 패킷 디스패슁
	protected static bool ReceiveProcess()
    {
		
		// Refreshes m_msg from the staging buffer before the first size check.
		InitDispatch();
		
		ushort sSize = 0;
		while ((sSize = CheckMessage()) != 0)
		{
			// A size of 65535 stops parsing and reports false.
			if ( sSize == 65535 )
			{
				return false;
			}
				
			PacketReceive(m_msg);

			Dispatch(sSize);
		}
		return true;
    }
    
    protected static ushort CheckMessage()
    {		
		// Needs at least a full header before the size field can be read.
		if (m_dwRead < Define.MSG_HEADER_SIZE || m_dwRead>65535 )
		{			
			return 0;
		}
		
		ushort sSize = m_msg.GetSize();
		
		// Oversized packets return 0, so they are never dispatched.
		if (Define.MSG_DEFAULT_SIZE < sSize)
		{			
			return 0;
		}
	
		// For example, a header saying 100 with 60 bytes read returns 0, and the loop waits for
		// more data.
		if(m_dwRead < sSize)
		{			
			return 0;
		}
		
					
		// Decrypts in place only once the whole packet is present.
		if(m_msg.IsEncryptMsg() != 0)
			m_msg.Decryption(m_bFirstKey, m_bSecondKey);
		
		return sSize;
    }

    protected static void InitDispatch()
    {	
		m_msg.Clear();
	// 수신 메모리버퍼를 패킷메세지로 카피
		Buffer.BlockCopy(m_baRecvBuf, 0, m_pBuf, 0, ((m_dwRead > 4096u) ? 4096 : (int)m_dwRead));
    }
    
    /// <summary>
    /// Removes one handled packet: with 150 bytes read and a 100-byte packet, 50 remain and move
    /// from offset 100 to 0, then are copied into m_pBuf so the next CheckMessage sees the next
    /// packet.
    /// </summary>
    protected static void Dispatch(ushort wMsgSize)
    {	
		m_msg.Clear();
		if (m_dwRead - wMsgSize >= 0)
			m_dwRead -= wMsgSize;
		
		if (m_dwRead>0 && m_dwRead<m_dwRecvBuffer)
		{
			Buffer.BlockCopy(m_baRecvBuf, wMsgSize, m_baRecvBuf, 0, (int)m_dwRead);
			Buffer.BlockCopy(m_baRecvBuf, 0, m_pBuf, 0, ((m_dwRead > 4096u) ? 4096 : (int)m_dwRead));
		}
    }
	//--------------------------------------------------------------------------------
	// external proc

	public static bool _ServerConnect()
	{	
		m_isConnect			= false;
		m_isLogIn			= false;

		// Tries one server per call and then advances round-robin: with MAX_SERVER_NUM 3 and index
		// 2, this call tries index 2 and the next tries 0, so repeated calls after a failure move
		// through every server.
		bool bret = Connect(m_szIPAddress[m_bConnectSeq], m_nPort[m_bConnectSeq]);
        m_bConnectSeq++;
        if (m_bConnectSeq >= Define.MAX_SERVER_NUM)
        {
			m_bConnectSeq = 0;
		}
		return bret;
	}
	//--------------------------------------------------------------------------------
	public static void _ServerDisconnect()
	{
		Disconnect();
	}
	//--------------------------------------------------------------------------------
	public static bool _ConnectReq(byte bConnectKind, string szIdentity, string szPhoneIdentity, uint dwNationCode)
	{	
		if (!m_isConnect) return false;
		
		// Kept so Disconnect can repeat the same identities in its final CONNECT_REQ.
		m_szIdentity = szIdentity;
		m_szPhoneIdentity = szPhoneIdentity;

		return	m_NetSend.SendCS_BS_CONNECT_REQ(bConnectKind, szIdentity, szPhoneIdentity, dwNationCode);
	}
	
	//--------------------------------------------------------------------------------
	public static bool _IsNetworkOK()
	{
		if (m_isConnect && m_isLogIn)
			return true;
		return false;
	}
	
	//--------------------------------------------------------------------------------
	public static bool _TopRecordReq()
	{	
		// Returns false without sending unless connected and logged in; the other request wrappers
		// use the same guard.
		if (!m_isConnect || !m_isLogIn)	return false;

		return	m_NetSend.SendCS_BS_TOPRECORD_REQ();
	}
		
	//--------------------------------------------------------------------------------
	public static bool _RankListReq(byte bRankKind, int nCourseID, uint dwNationCode)
	{	
		if (!m_isConnect || !m_isLogIn)	return false;

		return	m_NetSend.SendCS_BS_RANKLIST_REQ(bRankKind, nCourseID, dwNationCode);
	}
	
	//--------------------------------------------------------------------------------
	public static bool _MyRankInfo(byte bKind, string szIdentity, int nCourseID, uint dwResult, uint dwSpeed, uint dwStarGain, uint dwNationCode)
	{	
		if (!m_isConnect || !m_isLogIn)	return false;

		return	m_NetSend.SendCS_BS_MYRANKINFO_REQ(bKind, szIdentity, nCourseID, dwResult, dwSpeed, dwStarGain, dwNationCode);
	}
	
	//--------------------------------------------------------------------------------
	public static bool _RecordReg(string szRegName, int nCourseID, uint dwResult, uint dwSpeed, uint dwStarGain, uint dwChkTime1, uint dwChkTime2, uint dwChkTime3, uint dwNationCode, byte bBobKind)
	{
		if (!m_isConnect || !m_isLogIn)	return false;

		return	m_NetSend.SendCS_BS_RECORDREG_REQ(szRegName, nCourseID, dwResult, dwSpeed, dwStarGain, dwChkTime1, dwChkTime2, dwChkTime3, dwNationCode, bBobKind);
	}

	//--------------------------------------------------------------------------------
	public static bool _NetworkCheck()
	{	
		if (!m_isConnect || !m_isLogIn) return false;
		
		return	m_NetSend.SendCS_BS_NETCHECK_REQ();
	}
	
	//--------------------------------------------------------------------------------
	public static bool _PaidInfo(  int nAppStore, int nResult, int nBuyPoint, string szRegName)
	{
		if (!m_isConnect || !m_isLogIn)	return false;

		return	m_NetSend.SendCS_BS_PAID_REQ(nAppStore, nResult, nBuyPoint, szRegName);
	}
	//--------------------------------------------------------------------------------

	public static void Log ( string strLog )
	{
		// Log lines are queued through CMsgRouter for the "InputManager" target instead of written
		// directly.
		CMsgData msg = new CMsgData ();
		msg.Target = "InputManager";
		msg.Message = "Log";
		msg.Data.Add ( strLog );
		CMsgRouter.MessageEnqueue ( msg );
	}

	public static void LogError ( string strLog )
	{
		CMsgData msg = new CMsgData ();
		msg.Target = "InputManager";
		msg.Message = "LogError";
		msg.Data.Add ( strLog );
		CMsgRouter.MessageEnqueue ( msg );
	}
	
	public static void LogWarning ( string strLogWarning )
	{
		CMsgData msg = new CMsgData ();
		msg.Target = "InputManager";
		msg.Message = "LogWarning";
		msg.Data.Add ( strLogWarning );
		CMsgRouter.MessageEnqueue ( msg );
	}

	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	public class SocketPacket
	{
		/// <summary>
		/// m_theSocPkt is one shared instance whose thisSocket and length WaitForData resets before
		/// each BeginReceive; OnDataReceived uses thisSocket to end the read.
		/// </summary>
		public Socket thisSocket;
		public int length;
	}
}
