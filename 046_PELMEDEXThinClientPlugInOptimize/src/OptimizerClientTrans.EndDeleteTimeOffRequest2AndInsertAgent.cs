/*
 * Runs optimizer database transactions through the shared TransactionClient. One method finishes
 * an asynchronous call; the other builds an agent insert and runs it synchronously. Both then read
 * one output value from the first table of the result set, where column 2 of a row flags a null
 * and column 3 holds the value. Failures are traced, copied into TransactionClient.LastError and
 * raised as IceLibException. TransactionSettingsTransactionScope is state shared on
 * TransactionClient, so each path calls Reset before it leaves, whether it returns or throws.
 */
using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;
using System.Globalization;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// Completes deletion of an existing time off request.
        /// </summary>
        /// <param name="result">This IAsyncResult provided to the callback function.</param>
        public void EndDeleteTimeOffRequest2(IAsyncResult result, out long p_nSuccessCode)
        {
            // The tracing scope wraps the whole body, so it is disposed both on the normal return
            // and on each throw below.
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData;
                bool boolReturn;

                // EndExecute completes the call that result refers to and hands back the filled
                // TransactionData. A false return means the transaction itself failed to execute;
                // a badly shaped result set is handled further down instead.
                boolReturn = TransactionClient.EndExecute(result, out transactionData);

                if (boolReturn == false)
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");

                    // The out parameter is given 0 before the throw, matching the default used on
                    // the success path.
                    p_nSuccessCode = 0;

                    // The shared scope is reset before throwing, so the settings used for this
                    // call are not left in place for the next transaction on this client.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    IceLibException IceLibEx = new IceLibException(TransactionClient.TransactionExecutionErrorString);

                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    // The thrown exception carries only the generic
                    // TransactionExecutionErrorString. The server's warning text is kept in
                    // LastError, so callers that need the detail must read it there.
                    TransactionClient.LastError = transactionData.WarningMessage;

                    throw (IceLibEx);
                }

                
                // This is the default result. It stays 0 when the server reports the output as
                // null or sends an empty value.
                p_nSuccessCode = 0;

            

                // The provider is replaced only while the scope still holds the library default,
                // so a provider the caller set explicitly is kept.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.ReadOnly)
                {
                    // ReadOnly follows the same rule: a default value becomes false
                    // (Boolean.Parse("False")), and an explicit setting is left alone.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
                }
                TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                // Row index 1 of the first table is read below, so at least two rows must exist.
                // With one row or none, the result is treated as a format error.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                {
                    // Column 2 is a null flag. The value 1 means the output came back null, and
                    // p_nSuccessCode keeps its 0. Convert.ToInt64 throws if this cell is not
                    // numeric text.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1)
                    {
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                    }
                    else if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                    {
                        // This is reached only when the flag is not 1 and column 3 has text. For
                        // example, a cell holding "5" gives p_nSuccessCode = 5.
                        p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                    }
                    else
                    {
                        TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                    }
                }
                else
                {
                    // On the format-error path, the scope is reset first, then LastError is filled
                    // and an exception with DataFormatErrorString is thrown.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");

                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                    // The detail stored in LastError reports the column count of the second table,
                    // Tables[1], so building this message reads that table.
                    TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // On success, the scope is reset only after the output value has been read.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
            } 
        }

		
		/// <summary>
		/// Builds an insert transaction from the fields of p_Agent, runs it synchronously with
		/// TransactionClient.Execute and writes the returned output into p_nSuccessCode. Because
		/// p_nSuccessCode is passed by ref, it keeps the caller's value when the output comes back
		/// null or empty.
		/// </summary>
		public void InsertAgent(CAgent p_Agent, ref long p_nSuccessCode)
		{
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData = new TransactionData();
                // Both names travel with the transaction data, and TransactionName also appears in
                // the verbose trace logged just before execution.
                transactionData.ProcedureName = "InsertAgent";
                transactionData.TransactionName = "spo_insert_Agent";



                // Provider and ReadOnly are filled in before Execute, so this run uses them
                // whenever the caller left the defaults. The Reset calls on every exit path
                // afterwards put the scope back.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("False");
                }
			    // Parameters are positional: inputs are added as 0 to 17 in a fixed order, then
			    // the output as 18. The result row read later is chosen by that position, so
			    // reordering or inserting a parameter changes which row holds the output.
			    TransactionParameter parameter0 = new TransactionParameter();
			    parameter0.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				// A string field gets a Value only when it is not null. The separate _NULL_ flag,
				// not this null check, picks StringNull or String. A null field whose flag is
				// false is therefore sent as String with no value set.
				if(p_Agent.strAgentID != null)
					parameter0.Value = p_Agent.strAgentID.ToString();

				if(p_Agent.strAgentID_NULL_)
				{
					parameter0.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringNull;
				}
				else
				{
					parameter0.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
				}

                transactionData.Parameters.Add(parameter0);

			    TransactionParameter parameter1 = new TransactionParameter();
			    parameter1.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				if(p_Agent.strUserName != null)
					parameter1.Value = p_Agent.strUserName.ToString();

				if(p_Agent.strUserName_NULL_)
				{
					parameter1.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringNull;
				}
				else
				{
					parameter1.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
				}

                transactionData.Parameters.Add(parameter1);

			    TransactionParameter parameter2 = new TransactionParameter();
			    parameter2.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				if(p_Agent.strShiftDefinitionID != null)
					parameter2.Value = p_Agent.strShiftDefinitionID.ToString();

				if(p_Agent.strShiftDefinitionID_NULL_)
				{
					parameter2.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringNull;
				}
				else
				{
					parameter2.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
				}

                transactionData.Parameters.Add(parameter2);

			    TransactionParameter parameter3 = new TransactionParameter();
			    parameter3.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				// Boolean and numeric fields always carry their ToString text, even when flagged
				// null; for example, true is sent as "True". The _NULL_ flag only switches
				// DataType to the matching Null variant.
				parameter3.Value = p_Agent.bHasConfiguration.ToString();
				if(p_Agent.bHasConfiguration_NULL_)
				{
					parameter3.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
				}
				else
				{
					parameter3.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
				}

                transactionData.Parameters.Add(parameter3);

			    TransactionParameter parameter4 = new TransactionParameter();
			    parameter4.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter4.Value = p_Agent.bUseMinimumPaidTime.ToString();
				if(p_Agent.bUseMinimumPaidTime_NULL_)
				{
					parameter4.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
				}
				else
				{
					parameter4.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
				}

                transactionData.Parameters.Add(parameter4);

			    TransactionParameter parameter5 = new TransactionParameter();
			    parameter5.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				// This is the first long-valued field. It follows the same pattern with LongNull
				// and Long, as do the other n fields below.
				parameter5.Value = p_Agent.nMinimumPaidTime.ToString();
				if(p_Agent.nMinimumPaidTime_NULL_)
				{
					parameter5.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.LongNull;
				}
				else
				{
					parameter5.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Long;
				}

                transactionData.Parameters.Add(parameter5);

			    TransactionParameter parameter6 = new TransactionParameter();
			    parameter6.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter6.Value = p_Agent.bUseDesiredMaximumPaidTime.ToString();
				if(p_Agent.bUseDesiredMaximumPaidTime_NULL_)
				{
					parameter6.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
				}
				else
				{
					parameter6.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
				}

                transactionData.Parameters.Add(parameter6);

			    TransactionParameter parameter7 = new TransactionParameter();
			    parameter7.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter7.Value = p_Agent.nDesiredMaximumPaidTime.ToString();
				if(p_Agent.nDesiredMaximumPaidTime_NULL_)
				{
					parameter7.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.LongNull;
				}
				else
				{
					parameter7.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Long;
				}

                transactionData.Parameters.Add(parameter7);

			    TransactionParameter parameter8 = new TransactionParameter();
			    parameter8.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter8.Value = p_Agent.bUseMaximumPaidTime.ToString();
				if(p_Agent.bUseMaximumPaidTime_NULL_)
				{
					parameter8.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
				}
				else
				{
					parameter8.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
				}

                transactionData.Parameters.Add(parameter8);

			    TransactionParameter parameter9 = new TransactionParameter();
			    parameter9.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter9.Value = p_Agent.nMaximumPaidTime.ToString();
				if(p_Agent.nMaximumPaidTime_NULL_)
				{
					parameter9.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.LongNull;
				}
				else
				{
					parameter9.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Long;
				}

                transactionData.Parameters.Add(parameter9);

			    TransactionParameter parameter10 = new TransactionParameter();
			    parameter10.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter10.Value = p_Agent.bUseMinimumInterShiftTime.ToString();
				if(p_Agent.bUseMinimumInterShiftTime_NULL_)
				{
					parameter10.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
				}
				else
				{
					parameter10.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
				}

                transactionData.Parameters.Add(parameter10);

			    TransactionParameter parameter11 = new TransactionParameter();
			    parameter11.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter11.Value = p_Agent.nMinimumInterShiftTime.ToString();
				if(p_Agent.nMinimumInterShiftTime_NULL_)
				{
					parameter11.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.LongNull;
				}
				else
				{
					parameter11.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Long;
				}

                transactionData.Parameters.Add(parameter11);

			    TransactionParameter parameter12 = new TransactionParameter();
			    parameter12.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter12.Value = p_Agent.bUseMaximumDays.ToString();
				if(p_Agent.bUseMaximumDays_NULL_)
				{
					parameter12.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BooleanNull;
				}
				else
				{
					parameter12.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Boolean;
				}

                transactionData.Parameters.Add(parameter12);

			    TransactionParameter parameter13 = new TransactionParameter();
			    parameter13.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				parameter13.Value = p_Agent.nMaximumDays.ToString();
				if(p_Agent.nMaximumDays_NULL_)
				{
					parameter13.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.LongNull;
				}
				else
				{
					parameter13.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Long;
				}

                transactionData.Parameters.Add(parameter13);

			    TransactionParameter parameter14 = new TransactionParameter();
			    parameter14.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				// The site identifier takes position 14 in the parameter list. Its text is sent
				// even when nSiteID_NULL_ marks it null.
				parameter14.Value = p_Agent.nSiteID.ToString();
				if(p_Agent.nSiteID_NULL_)
				{
					parameter14.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.LongNull;
				}
				else
				{
					parameter14.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Long;
				}

                transactionData.Parameters.Add(parameter14);

			    TransactionParameter parameter15 = new TransactionParameter();
			    parameter15.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				// The timestamp is formatted with the invariant culture using the pattern
				// yyyy-MM-dd HH:mm:ss.fff, with its separators escaped, so the text does not
				// depend on the machine's locale. The flag then picks DateTimeNull or DateTime.
				parameter15.Value = p_Agent.dtModifyDateTimeUTC.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo);
				if(p_Agent.dtModifyDateTimeUTC_NULL_)
				{
					parameter15.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.DateTimeNull;
				}
				else
				{
					parameter15.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.DateTime;
				}

                transactionData.Parameters.Add(parameter15);

			    TransactionParameter parameter16 = new TransactionParameter();
			    parameter16.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				// The modifier id follows the same string rule as the first three fields: Value is
				// set only if the field is not null.
				if(p_Agent.strModifierUserID != null)
					parameter16.Value = p_Agent.strModifierUserID.ToString();

				if(p_Agent.strModifierUserID_NULL_)
				{
					parameter16.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringNull;
				}
				else
				{
					parameter16.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.String;
				}

                transactionData.Parameters.Add(parameter16);

			    TransactionParameter parameter17 = new TransactionParameter();
			    parameter17.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Input;
				// nVersion is the last input, at position 17, directly before the output
				// parameter.
				parameter17.Value = p_Agent.nVersion.ToString();
				if(p_Agent.nVersion_NULL_)
				{
					parameter17.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.LongNull;
				}
				else
				{
					parameter17.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Long;
				}

                transactionData.Parameters.Add(parameter17);

			    TransactionParameter parameter18 = new TransactionParameter();
			    // The single Output parameter is given no Value. Its type is Long, and the value
			    // the server returns for it is read back from row 18 of the first result table.
			    parameter18.Type = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterType.Output;
			    parameter18.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Long;

                transactionData.Parameters.Add(parameter18);

                // The whole parameter list is logged at verbose level before execution, which
                // helps match positions to result rows when tracing.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

			    // Execute runs synchronously and updates transactionData through ref, so ResultSet
			    // and WarningMessage below are read from the updated object.
			    if(TransactionClient.Execute(ref transactionData))
			    {
				    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
				    // Rows.Count > 18 means at least 19 rows, so index 18, the position of the
				    // output parameter, exists. Any shorter result is treated as a format error.
				    if(transactionData.ResultSet.Tables[0].Rows.Count > 18)
				    {
					    // A flag of 1 in column 2 means the output is null. In that case
					    // p_nSuccessCode is not assigned and keeps whatever the caller passed in.
					    if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][2].ToString()) == 1)
					    {
						    TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[18][3] = NULL");
					    }
					    else if(transactionData.ResultSet.Tables[0].Rows[18][3].ToString().Length > 0)
					    {
						    // The value in column 3 is converted to long. For example, "0" in that
						    // cell sets p_nSuccessCode to 0, overwriting the caller's value.
						    p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][3]);
						    TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[18][3] = {}", p_nSuccessCode);
					    }
					    else
					    {
						    TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[18][3])");
					    }
				    }
				    else
				    {
					    // On the format-error path, the scope is reset before LastError is filled
					    // and the DataFormatErrorString exception is thrown.
					    TransactionClient.TransactionSettingsTransactionScope.Reset();

					    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");

					    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        // The stored detail names index 18 and reports the column count of the
                        // second table, Tables[1].
                        TransactionClient.LastError = "Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";

					    throw new IceLibException(TransactionClient.DataFormatErrorString);
				    }
			    

				    // On success, the scope is reset only after the output has been read into
				    // p_nSuccessCode.
				    TransactionClient.TransactionSettingsTransactionScope.Reset();
			    }
			    else
			    {
				    // When execution fails, the scope is reset first. The exception then carries
				    // the generic TransactionExecutionErrorString, while the server's warning text
				    // goes into LastError.
				    TransactionClient.TransactionSettingsTransactionScope.Reset();

				    IceLibException IceLibEx = new IceLibException(TransactionClient.TransactionExecutionErrorString);

				    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;

				    throw(IceLibEx);
			    }
			
            } // End of tracing scope using
		}
	
	}
}
