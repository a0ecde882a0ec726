/*
 * Finishes an asynchronous rotation-shift-definition query on the shared TransactionClient and
 * turns the returned result sets into a CRotationShiftDefinitionArray and a success code.
 * EndExecute must succeed first. A data table is then read row by row from row 1, and each row
 * needs at least seven columns; the table is normally index 1, or index 2 when a one-cell
 * row-count table holding 2 comes before it. Table 0 supplies the success code from its row 1. On
 * a detected failure the method sets TransactionClient.LastError, calls Reset on the transaction
 * settings scope and throws IceLibException.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Xml.Serialization;
using Microsoft.Win32;
using PELMEDEX.IceLib.Connection;
// using PELMEDEX.IceLib.Statistics;  // binds nothing in the tree
// using PELMEDEX.IceLib.Security;  // binds nothing in the tree
// using PELMEDEX.IceLib.QualityManagement;  // binds nothing in the tree
// using PELMEDEX.IceLib.Queues;  // binds nothing in the tree
using PELMEDEX.IceLib.Interactions;
// using PELMEDEX.IceLib.Diagnostics;  // binds nothing in the tree
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	#region class	OptimizerClientTrans

	public partial class OptimizerClientTrans
	{
		#region Public - Properties

// 		public TransactionClient	TransactionClient								{get; set;}  // declared once, in OptimizerClientTrans.cs

		#endregion

        public void EndQueryRotationShiftDefinitions(IAsyncResult result, 
			out CRotationShiftDefinitionArray p_RotationShiftDefinitionArray, 
			out Int64 p_nSuccessCode)
		{
			// The trace scope is disposed whether the method returns normally or leaves through
			// any of its throws.
			using(ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope())
			{
				// Filled by EndExecute. Its ResultSet tables hold output parameters at index 0 and
				// result rows from index 1 on.
				TransactionData			transactionData;
				bool					bResult							= default(bool);
				IceLibException			ex								= default(IceLibException);
				int						j								= default(int);
				int						curResultSet					= default(int);
				// A new instance is created for each row, so every entry added to the array is a
				// distinct object.
				CRotationShiftDefinition		rotationShiftDefinition		= default(CRotationShiftDefinition);

				// Completes the call matching the IAsyncResult from the begin step. A false return
				// sends the method down the error path below, where transactionData is read only
				// for its WarningMessage.
				bResult = TransactionClient.EndExecute(result, out transactionData);
				if (bResult == false)
				{
					TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
					// Both out parameters must be assigned before the throw, so on this path the
					// caller's variables get null and 0.
					p_RotationShiftDefinitionArray	= null;
					p_nSuccessCode					= 0;
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					ex = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					// LastError carries the warning text, while the exception itself carries only
					// the generic TransactionExecutionErrorString.
					TransactionClient.LastError = transactionData.WarningMessage;
					throw ex;
				}

				// Created only after EndExecute succeeded. With no data rows it stays empty rather
				// than null.
				p_RotationShiftDefinitionArray = new CRotationShiftDefinitionArray();
				// Stays 0 unless table 0 supplies a non-null, non-empty code below.
				p_nSuccessCode = 0;

				// These two settings change only when they still hold their defaults. Each
				// explicit exit below calls Reset on this scope.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";

				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");

				TraceTopics.OptimizerClientTrans.note("Result Sets: ");
				// Starts at table 1 because table 0 holds the output parameters, which are read
				// after the rows.
				curResultSet = 0;
				curResultSet++;
				// A table counts as a row-count table only if it has at least one row, exactly one
				// column, and a first cell that parses to 2. For example, a 1x1 table holding 2
				// moves reading on to table 2, while a 1x1 table holding 5 is read as data. A
				// non-numeric first cell in a one-column table makes long.Parse throw
				// FormatException here.
				if(transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 && long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
				{
					TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
					curResultSet++;
				}

				// Reached when the skip moved past the last table, for example when only tables 0
				// and 1 exist and table 1 was skipped.
				if(curResultSet >= transactionData.ResultSet.Tables.Count)
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
					TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}

				// Row 0 of the data table is never read, so a table with 4 rows yields three
				// definitions, at j = 1, 2 and 3. With one row or none the loop body never runs,
				// no column check is made, and an empty array is returned.
				for(j = 1; j < transactionData.ResultSet.Tables[curResultSet].Rows.Count; j++)
				{
					rotationShiftDefinition = new CRotationShiftDefinition();
					// All seven columns are checked for every row in the same order. A table with
					// only five columns therefore throws at column 5 of the first data row, after
					// columns 0 to 4 were already copied into an object that is then dropped.
					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
					{
						rotationShiftDefinition.strRotationShiftDefinitionID = transactionData.ResultSet.Tables[curResultSet].Rows[j][0].ToString();
						TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_strRotationShiftDefinitionID = {}", j, rotationShiftDefinition.strRotationShiftDefinitionID);
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
					{
						rotationShiftDefinition.strShiftRotationID = transactionData.ResultSet.Tables[curResultSet].Rows[j][1].ToString();
						TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_strShiftRotationID = {}", j, rotationShiftDefinition.strShiftRotationID);
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
					{
						rotationShiftDefinition.strShiftDefinitionID = transactionData.ResultSet.Tables[curResultSet].Rows[j][2].ToString();
						TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_strShiftDefinitionID = {}", j, rotationShiftDefinition.strShiftDefinitionID);
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
					{
						// An empty cell leaves nShiftRotationIndex at whatever the
						// CRotationShiftDefinition constructor set, and the note below logs that
						// value.
						if(transactionData.ResultSet.Tables[curResultSet].Rows[j][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[j][3].ToString() == "")
						{
							TraceTopics.OptimizerClientTrans.warning("p_RotationShiftDefinitionArray[{}].m_nShiftRotationIndex was NOT set from result set.  It's value was null or empty.", j);
						}
						else
						{
							// Non-empty text that is not a whole number makes long.Parse throw
							// FormatException, and this exception leaves without the Reset and
							// LastError steps taken on the other error paths.
							rotationShiftDefinition.nShiftRotationIndex = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[j][3].ToString(), CultureInfo.InvariantCulture);
						}
						TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_nShiftRotationIndex = {}", j, rotationShiftDefinition.nShiftRotationIndex);
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
					{
						if(transactionData.ResultSet.Tables[curResultSet].Rows[j][4].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[j][4].ToString() == "")
						{
							TraceTopics.OptimizerClientTrans.warning("p_RotationShiftDefinitionArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", j);
						}
						else
						{
							// The text is parsed with the invariant culture, so the cell's date
							// text must follow that format or DateTime.Parse throws
							// FormatException.
							rotationShiftDefinition.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[j][4].ToString(), CultureInfo.InvariantCulture);
						}
						TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_dtModifyDateTimeUTC = {}", j, rotationShiftDefinition.dtModifyDateTimeUTC);
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
					{
						// Copied as text with no empty check, so an empty cell gives an empty
						// string.
						rotationShiftDefinition.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[j][5].ToString();
						TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_strModifierUserID = {}", j, rotationShiftDefinition.strModifierUserID);
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					if(transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
					{
						// Follows the same empty-cell rule as column 3: nVersion keeps its prior
						// value, and the note logs it.
						if(transactionData.ResultSet.Tables[curResultSet].Rows[j][6].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[j][6].ToString() == "")
						{
							TraceTopics.OptimizerClientTrans.warning("p_RotationShiftDefinitionArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", j);
						}
						else
						{
							rotationShiftDefinition.nVersion = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[j][6].ToString(), CultureInfo.InvariantCulture);
						}
						TraceTopics.OptimizerClientTrans.note("p_RotationShiftDefinitionArray[{}].m_nVersion = {}", j, rotationShiftDefinition.nVersion);
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
						TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}
					// Added only after all seven columns of the row were read, so the array never
					// holds a partly filled definition from a row that failed a column check.
					p_RotationShiftDefinitionArray.Add(rotationShiftDefinition);
				}

				TraceTopics.OptimizerClientTrans.note("Output parameters: ");
				// Table 0 needs at least two rows. Row 1 holds the success code, with column 2 as
				// a null flag and column 3 as the value.
				if(transactionData.ResultSet.Tables[0].Rows.Count > 1)
				{
					// A flag of 1 marks the value as null and leaves p_nSuccessCode at 0.
					// Convert.ToInt64 on an empty or non-numeric flag text throws FormatException.
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1)
					{
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
					}
					else
					{
						// Any other flag reads column 3 when its text is non-empty; for example, a
						// cell holding 5 gives p_nSuccessCode = 5. An empty cell leaves the code
						// at 0.
						if(transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
						{
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
						}
					}
				}
				else
				{
					// With fewer than two rows in table 0 no success code can be read, so the call
					// throws and the definitions parsed above never reach a caller.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Reached only when every check passed, so the scope is reset on success as well
				// as on the detected errors.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
			}
		}
	}

	#endregion
}
