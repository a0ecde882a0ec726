/*
 * Sends two insert stored-procedure transactions through the shared TransactionClient: an
 * asynchronous begin/end pair for an agent record, and a blocking call for a schedule preference
 * record. Each builds a TransactionData whose ordered parameters are the record's fields rendered
 * as strings, each typed nullable or not by the matching _NULL_ flag, followed by one result
 * parameter for the success code. Provider and ReadOnly on the client's shared scope settings are
 * filled in only where they still hold defaults, and the End and blocking methods call Reset on
 * them on each outcome they handle. BeginInsertAgent's IAsyncResult must be handed to
 * EndInsertAgent.
 */
using PELMEDEX.IceLib.Data.TransactionBuilder;
// using PELMEDEX.Diagnostics;  // binds nothing in the tree
using PELMEDEX.IceLib;
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// This must be set before any call. Every method here dereferences it and mutates its
        /// shared TransactionSettingsTransactionScope.
        /// </summary>
//         public TransactionClient TransactionClient { get; set; }  // declared once, in OptimizerClientTrans.cs

        public IAsyncResult BeginInsertAgent(AsyncCallback callback, object state, CAgent p_Agent)
        {
            // The trace scope is disposed as soon as this method returns, so it brackets only the
            // building and dispatch of the request, not the server work that EndInsertAgent later
            // collects.
            using (ScopeTrace methodTimer = TraceTopics.OptimizerClientTrans.scope())
            {
                // The request is built fresh on each call. No parameter is given a name here, so
                // the order of the Add calls alone positions them, and EndInsertAgent depends on
                // the success code ending up as the nineteenth parameter.
                var transactionData = new TransactionData();
                transactionData.ProcedureName = "InsertAgent";
                transactionData.TransactionName = "spo_insert_Agent";

                // Only a setting still equal to its default is overridden, so a caller that set
                // Provider or ReadOnly on the shared scope beforehand keeps its own value. This
                // method does not reset the scope afterwards; EndInsertAgent repeats these checks
                // and then resets it.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    // Boolean.Parse("False") yields false, so a ReadOnly left at its default
                    // becomes writable for this insert.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
                }

                // String fields follow two independent checks: the null test only guards the
                // ToString call, while the _NULL_ flag alone picks NVarChar_Null or NVarChar. A
                // null string with the flag unset is therefore typed NVarChar with no Value
                // assigned.
                var parameterstrAgentID = new TransactionParameter();
                parameterstrAgentID.Type = ParameterType.Value;
                if (p_Agent.strAgentID != null)
                {
                    parameterstrAgentID.Value = p_Agent.strAgentID.ToString();
                }
                if (p_Agent.strAgentID_NULL_)
                {
                    parameterstrAgentID.DataType = ParameterDataType.NVarChar_Null;
                }
                else
                {
                    parameterstrAgentID.DataType = ParameterDataType.NVarChar;
                }
                transactionData.Parameters.Add(parameterstrAgentID);
                // Same string pattern as the agent ID; this is the second value parameter, at
                // zero-based position 1.
                var parameterstrUserName = new TransactionParameter();
                parameterstrUserName.Type = ParameterType.Value;
                if (p_Agent.strUserName != null)
                {
                    parameterstrUserName.Value = p_Agent.strUserName.ToString();
                }
                if (p_Agent.strUserName_NULL_)
                {
                    parameterstrUserName.DataType = ParameterDataType.NVarChar_Null;
                }
                else
                {
                    parameterstrUserName.DataType = ParameterDataType.NVarChar;
                }
                transactionData.Parameters.Add(parameterstrUserName);
                var parameterstrShiftDefinitionID = new TransactionParameter();
                parameterstrShiftDefinitionID.Type = ParameterType.Value;
                if (p_Agent.strShiftDefinitionID != null)
                {
                    parameterstrShiftDefinitionID.Value = p_Agent.strShiftDefinitionID.ToString();
                }
                if (p_Agent.strShiftDefinitionID_NULL_)
                {
                    parameterstrShiftDefinitionID.DataType = ParameterDataType.NVarChar_Null;
                }
                else
                {
                    parameterstrShiftDefinitionID.DataType = ParameterDataType.NVarChar;
                }
                transactionData.Parameters.Add(parameterstrShiftDefinitionID);
                // Value-type fields always get a Value from ToString, so a bool is sent as "True"
                // or "False" and a number as its digits, even when the _NULL_ flag is set. Only
                // the Bit_Null or BigInt_Null type marks the parameter as NULL.
                var parameterbHasConfiguration = new TransactionParameter();
                parameterbHasConfiguration.Type = ParameterType.Value;
                parameterbHasConfiguration.Value = p_Agent.bHasConfiguration.ToString();
                if (p_Agent.bHasConfiguration_NULL_)
                {
                    parameterbHasConfiguration.DataType = ParameterDataType.Bit_Null;
                }
                else
                {
                    parameterbHasConfiguration.DataType = ParameterDataType.Bit;
                }
                transactionData.Parameters.Add(parameterbHasConfiguration);
                var parameterbUseMinimumPaidTime = new TransactionParameter();
                parameterbUseMinimumPaidTime.Type = ParameterType.Value;
                parameterbUseMinimumPaidTime.Value = p_Agent.bUseMinimumPaidTime.ToString();
                if (p_Agent.bUseMinimumPaidTime_NULL_)
                {
                    parameterbUseMinimumPaidTime.DataType = ParameterDataType.Bit_Null;
                }
                else
                {
                    parameterbUseMinimumPaidTime.DataType = ParameterDataType.Bit;
                }
                transactionData.Parameters.Add(parameterbUseMinimumPaidTime);
                var parameternMinimumPaidTime = new TransactionParameter();
                parameternMinimumPaidTime.Type = ParameterType.Value;
                parameternMinimumPaidTime.Value = p_Agent.nMinimumPaidTime.ToString();
                if (p_Agent.nMinimumPaidTime_NULL_)
                {
                    parameternMinimumPaidTime.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternMinimumPaidTime.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternMinimumPaidTime);
                // Each limit is sent as a Bit switch followed by its BigInt amount. The two are
                // typed nullable independently, so either one may be NULL while the other is not.
                var parameterbUseDesiredMaximumPaidTime = new TransactionParameter();
                parameterbUseDesiredMaximumPaidTime.Type = ParameterType.Value;
                parameterbUseDesiredMaximumPaidTime.Value = p_Agent.bUseDesiredMaximumPaidTime.ToString();
                if (p_Agent.bUseDesiredMaximumPaidTime_NULL_)
                {
                    parameterbUseDesiredMaximumPaidTime.DataType = ParameterDataType.Bit_Null;
                }
                else
                {
                    parameterbUseDesiredMaximumPaidTime.DataType = ParameterDataType.Bit;
                }
                transactionData.Parameters.Add(parameterbUseDesiredMaximumPaidTime);
                var parameternDesiredMaximumPaidTime = new TransactionParameter();
                parameternDesiredMaximumPaidTime.Type = ParameterType.Value;
                parameternDesiredMaximumPaidTime.Value = p_Agent.nDesiredMaximumPaidTime.ToString();
                if (p_Agent.nDesiredMaximumPaidTime_NULL_)
                {
                    parameternDesiredMaximumPaidTime.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternDesiredMaximumPaidTime.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternDesiredMaximumPaidTime);
                var parameterbUseMaximumPaidTime = new TransactionParameter();
                parameterbUseMaximumPaidTime.Type = ParameterType.Value;
                parameterbUseMaximumPaidTime.Value = p_Agent.bUseMaximumPaidTime.ToString();
                if (p_Agent.bUseMaximumPaidTime_NULL_)
                {
                    parameterbUseMaximumPaidTime.DataType = ParameterDataType.Bit_Null;
                }
                else
                {
                    parameterbUseMaximumPaidTime.DataType = ParameterDataType.Bit;
                }
                transactionData.Parameters.Add(parameterbUseMaximumPaidTime);
                var parameternMaximumPaidTime = new TransactionParameter();
                parameternMaximumPaidTime.Type = ParameterType.Value;
                parameternMaximumPaidTime.Value = p_Agent.nMaximumPaidTime.ToString();
                if (p_Agent.nMaximumPaidTime_NULL_)
                {
                    parameternMaximumPaidTime.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternMaximumPaidTime.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternMaximumPaidTime);
                var parameterbUseMinimumInterShiftTime = new TransactionParameter();
                parameterbUseMinimumInterShiftTime.Type = ParameterType.Value;
                parameterbUseMinimumInterShiftTime.Value = p_Agent.bUseMinimumInterShiftTime.ToString();
                if (p_Agent.bUseMinimumInterShiftTime_NULL_)
                {
                    parameterbUseMinimumInterShiftTime.DataType = ParameterDataType.Bit_Null;
                }
                else
                {
                    parameterbUseMinimumInterShiftTime.DataType = ParameterDataType.Bit;
                }
                transactionData.Parameters.Add(parameterbUseMinimumInterShiftTime);
                var parameternMinimumInterShiftTime = new TransactionParameter();
                parameternMinimumInterShiftTime.Type = ParameterType.Value;
                parameternMinimumInterShiftTime.Value = p_Agent.nMinimumInterShiftTime.ToString();
                if (p_Agent.nMinimumInterShiftTime_NULL_)
                {
                    parameternMinimumInterShiftTime.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternMinimumInterShiftTime.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternMinimumInterShiftTime);
                // The last switch-and-amount pair; together with the three before it, these fields
                // fill positions 4 through 13.
                var parameterbUseMaximumDays = new TransactionParameter();
                parameterbUseMaximumDays.Type = ParameterType.Value;
                parameterbUseMaximumDays.Value = p_Agent.bUseMaximumDays.ToString();
                if (p_Agent.bUseMaximumDays_NULL_)
                {
                    parameterbUseMaximumDays.DataType = ParameterDataType.Bit_Null;
                }
                else
                {
                    parameterbUseMaximumDays.DataType = ParameterDataType.Bit;
                }
                transactionData.Parameters.Add(parameterbUseMaximumDays);
                var parameternMaximumDays = new TransactionParameter();
                parameternMaximumDays.Type = ParameterType.Value;
                parameternMaximumDays.Value = p_Agent.nMaximumDays.ToString();
                if (p_Agent.nMaximumDays_NULL_)
                {
                    parameternMaximumDays.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternMaximumDays.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternMaximumDays);
                // The site ID is a plain BigInt value parameter with no paired switch, at
                // zero-based position 14.
                var parameternSiteID = new TransactionParameter();
                parameternSiteID.Type = ParameterType.Value;
                parameternSiteID.Value = p_Agent.nSiteID.ToString();
                if (p_Agent.nSiteID_NULL_)
                {
                    parameternSiteID.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternSiteID.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternSiteID);
                var parameterdtModifyDateTimeUTC = new TransactionParameter();
                parameterdtModifyDateTimeUTC.Type = ParameterType.Value;
                // Escaped separators keep '-', ':' and '.' literal, and InvariantInfo fixes the
                // digits and calendar, so the string is identical on every client culture. It has
                // a four-digit year, two-digit month and day, 24-hour time and three-digit
                // milliseconds. The DateTime's Kind is not converted here, so the value is sent as
                // held.
                parameterdtModifyDateTimeUTC.Value = p_Agent.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                if (p_Agent.dtModifyDateTimeUTC_NULL_)
                {
                    parameterdtModifyDateTimeUTC.DataType = ParameterDataType.DateTime_Null;
                }
                else
                {
                    parameterdtModifyDateTimeUTC.DataType = ParameterDataType.DateTime;
                }
                transactionData.Parameters.Add(parameterdtModifyDateTimeUTC);
                // Same string pattern as the other IDs; this is position 16, just before the
                // version.
                var parameterstrModifierUserID = new TransactionParameter();
                parameterstrModifierUserID.Type = ParameterType.Value;
                if (p_Agent.strModifierUserID != null)
                {
                    parameterstrModifierUserID.Value = p_Agent.strModifierUserID.ToString();
                }
                if (p_Agent.strModifierUserID_NULL_)
                {
                    parameterstrModifierUserID.DataType = ParameterDataType.NVarChar_Null;
                }
                else
                {
                    parameterstrModifierUserID.DataType = ParameterDataType.NVarChar;
                }
                transactionData.Parameters.Add(parameterstrModifierUserID);
                // The version is the last of the 18 value parameters, at zero-based position 17.
                var parameternVersion = new TransactionParameter();
                parameternVersion.Type = ParameterType.Value;
                parameternVersion.Value = p_Agent.nVersion.ToString();
                if (p_Agent.nVersion_NULL_)
                {
                    parameternVersion.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternVersion.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternVersion);
                // Added after the 18 value parameters, so it sits at zero-based position 18.
                // EndInsertAgent reads the success code from row 18 of the first result table, so
                // adding or removing a parameter above would require shifting that index.
                var parameter_nSuccessCode = new TransactionParameter();
                parameter_nSuccessCode.Type = ParameterType.Result;
                parameter_nSuccessCode.DataType = ParameterDataType.BigInt;
                transactionData.Parameters.Add(parameter_nSuccessCode);

                // Logs the full request and then hands it to BeginExecute. The IAsyncResult
                // returned from there is what EndInsertAgent needs, and callback and state are
                // passed through as given.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

                //Begin the server transaction
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }

        /// <summary>
        /// Completes the call started by BeginInsertAgent and yields the success code, or 0 when
        /// the server returns NULL or no value. It throws IceLibException when execution fails or
        /// when the first result table has 18 rows or fewer, setting LastError first in both cases.
        /// </summary>
        public void EndInsertAgent(IAsyncResult result, out long p_nSuccessCode)
        {
            using (ScopeTrace methodTimer = TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData;
                // EndExecute hands back the completed TransactionData through the out parameter.
                // The result table and the warning message below are read from that object.
                var execResult = TransactionClient.EndExecute(result, out transactionData);

                // On failure, the out code is set to 0 and the shared scope is reset before the
                // throw. This way the next transaction on this client starts from default settings
                // rather than from this call's provider and ReadOnly values.
                if (!execResult)
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    p_nSuccessCode = 0;
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    // The exception carries the client's generic execution error string, while the
                    // server's WarningMessage is kept in LastError for callers that catch it.
                    var transException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw transException;
                }

                // Starting value for the success path: it stays 0 unless row 18 holds a non-NULL,
                // non-empty value.
                p_nSuccessCode = 0;
                // Repeats the defaults check made in BeginInsertAgent before the scope is reset at
                // the end of this method.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
                }
            
                TraceTopics.OptimizerClientTrans.note("Output parameters: ");

                // Count > 18 guarantees that row 18 exists. In that row, column 2 is a flag read
                // as a number, where 1 is treated as NULL, and column 3 holds the value.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 18)
                {
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][2].ToString()) == 1)
                    {
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[18][3] = NULL");
                    }
                    else if (transactionData.ResultSet.Tables[0].Rows[18][3].ToString().Length > 0)
                    {
                        // Reached only when column 3 renders non-empty; for example, a cell
                        // holding 1 gives p_nSuccessCode 1. A DBNull cell renders as an empty
                        // string and falls through to the no-value branch instead.
                        p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][3]);
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[18][3] = {}", p_nSuccessCode);
                    }
                    else
                    {
                        // No value came back, so p_nSuccessCode keeps the 0 set above and only a
                        // note is traced.
                        TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[18][3])");
                    }
                }
                else
                {
                    // For a format error, the scope is reset and LastError is filled before
                    // throwing, just as on the execution-failure path, and p_nSuccessCode remains
                    // 0.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");

                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                    TransactionClient.LastError = "Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Successful completion also resets the shared scope, so Provider and ReadOnly
                // return to their defaults for the next transaction on this client.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }

        /// <summary>
        /// Blocking counterpart of the agent pair, for a schedule preference. Unlike
        /// EndInsertAgent, p_nSuccessCode is ref and is not preset, so when the server returns NULL
        /// or no value the caller's own value is left unchanged.
        /// </summary>
        public void InsertSchedulePreference(CSchedulePreference p_SchedulePreference, ref long p_nSuccessCode)
        {
            using (ScopeTrace methodTimer = TraceTopics.OptimizerClientTrans.scope())
            {
                // Built fresh on each call. Nine value parameters are added in order, and the
                // success code is read from row 9 of the result table, which matches the
                // zero-based position of the result parameter added last.
                var transactionData = new TransactionData();
                transactionData.ProcedureName = "InsertSchedulePreference";
                transactionData.TransactionName = "spo_ins_SchedulePreference";

                // The same defaults-only override as in BeginInsertAgent: a Provider or ReadOnly
                // already set by the caller on the shared scope is kept.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
                }

                // String fields use the same two independent checks as the agent fields: null
                // guards ToString, and the _NULL_ flag alone decides the NVarChar type.
                var parameterstrSchedulePreferenceID = new TransactionParameter();
                parameterstrSchedulePreferenceID.Type = ParameterType.Value;
                if (p_SchedulePreference.strSchedulePreferenceID != null)
                {
                    parameterstrSchedulePreferenceID.Value = p_SchedulePreference.strSchedulePreferenceID.ToString();
                }
                if (p_SchedulePreference.strSchedulePreferenceID_NULL_)
                {
                    parameterstrSchedulePreferenceID.DataType = ParameterDataType.NVarChar_Null;
                }
                else
                {
                    parameterstrSchedulePreferenceID.DataType = ParameterDataType.NVarChar;
                }
                transactionData.Parameters.Add(parameterstrSchedulePreferenceID);
                var parameterstrSchedulePreferencesEntryID = new TransactionParameter();
                parameterstrSchedulePreferencesEntryID.Type = ParameterType.Value;
                if (p_SchedulePreference.strSchedulePreferencesEntryID != null)
                {
                    parameterstrSchedulePreferencesEntryID.Value = p_SchedulePreference.strSchedulePreferencesEntryID.ToString();
                }
                if (p_SchedulePreference.strSchedulePreferencesEntryID_NULL_)
                {
                    parameterstrSchedulePreferencesEntryID.DataType = ParameterDataType.NVarChar_Null;
                }
                else
                {
                    parameterstrSchedulePreferencesEntryID.DataType = ParameterDataType.NVarChar;
                }
                transactionData.Parameters.Add(parameterstrSchedulePreferencesEntryID);
                var parameterdtStartDateTimeUTC = new TransactionParameter();
                parameterdtStartDateTimeUTC.Type = ParameterType.Value;
                // Uses the same invariant, escaped format as the agent timestamps, so the start
                // time is rendered identically on every client culture.
                parameterdtStartDateTimeUTC.Value = p_SchedulePreference.dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                if (p_SchedulePreference.dtStartDateTimeUTC_NULL_)
                {
                    parameterdtStartDateTimeUTC.DataType = ParameterDataType.DateTime_Null;
                }
                else
                {
                    parameterdtStartDateTimeUTC.DataType = ParameterDataType.DateTime;
                }
                transactionData.Parameters.Add(parameterdtStartDateTimeUTC);
                var parameternLength = new TransactionParameter();
                parameternLength.Type = ParameterType.Value;
                // nLength and nRating follow the value-type rule: Value is always set from
                // ToString, and NULL is carried only by the BigInt_Null type.
                parameternLength.Value = p_SchedulePreference.nLength.ToString();
                if (p_SchedulePreference.nLength_NULL_)
                {
                    parameternLength.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternLength.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternLength);
                var parameterstrActivityTypeID = new TransactionParameter();
                parameterstrActivityTypeID.Type = ParameterType.Value;
                if (p_SchedulePreference.strActivityTypeID != null)
                {
                    parameterstrActivityTypeID.Value = p_SchedulePreference.strActivityTypeID.ToString();
                }
                if (p_SchedulePreference.strActivityTypeID_NULL_)
                {
                    parameterstrActivityTypeID.DataType = ParameterDataType.NVarChar_Null;
                }
                else
                {
                    parameterstrActivityTypeID.DataType = ParameterDataType.NVarChar;
                }
                transactionData.Parameters.Add(parameterstrActivityTypeID);
                var parameternRating = new TransactionParameter();
                parameternRating.Type = ParameterType.Value;
                parameternRating.Value = p_SchedulePreference.nRating.ToString();
                if (p_SchedulePreference.nRating_NULL_)
                {
                    parameternRating.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternRating.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternRating);
                // The modify timestamp, modifier ID and version fill positions 6 to 8, in the same
                // order and format as the tail of the agent request.
                var parameterdtModifyDateTimeUTC = new TransactionParameter();
                parameterdtModifyDateTimeUTC.Type = ParameterType.Value;
                parameterdtModifyDateTimeUTC.Value = p_SchedulePreference.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                if (p_SchedulePreference.dtModifyDateTimeUTC_NULL_)
                {
                    parameterdtModifyDateTimeUTC.DataType = ParameterDataType.DateTime_Null;
                }
                else
                {
                    parameterdtModifyDateTimeUTC.DataType = ParameterDataType.DateTime;
                }
                transactionData.Parameters.Add(parameterdtModifyDateTimeUTC);
                var parameterstrModifierUserID = new TransactionParameter();
                parameterstrModifierUserID.Type = ParameterType.Value;
                if (p_SchedulePreference.strModifierUserID != null)
                {
                    parameterstrModifierUserID.Value = p_SchedulePreference.strModifierUserID.ToString();
                }
                if (p_SchedulePreference.strModifierUserID_NULL_)
                {
                    parameterstrModifierUserID.DataType = ParameterDataType.NVarChar_Null;
                }
                else
                {
                    parameterstrModifierUserID.DataType = ParameterDataType.NVarChar;
                }
                transactionData.Parameters.Add(parameterstrModifierUserID);
                var parameternVersion = new TransactionParameter();
                parameternVersion.Type = ParameterType.Value;
                parameternVersion.Value = p_SchedulePreference.nVersion.ToString();
                if (p_SchedulePreference.nVersion_NULL_)
                {
                    parameternVersion.DataType = ParameterDataType.BigInt_Null;
                }
                else
                {
                    parameternVersion.DataType = ParameterDataType.BigInt;
                }
                transactionData.Parameters.Add(parameternVersion);
                // The tenth parameter, at zero-based position 9, which is the row index read back
                // below.
                var parameter_nSuccessCode = new TransactionParameter();
                parameter_nSuccessCode.Type = ParameterType.Result;
                parameter_nSuccessCode.DataType = ParameterDataType.BigInt;
                transactionData.Parameters.Add(parameter_nSuccessCode);

                // Logs the full request before the blocking call, so the trace shows what was sent
                // even if Execute fails.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Execute blocks until the server responds. Because transactionData is passed by
                // ref, it may be replaced, so the result set and WarningMessage are read from
                // whatever object it leaves in the variable.
                if (TransactionClient.Execute(ref transactionData))
                {
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // Count > 9 guarantees that row 9 exists. A column 2 value of 1 is traced as
                    // NULL and leaves p_nSuccessCode as the caller passed it in.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 9)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1)
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
                        {
                            // Set only when column 3 is non-empty; Convert.ToInt64 parses the
                            // cell, so for example a stored 0 yields 0.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[9][3])");
                        }
                    }
                    else
                    {
                        // For a format error, the shared scope is reset and LastError is filled
                        // before the IceLibException is thrown; p_nSuccessCode keeps the caller's
                        // value.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");

                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // The success path resets the shared scope and returns early, so the failure
                    // handling below runs only when Execute returns false.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    return;
                }
                
                // Execute returned false: the scope is reset first so later transactions start
                // from default settings, then the server's WarningMessage is surfaced through
                // LastError and the generic execution error is thrown.
                TransactionClient.TransactionSettingsTransactionScope.Reset();

                var transException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                TransactionClient.LastError = transactionData.WarningMessage;
                throw transException;
            }
        }

    }
}
