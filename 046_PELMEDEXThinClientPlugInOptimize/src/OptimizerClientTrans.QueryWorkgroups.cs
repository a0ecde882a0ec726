/*
 * Runs the "spo_query_Workgroups" transaction for one scheduling unit ID and turns its result sets
 * into CWorkgroup objects, either synchronously or by starting an asynchronous execute. Both
 * methods build the same TransactionData: a VarChar input parameter and an Integer output
 * parameter. They also switch the shared TransactionSettingsTransactionScope to a specific
 * provider and to read-only when those settings are still at their defaults. The synchronous
 * method reads one data table into p_WorkgroupArray and the output-parameter rows in table 0 into
 * p_nSuccessCode. It resets the scope settings after success and before each format or execution
 * error it raises. The Begin method only starts the execute and returns its IAsyncResult.
 */
#pragma warning disable 1591 // disable warnings for missing XML documentation comments

using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer {

    //--------------------------------------------------------------------------
    public partial class OptimizerClientTrans {

        #region Auto Code

        //----------------------------------------------------------------------
        public void QueryWorkgroups(string p_strSchedulingUnitID, ref CWorkgroupArray p_WorkgroupArray, ref Int64 p_nSuccessCode) {
            // The trace scope wraps the whole method, so it is disposed on the normal return and
            // when any exception leaves the block.
            using (var scope = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope()) {
                int curResultSet;
                int counter;
                TransactionData transactionData;
                TransactionParameter transactionParameter;
                TransactionParameter transactionParameters1;
                PELMEDEX.IceLib.IceLibException eError;
                CWorkgroup m_tmpWorkgroup;

                // Set up the TransactionData.
                transactionData = new TransactionData();
                // ProcedureName is used only as a label here, while TransactionName names the
                // stored transaction that actually runs.
                transactionData.ProcedureName = "QueryWorkgroups";
                transactionData.TransactionName = "spo_query_Workgroups";

                //Check to see if the "TransactionScope Provider" is the default value.
                //If so, change it from the default to what it needs to be.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.Provider) {
                    // The provider is overwritten only while it still equals the library default,
                    // so a provider a caller set beforehand is kept for this call.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                //Check to see if the "TransactionScope Read Only" is the default value.
                //If so, change it from the default to what it needs to be.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.ReadOnly) {
                    // bool.Parse("True") yields true, so the scope becomes read-only unless a
                    // caller already changed ReadOnly away from its default.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }
                // Add the parameters to the transaction.
                transactionParameter = new TransactionParameter();
                // The input parameter is created before the output one, and the two are added to
                // Parameters in that order.
                transactionParameter.Type = ParameterType.Input;

                // Required
                if (p_strSchedulingUnitID != null) {
                    // A null scheduling unit ID leaves Value unassigned rather than failing, even
                    // though the parameter is marked as required.
                    transactionParameter.Value = p_strSchedulingUnitID.ToString();
                }

                transactionParameter.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.VarChar;

                // Parameters are added in the same order as they are declared: the input ID first,
                // then the output success code.
                transactionData.Parameters.Add(transactionParameter);
                transactionParameters1 = new TransactionParameter();
                // This output parameter has no value set; its result comes back as row 1 of table
                // 0, which is read after the workgroup rows.
                transactionParameters1.Type = ParameterType.Output;
                transactionParameters1.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer;

                transactionData.Parameters.Add(transactionParameters1);

                // Execute the transaction.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Execute takes transactionData by ref and fills its ResultSet; a false return
                // sends control to the final else branch, which throws.
                if (TransactionClient.Execute(ref transactionData)) {

                    // Tables[0] is reserved for output-parameter rows, so the workgroup data is
                    // looked for from index 1 onward.
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets:");

                    // Skip result sets
                    curResultSet = 0;
                    // Starts the search at table 1 because table 0 holds the output parameters
                    // read at the end of this branch.
                    ++curResultSet;

                    // Make sure this result set isn't the row count result set.  If it is, skip it.  There's no
                    //   way to know for sure, the same value could be valid in the first row in the first column of a legitimate
                    //   result set.
                    if ((transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 &&
                         transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 &&
                         Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2L)) {
                        // Example: if table 1 has one column and its first cell parses to 2,
                        // curResultSet becomes 2 and the workgroups are read from table 2.
                        // Otherwise table 1 is used as is. If table 1 is missing, or its first
                        // cell is not a number, the indexer or Int64.Parse throws before this
                        // check can finish.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                        ++curResultSet;
                    }

                    // Make sure the next result set has a reasonable index.

                    if (curResultSet >= transactionData.ResultSet.Tables.Count) {
                        
                        // The scope is reset before throwing so the provider and read-only values
                        // set above do not carry over into the next transaction.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();

                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        // The logged count is Tables.Count - 1, which is the highest valid index
                        // rather than the number of tables.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);

                        // LastError keeps the detailed index text, while the exception itself only
                        // carries the generic DataFormatErrorString.
                        TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number " +
                          "of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                        // Reached, for example, when the row-count table was skipped and only
                        // tables 0 and 1 exist: curResultSet is 2, which is not below a Count of
                        // 2.
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Rows are read from index 1, so row 0 of the chosen table is never turned
                    // into a CWorkgroup. A table with zero or one row adds nothing, and it never
                    // reaches the column checks below.
                    for (counter = 1; counter < transactionData.ResultSet.Tables[curResultSet].Rows.Count; counter++) { 
                        // A new CWorkgroup is created for each row, so a field that is skipped
                        // below keeps whatever value a fresh CWorkgroup holds.
                        m_tmpWorkgroup = new CWorkgroup();

                        // Each of the eight columns is checked in turn before it is read. A table
                        // with fewer columns fails on the first missing index, after any earlier
                        // fields of that row were already set.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0) {
                            // Columns 0, 1, 2 and 6 are copied as text with ToString, with no
                            // empty check and no conversion.
                            m_tmpWorkgroup.strWorkgroupID = transactionData.ResultSet.Tables[curResultSet].Rows[counter][0].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_strWorkgroupID = {}", counter, m_tmpWorkgroup.strWorkgroupID);
                        }
                        else {

                            // Same reset-then-throw pattern as the table-index error: restore the
                            // scope settings, log, fill LastError, and throw the generic format
                            // exception.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            // The detail text always refers to Tables[1] and reads its column
                            // count, whichever table curResultSet selected.
                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Column 1 is copied into strWorkgroupName as plain text.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1) {
                            m_tmpWorkgroup.strWorkgroupName = transactionData.ResultSet.Tables[curResultSet].Rows[counter][1].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_strWorkgroupName = {}", counter, m_tmpWorkgroup.strWorkgroupName);
                        }
                        else {

                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2) {
                            // Column 2 fills strSchedulingUnitID from the row itself, not from the
                            // p_strSchedulingUnitID argument.
                            m_tmpWorkgroup.strSchedulingUnitID = transactionData.ResultSet.Tables[curResultSet].Rows[counter][2].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_strSchedulingUnitID = {}", counter, m_tmpWorkgroup.strSchedulingUnitID);
                        }
                        else {

                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3) {
                            // ToString on a cell does not return null here, so in practice this
                            // catches only empty text, and the field is then left unset with a
                            // warning.
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[counter][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[counter][3].ToString() == "") {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_WorkgroupArray[{}].m_bUsesSkills was NOT set from result set.  It's value was null or empty.", counter);
                            }
                            else {
                                // Only the exact text "1" gives true; "0", "True" or any other
                                // non-empty text gives false.
                                m_tmpWorkgroup.bUsesSkills = ((transactionData.ResultSet.Tables[curResultSet].Rows[counter][3].ToString() == "1") ? true : false);
                            }
                            // The note runs whether or not the field was set, so it may log the
                            // default value after the warning above.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_bUsesSkills = {}", counter, m_tmpWorkgroup.bUsesSkills);
                        }
                        else {

                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4) {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[counter][4].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[counter][4].ToString() == "") {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_WorkgroupArray[{}].m_nSiteID was NOT set from result set.  It's value was null or empty.", counter);
                            }
                            else {
                                // Int64.Parse with the invariant culture; e.g. "42" gives 42,
                                // while non-numeric text throws a FormatException that leaves this
                                // method unhandled.
                                m_tmpWorkgroup.nSiteID = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[counter][4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_nSiteID = {}", counter, m_tmpWorkgroup.nSiteID);
                        }
                        else {

                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5) {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[counter][5].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[counter][5].ToString() == "") {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_WorkgroupArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", counter);
                            }
                            else {
                                // DateTime.Parse with the invariant culture; text it cannot parse
                                // throws a FormatException out of this method.
                                m_tmpWorkgroup.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[counter][5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_dtModifyDateTimeUTC = {}", counter, m_tmpWorkgroup.dtModifyDateTimeUTC);
                        }
                        else {

                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6) {
                            // Column 6 is copied into strModifierUserID as text, and an empty cell
                            // is stored as an empty string.
                            m_tmpWorkgroup.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[counter][6].ToString();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_strModifierUserID = {}", counter, m_tmpWorkgroup.strModifierUserID);
                        }
                        else {

                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7) {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[counter][7].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[counter][7].ToString() == "") {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_WorkgroupArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", counter);
                            }
                            else {
                                // Version uses the same parse and empty-cell rules as nSiteID in
                                // column 4.
                                m_tmpWorkgroup.nVersion = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[counter][7].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_WorkgroupArray[{}].m_nVersion = {}", counter, m_tmpWorkgroup.nVersion);
                        }
                        else {

                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);

                            TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // Add the CWorkgroup to the array.
                        p_WorkgroupArray.Add(m_tmpWorkgroup);

                    }

                    // Get output parameters.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 1) {
                        // Row 1 of table 0 is read as the output parameter's row: column 2 equal
                        // to 1 marks a null value and leaves p_nSuccessCode as the caller passed
                        // it. Convert.ToInt64 on that text uses the current culture.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1L) {
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else {
                            // Column 3 is converted only when its text is non-empty. If it is
                            // empty, p_nSuccessCode also keeps the caller's value and only a note
                            // is written.
                            if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0) {
                                // Example: a cell whose text is "0" sets p_nSuccessCode to 0. The
                                // workgroups have already been added by this point, so a
                                // conversion failure here leaves p_WorkgroupArray filled.
                                p_nSuccessCode = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_nSuccessCode);
                            } else {
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])");
                            }
                        }
                    }
                    else {
                        // With one row or fewer in table 0 there is no output row to read, and
                        // this counts as a format error even though the workgroups are already in
                        // p_WorkgroupArray.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();

                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);

                        // The message names a column index and Tables[1], but this check is about
                        // the row count of Tables[0].
                        TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // A successful call ends here: the shared scope settings go back to their
                    // defaults before the method returns.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                }
                else {
                    // Execute returned false. The scope is reset first, and the exception is
                    // created before logging so it carries TransactionExecutionErrorString.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    eError = new PELMEDEX.IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    // LastError takes the transaction's WarningMessage, while the thrown exception
                    // keeps only the generic execution-error string.
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw eError;
                }
            };
        }

        //----------------------------------------------------------------------
        public IAsyncResult BeginQueryWorkgroups(AsyncCallback callback, object state, string p_strSchedulingUnitID) {
            // Builds the same transaction as QueryWorkgroups but has no output arguments; the
            // caller gets only the IAsyncResult.
            using (var scope = OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope()) {
                TransactionData transactionData;
                TransactionParameter transactionParameter;
                TransactionParameter transactionParameters1;

                // Set up the TransactionData.
                transactionData = new TransactionData();
                // Uses the same procedure and transaction names as the synchronous call, so both
                // paths run the same transaction.
                transactionData.ProcedureName = "QueryWorkgroups";
                transactionData.TransactionName = "spo_query_Workgroups";

                //Check to see if the "TransactionScope Provider" is the default value.
                //If so, change it from the default to what it needs to be.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.Provider) {
                    // Like the synchronous path, this changes the shared scope settings, but this
                    // method never calls Reset on them.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                //Check to see if the "TransactionScope Read Only" is the default value.
                //If so, change it from the default to what it needs to be.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == PELMEDEX.IceLib.Data.TransactionBuilder.TransactionSettingDefaults.ReadOnly) {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }
                // Add the parameters to the transaction.
                transactionParameter = new TransactionParameter();
                transactionParameter.Type = ParameterType.Input;

                // Required
                if (p_strSchedulingUnitID != null) {
                    transactionParameter.Value = p_strSchedulingUnitID.ToString();
                }

                transactionParameter.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.VarChar;

                transactionData.Parameters.Add(transactionParameter);
                // The Integer output parameter is declared here as well, but this method does not
                // read it back.
                transactionParameters1 = new TransactionParameter();
                transactionParameters1.Type = ParameterType.Output;
                transactionParameters1.DataType = PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.Integer;

                transactionData.Parameters.Add(transactionParameters1);

                // Execute the transaction.
                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // BeginExecute receives transactionData, callback and state, and its IAsyncResult
                // is returned unchanged. No result set is read and no exception for a failed
                // transaction is raised here.
                return (TransactionClient.BeginExecute(transactionData, callback, state));
            };
        }
        #endregion //Auto Code
    }
} // namespace PELMEDEX.ThinClient.PlugIn.Optimizer

#pragma warning restore 1591
