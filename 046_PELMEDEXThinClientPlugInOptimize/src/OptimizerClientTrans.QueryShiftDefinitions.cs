/*
 * Runs a read-only transaction that fetches the shift definitions for one scheduling unit and
 * turns the returned rows into CShiftDefinition objects added to the caller's array.
 * QueryShiftDefinitions fills a TransactionData with a transaction name, a procedure name, one
 * string input and a long return-value slot. It also sets the shared transaction scope's provider
 * and read-only flag, but only where they still hold their defaults. After the client executes the
 * transaction, result set 0 supplies a status row that may set the success code. Data rows come
 * from result set 1, or from result set 2 when set 1 looks like a single-column row count. Each
 * data table must have at least sixteen columns in a fixed order; a short table, a failed
 * execution or a missing status row resets the scope, records LastError and throws
 * IceLibException.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    using PELMEDEX.IceLib.Data.TransactionBuilder;
    using System;
    using System.Globalization;

    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// Appends one CShiftDefinition per data row to p_ShiftDefinitionArray, which must be
        /// non-null as soon as any data row is present, and may set p_nSuccessCode from the status
        /// row of result set 0. This method only calls Add on the array, so entries the caller put
        /// there beforehand are not removed here. p_nSuccessCode keeps its incoming value whenever
        /// the status row flags it as null or leaves it empty.
        /// </summary>
        public void QueryShiftDefinitions(string p_strSchedulingUnitID, ref CShiftDefinitionArray p_ShiftDefinitionArray, ref long p_nSuccessCode)
        {
            // The using block disposes the trace scope on every exit from the method, including
            // each exception thrown further down.
            using (ScopeTrace trace = TraceTopics.OptimizerClientTrans.scope())
            {
                // Build TransactionData to query CShiftDefinition
                TransactionData transactionData = new TransactionData();

                // Transaction Name
                transactionData.TransactionName = "spo_query_ShiftDefinitions";

                // Procedure Name
                transactionData.ProcedureName = "QueryShiftDefinitions";

                // Transaction properties
                if (this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    // The provider is replaced only while it still equals
                    // TransactionSettingDefaults.Provider, so a provider the caller already set on
                    // the shared scope is left alone for this call.
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                // Same rule as for the provider: an explicit ReadOnly choice made on the shared
                // scope wins, and only the default value is switched to true. Both settings are
                // later undone by the Reset calls on each explicit exit path.
                if (this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = true;
                }

                // Input Parameters: string SchedulingUnitID
                TransactionParameter transactionParameter = new TransactionParameter();
                // The scheduling unit ID is the only input parameter the transaction receives.
                transactionParameter.Type = ParameterType.Input;
                // For a null p_strSchedulingUnitID, Value is simply not assigned, but the
                // parameter is still typed as String and added, so the parameter list always holds
                // two entries.
                if (p_strSchedulingUnitID != null)
                {
                    transactionParameter.Value = p_strSchedulingUnitID.ToString();
                }

                transactionParameter.DataType = ParameterDataType.String;
                // The input parameter is added first and the return-value slot second, so their
                // positions in Parameters are fixed.
                transactionData.Parameters.Add(transactionParameter);

                // Output Parameters
                TransactionParameter returnValueParameter = new TransactionParameter();
                // No Value is assigned here; the parameter only declares a long return-value slot,
                // and nothing in this method reads it back after Execute.
                returnValueParameter.Type = ParameterType.ReturnValue;
                returnValueParameter.DataType = ParameterDataType.Long;
                transactionData.Parameters.Add(returnValueParameter);

                // The ToString of the whole TransactionData is built on every call, whatever the
                // trace level, because C# evaluates the arguments before verbose is invoked.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}",
                    transactionData.TransactionName, transactionData.ToString());

                // Execute Transaction and Process Results
                if (this.TransactionClient.Execute(ref transactionData))
                {
                    // Everything in this branch reads transactionData after Execute, which takes
                    // it by ref, so the result sets come from whatever object Execute left in that
                    // variable.
                    TraceTopics.OptimizerClientTrans.note("Result Sets:");

                    // The row count result set is not always present.  If it is, handle it.
                    int curResultSet = 0;
                    // Table 0 is kept for the status row read after the loop, so the search for
                    // the data table starts at index 1.
                    curResultSet++;
                    // A table with at least one row, exactly one column and a first cell that
                    // parses to 2 is treated as a row count and skipped. For example, a table 1
                    // with one column holding "2" moves curResultSet to 2, while a table 1 with
                    // sixteen columns is used as the data table directly.
                    if ((transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1)
                        && (transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1)
                        && (Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2))
                    {
                        // Because curResultSet is logged after the skip decision but before the
                        // increment, the index shown is that of the skipped table.
                        TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                        curResultSet++;
                    }

                    // Checks the chosen index against Tables.Count before any data is read. With
                    // Tables.Count equal to 2 and table 1 skipped as a row count, curResultSet is
                    // 2, and this branch throws.
                    if (curResultSet >= transactionData.ResultSet.Tables.Count)
                    {
                        // There's a problem here.  We're off the end of the table.
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        // Each explicit error branch repeats the same order: reset the scope,
                        // trace the error, store the detail in LastError, then throw.
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        // The count reported is Tables.Count - 1, meaning the number of result
                        // sets after table 0; for three tables it reports 2.
                        TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
                        // The detailed text goes only to LastError and the trace, while the
                        // exception carries the client's generic DataFormatErrorString; a caller
                        // that needs the cause must read LastError.
                        this.TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                        throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }

                    // Store Results
                    for (int i = 1; i < transactionData.ResultSet.Tables[curResultSet].Rows.Count; i++)
                    {
                        // Row 0 of the data table is never turned into a shift definition because
                        // the loop starts at i = 1. A data table of 4 rows yields 3 definitions,
                        // and a table with 0 or 1 row yields none and never calls Add.
                        CShiftDefinition ShiftDefinition = new CShiftDefinition();

                        // Columns are checked one by one, from index 0 to index 15, against the
                        // table's column count. A table with fewer than sixteen columns throws at
                        // its first missing column, after the earlier fields of the current object
                        // were already set, and that object is never added to the array.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                        {
                            // String columns are copied as text with no empty check, unlike the
                            // flag, number and date columns below, which warn and keep the default
                            // when the cell is empty.
                            ShiftDefinition.strShiftDefinitionID = transactionData.ResultSet.Tables[curResultSet].Rows[i][0].ToString();
                            // The index shown in these trace lines is the row number i, which
                            // starts at 1, not the object's position in p_ShiftDefinitionArray.
                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_strShiftDefinitionID = {}", i, ShiftDefinition.strShiftDefinitionID);
                        }
                        else
                        {
                            // A missing column 0 can only happen for a table with no columns at
                            // all; this branch then throws before any field is set.
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 0 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                        {
                            // Column 1 is copied into strSchedulingUnitID even though the same ID
                            // was sent as the input parameter; no comparison between the two is
                            // made here.
                            ShiftDefinition.strSchedulingUnitID = transactionData.ResultSet.Tables[curResultSet].Rows[i][1].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_strSchedulingUnitID = {}", i, ShiftDefinition.strSchedulingUnitID);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 1, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 1 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                        {
                            // Column 2 follows the same plain-text rule as column 0, so an empty
                            // cell leaves an empty name rather than a warning.
                            ShiftDefinition.strShiftDefinitionName = transactionData.ResultSet.Tables[curResultSet].Rows[i][2].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_strShiftDefinitionName = {}", i, ShiftDefinition.strShiftDefinitionName);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 2, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 2 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                        {
                            // Flag columns use a three-way rule: an empty cell logs a warning and
                            // leaves bUseMinimumPaidTime at the value CShiftDefinition already
                            // held; the exact text "1" gives true; and any other text, such as
                            // "0", "2" or "true", gives false.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseMinimumPaidTime was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                ShiftDefinition.bUseMinimumPaidTime = (transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == "1") ? true : false;
                            }

                            // This note is logged whether or not the cell was applied, so for an
                            // empty cell it shows the value the object already held.
                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseMinimumPaidTime = {}", i, ShiftDefinition.bUseMinimumPaidTime);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 3, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 3 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                        {
                            // Number columns share the same empty-cell rule as the flag columns: a
                            // warning, and the existing value of nMinimumPaidTime is kept.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nMinimumPaidTime was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // Parsing uses the invariant culture with Int64.Parse's default
                                // integer style, so "30" gives 30, while text such as "1,000" or
                                // "12.5" throws FormatException out of this method.
                                ShiftDefinition.nMinimumPaidTime = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nMinimumPaidTime = {}", i, ShiftDefinition.nMinimumPaidTime);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 4, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 4 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                        {
                            // Column 5 is the on/off flag paired with the number in column 6, and
                            // is read with the same "1"-only rule as column 3.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseDesiredMaximumPaidTime was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // Only the exact text "1" sets bUseDesiredMaximumPaidTime to true;
                                // the comparison is an ordinal string equality, so surrounding
                                // spaces also give false.
                                ShiftDefinition.bUseDesiredMaximumPaidTime = (transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString() == "1") ? true : false;
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseDesiredMaximumPaidTime = {}", i, ShiftDefinition.bUseDesiredMaximumPaidTime);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 5, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 5 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                        {
                            // Column 6 is read only after column 5, so a table that ends at column
                            // 5 throws here after both flags above were already applied to this
                            // object.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nDesiredMaximumPaidTime was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // The value is stored as a long with no range check; a cell
                                // outside the Int64 range makes Int64.Parse throw
                                // OverflowException.
                                ShiftDefinition.nDesiredMaximumPaidTime = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nDesiredMaximumPaidTime = {}", i, ShiftDefinition.nDesiredMaximumPaidTime);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 6, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 6 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                        {
                            // Flag and number pairs alternate from column 3 to column 12: 3 and 4,
                            // 5 and 6, 7 and 8, 9 and 10, and 11 and 12. Column 7 opens the third
                            // pair.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseMaximumPaidTime was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // Same "1"-only rule: any non-empty text other than "1" leaves
                                // bUseMaximumPaidTime false.
                                ShiftDefinition.bUseMaximumPaidTime = (transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString() == "1") ? true : false;
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseMaximumPaidTime = {}", i, ShiftDefinition.bUseMaximumPaidTime);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 7, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 7 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                        {
                            // An empty column 8 keeps nMaximumPaidTime at its existing value even
                            // when the flag in column 7 was set to true; the two columns are not
                            // checked against each other.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][8].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][8].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nMaximumPaidTime was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // Parsed with the invariant culture, like the other number
                                // columns, so the result does not depend on the machine's regional
                                // settings.
                                ShiftDefinition.nMaximumPaidTime = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][8].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nMaximumPaidTime = {}", i, ShiftDefinition.nMaximumPaidTime);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 8, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 8 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
                        {
                            // Column 9 opens the fourth flag and number pair.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseMinimumInterShiftTime was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // Same rule as the other flags: "1" gives true and any other
                                // non-empty text gives false.
                                ShiftDefinition.bUseMinimumInterShiftTime = (transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString() == "1") ? true : false;
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseMinimumInterShiftTime = {}", i, ShiftDefinition.bUseMinimumInterShiftTime);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 9, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 9 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
                        {
                            // Column 10 is the number paired with the flag in column 9; an empty
                            // cell logs a warning and keeps the existing value.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nMinimumInterShiftTime was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // A leading sign is accepted by Int64.Parse's default style, so
                                // "-5" gives -5; nothing here rejects negative values.
                                ShiftDefinition.nMinimumInterShiftTime = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nMinimumInterShiftTime = {}", i, ShiftDefinition.nMinimumInterShiftTime);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 10, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 10 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
                        {
                            // Column 11 is the last flag column; column 12 holds its paired
                            // number.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_bUseMaximumDays was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // Same "1"-only rule as the other flags.
                                ShiftDefinition.bUseMaximumDays = (transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString() == "1") ? true : false;
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_bUseMaximumDays = {}", i, ShiftDefinition.bUseMaximumDays);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 11, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 11 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
                        {
                            // Column 12 is the last number column of the flag and number pairs.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nMaximumDays was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // Same invariant-culture Int64.Parse as the other number columns;
                                // a malformed cell ends the whole query with an exception, and no
                                // partial array entry is added for this row.
                                ShiftDefinition.nMaximumDays = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nMaximumDays = {}", i, ShiftDefinition.nMaximumDays);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 12, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 12 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
                        {
                            // An empty column 13 keeps dtModifyDateTimeUTC at its existing value
                            // and logs a warning, like the flag and number columns.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // The text is parsed with the invariant culture and no
                                // DateTimeStyles, so DateTime.Parse does not convert it to UTC;
                                // the value is kept as read from the cell, whatever the field name
                                // says.
                                ShiftDefinition.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_dtModifyDateTimeUTC = {}", i, ShiftDefinition.dtModifyDateTimeUTC);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 13, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 13 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
                        {
                            // Column 14 is copied as plain text with no empty check, like columns
                            // 0 to 2.
                            ShiftDefinition.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[i][14].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_strModifierUserID = {}", i, ShiftDefinition.strModifierUserID);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 14, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 14 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 15)
                        {
                            // Column 15 is the last column read; any columns beyond index 15 are
                            // ignored.
                            if ((transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString() == null) ||
                                (transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString() == ""))
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ShiftDefinitionArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", i);
                            }
                            else
                            {
                                // nVersion is parsed like the other number columns, with an empty
                                // cell keeping its existing value.
                                ShiftDefinition.nVersion = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString(), CultureInfo.InvariantCulture);
                            }

                            TraceTopics.OptimizerClientTrans.note("p_ShiftDefinitionArray[{}].m_nVersion = {}", i, ShiftDefinition.nVersion);
                        }
                        else
                        {
                            this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", 15, transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            this.TransactionClient.LastError = "Column index (" + 15 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                        }

                        // The object is added only after all sixteen columns passed their checks,
                        // so a row that fails any column check never reaches the array.
                        p_ShiftDefinitionArray.Add(ShiftDefinition);
                    }

                    // Table 0 must hold at least two rows, and row 1 is the status row, read by
                    // column position; with fewer rows, this method throws even though the shift
                    // definitions were already added to the caller's array.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                    {
                        // Column 2 of the status row works as a null flag for the success code:
                        // when it converts to 1, p_nSuccessCode stays as passed in. Its text must
                        // be numeric, since Convert.ToInt64 throws FormatException for text such
                        // as "" or "yes".
                        if ((System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString())) == 1)
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else if ((transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0))
                        {
                            // Convert.ToInt64 is given the cell object itself, not its text. For
                            // example, a status row with 0 in column 2 and 42 in column 3 sets
                            // p_nSuccessCode to 42.
                            p_nSuccessCode = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            // A column 3 whose text is empty also leaves p_nSuccessCode at the
                            // caller's value; only a trace note records it.
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }
                    }
                    else
                    {
                        // Reached when table 0 has at most one row, so no status row exists; the
                        // scope is reset and IceLibException is thrown, as in the other format
                        // errors.
                        this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index ({}) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", 1, transactionData.ResultSet.Tables[1].Columns.Count);
                        this.TransactionClient.LastError = "Column index (" + 1 + ") out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(this.TransactionClient.DataFormatErrorString);
                    }

                    // Normal completion resets the shared scope only after every result set has
                    // been read, the same reset each explicit error branch performs before
                    // throwing.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Execute returned false: the scope is reset first, so the provider and
                    // read-only values set above do not stay on the shared scope when the
                    // exception leaves.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    // The exception carries the client's generic TransactionExecutionErrorString,
                    // while transactionData.WarningMessage goes only to the trace and to
                    // LastError.
                    PELMEDEX.IceLib.IceLibException exception = new PELMEDEX.IceLib.IceLibException(this.TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    // LastError is set before the throw, so a caller that catches IceLibException
                    // can read WarningMessage from it.
                    this.TransactionClient.LastError = transactionData.WarningMessage;
                    throw exception;
                }
            }
        }
    }
}
