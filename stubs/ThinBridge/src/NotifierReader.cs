// Stand-in for the vendor bridge reader (PELMEDEX.ThinBridge.NotifierReader): reads what NotifierWriter wrote, in the same order.
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace PELMEDEX.ThinBridge
{
	public class NotifierReader
	{
		readonly BinaryReader m_Reader;

		public NotifierReader(Stream p_Stream)
		{
			m_Reader = new BinaryReader(p_Stream, Encoding.UTF8);
		}

		public Stream BaseStream { get { return m_Reader.BaseStream; } }

		/// <summary>True while unread bytes remain.</summary>
		public bool HasMore { get { return BaseStream.Position < BaseStream.Length; } }

		public bool ReadBoolean() { return m_Reader.ReadBoolean(); }
		public byte ReadByte() { return m_Reader.ReadByte(); }
		public short ReadInt16() { return m_Reader.ReadInt16(); }
		public ushort ReadUInt16() { return m_Reader.ReadUInt16(); }
		public int ReadInt32() { return m_Reader.ReadInt32(); }
		public uint ReadUInt32() { return m_Reader.ReadUInt32(); }
		public long ReadInt64() { return m_Reader.ReadInt64(); }
		public ulong ReadUInt64() { return m_Reader.ReadUInt64(); }

		public string ReadString()
		{
			int length = m_Reader.ReadInt32();
			return length < 0 ? null : Encoding.UTF8.GetString(m_Reader.ReadBytes(length));
		}

		public string[] ReadStrings()
		{
			int count = m_Reader.ReadInt32();
			if (count < 0)
				return null;
			string[] values = new string[count];
			for (int i = 0; i < count; i++)
				values[i] = ReadString();
			return values;
		}

		public uint[] ReadUInt32s()
		{
			uint[] values = new uint[m_Reader.ReadInt32()];
			for (int i = 0; i < values.Length; i++)
				values[i] = m_Reader.ReadUInt32();
			return values;
		}

		public HybridDictionary ReadDictionary()
		{
			HybridDictionary values = new HybridDictionary();
			int count = m_Reader.ReadInt32();
			for (int i = 0; i < count; i++)
				values[ReadString()] = ReadString();
			return values;
		}

		public byte[] ReadBytes()
		{
			return m_Reader.ReadBytes(m_Reader.ReadInt32());
		}

		public byte[] GetData(int p_Count)
		{
			return m_Reader.ReadBytes(p_Count);
		}
	}
}
