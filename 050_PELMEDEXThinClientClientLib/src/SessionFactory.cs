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

		/// <summary>
		/// Logs on over the given bridge (the server checks the credentials of the logon message) and
		/// wraps the IceLib session made over it; null with the last error set when the logon fails.
		/// </summary>
		public object CreateSession(IBridgeClient p_BridgeClient, IAuthParameters p_AuthParameters, SessionParameters p_SessionParameters, StationParameters p_StationsParameters)
		{
			object resultSession = null;
			IceLib.Connection.Session iceLibSession = new IceLib.Connection.Session(p_BridgeClient);
			try
			{
				System.Collections.Specialized.HybridDictionary authParams = new System.Collections.Specialized.HybridDictionary();
				if (!p_AuthParameters.SetParameters(authParams))
					throw new ClientLibException("The authentication parameters were refused.");
				IceLib.Connection.SessionSettings sessionSettings = new IceLib.Connection.SessionSettings();
				sessionSettings.IsoLanguage = p_SessionParameters.IsoLanguage;
				sessionSettings.MachineName = p_SessionParameters.RemoteClientId;
				iceLibSession.Connect(sessionSettings, new IceLib.Connection.HostSettings(),
					authParams.Contains("userid") ? (IceLib.Connection.AuthSettings)new IceLib.Connection.ICAuthSettings((string)authParams["userid"], (string)authParams["passwd"]) : new IceLib.Connection.WindowsAuthSettings(),
					string.IsNullOrEmpty(p_StationsParameters.Workstation) ? (IceLib.Connection.StationSettings)new IceLib.Connection.StationlessSettings()
						: new IceLib.Connection.WorkstationSettings(p_StationsParameters.Workstation, (IceLib.Connection.SupportedMedia)p_StationsParameters.MediaSupported));
				SessionConnection connection = new SessionConnection(iceLibSession);
				Message reply = iceLibSession.EndSendMessage(connection.RequestLogin(authParams));
				if (!connection.m_Error.CheckLastError(reply.Payload.Reader))
					throw new ClientLibException(connection.m_Error.m_LastErrorText);
				resultSession = CreateSession(iceLibSession);
			}
			catch (Exception e)
			{
				SetLastError(-1, e.Message);
				if (iceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
					iceLibSession.Disconnect();
			}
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
