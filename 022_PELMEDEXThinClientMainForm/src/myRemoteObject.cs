using System;
using System.Security.Principal;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Wraps an integration point for IPC "regardless" of platform.
	/// </summary>
	public class myRemoteObject : MarshalByRefObject
	{
		#region Fields

		internal const string InteractionClientString = "InteractionClient";
		
		#endregion

		/// <summary>
		/// This delegate defines the arguments of the 'MessageFromOtherApp' event. 
		/// </summary>
		public delegate void MessageFromOtherAppEventHandler(object sender, OtherInstanceEventArgs e);

		/// <summary>
		/// This event is raised when another instance of IC is launched and passes additional 'args' to IC.
		/// </summary>
		public static event MessageFromOtherAppEventHandler MessageFromOtherApp;
		
		/// <summary>
		/// Invokes 'MessageFromOtherApp' code.
		/// </summary>
		public void FileName(string s)
		{
			if (null != MessageFromOtherApp)
			{
				MessageFromOtherApp(this, new OtherInstanceEventArgs(s));
			}
		}

		public static event EventHandler Pop;

		/// <summary>
		/// Used to attempt to display the user interface for the first instance IC 
		/// when additional (or the second) instance of IC is launched into the running IC process.
		/// </summary>
		public void PopOtherInstance()
		{
			if (null != Pop)
			{
				Pop(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This is used by an instance to check if there is 
		/// an earlier instance that it can forward a file to.
		/// </summary>
		public bool IExist()
		{
			// Any successful return proves the round trip worked; failures show up as exceptions
			// in the caller.
			return true;
		}
	}
}
