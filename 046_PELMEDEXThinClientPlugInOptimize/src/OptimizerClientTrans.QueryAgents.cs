/*
 * Runs a read-only stored-procedure transaction through the shared TransactionClient and turns its
 * tabular reply into CAgent objects, which are appended to the caller's CAgentArray. QueryAgents
 * first sets a provider and a read-only flag on the shared TransactionSettingsTransactionScope. It
 * then sends a single null-typed parameter and executes. On success it finds the agent table after
 * table 0 and an optional row-count table, builds one CAgent per data row from 18 fixed column
 * positions, and finally reads the success code from table 0. Every IceLibException exit first
 * calls Reset on the shared scope and writes a detail message to TransactionClient.LastError, so a
 * caller that catches the exception should read LastError for specifics.
 */
using System;
using System.ComponentModel;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.ThinClient.PlugIn.Optimizer;
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {

        /// <summary>
        /// Calls into the database to request a list of agents.
        /// </summary>
        /// <param name="p_AgentArray">An array of agent configuration for each agent in the realm's site.</param>
        /// <param name="p_nSuccessCode">Indicates successful execution of the transaction.</param>
        public void QueryAgents(ref CAgentArray p_AgentArray, ref long p_nSuccessCode)
        {
            // The using block puts all trace output below in one tracing scope and disposes that
            // scope whether the method returns normally or throws, including when a parse
            // exception escapes from the row loop.
            using (var tracingTransaction = TraceTopics.OptimizerClientTrans.scope())
            {

                //
                // Declare variables
                //
                TransactionData transactionData = new TransactionData();

                //
                // Setup execution parameters
                //
                transactionData.ProcedureName = "QueryAgents";
                // Both names travel to Execute inside transactionData. Only TransactionName
                // appears in the verbose trace before execution, so that is the name to search for
                // in logs.
                transactionData.TransactionName = "spo_query_Agents";

                // Each setting is overwritten only while it still equals its
                // TransactionSettingDefaults value. A provider or read-only flag that a caller put
                // on the shared scope before calling QueryAgents is therefore kept, not replaced.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    // The scope lives on TransactionClient, not in transactionData. This value
                    // stays on it until one of the Reset calls later in this method.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                // This check is independent of the provider check above, so a caller can preset
                // one setting and let the method fill in the other.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    // bool.Parse("True") evaluates to true and marks the transaction read-only.
                    // bool.Parse ignores case, so the spelling of the literal does not change the
                    // result.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }

                //
                // Setup transaction parameters
                //
                TransactionParameter transactionParam;

                // Exactly one parameter is added. It is declared as a read-write input, has a Null
                // data type and gets no value, so the procedure receives a single null argument.
                transactionParam = new TransactionParameter();
                transactionParam.Type = ParameterType.AsInputReadWriteValue;
                transactionParam.DataType = ParameterDataType.Null;
                // Parameters are held in transactionData.Parameters, so this one is sent with the
                // transaction passed to Execute by reference below.
                transactionData.Parameters.Add(transactionParam);



                // The dump of transactionData, including its parameter list, goes to the verbose
                // level only. It is written before Execute, so it is in the trace even when
                // execution fails.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", new object[] { transactionData.TransactionName, transactionData.ToString() });

                //
                // Execute transaction and check return value
                //
                if (TransactionClient.Execute(ref transactionData))
                {
                    // curResultSet indexes ResultSet.Tables and, after the optional skip below,
                    // ends at 1 or 2. That value picks the agent table.
                    int curResultSet;

                    // Notes from here on mark the start of result-set parsing. Each field read
                    // below adds its own note.
                    TraceTopics.OptimizerClientTrans.note("Result Sets:");

                    //
                    // Advance the transactionData.ResultSet.Tables[x] index, discarding row
                    // count if it is the first result set.  It is used internally but confuses
                    // package users.
                    //
                    curResultSet = 0;





                    // Table 0 is never scanned for agents; it is read only at the end, for the
                    // success code. Index 1 is therefore the first candidate for agent data.
                    curResultSet++;
                    // A table counts as a row-count table only if it has at least one row, exactly
                    // one column, and a first cell that parses to 2. Example: a one-column table
                    // whose first cell is "2" moves curResultSet from 1 to 2. A one-column table
                    // holding "5", or a table with 18 columns, leaves it at 1. The short-circuit
                    // && means the parse runs only for single-column tables with rows.
                    if ((transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1) &&
                        (transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1) &&
                        (long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2))
                    {
                        // The note logs the index being skipped, before it is advanced.
                        TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                        // Only one row-count table is skipped. A second single-column table at
                        // index 2 would be treated as the agent table and then fail the column
                        // checks in the loop.
                        curResultSet++;
                    }








                    


                    //
                    // Check to see if there are data in the result set that can be used (if available).
                    //
                    if (transactionData.ResultSet.Tables.Count <= curResultSet)
                    {
                        //
                        // If the current result set index is out of range, throw an exception.
                        //
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        // Reset is called before the error is logged, as in every other
                        // IceLibException branch in this method, so logging order does not affect
                        // the scope.
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, (transactionData.ResultSet.Tables.Count - 1));
                        // LastError holds the failing index and the highest valid index,
                        // Tables.Count - 1, while the thrown exception carries only the generic
                        // DataFormatErrorString. Example: curResultSet 2 with two tables produces
                        // "index (2) ... result sets (1)".
                        TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                        // Format errors anywhere in this method throw the same exception type and
                        // message, so callers can tell them apart only through LastError.
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // A fresh CAgent is created for every row, so no field value carries over from
                    // the previous row.
                    CAgent agent;
                    // The loop starts at row 1, so row 0 of the agent table is never converted.
                    // Example: a table with 4 rows gives agents from rows 1, 2 and 3, which means
                    // three Add calls. A table with 0 or 1 rows adds nothing and raises no column
                    // error, because all column checks sit inside the loop.
                    for (int curRow = 1; curRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curRow++)
                    {
                        agent = new CAgent();
                        // Every column read is guarded by Columns.Count > index. The column count
                        // is the same for every row, so the first row examined decides the
                        // outcome: a table with fewer than 18 columns throws at the first missing
                        // index, after the earlier columns of that row were read.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                        {
                            // Text columns 0, 1, 2 and 16 are copied with ToString and no empty
                            // check. A database null yields DBNull, whose ToString is an empty
                            // string, so it is stored as "" without a warning.
                            agent.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][0].ToString();
                            // The logged index is the result-set row curRow, which starts at 1,
                            // not the position the agent will take in p_AgentArray.
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_strAgentID = {}", curRow, agent.strAgentID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            // The Error Details note and LastError both name the missing column
                            // index; the exception message stays generic.
                            TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                        {
                            // Column 1 is read exactly like column 0: plain text, no empty check,
                            // no warning.
                            agent.strUserName = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][1].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_strUserName = {}", curRow, agent.strUserName);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                        {
                            // Column 2 is the last of the leading text columns. From column 3 on,
                            // values are converted rather than copied.
                            agent.strShiftDefinitionID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_strShiftDefinitionID = {}", curRow, agent.strShiftDefinitionID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Boolean columns 3, 4, 6, 8, 10 and 12 follow one rule. An empty cell
                        // logs a warning and leaves the field as the new CAgent holds it; any
                        // other text sets the field to true only when it is exactly "1".
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                        {
                            // A database null reaches this test as DBNull, whose ToString is an
                            // empty string, so nulls take the warning branch rather than being
                            // read as false.
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_bHasConfiguration was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // Example: "1" gives true, while "0", "2", "True" or " 1" all give
                                // false with no warning, because the comparison is an exact string
                                // match.
                                agent.bHasConfiguration = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString() == "1";
                            }
                            // The note runs after either branch, so for an empty cell it logs the
                            // unchanged value the field already had.
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_bHasConfiguration = {}", curRow, agent.bHasConfiguration);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Columns 4 to 13 alternate between a boolean at each even index and a
                        // long at the following odd index. Each cell is read on its own, so a long
                        // value is parsed and stored even when the boolean before it is false.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_bUseMinimumPaidTime was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // This uses the same exact "1" comparison as column 3; any other
                                // non-empty text stores false.
                                agent.bUseMinimumPaidTime = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == "1";
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_bUseMinimumPaidTime = {}", curRow, agent.bUseMinimumPaidTime);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Long columns 5, 7, 9, 11, 13, 14 and 17 are parsed with long.Parse under
                        // InvariantCulture. Empty cells are skipped with a warning, but non-empty
                        // text that is not a whole number, such as "12.5", raises a
                        // FormatException from long.Parse. That exception is not caught in this
                        // method and leaves it directly.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_nMinimumPaidTime was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // Example: "480" stores 480, and "-3" stores -3, because
                                // long.Parse accepts a leading minus sign under InvariantCulture.
                                // Surrounding white space is also accepted by the default number
                                // style.
                                agent.nMinimumPaidTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_nMinimumPaidTime = {}", curRow, agent.nMinimumPaidTime);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 6 is the boolean of the next pair, read with the same empty check
                        // and exact "1" match as column 4.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_bUseDesiredMaximumPaidTime was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // The boolean is stored even if column 7 turns out to be empty,
                                // since the two cells are never checked against each other.
                                agent.bUseDesiredMaximumPaidTime = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString() == "1";
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_bUseDesiredMaximumPaidTime = {}", curRow, agent.bUseDesiredMaximumPaidTime);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 7 uses the same long parsing and empty-cell handling as column 5.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][7].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][7].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_nDesiredMaximumPaidTime was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // InvariantCulture keeps the parse independent of the machine's
                                // regional settings, so a group separator such as "1,000" fails
                                // the parse rather than being read as a thousand.
                                agent.nDesiredMaximumPaidTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][7].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_nDesiredMaximumPaidTime = {}", curRow, agent.nDesiredMaximumPaidTime);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 8 is another boolean in the alternating run and follows the same
                        // rule as column 4.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_bUseMaximumPaidTime was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                agent.bUseMaximumPaidTime = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString() == "1";
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_bUseMaximumPaidTime = {}", curRow, agent.bUseMaximumPaidTime);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 9 is the long that follows column 8. An empty cell leaves the
                        // CAgent value unchanged.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_nMaximumPaidTime was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                agent.nMaximumPaidTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_nMaximumPaidTime = {}", curRow, agent.nMaximumPaidTime);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 10 is a boolean read with the exact "1" comparison.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][10].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][10].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_bUseMinimumInterShiftTime was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                agent.bUseMinimumInterShiftTime = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][10].ToString() == "1";
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_bUseMinimumInterShiftTime = {}", curRow, agent.bUseMinimumInterShiftTime);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 11 is a long. A value outside the range of long makes long.Parse
                        // throw an OverflowException, which also leaves the method unhandled.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_nMinimumInterShiftTime was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                agent.nMinimumInterShiftTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_nMinimumInterShiftTime = {}", curRow, agent.nMinimumInterShiftTime);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 12 is the last boolean column in the row.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_bUseMaximumDays was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                agent.bUseMaximumDays = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString() == "1";
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_bUseMaximumDays = {}", curRow, agent.bUseMaximumDays);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 13 closes the alternating run of boolean and long columns that
                        // began at index 4.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][13].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][13].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_nMaximumDays was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                agent.nMaximumDays = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][13].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_nMaximumDays = {}", curRow, agent.nMaximumDays);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 14 is a standalone long read with the same rules as the other
                        // long columns.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_nSiteID was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // An empty site cell leaves nSiteID as the new CAgent holds it,
                                // and only the warning above records that it was missing.
                                agent.nSiteID = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_nSiteID = {}", curRow, agent.nSiteID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 15 is the only date column. It is parsed with DateTime.Parse
                        // under InvariantCulture, and this method applies no time-zone conversion
                        // to the result.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 15)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][15].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][15].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // Text that DateTime.Parse cannot read throws a FormatException
                                // out of the method, just as with the long columns.
                                agent.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][15].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_dtModifyDateTimeUTC = {}", curRow, agent.dtModifyDateTimeUTC);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 16 is read as plain text, like columns 0 to 2, so an empty or
                        // null cell is stored as an empty string with no warning.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 16)
                        {
                            agent.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][16].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_strModifierUserID = {}", curRow, agent.strModifierUserID);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }
                        // Column 17 is the last column read. A table needs at least 18 columns for
                        // any data row to pass, and extra columns beyond index 17 are ignored.
                        if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 17)
                        {
                            if (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][17].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][17].ToString() == "")
                            {
                                TraceTopics.OptimizerClientTrans.warning("p_AgentArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", curRow);
                            }
                            else
                            {
                                // The parse and empty-cell warning are the same as for the other
                                // long columns.
                                agent.nVersion = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][17].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            TraceTopics.OptimizerClientTrans.note("p_AgentArray[{}].m_nVersion = {}", curRow, agent.nVersion);
                        }
                        else
                        {
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                            TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                            throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

                        // An agent is appended only after all 18 of its columns are read. If a
                        // later row fails, agents from earlier rows stay in p_AgentArray because
                        // their Add calls have already run.
                        p_AgentArray.Add(agent);

                    }

                    // Table 0 is read only after the agent loop, so any format error in the agent
                    // table leaves p_nSuccessCode untouched. An empty table 0 is itself treated as
                    // a format error.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 0)
                    {
                        // Column 2 of the first row of table 0 is checked before column 3. When it
                        // converts to 1, column 3 is treated as null and p_nSuccessCode keeps the
                        // caller's value. Example: values 0 and "7" at indexes 2 and 3 set
                        // p_nSuccessCode to 7, while 1 and "7" leave it unchanged.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][2].ToString()) == 1)
                        {
                            // Only a note is written on this path; p_nSuccessCode is not assigned,
                            // so the value passed in by ref is what the caller sees.
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[0][3] = NULL");
                        }
                        else if (transactionData.ResultSet.Tables[0].Rows[0][3].ToString().Length > 0)
                        {
                            // Convert.ToInt64 converts the raw cell object, so a numeric column
                            // type or numeric text both produce the long value.
                            p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[0][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[0][3] = {}", p_nSuccessCode);
                        }
                        else
                        {
                            // With an empty column 3, p_nSuccessCode again keeps the value passed
                            // in, so the caller's starting value is the result.
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[0][3])");
                        }
                    }
                    else
                    {
                        // By this point p_AgentArray may already hold the agents from the loop, so
                        // the method can throw after filling the caller's array.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // The normal exit also calls Reset on the shared scope, so every exit that
                    // completes normally or throws IceLibException ends with a Reset.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Execute returned false, so no result set is read. p_AgentArray and
                    // p_nSuccessCode are left exactly as the caller passed them.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    // The exception carries only the generic TransactionExecutionErrorString. The
                    // WarningMessage reported by the transaction goes to the error trace and to
                    // LastError.
                    IceLib.IceLibException exceptionForExecution = new IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    // LastError receives WarningMessage as returned, so a caller catching this
                    // exception finds the transaction's own explanation there and not in the
                    // exception message.
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw exceptionForExecution;
                }
            }
        }
    }
}
