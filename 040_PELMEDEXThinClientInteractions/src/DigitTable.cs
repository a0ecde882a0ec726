/*
 * A dial pad user control lays out twelve digit and symbol buttons plus dial, clear and disconnect
 * buttons, and routes presses either to an optional IDialPadService or to its own events. A digit
 * press is offered to the service's SendDigits first, and DigitPressed is raised only when there
 * is no service or SendDigits returns false. Assigning DialPadService subscribes to its
 * ActiveConnectionChanged event, and HandleUpdateDisplay then recomputes which buttons are enabled
 * on the control's UI thread. Keyboard input reaches the buttons through SendKey, SendDial and
 * SendClear. DialPadDigitEventArgs carries the pressed digit string to DigitPressed listeners.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Interactions
{
    /// <summary>
    /// A control containing 12 buttons: 0 - 9, #, and *. The control should raise events when any of the buttons are pressed.
    /// </summary>
	public class DialPadControl : System.Windows.Forms.UserControl
	{
		#region Fields

        /// <summary>
        /// Optional service. Once assigned, it is disposed together with this control, so a service
        /// shared with other code becomes unusable after the control is disposed.
        /// </summary>
        private IDialPadService _dialPadService;
		
		private System.Windows.Forms.TableLayoutPanel dialPadLayout;
		private DialPadButton disconnectButton;
		private DialPadButton _dpPound;
		private DialPadButton _dp0;
		private DialPadButton _dpStar;
		private DialPadButton _dp9;
		private DialPadButton _dp8;
		private DialPadButton _dp7;
		private DialPadButton _dp6;
		private DialPadButton _dp5;
		private DialPadButton _dp4;
		private DialPadButton _dp3;
		private DialPadButton _dp2;
		private DialPadButton _dp1;
		private DialPadButton dialButton;
		private DialPadButton clearButton;
		/// <summary>
		/// Backing field for Dialable; false until the property is set. The constructor never sets
		/// it, so buttons keep their designer state until Dialable or DialPadService is assigned.
		/// </summary>
		private bool dialable;

        #endregion

        #region Constructors
		public DialPadControl()
		{
			InitializeComponent();
		}

        #endregion

        #region Cleanup
        /// <summary>
        /// The assigned service is disposed only when disposing is true, before the base class
        /// releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (DialPadService != null))
            {
                DialPadService.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion

        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialPadControl));
            GlowGradiantButtonRenderer glowRenderer = new GlowGradiantButtonRenderer();
            this.dialPadLayout = new System.Windows.Forms.TableLayoutPanel();
            this.dialButton = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this.disconnectButton = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dpPound = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp0 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dpStar = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp9 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp8 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp7 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp6 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp5 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp4 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp3 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp2 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this._dp1 = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this.clearButton = new PELMEDEX.ThinClient.Interactions.DialPadButton();
            this.dialPadLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // dialPadLayout
            // 
            resources.ApplyResources(this.dialPadLayout, "dialPadLayout");
            this.dialPadLayout.Controls.Add(this.dialButton, 0, 4);
            this.dialPadLayout.Controls.Add(this.disconnectButton, 2, 4);
            this.dialPadLayout.Controls.Add(this._dpPound, 2, 3);
            this.dialPadLayout.Controls.Add(this._dp0, 1, 3);
            this.dialPadLayout.Controls.Add(this._dpStar, 0, 3);
            this.dialPadLayout.Controls.Add(this._dp9, 2, 2);
            this.dialPadLayout.Controls.Add(this._dp8, 1, 2);
            this.dialPadLayout.Controls.Add(this._dp7, 0, 2);
            this.dialPadLayout.Controls.Add(this._dp6, 2, 1);
            this.dialPadLayout.Controls.Add(this._dp5, 1, 1);
            this.dialPadLayout.Controls.Add(this._dp4, 0, 1);
            this.dialPadLayout.Controls.Add(this._dp3, 2, 0);
            this.dialPadLayout.Controls.Add(this._dp2, 1, 0);
            this.dialPadLayout.Controls.Add(this._dp1, 0, 0);
            this.dialPadLayout.Controls.Add(this.clearButton, 1, 4);
            this.dialPadLayout.Name = "dialPadLayout";
            // 
            // dialButton
            // 
            this.dialButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dialButton, "dialButton");
            this.dialButton.CornerRadius = 0;
            this.dialButton.Name = "dialButton";
            this.dialButton.Renderer = glowRenderer;
            this.dialButton.UseBoldFont = true;
            this.dialButton.UseVisualStyleBackColor = false;
            this.dialButton.Click += new System.EventHandler(this.dialButton_Click);
            // 
            // disconnectButton
            // 
            this.disconnectButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.disconnectButton, "disconnectButton");
            this.disconnectButton.CornerRadius = 0;
            this.disconnectButton.Name = "disconnectButton";
            this.disconnectButton.Renderer = glowRenderer;
            this.disconnectButton.UseBoldFont = true;
            this.disconnectButton.UseVisualStyleBackColor = false;
            this.disconnectButton.Click += new System.EventHandler(this.disconnectButton_Click);
            // 
            // _dpPound
            // 
            this._dpPound.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dpPound, "_dpPound");
            this._dpPound.CornerRadius = 0;
            this._dpPound.Name = "_dpPound";
            this._dpPound.Renderer = glowRenderer;
            this._dpPound.UseBoldFont = true;
            this._dpPound.UseVisualStyleBackColor = false;
            this._dpPound.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp0
            // 
            this._dp0.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp0, "_dp0");
            this._dp0.CornerRadius = 0;
            this._dp0.Name = "_dp0";
            this._dp0.Renderer = glowRenderer;
            this._dp0.UseBoldFont = true;
            this._dp0.UseVisualStyleBackColor = false;
            this._dp0.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dpStar
            // 
            this._dpStar.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dpStar, "_dpStar");
            this._dpStar.CornerRadius = 0;
            this._dpStar.Name = "_dpStar";
            this._dpStar.Renderer = glowRenderer;
            this._dpStar.UseBoldFont = true;
            this._dpStar.UseVisualStyleBackColor = false;
            this._dpStar.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp9
            // 
            this._dp9.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp9, "_dp9");
            this._dp9.CornerRadius = 0;
            this._dp9.Name = "_dp9";
            this._dp9.Renderer = glowRenderer;
            this._dp9.UseBoldFont = true;
            this._dp9.UseVisualStyleBackColor = false;
            this._dp9.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp8
            // 
            this._dp8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp8, "_dp8");
            this._dp8.CornerRadius = 0;
            this._dp8.Name = "_dp8";
            this._dp8.Renderer = glowRenderer;
            this._dp8.UseBoldFont = true;
            this._dp8.UseVisualStyleBackColor = false;
            this._dp8.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp7
            // 
            this._dp7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp7, "_dp7");
            this._dp7.CornerRadius = 0;
            this._dp7.Name = "_dp7";
            this._dp7.Renderer = glowRenderer;
            this._dp7.UseBoldFont = true;
            this._dp7.UseVisualStyleBackColor = false;
            this._dp7.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp6
            // 
            this._dp6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp6, "_dp6");
            this._dp6.CornerRadius = 0;
            this._dp6.Name = "_dp6";
            this._dp6.Renderer = glowRenderer;
            this._dp6.UseBoldFont = true;
            this._dp6.UseVisualStyleBackColor = false;
            this._dp6.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp5
            // 
            this._dp5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp5, "_dp5");
            this._dp5.CornerRadius = 0;
            this._dp5.Name = "_dp5";
            this._dp5.Renderer = glowRenderer;
            this._dp5.UseBoldFont = true;
            this._dp5.UseVisualStyleBackColor = false;
            this._dp5.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp4
            // 
            this._dp4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp4, "_dp4");
            this._dp4.CornerRadius = 0;
            this._dp4.Name = "_dp4";
            this._dp4.Renderer = glowRenderer;
            this._dp4.UseBoldFont = true;
            this._dp4.UseVisualStyleBackColor = false;
            this._dp4.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp3
            // 
            this._dp3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp3, "_dp3");
            this._dp3.CornerRadius = 0;
            this._dp3.Name = "_dp3";
            this._dp3.Renderer = glowRenderer;
            this._dp3.UseBoldFont = true;
            this._dp3.UseVisualStyleBackColor = false;
            this._dp3.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp2
            // 
            this._dp2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp2, "_dp2");
            this._dp2.CornerRadius = 0;
            this._dp2.Name = "_dp2";
            this._dp2.Renderer = glowRenderer;
            this._dp2.UseBoldFont = true;
            this._dp2.UseVisualStyleBackColor = false;
            this._dp2.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // _dp1
            // 
            this._dp1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dp1, "_dp1");
            this._dp1.CornerRadius = 0;
            this._dp1.Name = "_dp1";
            this._dp1.Renderer = glowRenderer;
            this._dp1.UseBoldFont = true;
            this._dp1.UseVisualStyleBackColor = false;
            this._dp1.OnButtonPress += new PELMEDEX.ThinClient.Interactions.DialPadButton.OnButtonPressHandler(this.dialPadButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.clearButton, "clearButton");
            this.clearButton.CornerRadius = 0;
            this.clearButton.Name = "clearButton";
            this.clearButton.Renderer = glowRenderer;
            this.clearButton.UseBoldFont = false;
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // DialPadControl
            // 
            this.Controls.Add(this.dialPadLayout);
            this.Name = "DialPadControl";
            resources.ApplyResources(this, "$this");
            this.dialPadLayout.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#region Properties
        /// <summary>
        /// The DialPad service used by the control.
        /// </summary>
        public IDialPadService DialPadService
        {
            get
            {
                return _dialPadService;
            }
            set
            {
                // Unsubscribing from the old service first stops a replaced service from still
                // driving this control's button states. Removing with a new delegate works because
                // delegates compare equal by target and method.
                if (_dialPadService != null)
                {
                    _dialPadService.ActiveConnectionChanged -= new
                    EventHandler(HandleConnectionChanged);
                }

                _dialPadService = value;

                if (_dialPadService != null)
                {
                    _dialPadService.ActiveConnectionChanged += new
                    EventHandler(HandleConnectionChanged);
                    // Refreshes at once so the buttons match the new service's current
                    // ActiveConnection. Assigning null skips this, so the buttons keep their last
                    // state.
                    HandleUpdateDisplay();
                }
            }
        }

        /// <summary>
        /// Shows all buttons when true.
        /// </summary>
        public bool Dialable
        {
            get
            {
                return this.dialable;
            }
            set
            {
                this.dialable = value;
                // Ignores the service. Setting false while a connection is active disables the
                // digits until the next HandleUpdateDisplay runs.
                this.EnableButtons(this.dialable);
                this.dialButton.Visible = this.dialable;
                this.disconnectButton.Visible = this.dialable;
                this.clearButton.Visible = this.dialable;
            }
        }
		#endregion
		#region Events
        /// <summary>
        /// Raised when a digit is pushed.
        /// </summary>
        public event DialPadDigitEventHandler DigitPressed;

        /// <summary>
        /// Raised when the dial button is pressed.
        /// </summary>
        public event EventHandler DialPressed;

        /// <summary>
        /// Raised when the clear button is pressed.
        /// </summary>
        public event EventHandler ClearPressed;

        /// <summary>
        /// Raised when the disconnect button is pressed.
        /// </summary>
        public event EventHandler DisconnectPressed;

        /// <summary>
        /// Raised only from HandleUpdateDisplay, and only when a service is assigned.
        /// </summary>
        public event EventHandler UpdateDisplay;


        #region Event Raise Methods
        protected virtual void OnUpdateDisplay(EventArgs e)
        {
            if (UpdateDisplay != null)
            {
                UpdateDisplay(this, e);
            }
        }

        protected virtual void OnDigitPressed(DialPadDigitEventArgs e)
        {
            if (DigitPressed != null)
            {
                DigitPressed(this, e);
            }
        }

        protected virtual void OnDialPressed()
        {
            if (DialPressed != null)
            {
                DialPressed(this, EventArgs.Empty);
            }
        }

        protected virtual void OnClearPressed()
        {
            if (ClearPressed != null)
            {
                ClearPressed(this, EventArgs.Empty);
            }
        }

        protected virtual void OnDisconnectPressed()
        {
            if (DisconnectPressed != null)
            {
                DisconnectPressed(this, EventArgs.Empty);
            }
        }
        #endregion

        #endregion
		#region Private Methods
        private void HandleUpdateDisplay()
        {
            // When called from a thread other than the one owning the control's handle,
            // BeginInvoke queues this same method on the UI thread and returns without waiting.
            // The refresh then happens later, not before this call returns.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(HandleUpdateDisplay));
            }
            else
            {
                if (DialPadService == null)
                {
                    EnableButtons(this.Dialable);
                    return;
                }

                if (DialPadService != null)
                {
                    // Example: if connected, the digits are enabled whatever Dialable is, dial and
                    // clear are disabled, and disconnect is enabled. If not connected and Dialable
                    // is false, the digits are disabled, dial and clear are enabled, and
                    // disconnect is disabled, although the last three stay hidden by Dialable.
                    EnableButtons(this.DialPadService.ActiveConnection || this.Dialable);
                    this.dialButton.Enabled = !this._dialPadService.ActiveConnection;
                    this.clearButton.Enabled = !this._dialPadService.ActiveConnection;
                    this.disconnectButton.Enabled = this._dialPadService.ActiveConnection;
                    OnUpdateDisplay(EventArgs.Empty);
                }
            }


        }


        private void HandleConnectionChanged(object sender, EventArgs args)
        {
            HandleUpdateDisplay();
        }


        /// <summary>
        /// A true return from SendDigits means the service took the digits and no DigitPressed is
        /// raised. A false return or no service raises DigitPressed with the same string.
        /// </summary>
        void dialPadButton_Click(object sender, DialPadButton.DialButtonEventArgs e)
        {
            bool flag = false;
            if (DialPadService != null)
            {
                flag = DialPadService.SendDigits(e.Digit.ToCharArray());
            }
            if (!flag)
            {
                OnDigitPressed(new DialPadDigitEventArgs(e.Digit));
            }
        }
        private void dialButton_Click(object sender, EventArgs e)
        {
            OnDialPressed();
        }
        private void clearButton_Click(object sender, EventArgs e)
        {
            OnClearPressed();
        }
        /// <summary>
        /// The service is asked to disconnect before DisconnectPressed is raised, so listeners run
        /// after that request.
        /// </summary>
        private void disconnectButton_Click(object sender, EventArgs e)
        {
            if (DialPadService != null)
            {
                DialPadService.Disconnect();
            }
            OnDisconnectPressed();
        }

		
        /// <summary>
        /// Sets only the twelve digit and symbol buttons. The dial, clear and disconnect buttons
        /// are set separately by HandleUpdateDisplay and by the Dialable setter.
        /// </summary>
        private void EnableButtons(bool bEnable)
		{
			_dp0.Enabled = 
				_dp1.Enabled = 
				_dp2.Enabled =
				_dp3.Enabled = 
				_dp4.Enabled = 
				_dp5.Enabled = 
				_dp6.Enabled = 
				_dp7.Enabled = 
				_dp8.Enabled = 
				_dp9.Enabled = 
				_dp0.Enabled = 
				_dpPound.Enabled = 
				_dpStar.Enabled = bEnable;
		}

        /// <summary>
        /// The Enabled check keeps a key shortcut from dialing while the dial button is disabled,
        /// for example during an active connection. DialPressed is raised explicitly after Push.
        /// </summary>
        internal void SendDial()
        {
            if (dialButton.Enabled)
            {
                dialButton.Push();
                OnDialPressed();
            }
        }

        /// <summary>
        /// Mirrors SendDial: ClearPressed is raised only while the clear button is enabled, so it
        /// is suppressed during an active connection.
        /// </summary>
        internal void SendClear()
        {
            if (clearButton.Enabled)
            {
                clearButton.Push();
                OnClearPressed();
            }
        }

        /// <summary>
        /// Pressing Shift alone is ignored, so holding Shift before 3 or 8 does nothing until the
        /// digit key arrives. Letters follow the phone keypad groups: A–C go to 2, D–F to 3, P–S to
        /// 7 and W–Z to 9. Keys with no case, including Enter, are ignored.
        /// </summary>
        internal void SendKey(System.Windows.Forms.Keys keyCode)
        {
            if (keyCode != Keys.ShiftKey)
            {
                switch (keyCode)
                {
                    //mapping of common digits (intentionally not using Mnemonics)
                    case Keys.D0:
                    case Keys.NumPad0:
                        _dp0.Push();
                        break;

                    case Keys.D1:
                    case Keys.NumPad1:
                        _dp1.Push();
                        break;

                    case Keys.NumPad2:
                    case Keys.A:
                    case Keys.B:
                    case Keys.C:
                    case Keys.D2:
                        _dp2.Push();
                        break;

                    // Allow actual ascii #
                    case Keys.D3:
                        // The exact comparison with Keys.Shift means Shift+3 pushes pound,
                        // matching the '#' character on US layouts. Ctrl+Shift+3 falls through and
                        // pushes 3.
                        if (ModifierKeys == Keys.Shift)
                        {
                            _dpPound.Push();
                        }
                        else
                        {
                            _dp3.Push();
                        }
                        break;
                    case Keys.D:
                    case Keys.E:
                    case Keys.F:
                    case Keys.NumPad3:
                        _dp3.Push();
                        break;

                    case Keys.NumPad4:
                    case Keys.G:
                    case Keys.H:
                    case Keys.I:
                    case Keys.D4:
                        _dp4.Push();
                        break;

                    case Keys.NumPad5:
                    case Keys.J:
                    case Keys.K:
                    case Keys.L:
                    case Keys.D5:
                        _dp5.Push();
                        break;

                    case Keys.NumPad6:
                    case Keys.M:
                    case Keys.N:
                    case Keys.O:
                    case Keys.D6:
                        _dp6.Push();
                        break;

                    case Keys.NumPad7:
                    case Keys.P:
                    case Keys.Q:
                    case Keys.R:
                    case Keys.S:
                    case Keys.D7:
                        _dp7.Push();
                        break;

                    case Keys.D8:
                        // Same Shift rule as for 3: Shift+8 pushes star, matching '*' on US
                        // layouts, while 8 with no modifier pushes 8.
                        if (ModifierKeys == Keys.Shift)
                        {
                            _dpStar.Push();
                        }
                        else
                        {
                            _dp8.Push();
                        }
                        break;

                    case Keys.NumPad8:
                    case Keys.T:
                    case Keys.U:
                    case Keys.V:
                        _dp8.Push();
                        break;

                    case Keys.NumPad9:
                    case Keys.W:
                    case Keys.X:
                    case Keys.Y:
                    case Keys.Z:
                    case Keys.D9:
                        _dp9.Push();
                        break;

                    // The numeric keypad's multiply key is the only other star key. No keypad key
                    // maps to pound.
                    case Keys.Multiply:
                        _dpStar.Push();
                        break;
                }
            }
        }

        #endregion
	}

    /// <summary>
    /// Event arguments for the DigitPressed event.
    /// </summary>
    public class DialPadDigitEventArgs : EventArgs
    {
        #region Fields
        /// <summary>
        /// Holds the string taken from DialPadButton's Digit unchanged, so it may hold more than
        /// one character if the button's digit does.
        /// </summary>
        private string digit;
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="digit">The digit pressed.</param>
        public DialPadDigitEventArgs(string digit)
        {
            this.digit = digit;
        }

        #endregion
        #region Methods

        /// <summary>
        /// The digit pressed.
        /// </summary>
        public string Digit
        {
            get
            {
                return digit;
            }
        }

        #endregion
    }
}
