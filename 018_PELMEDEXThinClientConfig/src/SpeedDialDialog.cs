#region Using Directives

// Microsoft namespaces...
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion Using Directives

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Dialog used to create a new speed dial directory or to rename an existing one.
	/// </summary>
	public class SpeedDialDialog : System.Windows.Forms.Form
	{
		#region Inner Classes and Enums

		/// <summary>
		/// Chooses whether OnLoad hides the creation panel; the Initialize methods set it, and it
		/// stays at NEW_SPEED_DIAL (0) if neither is called.
		/// </summary>
		private enum Mode
		{
			NEW_SPEED_DIAL	= 0,
			EDIT_SPEED_DIAL	= 1
		};

		#endregion Inner Classes and Enums

		#region Private Members
		
		private System.Windows.Forms.Label			label1;
		private System.Windows.Forms.TextBox		speedDialName;
		private System.Windows.Forms.Panel			panelSpeedDialCommon;
		private System.Windows.Forms.Panel			panelOKCancel;
		private System.Windows.Forms.Panel			panelSpeedDialCreation;
		private System.Windows.Forms.Button			ok;
		private System.Windows.Forms.Button			cancel;
		private System.Windows.Forms.CheckBox		checkPublic;
		private System.Windows.Forms.Label			allowLabel;
		private System.Windows.Forms.CheckBox		checkAllowRename;
		private System.Windows.Forms.CheckBox		checkAllowDelete;
		private System.Windows.Forms.CheckBox		checkAllowAdd;
		private System.Windows.Forms.CheckBox		checkAllowChange;
		private System.ComponentModel.Container	components;

		private Mode								m_mode;
		/// <summary>
		/// Name that UpdateControls compares the typed name against; it is empty for a new speed
		/// dial and holds the current label when renaming.
		/// </summary>
		private string								m_origName = string.Empty;

		#endregion Private Members

		#region Constructors

		public SpeedDialDialog()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Initialization

		/// <summary>
		/// Resets every input and sets the mode for creation; call it before showing the dialog,
		/// since OnLoad reads m_mode. Returns false only if an exception is caught.
		/// </summary>
		public bool InitializeForNewSpeedDial()
		{
            using (ScopeTrace trace = TraceTopics.UserSettings.scope("InitializeForNewSpeedDial"))
			{
				try
				{
					//
					// Initialize all of the fields to the minimum.
					//
					this.speedDialName.Text = string.Empty;
					this.checkPublic.Checked = false;
					this.checkAllowAdd.Checked = false;
					this.checkAllowChange.Checked = false;
					this.checkAllowDelete.Checked = false;
					this.checkAllowRename.Checked = false;
	
					this.m_mode = Mode.NEW_SPEED_DIAL;
					this.m_origName = string.Empty;

					// The name is now empty, so this leaves OK disabled until a name is typed.
					UpdateControls();

					return true;
				}
				catch( Exception exc )
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught initializing dialog for a new speed dial." );
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true only when pd is non-null and is a speed dial directory. In any other case
		/// the mode and original name keep their previous values.
		/// </summary>
		public bool InitializeForEditSpeedDial( PELMEDEX.ThinClient.Desktop.PageDescription pd )
		{
            using (ScopeTrace trace = TraceTopics.UserSettings.scope("InitializeForEditSpeedDial"))
			{
				try
				{
					if( pd != null )
					{
						if( pd.IsSpeedDialDirectory )
						{
							//
							// Initialize all of the fields to the minimum.
							//
							this.speedDialName.Text = pd.Label;

							// Change the OK button text.
							this.ok.Text = Localization.LoadString("RENAME_LABEL");
				
							this.m_mode = Mode.EDIT_SPEED_DIAL;
							this.m_origName = pd.Label;
							
							return true;
						}
						else
						{
							TraceTopics.UserSettings.error("Unable to configure for speed dial edit because PageDescription was not a speed dial directory.  PageDescription is '{}'", pd.ToString() );
						}
					}
					else
					{
						TraceTopics.UserSettings.error("Page description is null.  Nothing to edit.");
					}
				}
				catch( Exception exc )
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught initializing dialog for a new speed dial." );
				}
			}

			return false;
		}

		#endregion Initialization

		#region Overridden Methods

		/// <summary>
		/// Event Handler - Called when the window is loaded.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// In edit mode the public and permission checkboxes are hidden, and the form is shrunk
			// by the panel's height so no gap is left.
			if( this.m_mode == Mode.EDIT_SPEED_DIAL )
			{
				int nMoveY = panelSpeedDialCreation.Height;

				this.panelSpeedDialCreation.Visible = false;
				// Shrinking before MinimumSize is set makes the minimum match the reduced height
				// rather than the designer height.
				this.Height -= nMoveY;
			}

			//
			// For good measure, change the minimum size of this dialog box.
            //
            MinimumSize = new Size(Width, Height);
		}
		
		/// <summary>
		/// Clean up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Overridden Methods

		#region Public Properties

		/// <summary>
		/// The name is trimmed first, so text of only spaces counts as invalid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return SpeedDialName.Length > 0;
			}
		}

		public string SpeedDialName
		{
			get
			{
				return this.speedDialName.Text.Trim();
			}
		}

		public bool IsPublic
		{
			get
			{
				return this.checkPublic.Checked;
			}
		}

		public bool AllowChange
		{
			get
			{
				return this.checkAllowChange.Checked;
			}
		}

		public bool AllowDelete
		{
			get
			{
				return this.checkAllowDelete.Checked;
			}
		}

		public bool AllowRename
		{
			get
			{
				return this.checkAllowRename.Checked;
			}
		}

		#endregion Public Properties

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpeedDialDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.speedDialName = new System.Windows.Forms.TextBox();
            this.panelSpeedDialCommon = new System.Windows.Forms.Panel();
            this.panelOKCancel = new System.Windows.Forms.Panel();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.panelSpeedDialCreation = new System.Windows.Forms.Panel();
            this.checkAllowChange = new System.Windows.Forms.CheckBox();
            this.checkAllowRename = new System.Windows.Forms.CheckBox();
            this.checkAllowDelete = new System.Windows.Forms.CheckBox();
            this.checkAllowAdd = new System.Windows.Forms.CheckBox();
            this.allowLabel = new System.Windows.Forms.Label();
            this.checkPublic = new System.Windows.Forms.CheckBox();
            this.panelSpeedDialCommon.SuspendLayout();
            this.panelOKCancel.SuspendLayout();
            this.panelSpeedDialCreation.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // speedDialName
            // 
            resources.ApplyResources(this.speedDialName, "speedDialName");
            this.speedDialName.Name = "speedDialName";
            this.speedDialName.TextChanged += new System.EventHandler(this.speedDialName_TextChanged);
            // 
            // panelSpeedDialCommon
            // 
            this.panelSpeedDialCommon.Controls.Add(this.speedDialName);
            this.panelSpeedDialCommon.Controls.Add(this.label1);
            resources.ApplyResources(this.panelSpeedDialCommon, "panelSpeedDialCommon");
            this.panelSpeedDialCommon.Name = "panelSpeedDialCommon";
            // 
            // panelOKCancel
            // 
            this.panelOKCancel.Controls.Add(this.ok);
            this.panelOKCancel.Controls.Add(this.cancel);
            resources.ApplyResources(this.panelOKCancel, "panelOKCancel");
            this.panelOKCancel.Name = "panelOKCancel";
            // 
            // ok
            // 
            resources.ApplyResources(this.ok, "ok");
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Name = "ok";
            // 
            // cancel
            // 
            resources.ApplyResources(this.cancel, "cancel");
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Name = "cancel";
            // 
            // panelSpeedDialCreation
            // 
            this.panelSpeedDialCreation.Controls.Add(this.checkAllowChange);
            this.panelSpeedDialCreation.Controls.Add(this.checkAllowRename);
            this.panelSpeedDialCreation.Controls.Add(this.checkAllowDelete);
            this.panelSpeedDialCreation.Controls.Add(this.checkAllowAdd);
            this.panelSpeedDialCreation.Controls.Add(this.allowLabel);
            this.panelSpeedDialCreation.Controls.Add(this.checkPublic);
            resources.ApplyResources(this.panelSpeedDialCreation, "panelSpeedDialCreation");
            this.panelSpeedDialCreation.Name = "panelSpeedDialCreation";
            // 
            // checkAllowChange
            // 
            resources.ApplyResources(this.checkAllowChange, "checkAllowChange");
            this.checkAllowChange.Name = "checkAllowChange";
            // 
            // checkAllowRename
            // 
            resources.ApplyResources(this.checkAllowRename, "checkAllowRename");
            this.checkAllowRename.Name = "checkAllowRename";
            // 
            // checkAllowDelete
            // 
            resources.ApplyResources(this.checkAllowDelete, "checkAllowDelete");
            this.checkAllowDelete.Name = "checkAllowDelete";
            // 
            // checkAllowAdd
            // 
            resources.ApplyResources(this.checkAllowAdd, "checkAllowAdd");
            this.checkAllowAdd.Name = "checkAllowAdd";
            // 
            // allowLabel
            // 
            resources.ApplyResources(this.allowLabel, "allowLabel");
            this.allowLabel.Name = "allowLabel";
            // 
            // checkPublic
            // 
            resources.ApplyResources(this.checkPublic, "checkPublic");
            this.checkPublic.Name = "checkPublic";
            this.checkPublic.CheckedChanged += new System.EventHandler(this.checkPublic_CheckedChanged);
            // 
            // SpeedDialDialog
            // 
            this.AcceptButton = this.ok;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel;
            this.Controls.Add(this.panelSpeedDialCreation);
            this.Controls.Add(this.panelOKCancel);
            this.Controls.Add(this.panelSpeedDialCommon);
            this.Name = "SpeedDialDialog";
            this.panelSpeedDialCommon.ResumeLayout(false);
            this.panelSpeedDialCommon.PerformLayout();
            this.panelOKCancel.ResumeLayout(false);
            this.panelSpeedDialCreation.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

		/// <summary>
		/// Re-evaluates OK on every keystroke, so the button tracks the current text.
		/// </summary>
		private void speedDialName_TextChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		/// <summary>
		/// Never returns null, so the comparison in UpdateControls always has a string to work
		/// with.
		/// </summary>
		public string OrigName
		{
			get
			{
				if( this.m_origName == null )
				{
					return string.Empty;
				}

				return this.m_origName;
			}
		}

		private void UpdateControls()
		{
			// OK is enabled only for a non-blank trimmed name that differs from the original. For
			// example, renaming "Home" to " Home " keeps OK disabled because trimming gives
			// "Home". The comparison is case-sensitive, so "home" enables it.
			this.ok.Enabled = IsValid && (SpeedDialName != OrigName);
		}

		private void checkPublic_CheckedChanged(object sender, System.EventArgs e)
		{
			// The permission boxes and their label can be used only while Public is checked.
			// Unchecking Public disables them but leaves their Checked state unchanged.
			this.checkAllowAdd.Enabled = this.checkPublic.Checked;
			this.checkAllowChange.Enabled = this.checkPublic.Checked;
			this.checkAllowRename.Enabled = this.checkPublic.Checked;
			this.checkAllowDelete.Enabled = this.checkPublic.Checked;
			this.allowLabel.Enabled = this.checkPublic.Checked;
		}

		/// <summary>
		/// Builds a bit mask with public = 1, add = 2, change = 4, delete = 8 and rename = 16. For
		/// example, public with add and rename checked gives 1 + 2 + 16 = 19. The mask reads
		/// Checked only, not Enabled.
		/// </summary>
		public int SpeedDialAccessMask
		{
			get
			{
				int nMask = 0;

				if( this.checkPublic.Checked )
				{
					nMask++;
				}
				if( this.checkAllowAdd.Checked )
				{
					nMask += 2;
				}
				if( this.checkAllowDelete.Checked )
				{
					nMask += 8;
				}
				if( this.checkAllowChange.Checked ) 
				{
					nMask += 4;
				}
				if( this.checkAllowRename.Checked  )
				{
					nMask += 16;
				}

				return nMask;
			}
		}
	}
}
