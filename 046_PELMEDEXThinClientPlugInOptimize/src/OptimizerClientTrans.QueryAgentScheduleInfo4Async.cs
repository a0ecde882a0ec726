/*
 * Builds a read-only database transaction that queries schedule rows for one agent over a
 * start/stop time window, runs it asynchronously, and turns the returned tables into a
 * CAgentScheduleInfo3Array plus a success code. BeginQueryAgentScheduleInfo4 packs five input
 * values and one empty output value, in a fixed order, into a TransactionData and passes it to
 * TransactionClient.BeginExecute. The IAsyncResult it returns must then go to
 * EndQueryAgentScheduleInfo4, which calls EndExecute, finds the data table, and maps fifteen
 * columns of each row onto a CAgentScheduleInfo3. It then reads the output value from table 0.
 * Both methods share the TransactionClient's TransactionSettingsTransactionScope: they set its
 * provider and read-only flag only where they still equal the defaults, and End calls Reset on
 * each error it detects and on normal completion.
 */
using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;
// using InteractionClient.LocalDataCache;  // binds nothing in the tree
using System.Globalization;
using PELMEDEX;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Helper class for transactions for the OptimizerService.
    /// </summary>
    public partial class OptimizerClientTrans
    {
         /// <summary>
        ///       Begins QueryAgentScheduleInfo4.
         /// </summary>
         /// <param name="callback"></param>
         /// <param name="state"></param>
         /// <param name="p_strAgentID"></param>
         /// <param name="p_bIncludeUnpublished"></param>
         /// <param name="p_bIncludeActual"></param>
         /// <param name="p_dtStartDateTimeUTC"></param>
         /// <param name="p_dtStopDateTimeUTC"></param>
         /// <returns></returns>
        public IAsyncResult BeginQueryAgentScheduleInfo4(AsyncCallback callback, object state, string p_strAgentID, bool p_bIncludeUnpublished, bool p_bIncludeActual, DateTime p_dtStartDateTimeUTC, DateTime p_dtStopDateTimeUTC)
        {
            // The trace scope wraps building and starting the transaction. Because the return
            // statement sits inside the using block, the scope is disposed as soon as BeginExecute
            // hands back its IAsyncResult, not when the query finishes.
            using (ScopeTrace trace = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData = new TransactionData();
                // TransactionName is the name written to the verbose trace before execution, and
                // ProcedureName is set alongside it. The parameter list built below must line up
                // with the procedure these names select.
                transactionData.ProcedureName = "QueryAgentScheduleInfo4";
                transactionData.TransactionName = "spo_query_AgentScheduleInfo4";

                // The provider is overwritten only while the shared scope still holds the default
                // value. A provider that the caller set on the scope before this call is therefore
                // left in place.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                { 
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                // The same rule applies to the read-only flag: it is only changed while still at
                // its default. bool.Parse("True") yields true, so the transaction is marked
                // read-only unless the caller set the flag beforehand.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }


                // One TransactionParameter variable is reused. Each new instance is added to
                // transactionData.Parameters before the next is created, and no parameter names
                // are set, so the order of the Add calls is the only thing that tells the six
                // parameters apart here: agent ID, include-unpublished, include-actual, start,
                // stop, then the output.
                TransactionParameter parameter;
                parameter = new TransactionParameter();
                parameter.Type = ParameterType.InputParameter;
                // The cast to object forces a plain reference comparison with null. When the agent
                // ID is null, Value is never assigned and keeps whatever TransactionParameter
                // starts with, while the parameter itself is still added, so the positions of the
                // later parameters do not shift.
                if ((object)p_strAgentID != null)
                {
                    parameter.Value = p_strAgentID.ToString();
                }
                parameter.DataType = ParameterDataType.String;

                transactionData.Parameters.Add(parameter);
                parameter = new TransactionParameter();
                parameter.Type = ParameterType.InputParameter;
                // bool.ToString gives "True" or "False". The parameter is tagged as Bit, so
                // turning that text into the stored bit value is left to the transaction layer.
                parameter.Value = p_bIncludeUnpublished.ToString();
                parameter.DataType = ParameterDataType.Bit;

                transactionData.Parameters.Add(parameter);
                parameter = new TransactionParameter();
                parameter.Type = ParameterType.InputParameter;
                parameter.Value = p_bIncludeActual.ToString();
                parameter.DataType = ParameterDataType.Bit;

                transactionData.Parameters.Add(parameter);
                parameter = new TransactionParameter();
                parameter.Type = ParameterType.InputParameter;
                // The escaped separators in the format string and the invariant culture keep the
                // text identical on every machine: a four-digit year, two-digit month and day, a
                // 24-hour clock and three digits of milliseconds. The DateTime is formatted
                // exactly as passed, with no conversion to UTC and no offset appended.
                parameter.Value = p_dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo);
                parameter.DataType = ParameterDataType.DateTime;

                transactionData.Parameters.Add(parameter);
                parameter = new TransactionParameter();
                parameter.Type = ParameterType.InputParameter;
                // The stop time uses the same fixed format as the start time. Nothing here checks
                // that stop falls after start, so an empty or inverted window is sent to the
                // procedure unchanged.
                parameter.Value = p_dtStopDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo);
                parameter.DataType = ParameterDataType.DateTime;

                transactionData.Parameters.Add(parameter);
                // The sixth and last parameter is an integer output with no value. End reads the
                // success code from row 5 of table 0, and 5 is this parameter's zero-based
                // position in the list.
                parameter = new TransactionParameter();
                parameter.Type = ParameterType.OutputParameter;
                parameter.DataType = ParameterDataType.Int;
                transactionData.Parameters.Add(parameter);
                // This is the only place the full parameter set is traced before execution. The
                // TransactionData ToString output is logged at verbose level under the transaction
                // name.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}",transactionData.TransactionName, transactionData.ToString() );

                // The caller's callback and state pass straight through to TransactionClient. The
                // read-only and provider settings applied above stay on the shared scope until End
                // resets them.
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }


        /// <summary>
        ///      Ends QueryAgentScheduleInfo4.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="p_ScheduleInfoArray"></param>
        /// <param name="p_nSuccessCode"></param>
        public void EndQueryAgentScheduleInfo4(IAsyncResult result, out CAgentScheduleInfo3Array p_ScheduleInfoArray, out Int64 p_nSuccessCode)
        {
            // A trace scope covering all result parsing. Every throw below leaves the using block,
            // so the scope is disposed on error paths as well.
            using (ScopeTrace trace = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData;
                // EndExecute reports success as a bool and hands back the executed
                // TransactionData, whose ResultSet tables hold both the output parameters and the
                // returned rows.
                bool executeSuccessful = TransactionClient.EndExecute(result, out transactionData);

                // On a failed execution, both outputs are assigned, the shared scope is reset, and
                // the transaction's WarningMessage is logged and copied into
                // TransactionClient.LastError. The thrown IceLibException carries only
                // TransactionExecutionErrorString, so the detailed message has to be read from
                // LastError.
                if (executeSuccessful == false)
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE" );
                    p_ScheduleInfoArray = null;
                    p_nSuccessCode = 0;
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    PELMEDEX.IceLib.IceLibException error = new PELMEDEX.IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage; throw error;
                }

                // Parsing starts from an empty array and a zero code. If the data table has no
                // rows after its first, the array comes back empty. The code stays 0 unless row 5
                // of table 0 supplies a non-empty value.
                p_ScheduleInfoArray = new CAgentScheduleInfo3Array();
                p_nSuccessCode = 0;

                // These are the same conditional provider and read-only defaults that Begin
                // applies, set again on the shared scope after execution. The Reset calls below
                // later clear them.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                { 
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }

                TraceTopics.OptimizerClientTrans.note("Result Sets: ");
                // Table 0 holds the parameter rows that are read after the loop, so the search for
                // the data table begins at index 1.
                int curResultSet = 0;
                curResultSet++;

                int nRowSetCheck = 0;
                // The && operators short-circuit, so the first cell is parsed only when table 1
                // has at least one row and exactly one column. A table like that whose first cell
                // reads 2 is treated as a row-count set and skipped, moving curResultSet to 2. A
                // non-numeric first cell in such a one-column table makes long.Parse throw a
                // FormatException.
                if ( transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 && long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[ nRowSetCheck ][0].ToString(), CultureInfo.InvariantCulture) == 2 )
                {
                    TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                    curResultSet++;
                }

                // This check runs after the possible skip, so it catches a row-count table with
                // nothing after it. For example, with two tables and curResultSet at 2, it throws.
                // The LastError text reports Tables.Count - 1, here 1, as the number of result
                // sets.
                if (curResultSet >= transactionData.ResultSet.Tables.Count)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException." );
                    TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count-1);
                    TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count-1) + ") contained in transactionData.ResultSet.Tables[]."; 
                    // The thrown exception carries the generic DataFormatErrorString. The index
                    // details go only to the trace and to LastError.
                    throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Rows are read from index 1, so row 0 of the data table is never mapped. A table
                // with 4 rows yields 3 entries, from rows 1, 2 and 3. The trace index is
                // nRowCount, so the entry logged as [1] is element 0 of the output array. With one
                // row or none, the loop body never runs, and none of the column checks below take
                // place.
                for (int nRowCount = 1; nRowCount < transactionData.ResultSet.Tables[curResultSet].Rows.Count; nRowCount++)
                { 
                    // Each row gets a fresh CAgentScheduleInfo3. Fields whose cell is empty keep
                    // the value the object has right after construction.
                    CAgentScheduleInfo3 p_ScheduleInfoArray_t = new CAgentScheduleInfo3();
                    // Each of the fifteen columns is guarded by a count check in ascending order
                    // before it is read. Because every row has the same column count, a missing
                    // column fails on the first row processed, before any entry is added. The
                    // partly filled array has already been assigned to the out parameter when the
                    // exception is thrown.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                    {
                        // String fields are copied with ToString. A database null held as DBNull
                        // becomes an empty string rather than null.
                        p_ScheduleInfoArray_t.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][0].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strAgentID = {}", nRowCount , p_ScheduleInfoArray_t.strAgentID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                    {
                        // Column 1 is copied as a string, with the same empty-string result for
                        // database nulls as column 0.
                        p_ScheduleInfoArray_t.strScheduleID = transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][1].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strScheduleID = {}", nRowCount , p_ScheduleInfoArray_t.strScheduleID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                    {
                        // Column 2 is copied as a string. It is the last plain string before the
                        // first date column.
                        p_ScheduleInfoArray_t.strScheduleName = transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][2].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strScheduleName = {}", nRowCount , p_ScheduleInfoArray_t.strScheduleName);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                    {
                        // A database null reaches this check as an empty string, because
                        // DBNull.ToString returns "". The field is then left unset and only a
                        // warning is traced. The null test on the ToString result covers a value
                        // whose ToString returns null.
                        if (((transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][3].ToString()) == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][3].ToString() == ""))
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtPublishDateTimeUTC was NOT set from result set.  It's value was null or empty.", nRowCount);
                        }
                        else
                        {
                           // Non-empty text is parsed with the invariant culture. Text that does
                           // not parse throws a FormatException straight out of End. No UTC
                           // conversion is applied, so the value is taken exactly as the database
                           // text states it.
                           p_ScheduleInfoArray_t.dtPublishDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][3].ToString(), CultureInfo.InvariantCulture);
                        }
                        // The trace line runs whether or not the cell was set, so an empty cell
                        // logs the field's constructed default value.
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtPublishDateTimeUTC = {}", nRowCount , p_ScheduleInfoArray_t.dtPublishDateTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                    {
                        // Column 4 is copied as a string. An empty string is stored, with no
                        // warning, when the cell is empty.
                        p_ScheduleInfoArray_t.strScheduleIntervalID = transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][4].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strScheduleIntervalID = {}", nRowCount , p_ScheduleInfoArray_t.strScheduleIntervalID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                    {
                        // Column 5 follows the same rule as column 3: an empty cell leaves the
                        // field at its default and logs a warning, and other text must parse as a
                        // date in the invariant culture.
                        if (((transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][5].ToString()) == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][5].ToString() == ""))
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtScheduleStartTimeUTC was NOT set from result set.  It's value was null or empty.", nRowCount);
                        }
                        else
                        {
                           p_ScheduleInfoArray_t.dtScheduleStartTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][5].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtScheduleStartTimeUTC = {}", nRowCount , p_ScheduleInfoArray_t.dtScheduleStartTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                    {
                        // Column 6 uses the same empty-or-parse rule. Nothing checks that the stop
                        // time parsed here is later than the start time from column 5.
                        if (((transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][6].ToString()) == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][6].ToString() == ""))
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtScheduleStopTimeUTC was NOT set from result set.  It's value was null or empty.", nRowCount);
                        }
                        else
                        {
                           p_ScheduleInfoArray_t.dtScheduleStopTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][6].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtScheduleStopTimeUTC = {}", nRowCount , p_ScheduleInfoArray_t.dtScheduleStopTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                    {
                        // Columns 7 to 9 are copied verbatim as strings with no checks on their
                        // content.
                        p_ScheduleInfoArray_t.strActivityID = transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][7].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strActivityID = {}", nRowCount , p_ScheduleInfoArray_t.strActivityID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                    {
                        p_ScheduleInfoArray_t.strActivityTypeID = transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][8].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strActivityTypeID = {}", nRowCount , p_ScheduleInfoArray_t.strActivityTypeID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
                    {
                        p_ScheduleInfoArray_t.strActivityDescription = transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][9].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strActivityDescription = {}", nRowCount , p_ScheduleInfoArray_t.strActivityDescription);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
                    {
                        // Column 10 uses the same empty-or-parse date rule as the other date
                        // columns.
                        if (((transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][10].ToString()) == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][10].ToString() == ""))
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtScheduleIntervalStartTimeUTC was NOT set from result set.  It's value was null or empty.", nRowCount);
                        }
                        else
                        {
                           p_ScheduleInfoArray_t.dtScheduleIntervalStartTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][10].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtScheduleIntervalStartTimeUTC = {}", nRowCount , p_ScheduleInfoArray_t.dtScheduleIntervalStartTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
                    {
                        // Column 11 uses the same date rule. Like columns 5 and 6, the start and
                        // stop pair is stored as given, with no ordering check.
                        if (((transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][11].ToString()) == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][11].ToString() == ""))
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtScheduleIntervalStopTimeUTC was NOT set from result set.  It's value was null or empty.", nRowCount);
                        }
                        else
                        {
                           p_ScheduleInfoArray_t.dtScheduleIntervalStopTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][11].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtScheduleIntervalStopTimeUTC = {}", nRowCount , p_ScheduleInfoArray_t.dtScheduleIntervalStopTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
                    {
                        // An empty cell leaves the flag at its constructed value and logs a
                        // warning, instead of setting it to false.
                        if (((transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][12].ToString()) == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][12].ToString() == ""))
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_bIsActual was NOT set from result set.  It's value was null or empty.", nRowCount);
                        }
                        else
                        {
                             // Only the exact text "1" sets the flag to true. Any other non-empty
                             // text, such as "0", "2" or "True", sets it to false.
                             p_ScheduleInfoArray_t.bIsActual = (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][12].ToString() == "1" ? true:false);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_bIsActual = {}", nRowCount , p_ScheduleInfoArray_t.bIsActual);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
                    {
                        if (((transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][13].ToString()) == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][13].ToString() == ""))
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_bIsLoggedIn was NOT set from result set.  It's value was null or empty.", nRowCount);
                        }
                        else
                        {
                             // Same text rule as column 12: only the exact text "1" gives true,
                             // and an empty cell leaves the flag at its constructed value.
                             p_ScheduleInfoArray_t.bIsLoggedIn = (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][13].ToString() == "1" ? true:false);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_bIsLoggedIn = {}", nRowCount , p_ScheduleInfoArray_t.bIsLoggedIn);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
                    {
                        if (((transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][14].ToString()) == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][14].ToString() == ""))
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", nRowCount);
                        }
                        else
                        {
                           // Column 14 is the last one mapped, using the same empty-or-parse date
                           // rule as the other date columns.
                           p_ScheduleInfoArray_t.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[nRowCount][14].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtModifyDateTimeUTC = {}", nRowCount , p_ScheduleInfoArray_t.dtModifyDateTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // An entry is added only after all fifteen columns have passed their checks,
                    // so every element in the array comes from a complete row.
                    p_ScheduleInfoArray.Add(p_ScheduleInfoArray_t);
                }



                TraceTopics.OptimizerClientTrans.note("Output parameters: ");

                // The output value sits in table 0, row 5. Column 2 acts as a null marker: when it
                // reads 1, the code is left at 0. Otherwise column 3, if non-empty, is converted.
                // For example, column 2 holding "0" and column 3 holding "42" give 42, while an
                // empty column 3 leaves 0.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 5)
                {
                    // Convert.ToInt64 on the text of column 2 throws a FormatException if that
                    // cell is an empty string, for example when it holds a database null.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 1)
                    {
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
                    }
                    else if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
                    {
                       // Convert.ToInt64 is applied to the raw cell object, so the cell must hold
                       // a value convertible to a 64-bit integer. Text that is not numeric throws.
                       p_nSuccessCode = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][3]);
                       TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", p_nSuccessCode);
                    }
                    else
                    {
                         TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[5][3])");
                    }

                }
                else
                {
                    // Fewer than six rows in table 0 means the output row is missing. The scope is
                    // reset and the method throws, even though the schedule array has already been
                    // built and assigned to the out parameter.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception." );
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                    TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                }

                // The normal path ends with the same Reset used on each detected error. Every
                // outcome that End checks for therefore leaves the shared scope reset, while
                // exceptions raised by the parse calls above skip this call.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }

    }
}
