/*
 * Inserts schedule preferences and schedule preference entries by running named stored-procedure
 * transactions through the shared TransactionClient. Each method copies the fields of a preference
 * object, in a fixed order, into typed input parameters, then adds one Long output definition for
 * a success code. It then runs the transaction in one of two ways: as a Begin call that returns an
 * IAsyncResult, or as a synchronous call. EndInsertSchedulePreference completes a
 * BeginInsertSchedulePreference call and reads the success code from row 9 of the first result
 * table. Before building, every method fills in the provider and the read-only flag on the shared
 * transaction scope if they still hold their defaults, and the End and synchronous paths reset
 * that scope on the paths they handle.
 */
using System;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// Starts the insert of one schedule preference without waiting for it, and hands back the
		/// IAsyncResult that EndInsertSchedulePreference needs to collect the outcome. It performs
		/// no null check on p_SchedulePreference, so a null argument fails at its first field
		/// access. The callback and state are passed unchanged to TransactionClient.BeginExecute.
		/// </summary>
		public IAsyncResult BeginInsertSchedulePreference(AsyncCallback callback, object state, CSchedulePreference p_SchedulePreference)
		{
			// The trace scope is disposed in the finally block as soon as this method returns,
			// which is before the transaction itself completes.
			ScopeTrace traceScope = TraceTopics.OptimizerClientTrans.scope();
			try
			{

				// ProcedureName names the client-side operation and TransactionName names the
				// stored procedure that is executed; only TransactionName is written to the trace
				// before execution.
				TransactionData transactionData = new TransactionData();
				transactionData.ProcedureName = "InsertSchedulePreference";
				transactionData.TransactionName = "spo_ins_SchedulePreference"; 
				// The provider is overwritten only while it still equals the library default, so a
				// value the caller has already set on the shared scope is kept.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) 
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1"; 
				// The same rule applies to the read-only flag: Boolean.Parse("False") yields
				// false, so a defaulted scope becomes writable for this insert.
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) 
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False"); 
				// Parameters are positional, so the order of the Add calls below must match the
				// stored procedure's parameter list; inserting or moving one shifts every later
				// position, including the row the End method reads.
				TransactionParameter p_SchedulePreferenceID = new TransactionParameter();
				p_SchedulePreferenceID.Type = ParameterType.Input;
				// When the string is null, Value is left unset. The _NULL_ flag alone decides
				// whether the parameter is sent as StringNull or String, so a null string with the
				// flag clear is still typed String.
				if (p_SchedulePreference.strSchedulePreferenceID != null)
					p_SchedulePreferenceID.Value = p_SchedulePreference.strSchedulePreferenceID.ToString();
				if (p_SchedulePreference.strSchedulePreferenceID_NULL_)
					p_SchedulePreferenceID.DataType = ParameterDataType.StringNull;
				else
					p_SchedulePreferenceID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_SchedulePreferenceID);
       
      
				TransactionParameter p_SchedulePreferencesEntryID = new TransactionParameter();
				p_SchedulePreferencesEntryID.Type = ParameterType.Input;
				if (p_SchedulePreference.strSchedulePreferencesEntryID != null)
					p_SchedulePreferencesEntryID.Value = p_SchedulePreference.strSchedulePreferencesEntryID.ToString();
				if (p_SchedulePreference.strSchedulePreferencesEntryID_NULL_)
					p_SchedulePreferencesEntryID.DataType = ParameterDataType.StringNull;
				else
					p_SchedulePreferencesEntryID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_SchedulePreferencesEntryID);
       
      
				TransactionParameter p_dtStartDateTimeUTC = new TransactionParameter();
				p_dtStartDateTimeUTC.Type = ParameterType.Input;            
				// Dates are always formatted, even when flagged null. The fixed pattern with
				// invariant culture gives year-month-day, a 24-hour time and milliseconds,
				// whatever the thread's culture is, so the server receives one layout.
				p_dtStartDateTimeUTC.Value = p_SchedulePreference.dtStartDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				// For dates, the null flag changes only the declared type to DateTimeNull and
				// leaves the formatted text in Value.
				if (p_SchedulePreference.dtStartDateTimeUTC_NULL_)
					p_dtStartDateTimeUTC.DataType = ParameterDataType.DateTimeNull;
				else
					p_dtStartDateTimeUTC.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(p_dtStartDateTimeUTC);
       
      
				TransactionParameter p_nLength = new TransactionParameter();
				p_nLength.Type = ParameterType.Input;            
				// Numeric fields are value types, so they are always converted to text and their
				// null flag only picks Long or LongNull.
				p_nLength.Value = p_SchedulePreference.nLength.ToString();
				if (p_SchedulePreference.nLength_NULL_)
					p_nLength.DataType = ParameterDataType.LongNull;
				else
					p_nLength.DataType = ParameterDataType.Long;
				transactionData.Parameters.Add(p_nLength);
       
       
				TransactionParameter p_strActivityTypeID = new TransactionParameter();
				p_strActivityTypeID.Type = ParameterType.Input;
				if (p_SchedulePreference.strActivityTypeID != null)
					p_strActivityTypeID.Value = p_SchedulePreference.strActivityTypeID.ToString();
				if (p_SchedulePreference.strActivityTypeID_NULL_)
					p_strActivityTypeID.DataType = ParameterDataType.StringNull;
				else
					p_strActivityTypeID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strActivityTypeID);
       
      
				TransactionParameter p_nRating = new TransactionParameter();
				p_nRating.Type = ParameterType.Input;            
				p_nRating.Value = p_SchedulePreference.nRating.ToString();
				if (p_SchedulePreference.nRating_NULL_)
					p_nRating.DataType = ParameterDataType.LongNull;
				else
					p_nRating.DataType = ParameterDataType.Long;
				transactionData.Parameters.Add(p_nRating);
       
      
				TransactionParameter p_dtModifyDateTimeUTC = new TransactionParameter();
				p_dtModifyDateTimeUTC.Type = ParameterType.Input;            
				p_dtModifyDateTimeUTC.Value = p_SchedulePreference.dtModifyDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				if (p_SchedulePreference.dtModifyDateTimeUTC_NULL_)
					p_dtModifyDateTimeUTC.DataType = ParameterDataType.DateTimeNull;
				else
					p_dtModifyDateTimeUTC.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(p_dtModifyDateTimeUTC);
       
      
				TransactionParameter p_strModifierUserID = new TransactionParameter();
				p_strModifierUserID.Type = ParameterType.Input;
				if (p_SchedulePreference.strModifierUserID != null)
					p_strModifierUserID.Value = p_SchedulePreference.strModifierUserID.ToString();
				if (p_SchedulePreference.strModifierUserID_NULL_)
					p_strModifierUserID.DataType = ParameterDataType.StringNull;
				else
					p_strModifierUserID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strModifierUserID);
       
      
				TransactionParameter p_nVersion = new TransactionParameter();
				p_nVersion.Type = ParameterType.Input;            
				p_nVersion.Value = p_SchedulePreference.nVersion.ToString();
				if (p_SchedulePreference.nVersion_NULL_)
					p_nVersion.DataType = ParameterDataType.LongNull;
				else
					p_nVersion.DataType = ParameterDataType.Long;
				transactionData.Parameters.Add(p_nVersion);
       
       
				// This is the tenth parameter, after nine inputs at positions 0 to 8, which is why
				// the End method looks for its result in row index 9.
				TransactionParameter p_nSuccessCode = new TransactionParameter();
				p_nSuccessCode.Type = ParameterType.OutputDefinition;
				p_nSuccessCode.DataType = ParameterDataType.Long;
				transactionData.Parameters.Add(p_nSuccessCode);
       

        
				//Execute the Transaction
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

				// Execution is handed to the transaction client, and the returned IAsyncResult
				// must later be passed to EndInsertSchedulePreference. The shared scope is not
				// reset here; that happens in the End call.
				return TransactionClient.BeginExecute(transactionData, callback, state);
			}
			finally { if(null != traceScope) traceScope.Dispose(); }
		}
		/// <summary>
		/// Completes an insert started by BeginInsertSchedulePreference and returns the procedure's
		/// success code through p_nSuccessCode, which is 0 when no value comes back. It throws
		/// IceLibException when execution fails or the result set is too short, and it records a
		/// message in TransactionClient.LastError before throwing.
		/// </summary>
		public void EndInsertSchedulePreference(IAsyncResult result, out long p_nSuccessCode)
		{
			#region Host Invocation Stub 
			ScopeTrace traceScope = TraceTopics.OptimizerClientTrans.scope();
			try
			{

				TransactionData transactionData;

				// EndExecute reports success as a bool and hands back the TransactionData that was
				// executed, including its result set and warning message.
				bool bSuccess = TransactionClient.EndExecute(result, out transactionData);
				if (!bSuccess)
				{
					TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
					// An out parameter must be assigned before the method leaves, so it is set
					// even on the path that throws.
					p_nSuccessCode = 0;
					// The shared scope is reset before throwing, so that defaults applied in the
					// Begin call do not carry over into the next transaction.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					IceLibException exc = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					// LastError receives the transaction's own warning text, while the exception
					// carries the generic execution error string.
					TransactionClient.LastError = transactionData.WarningMessage;
					throw exc;
				}
				// This gives the default result. It stays 0 when the output row reports null or
				// carries an empty value.
				p_nSuccessCode = 0;
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");

				TraceTopics.OptimizerClientTrans.note("Output parameters: ");
				// The first result table is expected to hold one row per parameter. More than 9
				// rows means index 9, the success-code definition, exists. With 9 or fewer rows
				// the method treats the result as malformed.
				if (transactionData.ResultSet.Tables[0].Rows.Count > 9)
				{
					// Column 2 works as a null indicator: a value of 1 means the procedure
					// returned null, and p_nSuccessCode stays 0. If the text in that cell is not
					// numeric, Convert.ToInt64 throws a FormatException, and that exception leaves
					// through the finally without the scope being reset.
					if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1)
					{
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
					}
					else if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
					{
						// Column 3 holds the output value. For example, a cell reading "1" with
						// column 2 reading "0" sets p_nSuccessCode to 1.
						p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_nSuccessCode);
					}
					else
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[9][3])");
				}
				else
				{
					// The scope is reset before the format error is raised, as on the
					// execution-failure path.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
					// The exception carries the generic data-format error string, and the details
					// are kept in LastError.
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}

				// A successful read ends by returning the shared scope to its defaults for the
				// next call.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
			}
			finally { if(null != traceScope) traceScope.Dispose(); }
			#endregion
		}
		#region No IAsyncResult interface for synchronous calls.  Use Begin/End
		/// <summary>
		/// Inserts one schedule preferences entry and blocks until the transaction finishes. Unlike
		/// the End method, it uses ref: when the procedure returns null or an empty value,
		/// p_nSuccessCode keeps whatever the caller passed in. For example, a caller value of 5
		/// stays 5 when column 2 of row 9 reads 1.
		/// </summary>
		public void InsertSchedulePreferencesEntry(CSchedulePreferencesEntry p_SchedPrefsEntry, ref long p_nSuccessCode)
		{
			// The trace scope covers the whole synchronous execution, because the finally block
			// runs only after the result has been read or an exception thrown.
			ScopeTrace traceScope = TraceTopics.OptimizerClientTrans.scope();
			try
			{

				TransactionData transactionData = new TransactionData();
				transactionData.ProcedureName = "InsertSchedulePreferencesEntry";
				transactionData.TransactionName = "spo_ins_SchedPrefsEntry"; 
				// Defaults on the shared scope are filled in only when still unset, as in the
				// other methods, and the scope is reset again before this method returns or throws
				// on the handled paths.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) 
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1"; 
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) 
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False"); 
				// The nine inputs below are added in the order the insert procedure expects them:
				// entry ID, agent ID, entry name, start, stop, default flag, modify time, modifier
				// and version.
				TransactionParameter p_strSchedulePreferencesEntryID = new TransactionParameter();
				p_strSchedulePreferencesEntryID.Type = ParameterType.Input;
				if (p_SchedPrefsEntry.strSchedulePreferencesEntryID != null)
					p_strSchedulePreferencesEntryID.Value = p_SchedPrefsEntry.strSchedulePreferencesEntryID.ToString();
				if (p_SchedPrefsEntry.strSchedulePreferencesEntryID_NULL_)
					p_strSchedulePreferencesEntryID.DataType = ParameterDataType.StringNull;
				else
					p_strSchedulePreferencesEntryID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strSchedulePreferencesEntryID);
       
      
				// A null agent ID leaves Value unset, and only strAgentID_NULL_ decides whether it
				// is declared StringNull.
				TransactionParameter p_strAgentID = new TransactionParameter();
				p_strAgentID.Type = ParameterType.Input;
				if (p_SchedPrefsEntry.strAgentID != null)
					p_strAgentID.Value = p_SchedPrefsEntry.strAgentID.ToString();
				if (p_SchedPrefsEntry.strAgentID_NULL_)
					p_strAgentID.DataType = ParameterDataType.StringNull;
				else
					p_strAgentID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strAgentID);
       
      
				TransactionParameter p_strEntryName = new TransactionParameter();
				p_strEntryName.Type = ParameterType.Input;
				if (p_SchedPrefsEntry.strEntryName != null)
					p_strEntryName.Value = p_SchedPrefsEntry.strEntryName.ToString();
				if (p_SchedPrefsEntry.strEntryName_NULL_)
					p_strEntryName.DataType = ParameterDataType.StringNull;
				else
					p_strEntryName.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strEntryName);
       
      
				TransactionParameter p_dtStartDateTimeUTC = new TransactionParameter();
				p_dtStartDateTimeUTC.Type = ParameterType.Input;            
				p_dtStartDateTimeUTC.Value = p_SchedPrefsEntry.dtStartDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				if (p_SchedPrefsEntry.dtStartDateTimeUTC_NULL_)
					p_dtStartDateTimeUTC.DataType = ParameterDataType.DateTimeNull;
				else
					p_dtStartDateTimeUTC.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(p_dtStartDateTimeUTC);
       
      
				TransactionParameter p_dtStopDateTimeUTC = new TransactionParameter();
				p_dtStopDateTimeUTC.Type = ParameterType.Input;            
				// Stop uses the same invariant millisecond pattern as start, so both bounds reach
				// the server in one format.
				p_dtStopDateTimeUTC.Value = p_SchedPrefsEntry.dtStopDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				if (p_SchedPrefsEntry.dtStopDateTimeUTC_NULL_)
					p_dtStopDateTimeUTC.DataType = ParameterDataType.DateTimeNull;
				else
					p_dtStopDateTimeUTC.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(p_dtStopDateTimeUTC);
       
      
				TransactionParameter p_bIsDefault = new TransactionParameter();
				p_bIsDefault.Type = ParameterType.Input;            
				// The bool is sent as its .NET text form, "True" or "False". Its null flag only
				// switches the declared type between Bool and BoolNull.
				p_bIsDefault.Value = p_SchedPrefsEntry.bIsDefault.ToString();
				if (p_SchedPrefsEntry.bIsDefault_NULL_)
					p_bIsDefault.DataType = ParameterDataType.BoolNull;
				else
					p_bIsDefault.DataType = ParameterDataType.Bool;
				transactionData.Parameters.Add(p_bIsDefault);
       
      
				TransactionParameter p_dtModifyDateTimeUTC = new TransactionParameter();
				p_dtModifyDateTimeUTC.Type = ParameterType.Input;            
				p_dtModifyDateTimeUTC.Value = p_SchedPrefsEntry.dtModifyDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				if (p_SchedPrefsEntry.dtModifyDateTimeUTC_NULL_)
					p_dtModifyDateTimeUTC.DataType = ParameterDataType.DateTimeNull;
				else
					p_dtModifyDateTimeUTC.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(p_dtModifyDateTimeUTC);
       
      
				TransactionParameter p_strModifierUserID = new TransactionParameter();
				p_strModifierUserID.Type = ParameterType.Input;
				if (p_SchedPrefsEntry.strModifierUserID != null)
					p_strModifierUserID.Value = p_SchedPrefsEntry.strModifierUserID.ToString();
				if (p_SchedPrefsEntry.strModifierUserID_NULL_)
					p_strModifierUserID.DataType = ParameterDataType.StringNull;
				else
					p_strModifierUserID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strModifierUserID);
       
      
				TransactionParameter p_nVersion = new TransactionParameter();
				p_nVersion.Type = ParameterType.Input;            
				// Version is sent as text and its null flag selects LongNull, following the same
				// pattern as the other numeric fields.
				p_nVersion.Value = p_SchedPrefsEntry.nVersion.ToString();
				if (p_SchedPrefsEntry.nVersion_NULL_)
					p_nVersion.DataType = ParameterDataType.LongNull;
				else
					p_nVersion.DataType = ParameterDataType.Long;
				transactionData.Parameters.Add(p_nVersion);
       
       
				TransactionParameter p_nSuccessCodeParameter = new TransactionParameter();  // the ref parameter p_nSuccessCode receives its value
				p_nSuccessCodeParameter.Type = ParameterType.OutputDefinition;
				p_nSuccessCodeParameter.DataType = ParameterDataType.Long;
				transactionData.Parameters.Add(p_nSuccessCodeParameter);
       

        
				//Execute the Transaction
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

				//Check for a successful execution
				if (TransactionClient.Execute(ref transactionData))
				{
					// Execute runs the transaction in place through the ref argument, so the
					// result set read below belongs to the TransactionData that Execute hands
					// back.
					TraceTopics.OptimizerClientTrans.note("Output parameters: ");
					// As in the End method, more than 9 rows is required, because the success code
					// sits at row index 9 behind the nine inputs.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 9)
					{
						// When the null indicator in column 2 is 1, the ref argument is left
						// untouched, so the caller sees its original value.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1)
						{
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
						}
						else if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
						{
							// Only this branch writes to the ref parameter. An empty column 3 also
							// leaves the caller's value in place.
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_nSuccessCode);
						}
						else
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[9][3])");
					}
					else
					{
						// The scope is reset before the format exception, so a malformed result
						// does not leave this call's provider or read-only settings on the shared
						// scope.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// After a successful read the scope goes back to its defaults, which matches
					// the End method's success path.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
				}
				else
				{
					// When Execute returns false, the scope is reset, the warning message is
					// stored in LastError and logged, and an IceLibException with the generic
					// execution error string is thrown.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					IceLibException exc = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					TransactionClient.LastError = transactionData.WarningMessage;
					throw exc;
				}

			}
			finally { if(null != traceScope) traceScope.Dispose(); }
		}
		#endregion

		/// <summary>
		/// Starts the same schedule preferences entry insert as the synchronous method, with
		/// identical parameters in identical order, but returns an IAsyncResult from BeginExecute
		/// instead of waiting. The shared scope defaults applied here are not reset inside this
		/// method.
		/// </summary>
		public IAsyncResult BeginInsertSchedulePreferencesEntry(AsyncCallback callback, object state, CSchedulePreferencesEntry p_SchedPrefsEntry)
		{
			ScopeTrace traceScope = TraceTopics.OptimizerClientTrans.scope();
			try
			{

				TransactionData transactionData = new TransactionData();
				transactionData.ProcedureName = "InsertSchedulePreferencesEntry";
				transactionData.TransactionName = "spo_ins_SchedPrefsEntry"; 
				// The provider and read-only defaults go onto the shared scope before any
				// parameter is built, as in the synchronous version.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) 
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1"; 
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) 
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False"); 
				// The parameter order must stay the same as in InsertSchedulePreferencesEntry, so
				// that the success-code definition again lands at index 9.
				TransactionParameter p_strSchedulePreferencesEntryID = new TransactionParameter();
				p_strSchedulePreferencesEntryID.Type = ParameterType.Input;
				if (p_SchedPrefsEntry.strSchedulePreferencesEntryID != null)
					p_strSchedulePreferencesEntryID.Value = p_SchedPrefsEntry.strSchedulePreferencesEntryID.ToString();
				if (p_SchedPrefsEntry.strSchedulePreferencesEntryID_NULL_)
					p_strSchedulePreferencesEntryID.DataType = ParameterDataType.StringNull;
				else
					p_strSchedulePreferencesEntryID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strSchedulePreferencesEntryID);
       
      
				TransactionParameter p_strAgentID = new TransactionParameter();
				p_strAgentID.Type = ParameterType.Input;
				if (p_SchedPrefsEntry.strAgentID != null)
					p_strAgentID.Value = p_SchedPrefsEntry.strAgentID.ToString();
				if (p_SchedPrefsEntry.strAgentID_NULL_)
					p_strAgentID.DataType = ParameterDataType.StringNull;
				else
					p_strAgentID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strAgentID);
       
      
				TransactionParameter p_strEntryName = new TransactionParameter();
				p_strEntryName.Type = ParameterType.Input;
				if (p_SchedPrefsEntry.strEntryName != null)
					p_strEntryName.Value = p_SchedPrefsEntry.strEntryName.ToString();
				if (p_SchedPrefsEntry.strEntryName_NULL_)
					p_strEntryName.DataType = ParameterDataType.StringNull;
				else
					p_strEntryName.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strEntryName);
       
      
				TransactionParameter p_dtStartDateTimeUTC = new TransactionParameter();
				p_dtStartDateTimeUTC.Type = ParameterType.Input;            
				p_dtStartDateTimeUTC.Value = p_SchedPrefsEntry.dtStartDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				if (p_SchedPrefsEntry.dtStartDateTimeUTC_NULL_)
					p_dtStartDateTimeUTC.DataType = ParameterDataType.DateTimeNull;
				else
					p_dtStartDateTimeUTC.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(p_dtStartDateTimeUTC);
       
      
				TransactionParameter p_dtStopDateTimeUTC = new TransactionParameter();
				p_dtStopDateTimeUTC.Type = ParameterType.Input;            
				p_dtStopDateTimeUTC.Value = p_SchedPrefsEntry.dtStopDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				if (p_SchedPrefsEntry.dtStopDateTimeUTC_NULL_)
					p_dtStopDateTimeUTC.DataType = ParameterDataType.DateTimeNull;
				else
					p_dtStopDateTimeUTC.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(p_dtStopDateTimeUTC);
       
      
				TransactionParameter p_bIsDefault = new TransactionParameter();
				p_bIsDefault.Type = ParameterType.Input;            
				p_bIsDefault.Value = p_SchedPrefsEntry.bIsDefault.ToString();
				if (p_SchedPrefsEntry.bIsDefault_NULL_)
					p_bIsDefault.DataType = ParameterDataType.BoolNull;
				else
					p_bIsDefault.DataType = ParameterDataType.Bool;
				transactionData.Parameters.Add(p_bIsDefault);
       
      
				TransactionParameter p_dtModifyDateTimeUTC = new TransactionParameter();
				p_dtModifyDateTimeUTC.Type = ParameterType.Input;            
				p_dtModifyDateTimeUTC.Value = p_SchedPrefsEntry.dtModifyDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				if (p_SchedPrefsEntry.dtModifyDateTimeUTC_NULL_)
					p_dtModifyDateTimeUTC.DataType = ParameterDataType.DateTimeNull;
				else
					p_dtModifyDateTimeUTC.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(p_dtModifyDateTimeUTC);
       
      
				TransactionParameter p_strModifierUserID = new TransactionParameter();
				p_strModifierUserID.Type = ParameterType.Input;
				if (p_SchedPrefsEntry.strModifierUserID != null)
					p_strModifierUserID.Value = p_SchedPrefsEntry.strModifierUserID.ToString();
				if (p_SchedPrefsEntry.strModifierUserID_NULL_)
					p_strModifierUserID.DataType = ParameterDataType.StringNull;
				else
					p_strModifierUserID.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(p_strModifierUserID);
       
      
				TransactionParameter p_nVersion = new TransactionParameter();
				p_nVersion.Type = ParameterType.Input;            
				p_nVersion.Value = p_SchedPrefsEntry.nVersion.ToString();
				if (p_SchedPrefsEntry.nVersion_NULL_)
					p_nVersion.DataType = ParameterDataType.LongNull;
				else
					p_nVersion.DataType = ParameterDataType.Long;
				transactionData.Parameters.Add(p_nVersion);
       
       
				// The output definition comes last, after the nine inputs, and this fixes its
				// result row at index 9.
				TransactionParameter p_nSuccessCode = new TransactionParameter();
				p_nSuccessCode.Type = ParameterType.OutputDefinition;
				p_nSuccessCode.DataType = ParameterDataType.Long;
				transactionData.Parameters.Add(p_nSuccessCode);
       

        
				//Execute the Transaction
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

				// The caller's callback and state are passed through unchanged, and the returned
				// handle identifies this transaction when it is completed.
				return TransactionClient.BeginExecute(transactionData, callback, state);
			}
			finally { if(null != traceScope) traceScope.Dispose(); }
		}
	}
}
