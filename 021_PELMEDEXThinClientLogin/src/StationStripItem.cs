/*
 * Shows the current workstation, or the remote number when one is set, as a status strip label
 * with a tooltip describing both. It subscribes to connection events and station-change events in
 * its constructor. Each event that redraws goes through UpdateDisplay on the strip's UI thread.
 * Clicking opens the change-station dialog only while the connection is up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Login
{
    public sealed class StationStripItem : ToolStripStatusLabel, IConnManagerCallback, IConnManagerStationChanged
	{
        private const Int32 EXTRA_PADDING = 11;
		#region Constructor
        public StationStripItem()
		{
            BorderStyle = Border3DStyle.Etched;
            BorderSides = ToolStripStatusLabelBorderSides.Right;
            Padding = new Padding(0, 0, EXTRA_PADDING, 0);
            RightToLeftChanged += new EventHandler(StationStripItemRightToLeftChanged);

            AutoSize = true;
            AutoToolTip = false;
            TextAlign = ContentAlignment.MiddleLeft;
            DisplayStyle = ToolStripItemDisplayStyle.Text;

            ConnManager.Subscribe(this);
			ConnManager.SubscribeStationChangedEvent(this);

			if(!ConnManager.Up)
			{
				UpdateDisplay();	// Display connection was lost reason
			}
		}

        void StationStripItemRightToLeftChanged(object sender, EventArgs e)
        {
            BorderSides = RightToLeft == RightToLeft.Yes ?
                BorderSides = ToolStripStatusLabelBorderSides.Left :
                BorderSides = ToolStripStatusLabelBorderSides.Right;

            Padding = RightToLeft == RightToLeft.Yes ?
                new Padding(EXTRA_PADDING, 0, 0, 0) :
                new Padding(0, 0, EXTRA_PADDING, 0);
        }
		#endregion
		#region Override methods
		protected override void Dispose( bool disposing )
		{
			// Both subscriptions are removed on every Dispose call, whether or not disposing is
			// true.
			ConnManager.Unsubscribe(this);
			ConnManager.UnsubscribeStationChangedEvent(this);
            base.Dispose(disposing);
		}

		protected override void OnClick(EventArgs e)
		{
			InitiateDialog();
			base.OnClick (e);
		}
		#endregion
		#region Private methods
		private void InitiateDialog()
		{
			if( Parent != null && Parent.InvokeRequired )
			{
				Parent.BeginInvoke( new MethodInvoker( InitiateDialog ) );
				return;
			}
			if( ConnManager.Up )
			{
				ChangeStationDialog.CreateCommonInstance();
			}
		}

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

			string	strHoverText = string.Empty;
			string	strRemote = string.Empty;
			string	strTitle = string.Empty;
			string	strWorkstation = string.Empty;

			// Without a valid session the title stays empty, and the workstation tooltip is shown
			// with an empty name.
			if(ConnManager.Valid)
			{
				strWorkstation = ConnManager.Connection.Workstation;

				if( !string.IsNullOrEmpty( ConnManager.Connection.RemoteNumber ) )
				{
                    // A remote number takes the label in place of the workstation name.
                    strRemote = strTitle = ConnManager.Connection.RemoteNumber;
				}
				else
				{
					strTitle = strWorkstation;
				}

				// Example: workstation WS1 with remote 555 gives title 555 and the combined
				// tooltip. A remote number alone gives the number tooltip. A workstation alone
				// falls through to the workstation tooltip below.
				if( strWorkstation.Length > 0 && strRemote.Length > 0 )
				{
					strHoverText = string.Format( Localization.LoadString("WORKSTATION_AND_NUMBER_TOOLTIP"), strWorkstation,strRemote );
				}
				else if( strRemote.Length > 0 )
				{
					strHoverText = string.Format(Localization.LoadString("REMOTENUMBER_TOOLTIP"), strRemote );
				}
			}
			if( strHoverText.Length == 0 )
			{
				strHoverText = string.Format(Localization.LoadString("WORKSTATION_TOOLTIP"), strWorkstation );
			}
			Text			= strTitle;
			ToolTipText		= strHoverText;
		}

		#endregion		
        #region IConnManagerCallback Members

        public void NewConn()
        {
            UpdateDisplay();
        }

        public void ConnKilled()
        {
            UpdateDisplay();
        }

        /// <summary>
        /// No redraw on a dropped connection, so the label keeps the station it showed last until
        /// ConnUp or another event refreshes it.
        /// </summary>
        public void ConnDown()
        {
        }

        public void ConnUp()
        {
            UpdateDisplay();
        }
		#endregion
		
        #region IConnManagerStationChanged Members

		public void StationChanged()
		{
            UpdateDisplay();
		}

		#endregion	

	}
}
