using System;
using System.Globalization;
using Microsoft.Win32;
using System.Windows.Forms;
using System.ComponentModel;
using PELMEDEX.ThinClient.Config;
// using PELMEDEX.ThinClient.Config.PlugIns;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Config.PlugIns.PolicyEditor;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.Desktop.PlugIns;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Common.PlugIns;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientLib;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.Alerting;
// using PELMEDEX.ThinClient.Alerting.PlugIns;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Alerting.PlugIns.Administration;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Common.Utilities;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Desktop.Client.PlugIns.Logging;  // binds nothing in the tree
using PELMEDEX.IceLib;
// using PELMEDEX.IceLib.Logging;  // binds nothing in the tree
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Data;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// Looks up various rotation shift definitions for a given shift rotation.
		/// </summary>
		/// <param name="p_strShiftRotationID">
		///	<para>Shift Rotation ID.</para>
		///	<para><c>(input parameter, type = string)</c></para>
		/// </param>
		/// <param name="p_RotationShiftDefinitionArray">
		///	<para>An array of rotation shift definitions for the given shift rotation.</para>
		///	<para><c>(output parameter, type = CRotationShiftDefinitionArray)</c></para>
		/// </param>
		/// <param name="p_nSuccessCode">
		///	<para>Default is 0, which is a success code.</para>
		///	<para>If this value does not equal 0, then some error occurred.</para>
		///	<para><c>(output parameter, type = long)</c></para>
		/// </param>
		public void QueryRotationShiftDefinitions(string p_strShiftRotationID, 
												 ref CRotationShiftDefinitionArray p_RotationShiftDefinitionArray, 
												 ref long p_nSuccessCode)
		{
			// The trace scope wraps the whole call, so entry and exit are logged even when an
			// exception is thrown.
			using(ScopeTrace s = 
                     	 	TraceTopics.OptimizerClientTrans.scope())
			{
				// The procedure and transaction names must match the server side exactly. The
				// asynchronous variant below builds the same request.
				TransactionData	transactionData = new TransactionData();
	
				transactionData.ProcedureName 	= "QueryRotationShiftDefinitions";
				transactionData.TransactionName = "spo_query_RotShiftDefinitions";
				
				// Setup the provider, we expect the developer to set the TransactionClient.TransactionSettingsTransactionScope.Provider so we don't need the default.
				// If we get the default value, we know the user didn't set the setting.  So we will use the default Atlas provider.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				
				// Setup readonly, we expect the developer to set the TransactionClient.TransactionSettingsTransactionScope.ReadOnly so we don't need the default
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					// This always yields true. It marks the query as read-only unless the caller
					// already chose otherwise.
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
				}
				
				TransactionParameter	transactionParameter1		= new TransactionParameter();
				transactionParameter1.Type		= ParameterType.INPUT;
				// A null rotation ID leaves the parameter value unset instead of throwing; what
				// the procedure then receives depends on TransactionParameter's default.
				if(p_strShiftRotationID != null)		transactionParameter1.Value		= p_strShiftRotationID.ToString(); 
				transactionParameter1.DataType	= ParameterDataType.STRING_;
				transactionData.Parameters.Add(transactionParameter1);
				
				// The output integer parameter has to be declared so that the parameter list
				// matches the procedure signature, even though its value is never read here. The
				// success code comes from table 0 instead.
				TransactionParameter	transactionParameter2		= new TransactionParameter();
				transactionParameter2.Type		= ParameterType.OUTPUT;
				transactionParameter2.DataType	= ParameterDataType.INTEGER;
				transactionData.Parameters.Add(transactionParameter2);
				
				// This runs at verbose level only, because the dump includes every parameter
				// value.
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
				
				// this is where we actually execute the query on the database
				
                if (TransactionClient.Execute(ref transactionData))
                {
                	TraceTopics.OptimizerClientTrans.note("Result Sets:");
                
                	// Success - transactionData.ResultSet contains the resulting data.
                	int curResultSet = 0;

                    // Shift Rotation Definition
                    curResultSet++; // The first result set is a count of the returned rows which we don't care about, increment to the second (real) result set.
                    // The first row of data could be useless (a row count) so we check for 1 row returned and the value is 2.
                    if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 && Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
                    {
                    	TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                    	curResultSet++;
                    }
                
                    // Sanity check the result set values.
                    if (curResultSet >= transactionData.ResultSet.Tables.Count)
                    {
                		// Reset comes before the throw so that a failed call does not leave the
                		// provider or read-only overrides behind for later transactions.
                		TransactionClient.TransactionSettingsTransactionScope.Reset();
                    	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                    	TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
                        TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // Row 0 of the data result set is skipped, so a table with only that row
                    // yields an empty list rather than an error; each later row becomes one
                    // definition in server order.
                    for (int i = 1; i < transactionData.ResultSet.Tables[curResultSet].Rows.Count; i++) //the first row always contains a column count
                    {
                        CRotationShiftDefinition p_RotationShiftDefinition = new CRotationShiftDefinition();
                            
                        // Sanity check the column values.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                        {
                            p_RotationShiftDefinition.strRotationShiftDefinitionID	= transactionData.ResultSet.Tables[curResultSet].Rows[i][0].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_strRotationShiftDefinitionID = {}", i, p_RotationShiftDefinition.strRotationShiftDefinitionID); 
                        }
                        else
                        {
                        	TransactionClient.TransactionSettingsTransactionScope.Reset();
                        	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        	TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            // The logged message and LastError name table 1 and read its column
                            // count, while the check itself uses curResultSet. After a row-count
                            // skip these can refer to different tables.
                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + '.';
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                            
                        // Sanity check the column values.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                        {
                            p_RotationShiftDefinition.strShiftRotationID	= transactionData.ResultSet.Tables[curResultSet].Rows[i][1].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_strShiftRotationID = {}", i, p_RotationShiftDefinition.strShiftRotationID); 
                        }
                        else
                        {
                        	TransactionClient.TransactionSettingsTransactionScope.Reset();
                        	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        	TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + '.';
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                            
                        // Sanity check the column values.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                        {
                            p_RotationShiftDefinition.strShiftDefinitionID	= transactionData.ResultSet.Tables[curResultSet].Rows[i][2].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_strShiftDefinitionID = {}", i, p_RotationShiftDefinition.strShiftDefinitionID); 
                        }
                        else
                        {
                        	TransactionClient.TransactionSettingsTransactionScope.Reset();
                        	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        	TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + '.';
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                            
                        // Sanity check the column values.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                        {
                            // A DBNull cell gives "" from ToString, so an empty index leaves
                            // nShiftRotationIndex at whatever CRotationShiftDefinition sets by
                            // default and logs a warning instead of failing. A non-empty value
                            // that is not an integer still throws.
                            if(transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == null
                                || transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == "") 
                                TraceTopics.OptimizerClientTrans.warning("p_RotationShiftDefinitionArray[{}].m_nShiftRotationIndex was NOT set from result set.  It's value was null or empty.", i);
                            else 
                                p_RotationShiftDefinition.nShiftRotationIndex	= Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString(), CultureInfo.InvariantCulture);
                            TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_nShiftRotationIndex = {}", i, p_RotationShiftDefinition.nShiftRotationIndex); 
                        }
                        else
                        {
                        	TransactionClient.TransactionSettingsTransactionScope.Reset();
                        	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        	TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + '.';
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                            
                        // Sanity check the column values.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                        {
                            // An empty modify time leaves dtModifyDateTimeUTC unset. A value is
                            // parsed with the invariant culture, so it does not depend on the
                            // client's regional date format.
                            if(transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() == null
                                || transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() == "") 
                                TraceTopics.OptimizerClientTrans.warning("p_RotationShiftDefinitionArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", i);
                            else 
                                p_RotationShiftDefinition.dtModifyDateTimeUTC	= DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString(), CultureInfo.InvariantCulture);
                            TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_dtModifyDateTimeUTC = {}", i, p_RotationShiftDefinition.dtModifyDateTimeUTC); 
                        }
                        else
                        {
                        	TransactionClient.TransactionSettingsTransactionScope.Reset();
                        	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        	TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + '.';
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                            
                        // Sanity check the column values.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                        {
                            p_RotationShiftDefinition.strModifierUserID	= transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_strModifierUserID = {}", i, p_RotationShiftDefinition.strModifierUserID); 
                        }
                        else
                        {
                        	TransactionClient.TransactionSettingsTransactionScope.Reset();
                        	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        	TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + '.';
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                            
                        // Sanity check the column values.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                        {
                            // An empty version leaves nVersion unset rather than rejecting the
                            // row.
                            if(transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString() == null
                                || transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString() == "") 
                                TraceTopics.OptimizerClientTrans.warning("p_RotationShiftDefinitionArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", i);
                            else 
                                p_RotationShiftDefinition.nVersion			= Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString(), CultureInfo.InvariantCulture);
                            TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_nVersion = {}", i, p_RotationShiftDefinition.nVersion); 
                        }
                        else
                        {
                        	TransactionClient.TransactionSettingsTransactionScope.Reset();
                        	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        	TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + '.';
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                            
						// Definitions are appended to the list the caller passes in, which is not
						// cleared first. It must be non-null, and existing entries stay in place.
						p_RotationShiftDefinitionArray.Add(p_RotationShiftDefinition);
					}

					// check the result set for the success code
					if(transactionData.ResultSet.Tables[0].Rows.Count > 1)
					{
						// check to see if error number is equal to 1
						if( System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1 )
						{
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");							
						}
						// else check to see if the it is not "" if so then set the p_nSuccessCode to the
						// value passed back
						else if(transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
						{
							// Only a non-empty column 3 overwrites p_nSuccessCode, so the caller
							// should set it to 0 before the call for "no value" to read as
							// success.
							p_nSuccessCode = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
						}
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
                      	TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						// This branch is reached when table 0 is missing its status row, but the
						// message reports table 1's columns. That makes the message misleading
						// when diagnosing the real cause.
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            			TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + '.';
             			throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					// This is reached only on the success path; the error paths reset before
					// throwing.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                	// Execute returning false means the call itself failed. The provider's warning
                	// text is kept in LastError, while the exception carries only the generic
                	// execution-error string.
                	TransactionClient.TransactionSettingsTransactionScope.Reset();
					IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
            		TransactionClient.LastError = transactionData.WarningMessage;
					throw iceLibException;
                }
			}
		}

		/// <summary>
		/// Used to call the QueryRotationShiftDefinitions method.
		/// </summary>
		/// <param name="p_strShiftRotationID">
		///	<para>Shift Rotation ID.</para>
		///	<para><c>(input parameter, type = string)</c></para>
		/// </param>
		public IAsyncResult BeginQueryRotationShiftDefinitions (AsyncCallback callback, object state, string p_strShiftRotationID)
		{
			// This builds the same request as the synchronous method, but it returns straight
			// after BeginExecute and parses nothing.
			using(ScopeTrace s = 
                     	 	TraceTopics.OptimizerClientTrans.scope())
			{
				TransactionData	transactionData = new TransactionData();
			
				transactionData.ProcedureName 	= "QueryRotationShiftDefinitions";
				transactionData.TransactionName = "spo_query_RotShiftDefinitions";
			
				// Setup the provider, we expect the developer to set the TransactionClient.TransactionSettingsTransactionScope.Provider so we don't need the default.
				// If we get the default value, we know the user didn't set the setting.  So we will use the default Atlas provider.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					// Unlike the synchronous path, nothing here calls Reset, so these overrides
					// stay on the shared scope after this method returns.
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
			
				// Setup readonly, we expect the developer to set the TransactionClient.TransactionSettingsTransactionScope.ReadOnly so we don't need the default
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
				}
			
				TransactionParameter	transactionParameter1		= new TransactionParameter();
				transactionParameter1.Type		= ParameterType.INPUT;
				// A null ID leaves the value unset, the same as in the synchronous method.
				if(p_strShiftRotationID != null)		transactionParameter1.Value		= p_strShiftRotationID.ToString(); 
				transactionParameter1.DataType	= ParameterDataType.STRING_;
				transactionData.Parameters.Add(transactionParameter1);
				
				// The parameter order and types must match the synchronous call, so that the
				// procedure receives an identical signature.
				TransactionParameter	transactionParameter2		= new TransactionParameter();
				transactionParameter2.Type		= ParameterType.OUTPUT;
				transactionParameter2.DataType	= ParameterDataType.INTEGER;
				transactionData.Parameters.Add(transactionParameter2);			
				
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
				
				// this is where we actually execute the query on the database
				
				return(TransactionClient.BeginExecute(transactionData, callback, state));
			}
		}		
	}
}
