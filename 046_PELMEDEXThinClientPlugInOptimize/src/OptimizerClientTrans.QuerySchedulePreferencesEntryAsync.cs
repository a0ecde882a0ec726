/*
 * Looks up one schedule preferences entry by its ID through a read-only stored-procedure
 * transaction, split into the Begin/End asynchronous pair of the TransactionClient.
 * BeginQuerySchedulePreferencesEntry builds a TransactionData with one input parameter, nine typed
 * output parameters and a trailing success code. It fills in the provider and read-only scope
 * settings if the caller left them at their defaults, then starts execution.
 * EndQuerySchedulePreferencesEntry finishes the call and copies rows 1 to 10 of the first result
 * table into a new CSchedulePreferencesEntry and the success code. The two methods share the
 * TransactionClient's scope settings, which End resets after success and before each
 * IceLibException it throws, so End must be called with the IAsyncResult that Begin returned.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer {
    using System;
    using System.Globalization;
    using PELMEDEX.IceLib;
    using PELMEDEX.IceLib.Data.TransactionBuilder;

    public partial class OptimizerClientTrans {

        #region QuerySchedulePreferencesEntry

        /// <summary>
        /// Starts the query and returns at once with the IAsyncResult from
        /// TransactionClient.BeginExecute. The callback and state are passed through untouched, and
        /// no result is read here; the caller must hand the returned IAsyncResult to
        /// EndQuerySchedulePreferencesEntry to get the entry and the success code.
        /// </summary>
        public System.IAsyncResult BeginQuerySchedulePreferencesEntry(AsyncCallback callback, object state, String p_strSchedulePreferencesEntryID) {
            // This entry only supplies its _NULL_ flags, which decide whether each output
            // parameter below is declared with the nullable or the plain data type. It is not
            // returned; End builds its own instance for the results.
            CSchedulePreferencesEntry p_SchedulePreferencesEntry = new CSchedulePreferencesEntry();
            // The trace scope wraps the whole build, so the verbose dump of the transaction data
            // and any exception raised while building fall inside it.
            using (TraceTopics.OptimizerClientTrans.scope()) {
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionData transactionData =
                    new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionData();

                // ProcedureName and TransactionName are separate values, and the trace message
                // below logs only TransactionName.
                transactionData.ProcedureName = "QuerySchedulePreferencesEntry";
                transactionData.TransactionName = "spo_qry_SchedPrefsEntry";

                // The provider is only overwritten while it still equals the library default, so a
                // provider the caller set on the shared scope beforehand is kept for this call.
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider ==
                    TransactionSettingDefaults.Provider) {
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider =
                        "PELMEDEX.I3DBTranSPProvider.1";
                }
                // The same default-only rule applies to ReadOnly: bool.Parse("True") yields true,
                // but a caller who has already changed ReadOnly away from its default keeps that
                // setting.
                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly ==
                    TransactionSettingDefaults.ReadOnly) {
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly =
                        bool.Parse("True");
                }


                // The only input parameter, the entry ID, is added first. End skips row 0 and
                // starts reading at row 1, which follows from this ordering.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter strSchedulePreferencesEntryID =
                    new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                strSchedulePreferencesEntryID.Type = ParameterType.Input;

                // For a null ID, Value is simply never assigned, and the parameter is still added
                // with its Char type. Calling ToString on a string returns that same string.
                if (p_strSchedulePreferencesEntryID != null) {
                    strSchedulePreferencesEntryID.Value = p_strSchedulePreferencesEntryID.ToString();
                }

                strSchedulePreferencesEntryID.DataType = ParameterDataType.Char;
                transactionData.Parameters.Add(strSchedulePreferencesEntryID);

                // Each output parameter from here on follows one pattern: mark it Output, choose
                // the nullable or plain data type from the matching _NULL_ flag, then append it.
                // The order of these Add calls fixes which result row End reads for each field.
                // For example, the entry ID is the first output and End reads it from row 1, while
                // nVersion is the ninth and End reads it from row 9.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter
                    p_SchedulePreferencesEntry_strSchedulePreferencesEntryID_NULL_ =
                        new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_strSchedulePreferencesEntryID_NULL_.Type = ParameterType.Output;
                // The nullable choice is made per parameter. A CharNull type is picked only when
                // the flag on the freshly created entry is set; otherwise plain Char is used.
                if (p_SchedulePreferencesEntry.strSchedulePreferencesEntryID_NULL_) {
                    p_SchedulePreferencesEntry_strSchedulePreferencesEntryID_NULL_.DataType = ParameterDataType.CharNull;
                } else {
                    p_SchedulePreferencesEntry_strSchedulePreferencesEntryID_NULL_.DataType = ParameterDataType.Char;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_strSchedulePreferencesEntryID_NULL_);

                // The agent ID is the second output and is read back by End from row 2.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter p_SchedulePreferencesEntry_strAgentID_NULL_ =
                    new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_strAgentID_NULL_.Type = ParameterType.Output;
                if (p_SchedulePreferencesEntry.strAgentID_NULL_) {
                    p_SchedulePreferencesEntry_strAgentID_NULL_.DataType = ParameterDataType.CharNull;
                } else {
                    p_SchedulePreferencesEntry_strAgentID_NULL_.DataType = ParameterDataType.Char;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_strAgentID_NULL_);

                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter p_SchedulePreferencesEntry_strEntryName_NULL_ =
                    new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_strEntryName_NULL_.Type = ParameterType.Output;
                if (p_SchedulePreferencesEntry.strEntryName_NULL_) {
                    p_SchedulePreferencesEntry_strEntryName_NULL_.DataType = ParameterDataType.CharNull;
                } else {
                    p_SchedulePreferencesEntry_strEntryName_NULL_.DataType = ParameterDataType.Char;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_strEntryName_NULL_);

                // Date outputs switch between DateTimeNull and DateTime. End later reads these
                // three date rows (4, 5 and 7) with DateTime.Parse using the invariant culture.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter
                    p_SchedulePreferencesEntry_dtStartDateTimeUTC_NULL_ =
                        new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_dtStartDateTimeUTC_NULL_.Type = ParameterType.Output;
                if (p_SchedulePreferencesEntry.dtStartDateTimeUTC_NULL_) {
                    p_SchedulePreferencesEntry_dtStartDateTimeUTC_NULL_.DataType = ParameterDataType.DateTimeNull;
                } else {
                    p_SchedulePreferencesEntry_dtStartDateTimeUTC_NULL_.DataType = ParameterDataType.DateTime;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_dtStartDateTimeUTC_NULL_);

                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter
                    p_SchedulePreferencesEntry_dtStopDateTimeUTC_NULL_ =
                        new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_dtStopDateTimeUTC_NULL_.Type = ParameterType.Output;
                if (p_SchedulePreferencesEntry.dtStopDateTimeUTC_NULL_) {
                    p_SchedulePreferencesEntry_dtStopDateTimeUTC_NULL_.DataType = ParameterDataType.DateTimeNull;
                } else {
                    p_SchedulePreferencesEntry_dtStopDateTimeUTC_NULL_.DataType = ParameterDataType.DateTime;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_dtStopDateTimeUTC_NULL_);

                // The default flag uses the Bit types. End treats the returned text as true only
                // when it is exactly "1".
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter p_SchedulePreferencesEntry_bIsDefault_NULL_ =
                    new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_bIsDefault_NULL_.Type = ParameterType.Output;
                if (p_SchedulePreferencesEntry.bIsDefault_NULL_) {
                    p_SchedulePreferencesEntry_bIsDefault_NULL_.DataType = ParameterDataType.BitNull;
                } else {
                    p_SchedulePreferencesEntry_bIsDefault_NULL_.DataType = ParameterDataType.Bit;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_bIsDefault_NULL_);

                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter
                    p_SchedulePreferencesEntry_dtModifyDateTimeUTC_NULL_ =
                        new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_dtModifyDateTimeUTC_NULL_.Type = ParameterType.Output;
                if (p_SchedulePreferencesEntry.dtModifyDateTimeUTC_NULL_) {
                    p_SchedulePreferencesEntry_dtModifyDateTimeUTC_NULL_.DataType = ParameterDataType.DateTimeNull;
                } else {
                    p_SchedulePreferencesEntry_dtModifyDateTimeUTC_NULL_.DataType = ParameterDataType.DateTime;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_dtModifyDateTimeUTC_NULL_);

                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter
                    p_SchedulePreferencesEntry_strModifierUserID_NULL_ =
                        new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_strModifierUserID_NULL_.Type = ParameterType.Output;
                if (p_SchedulePreferencesEntry.strModifierUserID_NULL_) {
                    p_SchedulePreferencesEntry_strModifierUserID_NULL_.DataType = ParameterDataType.CharNull;
                } else {
                    p_SchedulePreferencesEntry_strModifierUserID_NULL_.DataType = ParameterDataType.Char;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_strModifierUserID_NULL_);

                // The version uses the Int types and is the last output that belongs to the entry;
                // End reads it from row 9 as a 64-bit number.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter p_SchedulePreferencesEntry_nVersion_NULL_ =
                    new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                p_SchedulePreferencesEntry_nVersion_NULL_.Type = ParameterType.Output;
                if (p_SchedulePreferencesEntry.nVersion_NULL_) {
                    p_SchedulePreferencesEntry_nVersion_NULL_.DataType = ParameterDataType.IntNull;
                } else {
                    p_SchedulePreferencesEntry_nVersion_NULL_.DataType = ParameterDataType.Int;
                }
                transactionData.Parameters.Add(p_SchedulePreferencesEntry_nVersion_NULL_);

                // The success code always uses plain Int, with no null check, and is added last.
                // End reads it from row 10 into p_nSuccessCode.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter nSuccessCode =
                    new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                nSuccessCode.Type = ParameterType.Output;
                nSuccessCode.DataType = ParameterDataType.Int;
                transactionData.Parameters.Add(nSuccessCode);

                // The parameter list is logged before execution starts, so the trace still records
                // what was sent if BeginExecute throws.
                TraceTopics.OptimizerClientTrans.verbose(
                    "Executing Transaction {}, with transaction data: \r\n{}",
                    transactionData.TransactionName,
                    transactionData.ToString());
                // The return happens inside the using block, so the trace scope is disposed when
                // Begin returns, not when the transaction completes.
                return this.TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }

        /// <summary>
        /// Completes the asynchronous query and returns the entry and the success code through out
        /// parameters. On success both outs are always assigned. p_nSuccessCode stays 0 when row 10
        /// is marked null or is empty, and each entry field that comes back empty keeps whatever
        /// value a new CSchedulePreferencesEntry holds.
        /// </summary>
        public void EndQuerySchedulePreferencesEntry(IAsyncResult result, out CSchedulePreferencesEntry
                                                                               p_SchedulePreferencesEntry, out long p_nSuccessCode) {
            using (TraceTopics.OptimizerClientTrans.scope()) {
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionData transactionData;
                // EndExecute reports failure through its bool result, and it still provides
                // transactionData, which the failure branch below reads for its warning message.
                bool retVal = this.TransactionClient.EndExecute(result, out transactionData);

                // On failure the outs are cleared first, because C# requires out parameters to be
                // assigned before the method leaves, even by a throw.
                if (!retVal) {
                    TraceTopics.OptimizerClientTrans.error(
                        "TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    p_SchedulePreferencesEntry = null;
                    p_nSuccessCode = 0;
                    // The shared scope is reset before the throw, so settings Begin applied do not
                    // carry over to the next transaction on this client.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();

                    // The exception message comes from the client's execution error string, while
                    // LastError receives the transaction's own warning message. A caller who
                    // catches it can therefore check both.
                    IceLibException iceEx = new IceLibException(this.TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    this.TransactionClient.LastError = transactionData.WarningMessage;
                    throw iceEx;
                }

                // A fresh entry is created for the results. Each field is set only when its row
                // carries a non-null, non-empty value.
                p_SchedulePreferencesEntry = new CSchedulePreferencesEntry();
                p_nSuccessCode = 0;

                // The provider and read-only defaults are applied again in the same default-only
                // way as in Begin. The Reset at the end of this method then clears them.
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider ==
                    TransactionSettingDefaults.Provider) {
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider =
                        "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly ==
                    TransactionSettingDefaults.ReadOnly) {
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly =
                        bool.Parse("True");
                }


                // Every block below follows one pattern. It checks that the row exists, reads
                // column 2 and compares it with a marker value to decide whether the field is
                // null, and otherwise copies column 3 if its text is non-empty. The marker value
                // is 7 for the string rows, 11 for the date rows and 1 for the bit and int rows.
                TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                // Rows.Count must exceed the row index about to be read, so this needs at least 2
                // rows. Each later block needs one more, up to 11 rows for the success code in row
                // 10.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 1) {
                    // A column-2 value that is not numeric makes Convert.ToInt64 throw a
                    // FormatException. That path skips the scope Reset used on the other failure
                    // paths.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7) {
                        p_SchedulePreferencesEntry.strSchedulePreferencesEntryID_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.strSchedulePreferencesEntryID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                    } else {
                        // The _NULL_ flag is set to false even when column 3 turns out to be
                        // empty. An empty text therefore leaves the field at its default while
                        // still reporting it as not null.
                        p_SchedulePreferencesEntry.strSchedulePreferencesEntryID_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0) {
                            p_SchedulePreferencesEntry.strSchedulePreferencesEntryID =
                                transactionData.ResultSet.Tables[0].Rows[1][3].ToString();

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.strSchedulePreferencesEntryID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}",
                                p_SchedulePreferencesEntry.strSchedulePreferencesEntryID);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.strSchedulePreferencesEntryID (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }
                    }
                } else {
                    // Too few rows is treated as a format error: the scope is reset, LastError
                    // gets a description built from the column count, and an IceLibException with
                    // the data-format message is thrown.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    // Fields filled by earlier blocks are lost on this throw, because the caller
                    // receives the exception instead of the out values. For example, a table with
                    // 5 rows fills rows 1 to 4 and then throws at the dtStopDateTimeUTC block.
                    this.TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                // The agent ID is handled like the entry ID, but from row 2, and needs at least 3
                // rows.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 2) {
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 7) {
                        p_SchedulePreferencesEntry.strAgentID_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.strAgentID:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
                    } else {
                        p_SchedulePreferencesEntry.strAgentID_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0) {
                            p_SchedulePreferencesEntry.strAgentID =
                                transactionData.ResultSet.Tables[0].Rows[2][3].ToString();

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.strAgentID: transactionData.ResultSet.Tables[0].Rows[2][3] = {}",
                                p_SchedulePreferencesEntry.strAgentID);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.strAgentID (transactionData.ResultSet.Tables[0].Rows[2][3])");
                        }
                    }
                } else {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                // The entry name comes from row 3 and needs at least 4 rows.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 3) {
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 7) {
                        p_SchedulePreferencesEntry.strEntryName_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.strEntryName:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
                    } else {
                        p_SchedulePreferencesEntry.strEntryName_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0) {
                            p_SchedulePreferencesEntry.strEntryName =
                                transactionData.ResultSet.Tables[0].Rows[3][3].ToString();

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.strEntryName: transactionData.ResultSet.Tables[0].Rows[3][3] = {}",
                                p_SchedulePreferencesEntry.strEntryName);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.strEntryName (transactionData.ResultSet.Tables[0].Rows[3][3])");
                        }
                    }
                } else {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                if (transactionData.ResultSet.Tables[0].Rows.Count > 4) {
                    // For the date rows the null marker is 11 rather than the 7 used for strings.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) == 11) {
                        p_SchedulePreferencesEntry.dtStartDateTimeUTC_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.dtStartDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[4][3] = NULL");
                    } else {
                        p_SchedulePreferencesEntry.dtStartDateTimeUTC_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0) {
                            // Parsing with the invariant culture makes the accepted text format
                            // independent of the machine's regional settings. Text that does not
                            // parse makes DateTime.Parse throw a FormatException.
                            p_SchedulePreferencesEntry.dtStartDateTimeUTC = DateTime.Parse(
                                transactionData.ResultSet.Tables[0].Rows[4][3].ToString(), CultureInfo.InvariantCulture);

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.dtStartDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[4][3] = {}",
                                p_SchedulePreferencesEntry.dtStartDateTimeUTC);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.dtStartDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[4][3])");
                        }
                    }
                } else {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                // The stop time comes from row 5 and is handled exactly like the start time above.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 5) {
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 11) {
                        p_SchedulePreferencesEntry.dtStopDateTimeUTC_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.dtStopDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
                    } else {
                        p_SchedulePreferencesEntry.dtStopDateTimeUTC_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0) {
                            p_SchedulePreferencesEntry.dtStopDateTimeUTC = DateTime.Parse(
                                transactionData.ResultSet.Tables[0].Rows[5][3].ToString(), CultureInfo.InvariantCulture);

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.dtStopDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[5][3] = {}",
                                p_SchedulePreferencesEntry.dtStopDateTimeUTC);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.dtStopDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[5][3])");
                        }
                    }
                } else {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                if (transactionData.ResultSet.Tables[0].Rows.Count > 6) {
                    // The bit row uses 1 as its null marker.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) == 1) {
                        p_SchedulePreferencesEntry.bIsDefault_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.bIsDefault:  transactionData.ResultSet.Tables[0].Rows[6][3] = NULL");
                    } else {
                        p_SchedulePreferencesEntry.bIsDefault_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0) {
                            // Only the exact text "1" gives true; any other non-empty text, such
                            // as "0", gives false. The ternary with the comparison to 0 reduces to
                            // that single string test.
                            p_SchedulePreferencesEntry.bIsDefault =
                                ((transactionData.ResultSet.Tables[0].Rows[6][3].ToString() == "1")
                                     ? 1
                                     : 0) != 0;

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.bIsDefault: transactionData.ResultSet.Tables[0].Rows[6][3] = {}",
                                p_SchedulePreferencesEntry.bIsDefault);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.bIsDefault (transactionData.ResultSet.Tables[0].Rows[6][3])");
                        }
                    }
                } else {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                // The modify time comes from row 7 and follows the same date handling, with marker
                // 11 and invariant-culture parsing.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 7) {
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) == 11) {
                        p_SchedulePreferencesEntry.dtModifyDateTimeUTC_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[7][3] = NULL");
                    } else {
                        p_SchedulePreferencesEntry.dtModifyDateTimeUTC_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0) {
                            p_SchedulePreferencesEntry.dtModifyDateTimeUTC = DateTime.Parse(
                                transactionData.ResultSet.Tables[0].Rows[7][3].ToString(), CultureInfo.InvariantCulture);

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[7][3] = {}",
                                p_SchedulePreferencesEntry.dtModifyDateTimeUTC);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.dtModifyDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[7][3])");
                        }
                    }
                } else {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                // The modifier user ID comes from row 8 and follows the string pattern with marker
                // 7.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 8) {
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) == 7) {
                        p_SchedulePreferencesEntry.strModifierUserID_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[8][3] = NULL");
                    } else {
                        p_SchedulePreferencesEntry.strModifierUserID_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0) {
                            p_SchedulePreferencesEntry.strModifierUserID =
                                transactionData.ResultSet.Tables[0].Rows[8][3].ToString();

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[8][3] = {}",
                                p_SchedulePreferencesEntry.strModifierUserID);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.strModifierUserID (transactionData.ResultSet.Tables[0].Rows[8][3])");
                        }
                    }
                } else {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                // The version row uses 1 as its null marker, the same value as the bit row.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 9) {
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1) {
                        p_SchedulePreferencesEntry.nVersion_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note(
                            "p_SchedulePreferencesEntry.nVersion:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
                    } else {
                        p_SchedulePreferencesEntry.nVersion_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0) {
                            // Here the raw cell object goes to Convert.ToInt64, while the
                            // emptiness test above used its text. A value such as "3" gives 3.
                            p_SchedulePreferencesEntry.nVersion =
                                Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);

                            TraceTopics.OptimizerClientTrans.note(
                                "p_SchedulePreferencesEntry.nVersion: transactionData.ResultSet.Tables[0].Rows[9][3] = {}",
                                p_SchedulePreferencesEntry.nVersion);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_SchedulePreferencesEntry.nVersion (transactionData.ResultSet.Tables[0].Rows[9][3])");
                        }
                    }
                } else {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                // The success code row needs at least 11 rows. It is read last, so every entry
                // field has already been filled by the time it is checked.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 10) {
                    // A null success code only writes a trace note. p_nSuccessCode keeps the 0
                    // assigned after EndExecute succeeded.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][2].ToString()) == 1) {
                        TraceTopics.OptimizerClientTrans.note(
                            "p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[10][3] = NULL");
                    } else {
                        if (transactionData.ResultSet.Tables[0].Rows[10][3].ToString().Length > 0) {
                            // The code is passed back as read and is not checked here; judging
                            // whether the query found an entry is left to the caller.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][3]);

                            TraceTopics.OptimizerClientTrans.note(
                                "p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[10][3] = {}",
                                p_nSuccessCode);
                        } else {
                            TraceTopics.OptimizerClientTrans.note(
                                "No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[10][3])");
                        }
                    }
                } else {
                    // A missing row 10 still throws, even though every entry field has been read
                    // by this point.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note(
                        "Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(this.TransactionClient.DataFormatErrorString);
                }

                // Resetting only on the success path and on each row-count failure returns the
                // shared scope to its defaults before the next transaction built on this client.
                this.TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }

        #endregion
    }
}
