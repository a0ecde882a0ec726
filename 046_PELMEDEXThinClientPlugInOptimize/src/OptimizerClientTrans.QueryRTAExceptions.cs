/*
 * Runs the read-only stored-procedure transaction "spo_query_RTAExceptions" through the shared
 * TransactionClient and turns its result tables into CRTAException objects appended to the
 * caller's array. QueryRTAExceptions first fills in the provider and read-only flag on the shared
 * transaction scope if they still hold their defaults. It then builds twelve positional
 * parameters, eleven filters in and one integer out, and executes. On success it skips an optional
 * row-count table, maps columns 0 to 21 of each data row onto CRTAException fields, and reads the
 * output parameter from table 0 into p_nSuccessCode. Too few columns or rows, or a false Execute,
 * set TransactionClient.LastError, call Reset and throw IceLibException.
 */
using System;
using System.Globalization;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// Both ref parameters act as outputs. p_RTAExceptionArray must already reference an array,
		/// because rows are added to it with Add and it is never reassigned. p_nSuccessCode is
		/// written only when the output value is present, so otherwise the caller's prior value
		/// survives. String filters may be null, which leaves that parameter without a value; the
		/// long and DateTime filters always send a value.
		/// </summary>
		public void QueryRTAExceptions(
			/* in */  string p_strSchedulingUnitName,
			/* in */  string p_strShiftDefinitionName,
			/* in */  string p_strWorkgroupName,
			/* in */  string p_strUserName,
			/* in */  long p_nExceptionType,
			/* in */  DateTime p_dtStartDateTimeUTC,
			/* in */  DateTime p_dtEndDateTimeUTC,
			/* in */  string p_strBeforeActualActivityID,
			/* in */  string p_strAfterActualActivityID,
			/* in */  long p_nExcused,
			/* in */  long p_nReviewed,
			/* out */ ref	CRTAExceptionArray p_RTAExceptionArray,
			/* out */ ref	long p_nSuccessCode)
		{
			// All tracing below runs inside this topic scope, which is disposed when the method
			// returns or throws, including on the IceLibException paths.
			using ( TraceTopics.OptimizerClientTrans.scope() )
			{
				// Instantiate transaction data
				TransactionData transactionData = new TransactionData();

				// Procedure name used for logging purposes only
				transactionData.ProcedureName = "QueryRTAExceptions";
		
				// Set transaction name
				transactionData.TransactionName = "spo_query_RTAExceptions";

                               // TransactionSettingsTransactionScope is state shared through
                               // TransactionClient, so a provider chosen earlier by a script is
                               // kept. This method picks its own provider only when the value
                               // still equals the library default. The Reset calls further down
                               // pair with this assignment and the read-only one below.
                               if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
                               {
                                       // Set to the correct provider since a provider was not set from script                    
                                       TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
                               }
                               // Same pattern for the read-only flag: Boolean.Parse("True") yields
                               // true, so the query runs read-only unless the flag already differs
                               // from its default value.
                               if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
                               {
                                       // Set to the correct state since a value was not set from script
                                       TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
                               }
		
				// Set transaction parameters
				// Note: all stored procedure parameters must be present in the same order as they appear in the parameter list even if they are not specified in the script (NULL values).
				// Parameter 1: Scheduling Unit Name
				TransactionParameter transaction_parameter1 = new TransactionParameter();
				// Parameters are matched by position, not by name, so the order of the Add calls
				// below is the contract with the stored procedure. Inserting or dropping one
				// shifts every later parameter, and it also moves the output row read from table 0
				// at the end of the method.
				transaction_parameter1.Type = ParameterType.Input;
				// A null name leaves Value unassigned instead of calling ToString on null. That is
				// how an omitted filter is passed as a NULL placeholder while still occupying slot
				// 1.
				if (p_strSchedulingUnitName != null)
				{
					transaction_parameter1.Value = p_strSchedulingUnitName.ToString();
				}
				// DataType is set whether or not Value was, so an unset string parameter is still
				// typed as String when it reaches the provider.
				transaction_parameter1.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(transaction_parameter1);
		
				// Parameter 2: Shift Definition Name
				TransactionParameter transaction_parameter2 = new TransactionParameter();
				transaction_parameter2.Type = ParameterType.Input;
				// Every string filter follows the same rule: null skips the Value assignment, but
				// the parameter is still added so later positions stay aligned.
				if (p_strShiftDefinitionName != null)
				{
					transaction_parameter2.Value = p_strShiftDefinitionName.ToString();
				}
				transaction_parameter2.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(transaction_parameter2);
		
				// Parameter 3: Workgroup Name
				TransactionParameter transaction_parameter3 = new TransactionParameter();
				transaction_parameter3.Type = ParameterType.Input;
				if (p_strWorkgroupName != null)
				{
					transaction_parameter3.Value = p_strWorkgroupName.ToString();
				}
				transaction_parameter3.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(transaction_parameter3);
		
				// Parameter 4: Username
				TransactionParameter transaction_parameter4 = new TransactionParameter();
				transaction_parameter4.Type = ParameterType.Input;
				if (p_strUserName != null)
				{
					transaction_parameter4.Value = p_strUserName.ToString();
				}
				transaction_parameter4.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(transaction_parameter4);
		
				// Parameter 5: Exception Type
				TransactionParameter transaction_parameter5 = new TransactionParameter();
				transaction_parameter5.Type = ParameterType.Input;
				// Numeric filters have no null case. The long is always sent as its decimal text,
				// for example 3 becomes "3", so this method cannot send NULL in this slot.
				transaction_parameter5.Value = p_nExceptionType.ToString();
				transaction_parameter5.DataType = ParameterDataType.Integer;
				transactionData.Parameters.Add(transaction_parameter5);
		
				// Parameter 6: Start Date Time
				TransactionParameter transaction_parameter6 = new TransactionParameter();
				transaction_parameter6.Type = ParameterType.Input;
				// The DateTime is written as-is with a four-digit year, 24-hour hours and
				// milliseconds. Invariant formatting keeps the separators independent of the
				// machine's culture. No time-zone conversion happens here, so the value must
				// already be UTC when passed in. Ticks finer than a millisecond are dropped by the
				// .fff specifier.
				transaction_parameter6.Value = p_dtStartDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
				transaction_parameter6.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(transaction_parameter6);
		
				// Parameter 7: End Date Time
				TransactionParameter transaction_parameter7 = new TransactionParameter();
				transaction_parameter7.Type = ParameterType.Input;
				// The end bound uses the identical format. Nothing here checks that it is later
				// than the start, so an inverted range goes to the procedure unchanged.
				transaction_parameter7.Value = p_dtEndDateTimeUTC.ToString("yyyy-MM-dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
				transaction_parameter7.DataType = ParameterDataType.DateTime;
				transactionData.Parameters.Add(transaction_parameter7);
		
				// Parameter 8: Before Actual Activity ID
				TransactionParameter transaction_parameter8 = new TransactionParameter();
				transaction_parameter8.Type = ParameterType.Input;
				if (p_strBeforeActualActivityID != null)
				{
					transaction_parameter8.Value = p_strBeforeActualActivityID.ToString();
				}
				transaction_parameter8.DataType = ParameterDataType.String;
				// Activity IDs are sent as strings with no conversion or validation. As with the
				// name filters, null leaves this slot without a value but still present.
				transactionData.Parameters.Add(transaction_parameter8);
		
				// Parameter 9: After Actual Activity ID
				TransactionParameter transaction_parameter9 = new TransactionParameter();
				transaction_parameter9.Type = ParameterType.Input;
				if (p_strAfterActualActivityID != null)
				{
					transaction_parameter9.Value = p_strAfterActualActivityID.ToString();
				}
				transaction_parameter9.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(transaction_parameter9);
		
				// Parameter 10: Excused Value
				TransactionParameter transaction_parameter10 = new TransactionParameter();
				transaction_parameter10.Type = ParameterType.Input;
				// The excused and reviewed filters are passed like the exception type: always
				// present, as the decimal text of the long.
				transaction_parameter10.Value = p_nExcused.ToString();
				transaction_parameter10.DataType = ParameterDataType.Integer;
				transactionData.Parameters.Add(transaction_parameter10);
		
				// Parameter 11: Reviewed Value
				TransactionParameter transaction_parameter11 = new TransactionParameter();
				transaction_parameter11.Type = ParameterType.Input;
				transaction_parameter11.Value = p_nReviewed.ToString();
				transaction_parameter11.DataType = ParameterDataType.Integer;
				transactionData.Parameters.Add(transaction_parameter11);
		
				// Parameter 12: Exit Message
				TransactionParameter transaction_parameter12 = new TransactionParameter();
				// The only output parameter gets no Value. After execution, the code reads its
				// result from row index 11 of table 0, the twelfth row, matching this twelfth
				// position.
				transaction_parameter12.Type = ParameterType.Output;
				transaction_parameter12.DataType = ParameterDataType.Integer;
				transactionData.Parameters.Add(transaction_parameter12);
		
				// Execute transaction & check for result
                TraceTopics.OptimizerClientTrans.verbose(
                       "Executing Transaction {} "
                           + "with transaction data: \r\n{}",
                       transactionData.TransactionName,
                       transactionData.ToString());

				// Execute takes the TransactionData by ref, and its ResultSet is read afterwards.
				// A false return skips all parsing and goes to the else branch, which throws with
				// the transaction's warning message.
				if (TransactionClient.Execute(ref transactionData))
				{
					// Transaction execution return true
					// Proceed with obtaining results
					TraceTopics.OptimizerClientTrans.note( "Result Sets:" );

                        // Table 0 is not treated as data. The index is bumped to 1 straight away,
                        // and table 0 is consulted only at the end for the output parameter.
                        int curResultSet = 0;

                        // Verify that the current result set is NOT the number of affected rows returned by an insert, update, or delete
                        curResultSet++;
                        // Table 1 is skipped when it has at least one row, exactly one column, and
                        // a first cell that parses as the number 2. For example, a single-column
                        // table whose first cell is "2" moves the index to 2. A two-column table,
                        // or a first cell of "5", keeps index 1 as the data table. Because &&
                        // short-circuits, long.Parse runs only when the first two tests pass, and
                        // it throws FormatException if that cell is not an integer.
                        if (transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1
                            && transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1
                            && long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2)
                        {
                            // A single number, 2, was returned in the first column of the row count result set.
                            // This indicates the number of rows affected by an insert, update, or delete.
                            // Move on to next result set

                            TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.",curResultSet);

                            // Go to next result set
                            curResultSet++;
                        }

                        // Verify that the result set index was incremented *correctly*
                        // transactionData.ResultSet.Tables[] is *zero* based.
                        // (transactionData.ResultSet.Tables.Count - 1) is the last array item, index-wise.
                        if (curResultSet >= transactionData.ResultSet.Tables.Count)
                        {
                            // Example: with three tables and a row-count table at index 1, the
                            // index becomes 2 and is valid. With only two tables it becomes 2,
                            // equal to Count, and this branch is taken. Reset is called here
                            // because this exit never reaches the Reset at the end of the success
                            // path.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();

                            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.");
                            // The logged upper bound is Count - 1, the last valid zero-based
                            // index, not the table count itself.
                            TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].",curResultSet,(transactionData.ResultSet.Tables.Count - 1));

                            // LastError carries the detailed text, while the exception carries
                            // only the generic DataFormatErrorString. A caller that wants the
                            // specifics must read LastError after catching.
                            TransactionClient.LastError = "The current result set index ("
                                + curResultSet
                                + ") is out of range for the number of result sets ("
                                + (transactionData.ResultSet.Tables.Count - 1)
                                + ") contained in transactionData.ResultSet.Tables[].";

                            // Nothing has been added to p_RTAExceptionArray at this point because
                            // the row loop has not started, so the caller's array is unchanged.
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }

						// Rows start at index 1, so row 0 of the data table never becomes a
						// CRTAException. With a Rows.Count of 1 or 0 the loop body does not run
						// and nothing is added. Example: a data table of 4 rows yields entries
						// built from rows 1, 2 and 3.
						for (int curRow = 1; curRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curRow++)
						{
                            // A fresh object is created for each row. Fields whose cells are empty
                            // keep whatever the new CRTAException already held, because the parse
                            // branches below simply skip the assignment.
                            CRTAException curRTAException = new CRTAException();
							// The column checks run in ascending order against a column count that
							// does not change inside the loop, so the first failing check is
							// always the one whose index equals Columns.Count. Example: a
							// 15-column table passes indices 0 to 14 and throws at index 15 on the
							// first row read. A table with 22 or more columns passes every check,
							// and columns beyond index 21 are ignored.
							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
							{
                                // Text columns are copied with ToString and no empty check, so an
                                // empty cell produces an empty string field rather than the
                                // warning that the date and number columns log.
                                curRTAException.strRTAExceptionID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][0].ToString();
                                // The trace index is curRow, the table row. For an array that was
                                // empty on entry, this is one more than the entry's position,
                                // because row 0 is skipped.
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strRTAExceptionID = {}",curRow,curRTAException.strRTAExceptionID);
							}
							else
							{
								// Because the column count is the same for every row, a missing
								// column fails on row 1 before anything is added. The caller's
								// array is therefore left as it was on entry.
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							// Columns 1 to 8 follow the same copy-or-throw pattern as column 0,
							// and each adds one more required column.
							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
							{
                                // Column 1 becomes strScheduleID and, like the other text fields,
                                // is taken verbatim without trimming.
                                curRTAException.strScheduleID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][1].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strScheduleID = {}",curRow,curRTAException.strScheduleID);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
							{
                                curRTAException.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strAgentID = {}",curRow,curRTAException.strAgentID);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
							{
                                // No client-side filtering happens. Every returned row is kept,
                                // whatever its scheduling unit or shift, and these values are not
                                // compared with the filters sent in.
                                curRTAException.strSchedulingUnit = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strSchedulingUnit = {}",curRow,curRTAException.strSchedulingUnit);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
							{
                                curRTAException.strShift = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strShift = {}",curRow,curRTAException.strShift);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							// Column 5 goes to strStatusKey as text. The checks are strictly
							// sequential, so reordering these blocks would change which index is
							// reported when columns are missing.
							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
							{
                                curRTAException.strStatusKey = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strStatusKey = {}",curRow,curRTAException.strStatusKey);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
							{
                                // The scheduled, before and after activity IDs come from columns
                                // 6, 7 and 8 as text, in that order. The before and after values
                                // mirror parameters 8 and 9 but are not compared with them.
                                curRTAException.strScheduledActivityID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strScheduledActivityID = {}",curRow,curRTAException.strScheduledActivityID);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
							{
                                curRTAException.strBeforeActualActivityID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][7].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strBeforeActualActivityID = {}",curRow,curRTAException.strBeforeActualActivityID);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
							{
                                curRTAException.strAfterActualActivityID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strAfterActualActivityID = {}",curRow,curRTAException.strAfterActualActivityID);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
							{
								// Date and number columns differ from the text columns: an empty
								// cell is tolerated with a warning and leaves the field untouched,
								// and no parse is attempted.
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_dtStartDateTimeUTC was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    // DateTime.Parse with the invariant culture reads the cell's
                                    // text form. Text it cannot read raises FormatException, which
                                    // is not caught here and propagates out of this method.
                                    curRTAException.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString(), CultureInfo.InvariantCulture);
								}
                                // This note runs whether or not the cell was empty. For an empty
                                // cell it logs the field's untouched value right after the
                                // warning.
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_dtStartDateTimeUTC = {}",curRow,curRTAException.dtStartDateTimeUTC);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][10].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][10].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_dtStartDateTime was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    // Column 10 is parsed independently of column 9. No conversion
                                    // links the two values, so each keeps whatever time basis the
                                    // procedure returned.
                                    curRTAException.dtStartDateTime = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][10].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_dtStartDateTime = {}",curRow,curRTAException.dtStartDateTime);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nSecsOutOfAdherence was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    // Numeric columns use long.Parse with the invariant culture,
                                    // so the text must be a plain integer such as "125",
                                    // optionally signed. A decimal form like "125.0" throws
                                    // FormatException, and a value beyond the long range throws
                                    // OverflowException.
                                    curRTAException.nSecsOutOfAdherence = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nSecsOutOfAdherence = {}",curRow,curRTAException.nSecsOutOfAdherence);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nExceptionType was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    // The exception type is read back per row from column 12; it
                                    // is not compared with the p_nExceptionType filter sent in.
                                    curRTAException.nExceptionType = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nExceptionType = {}",curRow,curRTAException.nExceptionType);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][13].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][13].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nExcused was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    curRTAException.nExcused = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][13].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nExcused = {}",curRow,curRTAException.nExcused);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nExcusedLength was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    curRTAException.nExcusedLength = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nExcusedLength = {}",curRow,curRTAException.nExcusedLength);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 15)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][15].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][15].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nReason was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    // nReason holds the number from column 15, and column 16, read
                                    // next as text, fills strReasonDescription. They are taken
                                    // independently, so an empty reason number still allows a
                                    // description.
                                    curRTAException.nReason = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][15].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nReason = {}",curRow,curRTAException.nReason);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 16)
							{
                                curRTAException.strReasonDescription = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][16].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strReasonDescription = {}",curRow,curRTAException.strReasonDescription);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 17)
							{
                                curRTAException.strReviewerID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][17].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strReviewerID = {}",curRow,curRTAException.strReviewerID);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 18)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][18].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][18].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_dtReviewDateTimeUTC was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    // The review and modify times are handled like the start
                                    // times: an empty cell leaves the field unchanged and only
                                    // logs a warning.
                                    curRTAException.dtReviewDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][18].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_dtReviewDateTimeUTC = {}",curRow,curRTAException.dtReviewDateTimeUTC);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 19)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][19].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][19].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    curRTAException.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][19].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_dtModifyDateTimeUTC = {}",curRow,curRTAException.dtModifyDateTimeUTC);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (19) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (19) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 20)
							{
                                curRTAException.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][20].ToString();
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_strModifierUserID = {}",curRow,curRTAException.strModifierUserID);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (20) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (20) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							// Column 21 is the last one read, so the data table must have at least
							// 22 columns for any row to be added.
							if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 21)
							{
								if ( transactionData.ResultSet.Tables[curResultSet].Rows[curRow][21].ToString() == null || transactionData.ResultSet.Tables[curResultSet].Rows[curRow][21].ToString() == "" )
								{
									TraceTopics.OptimizerClientTrans.warning("p_RTAExceptionArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.",curRow);
								}
								else
								{
                                    curRTAException.nVersion = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][21].ToString(), CultureInfo.InvariantCulture);
								}
                                TraceTopics.OptimizerClientTrans.note("p_RTAExceptionArray[{}].m_nVersion = {}",curRow,curRTAException.nVersion);
							}
							else
							{
								TransactionClient.TransactionSettingsTransactionScope.Reset();

								TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
								TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (21) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[curResultSet].Columns.Count);

								TransactionClient.LastError = "Column index (21) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
									+ transactionData.ResultSet.Tables[1].Columns.Count
									+ ".";

								throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
							}

							// The object is appended only after all 22 columns have been handled.
							// The method never clears p_RTAExceptionArray, so repeated calls with
							// the same array accumulate entries.
							p_RTAExceptionArray.Add(curRTAException);
						}

						// Table 0 needs at least 12 rows so that index 11, the twelfth parameter,
						// exists. If column 2 equals 1, the output is treated as NULL and
						// p_nSuccessCode is left alone. Otherwise a non-empty column 3 is
						// converted, and an empty one is only logged. Convert.ToInt64 on column
						// 2's text uses the current culture and throws if that text is not an
						// integer.
						if (transactionData.ResultSet.Tables[0].Rows.Count > 11)
						{
							// Check for null exit message
							if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][2].ToString()) == 1)
							{
								// No assignment happens here, so p_nSuccessCode keeps the value
								// the caller passed in.
								TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[11][3] = NULL");
							}
							else if (transactionData.ResultSet.Tables[0].Rows[11][3].ToString().Length > 0)
							{
								// Convert.ToInt64 receives the cell object itself rather than its
								// text, so a numeric cell converts directly and a string cell is
								// parsed. The result replaces the caller's value.
								p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][3]);

                                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[11][3] = {}",p_nSuccessCode);
							}
							else
							{
								// Column 3 was empty but column 2 was not 1. The success code is
								// again left untouched, and the method still completes normally.
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[11][3])");
							}
						}
						else
						{
							// This branch is reached when table 0 has 11 rows or fewer. Entries
							// already appended to p_RTAExceptionArray by the loop above stay there
							// even though the method throws.
							TransactionClient.TransactionSettingsTransactionScope.Reset();

							TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
							TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);

							TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "
								+ transactionData.ResultSet.Tables[1].Columns.Count
								+ ".";

							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}

						// Reset the settings on the transaction client
						TransactionClient.TransactionSettingsTransactionScope.Reset();
				}
				else
				{
					// Transaction execution return false
					// Throw an exception containing the error
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					// The exception carries only the generic TransactionExecutionErrorString. The
					// procedure's own text is in transactionData.WarningMessage, which is copied
					// to LastError below.
					System.Exception icelibException = new PELMEDEX.IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);

					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}",transactionData.WarningMessage);

                    TransactionClient.LastError = transactionData.WarningMessage;

					// Nothing was added to p_RTAExceptionArray and p_nSuccessCode is untouched on
					// this path, because parsing happens only after Execute returns true.
					throw icelibException;
				}
			}
		}
	}
}
