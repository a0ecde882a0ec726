// Stand-in for the third-party SSPI wrapper (Interop.Sspi.SspiClient). There is no Windows security package here, so
// no NTLM token can be made: acquiring credentials fails as it would on a machine without the package.
using System;

namespace Interop.Sspi
{
	public class SspiClient
	{
		readonly string m_Package;

		public SspiClient(string p_Package)
		{
			m_Package = p_Package;
		}

		public void AcquireCredentials()
		{
			throw new NotSupportedException("The security package '" + m_Package + "' is not available on this machine.");
		}

		public SspiData PrepareOutboundPackage(SspiData p_Input)
		{
			throw new NotSupportedException("The security package '" + m_Package + "' is not available on this machine.");
		}
	}
}
