/*
 * Looks up one agent record by name through the transaction client and copies the returned fields
 * into a CAgent2 object the caller supplies. The single method builds a TransactionData with one
 * input name and twenty-two InputOutput slots, whose declared types follow the caller's null
 * flags. It runs that data with TransactionClient.Execute and then walks the first result table
 * row by row, in the same order the slots were added. Each row yields a type code, which sets the
 * matching null flag, and a text value, which is parsed into the field. The shared
 * TransactionClient.TransactionSettingsTransactionScope is adjusted before execution, and is reset
 * after a full read and before each of the method's own throws.
 */
using System;
using System.Data.SqlClient;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Implements the 'Transaction Client' part of the 
	/// 'Transaction Client - Transaction Wrapper - Transaction Implementation' 
	/// design pattern.
	/// </summary>
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// This procedure attempts to obtain the Agent record with the specified agent name.
		/// </summary>
		/// <param name="p_strAgentName">Agent Name</param>
		/// <param name="p_Agent">An instance of a CAgent2 class retrieved from the database</param>
		/// <param name="p_nSuccessCode">Success Code</param>
		public void QueryAgentByName2( String p_strAgentName, ref CAgent2 p_Agent, ref Int64 p_nSuccessCode )
		{
			// Runs the spo_query_Agent_Name2 transaction and copies the returned values into
			// p_Agent, marking each field's _NULL_ flag. p_Agent is read before the call, so it
			// must not be null. The result must hold at least 23 rows: row 0 for the name and rows
			// 1 to 22 for the outputs. If it has fewer, or the call fails, an IceLibException is
			// thrown.
			using (ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope())
			{
				//Initialize transaction data
				TransactionData transactionData = new TransactionData();
				// Both names travel inside transactionData to TransactionClient.Execute. The
				// verbose trace just before that call prints TransactionName together with the
				// whole TransactionData.
				transactionData.ProcedureName = "QueryAgentByName2";
				// The transaction is named by a plain string literal, so a misspelling here shows
				// up only when Execute runs, not at compile time.
				transactionData.TransactionName = "spo_query_Agent_Name2";

				// The provider and read-only settings are filled in only while they still hold
				// their defaults. This keeps any value a caller set on the shared scope
				// beforehand. Every exit shown below calls Reset on the scope, so these settings
				// do not carry over to the next transaction.
				if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
				{
					// The provider is a fixed string and is written only on the default path. The
					// test is a value comparison with TransactionSettingDefaults.Provider, so a
					// caller who set the scope to exactly that default value is treated as if
					// nothing had been set and still gets this provider.
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				// ReadOnly follows the same rule. Any value equal to
				// TransactionSettingDefaults.ReadOnly is replaced below, whether it was left at
				// the default or set to it on purpose.
				if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
				{
					// bool.Parse("True") yields true, so this call runs read-only unless a caller
					// already chose otherwise.
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
				}

				// One variable is reused for all twenty-three parameters. Each block assigns a
				// fresh instance before setting its fields, so no Type or DataType carries over
				// from the previous slot. The Add call at the end of each block fixes that slot's
				// position in the list.
				TransactionParameter transactionParameter;

				// The first parameter is the only pure input: the agent name to look up. It
				// becomes row 0 of the result, which is why reading starts at row 1.
				transactionParameter = new TransactionParameter();
				// Input means this slot only travels to the transaction. Its row 0 is never read
				// back, but it still takes index 0 in the result table.
				transactionParameter.Type = ParameterType.Input;
				// A null name leaves Value unset, so the lookup is sent with no name rather than
				// failing here.
				if (null != p_strAgentName)
				{
					// ToString on a string returns the same text, so the value sent is exactly
					// p_strAgentName, including any leading or trailing spaces.
					transactionParameter.Value = p_strAgentName.ToString();
				}
				// The name slot is always typed String, never StringNull, whichever branch of the
				// null check above ran.
				transactionParameter.DataType = ParameterDataType.String;
				transactionData.Parameters.Add(transactionParameter);

				// Each output slot is InputOutput. Its declared type is the nullable variant when
				// the matching _NULL_ flag on p_Agent is already set, so the flags the caller
				// passes in decide how each slot is typed on the way out.
				transactionParameter = new TransactionParameter();
				// No Value is assigned to any InputOutput slot. Only the declared type goes out
				// with the request; the current contents of p_Agent's fields are not sent.
				transactionParameter.Type = ParameterType.InputOutput;
				// Example: if the caller passes strAgentID_NULL_ as true, this slot goes out as
				// StringNull. After the call, the flag is rewritten from the type code returned in
				// row 1, so the incoming flag shapes only the outgoing declaration.
				if (p_Agent.strAgentID_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.StringNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.String;
				}
				// This is parameter index 1 and is read back from Rows[1] after execution.
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// strUserName is slot 2 and returns in Rows[2]. Its flag picks String or
				// StringNull the same way as slot 1.
				if (p_Agent.strUserName_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.StringNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// strShiftDefinitionID is slot 3 and returns in Rows[3]. It is the last of the
				// three leading string slots.
				if (p_Agent.strShiftDefinitionID_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.StringNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// The bool fields go out as Int or IntNull. When read back, rows 4, 5, 7, 9, 11
				// and 13 are tested against IntNull, so the null test for these rows depends on
				// that code.
				if (p_Agent.bHasConfiguration_NULL_)
				{
					// Slot 4 maps to Rows[4]. The null declaration for a bool field is IntNull,
					// because the field travels as an integer.
					transactionParameter.DataType = ParameterDataType.IntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.Int;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// bUseMinimumPaidTime, slot 5, pairs with nMinimumPaidTime in slot 6: the bool
				// comes first, then the BigInt amount. The same bool-then-amount pairing repeats
				// for slots 7 and 8, 9 and 10, 11 and 12, and 13 and 14.
				if (p_Agent.bUseMinimumPaidTime_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.IntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.Int;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// nMinimumPaidTime is the first BigInt slot. BigInt and BigIntNull are the
				// declarations used for every n-prefixed field in this method.
				if (p_Agent.nMinimumPaidTime_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.BigIntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.BigInt;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 7 is a bool slot and returns in Rows[7].
				if (p_Agent.bUseDesiredMaximumPaidTime_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.IntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.Int;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 8 returns in Rows[8], where its text is converted with Convert.ToInt64.
				if (p_Agent.nDesiredMaximumPaidTime_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.BigIntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.BigInt;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 9 is a bool slot read back from Rows[9].
				if (p_Agent.bUseMaximumPaidTime_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.IntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.Int;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 10 is the amount that pairs with slot 9 and returns in Rows[10].
				if (p_Agent.nMaximumPaidTime_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.BigIntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.BigInt;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 11 is a bool slot read back from Rows[11].
				if (p_Agent.bUseMinimumInterShiftTime_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.IntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.Int;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 12 is the amount that pairs with slot 11 and returns in Rows[12].
				if (p_Agent.nMinimumInterShiftTime_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.BigIntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.BigInt;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 13 is the last bool slot and returns in Rows[13].
				if (p_Agent.bUseMaximumDays_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.IntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.Int;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 14 closes the last bool-and-amount pair and returns in Rows[14].
				if (p_Agent.nMaximumDays_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.BigIntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.BigInt;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// nSiteID is slot 15. It is a BigInt slot with no bool before it, so the pairing
				// ends here. It maps to Rows[15].
				if (p_Agent.nSiteID_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.BigIntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.BigInt;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 16 is a string slot between numeric ones. It returns in Rows[16], whose
				// reader uses the matching string null code.
				if (p_Agent.strShiftRotationID_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.StringNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 17 is a BigInt slot and returns in Rows[17].
				if (p_Agent.nRotationStartShiftDefIndex_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.BigIntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.BigInt;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 18 is the first DateTime slot. DateTime and DateTimeNull are the
				// declarations for both date fields, slots 18 and 19.
				if (p_Agent.dtRotationStartDate_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.DateTimeNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.DateTime;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 19 returns in Rows[19] and is parsed there with DateTime.Parse.
				if (p_Agent.dtModifyDateTimeUTC_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.DateTimeNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.DateTime;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// Slot 20 is a string slot and returns in Rows[20].
				if (p_Agent.strModifierUserID_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.StringNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter);

				transactionParameter = new TransactionParameter();
				transactionParameter.Type = ParameterType.InputOutput;
				// nVersion is slot 21 and the last field of p_Agent in the request. It returns in
				// Rows[21].
				if (p_Agent.nVersion_NULL_)
				{
					transactionParameter.DataType = ParameterDataType.BigIntNull;
				}
				else
				{
					transactionParameter.DataType = ParameterDataType.BigInt;
				}
				transactionData.Parameters.Add(transactionParameter);

				// The last slot carries the success code. It has no null flag, so it is always
				// declared BigInt. It is the 23rd parameter and comes back as row 22.
				transactionParameter = new TransactionParameter();
				// InputOutput lets the success code come back out. No Value is set, so nothing
				// from p_nSuccessCode is sent in.
				transactionParameter.Type = ParameterType.InputOutput;
				transactionParameter.DataType = ParameterDataType.BigInt;
				// After this Add, the list holds 23 parameters at indexes 0 to 22, matching the
				// highest row index read below.
				transactionData.Parameters.Add(transactionParameter);

				//Execute Transaction
				TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
				// On success, the first result table has one row per parameter, in the order the
				// parameters were added. Column 2 of a row holds the returned data-type code and
				// column 3 holds the value as text. Row n therefore matches the nth parameter
				// added above, counting the name input as row 0. If parameters are reordered,
				// added or removed, every row index below must be shifted to match.
				if (TransactionClient.Execute(ref transactionData))
				{
					//Output the data returned from the transaction.
					TraceTopics.OptimizerClientTrans.note("Output parameters: ");
					// The row-count test guards the index. Rows.Count > 1 means row 1 exists. Each
					// later block raises the bound by one, so the first missing row stops the read
					// with a format error. Fields read before that point keep the values already
					// copied into p_Agent.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
					{
						// The null test compares the returned type code, not the value. A string
						// slot counts as null only when its code equals StringNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) ==
							(long)ParameterDataType.StringNull)
						{
							// A null result only sets the flag. strAgentID keeps whatever the
							// caller's object already held, so callers should test the flag rather
							// than the string.
							p_Agent.strAgentID_NULL_ = true;
							// The cell address in the trace text is literal; no placeholder is
							// filled on this null path.
							TraceTopics.OptimizerClientTrans.note("p_Agent.strAgentID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
						}
						else
						{
							// The null flag is cleared before the value is checked. An empty value
							// therefore leaves the field with whatever it held before, yet marked
							// not null.
							p_Agent.strAgentID_NULL_ = false;
							// The cell is read through ToString, so a DBNull cell gives an empty
							// string and lands in the no-value branch instead of being stored as
							// text.
							if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
							{
								// The cell text is stored unchanged, with no trimming. For
								// example, a returned "A17 " keeps its trailing space.
								p_Agent.strAgentID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
								// The {} placeholder is filled with the value just stored, so the
								// trace shows what p_Agent now holds.
								TraceTopics.OptimizerClientTrans.note("p_Agent.strAgentID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_Agent.strAgentID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strAgentID (transactionData.ResultSet.Tables[0].Rows[1][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						// Reset runs before the throw, so a malformed result does not leave the
						// read-only and provider settings on the shared scope.
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						// The note and LastError both carry the failing index and the actual
						// count. For example, a one-row table produces "Row index (1) out of range
						// ... Row count is 1".
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (1) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						// LastError is assigned before the throw, so a caller catching the
						// IceLibException can read it for the cause.
						TransactionClient.LastError = "Row index (1) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						// The exception carries only the generic data-format text. The detail,
						// including the row count, goes to LastError and the trace.
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Rows.Count > 2 guarantees that Rows[2] exists. Reaching this test also means
					// row 1 was present, since the previous block either read it or threw.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 2)
					{
						// This uses the same type-code test as row 1. The text in column 2 is
						// converted to Int64 and compared with the StringNull enum value cast to
						// long.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) ==
							(long)ParameterDataType.StringNull)
						{
							// On a null result, strUserName is left as it was and only its flag
							// changes.
							p_Agent.strUserName_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.strUserName:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
						}
						else
						{
							p_Agent.strUserName_NULL_ = false;
							// An empty cell clears the null flag just above but stores nothing in
							// strUserName.
							if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
							{
								// strUserName receives the raw cell text.
								p_Agent.strUserName = transactionData.ResultSet.Tables[0].Rows[2][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_Agent.strUserName: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_Agent.strUserName);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strUserName (transactionData.ResultSet.Tables[0].Rows[2][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						// This is the error path for row 2. It has the same shape as row 1's,
						// apart from the index in the messages.
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (2) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						// With a two-row table, LastError ends with "Row count is 2." and
						// strAgentID has already been updated by the time this runs.
						TransactionClient.LastError = "Row index (2) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Worked case: for a table of exactly 3 rows, this test fails and the
					// exception reports "Row index (3) ... Row count is 3", after strAgentID and
					// strUserName have already been written.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 3)
					{
						// Row 3 holds a string slot, so its type code is compared with StringNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) ==
							(long)ParameterDataType.StringNull)
						{
							// Only the flag is set; strShiftDefinitionID keeps its earlier
							// content.
							p_Agent.strShiftDefinitionID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftDefinitionID:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
						}
						else
						{
							p_Agent.strShiftDefinitionID_NULL_ = false;
							if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
							{
								// strShiftDefinitionID receives the cell text unchanged.
								p_Agent.strShiftDefinitionID = transactionData.ResultSet.Tables[0].Rows[3][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftDefinitionID: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_Agent.strShiftDefinitionID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strShiftDefinitionID (transactionData.ResultSet.Tables[0].Rows[3][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (3) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (3) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 4 is the first bool row. From here on, the null test switches between
					// IntNull, BigIntNull, StringNull and DateTimeNull to match how each slot was
					// declared.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 4)
					{
						// The test is against IntNull because slot 4 was declared Int or IntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) ==
							(long)ParameterDataType.IntNull)
						{
							p_Agent.bHasConfiguration_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.bHasConfiguration:  transactionData.ResultSet.Tables[0].Rows[4][3] = NULL");
						}
						else
						{
							p_Agent.bHasConfiguration_NULL_ = false;
							// An empty cell leaves bHasConfiguration unchanged while clearing its
							// null flag.
							if (transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0)
							{
								// Only the exact text "1" sets the flag to true. Any other
								// non-empty text, such as "0" or "True", sets it to false.
								p_Agent.bHasConfiguration = (transactionData.ResultSet.Tables[0].Rows[4][3].ToString() == "1");
								// The trace shows the resulting bool, not the raw cell text.
								TraceTopics.OptimizerClientTrans.note("p_Agent.bHasConfiguration: transactionData.ResultSet.Tables[0].Rows[4][3] = {}", p_Agent.bHasConfiguration);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bHasConfiguration (transactionData.ResultSet.Tables[0].Rows[4][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (4) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						// LastError names index 4 here. With a four-row table, all three string
						// fields have already been copied by this point.
						TransactionClient.LastError = "Row index (4) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 5 guard. Rows 1 to 4 have already been copied into p_Agent when this
					// runs.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 5)
					{
						// Row 5 is a bool row, so it too is tested against IntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) ==
							(long)ParameterDataType.IntNull)
						{
							p_Agent.bUseMinimumPaidTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumPaidTime:  transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
						}
						else
						{
							p_Agent.bUseMinimumPaidTime_NULL_ = false;
							// A blank cell clears the flag but does not touch bUseMinimumPaidTime.
							if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
							{
								// As above, only "1" counts as true here.
								p_Agent.bUseMinimumPaidTime = (transactionData.ResultSet.Tables[0].Rows[5][3].ToString() == "1");
								TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumPaidTime: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", p_Agent.bUseMinimumPaidTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMinimumPaidTime (transactionData.ResultSet.Tables[0].Rows[5][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (5) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (5) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 6 is the first Int64 value row, declared BigInt or BigIntNull in slot 6.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 6)
					{
						// The test is against BigIntNull to match slot 6's declaration.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							p_Agent.nMinimumPaidTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumPaidTime:  transactionData.ResultSet.Tables[0].Rows[6][3] = NULL");
						}
						else
						{
							p_Agent.nMinimumPaidTime_NULL_ = false;
							// The length check also keeps a DBNull cell away from Convert.ToInt64,
							// which cannot convert DBNull.
							if (transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0)
							{
								// Convert.ToInt64 is applied to the raw cell. Text that is not a
								// whole number throws a format exception that is not caught here,
								// and Reset is then skipped on that path.
								p_Agent.nMinimumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][3]);
								// The traced value is the converted number, not the cell text.
								TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumPaidTime: transactionData.ResultSet.Tables[0].Rows[6][3] = {}", p_Agent.nMinimumPaidTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMinimumPaidTime (transactionData.ResultSet.Tables[0].Rows[6][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (6) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (6) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 7 guard. A seven-row table stops here, after six fields have been
					// updated.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 7)
					{
						// Row 7 is a bool row, so it uses IntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) ==
							(long)ParameterDataType.IntNull)
						{
							p_Agent.bUseDesiredMaximumPaidTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.bUseDesiredMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[7][3] = NULL");
						}
						else
						{
							p_Agent.bUseDesiredMaximumPaidTime_NULL_ = false;
							// A blank cell clears the flag but does not touch
							// bUseDesiredMaximumPaidTime.
							if (transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0)
							{
								// Only "1" counts as true.
								p_Agent.bUseDesiredMaximumPaidTime = (transactionData.ResultSet.Tables[0].Rows[7][3].ToString() == "1");
								TraceTopics.OptimizerClientTrans.note("p_Agent.bUseDesiredMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[7][3] = {}", p_Agent.bUseDesiredMaximumPaidTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseDesiredMaximumPaidTime (transactionData.ResultSet.Tables[0].Rows[7][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (7) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (7) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 8 guard for the amount paired with row 7.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 8)
					{
						// Row 8 is an Int64 row, so it uses BigIntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							p_Agent.nDesiredMaximumPaidTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.nDesiredMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[8][3] = NULL");
						}
						else
						{
							p_Agent.nDesiredMaximumPaidTime_NULL_ = false;
							// The empty-text check runs before Convert.ToInt64, so a blank cell
							// never reaches the conversion.
							if (transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0)
							{
								// The integer conversion is on the raw cell, so a non-numeric
								// value throws here.
								p_Agent.nDesiredMaximumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][3]);
								TraceTopics.OptimizerClientTrans.note("p_Agent.nDesiredMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[8][3] = {}", p_Agent.nDesiredMaximumPaidTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nDesiredMaximumPaidTime (transactionData.ResultSet.Tables[0].Rows[8][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (8) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (8) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 9 guard.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 9)
					{
						// Row 9 is a bool row, so it uses IntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) ==
							(long)ParameterDataType.IntNull)
						{
							p_Agent.bUseMaximumPaidTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
						}
						else
						{
							p_Agent.bUseMaximumPaidTime_NULL_ = false;
							// A blank cell clears the flag but does not touch bUseMaximumPaidTime.
							if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
							{
								// Only "1" counts as true.
								p_Agent.bUseMaximumPaidTime = (transactionData.ResultSet.Tables[0].Rows[9][3].ToString() == "1");
								TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_Agent.bUseMaximumPaidTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMaximumPaidTime (transactionData.ResultSet.Tables[0].Rows[9][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (9) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (9) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 10 guard for the amount paired with row 9.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 10)
					{
						// Row 10 is an Int64 row, so it uses BigIntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							p_Agent.nMaximumPaidTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumPaidTime:  transactionData.ResultSet.Tables[0].Rows[10][3] = NULL");
						}
						else
						{
							p_Agent.nMaximumPaidTime_NULL_ = false;
							// A blank cell is only traced, and nMaximumPaidTime keeps its earlier
							// value.
							if (transactionData.ResultSet.Tables[0].Rows[10][3].ToString().Length > 0)
							{
								// The integer conversion is on the raw cell, so a non-numeric
								// value throws here.
								p_Agent.nMaximumPaidTime = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][3]);
								TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumPaidTime: transactionData.ResultSet.Tables[0].Rows[10][3] = {}", p_Agent.nMaximumPaidTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMaximumPaidTime (transactionData.ResultSet.Tables[0].Rows[10][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (10) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (10) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 11 guard.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 11)
					{
						// Row 11 is a bool row, so it uses IntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[11][2].ToString()) ==
							(long)ParameterDataType.IntNull)
						{
							p_Agent.bUseMinimumInterShiftTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumInterShiftTime:  transactionData.ResultSet.Tables[0].Rows[11][3] = NULL");
						}
						else
						{
							p_Agent.bUseMinimumInterShiftTime_NULL_ = false;
							// A blank cell clears the flag but does not touch
							// bUseMinimumInterShiftTime.
							if (transactionData.ResultSet.Tables[0].Rows[11][3].ToString().Length > 0)
							{
								// Only "1" counts as true.
								p_Agent.bUseMinimumInterShiftTime = (transactionData.ResultSet.Tables[0].Rows[11][3].ToString() == "1");
								TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMinimumInterShiftTime: transactionData.ResultSet.Tables[0].Rows[11][3] = {}", p_Agent.bUseMinimumInterShiftTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMinimumInterShiftTime (transactionData.ResultSet.Tables[0].Rows[11][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (11) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (11) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 12 guard for the amount paired with row 11.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 12)
					{
						// Row 12 is an Int64 row, so it uses BigIntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[12][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							p_Agent.nMinimumInterShiftTime_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumInterShiftTime:  transactionData.ResultSet.Tables[0].Rows[12][3] = NULL");
						}
						else
						{
							p_Agent.nMinimumInterShiftTime_NULL_ = false;
							// A blank cell is only traced, and nMinimumInterShiftTime keeps its
							// earlier value.
							if (transactionData.ResultSet.Tables[0].Rows[12][3].ToString().Length > 0)
							{
								// The integer conversion is on the raw cell, so a non-numeric
								// value throws here.
								p_Agent.nMinimumInterShiftTime = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[12][3]);
								TraceTopics.OptimizerClientTrans.note("p_Agent.nMinimumInterShiftTime: transactionData.ResultSet.Tables[0].Rows[12][3] = {}", p_Agent.nMinimumInterShiftTime);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMinimumInterShiftTime (transactionData.ResultSet.Tables[0].Rows[12][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (12) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (12) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 13 guard. This is the last bool row.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 13)
					{
						// Row 13 is tested against IntNull, like every other bool row.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[13][2].ToString()) ==
							(long)ParameterDataType.IntNull)
						{
							p_Agent.bUseMaximumDays_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumDays:  transactionData.ResultSet.Tables[0].Rows[13][3] = NULL");
						}
						else
						{
							p_Agent.bUseMaximumDays_NULL_ = false;
							// A blank cell clears the flag but does not touch bUseMaximumDays.
							if (transactionData.ResultSet.Tables[0].Rows[13][3].ToString().Length > 0)
							{
								// Only "1" counts as true.
								p_Agent.bUseMaximumDays = (transactionData.ResultSet.Tables[0].Rows[13][3].ToString() == "1");
								TraceTopics.OptimizerClientTrans.note("p_Agent.bUseMaximumDays: transactionData.ResultSet.Tables[0].Rows[13][3] = {}", p_Agent.bUseMaximumDays);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.bUseMaximumDays (transactionData.ResultSet.Tables[0].Rows[13][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (13) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (13) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 14 guard for the amount paired with row 13.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 14)
					{
						// Row 14 is an Int64 row, so it uses BigIntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[14][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							p_Agent.nMaximumDays_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumDays:  transactionData.ResultSet.Tables[0].Rows[14][3] = NULL");
						}
						else
						{
							p_Agent.nMaximumDays_NULL_ = false;
							// A blank cell is only traced, and nMaximumDays keeps its earlier
							// value.
							if (transactionData.ResultSet.Tables[0].Rows[14][3].ToString().Length > 0)
							{
								// The integer conversion is on the raw cell, so a non-numeric
								// value throws here.
								p_Agent.nMaximumDays = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[14][3]);
								TraceTopics.OptimizerClientTrans.note("p_Agent.nMaximumDays: transactionData.ResultSet.Tables[0].Rows[14][3] = {}", p_Agent.nMaximumDays);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nMaximumDays (transactionData.ResultSet.Tables[0].Rows[14][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (14) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (14) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 15 guard.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 15)
					{
						// nSiteID was declared BigInt or BigIntNull, so it is compared with
						// BigIntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[15][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							p_Agent.nSiteID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.nSiteID:  transactionData.ResultSet.Tables[0].Rows[15][3] = NULL");
						}
						else
						{
							p_Agent.nSiteID_NULL_ = false;
							// A blank cell is only traced, and nSiteID keeps its earlier value.
							if (transactionData.ResultSet.Tables[0].Rows[15][3].ToString().Length > 0)
							{
								// The integer conversion is on the raw cell, so a non-numeric
								// value throws here.
								p_Agent.nSiteID = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[15][3]);
								TraceTopics.OptimizerClientTrans.note("p_Agent.nSiteID: transactionData.ResultSet.Tables[0].Rows[15][3] = {}", p_Agent.nSiteID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nSiteID (transactionData.ResultSet.Tables[0].Rows[15][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (15) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (15) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 16 guard. A sixteen-row table throws here with index 16, after fifteen
					// fields have been written.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 16)
					{
						// The rotation id is a string slot, so its null test uses StringNull, not
						// BigIntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[16][2].ToString()) ==
							(long)ParameterDataType.StringNull)
						{
							p_Agent.strShiftRotationID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftRotationID:  transactionData.ResultSet.Tables[0].Rows[16][3] = NULL");
						}
						else
						{
							p_Agent.strShiftRotationID_NULL_ = false;
							// A blank cell clears the flag and leaves strShiftRotationID as it
							// was.
							if (transactionData.ResultSet.Tables[0].Rows[16][3].ToString().Length > 0)
							{
								// strShiftRotationID receives the cell text unchanged.
								p_Agent.strShiftRotationID = transactionData.ResultSet.Tables[0].Rows[16][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_Agent.strShiftRotationID: transactionData.ResultSet.Tables[0].Rows[16][3] = {}", p_Agent.strShiftRotationID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strShiftRotationID (transactionData.ResultSet.Tables[0].Rows[16][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (16) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (16) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 17 guard.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 17)
					{
						// Row 17 is an Int64 row, so it uses BigIntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							p_Agent.nRotationStartShiftDefIndex_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.nRotationStartShiftDefIndex:  transactionData.ResultSet.Tables[0].Rows[17][3] = NULL");
						}
						else
						{
							p_Agent.nRotationStartShiftDefIndex_NULL_ = false;
							// A blank cell is only traced, and nRotationStartShiftDefIndex keeps
							// its earlier value.
							if (transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0)
							{
								// The integer conversion is on the raw cell, so a non-numeric
								// value throws here.
								p_Agent.nRotationStartShiftDefIndex = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][3]);
								TraceTopics.OptimizerClientTrans.note("p_Agent.nRotationStartShiftDefIndex: transactionData.ResultSet.Tables[0].Rows[17][3] = {}", p_Agent.nRotationStartShiftDefIndex);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nRotationStartShiftDefIndex (transactionData.ResultSet.Tables[0].Rows[17][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (17) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (17) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 18 guard for the first date row.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 18)
					{
						// Date slots are tested against DateTimeNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[18][2].ToString()) == (long)ParameterDataType.DateTimeNull)
						{
							p_Agent.dtRotationStartDate_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.dtRotationStartDate: transactionData.ResultSet.Tables[0].Rows[18][3] = NULL");
						}
						else
						{
							p_Agent.dtRotationStartDate_NULL_ = false;
							// A blank cell clears the flag but leaves dtRotationStartDate
							// unchanged.
							if (transactionData.ResultSet.Tables[0].Rows[18][3].ToString().Length > 0)
							{
								// The date text is parsed with the invariant culture, so the
								// result does not depend on the regional settings of the machine
								// running this. For example, "03/04/2020" reads as March 4 on
								// every machine. Text that cannot be parsed throws, and the
								// exception is not caught here.
								p_Agent.dtRotationStartDate = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[18][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
								TraceTopics.OptimizerClientTrans.note("p_Agent.dtRotationStartDate: transactionData.ResultSet.Tables[0].Rows[18][3] = {}", p_Agent.dtRotationStartDate);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.dtRotationStartDate (transactionData.ResultSet.Tables[0].Rows[18][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (18) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (18) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 19 guard for the second date row.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 19)
					{
						// Row 19 is tested against DateTimeNull, like row 18.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[19][2].ToString()) == (long)ParameterDataType.DateTimeNull)
						{
							p_Agent.dtModifyDateTimeUTC_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[19][3] = NULL");
						}
						else
						{
							p_Agent.dtModifyDateTimeUTC_NULL_ = false;
							// A blank cell clears the flag but leaves dtModifyDateTimeUTC
							// unchanged.
							if (transactionData.ResultSet.Tables[0].Rows[19][3].ToString().Length > 0)
							{
								// The invariant culture is used here too. The parsed value is
								// stored as given; no conversion to or from UTC is applied in this
								// method.
								p_Agent.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[19][3].ToString(), System.Globalization.CultureInfo.InvariantCulture);
								TraceTopics.OptimizerClientTrans.note("p_Agent.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[19][3] = {}", p_Agent.dtModifyDateTimeUTC);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.dtModifyDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[19][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (19) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (19) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 20 guard.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 20)
					{
						// The modifier user id is a string slot, so its null test uses StringNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[20][2].ToString()) == (long)ParameterDataType.StringNull)
						{
							p_Agent.strModifierUserID_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[20][3] = NULL");
						}
						else
						{
							p_Agent.strModifierUserID_NULL_ = false;
							// A blank cell clears the flag and leaves strModifierUserID as it was.
							if (transactionData.ResultSet.Tables[0].Rows[20][3].ToString().Length > 0)
							{
								// strModifierUserID receives the cell text unchanged.
								p_Agent.strModifierUserID = transactionData.ResultSet.Tables[0].Rows[20][3].ToString();
								TraceTopics.OptimizerClientTrans.note("p_Agent.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[20][3] = {}", p_Agent.strModifierUserID);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.strModifierUserID (transactionData.ResultSet.Tables[0].Rows[20][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (20) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (20) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 21 guard for the last field of p_Agent.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 21)
					{
						// Row 21 is an Int64 row, so it uses BigIntNull.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[21][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							p_Agent.nVersion_NULL_ = true;
							TraceTopics.OptimizerClientTrans.note("p_Agent.nVersion:  transactionData.ResultSet.Tables[0].Rows[21][3] = NULL");
						}
						else
						{
							p_Agent.nVersion_NULL_ = false;
							// A blank cell is only traced, and nVersion keeps its earlier value.
							if (transactionData.ResultSet.Tables[0].Rows[21][3].ToString().Length > 0)
							{
								// The integer conversion is on the raw cell, so a non-numeric
								// value throws here.
								p_Agent.nVersion = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[21][3]);
								TraceTopics.OptimizerClientTrans.note("p_Agent.nVersion: transactionData.ResultSet.Tables[0].Rows[21][3] = {}", p_Agent.nVersion);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_Agent.nVersion (transactionData.ResultSet.Tables[0].Rows[21][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (21) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						// A 21-row table fails here. Every agent field except nVersion has then
						// been updated, yet the call still throws.
						TransactionClient.LastError = "Row index (21) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Row 22 is the success code. It has no null flag. When the code comes back
					// null or empty, p_nSuccessCode keeps the value the caller passed in, so
					// callers should set it before the call if they need to tell that case apart.
					if (transactionData.ResultSet.Tables[0].Rows.Count > 22)
					{
						// Rows beyond index 22, if any, are never read. The success code's type
						// code is compared with BigIntNull to match slot 22's fixed BigInt
						// declaration.
						if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[22][2].ToString()) ==
							(long)ParameterDataType.BigIntNull)
						{
							TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[22][3] = NULL");
						}
						else
						{
							// The same blank-cell test as the other rows guards the Int64
							// conversion of the success code.
							if (transactionData.ResultSet.Tables[0].Rows[22][3].ToString().Length > 0)
							{
								// This is the only place p_nSuccessCode is assigned.
								p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[22][3]);
								// Because p_nSuccessCode is a ref parameter, the caller's variable
								// is updated directly.
								TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[22][3] = {}", p_nSuccessCode);
							}
							else
							{
								TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[22][3])");
							}
						}
					}
					else
					{
						//else, invalid results
						TransactionClient.TransactionSettingsTransactionScope.Reset();
						TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
						TraceTopics.OptimizerClientTrans.note("Error Details:  Row index (22) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is {}", transactionData.ResultSet.Tables[0].Rows.Count);
						TransactionClient.LastError = "Row index (22) out of range for transactionData.ResultSet.Tables[0].Rows.Count.  Row count is " + transactionData.ResultSet.Tables[0].Rows.Count + ".";
						// This is the last row-count check. Passing it means the table had at
						// least 23 rows, indexes 0 to 22.
						throw new IceLibException(TransactionClient.DataFormatErrorString);
					}

					// Reset runs after all 22 outputs are read without error, so the scope returns
					// to defaults for the next transaction.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
				}
				else
				{
					// On a failed execute, the scope is reset before throwing. The exception
					// carries the generic execution-error text, and the provider's warning message
					// goes to LastError and the trace.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
					// The exception object is built first but thrown last, after the trace and
					// LastError are written, so both are in place when a caller catches it.
					IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
					// transactionData was passed to Execute by ref, so WarningMessage is read from
					// whatever object the variable holds after that call.
					TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
					// LastError receives only the warning text here, with none of the row-index
					// detail that the format-error paths add.
					TransactionClient.LastError = transactionData.WarningMessage;
					throw iceLibException;
				}
			} //using (TraceTopics.OptimizerClientTrans.scope())
		} //QueryAgentByName2()
	} //OptimizerClientTrans
}
