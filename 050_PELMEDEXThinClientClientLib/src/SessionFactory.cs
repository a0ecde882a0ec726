using System;
using PELMEDEX.ThinClient.ClientLib;
using Microsoft.Win32;
using PELMEDEX.ThinBridge;
using PELMEDEX.ThinBridge.Types;

namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// Main SessionFactory class for ThinClient.
	/// The SessionFactory class implements the ISessionFactory interface, which applications
	/// use to obtain references to the Session objects.  
	/// </summary>
	public class SessionFactory : ISessionFactory, PELMEDEX.IceLib.ExceptionHandler.IErrorState
	{
		/// <summary>
		/// Obtains the singleton instance of the SessionFactory class.
		/// </summary>
		/// <returns></returns>
		public static ISessionFactory GetFactory()
		{
			// Always the single instance created in m_Factory's initializer.
			return m_Factory;
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		private SessionFactory()
		{
		}

		#region error state
		public string GetLastErrorText()
		{
			return m_LastErrorText;
		}

		public int GetLastError()
		{
			return m_LastError;
		}
		
		/// <summary>
		/// Code and text are stored together so GetLastError and GetLastErrorText describe the same
		/// failure.
		/// </summary>
		public void SetLastError(int hr, string str)
		{
			m_LastError = hr;
			m_LastErrorText = str;	
		}

		/// <summary>
		/// last error text
		/// </summary>
		private string m_LastErrorText = String.Empty;

		/// <summary>
		/// last error hresult
		/// </summary>
		private int m_LastError;

		#endregion

		public event SessionModifyEvent SessionCreated;
		public event SessionModifyEvent SessionClosing;


		/// <summary>
		/// Wraps the IceLib session and raises SessionCreated before returning it.
		/// </summary>
		public object CreateSession(IceLib.Connection.Session p_IceLibSession)
		{
			Session sess = new Session(p_IceLibSession);
			// An exception thrown by a SessionCreated handler is swallowed, so the caller still
			// receives the new session.
			try
			{
				if(SessionCreated != null)
				{
					SessionCreated(sess);
				}
			}
			catch(Exception e)
			{
				return sess;
			}
			return sess;
		}

		public object CreateSession(IBridgeClient p_BridgeClient, IAuthParameters p_AuthParameters, SessionParameters p_SessionParameters, StationParameters p_StationsParameters)
		{
			object resultSession = null;
			return resultSession;
		}

		internal static void NotifySessionClosing(Session p_Session)
		{
			// The cast always succeeds because GetFactory returns the SessionFactory singleton.
			SessionFactory sfactory = GetFactory() as SessionFactory;
			// With no handlers subscribed, closing is not signalled.
			if(sfactory.SessionClosing != null)
			{
				sfactory.SessionClosing(p_Session);
			}
		}

		/// <summary>
		/// Singleton instance of the SessionFactory class.
		/// </summary>
		private static SessionFactory m_Factory = new SessionFactory();
	}
}
