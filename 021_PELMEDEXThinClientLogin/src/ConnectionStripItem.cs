/*
 * Shows the state of the connection manager as a status strip label and opens a connect or
 * reconnect dialog when clicked. The label subscribes to both the basic and the extended
 * connection events in its constructor and removes both subscriptions on an explicit dispose.
 * Every event goes to UpdateDisplay, which marshals to the strip's UI thread. It then picks one of
 * four displays from ConnManager's current state, not from the event that fired. The RightToLeft
 * handler keeps the etched border and the extra padding together on the trailing side.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Login
{
	/// <summary>
	/// Add's a connection information control to a status strip.
	/// </summary>
	public sealed class ConnectionStripItem : ToolStripStatusLabel, IConnManagerCallback, IConnManangerCallbackExtended
    {
        /// <summary>
        /// Pixels of padding on the side that carries the etched border, so the text stays clear of
        /// the line.
        /// </summary>
        private const Int32 EXTRA_PADDING = 10;
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
        public ConnectionStripItem()
        {
            BorderStyle = Border3DStyle.Etched;
            BorderSides = ToolStripStatusLabelBorderSides.Right;
            Padding = new Padding(0, 0, EXTRA_PADDING, 0);
            RightToLeftChanged += new EventHandler(ConnectionStripItemRightToLeftChanged);

			AutoSize = true;
			AutoToolTip = false;
			ConnManager.Subscribe(this);
			ConnManager.SubscribeExtendedEvents(this);

			// When the connection is already up, no display is set here, so the label stays empty
			// until one of the callbacks runs UpdateDisplay.
			if(!ConnManager.Up)
			{
				UpdateDisplay();	// Display connection was lost reason
			}
		}

        private void ConnectionStripItemRightToLeftChanged(object sender, EventArgs e)
        {
            // Mirrors the layout for right-to-left: with RightToLeft.Yes the border moves to the
            // left and the padding becomes (10,0,0,0); otherwise it goes back to the right side.
            BorderSides = RightToLeft == RightToLeft.Yes ?
                BorderSides = ToolStripStatusLabelBorderSides.Left :
                BorderSides = ToolStripStatusLabelBorderSides.Right;

            Padding = RightToLeft == RightToLeft.Yes ?
                new Padding(EXTRA_PADDING, 0, 0, 0) :
                new Padding(0, 0, EXTRA_PADDING, 0);
        }

		#endregion

		#region Override methods

		protected override void Dispose(bool disposing)
		{
			// The two subscriptions made in the constructor are removed only on an explicit
			// Dispose, not on the finalizer path.
			if(disposing)
			{
				ConnManager.Unsubscribe(this);
				ConnManager.UnsubscribeExtendedEvents(this);
			}

			base.Dispose(disposing);
		}

		protected override void OnClick(EventArgs e)
		{
			// The dialog is chosen before the base class raises Click.
			InitiateDialog();
			base.OnClick (e);
		}
		#endregion

		#region Private methods

		private void InitiateDialog()
		{
			// When called off the strip's thread, the method reposts itself there, and the
			// reposted call repeats all the checks.
			if( Parent != null && Parent.InvokeRequired )
			{
				Parent.BeginInvoke( new MethodInvoker( InitiateDialog ) );
				return;
			}
			if( ConnManager.Up )
			{
				return;										// nothing to do; connection established
			}
			if( ConnManager.ConnectionInProgress )
			{
				return;										// nothing to do; connection in progress
			}
			// A session that is still valid but not up can be resumed, so the reconnect dialog
			// opens; with no valid session a fresh connect dialog opens instead.
			if( ConnManager.Valid )						// reconnect possible
			{
				ReconnectDialog.CreateCommonInstance();
				return;
			}
			ConnectDialog.CreateCommonInstance();
		}
		#endregion
		#region Helper methods

		/// <summary>
		/// Updates the connection display
		/// </summary>
		private void UpdateDisplay()
		{
            if(this.Parent != null && Parent.InvokeRequired)
            {
                Parent.BeginInvoke(new MethodInvoker(UpdateDisplay));
                return;
            }

			// Order matters: a connection in progress wins over everything, then a missing
			// session, then a dropped one; the up display is shown only when none of these apply.
			if(ConnManager.ConnectionInProgress)
			{
				SetConnectionInProgressDisplay();
			}
			else if(!ConnManager.Valid)
			{
				SetNoSessionDisplay();
			}
			else if(!ConnManager.Up)
			{
				SetConnectionDownDisplay();
			}
			else
			{
				SetConnectionUpDisplay();
			}
		}

		private void SetConnectionInProgressDisplay()
		{
			// Clears the tooltip and icon so nothing from the previous state remains while
			// connecting.
			Text = Localization.LoadString("CONNECTING");
			ToolTipText = string.Empty;

			Image = null;

			TraceTopics.ThinClient.note("ConnectionPanel.UpdateDisplay Connection in Progress");
		}

		private void SetNoSessionDisplay()
		{
			// Not Connection
			Text = string.Format(Localization.LoadString("NOT_CONNECTED"), string.Empty);
            // The same localized format serves both: the label gets it with an empty argument, the
            // tooltip with the down-state reason.
            ToolTipText = string.Format(Localization.LoadString("NOT_CONNECTED"), 
                ConnManager.DownStateReason);
            Image = Resources.Misc.ServerError16.ToBitmap();

			TraceTopics.ThinClient.note("ConnectionPanel.UpdateDisplay No valid session");
		}

		private void SetConnectionDownDisplay()
		{
			// Null fields become empty strings so the format gets four non-null arguments: user,
			// current server, selected session manager name and reason.
			string strUser = string.Empty;
			string strReason = string.Empty;
			string strCurrentServer = string.Empty;
			string strSelectedServer = string.Empty;
			if( null != ConnManager.Connection.UserId )
			{
				strUser = ConnManager.Connection.UserId;
			}
			if( null != ConnManager.Connection.ICServer )
			{
				strCurrentServer = ConnManager.Connection.ICServer ;
			}
			if( null != ConnManager.Connection.SessionManagerName )
			{
				strSelectedServer = ConnManager.Connection.SessionManagerName ;
			}
			if( null != ConnManager.DownStateReason )
			{
				strReason = ConnManager.DownStateReason;
			}

			// Connected BUT DOWN
			ToolTipText = string.Format( Localization.LoadString("CONNECTED_BUT_DOWN"), strUser, strCurrentServer, strSelectedServer, strReason );
			Image = Resources.Misc.ServerError16.ToBitmap();
			Text = Localization.LoadString("CONNECTION_LOST");
			TraceTopics.ThinClient.note("ConnectionPanel.UpdateDisplay connection is Down {}", ToolTipText );

		}

		private void SetConnectionUpDisplay()
		{
			string strUser = string.Empty;
			string strCurrentServer = string.Empty;
			string strSelectedServer = string.Empty;

			if( null != ConnManager.Connection.UserId )
			{
				strUser = ConnManager.Connection.UserId;
			}
			if( null != ConnManager.Connection.ICServer )
			{
				strCurrentServer = ConnManager.Connection.ICServer ;
			}
			if( null != ConnManager.Connection.SessionManagerName )
			{
				strSelectedServer = ConnManager.Connection.SessionManagerName ;
			}

			ToolTipText = string.Format(Localization.LoadString("CONNECTED"), strUser, strCurrentServer, strSelectedServer ) ;
			// The label shows only the current server; the user and session manager appear in the
			// tooltip.
			Text = strCurrentServer;
			// A lock icon marks an encrypted connection, and a plain server icon marks an
			// unencrypted one.
			Image = ConnManager.EncryptedConnection ? 
                Resources.Misc.LockIcon16.ToBitmap() : Resources.Misc.ServerIcon16.ToBitmap();
			TraceTopics.ThinClient.note("ConnectionPanel.UpdateDisplay connection is Up {}", ToolTipText );
		}

		#endregion

        #region IConnManagerCallback Members

        /// <summary>
        /// Every connection event only redraws, because UpdateDisplay reads the full state itself.
        /// </summary>
        public void NewConn()
        {
            UpdateDisplay();
        }

        public void ConnKilled()
        {
            UpdateDisplay();
        }

        public void ConnDown()
        {
            UpdateDisplay();
        }

        public void ConnUp()
        {
            UpdateDisplay();
        }

        #endregion

        #region IConnManagerCallbackExtended Members

        public void StartEndConnection()
        {
            UpdateDisplay();
        }

        public void EndNewConnection()
        {
            UpdateDisplay();
        }

        public void EndEndConnection()
        {
            UpdateDisplay();
        }

        public void StartNewConnection()
        {
            UpdateDisplay();
        }
        #endregion        
    }
}
