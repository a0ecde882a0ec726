/*
 * Starts an asynchronous, read-only stored-procedure transaction that queries shift definitions
 * for one scheduling unit. It builds a TransactionData with a Guid input and an Int32 return-value
 * slot, sets the provider and read-only flag only where they still hold defaults, traces the
 * request and passes it to TransactionClient.BeginExecute, whose IAsyncResult the caller completes
 * later.
 */
using System;

using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        public IAsyncResult BeginQueryShiftDefinitions(AsyncCallback callback, object state, 
            string p_strSchedulingUnitID)
        {
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "QueryShiftDefinitions";
                transactionData.TransactionName = "spo_query_ShiftDefinitions";

                // The provider is replaced only while it equals the default, so a value already
                // set on the shared scope is kept.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }

                TransactionParameter transactionParameter_2 = new TransactionParameter();
                transactionParameter_2.Type = ParameterType.Input;
                // A null ID leaves Value unset, but the parameter is still added, so the return
                // value stays second.
                if (p_strSchedulingUnitID != null)
                {
                    transactionParameter_2.Value = p_strSchedulingUnitID.ToString();
                }
                transactionParameter_2.DataType = ParameterDataType.Guid;
                transactionData.Parameters.Add(transactionParameter_2);

                TransactionParameter transactionParameter_3 = new TransactionParameter();
                transactionParameter_3.Type = ParameterType.ReturnValue;
                transactionParameter_3.DataType = ParameterDataType.Int32;
                transactionData.Parameters.Add(transactionParameter_3);

                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data:"
                    + " \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // The trace scope is disposed as this returns, before the transaction finishes.
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }
    }
}
