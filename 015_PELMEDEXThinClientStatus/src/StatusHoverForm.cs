/*
 * Shows one user's status in a borderless popup, kept off the taskbar, that holds a StatusSquare
 * next to a control. UpdatePositionForControl computes a screen point just below the control and
 * can pull it back inside the virtual screen. It then hands the point to UpdatePosition, which
 * moves the window through the Win32 API and shows it without taking focus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.IceLib.People;


namespace PELMEDEX.ThinClient.Status
{
	/// <summary>
	/// Summary description for StatusHoverForm.
	/// </summary>
	public class StatusHoverForm : System.Windows.Forms.Form
	{
		[DllImport("User32.dll")]
		private static extern void ShowWindow(IntPtr hWnd, int val);

		private const int SW_SHOWNOACTIVATE = 4;
				
		[DllImport("User32.dll")]
		private static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

		private const int HWND_TOPMOST = -1;
		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOMOVE = 0x0002;
		private const int SWP_NOACTIVATE = 0x0010;
		private const int SWP_NOZORDER = 0x0004;

		private System.ComponentModel.Container components = null;
		private StatusSquare _statusSquare;

		public StatusHoverForm()
		{
			InitializeComponent();
		}

		public void SetStatus(UserStatus si)
		{
	
			_statusSquare.UpdateDisplay(si);
		}

		public void UpdatePosition(Point p)
		{
			// SWP_NOSIZE makes the width and height arguments ignored and SWP_NOZORDER the
			// insert-after handle, so only the position changes, and the window is not activated.
			SetWindowPos(Handle, 0, p.X, p.Y, 0, 0, SWP_NOSIZE | SWP_NOACTIVATE | SWP_NOZORDER);

			// Showing through SW_SHOWNOACTIVATE instead of Show leaves focus with the window the
			// user is working in.
			if (!Visible)
				ShowWindow(Handle, SW_SHOWNOACTIVATE);
		}

		public void UpdatePositionForControl(Control control, bool keepOnScreen)
		{
			// The control must have a parent, since its Location is relative to it. The form is
			// right-aligned with the control and placed 2 pixels under it: a control at screen
			// (100, 50) sized 80 by 20 gives (100 + 80 - 192, 50 + 20 + 2) = (-12, 72) for the
			// 192-wide form.
			Point p = control.Parent.PointToScreen(control.Location);

			p.X += control.Width - Width;			
			p.Y += control.Height + 2;

			if (keepOnScreen)
			{
				Rectangle rect = SystemInformation.VirtualScreen;

				// Each axis is pushed back inside the virtual screen spanning all monitors; with
				// that screen's left edge at 0, an X of -12 becomes 0. The left and top checks
				// come first, so a form larger than the screen stays aligned to its left or top
				// edge.
				if (p.X < rect.Left)
				{
					p.X += rect.Left - p.X;
				}
				else if (p.X + Width > rect.Right)
				{
					p.X -= p.X + Width - rect.Right;
				}

				if (p.Y < rect.Top)
				{
					p.Y += rect.Top - p.Y;
				}
				else if (p.Y + Height > rect.Bottom)
				{
					p.Y -= p.Y + Height - rect.Bottom;
				}
			}

			UpdatePosition(p);
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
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
			this._statusSquare = new StatusSquare();
			this.SuspendLayout();
			// 
			// _statusSquare
			// 
			this._statusSquare.BackColor = System.Drawing.SystemColors.Info;
			this._statusSquare.Border = System.Windows.Forms.BorderStyle.FixedSingle;
			this._statusSquare.Location = new System.Drawing.Point(0, 0);
			this._statusSquare.Name = "_statusSquare";
			this._statusSquare.Size = new System.Drawing.Size(192, 88);
			this._statusSquare.TabIndex = 0;
			this._statusSquare.UserID = "";
			// 
			// StatusHoverForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(192, 88);
			this.Controls.Add(this._statusSquare);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "StatusHoverForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "StatusHoverForm";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
