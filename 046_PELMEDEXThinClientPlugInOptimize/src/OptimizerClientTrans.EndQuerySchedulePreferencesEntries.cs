/*
 * Finishes an asynchronous query of schedule preference entries and turns the returned tables into
 * a CSchedulePreferencesEntryArray and a success code. EndQuerySchedulePreferencesEntries hands
 * the IAsyncResult from BeginExecute to TransactionClient.EndExecute to get the TransactionData.
 * It then reads one data table row by row into CSchedulePreferencesEntry objects and takes the
 * success code from the output-parameter table at index 0. TransactionClient holds the shared
 * state: its TransactionSettingsTransactionScope is changed during the call and reset at the
 * normal end and before each IceLibException. Its LastError gets the detailed failure text, while
 * the thrown exception carries only a generic string.
 */
using System;

using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Client wrapper for the Optimizer client transactions.
    /// </summary>                      
    public partial class OptimizerClientTrans
    {
        /// <summary>
        /// Ends the execution of the QuerySchedulePreferencesEntries transaction and
        /// returns its output parameters.
        /// </summary>
        /// <param name="result">Represents the status of an asynchronous operation. This value is returned by BeginExecute.</param>
        /// <param name="p_SchedulePreferencesEntryArray">The schedule preferences entries returned by the transaction.</param>
        /// <param name="p_nSuccessCode">The success code returned by the transaction.</param>
        public void EndQuerySchedulePreferencesEntries(IAsyncResult result, out CSchedulePreferencesEntryArray p_SchedulePreferencesEntryArray, out long p_nSuccessCode)
        {
            // The trace scope is disposed by the using block on every exit, including each throw
            // below, so trace nesting stays balanced.
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                TransactionData transactionData;
                bool executeSuccessful;
                // Built before the failure is traced, so the exception message is the generic
                // TransactionExecutionErrorString rather than the transaction's own warning text.
                IceLibException iceLibException;

                // EndExecute reports success as its return value rather than by throwing, so the
                // flag must be tested before any table in transactionData is read.
                executeSuccessful = TransactionClient.EndExecute(result, out transactionData);
                if (executeSuccessful == false)
                {
                    TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                    p_SchedulePreferencesEntryArray = null;
                    // Both outputs are set before the throw, so a caller that catches the
                    // IceLibException still sees a null array and a zero code rather than stale
                    // values.
                    p_nSuccessCode = 0;

                    // The per-transaction settings are reset before leaving so the next
                    // transaction on this TransactionClient does not inherit them; every
                    // IceLibException path below and the normal end do the same.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);

                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", 
                        transactionData.WarningMessage);
                    // The specific warning text goes into LastError, which is where a caller must
                    // look for details, because the thrown exception only holds the generic
                    // execution error string.
                    TransactionClient.LastError = transactionData.WarningMessage;

                    throw iceLibException;
                }
                
                int curResultSet;
                int arrayIndex;
                // The array starts empty and grows only through Add in the row loop, so a data
                // table with no usable rows yields an empty array, not null.
                p_SchedulePreferencesEntryArray = new CSchedulePreferencesEntryArray();
                CSchedulePreferencesEntry p_SchedulePreferencesEntryArrayTemp;
                // Preset to 0 so the value stays 0 when the output-parameter table flags the code
                // as null or gives no value.
                p_nSuccessCode = 0;
                

                // Only a Provider still equal to TransactionSettingDefaults.Provider is replaced,
                // so a provider the caller set explicitly is kept; the change lasts only until the
                // Reset at the end of the method.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                   TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }
                
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                   // bool.Parse("True") evaluates to true, so a ReadOnly flag left at its default
                   // becomes true; a non-default value is left as it is.
                   TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
                }
                
                TraceTopics.OptimizerClientTrans.note("Result Sets: ");

                // curResultSet is the index into transactionData.ResultSet.Tables of the table
                // that holds the entry rows; it ends up as 1 or 2 depending on the check below.
                curResultSet = 0;

                curResultSet++; // The first result set contains information about output parameters and can be skipped.

                // Some providers will throw a result set to let the caller know how many rows 
                // were affected by the transaction.  If this provider did that then we should skip
                // that resultset too.
                if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1
                    && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1
                    && long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2)
                {
                    // This branch runs only when table 1 has at least one row, exactly one column
                    // and a first cell that parses, in invariant culture, to 2. A non-numeric
                    // first cell in a one-column table makes long.Parse throw a FormatException
                    // instead of taking either path.
                    TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.",
                        curResultSet);
                    curResultSet++;
                }

                // After a skip, curResultSet is 2, so the response needs at least three tables.
                // For example, with Tables.Count equal to 2 and table 1 skipped, 2 >= 2 and the
                // format error is raised.
                if (curResultSet >= transactionData.ResultSet.Tables.Count)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                    // The count in this message is Tables.Count - 1, the highest valid index, not
                    // the number of tables.
                    TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].",
                        curResultSet, transactionData.ResultSet.Tables.Count - 1);

                    TransactionClient.LastError = "The current result set index (" 
                        + curResultSet + ") is out of range for the number of result sets (" 
                        + (transactionData.ResultSet.Tables.Count - 1) 
                        + ") contained in transactionData.ResultSet.Tables[].";

                    // The exception message is the generic DataFormatErrorString; the index detail
                    // is available only through LastError and the trace.
                    throw new IceLibException(TransactionClient.DataFormatErrorString); 
                }


                
                // Rows are read from index 1, so row 0 of the data table never becomes an entry. A
                // table with 0 or 1 rows gives an empty array and skips all column checks below.
                // For example, 4 rows produce 3 entries, built from rows 1, 2 and 3.
                for (arrayIndex = 1; arrayIndex < transactionData.ResultSet.Tables[curResultSet].Rows.Count; arrayIndex++)
                {
                    // A fresh entry per row; it is added to the array only after all nine columns,
                    // indexes 0 to 8, pass their checks.
                    p_SchedulePreferencesEntryArrayTemp = new CSchedulePreferencesEntry();

                    // Columns.Count is the same for every row, so in practice these nine checks
                    // require at least nine columns. With fewer, the first failing check throws on
                    // the first data row, before any entry is added.
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                    {
                        // DataRow cells are converted with ToString, so a database null, stored as
                        // DBNull, becomes an empty string rather than null.
                        p_SchedulePreferencesEntryArrayTemp.strSchedulePreferencesEntryID = transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][0].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_strSchedulePreferencesEntryID = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.strSchedulePreferencesEntryID);
                    }
                    else
                    {
                         // Like every column guard below, this branch resets the transaction
                         // settings, records the detail in LastError and throws the generic data
                         // format exception.
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                    {
                        // Column 1 is copied as text with no parsing or validation.
                        p_SchedulePreferencesEntryArrayTemp.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][1].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_strAgentID = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.strAgentID);
                    }
                    else
                    {
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                    {
                        // Column 2 is copied as text in the same way as columns 0 and 1.
                        p_SchedulePreferencesEntryArrayTemp.strEntryName = transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][2].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_strEntryName = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.strEntryName);
                    }
                    else
                    {
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                    {
                        // A DBNull cell gives an empty string from ToString, so this test is what
                        // catches missing values; the field then keeps its default and only a
                        // warning is traced.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][3].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][3].ToString() == "")
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_dtStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", arrayIndex);
                        }
                        else
                        {
                            // Parsed in invariant culture. The parsed DateTime is stored without
                            // any time-zone conversion, and text that does not parse throws a
                            // FormatException out of this method.
                            p_SchedulePreferencesEntryArrayTemp.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        // The note is traced whether or not the field was set, so an unset field
                        // shows its default value in the trace.
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_dtStartDateTimeUTC = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.dtStartDateTimeUTC);
                    }
                    else
                    {
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                    {
                        // Same empty-cell handling as column 3: an empty or DBNull cell leaves the
                        // field at its default and only a warning is traced.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][4].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][4].ToString() == "")
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_dtStopDateTimeUTC was NOT set from result set.  It's value was null or empty.", arrayIndex);
                        }
                        else
                        {
                            // Same invariant-culture parsing as column 3; a malformed value throws
                            // rather than being skipped.
                            p_SchedulePreferencesEntryArrayTemp.dtStopDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_dtStopDateTimeUTC = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.dtStopDateTimeUTC);
                    }
                    else
                    {
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                    {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][5].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][5].ToString() == "")
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_bIsDefault was NOT set from result set.  It's value was null or empty.", arrayIndex);
                        }
                        else
                        {
                            // Only the exact text "1" maps to true. For example, "0", "True" or "
                            // 1" all give false, while an empty cell leaves the field at its
                            // default through the warning branch above.
                            p_SchedulePreferencesEntryArrayTemp.bIsDefault = transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][5].ToString() == "1";
                        }
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_bIsDefault = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.bIsDefault);
                    }
                    else
                    {
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                    {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][6].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][6].ToString() == "")
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", arrayIndex);
                        }
                        else
                        {
                            // Same invariant-culture DateTime parsing as columns 3 and 4.
                            p_SchedulePreferencesEntryArrayTemp.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][6].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_dtModifyDateTimeUTC = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.dtModifyDateTimeUTC);
                    }
                    else
                    {
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                    {
                        // Column 7 is copied as text; DBNull becomes an empty string.
                        p_SchedulePreferencesEntryArrayTemp.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][7].ToString();
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_strModifierUserID = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.strModifierUserID);
                    }
                    else
                    {
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                    {
                        if (transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][8].ToString() == null
                            || transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][8].ToString() == "")
                        {
                            TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferencesEntryArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", arrayIndex);
                        }
                        else
                        {
                            // long.Parse in invariant culture; text that is not an integer or is
                            // outside the Int64 range throws, while an empty cell leaves the
                            // default and traces a warning.
                            p_SchedulePreferencesEntryArrayTemp.nVersion = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[arrayIndex][8].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntryArray[{}].m_nVersion = {}", 
                            arrayIndex, p_SchedulePreferencesEntryArrayTemp.nVersion);
                    }
                    else
                    {
                         TransactionClient.TransactionSettingsTransactionScope.Reset();

                         TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                          TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                         TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                        throw new IceLibException(TransactionClient.DataFormatErrorString); 
                    }
                    
                    // Only entries whose nine columns all passed their checks reach the array;
                    // entries keep the row order of the data table.
                    p_SchedulePreferencesEntryArray.Add(p_SchedulePreferencesEntryArrayTemp);
                   
                }
                
                
                TraceTopics.OptimizerClientTrans.note("Output parameters: ");
                // The success code is read from row 3 of table 0, the output-parameter table, so
                // that table must have at least four rows or the format error below is raised.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 3)
                {                  
                   // Column 2 of that row acts as a null flag: if it converts to 1, the code is
                   // treated as null and p_nSuccessCode stays 0. Convert.ToInt64 on empty or
                   // non-numeric text throws a FormatException here.
                   if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 1) 
                   {
                     TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
                   }
                   else if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
                   {
                      // Column 3 holds the value itself. For example, a row whose column 2 is "0"
                      // and column 3 is "42" sets p_nSuccessCode to 42.
                      p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][3]);
                      TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_nSuccessCode);
                   }
                   else
                   {
                      // The flag said not null but column 3 was empty, so p_nSuccessCode keeps its
                      // preset 0 and the call still succeeds.
                      TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[3][3])");
                   }                   
                 }
                else
                 {
                    // This path is taken when table 0 has three rows or fewer; it resets the
                    // settings and throws the generic data format exception like the column
                    // guards.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",  transactionData.ResultSet.Tables[1].Columns.Count);
                    // LastError gets the detailed message, while the thrown exception carries only
                    // DataFormatErrorString.
                    TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString); 
                  }

                // On success the settings are reset too, so the Provider and ReadOnly values set
                // above apply only until this method returns.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }
    }
}
