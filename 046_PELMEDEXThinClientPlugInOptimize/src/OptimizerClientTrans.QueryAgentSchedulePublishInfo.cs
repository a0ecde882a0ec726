/*
 * Runs the "spo_qry_AgentSchedulePubInfo" transaction for one agent and a start/stop time window,
 * then turns the rows it returns into CAgentSchedulePublishInfo entries and reads a success code.
 * QueryAgentSchedulePublishInfo does this in one blocking call. BeginQueryAgentSchedulePublishInfo
 * and EndQueryAgentSchedulePublishInfo split the same work into two halves: Begin builds the
 * parameters and starts execution, and End, given Begin's IAsyncResult, does the parsing. All
 * three share the settings in TransactionClient.TransactionSettingsTransactionScope; Begin sets
 * them and End resets them. Result table 0 holds the success code in its row 3, and the schedule
 * rows come from table 1, or table 2 when table 1 is skipped.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using PELMEDEX.IceLib;
// using PELMEDEX.IceLib.UnifiedConfig;  // binds nothing in the tree
using PELMEDEX.IceLib.Data.TransactionBuilder;
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans {
		/// <summary>
		/// Blocking form. The caller must pass an existing array, because parsed entries are added
		/// to it and it is never replaced. p_nSuccessCode is only written when the success row
		/// carries a value, so otherwise the caller's value stays. Format problems throw
		/// IceLibException with DataFormatErrorString, and a failed execution throws one with
		/// TransactionExecutionErrorString; in both cases TransactionClient.LastError holds the
		/// details.
		/// </summary>
		public void QueryAgentSchedulePublishInfo(string p_strAgentID, DateTime p_dtStartDateTimeUTC, DateTime p_dtStopDateTimeUTC, ref CAgentSchedulePublishInfoArray p_SchedulePublishInfoArray, ref long p_nSuccessCode)
		{
		using (ScopeTrace scope_57 = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope()) {
                // ProcedureName and TransactionName pick the transaction that runs. The parameters
                // below are added in a fixed order: agent ID, start time, stop time, then the
                // return value.
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName    = "QueryAgentSchedulePublishInfo";
                transactionData.TransactionName  = "spo_qry_AgentSchedulePubInfo";
                // The provider and read-only flag are replaced only when they still equal
                // TransactionSettingDefaults, so a value the caller set on the scope beforehand
                // wins. The Reset calls on the handled exit paths undo both values.
                if ( TransactionClient.TransactionSettingsTransactionScope.Provider   == TransactionSettingDefaults.Provider   ) { TransactionClient.TransactionSettingsTransactionScope.Provider   = "PELMEDEX.I3DBTranSPProvider.1"; }
                if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )  { TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True"); }
                // If the agent ID is null, Value is never assigned, and the parameter goes out
                // with whatever TransactionParameter holds by default.
                TransactionParameter tmpInputParam0 = new TransactionParameter();
                tmpInputParam0.Type      = ParameterType.Input;
                if (p_strAgentID != null) { tmpInputParam0.Value = p_strAgentID.ToString(); }
                tmpInputParam0.DataType = ParameterDataType.VarChar;
                transactionData.Parameters.Add(tmpInputParam0);TransactionParameter tmpInputParam2 = new TransactionParameter();
                tmpInputParam2.Type      = ParameterType.Input;
                // Both times are formatted with the invariant culture as a four-digit year, month
                // and day, then 24-hour time with milliseconds, so the current culture cannot
                // change the text. The DateTime is written as given; no conversion to UTC happens
                // here, whatever its Kind.
                tmpInputParam2.Value    = p_dtStartDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                tmpInputParam2.DataType = ParameterDataType.DateTime;
                transactionData.Parameters.Add(tmpInputParam2);
                TransactionParameter tmpInputParam4 = new TransactionParameter();
                tmpInputParam4.Type      = ParameterType.Input;
                tmpInputParam4.Value    = p_dtStopDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                tmpInputParam4.DataType = ParameterDataType.DateTime;
                transactionData.Parameters.Add(tmpInputParam4);
                // The Return parameter carries no value in. It only declares an integer return
                // slot for the transaction.
                TransactionParameter tmpInputParam6 = new TransactionParameter();
                tmpInputParam6.Type      = ParameterType.Return;
                tmpInputParam6.DataType = ParameterDataType.Int;
                transactionData.Parameters.Add(tmpInputParam6);
                // Logs the whole transaction data, parameters included, at verbose level before
                // running it.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}",
                    transactionData.TransactionName, 
                    transactionData.ToString());
                // Execute takes transactionData by ref and returns true when it succeeded. On
                // false, control goes to the else branch at the end, which throws.
                if (TransactionClient.Execute(ref transactionData)) 
                {
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets:");
                    // The index starts at 1 because table 0 is kept for the success code read
                    // after the loop. The data rows come from table 1 or the table after it.
                    int curResultSet = 0;
                    curResultSet++;
                    // Table 1 is skipped when it has at least one row, exactly one column, and a
                    // first cell that parses to 2. For example, a one-column table whose first
                    // cell is "2" moves the index to 2, while a four-column table stays at 1. A
                    // first cell that is not an integer makes Int64.Parse throw FormatException.
                    if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 && Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                        ++curResultSet;
                    }
                    // Catches a skip that runs past the last table. With exactly two tables and
                    // table 1 skipped, the index is 2 and Tables.Count is 2, so this throws. The
                    // count given in the message is Tables.Count minus one.
                    if (curResultSet >= transactionData.ResultSet.Tables.Count)
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, (transactionData.ResultSet.Tables.Count - 1));
                        TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // Rows are read from index 1, so row 0 of the data table never becomes an
                    // entry. A table with one row or none adds nothing, and then none of the
                    // column checks below run.
                    for (int tick=1; tick < transactionData.ResultSet.Tables[curResultSet].Rows.Count; tick++)
                    {
                        CAgentSchedulePublishInfo tmp = new CAgentSchedulePublishInfo();
                        // Each of the four columns is checked before it is read. A table with
                        // fewer columns than expected throws on its first data row, after earlier
                        // rows have already been added to the array.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0) 
                        {
                            tmp.strAgentID= transactionData.ResultSet.Tables[curResultSet].Rows[tick][0].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePublishInfoArray[{}].m_strAgentID = {}", tick, tmp.strAgentID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1) 
                        {
                            tmp.strScheduleID= transactionData.ResultSet.Tables[curResultSet].Rows[tick][1].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePublishInfoArray[{}].m_strScheduleID = {}", tick, tmp.strScheduleID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2) 
                        {
                            // An empty cell leaves the field at its default value and only logs a
                            // warning. Any other text must parse as a date, or DateTime.Parse
                            // throws.
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[tick][2].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[tick][2].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePublishInfoArray[{}].m_dtPublishDateTimeUTC was NOT set from result set.  It's value was null or empty.", tick);
                            }
                            else
                            {
                                // Parsing uses the invariant culture, so the cell text has to be
                                // in an invariant-readable form whatever the client's locale is.
                                tmp.dtPublishDateTimeUTC= DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[tick][2].ToString(), CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePublishInfoArray[{}].m_dtPublishDateTimeUTC = {}", tick, tmp.dtPublishDateTimeUTC);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3) 
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[tick][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[tick][3].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePublishInfoArray[{}].m_dtScheduleStartTimeUTC was NOT set from result set.  It's value was null or empty.", tick);
                            }
                            else
                            {
                                tmp.dtScheduleStartTimeUTC= DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[tick][3].ToString(), CultureInfo.InvariantCulture);
                            }
                            // Logs the field whether it was parsed or left at its default.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePublishInfoArray[{}].m_dtScheduleStartTimeUTC = {}", tick, tmp.dtScheduleStartTimeUTC);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Appends to the array the caller passed in, so earlier contents of that
                        // array are kept.
                        p_SchedulePublishInfoArray.Add(tmp);
                    }
                    // The success code is read from table 0, which needs at least four rows
                    // because row 3 is used. Fewer rows throw a format error, even after every
                    // entry has already been added to the array.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 3)
                    {
                        // A 1 in column 2 of that row marks the value as null, and p_nSuccessCode
                        // is left alone. For example, a row with column 2 "0" and column 3 "17"
                        // sets the code to 17. A row with column 2 "1" skips column 3 entirely.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 1)
                        {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
                        {
                            // Only reached when column 3 has non-empty text. Convert.ToInt64 then
                            // turns that cell into the code.
                            p_nSuccessCode= Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][3]);
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_nSuccessCode);
                        }
                        else 
                        {
                            // Column 3 was empty, so the code keeps its incoming value.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[3][3])");
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // Clears the scope settings on the success path, so the next transaction does
                    // not inherit this provider and read-only choice.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Resets the scope before throwing, as the format-error branches do. The
                    // warning message from the transaction data goes to the trace and to
                    // LastError, and the exception itself carries only the general execution-error
                    // string.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException e = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", 
                        transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw e;
                }
            }//trace block
		}

		/// <summary>
		/// First half of the asynchronous form. The parameters match the blocking call, but no
		/// output arguments are taken here, because results are only available through
		/// EndQueryAgentSchedulePublishInfo.
		/// </summary>
		public IAsyncResult BeginQueryAgentSchedulePublishInfo(AsyncCallback callback, object state, string p_strAgentID, DateTime p_dtStartDateTimeUTC, DateTime p_dtStopDateTimeUTC)
		{
		using (ScopeTrace scope_58 = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope()) {
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName    = "QueryAgentSchedulePublishInfo";
                transactionData.TransactionName  = "spo_qry_AgentSchedulePubInfo";

                // These scope values are set before execution starts. They stay in place when this
                // method returns and are cleared by the Reset calls in End.
                if ( TransactionClient.TransactionSettingsTransactionScope.Provider   == TransactionSettingDefaults.Provider   ) { TransactionClient.TransactionSettingsTransactionScope.Provider   = "PELMEDEX.I3DBTranSPProvider.1"; }
                if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )  { TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True"); }
                TransactionParameter tmpInputParam0 = new TransactionParameter();
                tmpInputParam0.Type      = ParameterType.Input;
                if (p_strAgentID != null) { tmpInputParam0.Value = p_strAgentID.ToString(); }
                tmpInputParam0.DataType = ParameterDataType.VarChar;
                transactionData.Parameters.Add(tmpInputParam0);TransactionParameter tmpInputParam2 = new TransactionParameter();
                tmpInputParam2.Type      = ParameterType.Input;
                tmpInputParam2.Value    = p_dtStartDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                tmpInputParam2.DataType = ParameterDataType.DateTime;
                transactionData.Parameters.Add(tmpInputParam2);
                TransactionParameter tmpInputParam4 = new TransactionParameter();
                tmpInputParam4.Type      = ParameterType.Input;
                tmpInputParam4.Value    = p_dtStopDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                tmpInputParam4.DataType = ParameterDataType.DateTime;
                transactionData.Parameters.Add(tmpInputParam4);
                TransactionParameter tmpInputParam6 = new TransactionParameter();
                tmpInputParam6.Type      = ParameterType.Return;
                tmpInputParam6.DataType = ParameterDataType.Int;
                transactionData.Parameters.Add(tmpInputParam6);
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", 
                    transactionData.TransactionName, 
                    transactionData.ToString());
                // Returns at once with the handle from BeginExecute, and callback and state are
                // passed through unchanged. Parsing only happens when End is called with this same
                // IAsyncResult.
                return TransactionClient.BeginExecute(transactionData, callback, state);
			}//end trace block
		}

		/// <summary>
		/// Second half of the asynchronous form. Unlike the blocking call, it creates a new array
		/// for p_SchedulePublishInfoArray and starts p_nSuccessCode at 0. The outputs are those
		/// fresh values unless the success row supplies a code.
		/// </summary>
		public void EndQueryAgentSchedulePublishInfo(IAsyncResult result, out CAgentSchedulePublishInfoArray p_SchedulePublishInfoArray, out long p_nSuccessCode)
		{
		using (ScopeTrace scope_59 = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope()) {
                TransactionData transactionData = null;
                // EndExecute hands back the transaction data that BeginExecute started with. A
                // false return leads to the throw below.
                bool rowsReturned = TransactionClient.EndExecute(result, out transactionData);
                if (!rowsReturned) {
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    // Both outputs are set to null and 0 before the throw. The exception text
                    // matches the blocking version's execution failure.
                    p_SchedulePublishInfoArray = null;
                    p_nSuccessCode = 0;
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException e = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", 
                        transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw e;
                }
                // The array is created here, so entries from earlier calls never mix in.
                p_SchedulePublishInfoArray = new CAgentSchedulePublishInfoArray();
                p_nSuccessCode= 0;
                // The same default substitution as in Begin. Here it runs after execution has
                // finished, and the Reset calls on the exits below clear it again.
                if ( TransactionClient.TransactionSettingsTransactionScope.Provider   == TransactionSettingDefaults.Provider   ) { TransactionClient.TransactionSettingsTransactionScope.Provider   = "PELMEDEX.I3DBTranSPProvider.1"; }
                if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )  { TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True"); }
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets: ");
                int curResultSet = 0;
                curResultSet++;
                // The same skip rule as the blocking call: table 1 is dropped when it has one
                // column and its first cell parses to 2.
                if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 && Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
                {
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                    ++curResultSet;
                }
                if (curResultSet >= transactionData.ResultSet.Tables.Count)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, (transactionData.ResultSet.Tables.Count - 1));
                    TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }
                // Rows start at index 1 here too, and each row passes the same four column checks
                // before it is added.
                for (int tick=1; tick < transactionData.ResultSet.Tables[curResultSet].Rows.Count; tick++)
                {
                    CAgentSchedulePublishInfo tmp = new CAgentSchedulePublishInfo();
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0) 
                    {
                        tmp.strAgentID= transactionData.ResultSet.Tables[curResultSet].Rows[tick][0].ToString();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePublishInfoArray[{}].m_strAgentID = {}", tick, tmp.strAgentID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1) 
                    {
                        tmp.strScheduleID= transactionData.ResultSet.Tables[curResultSet].Rows[tick][1].ToString();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePublishInfoArray[{}].m_strScheduleID = {}", tick, tmp.strScheduleID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2) 
                    {
                        // An empty cell keeps the default publish time; anything else must parse,
                        // or DateTime.Parse throws.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[tick][2].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[tick][2].ToString() == "")
                        {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePublishInfoArray[{}].m_dtPublishDateTimeUTC was NOT set from result set.  It's value was null or empty.", tick);
                        }
                        else
                        {
                            tmp.dtPublishDateTimeUTC= DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[tick][2].ToString(), CultureInfo.InvariantCulture);
                        }
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePublishInfoArray[{}].m_dtPublishDateTimeUTC = {}", tick, tmp.dtPublishDateTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3) 
                    {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[tick][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[tick][3].ToString() == "")
                        {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePublishInfoArray[{}].m_dtScheduleStartTimeUTC was NOT set from result set.  It's value was null or empty.", tick);
                        }
                        else
                        {
                            tmp.dtScheduleStartTimeUTC= DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[tick][3].ToString(), CultureInfo.InvariantCulture);
                        }
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePublishInfoArray[{}].m_dtScheduleStartTimeUTC = {}", tick, tmp.dtScheduleStartTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    p_SchedulePublishInfoArray.Add(tmp);
                }
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                // Table 0 must have at least four rows. Its row 3 supplies the success code under
                // the same null-flag rule as the blocking call.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 3)
                {
                    // A 1 in column 2 leaves p_nSuccessCode at the 0 set above.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 1)
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
                    }
                    else if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
                    {
                        p_nSuccessCode= Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][3]);
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_nSuccessCode);
                    }
                    else
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[3][3])");
                    }
                }
                else
                {
                    // A missing success row throws, even though the array output has already been
                    // filled.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                    TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }
                // Clears the scope settings that were set in Begin and set again above, once
                // parsing has finished.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
			}//end trace block
		}

	}
}
