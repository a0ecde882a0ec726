/*
 * Turns the finished "QueryAgentByName2" transaction into a CAgent2 and a success code.
 * TransactionClient.EndExecute completes the asynchronous call and supplies the transaction data.
 * Rows 1 to 21 of the first result table then fill the agent's fields one at a time, in a fixed
 * order, and row 22 gives the success code. In each row, column 2 is compared against a marker
 * that means NULL, and column 3 holds the value as text.
 * TransactionClient.TransactionSettingsTransactionScope is shared state: it is reset before each
 * of the method's own throws and once more after the last row is read.
 */
#pragma warning disable 1591

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using PELMEDEX.IceLib;
	using PELMEDEX.IceLib.People;
	// using PELMEDEX.IceLib.Data.Transactions;  // binds nothing in the tree
	using PELMEDEX.IceLib.Data.TransactionBuilder;

	/// <summary>
	/// Handles all transaction calls/returns for the Optimizer Plugin.
	///</summary>

public partial class OptimizerClientTrans {
	/// <summary>
	/// Must be given the IAsyncResult of the matching begin call so that EndExecute can finish that
	/// transaction. p_Agent is always a fresh CAgent2, never an existing object. It is built field
	/// by field, and the first missing row stops the build with an IceLibException.
	/// </summary>
	public void EndQueryAgentByName2(IAsyncResult result, out CAgent2 p_Agent, out long p_nSuccessCode){
		// The trace scope is disposed when the using block exits, so it also closes when one of
		// the exceptions below is thrown.
		using (TraceTopics.OptimizerClientTrans.scope())
		{
			// Filled by EndExecute as an out argument. Everything read later comes from
			// transactionData.ResultSet.
			TransactionData transactionData;
			// The boolean only reports whether execution succeeded. The warning text used on the
			// failure path is carried separately inside transactionData.
			bool Operation_Succeeded = TransactionClient.EndExecute(result, out transactionData);
			if (!Operation_Succeeded)
			{
				// Failure path: it logs, clears the outputs, resets the shared scope and records
				// the warning, then throws.
				TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
				// The outputs are cleared here so that neither holds a partly built value when the
				// exception leaves the method.
				p_Agent = null;
				p_nSuccessCode = 0;
				// The reset comes before the throw so that settings applied to this transaction do
				// not stay on the shared scope after it.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				// The exception carries only the generic TransactionExecutionErrorString. The
				// server's own text is kept in LastError two lines below, not in the exception
				// message.
				IceLibException exception = new IceLibException(TransactionClient.TransactionExecutionErrorString);
				TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
				// A caller that catches the IceLibException can read TransactionClient.LastError
				// to get the warning message returned with the failed transaction.
				TransactionClient.LastError = transactionData.WarningMessage;
				throw exception;
			}
			//Assign return value(s)
			p_Agent = new CAgent2();
			// Starts at 0 and stays 0 if row 22 is marked NULL or has an empty value, because only
			// the non-empty branch there overwrites it.
			p_nSuccessCode=0;
			// Set provider, if default
			if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					// The provider is replaced only while it still equals
					// TransactionSettingDefaults.Provider. A provider the caller set explicitly is
					// left as it is. Either way, the final Reset clears it at the end of the
					// method.
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
			// Set read-only flag for "QueryAgentByName2" to "True"
			if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					// bool.Parse("True") evaluates to true. As with the provider, this happens
					// only when the flag still holds its default, and the final Reset undoes it.
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
				}
			// The per-field notes below follow this header in the trace, in row order.
			TraceTopics.OptimizerClientTrans.note("Output parameters: ");
			// Rows.Count must be at least 2 before Rows[1] can be read. Row 0 is never read by
			// this method. Every block below uses the same pattern: check that the row exists,
			// test column 2 for the NULL marker, then copy column 3.
			if (transactionData.ResultSet.Tables[0].Rows.Count>1)
			{
				// Column 2 is turned into text and parsed as a long. An empty or non-numeric value
				// makes Convert.ToInt64 throw FormatException, which propagates uncaught. For the
				// string fields the NULL marker compared here is 7.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)
				{
					// A NULL row sets only the _NULL_ flag and leaves strAgentID at whatever
					// CAgent2 gives it by default.
					p_Agent.strAgentID_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().strAgentID_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.strAgentID:  transactionData.ResultSet.Tables[0].Rows[1][3] "
						+ "= NULL");
				}
				else
				{
					// The flag is cleared before the value is checked. An empty column 3 therefore
					// produces a non-NULL field that still holds the CAgent2 default.
					p_Agent.strAgentID_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().strAgentID_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
					{
						// The text is copied exactly as returned, with no trimming or conversion.
						p_Agent.strAgentID = transactionData.ResultSet.Tables[0]
								.Rows[1][3].ToString();
						TraceTopics.OptimizerClientTrans.note("p_Agent.strAgentID: transactionData.ResultSet.Tables[0].Rows[1][3] "
							+ "= {}", p_Agent.strAgentID);
					}
					else
					{
						// Reached when column 3 is an empty string. Only a note is logged, and
						// processing goes on to the next row.
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strAgentID (transactionData.ResultSet.Tables[0].Rows[1][3])");
					}
				}
			}
			else
			{
				// Format-error path: a row that was expected is missing. Once again the scope is
				// reset before throwing.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (1) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				// Worked example: a table with exactly 1 row fails here, and LastError becomes
				// "Row index (1) out of range for transactionData.ResultSet.Tables[0].Rows.Count.
				// Row count is 1.".
				TransactionClient.LastError = "Row index (1) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				// The exception message is the generic DataFormatErrorString. The row index and
				// the count are only available in LastError and in the trace.
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Needs at least 3 rows. Each check depends on the previous ones having passed, so the
			// rows are required in strict order from 1 upward.
			if (transactionData.ResultSet.Tables[0].Rows.Count>2)
			{
				// strUserName is a string field, so its NULL marker is 7 like strAgentID's.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 7)
				{
					p_Agent.strUserName_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().strUserName_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.strUserName:  transactionData.ResultSet.Tables[0].Rows[2][3] "
						+ "= NULL");
				}
				else
				{
					// Cleared even when column 3 turns out to be empty, as for the other fields.
					p_Agent.strUserName_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().strUserName_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
					{
						// Copied as text, the same way as the agent ID.
						p_Agent.strUserName = transactionData.ResultSet.Tables[0]
								.Rows[2][3].ToString();
						TraceTopics.OptimizerClientTrans.note("p_Agent.strUserName: transactionData.ResultSet.Tables[0].Rows[2][3] "
							+ "= {}", p_Agent.strUserName);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strUserName (transactionData.ResultSet.Tables[0].Rows[2][3])");
					}
				}
			}
			else
			{
				// Reached when the table has exactly 2 rows. Row 1 has already been applied to
				// p_Agent, but the throw discards that partial work for the caller.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (2) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (2) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 3 supplies strShiftDefinitionID. This check requires at least 4 rows.
			if (transactionData.ResultSet.Tables[0].Rows.Count>3)
			{
				// Again 7 is the NULL marker, for another string field.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 7)
				{
					p_Agent.strShiftDefinitionID_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().strShiftDefinitionID_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftDefinitionID:  transactionData.ResultSet.Tables[0].Rows[3][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.strShiftDefinitionID_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().strShiftDefinitionID_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
					{
						// Plain text copy. The value is not checked against any list of known
						// definitions.
						p_Agent.strShiftDefinitionID = transactionData.ResultSet.Tables[0]
								.Rows[3][3].ToString();
						TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftDefinitionID: transactionData.ResultSet.Tables[0].Rows[3][3] "
							+ "= {}", p_Agent.strShiftDefinitionID);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strShiftDefinitionID (transactionData.ResultSet.Tables[0].Rows[3][3])");
					}
				}
			}
			else
			{
				// Worked example: with 3 rows, rows 1 and 2 are applied and then this branch
				// throws, with "Row count is 3." in LastError.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (3) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (3) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// From row 4 onward, the bool and long fields use 1 as their NULL marker instead of 7.
			if (transactionData.ResultSet.Tables[0].Rows.Count>4)
			{
				// A column 2 value of 1 marks bHasConfiguration as NULL. Any other numeric value
				// moves on to reading the value.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) == 1)
				{
					p_Agent.bHasConfiguration_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().bHasConfiguration_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.bHasConfiguration:  transactionData.ResultSet.Tables[0].Rows[4][3] "
						+ "= NULL");
				}
				else
				{
					// The flag is cleared before the value is checked. An empty column 3 leaves
					// bHasConfiguration at its default but reported as non-NULL.
					p_Agent.bHasConfiguration_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().bHasConfiguration_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0)
					{
						// Only the exact text "1" gives true. "0", "True", "true" and " 1" all
						// give false, with no error raised.
						p_Agent.bHasConfiguration = transactionData.ResultSet.Tables[0].Rows[4][3].ToString()=="1" ? true : false;
						TraceTopics.OptimizerClientTrans.note("p_Agent.bHasConfiguration: transactionData.ResultSet.Tables[0].Rows[4][3] "
							+ "= {}", p_Agent.bHasConfiguration);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bHasConfiguration (transactionData.ResultSet.Tables[0].Rows[4][3])");
					}
				}
			}
			else
			{
				// Like every missing-row branch, this resets the scope, logs, sets LastError, and
				// throws DataFormatErrorString.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (4) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (4) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			if (transactionData.ResultSet.Tables[0].Rows.Count>5)
			{
				// Row 5 uses the same NULL marker of 1 as the other bool rows.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 1)
				{
					p_Agent.bUseMinimumPaidTime_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().bUseMinimumPaidTime_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumPaidTime:  transactionData.ResultSet.Tables[0].Rows[5][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.bUseMinimumPaidTime_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().bUseMinimumPaidTime_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
					{
						// This uses the same exact "1" comparison as the other bool fields, so any
						// other non-empty text reads as false.
						p_Agent.bUseMinimumPaidTime = transactionData.ResultSet.Tables[0].Rows[5][3].ToString()=="1" ? true : false;
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumPaidTime: transactionData.ResultSet.Tables[0].Rows[5][3] "
							+ "= {}", p_Agent.bUseMinimumPaidTime);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (5) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (5) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 6 holds a long value and requires at least 7 rows in the table.
			if (transactionData.ResultSet.Tables[0].Rows.Count>6)
			{
				// The long fields share the NULL marker 1 with the bool fields.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) == 1)
				{
					p_Agent.nMinimumPaidTime_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().nMinimumPaidTime_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumPaidTime:  transactionData.ResultSet.Tables[0].Rows[6][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.nMinimumPaidTime_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().nMinimumPaidTime_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0)
					{
						// Convert.ToInt64 is given the cell object itself, not its text. Text such
						// as "90" becomes 90, and non-numeric text throws FormatException.
						p_Agent.nMinimumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[6][3]);
						TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumPaidTime: transactionData.ResultSet.Tables[0].Rows[6][3] "
							+ "= {}", p_Agent.nMinimumPaidTime);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMinimumPaidTime (transactionData.ResultSet.Tables[0].Rows[6][3])");
					}
				}
			}
			else
			{
				// Reached with a 6-row table. Everything from row 7 onward is never examined.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (6) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (6) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			if (transactionData.ResultSet.Tables[0].Rows.Count>7)
			{
				// Row 7 is a bool flag, and it is followed in row 8 by the long value it pairs
				// with by name.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) == 1)
				{
					p_Agent.bUseDesiredMaximumPaidTime_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().bUseDesiredMaximumPaidTime_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseDesiredMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[7][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.bUseDesiredMaximumPaidTime_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().bUseDesiredMaximumPaidTime_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0)
					{
						// Exact "1" gives true, and any other text gives false.
						p_Agent.bUseDesiredMaximumPaidTime = transactionData.ResultSet.Tables[0].Rows[7][3].ToString()=="1" ? true : false;
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseDesiredMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[7][3] "
							+ "= {}", p_Agent.bUseDesiredMaximumPaidTime);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (7) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (7) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 8 needs at least 9 rows.
			if (transactionData.ResultSet.Tables[0].Rows.Count>8)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) == 1)
				{
					p_Agent.nDesiredMaximumPaidTime_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().nDesiredMaximumPaidTime_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.nDesiredMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[8][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.nDesiredMaximumPaidTime_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().nDesiredMaximumPaidTime_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0)
					{
						// A value outside the range of long makes Convert.ToInt64 throw
						// OverflowException, which is not caught here.
						p_Agent.nDesiredMaximumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[8][3]);
						TraceTopics.OptimizerClientTrans.note("p_Agent.nDesiredMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[8][3] "
							+ "= {}", p_Agent.nDesiredMaximumPaidTime);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (8) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (8) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 9 is another bool flag, paired by name with the long in row 10.
			if (transactionData.ResultSet.Tables[0].Rows.Count>9)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1)
				{
					p_Agent.bUseMaximumPaidTime_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().bUseMaximumPaidTime_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[9][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.bUseMaximumPaidTime_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().bUseMaximumPaidTime_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
					{
						// Same exact "1" comparison as the other bool fields.
						p_Agent.bUseMaximumPaidTime = transactionData.ResultSet.Tables[0].Rows[9][3].ToString()=="1" ? true : false;
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[9][3] "
							+ "= {}", p_Agent.bUseMaximumPaidTime);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (9) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (9) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 10 needs at least 11 rows.
			if (transactionData.ResultSet.Tables[0].Rows.Count>10)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][2].ToString()) == 1)
				{
					p_Agent.nMaximumPaidTime_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().nMaximumPaidTime_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[10][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.nMaximumPaidTime_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().nMaximumPaidTime_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[10][3].ToString().Length > 0)
					{
						// Converted from the cell object with Convert.ToInt64, like the other long
						// fields.
						p_Agent.nMaximumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[10][3]);
						TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[10][3] "
							+ "= {}", p_Agent.nMaximumPaidTime);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (10) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (10) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 11 is the bool that row 12's long is paired with by name.
			if (transactionData.ResultSet.Tables[0].Rows.Count>11)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][2].ToString()) == 1)
				{
					p_Agent.bUseMinimumInterShiftTime_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().bUseMinimumInterShiftTime_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumInterShiftTime:  transactionData.ResultSet.Tables[0].Rows[11][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.bUseMinimumInterShiftTime_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().bUseMinimumInterShiftTime_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[11][3].ToString().Length > 0)
					{
						// The "1" comparison is case-sensitive and does not trim spaces, like
						// every bool row here.
						p_Agent.bUseMinimumInterShiftTime = transactionData.ResultSet.Tables[0].Rows[11][3].ToString()=="1" ? true : false;
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumInterShiftTime: transactionData.ResultSet.Tables[0].Rows[11][3] "
							+ "= {}", p_Agent.bUseMinimumInterShiftTime);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (11) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (11) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 12 needs at least 13 rows.
			if (transactionData.ResultSet.Tables[0].Rows.Count>12)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[12][2].ToString()) == 1)
				{
					p_Agent.nMinimumInterShiftTime_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().nMinimumInterShiftTime_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumInterShiftTime:  transactionData.ResultSet.Tables[0].Rows[12][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.nMinimumInterShiftTime_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().nMinimumInterShiftTime_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[12][3].ToString().Length > 0)
					{
						// Converted with Convert.ToInt64 from the cell object, so non-numeric text
						// throws.
						p_Agent.nMinimumInterShiftTime = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[12][3]);
						TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumInterShiftTime: transactionData.ResultSet.Tables[0].Rows[12][3] "
							+ "= {}", p_Agent.nMinimumInterShiftTime);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (12) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (12) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 13 is a bool flag, paired by name with the long in row 14.
			if (transactionData.ResultSet.Tables[0].Rows.Count>13)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[13][2].ToString()) == 1)
				{
					p_Agent.bUseMaximumDays_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().bUseMaximumDays_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumDays:  transactionData.ResultSet.Tables[0].Rows[13][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.bUseMaximumDays_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().bUseMaximumDays_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[13][3].ToString().Length > 0)
					{
						// Only the exact text "1" sets bUseMaximumDays to true.
						p_Agent.bUseMaximumDays = transactionData.ResultSet.Tables[0].Rows[13][3].ToString()=="1" ? true : false;
						TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumDays: transactionData.ResultSet.Tables[0].Rows[13][3] "
							+ "= {}", p_Agent.bUseMaximumDays);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (13) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (13) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 14 needs at least 15 rows.
			if (transactionData.ResultSet.Tables[0].Rows.Count>14)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[14][2].ToString()) == 1)
				{
					p_Agent.nMaximumDays_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().nMaximumDays_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumDays:  transactionData.ResultSet.Tables[0].Rows[14][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.nMaximumDays_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().nMaximumDays_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[14][3].ToString().Length > 0)
					{
						// Converted as a long, like the other numeric rows.
						p_Agent.nMaximumDays = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[14][3]);
						TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumDays: transactionData.ResultSet.Tables[0].Rows[14][3] "
							+ "= {}", p_Agent.nMaximumDays);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (14) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (14) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 15 fills nSiteID and requires at least 16 rows.
			if (transactionData.ResultSet.Tables[0].Rows.Count>15)
			{
				// The NULL marker is 1, as for the other long fields.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[15][2].ToString()) == 1)
				{
					p_Agent.nSiteID_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().nSiteID_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.nSiteID:  transactionData.ResultSet.Tables[0].Rows[15][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.nSiteID_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().nSiteID_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[15][3].ToString().Length > 0)
					{
						// Converted from the cell object with Convert.ToInt64.
						p_Agent.nSiteID = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[15][3]);
						TraceTopics.OptimizerClientTrans.note("p_Agent.nSiteID: transactionData.ResultSet.Tables[0].Rows[15][3] "
							+ "= {}", p_Agent.nSiteID);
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
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (15) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (15) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 16 is a string field again, so the marker goes back to 7.
			if (transactionData.ResultSet.Tables[0].Rows.Count>16)
			{
				// A value of 1 here is not treated as NULL, because only 7 is checked for this
				// row.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[16][2].ToString()) == 7)
				{
					p_Agent.strShiftRotationID_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().strShiftRotationID_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftRotationID:  transactionData.ResultSet.Tables[0].Rows[16][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.strShiftRotationID_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().strShiftRotationID_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[16][3].ToString().Length > 0)
					{
						// Copied as text, with no conversion.
						p_Agent.strShiftRotationID = transactionData.ResultSet.Tables[0]
								.Rows[16][3].ToString();
						TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftRotationID: transactionData.ResultSet.Tables[0].Rows[16][3] "
							+ "= {}", p_Agent.strShiftRotationID);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strShiftRotationID (transactionData.ResultSet.Tables[0].Rows[16][3])");
					}
				}
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (16) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (16) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 17 is a long and uses marker 1.
			if (transactionData.ResultSet.Tables[0].Rows.Count>17)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][2].ToString()) == 1)
				{
					p_Agent.nRotationStartShiftDefIndex_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().nRotationStartShiftDefIndex_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.nRotationStartShiftDefIndex:  transactionData.ResultSet.Tables[0].Rows[17][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.nRotationStartShiftDefIndex_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().nRotationStartShiftDefIndex_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0)
					{
						// Converted with Convert.ToInt64 from the cell object. No range check is
						// made on the result.
						p_Agent.nRotationStartShiftDefIndex = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[17][3]);
						TraceTopics.OptimizerClientTrans.note("p_Agent.nRotationStartShiftDefIndex: transactionData.ResultSet.Tables[0].Rows[17][3] "
							+ "= {}", p_Agent.nRotationStartShiftDefIndex);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nRotationStartShiftDefIndex (transactionData.ResultSet.Tables[0].Rows[17][3])");
					}
				}
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (17) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (17) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// The date rows use 11 as their NULL marker.
			if (transactionData.ResultSet.Tables[0].Rows.Count>18)
			{
				// Any column 2 value other than 11 moves on to parse column 3 as a date.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][2].ToString()) == 11)
				{
					p_Agent.dtRotationStartDate_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().dtRotationStartDate_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.dtRotationStartDate: transactionData.ResultSet.Tables[0].Rows[18][3] "
						+ "= NULL");
				}
				else
				{
					// Cleared before the value is checked. An empty column 3 leaves the DateTime
					// default, reported as non-NULL.
					p_Agent.dtRotationStartDate_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().dtRotationStartDate_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[18][3].ToString().Length > 0)
					{
						// The text is parsed with InvariantCulture, so the result does not depend
						// on the client machine's regional settings. Text that cannot be parsed
						// throws FormatException.
						p_Agent.dtRotationStartDate = DateTime.Parse(transactionData.ResultSet.Tables[0]
								.Rows[18][3].ToString(),System.Globalization.CultureInfo.InvariantCulture);
						TraceTopics.OptimizerClientTrans.note("p_Agent.dtRotationStartDate: transactionData.ResultSet.Tables[0].Rows[18][3] "
							+ "= {}", p_Agent.dtRotationStartDate);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.dtRotationStartDate (transactionData.ResultSet.Tables[0].Rows[18][3])");
					}
				}
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (18) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (18) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 19 is the second date field and needs at least 20 rows.
			if (transactionData.ResultSet.Tables[0].Rows.Count>19)
			{
				// Same date NULL marker, 11.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[19][2].ToString()) == 11)
				{
					p_Agent.dtModifyDateTimeUTC_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().dtModifyDateTimeUTC_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[19][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.dtModifyDateTimeUTC_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().dtModifyDateTimeUTC_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[19][3].ToString().Length > 0)
					{
						// Parsed with InvariantCulture, like row 18. No timezone adjustment is
						// made here.
						p_Agent.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0]
								.Rows[19][3].ToString(),System.Globalization.CultureInfo.InvariantCulture);
						TraceTopics.OptimizerClientTrans.note("p_Agent.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[19][3] "
							+ "= {}", p_Agent.dtModifyDateTimeUTC);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.dtModifyDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[19][3])");
					}
				}
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (19) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (19) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 20 is a string field with marker 7.
			if (transactionData.ResultSet.Tables[0].Rows.Count>20)
			{
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[20][2].ToString()) == 7)
				{
					p_Agent.strModifierUserID_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().strModifierUserID_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[20][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.strModifierUserID_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().strModifierUserID_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[20][3].ToString().Length > 0)
					{
						// Copied as text, with no conversion.
						p_Agent.strModifierUserID = transactionData.ResultSet.Tables[0]
								.Rows[20][3].ToString();
						TraceTopics.OptimizerClientTrans.note("p_Agent.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[20][3] "
							+ "= {}", p_Agent.strModifierUserID);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strModifierUserID (transactionData.ResultSet.Tables[0].Rows[20][3])");
					}
				}
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (20) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (20) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 21 is the last field of p_Agent, so a table needs at least 22 rows to get this
			// far.
			if (transactionData.ResultSet.Tables[0].Rows.Count>21)
			{
				// NULL marker 1, as for the other long fields.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[21][2].ToString()) == 1)
				{
					p_Agent.nVersion_NULL_ = true;
					// We do NOT call p_Agent.GetAttributeCollection().nVersion_NULL_ = true because the NULL_ has
					// already been set on the object itself.
					TraceTopics.OptimizerClientTrans.note("p_Agent.nVersion:  transactionData.ResultSet.Tables[0].Rows[21][3] "
						+ "= NULL");
				}
				else
				{
					p_Agent.nVersion_NULL_ = false;
					// We do NOT call p_Agent.GetAttributeCollection().nVersion_NULL_ = false because the NULL_ has
					// already been set on the object itself.
					if (transactionData.ResultSet.Tables[0].Rows[21][3].ToString().Length > 0)
					{
						// Converted as a long, the same way as the other numeric rows.
						p_Agent.nVersion = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[21][3]);
						TraceTopics.OptimizerClientTrans.note("p_Agent.nVersion: transactionData.ResultSet.Tables[0].Rows[21][3] "
							+ "= {}", p_Agent.nVersion);
					}
					else
					{
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nVersion (transactionData.ResultSet.Tables[0].Rows[21][3])");
					}
				}
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (21) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (21) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Row 22 is the success code. It is the last row the method needs, so a valid table
			// has at least 23 rows, and any rows beyond 22 are ignored.
			if (transactionData.ResultSet.Tables[0].Rows.Count>22)
			{
				// Unlike the agent fields, there is no _NULL_ flag to set. A NULL success code
				// just leaves the 0 assigned earlier.
				if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[22][2].ToString()) == 1)
				{
					TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[22][3] "
						+ "= NULL");
				}
				else if (transactionData.ResultSet.Tables[0].Rows[22][3].ToString().Length > 0)
					{
						// Converted with Convert.ToInt64. This is the only place p_nSuccessCode
						// gets a value other than 0.
						p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0]
								.Rows[22][3]);
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[22][3] "
							+ "= {}", p_nSuccessCode);
					}
					else
					{
						// An empty column 3 also leaves the success code at 0, so the caller
						// cannot tell it apart from a NULL one.
						TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[22][3])");
					}
			}
			else
			{
				// A table with exactly 22 rows fills the whole agent and then still throws here,
				// because the success code row is missing.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (22) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
				TransactionClient.LastError = "Row index (22) out of range for transactionData.ResultSet.Tables[0]"
					+ ".Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Success path: this clears the provider and read-only settings applied earlier, so
			// the scope does not carry them into the next transaction.
			TransactionClient.TransactionSettingsTransactionScope.Reset();
		}
	}

}
}
#pragma warning restore 1591
