/*
 * Completes an asynchronous shift-definition query. It ends the transaction through
 * TransactionClient, turns the returned tables into a CShiftDefinitionArray, and reads a success
 * code from the first table. Table 0 carries the output parameters and is read last. Table 1
 * carries one shift definition per row from row 1 on, read column by column into sixteen fields;
 * table 2 is used instead when table 1 looks like a one-column row-count set. The explicit error
 * branches reset TransactionClient.TransactionSettingsTransactionScope, put the detail in
 * TransactionClient.LastError and throw IceLibException with one of the client's generic error
 * strings.
 */
using System;
using System.Globalization;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Required class for [TransactionClient.cs] transaction builder.  Formats and handles the
    /// required input/output data
    /// </summary>
    public partial class OptimizerClientTrans
    {
        #region EndQueryShiftDefinitions

        /// <summary>
        /// Required method for ending the transaction, gets the return values and handles errors
        /// </summary>
        public void EndQueryShiftDefinitions(IAsyncResult result, out CShiftDefinitionArray p_ShiftDefinitionArray, out long p_nSuccessCode)
        {
            // The using block disposes the trace scope on every exit, including each throw below,
            // so the traced scope closes even when a format error stops the read partway.
            using (ScopeTrace realScopeTrace = TraceTopics.OptimizerClientTrans.scope()) {
                // Filled by EndExecute; its ResultSet.Tables are the only source of both outputs,
                // and WarningMessage is the only error detail used when the transaction fails.
                TransactionData transactionData;

                // EndExecute reports failure by returning false, not by throwing. In that case no
                // table is read, both out parameters get placeholder values (a null array and code
                // 0), the scope is reset, and an IceLibException is thrown.
                if (!TransactionClient.EndExecute(result, out transactionData)) {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");

                    p_ShiftDefinitionArray = null;
                    p_nSuccessCode = 0;
                    // Reset is called before the exception leaves, because nothing after the throw
                    // runs, including the Reset at the end of the method.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    // The exception text is the client's generic execution-error string. The
                    // server's WarningMessage goes only to the trace and to LastError, so a caller
                    // that catches this must read TransactionClient.LastError for the cause.
                    IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);

                    // Set last error
                    TransactionClient.LastError = transactionData.WarningMessage;

                    throw iceLibException;
                }

                // A new, empty array is created before any table is read, so a data table with no
                // shift rows still returns an empty array rather than null. The success code
                // starts at 0 and keeps that value whenever table 0 flags it as null or leaves it
                // blank.
                p_ShiftDefinitionArray = new CShiftDefinitionArray();
                p_nSuccessCode = 0;

                // Each setting is overwritten only while it still equals its
                // TransactionSettingDefaults value, so a provider already chosen on the scope is
                // kept. The literal provider identifier is assigned only in the default case.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                // Boolean.Parse("True") yields true, so a ReadOnly flag still at its default
                // becomes true. As with Provider, a non-default value is left unchanged.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                }

                TraceTopics.OptimizerClientTrans.note("Result Sets: ");

                // curResultSet is the index of the table that holds the shift rows. It starts at 0
                // and is moved past table 0, which is read for the success code only after the
                // shift rows.
                int curResultSet = 0;

                // First result set holds the output parameters - skip
                ++curResultSet;
                // Table 1 is skipped as a row-count set only when it has at least one row, exactly
                // one column, and its first cell parses to 2. Example: a single cell "2" moves the
                // index to 2, while a single cell "5" or a two-column table leaves it at 1. A
                // non-numeric first cell in a one-column table makes long.Parse throw
                // FormatException.
                if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1
                    && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1
                    && long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2) {
                    TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                    // At most one leading table is skipped. A later table that looks like a
                    // row-count set is read as shift data.
                    ++curResultSet;
                }

                // Checks the chosen index against the table count. Example: three tables with the
                // row-count set present give index 2, which passes. Two tables with it present
                // give index 2 against a count of 2, so the scope is reset and an exception is
                // thrown. The logged figure is Count - 1, the highest valid index.
                if (curResultSet >= transactionData.ResultSet.Tables.Count) {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, (transactionData.ResultSet.Tables.Count - 1));

                    // Set last error
                    TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                    // The exception carries the generic data-format string; the specific index
                    // detail is recorded only in LastError and the trace.
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Now get the output parameters:  OUT pv_ShiftDefinitionArray
                for (int iRow = 1; iRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; iRow++) {
                    // Rows start at index 1, so row 0 of the data table never becomes a shift
                    // definition. Example: a table of 4 rows yields 3 definitions, traced as
                    // indexes 1 to 3, one above their array positions 0 to 2. A table of 0 or 1
                    // rows yields an empty array, and its columns are never checked.
                    CShiftDefinition oShiftDefinition = new CShiftDefinition();

                    // Column 0: ShiftDefinitionID
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0) {
                        // Text columns are copied with ToString and no empty check. A database
                        // null becomes an empty string, because DBNull.ToString returns one.
                        oShiftDefinition.strShiftDefinitionID = transactionData.ResultSet.Tables[curResultSet].Rows[iRow][0].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_strShiftDefinitionID = {}", iRow, oShiftDefinition.strShiftDefinitionID);
                    }
                    else {
                        // The column checks run for each row, but every row of a table has the
                        // same column count. A table narrower than 16 columns therefore fails on
                        // its first data row. The throw skips the final Reset, so each error
                        // branch calls Reset itself.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 1: SchedulingUnitID
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1) {
                        // Column 1 follows the same copy-as-text rule as column 0. An empty cell
                        // is stored as an empty string, with no warning.
                        oShiftDefinition.strSchedulingUnitID = transactionData.ResultSet.Tables[curResultSet].Rows[iRow][1].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_strSchedulingUnitID = {}", iRow, oShiftDefinition.strSchedulingUnitID);
                    }
                    else {
                        // Every failing column branch runs the same sequence: reset the scope,
                        // trace, store a message in LastError, then throw with
                        // DataFormatErrorString. Only the column index in the text changes.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 2: ShiftDefinitionName
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2) {
                        // The name may be empty text. Unlike the flag and numeric columns, no
                        // warning is traced when it is.
                        oShiftDefinition.strShiftDefinitionName = transactionData.ResultSet.Tables[curResultSet].Rows[iRow][2].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_strShiftDefinitionName = {}", iRow, oShiftDefinition.strShiftDefinitionName);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }


                    // Column 3: UseMinimumPaidTime
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3) {
                        // Flag and numeric columns test the cell text for null or empty before
                        // converting. ToString on a DataRow item returns an empty string for
                        // DBNull, so database nulls take the warning branch and the field keeps
                        // whatever value the new CShiftDefinition already holds.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][3].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][3].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseMinimumPaidTime was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            // Only the exact text "1" maps to true; "0", "True", "true" and " 1"
                            // all map to false. Example: a cell whose ToString gives "1" sets the
                            // flag, while a bool cell whose ToString gives "True" leaves it false.
                            oShiftDefinition.bUseMinimumPaidTime = (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][3].ToString() == "1") ? true : false;
                        }
                        // This trace runs after either branch, so a cell that drew a warning is
                        // still logged with the value the field already had.
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseMinimumPaidTime = {}", iRow, oShiftDefinition.bUseMinimumPaidTime);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 4: MinimumPaidTime
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4) {
                        // Numeric columns use the same empty-text test, then long.Parse under
                        // InvariantCulture. The text may hold only digits, an optional sign and
                        // surrounding whitespace. Example: "480" gives 480, "480.0" or "1,000"
                        // throws FormatException, and a value beyond the long range throws
                        // OverflowException.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][4].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][4].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nMinimumPaidTime was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            // An exception from this parse leaves the loop before the current row
                            // is added and before the success code is read.
                            oShiftDefinition.nMinimumPaidTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[iRow][4].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nMinimumPaidTime = {}", iRow, oShiftDefinition.nMinimumPaidTime);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 5: UseDesiredMaximumPaidTime
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5) {
                        // Column 5 is another flag that is true only for the exact text "1", with
                        // an empty cell leaving the field unchanged.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][5].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][5].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseDesiredMaximumPaidTime was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            oShiftDefinition.bUseDesiredMaximumPaidTime = (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][5].ToString() == "1") ? true : false;
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseDesiredMaximumPaidTime = {}", iRow, oShiftDefinition.bUseDesiredMaximumPaidTime);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 6: DesiredMaximumPaidTime
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6) {
                        // Same empty-text skip and invariant long parse as column 4; a blank cell
                        // leaves the field at its prior value, and only the warning records the
                        // fact.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][6].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][6].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nDesiredMaximumPaidTime was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            oShiftDefinition.nDesiredMaximumPaidTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[iRow][6].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nDesiredMaximumPaidTime = {}", iRow, oShiftDefinition.nDesiredMaximumPaidTime);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 7: UseMaximumPaidTime
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7) {
                        // Column 7 is read like columns 3 and 5: empty text is skipped with a
                        // warning, and anything other than "1" gives false.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][7].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][7].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseMaximumPaidTime was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            oShiftDefinition.bUseMaximumPaidTime = (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][7].ToString() == "1") ? true : false;
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseMaximumPaidTime = {}", iRow, oShiftDefinition.bUseMaximumPaidTime);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 8: MaximumPaidTime
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8) {
                        // Column 8 is parsed with the same invariant long rules as columns 4 and
                        // 6.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][8].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][8].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nMaximumPaidTime was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            oShiftDefinition.nMaximumPaidTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[iRow][8].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nMaximumPaidTime = {}", iRow, oShiftDefinition.nMaximumPaidTime);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 9: UseMinimumInterShiftTime
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9) {
                        // Column 9 is another exact-"1" flag. Because each flag and value are
                        // separate columns, a row can set a flag while its value cell is blank, or
                        // the reverse; no consistency between them is checked here.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][9].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][9].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseMinimumInterShiftTime was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            oShiftDefinition.bUseMinimumInterShiftTime = (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][9].ToString() == "1") ? true : false;
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseMinimumInterShiftTime = {}", iRow, oShiftDefinition.bUseMinimumInterShiftTime);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 10: MinimumInterShiftTime
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10) {
                        // Column 10 uses the same invariant long parse; text with a decimal point
                        // or thousands separator throws here as well.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][10].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][10].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nMinimumInterShiftTime was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            oShiftDefinition.nMinimumInterShiftTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[iRow][10].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nMinimumInterShiftTime = {}", iRow, oShiftDefinition.nMinimumInterShiftTime);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 11: UseMaximumDays
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11) {
                        // Column 11 is the last flag column read with the exact-"1" rule.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][11].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][11].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseMaximumDays was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            oShiftDefinition.bUseMaximumDays = (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][11].ToString() == "1") ? true : false;
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseMaximumDays = {}", iRow, oShiftDefinition.bUseMaximumDays);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 12: MaximumDays
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12) {
                        // Column 12 is the last long column before the date; its parse rules match
                        // column 4.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][12].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][12].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nMaximumDays was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            oShiftDefinition.nMaximumDays = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[iRow][12].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nMaximumDays = {}", iRow, oShiftDefinition.nMaximumDays);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 13: ModifyDateTimeUTC
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13) {
                        // The date column also skips empty text. A database null therefore leaves
                        // dtModifyDateTimeUTC at the value the new object already holds.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][13].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][13].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            // DateTime.Parse with InvariantCulture reads numeric dates month first
                            // and also accepts ISO 8601 text. Nothing here marks the result as
                            // UTC: its Kind comes from the text, Unspecified when the text has no
                            // zone. Text ending in Z or an offset is converted to local time.
                            oShiftDefinition.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[iRow][13].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_dtModifyDateTimeUTC = {}", iRow, oShiftDefinition.dtModifyDateTimeUTC);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 14: ModifierUserID
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14) {
                        // The modifier id is copied as text with no empty check, like columns 0 to
                        // 2.
                        oShiftDefinition.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[iRow][14].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_strModifierUserID = {}", iRow, oShiftDefinition.strModifierUserID);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Column 15: Version
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 15) {
                        // Version is the last of the 16 columns. Once it is read without error,
                        // the finished object is added to the array.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[iRow][15].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[iRow][15].ToString() == "") {
                            TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", iRow);
                        }
                        else {
                            // Parsed like the other long columns; a failure here also discards the
                            // current row, because the add comes after it.
                            oShiftDefinition.nVersion = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[iRow][15].ToString(), CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nVersion = {}", iRow, oShiftDefinition.nVersion);
                    }
                    else {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                        // Set last error
                        TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Add item to array
                    p_ShiftDefinitionArray.Add(oShiftDefinition);
                }

                // Next, Return Values (Success Codes) - always TableIndex 0
                TraceTopics.OptimizerClientTrans.note("Output parameters: ");

                // Table 0 must have at least two rows, and row 0 of it is not read. In row 1,
                // column 2 is a null indicator and column 3 holds the value. Example: 0 in column
                // 2 and "42" in column 3 give a success code of 42, while 1 in column 2 leaves the
                // code at 0.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 1) {
                    // Convert.ToInt64 on the column-2 text parses with the current culture and
                    // throws FormatException on empty or non-numeric text, so that cell must hold
                    // a number even when column 3 is blank.
                    if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1) {
                        // When the indicator is 1, column 3 is not read at all, and p_nSuccessCode
                        // stays at the 0 assigned before the shift rows were parsed.
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                    }
                    else {
                        // Empty column-3 text, as from a database null, leaves the code at 0 and
                        // is only traced. Any other text leads to converting the cell object
                        // itself.
                        if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0) {
                            // Convert.ToInt64 on the cell object uses its IConvertible conversion:
                            // a numeric cell converts directly, and a string cell is parsed with
                            // the current culture.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                        }
                        else {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }

                    }
                }
                else {
                    // With fewer than two rows in table 0 no success code can be read. This is
                    // treated as a format error with the same reset, LastError and throw sequence
                    // as the column checks, even though the shift array has already been filled.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);

                    // Set last error
                    TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    // The method throws here instead of returning normally, so the caller does not
                    // get a normal return with the shift array; only LastError and the trace
                    // record the reason.
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Set the transaction settings back to default
                TransactionClient.TransactionSettingsTransactionScope.Reset();
            } // end:  using (ScopeTrace realScopeTrace = TraceTopics.OptimizerClientTrans.scope())
        } // end:public void EndQueryShiftDefinitions(IAsyncResult result, out CShiftDefinitionArray p_ShiftDefinitionArray, out long p_nSuccessCode)
        #endregion
    } // end: public class OptimizerClientTrans
}
