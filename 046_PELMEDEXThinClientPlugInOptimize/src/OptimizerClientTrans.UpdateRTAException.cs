/*
 * Writes one real-time adherence exception record through a stored-procedure transaction and
 * returns the procedure's integer success code. UpdateRTAException builds a TransactionData, makes
 * sure the shared TransactionClient scope settings have a provider and a read-only flag, and adds
 * 22 input parameters in a fixed order followed by one integer output parameter. It then executes
 * the transaction and reads the output value from row 22 of the first result table. The scope
 * settings on TransactionClient are shared with the rest of the partial class, and every exit path
 * here resets them.
 */
using System;
using System.Globalization;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
// 		public PELMEDEX.IceLib.Data.TransactionBuilder.TransactionClient TransactionClient  // declared once, in OptimizerClientTrans.cs
// 		{
// 			get; set;
// 		}
		/// <summary>
		/// Sends the exception record as an ordered list of positional parameters; the order here
		/// must match the stored procedure's parameter list exactly, since nothing is bound by
		/// name.
		/// </summary>
		public void UpdateRTAException(PELMEDEX.ThinClient.PlugIn.Optimizer.CRTAException p_RTAException, ref long p_nSuccessCode)
		{
			// The trace scope is disposed on every exit, including the two throw paths below, so
			// entry and exit are always paired in the trace.
			using (ScopeTrace trace = TraceTopics.OptimizerClientTrans.scope())
			{
				{
					TransactionData transactionData;
					transactionData = new TransactionData();
					// ProcedureName is the client-side method label, while TransactionName is the
					// procedure that is actually run; both show in the trace at the verbose log
					// before Execute.
					transactionData.ProcedureName = "UpdateRTAException";
					transactionData.TransactionName = "spo_update_RTAException";
					// The provider is only overwritten while it still equals the library default,
					// so a provider a caller set on the shared scope before this call is kept.
					if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
						TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
					// Boolean.Parse("False") yields false, so the scope is switched to read-write
					// only when it still holds the default ReadOnly value.
					if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
						TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");

					// Create Input parameters
					{
						// Each braced block adds one positional parameter, and Parameters.Add
						// order is the only thing tying a value to its procedure argument, so
						// inserting, removing or reordering a block shifts every later argument
						// and also moves the output row read below.
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						// Value is assigned only when the string is non-null; otherwise the
						// parameter keeps whatever default TransactionParameter gives it.
						if (p_RTAException.strRTAExceptionID != null)
						{
							newParameter.Value = p_RTAException.strRTAExceptionID;
						}
						// The _NULL_ flag, not the null check above, decides the data type, so a
						// non-null string with its flag set is still sent as VarChar_NULL.
						if (p_RTAException.strRTAExceptionID_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strScheduleID != null)
						{
							newParameter.Value = p_RTAException.strScheduleID;
						}
						if (p_RTAException.strScheduleID_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strAgentID != null)
						{
							newParameter.Value = p_RTAException.strAgentID;
						}
						if (p_RTAException.strAgentID_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strSchedulingUnit != null)
						{
							newParameter.Value = p_RTAException.strSchedulingUnit;
						}
						if (p_RTAException.strSchedulingUnit_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strShift != null)
						{
							newParameter.Value = p_RTAException.strShift;
						}
						if (p_RTAException.strShift_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strStatusKey != null)
						{
							newParameter.Value = p_RTAException.strStatusKey;
						}
						if (p_RTAException.strStatusKey_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strScheduledActivityID != null)
						{
							newParameter.Value = p_RTAException.strScheduledActivityID;
						}
						if (p_RTAException.strScheduledActivityID_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strBeforeActualActivityID != null)
						{
							newParameter.Value = p_RTAException.strBeforeActualActivityID;
						}
						if (p_RTAException.strBeforeActualActivityID_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strAfterActualActivityID != null)
						{
							newParameter.Value = p_RTAException.strAfterActualActivityID;
						}
						if (p_RTAException.strAfterActualActivityID_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						// Dates are always formatted, even when the null flag is set; the _NULL_
						// data type is what tells the provider to ignore the text.
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						// The escaped separators and invariant culture make the text independent
						// of the machine's locale: four-digit year, 24-hour clock and exactly
						// three millisecond digits, such as 09:05:03.070 for three seconds and
						// seventy milliseconds past 9:05.
						newParameter.Value = p_RTAException.dtStartDateTimeUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff", CultureInfo.InvariantCulture.DateTimeFormat);
						if (p_RTAException.dtStartDateTimeUTC_NULL_)
						{
							newParameter.DataType = ParameterDataType.DateTime_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.DateTime;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						newParameter.Value = p_RTAException.dtStartDateTime.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff", CultureInfo.InvariantCulture.DateTimeFormat);
						if (p_RTAException.dtStartDateTime_NULL_)
						{
							newParameter.DataType = ParameterDataType.DateTime_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.DateTime;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						// Integer fields are sent as text too; the value is written even when
						// nSecsOutOfAdherence_NULL_ is set, and the data type carries the null.
						newParameter.Value = p_RTAException.nSecsOutOfAdherence.ToString();
						if (p_RTAException.nSecsOutOfAdherence_NULL_)
						{
							newParameter.DataType = ParameterDataType.Integer_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.Integer;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						newParameter.Value = p_RTAException.nExceptionType.ToString();
						if (p_RTAException.nExceptionType_NULL_)
						{
							newParameter.DataType = ParameterDataType.Integer_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.Integer;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						newParameter.Value = p_RTAException.nExcused.ToString();
						if (p_RTAException.nExcused_NULL_)
						{
							newParameter.DataType = ParameterDataType.Integer_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.Integer;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						newParameter.Value = p_RTAException.nExcusedLength.ToString();
						if (p_RTAException.nExcusedLength_NULL_)
						{
							newParameter.DataType = ParameterDataType.Integer_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.Integer;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						newParameter.Value = p_RTAException.nReason.ToString();
						if (p_RTAException.nReason_NULL_)
						{
							newParameter.DataType = ParameterDataType.Integer_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.Integer;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strReasonDescription != null)
						{
							newParameter.Value = p_RTAException.strReasonDescription;
						}
						if (p_RTAException.strReasonDescription_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strReviewerID != null)
						{
							newParameter.Value = p_RTAException.strReviewerID;
						}
						if (p_RTAException.strReviewerID_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						newParameter.Value = p_RTAException.dtReviewDateTimeUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff", CultureInfo.InvariantCulture.DateTimeFormat);
						if (p_RTAException.dtReviewDateTimeUTC_NULL_)
						{
							newParameter.DataType = ParameterDataType.DateTime_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.DateTime;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						newParameter.Value = p_RTAException.dtModifyDateTimeUTC.ToString(@"yyyy\-MM\-dd HH\:mm\:ss\.fff", CultureInfo.InvariantCulture.DateTimeFormat);
						if (p_RTAException.dtModifyDateTimeUTC_NULL_)
						{
							newParameter.DataType = ParameterDataType.DateTime_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.DateTime;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						if (p_RTAException.strModifierUserID != null)
						{
							newParameter.Value = p_RTAException.strModifierUserID;
						}
						if (p_RTAException.strModifierUserID_NULL_)
						{
							newParameter.DataType = ParameterDataType.VarChar_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.VarChar;
						}
						transactionData.Parameters.Add(newParameter);
					}
					{
						// nVersion is the 22nd and last input, so the input parameters occupy
						// result rows 0 through 21.
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Input;

						newParameter.Value = p_RTAException.nVersion.ToString();
						if (p_RTAException.nVersion_NULL_)
						{
							newParameter.DataType = ParameterDataType.Integer_NULL;
						}
						else {
							newParameter.DataType = ParameterDataType.Integer;
						}
						transactionData.Parameters.Add(newParameter);
					}

					// Create Output parameters
					{
						// The single output parameter is added after all 22 inputs, making it the
						// 23rd parameter, which is why the code after Execute reads row index 22.
						TransactionParameter newParameter = new TransactionParameter();
						newParameter.Type = ParameterType.Output;
						newParameter.DataType = ParameterDataType.Integer;
						transactionData.Parameters.Add(newParameter);
					}

					TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
					// Execute takes the data by ref, so every read below uses whatever
					// TransactionData the client leaves in the variable, including its ResultSet
					// and WarningMessage.
					if (TransactionClient.Execute(ref transactionData) == true)
					{
						TraceTopics.OptimizerClientTrans.note("Output parameters: ");

						// The result table has one row per parameter in the order added; more than
						// 22 rows means the output row at index 22 exists, for example 23 rows for
						// 22 inputs plus 1 output.
						if (transactionData.ResultSet.Tables[0].Rows.Count > 22)
						{
							// Column 2 of a parameter row is read as a null indicator: 1 means the
							// procedure returned NULL, and p_nSuccessCode is then left at the
							// caller's value.
							if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[22][2].ToString()) == 1)
							{
								TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[22][3] = NULL");
							}
							else
							{
								// An empty column 3 is treated as no value, and p_nSuccessCode
								// again keeps what the caller passed in; only a non-empty value is
								// converted with Convert.ToInt64.
								if(transactionData.ResultSet.Tables[0].Rows[22][3].ToString().Length > 0)
								{
									p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[22][3]);
									TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[22][3] = {}", p_nSuccessCode);
								}
								else
								{
									TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[22][3])");
								}
							}
						}
						else
						{
							// The shared scope settings are reset before throwing so the provider
							// and read-only values set above do not carry into the next
							// transaction on the same client.
							TransactionClient.TransactionSettingsTransactionScope.Reset();

							// Throw an exception if the result set format contained an error.
							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (22) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
							// LastError is set before the throw so that code catching the
							// IceLibException can read the detail text, while the exception itself
							// carries only the client's generic DataFormatErrorString.
							TransactionClient.LastError = "Column index (22) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new IceLibException(TransactionClient.DataFormatErrorString);
						}

						// This reset runs on the success path, after the output value has been
						// read, matching the resets on both failure paths.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
					}
					else {
						// A false return from Execute is reported as an execution failure; the
						// scope is reset here first, as on the other two exit paths.
						TransactionClient.TransactionSettingsTransactionScope.Reset();

						// Throw an exception if there was an error executing the transaction.
						IceLibException exception = new IceLibException(TransactionClient.TransactionExecutionErrorString);
						TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
						// Callers can read TransactionClient.LastError after catching the
						// exception to get the warning text from this failed execution.
						TransactionClient.LastError = transactionData.WarningMessage;
						throw exception;
					}
				}
			}
		}
	}
}
