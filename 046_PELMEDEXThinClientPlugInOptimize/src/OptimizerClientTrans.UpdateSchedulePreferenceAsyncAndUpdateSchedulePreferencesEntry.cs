/*
 * Builds and runs update transactions for schedule preferences and schedule-preference entries
 * through the shared TransactionClient, either as an asynchronous Begin/End pair or as one
 * blocking call. Each builder copies the fields of the passed object into nine ordered input
 * parameters and then adds an Int64 return-value parameter. Each field's companion _NULL_ flag
 * picks a null or non-null data type for that parameter. Before building, the shared transaction
 * scope gets a fixed provider and a read/write setting, unless the caller has already moved them
 * off their defaults. Where results are read, the success code comes from row 9 of the first
 * result table, and the scope is then reset so later calls start again from the defaults.
 */
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using System;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
//         public TransactionClient TransactionClient { get; set; }  // declared once, in OptimizerClientTrans.cs

        public IAsyncResult BeginUpdateSchedulePreference(AsyncCallback callback, object state, CSchedulePreference p_SchedulePreference)
        {
            // Starts an asynchronous update of one schedule preference. It fills a TransactionData
            // with the procedure and transaction names, nine input parameters and a return slot,
            // then passes it to TransactionClient.BeginExecute. The returned IAsyncResult must
            // later go to EndUpdateSchedulePreference, which collects the success code and resets
            // the shared scope. p_SchedulePreference is read field by field with no null check, so
            // it must not be null.
            using (TraceTopics.OptimizerClientTrans.scope())
            {


                // ProcedureName and TransactionName are both set on the data; TransactionName is
                // the one written to the verbose trace before dispatch.
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "UpdateSchedulePreference";
                transactionData.TransactionName = "spo_upd_SchedulePreference";

                // The provider is overwritten only while it still equals
                // TransactionSettingDefaults.Provider, so a provider the caller set on the shared
                // scope beforehand is kept. ReadOnly below uses the same test-then-set guard.
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
                    // bool.Parse("False") yields false, so the transaction runs read/write unless
                    // the caller already set ReadOnly to a non-default value.
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }

                // Populate parameters
                TransactionParameter SchedulePreferenceIDParameter = new TransactionParameter();
                // For string fields, Value is copied only when the string is non-null; otherwise
                // Value keeps whatever a new TransactionParameter starts with. The separate _NULL_
                // flag, not the null check, decides between NullString and String. A null string
                // whose flag is false is therefore still typed as String.
                SchedulePreferenceIDParameter.Type = ParameterType.Parameter;
                    if (p_SchedulePreference.strSchedulePreferenceID != null) {
                        SchedulePreferenceIDParameter.Value = p_SchedulePreference.strSchedulePreferenceID.ToString();
                    }
                    if (p_SchedulePreference.strSchedulePreferenceID_NULL_) {
                        SchedulePreferenceIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        SchedulePreferenceIDParameter.DataType = ParameterDataType.String;
                    }
                // Parameters are positional: the order of these Add calls is the order the
                // transaction receives them. After the nine inputs, the return-value slot lands
                // tenth, at index 9.
                transactionData.Parameters.Add(SchedulePreferenceIDParameter);
                TransactionParameter SchPrefsEntryIDParameter = new TransactionParameter();
                SchPrefsEntryIDParameter.Type = ParameterType.Parameter;
                    if (p_SchedulePreference.strSchedulePreferencesEntryID != null) {
                        SchPrefsEntryIDParameter.Value = p_SchedulePreference.strSchedulePreferencesEntryID.ToString();
                    }
                    if (p_SchedulePreference.strSchedulePreferencesEntryID_NULL_) {
                        SchPrefsEntryIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        SchPrefsEntryIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(SchPrefsEntryIDParameter);
                TransactionParameter StartTimeParameter = new TransactionParameter();
                StartTimeParameter.Type = ParameterType.Parameter;
                    // The date is formatted even when dtStartDateTimeUTC_NULL_ marks it absent;
                    // only the data type changes. The backslash-escaped separators and the
                    // invariant culture fix the text to year-month-day and a 24-hour time with
                    // milliseconds, whatever the thread culture. For example, 2:05:09.25 PM
                    // becomes 14:05:09.250.
                    StartTimeParameter.Value = p_SchedulePreference.dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    if (p_SchedulePreference.dtStartDateTimeUTC_NULL_) {
                        StartTimeParameter.DataType = ParameterDataType.NullDateTime;
                    } else {
                        StartTimeParameter.DataType = ParameterDataType.DateTime;
                    }
                transactionData.Parameters.Add(StartTimeParameter);
                TransactionParameter LengthParameter = new TransactionParameter();
                LengthParameter.Type = ParameterType.Parameter;
                    // The length is turned to text with plain ToString() in every case. When
                    // nLength_NULL_ is set, the text is still attached but the parameter is typed
                    // NullInt64 instead of Int64.
                    LengthParameter.Value = p_SchedulePreference.nLength.ToString();
                    if (p_SchedulePreference.nLength_NULL_) {
                        LengthParameter.DataType = ParameterDataType.NullInt64;
                    } else {
                        LengthParameter.DataType = ParameterDataType.Int64;
                    }
                transactionData.Parameters.Add(LengthParameter);
                TransactionParameter ActivityTypeIDParameter = new TransactionParameter();
                ActivityTypeIDParameter.Type = ParameterType.Parameter;
                    // ActivityTypeID follows the same rule as the other strings: it is copied only
                    // if non-null, and its own _NULL_ flag picks the type.
                    if (p_SchedulePreference.strActivityTypeID != null) {
                        ActivityTypeIDParameter.Value = p_SchedulePreference.strActivityTypeID.ToString();
                    }
                    if (p_SchedulePreference.strActivityTypeID_NULL_) {
                        ActivityTypeIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        ActivityTypeIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(ActivityTypeIDParameter);
                TransactionParameter RatingParameter = new TransactionParameter();
                RatingParameter.Type = ParameterType.Parameter;
                    // Rating works like length: the value text is always set, and nRating_NULL_
                    // selects NullInt64 over Int64.
                    RatingParameter.Value = p_SchedulePreference.nRating.ToString();
                    if (p_SchedulePreference.nRating_NULL_) {
                        RatingParameter.DataType = ParameterDataType.NullInt64;
                    } else {
                        RatingParameter.DataType = ParameterDataType.Int64;
                    }
                transactionData.Parameters.Add(RatingParameter);
                TransactionParameter ModifyDateTimeUTCParameter = new TransactionParameter();
                ModifyDateTimeUTCParameter.Type = ParameterType.Parameter;
                    // The modify time uses the same escaped invariant format as the start time, so
                    // both reach the transaction in one fixed text layout.
                    ModifyDateTimeUTCParameter.Value = p_SchedulePreference.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    if (p_SchedulePreference.dtModifyDateTimeUTC_NULL_) {
                        ModifyDateTimeUTCParameter.DataType = ParameterDataType.NullDateTime;
                    } else {
                        ModifyDateTimeUTCParameter.DataType = ParameterDataType.DateTime;
                    }
                transactionData.Parameters.Add(ModifyDateTimeUTCParameter);
                TransactionParameter ModifierUserIDParameter = new TransactionParameter();
                ModifierUserIDParameter.Type = ParameterType.Parameter;
                    if (p_SchedulePreference.strModifierUserID != null) {
                        ModifierUserIDParameter.Value = p_SchedulePreference.strModifierUserID.ToString();
                    }
                    if (p_SchedulePreference.strModifierUserID_NULL_) {
                        ModifierUserIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        ModifierUserIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(ModifierUserIDParameter);
                TransactionParameter VersionParameter = new TransactionParameter();
                VersionParameter.Type = ParameterType.Parameter;
                    // The version is sent as Int64 text like length and rating; this builder does
                    // nothing else with it.
                    VersionParameter.Value = p_SchedulePreference.nVersion.ToString();
                    if (p_SchedulePreference.nVersion_NULL_) {
                        VersionParameter.DataType = ParameterDataType.NullInt64;
                    } else {
                        VersionParameter.DataType = ParameterDataType.Int64;
                    }
                transactionData.Parameters.Add(VersionParameter);
                // The ReturnValue parameter carries no Value. It only reserves the Int64 slot that
                // EndUpdateSchedulePreference later reads back as the success code.
                TransactionParameter returnValue = new TransactionParameter();
                returnValue.Type = ParameterType.ReturnValue;
                returnValue.DataType = ParameterDataType.Int64;
                transactionData.Parameters.Add(returnValue);


                // The full parameter list, including every field value, is written at verbose
                // level before dispatch.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // The provider and ReadOnly changes are not undone here; they stay on the shared
                // TransactionClient until the end method resets them. Another transaction built on
                // the same client in the meantime would keep them, because its guards only replace
                // default values.
                IAsyncResult result = this.TransactionClient.BeginExecute(transactionData, callback, state);

                return result;
            }
        }

        /// <summary>
        /// Completes a call started by BeginUpdateSchedulePreference. EndExecute returns the filled
        /// TransactionData, and on success the value in row 9, column 3 of its first result table
        /// is copied to p_nSuccessCode. If execution failed, the method resets the scope, stores
        /// the warning message in LastError and throws an IceLibException built from
        /// TransactionExecutionErrorString. p_nSuccessCode is set to 0 before any result is read,
        /// so 0 is what callers get when the value comes back null or empty.
        /// </summary>
        public void EndUpdateSchedulePreference(IAsyncResult result, out Int64 p_nSuccessCode)
        {

            using (TraceTopics.OptimizerClientTrans.scope())
            {

                TransactionData transactionData = null;
                // EndExecute hands back the TransactionData for this call, now holding ResultSet
                // and WarningMessage; its bool result reports whether execution succeeded.
                bool execute = this.TransactionClient.EndExecute(result, out transactionData);

                if (!execute)
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    p_nSuccessCode = 0;
                    // Resetting before the throw keeps the failed call's provider and read-only
                    // settings off the shared client.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException exception = new IceLibException(this.TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    // LastError receives the transaction's own warning text, while the thrown
                    // exception carries only the client's generic execution error string.
                    this.TransactionClient.LastError = transactionData.WarningMessage;
                    throw exception;
                }

                p_nSuccessCode = 0;
                // Reapplies the same guarded provider and ReadOnly settings as the begin method.
                // Reset at the end of this method, or in the format-error branch, clears the scope
                // again.
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }
                // read output parameters
                TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // The first result table needs at least ten rows because the value is read
                    // from row 9. That index matches the tenth parameter the begin method added,
                    // the return value, so adding or reordering parameters there moves it. With
                    // fewer rows, the result is treated as malformed: the scope is reset,
                    // LastError is set and an IceLibException carrying DataFormatErrorString is
                    // thrown.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 9) {
                        // Column 2 of row 9 is read as a null flag: its text is converted to
                        // Int64, and a value of 1 means the return value is null, which leaves
                        // p_nSuccessCode at 0. Text that is not a number makes Convert.ToInt64
                        // throw.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1) {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
                        } else {
                            // Column 3 holds the value itself, and an empty string also leaves the
                            // code at 0. For example, column 2 "0" with column 3 "1" gives
                            // p_nSuccessCode = 1, while column 2 "1" gives 0 whatever column 3
                            // holds.
                            if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0) {
                                p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);
                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_nSuccessCode);
                            } else {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[9][3])");
                            }
                        }
                    } else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        // LastError keeps the detailed text with a column count, while the
                        // exception message is only the client's DataFormatErrorString.
                        this.TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                // Reached only when the result was read without throwing; the earlier branches
                // already reset before throwing.
                this.TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }

        /// <summary>
        /// Blocking counterpart for a schedule-preferences entry. It builds the same parameter list
        /// as BeginUpdateSchedulePreferencesEntry, runs it with TransactionClient.Execute and reads
        /// the success code the same way as EndUpdateSchedulePreference. p_nSuccessCode is passed
        /// by ref and assigned only when a non-null, non-empty value comes back. Otherwise the
        /// caller's prior value is kept rather than being replaced by 0.
        /// </summary>
        public void UpdateSchedulePreferencesEntry(CSchedulePreferencesEntry p_SchedPrefsEntry, ref Int64 p_nSuccessCode) {
            using (TraceTopics.OptimizerClientTrans.scope())
            {


                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "UpdateSchedulePreferencesEntry";
                transactionData.TransactionName = "spo_upd_SchedPrefsEntry";

                // Same guard as the other builders: the fixed provider replaces only the default,
                // leaving a caller-chosen provider on the shared scope as it is.
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
                    // ReadOnly becomes false only if it still holds the default; the scope is
                    // reset again after execution.
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }

                // Populate parameters
                TransactionParameter SchPrefsEntryIDParameter = new TransactionParameter();
                SchPrefsEntryIDParameter.Type = ParameterType.Parameter;
                    // The entry ID is copied only when non-null, and
                    // strSchedulePreferencesEntryID_NULL_ alone chooses between NullString and
                    // String.
                    if (p_SchedPrefsEntry.strSchedulePreferencesEntryID != null) {
                        SchPrefsEntryIDParameter.Value = p_SchedPrefsEntry.strSchedulePreferencesEntryID.ToString();
                    }
                    if (p_SchedPrefsEntry.strSchedulePreferencesEntryID_NULL_) {
                        SchPrefsEntryIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        SchPrefsEntryIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(SchPrefsEntryIDParameter);
                TransactionParameter AgentIDParameter = new TransactionParameter();
                AgentIDParameter.Type = ParameterType.Parameter;
                    // AgentID and EntryName below follow the same string rule, each with its own
                    // _NULL_ flag.
                    if (p_SchedPrefsEntry.strAgentID != null) {
                        AgentIDParameter.Value = p_SchedPrefsEntry.strAgentID.ToString();
                    }
                    if (p_SchedPrefsEntry.strAgentID_NULL_) {
                        AgentIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        AgentIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(AgentIDParameter);
                TransactionParameter EntryNameParameter = new TransactionParameter();
                EntryNameParameter.Type = ParameterType.Parameter;
                    if (p_SchedPrefsEntry.strEntryName != null) {
                        EntryNameParameter.Value = p_SchedPrefsEntry.strEntryName.ToString();
                    }
                    if (p_SchedPrefsEntry.strEntryName_NULL_) {
                        EntryNameParameter.DataType = ParameterDataType.NullString;
                    } else {
                        EntryNameParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(EntryNameParameter);
                TransactionParameter StartDateTimeUTCParameter = new TransactionParameter();
                StartDateTimeUTCParameter.Type = ParameterType.Parameter;
                    // The start time is always formatted in the escaped invariant layout; its
                    // _NULL_ flag only changes the type to NullDateTime.
                    StartDateTimeUTCParameter.Value = p_SchedPrefsEntry.dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    if (p_SchedPrefsEntry.dtStartDateTimeUTC_NULL_) {
                        StartDateTimeUTCParameter.DataType = ParameterDataType.NullDateTime;
                    } else {
                        StartDateTimeUTCParameter.DataType = ParameterDataType.DateTime;
                    }
                transactionData.Parameters.Add(StartDateTimeUTCParameter);
                TransactionParameter StopDateTimeUTCParameter = new TransactionParameter();
                StopDateTimeUTCParameter.Type = ParameterType.Parameter;
                    // The stop time is formatted the same way. Nothing here compares it with the
                    // start time.
                    StopDateTimeUTCParameter.Value = p_SchedPrefsEntry.dtStopDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    if (p_SchedPrefsEntry.dtStopDateTimeUTC_NULL_) {
                        StopDateTimeUTCParameter.DataType = ParameterDataType.NullDateTime;
                    } else {
                        StopDateTimeUTCParameter.DataType = ParameterDataType.DateTime;
                    }
                transactionData.Parameters.Add(StopDateTimeUTCParameter);
                TransactionParameter IsDefaultParameter = new TransactionParameter();
                IsDefaultParameter.Type = ParameterType.Parameter;
                    // The flag's ToString() text is always set, and bIsDefault_NULL_ switches the
                    // type from Bool to NullBool without clearing that text.
                    IsDefaultParameter.Value = p_SchedPrefsEntry.bIsDefault.ToString();
                    if (p_SchedPrefsEntry.bIsDefault_NULL_) {
                        IsDefaultParameter.DataType = ParameterDataType.NullBool;
                    } else {
                        IsDefaultParameter.DataType = ParameterDataType.Bool;
                    }
                transactionData.Parameters.Add(IsDefaultParameter);
                TransactionParameter ModifyDateTimeUTCParameter = new TransactionParameter();
                ModifyDateTimeUTCParameter.Type = ParameterType.Parameter;
                    ModifyDateTimeUTCParameter.Value = p_SchedPrefsEntry.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    if (p_SchedPrefsEntry.dtModifyDateTimeUTC_NULL_) {
                        ModifyDateTimeUTCParameter.DataType = ParameterDataType.NullDateTime;
                    } else {
                        ModifyDateTimeUTCParameter.DataType = ParameterDataType.DateTime;
                    }
                transactionData.Parameters.Add(ModifyDateTimeUTCParameter);
                TransactionParameter ModifierUserIDParameter = new TransactionParameter();
                ModifierUserIDParameter.Type = ParameterType.Parameter;
                    if (p_SchedPrefsEntry.strModifierUserID != null) {
                        ModifierUserIDParameter.Value = p_SchedPrefsEntry.strModifierUserID.ToString();
                    }
                    if (p_SchedPrefsEntry.strModifierUserID_NULL_) {
                        ModifierUserIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        ModifierUserIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(ModifierUserIDParameter);
                TransactionParameter VersionParameter = new TransactionParameter();
                VersionParameter.Type = ParameterType.Parameter;
                    // The version is sent as Int64 text, with nVersion_NULL_ choosing NullInt64;
                    // it is the ninth input, which puts the return slot at index 9.
                    VersionParameter.Value = p_SchedPrefsEntry.nVersion.ToString();
                    if (p_SchedPrefsEntry.nVersion_NULL_) {
                        VersionParameter.DataType = ParameterDataType.NullInt64;
                    } else {
                        VersionParameter.DataType = ParameterDataType.Int64;
                    }
                transactionData.Parameters.Add(VersionParameter);
                TransactionParameter returnValue = new TransactionParameter();
                returnValue.Type = ParameterType.ReturnValue;
                returnValue.DataType = ParameterDataType.Int64;
                // The return slot is tenth in the list; that is the row index the result reading
                // below depends on.
                transactionData.Parameters.Add(returnValue);

                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Execute takes the data by ref and blocks until the transaction finishes. On
                // return, the same variable holds the result set and warning message used below.
                bool execute = this.TransactionClient.Execute(ref transactionData); 

                if (execute)
                {
                    // read output parameters
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // Needs at least ten rows in the first result table; a shorter table takes the
                    // format-error branch, which resets the scope and throws.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 9) {
                        // A null flag of 1 in column 2 leaves the caller's p_nSuccessCode
                        // unchanged, unlike the end method, which starts from 0.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1) {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
                        } else {
                            if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0) {
                                // The only assignment to p_nSuccessCode in this method: a
                                // non-empty column 3, for example "1", becomes the Int64 1 here.
                                p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);
                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_nSuccessCode);
                            } else {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[9][3])");
                            }
                        }
                    } else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        this.TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        // The exception carries DataFormatErrorString, while LastError above holds
                        // the detailed message.
                        throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    // Successful path: clearing the scope here lets the next transaction on this
                    // client apply its own guarded settings again.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Execution failed: the scope is reset first, then the warning message goes to
                    // LastError and an IceLibException with TransactionExecutionErrorString is
                    // thrown. p_nSuccessCode is left untouched.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException exception = new IceLibException(this.TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    this.TransactionClient.LastError = transactionData.WarningMessage;
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Asynchronous form of the entry update. It builds the same nine parameters plus a return
        /// slot and dispatches them with BeginExecute, returning the IAsyncResult to the caller.
        /// The provider and read-only changes stay on the shared scope, since nothing in this
        /// method resets them.
        /// </summary>
        public IAsyncResult BeginUpdateSchedulePreferencesEntry(AsyncCallback callback, object state, CSchedulePreferencesEntry p_SchedPrefsEntry)
        {
            using (TraceTopics.OptimizerClientTrans.scope())
            {


                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "UpdateSchedulePreferencesEntry";
                transactionData.TransactionName = "spo_upd_SchedPrefsEntry";

                // The same default-only guard as in the blocking version, so a provider already
                // chosen by the caller passes through unchanged.
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }

                // Populate parameters
                TransactionParameter SchPrefsEntryIDParameter = new TransactionParameter();
                SchPrefsEntryIDParameter.Type = ParameterType.Parameter;
                    // String fields here copy their value only when non-null, and each field's
                    // _NULL_ flag picks NullString or String independently of that check.
                    if (p_SchedPrefsEntry.strSchedulePreferencesEntryID != null) {
                        SchPrefsEntryIDParameter.Value = p_SchedPrefsEntry.strSchedulePreferencesEntryID.ToString();
                    }
                    if (p_SchedPrefsEntry.strSchedulePreferencesEntryID_NULL_) {
                        SchPrefsEntryIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        SchPrefsEntryIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(SchPrefsEntryIDParameter);
                TransactionParameter AgentIDParameter = new TransactionParameter();
                AgentIDParameter.Type = ParameterType.Parameter;
                    if (p_SchedPrefsEntry.strAgentID != null) {
                        AgentIDParameter.Value = p_SchedPrefsEntry.strAgentID.ToString();
                    }
                    if (p_SchedPrefsEntry.strAgentID_NULL_) {
                        AgentIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        AgentIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(AgentIDParameter);
                TransactionParameter EntryNameParameter = new TransactionParameter();
                EntryNameParameter.Type = ParameterType.Parameter;
                    if (p_SchedPrefsEntry.strEntryName != null) {
                        EntryNameParameter.Value = p_SchedPrefsEntry.strEntryName.ToString();
                    }
                    if (p_SchedPrefsEntry.strEntryName_NULL_) {
                        EntryNameParameter.DataType = ParameterDataType.NullString;
                    } else {
                        EntryNameParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(EntryNameParameter);
                TransactionParameter StartDateTimeUTCParameter = new TransactionParameter();
                StartDateTimeUTCParameter.Type = ParameterType.Parameter;
                    // Start, stop and modify times all use the escaped invariant layout, so
                    // culture settings cannot alter the separators or switch to a 12-hour clock.
                    StartDateTimeUTCParameter.Value = p_SchedPrefsEntry.dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    if (p_SchedPrefsEntry.dtStartDateTimeUTC_NULL_) {
                        StartDateTimeUTCParameter.DataType = ParameterDataType.NullDateTime;
                    } else {
                        StartDateTimeUTCParameter.DataType = ParameterDataType.DateTime;
                    }
                transactionData.Parameters.Add(StartDateTimeUTCParameter);
                TransactionParameter StopDateTimeUTCParameter = new TransactionParameter();
                StopDateTimeUTCParameter.Type = ParameterType.Parameter;
                    StopDateTimeUTCParameter.Value = p_SchedPrefsEntry.dtStopDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    if (p_SchedPrefsEntry.dtStopDateTimeUTC_NULL_) {
                        StopDateTimeUTCParameter.DataType = ParameterDataType.NullDateTime;
                    } else {
                        StopDateTimeUTCParameter.DataType = ParameterDataType.DateTime;
                    }
                transactionData.Parameters.Add(StopDateTimeUTCParameter);
                TransactionParameter IsDefaultParameter = new TransactionParameter();
                IsDefaultParameter.Type = ParameterType.Parameter;
                    // As in the blocking version, the flag text is always attached; only the data
                    // type reflects bIsDefault_NULL_.
                    IsDefaultParameter.Value = p_SchedPrefsEntry.bIsDefault.ToString();
                    if (p_SchedPrefsEntry.bIsDefault_NULL_) {
                        IsDefaultParameter.DataType = ParameterDataType.NullBool;
                    } else {
                        IsDefaultParameter.DataType = ParameterDataType.Bool;
                    }
                transactionData.Parameters.Add(IsDefaultParameter);
                TransactionParameter ModifyDateTimeUTCParameter = new TransactionParameter();
                ModifyDateTimeUTCParameter.Type = ParameterType.Parameter;
                    ModifyDateTimeUTCParameter.Value = p_SchedPrefsEntry.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    if (p_SchedPrefsEntry.dtModifyDateTimeUTC_NULL_) {
                        ModifyDateTimeUTCParameter.DataType = ParameterDataType.NullDateTime;
                    } else {
                        ModifyDateTimeUTCParameter.DataType = ParameterDataType.DateTime;
                    }
                transactionData.Parameters.Add(ModifyDateTimeUTCParameter);
                TransactionParameter ModifierUserIDParameter = new TransactionParameter();
                ModifierUserIDParameter.Type = ParameterType.Parameter;
                    if (p_SchedPrefsEntry.strModifierUserID != null) {
                        ModifierUserIDParameter.Value = p_SchedPrefsEntry.strModifierUserID.ToString();
                    }
                    if (p_SchedPrefsEntry.strModifierUserID_NULL_) {
                        ModifierUserIDParameter.DataType = ParameterDataType.NullString;
                    } else {
                        ModifierUserIDParameter.DataType = ParameterDataType.String;
                    }
                transactionData.Parameters.Add(ModifierUserIDParameter);
                TransactionParameter VersionParameter = new TransactionParameter();
                VersionParameter.Type = ParameterType.Parameter;
                    VersionParameter.Value = p_SchedPrefsEntry.nVersion.ToString();
                    if (p_SchedPrefsEntry.nVersion_NULL_) {
                        VersionParameter.DataType = ParameterDataType.NullInt64;
                    } else {
                        VersionParameter.DataType = ParameterDataType.Int64;
                    }
                transactionData.Parameters.Add(VersionParameter);
                TransactionParameter returnValue = new TransactionParameter();
                returnValue.Type = ParameterType.ReturnValue;
                returnValue.DataType = ParameterDataType.Int64;
                // The return slot is again tenth in the list, at index 9, the position from which
                // the success code is read elsewhere in this class.
                transactionData.Parameters.Add(returnValue);


                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Dispatches without waiting; callback and state are passed straight to
                // BeginExecute, and the build-time scope settings remain on the client until
                // something resets them.
                IAsyncResult result = this.TransactionClient.BeginExecute(transactionData, callback, state);

                return result;
            }
        }
    }
}
