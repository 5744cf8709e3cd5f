/*
 * Holds one protocol message in a fixed 4096-byte buffer: a header with the payload length at
 * bytes 0-1, an encryption flag at byte 2 and a message ID, followed by the payload. Write
 * overloads append fields with BitConverter and update the length field after every append. Read
 * overloads consume fields in the same order through a separate offset. Encryption and Decryption
 * add and subtract alternating key bytes from byte 3 up to GetSize(), so each undoes the other.
 */
using System;
using System.Text;

namespace Network
{
    public class PacketMsg
    {
        public ushort m_nRdOff;		// Read	offset
        public ushort m_nWrOff;		// Write offset
        public ushort m_nSize;		// size


        public byte[] m_buf = new byte[4096];
        public PacketMsg()
        {
            m_nRdOff = 0;
            m_nWrOff = 0;
            m_nSize = Protocol.HEADER_SIZE;
        }

        /// <summary>
        /// Copies exactly 4096 bytes, so buf must be at least that long; both offsets stay at zero,
        /// ready for reading.
        /// </summary>
        public PacketMsg(byte[] buf)
        {
            System.Buffer.BlockCopy(buf, 0, m_buf, 0, 4096);
        }

        /// <summary>
        /// Only the offsets are reset; m_buf keeps its old length field and ID until the next Write
        /// or SetID overwrites them.
        /// </summary>
        public void Clear()
        {
            m_nRdOff = 0;
            m_nWrOff = 0;
            m_nSize = Protocol.HEADER_SIZE;
        }

        #region 기본정보 설정

		/// <summary>
		/// Example: after writing an int and then a byte, the length field holds 5, so this returns
		/// 5 + HEADER_SIZE.
		/// </summary>
		public ushort GetSize()
		{
			ushort data = BitConverter.ToUInt16(m_buf, 0);
			return (ushort)(data + Protocol.HEADER_SIZE);
		}
		
        // ushort : 프로토콜 ID
        public void SetID(ushort uID)
        {
			byte[] baID = BitConverter.GetBytes(uID);
			System.Buffer.BlockCopy(baID, 0, m_buf, Define.MSG_ID_OFFSET, 2);
        }

        public ushort GetID()
        {
			return BitConverter.ToUInt16(m_buf, Define.MSG_ID_OFFSET);
        }

        public byte IsEncryptMsg()
        {
			// ToChar reads bytes 2 and 3; on a little-endian machine the low byte, which the cast
			// keeps, is the flag at byte 2.
			return (byte)BitConverter.ToChar(m_buf, 2);
        }

        public void SetIsEncrypt(byte bEncrypt)
        {
			byte[] baEncrypt = BitConverter.GetBytes((UInt16)bEncrypt);
			System.Buffer.BlockCopy(baEncrypt, 0, m_buf, 2, 1);
        }

        #endregion

		#region Write

		/// <summary>
		/// Rewrites the length field with m_nWrOff after each append, so it always equals the
		/// number of payload bytes written so far. Appending past the 4096-byte buffer makes
		/// BlockCopy throw.
		/// </summary>
		public void Write(byte[] buf, ushort nSize)
		{
			System.Buffer.BlockCopy(buf, 0, m_buf, m_nWrOff + Protocol.HEADER_SIZE, nSize);
            m_nWrOff += nSize;

			byte[] baSize = BitConverter.GetBytes(m_nWrOff);
            System.Buffer.BlockCopy(baSize, 0, m_buf, 0, 2);
		}

		public void Write(byte arg)
		{
			// Only the first of the two bytes is copied, which on a little-endian machine is the
			// byte value itself.
			byte[] baArg = BitConverter.GetBytes((UInt16)arg);
			this.Write(baArg, 1);
		}

		public void Write(double arg)
		{
			byte[] baArg = BitConverter.GetBytes(arg);
			this.Write(baArg, 8);
		}

		public void Write(short arg)
		{
			byte[] baArg = BitConverter.GetBytes(arg);
			this.Write(baArg, 2);
		}

		public void Write(int arg)
		{
			byte[] baArg = BitConverter.GetBytes(arg);
			this.Write(baArg, 4);
		}

		public void Write(long arg)
		{
			byte[] baArg = BitConverter.GetBytes(arg);
			this.Write(baArg, 8);
		}

		public void Write(float arg)
		{
			byte[] baArg = BitConverter.GetBytes(arg);
			this.Write(baArg, 4);
		}

		public void Write(ushort arg)
		{
			byte[] baArg = BitConverter.GetBytes(arg);
			this.Write(baArg, 2);
		}

		public void Write(uint arg)
		{
			byte[] baArg = BitConverter.GetBytes(arg);
			this.Write(baArg, 4);
		}

		public void Write(ulong arg)
		{
			byte[] baArg = BitConverter.GetBytes(arg);
			this.Write(baArg, 8);
		}

		/// <summary>
		/// Encodes the string as UTF-16 and writes a ushort length prefix that counts the two zero
		/// terminator bytes. Example: "AB" encodes to 4 bytes, so len is 6 and 8 payload bytes are
		/// written in all.
		/// </summary>
		public void Write(String arg)
		{
			UnicodeEncoding encoding = new UnicodeEncoding();
			byte[] baArg = encoding.GetBytes(arg);
			ushort len = (ushort)(baArg.Length + 2);
			byte[] baTerminated = new byte[len];

			int i = 0;
			foreach(byte bChar in baArg)
			{
				baTerminated[i++] = bChar;
			}


			baTerminated[len - 2] = 0;
			baTerminated[len - 1] = 0;

			this.Write(len);
			this.Write(baTerminated, len);
		}
		#endregion

		#region Read
		public void Read(ref byte arg)
		{
			// Reads two bytes but advances by one; the byte cast keeps only the low byte.
			arg = (byte)BitConverter.ToChar(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 1;
		}

		public void Read(ref double arg)
		{
			arg = BitConverter.ToDouble(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 8;
		}

		public void Read(ref short arg)
		{
			arg = BitConverter.ToInt16(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 2;
		}

		public void Read(ref int arg)
		{
			arg = BitConverter.ToInt32(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 4;
		}

		public void Read(ref long arg)
		{
			arg = BitConverter.ToInt64(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 8;
		}

		public void Read(ref float arg)
		{
			arg = BitConverter.ToSingle(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 4;
		}

		public void Read(ref ushort arg)
		{
			arg = BitConverter.ToUInt16(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 2;
		}

		public void Read(ref uint arg)
		{
			arg = BitConverter.ToUInt32(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 4;
		}

		public void Read(ref ulong arg)
		{
			arg = BitConverter.ToUInt64(m_buf, m_nRdOff + Protocol.HEADER_SIZE);
			m_nRdOff += 8;
		}

		public void Read(ref string arg)
		{
			ushort Len = 0;
			Read(ref Len);

			byte[] arr = new byte[Len];

			System.Buffer.BlockCopy(m_buf, m_nRdOff + Protocol.HEADER_SIZE, arr, 0, Len);
			m_nRdOff += Len;

			UnicodeEncoding encoding = new UnicodeEncoding();
			var str = encoding.GetString(arr);
			// Removes the terminator and also any NUL characters inside the string.
			arg = str.Replace("\0", String.Empty);
		}
		#endregion


		public void Encryption(byte bFirstKey, byte bSecondKey)
		{
			int nSize = GetSize() - 3;

			for(int i = 0; i < nSize; i++)
			{				
				// Odd buffer indexes take the first key and even ones the second, so index 3 uses
				// bFirstKey and index 4 uses bSecondKey. Byte addition wraps at 256, so 250 + 10
				// stores 4, and Decryption subtracts the same keys at the same indexes to restore
				// the original bytes.
				byte bEncryptKey = ((3 + i) % 2) == 1 ? bFirstKey : bSecondKey;
	
				m_buf[3 + i] += bEncryptKey;
			}
		}

		public void Decryption(byte bFirstKey, byte bSecondKey)
		{
			int nSize = GetSize() - 3;

			for(int i = 0; i < nSize; i++)
			{
				byte bEncryptKey = ((3 + i) % 2) == 1 ? bFirstKey : bSecondKey;

				m_buf[3 + i] -= bEncryptKey;
			}
		}

	}
}
