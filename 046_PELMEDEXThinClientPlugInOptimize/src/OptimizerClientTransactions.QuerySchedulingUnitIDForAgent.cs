using System;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		#region Public Methods

		/// <summary> Finds the Scheduling Unit ID associated with the given agent ID and returns it in a ref parameter along with the database transaction success code. </summary>

		public void QuerySchedulingUnitIDForAgent( string p_strAgentID, ref string p_strSchedulingUnitID, ref Int64 p_nSuccessCode )
		{
			// The trace scope brackets the whole call, so the entry, exit and thrown exceptions
			// are all grouped under this topic.
			using( var TraceScope = TraceTopics.OptimizerClientTrans.scope() )
			{
				// Create the transaction data object
				TransactionData transactionData = new TransactionData();

				// Set the procedure name. This is the stored procedure name in IS
				transactionData.ProcedureName = "QuerySchedulingUnitIDForAgent";

				// Set the transaction name. This is the SP (stored procedure) name
				transactionData.TransactionName = "spo_qry_SchedulingUnitID_Ag";

				//  Have to make sure the correct TransactionScopeProvider is set.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) {
					// The provider is only replaced while it still equals the default, so a
					// provider a caller set beforehand is kept. The check must run before Execute,
					// because the scope is read when the transaction runs.
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";}

				//  Have to make sure the correct TransactionScopeReadOnly flag is set.
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
					// This parses to true. The flag is only forced when it is still at its
					// default, so an explicit caller setting stands.
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");}

				// The parameters are added in the order the stored procedure declares them: agent
				// ID in, unit ID out, success code out. Reordering them shifts which result row
				// holds which output, and rows 1 and 2 are read below.
				TransactionParameter transactionParameter1 = new TransactionParameter();
				transactionParameter1.Type = ParameterType.Input;
				// A null agent ID leaves Value unset rather than sending an empty string.
				if (p_strAgentID != null) {transactionParameter1.Value = p_strAgentID.ToString();}
				transactionParameter1.DataType = ParameterDataType.Varchar;
				transactionData.Parameters.Add(transactionParameter1);


				TransactionParameter transactionParameter2 = new TransactionParameter();
				transactionParameter2.Type = ParameterType.Output;
				transactionParameter2.DataType = ParameterDataType.Varchar;
				transactionData.Parameters.Add(transactionParameter2);


				TransactionParameter transactionParameter3 = new TransactionParameter();
				transactionParameter3.Type = ParameterType.Output;
				transactionParameter3.DataType = ParameterDataType.Integer;
				transactionData.Parameters.Add(transactionParameter3);

				//  Trace transaction that was sent.
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData);

				// Execute the transaction
				if(TransactionClient.Execute(ref transactionData))
				{
					// Get the output values
					TraceTopics.OptimizerClientTrans.note("Output parameters: ");

					//  Assign out parameter.  The SP returns results in the results set of the transactionData object.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 1)  {
						// Row 1 of the first table carries the scheduling unit output. When its
						// column 2 equals 7, the value is logged as NULL and p_strSchedulingUnitID
						// keeps whatever the caller passed in. Callers should therefore pre-set it
						// to a known default.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)  {
							TraceTopics.OptimizerClientTrans.note("p_strSchedulingUnitID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");}
						else {
							if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0) {
								p_strSchedulingUnitID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_strSchedulingUnitID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_strSchedulingUnitID);}
							else {
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_strSchedulingUnitID (transactionData.ResultSet.Tables[0].Rows[1][3])");}}}
					else {
						// The scope settings belong to TransactionClient, not to this transaction,
						// so every exit path resets them. Without the reset, the provider and
						// read-only flag set above would carry into the next transaction run
						// through the same client.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);}

					//  Assign out parameter.  The SP returns results in the results set of the transactionData object.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 2)  {
						// Row 2 carries the success code. Here the NULL marker in column 2 is 1,
						// not 7, so the two checks are not interchangeable. On NULL or empty,
						// p_nSuccessCode keeps the caller's value.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 1)  {
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");}
						else {
							if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0) {
								// Convert.ToInt64 throws FormatException or OverflowException when
								// the text is not a whole number in Int64 range. Such an exception
								// skips the scope Reset below.
								p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][3]);
								TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_nSuccessCode);}
							else {
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[2][3])");}}}
					else {
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);}
					// This is the success path. The reset happens here, before return, because no
					// finally block covers it.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					// Done return
					return;}
				
				// No success to get to this point.  Need to throw exception to be handled by calling process or UI.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				// The exception carries only the generic execution error text. The server's
				// warning message is kept in TransactionClient.LastError for the caller or UI to
				// read.
				IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
				TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
				TransactionClient.LastError = transactionData.WarningMessage;
				throw iceLibException;}
		}


		/// <summary> Finds the Scheduling Unit ID associated with the given agent ID and returns it in an out parameter along with the database transaction success code. </summary>

		public IAsyncResult BeginQuerySchedulingUnitIDForAgent(AsyncCallback callback, Object state, string p_strAgentID)
		{
			// Only the setup and dispatch are traced in this scope. The results are traced in the
			// End call's own scope.
			using( var TraceScope = TraceTopics.OptimizerClientTrans.scope() )
			{
				// Create the transaction data object
				TransactionData transactionData = new TransactionData();

				// Set the procedure name. This is the stored procedure name in IS
				transactionData.ProcedureName = "QuerySchedulingUnitIDForAgent";

				// Set the transaction name. This is the SP (stored procedure) name
				transactionData.TransactionName = "spo_qry_SchedulingUnitID_Ag";

				//  Have to make sure the correct TransactionScopeProvider is set.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) {
					TransactionClient.TransactionSettingsTransactionScope.Provider =
						"PELMEDEX.I3DBTranSPProvider.1";}

				//  Have to make sure the correct TransactionScopeReadOnly flag is set.
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly =
					bool.Parse("True");}

				// Create parameter (Input param).  The first parameter is the input parameter to stored procedure.
				TransactionParameter transactionParameter1 = new TransactionParameter();
				transactionParameter1.Type = ParameterType.Input;
				if (p_strAgentID != null) {transactionParameter1.Value = p_strAgentID.ToString();}
				transactionParameter1.DataType = ParameterDataType.Varchar;
				transactionData.Parameters.Add(transactionParameter1);

				// Create parameter (Output param) for SP return (ScheduleUnitId).
				TransactionParameter transactionParameter2 = new TransactionParameter();
				transactionParameter2.Type = ParameterType.Output;
				transactionParameter2.DataType = ParameterDataType.Varchar;
				transactionData.Parameters.Add(transactionParameter2);

				// Create parameter (Output param) for SP return (Success code).
				TransactionParameter transactionParameter3 = new TransactionParameter();
				transactionParameter3.Type = ParameterType.Output;
				transactionParameter3.DataType = ParameterDataType.Integer;
				transactionData.Parameters.Add(transactionParameter3);

				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData);
				// The scope settings set above stay in force until
				// EndQuerySchedulingUnitIDForAgent resets them, so each Begin call needs a
				// matching End call.
				return( TransactionClient.BeginExecute(transactionData, callback, state) );}
		}


		/// <summary> Finds the Scheduling Unit ID associated with the given agent ID and returns it in an out parameter along with the database transaction success code. </summary>

		public void EndQuerySchedulingUnitIDForAgent( IAsyncResult result, out string p_strSchedulingUnitID, out Int64 p_nSuccessCode )
		{
			using( var TraceScope = TraceTopics.OptimizerClientTrans.scope() )
			{
				TransactionData transactionData;
				// EndExecute hands back the same TransactionData built in Begin, now filled with
				// the result set read below.
				bool bSuccessCode = TransactionClient.EndExecute(result, out transactionData);
				if (bSuccessCode == false)
				{
					TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
					// The out parameters are given empty defaults so callers that catch the
					// exception never see stale values.
					p_strSchedulingUnitID = "";
					p_nSuccessCode = 0;
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					TransactionClient.LastError = transactionData.WarningMessage;
					throw iceLibException;}

				// These defaults are what the caller receives when a row reports NULL or an empty
				// value, because the branches below leave them untouched in that case.
				p_strSchedulingUnitID = "";
				p_nSuccessCode = 0;

				//  Have to make sure the correct TransactionScopeProvider is set.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) {
					TransactionClient.TransactionSettingsTransactionScope.Provider =
						"PELMEDEX.I3DBTranSPProvider.1";}

				//  Have to make sure the correct TransactionScopeReadOnly flag is set.
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly =
						bool.Parse("True");}

				// Get the output values returned from the SP.
				TraceTopics.OptimizerClientTrans.note("Output parameters: ");

				//  Assign out parameter.  The SP returns results in the results set of the transactionData object.
				if (transactionData.ResultSet.Tables[0].Rows.Count > 1)  {
					// This uses the same row 1 rule as the blocking call: a column 2 value of 7
					// means NULL, and the empty default from above is kept.
					if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)  {
						TraceTopics.OptimizerClientTrans.note("p_strSchedulingUnitID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");}
					else {
						if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0) {
							p_strSchedulingUnitID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
							TraceTopics.OptimizerClientTrans.note("p_strSchedulingUnitID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_strSchedulingUnitID);}
						else {
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_strSchedulingUnitID (transactionData.ResultSet.Tables[0].Rows[1][3])");}}}
				else {
					// The scope is reset before throwing so a malformed result does not leave this
					// call's provider and read-only settings in place.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);}

				//  Assign out parameter.  The SP returns results in the results set of the transactionData object.
				if (transactionData.ResultSet.Tables[0].Rows.Count > 2)  {
					// This uses the same row 2 rule: a column 2 value of 1 means NULL, and the
					// success code stays 0.
					if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 1)  {
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");}
					else {
						if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0) {
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_nSuccessCode);}
						else {
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[2][3])");}}}
				else {
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);}


			
				//  Reset the transaction scope back to defaults.
				TransactionClient.TransactionSettingsTransactionScope.Reset();}
		}
		#endregion Public Methods
	}
}
