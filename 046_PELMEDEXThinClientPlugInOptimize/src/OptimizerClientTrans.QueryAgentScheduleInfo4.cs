/*
 * Runs a read-only stored-procedure transaction that fetches an agent's schedule intervals within
 * a UTC window, and copies each returned row into a CAgentScheduleInfo3 entry.
 * QueryAgentScheduleInfo4 fills a TransactionData with five typed input parameters and one output
 * parameter, then passes it to TransactionClient.Execute. It then reads the returned tables: a
 * table of schedule rows, which may be preceded by a single-value row-count table, and table 0,
 * from which the success code is taken. TransactionClient.TransactionSettingsTransactionScope is
 * shared state: the method adjusts its provider and read-only settings before executing, and calls
 * Reset on the normal exit and before each IceLibException it throws. Each of those explicit
 * failures records a detailed message in TransactionClient.LastError before throwing.
 */
using System;
using System.Globalization;
using PELMEDEX.IceLib.Data;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    #region OptimizerTranClientSample

    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// This method allows a user to retrieve agent schedule information.
        /// </summary> 
        /// <param name="p_strAgentID">The ID of the agent for whom information is desired.</param>
        /// <param name="p_bIncludeUnpublished">True if information for schedules that have not been published should be 
        /// returned. False if only schedules that have been published should be returned.</param>
        /// <param name="p_bIncludeActual">True if information for actual schedules should be 
        /// returned. False otherwise.
        /// </param>
        /// <param name="p_dtStartDateTimeUTC">The start of the date/time window in which schedules must fall to be 
        /// returned.</param>
        /// <param name="p_dtStopDateTimeUTC">The stop of the date/time window in which schedules must fall to be 
        /// returned.</param>
        /// <param name="p_ScheduleInfoArray">An array of structures that contain the resulting schedule information returned
        /// including the agent ID, schedule ID, schedule name, schedule publish date/time, schedule interval ID, schedule start date/time, 
        /// schedule stop date/time, activity ID, activity type id, activity description, schedule interval start date/time, 
        /// schedule interval stop date/time, is actual flag, agent logged in flag and modify date/time.</param>
        /// <param name="p_nSuccessCode">A success code returned by the transaction.</param>
        public void QueryAgentScheduleInfo4(string p_strAgentID, bool p_bIncludeUnpublished, bool p_bIncludeActual,
            DateTime p_dtStartDateTimeUTC, DateTime p_dtStopDateTimeUTC, ref CAgentScheduleInfo3Array p_ScheduleInfoArray, ref Int64 p_nSuccessCode)
        {
            // The trace scope is disposed when the using block ends, whether the method returns
            // normally or leaves through one of the throws below, so scope tracing is closed on
            // every path.
            using (ScopeTrace traceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                // Create transaction data structure and set variables that contain its name and the name of the procedure it
                // executes
                TransactionData l_TransactionData = new TransactionData();
                // Both names are plain strings carried by TransactionData into
                // TransactionClient.Execute. The TransactionName value is also what the verbose
                // trace before execution prints as the transaction being run.
                l_TransactionData.ProcedureName = "QueryAgentScheduleInfo4";
                l_TransactionData.TransactionName = "spo_query_AgentScheduleInfo4";

                // Make sure we have the default datasource type.  This is safe to do because TransactionClient takes care of never 
                // changing the user setting.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";

                // As with the provider setting just above, the read-only flag is overwritten only
                // while it still equals the library default, so a value the caller placed on the
                // scope beforehand is kept. Boolean.Parse("True") yields true, marking the
                // transaction read-only. Both changes stay on the shared scope until one of the
                // Reset calls further down clears them.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");

                //Input Arguments

                // Add the agent ID to the transaction
                TransactionParameter agentID_Parameter = new TransactionParameter();
                // The order of the Add calls is the order of the parameter list. The success-code
                // lookup at the end reads row 5 of table 0, the same position the output parameter
                // holds among the six parameters added here, so inserting or reordering parameters
                // changes what that row lines up with.
                agentID_Parameter.Type = ParameterType.Input;
                // A null agent ID leaves Value unassigned, so the parameter goes out with whatever
                // TransactionParameter holds by default. Calling ToString on the null reference
                // would have thrown NullReferenceException.
                if (p_strAgentID != null) {
                    agentID_Parameter.Value = p_strAgentID.ToString();
                }
                // Every Value assigned in this method is a string, including the flags and
                // timestamps. The DataType tag is what marks each one as text, bit or date/time
                // for the transaction layer.
                agentID_Parameter.DataType = ParameterDataType.NVarChar;
                // Added first, so the agent ID occupies position 0 in the parameter list and in
                // table 0's per-parameter rows.
                l_TransactionData.Parameters.Add(agentID_Parameter);

                // Add the include unpublished flag to the transaction
                TransactionParameter includeUnpublished_Parameter = new TransactionParameter();
                includeUnpublished_Parameter.Type = ParameterType.Input;
                // bool.ToString produces "True" or "False", and that text, tagged Bit, is what the
                // transaction receives for the flag.
                includeUnpublished_Parameter.Value = p_bIncludeUnpublished.ToString();
                includeUnpublished_Parameter.DataType = ParameterDataType.Bit;
                l_TransactionData.Parameters.Add(includeUnpublished_Parameter);

                // Add the include actual flag to the transaction
                TransactionParameter includeActual_Parameter = new TransactionParameter();
                includeActual_Parameter.Type = ParameterType.Input;
                // Encoded the same way as the unpublished flag: true goes out as "True", false as
                // "False".
                includeActual_Parameter.Value = p_bIncludeActual.ToString();
                includeActual_Parameter.DataType = ParameterDataType.Bit;
                l_TransactionData.Parameters.Add(includeActual_Parameter);

                // Add the start timestamp to the transaction
                TransactionParameter startTimestamp_Parameter = new TransactionParameter();
                startTimestamp_Parameter.Type = ParameterType.Input;
                // The format escapes each separator with a backslash, so the hyphens, colons and
                // dot are emitted literally. DateTimeFormatInfo.InvariantInfo fixes the digits and
                // calendar, so the text is the same on any machine culture. HH is a 24-hour clock
                // and fff keeps milliseconds, so 2:05:09.123 PM is written as "14:05:09.123" after
                // the date part. No time-zone conversion happens here: the value is formatted as
                // given, so the caller must already supply UTC.
                startTimestamp_Parameter.Value = p_dtStartDateTimeUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff",DateTimeFormatInfo.InvariantInfo);
                startTimestamp_Parameter.DataType = ParameterDataType.DateTime;
                l_TransactionData.Parameters.Add(startTimestamp_Parameter);

                // Add the stop timestamp to the transaction
                TransactionParameter stopTimestamp_Parameter = new TransactionParameter();
                stopTimestamp_Parameter.Type = ParameterType.Input;
                // Uses the identical format as the start value. The method does not compare the
                // two timestamps, so a stop earlier than the start is sent unchanged.
                stopTimestamp_Parameter.Value = p_dtStopDateTimeUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff",DateTimeFormatInfo.InvariantInfo);
                stopTimestamp_Parameter.DataType = ParameterDataType.DateTime;
                l_TransactionData.Parameters.Add(stopTimestamp_Parameter);

                // Output Arguments

                // Add the success code to the transaction
                TransactionParameter successCode_Parameter = new TransactionParameter();
                // The output parameter is given no Value, and its result is never read back from
                // this object. The success code is taken from table 0 of the result set after
                // execution.
                successCode_Parameter.Type = ParameterType.Output;
                successCode_Parameter.DataType = ParameterDataType.Int;
                l_TransactionData.Parameters.Add(successCode_Parameter);

                // The whole TransactionData, parameter values included, is written at verbose
                // level before execution, which makes this trace the place to confirm exactly what
                // was sent.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", l_TransactionData.TransactionName, l_TransactionData.ToString());

                // Execute the transaction
                if (TransactionClient.Execute(ref l_TransactionData))
                {
                    // Reached only when Execute returns true. All reading of ResultSet.Tables
                    // below depends on that success.
                    TraceTopics.OptimizerClientTrans.note("Result Sets:");

                    // Inline arrays can contain a count of rows performed before the result set.
                    // If we find a count that says 2 then we have a count of rows changed result set.
                    // If we encounter such a result set we will increment the result set index counter
                    // so we don't skip the required schedule information result set.
                    int curResultSet = 0;
                    // Is the current result set a count of row's changed
                    curResultSet++;
                    // Table 0 is never read as schedule data, so the search starts at index 1.
                    // Table 1 counts as a row-count table only when all four checks hold,
                    // evaluated left to right so that indexing happens only after the table and
                    // its first row are known to exist: it exists, has at least one row, has
                    // exactly one column, and its first cell parses as 2. For example, a
                    // one-column table whose first cell is "2" moves the index to 2, while the
                    // same table holding "5", or any two-column table, stays at 1 and is read as
                    // schedule rows. A first cell that is not an integer, including an empty
                    // DBNull cell, makes long.Parse throw FormatException.
                    if (curResultSet < l_TransactionData.ResultSet.Tables.Count
                        && l_TransactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1
                        && l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count == 1
                        && long.Parse(l_TransactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
                    {
                        // Yes, skip it and point to the next result set
                        TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                        // At most one count table is skipped. A second one after it would be read
                        // as schedule rows.
                        curResultSet++;
                    }

                    // Make sure we have enough result sets available
                    if (curResultSet >= l_TransactionData.ResultSet.Tables.Count)
                    {
                        // Reset everything and throw an exception.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        // This check runs after the optional skip. It therefore catches both a
                        // response containing only table 0 and one where the count table at index
                        // 1 is the last table. The count reported in the messages is
                        // Tables.Count-1, not Tables.Count.
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, l_TransactionData.ResultSet.Tables.Count-1);
                        TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (l_TransactionData.ResultSet.Tables.Count-1) + ") contained in transactionData.ResultSet.Tables[].";
                        // The thrown exception carries only the generic DataFormatErrorString. The
                        // specific detail is in TransactionClient.LastError and the trace note
                        // above, and the scope has already been reset.
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Go through each row obtaining the column values
                    for (int nRow = 1; nRow < l_TransactionData.ResultSet.Tables[curResultSet].Rows.Count; nRow++)
                    {
                        // The loop starts at row 1, so row 0 of the schedule table never becomes a
                        // record. A table with 4 rows yields 3 entries, and a table with a single
                        // row yields none and runs no column checks at all. A fresh
                        // CAgentScheduleInfo3 is made for each row, and any field whose cell is
                        // empty keeps whatever that type initializes it to.
                        CAgentScheduleInfo3 tmpScheduleInfo = new CAgentScheduleInfo3();

                        // Check we have at least 1 column
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                        {
                            // Column positions are fixed: 0 agent ID, 1 schedule ID, 2 name, 3
                            // publish time, 4 interval ID, 5 and 6 schedule start and stop, 7
                            // activity ID, 8 activity type, 9 activity description, 10 and 11
                            // interval start and stop, 12 actual flag, 13 logged-in flag, 14
                            // modify time. String fields take the cell's ToString, so a DBNull
                            // cell becomes an empty string rather than null.
                            tmpScheduleInfo.strAgentID = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][0].ToString();
                            // Trace notes label each entry with nRow, which starts at 1. When the
                            // array started empty, the index shown is therefore one higher than
                            // the entry's actual position in p_ScheduleInfoArray.
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strAgentID = {}", nRow, tmpScheduleInfo.strAgentID);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            // Column count belongs to the table, not the row, so any of these
                            // checks can only fail on the first data row. Add runs only after all
                            // fifteen checks pass for a row, so a table with too few columns
                            // throws before anything is appended to p_ScheduleInfoArray.
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 2 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                        {
                            // Copied as the text form of whatever the cell holds. No type or
                            // format check is made on ID columns.
                            tmpScheduleInfo.strScheduleID = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][1].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strScheduleID = {}", nRow, tmpScheduleInfo.strScheduleID);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 3 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                        {
                            // The name is copied as text with no length or content check, and an
                            // empty cell gives an empty string with no warning.
                            tmpScheduleInfo.strScheduleName = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][2].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strScheduleName = {}", nRow, tmpScheduleInfo.strScheduleName);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 4 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                        {
                            // Ensure the value is not null or empty before parsing
                            if (l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][3].ToString() == null || l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][3].ToString() == "")
                            {
                                // DBNull.ToString returns an empty string, so a NULL publish time
                                // ends up here. The field is skipped with a warning instead of
                                // being parsed.
                                TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtPublishDateTimeUTC was NOT set from result set.  It's value was null or empty.", nRow);
                            }
                            else
                            {
                                // DateTime.Parse with the invariant culture reads the text into a
                                // DateTime. Text it cannot read throws FormatException straight
                                // out of the method, without the Reset and LastError handling that
                                // the shape checks perform.
                                tmpScheduleInfo.dtPublishDateTimeUTC = DateTime.Parse(l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][3].ToString(), CultureInfo.InvariantCulture);
                            }
                            // The note is written whether or not the field was set, so for an
                            // empty cell it shows the field's initial value.
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtPublishDateTimeUTC = {}", nRow, tmpScheduleInfo.dtPublishDateTimeUTC);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 5 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                        {
                            // Kept as text like the other IDs. No parse is attempted, so an empty
                            // cell simply gives an empty string and no warning.
                            tmpScheduleInfo.strScheduleIntervalID = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][4].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strScheduleIntervalID = {}", nRow, tmpScheduleInfo.strScheduleIntervalID);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 6 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                        {
                            // Ensure the value is not null or empty before parsing
                            if (l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][5].ToString() == null || l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][5].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtScheduleStartTimeUTC was NOT set from result set.  It's value was null or empty.", nRow);
                            }
                            else
                            {
                                // Parsed exactly like the publish time. Each date column is
                                // handled on its own, so an empty cell in one leaves the others in
                                // the same row unaffected.
                                tmpScheduleInfo.dtScheduleStartTimeUTC = DateTime.Parse(l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][5].ToString(), CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtScheduleStartTimeUTC = {}", nRow, tmpScheduleInfo.dtScheduleStartTimeUTC);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 7 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                        {
                            // Ensure the value is not null or empty before parsing
                            if (l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][6].ToString() == null || l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][6].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtScheduleStopTimeUTC was NOT set from result set.  It's value was null or empty.", nRow);
                            }
                            else
                            {
                                // The stop time is not compared with the start; both are copied as
                                // returned.
                                tmpScheduleInfo.dtScheduleStopTimeUTC = DateTime.Parse(l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][6].ToString(), CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtScheduleStopTimeUTC = {}", nRow, tmpScheduleInfo.dtScheduleStopTimeUTC);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 8 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                        {
                            // Activity ID, type and description (columns 7 to 9) are copied as
                            // text, in the same way as the leading ID columns.
                            tmpScheduleInfo.strActivityID = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][7].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strActivityID = {}", nRow, tmpScheduleInfo.strActivityID);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 9 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                        {
                            tmpScheduleInfo.strActivityTypeID = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][8].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strActivityTypeID = {}", nRow, tmpScheduleInfo.strActivityTypeID);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 10 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
                        {
                            tmpScheduleInfo.strActivityDescription = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][9].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_strActivityDescription = {}", nRow, tmpScheduleInfo.strActivityDescription);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 11 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
                        {
                            // Ensure the value is not null or empty before parsing
                            if (l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][10].ToString() == null || l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][10].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtScheduleIntervalStartTimeUTC was NOT set from result set.  It's value was null or empty.", nRow);
                            }
                            else
                            {
                                // Columns 10 and 11 follow the same pattern as columns 3, 5 and 6:
                                // check for empty text, then parse.
                                tmpScheduleInfo.dtScheduleIntervalStartTimeUTC = DateTime.Parse(l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][10].ToString(), CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtScheduleIntervalStartTimeUTC = {}", nRow, tmpScheduleInfo.dtScheduleIntervalStartTimeUTC);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 12 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
                        {
                            // Ensure the value is not null or empty before parsing
                            if (l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][11].ToString() == null || l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][11].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtScheduleIntervalStopTimeUTC was NOT set from result set.  It's value was null or empty.", nRow);
                            }
                            else
                            {
                                tmpScheduleInfo.dtScheduleIntervalStopTimeUTC = DateTime.Parse(l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][11].ToString(), CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtScheduleIntervalStopTimeUTC = {}", nRow, tmpScheduleInfo.dtScheduleIntervalStopTimeUTC);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 13 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
                        {
                            // Ensure the value is not null or empty before parsing
                            if (l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][12].ToString() == null || l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][12].ToString() == "")
                            {
                                // The flags use the same empty-text check as the dates, so an
                                // empty cell leaves bIsActual unset and logs a warning.
                                TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_bIsActual was NOT set from result set.  It's value was null or empty.", nRow);
                            }
                            else
                            {
                                // Only the exact text "1" sets true. Any other non-empty text,
                                // such as "0" or "True", sets false.
                                tmpScheduleInfo.bIsActual = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][12].ToString() == "1" ? true : false;
                            }
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_bIsActual = {}", nRow, tmpScheduleInfo.bIsActual);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 14 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
                        {
                            // Ensure the value is not null or empty before parsing
                            if (l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][13].ToString() == null || l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][13].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_bIsLoggedIn was NOT set from result set.  It's value was null or empty.", nRow);
                            }
                            else
                            {
                                // Follows the same rule as the actual flag: only "1" gives true.
                                tmpScheduleInfo.bIsLoggedIn = l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][13].ToString() == "1" ? true : false;
                            }
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_bIsLoggedIn = {}", nRow, tmpScheduleInfo.bIsLoggedIn);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Check we have at least 15 columns
                        if (l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
                        {
                            // Ensure the value is not null or empty before parsing
                            if (l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][14].ToString() == null || l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][14].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ScheduleInfoArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", nRow);
                            }
                            else
                            {
                                // This is the last column read. Columns beyond index 14 are
                                // ignored, so extra trailing columns in the table cause no error.
                                tmpScheduleInfo.dtModifyDateTimeUTC = DateTime.Parse(l_TransactionData.ResultSet.Tables[curResultSet].Rows[nRow][14].ToString(), CultureInfo.InvariantCulture);
                            }
                            // After this note, the record is appended to the caller's
                            // p_ScheduleInfoArray. The array is never cleared here, so entries
                            // from earlier calls stay ahead of the new ones, and the caller must
                            // pass an existing array for Add to succeed.
                            TraceTopics.OptimizerClientTrans.note("p_ScheduleInfoArray[{}].m_dtModifyDateTimeUTC = {}", nRow, tmpScheduleInfo.dtModifyDateTimeUTC);
                        }
                        else
                        {
                            // Reset everything and throw an exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // we are ready, add the schedule to the result set
                        p_ScheduleInfoArray.Add(tmpScheduleInfo);
                    }

                    // Check we have at least 6 rows in the first result set
                    if (l_TransactionData.ResultSet.Tables[0].Rows.Count > 5)
                    {
                        // Check to see if it's the sql set procedure error message.
                        if (Convert.ToInt64(l_TransactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 1)
                        {
                            // Column 2 of row 5 acts as a null marker. When it converts to 1, the
                            // success code is treated as NULL and p_nSuccessCode keeps the value
                            // the caller passed in. Convert.ToInt64 on that column's text throws
                            // FormatException for empty or non-numeric text.
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
                        }
                        else
                        {
                            // An empty value cell also leaves p_nSuccessCode unchanged. Only
                            // non-empty text reaches the conversion.
                            if (l_TransactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
                            {
                                // Here Convert.ToInt64 is given the cell object itself, so a
                                // numeric cell converts directly and a string cell is parsed. For
                                // example, a cell holding 0 sets the success code to 0.
                                p_nSuccessCode = Convert.ToInt64(l_TransactionData.ResultSet.Tables[0].Rows[5][3]);
                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", p_nSuccessCode);
                            }
                            else
                            {
                                // Whichever of the three success-code branches runs, control
                                // continues to the final Reset, which returns the shared scope to
                                // its defaults before the method returns normally.
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[5][3])");
                            }
                        }
                    }
                    else
                    {
                        // Reset everything and throw an exception.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        // Reached when table 0 has five or fewer rows. By this point every
                        // schedule row has already been appended to p_ScheduleInfoArray, so a
                        // caller that catches this exception still sees those entries.
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", l_TransactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + l_TransactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Reset everything when done
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Warning:  Always before reporting the error to the console, reset so we aren't left in a modified state.
                    // Otherwise the end user may think something terrible has happened instead of knowing it was just a small error.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    // Execute returned false. The exception is built with the generic
                    // TransactionExecutionErrorString, while the transaction's own WarningMessage
                    // goes to the trace and to LastError. Because Reset already ran, the provider
                    // and read-only changes made above are undone by the time the caller catches
                    // the exception.
                    var ice = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", l_TransactionData.WarningMessage);
                    TransactionClient.LastError = l_TransactionData.WarningMessage;
                    throw ice;
                }
            }
        } 

    } 
    #endregion
}
