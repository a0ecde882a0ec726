/*
 * Builds the description of a read-only stored-procedure transaction with two string inputs and
 * one integer output, then starts it through the client's asynchronous execute and returns the
 * pending result. Provider and read-only settings are filled in only where the client's scope
 * settings still hold the library defaults. TransactionClient must be non-null before this is
 * called, since every step reads it.
 */
#pragma warning disable 1591
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    using System;
    using System.Xml.Schema;
    using PELMEDEX.IceLib;
    using PELMEDEX.IceLib.Connection;
    // using PELMEDEX.IceLib.Core;  // binds nothing in the tree
    using PELMEDEX.IceLib.Data.TransactionBuilder;
    
	
	public partial class OptimizerClientTrans
	{
		
// 		private PELMEDEX.IceLib.Data.TransactionBuilder.TransactionClient _TransactionClient;  // declared once, in OptimizerClientTrans.cs
// 		
//         /// <summary>Gets or sets the TransactionClient.</summary>
//         public PELMEDEX.IceLib.Data.TransactionBuilder.TransactionClient TransactionClient {
//         get {
//             return this._TransactionClient;
//             }
//         set {
//             this._TransactionClient = value;
//             }
//         }  // end of the property above
/// <summary>
/// Starts the stored-procedure call and returns the pending result at once; the callback gets it,
/// and the integer return code comes back as the third parameter.
/// </summary>
public IAsyncResult BeginQueryDailyConstraints(System.AsyncCallback callback, object state, string p_strAgentID, string p_strShiftDefinitionID)
{
    // The trace scope closes as soon as BeginExecute returns, not when the transaction completes.
    using (ScopeTrace trace = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
    {
        TransactionData transactionData = new TransactionData();
        transactionData.ProcedureName = "QueryDailyConstraints";
        transactionData.TransactionName = @"spo_query_DailyConstraints";
        // Only a provider still equal to the default is replaced, so one set earlier by a caller
        // is kept; the change lands on the client's scope settings, not on this transaction's
        // data, so it carries past this call.
        if (this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
        {
            this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
        }
        if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
        {
        // Parsing "True" yields true, marking the scope read-only unless a caller already changed
        // this flag.
        this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
        }
TransactionParameter transactionParameter_p_strAgentID = new TransactionParameter();
transactionParameter_p_strAgentID.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputParameter;
// A null argument leaves Value unset rather than calling ToString on null; the parameter is still
// added.
if (p_strAgentID != null)
{
        transactionParameter_p_strAgentID.Value = p_strAgentID.ToString();
}
transactionParameter_p_strAgentID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
transactionData.Parameters.Add(transactionParameter_p_strAgentID);
TransactionParameter transactionParameter_p_strShiftDefinitionID = new TransactionParameter();
transactionParameter_p_strShiftDefinitionID.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputParameter;
if (p_strShiftDefinitionID != null)
{
        transactionParameter_p_strShiftDefinitionID.Value = p_strShiftDefinitionID.ToString();
}
transactionParameter_p_strShiftDefinitionID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
transactionData.Parameters.Add(transactionParameter_p_strShiftDefinitionID);
// Added last, after both inputs; it carries no value here and is filled when the call completes.
TransactionParameter transactionParameter_p_intRetVal = new TransactionParameter();
transactionParameter_p_intRetVal.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.OutputParameter;
transactionParameter_p_intRetVal.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer;
transactionData.Parameters.Add(transactionParameter_p_intRetVal);
            // The log names the transaction, not the procedure, followed by the data's own text
            // form.
            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", new object[]{transactionData.TransactionName, transactionData.ToString()});
// Callback and state pass through unchanged to the client.
return this.TransactionClient.BeginExecute(transactionData, callback, state);
}
}
}
}
#pragma warning restore 1591
