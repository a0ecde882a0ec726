/*
 * Starts an asynchronous "spo_query_Agents" transaction. It fills in the provider and read-only
 * settings on TransactionClient's settings scope only where they still equal their defaults, then
 * adds one varchar input parameter. It traces the request and hands it to
 * TransactionClient.BeginExecute with the caller's callback and state.
 */
#region Using directives

using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;
// ReSharper disable RedundantUsingDirective
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.People;
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.PluginSocket;  // binds nothing in the tree
// ReSharper restore RedundantUsingDirective

#endregion
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        #region Method ProcedureName.BeginQueryAgents
        /// <summary>
        /// Used to start the transaction and add parameters for execution
        /// </summary>
        public IAsyncResult BeginQueryAgents(AsyncCallback callback, object state)
        {
            // The trace scope is disposed when this method returns, so it covers only starting the
            // transaction, not its completion.
            using (var traceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                var transactionData = new TransactionData();
                transactionData.ProcedureName = "QueryAgents";
                transactionData.TransactionName = "spo_query_Agents";
                // A provider already changed from the default is kept. The assignment writes to
                // TransactionClient's settings, not to transactionData.
                if(TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) 
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }        
                // Same rule as for the provider; Boolean.Parse("True") yields true.
                if(TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) 
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }        
                var transactionParameter = new TransactionParameter();
                transactionParameter.Type = ParameterType.Input;
                transactionParameter.DataType = ParameterDataType.Varchar;
                transactionData.Parameters.Add(transactionParameter);
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Returns the IAsyncResult from BeginExecute without waiting; callback and state
                // pass through unchanged.
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }
        #endregion
    }
}
