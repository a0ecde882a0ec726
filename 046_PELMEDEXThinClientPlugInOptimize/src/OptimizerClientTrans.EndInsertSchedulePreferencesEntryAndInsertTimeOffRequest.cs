/*
 * Runs two stored-procedure transactions through TransactionClient and turns an output parameter
 * of each into a success code. EndInsertSchedulePreferencesEntry finishes an execution already
 * started under an IAsyncResult and reads the code from result row 9. InsertTimeOffRequest builds
 * eighteen positional parameters from a CTimeOffRequest, executes synchronously and reads the code
 * from row 17. Both read table 0 of the result set, where column 2 flags NULL and column 3 holds
 * the value. Both also work on the shared TransactionSettingsTransactionScope, filling it in where
 * it still holds defaults and resetting it before each return or throw they handle.
 */
using System;
using System.Globalization;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// Completes the transaction behind result and reports the procedure's success code;
		/// p_nSuccessCode ends as 0 unless row 9 carries a non-NULL, non-empty value.
		/// </summary>
		public void EndInsertSchedulePreferencesEntry(IAsyncResult result, out long p_nSuccessCode)
		{
			using (var scope = TraceTopics.OptimizerClientTrans.scope())
			{
				TransactionData transactionData;
				// A false return means the transaction failed; the scope settings are reset before
				// throwing so the next transaction on this client does not inherit them.
				if (!TransactionClient.EndExecute(result, out transactionData))
				{
					// Error executing transaction.  Throw an exception.
					TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
					p_nSuccessCode = 0;
					TransactionClient.TransactionSettingsTransactionScope.Reset( );
					// The exception carries only the generic execution error string, while the
					// procedure's own warning text is kept in TransactionClient.LastError for
					// callers that need the detail.
					var iexception = new IceLibException( TransactionClient.TransactionExecutionErrorString );
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					TransactionClient.LastError = transactionData.WarningMessage;
					throw iexception;
				}
				// Default code returned when the output row is flagged NULL or comes back empty.
				p_nSuccessCode = 0;
				if ( TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
				{
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
				{
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
				}
				TraceTopics.OptimizerClientTrans.note("Output parameters: ");
				// Row index matches the position of the parameter in the call, and the success
				// code sits at position 9, so a table with 9 rows or fewer cannot hold it and is
				// treated as a malformed result.
				if ( transactionData.ResultSet.Tables[0].Rows.Count > 9 ) 
				{
					// Column 2 is a null indicator: for example column 2 "0" with column 3 "5"
					// yields a code of 5, while column 2 "1" leaves the code at 0 whatever column
					// 3 holds.
					if ( Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1 ) // Test for NULL
					{
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
					}
					else if ( transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0 )
					{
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
					// Shape failure path: reset the scope, log, record the detail in LastError,
					// then throw the data-format error rather than the execution error.
					TransactionClient.TransactionSettingsTransactionScope.Reset( );
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
					throw new IceLibException( TransactionClient.DataFormatErrorString );
				}
				// Success path resets too, so every exit this method handles leaves the shared
				// scope reset.
				TransactionClient.TransactionSettingsTransactionScope.Reset( );
			}
		}

		/// <summary>
		/// Builds and runs spo_insert_TimeOffRequest synchronously. Because p_nSuccessCode is ref,
		/// it keeps the caller's value when the procedure returns NULL or an empty value, unlike
		/// the out parameter of the end method above.
		/// </summary>
		public void InsertTimeOffRequest( CTimeOffRequest p_TimeOffRequest, ref long p_nSuccessCode )
		{
			using (var scope = TraceTopics.OptimizerClientTrans.scope())
			{
				// The parameters are matched to the procedure by the order they are added to
				// transactionData.Parameters, so the Add calls below must stay in this order.
				var transactionData = new TransactionData();
				var transactionParameter0 = new TransactionParameter();
				var transactionParameter1 = new TransactionParameter();
				var transactionParameter2 = new TransactionParameter();
				var transactionParameter3 = new TransactionParameter();
				var transactionParameter4 = new TransactionParameter();
				var transactionParameter5 = new TransactionParameter();
				var transactionParameter6 = new TransactionParameter();
				var transactionParameter7 = new TransactionParameter();
				var transactionParameter8 = new TransactionParameter();
				var transactionParameter9 = new TransactionParameter();
				var transactionParameter10 = new TransactionParameter();
				var transactionParameter11 = new TransactionParameter();
				var transactionParameter12 = new TransactionParameter();
				var transactionParameter13 = new TransactionParameter();
				var transactionParameter14 = new TransactionParameter();
				var transactionParameter15 = new TransactionParameter();
				var transactionParameter16 = new TransactionParameter();
				var transactionParameter17 = new TransactionParameter();

				transactionData.ProcedureName = "InsertTimeOffRequest";
				transactionData.TransactionName = "spo_insert_TimeOffRequest";

				// Only a scope still at its default provider is switched to the stored-procedure
				// provider, so a provider set by the caller beforehand is kept.
				if ( TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
				{
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				// Boolean.Parse("False") yields false, so a scope left at its default read-only
				// setting is made writable for this insert.
				if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
				{
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
				}

				// Each input follows one pattern: the value goes in as text, and the matching
				// _NULL_ flag picks the nullable data type when true and the NotNull type when
				// false.
				transactionParameter0.Type = ParameterType.Input;
				// A null string leaves Value unassigned. The nullable or NotNull type still comes
				// from the _NULL_ flag and not from this null check.
				if (p_TimeOffRequest.strTimeOffRequestID != null)
				{
					transactionParameter0.Value = p_TimeOffRequest.strTimeOffRequestID.ToString();
				}
				if (p_TimeOffRequest.strTimeOffRequestID_NULL_)
				{
					transactionParameter0.DataType = ParameterDataType.Nvarchar;
				}
				else
				{
					transactionParameter0.DataType = ParameterDataType.NvarcharNotNull;
				}

				transactionData.Parameters.Add(transactionParameter0);
				transactionParameter1.Type = ParameterType.Input;
				if (p_TimeOffRequest.strAgentID != null)
				{
					transactionParameter1.Value = p_TimeOffRequest.strAgentID.ToString();
				}
				if (p_TimeOffRequest.strAgentID_NULL_)
				{
					transactionParameter1.DataType = ParameterDataType.Nvarchar;
				}
				else
				{
					transactionParameter1.DataType = ParameterDataType.NvarcharNotNull;
				}

				transactionData.Parameters.Add(transactionParameter1);
				transactionParameter2.Type = ParameterType.Input;
				if (p_TimeOffRequest.strSchedulingUnitID != null)
				{
					transactionParameter2.Value = p_TimeOffRequest.strSchedulingUnitID.ToString();
				}
				if (p_TimeOffRequest.strSchedulingUnitID_NULL_)
				{
					transactionParameter2.DataType = ParameterDataType.Nvarchar;
				}
				else
				{
					transactionParameter2.DataType = ParameterDataType.NvarcharNotNull;
				}

				transactionData.Parameters.Add(transactionParameter2);
				transactionParameter3.Type = ParameterType.Input;
				// Numeric fields get no null check; their text is always sent, and only the flag
				// marks them as nullable.
				transactionParameter3.Value = p_TimeOffRequest.nRequestType.ToString();
				if (p_TimeOffRequest.nRequestType_NULL_)
				{
					transactionParameter3.DataType = ParameterDataType.SmallInt;
				}
				else
				{
					transactionParameter3.DataType = ParameterDataType.SmallIntNotNull;
				}

				transactionData.Parameters.Add(transactionParameter3);
				transactionParameter4.Type = ParameterType.Input;
				transactionParameter4.Value = p_TimeOffRequest.nRequestState.ToString();
				if (p_TimeOffRequest.nRequestState_NULL_)
				{
					transactionParameter4.DataType = ParameterDataType.SmallInt;
				}
				else
				{
					transactionParameter4.DataType = ParameterDataType.SmallIntNotNull;
				}

				transactionData.Parameters.Add(transactionParameter4);
				transactionParameter5.Type = ParameterType.Input;
				transactionParameter5.Value = p_TimeOffRequest.nLength.ToString();
				if (p_TimeOffRequest.nLength_NULL_)
				{
					transactionParameter5.DataType = ParameterDataType.SmallInt;
				}
				else
				{
					transactionParameter5.DataType = ParameterDataType.SmallIntNotNull;
				}

				transactionData.Parameters.Add(transactionParameter5);
				transactionParameter6.Type = ParameterType.Input;
				// The escaped separators are literal characters and InvariantInfo fixes the digits
				// and calendar, so the text is the same on any machine culture. Hours are 24-hour
				// and milliseconds are kept to three places.
				transactionParameter6.Value = p_TimeOffRequest.dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo);
				if ( p_TimeOffRequest.dtStartDateTimeUTC_NULL_ )
				{
					transactionParameter6.DataType = ParameterDataType.DateTime;
				}
				else
				{
					transactionParameter6.DataType = ParameterDataType.DateTimeNotNull;
				}

				transactionData.Parameters.Add(transactionParameter6);
				transactionParameter7.Type = ParameterType.Input;
				transactionParameter7.Value = p_TimeOffRequest.dtEndDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo);
				if ( p_TimeOffRequest.dtEndDateTimeUTC_NULL_ )
				{
					transactionParameter7.DataType = ParameterDataType.DateTime;
				}
				else
				{
					transactionParameter7.DataType = ParameterDataType.DateTimeNotNull;
				}

				transactionData.Parameters.Add(transactionParameter7);
				transactionParameter8.Type = ParameterType.Input;
				// Sent as the field's own ToString text with the Bit data types; as with the other
				// inputs, the flag alone chooses between Bit and BitNotNull.
				transactionParameter8.Value = p_TimeOffRequest.bPaidTime.ToString();
				if (p_TimeOffRequest.bPaidTime_NULL_)
				{
					transactionParameter8.DataType = ParameterDataType.Bit;
				}
				else
				{
					transactionParameter8.DataType = ParameterDataType.BitNotNull;
				}

				transactionData.Parameters.Add(transactionParameter8);
				transactionParameter9.Type = ParameterType.Input;
				if (p_TimeOffRequest.strDescription != null)
				{
					transactionParameter9.Value = p_TimeOffRequest.strDescription.ToString();
				}
				if (p_TimeOffRequest.strDescription_NULL_)
				{
					transactionParameter9.DataType = ParameterDataType.Nvarchar;
				}
				else
				{
					transactionParameter9.DataType = ParameterDataType.NvarcharNotNull;
				}

				transactionData.Parameters.Add(transactionParameter9);
				transactionParameter10.Type = ParameterType.Input;
				if (p_TimeOffRequest.strSubmitterUserID != null)
				{
					transactionParameter10.Value = p_TimeOffRequest.strSubmitterUserID.ToString();
				}
				if (p_TimeOffRequest.strSubmitterUserID_NULL_)
				{
					transactionParameter10.DataType = ParameterDataType.Nvarchar;
				}
				else
				{
					transactionParameter10.DataType = ParameterDataType.NvarcharNotNull;
				}

				transactionData.Parameters.Add(transactionParameter10);
				transactionParameter11.Type = ParameterType.Input;
				transactionParameter11.Value = p_TimeOffRequest.dtSubmittedDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo);
				if ( p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_ )
				{
					transactionParameter11.DataType = ParameterDataType.DateTime;
				}
				else
				{
					transactionParameter11.DataType = ParameterDataType.DateTimeNotNull;
				}

				transactionData.Parameters.Add(transactionParameter11);
				transactionParameter12.Type = ParameterType.Input;
				if (p_TimeOffRequest.strReviewerUserID != null)
				{
					transactionParameter12.Value = p_TimeOffRequest.strReviewerUserID.ToString();
				}
				if (p_TimeOffRequest.strReviewerUserID_NULL_)
				{
					transactionParameter12.DataType = ParameterDataType.Nvarchar;
				}
				else
				{
					transactionParameter12.DataType = ParameterDataType.NvarcharNotNull;
				}

				transactionData.Parameters.Add(transactionParameter12);
				transactionParameter13.Type = ParameterType.Input;
				transactionParameter13.Value = p_TimeOffRequest.dtReviewedDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo);
				if ( p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_ )
				{
					transactionParameter13.DataType = ParameterDataType.DateTime;
				}
				else
				{
					transactionParameter13.DataType = ParameterDataType.DateTimeNotNull;
				}

				transactionData.Parameters.Add(transactionParameter13);
				transactionParameter14.Type = ParameterType.Input;
				transactionParameter14.Value = p_TimeOffRequest.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo);
				if ( p_TimeOffRequest.dtModifyDateTimeUTC_NULL_ )
				{
					transactionParameter14.DataType = ParameterDataType.DateTime;
				}
				else
				{
					transactionParameter14.DataType = ParameterDataType.DateTimeNotNull;
				}

				transactionData.Parameters.Add(transactionParameter14);
				transactionParameter15.Type = ParameterType.Input;
				if (p_TimeOffRequest.strModifierUserID != null)
				{
					transactionParameter15.Value = p_TimeOffRequest.strModifierUserID.ToString();
				}
				if (p_TimeOffRequest.strModifierUserID_NULL_)
				{
					transactionParameter15.DataType = ParameterDataType.Nvarchar;
				}
				else
				{
					transactionParameter15.DataType = ParameterDataType.NvarcharNotNull;
				}

				transactionData.Parameters.Add(transactionParameter15);
				transactionParameter16.Type = ParameterType.Input;
				transactionParameter16.Value = p_TimeOffRequest.nVersion.ToString();
				if (p_TimeOffRequest.nVersion_NULL_)
				{
					transactionParameter16.DataType = ParameterDataType.SmallInt;
				}
				else
				{
					transactionParameter16.DataType = ParameterDataType.SmallIntNotNull;
				}

				transactionData.Parameters.Add(transactionParameter16);
				// The output parameter is added last, at position 17. That position is the result
				// row read after execution, so inserting any parameter before it shifts the row
				// and the 17 checks below must change with it.
				transactionParameter17.Type = ParameterType.Output;
				transactionParameter17.DataType = ParameterDataType.SmallIntNotNull;

				transactionData.Parameters.Add(transactionParameter17);

				// Dumps the full parameter list at verbose level before execution, which is where
				// the parameter values built above can be seen.
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
				// Execute takes transactionData by ref and returns false on failure. On success
				// the output values are read from its ResultSet.
				if (TransactionClient.Execute(ref transactionData))
				{
					TraceTopics.OptimizerClientTrans.note("Output parameters: ");
					// At least 18 rows are needed to reach index 17; fewer is treated as a
					// malformed result.
					if ( transactionData.ResultSet.Tables[0].Rows.Count > 17 ) 
					{
						// Same null convention as the end method: column 2 equal to 1 means NULL
						// and leaves p_nSuccessCode unchanged.
						if ( Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][2].ToString()) == 1 ) // Test for NULL
						{
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[17][3] = NULL");
						}
						else if ( transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0 )
						{
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[17][3] = {}", p_nSuccessCode);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[17][3])");
						}
					}
					else
					{
						// Reset happens before the throw so the provider and read-only values set
						// above do not leak into the next transaction.
						TransactionClient.TransactionSettingsTransactionScope.Reset( );
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}
					// Success path reset, matching the two failure paths, so the scope is reset on
					// every exit this method handles.
					TransactionClient.TransactionSettingsTransactionScope.Reset( );
				}
				else
				{
					// Execution failure: reset the scope, keep the warning text in LastError and
					// throw the generic execution error.
					TransactionClient.TransactionSettingsTransactionScope.Reset( );
					var iexception = new IceLibException( TransactionClient.TransactionExecutionErrorString );
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					TransactionClient.LastError = transactionData.WarningMessage;
					throw iexception;
				}
			}
		}
	}
}
