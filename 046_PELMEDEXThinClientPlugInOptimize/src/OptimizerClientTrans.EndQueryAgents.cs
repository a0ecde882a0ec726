/*
 * Finishes an asynchronous agent query. It takes the completed transaction's data, turns each data
 * row of the agent result set into a CAgent in the output array, and then reads a success code
 * from result table 0. Table 1 holds the agent rows, unless it is a one-column "row count" set; in
 * that case it is skipped and the agents come from table 2. Every explicit failure first resets
 * the shared TransactionSettingsTransactionScope, stores a message in TransactionClient.LastError,
 * and throws IceLibException. The success path resets the same scope as its last step.
 */
using System;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerClientTrans
	{
		/// <summary>
		/// The result must be something TransactionClient.EndExecute can complete. On success
		/// p_AgentArray holds one CAgent per data row, in row order, and p_nSuccessCode holds table
		/// 0's value or 0. A bad result-set layout or a failed execution ends in IceLibException.
		/// Exceptions from Int64.Parse, DateTime.Parse and Convert also leave the method, because
		/// nothing here catches them.
		/// </summary>
		public void EndQueryAgents( IAsyncResult result, out CAgentArray p_AgentArray, out long p_nSuccessCode )
		{
			// The using block disposes the trace scope on every exit, including each throw below,
			// so scope tracing stays balanced.
			using ( ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope() )
			{
				TransactionData transactionData;

				// When EndExecute reports FALSE, no result tables are read at all; this branch
				// only logs, clears the outputs, resets the scope and throws.
				if( !TransactionClient.EndExecute( result, out transactionData ) )
				{
					TraceTopics.OptimizerClientTrans.error( "TransactionClient.EndExecute(result, out transactionData) returned FALSE" );
					// The caller's variables are set to null and 0 before the throw.
					p_AgentArray = null;
					p_nSuccessCode = 0;
					TransactionClient.TransactionSettingsTransactionScope.Reset();

					// The exception text is taken from TransactionExecutionErrorString before
					// LastError is overwritten, so the thrown message and LastError differ:
					// LastError ends up holding the transaction's warning message.
					IceLibException e = new IceLibException( TransactionClient.TransactionExecutionErrorString );
					TraceTopics.OptimizerClientTrans.error( "Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage );
					TransactionClient.LastError = transactionData.WarningMessage;
					throw e;
				}

				// Set up the output parameter.
				p_AgentArray = new CAgentArray();
				// Stays 0 unless table 0 supplies a non-empty value in column 3 and column 2 is
				// not 1 (see the end of the method).
				p_nSuccessCode = 0;

				// Transaction properties must be set before the transaction is initialized.
				if( TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
				{
					// The provider name is replaced only while the scope still holds the default
					// value, so a value already set on the scope is left alone.
					TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
				if( TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
				{
					// Same rule as the provider: ReadOnly becomes true only if it still equals the
					// default.
					TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse( "True" );
				}

				// Map results sets from the .tsp to the Output parameters of the method.
				TraceTopics.OptimizerClientTrans.note( "Result Sets: " );

				// Index 0 is reserved for the output-parameter table read after the loop, so the
				// agent data search starts at index 1.
				int curResultSet = 0;


				// Get Agents
				curResultSet++;
				// The three tests short-circuit, so Int64.Parse runs only on a table with at least
				// one row and exactly one column. Example: table 1 has one column whose first cell
				// is "2", so it is skipped and curResultSet becomes 2. With "5" in that cell, or
				// with two columns, table 1 is used for agents.
				if( ( transactionData.ResultSet.Tables[curResultSet].Rows.Count >= 1 )
					&& transactionData.ResultSet.Tables[curResultSet].Columns.Count == 1
					&& ( Int64.Parse( transactionData.ResultSet.Tables[curResultSet].Rows[0][0].ToString(), System.Globalization.CultureInfo.InvariantCulture ) ) == ( 2 ) )
				{
					// The trace message calls a table that passes this test a row count result
					// set.
					TraceTopics.OptimizerClientTrans.note( "Result set {} is a row count result set.  Skipping.", curResultSet );
					curResultSet++;
				}

				// Example: Tables.Count is 2 and table 1 was skipped, so curResultSet is 2, which
				// is not less than 2, and the method throws.
				if( !( curResultSet < transactionData.ResultSet.Tables.Count ) )
				{
					TransactionClient.TransactionSettingsTransactionScope.Reset();

					TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing IceLibException." );
					// The count in the message is Tables.Count - 1, the highest valid index, not
					// the number of tables. In the example above it reports index 2 against 1.
					TraceTopics.OptimizerClientTrans.note( "Error Details:  The current result set index ({}) is out of range for the number of result sets ({}) contained in transactionData.ResultSet.Tables[].", curResultSet, transactionData.ResultSet.Tables.Count - 1 );
					TransactionClient.LastError = "The current result set index (" + curResultSet + ") is out of range for the number of result sets (" + ( transactionData.ResultSet.Tables.Count - 1 ) + ") contained in transactionData.ResultSet.Tables[].";
					// The thrown text is the generic DataFormatErrorString; the detailed
					// explanation is only in LastError and the trace.
					throw new IceLibException( TransactionClient.DataFormatErrorString );
				}

				// The loop starts at row 1, so row 0 never becomes an agent. A table of 5 rows
				// yields 4 agents. With 0 or 1 rows the loop body never runs, no column checks
				// happen, and an empty array is returned.
				for( int i = 1; i < transactionData.ResultSet.Tables[curResultSet].Rows.Count; i++ )
				{
					// Each row gets a fresh CAgent. A field whose cell is empty keeps whatever
					// value the new CAgent already had.
					CAgent _Agent = new CAgent();

					// Columns.Count is the same for every row. In practice the table needs at
					// least 18 columns (indices 0 to 17), or the first data row fails at the first
					// missing index and nothing further is read.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 0 ) )
					{
						// A database null reaches here as DBNull, whose ToString gives an empty
						// string, so the ID becomes "" rather than null.
						_Agent.strAgentID = transactionData.ResultSet.Tables[curResultSet].Rows[i][0].ToString();
						// The logged index is the row index i, so the trace entry
						// "p_AgentArray[1]" describes array element 0.
						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_strAgentID = {}", i, _Agent.strAgentID );
					}
					else
					{
						// Every explicit error branch resets the scope before throwing, so
						// settings are not carried into the next transaction on the same client.
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Column 1 is copied as text with no empty check, like column 0.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 1 ) )
					{
						_Agent.strUserName = transactionData.ResultSet.Tables[curResultSet].Rows[i][1].ToString();
						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_strUserName = {}", i, _Agent.strUserName );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Column 2 is also copied as text; a null cell yields "".
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 2 ) )
					{
						_Agent.strShiftDefinitionID = transactionData.ResultSet.Tables[curResultSet].Rows[i][2].ToString();
						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_strShiftDefinitionID = {}", i, _Agent.strShiftDefinitionID );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Flag column: only its presence is enforced here, not its content.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 3 ) )
					{
						// Because DBNull.ToString returns an empty string, null cells take this
						// warning branch and leave the field untouched.
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_bHasConfiguration was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							// Only the exact text "1" gives true. Any other non-empty text gives
							// false, for example "0", "2" or "True".
							_Agent.bHasConfiguration = ( ( ( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][3].ToString() ) == ( "1" ) ) ) ? ( 1 ) : ( 0 ) ) != 0 ? true : false;
						}

						// Logged in both branches, so the trace shows the default value when the
						// cell was empty.
						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_bHasConfiguration = {}", i, _Agent.bHasConfiguration );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Same flag rule as column 3: empty leaves the field unset, "1" gives true,
					// anything else gives false.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 4 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_bUseMinimumPaidTime was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							_Agent.bUseMinimumPaidTime = ( ( ( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][4].ToString() ) == ( "1" ) ) ) ? ( 1 ) : ( 0 ) ) != 0 ? true : false;
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_bUseMinimumPaidTime = {}", i, _Agent.bUseMinimumPaidTime );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Numeric column: an empty cell leaves the field as it was, and any other text
					// must parse as a 64-bit integer.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 5 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_nMinimumPaidTime was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							// Invariant culture means "-30" or "1440" parse, while "12.5", "1,440"
							// or a value beyond Int64 throws FormatException or OverflowException
							// out of the method.
							_Agent.nMinimumPaidTime = ( Int64.Parse( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][5].ToString() ), System.Globalization.CultureInfo.InvariantCulture ) );
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_nMinimumPaidTime = {}", i, _Agent.nMinimumPaidTime );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Flag column 6 follows the same "1"-only rule as column 3.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 6 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_bUseDesiredMaximumPaidTime was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							// Example: a cell holding "1" sets the flag true; "Y" sets it false.
							_Agent.bUseDesiredMaximumPaidTime = ( ( ( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][6].ToString() ) == ( "1" ) ) ) ? ( 1 ) : ( 0 ) ) != 0 ? true : false;
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_bUseDesiredMaximumPaidTime = {}", i, _Agent.bUseDesiredMaximumPaidTime );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Numeric column 7 follows the same parse rules as column 5.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 7 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_nDesiredMaximumPaidTime was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							// Parsing uses invariant culture, so the result does not depend on the
							// machine's regional settings.
							_Agent.nDesiredMaximumPaidTime = ( Int64.Parse( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][7].ToString() ), System.Globalization.CultureInfo.InvariantCulture ) );
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_nDesiredMaximumPaidTime = {}", i, _Agent.nDesiredMaximumPaidTime );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Flag column 8 uses the same "1"-only rule.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 8 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][8].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][8].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_bUseMaximumPaidTime was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							_Agent.bUseMaximumPaidTime = ( ( ( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][8].ToString() ) == ( "1" ) ) ) ? ( 1 ) : ( 0 ) ) != 0 ? true : false;
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_bUseMaximumPaidTime = {}", i, _Agent.bUseMaximumPaidTime );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Numeric column 9 follows the same parse rules as column 5.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 9 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_nMaximumPaidTime was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							_Agent.nMaximumPaidTime = ( Int64.Parse( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][9].ToString() ), System.Globalization.CultureInfo.InvariantCulture ) );
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_nMaximumPaidTime = {}", i, _Agent.nMaximumPaidTime );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Flag column 10 uses the same "1"-only rule.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 10 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_bUseMinimumInterShiftTime was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							_Agent.bUseMinimumInterShiftTime = ( ( ( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][10].ToString() ) == ( "1" ) ) ) ? ( 1 ) : ( 0 ) ) != 0 ? true : false;
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_bUseMinimumInterShiftTime = {}", i, _Agent.bUseMinimumInterShiftTime );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Numeric column 11 follows the same parse rules as column 5.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 11 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_nMinimumInterShiftTime was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							_Agent.nMinimumInterShiftTime = ( Int64.Parse( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][11].ToString() ), System.Globalization.CultureInfo.InvariantCulture ) );
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_nMinimumInterShiftTime = {}", i, _Agent.nMinimumInterShiftTime );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (11) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (11) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Flag column 12 uses the same "1"-only rule.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 12 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_bUseMaximumDays was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							_Agent.bUseMaximumDays = ( ( ( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][12].ToString() ) == ( "1" ) ) ) ? ( 1 ) : ( 0 ) ) != 0 ? true : false;
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_bUseMaximumDays = {}", i, _Agent.bUseMaximumDays );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (12) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (12) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Numeric column 13 follows the same parse rules as column 5.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 13 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_nMaximumDays was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							_Agent.nMaximumDays = ( Int64.Parse( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][13].ToString() ), System.Globalization.CultureInfo.InvariantCulture ) );
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_nMaximumDays = {}", i, _Agent.nMaximumDays );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (13) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (13) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Column 14 is parsed as a 64-bit integer like the other numeric columns; an
					// empty cell leaves nSiteID unset.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 14 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][14].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][14].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_nSiteID was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							_Agent.nSiteID = ( Int64.Parse( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][14].ToString() ), System.Globalization.CultureInfo.InvariantCulture ) );
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_nSiteID = {}", i, _Agent.nSiteID );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (14) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (14) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Date column: an empty cell leaves dtModifyDateTimeUTC as it was.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 15 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_dtModifyDateTimeUTC was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							// The cell's text is parsed with invariant-culture rules. Text that
							// DateTime.Parse cannot read throws FormatException out of the method.
							_Agent.dtModifyDateTimeUTC = ( DateTime.Parse( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][15].ToString() ), System.Globalization.CultureInfo.InvariantCulture ) );
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_dtModifyDateTimeUTC = {}", i, _Agent.dtModifyDateTimeUTC );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (15) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (15) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Column 16 is copied as text with no empty check, so a null cell gives "".
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 16 ) )
					{
						_Agent.strModifierUserID = transactionData.ResultSet.Tables[curResultSet].Rows[i][16].ToString();
						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_strModifierUserID = {}", i, _Agent.strModifierUserID );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (16) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (16) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// Last column read: index 17, so 18 columns in total are required.
					if( transactionData.ResultSet.Tables[curResultSet].Columns.Count > ( 17 ) )
					{
						if( transactionData.ResultSet.Tables[curResultSet].Rows[i][17].ToString() == null
							|| transactionData.ResultSet.Tables[curResultSet].Rows[i][17].ToString() == "" )
						{
							TraceTopics.OptimizerClientTrans.warning( "p_AgentArray[{}].m_nVersion was NOT set from result set.  It's value was null or empty.", i );
						}
						else
						{
							// Same integer parse rules as the other numeric columns.
							_Agent.nVersion = ( Int64.Parse( ( transactionData.ResultSet.Tables[curResultSet].Rows[i][17].ToString() ), System.Globalization.CultureInfo.InvariantCulture ) );
						}

						TraceTopics.OptimizerClientTrans.note( "p_AgentArray[{}].m_nVersion = {}", i, _Agent.nVersion );
					}
					else
					{
						TransactionClient.TransactionSettingsTransactionScope.Reset();
	
						TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
						TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[curResultSet].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[curResultSet].Columns.Count );
						TransactionClient.LastError = "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
						throw new IceLibException( TransactionClient.DataFormatErrorString );
					}

					// An agent is added only after all 18 columns have been read, so a row that
					// fails partway never appears in the array.
					p_AgentArray.Add( _Agent );

				}	// for( int i = 1; i < transactionData.ResultSet.Tables[curResultSet].Rows.Count; i++ )
	

				// Determine values to return from output parameters...

				TraceTopics.OptimizerClientTrans.note( "Output parameters: " );
	
				// Determine input of the p_nSuccessCode parameter.
				if( transactionData.ResultSet.Tables[0].Rows.Count > 0 )
				{
					// Table 0 row 0 carries the output parameter. Column 2 must hold integer text,
					// or Convert.ToInt64 throws FormatException. A value of 1 there leaves the
					// code at 0, and the trace reports it as NULL. Example: column 2 "0" and
					// column 3 "5" give a success code of 5; column 2 "1" gives 0 whatever column
					// 3 holds.
					if( ( Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[0][2].ToString() ) ) == ( 1 ) )
					{
						TraceTopics.OptimizerClientTrans.note( "p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[0][3] = NULL" );
					}
					else if( transactionData.ResultSet.Tables[0].Rows[0][3].ToString().Length > 0 )
					{
						// Convert.ToInt64 is given the cell object itself, not its text.
						p_nSuccessCode = ( Convert.ToInt64( transactionData.ResultSet.Tables[0].Rows[0][3] ) );
						TraceTopics.OptimizerClientTrans.note( "p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[0][3] = {}", p_nSuccessCode );
					}
					else
					{
						// An empty column 3 also leaves p_nSuccessCode at its initial 0.
						TraceTopics.OptimizerClientTrans.note( "No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[0][3])" );
					}
				}
				else
				{
					// This check runs only after every agent row has been parsed, so a valid agent
					// table still ends in an exception when table 0 has no rows.
					TransactionClient.TransactionSettingsTransactionScope.Reset();
	
					TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
					TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count );
					TransactionClient.LastError = "Column index (0) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
					throw new IceLibException( TransactionClient.DataFormatErrorString );
				}
	
				// Success path: the scope is cleared here, so the next transaction starts from
				// default settings, including the provider and ReadOnly values set above.
				TransactionClient.TransactionSettingsTransactionScope.Reset();
			}	// using ( ScopeTrace scope = TraceTopics.OptimizerClientTrans.scope() )
		}	// EndQueryAgents(...)
	}
}
