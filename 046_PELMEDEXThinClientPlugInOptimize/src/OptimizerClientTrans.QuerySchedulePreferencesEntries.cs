/*
 * Runs one stored-procedure transaction that fetches schedule preference entries for an agent
 * between a start and a stop time. It can run synchronously and parse the results, or it can start
 * execution asynchronously and return. Both methods build the same TransactionData: fixed
 * procedure and transaction names, three input parameters and an Int64 return-value slot. Both
 * also write Provider and ReadOnly onto the shared
 * TransactionClient.TransactionSettingsTransactionScope, but only while those settings still equal
 * TransactionSettingDefaults. The synchronous method skips table 0 and an optional one-column
 * row-count table, turns rows into CSchedulePreferencesEntry objects added to the caller's array,
 * then reads the success code from table 0. On layout errors it resets the scope, sets LastError
 * and throws IceLibException.
 */
using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;
using System.Globalization;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// Every method here reads and writes TransactionSettingsTransactionScope on this client,
        /// so it must be set before any call.
        /// </summary>
//         public TransactionClient TransactionClient { get; set; }  // declared once, in OptimizerClientTrans.cs

        /// <summary>
        /// Query SchedulePreferencesEntry
        /// </summary>
        /// <param name="p_strAgentID"></param>
        /// <param name="p_dtStartDateUTC"></param>
        /// <param name="p_dtStopDateUTC"></param>
        /// <param name="p_SchedulePreferencesEntryArray"></param>
        /// <param name="p_nSuccessCode"></param>
        /// <remarks>This method serves as both a Begin and End method for TransAct.
        ///          Begin:  Calls TransactionClient.Execute() to execute stored procedure
        ///          End:    Retrieve and parse results from stored procedure; populate apropriate member variable arrays.
        /// </remarks>
        public void QuerySchedulePreferencesEntries(String p_strAgentID, DateTime p_dtStartDateUTC, DateTime p_dtStopDateUTC, ref CSchedulePreferencesEntryArray p_SchedulePreferencesEntryArray, ref Int64 p_nSuccessCode)
        {
            // All work runs inside a trace scope from TraceTopics.OptimizerClientTrans; the using
            // block disposes it on every exit, including each throw below.
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                // Set transaction name, proc name
                TransactionData transactionData = new TransactionData();

                transactionData.ProcedureName = "QuerySchedulePreferencesEntries";
                // The Begin method below sets the identical name pair, so both paths describe the
                // same transaction.
                transactionData.TransactionName = "spo_qry_SchedPrefsEntries";

                // Check to see if we should use default settings
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    // The provider is replaced only while the shared scope still holds the default
                    // value, so a provider the caller put on TransactionClient beforehand is kept
                    // for this call.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                // Check to see if we should use default settings
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    // Boolean.Parse("True") yields true; as with the provider, ReadOnly is forced
                    // to true only when the scope still holds the default, so a caller's explicit
                    // setting wins.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }

                // Set up parameters
                // Input parameter p_strAgentID
                TransactionParameter paramAgentID = new TransactionParameter();
                paramAgentID.Type = ParameterType.Input;

                // When p_strAgentID is null, Value is never assigned, so the parameter keeps
                // whatever a new TransactionParameter starts with rather than being set to an
                // empty string.
                if (p_strAgentID != null)
                {
                    paramAgentID.Value = p_strAgentID.ToString();
                }

                paramAgentID.DataType = ParameterDataType.Character;
                // Parameters are added in a fixed order: agent ID, start time, stop time, then the
                // return-value slot.
                transactionData.Parameters.Add(paramAgentID);

                // Input parameter p_dtStartDateUTC
                TransactionParameter paramStartDateUTC = new TransactionParameter();
                paramStartDateUTC.Type = ParameterType.Input;

                // The backslashes keep '-', ':' and '.' literal whatever the culture. With the
                // invariant format info this gives a four-digit year, two-digit month and day,
                // 24-hour time and three millisecond digits. The DateTime is formatted as is,
                // without ToUniversalTime or any look at its Kind, so the caller must already pass
                // a UTC value.
                paramStartDateUTC.Value = p_dtStartDateUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);



                paramStartDateUTC.DataType = ParameterDataType.DateTime;
                transactionData.Parameters.Add(paramStartDateUTC);

                // Input parameter p_dtStopDateUTC
                TransactionParameter paramStopDateUTC = new TransactionParameter();
                paramStopDateUTC.Type = ParameterType.Input;

                // Same format as the start time; nothing here checks that the stop time is later
                // than the start, so the range is passed on unchanged.
                paramStopDateUTC.Value = p_dtStopDateUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                paramStopDateUTC.DataType = ParameterDataType.DateTime;
                transactionData.Parameters.Add(paramStopDateUTC);

                // Return value parameter p_nSuccessCode
                TransactionParameter paramReturnValue = new TransactionParameter();
                // This slot carries no Value and only reserves the Int64 return. The code below
                // does not take p_nSuccessCode from this parameter object; it reads it from row 3
                // of result table 0.
                paramReturnValue.Type = ParameterType.ReturnValue;
                paramReturnValue.DataType = ParameterDataType.Int64;
                transactionData.Parameters.Add(paramReturnValue);

                // transactionData.ToString() is evaluated before the call even when verbose
                // tracing is off, because arguments are built first.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}",
                            transactionData.TransactionName, transactionData.ToString());

                // Execute the transaction and obtain the resultant data
                if (TransactionClient.Execute(ref transactionData))
                {
                    // Get the contents of the return value
                    //   the first result set/table is an artifact of
                    //   the transaction service and should be ignored

                    TraceTopics.OptimizerClientTrans.note("Result Sets:");

                    // curResultSet starts at 0 and is pre-incremented in the check below, so table
                    // 0 is never treated as the data table; it is read again only at the end for
                    // the success code. Example: with tables [0, row count, data] the index ends
                    // at 2; with tables [0, data] it ends at 1.
                    int curResultSet = 0;   // qyquery (in the sp) returns more than one result set

                    // Check to see if this is a RowCountResultSet
                    // NOTE:  RowCountResultSet.ColumnCount = 1; RowCountResultSet.RowCount = 2
                    if ((transactionData.ResultSet.Tables[++curResultSet].Rows.Count >= 1) && (transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1) &&
                        ((Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture)) == 2))
                    {
                        // A table with at least one row, exactly one column and a first cell that
                        // parses to 2 counts as the row-count table and is skipped. Example: one
                        // column with first cell "2" moves reading to table 2, while first cell
                        // "7" keeps table 1 as the data table. Int64.Parse throws FormatException
                        // if that one-column first cell is not numeric.
                        TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);

                        // Increment the current result set
                        curResultSet++;
                    }

                    // Check for more than one result set
                    if (curResultSet >= transactionData.ResultSet.Tables.Count)
                    {
                        // Reset Transaction Settings
                        TransactionClient.TransactionSettingsTransactionScope.Reset();

                        // Reached when the skipped row-count table was the last table. Example:
                        // with two tables the index becomes 2 and Tables.Count is 2. The count
                        // reported is Tables.Count - 1, that is, the tables after table 0.
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);

                        // LastError gets the detailed text, while the thrown exception carries
                        // only the shared DataFormatErrorString, so callers that need the cause
                        // must read LastError.
                        TransactionClient.LastError = "The current result set index (" + curResultSet + 
                            ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Iterate through the rows of the result set and assign them to the output parameter array members
                    for (int curResult = 1; curResult < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curResult++)
                    {
                        // Rows are read from index 1, so row 0 of the data table never becomes an
                        // entry, and a table with one row or none adds nothing. Each row fills a
                        // fresh entry, which is passed to Add only after all nine columns are
                        // read, so a throw partway through a row adds nothing for that row.
                        CSchedulePreferencesEntry temp = new CSchedulePreferencesEntry();

                        // SchedulePreferencesEntryID
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                        {
                            // Each column is guarded by Columns.Count > index. The count is the
                            // same for every row, so a short table fails on the first row read,
                            // before any entry is added. Example: an eight-column table passes
                            // columns 0 to 7 and throws at the Version check, index 8.
                            temp.strSchedulePreferencesEntryID = transactionData.ResultSet.Tables[curResultSet].Rows[curResult][0].ToString();
                            // The traced index is the row number, which starts at 1; it is not the
                            // entry's position in the caller's array.
                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_strSchedulePreferencesEntryID = {}", curResult, temp.strSchedulePreferencesEntryID);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            // Each column branch below repeats this failure pattern: reset the
                            // scope, trace, set LastError, throw with DataFormatErrorString.
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // AgentID
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                        {
                            // Text columns such as this one are copied with ToString, so a DBNull
                            // cell becomes an empty string instead of leaving the field untouched.
                            temp.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[curResult][1].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_strAgentID = {}", curResult, temp.strAgentID);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // EntryName
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                        {
                            temp.strEntryName = transactionData.ResultSet.Tables[curResultSet].Rows[curResult][2].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_strEntryName = {}", curResult, temp.strEntryName);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // StartDateTimeUTC
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                        {
                            // A DBNull cell becomes "" through ToString, so this branch catches
                            // database nulls. The field then keeps the value the new entry was
                            // constructed with, and only a warning is traced.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[curResult][3].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[curResult][3].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_dtStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", curResult);
                            }
                            else
                            {
                                // DateTime.Parse with the invariant culture needs text that
                                // culture can read; any other text throws FormatException out of
                                // this method.
                                temp.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curResult][3].ToString(), CultureInfo.InvariantCulture);
                            }

                            // The note is traced in both branches, so after an empty cell it logs
                            // the constructed value that followed the warning.
                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_dtStartDateTimeUTC = {}", curResult, temp.dtStartDateTimeUTC);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // StopDateTimeUTC
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                        {
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[curResult][4].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[curResult][4].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_dtStopDateTimeUTC was NOT set from result set.  It's value was null or empty.", curResult);
                            }
                            else
                            {
                                // Handled like the start time: empty text keeps the constructed
                                // value, and other text must parse under the invariant culture.
                                temp.dtStopDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curResult][4].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_dtStopDateTimeUTC = {}", curResult, temp.dtStopDateTimeUTC);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // IsDefault
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                        {
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[curResult][5].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[curResult][5].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_bIsDefault was NOT set from result set.  It's value was null or empty.", curResult);
                            }
                            else
                            {
                                // Only the exact text "1" gives true. "0", or any other non-empty
                                // text, gives false, while empty text leaves the constructed
                                // value.
                                temp.bIsDefault = ((transactionData.ResultSet.Tables[curResultSet].Rows[curResult][5].ToString() == "1") ? true : false);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_bIsDefault = {}", curResult, temp.bIsDefault);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // ModifyDateTimeUTC
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                        {
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[curResult][6].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[curResult][6].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", curResult);
                            }
                            else
                            {
                                // Parsed like the other timestamps; an empty cell leaves the
                                // constructed value in place.
                                temp.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curResult][6].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_dtModifyDateTimeUTC = {}", curResult, temp.dtModifyDateTimeUTC);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // ModifyUserID
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                        {
                            // Copied as text like the other string columns, so a DBNull cell
                            // yields an empty string.
                            temp.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curResult][7].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_strModifierUserID = {}", curResult, temp.strModifierUserID);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Version
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                        {
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[curResult][8].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[curResult][8].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", curResult);
                            }
                            else
                            {
                                // Int64.Parse with the invariant culture accepts an optional sign
                                // and surrounding whitespace. Text such as "1.5" throws
                                // FormatException, and digits beyond the Int64 range throw
                                // OverflowException.
                                temp.nVersion = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curResult][8].ToString(), CultureInfo.InvariantCulture);
                            }
                            // With this column the entry is complete, and it is passed to Add on
                            // p_SchedulePreferencesEntryArray, which must be non-null by then or a
                            // NullReferenceException is thrown.
                            TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_nVersion = {}", curResult, temp.nVersion);
                        }
                        else    // no columns
                        {
                            // Reset Transaction Settings
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Add the entry to the array
                        p_SchedulePreferencesEntryArray.Add(temp);
                    }

                    // Check to see if there are enough rows in the output paramter result set
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 3)
                    {
                        // Table 0 needs at least four rows, since row 3 is where the success code
                        // is read. If column 2 of that row converts to 1, the code is treated as
                        // null and p_nSuccessCode keeps the caller's value. Convert.ToInt64 on
                        // that text throws FormatException if the cell is empty or not numeric.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 1)
                        {
                            // The NULL wording here rests only on column 2 equalling 1; column 3
                            // is not inspected on this branch.
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
                        {
                            // Column 3 is converted from the cell object itself, not its text.
                            // This is the only branch that writes p_nSuccessCode, so on the other
                            // two it keeps whatever the caller passed in.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[3][3])");
                        }
                    }
                    else
                    {
                        // Reset Transaction Settings
                        TransactionClient.TransactionSettingsTransactionScope.Reset();

                        // Fewer than four rows in table 0 means no success code can be read. This
                        // throw does not remove entries already added to the caller's array by the
                        // loop above.
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);

                        TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Reset Transaction Settings
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                }
                else
                {
                    // Reset Transaction Settings
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    // Execute returned false: the scope has been reset, LastError takes the
                    // transaction's WarningMessage, and the exception carries only
                    // TransactionExecutionErrorString.
                    IceLibException e;
                    e = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);

                    // LastError is set before the throw, so it already holds the warning text when
                    // the caller catches the exception.
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw e;
                }
            }
        }

        /// <summary>
        /// Begin QuerySchedulePreferencesEntries
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        /// <param name="p_strAgentID"></param>
        /// <param name="p_dtStartDateUTC"></param>
        /// <param name="p_dtStopDateUTC"></param>
        /// <returns></returns>
        public IAsyncResult BeginQuerySchedulePreferencesEntries(AsyncCallback callback, object state, String p_strAgentID, DateTime p_dtStartDateUTC, DateTime p_dtStopDateUTC)
        {
            // Starts the same transaction without waiting. The setup matches
            // QuerySchedulePreferencesEntries, then BeginExecute receives the data, callback and
            // state, and its IAsyncResult is returned.
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                // Set transaction name, proc name
                TransactionData transactionData = new TransactionData();

                // Same procedure and transaction names as the synchronous method.
                transactionData.ProcedureName = "QuerySchedulePreferencesEntries";
                transactionData.TransactionName = "spo_qry_SchedPrefsEntries";

                // Check to see if we should use default settings
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    // Provider and ReadOnly are applied here as in the synchronous method. This
                    // method never calls Reset, so both stay set on the shared scope after it
                    // returns.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                // Check to see if we should use default settings
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }

                // Set up parameters
                // Input parameter p_strAgentID
                TransactionParameter paramAgentID = new TransactionParameter();
                paramAgentID.Type = ParameterType.Input;

                // A null agent ID leaves Value unassigned, exactly as in the synchronous method.
                if (p_strAgentID != null)
                {
                    paramAgentID.Value = p_strAgentID.ToString();
                }

                paramAgentID.DataType = ParameterDataType.Character;
                transactionData.Parameters.Add(paramAgentID);

                // Input parameter p_dtStartDateUTC
                TransactionParameter paramStartDateUTC = new TransactionParameter();
                paramStartDateUTC.Type = ParameterType.Input;

                // CultureInfo.InvariantCulture.DateTimeFormat is the same invariant format info as
                // DateTimeFormatInfo.InvariantInfo used above, so both methods send identical date
                // text; the value must already be UTC.
                paramStartDateUTC.Value = p_dtStartDateUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", CultureInfo.InvariantCulture.DateTimeFormat); 
                

                paramStartDateUTC.DataType = ParameterDataType.DateTime;
                transactionData.Parameters.Add(paramStartDateUTC);

                // Input parameter p_dtStopDateUTC
                TransactionParameter paramStopDateUTC = new TransactionParameter();
                paramStopDateUTC.Type = ParameterType.Input;

                // Formatted like the start time; the order and type of parameters match the
                // synchronous method.
                paramStopDateUTC.Value = p_dtStopDateUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", CultureInfo.InvariantCulture.DateTimeFormat);
                paramStopDateUTC.DataType = ParameterDataType.DateTime;
                transactionData.Parameters.Add(paramStopDateUTC);

                // Return value parameter p_nSuccessCode
                TransactionParameter paramReturnValue = new TransactionParameter();
                // The return-value slot is reserved as in the synchronous method; nothing in this
                // method reads results or the success code.
                paramReturnValue.Type = ParameterType.ReturnValue;
                paramReturnValue.DataType = ParameterDataType.Int64;
                transactionData.Parameters.Add(paramReturnValue);

                // No result parsing, LastError handling or settings reset happens here. Those
                // steps exist only in the synchronous path, so failures are not turned into
                // IceLibException by this method.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

                // Execute the transaction and obtain the resultant data
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }
    }
}
