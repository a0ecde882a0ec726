// Stand-in for the vendor bridge payload (PELMEDEX.ThinBridge.MessagePayload): one byte buffer, one writer appending, one reader reading it in order.
using System.IO;

namespace PELMEDEX.ThinBridge
{
	public class MessagePayload
	{
		readonly MemoryStream m_Data = new MemoryStream();
		NotifierWriter m_Writer;
		NotifierReader m_Reader;

		/// <summary>Appends to the payload.</summary>
		public NotifierWriter Writer
		{
			get { return m_Writer ?? (m_Writer = new NotifierWriter(m_Data)); }
		}

		/// <summary>Reads the payload from its start; the same reader (and position) on every get until Reset.</summary>
		public NotifierReader Reader
		{
			get { return m_Reader ?? (m_Reader = new NotifierReader(new MemoryStream(GetBytes(), false))); }
		}

		/// <summary>Rewinds reading to the start of the payload.</summary>
		public void Reset()
		{
			m_Reader = null;
		}

		public byte[] GetBytes()
		{
			return m_Data.ToArray();
		}
	}
}
