/*
 * Finishes an asynchronous transaction that queries scheduling units, and turns the returned
 * tables into a CSchedulingUnitArray and a success code. EndQuerySchedulingUnits first ends the
 * execution through TransactionClient. It then reads result table 1 (or table 2 when table 1
 * matches the row-count test) row by row into CSchedulingUnit objects, and finally reads the
 * success code from row 0 of table 0. Each explicit throw, and the normal exit, resets
 * TransactionClient.TransactionSettingsTransactionScope, so the Provider and ReadOnly values set
 * inside the call are cleared again. Format problems are traced, written to
 * TransactionClient.LastError and raised as IceLibException carrying DataFormatErrorString.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer {
    using System;
    using System.Globalization;
    using PELMEDEX.IceLib.Data.TransactionBuilder;
    using IceLib2040 = PELMEDEX.IceLib;
    
    public partial class OptimizerClientTrans {

        /// <summary>
        /// result goes straight to TransactionClient.EndExecute, so it must identify an execution
        /// that this same client started. On success p_SchedulingUnitArray holds one unit per data
        /// row and p_nSuccessCode holds the returned code, or 0 when none was returned. When
        /// execution fails, both out values are set to null and 0 before the IceLibException is
        /// thrown.
        /// </summary>
        public void EndQuerySchedulingUnits(System.IAsyncResult result, out CSchedulingUnitArray p_SchedulingUnitArray, out long p_nSuccessCode) {
            // The using block disposes the trace scope on every exit path, including each of the
            // throws below, so entry and exit tracing stay paired.
            using (global::ScopeTrace scope = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope()) {
            
                TransactionData transactionData = null;
                bool transactionRetVal = false;
                // EndExecute reports success through its bool return value and hands the returned
                // tables back through the out argument. The rest of the method only reads
                // transactionData after this call has returned true.
                transactionRetVal = this.TransactionClient.EndExecute(result, out transactionData);
                
                // A false return means the transaction itself failed, as opposed to returning
                // badly shaped data. That case is reported with TransactionExecutionErrorString,
                // while the later format checks use DataFormatErrorString.
                if (transactionRetVal == false) {
                    // Error occurred in transaction execution
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    
                    p_SchedulingUnitArray = null;
                    p_nSuccessCode = 0L;
                    // The scope settings are reset before the exception is thrown, so the next
                    // transaction on this client starts from the default settings.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLib2040.IceLibException ex = new IceLib2040.IceLibException(this.TransactionClient.TransactionExecutionErrorString);
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    // The warning text goes into LastError, so a caller that catches the exception
                    // can still read the detail that came back with the transaction.
                    this.TransactionClient.LastError = transactionData.WarningMessage;
                    throw ex;
                }
                
                // The array is created before any row is read. A result table that holds only row
                // 0 therefore yields an empty array, not null.
                p_SchedulingUnitArray = new CSchedulingUnitArray();
                
                // Output parameter
                p_nSuccessCode = 0;
                
                // Provider is overwritten only when it still equals the default. A value a caller
                // set explicitly on the scope is left alone until the Reset calls clear it.
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider) {
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                
                // ReadOnly is set to true, but only when it still has its default value, which
                // mirrors the Provider check above.
                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly) {
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }
                
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets: ");
                // Table 0 is kept for the output parameters read at the end, so scanning for
                // scheduling-unit data starts at table 1.
                int curResultSet = 0;
                curResultSet++;
                
                // Table 1 is skipped as a row-count set when it has at least one row, exactly one
                // column, and a first cell that parses to 2. For example, a one-column table whose
                // first cell is "2" moves curResultSet to 2, while a first cell of "3", or a
                // second column, keeps table 1. A first cell that is not an integer makes
                // Int64.Parse throw here.
                if ((transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1) && (transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1) && System.Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2) {
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                    curResultSet++;
                }
                
                // This guards the index before any Tables[curResultSet] access in the loop. If the
                // skip above moved the index to 2 but only tables 0 and 1 came back (Count 2),
                // then 2 >= 2 and the method throws. The traced and stored counts are Count - 1,
                // which is the highest valid index, not the number of tables.
                if (curResultSet >= transactionData.ResultSet.Tables.Count) {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, (transactionData.ResultSet.Tables.Count - 1));
                    // LastError is set before the throw so that callers can read the index and
                    // count that caused the failure.
                    this.TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                    throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                }
                
                int curRow;
                // Reading starts at row 1, so row 0 of the data table never becomes a scheduling
                // unit. A table with 4 rows yields 3 units, taken from rows 1 to 3.
                for (curRow = 1; (curRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count); curRow++) {
                    CSchedulingUnit schedulingUnit = new CSchedulingUnit();
                    // Each of the nine column reads below first checks Columns.Count against that
                    // column's index. The checks run inside the loop, so a table with too few
                    // columns throws only when it has at least one row past row 0. A table with
                    // just one row returns an empty array whatever its column count.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0) {
                        // The ID is copied as text without an emptiness check. A DBNull cell turns
                        // into an empty string through ToString, so the ID can come back empty.
                        schedulingUnit.strSchedulingUnitID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][0].ToString();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_strSchedulingUnitID = {}", curRow, schedulingUnit.strSchedulingUnitID);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        // The LastError text always names Tables[1] and reads the column count
                        // from Tables[1], even when curResultSet is 2.
                        this.TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1) {
                        // The name, like the ID, is copied as text with no empty check, and is
                        // traced under the array index curRow.
                        schedulingUnit.strSchedulingUnitName = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][1].ToString();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_strSchedulingUnitName = {}", curRow, schedulingUnit.strSchedulingUnitName);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        this.TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2) {
                        // An empty cell, which includes a database null turned into text, leaves
                        // the field at whatever value it had after construction, and only a
                        // warning is traced. The same pattern is used for columns 3, 4, 5, 6 and
                        // 8.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString() == "") {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_bUseWeeksToImport was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else {
                            // Only the exact text "1" gives true. For example, "0", "true" and "
                            // 1" all give false.
                            schedulingUnit.bUseWeeksToImport = ((transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString() == "1")? true : false);
                        }
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_bUseWeeksToImport = {}", curRow, schedulingUnit.bUseWeeksToImport);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        this.TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3) {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == "") {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_nWeeksToImport was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else {
                            // Any non-empty text must parse as a whole number under the invariant
                            // culture. For example, "12" gives 12, while "1.5" throws
                            // FormatException, which this method does not catch, so the scope is
                            // not reset on that path.
                            schedulingUnit.nWeeksToImport = System.Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString(), CultureInfo.InvariantCulture);
                        }
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_nWeeksToImport = {}", curRow, schedulingUnit.nWeeksToImport);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        this.TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4) {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == "") {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_nStartDayOfWeek was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else {
                            // Parsed the same way as nWeeksToImport. No range check is applied, so
                            // any Int64 the column holds is stored as it is.
                            schedulingUnit.nStartDayOfWeek = System.Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString(), CultureInfo.InvariantCulture);
                        }
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_nStartDayOfWeek = {}", curRow, schedulingUnit.nStartDayOfWeek);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        this.TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5) {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString() == "") {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_dShrinkageFactor was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else {
                            // The invariant culture makes "0.25" parse as 0.25 even on machines
                            // whose culture uses a comma as the decimal separator. Text that is
                            // not a number throws FormatException out of the method.
                            schedulingUnit.dShrinkageFactor = Double.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString(), CultureInfo.InvariantCulture);
                        }
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_dShrinkageFactor = {}", curRow, schedulingUnit.dShrinkageFactor);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        this.TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6) {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == "") {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else {
                            // DateTime.Parse uses the invariant culture with no DateTimeStyles, so
                            // no time-zone adjustment is requested beyond what the text itself
                            // carries. Text that cannot be read as a date throws FormatException
                            // out of the method.
                            schedulingUnit.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString(), CultureInfo.InvariantCulture);
                        }
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_dtModifyDateTimeUTC = {}", curRow, schedulingUnit.dtModifyDateTimeUTC);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        this.TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7) {
                        // The modifier ID is copied as text with no empty check, the same as the
                        // ID and name columns.
                        schedulingUnit.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][7].ToString();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_strModifierUserID = {}", curRow, schedulingUnit.strModifierUserID);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        this.TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8) {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString() == "") {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", curRow);
                        }
                        else {
                            // Parsed as Int64 with the invariant culture. An empty cell leaves
                            // nVersion unchanged, as in the other numeric columns.
                            schedulingUnit.nVersion = System.Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString(), CultureInfo.InvariantCulture);
                        }
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_nVersion = {}", curRow, schedulingUnit.nVersion);
                    }
                    else {
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                        this.TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }
                    // A unit is added only after all nine columns have passed their checks, so a
                    // throw partway through a row never leaves a partial unit in the array.
                    p_SchedulingUnitArray.Add(schedulingUnit);
                }
                
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                // Row 0 of table 0 holds the output values. When its column 2 reads as 1, the code
                // is treated as NULL and p_nSuccessCode stays 0. Otherwise a non-empty column 3
                // supplies the code. Column 2 goes through Convert.ToInt64 on its text, which
                // throws if the text is not a whole number.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 0) {
                    // Retrieve success code (if a value was returned)
                    if (System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][2].ToString()) == 1)
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[0][3] = NULL");
                    else
                        if (transactionData.ResultSet.Tables[0].Rows[0][3].ToString().Length > 0) {
                            // Convert.ToInt64 is applied to the cell object itself, not its text.
                            // For example, a cell holding 5 gives 5, and a cell holding "7" gives
                            // 7.
                            p_nSuccessCode = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][3]);
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[0][3] = {}", p_nSuccessCode);
                        }
                        else {
                            // An empty column 3 leaves p_nSuccessCode at the 0 it was given before
                            // the tables were read.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[0][3])");
                        }
                }
                else {
                    // No row in table 0 means no output values came back, which is treated as a
                    // format error. The traced and stored detail still reports the column count of
                    // Tables[1].
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                    this.TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLib2040.IceLibException(this.TransactionClient.DataFormatErrorString);
                }
                // This reset on the normal path matches the reset before each explicit throw, so
                // the Provider and ReadOnly values set earlier do not carry over to the next
                // transaction.
                this.TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }
    }
}
