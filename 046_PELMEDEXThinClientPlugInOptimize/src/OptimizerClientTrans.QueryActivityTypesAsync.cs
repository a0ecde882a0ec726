/*
 * Runs the "spo_query_ActivityTypes" transaction asynchronously and turns its result sets into a
 * CActivityTypeArray plus a success code. BeginQueryActivityTypes builds the request, fills in the
 * provider and read-only settings on the shared
 * TransactionClient.TransactionSettingsTransactionScope only where they still hold their defaults,
 * and starts execution. EndQueryActivityTypes must then be called with the returned IAsyncResult.
 * The end half treats table 0 as the output-parameter row, skips an optional one-cell row-count
 * table, and maps the rows of the next table column by column into CActivityType objects. On each
 * deliberate failure it resets the settings scope, records TransactionClient.LastError and throws
 * IceLibException; on success it resets the scope at the very end.
 */
using System;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data;
using PELMEDEX.IceLib.Data.TransactionBuilder;
// using TTKernel;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// Starts the transaction and returns the IAsyncResult from TransactionClient.BeginExecute,
        /// passing callback and state through unchanged; that result must later be handed to
        /// EndQueryActivityTypes to read the data. The trace scope covers only the setup and the
        /// start call, not the asynchronous completion.
        /// </summary>
        public IAsyncResult BeginQueryActivityTypes(AsyncCallback callback, object state)
        {
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                // Create Transaction Data
                TransactionData transactionData = new TransactionData();
                transactionData.ProcedureName = "QueryActivityTypes";
                transactionData.TransactionName = "spo_query_ActivityTypes";
                // Each setting is overwritten only while it still equals
                // TransactionSettingDefaults, so a provider or read-only flag the caller already
                // placed on the shared scope is kept; both are settled before BeginExecute is
                // called below.
                if (
                    TransactionClient.TransactionSettingsTransactionScope.Provider ==
                    TransactionSettingDefaults.Provider
                    )
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly ==
                    TransactionSettingDefaults.ReadOnly
                    )
                {
                    // bool.Parse("True") yields true, so the transaction is marked read-only.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }
                // The single input parameter is added with only its direction and data type set;
                // no name or value is assigned here.
                TransactionParameter parameter = new TransactionParameter();
                parameter.Type = ParameterType.Input;
                parameter.DataType = ParameterDataType.NVarChar;
                transactionData.Parameters.Add(parameter);
                
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}",
                                                         transactionData.TransactionName, transactionData.ToString());

                return TransactionClient.BeginExecute(transactionData, callback, state);
            } // end using
        } // end BeginQueryActivityTypes

        /// <summary>
        /// Completes the call started by BeginQueryActivityTypes. On the normal path the outputs
        /// start as an empty array and a success code of 0 and are then filled from the result
        /// sets; a failed execution or any format problem ends in an IceLibException.
        /// </summary>
        public void EndQueryActivityTypes(IAsyncResult result, out CActivityTypeArray p_ActivityTypeArray,
                                          out long p_nSuccessCode)
        {
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData;
                // A false bExecuted means execution did not succeed; transactionData is still read
                // afterwards for its WarningMessage.
                bool bExecuted = TransactionClient.EndExecute(result, out transactionData);

                // If there are any exceptions allow them to propagate
                if (bExecuted == false)
                {
                    // The outputs are cleared and the scope is reset before throwing, as on every
                    // other deliberate failure path in this method.
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    p_ActivityTypeArray = null;
                    p_nSuccessCode = 0;
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    // The exception carries the generic
                    // TransactionClient.TransactionExecutionErrorString, while the transaction's
                    // own warning is stored in TransactionClient.LastError, so a caller must read
                    // LastError for the detail.
                    IceLibException ex = new IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw ex;
                }

                // Create the array that will be returned to the caller
                p_ActivityTypeArray = new CActivityTypeArray();

                // Set parameters to their default values if the result set doesn't set them
                p_nSuccessCode = 0;

                // The same default-only override as in BeginQueryActivityTypes is applied again;
                // whatever it sets here lasts only until one of the Reset calls further down in
                // this method.
                if (
                    TransactionClient.TransactionSettingsTransactionScope.Provider ==
                    TransactionSettingDefaults.Provider
                    )
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                if (
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly ==
                    TransactionSettingDefaults.ReadOnly
                    )
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }

                TraceTopics.OptimizerClientTrans.note("Result Sets: ");
                // Table 0 holds the output-parameter row and is read only at the end, so mapping
                // of data tables starts from index 1.
                int curResultSet = 0;

                // any record returned as the first result set with a value of 2 is the rowcount, skip that result set
                curResultSet++;
                // A table with at least one row, exactly one column and a first cell of 2 is taken
                // as a row count and skipped. Example: tables [outputs, [[2]], data] move
                // curResultSet to 2, while tables [outputs, data] with five columns fail the
                // column test and leave it at 1. Once the first two tests pass, the first cell
                // must parse as a long.
                if (
                    transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 &&
                    transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 &&
                    long.Parse
                        (
                        transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(),
                        System.Globalization.CultureInfo.InvariantCulture
                        ) == 2
                    )
                {
                    TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                    curResultSet++;
                }

                // Verify that we have a sufficient number of result sets
                if (curResultSet >= transactionData.ResultSet.Tables.Count)
                {
                    // Reached when the row-count table was the last table, for instance two tables
                    // in all with curResultSet moved to 2; there is then no data table left to
                    // map.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
                    TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }
                else
                {
                    // Mapping starts at row 1, so row 0 of the data table never becomes an entry;
                    // a table with one row or none yields an empty array.
                    for (int curRow = 1; curRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curRow++)
                    {
                        // Columns are read by position: 0 ID, 1 name, 2 modify time, 3 modifier
                        // user, 4 version. The column count is checked again for each index on
                        // every row, and a missing column aborts the whole call even if earlier
                        // rows were already mapped.
                        CActivityType cActivityType = new CActivityType();

                        // Map row columns to corresponding values in CActivityType
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                        {
                            // ToString is applied to each cell, so the ID, name and user ID are
                            // stored as text whatever the column's type.
                            cActivityType.strActivityTypeID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][0].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ActivityTypeArray[{}].m_strActivityTypeID = {}", curRow, cActivityType.strActivityTypeID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count +
                                                          ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                        {
                            cActivityType.strActivityTypeName = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][1].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ActivityTypeArray[{}].m_strActivityTypeName = {}", curRow, cActivityType.strActivityTypeName);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count +
                                                          ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Empty cell text leaves dtModifyDateTimeUTC at whatever value
                        // CActivityType holds by default. Only non-empty text is parsed, using the
                        // invariant culture so the expected format does not depend on the client's
                        // locale.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                        {
                            // Exceptions have to be created, sometimes we get null dates back
                            if 
                                (
                                    transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString() == null 
                                    ||
                                    transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString() == ""
                                )
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ActivityTypeArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                cActivityType.dtModifyDateTimeUTC =
                                    DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString(),
                                                   System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The trace shows the field after the choice above, so it logs the
                            // default value when the cell was empty.
                            TraceTopics.OptimizerClientTrans.note("p_ActivityTypeArray[{}].m_dtModifyDateTimeUTC = {}", curRow, cActivityType.dtModifyDateTimeUTC);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count +
                                                          ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                        {
                            cActivityType.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ActivityTypeArray[{}].m_strModifierUserID = {}", curRow, cActivityType.strModifierUserID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count +
                                                          ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                        {
                            // Same empty-text rule as the modify time: nVersion is left unchanged
                            // when the cell text is empty, and otherwise is parsed as a long with
                            // the invariant culture.
                            if 
                                (
                                    transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == null 
                                    ||
                                    transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == ""
                                )
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_ActivityTypeArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                cActivityType.nVersion =
                                    long.Parse
                                        (
                                        transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString(),
                                        System.Globalization.CultureInfo.InvariantCulture)
                                        ;
                            }
                            TraceTopics.OptimizerClientTrans.note("p_ActivityTypeArray[{}].m_nVersion = {}", curRow, cActivityType.nVersion);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count +
                                                          ".";
                            throw new IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // An entry is added only after all five columns were mapped, so the array
                        // never holds a half-filled CActivityType from a row that failed a column
                        // check.
                        p_ActivityTypeArray.Add(cActivityType);
                    } // end for (int curRow = 1; curRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curRow++)
                    
                    // Map result set values to output parameters
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                    // The success code comes from the first row of table 0. An empty table 0 is a
                    // format error, but it is detected only after all data rows have been mapped.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 0)
                    {
                        // Column 2 of that row acts as a null flag for the value in column 3.
                        // Example: column 2 = 1 and column 3 = 7 leave p_nSuccessCode at 0; column
                        // 2 = 0 and column 3 = 7 set it to 7; column 2 = 0 with an empty column 3
                        // also leaves 0.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][2].ToString()) == 1)
                        {
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[0][3] = NULL");
                        }
                        else
                        {
                            if (transactionData.ResultSet.Tables[0].Rows[0][3].ToString().Length > 0)
                            {
                                // The cell object itself is converted here, not its text; the text
                                // check above only screens out an empty value.
                                p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][3]);
                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[0][3] = {}", p_nSuccessCode);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[0][3])");
                            }
                        }
                    }
                    else
                    {
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count +
                                                      ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString);
                    }
                    // The scope is reset on the normal path as well, matching the reset done
                    // before each deliberate throw above.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                } // end else - enough result sets are present to continue mapping result set values to output parameters
            }
        }
    }
}
