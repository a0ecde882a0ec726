/*
 * Shows a topmost tool window for picking the wrap-up code of one interaction, with a progress bar
 * that closes the window when it fills. A static cache keyed by interaction lets ShowCommonForm
 * reuse a live form, and Dispose removes the entry again. While open, the form closes when the
 * session connection drops or its interaction is removed, and refreshes its fields when the
 * interaction is updated. Field values come from a cached survey wrap-up entry when one exists,
 * otherwise from watched interaction attributes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using System.Collections.Specialized;

using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Interactions
{
	public class WrapupCodeForm : System.Windows.Forms.Form
	{
		#region Fields

		#region Static fields

		/// <summary>
		/// Maps each Interaction to its form; all reads and writes take the dictionary's SyncRoot
		/// lock, including the removal done from Dispose.
		/// </summary>
		private static ListDictionary _dictCommonForms = new ListDictionary();

		#endregion Static fields

		#region Instance fields

		private System.Windows.Forms.Button _btOk;
		private System.Windows.Forms.ProgressBar _pbCountdown;
		private System.Windows.Forms.Label _lbName;
		private System.Windows.Forms.Label _lbNumber;
		private System.Windows.Forms.Label _lbWorkgroup;
		private System.Windows.Forms.Label _lbInteractionId;
		private System.Windows.Forms.TextBox _textInteractionId;
		private System.Windows.Forms.TextBox _textName;
		private System.Windows.Forms.TextBox _textNumber;
		private System.Windows.Forms.TextBox _textWorkgroup;
		private System.Windows.Forms.ComboBox _cbCode;
		private System.Windows.Forms.Label _lbCode;
		private System.ComponentModel.Container components;
		private System.Timers.Timer _timer;

		private Interaction _intc;
		private WorkgroupDetails _wgd;
		private WrapupCodeControlManager _wuccm;

		#endregion Instance fields

		#endregion Fields

		#region Static methods

		#region Form creation
		public static WrapupCodeForm ShowCommonForm(
			Interaction intc, 
			WorkgroupDetails wgd, 
			string scopedQueueName)
		{
			return ShowCommonForm(intc, wgd, scopedQueueName, false);
		}
		
		/// <summary>
		/// Finds or builds the form for intc, records it in the cache and shows it. When modal,
		/// ShowDialog blocks until the form closes, then Dispose runs RemoveForm, which takes the
		/// same lock again; Monitor locks are re-entrant on one thread, so this does not deadlock.
		/// Both paths return null.
		/// </summary>
		public static WrapupCodeForm ShowCommonForm(
			Interaction intc,
			WorkgroupDetails wgd,
			string scopedQueueName,
			bool showModal)
		{
			lock( _dictCommonForms.SyncRoot )
			{
				WrapupCodeForm WUCF = null;
				
				if( _dictCommonForms.Contains( intc ) )
				{
					WUCF = _dictCommonForms[ intc ] as WrapupCodeForm;
				}
	
				// A missing or already disposed entry is replaced by a new form for the same
				// interaction.
				if( WUCF == null || WUCF.IsDisposed )
				{
					WUCF = new WrapupCodeForm( intc, wgd, scopedQueueName );
				}
	
				_dictCommonForms[ intc ] = WUCF;
	
				if (showModal)
				{
					WUCF.ShowDialog();
					WUCF.Dispose();
				}
				else
				{
					WUCF.Show();
					WUCF.Activate();
	
					if (WUCF.WindowState == FormWindowState.Minimized)
					{
						WUCF.WindowState = FormWindowState.Normal;
					}
				}
			}
			
			return null;
		}
		#endregion

		#region Form Removal
		
		private static void RemoveForm(WrapupCodeForm form, Interaction intc)
		{
			lock (_dictCommonForms.SyncRoot)
			{
				TraceTopics.Interactions.note("WrapupCodeForm.RemoveForm from form cache form:{}, intc:{}", form, intc);
				_dictCommonForms.Remove(intc);
			}
		}
		
		#endregion

		#endregion Static methods
		
		#region Constructors and destructors

		private WrapupCodeForm(Interaction intc, WorkgroupDetails wgd, string scopedQueueName)
		{
			InitializeComponent();

			_intc = intc;
			_wgd = wgd;
			
			// Every subscription made here is removed in Dispose, and each handler returns early
			// once the form is disposed.
			ConnManager.IceLibSession.ConnectionStateChanged += new EventHandler<PELMEDEX.IceLib.Connection.ConnectionStateChangedEventArgs>(IceLibSession_ConnectionStateChanged);
			MonitoredQueuesEvents.Instance.OnInteractionRemoved +=	new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionRemoved);
			MonitoredQueuesEvents.Instance.OnUpdatedInboundInteraction += new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnUpdatedInteraction);
			MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction += new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnUpdatedInteraction);

			// The control manager fills and tracks the code combo box; it gets the interaction and
			// scoped queue name before the form loads.
			_wuccm = new WrapupCodeControlManager( _cbCode);
			_wuccm.SetOnce = false;
			_wuccm.SetInteractionAndQueue( _intc, scopedQueueName );
			
			TraceTopics.Interactions.note( "WrapupCodeForm.WrapupCodeForm"
				+ " setting countdown to {} intc:{}",
				_wgd.WrapUpClientTimeout,
				_intc ); 

			// The timer ticks every 1000 ms and the bar's Step is 1. So a WrapUpClientTimeout of
			// 30 fills the bar after 30 ticks, about 30 seconds, counting from 0.
			_pbCountdown.Maximum = _wgd.WrapUpClientTimeout;
			
			// start the rundown that will close the form
			_timer.Start();
		}

		/// <summary>
		/// Fills the fields on first load; until the handle exists, OnUpdatedInteraction skips
		/// display refreshes.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			_wuccm.Interaction = _intc;

			UpdateDisplay();
		}
		
		/// <summary>
		/// Stops the countdown, unsubscribes each constructor handler and drops the cache entry.
		/// Removing with a new delegate works because delegates compare equal when target and
		/// method match. A modeless form reaches this when it is closed, a modal one through the
		/// explicit Dispose in ShowCommonForm.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timer.Stop();
				ConnManager.IceLibSession.ConnectionStateChanged -= new EventHandler<PELMEDEX.IceLib.Connection.ConnectionStateChangedEventArgs>(IceLibSession_ConnectionStateChanged);
				MonitoredQueuesEvents.Instance.OnInteractionRemoved -=	new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionRemoved);
				MonitoredQueuesEvents.Instance.OnUpdatedInboundInteraction -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnUpdatedInteraction);
				MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnUpdatedInteraction);
				RemoveForm(this, _intc);

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion Constructors and destructors

		#region Private methods

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WrapupCodeForm));
			this._btOk = new System.Windows.Forms.Button();
			this._pbCountdown = new System.Windows.Forms.ProgressBar();
			this._lbName = new System.Windows.Forms.Label();
			this._lbNumber = new System.Windows.Forms.Label();
			this._lbWorkgroup = new System.Windows.Forms.Label();
			this._lbInteractionId = new System.Windows.Forms.Label();
			this._textInteractionId = new System.Windows.Forms.TextBox();
			this._textName = new System.Windows.Forms.TextBox();
			this._textNumber = new System.Windows.Forms.TextBox();
			this._textWorkgroup = new System.Windows.Forms.TextBox();
			this._cbCode = new System.Windows.Forms.ComboBox();
			this._lbCode = new System.Windows.Forms.Label();
			this._timer = new System.Timers.Timer();
			((System.ComponentModel.ISupportInitialize)(this._timer)).BeginInit();
			this.SuspendLayout();
			// 
			// _btOk
			// 
			resources.ApplyResources(this._btOk, "_btOk");
			this._btOk.Name = "_btOk";
			this._btOk.Click += new System.EventHandler(this._btOk_Click);
			// 
			// _pbCountdown
			// 
			resources.ApplyResources(this._pbCountdown, "_pbCountdown");
			this._pbCountdown.Name = "_pbCountdown";
			this._pbCountdown.Step = 1;
			// 
			// _lbName
			// 
			resources.ApplyResources(this._lbName, "_lbName");
			this._lbName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbName.Name = "_lbName";
			// 
			// _lbNumber
			// 
			resources.ApplyResources(this._lbNumber, "_lbNumber");
			this._lbNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbNumber.Name = "_lbNumber";
			// 
			// _lbWorkgroup
			// 
			resources.ApplyResources(this._lbWorkgroup, "_lbWorkgroup");
			this._lbWorkgroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbWorkgroup.Name = "_lbWorkgroup";
			// 
			// _lbInteractionId
			// 
			resources.ApplyResources(this._lbInteractionId, "_lbInteractionId");
			this._lbInteractionId.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbInteractionId.Name = "_lbInteractionId";
			// 
			// _textInteractionId
			// 
			resources.ApplyResources(this._textInteractionId, "_textInteractionId");
			this._textInteractionId.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textInteractionId.Name = "_textInteractionId";
			this._textInteractionId.ReadOnly = true;
			this._textInteractionId.TabStop = false;
			// 
			// _textName
			// 
			resources.ApplyResources(this._textName, "_textName");
			this._textName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textName.Name = "_textName";
			this._textName.ReadOnly = true;
			this._textName.TabStop = false;
			// 
			// _textNumber
			// 
			resources.ApplyResources(this._textNumber, "_textNumber");
			this._textNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textNumber.Name = "_textNumber";
			this._textNumber.ReadOnly = true;
			this._textNumber.TabStop = false;
			// 
			// _textWorkgroup
			// 
			resources.ApplyResources(this._textWorkgroup, "_textWorkgroup");
			this._textWorkgroup.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textWorkgroup.Name = "_textWorkgroup";
			this._textWorkgroup.ReadOnly = true;
			this._textWorkgroup.TabStop = false;
			// 
			// _cbCode
			// 
			resources.ApplyResources(this._cbCode, "_cbCode");
			this._cbCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbCode.Name = "_cbCode";
			// 
			// _lbCode
			// 
			resources.ApplyResources(this._lbCode, "_lbCode");
			this._lbCode.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbCode.Name = "_lbCode";
			// 
			// _timer
			// 
			this._timer.Interval = 1000;
			this._timer.SynchronizingObject = this;
			this._timer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimerFired);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._lbCode);
			this.Controls.Add(this._textWorkgroup);
			this.Controls.Add(this._textNumber);
			this.Controls.Add(this._textName);
			this.Controls.Add(this._textInteractionId);
			this.Controls.Add(this._lbInteractionId);
			this.Controls.Add(this._lbWorkgroup);
			this.Controls.Add(this._lbNumber);
			this.Controls.Add(this._lbName);
			this.Controls.Add(this._cbCode);
			this.Controls.Add(this._pbCountdown);
			this.Controls.Add(this._btOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "WrapupCodeForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this._timer)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Closes the form once the connection manager reports the session is no longer up.
		/// </summary>
		private void IceLibSession_ConnectionStateChanged(object sender, PELMEDEX.IceLib.Connection.ConnectionStateChangedEventArgs e)
		{
			if (IsDisposed) return;

			if (!ConnManager.Up)
			{
				this.Close();
			}
		}
		
		private void OnInteractionRemoved(Interaction intc, EventArgs e)
		{
			if (IsDisposed) return;
			
			if (intc.Equals(_intc))
			{
				 TraceTopics.Interactions.note( "WrapupCodeForm.OnInteractionRemoved" + " closing {}", _intc );
				
				// BeginInvoke since this might come in on another thread
				// and we don't want the overhead of these p2p events
				// blocking a ICE Dispatch callback
				BeginInvoke( new MethodInvoker( Close ) );
			}
		}

		/// <summary>
		/// BeginInvoke needs a window handle, hence the IsHandleCreated check before posting the
		/// refresh.
		/// </summary>
		private void OnUpdatedInteraction(Interaction intc, EventArgs e)
		{
			if (IsDisposed) return;
			
			if( intc.Equals( _intc ) )
			{
				TraceTopics.Interactions.note( "WrapupCodeForm.OnUpdatedInteraction intc{}", _intc );
				
				if( _wuccm != null )
				{
					_wuccm.Interaction = _intc;
				}
				
				// only bother updating the display if we've actually loaded yet
				if( IsHandleCreated )
				{
					// BeginInvoke since this might come in on another thread
					// and we don't want the overhead of these p2p events
					// blocking a ICE Dispatch callback
					BeginInvoke( new MethodInvoker( UpdateDisplay ) );
				}
			}
		}
	
		#endregion Event handlers

		/// <summary>
		/// Fills name, number, workgroup and id, and sets the combo selection. OK becomes the
		/// accept button only when a wrap-up code already exists, so only then does Enter confirm.
		/// </summary>
		private void UpdateDisplay()
		{
			using( TraceTopics.Interactions.scope() )
			{
				// A survey wrap-up entry for this interaction takes priority. Its id text comes
				// from the interaction's ID, whereas the attribute path below uses Eic_CallId.
				lock( SurveyWrapupList.SyncRoot )
				{
					// If the interaction is still in the SurveyWrapupList then get the wrapup codes and data from 
					// there instead of a round trip to the server.

					if( SurveyWrapupList.Items.ContainsKey( _intc ) )
					{
						TraceTopics.Interactions.verbose("Interaction was found in the SurveyWrapupList.  Using cached display strings.");
						
						SurveyWrapupDetails WUCS = SurveyWrapupList.Items[ _intc ];
						
						_textName.Text = WUCS.RemoteName;
						_textNumber.Text = WUCS.RemoteID;
						_textWorkgroup.Text = WUCS.WorkgroupDisplayName;
						_textInteractionId.Text = _intc.ID.ToString();

						if( !string.IsNullOrEmpty( WUCS.WrapupCode ) )
						{
							AcceptButton = _btOk;
						}
						else
						{
							AcceptButton = null;
						}

						_wuccm.UpdateSelection( WUCS.WrapupCode );
						return;
					}
				}

				string RemoteName;
				ConnManager.Interactions.QueryWatchedAttribute( _intc, "Eic_RemoteName", out RemoteName );
				_textName.Text = RemoteName;

				string RemoteId;
				ConnManager.Interactions.QueryWatchedAttribute( _intc, "Eic_RemoteId", out RemoteId );
				_textNumber.Text = RemoteId;

				string AssignedWorkgroup;
				ConnManager.Interactions.QueryWatchedAttribute( _intc, "Eic_AssignedWorkgroup", out AssignedWorkgroup );
				_textWorkgroup.Text = AssignedWorkgroup;

				string CallId;
				ConnManager.Interactions.QueryWatchedAttribute( _intc, "Eic_CallId", out CallId );
				_textInteractionId.Text = CallId;

				string WrapupCode;
				ConnManager.Interactions.QueryWatchedAttribute( _intc, "Eic_WrapUpCode", out WrapupCode );
				// A null or empty code leaves the form without an accept button.
				if( !string.IsNullOrEmpty( WrapupCode ) )
				{
					AcceptButton = _btOk;
				}
				else
				{
					AcceptButton = null;
				}

				_wuccm.UpdateSelection( WrapupCode );
			}
		}

		#endregion Private methods

		#region Event handlers
		/// <summary>
		/// The timer's SynchronizingObject is the form, so this runs on the UI thread. When Value
		/// reaches Maximum the timer stops and the form closes without calling
		/// SaveSelectedWrapupCode.
		/// </summary>
		private void OnTimerFired( object sender, ElapsedEventArgs e )
		{
			if( IsDisposed )
			{
				return;
			}

			_pbCountdown.PerformStep();

			if( _pbCountdown.Value >= _pbCountdown.Maximum )
			{
				_timer.Stop();
				
				TraceTopics.Interactions.note( "Closing form, countdown exceeded" + " intc:{}", _intc );
				Close();
			}
		}

		/// <summary>
		/// Stops the countdown first so a tick cannot close the form during the save. A failed save
		/// is traced and swallowed, and the form closes either way.
		/// </summary>
		private void _btOk_Click( object sender, EventArgs e )
		{
			_timer.Stop();

			try
			{
				TraceTopics.Interactions.note( "Saving wrapup code selection" );
				_wuccm.SaveSelectedWrapupCode();
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "Error saving wrapup code selection, continuing" );
			}
				
			TraceTopics.Interactions.note( "Closing this WrapupCodeForm" );
			Close();
		}

		#endregion Event handlers
	}
}
