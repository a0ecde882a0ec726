/*
 * Runs a read-only stored-procedure transaction that looks up an agent by name, then copies the
 * returned values into a caller-supplied agent record and a success code. The method builds a
 * TransactionData with one input string, eighteen input-output agent parameters and one trailing
 * success-code parameter, and passes it to TransactionClient.Execute. Each agent parameter's data
 * type follows the record's per-field null flag. On success it walks the first result table row by
 * row: for each parameter position it reads a null marker from column 2 and the value text from
 * column 3. The shared transaction scope settings are adjusted before the call and reset before
 * the normal return and before each exception the method throws itself.
 */
using System;
using System.Globalization;
using System.Security;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        #region Methods
        /// <summary>
        /// p_Agent is used twice: before execution only its _NULL_ flags are read, and after
        /// execution its fields and flags are written. Because it is passed by ref, every field
        /// written before a later row check fails is already changed in the caller's record when
        /// the exception propagates. p_nSuccessCode is changed only when row 19 holds a non-null,
        /// non-empty value; otherwise it keeps whatever the caller passed in.
        /// </summary>
        public void QueryAgentByName( System.String p_strAgentName, ref PELMEDEX.ThinClient.PlugIn.Optimizer.CAgent p_Agent, ref System.Int64 p_nSuccessCode )
        {
            // The trace scope is disposed when this block ends, whether by the return at the end
            // of the success branch or by any exception thrown inside it, so scope tracing stays
            // balanced on every path.
            using( TraceTopics.OptimizerClientTrans.scope() )
            {
                // Create the transaction object to represent the stored procedure call.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionData transactionData = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionData();
                // Both names are fixed string literals for this method. TransactionName is the
                // value the verbose trace logs just before Execute, so changing it also changes
                // what appears in that trace line.
                transactionData.ProcedureName = "QueryAgentByName";					
                transactionData.TransactionName = "spo_query_Agent_Name";
                // The provider is replaced only while it still equals the library default. A value
                // the caller placed on the shared scope beforehand is therefore kept for this
                // call, and the Reset calls below return the scope to its defaults afterwards.
                if ( TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                // Same rule for ReadOnly: it is switched only while still at its default.
                // Boolean.Parse of the literal text always yields true, so when the override
                // applies the call runs read-only.
                if ( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse( "True" );
                // Parameters are appended in a fixed order, and the result reading depends on it.
                // The name input is position 0, the eighteen agent fields are positions 1 to 18,
                // and the success code is position 19. These match rows 1 to 19 of the first
                // result table read after execution; row 0 is never read.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_strAgentName = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                // The name is the only pure Input parameter; every other parameter in this method
                // is InputOutput.
                parameterp_strAgentName.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
                // A null name leaves Value unassigned instead of throwing. Calling ToString on a
                // string returns the same text, so a non-null name is passed through unchanged.
                if ( p_strAgentName != null )
                    parameterp_strAgentName.Value = p_strAgentName.ToString();
                // The name is always typed as plain String, with no nullable variant, unlike the
                // agent fields that follow.
                parameterp_strAgentName.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
                // Position 0 in the parameter list; no result row is read back for it.
                transactionData.Parameters.Add( parameterp_strAgentName );
                // Each agent field becomes an InputOutput parameter whose data type is chosen from
                // the matching _NULL_ flag on p_Agent. A set flag selects the nullable variant:
                // strAgentID_NULL_ true gives StringNull, false gives String.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_strAgentID = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_strAgentID.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                // p_Agent is dereferenced here with no null check. If the caller passes a null
                // reference, a NullReferenceException is raised before Execute is ever reached.
                if ( p_Agent.strAgentID_NULL_ )
                    parameterp_Agent_strAgentID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringNull;
                else
                    parameterp_Agent_strAgentID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
                // Each Add comes straight after its parameter is configured, which keeps the list
                // order equal to the declaration order. Moving or removing an Add would shift the
                // row index of every later field read after execution. strAgentID is position 1.
                transactionData.Parameters.Add( parameterp_Agent_strAgentID );
                // strUserName is position 2. It follows the same string rule: StringNull when its
                // flag is set, String otherwise.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_strUserName = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_strUserName.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.strUserName_NULL_ )
                    parameterp_Agent_strUserName.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringNull;
                else
                    parameterp_Agent_strUserName.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
                transactionData.Parameters.Add( parameterp_Agent_strUserName );
                // strShiftDefinitionID is position 3, the last of the three leading string fields.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_strShiftDefinitionID = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_strShiftDefinitionID.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.strShiftDefinitionID_NULL_ )
                    parameterp_Agent_strShiftDefinitionID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringNull;
                else
                    parameterp_Agent_strShiftDefinitionID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
                transactionData.Parameters.Add( parameterp_Agent_strShiftDefinitionID );
                // Boolean fields choose between BooleanNull and Boolean in the same flag-driven
                // way. bHasConfiguration is position 4.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_bHasConfiguration = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_bHasConfiguration.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.bHasConfiguration_NULL_ )
                    parameterp_Agent_bHasConfiguration.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
                else
                    parameterp_Agent_bHasConfiguration.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
                transactionData.Parameters.Add( parameterp_Agent_bHasConfiguration );
                // bUseMinimumPaidTime is position 5, directly before the integer it pairs with by
                // name.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_bUseMinimumPaidTime = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_bUseMinimumPaidTime.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.bUseMinimumPaidTime_NULL_ )
                    parameterp_Agent_bUseMinimumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
                else
                    parameterp_Agent_bUseMinimumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
                transactionData.Parameters.Add( parameterp_Agent_bUseMinimumPaidTime );
                // Integer fields choose between Integer64Null and Integer64 from their flag.
                // nMinimumPaidTime is position 6.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_nMinimumPaidTime = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_nMinimumPaidTime.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.nMinimumPaidTime_NULL_ )
                    parameterp_Agent_nMinimumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64Null;
                else
                    parameterp_Agent_nMinimumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64;
                transactionData.Parameters.Add( parameterp_Agent_nMinimumPaidTime );
                // bUseDesiredMaximumPaidTime is position 7.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_bUseDesiredMaximumPaidTime = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_bUseDesiredMaximumPaidTime.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.bUseDesiredMaximumPaidTime_NULL_ )
                    parameterp_Agent_bUseDesiredMaximumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
                else
                    parameterp_Agent_bUseDesiredMaximumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
                transactionData.Parameters.Add( parameterp_Agent_bUseDesiredMaximumPaidTime );
                // nDesiredMaximumPaidTime is position 8, typed Integer64Null when its flag is set.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_nDesiredMaximumPaidTime = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_nDesiredMaximumPaidTime.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.nDesiredMaximumPaidTime_NULL_ )
                    parameterp_Agent_nDesiredMaximumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64Null;
                else
                    parameterp_Agent_nDesiredMaximumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64;
                transactionData.Parameters.Add( parameterp_Agent_nDesiredMaximumPaidTime );
                // bUseMaximumPaidTime is position 9.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_bUseMaximumPaidTime = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_bUseMaximumPaidTime.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.bUseMaximumPaidTime_NULL_ )
                    parameterp_Agent_bUseMaximumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
                else
                    parameterp_Agent_bUseMaximumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
                transactionData.Parameters.Add( parameterp_Agent_bUseMaximumPaidTime );
                // nMaximumPaidTime is position 10.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_nMaximumPaidTime = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_nMaximumPaidTime.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.nMaximumPaidTime_NULL_ )
                    parameterp_Agent_nMaximumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64Null;
                else
                    parameterp_Agent_nMaximumPaidTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64;
                transactionData.Parameters.Add( parameterp_Agent_nMaximumPaidTime );
                // bUseMinimumInterShiftTime is position 11.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_bUseMinimumInterShiftTime = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_bUseMinimumInterShiftTime.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.bUseMinimumInterShiftTime_NULL_ )
                    parameterp_Agent_bUseMinimumInterShiftTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
                else
                    parameterp_Agent_bUseMinimumInterShiftTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
                transactionData.Parameters.Add( parameterp_Agent_bUseMinimumInterShiftTime );
                // nMinimumInterShiftTime is position 12.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_nMinimumInterShiftTime = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_nMinimumInterShiftTime.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.nMinimumInterShiftTime_NULL_ )
                    parameterp_Agent_nMinimumInterShiftTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64Null;
                else
                    parameterp_Agent_nMinimumInterShiftTime.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64;
                transactionData.Parameters.Add( parameterp_Agent_nMinimumInterShiftTime );
                // bUseMaximumDays is position 13.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_bUseMaximumDays = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_bUseMaximumDays.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.bUseMaximumDays_NULL_ )
                    parameterp_Agent_bUseMaximumDays.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
                else
                    parameterp_Agent_bUseMaximumDays.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
                transactionData.Parameters.Add( parameterp_Agent_bUseMaximumDays );
                // nMaximumDays is position 14.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_nMaximumDays = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_nMaximumDays.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.nMaximumDays_NULL_ )
                    parameterp_Agent_nMaximumDays.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64Null;
                else
                    parameterp_Agent_nMaximumDays.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64;
                transactionData.Parameters.Add( parameterp_Agent_nMaximumDays );
                // nSiteID is position 15, the last of the integer fields before the date.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_nSiteID = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_nSiteID.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.nSiteID_NULL_ )
                    parameterp_Agent_nSiteID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64Null;
                else
                    parameterp_Agent_nSiteID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64;
                transactionData.Parameters.Add( parameterp_Agent_nSiteID );
                // The single date field chooses between DateTimeNull and DateTime from
                // dtModifyDateTimeUTC_NULL_. It is position 16.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_dtModifyDateTimeUTC = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_dtModifyDateTimeUTC.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.dtModifyDateTimeUTC_NULL_ )
                    parameterp_Agent_dtModifyDateTimeUTC.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.DateTimeNull;
                else
                    parameterp_Agent_dtModifyDateTimeUTC.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.DateTime;
                transactionData.Parameters.Add( parameterp_Agent_dtModifyDateTimeUTC );
                // strModifierUserID is position 17 and uses the string types again.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_strModifierUserID = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_strModifierUserID.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.strModifierUserID_NULL_ )
                    parameterp_Agent_strModifierUserID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringNull;
                else
                    parameterp_Agent_strModifierUserID.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
                transactionData.Parameters.Add( parameterp_Agent_strModifierUserID );
                // nVersion is position 18, the last agent field and the last row copied into
                // p_Agent.
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_Agent_nVersion = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                parameterp_Agent_nVersion.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                if ( p_Agent.nVersion_NULL_ )
                    parameterp_Agent_nVersion.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64Null;
                else
                    parameterp_Agent_nVersion.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64;
                transactionData.Parameters.Add( parameterp_Agent_nVersion );
                // Output parameters
                PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter parameterp_nSuccessCode = new PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter();
                // The success code has no null flag, so it is always declared as plain Integer64,
                // whatever value p_nSuccessCode holds on entry. As the final Add it is position
                // 19, which is why row 19 is the last row read.
                parameterp_nSuccessCode.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.InputOutput;
                parameterp_nSuccessCode.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer64;
                transactionData.Parameters.Add( parameterp_nSuccessCode );
                // Execute the transaction
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Execute takes the data by ref and its boolean result selects the path. On true
                // the first table of ResultSet is read and the method returns from inside this
                // block. On false, control falls through to the failure code after the block,
                // which reports transactionData.WarningMessage.
                if( TransactionClient.Execute( ref transactionData ) )
                {
                    // Each following block handles one parameter position k in the same way.
                    // Rows.Count greater than k proves row k exists, column 2 is compared with a
                    // per-type marker to decide null, and column 3 holds the value text.
                    TraceTopics.OptimizerClientTrans.note( "Output parameters: " );
                    // Row 1 holds strAgentID. A count of 1 means only row 0 exists, so this check
                    // fails and the method throws before any field of p_Agent is touched.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 1)
                    {
                        // For string fields, a column-2 value of 7 marks the result as null.
                        // Column 2 is converted via its text, so a non-numeric entry makes
                        // Convert.ToInt64 throw a FormatException, which leaves the method without
                        // passing any Reset call. Columns are indexed with no column-count check,
                        // so a table with fewer than four columns makes the indexer throw.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[1][2].ToString() ) == 7 )
                        {                       
                            // On null, only the flag changes. The previous strAgentID value stays
                            // in the record, so callers must consult the flag rather than the
                            // field.
                            p_Agent.strAgentID_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.strAgentID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else
                        {
                            // The flag is cleared before the emptiness test, so an empty column 3
                            // gives a non-null flag while the old value is kept. For example, a
                            // record holding "A1" with an empty result keeps "A1" and its flag
                            // becomes false.
                            p_Agent.strAgentID_NULL_=false; 
                            // Column 3 is tested through ToString. A DBNull cell therefore
                            // produces empty text and falls into the no-value branch rather than
                            // throwing.
                            if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                            {
                                // String fields take the cell text as it is, with no trimming or
                                // conversion.
                                p_Agent.strAgentID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_Agent.strAgentID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_Agent.strAgentID);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strAgentID (transactionData.ResultSet.Tables[0].Rows[1][3])");
                            }
                        }
                    }
                    else
                    {
                        // No row 1 means the result format is unusable. The scope is reset first,
                        // so the provider and read-only overrides do not outlive the call. The
                        // detail is then logged, LastError is set, and an IceLibException carrying
                        // DataFormatErrorString is thrown.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        // LastError is assigned before the throw, so a caller that catches the
                        // exception can read the detail text from TransactionClient.
                        TransactionClient.LastError = ("Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 2 holds strUserName. By this point strAgentID has already been written,
                    // so a count of exactly 2 throws with only that first field updated in the
                    // caller's record.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 2)
                    {
                        // Same null marker, 7, as the other string fields.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[2][2].ToString() ) == 7 )
                        {                       
                            p_Agent.strUserName_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.strUserName:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
                        }
                        else
                        {
                            // As with strAgentID, clearing the flag happens even when no text
                            // follows.
                            p_Agent.strUserName_NULL_=false; 
                            // An empty cell leaves the earlier strUserName in place; only the
                            // trace line records that nothing came back.
                            if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
                            {
                                p_Agent.strUserName = transactionData.ResultSet.Tables[0].Rows[2][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_Agent.strUserName: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_Agent.strUserName);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strUserName (transactionData.ResultSet.Tables[0].Rows[2][3])");
                            }
                        }
                    }
                    else
                    {
                        // Reset precedes the throw for the same reason as for row 1; each
                        // missing-row branch repeats this sequence with its own index in the
                        // message.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 3 holds strShiftDefinitionID. A count of 3 throws here after strAgentID
                    // and strUserName have both been written.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 3)
                    {
                        // Marker 7 again; this is the last string field before the boolean and
                        // integer group.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[3][2].ToString() ) == 7 )
                        {                       
                            p_Agent.strShiftDefinitionID_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftDefinitionID:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
                        }
                        else
                        {
                            p_Agent.strShiftDefinitionID_NULL_=false; 
                            // An empty cell keeps the previous strShiftDefinitionID, as for the
                            // other string fields.
                            if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
                            {
                                p_Agent.strShiftDefinitionID = transactionData.ResultSet.Tables[0].Rows[3][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftDefinitionID: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_Agent.strShiftDefinitionID);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strShiftDefinitionID (transactionData.ResultSet.Tables[0].Rows[3][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 4 holds bHasConfiguration. From here, boolean and integer fields use 1
                    // rather than 7 as the null marker in column 2.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 4)
                    {
                        // A column-2 value of 1 flags bHasConfiguration as null; any other numeric
                        // value lets the cell be read.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[4][2].ToString() ) == 1 )
                        {                       
                            p_Agent.bHasConfiguration_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.bHasConfiguration:  transactionData.ResultSet.Tables[0].Rows[4][3] = NULL");
                        }
                        else
                        {
                            // The flag is cleared before the emptiness test, so an empty cell
                            // leaves the old boolean with a non-null flag.
                            p_Agent.bHasConfiguration_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0)
                            {
                                // Only the exact text "1" gives true. "0", "True", "true" and " 1"
                                // all give false, so the result must be sent as the digit text.
                                p_Agent.bHasConfiguration = transactionData.ResultSet.Tables[0].Rows[4][3].ToString()=="1"? true: false;
                                TraceTopics.OptimizerClientTrans.note("p_Agent.bHasConfiguration: transactionData.ResultSet.Tables[0].Rows[4][3] = {}", p_Agent.bHasConfiguration);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bHasConfiguration (transactionData.ResultSet.Tables[0].Rows[4][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 5 holds bUseMinimumPaidTime. A count of 5 throws after rows 1 to 4 have
                    // been applied.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 5)
                    {
                        // Null marker 1, as for every boolean and integer field in this method.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[5][2].ToString() ) == 1 )
                        {                       
                            p_Agent.bUseMinimumPaidTime_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumPaidTime:  transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
                        }
                        else
                        {
                            p_Agent.bUseMinimumPaidTime_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
                            {
                                // Same text rule: "1" is true and anything else non-empty is
                                // false.
                                p_Agent.bUseMinimumPaidTime = transactionData.ResultSet.Tables[0].Rows[5][3].ToString()=="1"? true: false;
                                TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumPaidTime: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", p_Agent.bUseMinimumPaidTime);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMinimumPaidTime (transactionData.ResultSet.Tables[0].Rows[5][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 6 holds nMinimumPaidTime, the first integer field read back.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 6)
                    {
                        // A column-2 value of 1 marks it null; the integer itself is left
                        // untouched in that case.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[6][2].ToString() ) == 1 )
                        {                       
                            p_Agent.nMinimumPaidTime_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumPaidTime:  transactionData.ResultSet.Tables[0].Rows[6][3] = NULL");
                        }
                        else
                        {
                            // The flag is cleared before the emptiness test, matching the string
                            // and boolean fields.
                            p_Agent.nMinimumPaidTime_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0)
                            {
                                // Convert.ToInt64 is applied to the cell object, not its text. A
                                // string cell such as "480" is parsed with the current culture
                                // into 480, a double cell of 4.5 rounds to even and gives 4, and
                                // text such as "4.5" or a value beyond the Int64 range throws.
                                p_Agent.nMinimumPaidTime = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][3]);
                                TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumPaidTime: transactionData.ResultSet.Tables[0].Rows[6][3] = {}", p_Agent.nMinimumPaidTime);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMinimumPaidTime (transactionData.ResultSet.Tables[0].Rows[6][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 7 holds bUseDesiredMaximumPaidTime.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 7)
                    {
                        // Null marker 1 for this boolean.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[7][2].ToString() ) == 1 )
                        {                       
                            p_Agent.bUseDesiredMaximumPaidTime_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.bUseDesiredMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[7][3] = NULL");
                        }
                        else
                        {
                            p_Agent.bUseDesiredMaximumPaidTime_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0)
                            {
                                // "1" maps to true, every other non-empty text to false.
                                p_Agent.bUseDesiredMaximumPaidTime = transactionData.ResultSet.Tables[0].Rows[7][3].ToString()=="1"? true: false;
                                TraceTopics.OptimizerClientTrans.note("p_Agent.bUseDesiredMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[7][3] = {}", p_Agent.bUseDesiredMaximumPaidTime);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseDesiredMaximumPaidTime (transactionData.ResultSet.Tables[0].Rows[7][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 8 holds nDesiredMaximumPaidTime.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 8)
                    {
                        // Null marker 1; on null the previous number remains in the record.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[8][2].ToString() ) == 1 )
                        {                       
                            p_Agent.nDesiredMaximumPaidTime_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.nDesiredMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[8][3] = NULL");
                        }
                        else
                        {
                            p_Agent.nDesiredMaximumPaidTime_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0)
                            {
                                // Converted from the cell object, so the rounding and culture
                                // rules described for nMinimumPaidTime apply here too.
                                p_Agent.nDesiredMaximumPaidTime = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][3]);
                                TraceTopics.OptimizerClientTrans.note("p_Agent.nDesiredMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[8][3] = {}", p_Agent.nDesiredMaximumPaidTime);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nDesiredMaximumPaidTime (transactionData.ResultSet.Tables[0].Rows[8][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 9 holds bUseMaximumPaidTime.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 9)
                    {
                        // Null marker 1 for this boolean.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[9][2].ToString() ) == 1 )
                        {                       
                            p_Agent.bUseMaximumPaidTime_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
                        }
                        else
                        {
                            p_Agent.bUseMaximumPaidTime_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
                            {
                                // Exact-text comparison with "1" decides the value.
                                p_Agent.bUseMaximumPaidTime = transactionData.ResultSet.Tables[0].Rows[9][3].ToString()=="1"? true: false;
                                TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_Agent.bUseMaximumPaidTime);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMaximumPaidTime (transactionData.ResultSet.Tables[0].Rows[9][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 10 holds nMaximumPaidTime. A count of 10 throws after nine agent fields
                    // have been updated.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 10)
                    {
                        // Null marker 1; only the flag changes when it matches.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[10][2].ToString() ) == 1 )
                        {                       
                            p_Agent.nMaximumPaidTime_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[10][3] = NULL");
                        }
                        else
                        {
                            p_Agent.nMaximumPaidTime_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[10][3].ToString().Length > 0)
                            {
                                // Same object-based Int64 conversion; a non-numeric string cell
                                // throws FormatException here, without passing any Reset call.
                                p_Agent.nMaximumPaidTime = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][3]);
                                TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[10][3] = {}", p_Agent.nMaximumPaidTime);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMaximumPaidTime (transactionData.ResultSet.Tables[0].Rows[10][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 11 holds bUseMinimumInterShiftTime.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 11)
                    {
                        // Null marker 1 for this boolean.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[11][2].ToString() ) == 1 )
                        {                       
                            p_Agent.bUseMinimumInterShiftTime_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumInterShiftTime:  transactionData.ResultSet.Tables[0].Rows[11][3] = NULL");
                        }
                        else
                        {
                            p_Agent.bUseMinimumInterShiftTime_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[11][3].ToString().Length > 0)
                            {
                                // "1" gives true, and any other non-empty text gives false.
                                p_Agent.bUseMinimumInterShiftTime = transactionData.ResultSet.Tables[0].Rows[11][3].ToString()=="1"? true: false;
                                TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumInterShiftTime: transactionData.ResultSet.Tables[0].Rows[11][3] = {}", p_Agent.bUseMinimumInterShiftTime);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMinimumInterShiftTime (transactionData.ResultSet.Tables[0].Rows[11][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 12 holds nMinimumInterShiftTime.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 12)
                    {
                        // Null marker 1; the previous integer stays in the record on null.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[12][2].ToString() ) == 1 )
                        {                       
                            p_Agent.nMinimumInterShiftTime_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumInterShiftTime:  transactionData.ResultSet.Tables[0].Rows[12][3] = NULL");
                        }
                        else
                        {
                            p_Agent.nMinimumInterShiftTime_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[12][3].ToString().Length > 0)
                            {
                                // Object-based Int64 conversion, as for the other integer fields.
                                p_Agent.nMinimumInterShiftTime = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[12][3]);
                                TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumInterShiftTime: transactionData.ResultSet.Tables[0].Rows[12][3] = {}", p_Agent.nMinimumInterShiftTime);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMinimumInterShiftTime (transactionData.ResultSet.Tables[0].Rows[12][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 13 holds bUseMaximumDays.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 13)
                    {
                        // Null marker 1 for this boolean.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[13][2].ToString() ) == 1 )
                        {                       
                            p_Agent.bUseMaximumDays_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumDays:  transactionData.ResultSet.Tables[0].Rows[13][3] = NULL");
                        }
                        else
                        {
                            p_Agent.bUseMaximumDays_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[13][3].ToString().Length > 0)
                            {
                                // Exact-text comparison with "1" decides the value.
                                p_Agent.bUseMaximumDays = transactionData.ResultSet.Tables[0].Rows[13][3].ToString()=="1"? true: false;
                                TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumDays: transactionData.ResultSet.Tables[0].Rows[13][3] = {}", p_Agent.bUseMaximumDays);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMaximumDays (transactionData.ResultSet.Tables[0].Rows[13][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 14 holds nMaximumDays.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 14)
                    {
                        // Null marker 1 for this integer.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[14][2].ToString() ) == 1 )
                        {                       
                            p_Agent.nMaximumDays_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumDays:  transactionData.ResultSet.Tables[0].Rows[14][3] = NULL");
                        }
                        else
                        {
                            p_Agent.nMaximumDays_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[14][3].ToString().Length > 0)
                            {
                                // Object-based Int64 conversion; a double cell of 5.5 gives 6 by
                                // round-to-even.
                                p_Agent.nMaximumDays = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[14][3]);
                                TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumDays: transactionData.ResultSet.Tables[0].Rows[14][3] = {}", p_Agent.nMaximumDays);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMaximumDays (transactionData.ResultSet.Tables[0].Rows[14][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 15 holds nSiteID, the last integer field before the date.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 15)
                    {
                        // Null marker 1 for this integer.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[15][2].ToString() ) == 1 )
                        {                       
                            p_Agent.nSiteID_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.nSiteID:  transactionData.ResultSet.Tables[0].Rows[15][3] = NULL");
                        }
                        else
                        {
                            p_Agent.nSiteID_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[15][3].ToString().Length > 0)
                            {
                                // Same conversion as the other integer fields.
                                p_Agent.nSiteID = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[15][3]);
                                TraceTopics.OptimizerClientTrans.note("p_Agent.nSiteID: transactionData.ResultSet.Tables[0].Rows[15][3] = {}", p_Agent.nSiteID);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nSiteID (transactionData.ResultSet.Tables[0].Rows[15][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 16 holds dtModifyDateTimeUTC. A count of 16 throws after rows 1 to 15
                    // have all been written into the record.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 16)
                    {
                        // The date field uses its own null marker, 11, unlike the 7 used for
                        // strings and the 1 used for booleans and integers.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[16][2].ToString() ) == 11 )
                        {                       
                            p_Agent.dtModifyDateTimeUTC_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[16][3] = NULL");
                        }
                        else
                        {
                            // The flag is cleared before the emptiness test, so an empty cell
                            // keeps the previous date with a non-null flag.
                            p_Agent.dtModifyDateTimeUTC_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[16][3].ToString().Length > 0)
                            {
                                // The cell text is parsed with the invariant culture whatever the
                                // machine's locale, so day-first text that is not valid in that
                                // culture throws FormatException. Nothing here converts the parsed
                                // value to UTC; its Kind depends on whether the text carries an
                                // offset.
                                p_Agent.dtModifyDateTimeUTC = System.DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[16][3].ToString(),System.Globalization.CultureInfo.InvariantCulture);
                                TraceTopics.OptimizerClientTrans.note("p_Agent.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[16][3] = {}", p_Agent.dtModifyDateTimeUTC);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.dtModifyDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[16][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 17 holds strModifierUserID, so the null marker returns to 7.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 17)
                    {
                        // Marker 7, as for the other string fields.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[17][2].ToString() ) == 7 )
                        {                       
                            p_Agent.strModifierUserID_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[17][3] = NULL");
                        }
                        else
                        {
                            p_Agent.strModifierUserID_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0)
                            {
                                // The cell text is copied as-is, like the other string fields.
                                p_Agent.strModifierUserID = transactionData.ResultSet.Tables[0].Rows[17][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_Agent.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[17][3] = {}", p_Agent.strModifierUserID);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strModifierUserID (transactionData.ResultSet.Tables[0].Rows[17][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 18 holds nVersion, the last field copied into p_Agent.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 18)
                    {
                        // Null marker 1 for this integer.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[18][2].ToString() ) == 1 )
                        {                       
                            p_Agent.nVersion_NULL_=true;
                            TraceTopics.OptimizerClientTrans.note("p_Agent.nVersion:  transactionData.ResultSet.Tables[0].Rows[18][3] = NULL");
                        }
                        else
                        {
                            p_Agent.nVersion_NULL_=false; 
                            if (transactionData.ResultSet.Tables[0].Rows[18][3].ToString().Length > 0)
                            {
                                // Object-based Int64 conversion, as for the other integer fields.
                                p_Agent.nVersion = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][3]);
                                TraceTopics.OptimizerClientTrans.note("p_Agent.nVersion: transactionData.ResultSet.Tables[0].Rows[18][3] = {}", p_Agent.nVersion);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nVersion (transactionData.ResultSet.Tables[0].Rows[18][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Row 19 holds the success code. A count of exactly 19 means every agent field
                    // has been written, but this check still throws and p_nSuccessCode keeps its
                    // incoming value.
                    if ( transactionData.ResultSet.Tables[0].Rows.Count > 19)
                    {
                        // The success code has no flag to set, so a null marker only logs and
                        // leaves p_nSuccessCode as passed in.
                        if ( System.Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[19][2].ToString() ) == 1 )
                        {                       
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[19][3] = NULL");
                        }
                        else
                        {
                            // An empty cell likewise leaves p_nSuccessCode unchanged, so a caller
                            // cannot tell null from empty by this value alone.
                            if (transactionData.ResultSet.Tables[0].Rows[19][3].ToString().Length > 0)
                            {
                                // Converted from the cell object like the other integers. For
                                // example, a string cell "0" sets p_nSuccessCode to 0.
                                p_nSuccessCode = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[19][3]);
                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[19][3] = {}", p_nSuccessCode);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[19][3])");
                            }
                        }
                    }
                    else
                    {
                        // Reaching this branch means only the success code was missing; the
                        // caller's agent record has already been fully updated.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (19) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = ("Column index (19) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".");
                        throw new PELMEDEX.IceLib.IceLibException( TransactionClient.DataFormatErrorString );
                    }
                    // Reached only when rows 1 to 19 were all present. The scope is reset before
                    // returning, so the next transaction on the shared client starts from default
                    // settings.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    return;
                }
        
                // A failed transaction will throw an IceLibException.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                // The exception object is built before logging and the LastError assignment but
                // thrown last, after the scope reset above.
                PELMEDEX.IceLib.IceLibException ex = new PELMEDEX.IceLib.IceLibException( TransactionClient.TransactionExecutionErrorString );
                // The trace records the WarningMessage that the failed Execute left on
                // transactionData; the thrown exception carries only the generic execution error
                // string.
                TraceTopics.OptimizerClientTrans.error( "Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage );
                // LastError receives the same warning text, so callers catching the exception can
                // read the specific cause from TransactionClient.
                TransactionClient.LastError = transactionData.WarningMessage;
                throw ex;
            }
        }
        #endregion // Methods
    }
}
