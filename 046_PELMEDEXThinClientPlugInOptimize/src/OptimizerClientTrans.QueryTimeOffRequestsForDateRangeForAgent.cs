/*
 * Runs a read-only stored-procedure transaction that fetches time off requests between two UTC
 * timestamps, optionally for one agent and filtered by request type and state, and turns the
 * returned rows into CTimeOffRequest objects. The method builds a TransactionData with six
 * positional parameters, hands it to TransactionClient.Execute, and then reads two kinds of table
 * from the result: the request rows from table 1 (or table 2 when table 1 is a one-column
 * row-count table) and the procedure's return value from row 5 of table 0. Each row is checked for
 * all 17 expected columns before it is appended to the caller's array, and any format mismatch or
 * execution failure records details in TransactionClient.LastError and throws IceLibException. The
 * shared TransactionClient.TransactionSettingsTransactionScope is adjusted before execution, and
 * Reset is called on it on the success path and before each IceLibException thrown after Execute.
 */
using System;
using System.Data.SqlClient;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		/// <summary>Queries time off requests for a date range for a given agent.</summary>
		/// <param name="p_strAgentID">Agent ID that owns the requests.  OPTIONAL- Pass null to not filter by AgentID.</param>
		/// <param name="p_dtStartDateUTC">1st date of the range to return results for.</param>
		/// <param name="p_dtStopDateUTC">Last date of the range to return results for.</param>
		/// <param name="p_nRequestType">Filter on Request Type.</param>
		/// <param name="p_nRequestState">Filter on request state.</param>
		/// <param name="p_TimeOffRequestArray">CTimeOffRequestArray.  Returns array filled with CTimeOffRequest objects containing the time off request properties.</param>
		public void QueryTimeOffRequestsForDateRangeForAgent(string p_strAgentID, DateTime p_dtStartDateUTC, DateTime p_dtStopDateUTC, long p_nRequestType, long p_nRequestState, ref CTimeOffRequestArray p_TimeOffRequestArray, ref long p_nSuccessCode)
		{
			// All trace output below is emitted inside this OptimizerClientTrans trace scope,
			// which is disposed when the method returns or throws.
			using(TraceTopics.OptimizerClientTrans.scope())
			{
				// transactionData carries the names and the parameter list into Execute and, once
				// Execute succeeds, the ResultSet tables that every later step reads from.
				TransactionData transactionData = new TransactionData();
            
				transactionData.ProcedureName = "QueryTimeOffRequestsForDateRangeForAgent";
				// TransactionName is the name the verbose trace reports at execution time;
				// ProcedureName holds this method's own name.
				transactionData.TransactionName = "spo_qry_TOReqsForDateRange_Ag";
            
				// These settings are written to the shared TransactionClient scope rather than to
				// transactionData, which is why the code after Execute calls Reset on that scope
				// before each exit it controls.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.Provider) //Only set the Provider if it isn't set by the client
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.ReadOnly) //Only set the ReadOnly if it isn't set by the client
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
	
				#region Parameter Settings
            
				//***************************
				// Parameter: @agentID
				//***************************
				TransactionParameter param1 = new TransactionParameter();
				// No parameter is given a name, so the order of the Add calls is the only thing
				// that ties each value to its slot (@agentID, @DateStart, @DateStop, @Type,
				// @State, then the return value); keep that order when adding or removing
				// parameters.
				param1.Type = ParameterType.In;
				// When p_strAgentID is null, Value is never assigned, so this parameter goes out
				// with whatever default a new TransactionParameter holds, which is how the agent
				// filter is left off.
				if (p_strAgentID != null)
				{
					param1.Value = p_strAgentID.ToString();
				}
				param1.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(param1);
            
				//***************************
				// Parameter: @DateStart
				//***************************
				TransactionParameter param2 = new TransactionParameter();
				param2.Type = ParameterType.In;
				// The timestamp is written as four-digit year, month and day joined by dashes,
				// then hours, minutes, seconds and milliseconds (24-hour clock), with invariant
				// culture so local date or digit settings cannot change it; the DateTime is
				// formatted as passed, with no conversion to UTC here.
				param2.Value = p_dtStartDateUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				param2.DataType = ParameterDataType.Timestamp;
				transactionData.Parameters.Add(param2);
            
				//***************************
				// Parameter: @DateStop
				//***************************
				TransactionParameter param3 = new TransactionParameter();
				param3.Type = ParameterType.In;
				// The stop timestamp uses the same format as the start; no check is made here that
				// the stop is later than the start.
				param3.Value = p_dtStopDateUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				param3.DataType = ParameterDataType.Timestamp;
				transactionData.Parameters.Add(param3);
            
				//***************************
				// Parameter: @Type
				//***************************
				TransactionParameter param4 = new TransactionParameter();
				param4.Type = ParameterType.In;
				// The long is sent as decimal text and DataType marks it as an integer for the
				// provider; the same applies to the request state below.
				param4.Value = p_nRequestType.ToString();
				param4.DataType = ParameterDataType.Int;
				transactionData.Parameters.Add(param4);
            
				//***************************
				// Parameter: @State
				//***************************
				TransactionParameter param5 = new TransactionParameter();
				param5.Type = ParameterType.In;
				param5.Value = p_nRequestState.ToString();
				param5.DataType = ParameterDataType.Int;
				transactionData.Parameters.Add(param5);
            
				//***************************
				// Parameter: RETURNVALUE
				//***************************
				TransactionParameter param6 = new TransactionParameter();
				// The return-value slot gets no Value; its result is read back after execution
				// from row 5 of table 0 into p_nSuccessCode.
				param6.Type = ParameterType.ReturnValue;
				param6.DataType = ParameterDataType.Int;
				transactionData.Parameters.Add(param6);
            
				#endregion
            
				// The verbose trace dumps the full transaction data, including every parameter
				// value, before the call is made.
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
				// Execute takes transactionData by reference and reports success as a bool; a
				// false result goes to the else branch at the end, which throws.
				if (TransactionClient.Execute(ref transactionData))
				{
					TraceTopics.OptimizerClientTrans.note("Result Sets:");
					// Table 0 is kept for the return value handled after the loop, so the search
					// for request rows starts at table 1.
					int curResultSet = 0;
					curResultSet += 1;
					//If row count is a resultset, then skip it.
					if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 && long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2)
					{
						// For example, if table 1 has a single column whose first cell is "2", the
						// request rows are taken from table 2 instead.
						TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
						curResultSet += 1;
					}
					// This ensures the chosen table index exists; the error text reports
					// Tables.Count - 1, the highest valid index, so three tables with curResultSet
					// at 3 would read "index (3) ... (2)".
					if (curResultSet >= transactionData.ResultSet.Tables.Count)
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
						// The exception message is only the generic DataFormatErrorString, so the
						// specific detail is left in TransactionClient.LastError for callers to
						// read after catching.
						TransactionClient.LastError = @"The current result set index (" + curResultSet + @") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + @") contained in transactionData.ResultSet.Tables[].";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					// Rows are read from index 1 upward, so row 0 of the chosen table is never
					// turned into a request; a table with zero or one row adds nothing and skips
					// all the column checks.
					for (int rowIndex1 = 1; rowIndex1 < transactionData.ResultSet.Tables[curResultSet].Rows.Count; rowIndex1++)
					{
						// A fresh request object is built per row and added only after all 17
						// columns have been read, so a row that fails a column check never reaches
						// the array.
						CTimeOffRequest timeOffRequest = new CTimeOffRequest();

						// Every column check below tests the same table's column count, so it
						// gives the same answer on every row; a table with, say, 12 columns copies
						// columns 0 to 11 of the first row read and then throws at the column 12
						// check.
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
						{
							// Text columns such as this one are copied with ToString and no empty
							// check, so a database null arrives as an empty string rather than
							// being skipped.
							timeOffRequest.strTimeOffRequestID = transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][0].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strTimeOffRequestID = {}", rowIndex1, timeOffRequest.strTimeOffRequestID);
						}
						else
						{
							// Each column failure follows the same order: reset the shared
							// settings scope, trace the error and its details, store the message
							// in LastError, then throw with DataFormatErrorString.
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
						{
							// Column 1 is copied into strAgentID as text, even when the query was
							// run without an agent filter.
							timeOffRequest.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][1].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strAgentID = {}", rowIndex1, timeOffRequest.strAgentID);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
						{
							// Column 2 is copied into strSchedulingUnitID as text with no empty
							// check.
							timeOffRequest.strSchedulingUnitID = transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][2].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strSchedulingUnitID = {}", rowIndex1, timeOffRequest.strSchedulingUnitID);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
						{
							// Numeric and date columns are checked for empty text first; an empty
							// value leaves the field at its default, logs a warning and still lets
							// the row be added.
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][3].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_nRequestType was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// Parsing uses invariant culture; text that is not a whole number
								// makes long.Parse throw FormatException instead of the
								// IceLibException used for missing columns.
								timeOffRequest.nRequestType = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							// The trace prints the field whether or not it was set, so after an
							// empty cell it shows the CTimeOffRequest default value.
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_nRequestType = {}", rowIndex1, timeOffRequest.nRequestType);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][4].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][4].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_nRequestState was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// Column 4 fills nRequestState with the same empty-check and
								// invariant parse as the request type.
								timeOffRequest.nRequestState = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_nRequestState = {}", rowIndex1, timeOffRequest.nRequestState);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][5].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][5].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_nLength was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// Column 5 fills nLength the same way; an empty cell leaves the
								// default length on the request.
								timeOffRequest.nLength = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_nLength = {}", rowIndex1, timeOffRequest.nLength);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][6].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][6].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// DateTime.Parse with invariant culture does not mark the value as
								// UTC and does no zone conversion, so the stored value holds
								// whatever clock time the column text carries.
								timeOffRequest.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][6].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtStartDateTimeUTC = {}", rowIndex1, timeOffRequest.dtStartDateTimeUTC);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][7].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][7].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtEndDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// Column 7 fills dtEndDateTimeUTC with the same empty check and
								// invariant parse as the start time.
								timeOffRequest.dtEndDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][7].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtEndDateTimeUTC = {}", rowIndex1, timeOffRequest.dtEndDateTimeUTC);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][8].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][8].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_bPaidTime was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{
								// Only the exact text "1" sets bPaidTime to true; any other
								// non-empty text, for example "0" or "True", sets it to false.
								timeOffRequest.bPaidTime = (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][8].ToString() == "1" ? true : false);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_bPaidTime = {}", rowIndex1, timeOffRequest.bPaidTime);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
						{
							// Column 9, the description, is copied as text; an empty description
							// is not warned about, unlike the numeric and date columns.
							timeOffRequest.strDescription = transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][9].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strDescription = {}", rowIndex1, timeOffRequest.strDescription);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
						{
							// Column 10 is copied into strSubmitterUserID as text with no empty
							// check.
							timeOffRequest.strSubmitterUserID = transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][10].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strSubmitterUserID = {}", rowIndex1, timeOffRequest.strSubmitterUserID);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][11].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][11].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtSubmittedDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// Column 11 fills dtSubmittedDateTimeUTC; an empty cell keeps the
								// default and logs a warning.
								timeOffRequest.dtSubmittedDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][11].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtSubmittedDateTimeUTC = {}", rowIndex1, timeOffRequest.dtSubmittedDateTimeUTC);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
						{
							// Column 12 is copied into strReviewerUserID as text, so a request
							// with no reviewer gets an empty string when the cell is a database
							// null.
							timeOffRequest.strReviewerUserID = transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][12].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strReviewerUserID = {}", rowIndex1, timeOffRequest.strReviewerUserID);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][13].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][13].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtReviewedDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// Column 13 fills dtReviewedDateTimeUTC; an empty cell keeps the
								// default date and logs a warning.
								timeOffRequest.dtReviewedDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][13].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtReviewedDateTimeUTC = {}", rowIndex1, timeOffRequest.dtReviewedDateTimeUTC);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][14].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][14].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// Column 14 fills dtModifyDateTimeUTC with the same empty check
								// and invariant parse.
								timeOffRequest.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][14].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtModifyDateTimeUTC = {}", rowIndex1, timeOffRequest.dtModifyDateTimeUTC);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 15)
						{
							// Column 15 is copied into strModifierUserID as text with no empty
							// check.
							timeOffRequest.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][15].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strModifierUserID = {}", rowIndex1, timeOffRequest.strModifierUserID);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						
						if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 16)
						{
							if (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][16].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][16].ToString() == "")
							{
								TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", rowIndex1);
							}
							else
							{ 
								// Column 16 is the last one read, so a table needs at least 17
								// columns to pass every check; columns past index 16 are ignored.
								timeOffRequest.nVersion = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex1][16].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_nVersion = {}", rowIndex1, timeOffRequest.nVersion);
						}
						else
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
							TransactionClient.LastError = @"Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}
						// Requests are appended to the array the caller passed in, which is not
						// cleared first, so entries already in it stay ahead of the new ones.
						p_TimeOffRequestArray.Add(timeOffRequest);
					}
					
					// Table 0 must have at least six rows for the return value at row 5 to be
					// read; a shorter table is treated as a format error.
					if(transactionData.ResultSet.Tables[0].Rows.Count > 5)
					{
						// A 1 in column 2 of that row is treated as a null marker, as the trace
						// says, and leaves p_nSuccessCode holding the value the caller passed in.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 1)
						{
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
						}
						else if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
						{
							// Only a non-empty value in column 3 overwrites p_nSuccessCode; for
							// example, "0" there sets it to 0.
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", p_nSuccessCode);
						}
						else
						{
							// With column 3 empty, p_nSuccessCode is left as the caller passed it
							// and only a trace note records that no value came back.
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[5][3])");
						}
					}
					else
					{
						// This failure follows the same reset, trace, LastError and throw order as
						// the column checks inside the loop.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					// On the success path the shared settings scope is reset once all request rows
					// and the return value have been read.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
				}
				else
				{
					// When Execute reports failure, the settings scope is reset first; the
					// exception is built with the generic execution error text while the
					// transaction's WarningMessage goes to the trace and to LastError before the
					// throw.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					IceLibException e = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					TransactionClient.LastError = transactionData.WarningMessage;
					throw e;
				}
			}
        }
    }
}
