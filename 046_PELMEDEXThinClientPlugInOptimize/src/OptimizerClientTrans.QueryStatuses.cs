/*
 * Runs the read-only stored-procedure transaction spo_query_Statuses through the shared
 * TransactionClient. It turns the result sets into CStatus entries appended to the caller's array,
 * plus a success code read from table 0. The synchronous method fills in provider and read-only
 * settings on the shared transaction scope only where they still hold defaults. It then executes,
 * skips an optional one-column leading result set, copies seven columns per row, and resets the
 * scope settings before returning or throwing its own format or execution error. The asynchronous
 * entry point prepares the same request and hands it to BeginExecute without reading results or
 * resetting the scope.
 */
using System;
using System.Globalization;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Configuration;
using PELMEDEX.IceLib.Data;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Transaction Client For Statuses
    /// </summary>
    public partial class OptimizerClientTrans
    {
        #region Methods

        #region Transaction::qimm_get_Statuses Methods 

        /// <summary>
        /// Appends one CStatus per copied row to p_StatusArray and may overwrite p_nSuccessCode.
        /// This method does not clear the array first, and it only changes the array through Add,
        /// never replacing it. Format and execution failures are thrown as IceLibException with the
        /// detail placed in TransactionClient.LastError.
        /// </summary>
        public void QueryStatuses(ref CStatusArray p_StatusArray, ref long p_nSuccessCode)
        {
            // The trace scope is disposed when the method leaves, whether it returns or throws.
            using (global::ScopeTrace m_scope = TraceTopics.OptimizerClientTrans.scope())
            {
                // A new request object is built per call. Only
                // TransactionClient.TransactionSettingsTransactionScope carries state between
                // calls, which is why the exit paths below reset it.
                TransactionData transactionData = new TransactionData();
                TransactionParameter transactionVariable;

                // Both names are fixed strings; the verbose trace before execution reports
                // TransactionName.
                transactionData.ProcedureName = "QueryStatuses";
                transactionData.TransactionName = "spo_query_Statuses";

                // A provider or read-only flag a caller already moved away from its default is
                // kept. The values set here act only as fallbacks, compared against
                // TransactionSettingDefaults rather than null.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    // Boolean.Parse("True") yields true, so the transaction runs read-only unless
                    // the caller chose otherwise.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }

                // The only parameter is a Long return value and no inputs are sent. The success
                // code is later taken from result table 0, not read from this parameter object.
                transactionVariable = new TransactionParameter();
                transactionVariable.Type = ParameterType.ReturnValue;
                transactionVariable.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(transactionVariable);

                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Execute takes the request by ref and, when it returns true, its output is read
                // from transactionData.ResultSet. On false the else branch reports
                // transactionData.WarningMessage instead.
                if (TransactionClient.Execute(ref transactionData))
                {
                    int curResultSet;
                    TraceTopics.OptimizerClientTrans.note("Result Sets:");
                    // Table 0 holds the return-value row read at the end, so status data is looked
                    // for from table 1 onward.
                    curResultSet = 0;
                    curResultSet += 1;

                    // A result set holding only a row count is skipped.
                    if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1
                        && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1
                        && Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
                    {
                        TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                        // Example: if table 1 has one row whose single column parses to 2, the
                        // index moves to 2, so the status rows must then be in table 2.
                        curResultSet += 1;
                    }

                    // Reached when the skip used up the last table; with two tables in total and
                    // table 1 skipped, index 2 is checked against a count of 2. The logged count
                    // is Tables.Count - 1, the highest valid index.
                    if (curResultSet >= transactionData.ResultSet.Tables.Count)
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
                        TransactionClient.LastError =
                            "The current result set index (" + curResultSet +
                            ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) +
                            ") contained in transactionData.ResultSet.Tables[].";
                        throw (new IceLibException(TransactionClient.DataFormatErrorString));
                    }

                    // The loop starts at row index 1, so row 0 of the status table is not copied.
                    // A table of 3 rows adds 2 entries, and a table of 0 or 1 rows adds none.
                    // Column counts are checked only inside the loop, so an empty table never
                    // raises a column error.
                    for (int curRow = 1; curRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curRow++)
                    {
                        CStatus data = new CStatus();
                        // Columns are read by position 0 to 6 and every one must exist. The first
                        // missing index throws after earlier rows were already added to
                        // p_StatusArray, and the current row's partly filled CStatus is dropped.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                        {
                            data.strStatusID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][0].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_strStatusID = {}", curRow, data.strStatusID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw (new IceLibException(TransactionClient.DataFormatErrorString));
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                        {
                            data.strStatusKey = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][1].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_strStatusKey = {}", curRow, data.strStatusKey);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw (new IceLibException(TransactionClient.DataFormatErrorString));
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                        {
                            data.strActivityTypeID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_strActivityTypeID = {}", curRow, data.strActivityTypeID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw (new IceLibException(TransactionClient.DataFormatErrorString));
                        }
                        // For the numeric and date columns, an empty string (what ToString gives
                        // for a DBNull value) leaves the field as CStatus initialised it and only
                        // logs a warning. The following note then logs that unchanged value.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == null ||
                                transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_StatusArray[{}].m_nSiteID was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // Parsing with InvariantCulture keeps the result independent of
                                // the machine locale; for example "42" becomes 42.
                                data.nSiteID = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString(), CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_nSiteID = {}", curRow, data.nSiteID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw (new IceLibException(TransactionClient.DataFormatErrorString));
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == null ||
                                transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_StatusArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // The text is parsed with InvariantCulture and no DateTimeStyles,
                                // so the resulting Kind and any offset handling follow
                                // DateTime.Parse's defaults.
                                data.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString(), CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_dtModifyDateTimeUTC = {}", curRow, data.dtModifyDateTimeUTC);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw (new IceLibException(TransactionClient.DataFormatErrorString));
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                        {
                            data.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_strModifierUserID = {}", curRow, data.strModifierUserID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw (new IceLibException(TransactionClient.DataFormatErrorString));
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == null ||
                                transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_StatusArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // Same empty check and invariant parse as the site ID in column 3.
                                data.nVersion = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString(), CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_StatusArray[{}].m_nVersion = {}", curRow, data.nVersion);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw (new IceLibException(TransactionClient.DataFormatErrorString));
                        }
                        // A row is appended only after all seven of its columns were read.
                        p_StatusArray.Add(data);
                    }
                    // The first row of table 0 carries the return value. A value of 1 in column 2
                    // is traced as NULL, and otherwise column 3 holds the number. For example,
                    // column 2 "0" with column 3 "5" sets p_nSuccessCode to 5, while column 2 "1"
                    // leaves it as the caller passed it.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 0)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][2].ToString()) == 1)
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[0][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[0][3].ToString().Length > 0)
                        {
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[0][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            // An empty column 3 also leaves the caller's p_nSuccessCode unchanged.
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[0][3])");
                        }
                    }
                    else
                    {
                        // A table 0 without rows is a format error even though status rows may
                        // already have been appended to p_StatusArray.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // The scope is reset on the success path as well as before each exception
                    // thrown here, so the provider and read-only values filled in above do not
                    // stay on the shared scope for the next transaction.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    // The exception carries only the generic execution-error string; the specific
                    // reason is copied from WarningMessage into TransactionClient.LastError.
                    IceLibException ex = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Builds the same read-only spo_query_Statuses request as QueryStatuses and starts it with
        /// BeginExecute, returning the IAsyncResult for the caller to complete. It reads no result
        /// sets and does not reset the scope, so provider and read-only values it fills in remain
        /// on the shared scope after it returns.
        /// </summary>
        public IAsyncResult BeginQueryStatuses(AsyncCallback callback, object state)
        {
            using (global::ScopeTrace m_scope = TraceTopics.OptimizerClientTrans.scope())
            {                
                TransactionData transactionData = new TransactionData();
                TransactionParameter transactionVariable;
                
                transactionData.ProcedureName = "QueryStatuses";
                transactionData.TransactionName = "spo_query_Statuses";

                // Same defaults-only fallback as the synchronous method: values a caller already
                // set are kept.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }

                transactionVariable = new TransactionParameter();
                transactionVariable.Type = ParameterType.ReturnValue;
                transactionVariable.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(transactionVariable);

                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // The callback and state are forwarded unchanged to BeginExecute, and the trace
                // scope closes as soon as the call has been started.
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }

        #endregion Transaction::qimm_get_Statuses Methods
        #endregion Methods
    }
}
