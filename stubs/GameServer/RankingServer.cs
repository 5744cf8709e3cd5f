// Stand-in for the game's ranking server, the one NetManager.cs dials: plain TCP on 127.0.0.1,
// ports 8200-8202, framed as Network/PacketMsg.cs frames. It issues identities, keeps each course's
// registered records in memory, answers every request from them, and pushes
// REWARD_ACK (reward, reset, block) when its console asks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class RankingServer
	{
		public static readonly int[] Ports = { 8200, 8201, 8202 };
		public const int CourseCount = 15;
		const int HeaderSize = 10, MaxPacket = 4096;

		// Message ids, as Network/Protocol.cs numbers them.
		const ushort WELCOME_ACK = 9472, CONNECT_REQ = 9473, CONNECT_ACK = 9474, NETCHECK_REQ = 9475,
			NETCHECK_ACK = 9476, TOPRECORD_REQ = 9477, TOPRECORD_ACK = 9478, RANKLIST_REQ = 9479,
			RANKLIST_ACK = 9480, MYRANKINFO_REQ = 9481, MYRANKINFO_ACK = 9482, RECORDREG_REQ = 9483,
			RECORDREG_ACK = 9484, PAID_REQ = 9485, PAID_ACK = 9486, REWARD_ACK = 9488;

		/// <summary>A player's best registered run on one course; times in ms.</summary>
		class Record
		{
			public string Identity, Name;
			public int Course, Time, Stars, Chk1, Chk2, Chk3, Nation, BobKind;
		}

		class Session
		{
			public Socket Socket;
			public string Identity = string.Empty;
		}

		readonly object m_lock = new object();
		readonly List<Socket> m_listeners = new List<Socket>();
		readonly List<Session> m_sessions = new List<Session>();
		readonly List<Record>[] m_records = Enumerable.Range(0, CourseCount).Select(i => new List<Record>()).ToArray();

		/// <summary>Where the server reports what it does; Program points it at the console.</summary>
		public Action<string> Log = line => { };

		public void Start()
		{
			foreach (int port in Ports)
			{
				Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				listener.Bind(new IPEndPoint(IPAddress.Loopback, port));
				listener.Listen(16);
				m_listeners.Add(listener);
				new Thread(() => AcceptLoop(listener)) { IsBackground = true }.Start();
			}
		}

		/// <summary>Closes the ports and every connection, so a new server can start on them.</summary>
		public void Stop()
		{
			Session[] sessions;
			lock (m_lock)
			{
				sessions = m_sessions.ToArray();
				m_sessions.Clear();
			}
			foreach (Socket listener in m_listeners)
				listener.Close();
			m_listeners.Clear();
			foreach (Session s in sessions)
			{
				// Each link is ended as a server that shuts down ends it: the game reads its end.
				try { s.Socket.Shutdown(SocketShutdown.Both); }
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
				s.Socket.Close();
			}
		}

		void AcceptLoop(Socket listener)
		{
			while (true)
			{
				Socket socket;
				try { socket = listener.Accept(); }
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return; }
				Session s = new Session { Socket = socket };
				lock (m_lock)
					m_sessions.Add(s);
				Log("accept " + socket.RemoteEndPoint + " on port " + ((IPEndPoint)listener.LocalEndPoint).Port);
				new Thread(() => Serve(s)) { IsBackground = true }.Start();
			}
		}

		/// <summary>Reads packets until the client closes, or the server stops.</summary>
		void Serve(Session s)
		{
			// Keys 0,0 make the client's add-with-key cipher leave every byte as it is.
			Send(s, new Packet().U8(0).U8(0).Build(WELCOME_ACK));
			byte[] header = new byte[HeaderSize];
			try
			{
				while (ReadExactly(s.Socket, header, HeaderSize))
				{
					int size = BitConverter.ToUInt16(header, 0);
					byte[] payload = new byte[size];
					if (!ReadExactly(s.Socket, payload, size))
						break;
					Handle(s, BitConverter.ToUInt16(header, 3), new Reader(payload));
				}
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
			lock (m_lock)
				m_sessions.Remove(s);
			s.Socket.Close();
			Log("closed " + (s.Identity.Length > 0 ? s.Identity : "connection"));
		}

		static bool ReadExactly(Socket socket, byte[] buf, int count)
		{
			for (int got = 0; got < count; )
			{
				int n = socket.Receive(buf, got, count - got, SocketFlags.None);
				if (n == 0)
					return false;
				got += n;
			}
			return true;
		}

		static void Send(Session s, byte[] packet)
		{
			lock (s)
			{
				try { s.Socket.Send(packet); }
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
			}
		}

		void Handle(Session s, ushort id, Reader r)
		{
			switch (id)
			{
			case CONNECT_REQ:
				byte kind = r.U8();
				string identity = r.Str();
				r.Str();	// phone identity
				r.I32();	// nation code
				int version = r.I32();
				if (kind != 1)
				{
					Log("logout " + identity);
					return;
				}
				bool issued = identity.Length == 0;
				if (issued)
					identity = "U" + Guid.NewGuid().ToString("N").Substring(0, 15);
				s.Identity = identity;
				Log("login " + identity + (issued ? " (issued)" : "") + " version " + version);
				Send(s, new Packet().U8(1).Str(identity).U8(kind).Build(CONNECT_ACK));
				break;
			case NETCHECK_REQ:
				Send(s, new Packet().Build(NETCHECK_ACK));
				break;
			case TOPRECORD_REQ:
				List<Record> tops = new List<Record>();
				lock (m_lock)
					foreach (List<Record> course in m_records)
						if (course.Count > 0)
							tops.Add(course.OrderBy(rec => rec.Time).First());
				Packet top = new Packet();
				int topCount = Fit(tops, HeaderSize + 4, rec => TopEntry(new Packet(), rec));
				top.U32((uint)topCount);
				foreach (Record rec in tops.Take(topCount))
					TopEntry(top, rec);
				Send(s, top.Build(TOPRECORD_ACK));
				break;
			case RANKLIST_REQ:
				byte rankKind = r.U8();
				int listCourse = r.I32();
				uint bob = r.U32();
				List<Record> list = new List<Record>();
				lock (m_lock)
					if (listCourse >= 0 && listCourse < CourseCount)
						list = m_records[listCourse].Where(rec => rankKind == 2 || (rankKind == 1 && rec.BobKind == bob))
							.OrderBy(rec => rec.Time).ToList();
				int listCount = Fit(list, HeaderSize + 13, rec => RankEntry(new Packet(), rec));
				Packet rank = new Packet().U8(rankKind).U32((uint)listCourse).U32(1).U32((uint)listCount);
				foreach (Record rec in list.Take(listCount))
					RankEntry(rank, rec);
				Send(s, rank.Build(RANKLIST_ACK));
				break;
			case MYRANKINFO_REQ:
				byte myKind = r.U8();
				string myIdentity = r.Str();
				int myCourse = r.I32();
				uint time = r.U32();
				r.U32();	// speed
				r.U32();	// stars
				uint myBob = r.U32();	// the callers pass the bob kind in the nation code's place
				uint bobRank = 0, allRank = 0;
				lock (m_lock)
					if (time > 0 && myCourse >= 0 && myCourse < CourseCount)
					{
						// The rank the time would take among the other players' bests.
						List<Record> faster = m_records[myCourse].Where(rec => rec.Identity != myIdentity && rec.Time < time).ToList();
						bobRank = (uint)(1 + faster.Count(rec => rec.BobKind == myBob));
						allRank = (uint)(1 + faster.Count);
					}
				Send(s, new Packet().U8(myKind).U32((uint)myCourse).U32(bobRank).U32(allRank).Build(MYRANKINFO_ACK));
				break;
			case RECORDREG_REQ:
				Record reg = new Record { Identity = s.Identity, Name = r.Str(), Course = r.I32() };
				reg.Time = r.I32(); r.I32(); reg.Stars = r.I32();	// the speed is not kept
				reg.Chk1 = r.I32(); reg.Chk2 = r.I32(); reg.Chk3 = r.I32();
				reg.Nation = r.I32(); reg.BobKind = r.U8();
				// The client indexes its bob icons with the kind, 0..4.
				bool stored = reg.Course >= 0 && reg.Course < CourseCount && reg.Time > 0 && reg.BobKind < 5;
				if (stored)
					lock (m_lock)
					{
						List<Record> course = m_records[reg.Course];
						Record old = course.Find(rec => rec.Identity == reg.Identity);
						if (old == null || reg.Time < old.Time)
						{
							course.Remove(old);
							course.Add(reg);
						}
					}
				Log("record course " + reg.Course + " " + reg.Time + " ms bob " + reg.BobKind + " by " + reg.Name + " (" + reg.Identity + ")");
				Send(s, new Packet().U8((byte)(stored ? 1 : 0)).U32((uint)reg.Course).Build(RECORDREG_ACK));
				break;
			case PAID_REQ:
				Log("paid event " + r.I32() + " result " + r.I32() + " coins " + r.I32() + " \"" + r.Str() + "\" (" + s.Identity + ")");
				Send(s, new Packet().U8(1).Build(PAID_ACK));
				break;
			}
		}

		/// <summary>How many of the entries fit one packet after the bytes already used.</summary>
		static int Fit(List<Record> entries, int used, Func<Record, Packet> entry)
		{
			int n = 0;
			while (n < entries.Count && (used += entry(entries[n]).Length) <= MaxPacket)
				n++;
			return n;
		}

		// The client stores the fields in other slots than their local names say (NetReceive.cs
		// TOPRECORD and RANKLIST handlers); these write each slot with the meaning the client uses.
		static Packet TopEntry(Packet p, Record rec)
		{
			return p.I32(rec.Course).I32(rec.Time).I32(rec.Chk1).I32(rec.Chk2).I32(rec.Chk3)
				.I32(rec.Nation).Str(Tag(rec)).Str(rec.Name).I32(rec.Stars);
		}

		static Packet RankEntry(Packet p, Record rec)
		{
			return p.I32(rec.Time).I32(rec.Nation).Str(Tag(rec)).Str(rec.Name);
		}

		/// <summary>The client reads the device from "Apple" in the tag and the bob kind from its last digit.</summary>
		static string Tag(Record rec) { return "Android" + rec.BobKind; }

		// Pushes REWARD_ACK to every connected client: result 1 reward, 2 reset, 3 block.
		public int Reward(uint coins, uint tickets, string slots, string membership, string message)
		{
			return Push(new Packet().U8(1).U32(coins).U32(tickets).Str(slots).Str(membership).Str(message));
		}

		public int Reset(string message) { return Push(new Packet().U8(2).U32(0).U32(0).Str("").Str("").Str(message)); }

		public int Block() { return Push(new Packet().U8(3).U32(0).U32(0).Str("").Str("").Str("")); }

		int Push(Packet p)
		{
			byte[] packet = p.Build(REWARD_ACK);
			Session[] sessions;
			lock (m_lock)
				sessions = m_sessions.ToArray();
			foreach (Session s in sessions)
				Send(s, packet);
			return sessions.Length;
		}

		/// <summary>Reads a request's payload as PacketMsg writes it.</summary>
		class Reader
		{
			readonly byte[] m_buf;
			int m_pos;
			public Reader(byte[] buf) { m_buf = buf; }
			public byte U8() { return m_buf[m_pos++]; }
			public int I32() { m_pos += 4; return BitConverter.ToInt32(m_buf, m_pos - 4); }
			public uint U32() { return (uint)I32(); }

			/// <summary>u16 byte length with a 2-byte NUL, then UTF-16LE.</summary>
			public string Str()
			{
				int len = BitConverter.ToUInt16(m_buf, m_pos);
				m_pos += 2 + len;
				return Encoding.Unicode.GetString(m_buf, m_pos - len, len).Replace("\0", string.Empty);
			}
		}

		/// <summary>Writes a reply's payload as PacketMsg reads it; Build adds the header, flag 0.</summary>
		class Packet
		{
			readonly MemoryStream m_data = new MemoryStream();
			public int Length { get { return (int)m_data.Length; } }
			public Packet U8(byte v) { m_data.WriteByte(v); return this; }
			public Packet I32(int v) { m_data.Write(BitConverter.GetBytes(v), 0, 4); return this; }
			public Packet U32(uint v) { return I32((int)v); }

			public Packet Str(string v)
			{
				byte[] text = Encoding.Unicode.GetBytes(v + "\0");
				m_data.Write(BitConverter.GetBytes((ushort)text.Length), 0, 2);
				m_data.Write(text, 0, text.Length);
				return this;
			}

			public byte[] Build(ushort id)
			{
				byte[] packet = new byte[HeaderSize + m_data.Length];
				BitConverter.GetBytes((ushort)m_data.Length).CopyTo(packet, 0);
				BitConverter.GetBytes(id).CopyTo(packet, 3);
				m_data.ToArray().CopyTo(packet, HeaderSize);
				return packet;
			}
		}
	}
}
