using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;

using Intc = PELMEDEX.ThinClient.Interaction;  // 039's Interaction, as ConnManager.Interactions and MonitoredQueuesEvents take

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Base class for an action link with an icon shown on a toast.
	/// </summary>
	public abstract class ToastAction : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox _pbIcon;
        private System.Windows.Forms.LinkLabel _linkAction;
		private LocalizationControlFixer _localizationControlFixer;

		
		/// <summary>
		/// The components
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ToastAction()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_localizationControlFixer.Target = this;

			// Runs in the base constructor, before the derived constructor body has stored its
			// interaction, so ActionImage and ActionLabel must not depend on derived instance
			// fields.
			UpdateLabelAndIcon();
		}


        /// <summary>
        /// Updates the label and the icon of the action
        /// </summary>
        protected void UpdateLabelAndIcon()
        {
            UpdateLabel();

            if (ActionImage != null)
            {
                _pbIcon.Image = ActionImage;
            }
        }

		/// <summary>
		/// Enables or disables the action
		/// </summary>
		public void UpdateAction()
		{
            // Enabled state can be requested from non-UI threads; Invoke blocks the caller until
            // the UI thread has applied it.
            if (_pbIcon.InvokeRequired)
            {
                _pbIcon.Invoke(new MethodInvoker(UpdateAction));
                return;
            }
			// Icon and link are kept in the same enabled state, both taken from the derived
			// EnableAction.
			_pbIcon.Enabled = _linkAction.Enabled = EnableAction();
            System.Diagnostics.Trace.WriteLine(_linkAction.Enabled.ToString());
		}


		/// <summary>
		/// Updates the toast actions label
		/// </summary>
        protected void UpdateLabel()
        {
			// A missing resource string yields null, which is shown as empty text.
			if (ActionLabel != null)
			{
                _linkAction.Text = ActionLabel;
			}
			else
			{
                _linkAction.Text = string.Empty;
			}
       
        }


		#region Component Designer Generated Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(ToastAction));
			this._pbIcon = new System.Windows.Forms.PictureBox();
			this._linkAction = new System.Windows.Forms.LinkLabel();
			this._localizationControlFixer = new PELMEDEX.Windows.Forms.LocalizationControlFixer();
			((System.ComponentModel.ISupportInitialize)(this._pbIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// _pbIcon
			// 
			resources.ApplyResources(this._pbIcon, "_pbIcon");
			this._pbIcon.Name = "_pbIcon";
			this._pbIcon.TabStop = false;
			// 
			// _linkAction
			// 
			resources.ApplyResources(this._linkAction, "_linkAction");
			this._linkAction.DisabledLinkColor = System.Drawing.SystemColors.GrayText;
			this._linkAction.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._linkAction.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this._linkAction.LinkColor = System.Drawing.Color.Blue;
			this._linkAction.Name = "_linkAction";
			this._linkAction.UseCompatibleTextRendering = true;
			this._linkAction.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkAction_LinkClicked);
			// 
			// _localizationControlFixer
			// 
			this._localizationControlFixer.Target = null;
			// 
			// ToastAction
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this._linkAction);
			this.Controls.Add(this._pbIcon);
			this.Name = "ToastAction";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this._pbIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	
		/// <summary>
		/// Runs the action when its link is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void _linkAction_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Have the derived Action object call the approprate actions
			OnAction();
			// Moves focus off the link after the action runs.
			_pbIcon.Focus();
		}

		/// <summary>
		/// Image to be used in the action
		/// </summary>
		protected abstract System.Drawing.Image ActionImage{ get;}


		/// <summary>
		/// Text of the action.
		/// </summary>
		protected abstract string ActionLabel{ get;}


		/// <summary>
		/// The action logic when the action link is clicked
		/// </summary>
        protected abstract void OnAction();


		/// <summary>
		/// Should the action be enabled.
		/// Possibly determined by an interaction state
		/// </summary>
        protected abstract bool EnableAction();
	}
}
