/*
 * Builds client request packets and sends them over the socket held in NetManager's static state.
 * Each SendCS_* method creates a fresh PacketMsg, sets its protocol ID and writes its fields in a
 * fixed order, which the receiver must read back in that same order. It then hands the packet to
 * SendMessage, which sets the flag, encrypts and transmits it. Once the connection is marked
 * closed, every send returns false instead of throwing.
 */
using System;
using System.Net.Sockets;

namespace Network
{
	public class NetSender
	{
		public NetSender(){}
		
		/// <summary>
		/// Returns true only when the socket reports sending exactly size bytes; a short send, a
		/// closed connection or an exception all return false. Encryption changes m_buf in place,
		/// so a message passed here twice would be encrypted twice.
		/// </summary>
		public bool SendMessage(PacketMsg msg)
		{
			bool bret = false;
			int size = msg.GetSize();

			// The flag byte at offset 2 lies outside the range Encryption changes, so the receiver
			// can still read it.
			msg.SetIsEncrypt(1);

			msg.Encryption(NetManager.m_bFirstKey, NetManager.m_bSecondKey);

			if(NetManager.m_isConnect)
			{
				try
		        {	
					if (size == NetManager.m_socket.Send(msg.m_buf, size, SocketFlags.None))
					{
					   	bret = true;
					}
				}
				catch (Exception e)
				{      
				  	NetManager.LogError("Error Send Msg : " + e.ToString());
					// Clearing the flag makes every later send skip the socket and return false
					// until m_isConnect is set true again.
					NetManager.m_isConnect = false;
				}
			}
			
			return bret;
		}

		public bool SendCS_BS_CONNECT_REQ(byte bConnectKind, string szIdentity, string szPhoneIdentity, uint dwNationCode)
		{
			PacketMsg msg = new PacketMsg();
			msg.SetID(Protocol.CS_BS_CONNECT_REQ);
			msg.Write(bConnectKind);
			msg.Write(szIdentity);
			msg.Write(szPhoneIdentity);
			msg.Write(dwNationCode);
			// The literal is an int, so it goes out as four bytes.
			msg.Write(10280);
			
			NetManager.Log("CS_BS_CONNECT_REQ1 = " + szPhoneIdentity);
			NetManager.Log("CS_BS_CONNECT_REQ2 = " + szIdentity);
			NetManager.Log("CS_BS_CONNECT_REQ3 = " + 10280);

			return SendMessage(msg);
		}
		
		public bool SendCS_BS_NETCHECK_REQ()
		{
			PacketMsg msg = new PacketMsg();
			msg.SetID(Protocol.CS_BS_NETCHECK_REQ);

			return SendMessage(msg);
		}

		public bool SendCS_BS_TOPRECORD_REQ()
		{
			PacketMsg msg = new PacketMsg();
			msg.SetID(Protocol.CS_BS_TOPRECORD_REQ);

			return SendMessage(msg);
		}

		public bool SendCS_BS_RANKLIST_REQ(byte bRankKind, int nCourseID, uint dwNationCode)
		{
			NetManager.Log("SendCS_BS_RANKLIST_REQ = " + bRankKind.ToString() + " " + dwNationCode.ToString());

			PacketMsg msg = new PacketMsg();
			msg.SetID(Protocol.CS_BS_RANKLIST_REQ);
			msg.Write(bRankKind);
			msg.Write(nCourseID);
			msg.Write(dwNationCode);

			return SendMessage(msg);
		}

		public bool SendCS_BS_MYRANKINFO_REQ(byte bKind, string szIdentity, int nCourseID, uint dwResult, uint dwSpeed, uint dwStarGain, uint dwNationCode)
		{
			PacketMsg msg = new PacketMsg();
			msg.SetID(Protocol.CS_BS_MYRANKINFO_REQ);
			msg.Write(bKind);
			msg.Write(szIdentity);
			msg.Write(nCourseID);
			msg.Write(dwResult);
			msg.Write(dwSpeed);
			msg.Write(dwStarGain);
			msg.Write(dwNationCode);
			
			return SendMessage(msg);
		}

		public bool SendCS_BS_RECORDREG_REQ(string szRegName, int nCourseID, uint dwResult, uint dwSpeed,
											uint dwStarGain, uint dwChkTime1, uint dwChkTime2, uint dwChkTime3, uint dwNationCode, byte bBobKind)
		{
			PacketMsg msg = new PacketMsg();
			msg.SetID(Protocol.CS_BS_RECORDREG_REQ);
			msg.Write(szRegName);
			msg.Write(nCourseID);
			msg.Write(dwResult);
			msg.Write(dwSpeed);
			msg.Write(dwStarGain);
			msg.Write(dwChkTime1);
			msg.Write(dwChkTime2);
			msg.Write(dwChkTime3);
			msg.Write(dwNationCode);
			msg.Write(bBobKind);


			return SendMessage(msg);
		}

		public bool SendCS_BS_PAID_REQ(int nAppStore, int nResult, int nBuyPoint, string szRegName)
		{
			PacketMsg msg = new PacketMsg();
			msg.SetID(Protocol.CS_BS_PAID_REQ);
			msg.Write(nAppStore);
			msg.Write(nResult);
			msg.Write(nBuyPoint);
			msg.Write(szRegName);

			return SendMessage(msg);
		}		
	}
}
