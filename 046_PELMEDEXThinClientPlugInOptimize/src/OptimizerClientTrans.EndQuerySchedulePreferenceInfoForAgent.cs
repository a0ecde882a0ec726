/*
 * Finishes an asynchronous schedule-preference query for an agent. It blocks in
 * TransactionClient.EndExecute on the given IAsyncResult. It then turns the returned DataSet into
 * a CSchedulePreferenceInfoArray, with one record per copied row, and a long success code. Table 0
 * holds the output-parameter row that supplies the success code. The data table is table 1, or
 * table 2 when table 1 is recognised as a row count table. The method shares TransactionClient,
 * and its TransactionSettingsTransactionScope, with the rest of the partial OptimizerClientTrans
 * class. Before each IceLibException it raises, it resets that scope and, except on the
 * row-count-table check, stores detail text in TransactionClient.LastError; it resets the scope
 * again on normal completion.
 */
#region Using Directives

using System;
using System.Globalization;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

#endregion

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// OptimizerClientTrans
    /// </summary>
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// TransactionClient member.
        /// </summary>
//         public TransactionClient TransactionClient { get; set; }  // declared once, in OptimizerClientTrans.cs
        
        /// <summary>
        /// EndQuerySchedulePreferenceInfoForAgent
        /// </summary>
        /// <param name="result">result</param>
        /// <param name="p_SchedulePreferenceInfoArray">p_SchedulePreferenceInfoArray</param>
        /// <param name="p_nSuccessCode">p_nSuccessCode</param>
        public void EndQuerySchedulePreferenceInfoForAgent(IAsyncResult result, out CSchedulePreferenceInfoArray p_SchedulePreferenceInfoArray, out long p_nSuccessCode)
        {
            // Filled by EndExecute with the server's reply; its ResultSet tables are read by
            // position for the rest of the method.
            TransactionData transactionData;
            // EndExecute's return value; false sends the method down the execution-failure path
            // before any table is read.
            bool success;
            // Built before the LastError update so the thrown exception carries the generic
            // execution-error text, while LastError carries the server's warning message.
            IceLibException iceLibException;
            // curResultSet indexes the table being parsed (1 or 2 after the skip test); rowIndex
            // walks the rows of that table.
            int curResultSet,rowIndex;
            // One output record, created fresh for each data row so values from one row never leak
            // into the next.
            CSchedulePreferenceInfo ourPSPI;
            // Trace scope for this call; the using block disposes it on every exit, including when
            // an IceLibException or a parse exception leaves the method.
            using (OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
            {
            // Block until we get a result from the server.

            success = TransactionClient.EndExecute(result, out transactionData);

            // EndExecute waits for the server, so a false result here means the transaction itself
            // failed, not that the data was badly shaped.
            if (!success)
            {
                // Trace messages fill each {} placeholder with the following arguments in order.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");

                // Out parameters must be assigned before throwing, so callers that catch the
                // exception see a null array and a zero code.
                p_SchedulePreferenceInfoArray = null; 
                // Zero is the value the caller gets whenever no success code is read from the
                // reply.
                p_nSuccessCode = 0;
                
                // Reset TransactionClient Data and throw exception.
                TransactionClient.TransactionSettingsTransactionScope.Reset();

                // The message comes from TransactionExecutionErrorString, a fixed text on the
                // client, rather than from the server reply.
                iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);

                // The server's warning text is logged and copied into LastError, so callers can
                // read the detail after catching the exception.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                // LastError keeps the server's warning after this call ends, for callers who catch
                // the exception.
                TransactionClient.LastError = transactionData.WarningMessage;
                // Thrown only after the scope has been reset and LastError set, so the client is
                // ready for the next transaction.
                throw iceLibException; ;
            }

            // END TRANSACTION-------------

            p_SchedulePreferenceInfoArray = new CSchedulePreferenceInfoArray();
            // Default success code; it stays 0 if table 0's flag column says the value is absent
            // or the value column is empty.
            p_nSuccessCode = 0;

            // Only a scope still holding the default provider is switched to the literal provider
            // string below; a provider a caller set explicitly is left alone.
            if (TransactionClient.TransactionSettingsTransactionScope.Provider == 
                TransactionSettingDefaults.Provider)
            {
                // This setting stays in the scope only until the Reset at the end of the method,
                // or the Reset before any IceLibException thrown below.
                TransactionClient.TransactionSettingsTransactionScope.Provider = 
                    "PELMEDEX.I3DBTranSPProvider.1";
            }

            // Same rule as the provider: ReadOnly is overwritten only while it still equals the
            // library default.
            if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == 
                TransactionSettingDefaults.ReadOnly)
            {
                // Parses the literal "True", so ReadOnly becomes true.
                TransactionClient.TransactionSettingsTransactionScope.ReadOnly = 
                    Boolean.Parse("True");
            }

            // Successful so get the result set and parse it into the output parameters.

            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets: ");

            // We return a small result set (inexpensive and gives us multiple entire result sets that are NULL terminated.)
            // which is followed by a large result set which that data we want.  This
            // small result set essentially gives us the SQL stored procedure row count 
            // which is a byproduct of SQL stored procedures that must be discarded.

            // Entire result set is NULL terminated so for now we just discard it.  
            // Find the index of the next result set that has data in it, as per how 
            // the SQL stored procedure is defined.

            curResultSet = 0; // We always include this
            // Table 0 holds the output parameters, so the search for the data table starts at
            // index 1.
            curResultSet++; // See below

            // Skip the row count result set.  We've already discarded it.
            if ( (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1) &&
                (transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1) &&
                    (Int64.Parse(transactionData.ResultSet.Tables
                        [curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2) )
            {
                  // Table 1 is treated as a row count table only when all three tests hold: at
                  // least one row, exactly one column, and a first cell that parses as the integer
                  // 2. For example, one column whose first cell is "2" sends parsing to table 2,
                  // while a first cell of "5" or a second column keeps parsing on table 1.
                  // Int64.Parse throws FormatException if that cell is not numeric.
                  OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                // After this step curResultSet is either 1 or 2, and the range check below
                // confirms that the chosen table exists.
                curResultSet++;
            }

            // Parse and copy data from the I3_SCHEDULE and definition tables.
            // Add each I3_SCHEDULE row (as a record in our output array).

            if (curResultSet >= transactionData.ResultSet.Tables.Count )
            {
                // Reset TransactionClient Data and throw exception.
                TransactionClient.TransactionSettingsTransactionScope.Reset();

                // Raised when table 1 was skipped as a row count table but there is no table 2 to
                // hold the data.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                // Logs the chosen index next to the highest valid index (Count - 1). For example,
                // with tables 0 and 1 only, the index is 2 and the highest valid index is 1.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, (transactionData.ResultSet.Tables.Count - 1));
                // The same index detail is kept in LastError. The thrown exception carries only
                // the generic DataFormatErrorString text.
                TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + 
                                        (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";

                // The scope was reset just above, so the exception leaves the client clean; the
                // out array is left empty.
                throw new IceLibException(TransactionClient.DataFormatErrorString); ;
            }
#region Range Check(s)
            // The loop starts at row 1, so row 0 of the data table is never copied into the
            // output. For example, a table with 4 rows yields 3 records, from rows 1 to 3. A table
            // with 0 or 1 rows yields an empty array, and none of the column checks below run.
            for (rowIndex = 1; rowIndex < transactionData.ResultSet.Tables[curResultSet].Rows.Count ; rowIndex++)
            {
                // Fields not filled from the row, such as the date and number fields whose cells
                // were empty, keep whatever value this constructor gives them.
                ourPSPI = new CSchedulePreferenceInfo();
                
                // Each field is read from a fixed column position, from 0 to 14, and each read is
                // guarded by a column-count test. Columns.Count is the same for every row, so
                // either every row passes a test or the first row reaching it throws. A table
                // needs at least 15 columns for any record to be produced.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                {
                    // DataRow cell ToString turns a database null into an empty string, so string
                    // fields can end up empty rather than null.
                    ourPSPI.strAgentGroupID = transactionData.ResultSet.Tables
                        [curResultSet].Rows[rowIndex][0].ToString();
                        // The trace uses rowIndex, which starts at 1, as the record number, while
                        // the array position is one lower. Row 1 becomes element 0.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strAgentGroupID = {}", rowIndex, ourPSPI.strAgentGroupID);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                    // Setting LastError before the throw gives callers readable detail, while the
                    // exception message stays the generic format-error text.
                    TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;

                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Each failing column test repeats the same steps: reset the scope, trace, set
                // LastError, then throw with the generic format-error text.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                {
                    ourPSPI.strAgentID = transactionData.ResultSet.Tables
                        [curResultSet].Rows[rowIndex][1].ToString();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strAgentID = {}", rowIndex, ourPSPI.strAgentID);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                    TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;

                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 2 carries the default flag as text. An empty cell, which is what a
                // database null gives after ToString, leaves bSPEIsDefault unchanged and only logs
                // a warning.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                {
                    // Empty-string detection is what catches null database values here, because
                    // DBNull.Value.ToString() returns an empty string.
                    if ( (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][2].ToString() == null) 
                        || (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][2].ToString() == "") )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_bSPEIsDefault was NOT set from result set.  It's value was null or empty.", rowIndex);
                    }
                    else
                    {
                        // Only the exact text "1" gives true. "0", or any other non-empty text,
                        // gives false.
                        ourPSPI.bSPEIsDefault = (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][2].ToString() == "1") ? true : false;
                    }
                    // Logged in both branches, so the trace shows the field's value even when the
                    // cell was empty and the field was left unset.
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_bSPEIsDefault = {}", rowIndex, ourPSPI.bSPEIsDefault);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                    TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 3 is copied as plain text with no empty check, so a null cell simply
                // becomes an empty name.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                {
                    ourPSPI.strSPEEntryName = transactionData.ResultSet.Tables
                        [curResultSet].Rows[rowIndex][3].ToString();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strSPEEntryName = {}", rowIndex, ourPSPI.strSPEEntryName);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 4 is the first of four date columns handled the same way: an empty cell
                // is skipped with a warning, and any other text must parse as a date.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                {
                    if ( (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][4].ToString() == null) 
                        || (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][4].ToString() == "") )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_dtSPEStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex);
                    }
                    else
                    {
                        // Parsed with the invariant culture, so the server's text format must not
                        // depend on the client's locale. Text that cannot be parsed throws
                        // FormatException out of this method.
                        ourPSPI.dtSPEStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][4].ToString(), CultureInfo.InvariantCulture);
                    }
                    // Logs the field after the parse or the skip, so an unset date appears in the
                    // trace with its default value.
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_dtSPEStartDateTimeUTC = {}", rowIndex, ourPSPI.dtSPEStartDateTimeUTC);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 5 follows the same empty-or-parse rule as column 4, filling the stop
                // time.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                {
                    if ( (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][5].ToString() == null) 
                        || (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][5].ToString() == "") )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_dtSPEStopDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex);
                    }
                    else
                    {
                        // A malformed stop time throws FormatException from DateTime.Parse, so no
                        // partial record is added for that row.
                        ourPSPI.dtSPEStopDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][5].ToString(), CultureInfo.InvariantCulture);
                    }
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_dtSPEStopDateTimeUTC = {}", rowIndex, ourPSPI.dtSPEStopDateTimeUTC);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Columns 6 and 7 are identifier strings copied as text; a null cell becomes an
                // empty string.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                {
                    ourPSPI.strSchedulePreferenceID = transactionData.ResultSet.Tables
                        [curResultSet].Rows[rowIndex][6].ToString();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strSchedulePreferenceID = {}", rowIndex, ourPSPI.strSchedulePreferenceID);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 7 is the last of the two identifier columns and follows the same
                // copy-as-text rule as column 6.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                {
                    ourPSPI.strSchedulePreferencesEntryID = transactionData.ResultSet.Tables
                        [curResultSet].Rows[rowIndex][7].ToString();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strSchedulePreferencesEntryID = {}", rowIndex, ourPSPI.strSchedulePreferencesEntryID);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 8 is a third date, handled with the same empty-or-invariant-parse rule as
                // columns 4 and 5.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                {
                    if ( (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][8].ToString() == null) 
                        || (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][8].ToString() == "") )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_dtStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex);
                    }
                    else
                    {
                        // Invariant-culture parse; a cell like "2020-01-01 08:00:00" parses, while
                        // text that is not a date throws.
                        ourPSPI.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][8].ToString(), CultureInfo.InvariantCulture);
                    }
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_dtStartDateTimeUTC = {}", rowIndex, ourPSPI.dtStartDateTimeUTC);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 9 is numeric. An empty cell leaves nLength unchanged; otherwise the text
                // must be a whole number within Int64 range.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
                {
                    if ( (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][9].ToString() == null) 
                        || (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][9].ToString() == "") )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_nLength was NOT set from result set.  It's value was null or empty.", rowIndex);
                    }
                    else
                    {
                        // Int64.Parse throws FormatException for text such as "1.5" and
                        // OverflowException for values outside Int64. Either one ends the method.
                        ourPSPI.nLength = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][9].ToString(), CultureInfo.InvariantCulture);
                    }
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_nLength = {}", rowIndex, ourPSPI.nLength);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 10 is copied as text like the other identifier columns.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
                {
                    ourPSPI.strActivityTypeID = transactionData.ResultSet.Tables
                        [curResultSet].Rows[rowIndex][10].ToString();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strActivityTypeID = {}", rowIndex, ourPSPI.strActivityTypeID);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 11 follows the same empty-or-Int64.Parse rule as column 9, filling
                // nRating.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
                {
                    if ( (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][11].ToString() == null) 
                        || (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][11].ToString() == "") )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_nRating was NOT set from result set.  It's value was null or empty.", rowIndex);
                    }
                    else
                    {
                        // A rating cell of "3" becomes 3. A non-integer cell throws
                        // FormatException from Int64.Parse.
                        ourPSPI.nRating = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][11].ToString(), CultureInfo.InvariantCulture);
                    }
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_nRating = {}", rowIndex, ourPSPI.nRating);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 12 is the last date column and uses the same empty check and
                // invariant-culture parse.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
                {
                    if ( (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][12].ToString() == null) 
                        || (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][12].ToString() == "") )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", rowIndex);
                    }
                    else
                    {
                        // A parse failure here propagates just like the other date columns.
                        ourPSPI.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][12].ToString(), CultureInfo.InvariantCulture);
                    }
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_dtModifyDateTimeUTC = {}", rowIndex, ourPSPI.dtModifyDateTimeUTC);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 13 is copied as text; a null cell becomes an empty user ID.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
                {
                    ourPSPI.strModifierUserID = transactionData.ResultSet.Tables
                        [curResultSet].Rows[rowIndex][13].ToString();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strModifierUserID = {}", rowIndex, ourPSPI.strModifierUserID);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // Column 14 follows the integer rule of columns 9 and 11, filling nVersion.
                if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
                {
                    if ( (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][14].ToString() == null) 
                        || (transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][14].ToString() == "") )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", rowIndex);
                    }
                    else
                    {
                        // Int64.Parse uses the invariant culture, so a value like "7" becomes 7
                        // whatever the client's locale.
                        ourPSPI.nVersion = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[rowIndex][14].ToString(), CultureInfo.InvariantCulture);
                    }
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_nVersion = {}", rowIndex, ourPSPI.nVersion);
                }
                else
                {
                    // Reset TransactionClient Data and throw exception.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                    TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;
                    throw new IceLibException(TransactionClient.DataFormatErrorString); ;
                }

                // A record is added only after all 15 columns of its row have been read. A throw
                // on a later row leaves the earlier records in the array, but the caller does not
                // receive the array because the method exits by exception.
                p_SchedulePreferenceInfoArray.Add(ourPSPI);
            }

            // Parse out and assign output parameters.

            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Output parameters: ");

            // p_nSuccessCode
            if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
            {
                // Row 1 of table 0 carries the output parameter: column 2 is a flag and column 3
                // the value. A flag of 1 means no value, so the success code stays 0. For example,
                // a row with "0" in column 2 and "42" in column 3 gives p_nSuccessCode = 42.
                if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows
                        [1][2].ToString()) == 1)
                {
                    // Nothing is assigned on this branch; the success code keeps the 0 set before
                    // parsing.
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                }
                else
                {
                    // The length test catches a null cell, which ToString turns into an empty
                    // string, before Convert.ToInt64 is given the raw cell value.
                    if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                    {
                        // Converts the raw cell object, not its string form, so a numeric cell
                        // such as 42 converts directly.
                        p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows
                            [1][3]);
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                    }
                    else
                    {
                        // An empty value cell leaves the success code at 0 and is only traced, not
                        // treated as an error.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                    }
                }
            }
            else
            {
                // Reset TransactionClient Data and throw exception.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                // Raised when table 0 has fewer than two rows, so there is no output-parameter row
                // to read.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                // The traced count comes from table 1's columns, while the condition that failed
                // is table 0's row count.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);

                // LastError keeps the detail text after the call for callers that catch the
                // exception.
                TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + "."; ;

                // On this path the data records parsed above are not returned, because the method
                // leaves by exception.
                throw new IceLibException(TransactionClient.DataFormatErrorString); ;
            }

            // Reset TransactionClient Data.
            TransactionClient.TransactionSettingsTransactionScope.Reset();
#endregion
            } // End using
        } // End EndQuerySchedulePreferenceInfoForAgent
    }
}
