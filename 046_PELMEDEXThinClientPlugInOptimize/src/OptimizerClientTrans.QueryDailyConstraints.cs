/*
 * Runs one read-only query transaction for an agent ID and a shift definition ID. It turns the
 * returned rows into CDailyConstraints objects appended to the caller's array, and reports an
 * integer success code back through a ref parameter. QueryDailyConstraints builds a
 * TransactionData with two varchar inputs and one integer output. It fills in the provider and
 * read-only settings only where they still hold their defaults, then hands the data to
 * TransactionClient.Execute. On success it finds the data table at result index 1 or 2, copies 21
 * positional columns per row with type-specific parsing, and then reads the output value from
 * result table 0. Every explicit failure path resets the transaction settings scope, stores a
 * detailed message in TransactionClient.LastError and throws IceLibException.
 */
using System;
using System.Globalization;
using PELMEDEX.IceLib.Data.TransactionBuilder;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// Both ref parameters are updated, not replaced. The array only gains entries through Add,
		/// so anything already in it stays and new rows follow. p_nSuccessCode keeps its incoming
		/// value unless result table 0 supplies a non-empty value with its flag column not equal to
		/// 1. A null agent or shift ID is accepted and only leaves that input parameter's Value
		/// unassigned.
		/// </summary>
		public void QueryDailyConstraints(string p_strAgentID, 
			string p_strShiftDefinitionID, 
			ref CDailyConstraintsArray p_DailyConstraintsArray, ref long p_nSuccessCode)
		{
			// The trace scope encloses the whole body, so every note, warning and error below runs
			// inside it. The using block disposes it on every exit, including when one of the
			// IceLibExceptions below, or a parse exception, leaves the method.
			using (OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
			{
					// A new TransactionData is built on each call. Execute receives it by ref, and
					// afterwards its ResultSet tables and WarningMessage are what the rest of the
					// method reads.
					TransactionData transactionData = new TransactionData();
					transactionData.ProcedureName = "QueryDailyConstraints";
					// The verbose trace before Execute prints TransactionName; ProcedureName is
					// only set here and is not read again in this method.
					transactionData.TransactionName = "spo_query_DailyConstraints";
					// Provider is assigned only while the scope still holds the library default. A
					// caller that picked another provider before this call keeps its choice.
					// Comparing against TransactionSettingDefaults, rather than against null, is
					// how "not yet chosen" is detected.
					if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
					{
						// This provider string is applied only on the default path described
						// above; it is used exactly as written.
						TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
					}
					// ReadOnly follows the same rule. bool.Parse("True") yields true, so the query
					// runs read-only unless something had already moved the scope's ReadOnly value
					// off its default before this call.
					if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
					{
						TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
					}
					// This is the first parameter, the agent ID, sent as a varchar input.
					// Parameters are added with the two inputs first and the output last. The
					// output handling after the row loop reads row index 2 of result table 0, the
					// same position the third parameter took here.
					TransactionParameter param = new TransactionParameter();

					param.Type = ParameterType.Input;
					// Value is assigned only for a non-null ID. The parameter is still added when
					// the ID is null, with Value left as TransactionParameter initialises it, so
					// there are always three parameters. ToString on a string returns that same
					// string.
					if (p_strAgentID != null)
					param.Value = p_strAgentID.ToString();
					// The data type is set after the value; both are plain property assignments,
					// so their order does not matter before Add.
					param.DataType = ParameterDataType.Varchar;
					transactionData.Parameters.Add(param);

					// This is the second input, the shift definition ID, built exactly like the
					// agent parameter, including skipping Value for a null ID.
					TransactionParameter param1 = new TransactionParameter();

					param1.Type = ParameterType.Input;
					if (p_strShiftDefinitionID != null)
					param1.Value = p_strShiftDefinitionID.ToString();
					param1.DataType = ParameterDataType.Varchar;
					transactionData.Parameters.Add(param1);

					// This is the single output parameter, typed Integer, with no Value set before
					// Execute. p_nSuccessCode is later taken from result table 0 rather than from
					// this object.
					TransactionParameter param2 = new TransactionParameter();

					param2.Type = ParameterType.Output;
					param2.DataType = ParameterDataType.Integer;
					transactionData.Parameters.Add(param2);

					// The request is logged before Execute, so the trace shows it even when
					// execution fails. The two {} placeholders take TransactionName and then the
					// ToString dump of the whole TransactionData.
					OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
                    // Execute returns a bool. On false, control goes to the final else branch,
                    // which throws using the warning message and parses nothing, so the array and
                    // success code stay as the caller passed them.
                    if (TransactionClient.Execute(ref transactionData))
                    {
                        // This header note is written once per successful execution, before the
                        // data table is chosen.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets:", new object[0]);

                        // Result table 0 is never treated as data. The index moves to 1
                        // immediately, and table 0 is only revisited for the output value after
                        // the row loop.
                        int curResultSet = 0;
                        // (It's possible for transactionData.ResultSet.Tables[0].Rows[0][0]
                        // to be null.  The client lib will set transactionData.ResultSet.Tables[0]
                        // and leave empty rows.  Just check the rows for a value to tell if the last
                        // series of rows contained the row count.)
                        curResultSet++;
                        // Table 1 is skipped as a row-count table only when it has at least one
                        // row, exactly one column, and a first cell that parses as the number 2.
                        // The && order keeps Rows[0] and long.Parse from running until the first
                        // two tests pass. Example: a one-column table whose first cell reads "2"
                        // moves the index to 2. A three-column table, or one whose first cell
                        // reads "5", keeps index 1.
                        if ((transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1) &&
                            (transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1) &&
                            (long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), CultureInfo.InvariantCulture) == 2))
                        {
                            // The skipped index logged here is always 1, since it is logged before
                            // the increment.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping.", curResultSet);
                            // From here the data rows are expected in result table 2.
                            curResultSet++;
                        }

                        // This guards the index chosen above. Example: with Tables.Count equal to
                        // 2 and table 1 detected as a row count, the index becomes 2, which is not
                        // below 2, so the method throws rather than index a table that is not
                        // there.
                        if (curResultSet >= transactionData.ResultSet.Tables.Count)
                        {
                            // Reset runs before logging and throwing, so this exit, like the
                            // success path, calls Reset on the settings scope adjusted at the top
                            // of the method.
                            TransactionClient.TransactionSettingsTransactionScope.Reset();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.", new object[0]);
                            // The second value printed is Tables.Count minus 1, the highest valid
                            // table index, not the count. With 2 tables it prints 1.
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1);
                            // LastError receives the detailed text, while the exception carries
                            // only the generic DataFormatErrorString. A caller that needs the
                            // specific cause has to read LastError after catching.
                            TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count - 1) + ") contained in transactionData.ResultSet.Tables[].";
                            throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                        }


                        // Get the result set and copy it into the results object
                        for( int row=1; row<transactionData.ResultSet.Tables[curResultSet].Rows.Count; row++)
                        {
						     // The loop starts at row index 1, so row 0 of the data table is never
						     // copied. Example: a data table with 4 rows yields 3 objects, traced
						     // as indices 1, 2 and 3. With 0 or 1 rows the body never runs, no
						     // column is checked and nothing is added. Each row gets its own new
						     // object, which is appended only after all 21 columns, indices 0 to
						     // 20, have been read.
						     CDailyConstraints m_DailyConstraints = new CDailyConstraints();
                             // Every column test depends only on the table's column count, not on
                             // the row, so a table with fewer than 21 columns fails on the first
                             // row processed. Because that happens before the first Add, such a
                             // table adds nothing and throws. Columns are read purely by position,
                             // so their order in the result set defines the field mapping.
                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
                             {
                                    // String columns are copied with ToString and no empty check.
                                    // If the cell holds DBNull, its ToString gives an empty
                                    // string, so the ID becomes "" and never null.
                                    m_DailyConstraints.strDailyConstraintsID = transactionData.ResultSet.Tables[curResultSet].Rows[row][0].ToString();
              // The logged index is the table row number, which is one more than the number of
              // objects this call has already added.
              OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_strDailyConstraintsID = {}", row, m_DailyConstraints.strDailyConstraintsID);
                             }
                             else
                             {
                                // Reaching column 0's else branch means the table has no columns
                                // at all. It follows the same reset, log, LastError and throw
                                // sequence as every other column check.
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
                             {
                                    // This field comes from column 1 of the returned row, not from
                                    // p_strAgentID, so each object holds whatever agent value the
                                    // query returned for that row.
                                    m_DailyConstraints.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[row][1].ToString();
              OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_strAgentID = {}", row, m_DailyConstraints.strAgentID);
                             }
                             else
                             {
                                // Column count 1 lands here: the table has column 0 but not column
                                // 1, and the row's object is dropped without being added.
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
                             {
                                    // Column 2 feeds strShiftDefinitionID the same way as the two
                                    // ID columns before it, again with no empty-value check.
                                    m_DailyConstraints.strShiftDefinitionID = transactionData.ResultSet.Tables[curResultSet].Rows[row][2].ToString();
              OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_strShiftDefinitionID = {}", row, m_DailyConstraints.strShiftDefinitionID);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
                             {
                                 // An empty cell, which a database null also gives, takes the
                                 // warning branch. The field is left at whatever value the new
                                 // object started with, and the note after the if/else prints that
                                 // value either way.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][3].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][3].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseEarliestStartTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // Only the exact text "1" maps to true. "0", "True", " 1" or
                                    // any other non-empty text give false without a warning.
                                    m_DailyConstraints.bUseEarliestStartTime = ((transactionData.ResultSet.Tables[curResultSet].Rows[row][3].ToString() == "1") ? true : false);
                                 }
                                 // This trace runs on both branches, so it shows the default value
                                 // when the cell was empty, and the warning above is the only sign
                                 // the value was not read.
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseEarliestStartTime = {}", row, m_DailyConstraints.bUseEarliestStartTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
                             {
                                 // An empty cell leaves dtEarliestStartTimeUTC as the new object
                                 // holds it and logs a warning. Only non-empty text reaches
                                 // DateTime.Parse.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][4].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][4].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_dtEarliestStartTimeUTC was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // Parsing uses the invariant culture, so the accepted text
                                    // does not depend on the machine's regional settings.
                                    // DateTime.Parse does no UTC handling of its own: text without
                                    // offset information gives a value of unspecified kind, and
                                    // text with an offset is converted to local time. Unreadable
                                    // text throws FormatException, which is not caught in this
                                    // method.
                                    m_DailyConstraints.dtEarliestStartTimeUTC = System.DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][4].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 // The traced value is the field after the if/else, so an empty
                                 // cell shows the object's starting value here.
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_dtEarliestStartTimeUTC = {}", row, m_DailyConstraints.dtEarliestStartTimeUTC);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
                             {
                                 // Column 5 is handled like column 4. The code never compares
                                 // earliest and latest start times, so whatever ordering the query
                                 // returns is passed through unchanged.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][5].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][5].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_dtLatestStartTimeUTC was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // The same invariant-culture DateTime.Parse as for the
                                    // earliest start time, with the same rules on offsets and
                                    // unreadable text.
                                    m_DailyConstraints.dtLatestStartTimeUTC = System.DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][5].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_dtLatestStartTimeUTC = {}", row, m_DailyConstraints.dtLatestStartTimeUTC);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
                             {
                                 // Integer columns use the same empty check as the others, so an
                                 // empty or DBNull cell never reaches long.Parse.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][6].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][6].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nStartTimeIncrement was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // long.Parse with the invariant culture accepts an optional
                                    // sign and digits. For example "15" gives 15 and "-3" gives
                                    // -3, while "1.5" throws FormatException and a value beyond
                                    // the long range throws OverflowException. Neither exception
                                    // is caught here.
                                    m_DailyConstraints.nStartTimeIncrement = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][6].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 // The note prints the long as stored, with no unit conversion
                                 // applied.
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nStartTimeIncrement = {}", row, m_DailyConstraints.nStartTimeIncrement);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
                             {
                                 // Columns 7 and 8 form a flag and value pair, as do 9 and 10, 11
                                 // and 12, 13 and 14, and 15 and 16. Each column is read on its
                                 // own, so a false flag does not stop its value being parsed, and
                                 // an empty value does not clear its flag.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][7].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][7].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseLatestStopTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // This follows the same "1" equals true rule as column 3. For
                                    // example a cell of "1" sets bUseLatestStopTime to true and
                                    // "0" sets it to false.
                                    m_DailyConstraints.bUseLatestStopTime = ((transactionData.ResultSet.Tables[curResultSet].Rows[row][7].ToString() == "1") ? true : false);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseLatestStopTime = {}", row, m_DailyConstraints.bUseLatestStopTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
                             {
                                 // Column 8 is the value paired with the column 7 flag; it is
                                 // parsed whether that flag came out true or false.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][8].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][8].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_dtLatestStopTimeUTC was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // DateTime parsing here matches the earlier time columns:
                                    // invariant culture, no UTC marking applied by this code, and
                                    // exceptions from bad text propagate out of the method.
                                    m_DailyConstraints.dtLatestStopTimeUTC = System.DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][8].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_dtLatestStopTimeUTC = {}", row, m_DailyConstraints.dtLatestStopTimeUTC);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
                             {
                                 // The minimum paid time flag in column 9 uses the same empty
                                 // check and exact "1" comparison as the other flag columns.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][9].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][9].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseMinimumPaidTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // A non-empty cell of "0" and a cell of "yes" both store false
                                    // here; only "1" gives true.
                                    m_DailyConstraints.bUseMinimumPaidTime = ((transactionData.ResultSet.Tables[curResultSet].Rows[row][9].ToString() == "1") ? true : false);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseMinimumPaidTime = {}", row, m_DailyConstraints.bUseMinimumPaidTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
                             {
                                 // Column 10 is the value partner of the column 9 flag and is read
                                 // regardless of that flag.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][10].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][10].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nMinimumPaidTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // This is another invariant-culture long.Parse. For example a
                                    // cell reading "480" stores 480, and no range or sign check is
                                    // applied afterwards.
                                    m_DailyConstraints.nMinimumPaidTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][10].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nMinimumPaidTime = {}", row, m_DailyConstraints.nMinimumPaidTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
                             {
                                 // Column 11 opens the maximum paid time pair and is checked for
                                 // emptiness before the "1" comparison.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][11].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][11].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseMaximumPaidTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // The stored boolean comes only from this column's text; no
                                    // relationship to the minimum paid time columns is enforced
                                    // here.
                                    m_DailyConstraints.bUseMaximumPaidTime = ((transactionData.ResultSet.Tables[curResultSet].Rows[row][11].ToString() == "1") ? true : false);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseMaximumPaidTime = {}", row, m_DailyConstraints.bUseMaximumPaidTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
                             {
                                 // Column 12 is read independently of the column 11 flag; an empty
                                 // cell leaves the field at its starting value.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][12].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][12].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nMaximumPaidTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // No check compares this value with the minimum paid time from
                                    // column 10, so a maximum below the minimum is stored as
                                    // returned.
                                    m_DailyConstraints.nMaximumPaidTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][12].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nMaximumPaidTime = {}", row, m_DailyConstraints.nMaximumPaidTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
                             {
                                 // The minimum contiguous time flag in column 13 follows the same
                                 // empty-warning and "1"-equals-true rules.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][13].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][13].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseMinimumContiguousTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // Only column 13's own text decides this flag.
                                    m_DailyConstraints.bUseMinimumContiguousTime = ((transactionData.ResultSet.Tables[curResultSet].Rows[row][13].ToString() == "1") ? true : false);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseMinimumContiguousTime = {}", row, m_DailyConstraints.bUseMinimumContiguousTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
                             {
                                 // Column 14 holds the value for the column 13 flag and is parsed
                                 // whether or not that flag is set.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][14].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][14].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nMinimumContiguousTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // A non-numeric or overflowing cell here throws from
                                    // long.Parse before this row's object is added, so the array
                                    // keeps only the rows completed earlier.
                                    m_DailyConstraints.nMinimumContiguousTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][14].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nMinimumContiguousTime = {}", row, m_DailyConstraints.nMinimumContiguousTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 15)
                             {
                                 // Column 15 opens the last flag and value pair.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][15].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][15].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_bUseMaximumContiguousTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // This flag is true only for the exact text "1"; any other
                                    // non-empty text stores false.
                                    m_DailyConstraints.bUseMaximumContiguousTime = ((transactionData.ResultSet.Tables[curResultSet].Rows[row][15].ToString() == "1") ? true : false);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_bUseMaximumContiguousTime = {}", row, m_DailyConstraints.bUseMaximumContiguousTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 16)
                             {
                                 // Column 16, the value for the column 15 flag, follows the same
                                 // empty-cell and parsing rules as the other integer columns.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][16].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][16].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nMaximumContiguousTime was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // This value is stored as parsed, and no comparison with the
                                    // minimum contiguous time in column 14 is made.
                                    m_DailyConstraints.nMaximumContiguousTime = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][16].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nMaximumContiguousTime = {}", row, m_DailyConstraints.nMaximumContiguousTime);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 17)
                             {
                                 // Column 17 is a standalone integer with no paired flag column.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][17].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][17].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nActiveDays was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // The number is stored exactly as long.Parse reads it. For
                                    // example a cell of "31" stores 31, with no interpretation or
                                    // validation of its contents here.
                                    m_DailyConstraints.nActiveDays = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][17].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nActiveDays = {}", row, m_DailyConstraints.nActiveDays);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 18)
                             {
                                 // Column 18 is the last time value in the row and uses the same
                                 // empty check as the other time columns.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][18].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][18].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // This is parsed like the other time columns, with the
                                    // invariant culture and no explicit UTC handling.
                                    m_DailyConstraints.dtModifyDateTimeUTC = System.DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][18].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_dtModifyDateTimeUTC = {}", row, m_DailyConstraints.dtModifyDateTimeUTC);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 19)
                             {
                                    // Like the ID columns, this copies the cell text directly, so
                                    // an empty or DBNull cell becomes an empty string rather than
                                    // being reported with a warning.
                                    m_DailyConstraints.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[row][19].ToString();
              OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_strModifierUserID = {}", row, m_DailyConstraints.strModifierUserID);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (19) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (19) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

                             if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 20)
                             {
                                 // Column 20 is the highest index read, so a table needs at least
                                 // 21 columns for any row to be added. Extra columns beyond index
                                 // 20 are ignored.
                                 if ((transactionData.ResultSet.Tables[curResultSet].Rows[row][20].ToString() == null) || (transactionData.ResultSet.Tables[curResultSet].Rows[row][20].ToString() == ""))
                                 {
                                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_DailyConstraintsArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", row);
                                 }
                                 else
                                 {
                                    // This is the final integer parse. For example "2" stores 2,
                                    // and the value is not compared with anything else in this
                                    // method.
                                    m_DailyConstraints.nVersion = long.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[row][20].ToString(), CultureInfo.InvariantCulture);
                                 }
                                 OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_DailyConstraintsArray[{}].m_nVersion = {}", row, m_DailyConstraints.nVersion);
                             }
                             else
                             {
                                TransactionClient.TransactionSettingsTransactionScope.Reset();
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (20) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count);
                                TransactionClient.LastError = "Column index (20) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
                                throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
                             }

						     // The object is appended only after all 21 columns succeed. A throw
						     // part-way through a later row leaves earlier rows in the caller's
						     // array, while the half-filled object is discarded.
						     p_DailyConstraintsArray.Add(m_DailyConstraints);
						}
                        //Get output parameter
					    if( transactionData.ResultSet.Tables[0].Rows.Count>2)
					    {
                            // The output value is read from row index 2 of result table 0. Column
                            // 2 is converted from its text, and a value of 1 leaves p_nSuccessCode
                            // unchanged, with only a note logged. Example: columns 2 and 3 reading
                            // "0" and "7" set the code to 7, while "1" and "7" leave it unchanged.
                            if(System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString())==1) //ToInt64(...) handles 32/64 bit problems
                            {
                                // On this branch column 3 is not read at all; the note is the only
                                // effect.
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL", new object[0]);
                            }
					        else if( transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length>0 )
							{
								// This line is reached only when column 2 is not 1 and column 3's
								// text is non-empty. The cell object itself is converted, not its
								// text.
								p_nSuccessCode = System.Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][3]); //ToInt64(...) handles 32/64 bit problems
                                // The trace shows the value just assigned, so it matches what the
                                // caller receives.
                                OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_nSuccessCode);
					        }
					        else
					    	{
					    		// An empty column 3 keeps whatever p_nSuccessCode the caller
					    		// passed in, and the method still completes normally.
					    		OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[2][3])", new object[0]);
					        }						
					    }
					    else
					    {
						    // When table 0 has fewer than 3 rows there is no output row. This is
						    // treated as a format error even though the data rows have already
						    // been appended, so the caller's array has changed by the time this
						    // throws.
						    TransactionClient.TransactionSettingsTransactionScope.Reset();
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new object[0]);
                            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						    // Like the other format errors, the detailed text goes only to
						    // LastError, and the exception message stays generic.
						    TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						    throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
					    }
					    // On the success exit the settings scope is reset after the output value
					    // is read, matching the Reset performed on each explicit error path.
					    TransactionClient.TransactionSettingsTransactionScope.Reset();
					}
					else
					{
						// Execute returned false. Reset happens first, then an exception is built
						// with the generic execution error string.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						PELMEDEX.IceLib.IceLibException iceLibException = new PELMEDEX.IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);
                        // The warning message from the transaction data goes both to the error
                        // trace and to LastError, so it is the only place the execution failure's
                        // cause appears.
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
						TransactionClient.LastError = transactionData.WarningMessage;
						// Nothing has been added to the array or written to the success code on
						// this path, because parsing only happens after a successful Execute.
						throw iceLibException;
					}
			}
		}
	}
}
