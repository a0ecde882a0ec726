using System;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Defines the semantics of checking for multiple instances of the Interaction Desktop.
	/// </summary>
	internal interface ISingleInstanceChecker : IDisposable
	{
		/// <summary>
		/// Determines if there is another instance of Interaction Desktop running.
		/// </summary>
		/// <returns>True if another instance is running, false otherwise.</returns>
		bool InstanceRunning();

		/// <summary>
		/// Passes the name of the file where the instance passing semantics are hashed on.
		/// </summary>
		/// <param name="file">File where the instance passing semantics are hashed on.</param>
		void PassFileName(string file);

		/// <summary>
		/// Sends a signal to another instance of Interaction Desktop that this instance should be brought to the forefront.
		/// </summary>
		void PopOtherInstance();

		/// <summary>
		/// Sets up an instance checker to wait for pop other instance signals.
		/// </summary>
		void WatchForOtherInstances();
	} //ISingleInstanceChecker
} //namespace PELMEDEX.ThinClient.MainForm
