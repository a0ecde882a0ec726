/*
 * Runs optimizer database transactions through the shared TransactionClient and turns their
 * tabular results into output values. UpdateTimeOffRequest packs each field of a CTimeOffRequest
 * into an ordered list of stored-procedure parameters, executes it synchronously, and reads the
 * success code from a fixed row of the first result table. EndUpdateSchedulePreferencesEntry
 * completes an asynchronous call started elsewhere and reads its success code the same way, but
 * from a different row. Both methods work on
 * TransactionClient.TransactionSettingsTransactionScope, which is shared state. They fill in the
 * provider and read-only settings only when those are still at their defaults, and they reset the
 * scope before returning and before throwing their own IceLibException. Failures are reported by
 * setting TransactionClient.LastError and then throwing IceLibException.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using Microsoft.Win32;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Configuration;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
// using PELMEDEX.IceLib.People.Configuration;  // binds nothing in the tree
using PELMEDEX.IceLib.Data.TransactionBuilder;

// using PELMEDEX.ThinClient.Alerting.ObjectModel;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Common.Collections;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Core.Graphics;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Core.Forms;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Core.Layout;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Core.Log;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Core.People;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Core.Reporting;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Core.Windows;  // binds nothing in the tree

// using PELMEDEX.ThinClient.PlugIn.AlarmConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.AreaConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.CategoryConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.FormConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.ListConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerCommon;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig.CalendarConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig.CalendarConfig.ObjectModel;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig.SchedulingUnitDefinitionConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig.SchedulingUnitDefinitionConfig.ObjectModel;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig.ScheduleTemplateConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig.ScheduleTemplateConfig.ObjectModel;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig.ThresholdConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerConfig.ThresholdConfig.ObjectModel;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerRealTimeAdherence;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerScheduling;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.OptimizerScheduling.ObjectModel;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.SkillConfig;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.WidgetConfig;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    #region OptimizerClientTrans

    public partial class OptimizerClientTrans
    {
        #region Functions

        #region Callbacks

        #region End Callbacks

        /// <summary>
        /// Completes an asynchronous transaction from its IAsyncResult and returns the success code
        /// in p_nSuccessCode. The code is 0 unless row 9 of the first result table carries a
        /// non-NULL, non-empty value. The same shared scope is adjusted and reset here as in
        /// UpdateTimeOffRequest.
        /// </summary>
        public void EndUpdateSchedulePreferencesEntry( IAsyncResult result, out long p_nSuccessCode )
        {
            // The trace scope wraps the whole method, so the error and note messages below are
            // logged inside it, including those written just before an exception is thrown.
            using( TraceTopics.OptimizerClientTrans.scope() )
            {
                TransactionData transactionData = null;
                // EndExecute hands the transaction package back through its out argument. A false
                // return means the transaction failed, so the method reports the failure instead
                // of reading results.
                if (!TransactionClient.EndExecute(result, out transactionData))
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    /* Set outparams to defaults if they were not reset by transaction that return data  */
                    p_nSuccessCode = 0;
                
                    // Resetting the shared scope before throwing means a failed call does not
                    // leave its settings in place for the next transaction on this client.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    // The exception carries the client's generic execution-error text. The
                    // server's warning message goes into LastError instead, where callers can read
                    // it after catching.
                    IceLibException exception = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                	TransactionClient.LastError = transactionData.WarningMessage;
                    throw exception;
                }

                // A default of 0 is set up front, so callers get 0 when the result row reports
                // NULL or an empty value.
                p_nSuccessCode = 0;
                // Provider and ReadOnly are overwritten only when they still equal
                // TransactionSettingDefaults, so values a caller set on the scope earlier are
                // kept. Here they are applied after the transaction has ended, and Reset at the
                // bottom clears them again.
                if( TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
                {
                    // bool.Parse("False") yields false, so the scope is marked as not read-only.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }
                

                // Populate any output parameters //
                    
                TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                
                // Output values come back as rows of the first result table. Row 9 must exist,
                // which needs at least ten rows; with fewer, the result is treated as malformed
                // and the method throws.
                if( transactionData.ResultSet.Tables[0].Rows.Count > 9 )
                {
                    // Column 2 is read as a null indicator: a value of 1 means the success code
                    // came back NULL, and p_nSuccessCode stays 0. The cell text must parse as a
                    // whole number, or Convert.ToInt64 throws before any further check.
                    if( Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1 )
                    {
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
                    }
                    else if( transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0 )
                    {
                        // Column 3 holds the value itself. For example, a null flag of 0 and a
                        // column 3 value of 1 set p_nSuccessCode to 1.
                        p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_nSuccessCode);
                    }
                    else
                    {
                        // An empty column 3 with a non-1 flag is only logged, and p_nSuccessCode
                        // keeps its default of 0.
                        TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[9][3])");
                    }
                }
                else
                {
                    // With too few rows, the scope is reset, the problem is logged and stored in
                    // LastError, and IceLibException is thrown with the client's data-format text
                    // rather than the execution-error text.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                	TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }
                        
                // Normal completion also resets the shared scope. A plain return and both of this
                // method's own throws therefore all leave the scope reset.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }
                

        #endregion

        #endregion

        #region Parameter Setters

        /// <summary>
        /// Sends one CTimeOffRequest to the update stored procedure synchronously and writes the
        /// returned success code into p_nSuccessCode. The parameter is ref and is assigned only
        /// when the result row holds a non-NULL, non-empty value, so otherwise the caller's earlier
        /// value survives. Seventeen inputs are added in a fixed order, then one output, and the
        /// success code is read from the row whose index matches that output's position.
        /// </summary>
        public void UpdateTimeOffRequest(CTimeOffRequest  p_TimeOffRequest , ref Int64  p_nSuccessCode )
        {
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                // Create a new transaction package
                TransactionData transactionData = new TransactionData();
                // ProcedureName and TransactionName hold different values. TransactionName is the
                // one written to the trace just before execution.
                transactionData.ProcedureName = "UpdateTimeOffRequest";
                transactionData.TransactionName = "spo_update_TimeOffRequest";
                // As in EndUpdateSchedulePreferencesEntry, the defaults are replaced only when the
                // caller has not already set the scope. Here this happens before Execute, so the
                // values are in place when the transaction runs.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("False");
                }

                // Every input follows one pattern: create an Input parameter, set Value from the
                // field, pick DataType from the field's matching _NULL_ flag, then add it. The
                // order of the Add calls matters, because the success code is read back by
                // position. The request ID is position 0.
                TransactionParameter param_TimeOffRequestID = new TransactionParameter();
                param_TimeOffRequestID.Type = ParameterType.Input;

                    // String fields set Value only when the field is non-null and otherwise leave
                    // it unset. The _NULL_ flag, not this null check, chooses SP_NULL or
                    // SP_NVARCHAR, so a null string with a false flag is still typed SP_NVARCHAR.
                    if (p_TimeOffRequest.strTimeOffRequestID != null)
                {
                        param_TimeOffRequestID.Value = p_TimeOffRequest.strTimeOffRequestID.ToString();
                    }

                if (p_TimeOffRequest.strTimeOffRequestID_NULL_ == true)
                {
                        param_TimeOffRequestID.DataType = ParameterDataType.SP_NULL;
                    }
                else
                {
                        param_TimeOffRequestID.DataType = ParameterDataType.SP_NVARCHAR;
                }
                    
                    transactionData.Parameters.Add(param_TimeOffRequestID);

                    // The agent ID uses the same null guard and flag pattern as the request ID, at
                    // position 1.
                    TransactionParameter param_AgentID = new TransactionParameter();
                    param_AgentID.Type = ParameterType.Input;

                    if (p_TimeOffRequest.strAgentID != null)
                    {
                        param_AgentID.Value = p_TimeOffRequest.strAgentID.ToString();
                    }

                if (p_TimeOffRequest.strAgentID_NULL_ == true)
                {
                        param_AgentID.DataType = ParameterDataType.SP_NULL;
                    }
                else
                {
                        param_AgentID.DataType = ParameterDataType.SP_NVARCHAR;
                }

                    transactionData.Parameters.Add(param_AgentID);

                    // The scheduling unit ID follows the string pattern at position 2.
                    TransactionParameter param_SchedulingUnitID = new TransactionParameter();
                    param_SchedulingUnitID.Type = ParameterType.Input;

                    if (p_TimeOffRequest.strSchedulingUnitID != null)
                    {
                        param_SchedulingUnitID.Value = p_TimeOffRequest.strSchedulingUnitID.ToString();
                    }

                if (p_TimeOffRequest.strSchedulingUnitID_NULL_ == true)
                {
                        param_SchedulingUnitID.DataType = ParameterDataType.SP_NULL;
                    }
                else
                {
                        param_SchedulingUnitID.DataType = ParameterDataType.SP_NVARCHAR;
                }

                    transactionData.Parameters.Add(param_SchedulingUnitID);

                    // Integer fields always get a Value from ToString, even when flagged null. For
                    // example, an nRequestType of 3 becomes "3", and the flag then picks
                    // SP_INT_NULL or SP_INT. This is position 3.
                    TransactionParameter param_RequestType = new TransactionParameter();
                    param_RequestType.Type = ParameterType.Input;
                    param_RequestType.Value = p_TimeOffRequest.nRequestType.ToString();

                if (p_TimeOffRequest.nRequestType_NULL_ == true)
                {
                        param_RequestType.DataType = ParameterDataType.SP_INT_NULL;
                    }
                else
                {
                        param_RequestType.DataType = ParameterDataType.SP_INT;
                }

                    transactionData.Parameters.Add(param_RequestType);

                    // The request state follows the integer pattern at position 4.
                    TransactionParameter param_RequestState = new TransactionParameter();
                    param_RequestState.Type = ParameterType.Input;
                    param_RequestState.Value = p_TimeOffRequest.nRequestState.ToString();

                if (p_TimeOffRequest.nRequestState_NULL_ == true)
                {
                        param_RequestState.DataType = ParameterDataType.SP_INT_NULL;
                    }
                else
                {
                        param_RequestState.DataType = ParameterDataType.SP_INT;
                }

                    transactionData.Parameters.Add(param_RequestState);

                    // The length follows the integer pattern at position 5, so its text is
                    // attached even when the flag marks it null.
                    TransactionParameter param_Length = new TransactionParameter();
                    param_Length.Type = ParameterType.Input;
                    param_Length.Value = p_TimeOffRequest.nLength.ToString();

                if (p_TimeOffRequest.nLength_NULL_ == true)
                {
                        param_Length.DataType = ParameterDataType.SP_INT_NULL;
                    }
                else
                {
                        param_Length.DataType = ParameterDataType.SP_INT;
                }

                    transactionData.Parameters.Add(param_Length);

                    // Date fields are formatted with the invariant culture: four-digit year, month
                    // and day joined by dashes, then 24-hour time with three-digit milliseconds.
                    // This keeps the text independent of the machine's regional settings. The
                    // start time is position 6.
                    TransactionParameter param_StartDateTimeUTC = new TransactionParameter();
                    param_StartDateTimeUTC.Type = ParameterType.Input;

                    // A formatted Value is attached only when the field's default ToString text is
                    // non-empty, and the _NULL_ flag below then sets the declared type.
                    if (p_TimeOffRequest.dtStartDateTimeUTC.ToString() != string.Empty)
                    {
                        param_StartDateTimeUTC.Value = p_TimeOffRequest.dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }

                if (p_TimeOffRequest.dtStartDateTimeUTC_NULL_ == true)
                {
                        param_StartDateTimeUTC.DataType = ParameterDataType.SP_DATETIME;
                    }
                else
                {
                        param_StartDateTimeUTC.DataType = ParameterDataType.SP_SMALLDATETIME;
                }

                    transactionData.Parameters.Add(param_StartDateTimeUTC);

                    // The end time uses the same format and flag handling at position 7.
                    TransactionParameter param_EndDateTimeUTC = new TransactionParameter();
                    param_EndDateTimeUTC.Type = ParameterType.Input;

                    if (p_TimeOffRequest.dtEndDateTimeUTC.ToString() != string.Empty)
                    {
                        param_EndDateTimeUTC.Value = p_TimeOffRequest.dtEndDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }

                if (p_TimeOffRequest.dtEndDateTimeUTC_NULL_ == true)
                {
                        param_EndDateTimeUTC.DataType = ParameterDataType.SP_DATETIME;
                    }
                else
                {
                        param_EndDateTimeUTC.DataType = ParameterDataType.SP_SMALLDATETIME;
                }

                    transactionData.Parameters.Add(param_EndDateTimeUTC);

                    // The paid-time value is always converted to text and attached. Its flag
                    // changes only the declared type. This is position 8.
                    TransactionParameter param_PaidTime = new TransactionParameter();
                    param_PaidTime.Type = ParameterType.Input;
                    param_PaidTime.Value = p_TimeOffRequest.bPaidTime.ToString();

                if (p_TimeOffRequest.bPaidTime_NULL_ == true)
                {
                        param_PaidTime.DataType = ParameterDataType.SP_BIT;
                    }
                else
                {
                        param_PaidTime.DataType = ParameterDataType.SP_BOOLEAN;
                }

                    transactionData.Parameters.Add(param_PaidTime);

                    // The description follows the string pattern at position 9.
                    TransactionParameter param_Description = new TransactionParameter();
                    param_Description.Type = ParameterType.Input;

                    if (p_TimeOffRequest.strDescription != null)
                    {
                        param_Description.Value = p_TimeOffRequest.strDescription.ToString();
                    }

                if (p_TimeOffRequest.strDescription_NULL_ == true)
                {
                        param_Description.DataType = ParameterDataType.SP_NULL;
                    }
                else
                {
                        param_Description.DataType = ParameterDataType.SP_NVARCHAR;
                }

                    transactionData.Parameters.Add(param_Description);

                    // The submitter user ID follows the string pattern at position 10.
                    TransactionParameter param_SubmitterUserID = new TransactionParameter();
                    param_SubmitterUserID.Type = ParameterType.Input;

                    if (p_TimeOffRequest.strSubmitterUserID != null)
                    {
                        param_SubmitterUserID.Value = p_TimeOffRequest.strSubmitterUserID.ToString();
                    }

                if (p_TimeOffRequest.strSubmitterUserID_NULL_ == true)
                {
                        param_SubmitterUserID.DataType = ParameterDataType.SP_NULL;
                    }
                else
                {
                        param_SubmitterUserID.DataType = ParameterDataType.SP_NVARCHAR;
                }

                    transactionData.Parameters.Add(param_SubmitterUserID);

                    // The submitted time uses the date format and flag handling at position 11.
                    TransactionParameter param_SubmittedDateTimeUTC = new TransactionParameter();
                    param_SubmittedDateTimeUTC.Type = ParameterType.Input;

                    if (p_TimeOffRequest.dtSubmittedDateTimeUTC.ToString() != string.Empty)
                    {
                        param_SubmittedDateTimeUTC.Value = p_TimeOffRequest.dtSubmittedDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }

                if (p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_ == true)
                {
                        param_SubmittedDateTimeUTC.DataType = ParameterDataType.SP_DATETIME;
                    }
                else
                {
                        param_SubmittedDateTimeUTC.DataType = ParameterDataType.SP_SMALLDATETIME;
                }

                    transactionData.Parameters.Add(param_SubmittedDateTimeUTC);

                    // The reviewer user ID follows the string pattern at position 12.
                    TransactionParameter param_ReviewerUserID = new TransactionParameter();
                    param_ReviewerUserID.Type = ParameterType.Input;

                    if (p_TimeOffRequest.strReviewerUserID != null)
                    {
                        param_ReviewerUserID.Value = p_TimeOffRequest.strReviewerUserID.ToString();
                    }

                if (p_TimeOffRequest.strReviewerUserID_NULL_ == true)
                {
                        param_ReviewerUserID.DataType = ParameterDataType.SP_NULL;
                    }
                else
                {
                        param_ReviewerUserID.DataType = ParameterDataType.SP_NVARCHAR;
                }

                    transactionData.Parameters.Add(param_ReviewerUserID);

                    // The reviewed time uses the date format and flag handling at position 13.
                    TransactionParameter param_ReviewedDateTimeUTC = new TransactionParameter();
                    param_ReviewedDateTimeUTC.Type = ParameterType.Input;

                    if (p_TimeOffRequest.dtReviewedDateTimeUTC.ToString() != string.Empty)
                    {
                        param_ReviewedDateTimeUTC.Value = p_TimeOffRequest.dtReviewedDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }

                if (p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_ == true)
                {
                        param_ReviewedDateTimeUTC.DataType = ParameterDataType.SP_DATETIME;
                    }
                else
                {
                        param_ReviewedDateTimeUTC.DataType = ParameterDataType.SP_SMALLDATETIME;
                }

                    transactionData.Parameters.Add(param_ReviewedDateTimeUTC);

                    // The modify time uses the date format and flag handling at position 14.
                    TransactionParameter param_ModifyDateTimeUTC = new TransactionParameter();
                    param_ModifyDateTimeUTC.Type = ParameterType.Input;

                    if (p_TimeOffRequest.dtModifyDateTimeUTC.ToString() != string.Empty)
                    {
                        param_ModifyDateTimeUTC.Value = p_TimeOffRequest.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }

                if (p_TimeOffRequest.dtModifyDateTimeUTC_NULL_ == true)
                {
                        param_ModifyDateTimeUTC.DataType = ParameterDataType.SP_DATETIME;
                    }
                else
                {
                        param_ModifyDateTimeUTC.DataType = ParameterDataType.SP_SMALLDATETIME;
                }

                    transactionData.Parameters.Add(param_ModifyDateTimeUTC);

                    // The modifier user ID follows the string pattern at position 15.
                    TransactionParameter param_ModifierUserID = new TransactionParameter();
                    param_ModifierUserID.Type = ParameterType.Input;

                    if (p_TimeOffRequest.strModifierUserID != null)
                    {
                        param_ModifierUserID.Value = p_TimeOffRequest.strModifierUserID.ToString();
                    }

                if (p_TimeOffRequest.strModifierUserID_NULL_ == true)
                {
                        param_ModifierUserID.DataType = ParameterDataType.SP_NULL;
                    }
                else
                {
                        param_ModifierUserID.DataType = ParameterDataType.SP_NVARCHAR;
                }

                    transactionData.Parameters.Add(param_ModifierUserID);

                    // The version is the seventeenth and last input, at position 16, and follows
                    // the integer pattern.
                    TransactionParameter param_Version = new TransactionParameter();
                    param_Version.Type = ParameterType.Input;
                    param_Version.Value = p_TimeOffRequest.nVersion.ToString();

                if (p_TimeOffRequest.nVersion_NULL_ == true)
                {
                        param_Version.DataType = ParameterDataType.SP_INT_NULL;
                    }
                else
                {
                        param_Version.DataType = ParameterDataType.SP_INT;
                }

                    transactionData.Parameters.Add(param_Version);

                    // ------------------- OUT PARAMETERS ------------------- 
                    TransactionParameter param_SuccessCode = new TransactionParameter();
                    // This is the only Output parameter. It is given no Value, and because it is
                    // added after all 17 inputs it sits at position 17.
                    param_SuccessCode.Type = ParameterType.Output;
                    param_SuccessCode.DataType = ParameterDataType.SP_INT;

                    transactionData.Parameters.Add(param_SuccessCode);


                    // ------------- Execution -------------- //

                    TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                    // Execute runs synchronously and takes the package by ref. The transactionData
                    // read below is whatever the call leaves there, including its ResultSet or
                    // WarningMessage.
                    if (TransactionClient.Execute(ref transactionData))
                    {
                        /* Populate any output parameters */
                        TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                        
                    // Row 17 of the first result table is read for the success code, matching the
                    // output parameter's position, so at least 18 rows are required. With fewer,
                    // the method takes the malformed-result branch.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 17)
                    {
                            // Column 2 is the null indicator, as in
                            // EndUpdateSchedulePreferencesEntry. On a flag of 1, p_nSuccessCode is
                            // left as the caller passed it, since this method never assigns a
                            // default.
                            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][2].ToString()) == 1)
                        {
                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[17][3] = NULL");
                        }
                            else if (transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0)
                        {
                                // For example, a null flag of 0 and a column 3 value of 0 write 0
                                // into the caller's variable, replacing whatever it held.
                                p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][3]);
                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[17][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                                // An empty column 3 only produces a log note, and the caller's
                                // p_nSuccessCode is left unchanged.
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[17][3])");
                        }
                    }
                    else
                    {
                            // With too few rows, the scope is reset, the problem is recorded in
                            // the log and LastError, and a data-format IceLibException is thrown
                            // without touching p_nSuccessCode.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                            TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                        
                        // The scope is reset after a successful read, so the provider and
                        // read-only values set above do not carry over to later transactions.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                        // Execute returned false, so the failure is reported the same way as the
                        // failed EndExecute path: scope reset, warning text stored in LastError,
                        // execution-error IceLibException thrown.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException exception = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                        throw exception;
                    }
                }
            }

        #endregion

        #endregion
    }

    #endregion
}
