/*
 * Finishes an asynchronous transaction by passing its IAsyncResult to
 * TransactionClient.EndExecute, then unpacks the first table of the returned result set into a new
 * CShiftRotation and an Int64 success code. Rows 1 through 8 of that table are read in a fixed
 * order, and each row supplies one output: column 2 is a marker compared with a per-field number
 * to detect null, and column 3 holds the value text. The method shares state with
 * TransactionClient through its TransactionSettingsTransactionScope, which is reset before each
 * IceLibException it throws and again after all rows are read. It also shares LastError, which
 * receives the detail text on those failures. A table with too few rows stops processing at the
 * first missing row.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data;
using PELMEDEX.IceLib.Data.TransactionBuilder;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
        /// <summary>
        /// The caller gets p_ShiftRotation as null and p_nSuccessCode as 0 unless EndExecute
        /// succeeds. After that, each output is filled only from rows present in the table and only
        /// when the row is neither marked null nor empty.
        /// </summary>
        public void EndQueryShiftRotationByID(IAsyncResult result, 
out CShiftRotation p_ShiftRotation, 
out System.Int64 p_nSuccessCode)
        {
            // The trace scope is disposed when the block exits, whether through the return at the
            // end or through any exception thrown below, including the IceLibExceptions and the
            // parse failures.
            using (var scope = TraceTopics.OptimizerClientTrans.scope())
            {
                #region Output Params declaration code

                // Filled by EndExecute. Its ResultSet holds the output rows, and its
                // WarningMessage carries the warning text that is logged and stored on failure.
                TransactionData transactionData;
                Boolean blTransReturned;

                #endregion Output Params declaration code

                #region Out Param Initializations

                // Out parameters must be definitely assigned before the method returns. These
                // defaults are also what remains when EndExecute reports failure.
                p_ShiftRotation = null;
                p_nSuccessCode = 0;

                #endregion Out Param Initializations

                // EndExecute reports success as its Boolean result and hands back the transaction
                // output through transactionData. No row is read unless it returned true.
                blTransReturned = 
TransactionClient.EndExecute(result, out transactionData);
                if (blTransReturned == false)
                {
                    TraceTopics.OptimizerClientTrans.error(
    "TransactionClient.EndExecute(result, out transactionData) returned FALSE");

                    p_ShiftRotation = null;
                    p_nSuccessCode = 0;
                    // Reset restores the shared scope settings before the exception leaves, in the
                    // same way as every IceLibException path below and the normal return at the
                    // end.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();

                    // The exception message comes from
                    // TransactionClient.TransactionExecutionErrorString, not from the warning
                    // text. The per-call detail is only logged and stored in LastError.
                    IceLibException oIceLibException = new IceLibException(
                        TransactionClient.TransactionExecutionErrorString);

                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}",
                        transactionData.WarningMessage);

                    // LastError is set after the exception object is built, so the thrown message
                    // never includes the warning text; a caller that needs it reads LastError
                    // after catching.
                    TransactionClient.LastError = transactionData.WarningMessage; 
                    throw oIceLibException;
                }

                // A fresh object is created only after a successful EndExecute. Fields whose rows
                // are marked null or carry empty text keep the values a new CShiftRotation starts
                // with.
                p_ShiftRotation = new CShiftRotation();
                p_nSuccessCode = 0;

                // Provider is overwritten only while it still equals
                // TransactionSettingDefaults.Provider, so a value already set on the scope is
                // kept. The Reset calls below act on the scope after this assignment.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == 
                    TransactionSettingDefaults.Provider)
                {
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                }

                // Boolean.Parse("True") yields true, so ReadOnly becomes true only when it was
                // still at its default value.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == 
                    TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse(
                        "True");
                }

                #region Param Processing Code

                // The trace notes below record each field as it is read. They do not change the
                // outputs.
                TraceTopics.OptimizerClientTrans.note("Output parameters: ");

                // Row 0 is never read; outputs start at row 1. Requiring Rows.Count > 1 makes sure
                // Rows[1] exists before it is indexed. If it does not, the else branch raises a
                // data-format error instead of indexing past the end.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                {
                    // Column 2 is converted through its string form to Int64 and compared with 7;
                    // a match marks strShiftRotationID as null and column 3 is not read. Text that
                    // is not an integer, including an empty string, makes Convert.ToInt64 throw a
                    // FormatException, which propagates out of the method.
                    if (Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)
                    {
                        // The _NULL_ flag is assigned in both branches, so it always reflects this
                        // row, even when the value text turns out to be empty.
                        p_ShiftRotation.strShiftRotationID_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strShiftRotationID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                    }
                    else
                    {
                        p_ShiftRotation.strShiftRotationID_NULL_ = false;
                        // Empty text in column 3 leaves strShiftRotationID at the object's default
                        // while its null flag stays false. An empty value is therefore reported as
                        // not null but is never assigned.
                        if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                        {
                            p_ShiftRotation.strShiftRotationID = 
transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strShiftRotationID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}",
                              p_ShiftRotation.strShiftRotationID);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.strShiftRotationID (transactionData.ResultSet.Tables[0].Rows[1][3])");
                        }
                    }
                }
                else
                {
                    // The scope is reset before the error is logged and thrown, in the same order
                    // as every other row-count failure branch.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);

                    // LastError gets text naming the missing index (here 1) and a column count
                    // read from Tables[1]. The thrown exception carries only the generic
                    // DataFormatErrorString.
                    TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Row 2 follows the same pattern for strShiftRotationName, with the same null
                // marker 7 used for every string field.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 2)
                {
                    if (Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 7)
                    {
                        p_ShiftRotation.strShiftRotationName_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strShiftRotationName:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
                    }
                    else
                    {
                        p_ShiftRotation.strShiftRotationName_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
                        {
                            p_ShiftRotation.strShiftRotationName = 
transactionData.ResultSet.Tables[0].Rows[2][3].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strShiftRotationName: transactionData.ResultSet.Tables[0].Rows[2][3] = {}",
                              p_ShiftRotation.strShiftRotationName);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.strShiftRotationName (transactionData.ResultSet.Tables[0].Rows[2][3])");
                        }
                    }
                }
                else
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);

                    TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Row 3 carries strSchedulingUnitID, again a string field with null marker 7.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 3)
                {
                    if (Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 7)
                    {
                        p_ShiftRotation.strSchedulingUnitID_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strSchedulingUnitID:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
                    }
                    else
                    {
                        p_ShiftRotation.strSchedulingUnitID_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
                        {
                            p_ShiftRotation.strSchedulingUnitID = 
transactionData.ResultSet.Tables[0].Rows[3][3].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strSchedulingUnitID: transactionData.ResultSet.Tables[0].Rows[3][3] = {}",
                              p_ShiftRotation.strSchedulingUnitID);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.strSchedulingUnitID (transactionData.ResultSet.Tables[0].Rows[3][3])");
                        }
                    }
                }
                else
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);

                    TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Row 4 is the first date field; its null marker is 11 rather than 7.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 4)
                {
                    // If Rows[4][2] is "11", dtRotationStartDateUTC_NULL_ becomes true and the
                    // date keeps its default. Any other integer sends column 3 on to
                    // DateTime.Parse when it is not empty.
                    if (Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) == 11)
                    {
                        p_ShiftRotation.dtRotationStartDateUTC_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.dtRotationStartDateUTC: transactionData.ResultSet.Tables[0].Rows[4][3] = NULL");
                    }
                    else
                    {
                        p_ShiftRotation.dtRotationStartDateUTC_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0)
                        {
                            // Parsing with InvariantCulture makes the accepted text independent of
                            // the client's regional settings. Text that DateTime.Parse cannot read
                            // throws a FormatException out of the method.
                            p_ShiftRotation.dtRotationStartDateUTC = DateTime.Parse(
transactionData.ResultSet.Tables[0].Rows[4][3].ToString(), CultureInfo.InvariantCulture);
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.dtRotationStartDateUTC: transactionData.ResultSet.Tables[0].Rows[4][3] = {}",
                              p_ShiftRotation.dtRotationStartDateUTC);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.dtRotationStartDateUTC (transactionData.ResultSet.Tables[0].Rows[4][3])");
                        }
                    }
                }
                else
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);

                    TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // For example, a table with Rows.Count of 5 passes the checks for rows 1 to 4 and
                // fills the ID, name, scheduling unit and start date. It then fails this test (5 >
                // 5 is false), resets the scope and throws, with "Column index (5)" in LastError.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 5)
                {
                    if (Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 11)
                    {
                        p_ShiftRotation.dtModifyDateTimeUTC_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
                    }
                    else
                    {
                        p_ShiftRotation.dtModifyDateTimeUTC_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
                        {
                            p_ShiftRotation.dtModifyDateTimeUTC = DateTime.Parse(
transactionData.ResultSet.Tables[0].Rows[5][3].ToString(), CultureInfo.InvariantCulture);
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[5][3] = {}",
                              p_ShiftRotation.dtModifyDateTimeUTC);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.dtModifyDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[5][3])");
                        }
                    }
                }
                else
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);

                    TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Row 6 holds strModifierUserID, a string field with null marker 7.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 6)
                {
                    if (Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) == 7)
                    {
                        p_ShiftRotation.strModifierUserID_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[6][3] = NULL");
                    }
                    else
                    {
                        p_ShiftRotation.strModifierUserID_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0)
                        {
                            p_ShiftRotation.strModifierUserID = 
transactionData.ResultSet.Tables[0].Rows[6][3].ToString();
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[6][3] = {}",
                              p_ShiftRotation.strModifierUserID);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.strModifierUserID (transactionData.ResultSet.Tables[0].Rows[6][3])");
                        }
                    }
                }
                else
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);

                    TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Row 7 is an integer field; its null marker is 1.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 7)
                {
                    // If column 2 is "1", nVersion is flagged null. For any other integer in
                    // column 2 with "12" in column 3, nVersion becomes 12 and its null flag is
                    // false.
                    if (Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) == 1)
                    {
                        p_ShiftRotation.nVersion_NULL_ = true;
                        TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.nVersion:  transactionData.ResultSet.Tables[0].Rows[7][3] = NULL");
                    }
                    else
                    {
                        p_ShiftRotation.nVersion_NULL_ = false;
                        if (transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0)
                        {
                            // Unlike the marker checks, this call passes the cell object itself to
                            // Convert.ToInt64. A non-numeric value throws a FormatException, and a
                            // value outside the Int64 range throws an OverflowException.
                            p_ShiftRotation.nVersion = Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[7][3]);
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.nVersion: transactionData.ResultSet.Tables[0].Rows[7][3] = {}",
                              p_ShiftRotation.nVersion);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.nVersion (transactionData.ResultSet.Tables[0].Rows[7][3])");
                        }
                    }
                }
                else
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);

                    TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                // Row 8 feeds p_nSuccessCode rather than a CShiftRotation field. A table therefore
                // needs at least nine rows (indices 0 to 8) to reach the final Reset and return.
                if (transactionData.ResultSet.Tables[0].Rows.Count > 8)
                {
                    // The success code has no null flag. When column 2 is 1, only a trace note is
                    // written and p_nSuccessCode stays at the 0 assigned after EndExecute.
                    if (Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) == 1)
                    {
                        TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[8][3] = NULL");
                    }
                    else
                    {
                        // Empty text likewise leaves p_nSuccessCode at 0, so a null, empty and
                        // genuine zero code all reach the caller as 0.
                        if (transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0)
                        {
                            p_nSuccessCode = Convert.ToInt64(
transactionData.ResultSet.Tables[0].Rows[8][3]);
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[8][3] = {}",
                              p_nSuccessCode);
                        }
                        else
                        {
                            TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[8][3])");
                        }
                    }
                }
                else
                {
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                    TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",
                        transactionData.ResultSet.Tables[1].Columns.Count);

                    TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    throw new IceLibException(TransactionClient.DataFormatErrorString);
                }

                #endregion Param Processing Code

                // Reached only after all eight rows were read, so the normal exit leaves the scope
                // reset just as each IceLibException path does.
                TransactionClient.TransactionSettingsTransactionScope.Reset();


                // At this point p_ShiftRotation holds every field that was present and not null,
                // and p_nSuccessCode holds the row-8 value or 0.
                return;
            }
        }
    }
}
