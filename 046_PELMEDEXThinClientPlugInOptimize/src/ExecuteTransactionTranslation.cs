/*
 * Builds a description of a call to the "spo_qry_TOReqsForDateRange_Ag" procedure and starts
 * running it asynchronously. The parameters are an agent ID, a start and stop date, a request type
 * and a request state, plus an integer return slot. Provider and read-only settings are filled in
 * only where they still hold their defaults. The transaction is logged, then handed to
 * TransactionClient.BeginExecute, whose IAsyncResult goes back to the caller.
 */
#region Namespaces

using PELMEDEX.IceLib.Data.TransactionBuilder;
// using PELMEDEX.ThinClient.Common.Diagnostics;  // binds nothing in the tree
using System;
using System.Globalization;
#endregion Namespaces

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        public IAsyncResult BeginQueryTimeOffRequestsForDateRangeForAgent(AsyncCallback callback, object state, string p_strAgentID, DateTime p_dtStartDateUTC, DateTime p_dtStopDateUTC, long p_nRequestType, long p_nRequestState)
        {
            IAsyncResult result;
            // The trace scope covers building, logging and starting the call, and is disposed
            // before the result is returned.
            using (OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transaction = new TransactionData {
                    ProcedureName = "QueryTimeOffRequestsForDateRangeForAgent",
                    TransactionName = "spo_qry_TOReqsForDateRange_Ag"
                };
                // Only a setting still equal to its default is overwritten, so a provider the
                // caller has already chosen is kept.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    // bool.Parse("True") yields true, marking the transaction read-only unless a
                    // read-only value was set earlier.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }
                TransactionParameter item = new TransactionParameter {
                    Type = ParameterType.Input,
                    DataType = ParameterDataType.AnsiVarchar
                };
                // A null agent ID leaves Value unset, but the parameter is still added, so the
                // parameters after it keep their positions.
                if (p_strAgentID != null)
                {
                    item.Value = p_strAgentID.ToString();
                }
                transaction.Parameters.Add(item);
                // The invariant culture and escaped separators keep the text the same under any
                // culture. The DateTime is formatted as given, with no UTC conversion.
                TransactionParameter parameter2 = new TransactionParameter {
                    Type = ParameterType.Input,
                    Value = p_dtStartDateUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff", DateTimeFormatInfo.InvariantInfo),
                    DataType = ParameterDataType.DateTime
                };
                transaction.Parameters.Add(parameter2);
                TransactionParameter parameter = new TransactionParameter {
                    Type = ParameterType.Input,
                    Value = p_dtStopDateUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff", DateTimeFormatInfo.InvariantInfo),
                    DataType = ParameterDataType.DateTime
                };
                transaction.Parameters.Add(parameter);
                TransactionParameter parameter3 = new TransactionParameter {
                    Type = ParameterType.Input,
                    Value = p_nRequestType.ToString(),
                    DataType = ParameterDataType.Integer
                };
                transaction.Parameters.Add(parameter3);
                TransactionParameter parameter4 = new TransactionParameter {
                    Type = ParameterType.Input,
                    Value = p_nRequestState.ToString(),
                    DataType = ParameterDataType.Integer
                };
                transaction.Parameters.Add(parameter4);
                // This parameter carries no value here and only reserves a slot for the
                // procedure's integer return code.
                TransactionParameter returnParameter = new TransactionParameter {
                    Type = ParameterType.Return,
                    DataType = ParameterDataType.Integer
                };
                transaction.Parameters.Add(returnParameter);
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", new object[] { transaction.TransactionName, transaction.ToString() });
                // The call is started inside the trace scope, and its handle is kept so it can be
                // returned after the scope closes.
                result = TransactionClient.BeginExecute(transaction, callback, state);
            }
            return result;
        }
    }
}
