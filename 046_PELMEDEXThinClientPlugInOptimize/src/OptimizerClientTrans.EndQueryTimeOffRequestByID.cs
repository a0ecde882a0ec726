/*
 * Completes an asynchronous time-off-request lookup: TransactionClient.EndExecute collects the
 * finished transaction, and the method turns the first table of its result set into a
 * CTimeOffRequest plus a success code. The table is read one row at a time, in a fixed order. Rows
 * 1 through 17 each feed one field of the request and row 18 feeds the success code. In each row,
 * column 2 is compared with a per-field marker that flags the value as null, and column 3 holds
 * the value as text. All paths share TransactionClient.TransactionSettingsTransactionScope and
 * reset it before each explicit exit. A failed execution or a table with too few rows sets
 * TransactionClient.LastError and throws IceLibException, and the trace scope opened on entry is
 * disposed on every exit.
 */
using System;
using System.Globalization;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Transaction client proxy.
	/// </summary>
	public partial class OptimizerClientTrans
	{
        /// <summary>
        /// Hands result straight to TransactionClient.EndExecute, so it must be the IAsyncResult of
        /// the matching asynchronous execution. On a normal return p_TimeOffRequest is always a new
        /// object, and p_nSuccessCode is 0 unless row 18 carries a non-null, non-empty value. On
        /// any failure the method throws instead of returning, so callers never see a partly filled
        /// request through these out parameters.
        /// </summary>
        public void EndQueryTimeOffRequestByID(System.IAsyncResult result, out PELMEDEX.ThinClient.PlugIn.Optimizer.CTimeOffRequest p_TimeOffRequest, out  long p_nSuccessCode)
		{
			// Holds EndExecute's boolean outcome, despite the n prefix.
			bool nStatusSuccess;
			TransactionData transactionData;
			// Opened before the try so that the finally block can dispose it on every path,
			// including each throw below.
			ScopeTrace traceScope = TraceTopics.OptimizerClientTrans.scope();

			try
			{
				// transactionData is only read after this call; every field below comes from
				// transactionData.ResultSet.Tables[0].
				nStatusSuccess = TransactionClient.EndExecute(result, out transactionData);
				// A false return means execution failed. The out parameters are still set, the
				// shared scope is reset, LastError takes the transaction's warning message, and an
				// IceLibException carrying TransactionExecutionErrorString is thrown.
				if(!nStatusSuccess)
				{
					TraceTopics.OptimizerClientTrans.error("TransactionClient.EndExecute(result, out transactionData) returned FALSE");
					p_TimeOffRequest = null;
					p_nSuccessCode = 0;
					// Resetting here keeps the settings scope from carrying this call's state into
					// the next transaction on the same client, because the throw below skips the
					// reset at the end of the try block.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					// The exception text comes from TransactionExecutionErrorString. The more
					// specific warning message goes only to the trace and to LastError, so callers
					// who want the detail must read LastError.
					PELMEDEX.IceLib.IceLibException ex=new PELMEDEX.IceLib.IceLibException(TransactionClient.TransactionExecutionErrorString);
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}",transactionData.WarningMessage);
					// LastError is set just before the throw so that a caller catching
					// IceLibException can read the warning text from the client afterwards.
					TransactionClient.LastError=transactionData.WarningMessage;
					throw ex;
				}
			
				// Every field of the new object keeps its constructor default unless a matching
				// row below supplies a non-null, non-empty value.
				p_TimeOffRequest = new PELMEDEX.ThinClient.PlugIn.Optimizer.CTimeOffRequest();
				// Stays 0 if row 18 is marked null or its value text is empty; only a real value
				// in row 18 replaces it.
				p_nSuccessCode = 0;
				// Fills in the Provider only if the scope still holds the library default, so a
				// provider chosen earlier on the scope is left alone.
				if(TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				// The same rule applies to ReadOnly: it becomes true only while it still equals
				// the library default.
				if(TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
				}
				TraceTopics.OptimizerClientTrans.note("Output parameters: ");
				// From here on each row is guarded by a count check against its own index. For
				// example, a table with Rows.Count of 5 fills rows 1 to 4 and then fails the check
				// for row 5, which resets the scope, sets LastError and throws
				// DataFormatErrorString. Row 0 is never read.
				if(transactionData.ResultSet.Tables[0].Rows.Count >1)
				{
					// Column 2 is converted to a long and compared with the null marker for this
					// field. String fields use 7, numeric and boolean fields use 1, and date
					// fields use 11. A value there that is not numeric makes Convert.ToInt64
					// throw.
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)
					{
						// The _NULL_ flag is the only output for a null field; strTimeOffRequestID
						// keeps its constructor default.
						p_TimeOffRequest.strTimeOffRequestID_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strTimeOffRequestID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
					}
					else
					{
						// The flag is cleared even if the value text turns out to be empty. An
						// empty value therefore gives NULL_ false with the field left at its
						// default, which differs from an explicit null.
						p_TimeOffRequest.strTimeOffRequestID_NULL_ = false;
						// Treats an empty value text as "no value": only the trace records it, and
						// the field is not assigned.
						if(transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
						{
							// String fields take column 3 as text with no trimming or conversion.
							p_TimeOffRequest.strTimeOffRequestID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strTimeOffRequestID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}",p_TimeOffRequest.strTimeOffRequestID);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strTimeOffRequestID (transactionData.ResultSet.Tables[0].Rows[1][3])");
						}
					}
				}
				else
				{
					// Each too-few-rows branch resets the scope, logs, sets LastError and throws,
					// in that order. Fields already filled in p_TimeOffRequest are discarded with
					// the exception.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					// The thrown message is DataFormatErrorString, which is distinct from the
					// execution error string used when EndExecute fails. The detailed text is only
					// in LastError.
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 2 carries strAgentID. It is handled exactly like row 1, with 7 as the null
				// marker.
				if(transactionData.ResultSet.Tables[0].Rows.Count >2)
				{
					// The comparison is on the converted number, so text such as "07" also counts
					// as the null marker.
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 7)
					{
						p_TimeOffRequest.strAgentID_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strAgentID:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.strAgentID_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
						{
							p_TimeOffRequest.strAgentID = transactionData.ResultSet.Tables[0].Rows[2][3].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strAgentID: transactionData.ResultSet.Tables[0].Rows[2][3] = {}",p_TimeOffRequest.strAgentID);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strAgentID (transactionData.ResultSet.Tables[0].Rows[2][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 3 carries strSchedulingUnitID, another string field with null marker 7.
				if(transactionData.ResultSet.Tables[0].Rows.Count >3)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 7)
					{
						p_TimeOffRequest.strSchedulingUnitID_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strSchedulingUnitID:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.strSchedulingUnitID_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
						{
							p_TimeOffRequest.strSchedulingUnitID = transactionData.ResultSet.Tables[0].Rows[3][3].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strSchedulingUnitID: transactionData.ResultSet.Tables[0].Rows[3][3] = {}",p_TimeOffRequest.strSchedulingUnitID);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strSchedulingUnitID (transactionData.ResultSet.Tables[0].Rows[3][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 4 starts the numeric fields: nRequestType uses null marker 1 rather than 7.
				if(transactionData.ResultSet.Tables[0].Rows.Count >4)
				{
					// For the numeric fields a column-2 value of 1 means null. Any other number,
					// including 7, falls through to parsing column 3.
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) == 1)
					{
						p_TimeOffRequest.nRequestType_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nRequestType:  transactionData.ResultSet.Tables[0].Rows[4][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.nRequestType_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0)
						{
							// Convert.ToInt64 is applied to the cell object itself, not its
							// string. A text cell "3" gives 3, and text such as "3.5" or "abc"
							// throws, which leaves the method without the scope reset that the
							// explicit error branches perform.
							p_TimeOffRequest.nRequestType = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][3]);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nRequestType: transactionData.ResultSet.Tables[0].Rows[4][3] = {}",p_TimeOffRequest.nRequestType);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.nRequestType (transactionData.ResultSet.Tables[0].Rows[4][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 5 carries nRequestState, parsed the same way as row 4.
				if(transactionData.ResultSet.Tables[0].Rows.Count >5)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 1)
					{
						p_TimeOffRequest.nRequestState_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nRequestState:  transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.nRequestState_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
						{
							p_TimeOffRequest.nRequestState = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][3]);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nRequestState: transactionData.ResultSet.Tables[0].Rows[5][3] = {}",p_TimeOffRequest.nRequestState);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.nRequestState (transactionData.ResultSet.Tables[0].Rows[5][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 6 carries nLength. It is numeric with null marker 1 and converted with
				// Convert.ToInt64.
				if(transactionData.ResultSet.Tables[0].Rows.Count >6)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) == 1)
					{
						p_TimeOffRequest.nLength_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nLength:  transactionData.ResultSet.Tables[0].Rows[6][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.nLength_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0)
						{
							// The same conversion rule applies: the value must fit in a long, so
							// text beyond the Int64 range throws OverflowException.
							p_TimeOffRequest.nLength = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][3]);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nLength: transactionData.ResultSet.Tables[0].Rows[6][3] = {}",p_TimeOffRequest.nLength);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.nLength (transactionData.ResultSet.Tables[0].Rows[6][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 7 starts the date fields: dtStartDateTimeUTC uses null marker 11.
				if(transactionData.ResultSet.Tables[0].Rows.Count >7)
				{
					// A value of 11 in column 2 marks this date as null. The other markers, 1 and
					// 7, do not match here and lead to a parse of column 3.
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) == 11)
					{
						p_TimeOffRequest.dtStartDateTimeUTC_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtStartDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[7][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.dtStartDateTimeUTC_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0)
						{
							// The text is parsed with the invariant culture, so month and day
							// order follow invariant rules rather than the user's locale. For
							// example, "03/04/2020 10:00:00" gives March 4. With no explicit
							// style, text with no offset comes back with DateTimeKind.Unspecified,
							// not UTC.
							p_TimeOffRequest.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[7][3].ToString(),CultureInfo.InvariantCulture);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtStartDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[7][3] = {}",p_TimeOffRequest.dtStartDateTimeUTC);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtStartDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[7][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 8 carries dtEndDateTimeUTC, parsed like row 7 with null marker 11.
				if(transactionData.ResultSet.Tables[0].Rows.Count >8)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) == 11)
					{
						p_TimeOffRequest.dtEndDateTimeUTC_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtEndDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[8][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.dtEndDateTimeUTC_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0)
						{
							// An unparseable date string throws FormatException out of the method.
							// The finally block below only disposes the trace, so the scope is not
							// reset on that path.
							p_TimeOffRequest.dtEndDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[8][3].ToString(),CultureInfo.InvariantCulture);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtEndDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[8][3] = {}",p_TimeOffRequest.dtEndDateTimeUTC);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtEndDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[8][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 9 carries bPaidTime, the only boolean field, with null marker 1.
				if(transactionData.ResultSet.Tables[0].Rows.Count >9)
				{
					// The null test for the boolean field uses the numeric marker 1.
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1)
					{
						p_TimeOffRequest.bPaidTime_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.bPaidTime:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.bPaidTime_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
						{
							// Only the exact text "1" gives true. "0", "True", "true" or " 1" all
							// give false, so a source that writes booleans as words would always
							// read as unpaid.
							p_TimeOffRequest.bPaidTime = transactionData.ResultSet.Tables[0].Rows[9][3].ToString() == "1" ? true : false;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.bPaidTime: transactionData.ResultSet.Tables[0].Rows[9][3] = {}",p_TimeOffRequest.bPaidTime);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.bPaidTime (transactionData.ResultSet.Tables[0].Rows[9][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 10 carries strDescription, a string field with null marker 7.
				if(transactionData.ResultSet.Tables[0].Rows.Count >10)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][2].ToString()) == 7)
					{
						p_TimeOffRequest.strDescription_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strDescription:  transactionData.ResultSet.Tables[0].Rows[10][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.strDescription_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[10][3].ToString().Length > 0)
						{
							// The description is copied as is, and the whole text also goes to the
							// trace on the next line.
							p_TimeOffRequest.strDescription = transactionData.ResultSet.Tables[0].Rows[10][3].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strDescription: transactionData.ResultSet.Tables[0].Rows[10][3] = {}",p_TimeOffRequest.strDescription);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strDescription (transactionData.ResultSet.Tables[0].Rows[10][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 11 carries strSubmitterUserID, a string field with null marker 7.
				if(transactionData.ResultSet.Tables[0].Rows.Count >11)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][2].ToString()) == 7)
					{
						p_TimeOffRequest.strSubmitterUserID_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strSubmitterUserID:  transactionData.ResultSet.Tables[0].Rows[11][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.strSubmitterUserID_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[11][3].ToString().Length > 0)
						{
							p_TimeOffRequest.strSubmitterUserID = transactionData.ResultSet.Tables[0].Rows[11][3].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strSubmitterUserID: transactionData.ResultSet.Tables[0].Rows[11][3] = {}",p_TimeOffRequest.strSubmitterUserID);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strSubmitterUserID (transactionData.ResultSet.Tables[0].Rows[11][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 12 carries dtSubmittedDateTimeUTC, a date field with null marker 11.
				if(transactionData.ResultSet.Tables[0].Rows.Count >12)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[12][2].ToString()) == 11)
					{
						p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtSubmittedDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[12][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[12][3].ToString().Length > 0)
						{
							// The same invariant-culture parse applies as for the start and end
							// times.
							p_TimeOffRequest.dtSubmittedDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[12][3].ToString(),CultureInfo.InvariantCulture);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtSubmittedDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[12][3] = {}",p_TimeOffRequest.dtSubmittedDateTimeUTC);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtSubmittedDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[12][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 13 carries strReviewerUserID, a string field with null marker 7.
				if(transactionData.ResultSet.Tables[0].Rows.Count >13)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[13][2].ToString()) == 7)
					{
						p_TimeOffRequest.strReviewerUserID_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strReviewerUserID:  transactionData.ResultSet.Tables[0].Rows[13][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.strReviewerUserID_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[13][3].ToString().Length > 0)
						{
							p_TimeOffRequest.strReviewerUserID = transactionData.ResultSet.Tables[0].Rows[13][3].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strReviewerUserID: transactionData.ResultSet.Tables[0].Rows[13][3] = {}",p_TimeOffRequest.strReviewerUserID);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strReviewerUserID (transactionData.ResultSet.Tables[0].Rows[13][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 14 carries dtReviewedDateTimeUTC, a date field with null marker 11.
				if(transactionData.ResultSet.Tables[0].Rows.Count >14)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[14][2].ToString()) == 11)
					{
						p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtReviewedDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[14][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[14][3].ToString().Length > 0)
						{
							p_TimeOffRequest.dtReviewedDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[14][3].ToString(),CultureInfo.InvariantCulture);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtReviewedDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[14][3] = {}",p_TimeOffRequest.dtReviewedDateTimeUTC);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtReviewedDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[14][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 15 carries dtModifyDateTimeUTC, a date field with null marker 11.
				if(transactionData.ResultSet.Tables[0].Rows.Count >15)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[15][2].ToString()) == 11)
					{
						p_TimeOffRequest.dtModifyDateTimeUTC_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[15][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.dtModifyDateTimeUTC_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[15][3].ToString().Length > 0)
						{
							p_TimeOffRequest.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[15][3].ToString(),CultureInfo.InvariantCulture);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[15][3] = {}",p_TimeOffRequest.dtModifyDateTimeUTC);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtModifyDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[15][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 16 carries strModifierUserID, a string field with null marker 7.
				if(transactionData.ResultSet.Tables[0].Rows.Count >16)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[16][2].ToString()) == 7)
					{
						p_TimeOffRequest.strModifierUserID_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[16][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.strModifierUserID_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[16][3].ToString().Length > 0)
						{
							p_TimeOffRequest.strModifierUserID = transactionData.ResultSet.Tables[0].Rows[16][3].ToString();
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[16][3] = {}",p_TimeOffRequest.strModifierUserID);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strModifierUserID (transactionData.ResultSet.Tables[0].Rows[16][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 17 carries nVersion, numeric with null marker 1. It is the last field of the
				// request.
				if(transactionData.ResultSet.Tables[0].Rows.Count >17)
				{
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][2].ToString()) == 1)
					{
						p_TimeOffRequest.nVersion_NULL_ = true;
						TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nVersion:  transactionData.ResultSet.Tables[0].Rows[17][3] = NULL");
					}
					else
					{
						p_TimeOffRequest.nVersion_NULL_ = false;
						if(transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0)
						{
							p_TimeOffRequest.nVersion = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][3]);
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nVersion: transactionData.ResultSet.Tables[0].Rows[17][3] = {}",p_TimeOffRequest.nVersion);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.nVersion (transactionData.ResultSet.Tables[0].Rows[17][3])");
						}
					}
				}
				else
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// Row 18 is the last required row, so a complete result needs Rows.Count of at
				// least 19. A count of exactly 18 fills the whole request and still throws here.
				if(transactionData.ResultSet.Tables[0].Rows.Count >18)
				{
					// Unlike the request fields, the success code has no null flag. A null here
					// only writes a trace line, and p_nSuccessCode stays at the 0 set earlier.
					if(Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][2].ToString()) == 1)
					{
						TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[18][3] = NULL");
					}
					else
					{
						if(transactionData.ResultSet.Tables[0].Rows[18][3].ToString().Length > 0)
						{
							// The success code is converted with the same Convert.ToInt64 rule as
							// the numeric fields. It is the only place p_nSuccessCode becomes
							// non-zero.
							p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][3]);
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[18][3] = {}",p_nSuccessCode);
						}
						else
						{
							TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[18][3])");
						}
					}
				}
				else
				{
					// Even with every request field parsed, a missing row 18 discards the result
					// and throws.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
					TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}",transactionData.ResultSet.Tables[1].Columns.Count);
					TransactionClient.LastError = "Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is "+transactionData.ResultSet.Tables[1].Columns.Count+".";
					throw new IceLibException(TransactionClient.DataFormatErrorString);
				}
				// This reset on the success path matches the resets before each explicit throw, so
				// each of those exits leaves the shared settings scope cleared for the next
				// transaction.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
			}
			finally
			{
				// Disposing the trace scope is all the finally block does. It runs on success, on
				// the explicit throws and on conversion exceptions alike.
				if(traceScope != null) ((IDisposable)traceScope).Dispose();
			}
		}
	}
}
