/*
 * Starts an asynchronous read of one time-off request, looked up by its ID. The method names the
 * procedure and transaction, sets the scope's provider and read-only flag only where they still
 * hold their defaults, then adds one input parameter carrying the ID. After it come a fixed run of
 * input-output parameters, one per field of a time-off request record, plus a final Int32. A
 * freshly built CTimeOffRequest supplies only the null flags that pick each output's data type.
 * The transaction is passed to TransactionClient.BeginExecute, and its IAsyncResult goes straight
 * back to the caller.
 */
using System;
using PELMEDEX.IceLib.Data;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Optimizer Client module defined transactions
	/// </summary>
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// Query a TimeOffRequest by its ID.
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="state"></param>
		/// <param name="p_strTimeOffRequestID" type="string">Time off request ID</param>
		/// <returns><see cref="IAsyncResult"/></returns>		
		public IAsyncResult BeginQueryTimeOffRequestByID(
				AsyncCallback callback,
				object state,
				string	p_strTimeOffRequestID)
		{
			// This object acts only as a template: its _NULL_ flags decide nullable versus plain
			// data types below, and none of its field values are ever sent.
			CTimeOffRequest tTimeOffRequest = new CTimeOffRequest();

			// The trace scope covers building and starting the transaction, and it is disposed as
			// soon as BeginExecute returns.
			using (TraceTopics.OptimizerClientTrans.scope())
			{
				TransactionData transactionData = new TransactionData();
				transactionData.ProcedureName = "QueryTimeOffRequestByID";
				transactionData.TransactionName = "spo_query_TimeOffRequest_ID";

				// Set provider 
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					// The provider is overwritten only while it still equals the default, so a
					// provider a caller already set on the scope is kept.
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				
				// Set readonly 
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					// The same rule holds for the read-only flag: it becomes true only if still at
					// its default, so an explicit setting by a caller wins.
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
				}
				
				TransactionParameter par00001 = new TransactionParameter();
				par00001.Type = ParameterType.Input;

				// If the ID is null, Value stays unset, but the parameter is still added as a
				// String so every later parameter keeps its position.
				if (p_strTimeOffRequestID != null)
				{
					par00001.Value = p_strTimeOffRequestID.ToString();
				}

				par00001.DataType = ParameterDataType.String;transactionData.Parameters.Add(par00001);


				// From here on each parameter stands for one record field purely by position, so
				// adding, removing or reordering one shifts every slot after it.
				TransactionParameter par00002 = new TransactionParameter();
				par00002.Type = ParameterType.InputOutput;

				// For example, if strTimeOffRequestID_NULL_ is true this slot is typed NullString;
				// otherwise it is String.
				if (tTimeOffRequest.strTimeOffRequestID_NULL_)
				{
					par00002.DataType = ParameterDataType.NullString;
				}
				else
				{
					par00002.DataType = ParameterDataType.String;
				}

				transactionData.Parameters.Add(par00002);

				TransactionParameter par1 = new TransactionParameter();
				par1.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.strAgentID_NULL_)
				{
					par1.DataType = ParameterDataType.NullString;
				}
				else
				{
					par1.DataType = ParameterDataType.String;
				}

				transactionData.Parameters.Add(par1);

				TransactionParameter par2 = new TransactionParameter();
				par2.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.strSchedulingUnitID_NULL_)
				{
					par2.DataType = ParameterDataType.NullString;
				}
				else
				{
					par2.DataType = ParameterDataType.String;
				}

				transactionData.Parameters.Add(par2);

				TransactionParameter par3 = new TransactionParameter();
				// Int32 fields follow the same pattern, choosing NullInt32 or Int32 from the
				// template's flag.
				par3.Type = ParameterType.InputOutput;			if (tTimeOffRequest.nRequestType_NULL_)
				{				par3.DataType = ParameterDataType.NullInt32;
				}
				else
				{
					par3.DataType = ParameterDataType.Int32;
				}

				transactionData.Parameters.Add(par3);

				TransactionParameter par4 = new TransactionParameter();
				par4.Type = ParameterType.InputOutput;			if (tTimeOffRequest.nRequestState_NULL_)
				{				par4.DataType = ParameterDataType.NullInt32;
				}
				else
				{
					par4.DataType = ParameterDataType.Int32;
				}

				transactionData.Parameters.Add(par4);

				TransactionParameter par5 = new TransactionParameter();
				par5.Type = ParameterType.InputOutput;			if (tTimeOffRequest.nLength_NULL_)
				{				par5.DataType = ParameterDataType.NullInt32;
				}
				else
				{
					par5.DataType = ParameterDataType.Int32;
				}

				transactionData.Parameters.Add(par5);

				TransactionParameter par6 = new TransactionParameter();
				par6.Type = ParameterType.InputOutput;

				// DateTime fields choose between NullDateTime and DateTime in the same way.
				if (tTimeOffRequest.dtStartDateTimeUTC_NULL_)
				{
					par6.DataType = ParameterDataType.NullDateTime;
				}
				else
				{
					par6.DataType = ParameterDataType.DateTime;
				}

				transactionData.Parameters.Add(par6);

				TransactionParameter par7 = new TransactionParameter();
				par7.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.dtEndDateTimeUTC_NULL_)
				{
					par7.DataType = ParameterDataType.NullDateTime;
				}
				else
				{
					par7.DataType = ParameterDataType.DateTime;
				}

				transactionData.Parameters.Add(par7);

				TransactionParameter par8 = new TransactionParameter();
				// The single Boolean field chooses between NullBoolean and Boolean.
				par8.Type = ParameterType.InputOutput;			if (tTimeOffRequest.bPaidTime_NULL_)
				{				par8.DataType = ParameterDataType.NullBoolean;
				}
				else
				{
					par8.DataType = ParameterDataType.Boolean;
				}

				transactionData.Parameters.Add(par8);

				TransactionParameter par9 = new TransactionParameter();
				par9.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.strDescription_NULL_)
				{
					par9.DataType = ParameterDataType.NullString;
				}
				else
				{
					par9.DataType = ParameterDataType.String;
				}

				transactionData.Parameters.Add(par9);

				TransactionParameter par10 = new TransactionParameter();
				par10.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.strSubmitterUserID_NULL_)
				{
					par10.DataType = ParameterDataType.NullString;
				}
				else
				{
					par10.DataType = ParameterDataType.String;
				}

				transactionData.Parameters.Add(par10);

				TransactionParameter par11 = new TransactionParameter();
				par11.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.dtSubmittedDateTimeUTC_NULL_)
				{
					par11.DataType = ParameterDataType.NullDateTime;
				}
				else
				{
					par11.DataType = ParameterDataType.DateTime;
				}

				transactionData.Parameters.Add(par11);

				TransactionParameter par12 = new TransactionParameter();
				par12.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.strReviewerUserID_NULL_)
				{
					par12.DataType = ParameterDataType.NullString;
				}
				else
				{
					par12.DataType = ParameterDataType.String;
				}

				transactionData.Parameters.Add(par12);

				TransactionParameter par13 = new TransactionParameter();
				par13.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.dtReviewedDateTimeUTC_NULL_)
				{
					par13.DataType = ParameterDataType.NullDateTime;
				}
				else
				{
					par13.DataType = ParameterDataType.DateTime;
				}

				transactionData.Parameters.Add(par13);

				TransactionParameter par14 = new TransactionParameter();
				par14.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.dtModifyDateTimeUTC_NULL_)
				{
					par14.DataType = ParameterDataType.NullDateTime;
				}
				else
				{
					par14.DataType = ParameterDataType.DateTime;
				}

				transactionData.Parameters.Add(par14);

				TransactionParameter par15 = new TransactionParameter();
				par15.Type = ParameterType.InputOutput;

				if (tTimeOffRequest.strModifierUserID_NULL_)
				{
					par15.DataType = ParameterDataType.NullString;
				}
				else
				{
					par15.DataType = ParameterDataType.String;
				}

				transactionData.Parameters.Add(par15);

				TransactionParameter par16 = new TransactionParameter();
				par16.Type = ParameterType.InputOutput;			if (tTimeOffRequest.nVersion_NULL_)
				{				par16.DataType = ParameterDataType.NullInt32;
				}
				else
				{
					par16.DataType = ParameterDataType.Int32;
				}

				transactionData.Parameters.Add(par16);

				// This last slot has no matching template field and no null check, so its type is
				// always Int32.
				TransactionParameter par17 = new TransactionParameter();
				par17.Type = ParameterType.InputOutput;
				par17.DataType = ParameterDataType.Int32;
				transactionData.Parameters.Add(par17);

				// At verbose level, the transaction name and the full parameter dump are logged
				// before sending.
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", new object[] { transactionData.TransactionName, transactionData.ToString() });

				// The callback and state are passed through unchanged to BeginExecute, and its
				// IAsyncResult is returned without waiting for the transaction to finish.
				return TransactionClient.BeginExecute(transactionData, callback, state);
			}
		}
	}
}
