/*
 * Starts an asynchronous, read-only lookup of one agent by name and returns as soon as the request
 * is sent. It builds a TransactionData for the "spo_query_Agent_Name" transaction with one input
 * parameter holding the name, followed by nineteen output parameters. The data type of each output
 * is chosen from a flag on a freshly built CAgent. The finished request goes to
 * TransactionClient.BeginExecute, and the caller's callback and state are passed through to it
 * unchanged.
 */
using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// The returned IAsyncResult comes straight from BeginExecute, so the transaction may still
        /// be running when this method returns.
        /// </summary>
        public IAsyncResult BeginQueryAgentByName(AsyncCallback callback, Object state,string p_strAgentName)
        {
            // No values from pobjAgent are sent; this new instance is only read for its *_NULL_
            // flags, so the output types depend on whatever those flags hold after construction.
            CAgent pobjAgent = new CAgent();

            // The return sits inside the using block, so the trace scope is disposed once
            // BeginExecute hands back its result, not when the transaction finishes.
            using (var traceScope = TraceTopics.OptimizerClientTrans.scope())
            {
                // Setup the Transaction Data (see Transaction Builder Help file for information about the TransactionData Object)
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "QueryAgentByName";
                transactionData.TransactionName = "spo_query_Agent_Name";
                // The provider is overwritten only while it still equals the default, so a
                // provider set earlier on this shared scope is kept. The change stays on
                // TransactionClient for later calls.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                // bool.Parse("True") gives true. As with the provider, read-only is set only if
                // the setting still holds its default value.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");

                // No parameter is given a name, so its position in the Parameters list is the only
                // thing that tells it apart. Keep the order of the Add calls as it is.
                TransactionParameter Param0 = new TransactionParameter();
                Param0.Type = ParameterType.Input;
                // A null name leaves Value as TransactionParameter's default rather than throwing.
                // The parameter is still added, so the list keeps its length of twenty.
                if (p_strAgentName != null)  Param0.Value = p_strAgentName.ToString();
                Param0.DataType = ParameterDataType.NVarChar;
                transactionData.Parameters.Add(Param0);

                TransactionParameter Param1 = new TransactionParameter();
                Param1.Type = ParameterType.Output;
                // Each output below follows this pattern: when the matching CAgent flag is true, a
                // wider type is used. Here a true strAgentID_NULL_ gives Variant, otherwise
                // NVarChar.
                if (pobjAgent.strAgentID_NULL_) Param1.DataType = ParameterDataType.Variant;
                else Param1.DataType = ParameterDataType.NVarChar;
                transactionData.Parameters.Add(Param1);

                TransactionParameter Param2 = new TransactionParameter();
                Param2.Type = ParameterType.Output;
                if (pobjAgent.strUserName_NULL_) Param2.DataType = ParameterDataType.Variant;
                else Param2.DataType = ParameterDataType.NVarChar;
                transactionData.Parameters.Add(Param2);

                TransactionParameter Param3 = new TransactionParameter();
                Param3.Type = ParameterType.Output;
                if (pobjAgent.strShiftDefinitionID_NULL_) Param3.DataType = ParameterDataType.Variant;
                else Param3.DataType = ParameterDataType.NVarChar;
                transactionData.Parameters.Add(Param3);

                TransactionParameter Param4 = new TransactionParameter();
                Param4.Type = ParameterType.Output;
                // For boolean fields, a true flag gives Boolean and a false one gives Bit.
                if (pobjAgent.bHasConfiguration_NULL_) Param4.DataType = ParameterDataType.Boolean;
                else Param4.DataType = ParameterDataType.Bit;
                transactionData.Parameters.Add(Param4);

                TransactionParameter Param5 = new TransactionParameter();
                Param5.Type = ParameterType.Output;
                if (pobjAgent.bUseMinimumPaidTime_NULL_) Param5.DataType = ParameterDataType.Boolean;
                else Param5.DataType = ParameterDataType.Bit;
                transactionData.Parameters.Add(Param5);

                TransactionParameter Param6 = new TransactionParameter();
                Param6.Type = ParameterType.Output;
                // For numeric fields, a true flag gives Integer and a false one gives Numeric.
                if (pobjAgent.nMinimumPaidTime_NULL_) Param6.DataType = ParameterDataType.Integer;
                else Param6.DataType = ParameterDataType.Numeric;
                transactionData.Parameters.Add(Param6);

                TransactionParameter Param7 = new TransactionParameter();
                Param7.Type = ParameterType.Output;
                if (pobjAgent.bUseDesiredMaximumPaidTime_NULL_) Param7.DataType = ParameterDataType.Boolean;
                else Param7.DataType = ParameterDataType.Bit;
                transactionData.Parameters.Add(Param7);

                TransactionParameter Param8 = new TransactionParameter();
                Param8.Type = ParameterType.Output;
                if (pobjAgent.nDesiredMaximumPaidTime_NULL_) Param8.DataType = ParameterDataType.Integer;
                else Param8.DataType = ParameterDataType.Numeric;
                transactionData.Parameters.Add(Param8);

                TransactionParameter Param9 = new TransactionParameter();
                Param9.Type = ParameterType.Output;
                if (pobjAgent.bUseMaximumPaidTime_NULL_) Param9.DataType = ParameterDataType.Boolean;
                else Param9.DataType = ParameterDataType.Bit;
                transactionData.Parameters.Add(Param9);

                TransactionParameter Param10 = new TransactionParameter();
                Param10.Type = ParameterType.Output;
                if (pobjAgent.nMaximumPaidTime_NULL_) Param10.DataType = ParameterDataType.Integer;
                else Param10.DataType = ParameterDataType.Numeric;
                transactionData.Parameters.Add(Param10);

                TransactionParameter Param11 = new TransactionParameter();
                Param11.Type = ParameterType.Output;
                if (pobjAgent.bUseMinimumInterShiftTime_NULL_) Param11.DataType = ParameterDataType.Boolean;
                else Param11.DataType = ParameterDataType.Bit;
                transactionData.Parameters.Add(Param11);

                TransactionParameter Param12 = new TransactionParameter();
                Param12.Type = ParameterType.Output;
                if (pobjAgent.nMinimumInterShiftTime_NULL_) Param12.DataType = ParameterDataType.Integer;
                else Param12.DataType = ParameterDataType.Numeric;
                transactionData.Parameters.Add(Param12);

                TransactionParameter Param13 = new TransactionParameter();
                Param13.Type = ParameterType.Output;
                if (pobjAgent.bUseMaximumDays_NULL_) Param13.DataType = ParameterDataType.Boolean;
                else Param13.DataType = ParameterDataType.Bit;
                transactionData.Parameters.Add(Param13);

                TransactionParameter Param14 = new TransactionParameter();
                Param14.Type = ParameterType.Output;
                if (pobjAgent.nMaximumDays_NULL_) Param14.DataType = ParameterDataType.Integer;
                else Param14.DataType = ParameterDataType.Numeric;
                transactionData.Parameters.Add(Param14);

                TransactionParameter Param15 = new TransactionParameter();
                Param15.Type = ParameterType.Output;
                // nSiteID_NULL_ follows the same Integer-or-Numeric choice as the other numeric
                // fields.
                if (pobjAgent.nSiteID_NULL_) Param15.DataType = ParameterDataType.Integer;
                else Param15.DataType = ParameterDataType.Numeric;
                transactionData.Parameters.Add(Param15);

                TransactionParameter Param16 = new TransactionParameter();
                Param16.Type = ParameterType.Output;
                // For the modify timestamp, a true dtModifyDateTimeUTC_NULL_ gives DateTime,
                // otherwise SmallDateTime.
                if (pobjAgent.dtModifyDateTimeUTC_NULL_) Param16.DataType = ParameterDataType.DateTime;
                else Param16.DataType = ParameterDataType.SmallDateTime;
                transactionData.Parameters.Add(Param16);

                TransactionParameter Param17 = new TransactionParameter();
                Param17.Type = ParameterType.Output;
                if (pobjAgent.strModifierUserID_NULL_) Param17.DataType = ParameterDataType.Variant;
                else Param17.DataType = ParameterDataType.NVarChar;
                transactionData.Parameters.Add(Param17);

                TransactionParameter Param18 = new TransactionParameter();
                Param18.Type = ParameterType.Output;
                if (pobjAgent.nVersion_NULL_) Param18.DataType = ParameterDataType.Integer;
                else Param18.DataType = ParameterDataType.Numeric;
                transactionData.Parameters.Add(Param18);

                // The last output has no CAgent flag behind it, so its type is fixed. It makes
                // twenty parameters in all: one input plus nineteen outputs.
                TransactionParameter Param19 = new TransactionParameter();
                Param19.Type = ParameterType.Output;
                Param19.DataType = ParameterDataType.Numeric;
                transactionData.Parameters.Add(Param19);

                // The full transaction data is written to the verbose trace before sending, which
                // helps when matching the parameter list against the transaction.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}",
                                                                                transactionData.TransactionName, transactionData.ToString());
                // The callback and state go to BeginExecute unchanged; any failure to start the
                // transaction is left to BeginExecute, because nothing here catches it.
                return this.TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }
    }
}
