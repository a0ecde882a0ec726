/*
 * Queries schedule preference records for one agent ID through a named stored-procedure
 * transaction, in a blocking form that parses the results and an asynchronous form that only
 * starts the call. Both methods build the same TransactionData, with one ASCII string input and
 * one Int64 output parameter, after setting Provider and ReadOnly on the shared TransactionClient
 * settings scope if those still hold their defaults. The blocking method then finds the data
 * table, maps each row after the first into a CSchedulePreferenceInfo by fixed column positions 0
 * to 14, and reads the output value from table 0. Format and execution failures reset the scope,
 * write TransactionClient.LastError and throw IceLibException.
 */
using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// Must be assigned before any query is called. Every method dereferences it without a null
		/// check, so a null value throws NullReferenceException at the first settings access.
		/// </summary>
// 		public PELMEDEX.IceLib.Data.TransactionBuilder.TransactionClient TransactionClient{get;set;}  // declared once, in OptimizerClientTrans.cs
		/// <summary>
		/// Runs the stored procedure synchronously, appends one CSchedulePreferenceInfo per data
		/// row of the first result set to p_SchedulePreferenceInfoArray, and sets p_nSuccessCode
		/// from the procedure's output parameter. On a failed execution or an unexpected result-set
		/// shape it resets the transaction settings scope, stores a detail message in
		/// TransactionClient.LastError and throws IceLibException. Parse errors from individual
		/// cell values propagate as they are.
		/// </summary>
		public void QuerySchedulePreferenceInfoForAgent(string p_strAgentID,ref CSchedulePreferenceInfoArray p_SchedulePreferenceInfoArray ,ref Int64  p_nSuccessCode )
		{
			// All tracing in the method, including every error path, runs inside this disposable
			// trace scope, which the using block disposes on a throw as well as on a normal
			// return.
			using (OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
			{
				// A fresh TransactionData is built on every call, so no parameters or result sets
				// carry over from an earlier query.
				TransactionData transactionData = new TransactionData();
				TransactionParameter inputParameter;
				TransactionParameter outputParameter;
				// ProcedureName and TransactionName are two separate values; the verbose trace
				// below logs TransactionName.
				transactionData.ProcedureName = "QuerySchedulePreferenceInfoForAgent";
				
				transactionData.TransactionName = "spo_qry_SchedPrefInfo_Ag";
				 
				
				// Provider is overridden only while it still equals the library default, so a
				// provider the caller put on the scope before this call is kept.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				
				
				// The same rule applies to ReadOnly: a non-default value set by the caller wins,
				// otherwise the query runs read-only, since bool.Parse of that literal yields
				// true.
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
				}
				
				// Parameters are added input first, then output.
				inputParameter = new TransactionParameter();
				inputParameter.Type = ParameterType.In;
				// When p_strAgentID is null, Value is left unassigned rather than set to an empty
				// string, so the parameter keeps whatever a new TransactionParameter starts with.
				if (p_strAgentID != null)
				{
					inputParameter.Value = p_strAgentID.ToString();
				}
				inputParameter.DataType = ParameterDataType.AsciiString;
				transactionData.Parameters.Add(inputParameter);
				// The output parameter is given no value here, and the method does not read
				// p_nSuccessCode back from this object; it takes it from table 0 of the result set
				// near the end.
				outputParameter = new TransactionParameter();
				outputParameter.Type = ParameterType.Out;
				outputParameter.DataType = ParameterDataType.Int64;
				transactionData.Parameters.Add(outputParameter);
				// The full parameter dump is only written at verbose level.
				OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", new Object[]{transactionData.TransactionName , transactionData.ToString()});
				// Execute takes transactionData by ref and returns false on failure; the else
				// branch at the end then reports transactionData.WarningMessage.
				if (TransactionClient.Execute(ref transactionData))
				{
					OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result Sets:", new Object[]{});
					// Table 0 is never the data table; the search starts at index 1. If table 1
					// has at least one row, exactly one column and a first cell that parses to 2,
					// it is treated as a row-count set and skipped. Example: tables [status,
					// count, data] give curResultSet 2, while tables [status, data] stay at 1.
					int curResultSet = 0;
					curResultSet ++;
					// The && chain short-circuits, so Int64.Parse of the first cell runs only once
					// the row and column counts have passed.
					if(transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 &&
					   transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1 &&
					   Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture) == 2)
					{
						OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Result set {} is a row count result set.  Skipping." , new Object[]{curResultSet});
						curResultSet++;
					}
					// Reached when the skip moved past the last table, for example exactly two
					// tables where table 1 is a row-count set: curResultSet 2 is not below Count
					// 2. The logged and stored count is Count-1, the highest valid index.
					if(curResultSet >= transactionData.ResultSet.Tables.Count)
					{
						// The scope is reset before the exception is thrown, as on every other
						// format error below.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing IceLibException.", new Object[]{});
						OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[]." , new Object[]{curResultSet , transactionData.ResultSet.Tables.Count-1});
						TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + (transactionData.ResultSet.Tables.Count-1) + ") contained in transactionData.ResultSet.Tables[].";
						// The exception carries only the generic DataFormatErrorString; the
						// specific detail is left in LastError.
						throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
					}
					// Row 0 of the data table is never mapped; elements come from row 1 onward, so
					// a table with 4 rows appends 3 elements and a table with 0 or 1 row appends
					// none. Because the column checks sit inside the loop, a table too narrow to
					// map passes without error when it has no data rows.
					for (int curRow = 1; curRow < transactionData.ResultSet.Tables[curResultSet].Rows.Count; curRow++)
					{
						CSchedulePreferenceInfo element = new CSchedulePreferenceInfo();
						// Each column index from 0 to 14 is tested against Columns.Count, and the
						// first missing index throws, so a mapped table needs at least 15 columns.
						// All rows share the table's column count, so a table that is too narrow
						// fails on the first data row, before any element has been appended.
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 0)
						{
							// String fields are copied with ToString, so a database null arrives
							// as an empty string rather than null.
							element.strAgentGroupID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][0].ToString();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strAgentGroupID = {}", new Object[]{curRow , element.strAgentGroupID});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 1)
						{
							element.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][1].ToString();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strAgentID = {}", new Object[]{curRow , element.strAgentID});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 2)
						{
							// An empty cell, which includes a database null after ToString, leaves
							// bSPEIsDefault at its default and only logs a warning; the note after
							// the if still logs that default value.
							if(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString() == null ||
								transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString() == "")
							{
								OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_bSPEIsDefault was NOT set from result set.  It's value was null or empty.", new Object[]{curRow});
							}
							else
							{
								// Only the exact text "1" gives true; "0", "True" or any other
								// non-empty text gives false.
								element.bSPEIsDefault = (transactionData.ResultSet.Tables[curResultSet].Rows[curRow][2].ToString() == "1" ? true : false);
							}
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_bSPEIsDefault = {}", new Object[]{curRow , element.bSPEIsDefault});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 3)
						{
							element.strSPEEntryName = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][3].ToString();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strSPEEntryName = {}", new Object[]{curRow , element.strSPEEntryName});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 4)
						{
							if(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == null ||
								transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString() == "")
							{
								OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_dtSPEStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", new Object[]{curRow});
							}
							else
							{
								// Parsed with the invariant culture, so the result does not depend
								// on the machine's regional settings. An empty cell skips parsing
								// and leaves the field at its default DateTime.
								element.dtSPEStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_dtSPEStartDateTimeUTC = {}", new Object[]{curRow , element.dtSPEStartDateTimeUTC});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 5)
						{
							if(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString() == null ||
								transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString() == "")
							{
								OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_dtSPEStopDateTimeUTC was NOT set from result set.  It's value was null or empty.", new Object[]{curRow});
							}
							else
							{
								// Same empty-or-parse rule as the start time, with column 5
								// feeding the stop time.
								element.dtSPEStopDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_dtSPEStopDateTimeUTC = {}", new Object[]{curRow , element.dtSPEStopDateTimeUTC});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 6)
						{
							// Like the other string columns, no empty check is made here; an empty
							// or null cell simply becomes an empty string.
							element.strSchedulePreferenceID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][6].ToString();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strSchedulePreferenceID = {}", new Object[]{curRow , element.strSchedulePreferenceID});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 7)
						{
							element.strSchedulePreferencesEntryID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][7].ToString();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strSchedulePreferencesEntryID = {}", new Object[]{curRow , element.strSchedulePreferencesEntryID});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 8)
						{
							if(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString() == null ||
								transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString() == "")
							{
								OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_dtStartDateTimeUTC was NOT set from result set.  It's value was null or empty.", new Object[]{curRow});
							}
							else
							{
								// Column 8 follows the same invariant-culture parse as columns 4
								// and 5; a non-empty text that DateTime.Parse rejects ends the
								// whole query with FormatException.
								element.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][8].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_dtStartDateTimeUTC = {}", new Object[]{curRow , element.dtStartDateTimeUTC});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 9)
						{
							if(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString() == null ||
								transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString() == "")
							{
								OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_nLength was NOT set from result set.  It's value was null or empty.", new Object[]{curRow});
							}
							else
							{
								// Int64.Parse uses the default integer style with the invariant
								// culture, so text with a decimal point throws FormatException,
								// and a value beyond the Int64 range throws OverflowException.
								element.nLength = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][9].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_nLength = {}", new Object[]{curRow , element.nLength});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 10)
						{
							// Column 10 is copied as text without any check, the same as columns
							// 0, 1, 3, 6, 7 and 13.
							element.strActivityTypeID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][10].ToString();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strActivityTypeID = {}", new Object[]{curRow , element.strActivityTypeID});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 11)
						{
							if(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString() == null ||
								transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString() == "")
							{
								OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_nRating was NOT set from result set.  It's value was null or empty.", new Object[]{curRow});
							}
							else
							{
								// Same integer rule as column 9: an empty cell keeps the default,
								// while any non-integer text throws.
								element.nRating = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][11].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_nRating = {}", new Object[]{curRow , element.nRating});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 12)
						{
							if(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString() == null ||
								transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString() == "")
							{
								OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", new Object[]{curRow});
							}
							else
							{
								// The modify time uses the same invariant-culture DateTime parse
								// as the other time columns.
								element.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][12].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_dtModifyDateTimeUTC = {}", new Object[]{curRow , element.dtModifyDateTimeUTC});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 13)
						{
							element.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[curRow][13].ToString();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_strModifierUserID = {}", new Object[]{curRow , element.strModifierUserID});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						if (transactionData.ResultSet.Tables[curResultSet].Columns.Count > 14)
						{
							if(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString() == null ||
								transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString() == "")
							{
								OptimizerClientTrans.TraceTopics.OptimizerClientTrans.warning("p_SchedulePreferenceInfoArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", new Object[]{curRow});
							}
							else
							{
								// Column 14 is the last column read; any columns after it are
								// ignored.
								element.nVersion = Int64.Parse(transactionData.ResultSet.Tables[curResultSet].Rows[curRow][14].ToString(), System.Globalization.CultureInfo.InvariantCulture);
							}
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_SchedulePreferenceInfoArray[{}].m_nVersion = {}", new Object[]{curRow , element.nVersion});
						}
						else 
						{
							TransactionClient.TransactionSettingsTransactionScope.Reset();
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[curResultSet].Columns.Count});
							TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
							throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
						}
						// The element is appended only after all 15 columns are read. Add appends
						// to the caller's array, so entries that were in it before the call are
						// kept and the new records follow them.
						p_SchedulePreferenceInfoArray.Add(element);
					}
					// Table 0 must have at least two rows. Row 1 carries the output parameter:
					// column 2 is compared with 1 to mark a null value, and column 3 holds the
					// value. If the marker is 1 or column 3 is empty, p_nSuccessCode keeps
					// whatever the caller passed in.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
					{
						// Convert.ToInt64 on the marker text uses the current culture and throws
						// FormatException if that text is empty or not an integer.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 1)
						{
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL", new Object[]{});
						}
						else if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
						{
							// Convert.ToInt64 is given the raw cell object, not its text, so a
							// numeric cell converts directly.
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][3]);
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[1][3] = {}" , new Object[]{p_nSuccessCode});
						}
						else 
						{
							OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[1][3])", new Object[]{});
						}
					}
					else 
					{
						// Thrown when table 0 has fewer than two rows. This check comes after the
						// row loop, so the data records have already been appended to
						// p_SchedulePreferenceInfoArray by the time it fails.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.", new Object[]{});
						OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}" , new Object[]{transactionData.ResultSet.Tables[1].Columns.Count});
						TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new PELMEDEX.IceLib.IceLibException(TransactionClient.DataFormatErrorString);
					}
					// The success path also calls Reset, matching the error paths, so each exit
					// this method controls resets the scope it adjusted before executing.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
				}
				else
				{
					// The scope is reset before the exception is built. LastError receives the
					// transaction's WarningMessage, while the exception itself carries only the
					// generic TransactionExecutionErrorString.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					IceLibException iceException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", new Object[]{transactionData.WarningMessage});
					TransactionClient.LastError = transactionData.WarningMessage;
					throw iceException;
				}
			}
		}
		/// <summary>
		/// Starts the same transaction without waiting: it builds the same parameters, applies the
		/// same Provider and ReadOnly defaults, then hands transactionData to BeginExecute with the
		/// caller's callback and state. No result set is read, no output value is produced and the
		/// settings scope is not reset here, so the Provider and ReadOnly set on it stay after this
		/// returns. A null p_strAgentID leaves the input value unassigned, as in the blocking
		/// method.
		/// </summary>
		public IAsyncResult BeginQuerySchedulePreferenceInfoForAgent(AsyncCallback callback, object state, string p_strAgentID )
		{
			// Assigned inside the trace scope and returned after that scope has been disposed.
			IAsyncResult returnResult;
			using (OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope())
			{
				TransactionData transactionData = new TransactionData();
				TransactionParameter inputParameter;
				TransactionParameter outputParameter;
				transactionData.ProcedureName = "QuerySchedulePreferenceInfoForAgent";
				
				transactionData.TransactionName = "spo_qry_SchedPrefInfo_Ag";
				
				
				// The same keep-the-caller's-value rule as in the blocking method decides whether
				// Provider is overridden.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				
				
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
				}
				
				inputParameter = new TransactionParameter();
				inputParameter.Type = ParameterType.In;
				// The same null rule applies: a null agent ID leaves Value unassigned.
				if (p_strAgentID != null)
				{
					inputParameter.Value = p_strAgentID.ToString();
				}
				inputParameter.DataType = ParameterDataType.AsciiString;
				transactionData.Parameters.Add(inputParameter);
				outputParameter = new TransactionParameter();
				outputParameter.Type = ParameterType.Out;
				outputParameter.DataType = ParameterDataType.Int64;
				transactionData.Parameters.Add(outputParameter);
				OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", new Object[]{transactionData.TransactionName , transactionData.ToString()});
				// BeginExecute is given transactionData without ref, unlike Execute, and the
				// IAsyncResult it returns is passed straight back to the caller.
				returnResult = TransactionClient.BeginExecute(transactionData, callback, state);
			}
			return returnResult;
		}
	}
}
