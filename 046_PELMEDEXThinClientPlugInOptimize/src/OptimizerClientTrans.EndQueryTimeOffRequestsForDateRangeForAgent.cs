/*
 * Completes a transaction that was executed asynchronously on the shared TransactionClient and
 * turns the returned DataSet into a CTimeOffRequestArray plus a numeric success code. EndExecute
 * is called first, and on failure the warning text goes to LastError before an IceLibException is
 * raised. On success, the code picks the data table (normally index 1, or index 2 when table 1 is
 * a single-column marker holding 2). It copies columns 0 through 16 of each data row into a new
 * CTimeOffRequest, then reads the success code from row 5 of table 0.
 * TransactionSettingsTransactionScope lives on the client and outlives this call, so each
 * IceLibException path resets it before throwing, and a normal finish resets it as its last step.
 */
using System;
using System.Data;
using System.Globalization;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Contains class OptimizerClientTrans for processing transactions in Optimizer
    /// </summary>
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// The result argument must be the IAsyncResult of the execution pending on
        /// this.TransactionClient, because EndExecute pairs with it to produce the TransactionData.
        /// On success, p_TimeOffRequestArray is a non-null array with one entry per data row read.
        /// p_nSuccessCode is 0 unless row 5 of table 0 supplies a value. Problems with the shape of
        /// the result are reported as IceLibException carrying DataFormatErrorString, and the
        /// detailed text is left in TransactionClient.LastError for callers that need it.
        /// </summary>
        public void EndQueryTimeOffRequestsForDateRangeForAgent(System.IAsyncResult result, out CTimeOffRequestArray p_TimeOffRequestArray, out long p_nSuccessCode)
        {
            // The using block disposes the trace scope whenever control leaves it, whether by the
            // normal end or by any of the exceptions thrown below.
            using (ScopeTrace scope = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
            {
                try
                {

                    // EndExecute fills this. Its ResultSet DataSet is the only data source read in
                    // the rest of the method, and its WarningMessage is used only on the failure
                    // path.
                    TransactionData transactionData;

                    // Check to see if EndExecute is finished.
                    bool bResult = this.TransactionClient.EndExecute(result, out transactionData);
                    // A false return ends the method here; nothing in ResultSet is read on this
                    // path.
                    if (bResult == false)
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                        // If there's an error, set the outputs.
                        p_TimeOffRequestArray = null;
                        // Out parameters are passed by reference, so the caller's variables are
                        // set to null and 0 before the exception below is raised.
                        p_nSuccessCode = 0;

                        // Rest the transaction settings so you don't effect the next transaction with the changes you made.
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                        // Throw an exception indicating the transaction Execute failed.						
                        PELMEDEX.IceLib.IceLibException errExecutionError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.TransactionExecutionErrorString);
                        // The exception message is the client's generic
                        // TransactionExecutionErrorString. The server's WarningMessage goes only
                        // to this trace and to LastError, so a caller that catches the exception
                        // must read LastError to learn the specific reason.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", new object[] { transactionData.WarningMessage });
                        this.TransactionClient.LastError = transactionData.WarningMessage;
                        throw errExecutionError;

                    }

                    // From here on the array starts empty and is only appended to. A data table
                    // with no readable rows therefore yields an empty, non-null array rather than
                    // null.
                    p_TimeOffRequestArray = new CTimeOffRequestArray();
                    // Default success code. It changes only in the Rows[5][3] branch near the end;
                    // every other path out of the output-parameter block leaves it at 0.
                    p_nSuccessCode = 0;

                    // The provider is replaced only while the scope still holds the library
                    // default, so a value set explicitly on the scope is kept. Either way, the
                    // scope is reset before the method finishes normally.
                    if (this.TransactionClient.TransactionSettingsTransactionScope.Provider == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.Provider)
                    {
                        this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                    }

                    // Same rule as the provider: ReadOnly is overwritten only if it still equals
                    // the library default. Boolean.Parse("True") yields true, so the scope becomes
                    // read-only.
                    if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.ReadOnly)
                    {
                        this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                    }

                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets: ");

                    // Index of the table holding the time-off rows. It stays shared by every
                    // access below, so changing it after the marker check would change which table
                    // all columns are read from.
                    int nCurrentResultSet = 0;

                    // Execute returns the DataSet filled with all output from stored procedures.  For SoftCal, we know that the format
                    // will be [0] Result Code Information, [1] Output Results, [2] 'x' rows affected.
                    nCurrentResultSet = 0; // Output results.
                    // Starting from 0 and adding 1 makes index 1 the first candidate, matching the
                    // layout described above, where table 0 carries the result-code information
                    // that is read at the end.
                    nCurrentResultSet = nCurrentResultSet + 1;
                    // Detects a marker table, meaning one with at least one row and exactly one
                    // column. Tables[1] must exist for this test to run, so the DataSet needs at
                    // least two tables. A normal data table with 17 or more columns fails the
                    // column test and leaves the index at 1.
                    if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count == 1)
                    {
                        // The first cell is parsed as Int64 with InvariantCulture. For example, a
                        // 1x1 table holding "2" moves the index to 2, while a 1x1 table holding
                        // "5" leaves it at 1. Text that is not an integer makes Int64.Parse throw
                        // FormatException rather than IceLibException, and no scope reset is done
                        // on that path.
                        if (Int64.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2)
                        {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", new object[] { nCurrentResultSet });
                            // Only one marker table is skipped. A second single-column table at
                            // index 2 would be treated as the data table and then fail the column
                            // checks below.
                            nCurrentResultSet = nCurrentResultSet + 1;
                        }
                    }

                    // Make sure we don't have mismatched result set counts.
                    if (nCurrentResultSet >= transactionData.ResultSet.Tables.Count)
                    {

                        // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                        // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                        PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        // Reached when the chosen index is past the last table. For example, with
                        // three tables and a marker at index 1, index 2 is less than 3 and reading
                        // goes on. With only two tables, the same marker gives index 2, which is
                        // not less than 2, so this error path runs.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        // The second placeholder is Tables.Count - 1, the highest valid index, not
                        // the table count. Two tables with index 2 therefore log as (2) and (1).
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", new object[] { nCurrentResultSet, transactionData.ResultSet.Tables.Count - 1 });
                        // LastError receives the same detailed text as the trace note, while the
                        // thrown exception carries only the generic DataFormatErrorString.
                        this.TransactionClient.LastError = "The current result set index (" + nCurrentResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                        throw errDataFormatError;

                    }

                    // Reading starts at row index 1, so row 0 of the data table is not copied. For
                    // example, a table with 4 rows yields 3 requests. A table with 0 or 1 rows
                    // skips the loop body entirely, and with it every column check below, so a
                    // too-narrow but short table returns an empty array without error.
                    for (int i = 1; i < transactionData.ResultSet.Tables[nCurrentResultSet].Rows.Count; i++)
                    {
                        // Populate the time off request with the returned row.
                        CTimeOffRequest TimeOffRequest = new CTimeOffRequest();
                        // Each column k is read only after checking Columns.Count > k, for k from
                        // 0 up to 16, so the data table needs at least 17 columns. The column
                        // count is the same for every row, so a narrow table fails on the first
                        // row processed. For example, a 10-column table fills columns 0 to 9 of
                        // that request and then throws at column 10, and the partly filled request
                        // is never added.
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 0)
                        {
                            // Text columns are copied with ToString(). A database NULL arrives as
                            // DBNull, whose ToString() is an empty string, so such a field becomes
                            // "" with no warning.
                            TimeOffRequest.strTimeOffRequestID = transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][0].ToString();
                            // The bracketed number in these notes is the table row index i, not
                            // the position in the output array. The first request added is
                            // therefore logged as [1] even though it is element 0.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strTimeOffRequestID = {}", new object[] { i, TimeOffRequest.strTimeOffRequestID });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            // This note logs the column count of the table actually being read,
                            // the one at nCurrentResultSet.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            // Only the generic DataFormatErrorString travels with the exception.
                            // The column index and count are in the trace note and LastError.
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 1)
                        {
                            // Column 1 is copied as text, with the same DBNull-to-empty-string
                            // behavior as column 0.
                            TimeOffRequest.strAgentID = transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][1].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strAgentID = {}", new object[] { i, TimeOffRequest.strAgentID });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 2)
                        {
                            // Column 2 is copied as text with no empty check, so an empty cell is
                            // stored as "".
                            TimeOffRequest.strSchedulingUnitID = transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][2].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strSchedulingUnitID = {}", new object[] { i, TimeOffRequest.strSchedulingUnitID });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 3)
                        {
                            // Numeric and date columns are guarded against empty text. Because
                            // DBNull.ToString() gives "", a database NULL lands in the warning
                            // branch, and the field keeps whatever value the new CTimeOffRequest
                            // was created with. Only non-empty text reaches a parser.
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][3].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][3].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_nRequestType was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Parsed as Int64 with InvariantCulture. For example, "3" gives 3
                                // and "-1" gives -1. Text such as "3.0" or "abc" throws
                                // FormatException, which leaves the method without the scope reset
                                // that the IceLibException paths perform.
                                TimeOffRequest.nRequestType = Int64.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // This note runs after both branches, so after a warning it logs the
                            // unchanged initial value of the field.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_nRequestType = {}", new object[] { i, TimeOffRequest.nRequestType });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 4)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][4].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][4].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_nRequestState was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Column 4 follows the same empty-text guard and invariant Int64
                                // parse as column 3.
                                TimeOffRequest.nRequestState = Int64.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_nRequestState = {}", new object[] { i, TimeOffRequest.nRequestState });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 5)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][5].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][5].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_nLength was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Column 5 is handled like columns 3 and 4. An empty cell leaves
                                // nLength at its initial value instead of forcing 0.
                                TimeOffRequest.nLength = Int64.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_nLength = {}", new object[] { i, TimeOffRequest.nLength });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 6)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][6].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][6].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Date columns use the same empty-text guard. Non-empty text goes
                                // through DateTime.Parse with InvariantCulture, and text it cannot
                                // read raises FormatException instead of an IceLibException.
                                TimeOffRequest.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][6].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtStartDateTimeUTC = {}", new object[] { i, TimeOffRequest.dtStartDateTimeUTC });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 7)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][7].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][7].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtEndDateTimeUTC was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Column 7 is parsed exactly like column 6. The code does not
                                // check that the end value falls after the start value.
                                TimeOffRequest.dtEndDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][7].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtEndDateTimeUTC = {}", new object[] { i, TimeOffRequest.dtEndDateTimeUTC });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 8)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][8].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][8].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_bPaidTime was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Only the exact text "1" gives true. Any other non-empty text,
                                // such as "0", "True" or "2", gives false, and empty text leaves
                                // the field at its initial value after the warning.
                                TimeOffRequest.bPaidTime = transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][8].ToString() == "1" ? true : false;
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_bPaidTime = {}", new object[] { i, TimeOffRequest.bPaidTime });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 9)
                        {
                            // Column 9 is copied as text without the empty-text warning, so an
                            // empty or NULL cell is stored as "".
                            TimeOffRequest.strDescription = transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][9].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strDescription = {}", new object[] { i, TimeOffRequest.strDescription });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 10)
                        {
                            // Column 10 is copied as text in the same way as the other ID columns.
                            TimeOffRequest.strSubmitterUserID = transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][10].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strSubmitterUserID = {}", new object[] { i, TimeOffRequest.strSubmitterUserID });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 11)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][11].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][11].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtSubmittedDateTimeUTC was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Column 11 is parsed with the same empty-text guard and invariant
                                // DateTime.Parse as columns 6 and 7.
                                TimeOffRequest.dtSubmittedDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][11].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtSubmittedDateTimeUTC = {}", new object[] { i, TimeOffRequest.dtSubmittedDateTimeUTC });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 12)
                        {
                            // Column 12 is copied as text, so an empty cell is stored as "" with
                            // no warning.
                            TimeOffRequest.strReviewerUserID = transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][12].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strReviewerUserID = {}", new object[] { i, TimeOffRequest.strReviewerUserID });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 13)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][13].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][13].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtReviewedDateTimeUTC was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Column 13 is parsed like the other date columns, so an empty
                                // cell keeps the field's initial value.
                                TimeOffRequest.dtReviewedDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][13].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtReviewedDateTimeUTC = {}", new object[] { i, TimeOffRequest.dtReviewedDateTimeUTC });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 14)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][14].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][14].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Column 14 is parsed like the other date columns.
                                TimeOffRequest.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][14].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_dtModifyDateTimeUTC = {}", new object[] { i, TimeOffRequest.dtModifyDateTimeUTC });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 15)
                        {
                            // Column 15 is copied as text, like the other user ID columns.
                            TimeOffRequest.strModifierUserID = transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][15].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_strModifierUserID = {}", new object[] { i, TimeOffRequest.strModifierUserID });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        if (transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count > 16)
                        {
                            if (transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][16].ToString() == null || transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][16].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_TimeOffRequestArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", new object[] { i });
                            }
                            else
                            {
                                // Column 16 is the last one read. Any columns from index 17 onward
                                // are present in the table but ignored.
                                TimeOffRequest.nVersion = Int64.Parse(transactionData.ResultSet.Tables[nCurrentResultSet].Rows[i][16].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_TimeOffRequestArray[{}].m_nVersion = {}", new object[] { i, TimeOffRequest.nVersion });
                        }
                        else
                        {
                            // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[nCurrentResultSet].Columns.Count });
                            this.TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                            // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                            PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                            throw errDataFormatError;
                        }
                        // Add the Time Off Request to the array
                        p_TimeOffRequestArray.Add(TimeOffRequest);


                    }

                    // From here the success code is read from table 0. If the code below does not
                    // throw, the method then resets the scope as its final step.
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // Get the output parameter
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 5)
                    {
                        // Table 0 must have at least 6 rows, because row 5 holds the value. Column
                        // 2 of that row is converted and compared to 1. When it equals 1, the code
                        // logs the value as NULL and leaves p_nSuccessCode at 0. Otherwise column
                        // 3 is used if its text is non-empty.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 1)
                        {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
                        {
                            // Convert.ToInt64 is applied to the cell object itself. For example, a
                            // cell holding 1 yields a p_nSuccessCode of 1.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][3]);
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", new object[] { p_nSuccessCode });
                        }
                        else
                        {
                            // Empty text in column 3, such as a DBNull cell, leaves p_nSuccessCode
                            // at 0.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[5][3])");
                        }
                    }
                    else
                    {
                        // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                        // Reached when table 0 has 5 or fewer rows. All data rows have already
                        // been turned into requests at this point, but the method still throws, so
                        // a caller relying on the success code never gets a partial result
                        // reported as success.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", new object[] { transactionData.ResultSet.Tables[1].Columns.Count });
                        this.TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                        // Throw an exception indicating the result set count doesn't match the given offset to work with.						
                        PELMEDEX.IceLib.IceLibException errDataFormatError = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        throw errDataFormatError;
                    }

                    // Rest the transaction settings so you don't affect the next transaction with the changes you made.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                finally
                {
                }
            }
        }
    }
}
