/*
 * Shows one agent's time-off requests in a read-only grid and lets the agent add, edit, view,
 * remove, filter and export them. LoadTimeOffRequests queries the service for the current filter
 * window. It rebuilds the ID-to-request lookup and the grid rows, and pushes each request shown as
 * Submitted into the plug-in's publish cache. The toolbar and the right-click menu then act on the
 * current row through that lookup and a TORDialog. Status-change notifications from the publish
 * cache are stored in the static TORUpdated table, which the next load uses to colour approved or
 * denied states. Closing saves the column order and refills the cache with the Submitted requests
 * still in the lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;

using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Alerting;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Summary description for Timeoff Dialog.
	/// </summary>
	public class AgentTimeOffRequest : System.Windows.Forms.Form
	{
		// -------------------------------------------C O N S T A N T S---------------------------------------/
	    # region Constants

		// # define key & TOOLTIPTEXT member name mapping

		private Dictionary< int, string >				m_RequestState					= new Dictionary<int, string>();
		/// <summary>
		/// Map the integer request-state and request-type codes from the service to localized
		/// display text. The grid shows these strings and the code later compares against them, so
		/// ResetButtonState, the context menu and the colouring loop all decide by matching the
		/// same TimeOffRequestStrings values. A code missing from either map throws
		/// KeyNotFoundException during LoadTimeOffRequests, which ends that load with only the rows
		/// added so far.
		/// </summary>
		private Dictionary< int, string >				m_RequestType					= new Dictionary< int, string >();

		#endregion

		// -------------------------------------------E N U M S-----------------------------------------------/
		# region Enums

        // Defines column name
		public enum ColumnNames : byte
		{
			/// <summary>
			/// Each value is the position of the matching column in the Columns.AddRange call of
			/// InitializeComponent. So State addresses the Status column and StopPeriod addresses
			/// the StopDate column. Reordering the designer columns requires changing these values.
			/// TorID must stay last because several loops stop at Columns.Count - 1 to leave it
			/// out.
			/// </summary>
			Type					= 0,
			Length					= 1,
			StartPeriod				= 2,
			StopPeriod				= 3,
			State					= 4,
			Description				= 5,
			TorID					= 6,
		}

		#endregion

		// -------------------------------------------M E M B E R  V A R S----------------------------------/
		# region Members

		// Context menu on the grid

		private ContextMenuStrip							m_dataGridContextMenuStrip			= new ContextMenuStrip();

		/// <summary>
		/// Keyed by strTimeOffRequestID, the same text stored in each row's TorID cell, so handlers
		/// can go from the current row back to the full request object. It is rebuilt on every
		/// load; a duplicate ID from the service makes Add throw and stops the load.
		/// </summary>
		private Dictionary< string , CTimeOffRequest >		m_TimeOffLookUp						= new Dictionary< string, CTimeOffRequest>();

		// Reference to publish data cache status changed callback
		private PublishDateCache.TimeOffRequestStatusChanged		m_TimeOffRequestStatusChanged;

		// # defaults for Filter Parameters
		private DateTime												m_filterStartDate					= DateTime.Now.AddMonths(-6);
		/// <summary>
		/// Together with the start date, the default window runs six months either side of the
		/// moment the form is constructed. btFilter_Click replaces both dates, and
		/// LoadTimeOffRequests converts them to UTC for the query.
		/// </summary>
		private DateTime												m_filterStopDate					= DateTime.Now.AddMonths(6);
		/// <summary>
		/// The type and state filter values are passed unchanged to the query and to
		/// AgentTORFilterDialog, which hands back replacements for them.
		/// </summary>
		private int														m_filterrequestTypeCount			= 0x0f;
		private int														m_filterrequestStateCount			= 0x483;

        // # default for getting shift start time
        private DateTime                                                m_StartDateTime                     = DateTime.Now;
        /// <summary>
        /// Length in minutes given to new requests by btAddRow_Click. This 480 and the construction
        /// time in m_StartDateTime are used only until AgentTimeOffRequest_Load or btAddRow_Click
        /// fetches the shift values for tomorrow.
        /// </summary>
        private Int32                                                   m_AgentMinimumPaidTime              = 480;

		#endregion

		// -------------------------------------------S T A T I C --------------------------------------------/
		# region Static member functions/variables

		// TOR updated captured in this hashtable
		private static Hashtable										sm_TorsUpdated						= null;

		#endregion
			
		// -------------------------------------------P R O P E R T I E S--------------------------------------/
		# region Properties

		public static Hashtable												TORUpdated
		{
			// The table is static, so every instance of this form shares it. Each constructor
			// replaces it with an empty table, TimeOffRequestStatusChanged replaces it with the
			// table from the publish cache, and a load that finds rows clears it after colouring.
			get
			{
				return sm_TorsUpdated;
			}
			set
			{
				sm_TorsUpdated = value;
			}
		}

		#endregion

		// --------------------------------------------C O N S T R U C T O R------------------------------------/
		# region Constructor

		public AgentTimeOffRequest()
		{
			// Everything runs inside one try, so an exception at any step skips all later steps,
			// including the event hookups, the cache subscription and the code-to-text maps.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.AgentTimeOffRequest()" ) )
			{
				try
				{
					//
					// Required for Windows Form Designer support
					//
					InitializeComponent();

                    // ********************************** SET Column Widths

                    dataGridView1.Columns[(int)ColumnNames.Type].FillWeight = 50.0f;
                    // FillWeight values are relative because the grid uses
                    // AutoSizeColumnsMode.Fill: the start column at 100 gets twice the width of
                    // the type column at 50. TorID is given no weight here.
                    dataGridView1.Columns[(int)ColumnNames.Length].FillWeight = 65.0f;
                    dataGridView1.Columns[(int)ColumnNames.State].FillWeight = 50.0f;
                    dataGridView1.Columns[(int)ColumnNames.StartPeriod].FillWeight = 100.0f;
                    dataGridView1.Columns[(int)ColumnNames.StopPeriod].FillWeight = 100.0f;
                    dataGridView1.Columns[(int)ColumnNames.Description].FillWeight = 75.0f;

                    //********************************** END SET COLUMN WIDTHS

					dataGridView1.EnableHeadersVisualStyles			= false;

					// 
					// Set the Column Header properties
					// 

					System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle	= dataGridView1.ColumnHeadersDefaultCellStyle;
					columnHeaderStyle.ForeColor								= Color.Black;
					columnHeaderStyle .Font 								= new Font(dataGridView1.Font, FontStyle.Regular );
					dataGridView1.EditMode									= DataGridViewEditMode.EditOnEnter;

					dataGridView1.ShowEditingIcon							= false;


					//*************************************************************************
					// Load the User settings for the Column ordering
					//*************************************************************************

					string[] arrColumnsOrder;
					PELMEDEX.ThinClient.Desktop.ProfileManager.GetValues( OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                                                      OptimizerConfigurationConstants.Persist_TOR_GridDisplayIndex, out 
																	  arrColumnsOrder );

					// The stored array holds one DisplayIndex per column except the last, in the
					// order OnClosing writes it. If it holds fewer than Columns.Count - 1 entries,
					// indexing past its end throws and the constructor's remaining steps are
					// skipped.
					if ( arrColumnsOrder != null &&
						 arrColumnsOrder.Length > 0 )
					{
						for ( int i = 0; i < ( dataGridView1.Columns.Count - 1 ); ++ i )
						{
							dataGridView1.Columns[ i ].DisplayIndex			= Convert.ToInt32( arrColumnsOrder[ i ] );
						}
					}

					// ************************************************************************/
					// Hook up events
					// ************************************************************************/

					dataGridView1.CellDoubleClick							+=	new DataGridViewCellEventHandler( dataGridView1_CellDoubleClick );						
					dataGridView1.CellClick									+=	new DataGridViewCellEventHandler( dataGridView1_CellClick );
					dataGridView1.RowHeaderMouseClick						+=	new DataGridViewCellMouseEventHandler( dataGridView1_RowHeaderMouseClick );
					// The SortCompare handler lets the start and stop columns sort as dates when
					// LoadTimeOffRequests calls Sort.
					dataGridView1.SortCompare								+=	new DataGridViewSortCompareEventHandler( dataGridView1_SortCompare );
					dataGridView1.CellMouseUp								+=	new DataGridViewCellMouseEventHandler( dataGridView1_CellMouseUp );
					dataGridView1.DataError									+=	new DataGridViewDataErrorEventHandler( dataGridView1_DataError );

					//*************************************************************************
					// Hook up for TOR status changed
					//*************************************************************************
					m_TimeOffRequestStatusChanged							= new PublishDateCache.TimeOffRequestStatusChanged( TimeOffRequestStatusChanged );
					
					// Reset here so highlights recorded for an earlier instance of the form do not
					// carry into this one.
					sm_TorsUpdated											= new Hashtable();
					
					OptimizerPlugIn.PublishCache.TORStatusChanged			+= m_TimeOffRequestStatusChanged;

					// *** create the hash tables for the lookups
					// *** enum.ToString() for data
					// *** Language specific Messages for show
					// *** TRANSLATORS: Rename enum State <enum_State.ToString()> to <Translated enum_State> -enum names
					m_RequestState.Add( TimeOffRequestState.Denied		, TimeOffRequestStrings.TORDenied );
					m_RequestState.Add( TimeOffRequestState.Pending		, TimeOffRequestStrings.TORPending );
					m_RequestState.Add( TimeOffRequestState.Approved	, TimeOffRequestStrings.TORApproved );
					m_RequestState.Add( TimeOffRequestState.Submitted	, TimeOffRequestStrings.TORSubmitted );

					// *** TRANSLATORS: Rename enum Type <enum_type.ToString()> to <Translated enum_type> -enum names
					m_RequestType.Add( TimeOffRequestType.FullDay		, TimeOffRequestStrings.TORTypeFullDay );
					m_RequestType.Add( TimeOffRequestType.Normal		, TimeOffRequestStrings.TORTypePartialDay );

					// Load up the initial selected filters and set the filter status text and label
					filterStatus.Text										= TimeOffRequestStrings.TORGridFilterDefaultText  +
																			  string.Format( TimeOffRequestStrings.TORFilterStartDateText, m_filterStartDate.ToShortDateString() ) +
																			  string.Format( TimeOffRequestStrings.TORFilterEndDateText, m_filterStopDate.ToShortDateString() ) +
																			  TimeOffRequestStrings.TORDefaultFilterStateTypes;

				
				}
				catch( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.AgentTimeOffRequest(): unexpected failure" );
				}
			}
		}

		#endregion

		// --------------------------------------M E T H O D S--------------------------------------------/
		# region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Detach from the publish cache before disposing so that no later status notification
			// reaches this form.
			if ( disposing )
			{
				OptimizerPlugIn.PublishCache.TORStatusChanged		-= m_TimeOffRequestStatusChanged;
			}
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Event when the Dialog is closed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing( CancelEventArgs e )
		{
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.OnClosing" ) )
			{
				try
				{
					// Only the first Columns.Count - 1 columns are saved, leaving out TorID; the
					// constructor reads the array back in the same index order.
					string[] arrDisplayIndex										= new string[ dataGridView1.Columns.Count - 1 ];
					for ( int i = 0;  i < ( dataGridView1.ColumnCount - 1 ); ++ i )
					{
						arrDisplayIndex[ i ]								= dataGridView1.Columns[ i ].DisplayIndex.ToString();
					}
					PELMEDEX.ThinClient.Desktop.ProfileManager.SetValues( OptimizerConfigurationConstants.OptimizerSettingNameSpace,
                                                                      OptimizerConfigurationConstants.Persist_TOR_GridDisplayIndex, arrDisplayIndex );

					// The cache is emptied and refilled from m_TimeOffLookUp. Afterwards it holds
					// only the requests from the last load whose state is Submitted. Rows deleted
					// with btRemoveRow_Click are already gone from the lookup.
					OptimizerPlugIn.ClearTORCache();
					foreach( CTimeOffRequest tor in m_TimeOffLookUp.Values )
					{
						if ( tor.nRequestState == TimeOffRequestState.Submitted )
							OptimizerPlugIn.InsertTORintoCache( tor );
					}

					OptimizerMenu.CreateNewTORForm = true;
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.OnClosing: unexpected failure" );
				}
			}
			// Called outside the try so the base Closing event still fires when saving settings or
			// refreshing the cache fails.
			base.OnClosing( e );
		}
	
		/// <summary>
		/// Event when the data grid handler has encountered a DataError of some kind
		/// Swallow the exception and return gracefully
		/// </summary>
		/// <param name="o"></param>
		/// <param name="e"></param>
		private void dataGridView1_DataError( object o, DataGridViewDataErrorEventArgs e )
		{
			string errorString = string.Format( "AgentTimeOffRequest.dataGridView1_DataError: Error captured in Column =  {0}, Row =  {1}", e.ColumnIndex, e.RowIndex );
			errorString = string.Intern( errorString );
			TraceTopics.InteractionOptimizer.note( errorString );

			TraceTopics.InteractionOptimizer.exception( e.Exception, "AgentTimeOffRequest.dataGridView1_DataError: unexpected failure" );
			// Setting Cancel stops the grid operation that raised the error. ThrowException is
			// left at its default false, so nothing is rethrown after logging.
			e.Cancel										= true;
		}

		/// <summary>
		/// Event when the Timeoff Request button from Optimizer Menu is selected
		/// </summary>
		public void LoadTimeOffRequests()
		{
			// Replaces the grid with the requests the service returns for the current filter
			// window, then sorts, styles and selects the rows. It runs from
			// AgentTimeOffRequest_Load and again after the filter dialog is accepted.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.LoadTimeOffRequests" ) )
			{
				try
				{

					CTimeOffRequestArray timeOffArray			= new CTimeOffRequestArray();
					long lServiceResult							= 0; 

					// Get the time off requests
					DateTime dtSearchStartTime					= m_filterStartDate;
					DateTime dtSerachEndTime					= m_filterStopDate;

					TraceTopics.InteractionOptimizer.note( "AgentTimeOffRequest.LoadTimeOffRequests: Querying time off request for Agent ID '{}', SearchStartTimeUTC '{}', SearchStopTimeUTC '{}'",
																				OptimizerPlugIn.OptimizerAgentID,
																				dtSearchStartTime,
																				dtSerachEndTime );
					// Query the TOR
					try
					{
						// The local filter dates are converted to UTC for the service. If the call
						// throws, the method returns before the lookup and the grid are cleared,
						// so the previous rows stay on screen.
						OptimizerPlugIn.OptimizerTrans.QueryTimeOffRequestsForDateRangeForAgent( OptimizerPlugIn.OptimizerAgentID,
																								dtSearchStartTime.ToUniversalTime(),
																								dtSerachEndTime.ToUniversalTime(),
																								m_filterrequestTypeCount,
																								m_filterrequestStateCount,
																								ref timeOffArray,
																								ref lServiceResult
																							   );
					}
					catch( Exception ex )
					{
						TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.LoadTimeOffRequests: Exception occured while fetching the TOR data" );
						return;
					}

					// Clearing happens only after a successful query. From here on the lookup and
					// the grid are rebuilt together, so each row's TorID cell has a matching
					// lookup entry.
					m_TimeOffLookUp.Clear();

					//Clear the table before a bind
					dataGridView1.Rows.Clear();

					// Control usage: special case to identify the latest added row and color/tooltip the row header only
                    Dictionary<string, DateTime> torcollection	= new Dictionary<string, DateTime>();

					foreach ( CTimeOffRequest TimeOff in timeOffArray )
					{
						// Add to the lookup
						m_TimeOffLookUp.Add( TimeOff.strTimeOffRequestID, TimeOff );
						// The submission times collected here are scanned after the loop to find
						// the single most recently submitted request, whose row header is then
						// highlighted.
						torcollection.Add( TimeOff.strTimeOffRequestID, TimeOff.dtSubmittedDateTimeUTC );

						// Cell order follows ColumnNames. Length arrives in minutes and is shown
						// as hours and minutes by building a DateTime for today: 90 minutes gives
						// hour 1 and minute 30, shown as "01 : 30", and 480 gives "08 : 00". A
						// length of 1440 minutes or more produces an hour of 24 or above, which
						// the DateTime constructor rejects, ending the load.
						dataGridView1.Rows.Add( new object[] { 
																 m_RequestType[ ( int )TimeOff.nRequestType ],
														         new DateTime( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, ( int )TimeOff.nLength / 60, ( int )TimeOff.nLength % 60, 0 ).ToString( @"HH : mm" ),
                                                                 TimeOff.dtStartDateTimeUTC.ToLocalTime().ToString(),
                                                                 TimeOff.dtEndDateTimeUTC.ToLocalTime().ToString(),
																 m_RequestState[ ( int )TimeOff.nRequestState ],
																 TimeOff.strDescription,
																 TimeOff.strTimeOffRequestID
															   });
						
						// # format time off display to date and time from start and end
						// # Build the new display
                        string timePattern = OptimizerPlugIn.GetDateAndShortTimePattern();
                        // The start and stop cells first get the default local ToString() text;
                        // here they are overwritten with the plug-in's date and short-time
                        // pattern.
                        dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.StartPeriod].Value    = TimeOff.dtStartDateTimeUTC.ToLocalTime().ToString(timePattern);
						dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.StopPeriod].Value		= TimeOff.dtEndDateTimeUTC.ToLocalTime().ToString(timePattern);

						// Full-day requests show dates only. The check compares the displayed
						// localized type text, not the numeric type code.
						if ( dataGridView1.Rows[ dataGridView1.Rows.Count - 1 ].Cells[ ( int )ColumnNames.Type ].Value.ToString() == TimeOffRequestStrings.TORTypeFullDay )
						{
							dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.StartPeriod].Value     = TimeOff.dtStartDateTimeUTC.ToLocalTime().ToShortDateString();
							dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.StopPeriod].Value      = TimeOff.dtEndDateTimeUTC.ToLocalTime().ToShortDateString();
						}
						//Set a default tool tip with the text
						dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.Type].ToolTipText			= dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.Type].Value.ToString();

                        // # Length is shown in Hrs
                        dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[(int)ColumnNames.Length].ToolTipText = Convert.ToDateTime(dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[(int)ColumnNames.Length].Value).ToString(@"HH : mm");
                        // Tooltips copy the cell text after the full-day override, so they match
                        // what the cells finally show. A null description makes Value.ToString()
                        // throw, which ends the load through the outer catch.
                        dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.StartPeriod].ToolTipText	= dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.StartPeriod].Value.ToString();
						dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.StopPeriod].ToolTipText	= dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.StopPeriod].Value.ToString();
						dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.State].ToolTipText			= dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.State].Value.ToString();
						dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.Description].ToolTipText	= dataGridView1.Rows[dataGridView1.Rows.Count-1].Cells[ ( int )ColumnNames.Description].Value.ToString();

						//PUBLISH
						if ( dataGridView1.Rows[ dataGridView1.Rows.Count - 1 ].Cells[ ( int )ColumnNames.State ].Value.ToString() == TimeOffRequestStrings.TORSubmitted )
						{
							// Rows whose displayed state is Submitted are pushed to the plug-in's
							// cache. Unlike OnClosing, this method does not clear the cache first.
							OptimizerPlugIn.InsertTORintoCache( TimeOff );
						}
					}

					// Make all the entries Read Only Again
					for ( int j = 0; j < dataGridView1.Rows.Count; ++ j )
					{
						// Every row is made read-only and deselected before the sort and styling
						// below.
						dataGridView1.Rows[ j ].ReadOnly				= true;
						dataGridView1.Rows[ j ].Selected				= false;
					}

					// Find the most recently submitted TOR
					DateTime latestFoundInCache								= new DateTime( 1900, 1, 1, 0, 0, 0 );
					string latestFoundKeyInCache							= string.Empty;
					if ( dataGridView1.Rows.Count > 0 )
					{
						foreach( KeyValuePair< string, DateTime> torKVP in torcollection )
						{
							if ( torKVP.Value > latestFoundInCache )
							{
								latestFoundInCache							= torKVP.Value;
								latestFoundKeyInCache						= torKVP.Key.ToString();
							}
						}
					}

					dataGridView1.RefreshEdit();

					// Sort on the Start Column
					dataGridView1.Columns[ ( int )ColumnNames.StartPeriod ].HeaderCell.SortGlyphDirection		= SortOrder.Ascending;
					// Sorting raises dataGridView1_SortCompare, which parses the displayed start
					// text back into DateTime values, so rows are ordered by time rather than by
					// string.
					dataGridView1.Sort( dataGridView1.Columns[ ( int )ColumnNames.StartPeriod ], ListSortDirection.Descending );

					// A single italic font is shared by all approved and denied State cells.
					Font selectionFont = new Font(dataGridView1.Font, FontStyle.Italic );
					for ( int m = 0; m < dataGridView1.Rows.Count; ++ m )
					{
						// Approved and denied states are shown in italics. Green or red marks a
						// request whose ID is in TORUpdated, that is, one the publish cache
						// reported as changed since the last load that found rows. Other requests
						// in these states are shown in black.
						if ( dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Value.ToString() == TimeOffRequestStrings.TORApproved )
						{
							dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.Font							= selectionFont;
							if ( TORUpdated.Contains( dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.TorID ].Value.ToString() ) )
							{
								dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.ForeColor				= Color.Green ;
								dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.SelectionForeColor		= Color.Green;
							}
							else
							{
								dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.ForeColor				= Color.Black ;
								dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.SelectionForeColor		= Color.White;
							}
						}

						if ( dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Value.ToString() == TimeOffRequestStrings.TORDenied )
						{
							dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.Font							= selectionFont;
							if ( TORUpdated.Contains( dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.TorID ].Value.ToString() ) )
							{
								dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.ForeColor				= Color.Red ;
								dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.SelectionForeColor		= Color.Red;
							}
							else
							{
								dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.ForeColor				= Color.Black ;
								dataGridView1.Rows[ m ].Cells[ ( int )ColumnNames.State ].Style.SelectionForeColor		= Color.White;
							}
						}

						// Done with check of updated flag
						// Check if it is newly placed TOR without refresh
						if (dataGridView1.Rows[m].Cells[(int)ColumnNames.TorID].Value.ToString() == latestFoundKeyInCache)
						{
							// The most recently submitted request gets a blue row header with a
							// tooltip showing its local submission time. Every other row header
							// gets the default header colour and no tooltip.
							dataGridView1.Rows[m].HeaderCell.Style.BackColor = System.Drawing.Color.Blue;
							dataGridView1.Rows[m].HeaderCell.Style.SelectionBackColor = System.Drawing.Color.Blue;
							dataGridView1.Rows[m].HeaderCell.ToolTipText = string.Format(TimeOffRequestStrings.TORRecentlyPlacedRequest,
																						 latestFoundInCache.ToLocalTime().ToString(OptimizerPlugIn.GetDateAndShortTimePattern()) );

						}
						else
						{
							dataGridView1.Rows[m].HeaderCell.Style.BackColor = dataGridView1.RowHeadersDefaultCellStyle.BackColor;
							dataGridView1.Rows[m].HeaderCell.Style.SelectionBackColor = dataGridView1.RowHeadersDefaultCellStyle.BackColor;
							dataGridView1.Rows[m].HeaderCell.ToolTipText = string.Empty;
						}
					}

					// With rows present, the first cell becomes current so ResetButtonState has a
					// CurrentRow to read. TORUpdated is emptied so the green and red marks show on
					// this load only. With no rows, TORUpdated is kept and only Add stays enabled.
					if ( dataGridView1.Rows.Count > 0 )
					{
						dataGridView1.ClearSelection();
						// The indexer takes column first, then row, so this is the first cell of
						// the top row after the sort.
						dataGridView1.CurrentCell					= dataGridView1[ 0, 0 ];
						TORUpdated.Clear();
						ResetButtonState();
					}
					else
					{
						// Disable all but the add
						btEditRow.Enabled							= false;
						btView.Enabled								= false;
						btRemoveRow.Enabled							= false;
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.LoadTimeOffRequests: unexpected failure" );
				}
			}
		}

        private void dataGridView1_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Only the start and stop columns get a custom comparison. For other columns Handled
            // stays false and the grid compares the cell values itself.
            if (e.Column.Index == (int)ColumnNames.StartPeriod || e.Column.Index == (int)ColumnNames.StopPeriod)
            {
                // Cell text is parsed with the current culture, so it must match what
                // GetDateAndShortTimePattern or ToShortDateString produced. A full-day cell holds
                // only a date and compares as midnight of that day. Text that does not parse
                // throws out of Sort into the caller.
                DateTime dt1 = Convert.ToDateTime(e.CellValue1.ToString());
                DateTime dt2 = Convert.ToDateTime(e.CellValue2.ToString());
                e.SortResult = DateTime.Compare(dt1, dt2);
                e.Handled = true;
            }
        }

		/// <summary>
		/// Method that resets button state based on row state
		/// </summary>
		private void ResetButtonState()
		{
			// Edit and Remove are enabled only when the current row's displayed state is
			// Submitted; View is enabled whenever any row exists, and all three are disabled on an
			// empty grid. A null CurrentRow throws, and the catch leaves the buttons as they were.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.ResetButtonState" ) )
			{
				try
				{					
					if ( dataGridView1.RowCount > 0 )
					{
						// Reset button state based on row state
						if ( dataGridView1.CurrentRow.Cells[ ( int )ColumnNames.State ].Value.ToString() !=
								TimeOffRequestStrings.TORSubmitted )
						{
							btEditRow.Enabled							= false;
							btRemoveRow.Enabled							= false;
						}
						else
						{
							btEditRow.Enabled							= true;
							btRemoveRow.Enabled							= true;
						}

						btView.Enabled									= true;
					}
					else
					{
						btEditRow.Enabled				= false;
						btView.Enabled					= false;
						btRemoveRow.Enabled				= false;
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.ResetButtonState: unexpected failure" );
				}
			}
		}

		/// <summary>
		/// Event when a row is double clicked for contextual view
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridView1_CellDoubleClick( object sender, DataGridViewCellEventArgs e )
		{
			// A row index of -1 means the column header and is ignored. The request is found
			// through CurrentRow rather than e.RowIndex. An ID missing from the lookup leaves
			// objTimeOff null, which is passed on as is. The dialog opens read-only and without an
			// owner window.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.dataGridView1_CellDoubleClick" ) )
			{
				try
				{
					if ( e.RowIndex > -1 )
					{
						CTimeOffRequest objTimeOff					= null;	
						// Get the lookup values
						m_TimeOffLookUp.TryGetValue( dataGridView1.CurrentRow.Cells[ ( int )ColumnNames.TorID ].Value.ToString(), out objTimeOff );	

						// Save and bring up the TO# Dialog as a Modal Form
						TORDialog dlg								= new TORDialog();
						dlg.PopulateTOR( objTimeOff, false );
						dlg.ShowDialog();
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.dataGridView1_CellDoubleClick: unexpected failure" );
				}
			}
		}

		/// <summary>
		/// Event when a mouse up is handled on a cell.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridView1_CellMouseUp( object sender, DataGridViewCellMouseEventArgs e )
		{
			// Only a right-click on a data cell acts. The clicked row is selected and its first
			// cell made current first, because the Edit and Remove checks below, and the handlers
			// the menu calls, all read CurrentRow.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.dataGridView1_CellMouseUp" ) )
			{
				try
				{

					// Select the row first
					if (  e.Button == MouseButtons.Right &&
						  e.RowIndex > -1 &&
						  e.ColumnIndex > -1 )
					{
						dataGridView1.ClearSelection();
						dataGridView1.Rows[ e.RowIndex ].Selected		= true;
						dataGridView1.Rows[ e.RowIndex ].Cells[ 0 ].Selected	= true;
						dataGridView1.CurrentCell						= dataGridView1.Rows[ e.RowIndex ].Cells[ 0 ];

						// In resource language add
						// # Seperators
						ToolStripSeparator seperator1					= new ToolStripSeparator();
						ToolStripSeparator seperator2					= new ToolStripSeparator();

						DataGridView dataGridView						= sender as DataGridView;

						// # Create the popup menu
						m_dataGridContextMenuStrip							= new ContextMenuStrip();

						// A fresh menu is built on every right-click. The Click hookups use item
						// positions 0, 1, 2, 4 and 6 because positions 3 and 5 are separators, so
						// inserting an item shifts which handler each position receives.
						m_dataGridContextMenuStrip.Items.Add( TimeOffRequestStrings.TORGridShortCutAdd );
						m_dataGridContextMenuStrip.Items[0].Click		+= new EventHandler( btAddRow_Click );

						m_dataGridContextMenuStrip.Items.Add( TimeOffRequestStrings.TORGridShortCutEdit );
						m_dataGridContextMenuStrip.Items[1].Click		+= new EventHandler( btEditRow_Click );

						m_dataGridContextMenuStrip.Items.Add( TimeOffRequestStrings.TORGridShortCutRemove );
						m_dataGridContextMenuStrip.Items[2].Click		+= new EventHandler( btRemoveRow_Click );

						m_dataGridContextMenuStrip.Items.Add( seperator1 );

						m_dataGridContextMenuStrip.Items.Add( TimeOffRequestStrings.TORGridShortCutFilter );
						m_dataGridContextMenuStrip.Items[4].Click		+= new EventHandler( btFilter_Click );

						m_dataGridContextMenuStrip.Items.Add( seperator2 );

						m_dataGridContextMenuStrip.Items.Add( TimeOffRequestStrings.TORGridShortCutExport );
						m_dataGridContextMenuStrip.Items[6].Click		+= new EventHandler( btExportHTML_Click );

						// Check if we can edit or remove
						// Reset button state based on row state
						if ( dataGridView1.CurrentRow.Cells[ ( int )ColumnNames.State ].Value.ToString() !=
							 TimeOffRequestStrings.TORSubmitted )
						{
							// Same rule as ResetButtonState: Edit (item 1) and Remove (item 2) are
							// enabled only for a Submitted row, while Add, Filter and Export stay
							// enabled.
							m_dataGridContextMenuStrip.Items[1].Enabled		= false;
							m_dataGridContextMenuStrip.Items[2].Enabled		= false;
						}
						else
						{
							m_dataGridContextMenuStrip.Items[1].Enabled		= true;
							m_dataGridContextMenuStrip.Items[2].Enabled		= true;
						}

						// Show the context menu
						Point rowPosition								= dataGridView.PointToClient( Control.MousePosition );

						// MousePosition is in screen coordinates. Converting it through the sender
						// grid gives the grid-relative point that Show expects with dataGridView1
						// as the owner control.
						m_dataGridContextMenuStrip.Show( dataGridView1, rowPosition.X, rowPosition.Y );
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.dataGridView1_CellMouseUp: unexpected failure" );
				}
			}
		}


		/// <summary>
		/// Event when the cell is selected, reset the button state
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridView1_CellClick( object sender, DataGridViewCellEventArgs e )
		{
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.dataGridView1_CellClick" ) )
			{
				// Reset button state based on row state
				ResetButtonState();
			}
		}

		/// <summary>
		/// Event when the ADD ROW Toolstrip Item is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btAddRow_Click(object sender, System.EventArgs e)
		{
			// An empty scheduling unit ID blocks adding, editing and removing alike; each of those
			// handlers shows the same message and returns.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.btAddRow_Click" ) )
			{
				try
				{
					string strSchedulingUnitID = OptimizerPlugIn.SchedulingUnitID;
					if (strSchedulingUnitID == "")
					{
						LocalizedMessageBox.Show(TimeOffRequestStrings.TORAgent_NotInSchedulingunit, TimeOffRequestStrings.TORLabel);
						return;
					}

					// # Default placement of TOR is based on tommorows start time.
					DateTime checkDate = DateTime.Now.AddDays(1).Date;
					// The default request starts at tomorrow's shift start. Shift data is fetched
					// again only when the cached start falls on another date. For example, if the
					// form was loaded before midnight and Add is clicked after it, "tomorrow" has
					// moved on by a day.
					if (checkDate.Date != m_StartDateTime.Date)
					{
						OptimizerPlugIn.FetchShiftStartStopTimes(checkDate, checkDate.DayOfWeek.ToString());
						m_StartDateTime = OptimizerPlugIn.ShiftStartTime;
						m_AgentMinimumPaidTime = OptimizerPlugIn.AgentMinimumPaidTimeMinutes;
					}

					// The new request is a full-day, Submitted request with an empty ID. It lasts
					// the agent's minimum paid minutes and runs from the shift start to 23:59:59
					// of the same local day, with both times converted to UTC.
					CTimeOffRequest TimeOff					= new CTimeOffRequest();
					TimeOff.nRequestType					= TimeOffRequestType.FullDay;
					TimeOff.nLength							= m_AgentMinimumPaidTime;
					TimeOff.dtStartDateTimeUTC				= m_StartDateTime.ToUniversalTime();
					TimeOff.dtEndDateTimeUTC				= new DateTime( m_StartDateTime.Year, m_StartDateTime.Month, m_StartDateTime.Day, 23, 59, 59 ).ToUniversalTime();
					TimeOff.nRequestState					= TimeOffRequestState.Submitted;
					TimeOff.strDescription					= string.Empty;
					TimeOff.strTimeOffRequestID				= string.Empty;
					TimeOff.strAgentID						= OptimizerPlugIn.OptimizerAgentID;
					TimeOff.strSchedulingUnitID				= strSchedulingUnitID;

					// Open up the dialog
					TORDialog dlg							= new TORDialog();
					dlg.PopulateTOR( TimeOff, true );
					// Refresh only repaints; neither the grid nor m_TimeOffLookUp is reloaded. A
					// request saved here therefore appears only after a later LoadTimeOffRequests,
					// such as after a filter change.
					if ( dlg.ShowDialog( this ) == DialogResult.OK )
					{
						// Refresh the control - do not query the tor
						dataGridView1.Refresh();
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.btAddRow_Click: unexpected failure" );
				}
			}
		}

		/// <summary>
		/// Event when the EDIT RECORD button from Optimizer Menu is selected
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btEditRow_Click(object sender, System.EventArgs e)
		{
			// Works on CurrentRow; with no current row the lookup line throws and the catch logs
			// it. The dialog opens editable with IsEditing set. As with Add, an OK result only
			// repaints the grid.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.btEditRow_Click" ) )
			{
				try
				{
					string strSchedulingUnitID = OptimizerPlugIn.SchedulingUnitID;
					if (strSchedulingUnitID == "")
					{
						LocalizedMessageBox.Show(TimeOffRequestStrings.TORAgent_NotInSchedulingunit, TimeOffRequestStrings.TORLabel);
						return;
					}

					CTimeOffRequest objTimeOff					= null;	
					// Get the lookup values
					m_TimeOffLookUp.TryGetValue( dataGridView1.CurrentRow.Cells[ ( int )ColumnNames.TorID ].Value.ToString(), out objTimeOff );	

					// Save and bring up the TO# Dialog as a Modal Form
					TORDialog dlg								= new TORDialog();
					dlg.IsEditing								= true;
					dlg.PopulateTOR( objTimeOff, true );
					if ( dlg.ShowDialog( this ) == DialogResult.OK )
					{
						// Refresh the control - do not query the tor
						dataGridView1.Refresh();
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.btEditRow_Click: unexpected failure" );
				}
			}
		}

		/// <summary>
		/// Event when the REMOVE RECORD button from Optimizer Menu is selected
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btRemoveRow_Click(object sender, System.EventArgs e)
		{
			// After confirmation, each selected row is deleted through the service one at a time,
			// then dropped from m_TimeOffLookUp and from the grid. If a delete throws, the method
			// returns at once: later rows stay, ResetButtonState is not called, and rows already
			// deleted stay removed.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.btRemoveRow_Click" ) )
			{
				try
				{
					string strSchedulingUnitID = OptimizerPlugIn.SchedulingUnitID;
					if (strSchedulingUnitID == "")
					{
						LocalizedMessageBox.Show(TimeOffRequestStrings.TORAgent_NotInSchedulingunit, TimeOffRequestStrings.TORLabel);
						return;
					}

					if ( LocalizedMessageBox.Show( TimeOffRequestStrings.TORTimeOffRemovalConfirm, TimeOffRequestStrings.TORLabel, 
												   MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
					{
						// Delete row from storage
                        Int64 lServiceResult = 0;
						foreach ( DataGridViewRow objRow in dataGridView1.SelectedRows )
						{
							TraceTopics.InteractionOptimizer.note( "AgentTimeOffRequest.btApply_Click: Deleting time off request Time off request ID '{}'", 
																 objRow.Cells[ ( int )ColumnNames.TorID ].Value.ToString() );
							try
							{
								OptimizerPlugIn.OptimizerTrans.DeleteTimeOffRequest2( objRow.Cells[ ( int )ColumnNames.TorID ].Value.ToString(), ref lServiceResult );
								m_TimeOffLookUp.Remove( objRow.Cells[ ( int )ColumnNames.TorID ].Value.ToString() );
								dataGridView1.Rows.Remove( objRow );
							}
							catch ( Exception ex )
							{
								TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.btApply_Click: Exception thrown while executing DeleteTimeOffRequest" );
								return;
							}
						}
						// Reset the Button state after deleting
						ResetButtonState();
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.btRemoveRow_Click: unexpected failure" );
				}
			}
		}

		/// <summary>
		/// Event when the dialog is displayed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AgentTimeOffRequest_Load(object sender, System.EventArgs e)
		{
			// Runs when the form is first shown. It sets up plug-in state, caches tomorrow's shift
			// start and minimum paid time for btAddRow_Click, then loads the grid.
			// LoadTimeOffRequests sits outside the try, so the grid still loads when setup fails.
			// In that case the two shift fields keep their defaults until btAddRow_Click fetches
			// them.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.AgentTimeOffRequest_Load" ) )
			{
				// Compute the time off request settings
				try
				{
					OptimizerPlugIn.StartTORTimer();

					OptimizerPlugIn.SetSchedulingUnitID();
					OptimizerPlugIn.SetRotationData();

					// Load up the constraints
                    DateTime dtShiftDate = DateTime.Now.AddDays(1).Date;
					OptimizerPlugIn.LoadConstraints();
					// #Needded for computing start date defaults time
					OptimizerPlugIn.FetchShiftStartStopTimes( dtShiftDate, dtShiftDate.DayOfWeek.ToString() );
					m_StartDateTime			= OptimizerPlugIn.ShiftStartTime;
					m_AgentMinimumPaidTime	= OptimizerPlugIn.AgentMinimumPaidTimeMinutes;
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.AgentTimeOffRequest_Load: Exception caught in computing time off request settings" );
				}

                LoadTimeOffRequests();
			}
		}

		/// <summary>
		/// Handler when a row header is clicked - to keep the row selection
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridView1_RowHeaderMouseClick( object sender, DataGridViewCellMouseEventArgs e )
		{
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.dataGridView1_RowHeaderMouseClick" ) )
			{
				try
				{
					// Clears the selection so that only the clicked row is selected before the
					// buttons are updated.
					dataGridView1.ClearSelection();
					dataGridView1.Rows[ e.RowIndex ].Selected			= true;

					// Reset the button state
					ResetButtonState();
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.dataGridView1_RowHeaderMouseClick: unexpected failure" );
				}
			}
		}


		/// <summary>
		/// Notification that time off request is updated
		/// Do not request a state changed request until the user has hit refresh
		/// Let the user know that one or more of the time off requests were updated
		/// </summary>
		private void TimeOffRequestStatusChanged( Hashtable changedTor )
		{
			// Stores the cache's table as TORUpdated by reference, without copying, and shows a
			// toast. The grid is not reloaded, so the green and red marks appear on the next
			// LoadTimeOffRequests. A second notification before then replaces the first table
			// rather than merging with it.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.TimeOffRequestStatusChanged" ) )
			{
				try
				{
					TORUpdated						= changedTor;
                    Toaster.PopMemoToast(TimeOffRequestStrings.TORStatusChanged, 5);
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.TimeOffRequestStatusChanged: unexpected failure" );
				}
			}
		}

		/// <summary>
		/// Event when the Export to HTML button is selected
		/// Write output to a file, stuff read in from table
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btExportHTML_Click(object sender, System.EventArgs e)
		{
			// Builds an HTML page from the grid as displayed. Header and data cells follow the
			// columns' on-screen order, and the Length column is right-aligned and reformatted as
			// HH : mm. Rows alternate between two background colours, and text values are
			// HTML-encoded. The agent name and export time are written above the table and the
			// filter text below it.
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.btExportHTML_Click" ) )
			{
				try
				{
					StringBuilder _html = new StringBuilder();
					_html.AppendLine("<tr>");
					_html.AppendLine("<td align='left' valign='middle'>");
					_html.AppendLine("<font color= '#0000A0' style='font-size:12.0pt'>" + string.Format(TimeOffRequestStrings.TORExportNameText, WebUtility.HtmlEncode(OptimizerPlugIn.OptimizerAgentName)) + "</font>");
					_html.AppendLine("</td>");
					_html.AppendLine("</tr>");
					_html.AppendLine("<br>");
					_html.AppendLine("<tr>");
					_html.AppendLine("<td align='left' valign='middle'>");
					_html.AppendLine("<font color= '#0000A0' style='font-size:12.0pt'>" + string.Format(TimeOffRequestStrings.TORExportDateTimeText, DateTime.Now.ToString(OptimizerPlugIn.GetDateAndShortTimePattern())) + "</font>");
					_html.AppendLine("</td>");
					_html.AppendLine("</tr>");
					_html.AppendLine("<br>");
					_html.AppendLine("<br>");

					_html.AppendLine("<html><body><center><table border='1'style='border-top:2px solid #000000;border-right:2px solid #000000;border-bottom:2px solid #000000;border-left:2px solid #000000;' cellpadding='0' cellspacing='0' width = '100%'>");
					_html.AppendLine("<tr>");
					// Maps each on-screen position to its column index for every column except
					// TorID. For example, if the user dragged Length to the front, position 0 maps
					// to 1 and position 1 maps to 0.
					Dictionary<int, int> displayIndexMap = new Dictionary<int, int>();
					for (int i = 0; i < dataGridView1.Columns.Count - 1; i++)
					{
						displayIndexMap.Add(dataGridView1.Columns[i].DisplayIndex, i);
					}
					for (int i = 0; i < dataGridView1.Columns.Count - 1; i++)
					{
						int _col = i;
						displayIndexMap.TryGetValue(i, out _col);
						if (_col == (int)ColumnNames.Length)
						{
							_html.AppendLine("<td align='right' valign='middle' bgcolor = '#C0C0C0'>");
							_html.AppendLine("<font color= '#000000' style='font-size:12.0pt'>" + WebUtility.HtmlEncode(dataGridView1.Columns[_col].HeaderText) + "&nbsp;&nbsp;</font>");
							_html.AppendLine("</td>");
						}
						else
						{
							_html.AppendLine("<td align='left' valign='middle' bgcolor = '#C0C0C0'>");
							_html.AppendLine("<font color= '#000000' style='font-size:12.0pt'>" + WebUtility.HtmlEncode(dataGridView1.Columns[_col].HeaderText) + "</font>");
							_html.AppendLine("</td>");
						}
					}
					_html.AppendLine("</tr>");

					// Write rows
					for (int row = 0; row < dataGridView1.Rows.Count; row++)
					{
						_html.AppendLine("<tr>");
						for (int col = 0; col < dataGridView1.Columns.Count - 1; col++)
						{
							int _col = col;
							displayIndexMap.TryGetValue(col, out _col);

							if (_col == (int)ColumnNames.Length)
							{
								// Even-numbered rows use one background shade and odd rows use
								// white, giving alternating bands in the exported table.
								if (row % 2 == 0)
								{
									_html.AppendLine("<td align='right' valign='middle' bgcolor = '#FAFFE0'>");
									_html.AppendLine("<font color= '#000000' style='font-size:12.0pt'>" + Convert.ToDateTime(dataGridView1[_col, row].Value).ToString(@"HH : mm") + "&nbsp;&nbsp;</font>");
									_html.AppendLine("</td>");
								}
								else
								{
									_html.AppendLine("<td align='right' valign='middle' bgcolor = '#FFFFFF'>");
									_html.AppendLine("<font color= '#000000' style='font-size:12.0pt'>" + Convert.ToDateTime(dataGridView1[_col, row].Value).ToString(@"HH : mm") + "&nbsp;&nbsp;</font>");
									_html.AppendLine("</td>");
								}
							}
							else
							{
								if (row % 2 == 0)
								{
									_html.AppendLine("<td align='left' valign='middle' bgcolor = '#FAFFE0'>");
									// Empty text is written as a non-breaking space. A null cell
									// Value makes ToString throw, which ends the export through
									// the catch below.
									if (dataGridView1[_col, row].Value.ToString() == String.Empty || dataGridView1[_col, row].Value.ToString() == null)
									{
										_html.AppendLine("<font color= '#000000' style='font-size:12.0pt'>&nbsp;</font>");
									}
									else
									{
										_html.AppendLine("<font color= '#000000' style='font-size:12.0pt'>" + WebUtility.HtmlEncode(dataGridView1[_col, row].Value.ToString()) + "</font>");
									}
									_html.AppendLine("</td>");
								}
								else
								{
									_html.AppendLine("<td align='left' valign='middle' bgcolor = '#FFFFFF'>");
									if (dataGridView1[_col, row].Value.ToString() == String.Empty || dataGridView1[_col, row].Value.ToString() == null)
									{
										_html.AppendLine("<font color= '#000000' style='font-size:12.0pt'>&nbsp;</font>");
									}
									else
									{
										_html.AppendLine("<font color= '#000000' style='font-size:12.0pt'>" + WebUtility.HtmlEncode(dataGridView1[_col, row].Value.ToString()) + "</font>");
									}
									_html.AppendLine("</td>");
								}
							}
						}
						_html.AppendLine("</tr>");
					}

					_html.AppendLine("</table></center></body></html>");
					_html.AppendLine("<br>");
					_html.AppendLine("<br>");
					_html.AppendLine("<tr>");
					_html.AppendLine("<td align='left' valign='middle'>");
					_html.AppendLine("<font color= '#0000A0' style='font-size:12.0pt'>" + WebUtility.HtmlEncode(filterStatus.Text) + "</font>");
					_html.AppendLine("</td>");
					_html.AppendLine("</tr>");
					// Every export uses the same file name in the user's temp folder; the plug-in
					// helper receives that path, the HTML and the TORLabel string.
					string fileName = Path.Combine(Path.GetTempPath(), "TimeOffRequest.htm");
					OptimizerPlugIn.ExportHtmlToInternetExplorer(fileName, _html.ToString(), TimeOffRequestStrings.TORLabel);
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionOptimizer.exception(ex, "AgentTimeOffRequest.btExportHTML_Click: unexpected failure");
				}
			}
		}

		/// <summary>
		/// Event when the Filter button is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btFilter_Click(object sender, System.EventArgs e)
		{
			// Show the dialog
			AgentTORFilterDialog objFilterDialog = new AgentTORFilterDialog();
			// The dialog opens with the current filter. On OK the new values are read from
			// AgentTORFilterDialog's static properties rather than from the dialog instance; the
			// status text then gains the type and state summaries and the grid reloads. On Cancel
			// the filter and the grid stay unchanged, and this handler has no try/catch of its
			// own.
			objFilterDialog.LoadFilterSettings( m_filterStartDate, m_filterStopDate, m_filterrequestTypeCount, m_filterrequestStateCount );

			if ( objFilterDialog.ShowDialog( this ) == DialogResult.OK )
			{
				// copy the contents from this dialog to the local dialog
				m_filterStartDate					= AgentTORFilterDialog.FilterStartDate;
				m_filterStopDate					= AgentTORFilterDialog.FilterStopDate;
				m_filterrequestTypeCount			= AgentTORFilterDialog.FilterRequestTypeCount;
				m_filterrequestStateCount			= AgentTORFilterDialog.FilterRequestStateCount;

				// Update the filter status string
				filterStatus.Clear();
				// Unlike the constructor's default text, this version appends the type and state
				// selections returned by the dialog.
				filterStatus.Text					= TimeOffRequestStrings.TORGridFilterDefaultText + 
													  string.Format( TimeOffRequestStrings.TORFilterStartDateText, m_filterStartDate.ToShortDateString() ) +
													  string.Format( TimeOffRequestStrings.TORFilterEndDateText, m_filterStopDate.ToShortDateString() ) +
													  string.Format( TimeOffRequestStrings.TORFilterTypeText, AgentTORFilterDialog.FilterTypesSelected ) +
													  string.Format( TimeOffRequestStrings.TORFilterStateText, AgentTORFilterDialog.FilterStatesSelected );

				LoadTimeOffRequests();

			}
		}

		/// <summary>
		/// Event when the View TOR button from Optimizer Menu is selected
		/// Just bring the TO# Dialog read-only as a Modal Form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btView_Click( object sender, EventArgs e )
		{
			using ( TraceTopics.InteractionOptimizer.scope( "AgentTimeOffRequest.btView_Click" ) )
			{
				try
				{
					// Guards against a missing current row, then follows the same path as a
					// double-click and opens the request read-only.
					if ( dataGridView1.CurrentRow != null )
					{
						CTimeOffRequest objTimeOff					= null;	
						// Get the lookup values
						m_TimeOffLookUp.TryGetValue( dataGridView1.CurrentRow.Cells[ ( int )ColumnNames.TorID ].Value.ToString(), out objTimeOff );	

						// Save and bring up the TO# Dialog as a Modal Form
						TORDialog dlg								= new TORDialog();
						dlg.PopulateTOR( objTimeOff, false );
						dlg.ShowDialog();
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "AgentTimeOffRequest.btView_Click: unexpected failure" );
				}
			}
		}

		#endregion

		#region Windows Form Designer generated code

        /// <summary>
        /// Container for the designer-created components that take one, such as the image list and
        /// the grid's editor columns; Dispose releases it.
        /// </summary>
        private IContainer components;
        
        /// <summary>
        /// Designer-generated layout. The Columns.AddRange order here fixes the indices in
        /// ColumnNames, and the resource file applies each column's remaining settings.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentTimeOffRequest));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btAddRow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btEditRow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btRemoveRow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btFilter = new System.Windows.Forms.ToolStripButton();
            this.btExportHTML = new System.Windows.Forms.ToolStripButton();
            this.filterStatus = new System.Windows.Forms.TextBox();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.agentTimeOffToolBar = new PELMEDEX.ThinClient.Common.ActionsToolStrip();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btView = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Type = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.Length = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.StartPeriod = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.StopDate = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.Status = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.Description = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.TorID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.agentTimeOffToolBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "error.bmp");
            // 
            // btAddRow
            // 
            resources.ApplyResources(this.btAddRow, "btAddRow");
            this.btAddRow.Name = "btAddRow";
            this.btAddRow.Click += new System.EventHandler(this.btAddRow_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btEditRow
            // 
            resources.ApplyResources(this.btEditRow, "btEditRow");
            this.btEditRow.Name = "btEditRow";
            this.btEditRow.Click += new System.EventHandler(this.btEditRow_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btRemoveRow
            // 
            resources.ApplyResources(this.btRemoveRow, "btRemoveRow");
            this.btRemoveRow.Name = "btRemoveRow";
            this.btRemoveRow.Click += new System.EventHandler(this.btRemoveRow_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btFilter
            // 
            resources.ApplyResources(this.btFilter, "btFilter");
            this.btFilter.Name = "btFilter";
            this.btFilter.Click += new System.EventHandler(this.btFilter_Click);
            // 
            // btExportHTML
            // 
            resources.ApplyResources(this.btExportHTML, "btExportHTML");
            this.btExportHTML.Name = "btExportHTML";
            this.btExportHTML.Click += new System.EventHandler(this.btExportHTML_Click);
            // 
            // filterStatus
            // 
            this.filterStatus.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.filterStatus, "filterStatus");
            this.filterStatus.Name = "filterStatus";
            this.filterStatus.ReadOnly = true;
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Name = "toolStripButton1";
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            // 
            // agentTimeOffToolBar
            // 
            this.agentTimeOffToolBar.AllowDrop = true;
            this.agentTimeOffToolBar.BackColor = System.Drawing.SystemColors.ControlLight;
            this.agentTimeOffToolBar.ClickThrough = true;
            this.agentTimeOffToolBar.DefaultButtons = null;
            resources.ApplyResources(this.agentTimeOffToolBar, "agentTimeOffToolBar");
            this.agentTimeOffToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.agentTimeOffToolBar.ImageScalingSize = new System.Drawing.Size(30, 30);
            this.agentTimeOffToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btAddRow,
            this.toolStripSeparator2,
            this.toolStripSeparator6,
            this.btEditRow,
            this.toolStripSeparator3,
            this.btRemoveRow,
            this.toolStripSeparator4,
            this.btView,
            this.toolStripSeparator1,
            this.btFilter,
            this.toolStripSeparator7,
            this.btExportHTML});
            this.agentTimeOffToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.agentTimeOffToolBar.Name = "agentTimeOffToolBar";
            this.agentTimeOffToolBar.ShowText = true;
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btView
            // 
            resources.ApplyResources(this.btView, "btView");
            this.btView.Name = "btView";
            this.btView.Click += new System.EventHandler(this.btView_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Info;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Type,
            this.Length,
            this.StartPeriod,
            this.StopDate,
            this.Status,
            this.Description,
            this.TorID});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Info;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("MS Reference Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(3);
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridView1.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // Type
            // 
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Black;
            this.Type.DefaultCellStyle = dataGridViewCellStyle6;
            this.Type.DefaultNewRowValue = ((object)(resources.GetObject("Type.DefaultNewRowValue")));
            this.Type.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Default;
            resources.ApplyResources(this.Type, "Type");
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            this.Type.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Type.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Length
            // 
            dataGridViewCellStyle7.NullValue = "00:00";
            this.Length.DefaultCellStyle = dataGridViewCellStyle7;
            this.Length.DefaultNewRowValue = ((object)(resources.GetObject("Length.DefaultNewRowValue")));
            this.Length.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Default;
            resources.ApplyResources(this.Length, "Length");
            this.Length.Name = "Length";
            this.Length.ReadOnly = true;
            this.Length.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Length.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // StartPeriod
            // 
            resources.ApplyResources(appearance3, "appearance3");
            this.StartPeriod.CellAppearance = appearance3;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.StartPeriod.DefaultCellStyle = dataGridViewCellStyle8;
            this.StartPeriod.DefaultNewRowValue = ((object)(resources.GetObject("StartPeriod.DefaultNewRowValue")));
            this.StartPeriod.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Default;
            resources.ApplyResources(this.StartPeriod, "StartPeriod");
            this.StartPeriod.Name = "StartPeriod";
            this.StartPeriod.ReadOnly = true;
            this.StartPeriod.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.StartPeriod.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // StopDate
            // 
            resources.ApplyResources(appearance4, "appearance4");
            this.StopDate.CellAppearance = appearance4;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.StopDate.DefaultCellStyle = dataGridViewCellStyle9;
            this.StopDate.DefaultNewRowValue = ((object)(resources.GetObject("StopDate.DefaultNewRowValue")));
            this.StopDate.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Default;
            resources.ApplyResources(this.StopDate, "StopDate");
            this.StopDate.Name = "StopDate";
            this.StopDate.ReadOnly = true;
            this.StopDate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.StopDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Status
            // 
            this.Status.DefaultNewRowValue = ((object)(resources.GetObject("Status.DefaultNewRowValue")));
            this.Status.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Default;
            resources.ApplyResources(this.Status, "Status");
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Description
            // 
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.Description.DefaultCellStyle = dataGridViewCellStyle10;
            this.Description.DefaultNewRowValue = ((object)(resources.GetObject("Description.DefaultNewRowValue")));
            this.Description.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Default;
            resources.ApplyResources(this.Description, "Description");
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Description.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // TorID
            // 
            resources.ApplyResources(this.TorID, "TorID");
            this.TorID.Name = "TorID";
            // 
            // AgentTimeOffRequest
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.agentTimeOffToolBar);
            this.Controls.Add(this.filterStatus);
            this.Name = "AgentTimeOffRequest";
            this.Load += new System.EventHandler(this.AgentTimeOffRequest_Load);
            this.agentTimeOffToolBar.ResumeLayout(false);
            this.agentTimeOffToolBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		
		#endregion

        private ImageList imageList1;
        private ToolStripButton btAddRow;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btEditRow;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btRemoveRow;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btFilter;
        private ToolStripButton btExportHTML;
        private TextBox filterStatus;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButton1;
        private PELMEDEX.ThinClient.Common.ActionsToolStrip agentTimeOffToolBar;
        /// <summary>
        /// The grid is unbound. LoadTimeOffRequests fills it row by row, and the handlers read
        /// request data from the cell text or through the TorID cell and m_TimeOffLookUp.
        /// </summary>
        private DataGridView dataGridView1;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn Type;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn Length;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn StartPeriod;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn StopDate;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn Status;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn Description;
        /// <summary>
        /// Holds the request ID that links a row to m_TimeOffLookUp; it is the one column left out
        /// of the saved column order and the HTML export.
        /// </summary>
        private DataGridViewTextBoxColumn TorID;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton btView;
    }
}
