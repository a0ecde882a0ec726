using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;
// using i3.desktop;  // binds nothing in the tree
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder; 
// using zalvevikSchedule;  // binds nothing in the tree
using PELMEDEX.IceLib.People;
// using I3.Server.Interop.BusinessObjects;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// OptimizerClientTrans Class
	/// </summary>	
	/// <remarks>
	/// This file contains the code for the IceLib implementation of 
    /// communications with the transaction server.
	/// </remarks>
    public partial class OptimizerClientTrans
    {
        #region Methods
        #region EndQueryAgentByName
        /**
         * Process the results from QueryAgentByName.
		 * 
         * @param result - the AsyncResult from EndExecute
         * @param p_Agent - the structured parameter to be passed to the caller
         * @param p_nSuccessCode - output parameter to be passed to the calling program
         */
        public void EndQueryAgentByName(IAsyncResult result, out CAgent p_Agent, out Int64 p_nSuccessCode)
        {
// Every failure path below resets TransactionSettingsTransactionScope before throwing, and the
// success path resets it at the end, so the next query never inherits this query's provider or
// read-only settings.
using(ScopeTrace s = TraceTopics.OptimizerClientTrans.scope()) {
            // Get data transaction object from the asynchronous communications
            TransactionData transactionData;
            
            // Continue with processing if no results return and no exception occurs
            if(!TransactionClient.EndExecute(result, out transactionData))
			{    
             // Data transaction failed
				
                TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out "
			     + "transactionData) returned FALSE");
                
                // Set output parameter and return values to NULL or a default value 
                p_Agent = null;
                
                // Both out parameters must be assigned before the throw to satisfy C#. The caller
                // sees a null agent and a success code of 0 whenever execution fails.
                p_nSuccessCode = 0;
				// Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();

                // The exception is built from the generic execution error string, while the
                // server's warning text goes to LastError. Callers that catch IceLibException
                // should read LastError for the detail.
                IceLibException ex = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                // transactionData is dereferenced here even though EndExecute returned false, so
                // this path relies on EndExecute still handing back a data object on failure.
                TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}",
                    transactionData.WarningMessage);
                // LastError is shared client state. A later transaction overwrites it, so read it
                // right after catching the exception.
                TransactionClient.LastError = transactionData.WarningMessage;
                // The scope was already reset above, so throwing here leaves no leftover settings
                // behind.
                throw ex;
			}

            // Instantiate the structured output parameter
            p_Agent = new CAgent();
            
            // Data transaction successful
			
			// Initialize output parameters and return values, if these values 
			// are overridden by the database procedure the original value will 
			// be overwritten
			p_nSuccessCode = 0;

			//Fix any problems with transaction settings for subsequent queries
			if(TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
			{
				// This only replaces the provider while it still equals the library default, so a
				// provider the caller chose on purpose is kept for later queries.
				TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
			}

			// Same rule as the provider: ReadOnly is forced to true only when it still holds the
			// default value.
			if(TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
			{
				// Boolean.Parse("True") evaluates to true. Parsing is case-insensitive, so "true"
				// would behave the same.
				TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
			}

            //Parse all of the results
			TraceTopics.OptimizerClientTrans.note("Output parameters: ");
            
            // RESULT SET 1 {
			
			// Check columns for output parameter p_Agent.strAgentID:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 1) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)
				{
					// Rows 1 through 19 of table 0 each hold one output parameter, with a type
					// code in column 2 and the value in column 3. For the string fields, a code of
					// 7 is taken as NULL, and column 3 is then not read at all.
					p_Agent.strAgentID_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.strAgentID:  transactionData.ResultSet"
					+ ".Tables[0].Rows[1][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.strAgentID_NULL_ = false;
				    
                    // A non-NULL but empty value leaves strAgentID at whatever default CAgent
                    // gives it, with strAgentID_NULL_ false. Callers cannot tell an empty string
                    // from an unset field by the flag alone.
                    if(transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0) 
					{
						// Get output value as a string
						p_Agent.strAgentID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.strAgentID: "
						 + "transactionData.ResultSet.Tables[0].Rows[1][3] = {}",p_Agent.strAgentID);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strAgentID (transactionData.ResultSet"
						 + ".Tables[0].Rows[1][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                // Table 0 must have more than N rows to reach row N. A short result set aborts the
                // whole read, and no partly filled agent is returned.
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                // The message and LastError below read Tables[1].Columns.Count. If the result set
                // has only one table, that read throws IndexOutOfRangeException before the
                // IceLibException is raised.
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                // DataFormatErrorString is thrown instead of the execution error string, so
                // callers can tell a malformed result from a failed transaction.
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.strUserName:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 2) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 7)
				{
					p_Agent.strUserName_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.strUserName:  transactionData.ResultSet"
					+ ".Tables[0].Rows[2][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.strUserName_NULL_ = false;
				    
                    if(transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0) 
					{
						// Get output value as a string
						p_Agent.strUserName = transactionData.ResultSet.Tables[0].Rows[2][3].ToString();
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.strUserName: "
						 + "transactionData.ResultSet.Tables[0].Rows[2][3] = {}",p_Agent.strUserName);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strUserName (transactionData.ResultSet"
						 + ".Tables[0].Rows[2][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.strShiftDefinitionID:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 3) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 7)
				{
					p_Agent.strShiftDefinitionID_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftDefinitionID:  transactionData.ResultSet"
					+ ".Tables[0].Rows[3][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.strShiftDefinitionID_NULL_ = false;
				    
                    if(transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0) 
					{
						// Get output value as a string
						p_Agent.strShiftDefinitionID = transactionData.ResultSet.Tables[0].Rows[3][3].ToString();
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftDefinitionID: "
						 + "transactionData.ResultSet.Tables[0].Rows[3][3] = {}",p_Agent.strShiftDefinitionID);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strShiftDefinitionID (transactionData.ResultSet"
						 + ".Tables[0].Rows[3][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.bHasConfiguration:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 4) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) == 1)
				{
					// For the boolean and Int64 fields, a type code of 1 marks the value as NULL.
					// That differs from the code 7 used for the string fields and the code 11 used
					// for the date field.
					p_Agent.bHasConfiguration_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.bHasConfiguration:  transactionData.ResultSet"
					+ ".Tables[0].Rows[4][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.bHasConfiguration_NULL_ = false;
				    
                    // An empty value keeps the CAgent default for bHasConfiguration while the NULL
                    // flag reads false.
                    if(transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0) 
					{
						// Get output value as a boolean
						p_Agent.bHasConfiguration = (transactionData.ResultSet.Tables[0].Rows[4][3].ToString() == "1");
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.bHasConfiguration: "
						 + "transactionData.ResultSet.Tables[0].Rows[4][3] = {}",p_Agent.bHasConfiguration);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bHasConfiguration (transactionData.ResultSet"
						 + ".Tables[0].Rows[4][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.bUseMinimumPaidTime:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 5) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 1)
				{
					p_Agent.bUseMinimumPaidTime_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumPaidTime:  transactionData.ResultSet"
					+ ".Tables[0].Rows[5][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.bUseMinimumPaidTime_NULL_ = false;
				    
                    if(transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0) 
					{
						// Get output value as a boolean
						p_Agent.bUseMinimumPaidTime = (transactionData.ResultSet.Tables[0].Rows[5][3].ToString() == "1");
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumPaidTime: "
						 + "transactionData.ResultSet.Tables[0].Rows[5][3] = {}",p_Agent.bUseMinimumPaidTime);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMinimumPaidTime (transactionData.ResultSet"
						 + ".Tables[0].Rows[5][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.nMinimumPaidTime:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 6) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) == 1)
				{
					p_Agent.nMinimumPaidTime_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumPaidTime:  transactionData.ResultSet"
					+ ".Tables[0].Rows[6][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.nMinimumPaidTime_NULL_ = false;
				    
                    // Convert.ToInt64 takes the cell object itself. A non-numeric value throws
                    // FormatException and a value beyond Int64 range throws OverflowException.
                    // Neither is caught here, so the transaction scope is not reset on that path.
                    if(transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0) 
					{
						// Get output value as a int64
						p_Agent.nMinimumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][3]);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumPaidTime: "
						 + "transactionData.ResultSet.Tables[0].Rows[6][3] = {}",p_Agent.nMinimumPaidTime);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMinimumPaidTime (transactionData.ResultSet"
						 + ".Tables[0].Rows[6][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.bUseDesiredMaximumPaidTime:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 7) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) == 1)
				{
					p_Agent.bUseDesiredMaximumPaidTime_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseDesiredMaximumPaidTime:  transactionData.ResultSet"
					+ ".Tables[0].Rows[7][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.bUseDesiredMaximumPaidTime_NULL_ = false;
				    
                    // Each "use" flag is read independently of its paired number. A false flag
                    // does not clear or skip the matching value in the next row.
                    if(transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0) 
					{
						// Get output value as a boolean
						p_Agent.bUseDesiredMaximumPaidTime = (transactionData.ResultSet.Tables[0].Rows[7][3].ToString() == "1");
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseDesiredMaximumPaidTime: "
						 + "transactionData.ResultSet.Tables[0].Rows[7][3] = {}",p_Agent.bUseDesiredMaximumPaidTime);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseDesiredMaximumPaidTime (transactionData.ResultSet"
						 + ".Tables[0].Rows[7][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.nDesiredMaximumPaidTime:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 8) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) == 1)
				{
					p_Agent.nDesiredMaximumPaidTime_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.nDesiredMaximumPaidTime:  transactionData.ResultSet"
					+ ".Tables[0].Rows[8][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.nDesiredMaximumPaidTime_NULL_ = false;
				    
                    if(transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0) 
					{
						// Get output value as a int64
						p_Agent.nDesiredMaximumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][3]);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.nDesiredMaximumPaidTime: "
						 + "transactionData.ResultSet.Tables[0].Rows[8][3] = {}",p_Agent.nDesiredMaximumPaidTime);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nDesiredMaximumPaidTime (transactionData.ResultSet"
						 + ".Tables[0].Rows[8][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.bUseMaximumPaidTime:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 9) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1)
				{
					p_Agent.bUseMaximumPaidTime_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumPaidTime:  transactionData.ResultSet"
					+ ".Tables[0].Rows[9][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.bUseMaximumPaidTime_NULL_ = false;
				    
                    if(transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0) 
					{
						// Get output value as a boolean
						p_Agent.bUseMaximumPaidTime = (transactionData.ResultSet.Tables[0].Rows[9][3].ToString() == "1");
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumPaidTime: "
						 + "transactionData.ResultSet.Tables[0].Rows[9][3] = {}",p_Agent.bUseMaximumPaidTime);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMaximumPaidTime (transactionData.ResultSet"
						 + ".Tables[0].Rows[9][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.nMaximumPaidTime:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 10) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][2].ToString()) == 1)
				{
					p_Agent.nMaximumPaidTime_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumPaidTime:  transactionData.ResultSet"
					+ ".Tables[0].Rows[10][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.nMaximumPaidTime_NULL_ = false;
				    
                    // Row 10 follows the same layout as rows 6 and 8: a type code of 1 means NULL,
                    // and otherwise column 3 is converted to Int64.
                    if(transactionData.ResultSet.Tables[0].Rows[10][3].ToString().Length > 0) 
					{
						// Get output value as a int64
						p_Agent.nMaximumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][3]);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumPaidTime: "
						 + "transactionData.ResultSet.Tables[0].Rows[10][3] = {}",p_Agent.nMaximumPaidTime);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMaximumPaidTime (transactionData.ResultSet"
						 + ".Tables[0].Rows[10][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.bUseMinimumInterShiftTime:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 11) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][2].ToString()) == 1)
				{
					p_Agent.bUseMinimumInterShiftTime_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumInterShiftTime:  transactionData.ResultSet"
					+ ".Tables[0].Rows[11][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.bUseMinimumInterShiftTime_NULL_ = false;
				    
                    if(transactionData.ResultSet.Tables[0].Rows[11][3].ToString().Length > 0) 
					{
						// Get output value as a boolean
						p_Agent.bUseMinimumInterShiftTime = (transactionData.ResultSet.Tables[0].Rows[11][3].ToString() == "1");
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumInterShiftTime: "
						 + "transactionData.ResultSet.Tables[0].Rows[11][3] = {}",p_Agent.bUseMinimumInterShiftTime);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMinimumInterShiftTime (transactionData.ResultSet"
						 + ".Tables[0].Rows[11][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.nMinimumInterShiftTime:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 12) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[12][2].ToString()) == 1)
				{
					p_Agent.nMinimumInterShiftTime_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumInterShiftTime:  transactionData.ResultSet"
					+ ".Tables[0].Rows[12][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.nMinimumInterShiftTime_NULL_ = false;
				    
                    // An empty or NULL cell leaves nMinimumInterShiftTime at its default, and only
                    // the _NULL_ flag separates the two cases.
                    if(transactionData.ResultSet.Tables[0].Rows[12][3].ToString().Length > 0) 
					{
						// Get output value as a int64
						p_Agent.nMinimumInterShiftTime = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[12][3]);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumInterShiftTime: "
						 + "transactionData.ResultSet.Tables[0].Rows[12][3] = {}",p_Agent.nMinimumInterShiftTime);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMinimumInterShiftTime (transactionData.ResultSet"
						 + ".Tables[0].Rows[12][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.bUseMaximumDays:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 13) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[13][2].ToString()) == 1)
				{
					p_Agent.bUseMaximumDays_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumDays:  transactionData.ResultSet"
					+ ".Tables[0].Rows[13][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.bUseMaximumDays_NULL_ = false;
				    
                    if(transactionData.ResultSet.Tables[0].Rows[13][3].ToString().Length > 0) 
					{
						// Get output value as a boolean
						p_Agent.bUseMaximumDays = (transactionData.ResultSet.Tables[0].Rows[13][3].ToString() == "1");
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumDays: "
						 + "transactionData.ResultSet.Tables[0].Rows[13][3] = {}",p_Agent.bUseMaximumDays);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMaximumDays (transactionData.ResultSet"
						 + ".Tables[0].Rows[13][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.nMaximumDays:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 14) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[14][2].ToString()) == 1)
				{
					p_Agent.nMaximumDays_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumDays:  transactionData.ResultSet"
					+ ".Tables[0].Rows[14][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.nMaximumDays_NULL_ = false;
				    
                    if(transactionData.ResultSet.Tables[0].Rows[14][3].ToString().Length > 0) 
					{
						// Get output value as a int64
						p_Agent.nMaximumDays = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[14][3]);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumDays: "
						 + "transactionData.ResultSet.Tables[0].Rows[14][3] = {}",p_Agent.nMaximumDays);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMaximumDays (transactionData.ResultSet"
						 + ".Tables[0].Rows[14][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.nSiteID:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 15) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[15][2].ToString()) == 1)
				{
					p_Agent.nSiteID_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.nSiteID:  transactionData.ResultSet"
					+ ".Tables[0].Rows[15][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.nSiteID_NULL_ = false;
				    
                    // nSiteID uses the same Int64 conversion, so a failed parse throws without
                    // resetting the transaction scope.
                    if(transactionData.ResultSet.Tables[0].Rows[15][3].ToString().Length > 0) 
					{
						// Get output value as a int64
						p_Agent.nSiteID = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[15][3]);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.nSiteID: "
						 + "transactionData.ResultSet.Tables[0].Rows[15][3] = {}",p_Agent.nSiteID);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nSiteID (transactionData.ResultSet"
						 + ".Tables[0].Rows[15][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.dtModifyDateTimeUTC:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 16) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[16][2].ToString()) == 11)
				{
					// The date field is the only one whose NULL type code is 11.
					p_Agent.dtModifyDateTimeUTC_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.dtModifyDateTimeUTC: transactionData.ResultSet"
					+ ".Tables[0].Rows[16][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.dtModifyDateTimeUTC_NULL_ = false;
				    
                    // The text is parsed with the invariant culture, so the server's date format
                    // must not depend on the client's regional settings. DateTime.Parse returns
                    // Kind Unspecified, so the UTC meaning rests on the field name alone.
                    // Unparseable text throws FormatException without resetting the scope.
                    if(transactionData.ResultSet.Tables[0].Rows[16][3].ToString().Length > 0) 
					{
						// Get output value as a DateTime
						p_Agent.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[16][3].ToString(),
						 CultureInfo.InvariantCulture);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.dtModifyDateTimeUTC: "
						 + "transactionData.ResultSet.Tables[0].Rows[16][3] = {}",p_Agent.dtModifyDateTimeUTC);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.dtModifyDateTimeUTC (transactionData.ResultSet"
						 + ".Tables[0].Rows[16][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.strModifierUserID:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 17) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][2].ToString()) == 7)
				{
					p_Agent.strModifierUserID_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.strModifierUserID:  transactionData.ResultSet"
					+ ".Tables[0].Rows[17][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.strModifierUserID_NULL_ = false;
				    
                    // strModifierUserID follows the string rule: code 7 in column 2 means NULL,
                    // and an empty column 3 leaves the field unset.
                    if(transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0) 
					{
						// Get output value as a string
						p_Agent.strModifierUserID = transactionData.ResultSet.Tables[0].Rows[17][3].ToString();
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.strModifierUserID: "
						 + "transactionData.ResultSet.Tables[0].Rows[17][3] = {}",p_Agent.strModifierUserID);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strModifierUserID (transactionData.ResultSet"
						 + ".Tables[0].Rows[17][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for output parameter p_Agent.nVersion:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 18) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][2].ToString()) == 1)
				{
					p_Agent.nVersion_NULL_ = true;
					
					TraceTopics.OptimizerClientTrans.note("p_Agent.nVersion:  transactionData.ResultSet"
					+ ".Tables[0].Rows[18][3] = NULL");
				}
				else
				{
				    // Indicate that the parameter does not have a NULL value
				    p_Agent.nVersion_NULL_ = false;
				    
                    // nVersion is copied as returned. Nothing here compares it with a previous
                    // version.
                    if(transactionData.ResultSet.Tables[0].Rows[18][3].ToString().Length > 0) 
					{
						// Get output value as a int64
						p_Agent.nVersion = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][3]);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_Agent.nVersion: "
						 + "transactionData.ResultSet.Tables[0].Rows[18][3] = {}",p_Agent.nVersion);
					}
					else 
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nVersion (transactionData.ResultSet"
						 + ".Tables[0].Rows[18][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (18) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// Check columns for procedure return value parameter p_nSuccessCode:
			if(transactionData.ResultSet.Tables[0].Rows.Count > 19) 
			{
				// Verify parameter data types based upon data transaction protocol
				if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[19][2].ToString()) == 1)
				{
					// A NULL success code sets no flag and keeps p_nSuccessCode at the 0 assigned
					// earlier, so NULL and an explicit 0 look the same to the caller.
					TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet"
					+ ".Tables[0].Rows[19][3] = NULL");
				}
				else
				{
                    // Row 19 must exist, so table 0 needs at least 20 rows for the read to
                    // succeed.
                    if(transactionData.ResultSet.Tables[0].Rows[19][3].ToString().Length > 0) 
					{
						// Get output value as a int64
                        p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[19][3]);
						
						//Log the setting of the output parameter for debugging
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: "
						 + "transactionData.ResultSet.Tables[0].Rows[19][3] = {}",p_nSuccessCode);
					}
					else 
					{
						// An empty success value also leaves p_nSuccessCode at 0.
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet"
						 + ".Tables[0].Rows[19][3])");
					}
				}
			}
			else
			{
                // Reset Transaction settings for next transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
                // Even when all the agent fields were read, a missing success-code row discards
                // them and throws.
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (19) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                TransactionClient.LastError = "Column index (19) out of range for transactionData.ResultSet.Tables[1]"
                    + ".Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
            //} RESULT SET 1

            // Reset Transaction settings for next transaction.
			TransactionClient.TransactionSettingsTransactionScope.Reset();
}
        }
       #endregion
        #endregion
    }
}
