/*
 * Finishes an asynchronous status query and turns the transaction's result tables into a
 * CStatusArray plus a success code. Table 0 holds the output parameters. An optional single-column
 * row-count table may follow it. The next table holds one status per row after its header row. Any
 * failure or malformed layout calls Reset on the settings scope shared through TransactionClient,
 * records a message in TransactionClient.LastError and throws IceLibException; the successful path
 * also ends with a Reset.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        #region Methods

        #region EndQueryStatuses
        /// <summary>
        /// Completes a query started through TransactionClient. In the usual Begin/End asynchronous
        /// pattern, result is the IAsyncResult that was handed out when the transaction began. On
        /// success, p_StatusArray holds one CStatus per data row, in table order, and
        /// p_nSuccessCode holds the value read from table 0, or 0 when no value is returned.
        /// </summary>
        public void EndQueryStatuses(System.IAsyncResult result,
                out CStatusArray p_StatusArray,
                out Int64 p_nSuccessCode)
        {
            // Traces every log call below under this method's scope; the using block closes the
            // scope on both normal return and thrown exceptions.
            using (global::ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope())
            {
                IceLib.Data.TransactionBuilder.TransactionData transactionData;
                // A false return means the transaction itself failed. transactionData is still
                // read afterwards, for its WarningMessage, to fill the trace and LastError.
                bool retVal = TransactionClient.EndExecute(result, out transactionData);
                if (!retVal)
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    // Both out parameters are assigned before the throw, so every path through the
                    // method gives them a value.
                    p_StatusArray = null;
                    p_nSuccessCode = 0;
                    // Resets the shared settings scope before raising the error, as every exit
                    // path in this method does, so none of the settings changed for this call are
                    // left in place.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLib.IceLibException tp_exception = new IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw (tp_exception);
                }

                // Starts empty. It stays empty when the status table has only its header row,
                // because the row loop then never runs.
                p_StatusArray = new CStatusArray();

                // Stays 0 unless table 0 yields an actual value.
                p_nSuccessCode = 0;



                // Fills in a fixed provider name only when the scope's provider still equals the
                // library default. A provider that is already set differently is left unchanged.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == IceLib.Data.TransactionBuilder.TransactionSettingDefaults.Provider)
                {
                    // transaction settings provider is blank
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                // Boolean.Parse("True") yields true, so read-only is switched on only when the
                // setting still equals its default.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == IceLib.Data.TransactionBuilder.TransactionSettingDefaults.ReadOnly)
                {
                    // transaction setting read only is blank
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }

                TraceTopics.OptimizerClientTrans.note("Result Sets: ");
                // Index 0 is the output-parameter table, which is read last, after the status
                // rows.
                int curResultSet = 0;
                //Always, Always, Always ignore the first result set.  Unless you are doing an insert transaction.

                ++curResultSet;

                //Skip the result set with the row count if it exists.
                //Multiframe File has no row count result set.
                if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1)
                {
                    // A table counts as the row-count table only if it has at least one row,
                    // exactly one column, and its first cell parses to 2. A status table has seven
                    // columns, so it never matches. For tables [params, count=2, statuses],
                    // curResultSet ends at 2. For [params, statuses], it stays at 1.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1)
                    {
                        // Int64.Parse with the invariant culture throws FormatException if that
                        // single cell is not an integer string. That exception is not caught here,
                        // so the settings scope is not reset on that path.
                        if (Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2)
                        {
                            TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                            curResultSet++;
                        }
                    }
                }

                //Validate the result sets
                if (curResultSet >= transactionData.ResultSet.Tables.Count)
                {
                    // Example: if the response holds only tables [params, count], curResultSet
                    // becomes 2 while Tables.Count is 2, so this branch throws before any row is
                    // read. The logged count is Tables.Count - 1, which is the highest valid
                    // index.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
                    TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                    throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                }

                //Start at row 1, because row 0 is the names of the columns.
                for (int curRow = 1; curRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curRow++)
                {
                    // Each data row must supply columns 0 to 6, in this fixed order: status ID,
                    // status key, activity type ID, site ID, modify time (UTC), modifier user ID
                    // and version.
                    CStatus newStatus = new CStatus();

                    // Every row of a table has the same column count. A table with too few columns
                    // therefore fails on its first data row, before anything is added to the
                    // array. A table with only a header row is never checked.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                    {
                        newStatus.strStatusID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][0].ToString();
                        // The logged index is curRow, which starts at 1, so it is one higher than
                        // the entry's position in p_StatusArray.
                        TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_strStatusID = {}", curRow, newStatus.strStatusID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                    }

                    // Columns 1, 2 and 5 are copied as strings without any parsing, so an empty
                    // cell gives an empty string rather than a warning.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                    {
                        newStatus.strStatusKey = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][1].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_strStatusKey = {}", curRow, newStatus.strStatusKey);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                    }

                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                    {
                        newStatus.strActivityTypeID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_strActivityTypeID = {}", curRow, newStatus.strActivityTypeID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                    }

                    // Column 3 is the first numeric column. An empty cell only produces a warning
                    // and leaves nSiteID at whatever value CStatus starts with; any other text
                    // must parse as an Int64, or the row throws FormatException.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                    {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == null ||
                            transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == "")
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_StatusArray[{}].m_nSiteID was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else
                        {
                            // The invariant culture makes the parse independent of the machine's
                            // regional settings, so "1234" always yields 1234.
                            newStatus.nSiteID = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_nSiteID = {}", curRow, newStatus.nSiteID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                    }

                    // Column 4 follows the same rule: an empty cell leaves dtModifyDateTimeUTC at
                    // the value CStatus starts with.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                    {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == null ||
                            transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == "")
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_StatusArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else
                        {
                            // Parsed with the invariant culture, so the text must be in a format
                            // that culture accepts. DateTime.Parse keeps the text's own Kind and
                            // offset handling; no conversion to UTC happens here.
                            newStatus.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_dtModifyDateTimeUTC = {}", curRow, newStatus.dtModifyDateTimeUTC);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                    }

                    // Column 5 is copied as-is, like the other string columns.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                    {
                        newStatus.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_strModifierUserID = {}", curRow, newStatus.strModifierUserID);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                    }

                    // Column 6 is parsed like the site ID: empty means a warning and the CStatus
                    // starting value, and anything else must be an Int64 in invariant format.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                    {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == null ||
                            transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == "")
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_StatusArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else
                        {
                            newStatus.nVersion = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_nVersion = {}", curRow, newStatus.nVersion);
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                    }




                    // A row is added only after all seven columns have been read. A parse
                    // exception in any column therefore leaves the array without that row.
                    p_StatusArray.Add(newStatus);
                }

                TraceTopics.OptimizerClientTrans.note("Output parameters: ");

                // Table 0 must have at least one row. Column 2 of its first row is a flag, and
                // column 3 holds the success code. An empty table 0 is treated as a format error.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 0)
                {
                    // A flag value of 1 is handled as a null result: p_nSuccessCode stays 0 and
                    // only a trace note is written. Convert.ToInt64 on the flag's text throws if
                    // that text is not numeric.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][2].ToString()) == 1)
                    {
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[0][3] = NULL");
                    }
                    else
                    {
                        // When the flag is not 1, an empty column 3 also leaves p_nSuccessCode at
                        // 0. Only non-empty text is converted.
                        if (transactionData.ResultSet.Tables[0].Rows[0][3].ToString().Length > 0)
                        {
                            // Example: a first row whose column 2 holds 0 and column 3 holds "5"
                            // produces p_nSuccessCode = 5.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[0][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[0][3])");
                        }
                    }
                }
                else
                {
                    // Reached only when table 0 has no rows, after the status rows have already
                    // been read into p_StatusArray; the exception still ends the call.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                    TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw (new IceLib.IceLibException(TransactionClient.DataFormatErrorString));
                }

                // The final Reset on the success path mirrors the resets before each throw, so the
                // shared scope leaves this method reset on every path except exceptions raised by
                // the parse calls.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }

        #endregion EndQueryStatuses

        #endregion
    }
}
