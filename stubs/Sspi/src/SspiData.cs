// Stand-in for the third-party SSPI wrapper (Interop.Sspi.SspiData): a security token buffer and its hex form.
using System;
using System.Text;

namespace Interop.Sspi
{
	public class SspiData : IDisposable
	{
		readonly byte[] m_Data;

		public SspiData(byte[] p_Data)
		{
			m_Data = p_Data ?? new byte[0];
		}

		/// <summary>A buffer from its hex form.</summary>
		public SspiData(string p_Hex)
		{
			m_Data = new byte[p_Hex.Length / 2];
			for (int i = 0; i < m_Data.Length; i++)
				m_Data[i] = Convert.ToByte(p_Hex.Substring(i * 2, 2), 16);
		}

		public string GetHexString()
		{
			StringBuilder s = new StringBuilder(m_Data.Length * 2);
			foreach (byte b in m_Data)
				s.Append(b.ToString("x2"));
			return s.ToString();
		}

		public void Dispose()
		{
		}
	}
}
