/*
 * Builds a description of the read-only "spo_query_RTAExceptions" transaction and starts it
 * asynchronously on the shared TransactionClient. Eleven input parameters are added in a fixed
 * order, then one Int4 output parameter. Before that, the client's transaction-scope settings get
 * a provider and read-only flag, but only where they still hold their defaults. Those settings
 * stay changed on the client after this call returns. The caller gets back the IAsyncResult from
 * BeginExecute, and completion is reported through the supplied callback and state.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    using System;
    using PELMEDEX.IceLib.Data.TransactionBuilder;
    using PELMEDEX.IceLib.People;

    /// <summary>
    /// Encapsulates expected client behavior of this service.
    /// </summary>
    public partial class OptimizerClientTrans
    {
//         public TransactionClient TransactionClient { get; set; }  // declared once, in OptimizerClientTrans.cs

        public IAsyncResult BeginQueryRTAExceptions(AsyncCallback callback, object state, string p_strSchedulingUnitName, string p_strShiftDefinitionName, string p_strWorkgroupName, string p_strUserName, long p_nExceptionType, DateTime p_dtStartDateTimeUTC, DateTime p_dtEndDateTimeUTC, string p_strBeforeActualActivityID, string p_strAfterActualActivityID, long p_nExcused, long p_nReviewed)
        {
            // The trace scope is disposed as soon as BeginExecute returns, so it covers building
            // and starting the transaction but not its completion.
            using (ScopeTrace scope = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData td = new TransactionData();

                td.ProcedureName = "QueryRTAExceptions";

                td.TransactionName = "spo_query_RTAExceptions";

                // The comparison with the default keeps any provider a caller already chose; only
                // an untouched setting is replaced.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                
                // bool.Parse("True") yields true, so an untouched ReadOnly setting becomes true,
                // while a value set by someone else is left alone.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }
                
                // No parameter gets a name, so its place in td.Parameters is the only thing tying
                // a value to its slot; adding, removing or reordering entries shifts every later
                // value.
                TransactionParameter parameter0 = new TransactionParameter();
                parameter0.Type = ParameterType.Input;
                // For a null string, Value is never assigned, because calling ToString on null
                // would throw; the parameter is still added, so the positions of the later
                // parameters do not move.
                if (p_strSchedulingUnitName != null)
                {
                    parameter0.Value = p_strSchedulingUnitName.ToString();
                }
                parameter0.DataType = ParameterDataType.VarChar;
                td.Parameters.Add(parameter0);
                
                TransactionParameter parameter1 = new TransactionParameter();
                parameter1.Type = ParameterType.Input;
                if (p_strShiftDefinitionName != null)
                {
                    parameter1.Value = p_strShiftDefinitionName.ToString();
                }
                parameter1.DataType = ParameterDataType.VarChar;
                td.Parameters.Add(parameter1);
                
                TransactionParameter parameter2 = new TransactionParameter();
                parameter2.Type = ParameterType.Input;
                if (p_strWorkgroupName != null)
                {
                    parameter2.Value = p_strWorkgroupName.ToString();
                }
                parameter2.DataType = ParameterDataType.VarChar;
                td.Parameters.Add(parameter2);
                
                TransactionParameter parameter3 = new TransactionParameter();
                parameter3.Type = ParameterType.Input;
                if (p_strUserName != null)
                {
                    parameter3.Value = p_strUserName.ToString();
                }
                parameter3.DataType = ParameterDataType.VarChar;
                td.Parameters.Add(parameter3);
                
                TransactionParameter parameter4 = new TransactionParameter();
                parameter4.Type = ParameterType.Input;
                // The long is sent as decimal text with the declared type Int4.
                parameter4.Value = p_nExceptionType.ToString();
                parameter4.DataType = ParameterDataType.Int4;
                td.Parameters.Add(parameter4);
                
                TransactionParameter parameter5 = new TransactionParameter();
                parameter5.Type = ParameterType.Input;
                // The backslashes make the hyphens, colons and dot literal, and InvariantInfo
                // fixes the digits and calendar. This yields a four-digit year, month and day,
                // then 24-hour time with milliseconds. The value is formatted exactly as passed,
                // with no conversion of its Kind, so the caller must already supply UTC.
                parameter5.Value = p_dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                parameter5.DataType = ParameterDataType.DateTime;
                td.Parameters.Add(parameter5);
                
                TransactionParameter parameter6 = new TransactionParameter();
                parameter6.Type = ParameterType.Input;
                // The end of the range uses the same invariant format as the start.
                parameter6.Value = p_dtEndDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                parameter6.DataType = ParameterDataType.DateTime;
                td.Parameters.Add(parameter6);
                
                TransactionParameter parameter7 = new TransactionParameter();
                parameter7.Type = ParameterType.Input;
                if (p_strBeforeActualActivityID != null)
                {
                    parameter7.Value = p_strBeforeActualActivityID.ToString();
                }
                parameter7.DataType = ParameterDataType.VarChar;
                td.Parameters.Add(parameter7);
                
                TransactionParameter parameter8 = new TransactionParameter();
                parameter8.Type = ParameterType.Input;
                if (p_strAfterActualActivityID != null)
                {
                    parameter8.Value = p_strAfterActualActivityID.ToString();
                }
                parameter8.DataType = ParameterDataType.VarChar;
                td.Parameters.Add(parameter8);
                
                TransactionParameter parameter9 = new TransactionParameter();
                parameter9.Type = ParameterType.Input;
                // p_nExcused and p_nReviewed are sent as decimal text with type Int4, like the
                // exception type.
                parameter9.Value = p_nExcused.ToString();
                parameter9.DataType = ParameterDataType.Int4;
                td.Parameters.Add(parameter9);
                
                TransactionParameter parameter10 = new TransactionParameter();
                parameter10.Type = ParameterType.Input;
                parameter10.Value = p_nReviewed.ToString();
                parameter10.DataType = ParameterDataType.Int4;
                td.Parameters.Add(parameter10);
                
                // The output parameter has no Value; only its direction and type are set before
                // execution.
                TransactionParameter parameter11 = new TransactionParameter();
                parameter11.Type = ParameterType.Output;
                parameter11.DataType = ParameterDataType.Int4;
                td.Parameters.Add(parameter11);
                
                // td.ToString() is evaluated before the trace call, so the text is built whether
                // or not verbose output is shown.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", td.TransactionName, td.ToString());
                
                // Execution continues after this method returns, and the callback receives the
                // same state object.
                return TransactionClient.BeginExecute(td, callback, state);
            }
        }
    }
}
