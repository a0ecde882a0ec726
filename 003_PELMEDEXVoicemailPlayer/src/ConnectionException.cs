/*
 * Exception raised when a login attempt ends without a connection.
 */
using System;

namespace PELMEDEX.Voicemail.Player
{
	public class ConnectionException : Exception
	{
		public ConnectionException(string message)
			: base(message)
		{
		}
	}
}
