#pragma warning disable 1591

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    using System;
    using PELMEDEX.IceLib;
    using PELMEDEX.IceLib.Data.TransactionBuilder;

    /// <summary>
    /// This module implements a service class for OnDemandRTAExceptions#s.
    /// </summary>
    public partial class OptimizerClientTrans
    {
        #region IAsyncResult EndQueryRTAExceptions

        /// <summary>
        /// This method is called to obtain the outputs from an asynchronous QueryRTAExceptions_O invocation.
        /// </summary>
        /// <param name="result">The IAsyncResult that represents the status of the desired asynchronous operation.  This value is passed by the person invoking this method.</param>
        /// <param name="p_RTAExceptionArray">A RTAExceptionArray value. This parameter is an enumeration of RTA Exception Objects.</param>
        /// <param name="p_nSuccessCode">An Int64 value.</param>
        public void EndQueryRTAExceptions(IAsyncResult result, out CRTAExceptionArray p_RTAExceptionArray, out Int64 p_nSuccessCode)
        {
            // The trace scope wraps the whole method body, so it is disposed on every exit,
            // including each throw below and any exception raised by a parse call.
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                

                    // Filled by EndExecute. Its ResultSet tables are addressed by position
                    // throughout: table 0 holds output-parameter rows, and a later table holds the
                    // query rows that become CRTAException objects.
                    TransactionData transactionData;
                    // EndExecute completes the operation that result represents and reports
                    // success as a boolean rather than by throwing. transactionData is still read
                    // on the false branch, for its WarningMessage.
                    bool StoredProcedureCallReturnCode = TransactionClient.EndExecute(result, out transactionData);

                    if (!StoredProcedureCallReturnCode)
                    {
                        // Failure branch: the outputs get null and 0, the shared scope is reset,
                        // and an IceLibException is thrown. Nothing is parsed from the result set
                        // on this path.
                        TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
                        p_RTAExceptionArray = null;
                        p_nSuccessCode = 0;

                        // The reset comes before the throw, the same as on every other exit this
                        // method makes itself, so this failed call does not leave its settings in
                        // the shared TransactionSettingsTransactionScope.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();

                        // The exception message is the generic TransactionExecutionErrorString.
                        // The server's WarningMessage goes only into the trace and into
                        // TransactionClient.LastError, so a caller that needs the detail must read
                        // LastError after catching.
                        var exception = new IceLibException(TransactionClient.TransactionExecutionErrorString);

                        TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                        TransactionClient.LastError = transactionData.WarningMessage;

                        throw exception;
                    }

                    // From here the outputs start as an empty array and 0. Both are returned
                    // unchanged when the query table has nothing past row 0 and the success-code
                    // cell is flagged null or is empty.
                    p_RTAExceptionArray = new CRTAExceptionArray();
                    p_nSuccessCode = 0;

                            // Provider and ReadOnly are overwritten only while they still equal
                            // the TransactionSettingDefaults values. A value already placed in the
                            // shared scope by other code is left as it is. Both settings are then
                            // subject to the Reset calls that end this method.
                            if(TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                            {
                                //this method is starting the transaction so we need to set the Transaction Settings.
                                TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                            }

                            // Boolean.Parse of the constant "True" yields true. It is
                            // case-insensitive and throws only for text other than true or false,
                            // which this literal never is.
                            if(TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                            {
                                //this method is starting the transaction so we need to set the Transaction Settings.
                                TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                            }

        TraceTopics.OptimizerClientTrans.note("Result Sets: ");
        // curResultSet starts at 0 and is advanced at once to 1. Table 0 holds the output
        // parameters and is read on its own after the row loop.
        int curResultSet = 0;

        curResultSet++;

            // A table with at least one row, exactly one column and a first cell equal to 2 is
            // taken as a row-count result set and skipped, which moves the index to table 2. The
            // && chain short-circuits, so Int64.Parse runs only on a one-column table that has
            // rows. Example: a one-column table whose row 0 holds "2" is skipped, while a
            // 22-column table is kept. Table 1 must exist for this test to be evaluated.
            if(transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 
            && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 
            && Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2)
            {
                // The trace reports the index being skipped, before it is incremented.
                TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                curResultSet++;
            }

        // This guard catches the skip stepping past the last table. With three tables (indexes 0
        // to 2), curResultSet 2 passes. With two tables and a skipped table 1, curResultSet 2
        // equals Count and raises the format error. The logged and stored count is Count - 1, the
        // highest table index.
        if (curResultSet >= transactionData.ResultSet.Tables.Count)
        {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
            // LastError receives the readable text with both numbers, while the thrown exception
            // carries only DataFormatErrorString. Callers have to read LastError to learn which
            // index was out of range.
            TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
        }

        // Row 0 of the query table is never mapped because the loop starts at i = 1, so a table
        // with 4 rows yields 3 CRTAException objects. The trace labels use i, so the element
        // logged as p_RTAExceptionArray[1] is stored at position 0 of the output array.
        for (int i = 1; i < transactionData.ResultSet.Tables[curResultSet].Rows.Count; i++)
        {
            // A fresh object is made per row. Any typed field whose cell text is empty keeps the
            // value this new CRTAException already has, because no assignment is made for it.
            CRTAException crtaException = new CRTAException();

            // Each column is guarded by Columns.Count > index, and the guards run again for every
            // row. All rows share one column count, so a table narrower than 22 columns fails on
            // row 1. A table with only row 0 never reaches these checks and returns an empty
            // array.
            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
            {
                // String columns are copied with ToString(). A DBNull cell becomes an empty string
                // rather than null, because DBNull.ToString returns String.Empty.
                crtaException.strRTAExceptionID = transactionData.ResultSet.Tables[curResultSet].Rows[i][0].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strRTAExceptionID = {}", i, crtaException.strRTAExceptionID);
            }
            else
            {
                // Every missing-column branch follows the same order: reset the shared scope,
                // trace the error and the actual column count, store a readable message in
                // LastError, then throw IceLibException with the generic DataFormatErrorString.
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
            {
                // Column 1 fills strScheduleID. Mapping is purely by ordinal, so the column order
                // of the stored procedure's result decides which field receives which value.
                // Column names are never consulted.
                crtaException.strScheduleID = transactionData.ResultSet.Tables[curResultSet].Rows[i][1].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strScheduleID = {}", i, crtaException.strScheduleID);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
            {
                // Column 2 fills strAgentID. Reordering columns in the result set shifts values
                // into the wrong fields without any error, since every string column accepts any
                // text.
                crtaException.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[i][2].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strAgentID = {}", i, crtaException.strAgentID);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
            {
                // Column 3 fills strSchedulingUnit, copied as text with no validation or trimming.
                crtaException.strSchedulingUnit = transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strSchedulingUnit = {}", i, crtaException.strSchedulingUnit);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
            {
                // Column 4 fills strShift. An empty or DBNull cell simply stores an empty string,
                // unlike the typed columns, which skip assignment and log a warning.
                crtaException.strShift = transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strShift = {}", i, crtaException.strShift);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
            {
                // Column 5 fills strStatusKey as text. No lookup or range check is applied to the
                // key here.
                crtaException.strStatusKey = transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strStatusKey = {}", i, crtaException.strStatusKey);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
            {
                // Column 6 fills strScheduledActivityID as text.
                crtaException.strScheduledActivityID = transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strScheduledActivityID = {}", i, crtaException.strScheduledActivityID);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
            {
                // Column 7 fills strBeforeActualActivityID as text.
                crtaException.strBeforeActualActivityID = transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strBeforeActualActivityID = {}", i, crtaException.strBeforeActualActivityID);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
            {
                // Column 8 fills strAfterActualActivityID, the last of the leading run of string
                // columns.
                crtaException.strAfterActualActivityID = transactionData.ResultSet.Tables[curResultSet].Rows[i][8].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strAfterActualActivityID = {}", i, crtaException.strAfterActualActivityID);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
            {
                // Columns 9 to 15, 18, 19 and 21 are typed. Empty cell text logs a warning and
                // skips the assignment, and any other text must parse. A FormatException or
                // OverflowException from a parse propagates as is, without the scope Reset or the
                // LastError message that the explicit failure branches provide.
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_dtStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // DateTime.Parse with the invariant culture reads invariant-format and ISO
                    // 8601 text regardless of the machine's culture settings. Text carrying a Z
                    // suffix or an offset is converted to local time with Kind Local. Text without
                    // one yields Kind Unspecified.
                    crtaException.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                // The value is traced even when the cell was empty, so the trace then shows the
                // field's constructed value rather than data from the row.
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_dtStartDateTimeUTC = {}", i, crtaException.dtStartDateTimeUTC);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString() == "")
                {
                    // Column 10 is handled like column 9 but fills dtStartDateTime. The two are
                    // independent, so one may be set while the other keeps its constructed value.
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_dtStartDateTime was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    crtaException.dtStartDateTime = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_dtStartDateTime = {}", i, crtaException.dtStartDateTime);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nSecsOutOfAdherence was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // Int64.Parse with the invariant culture accepts an optional sign and digits
                    // with surrounding whitespace, so "3600" gives 3600. Text such as "1.5" throws
                    // FormatException, and a number beyond the Int64 range throws
                    // OverflowException.
                    crtaException.nSecsOutOfAdherence = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nSecsOutOfAdherence = {}", i, crtaException.nSecsOutOfAdherence);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nExceptionType was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // Column 12 fills nExceptionType with the parsed number as is. No check limits
                    // it to known type values.
                    crtaException.nExceptionType = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nExceptionType = {}", i, crtaException.nExceptionType);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nExcused was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // Column 13 fills nExcused with the parsed integer. Any Int64 value is stored,
                    // not only 0 or 1.
                    crtaException.nExcused = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nExcused = {}", i, crtaException.nExcused);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][14].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][14].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nExcusedLength was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // Column 14 fills nExcusedLength, parsed the same way as the other integer
                    // columns.
                    crtaException.nExcusedLength = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][14].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nExcusedLength = {}", i, crtaException.nExcusedLength);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 15)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nReason was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // Column 15 fills nReason. An empty cell leaves the constructed value in place
                    // and only a warning is traced.
                    crtaException.nReason = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nReason = {}", i, crtaException.nReason);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 16)
            {
                // Column 16 fills strReasonDescription as text. It is read independently of
                // nReason, so one may be filled while the other is empty.
                crtaException.strReasonDescription = transactionData.ResultSet.Tables[curResultSet].Rows[i][16].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strReasonDescription = {}", i, crtaException.strReasonDescription);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 17)
            {
                // Column 17 fills strReviewerID as text.
                crtaException.strReviewerID = transactionData.ResultSet.Tables[curResultSet].Rows[i][17].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strReviewerID = {}", i, crtaException.strReviewerID);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 18)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][18].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][18].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_dtReviewDateTimeUTC was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // Column 18 fills dtReviewDateTimeUTC, under the same parse and empty-cell
                    // rules as column 9.
                    crtaException.dtReviewDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][18].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_dtReviewDateTimeUTC = {}", i, crtaException.dtReviewDateTimeUTC);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 19)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][19].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][19].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // Column 19 fills dtModifyDateTimeUTC, under the same rules as the other date
                    // columns.
                    crtaException.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][19].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_dtModifyDateTimeUTC = {}", i, crtaException.dtModifyDateTimeUTC);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (19) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (19) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 20)
            {
                // Column 20 fills strModifierUserID as text.
                crtaException.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[i][20].ToString();
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strModifierUserID = {}", i, crtaException.strModifierUserID);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (20) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (20) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }

            if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 21)
            {
                if (transactionData.ResultSet.Tables[curResultSet].Rows[i][21].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[i][21].ToString() == "")
                {
                    TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", i);
                }
                else
                {
                    // Column 21 fills nVersion and is the last column mapped. Columns past index
                    // 21 are never read, so a wider table still maps without error.
                    crtaException.nVersion = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[i][21].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nVersion = {}", i, crtaException.nVersion);
            }
            else
            {
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (21) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                TransactionClient.LastError = "Column index (21) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                throw new IceLibException(TransactionClient.DataFormatErrorString);
            }


            // The object is added only after all 22 columns have been read. Any failure on a
            // column throws before this Add, so a partly filled row never enters the array.
            p_RTAExceptionArray.Add(crtaException);

        }

        TraceTopics.OptimizerClientTrans.note("Output parameters: ");
        // Table 0 carries one output parameter per row, and the success code is read from row 11.
        // Table 0 therefore needs at least 12 rows, or the format error below is thrown. In that
        // row, column 2 acts as a null flag and column 3 holds the value.
        if (transactionData.ResultSet.Tables[0].Rows.Count > 11)
        {
            // A flag of 1 marks the parameter as null and leaves p_nSuccessCode at 0.
            // Convert.ToInt64 on the flag's text throws FormatException if that text is empty or
            // not numeric.
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][2].ToString()) == 1)
            {
                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[11][3] = NULL");
            }
            else if (transactionData.ResultSet.Tables[0].Rows[11][3].ToString().Length > 0)
            {
                // Convert.ToInt64 is applied to the cell object itself rather than its text.
                // Example: flag 0 with value 5 gives p_nSuccessCode 5.
                p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][3]);
                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[11][3] = {}", p_nSuccessCode);
            }
            else
            {
                // Flag not 1 but empty value text: p_nSuccessCode stays 0, and only a trace note
                // records that nothing came back.
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[11][3])");
            }
        }
        else
        {
            // Too few rows in table 0 gets the same treatment as the other format errors: reset,
            // trace, LastError text, then IceLibException with DataFormatErrorString.
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
        }


                    // This is the reset on the success path. Together with the reset on each
                    // explicit throw, it means the shared scope is reset on every exit this method
                    // makes itself. The Provider and ReadOnly values set above therefore do not
                    // outlast this call through these paths.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

            }
        }
        #endregion
    }
}
