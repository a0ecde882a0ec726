using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Reflection;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Desktop.FilterGrid;
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.Common;
using static PELMEDEX.ThinClient.Resources.HistoryIcons;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.History
{
	internal class InteractionHistoryFilterGrid : FilterGrid, IDisposable, IConnManagerCallback
	{
		/// <summary>
		/// CallHistItemAdded uses this signature to re-post itself through BeginInvoke, with the
		/// same item, when it is called off the control's thread.
		/// </summary>
		public delegate void CallHistItemAddedDelegate(CallHistoryInfo HistoryItem);
		public const string COLUMN_DISPOSITION = "Disposition";
		public const string COLUMN_NAME = "Name";
		public const string COLUMN_NUMBER = "Number";
		public const string COLUMN_START = "Start";
		public const string COLUMN_END = "End";
		public const string COLUMN_FILLER = "Filler";
		public const string COLUMN_DURATION = "Duration";
		/// <summary>
		/// Internal name of the column that holds the raw CallHistoryInfo. GetColumnStyle returns
		/// DontCreate for it, so it is never shown, and the menu handlers read the full item back
		/// from it.
		/// </summary>
		public const string COLUMN_CALL_HISTORY = "CallHitoryItem";
		/// <summary>
		/// The m_dv_id sort uses this column, so RowForHistoryItem can look up rows by call id.
		/// DefaultVisibleColumn hides it by default.
		/// </summary>
		public const string COLUMN_CALLID = "CallID";

		/// <summary>
		/// Used both as the base grid's name and as the name of the DataTable created in Setup.
		/// </summary>
		private const string DATA_TABLE_NAME = "Interaction History";

		/// <summary>
		/// The static constructor builds these bitmaps once and every grid instance shares them.
		/// They stay null if icon loading throws.
		/// </summary>
		private static Image s_dispIncomingCallAnsweredIcon = null;
		private static Image s_dispIncomingCallMissedIcon = null;
		private static Image s_dispIncomingCallForwardedIcon = null;
		private static Image s_dispOutgoingCallIcon = null;
		private static Image s_dispUnknownCallIcon = null;

		/// <summary>
		/// English fallbacks that remain in use if the static constructor throws before the
		/// localized strings are loaded.
		/// </summary>
		private static string s_dispMissedStr = "Missed";
		private static string s_dispAnsweredStr = "Answered";
		private static string s_dispForwardedStr = "Forwarded";
		private static string s_dispCalledStr = "Called";
		private static string s_dispNoneStr = "N.A.";

		/// <summary>
		/// Pairs of disposition text and icon that HistoryItemToRow stores in the Disposition
		/// column. The unknown pair is the default when the direction attribute is missing or not
		/// recognized.
		/// </summary>
		private static IconGridData s_dispOutgoingCallIconData = null;
		private static IconGridData s_dispIncomingCallAnsweredIconData = null;
		private static IconGridData s_dispIncomingCallForwardedIconData = null;
		private static IconGridData s_dispIncomingCallMissedIconData = null;
		private static IconGridData s_dispUnknownCallIconData = null;

		/// <summary>
		/// -1 means no row. Otherwise it is a position in m_dt.DefaultView, set by
		/// ShowContextMenuForRow or PerformDefaultActionForRow and set back to -1 by the two
		/// contact-creation handlers.
		/// </summary>
		private int m_selectedRow = -1; // the row the user right clicked on to get the menu
		/// <summary>
		/// Setup creates this table once and nothing replaces it. ClearRows only empties it, so the
		/// grid's binding to this object stays valid.
		/// </summary>
		private DataTable m_dt = null;
		/// <summary>
		/// Holds only m_dt, which Setup adds to it.
		/// </summary>
		private DataSet m_ds = null;
		/// <summary>
		/// Setup sorts it by CallID, because DataView.FindRows searches on the sort key and so
		/// needs that sort in order to look up by call id.
		/// </summary>
		private DataView m_dv_id = null;
		// The thread that makes the control: under Mono InvokeRequired is still false on other threads while its handle is being created.
		private readonly System.Threading.Thread m_controlThread = System.Threading.Thread.CurrentThread;

		/// <summary>
		/// Refers to the same topic as TraceTopics.InteractionHistory. The quick call rule methods
		/// trace through this field.
		/// </summary>
		private readonly TraceInteractionHistoryTopic Tracing = TraceTopics.InteractionHistory;

        /// <summary>Directory manager for the history plugin</summary>
        private DirectoriesManager _directoriesManager;
        /// <summary>
        /// Its IsWatching result decides whether ShowContextMenuForRow fills the directory submenu.
        /// NewConn starts its watch and ConnKilled stops it.
        /// </summary>
        private DirectoryConfiguration _directoryConfiguration;

        /// <summary>Initialize some static pieces of data, including icons and display strings.</summary>
		static InteractionHistoryFilterGrid()
		{

			using (TraceTopics.InteractionHistory.scope( "InteractionHistoryDirectory static constructor" ) )
			{
				// The order matters: the IconGridData pairs are built after the strings and
				// bitmaps, so each pair joins a localized label with its image. One try covers
				// every step, so a failure leaves all later fields at their defaults; for example,
				// the icon data can stay null while the strings are already localized.
				try
				{
					// Load call history display strings
					TraceTopics.InteractionHistory.verbose( "Loading direction strings for call history items." );
					TraceTopics.InteractionHistory.verbose( "Loading disposition strings." );
					s_dispMissedStr = Localization.LoadString( "DISPOSITION_MISSED" );
					s_dispAnsweredStr = Localization.LoadString( "DISPOSITION_ANSWERED" );
					s_dispForwardedStr = Localization.LoadString( "DISPOSITION_FORWARDED" );
					s_dispCalledStr = Localization.LoadString( "DISPOSITION_CALLED" );
					s_dispNoneStr = Localization.LoadString( "DISPOSITION_NONE" );
					TraceTopics.InteractionHistory.note( "Disposition Strings Loaded.  Answered='{}', Missed='{}', None='{}', Forwarded='{}'", s_dispAnsweredStr, s_dispMissedStr, s_dispNoneStr, s_dispForwardedStr );

					// Load call history icons
					TraceTopics.InteractionHistory.verbose( "Loading call history icons." );
					// ToBitmap turns each resource Icon into an Image, the type that these fields
					// and IconGridData take here.
					s_dispIncomingCallAnsweredIcon = AnsweredCallIcon.ToBitmap();
					s_dispIncomingCallMissedIcon = MissedCallIcon.ToBitmap();
					s_dispIncomingCallForwardedIcon = ForwardedCallIcon.ToBitmap();
					s_dispOutgoingCallIcon = OutboundCallIcon.ToBitmap();
					s_dispUnknownCallIcon = UnknownCallIcon.ToBitmap();

					// Setup call history icons
					TraceTopics.InteractionHistory.verbose( "Creating icon data entries for directory grid." );
					s_dispIncomingCallAnsweredIconData = new IconGridData( s_dispAnsweredStr, s_dispIncomingCallAnsweredIcon );
					s_dispIncomingCallForwardedIconData = new IconGridData( s_dispForwardedStr, s_dispIncomingCallForwardedIcon );
					s_dispIncomingCallMissedIconData = new IconGridData( s_dispMissedStr, s_dispIncomingCallMissedIcon );
					s_dispOutgoingCallIconData = new IconGridData( s_dispCalledStr, s_dispOutgoingCallIcon );
					s_dispUnknownCallIconData = new IconGridData( s_dispNoneStr, s_dispUnknownCallIcon );
					TraceTopics.InteractionHistory.note( "Call history icons loaded." );
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in static constructor for history data." );
				}
			}
		}


		/// <summary>
		/// Setup runs first so the table exists before any callback can fill it. The plug-in status
		/// handler then triggers refreshes, and ConnManager.Subscribe hands this object over as the
		/// IConnManagerCallback whose NewConn, ConnUp, ConnDown and ConnKilled methods appear
		/// below.
		/// </summary>
		public InteractionHistoryFilterGrid() : base( DATA_TABLE_NAME )
		{
			using ( TraceTopics.InteractionHistory.scope( "InteractionHistoryDirectory ctor" ) )
			{
				Setup();

                HistoryPlugIn.StatusChanged += new HistoryPlugIn.PlugInEnabledStatusChanged(HistoryPlugIn_StatusChanged);

                // Uses the session that is current at construction. The directory manager and
                // configuration built from it serve the directory submenu and the watch started by
                // NewConn and stopped by ConnKilled.
                _directoriesManager = DirectoriesManager.GetInstance(ConnManager.IceLibSession);
                _directoryConfiguration = new DirectoryConfiguration(_directoriesManager);

				ConnManager.Subscribe( this );
			}
		}

        #region de-constructor and initial-setup methods

		/// <summary>
		/// Detaches the plug-in status handler and the history-item handler. Removing a newly built
		/// delegate works because delegates compare equal when their target and method match.
		/// </summary>
		private void Cleanup()
		{
			using (TraceTopics.InteractionHistory.scope( "Cleanup" ) )
			{
				try
				{
					HistoryPlugIn.StatusChanged -= new  HistoryPlugIn.PlugInEnabledStatusChanged(HistoryPlugIn_StatusChanged);

					ConnManager.GeneralEvents.CallHistoryItemAdded -= new CallHistoryItemAddedEvent( CallHistItemAdded );
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in Cleanup" );
				}
			}
		}


		/// <summary>
		/// Supplies the grid's table. Setup does nothing once m_dt exists, so repeated calls return
		/// the same table object.
		/// </summary>
		protected override DataTable LoadDataTable()
		{
			using ( TraceTopics.InteractionHistory.scope( "LoadDataTable" ) )
			{
				// make sure we are set up.
				Setup();

				return m_dt;
			}
		}

        /// <summary>Create the datatable for use as a datasource.</summary>
		private void Setup()
		{
			using (TraceTopics.InteractionHistory.scope( "Setup" ) )
			{
				try
				{
					// Builds everything only on the first call. Later calls, including those from
					// LoadDataTable and UpdateData, find m_dt set and only trace.
					if (m_dt == null)
					{
						TraceTopics.InteractionHistory.verbose( "Setting up data table, data set and data view." );

						// Columns are added in this order: Disposition, Name, Number, Start, End,
						// Duration, CallID, CallHitoryItem, Filler.
						m_dt = new DataTable( DATA_TABLE_NAME );
						m_dv_id = new DataView( m_dt );
						m_ds = new DataSet();

						m_ds.Tables.Add( m_dt );

						DataColumn dc;
						dc = new DataColumn();
						// Typed as IconGridData so each cell carries a text-and-image pair;
						// GetColumnStyle gives this column the Icon style.
						dc.DataType = typeof(IconGridData);
						dc.ColumnName = COLUMN_DISPOSITION;
						dc.Caption = Localization.LoadString("COLUMN_DISPOSITION_LABEL");
						m_dt.Columns.Add( dc );

						dc = new DataColumn();
						dc.DataType = System.Type.GetType("System.String");
						dc.ColumnName = COLUMN_NAME;
						dc.Caption = Localization.LoadString("COLUMN_NAME_LABEL");
						m_dt.Columns.Add( dc );

						dc = new DataColumn();
						// Holds a NumberInfo. The call and contact handlers read RemoteAddress
						// from it instead of the cell's text.
						dc.DataType = typeof(NumberInfo);
						dc.ColumnName = COLUMN_NUMBER;
						dc.Caption = Localization.LoadString("COLUMN_NUMBER_LABEL");
						m_dt.Columns.Add( dc );

						dc = new DataColumn();
						// Start, End and Duration are typed Object because HistoryItemToRow stores
						// DateOrTime and GridTimeSpan objects in them.
						dc.DataType = typeof(Object);
						dc.ColumnName = COLUMN_START;
						// The caption is the localized label followed by two spaces and a tab
						// character (code 9). CallID and Duration get the same suffix.
						dc.Caption = Localization.LoadString("COLUMN_START_LABEL") + "  " + Convert.ToChar( 9 );
						m_dt.Columns.Add( dc );

						dc = new DataColumn();
						dc.DataType = typeof(Object);
						dc.ColumnName = COLUMN_END;
						dc.Caption = Localization.LoadString("COLUMN_END_LABEL") + "  " + Convert.ToChar( 9 );
						m_dt.Columns.Add( dc );

						dc = new DataColumn();
						dc.DataType = typeof(Object);
						dc.ColumnName = COLUMN_DURATION;
						dc.Caption = Localization.LoadString("COLUMN_DURATION_LABEL") + "  " + Convert.ToChar( 9 );
						m_dt.Columns.Add( dc );

						dc = new DataColumn();
						// Typed UInt32, which matches the cast HistoryItemToRow applies to the
						// call id before storing it.
						dc.DataType = System.Type.GetType("System.UInt32");
						dc.ColumnName = COLUMN_CALLID;
						dc.Caption = Localization.LoadString("COLUMN_CALLID_LABEL") + "  " + Convert.ToChar( 9 );
						m_dt.Columns.Add( dc );

						dc = new DataColumn();
						// Has no caption because it is never displayed; GetColumnStyle returns
						// DontCreate for it.
						dc.DataType =System.Type.GetType("System.Object");
						dc.ColumnName = COLUMN_CALL_HISTORY;
						m_dt.Columns.Add( dc );

						dc = new DataColumn();
						dc.DataType = System.Type.GetType("System.String");
						dc.ColumnName = COLUMN_FILLER;
						dc.Caption = Localization.LoadString("COLUMN_FILLER_LABEL");
						m_dt.Columns.Add( dc );

						// The sort is set last, once the CallID column it names exists in the
						// table.
						m_dv_id.Sort = COLUMN_CALLID;
					}
					else
					{
						TraceTopics.InteractionHistory.verbose( "Data table already set up.  Nothing to do." );
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionHistory.exception( ex,
						"Exception caught in Setup ( this configures the DataTable / DataSet / DataView if needed."
						);
				}
			}
		}

		protected override string FillerColumnName
		{
			// Tells the base grid which column is the filler. DefaultVisibleColumn also keeps it
			// hidden by default.
			get{ return COLUMN_FILLER; }
		}
        #endregion

		/// <summary>
		/// Fills every column of an existing row from one history item and returns true only if all
		/// assignments succeed. A null row is logged and gives false. EndEdit runs in the finally
		/// block whether or not an assignment threw.
		/// </summary>
		private bool HistoryItemToRow( DataRow row, CallHistoryInfo hi )
		{
			bool fSuccess = false;

			if ( row != null )
			{
				try
				{
					// Starts as unknown and stays unknown when the Eic_CallDirection attribute is
					// absent or holds a value other than "I" or "O".
					IconGridData Icon = InteractionHistoryFilterGrid.s_dispUnknownCallIconData;

					if ( hi.Attributes["Eic_CallDirection"] != null )
					{

						// For "I", the BeenConnected flag is tested before Forwarded, so an
						// incoming call with both flags shows as answered. One with only Forwarded
						// shows as forwarded, and one with neither shows as missed. "O" always
						// shows the outgoing icon, whatever the flags.
						switch ( hi.Attributes["Eic_CallDirection"].ToString() )
						{
							case "I":
								if ( ( hi.Flags & CallHistoryInfo.CallHistItemFlags.eCallHistItem_BeenConnected ) != 0 )
								{
									Icon = s_dispIncomingCallAnsweredIconData;
								}
								else if ( ( hi.Flags & CallHistoryInfo.CallHistItemFlags.eCallHistItem_Forwarded ) != 0 )
								{
									Icon = s_dispIncomingCallForwardedIconData;
								}
								else
								{
									Icon = s_dispIncomingCallMissedIconData;
								}
								break;
							case "O":
								Icon = s_dispOutgoingCallIconData;
								break;
							default:
								break;
						}

					}

					row[ COLUMN_DISPOSITION ] = Icon;
					row[ COLUMN_NAME ] = hi.Attributes[ "Eic_RemoteName" ];

					// Calls ToString on both attributes. If either is absent, this line throws;
					// the catch below logs it and the method returns false, with the disposition
					// and name already written into the row.
					row[ COLUMN_NUMBER ] = new NumberInfo( hi.Attributes[ "Eic_RemoteId" ].ToString(), hi.Attributes[ "Eic_RemoteAddress" ].ToString() );

					row[ COLUMN_START ] = new DateOrTime( hi.BeginTime );
					// End uses the three-argument DateOrTime constructor, while Start uses the
					// single-argument one.
					row[ COLUMN_END ] = new DateOrTime( hi.EndTime, true, false );

					// Duration is EndTime minus BeginTime. For example, a begin of 10:00:00 and an
					// end of 10:03:30 give a span of 3 minutes 30 seconds.
					row[ COLUMN_DURATION ] = new GridTimeSpan( hi.EndTime.Subtract( hi.BeginTime ) );

					// Cast to uint to match the UInt32 type given to the CallID column in Setup.
					row[ COLUMN_CALLID ] = (uint)hi.CallId;

					// The whole item is kept so that the properties, quick-rule and other handlers
					// can reach its attributes later.
					row[ COLUMN_CALL_HISTORY ] = hi;

					fSuccess = true;
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in HistoryItemToRow" );
				}
				finally
				{
					row.EndEdit();
				}
			}
			else
			{
				TraceTopics.InteractionHistory.error( "null Row passed in to HistoryItemToRow" );
			}

			return fSuccess;
		}

		/// <summary>
		/// Returns false for a null item. With a null row it creates one and adds it to the table
		/// before HistoryItemToRow fills it, so the row is already in m_dt while its values are
		/// being set. Otherwise it refills the row passed in. The result is HistoryItemToRow's
		/// success flag.
		/// </summary>
		private bool InternalAddHistoryItemToTable( CallHistoryInfo hi, DataRow row )
		{
			if ( hi == null )
			{
				TraceTopics.InteractionHistory.error( "Call history item passed to InternalAddHistoryItemToTable is null.  Nothing to add." );
				return false;
			}

			if ( row == null )
			{
				row = m_dt.NewRow();

				if ( row == null )
				{
					TraceTopics.InteractionHistory.error( "Unable to create new DataRow for table.  Out of memory." );
					return false;
				}

				m_dt.Rows.Add( row );
			}

			try
			{
				return HistoryItemToRow( row, hi );
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionHistory.exception( ex, "Exception caught in InternalAddHistoryItemToTable" );
			}

			return false;
		}

		/// <summary>
		/// Passes the existing row for the same call when RowForHistoryItem finds one, so that call
		/// is updated in place; otherwise the null row makes a new row get appended.
		/// </summary>
		private bool AddHistoryItemToTable( CallHistoryInfo hi )
		{
			return InternalAddHistoryItemToTable ( hi, RowForHistoryItem( hi ) );
		}

		/// <summary>
		/// Removes only the rows; the columns, the m_dv_id sort and the grid binding remain. Does
		/// nothing before Setup has created the table.
		/// </summary>
		public void ClearRows()
		{
			try
			{
				if (m_dt != null)
				{
					m_dt.Rows.Clear();
				}
			}
			catch ( Exception ex )
			{
				TraceTopics.InteractionHistory.exception( ex, "Exception caught in ClearRows" );
			}
		}

		/// <summary>
		/// Completion callback for the BeginQueryCallHistory call in UpdateData, which can arrive
		/// on any thread. It gives up if the control is disposing, waits for the handle if none
		/// exists, moves to the control's thread, and only then reads the results into the table.
		/// </summary>
		protected void ItemsLoaded ( IAsyncResult Result )
		{
			using ( TraceTopics.InteractionHistory.scope( "ItemsLoaded" ) )
			{
				// In the beginning, the form may not be initialized.
				// This may be a result of the user closing the session manager window very quickly at startup.
				// In this case, there's nothing to do, so return.
				if ( IsDisposed || Disposing )
				{
					return;
				}

				// Before the handle exists InvokeRequired is false on any thread, so the rows wait
				// for the handle and are then added on its thread.
				if ( !IsHandleCreated )
				{
					// Created is declared and set to null first so the anonymous method can refer
					// to itself. It removes itself before re-entering, so it runs once, with the
					// original Result.
					EventHandler Created = null;
					Created = delegate { HandleCreated -= Created; ItemsLoaded( Result ); };
					HandleCreated += Created;
					return;
				}

				// Besides InvokeRequired, it compares against the thread that constructed the
				// control, so any other thread is routed through BeginInvoke.
				if ( InvokeRequired || System.Threading.Thread.CurrentThread != m_controlThread ) // make sure we are on the forms thread ( serialized events, etc )
				{
					TraceTopics.InteractionHistory.note( "ItemsLoaded (invoke)" );
					AsyncCallback Callback = new AsyncCallback( this.ItemsLoaded );

					// BeginInvoke queues the call without waiting. The same IAsyncResult travels
					// with it, so EndQueryCallHistory still receives the original result on the
					// control's thread.
					this.BeginInvoke( Callback, new object[]{ Result } );
				}
				else
				{
					try
					{
						TraceTopics.InteractionHistory.note( "Fetching history items." );

						CallHistoryInfo [] HistoryItems = null;
						// If EndQueryCallHistory returns false or gives no array, the table is
						// left as it is. Since UpdateData cleared it before querying, it stays
						// empty in that case.
						if ( ConnManager.Session.EndQueryCallHistory( out HistoryItems, Result ) == true )
						{
							if ( HistoryItems != null )
							{
								// Drops any rows added since UpdateData cleared the table, for
								// instance through CallHistItemAdded, so afterwards the table
								// holds only this query's items.
								ClearRows();

								// Checked again because the plug-in state or the connection can
								// change while the query runs. If either no longer holds, the
								// table stays empty.
								if (HistoryPlugIn.PlugInEnabled && ConnManager.Up)
								{
									TraceTopics.InteractionHistory.note( "Processing {} items.", HistoryItems.Length  );
									// BeginLoadData suspends notifications, index maintenance and
									// constraints until EndLoadData, so a large batch of items
									// refreshes the view once instead of once per row.
									m_dt.BeginLoadData();

									foreach ( CallHistoryInfo HistItem in HistoryItems )
									{
										// A null row means every item gets a new row without a
										// RowForHistoryItem lookup, so two results with the same
										// call id become two rows.
										InternalAddHistoryItemToTable( HistItem, null );
									}

									m_dt.EndLoadData();

									// Mono's DataGrid does not rebuild its rows on the reset that
									// EndLoadData raises, so the grid is bound again (as 027 does
									// after setting its table style).
									base.DataGrid.DataSource = null;
									base.DataGrid.DataSource = m_dt;
								}
							}
						}

						TraceTopics.InteractionHistory.note( "Done processing history items." );
					}
					catch ( Exception ex )
					{
						TraceTopics.InteractionHistory.exception( ex, "Exception caught in PromptResult processing." );
					}
				}
			}
		}

		/// <summary>
		/// Updates the column styles to display columns that are right-justified.
		/// </summary>
		public override void UpdateColumnStyles()
		{
			using( TraceTopics.InteractionHistory.scope( "UpdateColumnStyles" ) )
			{
				try
				{
					// The base call comes first because it creates the column styles that are
					// adjusted below. Duration, End and CallID are right-aligned; Start keeps its
					// default alignment. A null style for a column is skipped.
					base.UpdateColumnStyles();

					DataGridColumnStyle dg = GetDataGridColumnStyle( COLUMN_DURATION );
					if ( dg != null )
					{
						dg.Alignment = HorizontalAlignment.Right;
					}

					dg = GetDataGridColumnStyle( COLUMN_END );
					if ( dg != null )
					{
						dg.Alignment = HorizontalAlignment.Right;
					}

					dg = GetDataGridColumnStyle( COLUMN_CALLID );
					if ( dg != null )
					{
						dg.Alignment = HorizontalAlignment.Right;
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionHistory.exception( ex,
						"Exception caught when trying to set right justification for datetime / "
						+ "duratino columns in call history.  This won't impact the functionality of the "
						+ "call history plug-in directory displayed to the user but some columns may not be "
						+ "right aligned as we would hope."
						);
				}
			}
		}
		/// <summary>
		/// Refreshes the history when the table exists, the plug-in is enabled and the connection
		/// is up: it clears the rows, then starts the asynchronous query whose results land in
		/// ItemsLoaded. Called from ConnUp, NewConn and the plug-in status handler.
		/// </summary>
		private void UpdateData()
		{
			using ( TraceTopics.InteractionHistory.scope( "UpdateData(ref bool)" ) )
			{
				try
				{
					if ( m_dt == null )
					{
						Setup();
					}

					// Tested again after Setup, because Setup logs its failures instead of
					// throwing and can leave m_dt null.
					if (m_dt != null)
					{
						if (HistoryPlugIn.PlugInEnabled)
						{
							if (ConnManager.Up == true)
							{
								TraceTopics.InteractionHistory.note( "Clearing rows from data table." );
								// Cleared before the query starts, so old rows do not stay up
								// while it runs. When the connection is down this branch is
								// skipped and the last data remain shown.
								ClearRows();

								TraceTopics.InteractionHistory.note( "Calling BeginQueryCallHistory..." );
								// A criteria object built with its defaults, with no filter
								// settings applied.
								CallHistoryFilterCriteria hif = new CallHistoryFilterCriteria();
								ConnManager.Session.BeginQueryCallHistory( hif, new AsyncCallback( ItemsLoaded ), null );
							}
							else
							{
								TraceTopics.InteractionHistory.note( "No connection.  Not requesting call history, but showing last connected data." );
							}
						}
						else
						{
							TraceTopics.InteractionHistory.note("Plug in not enabled.  Not requesting call history." );
						}
					}
					else
					{
						TraceTopics.InteractionHistory.error( "No data table!  Nowhere to put call history data.  :-(" );
					}
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in UpdateData" );
				}
			}
		}

		/// <summary>
		/// CallID and Filler are hidden unless the user shows them; every other column, including
		/// the internal item column, returns true here.
		/// </summary>
		protected override bool DefaultVisibleColumn( string columnName )
		{
			return columnName != COLUMN_CALLID && columnName != COLUMN_FILLER;
		}


		/// <summary>
		/// Opens the properties form for the selected row's CallHistoryInfo. If the cell holds no
		/// CallHistoryInfo, such as DBNull, the cast throws and the catch logs it.
		/// </summary>
		void showNotes_click( object sender, EventArgs e )
		{
			using ( TraceTopics.InteractionHistory.scope( "callEntry_click" ) )
			{
				try
				{
					DataRow Row = SelectedDataRow;
					if ( Row != null )
					{
						CallHistoryInfo CallHistoryItem = (CallHistoryInfo)Row[ COLUMN_CALL_HISTORY ];
						if ( CallHistoryItem != null )
						{
							PropertiesForm.ShowCommonForm( CallHistoryItem );
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionHistory.exception( ex, "showNotes_click" );
				}
			}
		}

		/// <summary>
		/// Dials the selected row's RemoteAddress, not its RemoteId. If the cell holds no
		/// NumberInfo, the cell's text is dialed. It tells the user when no row is selected, when
		/// the number is empty or when the connection is down. m_selectedRow is left as it was.
		/// </summary>
		void callEntry_click( object sender, EventArgs e )
		{

			using ( TraceTopics.InteractionHistory.scope( "callEntry_click" ) )
			{
				try
				{
					DataRow Row = SelectedDataRow;
					if ( Row != null )
					{
						string CallRecipient = string.Empty;

						NumberInfo number = Row[COLUMN_NUMBER] as NumberInfo;

						if ( number != null )
						{
							CallRecipient = number.RemoteAddress;
						}
						else
						{
							TraceTopics.InteractionHistory.warning( "Unexpected: The number column does not contain a NumberInfo object.  Using the column value ToString(): {}", Row[COLUMN_NUMBER].ToString() );
							CallRecipient = Row[COLUMN_NUMBER].ToString();
						}


						if ( string.IsNullOrEmpty( CallRecipient ) == false )
						{
							if (ConnManager.Up == true)
							{
								// The call is placed directly and shows its UI. The null second
								// argument is passed through to BeginMakeCall.
								ConnManager.Interactions.BeginMakeCall( CallRecipient, null, MakeCallParams.MakeCall_PlaceDirect | MakeCallParams.MakeCall_ShowUi );
							}
							else
							{
								LocalizedMessageBox.Show( Localization.LoadString("MAKE_CALL_NOT_POSSIBLE_CONNECTION_DOWN"), HistoryPlugIn.MessageBoxTitle );
							}
						}
						else
						{
							LocalizedMessageBox.Show( Localization.LoadString("NO_NUMBER_TO_DIAL"), HistoryPlugIn.MessageBoxTitle );
						}
					}
					else
					{
						LocalizedMessageBox.Show( Localization.LoadString("SELECT_HISTORY_ENTRY_FIRST"), HistoryPlugIn.MessageBoxTitle );
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught trying to make the call." );
				}
			}
		}

		private DataRow SelectedDataRow
		{
			get
			{
				// Maps m_selectedRow through DefaultView, so the index is a position in the view's
				// order, not in m_dt.Rows. Returns null for -1 or when there is no table.
				using( TraceTopics.InteractionHistory.scope( "SelectedRow ( processing index {})", m_selectedRow))
				{
					if ( m_selectedRow != -1 && m_dt != null )
					{
						return m_dt.DefaultView[ m_selectedRow ].Row;
					}

					TraceTopics.InteractionHistory.note( "Returning null." );
					return null;
				}
			}
		}


		/// <summary>
		/// Builds a one-element XML document from the selected row and passes it to a COM helper
		/// found by ProgID. For name "Doe, Jane" and address "1234" the result is &lt;?xml
		/// version="1.0" encoding="UTF-8"?&gt;&lt;Contact FullName="Doe, Jane"
		/// BusinessPhone="1234"/&gt;.
		/// </summary>
		private void createOutlookContact_click( object sender, EventArgs e )
		{
			using ( TraceTopics.InteractionHistory.scope( "createOutlookContact_click" ) )
			{
				try
				{
					DataRow Row = SelectedDataRow;
					if ( Row != null )
					{
						TraceTopics.InteractionHistory.note( "Creating XML for new contact entry." );
						XmlDocument xd = new XmlDocument();
						xd.AppendChild( xd.CreateProcessingInstruction( "xml", "version=\"1.0\" encoding=\"UTF-8\"" ) );

						XmlNode ParentNode = xd.CreateNode( XmlNodeType.Element, "Contact", "" );
						xd.AppendChild( ParentNode );

						XmlAttribute childNode = null;
						// An empty or DBNull name converts to an empty string, so the FullName
						// attribute is left out.
						if (Row[COLUMN_NAME].ToString().Length  > 0)
						{
							childNode = xd.CreateAttribute("FullName");
							childNode.Value = Row[COLUMN_NAME].ToString();

							ParentNode.Attributes.Append(childNode);
							childNode = null;
						}

						string PhoneNumber  =  string.Empty;

						NumberInfo numInfo = Row[COLUMN_NUMBER] as NumberInfo;

						if ( numInfo != null )
						{
							PhoneNumber = numInfo.RemoteAddress;
						}
						else
						{
							TraceTopics.InteractionHistory.warning( "Unexpected: The number column does not contain a NumberInfo object.  Using the column value ToString(): {}", Row[COLUMN_NUMBER].ToString() );
							PhoneNumber = Row[COLUMN_NUMBER].ToString();
						}


						if (string.IsNullOrEmpty( PhoneNumber )  == false)
						{
							// choose the number to fill BusinessPhone with
							childNode = xd.CreateAttribute("BusinessPhone");
							childNode.Value = PhoneNumber;

							ParentNode.Attributes.Append(childNode);
							childNode = null;
						}

						// At least one of FullName or BusinessPhone is required; with neither, the
						// user is told there is not enough information.
						if (ParentNode.Attributes.Count > 0)
						{
							TraceTopics.InteractionHistory.note( "There are {} attributes on the Contact element.  Looking to see if we can create Outlook helper object." );

							// GetTypeFromProgID returns null when the ProgID is not registered,
							// which leads to the not-registered message below.
							Type netType = Type.GetTypeFromProgID( "MinevelOutlookClient.ContactHelper" );
							if ( netType != null )
							{
								object netClass = Activator.CreateInstance( netType );
								object[] Args = new object[1];
								Args[0] = xd;

								try
								{
									// Late-bound call by name, with the XmlDocument as its only
									// argument. A result that is not a bool makes the unboxing
									// below throw, and the inner catch shows the same failure
									// message.
									object ret = netType.InvokeMember( "CreateNewOutlookContact",
										BindingFlags.InvokeMethod,
										null,
										netClass,
										Args
										);

									if ( (bool)ret == false )
									{
										LocalizedMessageBox.Show( Localization.LoadString( "UNABLE_TO_CREATE_CONTACT" ), HistoryPlugIn.MessageBoxTitle );
									}
								}
								catch ( Exception ex )
								{
									TraceTopics.InteractionHistory.exception( ex, "Exception caught trying to create outlook contact." );
									LocalizedMessageBox.Show( Localization.LoadString( "UNABLE_TO_CREATE_CONTACT" ), HistoryPlugIn.MessageBoxTitle );
								}
							}
							else
							{
								LocalizedMessageBox.Show( Localization.LoadString( "OUTLOOK_CONTACT_HELPER_NOT_REGISTERED" ), HistoryPlugIn.MessageBoxTitle );
							}
						}
						else
						{
							LocalizedMessageBox.Show( Localization.LoadString( "NOT_ENOUGH_CONTACT_INFORMATION_FOR_OUTLOOK" ), HistoryPlugIn.MessageBoxTitle);
						}
					}
					else
					{
						LocalizedMessageBox.Show( Localization.LoadString( "SELECT_HISTORY_ENTRY_FIRST" ), HistoryPlugIn.MessageBoxTitle);
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught creating Outlook Contact." );
				}
			}
			// Runs after the using block on every path, including after caught exceptions, so
			// another click needs the row to be chosen again.
			m_selectedRow = -1;
		}


        /// <summary>
        /// This method creates a contact directory entry from a history entry.
        /// The contact directory of the clicked menu item needs to be watched already.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The arguments for this event.</param>
		private void createICDirectoryEntry_click( object sender, EventArgs e )
		{
			// Creates an entry for the directory carried by the clicked submenu item. It fills the
			// name and business phone from the row and opens the properties dialog for that
			// directory without waiting for it to close.
			using ( TraceTopics.InteractionHistory.scope( "createICDirectoryEntry_click" ) )
			{
				try
				{
					DataRow Row = SelectedDataRow;
					if ( Row != null )
					{
					    // Only a DirectoryToolStripMenuItem sender carries a ContactDirectory.
					    // With any other sender, nothing happens and nothing is shown.
					    DirectoryToolStripMenuItem directoryToolStripMenuItem = sender as DirectoryToolStripMenuItem;
					    if (directoryToolStripMenuItem != null)
					    {
					        TraceTopics.InteractionHistory.note("Creating an EditableContactEntry");
					        EditableContactEntry entry = new EditableContactEntry();
					        if (Row[COLUMN_NAME].ToString().Length > 0)
					        {
					            string fullName = Row[COLUMN_NAME].ToString();
					            entry.DisplayName = fullName; // not sure how to set the FullName
					            // Splits at the first comma into at most two parts. "Doe, Jane"
					            // gives FirstName "Doe" and LastName " Jane", leading space kept,
					            // while "Jane Doe" gives FirstName "Jane Doe" and no LastName.
					            // DisplayName always gets the full text.
					            string[] nameArray = fullName.Split(",".ToCharArray(), 2);
					            if (nameArray.Length >= 1)
					            {
					                entry.FirstName = nameArray[0];
					                if (nameArray.Length >= 2)
					                {
					                    entry.LastName = nameArray[1];
					                }
					            }
					            else
					            {
					                entry.LastName = fullName;
					            }
					        }
					        string phoneNumber = string.Empty;
					        NumberInfo numInfo = Row[COLUMN_NUMBER] as NumberInfo;
					        if (numInfo != null)
					        {
					            phoneNumber = numInfo.RemoteAddress;
					        }
					        else
					        {
					            TraceTopics.InteractionHistory.warning(
                                    "Unexpected: The number column does not contain a NumberInfo object.  Using the column value ToString(): {}",
                                    Row[COLUMN_NUMBER].ToString()
                                    );
					            phoneNumber = Row[COLUMN_NUMBER].ToString();
					        }

					        // An empty number leaves the entry's BusinessPhone untouched.
					        if (string.IsNullOrEmpty(phoneNumber) == false)
					        {
					            // choose the number to fill BusinessPhone with
					            entry.BusinessPhone.PhoneNumber = phoneNumber;
					        }
                            TraceTopics.InteractionHistory.note(
                                "Getting ready to show add entry dialog for directory '{}' (IdentityName: '{}')",
                                directoryToolStripMenuItem.ContactDirectory.Metadata.DisplayName,
                                directoryToolStripMenuItem.ContactDirectory.Metadata.Id
                                );
					        // The directory needs to be already watched, at this point 
					        PropertiesDialog dlg = new PropertiesDialog(entry, directoryToolStripMenuItem.ContactDirectory);
					        // The dialog is owned by the main form when one exists, set to stay on
					        // top, and shown modeless, so this handler returns at once.
					        if ( PrimeForm.Form != null )
					        {
					            dlg.Owner = PrimeForm.Form;
					        }

					        dlg.TopMost = true;

					        // The title becomes the dialog's own text followed by the directory's
					        // display name in parentheses, for example "{text} ( Sales )".
					        dlg.Text = string.Format( "{0} ( {1} )", dlg.Text, directoryToolStripMenuItem.ContactDirectory.Metadata.DisplayName );

					        dlg.Show();
					    }
					}
					else
					{
						LocalizedMessageBox.Show( Localization.LoadString( "SELECT_HISTORY_ENTRY_FIRST" ), HistoryPlugIn.MessageBoxTitle );
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in createICDirectoryEntry_click"  );
				}
			}
			// Cleared on every path, as in the contact helper handler.
			m_selectedRow = -1;
		}

		/// <summary>
		/// A null handler is allowed, since adding null to Click has no effect; this is how parent
		/// items with submenus are created.
		/// </summary>
		private ToolStripMenuItem AddToolStripMenuItem( ContextMenuStrip cm, string MenuStr, EventHandler MenuClickHandler )
		{
			ToolStripMenuItem cacMenu;

			cacMenu = new ToolStripMenuItem( MenuStr );
			cacMenu.Click += MenuClickHandler;
			cm.Items.Add( cacMenu );

			return cacMenu;
		}

		private ToolStripMenuItem AddToolStripMenuItem( ToolStripMenuItem ParentMenu, string MenuStr, EventHandler MenuClickHandler )
		{
			ToolStripMenuItem subMenu;

			subMenu = new ToolStripMenuItem( MenuStr );
			subMenu.Click += MenuClickHandler;
			ParentMenu.DropDownItems.Add( subMenu );

			return subMenu;
		}

        /// <summary>
        /// Adds a menu item for a contact directory that creates an entry in that directory when clicked.
        /// </summary>
        /// <param name="ParentMenu"></param>
        /// <param name="contactDirectory"></param>
        /// <returns></returns>
        private DirectoryToolStripMenuItem AddDirectoryToolStripMenuItem(ToolStripMenuItem ParentMenu, ContactDirectory contactDirectory)
        {
            // Each item carries its ContactDirectory, so createICDirectoryEntry_click can get it
            // back from the sender.
            DirectoryToolStripMenuItem subMenu = new DirectoryToolStripMenuItem(contactDirectory);
            subMenu.Click += new EventHandler(createICDirectoryEntry_click);
            ParentMenu.DropDownItems.Add( subMenu );

            return subMenu;
        }

        /// <summary>
        /// Shows the context menu for the given row of the history.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="loc"></param>
		protected override void ShowContextMenuForRow( int row, Point loc )
		{
            // Builds a new context menu for the given row and shows it at loc. The row is checked
            // against m_dt.Rows.Count and stored in m_selectedRow, which every handler reads
            // through SelectedDataRow when clicked. An out-of-range row resets the selection and
            // shows nothing.
            using ( TraceTopics.InteractionHistory.scope( "ShowContextMenuForRow(row={})", row ) )
            {
    			try
    			{
    				// Make sure this is a valid row in the dataset, so we don't get an invalid index erro
    				// when trying to get the information
    				if ( row < 0 || row >= m_dt.Rows.Count )
    				{
    					m_selectedRow = -1;
    					TraceTopics.InteractionHistory.warning( "Row index {} not in valid range for data table.  Unable to show context menu for row.  Data table has {} rows in it.", row, m_dt.Rows.Count );
    				}
    				else
    				{
    					m_selectedRow = row;

    					DataRow Row = SelectedDataRow;
    					if ( Row != null )
    					{
    						ContextMenuStrip cm = new ContextMenuStrip();

    						// Copies the grid's RightToLeft setting so the menu follows the same
    						// layout direction.
    						cm.RightToLeft = RightToLeft;

    						// Gotta get some kinda row data to display on a row right click.
    						// Row will come in as a string number ( in the future it might be a name if it exists )

    						// Call Number / Name
    						if ( Row[COLUMN_NUMBER].ToString()  != "" )
    						{
    							// The localized MENU_ITEM_CALL template is formatted with the
    							// Number cell's object as argument {0}. The item stays visible but
    							// disabled while the connection is down.
    							ToolStripMenuItem tsmi = AddToolStripMenuItem( cm, String.Format( Localization.LoadString( "MENU_ITEM_CALL" ), Row[COLUMN_NUMBER] ), new EventHandler( callEntry_click ) );
    							tsmi.Enabled = ConnManager.Up;
    						}

    						// Properties
    						AddToolStripMenuItem( cm, Localization.LoadString( "CALL_PROPERTIES" ), new EventHandler( showNotes_click ) );

    						// Add a separator line if we added anything above
    						if ( cm.Items.Count > 0 )
    						{
    							cm.Items.Add( new ToolStripSeparator() );
    						}

    						// Create outlook contact
    						if (ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.YES)
    						{
    							AddToolStripMenuItem( cm, Localization.LoadString( "MENU_ITEM_CREATE_OUTLOOK_CONTACT" ), new EventHandler( createOutlookContact_click ) );
    						}

                            // Add CIC contact
                            ToolStripMenuItem ismi = AddToolStripMenuItem(cm, Localization.LoadString("ADD_TO_IC_DIRECTORY"), null);
                            // The directory submenu is filled only when connected and the
                            // directory configuration is being watched. Otherwise it stays empty
                            // and is disabled below.
                            if (ConnManager.Up && _directoryConfiguration.IsWatching())
                            {
                                // fill the directories submenu with subcategories to attributes
                                var categories = new Hashtable();
                                string directoryCatString = null;
                                string sDirCatString = "";
                                // First pass: creates one category item for each enum value except
                                // Company and Speed, keyed by the enum value in categories. The
                                // label is the text loaded for the key the switch chooses, or the
                                // enum's name when that text is empty.
                                foreach (DirectoryMetadataCategory directoryCategory in
                                    Enum.GetValues(typeof(DirectoryMetadataCategory)))
                                {
                                    // remove "Company", "Speed"
                                    bool add = true;
                                    switch (directoryCategory)
                                    {
                                        case DirectoryMetadataCategory.Company:
                                            directoryCatString = "CATEGORY_COMPANY_DIRECTORIES";
                                            add = false;
                                            break;
                                        case DirectoryMetadataCategory.General:
                                            directoryCatString = "CATEGORY_GENERAL_DIRECTORIES";
                                            break;
                                        case DirectoryMetadataCategory.Speed:
                                            directoryCatString = "CATEGORY_SPEEDDIAL_DIRECTORIES";
                                            add = false;
                                            break;
                                        case DirectoryMetadataCategory.StationGroup:
                                            directoryCatString = "CATEGORY_STATIONGROUP_DIRECTORIES";
                                            break;
                                        case DirectoryMetadataCategory.Workgroup:
                                            directoryCatString = "CATEGORY_WORKGROUP_DIRECTORIES";
                                            break;
                                        case DirectoryMetadataCategory.GroupAndProfile:
                                            directoryCatString = "CATEGORY_GROUPANDPROFILE_DIRECTORIES";
                                            break;
                                        default:
                                            directoryCatString = "";
                                            break;
                                    }
                                    if (add)
                                    {
                                        if (directoryCatString.Length > 0)
                                        {
                                            sDirCatString = Localization.LoadString(directoryCatString);
                                        }

                                        if (sDirCatString.Length == 0)
                                        {
                                            sDirCatString = directoryCategory.ToString();
                                        }
                                        categories[directoryCategory] = AddToolStripMenuItem(ismi, sDirCatString, null);
                                    }
                                }

                                //Get all contact directories
                                ReadOnlyCollection<DirectoryMetadata> directoryMetadataCollection = _directoryConfiguration.GetList();
                                if (directoryMetadataCollection.Count > 0)
                                {
                                    // Second pass: wraps each directory's metadata in a
                                    // ContactDirectory, keeps only those where CanCreateEntry is
                                    // true, and groups them into an ArrayList per Category. Groups
                                    // for Company or Speed are built too, but they have no
                                    // category item.
                                    var directoryMetadataContacDirectorieslHash = new Hashtable();
                                    // Build ContactDirectories dirctionary based on the directory type
                                    foreach (DirectoryMetadata directoryMetadata in directoryMetadataCollection)
                                    {
                                        var contactDirectory = new ContactDirectory(_directoriesManager,
                                                                                    directoryMetadata);
                                        if (contactDirectory.CanCreateEntry())
                                        {
                                            var DirectorieslList = (ArrayList)directoryMetadataContacDirectorieslHash[directoryMetadata.Category] ?? new ArrayList();
                                            DirectorieslList.Add(contactDirectory);
                                            directoryMetadataContacDirectorieslHash[directoryMetadata.Category] = DirectorieslList;
                                        }
                                    }

                                    // Third pass: goes through the enum order, so categories
                                    // appear in that order. Within a category that has both an
                                    // item and a group, the directories are sorted with
                                    // ContactDirectoryComparer and added as items.
                                    foreach (DirectoryMetadataCategory directoryMetadataEnum in
                                        Enum.GetValues(typeof(DirectoryMetadataCategory)))
                                    {
                                        // Add menu items for each directory category found
                                        if (categories.Contains(directoryMetadataEnum) &&
                                            directoryMetadataContacDirectorieslHash.ContainsKey(directoryMetadataEnum))
                                        {
                                            var sortingArrayList = (ArrayList)directoryMetadataContacDirectorieslHash[directoryMetadataEnum] ?? new ArrayList();
                                            sortingArrayList.Sort(new ContactDirectoryComparer());
                                            foreach (ContactDirectory CTD in sortingArrayList)
                                            {
                                                AddDirectoryToolStripMenuItem((ToolStripMenuItem)categories[directoryMetadataEnum], CTD);
                                            }
                                        }
                                    }
                                }
                                // Remove the parent menu ISMI if there are no directories where the user can create an entry
                                for (int i = ismi.DropDownItems.Count - 1; i >= 0; i--)
                                {
                                    var dstsmi = ismi.DropDownItems[i] as ToolStripMenuItem;
                                    if ((dstsmi != null) && (dstsmi.DropDownItems.Count == 0))
                                    {
                                        ismi.DropDownItems.RemoveAt(i);
                                    }
                                }

                            }
                            // Disabled when no category survived, which also covers the
                            // disconnected and unwatched cases.
                            ismi.Enabled = ismi.DropDownItems.Count > 0;

                            // quick call rules menu
                            AddQuickCallRulesMenu(cm);

    						if ( cm.Items.Count > 0 )
    						{
    							// loc is taken relative to this control.
    							cm.Show( this, loc );
    						}
    					}
    				}
    			}
    			catch ( Exception ex )
    			{
    				TraceTopics.InteractionHistory.exception( ex, "Exception caught in ShowContextMenu" );
    			}
            }
		}

		/// <summary>
		/// Adds the quick call rules item only when personal rules are available. It holds the
		/// always-to-voicemail rule, a separator, then the custom rule.
		/// </summary>
		protected void AddQuickCallRulesMenu( ContextMenuStrip mainContextMenu )
		{
			using ( Tracing.scope() )
			{
				if ( PersonalRules.AreAvailableForUse )
				{
					var quickCallRulesMenu = AddToolStripMenuItem( mainContextMenu, QuickCallRule.FeatureName, null );
					AddQuickCallRuleSubmenu( quickCallRulesMenu, new AlwaysSendDirectlyToVoicemailQuickCallRule() );
					quickCallRulesMenu.DropDownItems.Add( new ToolStripSeparator() );
					AddQuickCallRuleSubmenu( quickCallRulesMenu, new CreateCustomQuickCallRule() );
				}
			}
		}

		protected void AddQuickCallRuleSubmenu( ToolStripMenuItem quickCallRulesMenu, QuickCallRule rule  )
		{
			using ( Tracing.scope() )
			{
				var ruleMenu = new ToolStripMenuItem( rule.Name );
				// Reads SelectedDataRow at click time, not when the menu is built, and uses the
				// rule captured from this call.
				ruleMenu.Click += (sender, e) =>
				{
					DataRow Row = SelectedDataRow;
					if ( Row == null )
					{
						Tracing.warning( "Clicked on quick call rule, but nothing to do" );
						return;
					}

					var CallHistoryItem = Row[ COLUMN_CALL_HISTORY ] as CallHistoryInfo;
					if ( CallHistoryItem == null )
					{
						Tracing.warning( "Clicked on quick call rule, but the row has no call history item" );
						return;
					}
					// The interaction is identified only by the history item's call id.
					var interaction = new Interaction( CallHistoryItem.CallId );

					// Both remote attributes must be present. The as-string casts below pass null
					// for any value that is not a string.
					if ( !CallHistoryItem.Attributes.Contains( "Eic_RemoteId" )
					     || !CallHistoryItem.Attributes.Contains( "Eic_RemoteAddress" ) )
					{
						Tracing.error( "call history item doesn't contain remote ID information!!" );
						return;
					}

					rule.Execute( interaction, CallHistoryItem.Attributes[ "Eic_RemoteId" ] as string, CallHistoryItem.Attributes[ "Eic_RemoteAddress" ] as string );
				};
				quickCallRulesMenu.DropDownItems.Add( ruleMenu );
			}
		}


        /// <summary>
        /// This method performs the default action (i.e. make a call using the number in the history entry) 
        /// when double clicking on a history entry
        /// </summary>
        /// <param name="row"></param>
		protected override void PerformDefaultActionForRow( int row )
        {
            using (TraceTopics.InteractionHistory.scope( "PerformDefaultActionForRow" ) )
            {
                // When disconnected a double click returns at once without a message, so
                // callEntry_click and its connection-down message box are not reached from here.
                if (!ConnManager.Up)
                {
                    return;
                }
    			try
    			{
                    // Make sure the data table is defined and there are rows in it
    			    if (m_dt != null)
    			    {
                        if (row >= 0 && row < m_dt.Rows.Count)
    					{
                            TraceTopics.InteractionHistory.note("Performing default action for row {}", row );
                        
    						// callEntry_click reads the row through SelectedDataRow, so the index
    						// must be stored first; it stays set afterwards.
    						m_selectedRow = row;

                            // the callEntry_click function does not use the parameters so passing null is cleaner than creating a new eventArgs to do it :)
    						callEntry_click( null, EventArgs.Empty );
                        }
                        else
                        {
                            TraceTopics.InteractionHistory.note("Nothing to do.  Directory control was asked to perform default action for row {} but that row doesn't exist.", row );
                        }
    			    }
                    else
                    {
                        TraceTopics.InteractionHistory.note("Data table is not set up yet.  Directory control cannot perform default action for row {} when the data table isn't available.", row );
                    }
    			}
    			catch ( Exception ex )
    			{
    				TraceTopics.InteractionHistory.exception( ex, "Exception caught in PerformDefaultActionForRow" );
    			}
            }
        }
		protected override ColumnType GetColumnStyle( DataColumn p_datacolumn )
		{
			// Disposition is drawn as an icon and the internal item column gets no column at all;
			// every other column, Filler and CallID included, is a label.
			switch ( p_datacolumn.ColumnName )
			{
				case COLUMN_DISPOSITION:
					return ColumnType.Icon;
				case COLUMN_NUMBER:
					return ColumnType.Label; // treat like a dial string for character sub-set compares...
				case COLUMN_START:
				case COLUMN_END:
					return ColumnType.Label;
				case COLUMN_DURATION:
					return ColumnType.Label;
				case COLUMN_CALL_HISTORY:
					return ColumnType.DontCreate;
				default:
					return ColumnType.Label;
			}

		}

		protected override string DefaultSort()
		{
			using ( TraceTopics.InteractionHistory.scope( "DefaultSort" ) )
			{
				string str = "";

				// Sorts on Start descending when that column exists; otherwise it falls back to
				// the base grid's default sort.
				if (base.DataTable.Columns.Contains (COLUMN_START ) )
				{
					str = COLUMN_START + " DESC";
				}
				else
				{
					str = base.DefaultSort();
				}

				TraceTopics.InteractionHistory.note( "Returning '{}' for default sort.", str );

				return str;
			}

		}

		/// <summary>Tells the grey-out code if a given column should be hidden or not.</summary>
		/// <remarks>If this function returns true for a given column, that column will be greyed
		/// out when a directory is shown in an inactive tab.  If this function returns false
		/// the column will not be greyed.</remarks>
		protected override bool ShowGreyedOut( string strColName )
		{
			// We only want to grey out columns that would normally not
			// have dashes or numbers or something in it.
			if ( strColName == COLUMN_NUMBER )
			{
				// The number column is greyed while the connection is down; other columns follow
				// the base grid's rule.
				return !ConnManager.Up;
			}
			else
			{
				return base.ShowGreyedOut( strColName );
			}
		}

		/// <summary>
		/// Finds the row already holding this call. A null item or a call id of 0 gives null, which
		/// means a new row. A single match is returned as is. For several rows with the same id,
		/// the first whose Start cell Equals the item's BeginTime wins; if none does, the result is
		/// null.
		/// </summary>
		private DataRow RowForHistoryItem( CallHistoryInfo hi )
		{
			DataRow ret_row = null;

			try
			{
				if ( hi != null && hi.CallId != 0 )
				{
					DataRowView [] drv = m_dv_id.FindRows( hi.CallId );
					if ( drv != null && drv.Length > 0 )
					{
						if ( drv.Length == 1 )
						{
							ret_row = drv[ 0 ].Row;
						}
						else
						{
							// find the row with the same start time
							for( int i=0; i<drv.Length; ++i )
							{
								if ( drv[ i ].Row[ COLUMN_START ].Equals( hi.BeginTime ) )
								{
									ret_row = drv[ i ].Row;
									break;
								}
							}
						}
					}
				}
			}
			catch ( Exception ex )
			{
				TraceTopics.InteractionHistory.exception( ex, "Exception caught in RowForHistoryItem" );
			}

			return ret_row;
		}

		/// <summary>
		/// The class lists IDisposable again, so calls made through that interface land on this
		/// method, which runs Cleanup.
		/// </summary>
		public void Dispose()
		{
			using ( TraceTopics.InteractionHistory.scope( "Dispose" ) )
			{
				Cleanup();
			}
		}

		/// <summary>
		/// On a new connection: starts watching the directory configuration if it is not already
		/// watched, turns on call history events on the session, subscribes to added items, queries
		/// the full history and re-applies greying.
		/// </summary>
		public void NewConn()
		{
			using ( TraceTopics.InteractionHistory.scope( "NewConn" ) )
			{
				try
				{
                    if (!_directoryConfiguration.IsWatching())
                    {
                        // The completion callback only logs an error, if one is reported.
                        _directoryConfiguration.StartWatchingAsync(this.StartWatchingDirectoryConfigCompleted, null);
                    }
                    ConnManager.Session.WatchCallHistoryEvents( true );
                    ConnManager.GeneralEvents.CallHistoryItemAdded += new CallHistoryItemAddedEvent( CallHistItemAdded );

                    // Force an update of data..
                    UpdateData();

                    base.GreyOutLabelColumns();
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionHistory.exception( ex, "Exception caught in NewConn" );
                }
            }
        }

        /// <summary>Frees access to CIC call history.</summary>
		public void ConnKilled()
		{
            using ( TraceTopics.InteractionHistory.scope( "ConnKilled" ) )
            {
                try
                {
                    // Stops the watch without a completion callback and unsubscribes from added
                    // items. The rows already loaded stay in the table.
                    if (_directoryConfiguration.IsWatching())
                    {
                        _directoryConfiguration.StopWatchingAsync(null, null);
                    }
                    ConnManager.GeneralEvents.CallHistoryItemAdded -= new CallHistoryItemAddedEvent( CallHistItemAdded );
                    base.GreyOutLabelColumns();
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in ConnKilled" );
				}
			}
		}

		/// <summary>
		/// Leaves the data untouched, so the last loaded history stays visible with the number
		/// column greyed.
		/// </summary>
		public void ConnDown()
		{
			using ( TraceTopics.InteractionHistory.scope ( "ConnDown" ) )
			{
				try
				{
					// Fix the greying, so it's greyed out when we are down.
					base.GreyOutLabelColumns();
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in ConnDown" );
				}
			}
		}

		public void ConnUp()
		{
			using ( TraceTopics.InteractionHistory.scope( "ConnUp" ) )
			{
				try
				{
					// Force an update of data.. they are stale
					UpdateData();

					// Fix the greying, so it's not greyed out when we are down.
					base.GreyOutLabelColumns();
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in ConnUp" );
				}
			}
		}

        /// <summary>
        /// This is the method set as the callback when the watch async call is setup on the DirectoryConfiguration object.  This means 
        /// this callback is called when directory configuration watching has been successfully started
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartWatchingDirectoryConfigCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Only the error's message is logged; success needs no action here.
            if (e.Error != null)
            {
                TraceTopics.InteractionHistory.warning( "Error received from starting directory configuration watch: {}", e.Error.Message );
            }
        }

        /// <summary>
        /// Refreshes the history data when the enabled status of the plug-in changes.
        /// </summary>
        private void HistoryPlugIn_StatusChanged()
		{
			using ( TraceTopics.InteractionHistory.scope( "HistoryPlugIn_StatusChanged" ) )
			{
				try
				{
					// When the plug-in has just been disabled, UpdateData neither clears nor
					// queries, so the rows already shown remain.
					UpdateData();
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in HistoryPlugIn_StatusChanged" );
				}
			}
		}

		/// <summary>
		/// Handler for the CallHistoryItemAdded event that NewConn subscribes. It may arrive off
		/// the control's thread, and then it re-posts itself with the same item.
		/// </summary>
		protected void CallHistItemAdded ( CallHistoryInfo HistoryItem )
		{
			using ( TraceTopics.InteractionHistory.scope( "CallHistItemAdded" ) )
			{
				try
				{
					// In the beginning, the form may not be initialized.
					// This may be a result of the user closing the session manager window very quickly at startup.
					// In this case, there's nothing to do, so return.
					if ( IsDisposed || Disposing )
					{
						return;
					}

					// Only InvokeRequired is tested here; ItemsLoaded also compares against the
					// constructing thread.
					if ( InvokeRequired ) // make sure we are on the forms thread ( serialized events, etc )
					{
						TraceTopics.InteractionHistory.note( "CallHistItemAdded (invoke)" );
						CallHistItemAddedDelegate Callback = new CallHistItemAddedDelegate( this.CallHistItemAdded );

						this.BeginInvoke( Callback, new object[]{ HistoryItem } );
					}
					else
					{
						if (HistoryItem != null)
						{
							// A known call id updates its row in place, while an unknown id or an
							// id of 0 appends a new row.
							if (!AddHistoryItemToTable(HistoryItem))
							{
								TraceTopics.InteractionHistory.error( "Unable to add history item for call {}", HistoryItem.CallId );
							}
						}
						else
						{
							TraceTopics.InteractionHistory.error( "HistoryItem passed back on CallHistoryItemAdded event callback was null.  Nothing to add." );
						}
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.InteractionHistory.exception( ex, "Exception caught in CallHistItemAdded" );
				}
			}
		}

	}
}
