namespace PELMEDEX.SIPSoftStation.Desktop
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Threading;
	using System.Windows.Forms;

	using global::PELMEDEX.Interop.Windows;
	using global::PELMEDEX.SIPSoftStation.Provision;
	using global::PELMEDEX.Client.Common.UI;

	/// <summary>
	/// Borderless toast that slides up above the taskbar while configuration loads. Start blocks
	/// the caller until the form has loaded, and Stop closes the form from any thread.
	/// </summary>
	public class LoadConfigurationDialog : Form, IProgressCallback
	{
		private ManualResetEvent _Event;
		private bool _LoadSuccessful;
		private System.ComponentModel.IContainer components;
		private WaitLoader _WaitLoader;
		private Label _LabelPrompt;

		public bool LoadSuccessful
		{
			get
			{
				return _LoadSuccessful;
			}
			set
			{
				_LoadSuccessful = value;
			}
		}

		public LoadConfigurationDialog()
		{
			InitializeComponent();
			_LoadSuccessful = false;
			// Starts unsignalled, so Start waits until OnLoad has positioned and shown the window.
			_Event = new ManualResetEvent(false);
		}

		protected override void OnPaintBackground(PaintEventArgs e) {
			base.OnPaintBackground (e);
		}

		//
		// Override the on paint event and paint a nice 3D border.
		//
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			//
			// The background of InformationToastForm will be black so we need to color this one
			// we will use a nice toast color.

			using (LinearGradientBrush lgb = new LinearGradientBrush(ClientRectangle, Color.Yellow, Color.LightYellow, LinearGradientMode.Vertical))
			{
				//
				// Fill the rectangle with our Linear gradient brush colors 
				e.Graphics.FillRectangle(lgb, ClientRectangle);
			}

			ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Raised);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Greys out Close in the system menu so the toast can only be dismissed through Stop.
			DisableCloseBox();

			APPBARDATA BarData = new APPBARDATA();
			BarData.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(APPBARDATA));
			_WaitLoader.Visible = true;
			Win32.SHAppBarMessage(ABMsg.ABM_GETTASKBARPOS, ref BarData);
			Location = DetermineLocation(BarData);

			//
			// Animate the window as it show up, and as it fades away again
			Win32.AnimateWindow(this.Handle, 1000, AnimateWindowFlags.AW_SLIDE + AnimateWindowFlags.AW_ACTIVATE + AnimateWindowFlags.AW_VER_NEGATIVE);
			// Set after the 1000 ms slide-in finishes, which releases any thread blocked in Start.
			_Event.Set();
		}

		private Point DetermineLocation(APPBARDATA appBarData)
		{
			// The working area leaves out the taskbar on whichever edge it sits, so the form's
			// bottom corner meets the taskbar or the screen edge.
			Rectangle workArea = Screen.PrimaryScreen.WorkingArea;
			int x = workArea.Right - (this.Width + 8);
			
			if (RightToLeft == RightToLeft.Yes)
			{
				x = workArea.Left + 8;
			}

			return new Point(x, workArea.Bottom - this.Height);
		}

		private void DisableCloseBox()
		{
			//Get the hMenu.
			IntPtr hMenu = Win32.GetSystemMenu(this.Handle, false);
			// Value of the MF_GRAYED and MF_DISABLED flags combined.
			uint MFS_GRAYED = 0x00000003;

			Win32.EnableMenuItem(hMenu, SysCommands.SC_CLOSE, MFS_GRAYED);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);

			//
			// Animate the window as it show up, and as it fades away again
			// We should really only animate the window if we got the focus in the first place.
			Win32.AnimateWindow(this.Handle, 1000, AnimateWindowFlags.AW_HIDE + AnimateWindowFlags.AW_BLEND);
		}

		#region IProgressCallback Members

		public void Start()
		{
			// Blocks until OnLoad has signalled. Calling it on the UI thread before the form loads
			// would block forever.
			_Event.WaitOne();
		}

		public void Stop()
		{
			//
			// Make sure that the correct thread calls into this method 
			if (InvokeRequired)
			{
				// Close must run on the thread that owns the form, so calls from other threads are
				// marshalled back and wait for it.
				Invoke(new MethodInvoker(Stop));
				return;
			}
			
			Close();
		}
		
		public void SetProgress(int progress)
		{

		}

		public void SetRange(int lower, int upper)
		{

		}

		public void SetProgressText(string strText)
		{
		}

		#endregion

		#region Component Designer

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadConfigurationDialog));
			this._WaitLoader = new PELMEDEX.Client.Common.UI.WaitLoader();
			this._LabelPrompt = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _WaitLoader
			// 
			this._WaitLoader.AnimationInterval = 100;
			this._WaitLoader.BackColor = System.Drawing.Color.Transparent;
			this._WaitLoader.CircleColor = System.Drawing.Color.Blue;
			resources.ApplyResources(this._WaitLoader, "_WaitLoader");
			this._WaitLoader.Name = "_WaitLoader";
			// 
			// _LabelPrompt
			// 
			this._LabelPrompt.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this._LabelPrompt, "_LabelPrompt");
			this._LabelPrompt.Name = "_LabelPrompt";
			// 
			// LoadConfigurationDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._LabelPrompt);
			this.Controls.Add(this._WaitLoader);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoadConfigurationDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
