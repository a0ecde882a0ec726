/*
 * Runs the read-only stored-procedure transaction spo_query_TimeOffRequest_ID for one time-off
 * request ID and copies what comes back into the caller's CTimeOffRequest object and success code.
 * The method queues one input parameter and eighteen output parameters in a fixed order. It
 * applies provider and read-only settings to the TransactionClient settings scope unless they were
 * already changed from their defaults, then executes through TransactionClient.Execute. On success
 * it walks table 0 of the result set so that row k feeds the kth output parameter (rows 1 to 18):
 * column 2 holds a code tested for null and column 3 holds the value. The shared settings scope is
 * reset before the normal return and before the row-count and execution-failure throws, and
 * TransactionClient.LastError carries the failure detail.
 */
using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Summary description for OptimizerClientTrans.
	/// </summary>
	public partial class OptimizerClientTrans
	{

		#region Queries...
    
        /// <summary>

        /// Summary description for QueryTimeOffRequestByID
        /// </summary>
        public void QueryTimeOffRequestByID(
		   string p_strTimeOffRequestID
        , ref PELMEDEX.ThinClient.PlugIn.Optimizer.CTimeOffRequest p_TimeOffRequest
        , ref long p_nSuccessCode
		)
        {
          // The trace scope wraps the whole body, so the using block disposes it on every exit,
          // including each of the exceptions thrown further down.
          using (TraceTopics.OptimizerClientTrans.scope())
          {
            // Initialize transaction data object...
            TransactionData transactionData = new TransactionData();
            // Set the procedure name...
            transactionData.ProcedureName = @"QueryTimeOffRequestByID";

            // Set the transaction name...
            transactionData.TransactionName = @"spo_query_TimeOffRequest_ID";

			// Check that the transaction settings haven't been set explicitly...
			if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
			{
				// Set the provider...
				TransactionClient.TransactionSettingsTransactionScope.Provider = @"PELMEDEX.I3DBTranSPProvider.1";
			}

			// As with the provider check just above, the value is written only while the scope
			// still holds the library default. A caller that set ReadOnly explicitly before
			// calling keeps its own choice. Boolean.Parse("True") yields true, so the query runs
			// read-only unless overridden.
			if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
			{
				// Set to read-only.. (True or False)
				TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse("True");
			}

			// Create parameter : p_strTimeOffRequestID ...
			TransactionParameter parameter1 = new TransactionParameter();
            // This input is the first parameter added. Every later parameter's position decides
            // which result row is read back for it, so inserting or reordering any Add call shifts
            // all the row indexes below.
            parameter1.Type = ParameterType.Input;
			// A null ID leaves Value unassigned rather than failing here. The parameter is still
			// added, so the procedure receives whatever an unset TransactionParameter value
			// carries.
			if (p_strTimeOffRequestID != null)
			{
				parameter1.Value = p_strTimeOffRequestID.ToString();
			}
            // The data type is set outside the null check, so the input is declared as a string
            // whether or not an ID was supplied.
            parameter1.DataType = ParameterDataType.String; 
            // Added before any output parameter. Result row 0 is never read by the parsing code
            // below, while rows 1 to 18 line up with parameters 2 to 19.
            transactionData.Parameters.Add(parameter1);

			// Create parameter : p_TimeOffRequest.strTimeOffRequestID ...
			TransactionParameter parameter2 = new TransactionParameter();
            // Outputs carry no Value; only direction and data type are sent. The row read back
            // later for this parameter is Rows[1].
            parameter2.Type = ParameterType.Output;
			// The declared type comes from the caller's current null flag, so p_TimeOffRequest
			// must be non-null before the call. Otherwise this first flag read throws
			// NullReferenceException before anything executes. For string fields a set flag
			// selects the Null type and a clear flag selects String.
			if (p_TimeOffRequest.strTimeOffRequestID_NULL_)
			{
				parameter2.DataType = ParameterDataType.Null; 
			}
			else
			{
				parameter2.DataType = ParameterDataType.String;
			}
			// Second parameter in the list, read back from row 1 after execution.
			transactionData.Parameters.Add(parameter2);

			// Create parameter : p_TimeOffRequest.strAgentID ...
			TransactionParameter parameter3 = new TransactionParameter();
            // Read back from row 2. It follows the same flag-driven type choice as the ID output
            // above.
            parameter3.Type = ParameterType.Output;
			if (p_TimeOffRequest.strAgentID_NULL_)
			{
				parameter3.DataType = ParameterDataType.Null; 
			}
			else
			{
				parameter3.DataType = ParameterDataType.String;
			}
			transactionData.Parameters.Add(parameter3);

			// Create parameter : p_TimeOffRequest.strSchedulingUnitID ...
			TransactionParameter parameter4 = new TransactionParameter();
            // Read back from row 3.
            parameter4.Type = ParameterType.Output;
			if (p_TimeOffRequest.strSchedulingUnitID_NULL_)
			{
				parameter4.DataType = ParameterDataType.Null; 
			}
			else
			{
				parameter4.DataType = ParameterDataType.String;
			}
			transactionData.Parameters.Add(parameter4);

			// Create parameter : p_TimeOffRequest.nRequestType ...
			TransactionParameter parameter5 = new TransactionParameter();
            // First of the numeric outputs, read back from row 4. For this group a set null flag
            // selects Int64 and a clear flag selects Double. On return the value is converted with
            // Convert.ToInt64 whichever type was declared.
            parameter5.Type = ParameterType.Output;
			if (p_TimeOffRequest.nRequestType_NULL_)
			{
				parameter5.DataType = ParameterDataType.Int64; 
			}
			else
			{
				parameter5.DataType = ParameterDataType.Double;
			}
			transactionData.Parameters.Add(parameter5);

			// Create parameter : p_TimeOffRequest.nRequestState ...
			TransactionParameter parameter6 = new TransactionParameter();
            // Read back from row 5, with the same Int64/Double choice as the request type.
            parameter6.Type = ParameterType.Output;
			if (p_TimeOffRequest.nRequestState_NULL_)
			{
				parameter6.DataType = ParameterDataType.Int64; 
			}
			else
			{
				parameter6.DataType = ParameterDataType.Double;
			}
			transactionData.Parameters.Add(parameter6);

			// Create parameter : p_TimeOffRequest.nLength ...
			TransactionParameter parameter7 = new TransactionParameter();
            // Read back from row 6.
            parameter7.Type = ParameterType.Output;
			if (p_TimeOffRequest.nLength_NULL_)
			{
				parameter7.DataType = ParameterDataType.Int64; 
			}
			else
			{
				parameter7.DataType = ParameterDataType.Double;
			}
			transactionData.Parameters.Add(parameter7);

			// Create parameter : p_TimeOffRequest.dtStartDateTimeUTC ...
			TransactionParameter parameter8 = new TransactionParameter();
            // First date output, read back from row 7. A set null flag selects Datetime and a
            // clear flag selects DateTimeDouble. The returned text is parsed with DateTime.Parse
            // in either case.
            parameter8.Type = ParameterType.Output;
			if (p_TimeOffRequest.dtStartDateTimeUTC_NULL_)
			{
				parameter8.DataType = ParameterDataType.Datetime; 
			}
			else
			{
				parameter8.DataType = ParameterDataType.DateTimeDouble;
			}
			transactionData.Parameters.Add(parameter8);

			// Create parameter : p_TimeOffRequest.dtEndDateTimeUTC ...
			TransactionParameter parameter9 = new TransactionParameter();
            // Read back from row 8.
            parameter9.Type = ParameterType.Output;
			if (p_TimeOffRequest.dtEndDateTimeUTC_NULL_)
			{
				parameter9.DataType = ParameterDataType.Datetime; 
			}
			else
			{
				parameter9.DataType = ParameterDataType.DateTimeDouble;
			}
			transactionData.Parameters.Add(parameter9);

			// Create parameter : p_TimeOffRequest.bPaidTime ...
			TransactionParameter parameter10 = new TransactionParameter();
            // The only boolean output, read back from row 9. A set null flag selects Boolean and a
            // clear flag selects Bit.
            parameter10.Type = ParameterType.Output;
			if (p_TimeOffRequest.bPaidTime_NULL_)
			{
				parameter10.DataType = ParameterDataType.Boolean; 
			}
			else
			{
				parameter10.DataType = ParameterDataType.Bit;
			}
			transactionData.Parameters.Add(parameter10);

			// Create parameter : p_TimeOffRequest.strDescription ...
			TransactionParameter parameter11 = new TransactionParameter();
            // Read back from row 10.
            parameter11.Type = ParameterType.Output;
			if (p_TimeOffRequest.strDescription_NULL_)
			{
				parameter11.DataType = ParameterDataType.Null; 
			}
			else
			{
				parameter11.DataType = ParameterDataType.String;
			}
			transactionData.Parameters.Add(parameter11);

			// Create parameter : p_TimeOffRequest.strSubmitterUserID ...
			TransactionParameter parameter12 = new TransactionParameter();
            // Read back from row 11.
            parameter12.Type = ParameterType.Output;
			if (p_TimeOffRequest.strSubmitterUserID_NULL_)
			{
				parameter12.DataType = ParameterDataType.Null; 
			}
			else
			{
				parameter12.DataType = ParameterDataType.String;
			}
			transactionData.Parameters.Add(parameter12);

			// Create parameter : p_TimeOffRequest.dtSubmittedDateTimeUTC ...
			TransactionParameter parameter13 = new TransactionParameter();
            // Read back from row 12.
            parameter13.Type = ParameterType.Output;
			if (p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_)
			{
				parameter13.DataType = ParameterDataType.Datetime; 
			}
			else
			{
				parameter13.DataType = ParameterDataType.DateTimeDouble;
			}
			transactionData.Parameters.Add(parameter13);

			// Create parameter : p_TimeOffRequest.strReviewerUserID ...
			TransactionParameter parameter14 = new TransactionParameter();
            // Read back from row 13.
            parameter14.Type = ParameterType.Output;
			if (p_TimeOffRequest.strReviewerUserID_NULL_)
			{
				parameter14.DataType = ParameterDataType.Null; 
			}
			else
			{
				parameter14.DataType = ParameterDataType.String;
			}
			transactionData.Parameters.Add(parameter14);

			// Create parameter : p_TimeOffRequest.dtReviewedDateTimeUTC ...
			TransactionParameter parameter15 = new TransactionParameter();
            // Read back from row 14.
            parameter15.Type = ParameterType.Output;
			if (p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_)
			{
				parameter15.DataType = ParameterDataType.Datetime; 
			}
			else
			{
				parameter15.DataType = ParameterDataType.DateTimeDouble;
			}
			transactionData.Parameters.Add(parameter15);

			// Create parameter : p_TimeOffRequest.dtModifyDateTimeUTC ...
			TransactionParameter parameter16 = new TransactionParameter();
            // Read back from row 15.
            parameter16.Type = ParameterType.Output;
			if (p_TimeOffRequest.dtModifyDateTimeUTC_NULL_)
			{
				parameter16.DataType = ParameterDataType.Datetime; 
			}
			else
			{
				parameter16.DataType = ParameterDataType.DateTimeDouble;
			}
			transactionData.Parameters.Add(parameter16);

			// Create parameter : p_TimeOffRequest.strModifierUserID ...
			TransactionParameter parameter17 = new TransactionParameter();
            // Read back from row 16.
            parameter17.Type = ParameterType.Output;
			if (p_TimeOffRequest.strModifierUserID_NULL_)
			{
				parameter17.DataType = ParameterDataType.Null; 
			}
			else
			{
				parameter17.DataType = ParameterDataType.String;
			}
			transactionData.Parameters.Add(parameter17);

			// Create parameter : p_TimeOffRequest.nVersion ...
			TransactionParameter parameter18 = new TransactionParameter();
            // Read back from row 17, last of the CTimeOffRequest fields.
            parameter18.Type = ParameterType.Output;
			if (p_TimeOffRequest.nVersion_NULL_)
			{
				parameter18.DataType = ParameterDataType.Int64; 
			}
			else
			{
				parameter18.DataType = ParameterDataType.Double;
			}
			transactionData.Parameters.Add(parameter18);

			// Create parameter : p_nSuccessCode ...
			TransactionParameter parameter19 = new TransactionParameter();
            // The success code has no null flag on the caller's side, so its type is fixed rather
            // than chosen per call. It is the last parameter and is read back from row 18.
            parameter19.Type = ParameterType.Output;
			// Declared as Double even though the value read back is converted to a long.
			parameter19.DataType = ParameterDataType.Double; 
			transactionData.Parameters.Add(parameter19);

			// Logged at verbose level just before execution, so the trace shows the full parameter
			// list as sent, including which types the null flags selected.
			TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());

            // Execute the transaction...
            if (TransactionClient.Execute(ref transactionData))
            {
					// Get the value set for parameter p_TimeOffRequest ...
					TraceTopics.OptimizerClientTrans.note("Output parameters: ");
					
					// Each field is guarded by a row-count check before indexing. A short result
					// set therefore reaches the format-error branch instead of an index exception.
					// The check for row n is Rows.Count > n, so row 1 needs at least two rows.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 1) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)
						{
							// For string fields the null marker is a column-2 code equal to 7;
							// other output groups compare against different codes. Only the flag
							// is set. The strTimeOffRequestID field itself keeps whatever value
							// the caller's object held before the call.
							p_TimeOffRequest.strTimeOffRequestID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strTimeOffRequestID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
						}
						else
						{
							// The flag is cleared even when column 3 turns out empty, so a caller
							// can see a non-null flag alongside an unchanged old value.
							p_TimeOffRequest.strTimeOffRequestID_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
							{
								// Column 3 is copied as text with no trimming. An empty cell skips
								// this assignment and only logs.
								p_TimeOffRequest.strTimeOffRequestID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strTimeOffRequestID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_TimeOffRequest.strTimeOffRequestID);
							}
							else
							{
								// Reached when the row is not null-coded but its value column
								// renders as an empty string; nothing on the object changes here.
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strTimeOffRequestID (transactionData.ResultSet.Tables[0].Rows[1][3])");
							}
						}
					}
					else 
					{
						// Failure path for a result set too short to contain row 1. Settings are
						// reset first so the next transaction does not inherit this call's
						// provider and read-only values. The thrown IceLibException carries only
						// the generic DataFormatErrorString, while the specific detail goes to
						// LastError.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						// The detail text is built from the column count of result table 1, a
						// different table from the one whose rows were counted. Reading it
						// requires that table to exist.
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						// Rows handled before the throw have already been written into
						// p_TimeOffRequest. For example, with Rows.Count equal to 10, rows 1 to 9
						// are copied and the throw happens at the row-10 check, leaving the object
						// partly updated.
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Same pattern for the agent ID: needs Rows.Count of at least 3, uses null
					// code 7, and the value comes from column 3 of row 2.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 2) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 7)
						{
							// Sets only the flag; strAgentID keeps its prior content.
							p_TimeOffRequest.strAgentID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strAgentID:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
						}
						else
						{
							// Cleared before the value check, mirroring the ID field.
							p_TimeOffRequest.strAgentID_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
							{
								p_TimeOffRequest.strAgentID = transactionData.ResultSet.Tables[0].Rows[2][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strAgentID: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_TimeOffRequest.strAgentID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strAgentID (transactionData.ResultSet.Tables[0].Rows[2][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 2: reset, trace, record detail in LastError,
						// then throw.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Scheduling unit ID from row 3, needing at least 4 rows.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 3) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 7)
						{
							// Code 7 again marks null for this string field.
							p_TimeOffRequest.strSchedulingUnitID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strSchedulingUnitID:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.strSchedulingUnitID_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
							{
								p_TimeOffRequest.strSchedulingUnitID = transactionData.ResultSet.Tables[0].Rows[3][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strSchedulingUnitID: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_TimeOffRequest.strSchedulingUnitID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strSchedulingUnitID (transactionData.ResultSet.Tables[0].Rows[3][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 3, handled like the earlier string rows.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// First numeric field. Here the null marker compared in column 2 is 1 rather
					// than the 7 used for strings.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 4) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) == 1)
						{
							// The numeric field keeps its earlier value when flagged null.
							p_TimeOffRequest.nRequestType_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nRequestType:  transactionData.ResultSet.Tables[0].Rows[4][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.nRequestType_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0)
							{
								// Converts the raw cell object, not its string form, with
								// Convert.ToInt64. A cell that cannot be converted throws out of
								// the method without the settings reset that the row-count
								// branches perform.
								p_TimeOffRequest.nRequestType = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][3]);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nRequestType: transactionData.ResultSet.Tables[0].Rows[4][3] = {}", p_TimeOffRequest.nRequestType);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.nRequestType (transactionData.ResultSet.Tables[0].Rows[4][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 4.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Request state from row 5, using null code 1 like the request type.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 5) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 1)
						{
							// Flag only; nRequestState is not cleared.
							p_TimeOffRequest.nRequestState_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nRequestState:  transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.nRequestState_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
							{
								// Same conversion as the request type. For example, a cell holding
								// the text "2" yields 2.
								p_TimeOffRequest.nRequestState = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][3]);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nRequestState: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", p_TimeOffRequest.nRequestState);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.nRequestState (transactionData.ResultSet.Tables[0].Rows[5][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 5.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Length from row 6, null code 1.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 6) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) == 1)
						{
							p_TimeOffRequest.nLength_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nLength:  transactionData.ResultSet.Tables[0].Rows[6][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.nLength_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0)
							{
								// Converted the same way as the other numeric fields.
								p_TimeOffRequest.nLength = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][3]);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nLength: transactionData.ResultSet.Tables[0].Rows[6][3] = {}", p_TimeOffRequest.nLength);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.nLength (transactionData.ResultSet.Tables[0].Rows[6][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 6.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// First date field. The null marker for dates is code 11 in column 2.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 7) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) == 11)
						{
							// Flag only; the DateTime field keeps its previous value.
							p_TimeOffRequest.dtStartDateTimeUTC_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtStartDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[7][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.dtStartDateTimeUTC_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0)
							{
								// The cell's text is parsed with the invariant culture, so the
								// result does not depend on the client's regional settings. Text
								// DateTime.Parse cannot read raises FormatException out of the
								// method. No time-zone conversion is applied, and the parsed value
								// is stored as returned.
								p_TimeOffRequest.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[7][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtStartDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[7][3] = {}", p_TimeOffRequest.dtStartDateTimeUTC);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtStartDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[7][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 7.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// End time from row 8, null code 11.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 8) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) == 11)
						{
							p_TimeOffRequest.dtEndDateTimeUTC_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtEndDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[8][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.dtEndDateTimeUTC_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0)
							{
								// Parsed the same way as the start time.
								p_TimeOffRequest.dtEndDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[8][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtEndDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[8][3] = {}", p_TimeOffRequest.dtEndDateTimeUTC);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtEndDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[8][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 8.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Boolean field from row 9, tested with null code 1.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 9) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1)
						{
							// Flag only; bPaidTime keeps its earlier value.
							p_TimeOffRequest.bPaidTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.bPaidTime:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.bPaidTime_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
							{
								// True only when the cell's text is exactly "1". Any other
								// non-empty text, such as "0" or "True", gives false.
								p_TimeOffRequest.bPaidTime = (transactionData.ResultSet.Tables[0].Rows[9][3].ToString() == "1");
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.bPaidTime: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_TimeOffRequest.bPaidTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.bPaidTime (transactionData.ResultSet.Tables[0].Rows[9][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 9.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Description from row 10, null code 7.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 10) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][2].ToString()) == 7)
						{
							p_TimeOffRequest.strDescription_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strDescription:  transactionData.ResultSet.Tables[0].Rows[10][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.strDescription_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[10][3].ToString().Length > 0)
							{
								// Copied verbatim as text.
								p_TimeOffRequest.strDescription = transactionData.ResultSet.Tables[0].Rows[10][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strDescription: transactionData.ResultSet.Tables[0].Rows[10][3] = {}", p_TimeOffRequest.strDescription);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strDescription (transactionData.ResultSet.Tables[0].Rows[10][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 10.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Submitter from row 11, null code 7.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 11) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][2].ToString()) == 7)
						{
							p_TimeOffRequest.strSubmitterUserID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strSubmitterUserID:  transactionData.ResultSet.Tables[0].Rows[11][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.strSubmitterUserID_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[11][3].ToString().Length > 0)
							{
								// Copied as text when non-empty.
								p_TimeOffRequest.strSubmitterUserID = transactionData.ResultSet.Tables[0].Rows[11][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strSubmitterUserID: transactionData.ResultSet.Tables[0].Rows[11][3] = {}", p_TimeOffRequest.strSubmitterUserID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strSubmitterUserID (transactionData.ResultSet.Tables[0].Rows[11][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 11.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Submitted time from row 12, null code 11.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 12) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[12][2].ToString()) == 11)
						{
							p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtSubmittedDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[12][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[12][3].ToString().Length > 0)
							{
								// Parsed with the invariant culture like the other dates.
								p_TimeOffRequest.dtSubmittedDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[12][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtSubmittedDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[12][3] = {}", p_TimeOffRequest.dtSubmittedDateTimeUTC);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtSubmittedDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[12][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 12.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Reviewer from row 13, null code 7.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 13) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[13][2].ToString()) == 7)
						{
							p_TimeOffRequest.strReviewerUserID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strReviewerUserID:  transactionData.ResultSet.Tables[0].Rows[13][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.strReviewerUserID_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[13][3].ToString().Length > 0)
							{
								// Copied as text when non-empty.
								p_TimeOffRequest.strReviewerUserID = transactionData.ResultSet.Tables[0].Rows[13][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strReviewerUserID: transactionData.ResultSet.Tables[0].Rows[13][3] = {}", p_TimeOffRequest.strReviewerUserID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strReviewerUserID (transactionData.ResultSet.Tables[0].Rows[13][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 13.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Reviewed time from row 14, null code 11.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 14) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[14][2].ToString()) == 11)
						{
							p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtReviewedDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[14][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[14][3].ToString().Length > 0)
							{
								// Parsed with the invariant culture like the other dates.
								p_TimeOffRequest.dtReviewedDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[14][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtReviewedDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[14][3] = {}", p_TimeOffRequest.dtReviewedDateTimeUTC);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtReviewedDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[14][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 14.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Modify time from row 15, null code 11.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 15) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[15][2].ToString()) == 11)
						{
							p_TimeOffRequest.dtModifyDateTimeUTC_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[15][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.dtModifyDateTimeUTC_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[15][3].ToString().Length > 0)
							{
								// Parsed with the invariant culture like the other dates.
								p_TimeOffRequest.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[15][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[15][3] = {}", p_TimeOffRequest.dtModifyDateTimeUTC);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.dtModifyDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[15][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 15.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Modifier from row 16, null code 7.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 16) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[16][2].ToString()) == 7)
						{
							p_TimeOffRequest.strModifierUserID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[16][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.strModifierUserID_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[16][3].ToString().Length > 0)
							{
								// Copied as text when non-empty.
								p_TimeOffRequest.strModifierUserID = transactionData.ResultSet.Tables[0].Rows[16][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[16][3] = {}", p_TimeOffRequest.strModifierUserID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.strModifierUserID (transactionData.ResultSet.Tables[0].Rows[16][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 16.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Version from row 17, null code 1. This is the last field on the
					// CTimeOffRequest object.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 17) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][2].ToString()) == 1)
						{
							p_TimeOffRequest.nVersion_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nVersion:  transactionData.ResultSet.Tables[0].Rows[17][3] = NULL");
						}
						else
						{
							p_TimeOffRequest.nVersion_NULL_ = false;

							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0)
							{
								// Converted with Convert.ToInt64 like the other numeric fields.
								p_TimeOffRequest.nVersion = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][3]);
								TraceTopics.OptimizerClientTrans.note("p_TimeOffRequest.nVersion: transactionData.ResultSet.Tables[0].Rows[17][3] = {}", p_TimeOffRequest.nVersion);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_TimeOffRequest.nVersion (transactionData.ResultSet.Tables[0].Rows[17][3])");
							}
						}
					}
					else 
					{
						// Row-count failure for row 17.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Last row. A complete result set must therefore hold at least 19 rows in
					// table 0.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 18) 
					{
                        // Check to see if set to null...
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][2].ToString()) == 1)
						{
							// The success code has no null flag, so a null-coded row only logs.
							// p_nSuccessCode keeps the value the caller passed in.
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[18][3] = NULL");
						}
						else
						{
							// Retrieve the value...
							if (transactionData.ResultSet.Tables[0].Rows[18][3].ToString().Length > 0)
							{
								// Only here is the caller's success code overwritten. An empty
								// cell also leaves it unchanged.
								p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][3]);
								TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[18][3] = {}", p_nSuccessCode);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[18][3])");
							}
						}
                    }
					else 
					{
						// Row-count failure for row 18. Every CTimeOffRequest field has already
						// been processed by this point.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
						TransactionClient.LastError = @"Column index (18) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + @".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

                    // Reset Transaction Settings...
					TransactionClient.TransactionSettingsTransactionScope.Reset();
                    // Reached only after all eighteen rows were read without a throw and the
                    // settings were reset.
                    return;
            }
            else
            {
                // Reset Transaction Settings...
                TransactionClient.TransactionSettingsTransactionScope.Reset();
                // The exception is created with the generic execution-error text. The procedure's
                // own warning goes only to the trace and to LastError, so callers must read
                // LastError for the reason.
                IceLibException icelibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);

                // No output has been copied on this path, so p_TimeOffRequest and p_nSuccessCode
                // are exactly as the caller passed them.
                TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
                // Throw the stored procedure's error...
                TransactionClient.LastError = transactionData.WarningMessage;
                // Thrown after settings were reset and LastError was set, so the caller sees clean
                // settings and the failure detail together.
                throw icelibException;
            }
          }
		} // END QueryTimeOffRequestByID.
		
		#endregion


	}//End Class.
}//End namespace.
