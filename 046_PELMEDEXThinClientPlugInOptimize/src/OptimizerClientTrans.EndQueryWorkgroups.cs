using System;
using System.Data;
using System.Globalization;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Wraps PELMEDEX.IceLib.Data.TransactionBuilder.TransactionClient with functionality used by the SchedulingApp.
    /// </summary>
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// Ends an asynchronous request to retrieve workgroups.
        /// </summary>
        /// <param name="result">IAsyncResult value returned from previous call to BeginQueryWorkgroups.</param>
        /// <param name="p_WorkgroupArray">Reference to a CWorkgroupArray object to hold values read from the database.</param>
        /// <param name="p_nSuccessCode">Reference to long to hold the return value from running the stored procedure.</param>
        public void EndQueryWorkgroups(System.IAsyncResult result, out CWorkgroupArray p_WorkgroupArray, out long p_nSuccessCode)
        {
			// Disposing scopeTrace closes the trace scope on every exit path, including each throw
			// below.
			using ( ScopeTrace scopeTrace = TraceTopics.OptimizerClientTrans.scope() )
			{
				// Declare variables
				TransactionData	transactionData;
				bool bEndExecuteSuccess;
				CWorkgroup thisWorkgroup;
            
				/////////////// Check that request succeeded and create exception if an error occurred  //////////////////////			
				// check for failure - END the transaction
				bEndExecuteSuccess = this.TransactionClient.EndExecute(result, out transactionData);
				// A false result means one or more stored procedures failed. No result sets are
				// read in that case.
				if (bEndExecuteSuccess == false)	// (one or more sprocs FAILED
				{
					TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
					// You can't assign values to <out parameter>s in the event of a failure, so we do it manually here.
					// If we don't do this, the compiler will complain.
					p_WorkgroupArray = null;
					// Zero is the same value used for success below. Callers must rely on the
					// exception, not this output, to detect failure.
					p_nSuccessCode = 0;
                    // The settings are reset before the exception so a failed request leaves the
                    // client with default settings for the next call.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
					// Throw an exception showing the warning from the sproc execution.
					IceLibException iceLibException = new IceLibException(this.TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					// LastError holds the warning from the transaction data, while the thrown
					// exception carries TransactionExecutionErrorString. Callers see different
					// text depending on which one they read.
					this.TransactionClient.LastError = transactionData.WarningMessage;
					throw(iceLibException);
				}

				/////////////// Method succeeded. Extract return value from resultant DataSet.  //////////////////////
				// Instantiate a CWorkgroupArray object to store return values
				p_WorkgroupArray = new CWorkgroupArray();

				// Instantiate new output values
				p_nSuccessCode = 0;		// 0 = success.  Default.

				// Apply transaction settings if they were not explicitly set
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider ==
					TransactionSettingDefaults.Provider)
                {
                    // The provider is overwritten only while it still equals the default, so a
                    // value the caller set explicitly is kept.
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == 
					TransactionSettingDefaults.ReadOnly)
                {
                    // This sets ReadOnly to true, again only when it still equals the default.
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }

				// dataSet.Tables[0] is the statement confirmation information
				TraceTopics.OptimizerClientTrans.note("Result Sets: ");

				// Initialize indexer to keep track of the current result set index
				int curResultSet = 0;

				// Increment indexer if our current result set is a 'row count' returning result set
				curResultSet++;
				// Table 1 counts as a row-count set only when it has at least one row, exactly one
				// column, and a first cell that parses as 2. In that case the workgroup rows are
				// expected in table 2; otherwise they are expected in table 1. A non-numeric first
				// cell in a one-column table makes Convert.ToInt64 throw here, before any settings
				// reset.
				if(transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1
						&& transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1
						&& Convert.ToInt64(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
				{
					TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
					// After this step curResultSet is 1 or 2, and the range check below relies on
					// that. For example, with three tables and a skipped row-count set,
					// curResultSet is 2 and the check passes. With two tables it is 2 and the
					// check throws.
					curResultSet++;
				}

				// Now check to see if we have a problem with the format of the result set.
				// If the index is out of range, then we have a problem with the data format of the result set.
				// In this case, we want to reset the transactionclient's transaction settings to their default values and throw an exception
				// to notify the calling app of the problem.
				// This check doesn't catch all possible incorrect formattings, but does catch discrepancies between the 
				// number of result sets expected versus the number of result sets received.
				if(curResultSet >= transactionData.ResultSet.Tables.Count)
                {
					// At this point, we have encountered a data formatting error.
					// Reset transaction settings so that if this function is called again, settings will not be out of sync
					this.TransactionClient.TransactionSettingsTransactionScope.Reset();

					// Throw data format exception
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
					// The logged count is Tables.Count minus 1, which is the highest valid index
					// rather than the number of tables. For example, two tables are reported as 1.
					TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].",
						curResultSet, transactionData.ResultSet.Tables.Count - 1);
					this.TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + 
						(transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
					// Every format error follows the same order: reset the settings, trace the
					// error, set LastError, then throw with DataFormatErrorString. The exception
					// text is the same for all format errors; the detail is only in LastError and
					// the trace.
					throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
                }

				////// Populate in-memory collection with values returned from stored procedures
				for (int i = 1; i < transactionData.ResultSet.Tables[curResultSet].Rows.Count; i++)
				{
					// Create CWorkgroup objects for each row returned in the dataSet
					thisWorkgroup = new CWorkgroup();

					// First check that the index is within the range of available columns.  This check will stop us from catching exceptions 
					// when trying to access empty or undefined indexes in the dataset.
					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
					{
						// Columns are read by position, so the rows must come back in this order:
						// 0 ID, 1 name, 2 scheduling unit, 3 uses-skills flag, 4 site, 5 modify
						// time, 6 modifier, 7 version. Any table with fewer than eight columns
						// throws on the first row read. A table with no rows from index 1 on skips
						// all column checks and returns an empty array.
						thisWorkgroup.strWorkgroupID = transactionData.ResultSet.Tables[curResultSet].Rows[i][0].ToString();
						TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_strWorkgroupID = {}", i, thisWorkgroup.strWorkgroupID);
					}
					else
					{
						this.TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 
							transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						this.TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
							transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
					}

					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
					{
						thisWorkgroup.strWorkgroupName = transactionData.ResultSet.Tables[curResultSet].Rows[i][1].ToString();
						TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_strWorkgroupName = {}", i, thisWorkgroup.strWorkgroupName);
					}
					else
					{
						this.TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 
							transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						this.TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
							transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
					}

					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
					{
						thisWorkgroup.strSchedulingUnitID = transactionData.ResultSet.Tables[curResultSet].Rows[i][2].ToString();
						TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_strSchedulingUnitID = {}", i, thisWorkgroup.strSchedulingUnitID);
					}
					else
					{
						this.TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 
							transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						this.TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
							transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
					}

					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
					{
						// ToString on a database null gives an empty string, so this test also
						// covers null cells. A null or empty value leaves the field at whatever
						// the CWorkgroup constructor set.
						if(transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == "")
						{
							TraceTopics.OptimizerClientTrans.warning("p_WorkgroupArray[{}].m_bUsesSkills was NOT set from result set.  It's value was null or empty.", i);
						}
						else
						{
							// Only the exact text "1" means true. Any other non-empty value, such
							// as "True" or "0", gives false.
							thisWorkgroup.bUsesSkills = (transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString()=="1") ? true : false;
						}
						TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_bUsesSkills = {}", i, thisWorkgroup.bUsesSkills);
					}
					else
					{
						this.TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 
							transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						this.TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
							transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
					}

					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
					{
						if(transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() == "")
						{
							TraceTopics.OptimizerClientTrans.warning("p_WorkgroupArray[{}].m_nSiteID was NOT set from result set.  It's value was null or empty.", i);
						}
						else
						{
							// Parsing uses the invariant culture, so "1234" gives 1234. Text that
							// is not an integer, or that falls outside the long range, throws out
							// of this method.
							thisWorkgroup.nSiteID = Convert.ToInt64(transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString(), CultureInfo.InvariantCulture);
						}
						TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_nSiteID = {}", i, thisWorkgroup.nSiteID);
					}
					else
					{
						this.TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 
							transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						this.TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
							transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
					}

					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
					{
						if(transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString() == "")
						{
							TraceTopics.OptimizerClientTrans.warning("p_WorkgroupArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", i);
						}
						else
						{
							// The value is parsed with the invariant culture so the result does
							// not depend on the machine's regional settings.
							thisWorkgroup.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString(), CultureInfo.InvariantCulture);
						}
						TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_dtModifyDateTimeUTC = {}", i, thisWorkgroup.dtModifyDateTimeUTC);
					}
					else
					{
						this.TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 
							transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						this.TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
							transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
					}

					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
					{
						thisWorkgroup.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString();
						TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_strModifierUserID = {}", i, thisWorkgroup.strModifierUserID);
					}
					else
					{
						this.TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 
							transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						this.TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
							transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
					}

					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
					{
						if(transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString() == "")
						{
							TraceTopics.OptimizerClientTrans.warning("p_WorkgroupArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", i);
						}
						else
						{
							// The same parsing rules apply here as for the site ID: invariant
							// culture, and an exception on non-numeric or overflowing text.
							thisWorkgroup.nVersion = Convert.ToInt64(transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString(), CultureInfo.InvariantCulture);
						}
						TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_nVersion = {}", i, thisWorkgroup.nVersion);
					}
					else
					{
						this.TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 
							transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						this.TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
							transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
					}

					// Add our object to the array 
					p_WorkgroupArray.Add(thisWorkgroup);
				}

				// Success code (p_nSuccessCode), always returned in dataset.Tables[0].Rows[1][3]
				TraceTopics.OptimizerClientTrans.note("Output parameters: ");

				// Was enough data written to the result set from stored procedures?...
				if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
				{
					// The success code is read from row 1 of table 0. If column 2 of that row
					// equals 1, the output is treated as null and p_nSuccessCode keeps its default
					// of 0. This conversion passes no culture, unlike the ones above.
					if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1)
					{
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
					}
					else if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)	// There was a return value...
					{
						// This path is taken only when column 3 holds non-empty text. Otherwise
						// the default of 0 is kept and only a trace note is written.
						p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
					}
				}
				else	//...or not?
				{
					// Fewer than two rows in table 0 means no success-code row exists. The
					// settings are reset before throwing so the next request does not inherit this
					// call's provider and read-only values.
					this.TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", 
						transactionData.ResultSet.Tables[1].Columns.Count);
					this.TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + 
						transactionData.ResultSet.Tables[1].Columns.Count + ".";
					throw(new IceLibException(this.TransactionClient.DataFormatErrorString));
				}

                // The settings are reset on the normal path too. Each call therefore starts from
                // the defaults, and the checks below against TransactionSettingDefaults can apply
                // their values again.
                this.TransactionClient.TransactionSettingsTransactionScope.Reset(); 
			}
        }
    }
}
