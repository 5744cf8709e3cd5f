/*
 * Handlers for server acknowledgement packets. Each handler reads its fields from a PacketMsg in
 * wire order. It then either updates static connection state on NetManager or packs the decoded
 * values into a CMsgData and enqueues it on CMsgRouter for a named manager. The welcome reply
 * marks the socket connected, and the connect reply sets the login flag or disconnects. The
 * ranking replies build ArrayLists of CServerRank, and the reward reply routes by its result code.
 * The reads must stay in the order shown, because each Read consumes the next value in the packet.
 */
using System;
using System.Collections;

namespace Network
{
	public class NetReceive
	{
		public NetReceive(){}

		/// <summary>
		/// Stores both key bytes on NetManager and marks the connection live; this handler is what
		/// sets m_isConnect.
		/// </summary>
		public void OnCS_BS_WELCOME_ACK(PacketMsg msg)
		{
			byte bFirstKey = 0;
			byte bSecondKey = 0;

			msg.Read(ref bFirstKey);
			msg.Read(ref bSecondKey);

			NetManager.Log("CS_BS_WELCOME_ACK = " + bFirstKey + " " + bSecondKey);

			NetManager.m_isConnect	= true;

			NetManager.m_bFirstKey	= bFirstKey;
			NetManager.m_bSecondKey	= bSecondKey;
		}

		public void OnCS_BS_CONNECT_ACK(PacketMsg msg)
		{
			byte bResult = 0;
			string szIdentity = string.Empty;
			byte bConnectKind = 0;

			msg.Read(ref bResult);
			msg.Read(ref szIdentity);
			msg.Read(ref bConnectKind);

			NetManager.Log("CS_BS_CONNECT_ACK " + bResult + " " + bConnectKind + " " + szIdentity);

			//실패
			if(bResult == 0)
			{
				// A zero result disconnects and leaves m_isLogIn unchanged.
				NetManager._ServerDisconnect();
			}

			else
			{
				// An empty identity still counts as a successful login; only a non-empty one
				// replaces the stored identity and is forwarded to InputManager.
				if(szIdentity.Length > 0)
				{
					NetManager.m_szIdentity = szIdentity;

					CMsgData MsgData = new CMsgData();
					MsgData.Target			= "InputManager";
					MsgData.Message			= "ServerIdentity";
					MsgData.Data.Add(szIdentity);

					CMsgRouter.MessageEnqueue(MsgData);
				}

				NetManager.m_isLogIn	= true;
			}
		}

		public void OnCS_BS_NETCHECK_ACK(PacketMsg msg)
		{
			// Only resets NetManager's receive timer; no packet body is read.
			NetManager.m_fNetRecvTime = 0.0f;
		}

		public void OnCS_BS_TOPRECORD_ACK(PacketMsg msg)
		{
			uint dwCount = 0;

			msg.Read(ref dwCount);

			NetManager.Log("CS_BS_TOPRECORD_ACK dwCount = " + dwCount);
			
			ArrayList arRank = new ArrayList();

			// The wire order differs from the constructor's order: both names come after the
			// second check time, and the third check time is last.
			for(uint i = 0; i < dwCount; i++)
			{
				string szRegName = string.Empty;
				int nCourseID = 0;
				string szIdentity = string.Empty;
				int nResult = 0;
				int nSpeed = 0;
				int nStarGain = 0;
				int nChkTime1 = 0;
				int nChkTime2 = 0;
				int nChkTime3 = 0;

				msg.Read(ref nCourseID);
				msg.Read(ref nResult);
				msg.Read(ref nSpeed);
				msg.Read(ref nStarGain);
				msg.Read(ref nChkTime1);
				msg.Read(ref nChkTime2);
				msg.Read(ref szRegName);
				msg.Read(ref szIdentity);
				msg.Read(ref nChkTime3);

				byte bNationCode = 0;

				// Any registration name containing "Apple" gives nation code 1; every other name
				// gives 0.
				if(szRegName.Contains("Apple"))
				{
					bNationCode = 1;
				}

				// Parses the last character of the registration name as a decimal byte, so a name
				// ending in "3" gives bob kind 3; the name must be non-empty and end in a digit.
				byte bBobKind = Convert.ToByte(szRegName.Substring(szRegName.Length - 1));

				CServerRank SvRank = new CServerRank(
						nCourseID, szIdentity, nResult, nSpeed, nStarGain, nChkTime1, nChkTime2, nChkTime3, bNationCode, bBobKind);

				arRank.Add(SvRank);
			}

			CMsgData MsgData = new CMsgData();
			MsgData.Target			= "DataManager";
			MsgData.Message			= "TopRecord";
			MsgData.Data.Add(arRank);
			
			CMsgRouter.MessageEnqueue(MsgData);
		}
		
		public void OnCS_BS_RANKLIST_ACK(PacketMsg msg)
		{
			byte bRankKind = 1;
			uint dwCourseID = 0;
			uint dwResult = 0;
			uint dwCount = 0;
			msg.Read(ref bRankKind);
			msg.Read(ref dwCourseID);
			msg.Read(ref dwResult);
			msg.Read(ref dwCount);

			NetManager.Log("OnCS_BS_RANKLIST_ACK bRankKind = " + bRankKind + " dwCount = " + dwCount);
			
			ArrayList arRank = new ArrayList();

			for(uint i = 0; i < dwCount; i++)
			{
				int nSpeed = 0;
				int nDate = 0;
				string szRegName = string.Empty;
				string szIdentity = string.Empty;

				msg.Read(ref nSpeed);
				msg.Read(ref nDate);
				msg.Read(ref szRegName);
				msg.Read(ref szIdentity);

				byte bNationCode = 0;

				if(szRegName.Contains("Apple"))
				{
					bNationCode = 1;
				}

				byte bBobKind = Convert.ToByte(szRegName.Substring(szRegName.Length - 1));

				// Every entry takes the header's course ID. Speed fills the slot the top-record
				// handler uses for the result, and the date fills its second check-time slot.
				CServerRank SvRank = new CServerRank((int)dwCourseID, szIdentity, nSpeed, 0, 0, 0, nDate, 0, bNationCode, bBobKind);

				arRank.Add(SvRank);
			}

			CMsgData MsgData = new CMsgData();
			MsgData.Target			= "DataManager";
			MsgData.Message			= "RankList";
			// The receiver finds the rank kind at index 0 and the list at index 1.
			MsgData.Data.Add(bRankKind);
			MsgData.Data.Add(arRank);
			
			CMsgRouter.MessageEnqueue(MsgData);
		}

		public void OnCS_BS_MYRANKINFO_ACK(PacketMsg msg)
		{
			byte bKind = 0;
			uint dwLastDate = 0;
			uint dwWeekRank = 0;
			uint dwDateRank = 0;

			msg.Read(ref bKind);
			msg.Read(ref dwLastDate);
			msg.Read(ref dwWeekRank);
			msg.Read(ref dwDateRank);

         	NetManager.Log("OnCS_BS_MYRANKINFO_ACK bKind = " + bKind);

         	CMyRank MyRank = new CMyRank(bKind, dwLastDate, dwWeekRank, dwDateRank);

         	CMsgData MsgData = new CMsgData();
			MsgData.Target			= "DataManager";
			MsgData.Message			= "MyRankInfo";
			MsgData.Data.Add(MyRank);
			
			CMsgRouter.MessageEnqueue(MsgData);
		}
		
		public void OnCS_BS_RECORDREG_ACK(PacketMsg msg)
		{
			byte bResult = 0;
			uint dwCourseID = 0;

			msg.Read(ref bResult);
			msg.Read(ref dwCourseID);

			// Record-registration and paid replies are only logged; nothing is enqueued.
			NetManager.Log("OnCS_BS_RECORDREG_ACK bResult = " + bResult + " dwCourseID = " + dwCourseID);
		}

		public void OnCS_BS_PAID_ACK(PacketMsg msg)
		{
			byte bResult = 0;

			msg.Read(ref bResult);
    	     
        	NetManager.Log("OnCS_BS_PAID_ACK bResult = " + bResult);
		}

		public void OnCS_BS_REWARD_ACK(PacketMsg msg)
		{
			byte bResult = 0;			
			uint dwRewardCoin = 0;
			uint dwRewardedTimes = 0;
			string szRegName = string.Empty;
			string szIdentity = string.Empty;
			string szMsg = string.Empty;
			
			msg.Read(ref bResult);
			msg.Read(ref dwRewardCoin);
			msg.Read(ref dwRewardedTimes);
			msg.Read(ref szRegName);
			msg.Read(ref szIdentity);
			msg.Read(ref szMsg);

			NetManager.Log ("OnCS_BS_REWARD_ACK bResult = " + bResult + " RewardCoin = " + dwRewardCoin + " Msg = " + szMsg);

			// Result 1 forwards coin, rewarded count, name, identity and message in that order.
			// Result 2 forwards only the message, and 3 sends a message with no data. Any other
			// value is only logged.
			if(bResult == 1)
			{
				CMsgData myData = new CMsgData();
				myData.Target			= "LoadingManager";
				myData.Message			= "RewardData";
				myData.Data.Add(dwRewardCoin);
				myData.Data.Add(dwRewardedTimes);
				myData.Data.Add(szRegName);
				myData.Data.Add(szIdentity);
				myData.Data.Add(szMsg);
				
				CMsgRouter.MessageEnqueue(myData);
			}

			else if(bResult == 2)
			{
				CMsgData myData = new CMsgData();
				myData.Target			= "LoadingManager";
				myData.Message			= "InitData";
				myData.Data.Add(szMsg);
				
				CMsgRouter.MessageEnqueue(myData);
			}

			else if(bResult == 3)
			{
				CMsgData myData = new CMsgData();
				myData.Target			= "LoadingManager";
				myData.Message			= "ProtectUser";
				
				CMsgRouter.MessageEnqueue(myData);
			}
		}
	}
}
