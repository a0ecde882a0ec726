/*
 * Provides a user control where the user adds details to a chosen status: an optional until-date,
 * an optional until-time typed directly or picked from a half-hour list, a note and a forward
 * number. The two SetDetails overloads load it from outside, moving onto the UI thread first. The
 * first overload switches which fields are enabled for a StatusMessageDetails, and the second
 * copies the values of an existing UserStatus into the fields. Every edit runs ControlChanged,
 * which matches the pickers to their check boxes and raises DetailsChanged. FillDetails then
 * copies the ticked values and the trimmed text back into a UserStatusUpdate.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;


namespace PELMEDEX.ThinClient.Status
{
	/// <summary>
	/// Summary description for StatusDetailsControl.
	/// </summary>
	public class StatusDetailsControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Wraps a time so the combo box shows it as a short time string while SelectedItem still
		/// carries the full DateTime.
		/// </summary>
		class TimeValue
		{
			private DateTime _time;
			public TimeValue(DateTime time)
			{
				_time = time;
			}

			public DateTime Time { get { return _time; } }

			public override string ToString()
			{
				return _time.ToShortTimeString();
			}

			public override int GetHashCode()
			{
				return _time.GetHashCode();
			}
		}

		/// <summary>
		/// Private member variables.
		/// </summary>
		private System.Windows.Forms.Label _labelExtraText;
		private System.Windows.Forms.TextBox _textExtraText;
	
		private System.Windows.Forms.Label _labelForward; // Used for ForwardStatus
		private System.Windows.Forms.TextBox _textForward; // Used for ForwardStatus
		private System.Windows.Forms.DateTimePicker _time;
		private System.Windows.Forms.DateTimePicker _date;
		private System.Windows.Forms.ComboBox _cbTime;
		private System.Windows.Forms.CheckBox _checkTime;
		private System.Windows.Forms.CheckBox _checkDate;
		private Panel panel2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private string _strUserID;
		private StatusMessageDetails _statusDetailsCurrent;

		private delegate void SetDetailsDel(StatusMessageDetails messageDetails, UserStatusPreviousInfo previousInfo);
		private delegate void SetDetailsFromStatusDel(UserStatus status, UserStatusPreviousInfo previousInfo);

		public StatusDetailsControl()
		{
            using (ScopeTrace scope = TraceTopics.Status.scope("StatusDetailsControl"))
            {
			InitializeComponent();

			DateTime now = DateTime.Now;
			_date.Value = now;
			// Blocking earlier dates keeps the user from picking a past until-date;
			// SetDetails(UserStatus) lowers this bound when a stored date is older.
			_date.MinDate = now;

			// Set time to closest hour after current time
			now = now.Add(new TimeSpan(0, 60 - now.Minute, 0));
			// For example 10:20:15 gets 40 minutes added and becomes 11:00:15, and 10:00 gets 60
			// and becomes 11:00; seconds are left as they were.
			_time.Value = now;
			_time.CustomFormat = DateTimeFormatInfo.CurrentInfo.ShortTimePattern;

            DateTime defaultTime = DateTime.Now;
            DateTime startDateTime = new DateTime( defaultTime.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 0, 0 );
            // Offers 24 half-hour slots on today's date starting at 08:00; slot i is 8:00 plus
            // 30*i minutes, so the last one, i = 23, is 19:30.
            for (int i = 0; i < 24; ++i)
            {
                DateTime timeSlot = startDateTime;                
                TimeValue tv = new TimeValue(timeSlot.AddMinutes(30 * i));
                _cbTime.Items.Add(tv);
            }
            }

		}

		protected override void
		Dispose(bool disposing)
		{
			if (disposing)
			{
				TraceTopics.Status.note("StatusDetailsControl Dispose");
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void
		InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( StatusDetailsControl ) );
            this._labelExtraText = new System.Windows.Forms.Label();
            this._textExtraText = new System.Windows.Forms.TextBox();
            this._labelForward = new System.Windows.Forms.Label();
            this._textForward = new System.Windows.Forms.TextBox();
            this._time = new System.Windows.Forms.DateTimePicker();
            this._date = new System.Windows.Forms.DateTimePicker();
            this._cbTime = new System.Windows.Forms.ComboBox();
            this._checkTime = new System.Windows.Forms.CheckBox();
            this._checkDate = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _labelExtraText
            // 
            resources.ApplyResources( this._labelExtraText, "_labelExtraText" );
            this._labelExtraText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelExtraText.Name = "_labelExtraText";
            // 
            // _textExtraText
            // 
            resources.ApplyResources( this._textExtraText, "_textExtraText" );
            this._textExtraText.Name = "_textExtraText";
            this._textExtraText.TextChanged += new System.EventHandler( this.ControlChanged );
            // 
            // _labelForward
            // 
            resources.ApplyResources( this._labelForward, "_labelForward" );
            this._labelForward.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelForward.Name = "_labelForward";
            // 
            // _textForward
            // 
            resources.ApplyResources( this._textForward, "_textForward" );
            this._textForward.Name = "_textForward";
            this._textForward.TextChanged += new System.EventHandler( this.ControlChanged );
            // 
            // _time
            // 
            resources.ApplyResources( this._time, "_time" );
            this._time.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._time.Name = "_time";
            this._time.ShowUpDown = true;
            this._time.Value = new System.DateTime( 2004, 2, 6, 11, 31, 49, 70 );
            this._time.ValueChanged += new System.EventHandler( this.ControlChanged );
            // 
            // _date
            // 
            resources.ApplyResources( this._date, "_date" );
            this._date.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._date.Name = "_date";
            this._date.Value = new System.DateTime( 2004, 12, 31, 0, 0, 0, 0 );
            this._date.ValueChanged += new System.EventHandler( this.ControlChanged );
            // 
            // _cbTime
            // 
            resources.ApplyResources( this._cbTime, "_cbTime" );
            this._cbTime.DropDownWidth = 75;
            this._cbTime.Name = "_cbTime";
            this._cbTime.SelectedValueChanged += new System.EventHandler( this._cbTime_SelectedValueChanged );
            // 
            // _checkTime
            // 
            resources.ApplyResources( this._checkTime, "_checkTime" );
            this._checkTime.Name = "_checkTime";
            this._checkTime.CheckedChanged += new System.EventHandler( this.ControlChanged );
            // 
            // _checkDate
            // 
            resources.ApplyResources( this._checkDate, "_checkDate" );
            this._checkDate.Name = "_checkDate";
            this._checkDate.CheckedChanged += new System.EventHandler( this.ControlChanged );
            // 
            // panel2
            // 
            resources.ApplyResources( this.panel2, "panel2" );
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Name = "panel2";
            // 
            // StatusDetailsControl
            // 
            this.Controls.Add( this._time );
            this.Controls.Add( this._textForward );
            this.Controls.Add( this._labelExtraText );
            this.Controls.Add( this._textExtraText );
            this.Controls.Add( this._labelForward );
            this.Controls.Add( this._date );
            this.Controls.Add( this.panel2 );
            this.Controls.Add( this._cbTime );
            this.Controls.Add( this._checkTime );
            this.Controls.Add( this._checkDate );
            this.Name = "StatusDetailsControl";
            resources.ApplyResources( this, "$this" );
            this.ResumeLayout( false );
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Picking a slot only copies it into the time picker; that change then runs ControlChanged
		/// through the picker's ValueChanged handler.
		/// </summary>
		private void _cbTime_SelectedValueChanged(object sender, System.EventArgs e)
		{
			TimeValue v = _cbTime.SelectedItem as TimeValue;
			if (v != null)
			{
				_time.Value = v.Time; 
			}
		}

		/// <summary>
		/// Shared handler for every edit in the control. A DetailsChanged subscriber that throws is
		/// traced instead of letting the exception escape into the WinForms event.
		/// </summary>
		private void ControlChanged(object sender, System.EventArgs e)
		{
			UpdateEnabled();
			try
			{
				if (DetailsChanged != null)
				{
					DetailsChanged(this, EventArgs.Empty);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Status.exception(ex, "StatusDetailsControl DetailsChanged event");
			}
		}

		public event EventHandler DetailsChanged;

		/// <summary>
		/// The date picker is usable only while its check box is ticked, and the time combo and
		/// time picker only while the time box is ticked.
		/// </summary>
		public void UpdateEnabled()
		{
			_date.Enabled = _checkDate.Checked;
			_cbTime.Enabled = _time.Enabled = _checkTime.Checked;
		}

		public string UserID
		{
			get
			{
				return _strUserID;
			}

			// Write-once: null or empty values are ignored, and once a non-empty ID is held, later
			// assignments leave it as it is.
			set
			{
				if ( value == null ||
					 value.Length == 0 )
				{
					return;
				}

				if ( _strUserID == null ||
					 _strUserID.Length == 0 )
				{
					_strUserID = value;
				}
			}
		}
		
		public void SetDetails(StatusMessageDetails messageDetails, UserStatusPreviousInfo previousInfo)
		{
			// Called off the UI thread, the call is queued with BeginInvoke and returns at once,
			// before any field changes.
			if (InvokeRequired)
			{
				SetDetailsDel del = new SetDetailsDel(SetDetails);
				BeginInvoke(del, new object[] {messageDetails, previousInfo});
				return;
			}
			
			if (messageDetails != null)
			{
				try
				{
					// The fields are reset only when a different message Id arrives, so repeating
					// the current Id keeps the user's ticks and text.
					if ( _statusDetailsCurrent == null ||
						 _statusDetailsCurrent.Id != messageDetails.Id )
					{
						TraceTopics.Status.note("StatusDetailsControl SetDetails new StatusMessageDetails userid:{} key{}", _strUserID, messageDetails.Id);
						
						_statusDetailsCurrent = messageDetails;
					
						// Each option is enabled only when the message allows it and is also
						// valid, and both check boxes start cleared for the new message.
						_checkDate.Enabled = _statusDetailsCurrent.CanHaveDate && _statusDetailsCurrent.IsValid;
						_checkDate.Checked = false;
						_checkTime.Enabled = _statusDetailsCurrent.CanHaveTime && _statusDetailsCurrent.IsValid;
						_checkTime.Checked = false;
						
						_labelForward.Enabled = _textForward.Enabled = _statusDetailsCurrent.IsForwardStatus && _statusDetailsCurrent.IsValid;
					
						_labelExtraText.Enabled = _textExtraText.Enabled = _statusDetailsCurrent.IsValid;
						
						// Notes and forward number are restored from previousInfo; without it,
						// both boxes are emptied.
						if (previousInfo != null)
						{
							_textExtraText.Text = previousInfo.Notes;
							_textForward.Text = previousInfo.ForwardNumber;
						}
						else
						{
							_textExtraText.Text = string.Empty;
							_textForward.Text = string.Empty;
						}
						
					}
				
				}
				catch(Exception ex)
				{
					TraceTopics.Status.warning("Unexpected error updating status message details -- ignoring, non-fatal: {}", ex.Message);
				}
			}
			else
			{
				// A null message disables every field and forgets the current one, so the next
				// non-null message always passes the new-Id check.
				_checkDate.Enabled = false;
				_checkDate.Checked = false;
				_checkTime.Enabled = false;
				_checkTime.Checked = false;
				_labelForward.Enabled = _textForward.Enabled = false;
				_statusDetailsCurrent = null;
			
				_labelExtraText.Enabled = _textExtraText.Enabled = false;
			}
				
		}

		public void SetDetails(UserStatus status, UserStatusPreviousInfo previousInfo)
		{
			if (InvokeRequired)
			{
				SetDetailsFromStatusDel del = new SetDetailsFromStatusDel(SetDetails);
				BeginInvoke(del, new object[] {status, previousInfo});
				return;
			}

			// Nothing is loaded while status is null or ConnManager.Up is false.
			if (status != null && ConnManager.Up)
			{
				try
				{
					if (status.UntilDate != null)
					{
						// Setting a DateTimePicker Value below MinDate throws, so an older stored
						// date first lowers the minimum.
						if (status.UntilDate.Value < _date.MinDate)
							_date.MinDate = status.UntilDate.Value;

						_date.Value = status.UntilDate.Value;
						// Changing a box's state raises ControlChanged, which enables the matching
						// picker and raises DetailsChanged.
						_checkDate.Checked = true;
					}
					else
					{
						_checkDate.Checked = false;
					}

					if (status.UntilTime != null)
					{
						_time.Value = status.UntilTime.Value;
						_checkTime.Checked = true;
					}
					else
					{
						_checkTime.Checked = false;
					}

					// previousInfo, when given, takes precedence over the status for both the note
					// and the forward number.
					if (previousInfo != null)
					{
						_textExtraText.Text = previousInfo.Notes;
					}
					else
					{
						_textExtraText.Text = status.Notes;
					}
					
					if (previousInfo != null)
					{
						_textForward.Text = previousInfo.ForwardNumber;
					}
					else
						_textForward.Text = status.ForwardNumber;
					
                    
				}
				catch (Exception ex)
				{
					TraceTopics.Status.warning("Unexpected error occurred in SetDetails - non-fatal, continuing: {}", ex.Message);
				}
			}
		}

		public void FillDetails(UserStatusUpdate status)
		{
			try
			{
				// An unticked date or time leaves that status field untouched rather than clearing
				// it.
				if (_checkDate.Checked)
				{
					status.UntilDate = _date.Value;
				}

				if (_checkTime.Checked)
				{
					status.UntilTime = _time.Value;
				}
			
				status.Notes = _textExtraText.Text.Trim();
				// The note is always written, possibly as an empty string, but a blank forward
				// number is not written at all.
				if (_textForward.Text.Trim().Length > 0)
				{
					status.ForwardNumber = _textForward.Text.Trim();
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Status.exception(ex);
			}
		}

		public string ForwardNumber
		{
			get
			{
				return _textForward.Text.Trim();
			}
		}
	}
}
