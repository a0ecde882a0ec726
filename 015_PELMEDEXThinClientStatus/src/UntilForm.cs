/*
 * A borderless, slightly transparent popup that sits beside an owning control and lets the user
 * confirm a status change, with extra details from an embedded details control. The constructor
 * finds the owner's form and hooks its move, visibility, activation and size events so that
 * PositionSelf keeps the popup below the control, or above it when the bottom would leave the
 * screen's working area. Callers push the chosen status through SetStatus, and UpdateEnabled
 * decides from the connection and the forward number whether OK is usable. OK sends an
 * asynchronous status update and closes the form, while Cancel records Canceled before closing;
 * Dispose removes each handler the constructor added.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Status
{
	using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;  // the session's state, not 039's
	internal class UntilForm : Form
    {

        /// <summary>
        /// Lets SetStatus requeue itself on the UI thread through BeginInvoke when it is called
        /// from another thread.
        /// </summary>
        private delegate void SetStatusDel(StatusMessageDetails statusDetails);
        private bool _bCanceled;

        /// <summary>
        /// Starts true, and PositionSelf only ever clears it, switching the popup to above the
        /// control.
        /// </summary>
        private bool _bUnderOwner = true;

        /// <summary>
        /// The status last accepted by SetStatus. While it is null, UpdateEnabled disables OK and
        /// an OK click returns without closing.
        /// </summary>
        private StatusMessageDetails _statusdescCurrent;
        private Control _controlOwner;


        public UntilForm(Control owner)
        {
            InitializeComponent();

            _controlOwner = owner;
            // FindForm returns null when the control is not on a form, and then no owner events
            // are hooked, so OwnerMoved never runs.
            Owner = _controlOwner.FindForm();
            if (Owner != null)
            {
                Owner.Move += OwnerMoved;
                Owner.VisibleChanged += OwnerMoved;
                Owner.Activated += OwnerMoved;
                Owner.SizeChanged += OwnerMoved;
            }

            // Set ourselves into position.
            PositionSelf(true, false);

            // Removed again in Dispose; otherwise the session's event would keep a reference to
            // this form.
            ConnManager.IceLibSession.ConnectionStateChanged += OnConnectionStateChanged;
            // With no status chosen yet, this call only disables OK.
            if (ConnManager.IceLibSession.ConnectionState == ConnectionState.Up)
                UpdateEnabled();
        }

        #region Cleanup

        // Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                ConnManager.IceLibSession.ConnectionStateChanged -= OnConnectionStateChanged;

                if (Owner != null)
                {
                    Owner.Move -= OwnerMoved;
                    Owner.VisibleChanged -= OwnerMoved;
                    Owner.Activated -= OwnerMoved;
                    Owner.SizeChanged -= OwnerMoved;
                }

                if ( components != null )
				{
					components.Dispose();
				}
			}

            base.Dispose(disposing);
		}

        #endregion


        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
        }


        #region Form layout

        private Button        _btCancel;
        private Button        _btOK;

        private Panel         _panelBorder;

        private StatusDetailsControl _statusdetails;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UntilForm));
            this._btCancel = new System.Windows.Forms.Button();
            this._btOK = new System.Windows.Forms.Button();
            this._panelBorder = new System.Windows.Forms.Panel();
            this._statusdetails = new PELMEDEX.ThinClient.Status.StatusDetailsControl();
            this._panelBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.Click += new System.EventHandler(this._btCancel_Click);
            // 
            // _btOK
            // 
            resources.ApplyResources(this._btOK, "_btOK");
            this._btOK.Name = "_btOK";
            this._btOK.Click += new System.EventHandler(this._btOK_Click);
            // 
            // _panelBorder
            // 
            this._panelBorder.BorderStyle = BorderStyle.FixedSingle;
            this._panelBorder.Controls.Add(this._statusdetails);
            this._panelBorder.Controls.Add(this._btCancel);
            this._panelBorder.Controls.Add(this._btOK);
            resources.ApplyResources(this._panelBorder, "_panelBorder");
            this._panelBorder.Name = "_panelBorder";
            // 
            // _statusdetails
            // 
            resources.ApplyResources(this._statusdetails, "_statusdetails");
            this._statusdetails.Name = "_statusdetails";
            this._statusdetails.UserID = null;
            this._statusdetails.DetailsChanged += new System.EventHandler(this.OnDetailsChanged);
            // 
            // UntilForm
            // 
            this.AcceptButton = this._btOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._btCancel;
            this.Controls.Add(this._panelBorder);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UntilForm";
            this.Opacity = 0.95;
            this.ShowInTaskbar = false;
            this._panelBorder.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


        #region Form logic

        /// <summary>
        /// bDetermineSide re-checks whether the popup fits below the control, and bShow also
        /// matches visibility to the owner form.
        /// </summary>
        private void PositionSelf(bool bDetermineSide, bool bShow)
        {
            if (IsDisposed || Disposing) return;
            if (bDetermineSide)
            {
                // First, see if we'd be off-screen if we attempted to show under the control.
                // If we weren't determining the side, we'd want to use the same side as before.
                // If we were, then we want to see if we can go under the control.
                Point ptTL = new Point(0, _controlOwner.Height);
                ptTL = _controlOwner.PointToScreen(ptTL);

                // If the current window would go off-bounds, then just show it above the window instead (should always work--if the main window
                // runs off-screen, you're screwed anyway).
                Point ptBL = new Point(ptTL.X, ptTL.Y);
                // ptBL is where the popup's bottom edge would land. For example, a control bottom
                // at screen Y 700 with a Height of 120 gives 820, and a working area ending at 780
                // sends the popup above.
                ptBL.Offset(0, Height);

                // Are we off-screen when attempting to appear under the control?
                foreach (Screen s in Screen.AllScreens)
                {
                    Rectangle rcScreen = s.Bounds;
                    // Only the screen whose full bounds hold the top-left point is checked against
                    // its working area.
                    if (rcScreen.Contains(ptTL))
                    {
                        // Is this window going to be [entirely] off-screen if shown on this screen?
                        if (!s.WorkingArea.Contains(ptBL))
                        {
                            _bUnderOwner = false;
                            break;
                        }
                    }
                }
            }

            // Actually position it.
            Point ptToMove = new Point(-100, _bUnderOwner ? _controlOwner.Height : (-Height - 5));
            ptToMove = _controlOwner.PointToScreen(ptToMove);
            SetDesktopLocation(ptToMove.X, ptToMove.Y);

            if (bShow)
            {
                // Hidden while the owner form is hidden or minimized, so it is not left on screen
                // by itself.
                if (!Owner.Visible || (Owner.WindowState == FormWindowState.Minimized))
                    Visible = false;
                else
                    Visible = true;
            }
        }

        private void _btOK_Click(object sender, EventArgs e)
        {
            // With no connection or no status, nothing is sent and the dialog stays open.
            if (!ConnManager.Up || (_statusdescCurrent == null))
                return;

            try
            {
                var newStatus = new UserStatusUpdate(PeopleManager.GetInstance(ConnManager.IceLibSession));
                newStatus.StatusMessageDetails = _statusdescCurrent;
                // The details control adds its fields after the status message is set on the
                // update.
                _statusdetails.FillDetails(newStatus);
                TraceTopics.Status.status("Status.UntilForm setting status to {}", newStatus);
                // No completion callbacks are passed, so the catch below only sees exceptions
                // raised while starting the request.
                newStatus.UpdateRequestAsync(null, null);
            }
            catch (Exception ex)
            {
                // Can't connect?  Oh well, do nothing (no real big deal--just clicked OK to change status), but still close
                // the dialog.
                TraceTopics.Status.warning("Error received trying to update the user's status--nothing updated, but still closing the dialog: {}", ex.Message);
            }
            finally
            {
                Close();
            }
        }

        private void _btCancel_Click(object sender, EventArgs e)
        {
            // Set before Close so that callers reading Canceled after the dialog ends see true;
            // the OK path leaves it false.
            _bCanceled = true;
            Close();
        }



        public bool Canceled
        {
            get { return _bCanceled; }
        }




        private void OwnerMoved(object sender, EventArgs e)
        {
            PositionSelf(true, true);
        }

        public void UpdateEnabled()
        {
            if (_statusdescCurrent != null)
            {
                // Forward statuses also need a non-empty forward number before OK can be used.
                if (_statusdescCurrent.IsForwardStatus)
                    _btOK.Enabled = ConnManager.Up && (_statusdetails.ForwardNumber.Length > 0);
                else
                    _btOK.Enabled = ConnManager.Up;
            }
            else
                _btOK.Enabled = false;
        }

        public void SetDateTime(UserStatus status)
        {
            _statusdetails.SetDetails(status, null);
        }
        public void SetStatus(StatusMessageDetails statusDetails)
        {
            if (InvokeRequired)
                BeginInvoke(new SetStatusDel(SetStatus), statusDetails);
            else
            {
                // Null statuses, a down connection, or the status already shown are ignored, so
                // the details control is not reset by repeated calls.
                if ((statusDetails != null) && ConnManager.Up
                    && (statusDetails != _statusdescCurrent))
                {
                    _statusdescCurrent = statusDetails;
                    _statusdetails.SetDetails(_statusdescCurrent, null);

                    UpdateEnabled();
                }
            }
        }

        #endregion

        #region Event handlers

        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            UpdateEnabled();
        }

        /// <summary>
        /// Raised when the user edits the details, such as the forward number, so that OK follows
        /// the edits.
        /// </summary>
        private void OnDetailsChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }
        #endregion
    }
}
