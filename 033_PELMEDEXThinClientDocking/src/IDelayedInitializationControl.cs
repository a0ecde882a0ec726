using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Docking {
	/// <summary>
	/// Interface to unify how controls are initialized so that a TCC Controller may
	/// do so correctly.
	/// </summary>
	public interface IDelayedInitializationControl {
        /// <summary>
        /// Perform initialization tasks
        /// </summary>
        void                InitializeControl();

		/// <summary>
		/// Return a flag indicating if the control wants to be a part of the OnIdle
		/// timer system.
		/// </summary>
		bool                AutoPromoteToOnIdle { get; }

		/// <summary>
		/// Returns the Handle of the control which may be used to call CreateHandle to
		/// guarantee the creation of the handle in case we would like to call Control::Invoke
		/// without knowing if the HANDLE has already been created or not.
		/// </summary>
		IntPtr              Handle              { get; }

		/// <summary>
		/// Reflects the Control::IsHandleCreated property, which may be used to determine if the handle has been created or not.
		/// </summary>
		bool                IsHandleCreated     { get; }

		/// <summary>
		/// Mirrors the control's BeginInvoke method.
		/// </summary>
		IAsyncResult        BeginInvoke(Delegate del);

		/// <summary>
		/// Helper method used to retrieve the Form instance that hosts the control,
		/// mirroring the control's FindForm implementation.
		/// </summary>
		Form                FindForm();

        /// <summary>
        /// Event mirroring the Control::Load event.
        /// </summary>
        event EventHandler  Load;

		/// <summary>
		/// Event mirroring the Control::HandleDestroyed event.
		/// </summary>
		event EventHandler  HandleDestroyed;
    }
}
