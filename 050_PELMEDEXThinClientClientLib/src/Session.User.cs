using System;
using PELMEDEX.ThinBridge;

namespace PELMEDEX.ThinClient.ClientLib
{
	// Members of Session that the other pieces call and that no piece holds.
	public partial class Session
	{
		/// <summary>The session's user id.</summary>
		private string user
		{
			get { return m_IceLibSession.UserId; }
		}
	}
}
