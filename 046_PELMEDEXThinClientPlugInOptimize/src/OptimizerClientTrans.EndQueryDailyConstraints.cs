/*
 * Completes an asynchronous daily-constraints query and turns its tabular result into a
 * CDailyConstraintsArray and a numeric success code. TransactionClient.EndExecute supplies the
 * finished TransactionData. Row data comes from result table 1, or from table 2 when table 1 is a
 * single-column row-count marker. Each row passes through an ordered check-and-convert sequence
 * over columns 0 to 20. The success code is read from a fixed cell of table 0. The shared
 * TransactionClient.TransactionSettingsTransactionScope is given provider and read-only values
 * when they still hold library defaults, and it is reset before every deliberate throw and at the
 * normal end. All work runs inside a trace scope that is disposed when the method leaves, whether
 * by return or by exception.
 */
using System;


using System.Globalization;

// using ScopeTrace = PELMEDEX.Diagnostics.InteractionTracing.Scope;  // binds nothing in the tree

using PELMEDEX.IceLib;

using PELMEDEX.IceLib.Data;

using PELMEDEX.IceLib.Data.TransactionBuilder;

using PELMEDEX.IceLib.Connection;

// using Constants = PELMEDEX.IceLib.Data.TransactionBuilder.Constants;  // binds nothing in the tree

using PELMEDEX.ThinClient.PlugIn.Optimizer;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{	/// <summary>
	/// This class was generated from an ICE Class and contains methods that call stored procedures in the IC Database.
	/// </summary>
	public partial class OptimizerClientTrans
	{	/// <summary>
		/// Call this method after calling BeginQueryDailyConstraints() to receive the results of the query.
		/// </summary>
		public void EndQueryDailyConstraints( System.IAsyncResult result, out CDailyConstraintsArray p_DailyConstraintsArray, out long p_nSuccessCode )
		{	using (ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope())
			{	
			// Filled by EndExecute. On the success path it supplies both the data tables and the
			// output-parameter table. On the failure path only its WarningMessage is read.
			TransactionData transactionData;
			
			// A false return marks a failed transaction, so no result mapping is attempted and the
			// method ends with an exception instead.
			if(false == TransactionClient.EndExecute(result, out transactionData))
			{	
			TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
				
			// On the failure path the out values are set to null and 0 before the exception is
			// raised, so nothing from a partial result is handed back.
			p_DailyConstraintsArray = null;

			p_nSuccessCode = 0;
			// As on every deliberate error exit in this method, the shared settings scope is reset
			// before throwing.
			TransactionClient.TransactionSettingsTransactionScope.Reset();
			// The exception carries only the library's generic execution-error text. The
			// transaction's own warning message goes to the trace and to LastError instead.
			IceLibException e = new IceLibException(TransactionClient.TransactionExecutionErrorString);
			TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
			// LastError is written before the throw, so a caller that catches IceLibException can
			// read the detailed reason from TransactionClient.LastError.
			TransactionClient.LastError = transactionData.WarningMessage;
			
			// The exception is created a few steps earlier but raised only here, after the reset,
			// the trace and the LastError update have all run.
			throw e;
			
			}
			// Execute Result Mapping Code
			p_DailyConstraintsArray = new CDailyConstraintsArray();
			
			// The success code starts at 0. It changes only when the output-parameter cell in
			// table 0 is flagged non-null and holds non-empty text.
			p_nSuccessCode = 0;
			
			// The Provider is overwritten only when it still equals the library default. A
			// provider that the caller set on the shared scope beforehand is left as it is.
			if (TransactionClient.TransactionSettingsTransactionScope.Provider == IceLib.Data.TransactionBuilder.TransactionSettingDefaults.Provider)
			{	TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
			}
			
			// The same default-only rule applies to ReadOnly, which is switched to true
			// (bool.Parse of "True") when it still holds the library default.
			if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == IceLib.Data.TransactionBuilder.TransactionSettingDefaults.ReadOnly)
			{	TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
			}
			
			TraceTopics.OptimizerClientTrans.note("Result Sets: ");
			// Table 0 holds output parameters and is read after the rows are mapped. The index is
			// advanced past it, so row data starts at table 1.
			int curResultSetIndex = 0;//  Result Set 0
			//
			//  Execute Logic To Determine Beginning Result Set
			//
			curResultSetIndex++;
			// This tests whether table 1 is a row-count marker: at least one row, exactly one
			// column, and a first cell equal to 2. For example, a one-column table whose first
			// cell is "2" is skipped, while one whose first cell is "5" is treated as data.
			// long.Parse runs only after the first two conditions hold, and it throws a
			// FormatException if that single cell is not an integer.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count == 1 && long.Parse(transactionData.ResultSet.Tables[curResultSetIndex].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
			{	// This is a returnRowCount Result Set. Skip this result set.
			TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSetIndex);
					
			// When the marker matches, the index moves to table 2, which then becomes the table
			// that every column read below uses.
			curResultSetIndex++;
			}
			// This guards the chosen index. For example, with only tables 0 and 1 present and
			// table 1 skipped as a marker, the index becomes 2, which equals Tables.Count. This
			// branch then throws a data-format error, and the trace shows Count-1 = 1 as the
			// highest valid index.
			if (curResultSetIndex >= transactionData.ResultSet.Tables.Count)
			{
			TransactionClient.TransactionSettingsTransactionScope.Reset();
			TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
			TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSetIndex, transactionData.ResultSet.Tables.Count-1);
			// LastError receives the full range detail. The exception itself carries only
			// DataFormatErrorString, so the detail is found through LastError or the trace.
			TransactionClient.LastError = "The current result set index (" + curResultSetIndex + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count-1) + ") contained in transactionData.ResultSet.Tables[].";
			throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Mapping starts at row 1, so row 0 of the data table is never turned into an element.
			// For example, a table of 4 rows yields 3 objects. With zero or one rows the loop body
			// never runs, no column count is checked, and an empty array is returned.
			for (int curResultSetRow = 1; curResultSetRow < transactionData.ResultSet.Tables[curResultSetIndex].Rows.Count; curResultSetRow ++)
			{	CDailyConstraints tmpDailyConstraints;
			// A new object is made for every row. Fields left unset because of an empty cell keep
			// the object's initial values rather than inheriting values from the previous row.
			tmpDailyConstraints = new CDailyConstraints();
			
			// Column k is read only when Columns.Count is greater than k. The checks run in order
			// from 0 to 20, so a full row needs at least 21 columns. For example, a 5-column table
			// maps columns 0 to 4 of the first data row, then throws at column 5, and the partly
			// filled object is never added.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 0)
			{	tmpDailyConstraints.strDailyConstraintsID = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][0].ToString());
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_strDailyConstraintsID = {}", curResultSetRow, tmpDailyConstraints.strDailyConstraintsID);
			}
			else
			{
				// Every column uses this error-exit pattern: reset the shared scope, write an
				// error and a detail note to the trace, set LastError, then throw the generic
				// data-format IceLibException.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 1 goes to strAgentID, with the same unconditional string copy as column 0.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 1)
			{	tmpDailyConstraints.strAgentID = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][1].ToString());
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_strAgentID = {}", curResultSetRow, tmpDailyConstraints.strAgentID);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 2 goes to strShiftDefinitionID. It is the last of the leading string columns;
			// from column 3 on, cells are converted to typed values.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 2)
			{	tmpDailyConstraints.strShiftDefinitionID = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][2].ToString());
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_strShiftDefinitionID = {}", curResultSetRow, tmpDailyConstraints.strShiftDefinitionID);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Flag columns (3, 7, 9, 11, 13 and 15) share one rule. Exactly "1" gives true. Any
			// other non-empty text, such as "0", "True" or "yes", gives false. An empty cell
			// leaves the field unchanged and logs a warning.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 3)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][3].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][3].ToString() != "")
			{
				// The comparison is an exact, case-sensitive string match against "1", so no
				// numeric or boolean parsing is involved.
				tmpDailyConstraints.bUseEarliestStartTime = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][3].ToString() == "1");
			}
				else
				{
					// The warning records that the field kept its initial value. Processing
					// continues with the next column and does not throw.
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseEarliestStartTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				// This note is traced whether or not the cell was empty, so the log always shows
				// the value the object finally carries.
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseEarliestStartTime = {}", curResultSetRow, tmpDailyConstraints.bUseEarliestStartTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Date columns (4, 5, 8 and 18) are parsed with DateTime.Parse under the invariant
			// culture, so the accepted text does not depend on the client's regional settings.
			// Text that is not a date raises a FormatException straight out of the method, without
			// passing through the error branch below.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 4)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][4].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][4].ToString() != "")
			{
				// The parsed DateTime keeps whatever Kind the text implies. A string with no
				// offset or zone marker yields Kind Unspecified, whatever the field name suggests.
				tmpDailyConstraints.dtEarliestStartTimeUTC = System.DateTime.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][4].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_dtEarliestStartTimeUTC was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_dtEarliestStartTimeUTC = {}", curResultSetRow, tmpDailyConstraints.dtEarliestStartTimeUTC);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 5 follows the same date rule as column 4. An empty cell leaves
			// dtLatestStartTimeUTC at its initial value and only logs a warning.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 5)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][5].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][5].ToString() != "")
			{
				// As with column 4, the invariant culture fixes the accepted format. For example,
				// "2/3/2020" is read month-first as February 3rd.
				tmpDailyConstraints.dtLatestStartTimeUTC = System.DateTime.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][5].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_dtLatestStartTimeUTC was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_dtLatestStartTimeUTC = {}", curResultSetRow, tmpDailyConstraints.dtLatestStartTimeUTC);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Integer columns (6, 10, 12, 14, 16, 17 and 20) use long.Parse under the invariant
			// culture. For example, "15" gives 15, while "15.0" throws a FormatException, and a
			// value beyond the long range throws an OverflowException. Neither of these goes
			// through the error branch.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 6)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][6].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][6].ToString() != "")
			{
				// nStartTimeIncrement receives the parsed value unchanged. No range or sign check
				// is applied here, so "0" or "-30" is stored as it is.
				tmpDailyConstraints.nStartTimeIncrement = long.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][6].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nStartTimeIncrement was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nStartTimeIncrement = {}", curResultSetRow, tmpDailyConstraints.nStartTimeIncrement);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 7 is a flag column under the exact "1" rule and feeds bUseLatestStopTime.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 7)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][7].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][7].ToString() != "")
			{
				// Exact match again: "1" gives true and "01" gives false, because the cell text is
				// compared as a string, not as a number.
				tmpDailyConstraints.bUseLatestStopTime = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][7].ToString() == "1");
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseLatestStopTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseLatestStopTime = {}", curResultSetRow, tmpDailyConstraints.bUseLatestStopTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 8 is the paired date for the stop-time flag in column 7. The two are read
			// independently, so a false flag does not stop the date from being parsed.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 8)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][8].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][8].ToString() != "")
			{
				// This uses the same invariant-culture DateTime.Parse as the other date columns.
				// An unparsable value ends the method with the parser's exception.
				tmpDailyConstraints.dtLatestStopTimeUTC = System.DateTime.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][8].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_dtLatestStopTimeUTC was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_dtLatestStopTimeUTC = {}", curResultSetRow, tmpDailyConstraints.dtLatestStopTimeUTC);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Columns 9 and 10 form a flag and value pair for the minimum paid time. Each is
			// validated and converted on its own, with no cross-check between them.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 9)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][9].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][9].ToString() != "")
			{
				// This applies the exact "1" rule to column 9. An empty cell leaves
				// bUseMinimumPaidTime at its initial value.
				tmpDailyConstraints.bUseMinimumPaidTime = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][9].ToString() == "1");
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseMinimumPaidTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseMinimumPaidTime = {}", curResultSetRow, tmpDailyConstraints.bUseMinimumPaidTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 10 gives nMinimumPaidTime as a long. Its unit is whatever the stored text
			// holds; it is not converted here.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 10)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][10].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][10].ToString() != "")
			{
				// This is parsed under the invariant culture, so a thousands separator such as
				// "1,000" is rejected with a FormatException instead of being read as 1000.
				tmpDailyConstraints.nMinimumPaidTime = long.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][10].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nMinimumPaidTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nMinimumPaidTime = {}", curResultSetRow, tmpDailyConstraints.nMinimumPaidTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Columns 11 and 12 are the maximum paid time flag and value, handled exactly like
			// columns 9 and 10.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 11)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][11].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][11].ToString() != "")
			{
				tmpDailyConstraints.bUseMaximumPaidTime = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][11].ToString() == "1");
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseMaximumPaidTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseMaximumPaidTime = {}", curResultSetRow, tmpDailyConstraints.bUseMaximumPaidTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 12 gives nMaximumPaidTime. No comparison with the minimum in column 10 is
			// made while mapping.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 12)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][12].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][12].ToString() != "")
			{
				tmpDailyConstraints.nMaximumPaidTime = long.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][12].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nMaximumPaidTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nMaximumPaidTime = {}", curResultSetRow, tmpDailyConstraints.nMaximumPaidTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Columns 13 and 14 hold the minimum contiguous time flag and value, and they follow
			// the same flag and integer rules as the paid-time pairs.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 13)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][13].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][13].ToString() != "")
			{
				tmpDailyConstraints.bUseMinimumContiguousTime = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][13].ToString() == "1");
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseMinimumContiguousTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseMinimumContiguousTime = {}", curResultSetRow, tmpDailyConstraints.bUseMinimumContiguousTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 14 gives nMinimumContiguousTime as a long. An empty cell logs a warning and
			// keeps the initial value.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 14)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][14].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][14].ToString() != "")
			{
				tmpDailyConstraints.nMinimumContiguousTime = long.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][14].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nMinimumContiguousTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nMinimumContiguousTime = {}", curResultSetRow, tmpDailyConstraints.nMinimumContiguousTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Columns 15 and 16 hold the maximum contiguous time flag and value. Column 15 uses
			// the exact "1" flag rule.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 15)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][15].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][15].ToString() != "")
			{
				tmpDailyConstraints.bUseMaximumContiguousTime = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][15].ToString() == "1");
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseMaximumContiguousTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseMaximumContiguousTime = {}", curResultSetRow, tmpDailyConstraints.bUseMaximumContiguousTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 16 gives nMaximumContiguousTime. A parse failure here discards the whole row
			// object, and the exception aborts the rest of the mapping.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 16)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][16].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][16].ToString() != "")
			{
				tmpDailyConstraints.nMaximumContiguousTime = long.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][16].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nMaximumContiguousTime was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nMaximumContiguousTime = {}", curResultSetRow, tmpDailyConstraints.nMaximumContiguousTime);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 17 goes to nActiveDays. It is read as a plain long; any meaning in its digits
			// or bits is left to the consumer of CDailyConstraints.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 17)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][17].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][17].ToString() != "")
			{
				// For example, "127" is stored as 127. The number is not split or interpreted
				// here.
				tmpDailyConstraints.nActiveDays = long.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][17].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nActiveDays was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nActiveDays = {}", curResultSetRow, tmpDailyConstraints.nActiveDays);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 18 gives dtModifyDateTimeUTC, using the same invariant-culture date parsing
			// as columns 4, 5 and 8.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 18)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][18].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][18].ToString() != "")
			{
				// An empty cell leaves the modify time at its initial value. Only a non-empty cell
				// that does not parse causes an exception.
				tmpDailyConstraints.dtModifyDateTimeUTC = System.DateTime.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][18].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_dtModifyDateTimeUTC = {}", curResultSetRow, tmpDailyConstraints.dtModifyDateTimeUTC);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 19 is the last string column. Like columns 0 to 2 it is copied with no empty
			// check, so an empty cell yields an empty string.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 19)
			{	tmpDailyConstraints.strModifierUserID = (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][19].ToString());
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_strModifierUserID = {}", curResultSetRow, tmpDailyConstraints.strModifierUserID);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (19) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (19) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			// Column 20 is the final required column, so a row is complete only when the table has
			// at least 21 columns.
			if (transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count > 20)
			{	if (transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][20].ToString() != null && transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][20].ToString() != "")
			{
				// nVersion is parsed as a long. An empty cell leaves it at its initial value and
				// logs a warning instead of failing the row.
				tmpDailyConstraints.nVersion = long.Parse((transactionData.ResultSet.Tables[curResultSetIndex].Rows[curResultSetRow][20].ToString()), CultureInfo.InvariantCulture);
			}
				else
				{
					TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", curResultSetRow);
				}
				TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nVersion = {}", curResultSetRow, tmpDailyConstraints.nVersion);
			}
			else
			{
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (20) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSetIndex].Columns.Count);
				TransactionClient.LastError = "Column index (20) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			 
			// Only a row that got through all 21 column checks reaches Add. Any failure before
			// this point throws, and none of the later rows are processed.
			p_DailyConstraintsArray.Add(tmpDailyConstraints);

			}
			
			// Output parameters are read from table 0, row 2. Column 2 of that row is a null flag
			// and column 3 holds the value.
			TraceTopics.OptimizerClientTrans.note("Output parameters: ");
			// Table 0 needs at least three rows so that row 2 exists. With fewer rows the method
			// takes the error branch and throws a data-format error.
			if (transactionData.ResultSet.Tables[0].Rows.Count > 2)
			{
				// Is this value DBNull?
				// transactionData.ResultSet.Tables[0].Columns[2].isnull = 1 maps to the attribute isnull
				// isnull is an attribute of the COLUMN element and will return the value 1 if the value STARTING on the line
				// of the COLUMN element is NULL.
				if (System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 1)
				{
					// A null flag of 1 means the parameter came back NULL, so p_nSuccessCode keeps
					// its earlier value of 0.
					TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
				}
				else if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
					{
						// Convert.ToInt64 is applied to the cell itself. For example, a cell of
						// "-1" gives -1, while non-numeric text throws a FormatException out of
						// the method.
						p_nSuccessCode = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][3]);
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_nSuccessCode);
					}
				else
				{
					// An empty, non-null cell also leaves the code at 0, so the caller receives 0
					// in the NULL case, the empty case and the explicit-zero case alike.
					TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[2][3])");
				}
			}
			else
			{
				// This branch is reached when table 0 has fewer than three rows. The shared scope
				// is reset before the data-format exception, as in the other error exits.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
				TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
				TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
				TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
				throw new IceLibException(TransactionClient.DataFormatErrorString);
			}
			
			// On the normal path the shared settings scope is reset once all mapping is done,
			// matching the error exits. The trace scope then closes when the using block ends.
			TransactionClient.TransactionSettingsTransactionScope.Reset();

			}
		}
	}
} // NameSpace
