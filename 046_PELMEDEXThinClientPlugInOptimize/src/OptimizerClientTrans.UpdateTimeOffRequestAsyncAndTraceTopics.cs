/*
 * Builds and runs an asynchronous update of one time-off request as a stored-procedure
 * transaction, then reads back its success code. BeginUpdateTimeOffRequest turns each field of the
 * request into an ordered TransactionParameter, appends one Results parameter and hands the
 * TransactionData to the shared TransactionClient. The IAsyncResult it returns must then be passed
 * to EndUpdateTimeOffRequest, which collects the finished TransactionData and reads the result
 * row. Both methods act on the TransactionClient's TransactionSettingsTransactionScope, and End
 * resets those settings on its success and reported-error paths. A nested trace topic supplies the
 * logging used by both methods.
 */
#region Using Directives
using System;
using System.Globalization;

using PELMEDEX.IceLib.Data.TransactionBuilder;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Connection;
#endregion

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class OptimizerClientTrans
    {


        #region Properties

        /// <summary>
        /// Property for TransactionClient object.
        /// Sets or gets the transaction client object for use on the wrapper
        /// </summary>
//         public TransactionClient TransactionClient{get;set;}  // declared once, in OptimizerClientTrans.cs

        #endregion

        #region Begin and End Methods

        /// <summary>
        /// Update a TimeOffRequest Begin method
        /// </summary>
        public IAsyncResult BeginUpdateTimeOffRequest( 
            AsyncCallback callback, 
            object state, 
            CTimeOffRequest    p_TimeOffRequest  )
        {

            // The trace scope is disposed when the method returns, including when an exception
            // leaves it.
            using ( OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope() ) {

				// Each call builds its own TransactionData, so parameter lists from separate calls
				// are never mixed.
				TransactionData transactionData = new TransactionData();
				transactionData.ProcedureName = "UpdateTimeOffRequest";
				transactionData.TransactionName = "spo_update_TimeOffRequest";

			    // Provider and ReadOnly are overwritten only while they still equal their
			    // defaults, so a value the caller put on the scope before this call is kept.
			    if( this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
				{
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
			    if( this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
				{
                    // Boolean.Parse("False") yields false, so the transaction is marked as not
                    // read-only.
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse( "False" );
				}
				
                #region Input Parameters
                
				// Position in Parameters matters: the seventeen inputs take indexes 0 to 16 and
				// the Results parameter takes index 17, which is the row End reads back. A null
				// p_TimeOffRequest throws NullReferenceException here, before anything is sent.
				TransactionParameter transactionParameter1 = new TransactionParameter();
				transactionParameter1.Type = ParameterType.Value;
				// A null string leaves Value unset, while the data type follows only the _NULL_
				// flag. So a null string whose flag is false is still typed String with no value,
				// and a non-null string whose flag is true is sent with its text but typed
				// Null_STRING.
				if(p_TimeOffRequest.strTimeOffRequestID != null)
                {
					transactionParameter1.Value = p_TimeOffRequest.strTimeOffRequestID.ToString();
                }
				if( p_TimeOffRequest.strTimeOffRequestID_NULL_ )
				{
					transactionParameter1.DataType = ParameterDataType.Null_STRING;
				}
				else 
				{
					transactionParameter1.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter1);
				
				TransactionParameter transactionParameter2 = new TransactionParameter();
				transactionParameter2.Type = ParameterType.Value;
				if(p_TimeOffRequest.strAgentID != null)
                {
					transactionParameter2.Value = p_TimeOffRequest.strAgentID.ToString();
                }
				if( p_TimeOffRequest.strAgentID_NULL_ )
				{
					transactionParameter2.DataType = ParameterDataType.Null_STRING;
				}
				else 
				{
					transactionParameter2.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter2);
				
				TransactionParameter transactionParameter3 = new TransactionParameter();
				transactionParameter3.Type = ParameterType.Value;
				if(p_TimeOffRequest.strSchedulingUnitID != null)
                {
					transactionParameter3.Value = p_TimeOffRequest.strSchedulingUnitID.ToString();
                }
				if( p_TimeOffRequest.strSchedulingUnitID_NULL_ )
				{
					transactionParameter3.DataType = ParameterDataType.Null_STRING;
				}
				else 
				{
					transactionParameter3.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter3);
				
				TransactionParameter transactionParameter4 = new TransactionParameter();
				transactionParameter4.Type = ParameterType.Value;
				// Number fields are always converted to text, even when flagged null; only the
				// DataType marks them null. For example, nRequestType 0 with its flag set gives
				// Value "0" and DataType Null_.
				transactionParameter4.Value = p_TimeOffRequest.nRequestType.ToString();
				if( p_TimeOffRequest.nRequestType_NULL_ )
				{
					transactionParameter4.DataType = ParameterDataType.Null_;
				}
				else 
				{
					transactionParameter4.DataType = ParameterDataType.Number;
				}
				transactionData.Parameters.Add(transactionParameter4);
				
				TransactionParameter transactionParameter5 = new TransactionParameter();
				transactionParameter5.Type = ParameterType.Value;
				transactionParameter5.Value = p_TimeOffRequest.nRequestState.ToString();
				if( p_TimeOffRequest.nRequestState_NULL_ )
				{
					transactionParameter5.DataType = ParameterDataType.Null_;
				}
				else 
				{
					transactionParameter5.DataType = ParameterDataType.Number;
				}
				transactionData.Parameters.Add(transactionParameter5);
				
				TransactionParameter transactionParameter6 = new TransactionParameter();
				transactionParameter6.Type = ParameterType.Value;
				transactionParameter6.Value = p_TimeOffRequest.nLength.ToString();
				if( p_TimeOffRequest.nLength_NULL_ )
				{
					transactionParameter6.DataType = ParameterDataType.Null_;
				}
				else 
				{
					transactionParameter6.DataType = ParameterDataType.Number;
				}
				transactionData.Parameters.Add(transactionParameter6);
				
				TransactionParameter transactionParameter7 = new TransactionParameter();
				transactionParameter7.Type = ParameterType.Value;
				// The escaped literals and the invariant culture give year-month-day
				// hour:minute:second.milliseconds on a 24-hour clock regardless of the current
				// culture. The text is produced even when the flag selects Null_DATETIME.
				transactionParameter7.Value = p_TimeOffRequest.dtStartDateTimeUTC.ToString( "yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo );
				if( p_TimeOffRequest.dtStartDateTimeUTC_NULL_ )
				{
					transactionParameter7.DataType = ParameterDataType.Null_DATETIME;
				}
				else 
				{
					transactionParameter7.DataType = ParameterDataType.Datetime;
				}
				transactionData.Parameters.Add(transactionParameter7);
				
				TransactionParameter transactionParameter8 = new TransactionParameter();
				transactionParameter8.Type = ParameterType.Value;
				transactionParameter8.Value = p_TimeOffRequest.dtEndDateTimeUTC.ToString( "yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo );
				if( p_TimeOffRequest.dtEndDateTimeUTC_NULL_ )
				{
					transactionParameter8.DataType = ParameterDataType.Null_DATETIME;
				}
				else 
				{
					transactionParameter8.DataType = ParameterDataType.Datetime;
				}
				transactionData.Parameters.Add(transactionParameter8);
				
				TransactionParameter transactionParameter9 = new TransactionParameter();
				transactionParameter9.Type = ParameterType.Value;
				// bool.ToString() gives "True" or "False", with a capital first letter.
				transactionParameter9.Value = p_TimeOffRequest.bPaidTime.ToString();
				if( p_TimeOffRequest.bPaidTime_NULL_ )
				{
					transactionParameter9.DataType = ParameterDataType.Null_BOOL;
				}
				else 
				{
					transactionParameter9.DataType = ParameterDataType.Bool;
				}
				transactionData.Parameters.Add(transactionParameter9);
				
				TransactionParameter transactionParameter10 = new TransactionParameter();
				transactionParameter10.Type = ParameterType.Value;
				if(p_TimeOffRequest.strDescription != null)
                {
					transactionParameter10.Value = p_TimeOffRequest.strDescription.ToString();
                }
				if( p_TimeOffRequest.strDescription_NULL_ )
				{
					transactionParameter10.DataType = ParameterDataType.Null_STRING;
				}
				else 
				{
					transactionParameter10.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter10);
				
				TransactionParameter transactionParameter11 = new TransactionParameter();
				transactionParameter11.Type = ParameterType.Value;
				if(p_TimeOffRequest.strSubmitterUserID != null)
                {
					transactionParameter11.Value = p_TimeOffRequest.strSubmitterUserID.ToString();
                }
				if( p_TimeOffRequest.strSubmitterUserID_NULL_ )
				{
					transactionParameter11.DataType = ParameterDataType.Null_STRING;
				}
				else 
				{
					transactionParameter11.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter11);
				
				TransactionParameter transactionParameter12 = new TransactionParameter();
				transactionParameter12.Type = ParameterType.Value;
				transactionParameter12.Value = p_TimeOffRequest.dtSubmittedDateTimeUTC.ToString( "yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo );
				if( p_TimeOffRequest.dtSubmittedDateTimeUTC_NULL_ )
				{
					transactionParameter12.DataType = ParameterDataType.Null_DATETIME;
				}
				else 
				{
					transactionParameter12.DataType = ParameterDataType.Datetime;
				}
				transactionData.Parameters.Add(transactionParameter12);
				
				TransactionParameter transactionParameter13 = new TransactionParameter();
				transactionParameter13.Type = ParameterType.Value;
				if(p_TimeOffRequest.strReviewerUserID != null)
                {
					transactionParameter13.Value = p_TimeOffRequest.strReviewerUserID.ToString();
                }
				if( p_TimeOffRequest.strReviewerUserID_NULL_ )
				{
					transactionParameter13.DataType = ParameterDataType.Null_STRING;
				}
				else 
				{
					transactionParameter13.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter13);
				
				TransactionParameter transactionParameter14 = new TransactionParameter();
				transactionParameter14.Type = ParameterType.Value;
				transactionParameter14.Value = p_TimeOffRequest.dtReviewedDateTimeUTC.ToString( "yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo );
				if( p_TimeOffRequest.dtReviewedDateTimeUTC_NULL_ )
				{
					transactionParameter14.DataType = ParameterDataType.Null_DATETIME;
				}
				else 
				{
					transactionParameter14.DataType = ParameterDataType.Datetime;
				}
				transactionData.Parameters.Add(transactionParameter14);
				
				TransactionParameter transactionParameter15 = new TransactionParameter();
				transactionParameter15.Type = ParameterType.Value;
				transactionParameter15.Value = p_TimeOffRequest.dtModifyDateTimeUTC.ToString( "yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", DateTimeFormatInfo.InvariantInfo );
				if( p_TimeOffRequest.dtModifyDateTimeUTC_NULL_ )
				{
					transactionParameter15.DataType = ParameterDataType.Null_DATETIME;
				}
				else 
				{
					transactionParameter15.DataType = ParameterDataType.Datetime;
				}
				transactionData.Parameters.Add(transactionParameter15);
				
				TransactionParameter transactionParameter16 = new TransactionParameter();
				transactionParameter16.Type = ParameterType.Value;
				if(p_TimeOffRequest.strModifierUserID != null)
                {
					transactionParameter16.Value = p_TimeOffRequest.strModifierUserID.ToString();
                }
				if( p_TimeOffRequest.strModifierUserID_NULL_ )
				{
					transactionParameter16.DataType = ParameterDataType.Null_STRING;
				}
				else 
				{
					transactionParameter16.DataType = ParameterDataType.String;
				}
				transactionData.Parameters.Add(transactionParameter16);
				
				TransactionParameter transactionParameter17 = new TransactionParameter();
				transactionParameter17.Type = ParameterType.Value;
				// nVersion is the last input, at index 16.
				transactionParameter17.Value = p_TimeOffRequest.nVersion.ToString();
				if( p_TimeOffRequest.nVersion_NULL_ )
				{
					transactionParameter17.DataType = ParameterDataType.Null_;
				}
				else 
				{
					transactionParameter17.DataType = ParameterDataType.Number;
				}
				transactionData.Parameters.Add(transactionParameter17);
				
                #endregion
                //Add a "Results" TransactionParameter for every return value in the stored procedure
				TransactionParameter transactionParameter18 = new TransactionParameter();
				// The Results parameter carries no value; it reserves index 17 for the returned
				// success code.
				transactionParameter18.Type = ParameterType.Results;
				transactionParameter18.DataType = ParameterDataType.Number;
				transactionData.Parameters.Add(transactionParameter18);

				// Logs the whole parameter list at verbose level before execution.
				OptimizerClientTrans.TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {}, with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString() );

			    // Returns without waiting for the transaction; the trace scope closes here, not
			    // when execution completes.
			    return this.TransactionClient.BeginExecute( transactionData, callback, state );
            }
        }

        /// <summary>
        /// Update a TimeOffRequest End Method
        /// </summary>
        public void EndUpdateTimeOffRequest(
            IAsyncResult result,
            out long   p_nSuccessCode    )
        {
	        using ( OptimizerClientTrans.TraceTopics.OptimizerClientTrans.scope() ) {
                TransactionData transactionData;
                // When EndExecute reports failure, it still hands back the TransactionData, whose
                // WarningMessage is used below.
                if( !this.TransactionClient.EndExecute( result, out transactionData ) )
                {
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error( "TransactionClient.EndExecute(result, out transactionData) returned FALSE" );
				    p_nSuccessCode = 0;
                    // The scope settings are reset before throwing, so the next Begin starts from
                    // the defaults and reapplies the provider and read-only values.
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    IceLibException iceLibException = new IceLibException(
                        this.TransactionClient.TransactionExecutionErrorString );
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error( "Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage );

                    // LastError receives the warning message, while the thrown exception carries
                    // TransactionExecutionErrorString, so callers see two different texts.
                    this.TransactionClient.LastError = transactionData.WarningMessage;
                    throw iceLibException;
                }
				
		        // The success code defaults to 0 and stays 0 when the returned value is flagged
		        // null or is empty.
		        p_nSuccessCode = 0;

			    if( this.TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider )
				{
                    this.TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
				}
			    if( this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly )
				{
                    this.TransactionClient.TransactionSettingsTransactionScope.ReadOnly = Boolean.Parse( "False" );
				}
				
				//Parsing out the output parameters
	            OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note( "Output parameters: ");
				
				// At least 18 rows are needed, because row index 17 lines up with the Results
				// parameter that Begin adds eighteenth.
				if ( transactionData.ResultSet.Tables[0].Rows.Count > 17  )
                {
                    // A value of 1 in column 2 is treated as a null flag, and column 3 holds the
                    // value. Text that is not numeric in either cell makes Convert.ToInt64 throw
                    // FormatException out of the method before the Reset below runs.
                    if ( Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][2].ToString()) == 1  )
                    {
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note( "p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[17][3] = NULL");
                    }
                    else if ( transactionData.ResultSet.Tables[0].Rows[17][3].ToString().Length > 0  )
                    {
                        // For example, a cell holding "1" sets p_nSuccessCode to 1.
                        p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[17][3]);
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note( "p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[17][3] = {}", p_nSuccessCode  );
                    }
					else
					{
                        OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note( "No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[17][3])");
					}
                }
                else
                {
                    this.TransactionClient.TransactionSettingsTransactionScope.Reset();
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.error( "The result set format contained an error.  Throwing exception." );
                    OptimizerClientTrans.TraceTopics.OptimizerClientTrans.note( "Error Details:  Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count  );
                    this.TransactionClient.LastError =
                        "Column index (17) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " +
                        transactionData.ResultSet.Tables[1].Columns.Count + ".";
                    // A short result set uses DataFormatErrorString, keeping it apart from the
                    // execution failure above.
                    throw new IceLibException( this.TransactionClient.DataFormatErrorString );
                }
            
                // Resetting on success means the next call reapplies the provider and read-only
                // values from their defaults.
                this.TransactionClient.TransactionSettingsTransactionScope.Reset();
            }
        }

        #endregion


        #region Trace Topics
        /// <summary>
        /// The handle is registered once, by topic name, when the type's statics initialize, and
        /// get_handle returns that same handle for every instance.
        /// </summary>
        private class OptimizerClientTransTopic : TopicTracer
        {
            public static int hdl = I3Trace.initialize_topic("OptimizerClientTrans");
            public override int get_handle()  // 051's TopicTracer asks for the handle by this method
            {
                return hdl;
            }
        }
        /// <summary>
        /// The static constructor runs Init before any member is first used, and the _Init flag
        /// makes later Init calls skip initialize_default_sinks.
        /// </summary>
        private static class TraceTopics
        {
            private static bool _Init = false;
            private static OptimizerClientTransTopic _OptimizerClientTrans = new OptimizerClientTransTopic();
            static TraceTopics()
            {
                Init();
            }
            public static void Init()
            {
                if (!_Init)
                {
                    I3Trace.initialize_default_sinks();
                    _Init = true;
                }
            }
            /// <summary>
            /// Every trace call in this class goes through this single shared topic instance.
            /// </summary>
            public static OptimizerClientTransTopic OptimizerClientTrans { get { return _OptimizerClientTrans; } }
        }
        #endregion
    }
}
