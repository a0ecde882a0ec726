// Stand-in for the vendor bridge writer (PELMEDEX.ThinBridge.NotifierWriter): little-endian values, strings as UTF-8 with an int length (-1 = null).
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace PELMEDEX.ThinBridge
{
	public class NotifierWriter
	{
		readonly BinaryWriter m_Writer;

		public NotifierWriter(Stream p_Stream)
		{
			m_Writer = new BinaryWriter(p_Stream, Encoding.UTF8);
		}

		public NotifierWriter Write(bool p_Value) { m_Writer.Write(p_Value); return this; }
		public NotifierWriter Write(byte p_Value) { m_Writer.Write(p_Value); return this; }
		public NotifierWriter Write(short p_Value) { m_Writer.Write(p_Value); return this; }
		public NotifierWriter Write(ushort p_Value) { m_Writer.Write(p_Value); return this; }
		public NotifierWriter Write(int p_Value) { m_Writer.Write(p_Value); return this; }
		public NotifierWriter Write(uint p_Value) { m_Writer.Write(p_Value); return this; }
		public NotifierWriter Write(long p_Value) { m_Writer.Write(p_Value); return this; }
		public NotifierWriter Write(ulong p_Value) { m_Writer.Write(p_Value); return this; }

		public NotifierWriter Write(string p_Value)
		{
			if (p_Value == null)
				return Write(-1);
			byte[] bytes = Encoding.UTF8.GetBytes(p_Value);
			Write(bytes.Length);
			m_Writer.Write(bytes);
			return this;
		}

		public NotifierWriter Write(string[] p_Values)
		{
			if (p_Values == null)
				return Write(-1);
			Write(p_Values.Length);
			foreach (string value in p_Values)
				Write(value);
			return this;
		}

		public NotifierWriter Write(uint[] p_Values)
		{
			Write(p_Values == null ? 0 : p_Values.Length);
			if (p_Values != null)
				foreach (uint value in p_Values)
					Write(value);
			return this;
		}

		/// <summary>A count, then each key and value as strings.</summary>
		public NotifierWriter Write(IDictionary p_Values)
		{
			Write(p_Values == null ? 0 : p_Values.Count);
			if (p_Values != null)
				foreach (DictionaryEntry entry in p_Values)
					Write(Convert.ToString(entry.Key)).Write(Convert.ToString(entry.Value));
			return this;
		}

		/// <summary>A length, then the bytes.</summary>
		public NotifierWriter Write(byte[] p_Data)
		{
			Write(p_Data == null ? 0 : p_Data.Length);
			if (p_Data != null)
				m_Writer.Write(p_Data);
			return this;
		}

		/// <summary>The first <paramref name="p_Count"/> bytes, raw (the caller has written the size).</summary>
		public NotifierWriter PutData(byte[] p_Data, int p_Count)
		{
			m_Writer.Write(p_Data, 0, p_Count);
			return this;
		}
	}
}
