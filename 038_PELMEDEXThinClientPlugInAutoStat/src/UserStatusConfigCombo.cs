using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.DataManager;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Status;

namespace PELMEDEX.ThinClient.PlugIn.AutoStatusChanger
{
	//We need to make this a top level control (a form) so we can myst with the toasts
#region StatusToast
	internal class StatusToast : Form
	{
		//Methods
		//Constructeur
		public StatusToast( StatusMessageDetails StatusDetails )
			: base()
		{
			using (TraceTopics.AutoStatusChanger.scope("StatusToast ctor"))
			{
				if(StatusDetails == null) 
				{
					TraceTopics.AutoStatusChanger.error("StatusDetails parameter passed in to StatusToast ctor was null!");
					throw new ArgumentNullException("StatusDetails", "The status cannot be null.");
				}
				this.m_statusDetails = StatusDetails;
				InitializeComponent();

				// Set after InitializeComponent so it replaces the designer image. The icon is
				// taken at 16 by 16.
				this.statusImage.Image = new Icon(this.m_statusDetails.Icon, 16, 16).ToBitmap();
				this.changeStatusLabel.Text = string.Format(Localization.LoadString("STATUS_CHANGED_BACK"), this.m_statusDetails.MessageText);

				Toaster.PopNewToast(this);
				// StartDissolve closes the toast at once if it is not visible, so it has to run
				// after PopNewToast. A shown toast is given about 12 seconds.
				StartDissolve(12);
			}
		}

		private delegate void StartDissolveDelegate(int secs);

		public void StartDissolve(int secs)
		{
			if (this.InvokeRequired)
			{
				TraceTopics.AutoStatusChanger.note("StartDissolve (invoke)");
				StartDissolveDelegate sdd = new StartDissolveDelegate(StartDissolve);
				// BeginInvoke queues the call on the UI thread and returns at once, so the
				// dissolve starts later.
				this.BeginInvoke(sdd, new object[] { secs });
				return;
			}

			using (TraceTopics.AutoStatusChanger.scope("StartDissolve"))
			{
				try
				{
					if (this.Visible)
					{
						TraceTopics.AutoStatusChanger.note("Toast is visible.  Creating toast dissolver.");

						this._toastdissolver = new ToastDissovler(this);
						this._toastdissolver.StartCloseTimer(secs);
					}
					else
					{
						TraceTopics.AutoStatusChanger.note("Toast is not visible.  Closing.");
						GoAway();
					}
				}
				catch (Exception ex)
				{
					// Failures are traced and not rethrown, so callers never see them.
					TraceTopics.AutoStatusChanger.exception(ex, "Exception caught in StartDissolve");
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					using (TraceTopics.AutoStatusChanger.scope("Dispose"))
					{
						if (this._toastdissolver != null)
						{
							TraceTopics.AutoStatusChanger.status("_toastdissolver not null.  Disposing.");
							this._toastdissolver.Dispose();
							this._toastdissolver = null;
						}

						if (components != null)
						{
							components.Dispose();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// On the finalizer path other objects may already be finalized, so tracing happens
				// only when disposing.
				if(disposing)
					TraceTopics.AutoStatusChanger.exception(ex, "Exception caught in Dispose");
			}
			finally
			{
				// Runs even when the cleanup above throws, so the base form is always disposed.
				base.Dispose(disposing);
			}
		}

		private void GoAway()
		{
			using (TraceTopics.AutoStatusChanger.scope("GoAway"))
			{
				try
				{
					Close();
				}
				catch (Exception ex)
				{
					TraceTopics.AutoStatusChanger.exception(ex, "Exception caught in GoAway");
				}
			}
		}

		//Windows Form Designer generated code
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StatusToast));
			this.changeStatusLabel = new System.Windows.Forms.Label();
			this.statusImage = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// changeStatusLabel
			// 
			this.changeStatusLabel.AccessibleDescription = resources.GetString("changeStatusLabel.AccessibleDescription");
			this.changeStatusLabel.AccessibleName = resources.GetString("changeStatusLabel.AccessibleName");
			this.changeStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("changeStatusLabel.Anchor")));
			this.changeStatusLabel.AutoSize = ((bool)(resources.GetObject("changeStatusLabel.AutoSize")));
			this.changeStatusLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("changeStatusLabel.Dock")));
			this.changeStatusLabel.Enabled = ((bool)(resources.GetObject("changeStatusLabel.Enabled")));
			this.changeStatusLabel.Font = ((System.Drawing.Font)(resources.GetObject("changeStatusLabel.Font")));
			this.changeStatusLabel.Image = ((System.Drawing.Image)(resources.GetObject("changeStatusLabel.Image")));
			this.changeStatusLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("changeStatusLabel.ImageAlign")));
			this.changeStatusLabel.ImageIndex = ((int)(resources.GetObject("changeStatusLabel.ImageIndex")));
			this.changeStatusLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("changeStatusLabel.ImeMode")));
			this.changeStatusLabel.Location = ((System.Drawing.Point)(resources.GetObject("changeStatusLabel.Location")));
			this.changeStatusLabel.Name = "changeStatusLabel";
			this.changeStatusLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("changeStatusLabel.RightToLeft")));
			this.changeStatusLabel.Size = ((System.Drawing.Size)(resources.GetObject("changeStatusLabel.Size")));
			this.changeStatusLabel.TabIndex = ((int)(resources.GetObject("changeStatusLabel.TabIndex")));
			this.changeStatusLabel.Text = resources.GetString("changeStatusLabel.Text");
			this.changeStatusLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("changeStatusLabel.TextAlign")));
			this.changeStatusLabel.Visible = ((bool)(resources.GetObject("changeStatusLabel.Visible")));
			// 
			// statusImage
			// 
			this.statusImage.AccessibleDescription = resources.GetString("statusImage.AccessibleDescription");
			this.statusImage.AccessibleName = resources.GetString("statusImage.AccessibleName");
			this.statusImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("statusImage.Anchor")));
			this.statusImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusImage.BackgroundImage")));
			this.statusImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("statusImage.Dock")));
			this.statusImage.Enabled = ((bool)(resources.GetObject("statusImage.Enabled")));
			this.statusImage.Font = ((System.Drawing.Font)(resources.GetObject("statusImage.Font")));
			this.statusImage.Image = ((System.Drawing.Image)(resources.GetObject("statusImage.Image")));
			this.statusImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("statusImage.ImeMode")));
			this.statusImage.Location = ((System.Drawing.Point)(resources.GetObject("statusImage.Location")));
			this.statusImage.Name = "statusImage";
			this.statusImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("statusImage.RightToLeft")));
			this.statusImage.Size = ((System.Drawing.Size)(resources.GetObject("statusImage.Size")));
			this.statusImage.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("statusImage.SizeMode")));
			this.statusImage.TabIndex = ((int)(resources.GetObject("statusImage.TabIndex")));
			this.statusImage.TabStop = false;
			this.statusImage.Text = resources.GetString("statusImage.Text");
			this.statusImage.Visible = ((bool)(resources.GetObject("statusImage.Visible")));
			// 
			// StatusToast
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Info;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.statusImage);
			this.Controls.Add(this.changeStatusLabel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "StatusToast";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);

		}
		#endregion

		//Private Instance Variables
		private System.Windows.Forms.PictureBox statusImage;
		private System.Windows.Forms.Label changeStatusLabel;
		private ToastDissovler _toastdissolver;
		private System.ComponentModel.Container components = null;
		private StatusMessageDetails m_statusDetails;
	}
#endregion

	/// <summary>
	/// A combo box suitable for placing on the Behavior page to choose which status to change to when away from the computer.
	/// </summary>
	public class UserStatusConfigCombo : StatusCombo, IUserSettingControlCallback, ISettingInfo
	{
		public UserStatusConfigCombo()
		{
			InitializeComponent();

			if (!DesignMode)
			{
				// Any failure while loading statuses is swallowed, so the control can start with
				// an incomplete list.
				try
				{
					this.MaxMRU = 0;
					this.LoadStatuses(ConnManager.User, false);
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region IUserSettingControlCallback Members

		public ControlSettingType SettingType
		{
			get	{ return ControlSettingType.Callback; }
			set 
			{
				// Any type other than Callback throws; assigning Callback changes nothing.
				if (value != ControlSettingType.Callback)
					throw new NotSupportedException("The only supported type for this control is Callback.  This control saves settings to the SettingName local settings parameter.");
			}
		}

		public void UpdateForState()
		{
		}

		public bool LoadInitialValue()
		{
			object val = null;

			if (m_status.LoadValue(this, out val))
			{
				// A successful load with a null value leaves the original as "", which IsModified
				// and ShouldCurrentValueBeSaved treat as nothing loaded.
				if (val != null)
				{
					// The stored value must be a string; any other type makes this cast throw.
					m_origStatus = (string)val;
					this.UpdateCurrentStatus(ConnManager.GetStatusMessageDetails(m_origStatus));
				}

				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Checks to see if the value has been modified from the original.
		/// </summary>
		/// 
		/// <param name="ModifiedString">Not set by this control.</param>
		/// 
		/// <returns>True if the value has been modified, false otherwise.</returns>
		public bool IsModified(ref string ModifiedString)
		{
			// An empty original with no selection counts as unchanged. A cleared selection against
			// a loaded original counts as changed.
			if (m_origStatus == "" && this.SelectedIndex == -1)
				return false;

			if (this.SelectedIndex == -1)
				return true;

			return (((StatusItem)this.Items[this.SelectedIndex]).Status.Id != m_origStatus);
		}

		/// <summary>
		/// Used to revert the configure UI to its original value.
		/// </summary>
		/// <returns>True if the revert was successful, false otherwise.</returns>
		public bool RevertToOriginal()
		{
			// Reverting is not supported, so this always reports failure.
			return false;
		}

		/// <summary>
		/// Let the control know the settings configuration dialog's setting management configuration was changed.
		/// </summary>
		/// <param name="SettingDialog">a reference to the settingDialog that the change happened on.</param>
		public void SettingDialogConfigChange(SettingsMain SettingDialog)
		{
		}

		/// <summary>
		/// Initialize the contorl, the settingInfo values have been set, but not the DataManager
		/// </summary>
		/// <returns>True if the initialization was successful, false otherwise.</returns>
		public bool Initialize()
		{
			return true;
		}

		private EventHandler m_ValueChanged = null;
		public event EventHandler ControlValueChanged
		{
			add { m_ValueChanged += value; }
			remove { m_ValueChanged -= value; }
		}

		/// <summary>
		/// Checks to see if the current value should be saved.  The rules here are:  If the original value is empty, save; otherwise save only if the current value differs from the original.
		/// </summary>
		/// <returns>True if the new current value should be saved, false otherwise.</returns>
		public bool ShouldCurrentValueBeSaved()
		{
			// With nothing loaded the value is always reported as needing a save, even if nothing
			// is selected.
			if (m_origStatus == "")
				return true;

			string newStatus = null;
			return IsModified(ref newStatus);
		}

		/// <summary>
		/// Save the current value.
		/// </summary>
		/// <returns>True if the save was successful, false otherwise.</returns>
		public bool SaveCurrentValue()
		{
			string unused = null;
			
			// Saves when an item is selected and it differs from the original, or when nothing
			// was loaded.
			if (this.SelectedIndex != -1 && (IsModified(ref unused) || m_origStatus == ""))
			{
				if (m_status.SaveCurrentValue(this, ((StatusItem)this.Items[this.SelectedIndex]).Status.Id))
				{
					// The original moves to the saved id only after a successful save, so
					// IsModified reports false until the selection changes again.
					m_origStatus = ((StatusItem)this.Items[this.SelectedIndex]).Status.Id;
					if (m_ValueChanged != null)
					{
						// Raised with null event args, unlike the selection-change path.
						m_ValueChanged(this, null);
					}
					return true;
				}
				return false;
			}
			// Nothing to save counts as success.
			return true;
		}

		/// <summary>
		/// Tell if the current value is valid.  This method is called when the OK or Apply button are hit.
		/// </summary>
		/// 
		/// <param name="ErrorReason">[out] If the value is invalid, place an english error reason here.</param>
		/// 
		/// <returns>True if the current value is valid, false otherwise.</returns>
		public bool ValueIsValid(ref string ErrorReason)
		{
			return true;
		}

		public object InitialValueLoadedByControl
		{
			get { return m_origStatus; }
		}

		#endregion

		#region ISettingInfo Members

		public bool SetDataManager(object DataManager)
		{
			return false;
		}

		public Type DataType
		{
			// Matches the Status.Id strings that SaveCurrentValue stores.
			get	{ return Type.GetType("System.String"); }
		}

		public bool TraceSettingValues
		{
			get { return false; }
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// The base handler runs first. Every selection change then raises ControlValueChanged,
			// including changes made while loading.
			base.OnSelectedIndexChanged(e);
			if (m_ValueChanged != null)
			{
				m_ValueChanged(this, e);
			}
		}

		private string m_settingName = "";
		public string SettingName
		{
			get
			{
				return m_settingName;
			}

			set
			{
				// Null is stored as "", so the getter never returns null.
				if (value == null)
				{
					m_settingName = "";
					return;
				}

				m_settingName = value;
			}

		}
		#endregion

		#region Private Members
		private System.ComponentModel.Container components;
		private LocalSettingStringManager m_status = new LocalSettingStringManager("");
		private string m_origStatus = "";
		#endregion
    }
}
