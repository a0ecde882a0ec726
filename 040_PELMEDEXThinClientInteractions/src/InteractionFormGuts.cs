using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;
using System.ComponentModel;
using System.Runtime.InteropServices;
using static PELMEDEX.ThinClient.Common.InteractionHelp;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Interaction GUI logic.  The UI form hosts the InteractionFormGuts and provides all
	/// non-interaction dependent things.  The Guts implement the interaction dependent things
	/// of the UI.
	/// </summary>
	internal class InteractionFormGuts : UserControl
	{
		private InteractionForm _formOwner;

		/// <summary>
		/// Called by InteractionForm when it creates the instance.  Calls onto virtual methods
		/// should not occur before this call.
		/// </summary>
		internal virtual void SetOwner(InteractionForm form)
		{
			_formOwner = form;
		}

		/// <summary>
		/// Called by a base link only
		/// </summary>
		/// <returns>Interaction</returns>
		public virtual PELMEDEX.IceLib.Interactions.Interaction CreateInteractionObject(Interaction intc)
		{
			return null;
		}

		public virtual HelpIds HelpID
		{
			get
			{
				return HelpIds.None;
			}
		}

		public virtual string HelpMenuLabel
		{
			get
			{
				return string.Empty;
			}
		}

		// ********* Actions ***********************

		// Main is the toolbar line
		private ActionCollection _acMain = new ActionCollection();
		public ActionCollection ActionsMain
		{
			get
			{
				return _acMain;
			}
		}
		// View is the main menu.  We can't call it Menu since that derives
		// from one of the underlying classes' names
		private ActionCollection _acView = new ActionCollection();
		public ActionCollection ActionsView
		{
			get
			{
				return _acView;
			}
		}
		// Options is a submenu of the main menu
		private ActionCollection _acOptions = new ActionCollection();
		public virtual ActionCollection ActionsOptions
		{
			get
			{
				return _acOptions;
			}
		}
		// File is a special menu on the main bar
		private ActionCollection _acFile = new ActionCollection();
		public virtual ActionCollection ActionsFile
		{
			get
			{
				return _acFile;
			}
		}

		// ***************** End Actions ***************

		public virtual string[] DefaultButtons
		{
			get
			{
				return new string[] { };
			}
		}

		public virtual string StorageSuffix
		{
			get
			{
				// The default suffix is the full type name, so each subclass gets its own settings
				// location.
				return this.GetType().ToString();
			}
		}

		public string StorageLocation
		{
			get
			{
				return @"InteractionForm\" + this.StorageSuffix;
			}
		}

		/// <summary>
		/// This is not held in the interaction object as a customer interaction property
		/// since that would make interactions containing one appear as DK in other clients.
		///
		/// It is used for commands that were not natively handled by PELMEDEX
		///
		/// The other clients don't do anything special for a particular type anyway
		/// and this way, the type is updated on the next pickup - and when we launcha  non
		/// native form - so it will be pretty immediate anyway.  And, it is stored in a plugin client
		/// tag, so we don't get confused and think it is 100% typed if we see it after the fact.
		/// </summary>
		public virtual string Type
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Makes use of the state of the interaction to provide a bitmap selection, and
		/// then takes the Bitmap and makes an icon out of it.  If we didn't get the state
		/// from the interaction, default to Idle.
		/// </summary>
		public Icon GetTitleBarIcon(InteractionState state)
		{
			// Returns null when the subclass has no icon type, before any image is built.
			eIntcType type = this.InteractionIcon;
			if (eIntcType.eNone == type)
			{
				return null;
			}

			Image auxImage = GetInteractionImage(state);

			// The bitmap and the handle from GetHicon are released here; the returned icon owns
			// its own copy of the handle.
			using (Bitmap sourceBitmap = new Bitmap(auxImage))
			{
				IntPtr hIcon = sourceBitmap.GetHicon();
				try
				{
					using (Icon handleIcon = Icon.FromHandle(hIcon))
					{
						return (Icon)handleIcon.Clone();
					}
				}
				finally
				{
					// Off Windows there is no user32 and the handle is not a Windows icon.
					if (Environment.OSVersion.Platform == PlatformID.Win32NT)
						DestroyIcon(hIcon);
				}
			}
		}

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		/// <summary>
		/// Provides an icon appropriate for the state.
		/// If the type is eT_None, null is returned.
		/// </summary>
		public Image GetInteractionImage(InteractionState state)
		{
			eIntcType type = this.InteractionIcon;
			if (eIntcType.eNone == type)
			{
				return null;
			}

			Image auxImage;

			switch (state)
			{
				case InteractionState.Alerting:
				case InteractionState.Initiating:
					auxImage = InteractionIcons.GetImage(this.InteractionIcon, eIntcState.eNormal, eIntcSize.e16);
					break;
				case InteractionState.Connected:
					auxImage = InteractionIcons.GetImage(this.InteractionIcon, eIntcState.eConnected, eIntcSize.e16);
					break;
				case InteractionState.Held:
					auxImage = InteractionIcons.GetImage(this.InteractionIcon, eIntcState.eHeld, eIntcSize.e16);
					break;
				// Any state not listed above, including an unknown one, uses the idle image.
				default:
					auxImage = InteractionIcons.GetImage(this.InteractionIcon, eIntcState.eNormal, eIntcSize.e16);
					break;
			}

			return auxImage;
		}

		public virtual eIntcType InteractionIcon
		{
			get
			{
				return eIntcType.eNone;
			}
		}

		public virtual void StartFlashing()
		{
			// Throws if SetOwner has not been called yet.
			_formOwner.StartFlashing();
		}

		public virtual void UpdateForm(EventArgs args)
		{
		}

		public virtual void InteractionStartWatchingCompleted()
		{
		}

		public virtual void DisableForm(EventArgs args)
		{
		}

		protected internal virtual void CloseForm()
		{
			if (_formOwner == null)
			{
				return;
			}
			if (_formOwner.InvokeRequired)
			{
				// Re-posts itself to the owner's thread without waiting, so the form may close
				// after this method returns.
				_formOwner.BeginInvoke(new MethodInvoker(this.CloseForm));
				return;
			}
			// Checked on the owner's thread, since the form may have closed while the call was
			// queued.
			if (_formOwner.IsDisposed)
			{
				return;
			}
			_formOwner.Close();
		}

		/// <summary>
		/// Returns the list of attribute names this form watches for.
		/// </summary>
		public virtual string[] GetInteractionAttributes()
		{
			return new string[0];
		}

		/// <summary>
		/// Allows a form to stop a close.  Extra class-specific
		/// stuff needed - does NOT just do a simple function call!
		/// </summary>
		protected internal virtual void OnClosing(CancelEventArgs e)
		{
			// nothing needed here
		}

		public bool IsValidInteraction
		{
			get
			{
				return ((_formOwner != null) && (_formOwner.IsValidInteraction));
			}
		}

		// Printing
		public virtual bool SupportsPrinting
		{
			get
			{
				return false;
			}
		}

		public virtual PrintDocument PrintDocument
		{
			get
			{
				// A new, empty document is returned on every get; subclasses that support printing
				// override this.
				return new PrintDocument();
			}

		}
		protected internal virtual void OnFilePrint(object sender, System.EventArgs e)
		{
			// nothing to do by default
		}
		protected internal virtual void OnFilePrintPreview(object sender, System.EventArgs e)
		{
			// nothing to do by default
		}
	}
}
