/*
 * Deletes schedule preferences, schedule preference entries and time-off requests by running named
 * server transactions, each sending one string ID in and reading one long success code back. Every
 * operation builds a fresh TransactionData holding one string input parameter and one long output
 * parameter, then runs it through the shared TransactionClient, either at once or through a
 * Begin/End pair. Provider and read-only values on the client's transaction scope are written only
 * while they still equal their defaults, and the scope is reset after results are read or before
 * an error is thrown. Output comes from row 1 of the first result table, where column 2 flags a
 * null and column 3 holds the value.
 */
using System;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Data;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// Session passed in by the caller; in the code shown it is used only to build the
        /// transaction client.
        /// </summary>
        private Session _Session;
        /// <summary>
        /// Backing field for the client that every operation here runs through, so all methods
        /// share its transaction scope settings and its LastError.
        /// </summary>
        private TransactionClient _TransactionClient;

        /// <summary>
        /// Builds one TransactionClient per instance, so provider and read-only settings written by
        /// one call are seen by any other call on the same instance until the scope is reset.
        /// </summary>
        public OptimizerClientTrans(Session session)
        {
            this._Session = session;
            this._TransactionClient = new TransactionClient(this._Session);
        }

        #region Properties
        /// <summary>
        /// The setter lets a caller swap the client; each End method calls EndExecute on whatever
        /// client this property holds when it runs. Nothing checks for null, so a null value makes
        /// the next operation throw NullReferenceException.
        /// </summary>
        public TransactionClient TransactionClient
        {
            get { return _TransactionClient; }
            set { _TransactionClient = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs the delete and blocks until the client's Execute returns. The ref code changes only
        /// when row 1 carries a non-null, non-empty value; a null flag or an empty value leaves the
        /// caller's value as it was. Example: flag column "0" and value column "1" set
        /// p_nSuccessCode to 1.
        /// </summary>
        public void DeleteSchedulePreference(string p_strSchedulePreferenceID, ref long p_nSuccessCode)
        {
            using (var TraceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                // A new TransactionData per call keeps parameter lists apart, but the scope set
                // below lives on the shared client.
                TransactionData transactionData = new TransactionData();
                // ProcedureName and TransactionName are both fixed; TransactionName is the one
                // written to the trace before execution.
                transactionData.ProcedureName = "DeleteSchedulePreference";
                transactionData.TransactionName = "spo_del_SchedulePreference";
                // Only a provider still at its default is replaced, so a provider the caller set
                // on the scope beforehand is kept for this call.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                // Parsing the literal gives false, so the call runs as not read-only unless the
                // caller already changed ReadOnly from its default.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }
                // Parameters are positional: the string input goes first and the long output
                // second, and the output is later read from row index 1, the same position this
                // output parameter has in the list.
                TransactionParameter transactionParameter_0 = new TransactionParameter();
                transactionParameter_0.Type = ParameterType.Input;
                // A null ID leaves Value unset rather than calling ToString on null; the parameter
                // is still added with its String data type.
                if (p_strSchedulePreferenceID != null)
                {
                    transactionParameter_0.Value = p_strSchedulePreferenceID.ToString();
                }
                transactionParameter_0.DataType = ParameterDataType.String;
                transactionData.Parameters.Add(transactionParameter_0);
                TransactionParameter transactionParameter_1 = new TransactionParameter();
                // The output parameter is sent with no value; the transaction supplies it in the
                // result set.
                transactionParameter_1.Type = ParameterType.Output;
                transactionParameter_1.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(transactionParameter_1);
                // Dumps the whole request at verbose level before execution, so the sent
                // parameters can be matched to any error traced afterwards.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Execute takes the data by ref, so the result set and warning message are read
                // from whatever object it leaves in transactionData.
                if (TransactionClient.Execute(ref transactionData))
                {
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // Fewer than two rows means row 1 does not exist, and the method treats that
                    // as a format error instead of indexing past the end.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                    {
                        // The flag is parsed with Convert.ToInt64 on its string form, so a
                        // non-numeric flag throws FormatException out of this method before any
                        // Reset call below runs.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1) // value of 1 means "NULL value"
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                        {
                            // Example: a value column of "42" becomes 42 in the caller's variable;
                            // a value column that renders as empty text is caught by the previous
                            // test and never converted.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            // With an empty value the caller's ref variable keeps whatever it held
                            // before the call.
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }
                    }
                    else
                    {
                        // Reset runs before the throw so the scope changes made above do not stay
                        // on the shared client after the exception.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        // LastError carries the detail, including the column count, while the
                        // thrown exception carries only the client's generic
                        // DataFormatErrorString, so callers need to read LastError after catching.
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // Reset follows a successful read so the next operation starts from the
                    // scope's reset state and applies its own provider and read-only values.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Execute returned false; the scope is reset first, then the exception is
                    // built with the client's generic execution error text.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    // The transaction's warning message goes to LastError, since the thrown
                    // exception holds only the generic text.
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw iceLibException;
                }
            }
        }
        /// <summary>
        /// Starts the same delete without waiting and returns the IAsyncResult from BeginExecute;
        /// callback and state pass through untouched. The scope changes made here are not reset in
        /// this method and stay on the shared client until the matching End method resets them, so
        /// other calls on this instance in between see them.
        /// </summary>
        public IAsyncResult BeginDeleteSchedulePreference(AsyncCallback callback, object state, string p_strSchedulePreferenceID)
        {
            using (var TraceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "DeleteSchedulePreference";
                transactionData.TransactionName = "spo_del_SchedulePreference";
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }
                TransactionParameter transactionParameter_0 = new TransactionParameter();
                transactionParameter_0.Type = ParameterType.Input;
                // Same null handling as the synchronous form: a null ID leaves the input Value
                // unset.
                if (p_strSchedulePreferenceID != null)
                {
                    transactionParameter_0.Value = p_strSchedulePreferenceID.ToString();
                }
                transactionParameter_0.DataType = ParameterDataType.String;
                transactionData.Parameters.Add(transactionParameter_0);
                TransactionParameter transactionParameter_1 = new TransactionParameter();
                transactionParameter_1.Type = ParameterType.Output;
                transactionParameter_1.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(transactionParameter_1);
                // Logged before BeginExecute, so the trace shows the request even if the
                // asynchronous call later fails.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Hands the data to the client; EndDeleteSchedulePreference gets it back through
                // EndExecute rather than from this method.
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }
        /// <summary>
        /// Completes a call started by BeginDeleteSchedulePreference. Unlike the synchronous form,
        /// the out code is set to 0 first, so a null flag or an empty value gives the caller 0
        /// rather than a prior value. Example: flag "1" produces 0; flag "0" with value "3"
        /// produces 3.
        /// </summary>
        public void EndDeleteSchedulePreference(IAsyncResult result, out long p_nSuccessCode)
        {
            using (var TraceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData;
                // EndExecute returns the outcome and hands back the transaction data used below
                // for the warning message and the result set.
                bool blnTransResult = TransactionClient.EndExecute(result, out transactionData);
                if (blnTransResult == false)
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    // The out value is zeroed before the throw, matching the default set on the
                    // success path.
                    p_nSuccessCode = 0;
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException ex = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    // The warning message is read from the transactionData that EndExecute
                    // returned, even though it reported failure.
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw ex;
                }
                else
                {
                    // Zero is the value returned whenever row 1 carries no usable code.
                    p_nSuccessCode = 0;
                    // These provider and read-only writes happen after the transaction has
                    // completed; each path below then resets the scope or throws.
                    if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                    }
                    if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                    {
                        TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                    }
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // Same two-row rule as the synchronous form: without row 1 the result is
                    // treated as a format error.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1) // value of 1 means "NULL value"
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                        {
                            // Only a non-null, non-empty value replaces the zero set above.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }
                    }
                    else
                    {
                        // Reset before throwing, so settings made by the Begin call and by this
                        // method do not linger.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        // As in the synchronous path, the detail is in LastError and the exception
                        // holds only DataFormatErrorString.
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // Final reset on the success path ends the scope changes that began with the
                    // Begin call.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
            }
        }
        /// <summary>
        /// Blocking delete of one schedule preferences entry by ID, with the same parameter layout,
        /// defaults-only scope writes and result reading as DeleteSchedulePreference, but sent
        /// under its own procedure and transaction names. The ref code changes only for a non-null,
        /// non-empty value in row 1.
        /// </summary>
        public void DeleteSchedulePreferencesEntry(string p_strSchedPrefsEntryID, ref long p_nSuccessCode)
        {
            using (var TraceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "DeleteSchedulePreferencesEntry";
                transactionData.TransactionName = "spo_del_SchedPrefsEntry";
                // Provider is written only if still at its default, so an earlier caller setting
                // survives.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }
                TransactionParameter transactionParameter_0 = new TransactionParameter();
                transactionParameter_0.Type = ParameterType.Input;
                // A null entry ID leaves the input Value unset instead of throwing.
                if (p_strSchedPrefsEntryID != null)
                {
                    transactionParameter_0.Value = p_strSchedPrefsEntryID.ToString();
                }
                transactionParameter_0.DataType = ParameterDataType.String;
                transactionData.Parameters.Add(transactionParameter_0);
                // The second parameter receives the success code that is read back from row index
                // 1.
                TransactionParameter transactionParameter_1 = new TransactionParameter();
                transactionParameter_1.Type = ParameterType.Output;
                transactionParameter_1.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(transactionParameter_1);
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // A false return skips result reading and goes straight to reset and throw.
                if (TransactionClient.Execute(ref transactionData))
                {
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // Row 1 must exist before its flag and value columns are read.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1) // value of 1 means "NULL value"
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                        {
                            // Example: value "0" sets the code to 0; value "1" sets it to 1; an
                            // empty value skips this step.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            // Caller's ref value is left unchanged here.
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }
                    }
                    else
                    {
                        // Reset comes before the throw so the failed call does not leave its
                        // settings on the shared scope.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // Success path reset after the code is read.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Execute failed; the scope is reset and the warning message stored in
                    // LastError before the generic exception is thrown.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw iceLibException;
                }
            }
        }
        /// <summary>
        /// Asynchronous start of the entry delete; its result must be passed to
        /// EndDeleteSchedulePreferencesEntry, which reads the code and resets the scope this method
        /// changed.
        /// </summary>
        public IAsyncResult BeginDeleteSchedulePreferencesEntry(AsyncCallback callback, object state, string p_strSchedPrefsEntryID)
        {
            using (var TraceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "DeleteSchedulePreferencesEntry";
                transactionData.TransactionName = "spo_del_SchedPrefsEntry";
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }
                TransactionParameter transactionParameter_0 = new TransactionParameter();
                transactionParameter_0.Type = ParameterType.Input;
                // Null ID handling matches the blocking form.
                if (p_strSchedPrefsEntryID != null)
                {
                    transactionParameter_0.Value = p_strSchedPrefsEntryID.ToString();
                }
                transactionParameter_0.DataType = ParameterDataType.String;
                transactionData.Parameters.Add(transactionParameter_0);
                TransactionParameter transactionParameter_1 = new TransactionParameter();
                transactionParameter_1.Type = ParameterType.Output;
                transactionParameter_1.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(transactionParameter_1);
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Returns the IAsyncResult from BeginExecute; the caller's callback and state
                // travel with it.
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }
        /// <summary>
        /// Finishes an entry delete begun by BeginDeleteSchedulePreferencesEntry; the out code
        /// starts at 0 and changes only when row 1 holds a non-null, non-empty value.
        /// </summary>
        public void EndDeleteSchedulePreferencesEntry(IAsyncResult result, out long p_nSuccessCode)
        {
            using (var TraceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData;
                // A false return takes the error branch, which still reads WarningMessage from the
                // returned data.
                bool blnTransResult = TransactionClient.EndExecute(result, out transactionData);
                if (blnTransResult == false)
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    // Zeroed before the exception, as on the success path.
                    p_nSuccessCode = 0;
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException ex = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw ex;
                }
                else
                {
                    // Default code when the result carries a null flag or an empty value.
                    p_nSuccessCode = 0;
                    // Provider and read-only are written only if still at their defaults, after
                    // the transaction has already finished.
                    if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                    }
                    if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                    {
                        TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                    }
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // Fewer than two rows is treated as a malformed result.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1) // value of 1 means "NULL value"
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                        {
                            // Example: flag "0" and value "7" give an out value of 7.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }
                    }
                    else
                    {
                        // Reset precedes the format-error throw.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // Reset on success after the out value is settled.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
            }
        }
        /// <summary>
        /// Blocking delete of a time-off request by ID, built and read exactly like the other
        /// blocking deletes but under its own procedure and transaction names. The ref code is
        /// overwritten only by a non-null, non-empty value in row 1.
        /// </summary>
        public void DeleteTimeOffRequest2(string p_strTimeOffRequestID, ref long p_nSuccessCode)
        {
            using (var TraceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "DeleteTimeOffRequest2";
                transactionData.TransactionName = "spo_delete_TimeOffRequest2";
                // Defaults-only provider write, so a provider chosen earlier by the caller is
                // kept.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }
                TransactionParameter transactionParameter_0 = new TransactionParameter();
                transactionParameter_0.Type = ParameterType.Input;
                // A null request ID leaves the input Value unset.
                if (p_strTimeOffRequestID != null)
                {
                    transactionParameter_0.Value = p_strTimeOffRequestID.ToString();
                }
                transactionParameter_0.DataType = ParameterDataType.String;
                transactionData.Parameters.Add(transactionParameter_0);
                // The output long comes back at row index 1 of the first table.
                TransactionParameter transactionParameter_1 = new TransactionParameter();
                transactionParameter_1.Type = ParameterType.Output;
                transactionParameter_1.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(transactionParameter_1);
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // On a false return the method resets the scope, records the warning and throws.
                if (TransactionClient.Execute(ref transactionData))
                {
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // Requires row 1 to exist before reading it.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1) // value of 1 means "NULL value"
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                        {
                            // Example: value "5" stores 5 in the caller's variable.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            // Empty value: caller's ref value is left as passed.
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }
                    }
                    else
                    {
                        // Reset before the format-error throw.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // Reset after a successful read.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Execution failure branch: reset, record the warning in LastError, throw the
                    // generic execution error.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw iceLibException;
                }
            }
        }
        /// <summary>
        /// Starts the time-off request delete without waiting; the scope changes made here stay on
        /// the shared client after it returns, and the returned IAsyncResult is what the caller
        /// passes to the matching end call.
        /// </summary>
        public IAsyncResult BeginDeleteTimeOffRequest2(AsyncCallback callback, object state, string p_strTimeOffRequestID)
        {
            using (var TraceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "DeleteTimeOffRequest2";
                transactionData.TransactionName = "spo_delete_TimeOffRequest2";
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }
                TransactionParameter transactionParameter_0 = new TransactionParameter();
                transactionParameter_0.Type = ParameterType.Input;
                // Same null handling for the request ID as the blocking form.
                if (p_strTimeOffRequestID != null)
                {
                    transactionParameter_0.Value = p_strTimeOffRequestID.ToString();
                }
                transactionParameter_0.DataType = ParameterDataType.String;
                transactionData.Parameters.Add(transactionParameter_0);
                TransactionParameter transactionParameter_1 = new TransactionParameter();
                transactionParameter_1.Type = ParameterType.Output;
                transactionParameter_1.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(transactionParameter_1);
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Returns BeginExecute's IAsyncResult with the caller's callback and state
                // attached.
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }
        #endregion
    }
}
