using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


namespace PELMEDEX.SIPSoftStation.Desktop
{
    public partial class CallForm
    {
        #region data members
        private System.ComponentModel.IContainer components;
        private PELMEDEX.Common.UI.CustomControls.DialPad.DialPad _DialPad;
        private Button _ButtonDial;
        private Button _ButtonDisconnect;
        private Button _ButtonClear;
        private PELMEDEX.Common.UI.CustomControls.DialPad.TelephoneDisplay _TelephoneDisplay;
        private Button _ButtonPickup;
        public static Int32 _CallId = 1000;
        private CheckBox _ButtonHold;
        private CheckBox _ButtonMute;
        private System.Windows.Forms.Timer m_ReloadTimer;

        #endregion //data members


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // attaching to the UI
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallForm));
            this._ButtonDial = new Button();
            this._ButtonDisconnect = new Button();
            this._ButtonClear = new Button();
            this._ButtonPickup = new Button();
            this._TelephoneDisplay = new PELMEDEX.Common.UI.CustomControls.DialPad.TelephoneDisplay();
            this._DialPad = new PELMEDEX.Common.UI.CustomControls.DialPad.DialPad();
            this._ButtonHold = new CheckBox();
            this._ButtonMute = new CheckBox();
            this.m_ReloadTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();

            resources.ApplyResources(this._ButtonDial, "_ButtonDial");
            this._ButtonDial.Name = "_ButtonDial";
            this._ButtonDial.UseVisualStyleBackColor = true;
            this._ButtonDial.Click += new System.EventHandler(this._ButtonDial_Click);

            resources.ApplyResources(this._ButtonDisconnect, "_ButtonDisconnect");
            this._ButtonDisconnect.Name = "_ButtonDisconnect";
            this._ButtonDisconnect.UseVisualStyleBackColor = true;
            this._ButtonDisconnect.Click += new System.EventHandler(this._ButtonDisconnect_Click);

            resources.ApplyResources(this._ButtonClear, "_ButtonClear");
            this._ButtonClear.Name = "_ButtonClear";
            this._ButtonClear.UseVisualStyleBackColor = true;
            this._ButtonClear.Click += new System.EventHandler(this._ButtonClear_Click);

            resources.ApplyResources(this._ButtonPickup, "_ButtonPickup");
            this._ButtonPickup.Name = "_ButtonPickup";
            this._ButtonPickup.UseVisualStyleBackColor = true;
            this._ButtonPickup.Click += new System.EventHandler(this._ButtonPickup_Click);

            this._TelephoneDisplay.CallDurationText = null;
            this._TelephoneDisplay.DestinationCallerIdText = null;
            this._TelephoneDisplay.DialText = null;
            this._TelephoneDisplay.DisplayRenderer = new PELMEDEX.Common.UI.CustomControls.DialPad.BlueGradientDisplayRenderer();
            resources.ApplyResources(this._TelephoneDisplay, "_TelephoneDisplay");
            this._TelephoneDisplay.Name = "_TelephoneDisplay";
            this._TelephoneDisplay.Click += new System.EventHandler(this._TelephoneDisplay_Click);

            this._DialPad.ButtonRenderer = null;
            this._DialPad.ButtonSize = new System.Drawing.Size(36, 36);
            this._DialPad.ButtonStyle = PELMEDEX.Common.UI.CustomControls.DialPad.ButtonRenderStyle.GelButton;
            resources.ApplyResources(this._DialPad, "_DialPad");
            this._DialPad.Name = "_DialPad";
            this._DialPad.ButtonPushed += new PELMEDEX.Common.UI.CustomControls.DialPad.ButtonPushed(this._DialPad_ButtonPushed);
            this._DialPad.Click += new System.EventHandler(this._DialPad_Click);

            resources.ApplyResources(this._ButtonHold, "_ButtonHold");
            this._ButtonHold.Name = "_ButtonHold";
            this._ButtonHold.UseVisualStyleBackColor = true;
            this._ButtonHold.CheckedChanged += new System.EventHandler(this._ButtonHold_CheckedChanged);

            resources.ApplyResources(this._ButtonMute, "_ButtonMute");
            this._ButtonMute.Name = "_ButtonMute";
            this._ButtonMute.UseVisualStyleBackColor = true;
            this._ButtonMute.CheckedChanged += new System.EventHandler(this._ButtonMute_CheckedChanged);

            this.m_ReloadTimer.Tick += new System.EventHandler(this.m_ReloadTimer_Tick);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._ButtonMute);
            this.Controls.Add(this._ButtonHold);
            this.Controls.Add(this._ButtonPickup);
            this.Controls.Add(this._TelephoneDisplay);
            this.Controls.Add(this._DialPad);
            this.Controls.Add(this._ButtonDisconnect);
            this.Controls.Add(this._ButtonDial);
            this.Controls.Add(this._ButtonClear);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CallForm";
            this.HelpButtonClicked += new CancelEventHandler(CallForm_HelpButtonClicked);
            this.ResumeLayout(false);
        }
    }

} // namespace PELMEDEX.SIPSoftStation.Desktop
