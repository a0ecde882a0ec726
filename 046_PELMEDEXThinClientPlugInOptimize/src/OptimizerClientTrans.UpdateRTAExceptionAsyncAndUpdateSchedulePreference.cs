/*
 * Sends update transactions for an RTA exception and a schedule preference through the shared
 * TransactionClient, and reads back one integer success code from each. The RTA exception update
 * is split into an asynchronous pair: BeginUpdateRTAException turns the CRTAException fields into
 * an ordered parameter list and starts execution, and EndUpdateRTAException must then be called
 * with the returned IAsyncResult to read the result and reset the settings.
 * UpdateSchedulePreference does the same build-and-read in one synchronous call. All three share
 * TransactionClient.TransactionSettingsTransactionScope, whose Provider and ReadOnly values are
 * filled in only when still at their defaults and are reset once a result has been handled. The
 * success code is read from a fixed result-set row whose index equals the output parameter's
 * position in the list.
 */
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Summary description for OptimizerClientTrans.
	/// </summary>
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// DT for Async Operation UpdateRTAException
		/// </summary>
		public IAsyncResult BeginUpdateRTAException(AsyncCallback callback, object state, PELMEDEX.ThinClient.PlugIn.Optimizer.CRTAException p_RTAException)
		{
			// The using block disposes the trace scope on every exit from the method, including
			// when BeginExecute throws.
			using (ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope())
			{
				// Holds the handle from BeginExecute; the caller must later pass it to
				// EndUpdateRTAException to get the success code.
				IAsyncResult asyncResult;

				//Create transaction object and set DT name and procedure name.
				TransactionData transactionData = new TransactionData();
				// ProcedureName labels the operation, while TransactionName is the name the client
				// executes and the name written to the verbose trace before execution.
				transactionData.ProcedureName = "UpdateRTAException";
				// Execution is by name only, so this string must stay in step with the server-side
				// transaction.
				transactionData.TransactionName = "spo_update_RTAException";

				//Add settings to the transaction.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					// Provider is overwritten only while it still equals the library default, so a
					// value the caller set on the shared scope beforehand is kept; it stays set
					// until EndUpdateRTAException calls Reset.
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					// Boolean.Parse("False") yields false, marking the transaction as writing. As
					// with Provider, a ReadOnly value already changed from the default is left
					// alone.
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
				}
        
        // INPUT parm: p_strRTAExceptionID VARCHAR
      	TransactionParameter parm_p_strRTAExceptionID = new TransactionParameter();
	      // Every parameter block below follows one pattern: mark the direction, copy the value,
	      // choose the data type from the matching _NULL_ flag, then append the parameter to the
	      // list.
	      parm_p_strRTAExceptionID.Type = ParameterType.Input;
	      // For strings, the value is copied only when the field is non-null. Otherwise Value is
	      // left unset, and the _NULL_ flag alone decides whether a DB null is sent.
	      if (p_RTAException.strRTAExceptionID != null)
	      {
	      	parm_p_strRTAExceptionID.Value = p_RTAException.strRTAExceptionID.ToString();
	      }	
        // The VarcharDBNULL type marks the parameter as a database NULL whatever Value holds. The
        // flag is read independently of the null check above, so a non-null string with the flag
        // set is still sent as NULL.
        if (p_RTAException.strRTAExceptionID_NULL_)
        {
          parm_p_strRTAExceptionID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strRTAExceptionID.DataType = ParameterDataType.Varchar;
        }	      
	      // Parameters are positional: the order of these Add calls fixes each parameter's place
	      // in the list, and the success-code row index read in EndUpdateRTAException depends on
	      // it.
	      transactionData.Parameters.Add(parm_p_strRTAExceptionID);	      

        // INPUT parm: p_strScheduleID VARCHAR
      	TransactionParameter parm_p_strScheduleID = new TransactionParameter();
	      parm_p_strScheduleID.Type = ParameterType.Input;
	      if (p_RTAException.strScheduleID != null)
	      {
	      	// ToString on a string returns the same text; the value goes into the parameter
	      	// unchanged.
	      	parm_p_strScheduleID.Value = p_RTAException.strScheduleID.ToString();
	      }	
        if (p_RTAException.strScheduleID_NULL_)
        {
          parm_p_strScheduleID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strScheduleID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strScheduleID);	      

        // INPUT parm: p_strAgentID VARCHAR
      	TransactionParameter parm_p_strAgentID = new TransactionParameter();
	      parm_p_strAgentID.Type = ParameterType.Input;
	      if (p_RTAException.strAgentID != null)
	      {
	      	parm_p_strAgentID.Value = p_RTAException.strAgentID.ToString();
	      }	
        if (p_RTAException.strAgentID_NULL_)
        {
          parm_p_strAgentID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strAgentID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strAgentID);	      

        // INPUT parm: p_strSchedulingUnit VARCHAR
      	TransactionParameter parm_p_strSchedulingUnit = new TransactionParameter();
	      parm_p_strSchedulingUnit.Type = ParameterType.Input;
	      if (p_RTAException.strSchedulingUnit != null)
	      {
	      	parm_p_strSchedulingUnit.Value = p_RTAException.strSchedulingUnit.ToString();
	      }	
        if (p_RTAException.strSchedulingUnit_NULL_)
        {
          parm_p_strSchedulingUnit.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strSchedulingUnit.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strSchedulingUnit);	      

        // INPUT parm: p_strShift VARCHAR
      	TransactionParameter parm_p_strShift = new TransactionParameter();
	      parm_p_strShift.Type = ParameterType.Input;
	      if (p_RTAException.strShift != null)
	      {
	      	parm_p_strShift.Value = p_RTAException.strShift.ToString();
	      }	
        if (p_RTAException.strShift_NULL_)
        {
          parm_p_strShift.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strShift.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strShift);	      

        // INPUT parm: p_strStatusKey VARCHAR
      	TransactionParameter parm_p_strStatusKey = new TransactionParameter();
	      parm_p_strStatusKey.Type = ParameterType.Input;
	      if (p_RTAException.strStatusKey != null)
	      {
	      	parm_p_strStatusKey.Value = p_RTAException.strStatusKey.ToString();
	      }	
        if (p_RTAException.strStatusKey_NULL_)
        {
          parm_p_strStatusKey.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strStatusKey.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strStatusKey);	      

        // INPUT parm: p_strScheduledActivityID VARCHAR
      	TransactionParameter parm_p_strScheduledActivityID = new TransactionParameter();
	      parm_p_strScheduledActivityID.Type = ParameterType.Input;
	      if (p_RTAException.strScheduledActivityID != null)
	      {
	      	parm_p_strScheduledActivityID.Value = p_RTAException.strScheduledActivityID.ToString();
	      }	
        if (p_RTAException.strScheduledActivityID_NULL_)
        {
          parm_p_strScheduledActivityID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strScheduledActivityID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strScheduledActivityID);	      

        // INPUT parm: p_strBeforeActualActivityID VARCHAR
      	TransactionParameter parm_p_strBeforeActualActivityID = new TransactionParameter();
	      parm_p_strBeforeActualActivityID.Type = ParameterType.Input;
	      if (p_RTAException.strBeforeActualActivityID != null)
	      {
	      	parm_p_strBeforeActualActivityID.Value = p_RTAException.strBeforeActualActivityID.ToString();
	      }	
        if (p_RTAException.strBeforeActualActivityID_NULL_)
        {
          parm_p_strBeforeActualActivityID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strBeforeActualActivityID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strBeforeActualActivityID);	      

        // INPUT parm: p_strAfterActualActivityID VARCHAR
      	TransactionParameter parm_p_strAfterActualActivityID = new TransactionParameter();
	      parm_p_strAfterActualActivityID.Type = ParameterType.Input;
	      if (p_RTAException.strAfterActualActivityID != null)
	      {
	      	parm_p_strAfterActualActivityID.Value = p_RTAException.strAfterActualActivityID.ToString();
	      }	
        if (p_RTAException.strAfterActualActivityID_NULL_)
        {
          parm_p_strAfterActualActivityID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strAfterActualActivityID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strAfterActualActivityID);	      

        // INPUT parm: p_dtStartDateTimeUTC TIMESTAMP
      	TransactionParameter parm_p_dtStartDateTimeUTC = new TransactionParameter();
	      parm_p_dtStartDateTimeUTC.Type = ParameterType.Input;
	      // Timestamps are always formatted, even when flagged null, using the invariant culture
	      // and a fixed 24-hour pattern with milliseconds. For example, 2:07:09.25 PM becomes
	      // "14:07:09.250" after the date part, with no culture-specific separators.
	      parm_p_dtStartDateTimeUTC.Value = p_RTAException.dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
        // When the flag is set, TimestampDBNULL makes the formatted value irrelevant, so an unset
        // DateTime field can be sent safely as NULL.
        if (p_RTAException.dtStartDateTimeUTC_NULL_)
        {
          parm_p_dtStartDateTimeUTC.DataType = ParameterDataType.TimestampDBNULL;
        }
        else
        {
	      parm_p_dtStartDateTimeUTC.DataType = ParameterDataType.Timestamp;
        }	      
	      transactionData.Parameters.Add(parm_p_dtStartDateTimeUTC);	      

        // INPUT parm: p_dtStartDateTime TIMESTAMP
      	TransactionParameter parm_p_dtStartDateTime = new TransactionParameter();
	      parm_p_dtStartDateTime.Type = ParameterType.Input;
	      // This local start time uses the same invariant format as the UTC value above. No
	      // time-zone conversion is done here; each field is sent as stored.
	      parm_p_dtStartDateTime.Value = p_RTAException.dtStartDateTime.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
        if (p_RTAException.dtStartDateTime_NULL_)
        {
          parm_p_dtStartDateTime.DataType = ParameterDataType.TimestampDBNULL;
        }
        else
        {
	      parm_p_dtStartDateTime.DataType = ParameterDataType.Timestamp;
        }	      
	      transactionData.Parameters.Add(parm_p_dtStartDateTime);	      

        // INPUT parm: p_nSecsOutOfAdherence INTEGER
      	TransactionParameter parm_p_nSecsOutOfAdherence = new TransactionParameter();
	      parm_p_nSecsOutOfAdherence.Type = ParameterType.Input;
	      // Integer fields are value types, so there is no null check. The number is always
	      // converted, and only the _NULL_ flag turns it into a database NULL.
	      parm_p_nSecsOutOfAdherence.Value = p_RTAException.nSecsOutOfAdherence.ToString();
        if (p_RTAException.nSecsOutOfAdherence_NULL_)
        {
          parm_p_nSecsOutOfAdherence.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nSecsOutOfAdherence.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nSecsOutOfAdherence);	      

        // INPUT parm: p_nExceptionType INTEGER
      	TransactionParameter parm_p_nExceptionType = new TransactionParameter();
	      parm_p_nExceptionType.Type = ParameterType.Input;
	      parm_p_nExceptionType.Value = p_RTAException.nExceptionType.ToString();
        if (p_RTAException.nExceptionType_NULL_)
        {
          parm_p_nExceptionType.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nExceptionType.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nExceptionType);	      

        // INPUT parm: p_nExcused INTEGER
      	TransactionParameter parm_p_nExcused = new TransactionParameter();
	      parm_p_nExcused.Type = ParameterType.Input;
	      // Like the other integer fields, nExcused and nExcusedLength are sent as separate
	      // values. Their range and meaning are not checked on this side.
	      parm_p_nExcused.Value = p_RTAException.nExcused.ToString();
        if (p_RTAException.nExcused_NULL_)
        {
          parm_p_nExcused.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nExcused.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nExcused);	      

        // INPUT parm: p_nExcusedLength INTEGER
      	TransactionParameter parm_p_nExcusedLength = new TransactionParameter();
	      parm_p_nExcusedLength.Type = ParameterType.Input;
	      parm_p_nExcusedLength.Value = p_RTAException.nExcusedLength.ToString();
        if (p_RTAException.nExcusedLength_NULL_)
        {
          parm_p_nExcusedLength.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nExcusedLength.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nExcusedLength);	      

        // INPUT parm: p_nReason INTEGER
      	TransactionParameter parm_p_nReason = new TransactionParameter();
	      parm_p_nReason.Type = ParameterType.Input;
	      parm_p_nReason.Value = p_RTAException.nReason.ToString();
        if (p_RTAException.nReason_NULL_)
        {
          parm_p_nReason.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nReason.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nReason);	      

        // INPUT parm: p_strReasonDescription VARCHAR
      	TransactionParameter parm_p_strReasonDescription = new TransactionParameter();
	      parm_p_strReasonDescription.Type = ParameterType.Input;
	      if (p_RTAException.strReasonDescription != null)
	      {
	      	parm_p_strReasonDescription.Value = p_RTAException.strReasonDescription.ToString();
	      }	
        if (p_RTAException.strReasonDescription_NULL_)
        {
          parm_p_strReasonDescription.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strReasonDescription.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strReasonDescription);	      

        // INPUT parm: p_strReviewerID VARCHAR
      	TransactionParameter parm_p_strReviewerID = new TransactionParameter();
	      parm_p_strReviewerID.Type = ParameterType.Input;
	      if (p_RTAException.strReviewerID != null)
	      {
	      	parm_p_strReviewerID.Value = p_RTAException.strReviewerID.ToString();
	      }	
        if (p_RTAException.strReviewerID_NULL_)
        {
          parm_p_strReviewerID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strReviewerID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strReviewerID);	      

        // INPUT parm: p_dtReviewDateTimeUTC TIMESTAMP
      	TransactionParameter parm_p_dtReviewDateTimeUTC = new TransactionParameter();
	      parm_p_dtReviewDateTimeUTC.Type = ParameterType.Input;
	      // The review and modify timestamps use the same invariant format as the start times, so
	      // the server receives one consistent text layout.
	      parm_p_dtReviewDateTimeUTC.Value = p_RTAException.dtReviewDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
        if (p_RTAException.dtReviewDateTimeUTC_NULL_)
        {
          parm_p_dtReviewDateTimeUTC.DataType = ParameterDataType.TimestampDBNULL;
        }
        else
        {
	      parm_p_dtReviewDateTimeUTC.DataType = ParameterDataType.Timestamp;
        }	      
	      transactionData.Parameters.Add(parm_p_dtReviewDateTimeUTC);	      

        // INPUT parm: p_dtModifyDateTimeUTC TIMESTAMP
      	TransactionParameter parm_p_dtModifyDateTimeUTC = new TransactionParameter();
	      parm_p_dtModifyDateTimeUTC.Type = ParameterType.Input;
	      parm_p_dtModifyDateTimeUTC.Value = p_RTAException.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
        if (p_RTAException.dtModifyDateTimeUTC_NULL_)
        {
          parm_p_dtModifyDateTimeUTC.DataType = ParameterDataType.TimestampDBNULL;
        }
        else
        {
	      parm_p_dtModifyDateTimeUTC.DataType = ParameterDataType.Timestamp;
        }	      
	      transactionData.Parameters.Add(parm_p_dtModifyDateTimeUTC);	      

        // INPUT parm: p_strModifierUserID VARCHAR
      	TransactionParameter parm_p_strModifierUserID = new TransactionParameter();
	      parm_p_strModifierUserID.Type = ParameterType.Input;
	      if (p_RTAException.strModifierUserID != null)
	      {
	      	parm_p_strModifierUserID.Value = p_RTAException.strModifierUserID.ToString();
	      }	
        if (p_RTAException.strModifierUserID_NULL_)
        {
          parm_p_strModifierUserID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strModifierUserID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strModifierUserID);	      

        // INPUT parm: p_nVersion INTEGER
      	TransactionParameter parm_p_nVersion = new TransactionParameter();
	      parm_p_nVersion.Type = ParameterType.Input;
	      // nVersion is the 22nd input, counting from the first ID (21 inputs precede it). The
	      // output parameter added next therefore sits at zero-based position 22.
	      parm_p_nVersion.Value = p_RTAException.nVersion.ToString();
        if (p_RTAException.nVersion_NULL_)
        {
          parm_p_nVersion.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nVersion.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nVersion);	      

        // OUTPUT parm: p_nSuccessCode INTEGER
				TransactionParameter parm_p_nSuccessCode = new TransactionParameter();
				// An output parameter carries only direction and type; no Value is set, because
				// the server fills it in. After execution it is read back from result row 22.
				parm_p_nSuccessCode.Type = ParameterType.Output;
				parm_p_nSuccessCode.DataType = ParameterDataType.Integer;
				transactionData.Parameters.Add(parm_p_nSuccessCode);

				// The verbose trace dumps the full parameter list before sending, which is the
				// place to check values and NULL types when a call misbehaves.
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

				//Start the asynchronous execution of the transaction.
			    asyncResult = this.TransactionClient.BeginExecute(transactionData, callback, state);

				// BeginExecute is handed the caller's callback and state unchanged. The scope
				// settings set above are not reset here, so EndUpdateRTAException must follow to
				// reset them.
				return asyncResult;
			}
		} // End DT BeginUpdateRTAException

		/// <summary>
		/// DT for End Operation UpdateRTAException
		/// </summary>
		public void EndUpdateRTAException(IAsyncResult result, out long p_nSuccessCode)
		{
			// The using block ends the trace scope on return and on each of the throw paths below.
			using (ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope())
			{            

				// An out parameter must be assigned before any return or throw, so it starts at 0.
				// It stays 0 when the server returns NULL or an empty value.
				p_nSuccessCode = new System.Int32();

				// EndExecute fills this in with the completed transaction, including the ResultSet
				// that holds output values.
				TransactionData transactionData;

				//Get the result of the transaction.
				if (this.TransactionClient.EndExecute(result, out transactionData))
				{
					// The success code is zeroed again so the value read below always starts from
					// 0.
					p_nSuccessCode = new System.Int32();

					//Add settings to the transaction.
					if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
					{
						// The same default-only Provider and ReadOnly assignments as in
						// BeginUpdateRTAException are applied to the shared scope. Any value
						// already set is left unchanged until the Reset calls below.
						TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
					}
					if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
					{
						TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
					}

					TraceTopics.OptimizerClientTrans.note("Output parameters: ");
					// Row 22 holds the output parameter, the 23rd in the list built by
					// BeginUpdateRTAException. At least 23 rows are needed; with 22 or fewer, the
					// else branch treats the result as badly formatted.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 22)
					{
						// Column 2 is converted to a number, and a value of 1 marks a NULL output.
						// In that case p_nSuccessCode keeps its 0.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[22][2].ToString()) == 1) //column 2 is nullindicator column
						{
							//null indicator being set = true so convert as null
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[22][3] = NULL");
						}
						else if (transactionData.ResultSet.Tables[0].Rows[22][3].ToString().Length > 0)
						{
							// Column 3 holds the value. Convert.ToInt64 widens the server's
							// INTEGER into the long out parameter; for example, a stored 1 becomes
							// 1L.
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[22][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[22][3] = {}", p_nSuccessCode);
						}					
						else
						{
							// The column exists but its text is empty, so there is nothing to
							// convert and the code stays 0.
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[22][3])");
						}
					}
					else
					{
						// The shared settings are reset before throwing, so the next transaction
						// on this client starts from defaults.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (22) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = "Column index (22) out of range for "+"transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
						// LastError carries the detail text, while the exception uses the client's
						// generic data-format message; callers that need specifics read LastError.
						throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
					}
					// On the normal path, Reset also runs after the output is read, clearing the
					// Provider and ReadOnly values set during Begin.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
				}
				else
				{
					// EndExecute returned false, so the transaction failed on the server or in
					// transport; no output is read.
					TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");

					// The out parameter is set to 0 again before throwing, so the method still
					// assigns it on this path.
					p_nSuccessCode =0;

					// Reset runs before the exception is built and thrown, so a failed call leaves
					// no settings behind on the shared scope.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					TransactionClient.LastError = transactionData.WarningMessage;
					// The generic execution-error text goes into the exception, and the server's
					// warning message goes into LastError for callers that need the reason.
					throw iceLibException;
				}
			}
		} // End DT EndUpdateRTAException

		/// <summary>
		/// DT for UpdateSchedulePreference
		/// </summary>
		public void UpdateSchedulePreference(PELMEDEX.ThinClient.PlugIn.Optimizer.CSchedulePreference p_SchedulePreference,
			ref long p_nSuccessCode)
		{
			// Unlike the RTA exception pair, this method builds, executes and reads in one call,
			// blocking until the transaction completes.
			using (ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope())
			{
				//Create transaction object and set DT name and procedure name.
				TransactionData transactionData = new TransactionData();
				transactionData.ProcedureName = "UpdateSchedulePreference";
				// As above, TransactionName is the name the client executes; it must match the
				// server-side transaction.
				transactionData.TransactionName = "spo_upd_SchedulePreference";

				//Add settings to the transaction.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					// Provider and ReadOnly are filled in only when still at the library defaults,
					// using the same values as the RTA exception calls; Reset clears them after
					// execution.
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
				}
        
        // INPUT parm: p_strSchedulePreferenceID VARCHAR
      	TransactionParameter parm_p_strSchedulePreferenceID = new TransactionParameter();
	      // Parameters follow the same direction, value, NULL-type and append pattern as in
	      // BeginUpdateRTAException. Their order fixes the output row index read below.
	      parm_p_strSchedulePreferenceID.Type = ParameterType.Input;
	      if (p_SchedulePreference.strSchedulePreferenceID != null)
	      {
	      	parm_p_strSchedulePreferenceID.Value = p_SchedulePreference.strSchedulePreferenceID.ToString();
	      }	
        // The _NULL_ flag, not the null check above, chooses VarcharDBNULL, so the flag alone
        // decides whether the server sees NULL.
        if (p_SchedulePreference.strSchedulePreferenceID_NULL_)
        {
          parm_p_strSchedulePreferenceID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strSchedulePreferenceID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strSchedulePreferenceID);	      

        // INPUT parm: p_strSchedulePreferencesEntryID VARCHAR
      	TransactionParameter parm_p_strSchedulePreferencesEntryID = new TransactionParameter();
	      parm_p_strSchedulePreferencesEntryID.Type = ParameterType.Input;
	      if (p_SchedulePreference.strSchedulePreferencesEntryID != null)
	      {
	      	parm_p_strSchedulePreferencesEntryID.Value = p_SchedulePreference.strSchedulePreferencesEntryID.ToString();
	      }	
        if (p_SchedulePreference.strSchedulePreferencesEntryID_NULL_)
        {
          parm_p_strSchedulePreferencesEntryID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strSchedulePreferencesEntryID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strSchedulePreferencesEntryID);	      

        // INPUT parm: p_dtStartDateTimeUTC TIMESTAMP
      	TransactionParameter parm_p_dtStartDateTimeUTC = new TransactionParameter();
	      parm_p_dtStartDateTimeUTC.Type = ParameterType.Input;
	      // The start timestamp uses the invariant millisecond format and is always converted;
	      // TimestampDBNULL covers the flagged case.
	      parm_p_dtStartDateTimeUTC.Value = p_SchedulePreference.dtStartDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
        if (p_SchedulePreference.dtStartDateTimeUTC_NULL_)
        {
          parm_p_dtStartDateTimeUTC.DataType = ParameterDataType.TimestampDBNULL;
        }
        else
        {
	      parm_p_dtStartDateTimeUTC.DataType = ParameterDataType.Timestamp;
        }	      
	      transactionData.Parameters.Add(parm_p_dtStartDateTimeUTC);	      

        // INPUT parm: p_nLength INTEGER
      	TransactionParameter parm_p_nLength = new TransactionParameter();
	      parm_p_nLength.Type = ParameterType.Input;
	      // nLength and nRating are sent as integers converted to text; the DBNULL type is chosen
	      // only by their _NULL_ flags.
	      parm_p_nLength.Value = p_SchedulePreference.nLength.ToString();
        if (p_SchedulePreference.nLength_NULL_)
        {
          parm_p_nLength.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nLength.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nLength);	      

        // INPUT parm: p_strActivityTypeID VARCHAR
      	TransactionParameter parm_p_strActivityTypeID = new TransactionParameter();
	      parm_p_strActivityTypeID.Type = ParameterType.Input;
	      if (p_SchedulePreference.strActivityTypeID != null)
	      {
	      	parm_p_strActivityTypeID.Value = p_SchedulePreference.strActivityTypeID.ToString();
	      }	
        if (p_SchedulePreference.strActivityTypeID_NULL_)
        {
          parm_p_strActivityTypeID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strActivityTypeID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strActivityTypeID);	      

        // INPUT parm: p_nRating INTEGER
      	TransactionParameter parm_p_nRating = new TransactionParameter();
	      parm_p_nRating.Type = ParameterType.Input;
	      parm_p_nRating.Value = p_SchedulePreference.nRating.ToString();
        if (p_SchedulePreference.nRating_NULL_)
        {
          parm_p_nRating.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nRating.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nRating);	      

        // INPUT parm: p_dtModifyDateTimeUTC TIMESTAMP
      	TransactionParameter parm_p_dtModifyDateTimeUTC = new TransactionParameter();
	      parm_p_dtModifyDateTimeUTC.Type = ParameterType.Input;
	      parm_p_dtModifyDateTimeUTC.Value = p_SchedulePreference.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
        if (p_SchedulePreference.dtModifyDateTimeUTC_NULL_)
        {
          parm_p_dtModifyDateTimeUTC.DataType = ParameterDataType.TimestampDBNULL;
        }
        else
        {
	      parm_p_dtModifyDateTimeUTC.DataType = ParameterDataType.Timestamp;
        }	      
	      transactionData.Parameters.Add(parm_p_dtModifyDateTimeUTC);	      

        // INPUT parm: p_strModifierUserID VARCHAR
      	TransactionParameter parm_p_strModifierUserID = new TransactionParameter();
	      parm_p_strModifierUserID.Type = ParameterType.Input;
	      if (p_SchedulePreference.strModifierUserID != null)
	      {
	      	parm_p_strModifierUserID.Value = p_SchedulePreference.strModifierUserID.ToString();
	      }	
        if (p_SchedulePreference.strModifierUserID_NULL_)
        {
          parm_p_strModifierUserID.DataType = ParameterDataType.VarcharDBNULL;
        }
        else
        {
	      parm_p_strModifierUserID.DataType = ParameterDataType.Varchar;
        }	      
	      transactionData.Parameters.Add(parm_p_strModifierUserID);	      

        // INPUT parm: p_nVersion INTEGER
      	TransactionParameter parm_p_nVersion = new TransactionParameter();
	      parm_p_nVersion.Type = ParameterType.Input;
	      // nVersion is the ninth input, so the output parameter appended next sits at zero-based
	      // position 9.
	      parm_p_nVersion.Value = p_SchedulePreference.nVersion.ToString();
        if (p_SchedulePreference.nVersion_NULL_)
        {
          parm_p_nVersion.DataType = ParameterDataType.IntegerDBNULL;
        }
        else
        {
	      parm_p_nVersion.DataType = ParameterDataType.Integer;
        }	      
	      transactionData.Parameters.Add(parm_p_nVersion);	      

        // OUTPUT parm: p_nSuccessCode INTEGER
				TransactionParameter parm_p_nSuccessCode = new TransactionParameter();
				// The output has no Value and is read back from result row 9 after Execute.
				parm_p_nSuccessCode.Type = ParameterType.Output;
				parm_p_nSuccessCode.DataType = ParameterDataType.Integer;
				transactionData.Parameters.Add(parm_p_nSuccessCode);

				// The full parameter list is traced before execution for checking values and NULL
				// types.
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

				//Execute the transaction
        if (this.TransactionClient.Execute(ref transactionData))
        {
					TraceTopics.OptimizerClientTrans.note("Output parameters: ");
					// Row 9 is the output parameter, the tenth in the list. Ten or more rows are
					// needed; otherwise the result is treated as badly formatted.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 9)
					{
						// A 1 in column 2 means the server returned NULL, in which case the ref
						// parameter is left exactly as the caller passed it in.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1) //column 2 is nullindicator column
						{
							//null indicator being set = true so convert as null
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
						}
						else if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
						{
							// Only here is the caller's ref value replaced. Unlike
							// EndUpdateRTAException, this method does not zero it first, so NULL
							// or empty results keep the incoming value.
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_nSuccessCode);
						}					
						else
						{
							// An empty column 3 also leaves the caller's value untouched.
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[9][3])");
						}
					}
					else
					{
						// The shared settings are reset before the format error is thrown, so
						// later calls are not affected.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = "Column index (9) out of range for "+"transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
						// The exception carries the generic data-format message, and the row
						// detail goes into LastError.
						throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
					}
          // Reset on the success path clears Provider and ReadOnly so the next transaction on this
          // client starts from defaults.
          TransactionClient.TransactionSettingsTransactionScope.Reset();
				}
				else
                {
						// Execute returned false: the settings are reset first, and the ref
						// success code is left unchanged.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
						TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
						TransactionClient.LastError = transactionData.WarningMessage;
						// LastError holds the server's warning message, while the thrown exception
						// carries only the generic execution-error text.
						throw iceLibException;
				}
			}
		} // End DT UpdateSchedulePreference
  }
}
