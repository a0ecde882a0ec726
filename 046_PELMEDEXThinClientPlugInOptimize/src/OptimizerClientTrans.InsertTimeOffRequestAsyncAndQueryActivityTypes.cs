/*
 * Builds stored-procedure transactions and runs them through the shared TransactionClient: a
 * Begin/End pair inserts a time-off request asynchronously, and a separate call queries activity
 * types synchronously. Each method fills a TransactionData with a procedure name, a transaction
 * name and an ordered list of typed parameters, then hands it to the client. Before a run, the
 * client's transaction-scope settings get a provider and a read-only flag, but only where they
 * still hold their library defaults. The scope is reset once results are read or an error is
 * raised. Output values come back in Tables[0] at the position of their parameter, and data rows
 * come back in later tables. EndInsertTimeOffRequest must be called on the IAsyncResult from
 * BeginInsertTimeOffRequest, because only End reads the success code and resets the scope.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	using System;
	using System.Globalization;

	using PELMEDEX.IceLib;
	using PELMEDEX.IceLib.Data.TransactionBuilder;

	public partial class OptimizerClientTrans
	{
		//*************************************************************************

		//-------------------------------------------------------------------------

// 		public TransactionClient		TransactionClient  // declared once, in OptimizerClientTrans.cs
// 														{
// 															// The client must be assigned before any transaction
// 															// method is called, because each method uses it
// 															// directly.
// 															get	{	return m_TransactionClient;	}
// 															set	{	m_TransactionClient = value;	}
// 														}

		//-------------------------------------------------------------------------

		public IAsyncResult 			BeginInsertTimeOffRequest( AsyncCallback callback, object state, CTimeOffRequest p_TimeOffRequest )
														{
															// The whole build runs inside a trace scope, so its
															// trace lines are grouped and the scope closes even
															// when building the parameters throws.
															using( TraceTopics.OptimizerClientTrans.scope() )
															{
																// The parameter list built below must match the
																// insert transaction in count and order, because
																// EndInsertTimeOffRequest reads the output back
																// purely by position.
																TransactionData		transactionData						= new TransactionData();
																transactionData.ProcedureName										= "InsertTimeOffRequest";
																transactionData.TransactionName										= "spo_insert_TimeOffRequest";
																// Provider is filled only while it still equals the
																// library default, so a provider the caller already
																// set on the shared scope is kept; ReadOnly below is
																// guarded the same way.
																if ( TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
																{
																	// The provider text is used exactly as written; it
																	// stays on the shared scope until a Reset call
																	// clears it.
																	TransactionClient.TransactionSettingsTransactionScope.Provider 	= @"PELMEDEX.I3DBTranSPProvider.1";
																}
																if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
																{
																	// An insert writes data, so the scope is marked not
																	// read-only; Boolean.Parse of the literal yields
																	// false.
																	TransactionClient.TransactionSettingsTransactionScope.ReadOnly 	= Boolean.Parse( @"False" );
																}
																// Parameter 0 of 18. Every input parameter follows
																// one shape: direction Input, a Value taken from the
																// request, and a DataType chosen by the matching
																// _NULL_ flag rather than by the value itself.
																TransactionParameter	transactionParameter_0				= new TransactionParameter();
																transactionParameter_0.Type											= ParameterType.Input;
																// A null string leaves Value unassigned instead of
																// throwing on ToString; whether the parameter is
																// sent as null is decided by the flag below, not by
																// this check.
																if ( p_TimeOffRequest.strTimeOffRequestID != null )
																{
																	transactionParameter_0.Value									= p_TimeOffRequest.strTimeOffRequestID.ToString();
																}
																// The flag alone picks String_Null or String. A
																// non-null string with the flag set still goes out
																// with the null type, and a null string with the
																// flag clear goes out as String with no Value.
																if ( p_TimeOffRequest.strTimeOffRequestID_NULL_ )
																{
																	transactionParameter_0.DataType									= ParameterDataType.String_Null;
																}
																else
																{
																	transactionParameter_0.DataType									= ParameterDataType.String;
																}
																transactionData.Parameters.Add( transactionParameter_0 );
																// Parameters 1 and 2 repeat the string pattern for
																// the agent and scheduling-unit identifiers.
																TransactionParameter	transactionParameter_1				= new TransactionParameter();
																transactionParameter_1.Type											= ParameterType.Input;
																if ( p_TimeOffRequest.strAgentID != null )
																{
																	transactionParameter_1.Value									= p_TimeOffRequest.strAgentID.ToString();
																}
																if ( p_TimeOffRequest.strAgentID_NULL_ )
																{
																	transactionParameter_1.DataType									= ParameterDataType.String_Null;
																}
																else
																{
																	transactionParameter_1.DataType									= ParameterDataType.String;
																}
																transactionData.Parameters.Add( transactionParameter_1 );
																TransactionParameter	transactionParameter_2				= new TransactionParameter();
																transactionParameter_2.Type											= ParameterType.Input;
																if ( p_TimeOffRequest.strSchedulingUnitID != null )
																{
																	transactionParameter_2.Value									= p_TimeOffRequest.strSchedulingUnitID.ToString();
																}
																if ( p_TimeOffRequest.strSchedulingUnitID_NULL_ )
																{
																	transactionParameter_2.DataType									= ParameterDataType.String_Null;
																}
																else
																{
																	transactionParameter_2.DataType									= ParameterDataType.String;
																}
																transactionData.Parameters.Add( transactionParameter_2 );
																TransactionParameter	transactionParameter_3				= new TransactionParameter();
																transactionParameter_3.Type											= ParameterType.Input;
																// No null check is made for numeric fields: Value is
																// always filled from ToString, and the flag then
																// picks Int32 or Int32_Null. For example, a request
																// type of 3 is sent as the text "3".
																transactionParameter_3.Value										= p_TimeOffRequest.nRequestType.ToString();
																if ( p_TimeOffRequest.nRequestType_NULL_ )
																{
																	transactionParameter_3.DataType									= ParameterDataType.Int32_Null;
																}
																else
																{
																	transactionParameter_3.DataType									= ParameterDataType.Int32;
																}
																transactionData.Parameters.Add( transactionParameter_3 );
																TransactionParameter	transactionParameter_4				= new TransactionParameter();
																transactionParameter_4.Type											= ParameterType.Input;
																// Request state (parameter 4) and length (parameter
																// 5) follow the same numeric pattern as the request
																// type.
																transactionParameter_4.Value										= p_TimeOffRequest.nRequestState.ToString();
																if ( p_TimeOffRequest.nRequestState_NULL_ )
																{
																	transactionParameter_4.DataType									= ParameterDataType.Int32_Null;
																}
																else
																{
																	transactionParameter_4.DataType									= ParameterDataType.Int32;
																}
																transactionData.Parameters.Add( transactionParameter_4 );
																TransactionParameter	transactionParameter_5				= new TransactionParameter();
																transactionParameter_5.Type											= ParameterType.Input;
																transactionParameter_5.Value										= p_TimeOffRequest.nLength.ToString();
																if ( p_TimeOffRequest.nLength_NULL_ )
																{
																	transactionParameter_5.DataType									= ParameterDataType.Int32_Null;
																}
																else
																{
																	transactionParameter_5.DataType									= ParameterDataType.Int32;
																}
																transactionData.Parameters.Add( transactionParameter_5 );
																TransactionParameter	transactionParameter_6				= new TransactionParameter();
																transactionParameter_6.Type											= ParameterType.Input;
																// Dates are written with the escaped pattern and
																// invariant format info: four-digit year, month and
																// day joined by dashes, then a 24-hour time with
																// milliseconds. The text is therefore independent of
																// the current culture, and the value is formatted as
																// stored, with no time-zone conversion here.
																transactionParameter_6.Value										= p_TimeOffRequest.dtStartDateTimeUTC.ToString( @"yyyy\-MM\-dd HH\:mm\:ss\.fff", DateTimeFormatInfo.InvariantInfo );
																if ( p_TimeOffRequest.dtStartDateTimeUTC_NULL_ )
																{
																	transactionParameter_6.DataType									= ParameterDataType.DateTime_Null;
																}
																else
																{
																	transactionParameter_6.DataType									= ParameterDataType.DateTime;
																}
																transactionData.Parameters.Add( transactionParameter_6 );
																TransactionParameter	transactionParameter_7				= new TransactionParameter();
																transactionParameter_7.Type											= ParameterType.Input;
																// The end time uses the same invariant date text;
																// the nullness of each date is again decided only by
																// its _NULL_ flag.
																transactionParameter_7.Value										= p_TimeOffRequest.dtEndDateTimeUTC.ToString( @"yyyy\-MM\-dd HH\:mm\:ss\.fff", DateTimeFormatInfo.InvariantInfo );
																if ( p_TimeOffRequest.dtEndDateTimeUTC_NULL_ )
																{
																	transactionParameter_7.DataType									= ParameterDataType.DateTime_Null;
																}
																else
																{
																	transactionParameter_7.DataType									= ParameterDataType.DateTime;
																}
																transactionData.Parameters.Add( transactionParameter_7 );
																TransactionParameter	transactionParameter_8				= new TransactionParameter();
																transactionParameter_8.Type											= ParameterType.Input;
																// The text is whatever bPaidTime.ToString returns,
																// and its flag pairs it with Boolean or
																// Boolean_Null.
																transactionParameter_8.Value										= p_TimeOffRequest.bPaidTime.ToString();
																if ( p_TimeOffRequest.bPaidTime_NULL_ )
																{
																	transactionParameter_8.DataType									= ParameterDataType.Boolean_Null;
																}
																else
																{
																	transactionParameter_8.DataType									= ParameterDataType.Boolean;
																}
																transactionData.Parameters.Add( transactionParameter_8 );
																TransactionParameter	transactionParameter_9				= new TransactionParameter();
																transactionParameter_9.Type											= ParameterType.Input;
																// Description and the submitter's user ID
																// (parameters 9 and 10) follow the string pattern,
																// including leaving Value unset when the string is
																// null.
																if ( p_TimeOffRequest.strDescription != null )
																{
																	transactionParameter_9.Value									= p_TimeOffRequest.strDescription.ToString();
																}
																if ( p_TimeOffRequest.strDescription_NULL_ )
																{
																	transactionParameter_9.DataType									= ParameterDataType.String_Null;
																}
																else
																{
																	transactionParameter_9.DataType									= ParameterDataType.String;
																}
																transactionData.Parameters.Add( transactionParameter_9 );
																TransactionParameter	transactionParameter_10				= new TransactionParameter();
																transactionParameter_10.Type										= ParameterType.Input;
																if ( p_TimeOffRequest.strSubmitterUserID != null )
																{
																	transactionParameter_10.Value									= p_TimeOffRequest.strSubmitterUserID.ToString();
																}
																if ( p_TimeOffRequest.strSubmitterUserID_NULL_ )
																{
																	transactionParameter_10.DataType								= ParameterDataType.String_Null;
																}
																else
																{
																	transactionParameter_10.DataType								= ParameterDataType.String;
																}
																transactionData.Parameters.Add( transactionParameter_10 );
																TransactionParameter	transactionParameter_11				= new TransactionParameter();
																transactionParameter_11.Type										= ParameterType.Input;
																// The submitted, reviewed and modified times
																// (parameters 11, 13 and 14) use the same invariant
																// date format as the start time.
																transactionParameter_11.Value										= p_TimeOffRequest.dtSubmittedDateTimeUTC.ToString( @"yyyy\-MM\-dd HH\:mm\:ss\.fff", DateTimeFormatInfo.InvariantInfo );
																if ( p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_ )
																{
																	transactionParameter_11.DataType								= ParameterDataType.DateTime_Null;
																}
																else
																{
																	transactionParameter_11.DataType								= ParameterDataType.DateTime;
																}
																transactionData.Parameters.Add( transactionParameter_11 );
																TransactionParameter	transactionParameter_12				= new TransactionParameter();
																transactionParameter_12.Type										= ParameterType.Input;
																// Reviewer and modifier user IDs (parameters 12 and
																// 15) follow the string pattern.
																if ( p_TimeOffRequest.strReviewerUserID != null )
																{
																	transactionParameter_12.Value									= p_TimeOffRequest.strReviewerUserID.ToString();
																}
																if ( p_TimeOffRequest.strReviewerUserID_NULL_ )
																{
																	transactionParameter_12.DataType								= ParameterDataType.String_Null;
																}
																else
																{
																	transactionParameter_12.DataType								= ParameterDataType.String;
																}
																transactionData.Parameters.Add( transactionParameter_12 );
																TransactionParameter	transactionParameter_13				= new TransactionParameter();
																transactionParameter_13.Type										= ParameterType.Input;
																transactionParameter_13.Value										= p_TimeOffRequest.dtReviewedDateTimeUTC.ToString( @"yyyy\-MM\-dd HH\:mm\:ss\.fff", DateTimeFormatInfo.InvariantInfo );
																if ( p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_ )
																{
																	transactionParameter_13.DataType								= ParameterDataType.DateTime_Null;
																}
																else
																{
																	transactionParameter_13.DataType								= ParameterDataType.DateTime;
																}
																transactionData.Parameters.Add( transactionParameter_13 );
																TransactionParameter	transactionParameter_14				= new TransactionParameter();
																transactionParameter_14.Type										= ParameterType.Input;
																transactionParameter_14.Value										= p_TimeOffRequest.dtModifyDateTimeUTC.ToString( @"yyyy\-MM\-dd HH\:mm\:ss\.fff", DateTimeFormatInfo.InvariantInfo );
																if ( p_TimeOffRequest.dtModifyDateTimeUTC_NULL_ )
																{
																	transactionParameter_14.DataType								= ParameterDataType.DateTime_Null;
																}
																else
																{
																	transactionParameter_14.DataType								= ParameterDataType.DateTime;
																}
																transactionData.Parameters.Add( transactionParameter_14 );
																TransactionParameter	transactionParameter_15				= new TransactionParameter();
																transactionParameter_15.Type										= ParameterType.Input;
																if ( p_TimeOffRequest.strModifierUserID != null )
																{
																	transactionParameter_15.Value									= p_TimeOffRequest.strModifierUserID.ToString();
																}
																if ( p_TimeOffRequest.strModifierUserID_NULL_ )
																{
																	transactionParameter_15.DataType								= ParameterDataType.String_Null;
																}
																else
																{
																	transactionParameter_15.DataType								= ParameterDataType.String;
																}
																transactionData.Parameters.Add( transactionParameter_15 );
																TransactionParameter	transactionParameter_16				= new TransactionParameter();
																transactionParameter_16.Type										= ParameterType.Input;
																// Version is the last input, at position 16.
																transactionParameter_16.Value										= p_TimeOffRequest.nVersion.ToString();
																if ( p_TimeOffRequest.nVersion_NULL_ )
																{
																	transactionParameter_16.DataType								= ParameterDataType.Int32_Null;
																}
																else
																{
																	transactionParameter_16.DataType								= ParameterDataType.Int32;
																}
																transactionData.Parameters.Add( transactionParameter_16 );
																// Position 17 holds the only output, an Int32 with
																// no value. EndInsertTimeOffRequest reads it from
																// row 17 of Tables[0], so adding or removing an
																// input above shifts that row, and the End method
																// has to change with it.
																TransactionParameter	transactionParameter_17				= new TransactionParameter();
																transactionParameter_17.Type										= ParameterType.Output;
																transactionParameter_17.DataType									= ParameterDataType.Int32;
																transactionData.Parameters.Add( transactionParameter_17 );
																// The whole parameter list is dumped at verbose
																// level before the hand-off.
																TraceTopics.OptimizerClientTrans.verbose( "Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString() );
																// BeginExecute starts the run and passes callback
																// and state through. The scope settings applied
																// above are not reset here; EndInsertTimeOffRequest
																// resets them on each path it completes.
																return 			TransactionClient.BeginExecute( transactionData, callback, state );
							}
														}

		//-------------------------------------------------------------------------

		public void 					EndInsertTimeOffRequest( IAsyncResult result, out long p_nSuccessCode )
														{
															// Completes the insert started by
															// BeginInsertTimeOffRequest, returns its output
															// value in p_nSuccessCode and resets the shared
															// scope.
															using( TraceTopics.OptimizerClientTrans.scope() )
							{
																TransactionData		transactionData;
																// EndExecute gives back the completed
																// TransactionData through its out parameter together
																// with a success flag; on failure that data is still
																// read for its WarningMessage.
																bool				bSuccess							= TransactionClient.EndExecute( result, out transactionData );
																if ( !bSuccess )
																{
																	TraceTopics.OptimizerClientTrans.error( @"TransactionClient.EndExecute(result, out transactionData) returned FALSE" );
																	// On failure the code is zeroed and the scope is
																	// reset, so the next transaction starts from
																	// defaults. The warning text is stored in LastError,
																	// and the thrown IceLibException carries only the
																	// client's generic execution-error string.
																	p_nSuccessCode									= 0;
																	TransactionClient.TransactionSettingsTransactionScope.Reset();
																	IceLibException	exception						= new IceLibException( TransactionClient.TransactionExecutionErrorString );
																	TraceTopics.OptimizerClientTrans.error( @"Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage );
																	TransactionClient.LastError						= transactionData.WarningMessage;
																	throw exception;
																}
																// 0 is the result whenever the output comes back
																// null or empty.
																p_nSuccessCode										= 0;
																// Provider and ReadOnly get the same conditional
																// values as in BeginInsertTimeOffRequest before the
																// output is read.
																if ( TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
																{
																	TransactionClient.TransactionSettingsTransactionScope.Provider 	= @"PELMEDEX.I3DBTranSPProvider.1";
																}
																if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
																{
																	TransactionClient.TransactionSettingsTransactionScope.ReadOnly 	= Boolean.Parse( @"False" );
																}
																TraceTopics.OptimizerClientTrans.note( @"Output parameters: " );
																// The output parameter sits at position 17, so
																// Tables[0] needs at least 18 rows. With fewer rows
																// the result does not fit this transaction's layout,
																// and a data-format error is raised.
																if ( transactionData.ResultSet.Tables[0].Rows.Count > 17 )
																{
																	// Column 2 acts as a null indicator: a value of 1
																	// means the output came back NULL, and the success
																	// code stays 0.
																	if ( Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[17][2].ToString() ) == 1 )
																	{
																		TraceTopics.OptimizerClientTrans.note( @"p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[17][3] = NULL" );
																	}
																	else if ( transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0 )
																	{
																		// Otherwise a non-empty column 3 is converted to
																		// long; if column 3 holds "5", the code becomes 5.
																		// An empty column 3 leaves it at 0 and is only
																		// logged.
																		p_nSuccessCode									= Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[17][3] );
																		TraceTopics.OptimizerClientTrans.note( @"p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[17][3] = {}", p_nSuccessCode );
									}
									else
									{
																		TraceTopics.OptimizerClientTrans.note( @"No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[17][3])" );
									}
								}
								else
								{
																	// The scope is reset before throwing so the next
																	// call does not inherit this call's settings. The
																	// detail text goes to LastError, while the exception
																	// carries the client's generic data-format string.
																	TransactionClient.TransactionSettingsTransactionScope.Reset();
																	TraceTopics.OptimizerClientTrans.error( @"The result set format contained an error.  Throwing exception." );
																	TraceTopics.OptimizerClientTrans.note( @"Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count );
																	TransactionClient.LastError						= @"Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count.ToString() + @".";
																	throw new IceLibException( TransactionClient.DataFormatErrorString );
																}
																// Reset on the success path as well, so the next
																// transaction on this client starts again from
																// default settings.
																TransactionClient.TransactionSettingsTransactionScope.Reset();
							}
														}

		//-------------------------------------------------------------------------

		public void						QueryActivityTypes( ref CActivityTypeArray p_ActivityTypeArray, ref long p_nSuccessCode )
														{
															// Runs the activity-type query synchronously. It
															// sends one Int32 output parameter, turns the rows
															// of the first data table into CActivityType items
															// added to p_ActivityTypeArray, and reads the
															// success code from Tables[0].
															using( TraceTopics.OptimizerClientTrans.scope() )
															{
																TransactionData	transactionData						= new TransactionData();
																transactionData.ProcedureName										= @"QueryActivityTypes";
																transactionData.TransactionName										= @"spo_query_ActivityTypes";
																if ( TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
		{
																	TransactionClient.TransactionSettingsTransactionScope.Provider 	= @"PELMEDEX.I3DBTranSPProvider.1";
																}
																// The query only reads, so the scope is marked
																// read-only, unless the caller has already moved
																// ReadOnly off its default.
																if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
																{
																	TransactionClient.TransactionSettingsTransactionScope.ReadOnly 	= Boolean.Parse( @"True" );
																}
																// The only parameter is the output success code at
																// position 0, which is why its value is read from
																// row 0 of Tables[0] below.
																TransactionParameter	transactionParameter_0			= new TransactionParameter();
																transactionParameter_0.Type										= ParameterType.Output;
																transactionParameter_0.DataType									= ParameterDataType.Int32;
																transactionData.Parameters.Add( transactionParameter_0 );
																TraceTopics.OptimizerClientTrans.verbose( "Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString() );
																// Execute runs the transaction to completion;
																// transactionData is passed by ref, and all results
																// are read from what it holds after the call.
																if ( TransactionClient.Execute( ref transactionData ) )
																{
																	TraceTopics.OptimizerClientTrans.note( @"Result Sets:" );
																	// Tables[0] carries output-parameter values, so data
																	// tables start at index 1.
																	int	curResultSet								= 0;
																	++curResultSet;
																	// A first data table with at least one row, exactly
																	// one column and a first value of 2 is treated as a
																	// row-count set and skipped, moving on to table 2.
																	// Any other shape is read as the activity types.
																	if ( transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 && Int64.Parse( transactionData.ResultSet.Tables[curResultSet].Rows[0][ 0 ].ToString(),CultureInfo.InvariantCulture ) == 2 )
																	{
																		TraceTopics.OptimizerClientTrans.note( @"Result set {} is a row count result set.  Skipping.", curResultSet );
																		++curResultSet;
																	}
																	// After any skip, the chosen index must name an
																	// existing table. With three tables, indexes 0 to 2
																	// are valid, so an index of 3 raises a data-format
																	// error. The message reports Count - 1, the number
																	// of tables after Tables[0].
																	if ( curResultSet >= transactionData.ResultSet.Tables.Count )
																	{
																		TransactionClient.TransactionSettingsTransactionScope.Reset();
																		TraceTopics.OptimizerClientTrans.error( @"The result set format contained an error.  Throwing IceLibException." );
																		TraceTopics.OptimizerClientTrans.note( @"Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1 );
																		TransactionClient.LastError					= @"The current result set index (" + curResultSet + @") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + @") contained in transactionData.ResultSet.Tables[].";
																		throw new IceLibException( TransactionClient.DataFormatErrorString );
																	}
																	// Row 0 is not turned into an item: a table with 4
																	// rows yields 3 activity types. A table with 0 or 1
																	// rows yields none and skips every column check, so
																	// no error is raised. Trace indexes therefore start
																	// at 1.
																	for ( int nRow = 1; nRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; ++nRow )
																	{
																	CActivityType	activitytype					= new CActivityType();
																		// Columns 0 to 4 map to ID, name, modify time,
																		// modifier and version, and each is checked before
																		// it is read. The column count belongs to the table,
																		// so a missing column fails on the first row read:
																		// the scope is reset, details go to LastError, and
																		// the data-format IceLibException is thrown.
																		if ( transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0 )
																		{
																// The ID is copied as the cell's ToString text, with
																// no parsing.
																activitytype.strActivityTypeID	= transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 0 ].ToString();
																			TraceTopics.OptimizerClientTrans.note( @"p_ActivityTypeArray[{}].m_strActivityTypeID = {}", nRow, activitytype.strActivityTypeID );
																		}
																		else
																		{
																			TransactionClient.TransactionSettingsTransactionScope.Reset();
																			TraceTopics.OptimizerClientTrans.error( @"The result set format contained an error.  Throwing exception." );
																			TraceTopics.OptimizerClientTrans.note( @"Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
																			TransactionClient.LastError				= @"Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count.ToString() + @".";
																			throw new IceLibException( TransactionClient.DataFormatErrorString );
																		}
																		if ( transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1 )
																		{
																// The name is copied the same way as the ID.
																activitytype.strActivityTypeName	= transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 1 ].ToString();
																			TraceTopics.OptimizerClientTrans.note( @"p_ActivityTypeArray[{}].m_strActivityTypeName = {}", nRow, activitytype.strActivityTypeName );
																		}
																		else
																		{
																			TransactionClient.TransactionSettingsTransactionScope.Reset();
																			TraceTopics.OptimizerClientTrans.error( @"The result set format contained an error.  Throwing exception." );
																			TraceTopics.OptimizerClientTrans.note( @"Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
																			TransactionClient.LastError				= @"Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count.ToString() + @".";
																			throw new IceLibException( TransactionClient.DataFormatErrorString );
																		}
																		if ( transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2 )
																		{
																			// Empty text leaves dtModifyDateTimeUTC at whatever
																			// a new CActivityType holds and only logs a warning;
																			// the trace below logs that value either way.
																			if ( transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 2 ].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 2 ].ToString() == "" )
																			{
																				TraceTopics.OptimizerClientTrans.warning( @"p_ActivityTypeArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", nRow );
																			}
																			else
																			{
																		// Non-empty text is parsed with invariant culture.
																		// Malformed text makes DateTime.Parse throw
																		// FormatException rather than the data-format
																		// IceLibException.
																		activitytype.dtModifyDateTimeUTC	= DateTime.Parse( transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 2 ].ToString(),CultureInfo.InvariantCulture );
																			}
																			TraceTopics.OptimizerClientTrans.note( @"p_ActivityTypeArray[{}].m_dtModifyDateTimeUTC = {}", nRow, activitytype.dtModifyDateTimeUTC );
																		}
																		else
																		{
																			TransactionClient.TransactionSettingsTransactionScope.Reset();
																			TraceTopics.OptimizerClientTrans.error( @"The result set format contained an error.  Throwing exception." );
																			TraceTopics.OptimizerClientTrans.note( @"Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
																			TransactionClient.LastError				= @"Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count.ToString() + @".";
																			throw new IceLibException( TransactionClient.DataFormatErrorString );
																		}
																		if ( transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3 )
																		{
																// The modifier user ID is copied as text with no
																// empty-value check, so an empty cell yields an
																// empty string.
																activitytype.strModifierUserID	= transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 3 ].ToString();
																			TraceTopics.OptimizerClientTrans.note( @"p_ActivityTypeArray[{}].m_strModifierUserID = {}", nRow, activitytype.strModifierUserID );
																		}
																		else
																		{
																			TransactionClient.TransactionSettingsTransactionScope.Reset();
																			TraceTopics.OptimizerClientTrans.error( @"The result set format contained an error.  Throwing exception." );
																			TraceTopics.OptimizerClientTrans.note( @"Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
																			TransactionClient.LastError				= @"Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count.ToString() + @".";
																			throw new IceLibException( TransactionClient.DataFormatErrorString );
																		}
																		if ( transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4 )
																		{
																			// The version follows the same empty-value rule as
																			// the modify time: empty text is not parsed, and the
																			// default value is kept.
																			if ( transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 4 ].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 4 ].ToString() == "" )
																			{
																				TraceTopics.OptimizerClientTrans.warning( @"p_ActivityTypeArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", nRow );
																			}
																			else
																			{
																		// Int64.Parse with invariant culture turns "7" into
																		// 7; non-numeric text throws FormatException.
																		activitytype.nVersion			= Int64.Parse( transactionData.ResultSet.Tables[curResultSet].Rows[nRow][ 4 ].ToString(),CultureInfo.InvariantCulture );
																			}
																			TraceTopics.OptimizerClientTrans.note( @"p_ActivityTypeArray[{}].m_nVersion = {}", nRow, activitytype.nVersion );
																		}
																		else
																		{
																			TransactionClient.TransactionSettingsTransactionScope.Reset();
																			TraceTopics.OptimizerClientTrans.error( @"The result set format contained an error.  Throwing exception." );
																			TraceTopics.OptimizerClientTrans.note( @"Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
																			TransactionClient.LastError				= @"Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count.ToString() + @".";
																			throw new IceLibException( TransactionClient.DataFormatErrorString );
																		}
																		// The method never clears p_ActivityTypeArray; it
																		// only calls Add once for each row that passed every
																		// column check.
																		p_ActivityTypeArray.Add( activitytype );
																	}
																	// The success code is read from row 0 of Tables[0],
																	// matching the output parameter's position 0. When
																	// column 2 is 1 the value is NULL, and
																	// p_nSuccessCode keeps the caller's value, since it
																	// is passed by ref and never zeroed here.
																	if ( transactionData.ResultSet.Tables[0].Rows.Count > 0 )
																	{
																		if ( Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[0][2].ToString() ) == 1 )
																		{
																			TraceTopics.OptimizerClientTrans.note( @"p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[0][3] = NULL" );
																		}
																		else if ( transactionData.ResultSet.Tables[0].Rows[0][3].ToString().Length > 0 )
																		{
																			// A non-empty column 3 is converted to long; for
																			// example "0" gives 0. Empty text leaves the
																			// caller's value in place.
																			p_nSuccessCode								= Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[0][3] );
																			TraceTopics.OptimizerClientTrans.note( @"p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[0][3] = {}", p_nSuccessCode );
																		}
																		else
																		{
																			TraceTopics.OptimizerClientTrans.note( @"No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[0][3])" );
																		}
																	}
																	else
																	{
																		// No rows in Tables[0] means no output values came
																		// back, which is treated as a data-format error.
																		// Activity items added by the loop above stay in the
																		// caller's array.
																		TransactionClient.TransactionSettingsTransactionScope.Reset();
																		TraceTopics.OptimizerClientTrans.error( @"The result set format contained an error.  Throwing exception." );
																		TraceTopics.OptimizerClientTrans.note( @"Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count );
																		TransactionClient.LastError					= @"Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count.ToString() + @".";
																		throw new IceLibException( TransactionClient.DataFormatErrorString );
																	}
																	// Reset on success, so the next transaction on this
																	// client starts from default settings.
																	TransactionClient.TransactionSettingsTransactionScope.Reset();
																}
																else
																{
																	// Execute returned false: the scope is reset, the
																	// warning text goes to LastError, and an
																	// IceLibException with the generic execution-error
																	// string is thrown. Neither p_ActivityTypeArray nor
																	// p_nSuccessCode has been changed at this point.
																	TransactionClient.TransactionSettingsTransactionScope.Reset();
																	IceLibException	exception						= new IceLibException( TransactionClient.TransactionExecutionErrorString );
																	TraceTopics.OptimizerClientTrans.error( @"Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage );
																	TransactionClient.LastError					= transactionData.WarningMessage;
																	throw exception;
								}
							}
														}

		//*************************************************************************
		#region Private fields

		//-------------------------------------------------------------------------

// 		private TransactionClient		m_TransactionClient;  // declared once, in OptimizerClientTrans.cs

		#endregion	//	Private fields
	}
}
