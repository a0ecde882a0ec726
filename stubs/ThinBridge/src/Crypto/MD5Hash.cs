// Stand-in for the vendor bridge's MD5 helper (PELMEDEX.ThinBridge.Crypto.MD5Hash), over System.Security.Cryptography.
using System.Security.Cryptography;

namespace PELMEDEX.ThinBridge.Crypto
{
	public class MD5Hash
	{
		readonly MD5 m_Md5 = MD5.Create();

		public void Update(byte[] p_Data, int p_Length)
		{
			m_Md5.TransformBlock(p_Data, 0, p_Length, null, 0);
		}

		public byte[] Final()
		{
			m_Md5.TransformFinalBlock(new byte[0], 0, 0);
			return m_Md5.Hash;
		}
	}
}
