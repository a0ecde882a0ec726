/////////////////////////////////////////////////////////////////////////////
#region Namespaces

using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Data.TransactionBuilder;

#endregion

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        /////////////////////////////////////////////////////////////////////////////////////////////////////
        #region Public methods

//         public TransactionClient TransactionClient { get; set; }  // declared once, in OptimizerClientTrans.cs

        /// <summary>
        /// This method executes the 'spo_query_SchedulingUnits' stored procedure against the database.  The results are
        /// then returned by reference through the ref parameters passed into this method.  This method blocks until
        /// after the database transaction completes execution.
        /// </summary>
        /// <param name="p_SchedulingUnitArray">
        /// Passed in:  This parameter is a reference to an array of CSchedulingUnit objects that will be used to save
        /// the database data returned as objects.
        /// Returned:  This parameter is returned with an array full of CSchedulingUnit objects that contain all the
        /// data that was returned from the database as a result of calling this method.  
        /// </param>
        /// <param name="p_nSuccessCode">
        /// Passed in:  Not used.  Ignored.
        /// Returned:  This value describes the success or failure of the method, as per the API.
        /// </param>
        /// <returns>
        /// void.
        /// </returns>
        public void QuerySchedulingUnits(ref CSchedulingUnitArray p_SchedulingUnitArray, ref Int64 p_nSuccessCode)
        {
            // Index into transactionData.ResultSet.Tables. Table 0 is read only at the end, for
            // the output parameter; the scheduling-unit rows come from table 1 or table 2,
            // depending on the row-count check below.
            int curResultSet;
            int curDataRow;

            // A fresh CSchedulingUnit is created for each data row and appended to the caller's
            // array only after all nine columns have been read without throwing.
            CSchedulingUnit curSchedulingUnit;

            // The scope trace is disposed when this using block exits, so method exit is traced
            // both on a normal return and when one of the IceLibExceptions below is thrown.
            using (global::ScopeTrace __scopeMethodEntryTrace = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
            {
                // Set up transaction.
                TransactionData transactionData = new TransactionData();
                // ProcedureName is the client-side method name, while TransactionName is the
                // stored procedure that is executed and traced.
                transactionData.ProcedureName = "QuerySchedulingUnits";
                transactionData.TransactionName = "spo_query_SchedulingUnits";

                // The provider and read-only flag live on the TransactionClient's shared
                // TransactionSettingsTransactionScope. They are overridden only while still equal
                // to TransactionSettingDefaults, so a value the caller set beforehand is kept.
                // Each branch below that completes or throws a format or execution error calls
                // Reset on this scope, so the overrides do not carry over to the next transaction.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider ==
                    TransactionSettingDefaults.Provider)
                {
                    // The literal provider string is passed through as is; it is used only when no
                    // other provider was chosen.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly ==
                    TransactionSettingDefaults.ReadOnly)
                {
                    // bool.Parse("True") yields true, so an unconfigured scope runs this query as
                    // read-only.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }

                // The procedure's only parameter is one integer output parameter. After execution,
                // its value is read from row 0 of table 0 and copied into p_nSuccessCode.
                TransactionParameter p_Parameter;
                p_Parameter = new TransactionParameter();
                p_Parameter.Type = ParameterType.Output;
                p_Parameter.DataType = ParameterDataType.Int;

                // There are no input parameters, so the query has no filter and returns whatever
                // rows the procedure produces.
                transactionData.Parameters.Add(p_Parameter);


                // The whole transaction description is written at verbose level before execution,
                // so a failed call can be matched to the exact request in the trace.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}",
                    transactionData.TransactionName,
                    transactionData.ToString());

                // Execute transaction.
                if (TransactionClient.Execute(ref transactionData))
                {
                    // The method reaches this point only when Execute returned true. All parsing
                    // below assumes table 0 exists and that table 1 exists.
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets:");

                    // Counting starts at 0 and is immediately moved to 1, because table 0 holds
                    // the output parameter values rather than data.
                    curResultSet = 0;

                    // After this step curResultSet is 1. The next check decides whether table 1 is
                    // the data table or an extra table to skip.
                    curResultSet++;	// Row Count result set.


                    // Read the value returned in the row count result set and see if we can tell the
                    // calling client "No Rows Found"
                    if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 && Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2)
                    {
                        // Table 1 is skipped only when it has at least one row, exactly one
                        // column, and a first cell that parses (invariant culture) to 2. For
                        // example, a one-cell table holding "2" moves curResultSet to 2, while a
                        // nine-column table leaves it at 1 and is read as data.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                        // After a skip the data is expected in table 2. If the procedure returned
                        // only tables 0 and 1, the range check that follows fails.
                        curResultSet++;
                    }


                    // Read date result set (possbily results from previous)
                    if (curResultSet >= transactionData.ResultSet.Tables.Count)
                    {
                        // This runs when curResultSet is not a valid table index. Example:
                        // Tables.Count is 2 and table 1 was skipped, so curResultSet is 2 and 2 >=
                        // 2. The shared scope is reset before throwing so its overrides are
                        // cleared.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();

                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        // The count logged here is Tables.Count - 1, which is the highest valid
                        // index, not the number of tables. With two tables the message reports 1.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);

                        // The detailed reason goes into TransactionClient.LastError. The exception
                        // itself carries only the generic DataFormatErrorString, so callers
                        // needing the detail must read LastError.
                        TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                        // Nothing has been added to p_SchedulingUnitArray when this throw happens,
                        // because the row loop has not started.
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Rows start at index 1, so row 0 of the data table is never turned into an
                    // object. A table with 4 rows yields 3 scheduling units, and one with 0 or 1
                    // rows adds nothing. New units are appended to whatever the caller's array
                    // already holds; it is not cleared first.
                    for (curDataRow = 1; curDataRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curDataRow++)
                    {
                        // Any field whose cell is empty keeps whatever value the CSchedulingUnit
                        // constructor gave it.
                        curSchedulingUnit = new CSchedulingUnit();

                        // Every column has the same pattern: read it if the table is wide enough,
                        // otherwise reset and throw. Columns.Count is the same for every row, so a
                        // table with too few columns fails on the first data row. Units already
                        // added for earlier rows stay in the array.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                        {
                            // Column 0 is copied as text with no empty check. A database null
                            // becomes an empty string, because DBNull.ToString returns "".
                            curSchedulingUnit.strSchedulingUnitID = transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][0].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_strSchedulingUnitID = {}", curDataRow, curSchedulingUnit.strSchedulingUnitID);
                        }
                        else
                        {
                            // The table has no columns at all, which is the first of the nine
                            // width checks to fail.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            // The message is stored in LastError for callers; the thrown exception
                            // again uses only DataFormatErrorString.
                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                        {
                            // Column 1 is copied as text exactly like column 0, and a null cell
                            // becomes "".
                            curSchedulingUnit.strSchedulingUnitName = transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][1].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_strSchedulingUnitName = {}", curDataRow, curSchedulingUnit.strSchedulingUnitName);
                        }
                        else
                        {
                            // The table has exactly one column, so column 1 cannot be read.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                        {
                            // For this and the following typed columns, an empty cell (including a
                            // database null, which renders as "") is only warned about and the
                            // field is left unassigned. Only non-empty text is converted.
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][2].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][2].ToString() == "")
                            {
                                // The warning logs the row index, which is the table row number
                                // starting at 1, not the position in p_SchedulingUnitArray.
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_bUseWeeksToImport was NOT set from result set.  It's value was null or empty.", curDataRow);
                            }
                            else
                            {
                                // Only the exact text "1" gives true. Any other non-empty text,
                                // such as "0" or "True", gives false.
                                curSchedulingUnit.bUseWeeksToImport = transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][2].ToString() == "1" ? true : false;
                            }
                            // The logged value is the field after the optional assignment, so an
                            // empty cell logs the constructor's default.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_bUseWeeksToImport = {}", curDataRow, curSchedulingUnit.bUseWeeksToImport);
                        }
                        else
                        {
                            // The table has two columns, so column 2 cannot be read.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][3].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_nWeeksToImport was NOT set from result set.  It's value was null or empty.", curDataRow);
                            }
                            else
                            {
                                // The text is parsed as a 64-bit integer with invariant culture.
                                // Text that is not an integer, such as "3.5", throws
                                // FormatException out of this method.
                                curSchedulingUnit.nWeeksToImport = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // This logs either the parsed week count or the unchanged default when
                            // the cell was empty.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_nWeeksToImport = {}", curDataRow, curSchedulingUnit.nWeeksToImport);
                        }
                        else
                        {
                            // The table has three columns, so column 3 cannot be read.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][4].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][4].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_nStartDayOfWeek was NOT set from result set.  It's value was null or empty.", curDataRow);
                            }
                            else
                            {
                                // Same integer parsing as column 3. For example, "1" becomes 1;
                                // the code applies no range check on the day value.
                                curSchedulingUnit.nStartDayOfWeek = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // This logs the stored start day, or the default if the cell was
                            // empty.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_nStartDayOfWeek = {}", curDataRow, curSchedulingUnit.nStartDayOfWeek);
                        }
                        else
                        {
                            // The table has four columns, so column 4 cannot be read.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][5].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][5].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_dShrinkageFactor was NOT set from result set.  It's value was null or empty.", curDataRow);
                            }
                            else
                            {
                                // Parsing with invariant culture means the decimal separator is
                                // always '.', whatever the machine's regional settings. For
                                // example, "0.25" becomes 0.25.
                                curSchedulingUnit.dShrinkageFactor = Double.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // This logs the shrinkage factor after the optional assignment.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_dShrinkageFactor = {}", curDataRow, curSchedulingUnit.dShrinkageFactor);
                        }
                        else
                        {
                            // The table has five columns, so column 5 cannot be read.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][6].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][6].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", curDataRow);
                            }
                            else
                            {
                                // The cell's text is parsed with invariant culture. No time-zone
                                // conversion is applied here, so the value is stored as parsed.
                                curSchedulingUnit.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][6].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // This logs the stored timestamp, or the default if the cell was
                            // empty.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_dtModifyDateTimeUTC = {}", curDataRow, curSchedulingUnit.dtModifyDateTimeUTC);
                        }
                        else
                        {
                            // The table has six columns, so column 6 cannot be read.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                        {
                            // Column 7 is copied as text with no empty check, like columns 0 and
                            // 1. A null cell becomes "".
                            curSchedulingUnit.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][7].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_strModifierUserID = {}", curDataRow, curSchedulingUnit.strModifierUserID);
                        }
                        else
                        {
                            // The table has seven columns, so column 7 cannot be read.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][8].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][8].ToString() == "")
                            {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulingUnitArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", curDataRow);
                            }
                            else
                            {
                                // The version is parsed the same way as the other integer columns,
                                // with invariant culture and Int64 range.
                                curSchedulingUnit.nVersion = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curDataRow][8].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // This logs the stored version number, or the default if the cell was
                            // empty.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulingUnitArray[{}].m_nVersion = {}", curDataRow, curSchedulingUnit.nVersion);
                        }
                        else
                        {
                            // The table has eight columns, so column 8 cannot be read. A data
                            // table therefore needs at least nine columns; any extra columns are
                            // ignored.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Add the object that we just filled with data into the return result array.
                        p_SchedulingUnitArray.Add(curSchedulingUnit);
                    }
                    // end of for.


                    // Read post-execute parameters.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 0)
                    {
                        // Row 0 of table 0 describes the output parameter. The code treats column
                        // 2 equal to 1 as the null marker, and in that case p_nSuccessCode is left
                        // exactly as the caller passed it in. Column 2 must hold integer text, or
                        // Convert.ToInt64 throws.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][2].ToString()) == 1)
                        {
                            // In this branch p_nSuccessCode is not assigned, so the value it had
                            // on entry comes back to the caller.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[0][3] = NULL");		// Value is null.
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[0][3].ToString().Length > 0)
                        {
                            // A non-empty column 3 is converted to Int64 and returned through the
                            // ref parameter. For example, a cell holding 0 sets p_nSuccessCode to
                            // 0.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][3]);
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[0][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            // Column 3 is empty and the null marker is not 1, so p_nSuccessCode
                            // again keeps its entry value.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[0][3])");	// Not Used.
                        }
                    }
                    else
                    {
                        // Table 0 has no rows, so the output parameter cannot be read. The scope
                        // is reset and a format error is thrown even though the scheduling units
                        // have already been appended to the caller's array.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();

                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);

                        // The detail text goes to LastError, and the exception carries only
                        // DataFormatErrorString.
                        TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }


                    // All done:  Reset transaction.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {	// Transaction failed to execute, throw an IceLibException.
                    // Execute returned false. The scope is reset before the exception is built, so
                    // the provider and read-only overrides do not leak into the next call.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    // The exception uses the generic TransactionExecutionErrorString, while the
                    // server's WarningMessage is both traced and stored in LastError.
                    IceLib.IceLibException e = new IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);

                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);

                    // Callers that need to know why execution failed must read LastError after
                    // catching the exception.
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw e;
                }
            }
        }

        
        
        
        /// <summary>
        /// Starts the 'spo_query_SchedulingUnits' stored procedure asynchronously against the database.
        /// </summary>
        public IAsyncResult BeginQuerySchedulingUnits(AsyncCallback callback, Object state)
        {
            // This builds exactly the same transaction as QuerySchedulingUnits, then hands it to
            // BeginExecute and returns at once. The method itself neither reads a result set,
            // fills an array, sets a success code, nor calls Reset on the shared scope.
            using (global::ScopeTrace __scopeMethodEntryTrace = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
            {
                // The handle comes straight from BeginExecute and is returned unchanged, so
                // callback and state follow whatever contract BeginExecute defines.
                IAsyncResult p_IAsyncResult;

                // Set up transaction.
                TransactionData transactionData = new TransactionData();
                // These are the same procedure and transaction names as the blocking method, so
                // both calls trace and execute identically.
                transactionData.ProcedureName = "QuerySchedulingUnits";
                transactionData.TransactionName = "spo_query_SchedulingUnits";

                if (TransactionClient.TransactionSettingsTransactionScope.Provider ==
                    TransactionSettingDefaults.Provider)
                {
                    // The provider is replaced only while it still equals the default, just as in
                    // the blocking method.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly ==
                    TransactionSettingDefaults.ReadOnly)
                {
                    // The query is marked read-only unless the caller already set ReadOnly to a
                    // non-default value.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }

                TransactionParameter p_Parameter;
                p_Parameter = new TransactionParameter();
                // The single integer output parameter matches the blocking method. Its value will
                // be in table 0 of the completed result.
                p_Parameter.Type = ParameterType.Output;
                p_Parameter.DataType = ParameterDataType.Int;

                transactionData.Parameters.Add(p_Parameter);


                // The trace format here has a comma after the first placeholder, which is the only
                // difference from the blocking method's message.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}",
                    transactionData.TransactionName,
                    transactionData.ToString());

                // Execute transaction.
                p_IAsyncResult = TransactionClient.BeginExecute(transactionData, callback, state);


                // BeginExecute's handle is returned inside the trace scope, so the scope's exit is
                // traced when this method returns, not when the transaction completes.
                return p_IAsyncResult;
            }
        }
        #endregion
        /////////////////////////////////////////////////////////////////////////////////////////////////////

    }

}
