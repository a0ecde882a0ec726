/*
 * Runs the stored transaction that loads one shift rotation by its ID, either synchronously into a
 * caller's CShiftRotation or by only starting an asynchronous execution. Both methods build the
 * same TransactionData: one string input, seven outputs whose data types come from a
 * CShiftRotation's null flags, and a success-code output, after filling in provider and read-only
 * values on the TransactionClient scope. The synchronous path executes, copies rows 1 to 8 of the
 * first result table into the object and p_nSuccessCode, and resets the scope on each branch it
 * completes. The asynchronous path hands the data to BeginExecute and returns without resetting
 * the scope. Execution and format failures are logged, recorded in TransactionClient.LastError and
 * raised as IceLibException.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    #region Using Directives

    using System;
    using System.Globalization;
    using PELMEDEX.IceLib.Data.TransactionBuilder;

    #endregion

    public partial class OptimizerClientTrans
    {
        #region Public Properties

        /// <summary>
        /// Every query here uses this client's scope settings and writes LastError on failure, so
        /// it must be set before any call.
        /// </summary>
//         public TransactionClient TransactionClient { get; set; }  // declared once, in OptimizerClientTrans.cs

        #endregion

        public void QueryShiftRotationByID(string p_strShiftRotationID, ref CShiftRotation p_ShiftRotation, ref long p_nSuccessCode)
        {
            // The trace scope covers the whole call and is disposed when the using block exits,
            // including when one of the exceptions below is thrown out of it.
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                //Create the transaction data and parameters

                TransactionData transactionData = new TransactionData();

                // Nine parameters in all: one input followed by eight outputs. The order in which
                // they are added to transactionData.Parameters fixes the row positions read back
                // after execution, so adding, removing or reordering one means changing the row
                // indices below as well.
                TransactionParameter parameter_p_strShiftRotationID;
                TransactionParameter parameter_ResultSet_StrShiftRotationID;
                TransactionParameter parameter_ResultSet_StrShiftRotationName;
                TransactionParameter parameter_ResultSet_StrSchedulingUnitID;
                TransactionParameter parameter_ResultSet_DtRotationStartDateUTC;
                TransactionParameter parameter_ResultSet_DtModifyDateTimeUTC;
                TransactionParameter parameter_ResultSet_StrModifierUserID;
                TransactionParameter parameter_ResultSet_NVersion;
                TransactionParameter parameter_ResultSet_p_nSuccessCode;

                // Both names are repeated unchanged in BeginQueryShiftRotationByID, so a change
                // here has to be made there too; TransactionName is the name written to the
                // verbose trace before execution.
                transactionData.ProcedureName = "QueryShiftRotationByID";
                transactionData.TransactionName = "spo_query_ShiftRotation_ID";

                // Set the TransactionScope properties to the values requested by this method if they have not already been set.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    // Only a Provider still equal to the library default is replaced, so a
                    // provider set earlier on this client's scope is kept for this call.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1"; // default value
                }
                // ReadOnly is compared with its default the same way; a value a caller set that
                // happens to equal the default can't be told apart from an unset one and is also
                // replaced by true.
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    // bool.Parse("True") always yields true, so this query runs with a read-only
                    // scope unless the caller set the non-default value.
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True"); // default value
                }

                // The input takes the first position in the parameter list, which is why the
                // result rows for the outputs start at 1 below.
                parameter_p_strShiftRotationID = new TransactionParameter();
                parameter_p_strShiftRotationID.Type = ParameterType.Input;
                // For a null ID the Value is left unassigned, but the parameter is still typed as
                // String and added, so the positions of the outputs after it don't shift.
                if (p_strShiftRotationID != null)
                {
                    // ToString on a string returns the same string, so the ID is sent as given.
                    parameter_p_strShiftRotationID.Value = p_strShiftRotationID.ToString();
                }
                parameter_p_strShiftRotationID.DataType = ParameterDataType.String;
                transactionData.Parameters.Add(parameter_p_strShiftRotationID);

                // Each output's data type is chosen from the matching _NULL_ flag on
                // p_ShiftRotation as it arrives, so the object must not be null (its flags are
                // read here) and the flags describe the request, not the result, which only
                // replaces them further down.
                parameter_ResultSet_StrShiftRotationID = new TransactionParameter();
                parameter_ResultSet_StrShiftRotationID.Type = ParameterType.Output;
                // For the string fields a set flag gives the Null data type and a cleared flag
                // gives String.
                if (p_ShiftRotation.strShiftRotationID_NULL_)
                {
                    parameter_ResultSet_StrShiftRotationID.DataType = ParameterDataType.Null;
                }
                else
                {
                    parameter_ResultSet_StrShiftRotationID.DataType = ParameterDataType.String;
                }
                transactionData.Parameters.Add(parameter_ResultSet_StrShiftRotationID);

                // Second output, rotation name, read back from row 2; typed by the same flag rule
                // as the ID.
                parameter_ResultSet_StrShiftRotationName = new TransactionParameter();
                parameter_ResultSet_StrShiftRotationName.Type = ParameterType.Output;
                if (p_ShiftRotation.strShiftRotationName_NULL_)
                {
                    parameter_ResultSet_StrShiftRotationName.DataType = ParameterDataType.Null;
                }
                else
                {
                    parameter_ResultSet_StrShiftRotationName.DataType = ParameterDataType.String;
                }
                transactionData.Parameters.Add(parameter_ResultSet_StrShiftRotationName);

                // Third output, scheduling unit ID, read back from row 3.
                parameter_ResultSet_StrSchedulingUnitID = new TransactionParameter();
                parameter_ResultSet_StrSchedulingUnitID.Type = ParameterType.Output;
                if (p_ShiftRotation.strSchedulingUnitID_NULL_)
                {
                    parameter_ResultSet_StrSchedulingUnitID.DataType = ParameterDataType.Null;
                }
                else
                {
                    parameter_ResultSet_StrSchedulingUnitID.DataType = ParameterDataType.String;
                }
                transactionData.Parameters.Add(parameter_ResultSet_StrSchedulingUnitID);

                // The date outputs use a different pair: a set flag gives DbTimeStamp and a
                // cleared flag gives DbDate, so neither case sends the Null data type.
                parameter_ResultSet_DtRotationStartDateUTC = new TransactionParameter();
                parameter_ResultSet_DtRotationStartDateUTC.Type = ParameterType.Output;
                if (p_ShiftRotation.dtRotationStartDateUTC_NULL_)
                {
                    parameter_ResultSet_DtRotationStartDateUTC.DataType = ParameterDataType.DbTimeStamp;
                }
                else
                {
                    parameter_ResultSet_DtRotationStartDateUTC.DataType = ParameterDataType.DbDate;
                }
                transactionData.Parameters.Add(parameter_ResultSet_DtRotationStartDateUTC);

                // Fifth output, modify time, read back from row 5 with the same date typing as the
                // rotation start.
                parameter_ResultSet_DtModifyDateTimeUTC = new TransactionParameter();
                parameter_ResultSet_DtModifyDateTimeUTC.Type = ParameterType.Output;
                if (p_ShiftRotation.dtModifyDateTimeUTC_NULL_)
                {
                    parameter_ResultSet_DtModifyDateTimeUTC.DataType = ParameterDataType.DbTimeStamp;
                }
                else
                {
                    parameter_ResultSet_DtModifyDateTimeUTC.DataType = ParameterDataType.DbDate;
                }
                transactionData.Parameters.Add(parameter_ResultSet_DtModifyDateTimeUTC);

                // Sixth output, modifier user ID, read back from row 6.
                parameter_ResultSet_StrModifierUserID = new TransactionParameter();
                parameter_ResultSet_StrModifierUserID.Type = ParameterType.Output;
                if (p_ShiftRotation.strModifierUserID_NULL_)
                {
                    parameter_ResultSet_StrModifierUserID.DataType = ParameterDataType.Null;
                }
                else
                {
                    parameter_ResultSet_StrModifierUserID.DataType = ParameterDataType.String;
                }
                transactionData.Parameters.Add(parameter_ResultSet_StrModifierUserID);

                // The version output is typed Int when its flag is set and UInt64 when it is
                // cleared.
                parameter_ResultSet_NVersion = new TransactionParameter();
                parameter_ResultSet_NVersion.Type = ParameterType.Output;
                if (p_ShiftRotation.nVersion_NULL_)
                {
                    parameter_ResultSet_NVersion.DataType = ParameterDataType.Int;
                }
                else
                {
                    parameter_ResultSet_NVersion.DataType = ParameterDataType.UInt64;
                }
                transactionData.Parameters.Add(parameter_ResultSet_NVersion);

                // The success code has no null flag on any object, so it is typed UInt64 in every
                // call and read back from row 8.
                parameter_ResultSet_p_nSuccessCode = new TransactionParameter();
                parameter_ResultSet_p_nSuccessCode.Type = ParameterType.Output;
                parameter_ResultSet_p_nSuccessCode.DataType = ParameterDataType.UInt64;
                transactionData.Parameters.Add(parameter_ResultSet_p_nSuccessCode);

                // The full parameter list is written to the verbose trace before execution, which
                // lets the request be compared with the rows read back.
                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // Execute takes the data by ref, so it may replace the object; the ResultSet and
                // WarningMessage read below come from whatever transactionData refers to after the
                // call.
                if (TransactionClient.Execute(ref transactionData))
                {
                    TraceTopics.OptimizerClientTrans.note("Output parameters: ");

                    // Rows of table 0 are read by position: row n answers the parameter added nth,
                    // counting the input as row 0, so rows 1 to 8 feed the seven fields and the
                    // success code. Each row is touched only after Count > n holds. For example,
                    // with Count 5 rows 1 to 4 are copied, the check for row 5 fails and the
                    // method throws, with the first four fields already written into the caller's
                    // object and p_nSuccessCode unchanged.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
                    {
                        // Column 2 holds a code that is compared with a fixed value for each
                        // field, 7 for the string fields here; a match marks the field null and
                        // leaves its value as it was. The cell is turned to text first, so a
                        // non-numeric cell makes Convert.ToInt64 throw.
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)
                        {
                            p_ShiftRotation.strShiftRotationID_NULL_ = true;
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strShiftRotationID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
                        }
                        else
                        {
                            // The flag is cleared before column 3 is checked, so an empty value
                            // leaves the old ID in place while the object now reports it as not
                            // null.
                            p_ShiftRotation.strShiftRotationID_NULL_ = false;
                            if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
                            {
                                // Column 3 is the value itself, copied as its text form.
                                p_ShiftRotation.strShiftRotationID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strShiftRotationID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_ShiftRotation.strShiftRotationID);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.strShiftRotationID (transactionData.ResultSet.Tables[0].Rows[1][3])");
                            }
                        }
                    }
                    else
                    {
                        // Error branch for a short result: the scope is reset first, as on the
                        // other exits, then LastError gets the detailed text while the exception
                        // itself carries only DataFormatErrorString.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        // string.Concat formats the column count into the message; this detail is
                        // kept only in LastError and the trace, not in the thrown exception.
                        TransactionClient.LastError = string.Concat("Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is ", transactionData.ResultSet.Tables[1].Columns.Count, ".");
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Row 2 carries the rotation name, with the same null code 7 and the same
                    // empty-value handling as the ID.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 2)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 7)
                        {
                            p_ShiftRotation.strShiftRotationName_NULL_ = true;
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strShiftRotationName:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
                        }
                        else
                        {
                            // As with the ID, an empty value leaves the earlier name on the object
                            // even though the flag is now cleared.
                            p_ShiftRotation.strShiftRotationName_NULL_ = false;
                            if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
                            {
                                p_ShiftRotation.strShiftRotationName = transactionData.ResultSet.Tables[0].Rows[2][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strShiftRotationName: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_ShiftRotation.strShiftRotationName);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.strShiftRotationName (transactionData.ResultSet.Tables[0].Rows[2][3])");
                            }
                        }
                    }
                    else
                    {
                        // Reaching this branch means rows 0 and 1 existed, so the ID has already
                        // been written before the exception.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = string.Concat("Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is ", transactionData.ResultSet.Tables[1].Columns.Count, ".");
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Row 3 carries the scheduling unit ID, handled exactly like the two string
                    // fields before it.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 3)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 7)
                        {
                            p_ShiftRotation.strSchedulingUnitID_NULL_ = true;
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strSchedulingUnitID:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
                        }
                        else
                        {
                            p_ShiftRotation.strSchedulingUnitID_NULL_ = false;
                            if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
                            {
                                p_ShiftRotation.strSchedulingUnitID = transactionData.ResultSet.Tables[0].Rows[3][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strSchedulingUnitID: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_ShiftRotation.strSchedulingUnitID);
                            }
                            else
                            {
                                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_ShiftRotation.strSchedulingUnitID (transactionData.ResultSet.Tables[0].Rows[3][3])");
                            }
                        }
                    }
                    else
                    {
                        // By now the ID and name have already been copied into the caller's object
                        // before the exception is thrown.
                        TransactionClient.TransactionSettingsTransactionScope.Reset();
                        TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = string.Concat("Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is ", transactionData.ResultSet.Tables[1].Columns.Count, ".");
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // For the two date fields the null code compared is 11 rather than 7.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 4)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) == 11)
                        {
                            p_ShiftRotation.dtRotationStartDateUTC_NULL_ = true;
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.dtRotationStartDateUTC: transactionData.ResultSet.Tables[0].Rows[4][3] = NULL");
                        }
                        else
                        {
                            p_ShiftRotation.dtRotationStartDateUTC_NULL_ = false;
                            // An empty date value leaves the previous DateTime on the object, with
                            // the flag cleared.
                            if (transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0)
                            {
                                // DateTime.Parse with the invariant culture reads the text the
                                // same way on every machine locale; text it can't parse throws
                                // FormatException out of this method, and with no styles given a
                                // value without zone information comes back with Unspecified kind.
                                p_ShiftRotation.dtRotationStartDateUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[4][3].ToString(), CultureInfo.InvariantCulture);
                                TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.dtRotationStartDateUTC: transactionData.ResultSet.Tables[0].Rows[4][3] = {}", p_ShiftRotation.dtRotationStartDateUTC);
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
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = string.Concat("Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is ", transactionData.ResultSet.Tables[1].Columns.Count, ".");
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Row 5 carries the modify time, parsed the same way as the rotation start
                    // date with null code 11.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 5)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 11)
                        {
                            p_ShiftRotation.dtModifyDateTimeUTC_NULL_ = true;
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
                        }
                        else
                        {
                            p_ShiftRotation.dtModifyDateTimeUTC_NULL_ = false;
                            if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
                            {
                                // The same invariant-culture parse applies here, so the same
                                // FormatException rule holds for text that isn't a date.
                                p_ShiftRotation.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[5][3].ToString(), CultureInfo.InvariantCulture);
                                TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", p_ShiftRotation.dtModifyDateTimeUTC);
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
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = string.Concat("Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is ", transactionData.ResultSet.Tables[1].Columns.Count, ".");
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Row 6 carries the modifier user ID and returns to the string null code 7.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 6)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) == 7)
                        {
                            p_ShiftRotation.strModifierUserID_NULL_ = true;
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[6][3] = NULL");
                        }
                        else
                        {
                            p_ShiftRotation.strModifierUserID_NULL_ = false;
                            if (transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0)
                            {
                                p_ShiftRotation.strModifierUserID = transactionData.ResultSet.Tables[0].Rows[6][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[6][3] = {}", p_ShiftRotation.strModifierUserID);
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
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = string.Concat("Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is ", transactionData.ResultSet.Tables[1].Columns.Count, ".");
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // The version uses null code 1, different from both the strings and the dates.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 7)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) == 1)
                        {
                            p_ShiftRotation.nVersion_NULL_ = true;
                            TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.nVersion:  transactionData.ResultSet.Tables[0].Rows[7][3] = NULL");
                        }
                        else
                        {
                            p_ShiftRotation.nVersion_NULL_ = false;
                            if (transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0)
                            {
                                // Convert.ToInt64 is applied to the cell object itself, not its
                                // text; a text cell is parsed as a number, and text that isn't
                                // numeric or falls outside the long range throws.
                                p_ShiftRotation.nVersion = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][3]);
                                TraceTopics.OptimizerClientTrans.note("p_ShiftRotation.nVersion: transactionData.ResultSet.Tables[0].Rows[7][3] = {}", p_ShiftRotation.nVersion);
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
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = string.Concat("Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is ", transactionData.ResultSet.Tables[1].Columns.Count, ".");
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Row 8 is the success code. Unlike the fields above, it has no null flag, so
                    // a null code of 1 or an empty value leaves p_nSuccessCode exactly as the
                    // caller passed it in.
                    if (transactionData.ResultSet.Tables[0].Rows.Count > 8)
                    {
                        if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) == 1)
                        {
                        //Null Value
                            TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[8][3] = NULL");
                        }
                        else
                        {
                            if (transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0)
                            {
                                // The success code is written through the ref parameter only when
                                // a value came back, so callers that need to tell "not returned"
                                // apart should seed it before calling.
                                p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][3]);
                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[8][3] = {}", p_nSuccessCode);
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
                        TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
                        TransactionClient.LastError = string.Concat("Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is ", transactionData.ResultSet.Tables[1].Columns.Count, ".");
                        throw new IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                    }

                    // Normal completion: the scope is reset only after all eight rows have been
                    // copied, so the provider and read-only values set at the start apply to this
                    // one execution.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                }
                else
                {
                    // Execute returned false: the scope is reset, the exception is built with the
                    // generic TransactionExecutionErrorString, and the transaction's
                    // WarningMessage goes to the trace and LastError; p_ShiftRotation and
                    // p_nSuccessCode are left untouched on this path.
                    TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLib.IceLibException exp = new IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);
                    TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                    TransactionClient.LastError = transactionData.WarningMessage;
                    throw exp;
                }
            }
        }

        /// <summary>
        /// Starts the same transaction without waiting and returns the IAsyncResult from
        /// BeginExecute; callback and state are passed straight through, and no result rows are
        /// read here.
        /// </summary>
        public IAsyncResult BeginQueryShiftRotationByID(AsyncCallback callback, Object state, string p_strShiftRotationID)
        {
            // This object is local and is not passed on, so its only use is supplying the null
            // flags that pick the output data types below; those flags are whatever a new
            // CShiftRotation starts with, so callers can't affect the typing.
            CShiftRotation p_ShiftRotation = new CShiftRotation();
            using (TraceTopics.OptimizerClientTrans.scope())
            {
                //Create the transaction data and parameters

                TransactionData transactionData = new TransactionData();

                TransactionParameter parameter_p_strShiftRotationID;
                TransactionParameter parameter_ResultSet_StrShiftRotationID;
                TransactionParameter parameter_ResultSet_StrShiftRotationName;
                TransactionParameter parameter_ResultSet_StrSchedulingUnitID;
                TransactionParameter parameter_ResultSet_DtRotationStartDateUTC;
                TransactionParameter parameter_ResultSet_DtModifyDateTimeUTC;
                TransactionParameter parameter_ResultSet_StrModifierUserID;
                TransactionParameter parameter_ResultSet_NVersion;
                TransactionParameter parameter_ResultSet_p_nSuccessCode;

                // Same procedure and transaction names as the synchronous method, so both paths
                // run the same transaction.
                transactionData.ProcedureName = "QueryShiftRotationByID";
                transactionData.TransactionName = "spo_query_ShiftRotation_ID";

                // Set the TransactionScope properties to the values requested by this method if they have not already been set.
                if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                {
                    // Scope values filled in here follow the same default-comparison rules as the
                    // synchronous method, but nothing in this method resets them, so they stay on
                    // TransactionClient after it returns.
                    TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1"; // default value
                }
                if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                {
                    TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True"); // default value
                }

                parameter_p_strShiftRotationID = new TransactionParameter();
                parameter_p_strShiftRotationID.Type = ParameterType.Input;
                // A null ID is handled the same way as in the synchronous method: no Value is
                // assigned, but the parameter is still added.
                if (p_strShiftRotationID != null)
                {
                    parameter_p_strShiftRotationID.Value = p_strShiftRotationID.ToString();
                }
                parameter_p_strShiftRotationID.DataType = ParameterDataType.String;
                transactionData.Parameters.Add(parameter_p_strShiftRotationID);

                parameter_ResultSet_StrShiftRotationID = new TransactionParameter();
                parameter_ResultSet_StrShiftRotationID.Type = ParameterType.Output;
                // With a fresh object, every output's data type comes from its default flag rather
                // than from a caller's object.
                if (p_ShiftRotation.strShiftRotationID_NULL_)
                {
                    parameter_ResultSet_StrShiftRotationID.DataType = ParameterDataType.Null;
                }
                else
                {
                    parameter_ResultSet_StrShiftRotationID.DataType = ParameterDataType.String;
                }
                transactionData.Parameters.Add(parameter_ResultSet_StrShiftRotationID);

                parameter_ResultSet_StrShiftRotationName = new TransactionParameter();
                parameter_ResultSet_StrShiftRotationName.Type = ParameterType.Output;
                if (p_ShiftRotation.strShiftRotationName_NULL_)
                {
                    parameter_ResultSet_StrShiftRotationName.DataType = ParameterDataType.Null;
                }
                else
                {
                    parameter_ResultSet_StrShiftRotationName.DataType = ParameterDataType.String;
                }
                transactionData.Parameters.Add(parameter_ResultSet_StrShiftRotationName);

                parameter_ResultSet_StrSchedulingUnitID = new TransactionParameter();
                parameter_ResultSet_StrSchedulingUnitID.Type = ParameterType.Output;
                if (p_ShiftRotation.strSchedulingUnitID_NULL_)
                {
                    parameter_ResultSet_StrSchedulingUnitID.DataType = ParameterDataType.Null;
                }
                else
                {
                    parameter_ResultSet_StrSchedulingUnitID.DataType = ParameterDataType.String;
                }
                transactionData.Parameters.Add(parameter_ResultSet_StrSchedulingUnitID);

                parameter_ResultSet_DtRotationStartDateUTC = new TransactionParameter();
                parameter_ResultSet_DtRotationStartDateUTC.Type = ParameterType.Output;
                if (p_ShiftRotation.dtRotationStartDateUTC_NULL_)
                {
                    parameter_ResultSet_DtRotationStartDateUTC.DataType = ParameterDataType.DbTimeStamp;
                }
                else
                {
                    parameter_ResultSet_DtRotationStartDateUTC.DataType = ParameterDataType.DbDate;
                }
                transactionData.Parameters.Add(parameter_ResultSet_DtRotationStartDateUTC);

                parameter_ResultSet_DtModifyDateTimeUTC = new TransactionParameter();
                parameter_ResultSet_DtModifyDateTimeUTC.Type = ParameterType.Output;
                if (p_ShiftRotation.dtModifyDateTimeUTC_NULL_)
                {
                    parameter_ResultSet_DtModifyDateTimeUTC.DataType = ParameterDataType.DbTimeStamp;
                }
                else
                {
                    parameter_ResultSet_DtModifyDateTimeUTC.DataType = ParameterDataType.DbDate;
                }
                transactionData.Parameters.Add(parameter_ResultSet_DtModifyDateTimeUTC);

                parameter_ResultSet_StrModifierUserID = new TransactionParameter();
                parameter_ResultSet_StrModifierUserID.Type = ParameterType.Output;
                if (p_ShiftRotation.strModifierUserID_NULL_)
                {
                    parameter_ResultSet_StrModifierUserID.DataType = ParameterDataType.Null;
                }
                else
                {
                    parameter_ResultSet_StrModifierUserID.DataType = ParameterDataType.String;
                }
                transactionData.Parameters.Add(parameter_ResultSet_StrModifierUserID);

                parameter_ResultSet_NVersion = new TransactionParameter();
                parameter_ResultSet_NVersion.Type = ParameterType.Output;
                if (p_ShiftRotation.nVersion_NULL_)
                {
                    parameter_ResultSet_NVersion.DataType = ParameterDataType.Int;
                }
                else
                {
                    parameter_ResultSet_NVersion.DataType = ParameterDataType.UInt64;
                }
                transactionData.Parameters.Add(parameter_ResultSet_NVersion);

                // The success-code output is added last, as in the synchronous method, so the
                // parameter order and count match between the two paths.
                parameter_ResultSet_p_nSuccessCode = new TransactionParameter();
                parameter_ResultSet_p_nSuccessCode.Type = ParameterType.Output;
                parameter_ResultSet_p_nSuccessCode.DataType = ParameterDataType.UInt64;
                transactionData.Parameters.Add(parameter_ResultSet_p_nSuccessCode);

                TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                // transactionData is passed by value here, unlike the ref passed to Execute;
                // whatever BeginExecute returns is handed back unchanged, and no scope reset or
                // LastError assignment happens in this method.
                return TransactionClient.BeginExecute(transactionData, callback, state);
            }
        }

    }
}
