/*
 * Starts an asynchronous stored-procedure transaction that looks up an agent by name, and returns
 * its IAsyncResult. It builds a TransactionData with the procedure and transaction names. It then
 * fills in the shared transaction-scope provider and read-only settings only where they still hold
 * their defaults. Next it appends an ordered run of parameters: the agent name as an input/output
 * slot, one input slot per field of a freshly constructed CAgent2, and a trailing input/output
 * error code. Each field slot gets only a data type, chosen from the matching _NULL_ flag on that
 * new object, and never a value. The finished transaction, with the caller's callback and state,
 * goes to TransactionClient.BeginExecute.
 */
using System;
using System.ComponentModel;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	// Begin class OptimizerClientTrans
	// Class Description: OptimizerClientTrans Transactions for APS
	public partial class OptimizerClientTrans
	{
		// Begin BeginQueryAgentByName2
		// Function Description: Query the Agent by AgentName ( desktop ).
		public IAsyncResult BeginQueryAgentByName2(AsyncCallback callback, object state, String p_strAgentName)
		{
			// The trace scope covers building the parameters and the BeginExecute call, and is
			// disposed as soon as BeginExecute hands back its IAsyncResult, not when the
			// transaction completes.
			using (ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope())
			{
			// stcAgentInfo is never filled in; only its _NULL_ flags are read, so every field
			// slot's data type below follows whatever state the CAgent2 constructor leaves those
			// flags in.
			CAgent2 stcAgentInfo = new CAgent2();

			TransactionData transactionData = new TransactionData();
			// Both names are set; the verbose trace below logs TransactionName, not ProcedureName.
			transactionData.ProcedureName = "QueryAgentByName2";
			transactionData.TransactionName = "spo_query_Agent_Name2";

			// Verify the readonly and provider transaction scope setting were set in configuration
			if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
			// Each setting is overwritten only when it still equals its TransactionSettingDefaults
			// value, so a configured provider or read-only flag is kept; once replaced, the new
			// value stays on the shared settings object for later transactions too.
			if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");

// The agent name is the first slot in Parameters and the only one here that carries a
// caller-supplied value.
TransactionParameter AgentNameParameter = new TransactionParameter();
// this is an input and output parameter
AgentNameParameter.Type = ParameterType.InputOutput;
// When p_strAgentName is null, Value is simply left unset while DataType is still String, so a
// null name still adds the slot rather than failing here.
if ( p_strAgentName != null)
    AgentNameParameter.Value = p_strAgentName.ToString();
AgentNameParameter.DataType = ParameterDataType.String;
transactionData.Parameters.Add(AgentNameParameter);

// The order of the Add calls fixes each slot's position in transactionData.Parameters; moving one
// of these blocks moves its slot.
TransactionParameter strAgentIDParameter = new TransactionParameter();
// Like every CAgent2 field slot, this one gets a Type and DataType but no Value.
strAgentIDParameter.Type = ParameterType.Input;
// this is a null string
if ( stcAgentInfo.strAgentID_NULL_ == true)
    strAgentIDParameter.DataType = ParameterDataType.Null;
else
	strAgentIDParameter.DataType = ParameterDataType.String;
transactionData.Parameters.Add(strAgentIDParameter);

TransactionParameter strUserNameParameter = new TransactionParameter();
strUserNameParameter.Type = ParameterType.Input;
// this is a null string
if ( stcAgentInfo.strUserName_NULL_ == true)
    strUserNameParameter.DataType = ParameterDataType.Null;
else
	strUserNameParameter.DataType = ParameterDataType.String;
transactionData.Parameters.Add(strUserNameParameter);

TransactionParameter strShiftDefinitionIDParameter = new TransactionParameter();
strShiftDefinitionIDParameter.Type = ParameterType.Input;
// this is a null string
if ( stcAgentInfo.strShiftDefinitionID_NULL_ == true)
    strShiftDefinitionIDParameter.DataType = ParameterDataType.Null;
else
	strShiftDefinitionIDParameter.DataType = ParameterDataType.String;
transactionData.Parameters.Add(strShiftDefinitionIDParameter);

TransactionParameter bHasConfigurationParameter = new TransactionParameter();
bHasConfigurationParameter.Type = ParameterType.Input;
// Boolean fields map to NullBoolean or Boolean, whereas string fields use the plain Null type or
// String; the null type must match the field's kind.
if ( stcAgentInfo.bHasConfiguration_NULL_ == true)
    bHasConfigurationParameter.DataType = ParameterDataType.NullBoolean;
else
	bHasConfigurationParameter.DataType = ParameterDataType.Boolean;
transactionData.Parameters.Add(bHasConfigurationParameter);

TransactionParameter bUseMinimumPaidTimeParameter = new TransactionParameter();
bUseMinimumPaidTimeParameter.Type = ParameterType.Input;
if ( stcAgentInfo.bUseMinimumPaidTime_NULL_ == true)
    bUseMinimumPaidTimeParameter.DataType = ParameterDataType.NullBoolean;
else
	bUseMinimumPaidTimeParameter.DataType = ParameterDataType.Boolean;
transactionData.Parameters.Add(bUseMinimumPaidTimeParameter);

// Integer fields map to NullInt when the flag is true, else Int; e.g. a fresh CAgent2 with
// nMinimumPaidTime_NULL_ true yields a NullInt slot.
TransactionParameter nMinimumPaidTimeParameter = new TransactionParameter();
nMinimumPaidTimeParameter.Type = ParameterType.Input;
// This is a null int
if ( stcAgentInfo.nMinimumPaidTime_NULL_ == true)
    nMinimumPaidTimeParameter.DataType = ParameterDataType.NullInt;
else
	nMinimumPaidTimeParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(nMinimumPaidTimeParameter);

TransactionParameter bUseDesiredMaximumPaidTimeParameter = new TransactionParameter();
bUseDesiredMaximumPaidTimeParameter.Type = ParameterType.Input;
if ( stcAgentInfo.bUseDesiredMaximumPaidTime_NULL_ == true)
    bUseDesiredMaximumPaidTimeParameter.DataType = ParameterDataType.NullBoolean;
else
	bUseDesiredMaximumPaidTimeParameter.DataType = ParameterDataType.Boolean;
transactionData.Parameters.Add(bUseDesiredMaximumPaidTimeParameter);

TransactionParameter nDesiredMaximumPaidTimeParameter = new TransactionParameter();
nDesiredMaximumPaidTimeParameter.Type = ParameterType.Input;
// This is a null int
if ( stcAgentInfo.nDesiredMaximumPaidTime_NULL_ == true)
    nDesiredMaximumPaidTimeParameter.DataType = ParameterDataType.NullInt;
else
	nDesiredMaximumPaidTimeParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(nDesiredMaximumPaidTimeParameter);

TransactionParameter bUseMaximumPaidTimeParameter = new TransactionParameter();
bUseMaximumPaidTimeParameter.Type = ParameterType.Input;
if ( stcAgentInfo.bUseMaximumPaidTime_NULL_ == true)
    bUseMaximumPaidTimeParameter.DataType = ParameterDataType.NullBoolean;
else
	bUseMaximumPaidTimeParameter.DataType = ParameterDataType.Boolean;
transactionData.Parameters.Add(bUseMaximumPaidTimeParameter);

TransactionParameter nMaximumPaidTimeParameter = new TransactionParameter();
nMaximumPaidTimeParameter.Type = ParameterType.Input;
// This is a null int
if ( stcAgentInfo.nMaximumPaidTime_NULL_ == true)
    nMaximumPaidTimeParameter.DataType = ParameterDataType.NullInt;
else
	nMaximumPaidTimeParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(nMaximumPaidTimeParameter);

TransactionParameter bUseMinimumInterShiftTimeParameter = new TransactionParameter();
bUseMinimumInterShiftTimeParameter.Type = ParameterType.Input;
if ( stcAgentInfo.bUseMinimumInterShiftTime_NULL_ == true)
    bUseMinimumInterShiftTimeParameter.DataType = ParameterDataType.NullBoolean;
else
	bUseMinimumInterShiftTimeParameter.DataType = ParameterDataType.Boolean;
transactionData.Parameters.Add(bUseMinimumInterShiftTimeParameter);

TransactionParameter nMinimumInterShiftTimeParameter = new TransactionParameter();
nMinimumInterShiftTimeParameter.Type = ParameterType.Input;
// This is a null int
if ( stcAgentInfo.nMinimumInterShiftTime_NULL_ == true)
    nMinimumInterShiftTimeParameter.DataType = ParameterDataType.NullInt;
else
	nMinimumInterShiftTimeParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(nMinimumInterShiftTimeParameter);

// Each use-flag slot directly precedes its paired count slot, as with bUseMaximumDays followed by
// nMaximumDays.
TransactionParameter bUseMaximumDaysParameter = new TransactionParameter();
bUseMaximumDaysParameter.Type = ParameterType.Input;
if ( stcAgentInfo.bUseMaximumDays_NULL_ == true)
    bUseMaximumDaysParameter.DataType = ParameterDataType.NullBoolean;
else
	bUseMaximumDaysParameter.DataType = ParameterDataType.Boolean;
transactionData.Parameters.Add(bUseMaximumDaysParameter);

TransactionParameter nMaximumDaysParameter = new TransactionParameter();
nMaximumDaysParameter.Type = ParameterType.Input;
// This is a null int
if ( stcAgentInfo.nMaximumDays_NULL_ == true)
    nMaximumDaysParameter.DataType = ParameterDataType.NullInt;
else
	nMaximumDaysParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(nMaximumDaysParameter);

// nSiteID follows the same integer rule and sits between the maximum-days pair and the
// shift-rotation fields.
TransactionParameter nSiteIDParameter = new TransactionParameter();
nSiteIDParameter.Type = ParameterType.Input;
// This is a null int
if ( stcAgentInfo.nSiteID_NULL_ == true)
    nSiteIDParameter.DataType = ParameterDataType.NullInt;
else
	nSiteIDParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(nSiteIDParameter);

TransactionParameter strShiftRotationIDParameter = new TransactionParameter();
strShiftRotationIDParameter.Type = ParameterType.Input;
// this is a null string
if ( stcAgentInfo.strShiftRotationID_NULL_ == true)
    strShiftRotationIDParameter.DataType = ParameterDataType.Null;
else
	strShiftRotationIDParameter.DataType = ParameterDataType.String;
transactionData.Parameters.Add(strShiftRotationIDParameter);

TransactionParameter nRotationStartShiftDefIndexParameter = new TransactionParameter();
nRotationStartShiftDefIndexParameter.Type = ParameterType.Input;
// This is a null int
if ( stcAgentInfo.nRotationStartShiftDefIndex_NULL_ == true)
    nRotationStartShiftDefIndexParameter.DataType = ParameterDataType.NullInt;
else
	nRotationStartShiftDefIndexParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(nRotationStartShiftDefIndexParameter);

// Date fields map to NullDateTime or DateTime by the same flag test.
TransactionParameter dtRotationStartDateParameter = new TransactionParameter();
dtRotationStartDateParameter.Type = ParameterType.Input;
if ( stcAgentInfo.dtRotationStartDate_NULL_ == true)
    dtRotationStartDateParameter.DataType = ParameterDataType.NullDateTime;
else
	dtRotationStartDateParameter.DataType = ParameterDataType.DateTime;
transactionData.Parameters.Add(dtRotationStartDateParameter);

// The UTC modify time is typed purely from the flag, with no value or time-zone handling in this
// method.
TransactionParameter dtModifyDateTimeUTCParameter = new TransactionParameter();
dtModifyDateTimeUTCParameter.Type = ParameterType.Input;
if ( stcAgentInfo.dtModifyDateTimeUTC_NULL_ == true)
    dtModifyDateTimeUTCParameter.DataType = ParameterDataType.NullDateTime;
else
	dtModifyDateTimeUTCParameter.DataType = ParameterDataType.DateTime;
transactionData.Parameters.Add(dtModifyDateTimeUTCParameter);

TransactionParameter strModifierUserIDParameter = new TransactionParameter();
strModifierUserIDParameter.Type = ParameterType.Input;
// this is a null string
if ( stcAgentInfo.strModifierUserID_NULL_ == true)
    strModifierUserIDParameter.DataType = ParameterDataType.Null;
else
	strModifierUserIDParameter.DataType = ParameterDataType.String;
transactionData.Parameters.Add(strModifierUserIDParameter);

// nVersion is the last CAgent2 field slot before the error code.
TransactionParameter nVersionParameter = new TransactionParameter();
nVersionParameter.Type = ParameterType.Input;
// This is a null int
if ( stcAgentInfo.nVersion_NULL_ == true)
    nVersionParameter.DataType = ParameterDataType.NullInt;
else
	nVersionParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(nVersionParameter);

// The error code slot does not come from CAgent2, so it has no null check: it is always
// InputOutput with DataType Int and no Value set.
TransactionParameter ErrorCodeParameter = new TransactionParameter();
ErrorCodeParameter.Type = ParameterType.InputOutput;
ErrorCodeParameter.DataType = ParameterDataType.Int;
transactionData.Parameters.Add(ErrorCodeParameter);

			// Logged after every Add so the trace shows the final, complete list of slots and
			// their data types.
			TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
			// callback and state are passed through unchanged, and the returned IAsyncResult is
			// the caller's only handle on the running transaction.
			return TransactionClient.BeginExecute(transactionData, callback, state);
			} // end using scope
		} // End BeginQueryAgentByName2
	} // End class OptimizerClientTrans
} // End Namespace
