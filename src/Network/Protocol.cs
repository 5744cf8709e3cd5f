/*
 * Holds the header size and the message IDs for requests and acknowledgements exchanged with a
 * server, all as ushort constants.
 */
using UnityEngine;

namespace Network
{
	internal static class Protocol
	{
		public const ushort HEADER_SIZE				= 10;

		/// <summary>
		/// The IDs start at this offset, and the first acknowledgement below has the same value.
		/// </summary>
		public const ushort OFFSET_CS_BS			= 9472;
		
		public const ushort CS_BS_WELCOME_ACK		= 9472; 
		/// <summary>
		/// From here each request takes an odd number and its acknowledgement the even number right
		/// after it, e.g. 9473 and 9474, up to 9487 and 9488.
		/// </summary>
		public const ushort	CS_BS_CONNECT_REQ		= 9473;
		public const ushort	CS_BS_CONNECT_ACK		= 9474;
		
		public const ushort	CS_BS_NETCHECK_REQ		= 9475;
		public const ushort	CS_BS_NETCHECK_ACK		= 9476;
		
		public const ushort	CS_BS_TOPRECORD_REQ		= 9477;
		public const ushort	CS_BS_TOPRECORD_ACK		= 9478;
		
		public const ushort	CS_BS_RANKLIST_REQ		= 9479;
		public const ushort	CS_BS_RANKLIST_ACK		= 9480;
		
		public const ushort	CS_BS_MYRANKINFO_REQ	= 9481;
		public const ushort	CS_BS_MYRANKINFO_ACK	= 9482;
		
		public const ushort	CS_BS_RECORDREG_REQ		= 9483;
		public const ushort	CS_BS_RECORDREG_ACK		= 9484;	
		
		public const ushort	CS_BS_PAID_REQ		= 9485;
		public const ushort	CS_BS_PAID_ACK		= 9486;
		
		public const ushort	CS_BS_REWARD_REQ	= 9487;
		public const ushort	CS_BS_REWARD_ACK	= 9488;
	};
}
