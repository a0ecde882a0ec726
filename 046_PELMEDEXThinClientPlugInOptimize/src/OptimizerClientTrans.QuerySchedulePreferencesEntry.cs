/*
 * Runs one read-only stored transaction that fetches a single schedule preferences entry by its ID
 * and copies the returned values back into the caller's entry object and success code. Any scope
 * settings still at their defaults are filled in on the shared TransactionClient. The method then
 * builds one input parameter and ten output parameters, executes, and reads rows 1 through 10 of
 * the first result table in that same order. Column 2 of each row decides whether the matching
 * field is flagged null, and column 3 carries its value. The scope is reset before every return
 * and every throw that this method raises itself, so this query's settings do not carry over to
 * the next call on the same TransactionClient.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Windows.Forms;

using System.Globalization;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
  public partial class OptimizerClientTrans
  {
    /// <summary>
    /// This must be assigned before any query. Every method reads scope settings and error strings
    /// from it and writes LastError into it.
    /// </summary>
//     public TransactionClient TransactionClient  // declared once, in OptimizerClientTrans.cs
//     {
//       get; set;
//     }
    
  #region QuerySchedulePreferencesEntry Method
  public void QuerySchedulePreferencesEntry(
    string p_strSchedulePreferencesEntryID, 
    ref CSchedulePreferencesEntry p_SchedulePreferencesEntry, 
    ref Int64     p_nSuccessCode)
    {
      // The using block disposes the trace scope on every way out of the method, including the
      // exceptions thrown further down.
      using(TraceTopics.OptimizerClientTrans.scope())
      {
          
        // This object carries the procedure name, the transaction name and the ordered parameter
        // list into TransactionClient.Execute. Because it is passed by ref, the same variable is
        // then read for ResultSet and WarningMessage.
        TransactionData transactionData = new TransactionData();
        transactionData.ProcedureName = "QuerySchedulePreferencesEntry";
        transactionData.TransactionName = "spo_qry_SchedPrefsEntry";
        // The provider is replaced only while it still equals the library default. A caller that
        // set a different provider on the shared scope before calling keeps its own choice for
        // this query.
        if (TransactionClient.TransactionSettingsTransactionScope.Provider == TransactionSettingDefaults.Provider)
        {
          TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.I3DBTranSPProvider.1";
        }
        // ReadOnly follows the same rule. bool.Parse("True") yields true, so the query is marked
        // read-only unless the caller already set a non-default value.
        if (TransactionClient.TransactionSettingsTransactionScope.ReadOnly == TransactionSettingDefaults.ReadOnly)
        {
          TransactionClient.TransactionSettingsTransactionScope.ReadOnly = bool.Parse("True");
        }
        // Parameter order matters. This input is added first and every output follows it, one per
        // field. The result rows are read back by fixed index from 1 to 10, and row 0 is never
        // read.
        TransactionParameter transactionParameter = new TransactionParameter();
        transactionParameter.Type = ParameterType.Input;
        // A null ID still adds the parameter but leaves its Value as a freshly constructed
        // TransactionParameter holds it. Nothing here rejects a null or empty ID before execution.
        if (p_strSchedulePreferencesEntryID != null)
        {
          transactionParameter.Value = p_strSchedulePreferencesEntryID.ToString();
        }
        transactionParameter.DataType = ParameterDataType.String;
        
        transactionData.Parameters.Add(transactionParameter);
        // Output parameters get a direction and a DataType but no Value. Each one picks the Null
        // variant of its type when the caller's entry already has the matching _NULL_ flag set, so
        // the flags passed in shape the request. Those same flags are overwritten from the result
        // later.
        TransactionParameter transactionParameter1 = new TransactionParameter();
        transactionParameter1.Type = ParameterType.Output;
        // For example, an entry whose strSchedulePreferencesEntryID_NULL_ is true makes this
        // output NullString. A false flag makes it plain String.
        if (p_SchedulePreferencesEntry.strSchedulePreferencesEntryID_NULL_)
        {
          transactionParameter1.DataType = ParameterDataType.NullString;
        }
        else
        {
          transactionParameter1.DataType = ParameterDataType.String;
        }
        
        transactionData.Parameters.Add(transactionParameter1);
        // The agent ID output follows the same flag-driven choice between NullString and String.
        TransactionParameter transactionParameter2 = new TransactionParameter();
        transactionParameter2.Type = ParameterType.Output;
        if (p_SchedulePreferencesEntry.strAgentID_NULL_)
        {
          transactionParameter2.DataType = ParameterDataType.NullString;
        }
        else
        {
          transactionParameter2.DataType = ParameterDataType.String;
        }
        
        transactionData.Parameters.Add(transactionParameter2);
        // The entry name output is the third String-family output, and it matches result row 3.
        TransactionParameter transactionParameter3 = new TransactionParameter();
        transactionParameter3.Type = ParameterType.Output;
        if (p_SchedulePreferencesEntry.strEntryName_NULL_)
        {
          transactionParameter3.DataType = ParameterDataType.NullString;
        }
        else
        {
          transactionParameter3.DataType = ParameterDataType.String;
        }
        
        transactionData.Parameters.Add(transactionParameter3);
        // The start timestamp selects NullDateTime or DateTime from dtStartDateTimeUTC_NULL_. The
        // stop and modify timestamps below use the same rule.
        TransactionParameter transactionParameter4 = new TransactionParameter();
        transactionParameter4.Type = ParameterType.Output;
        if (p_SchedulePreferencesEntry.dtStartDateTimeUTC_NULL_)
        {
          transactionParameter4.DataType = ParameterDataType.NullDateTime;
        }
        else
        {
          transactionParameter4.DataType = ParameterDataType.DateTime;
        }
        
        transactionData.Parameters.Add(transactionParameter4);
        TransactionParameter transactionParameter5 = new TransactionParameter();
        transactionParameter5.Type = ParameterType.Output;
        if (p_SchedulePreferencesEntry.dtStopDateTimeUTC_NULL_)
        {
          transactionParameter5.DataType = ParameterDataType.NullDateTime;
        }
        else
        {
          transactionParameter5.DataType = ParameterDataType.DateTime;
        }
        
        transactionData.Parameters.Add(transactionParameter5);
        // The default flag is declared Boolean or NullBoolean. Its result row is later turned into
        // a bool by text comparison, not by the declared type.
        TransactionParameter transactionParameter6 = new TransactionParameter();
        transactionParameter6.Type = ParameterType.Output;
        if (p_SchedulePreferencesEntry.bIsDefault_NULL_)
        {
          transactionParameter6.DataType = ParameterDataType.NullBoolean;
        }
        else
        {
          transactionParameter6.DataType = ParameterDataType.Boolean;
        }
        
        transactionData.Parameters.Add(transactionParameter6);
        TransactionParameter transactionParameter7 = new TransactionParameter();
        transactionParameter7.Type = ParameterType.Output;
        if (p_SchedulePreferencesEntry.dtModifyDateTimeUTC_NULL_)
        {
          transactionParameter7.DataType = ParameterDataType.NullDateTime;
        }
        else
        {
          transactionParameter7.DataType = ParameterDataType.DateTime;
        }
        
        transactionData.Parameters.Add(transactionParameter7);
        // The modifier user ID output matches result row 8.
        TransactionParameter transactionParameter8 = new TransactionParameter();
        transactionParameter8.Type = ParameterType.Output;
        if (p_SchedulePreferencesEntry.strModifierUserID_NULL_)
        {
          transactionParameter8.DataType = ParameterDataType.NullString;
        }
        else
        {
          transactionParameter8.DataType = ParameterDataType.String;
        }
        
        transactionData.Parameters.Add(transactionParameter8);
        // The version is declared Int32 or NullInt32 here, but its result cell is read back with
        // Convert.ToInt64 into nVersion.
        TransactionParameter transactionParameter9 = new TransactionParameter();
        transactionParameter9.Type = ParameterType.Output;
        if (p_SchedulePreferencesEntry.nVersion_NULL_)
        {
          transactionParameter9.DataType = ParameterDataType.NullInt32;
        }
        else
        {
          transactionParameter9.DataType = ParameterDataType.Int32;
        }
        
        transactionData.Parameters.Add(transactionParameter9);
        // The final output has no null variant and is always declared Int32. Its result row, index
        // 10, supplies p_nSuccessCode.
        TransactionParameter transactionParameter10 = new TransactionParameter();
        transactionParameter10.Type = ParameterType.Output;
        transactionParameter10.DataType = ParameterDataType.Int32;
        
        transactionData.Parameters.Add(transactionParameter10);
        // At verbose level, the full parameter list is written to the trace before the call.
        TraceTopics.OptimizerClientTrans.verbose("Executing Transaction {} with transaction data: \r\n{}", transactionData.TransactionName, transactionData.ToString());
        // When Execute returns false, this block is skipped and control reaches the
        // execution-error path at the end of the method.
        if (TransactionClient.Execute( ref transactionData))
        {
          TraceTopics.OptimizerClientTrans.note("Output parameters: ");
          // Each output is guarded by a row-count check, because row n exists only when Rows.Count
          // > n. For example, a result with 4 rows fills rows 1 to 3 into the entry and then
          // throws at the check for row 4. The assignments already made to the ref entry stay in
          // place when that exception leaves.
          if (transactionData.ResultSet.Tables[0].Rows.Count > 1)
          {
            // Column 2 is converted through its string form to Int64 and compared with 7 for the
            // string fields. When it is equal, the null flag is set and the value field is left as
            // it was. Text that is not numeric makes Convert.ToInt64 throw FormatException out of
            // the method.
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[1][2].ToString()) == 7)
            {
              p_SchedulePreferencesEntry.strSchedulePreferencesEntryID_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.strSchedulePreferencesEntryID:  transactionData.ResultSet.Tables[0].Rows[1][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.strSchedulePreferencesEntryID_NULL_ = false;
              // An empty column 3 clears the null flag but assigns nothing. The caller then sees a
              // non-null flag beside whatever string the entry held before the call.
              if (transactionData.ResultSet.Tables[0].Rows[1][3].ToString().Length > 0)
              {
                p_SchedulePreferencesEntry.strSchedulePreferencesEntryID = transactionData.ResultSet.Tables[0].Rows[1][3].ToString();
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.strSchedulePreferencesEntryID: transactionData.ResultSet.Tables[0].Rows[1][3] = {}", p_SchedulePreferencesEntry.strSchedulePreferencesEntryID);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.strSchedulePreferencesEntryID (transactionData.ResultSet.Tables[0].Rows[1][3])");
              }
            }
          }
          else
          {
            // Before throwing on a short result, the scope is reset so the shared
            // TransactionClient does not keep this query's provider and read-only settings.
            // LastError receives the detailed text, while the exception carries only the generic
            // DataFormatErrorString.
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (1) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          // The agent ID comes from row 2, using the same 7 marker in column 2 and the same
          // empty-value rule.
          if (transactionData.ResultSet.Tables[0].Rows.Count > 2)
          {
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[2][2].ToString()) == 7)
            {
              p_SchedulePreferencesEntry.strAgentID_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.strAgentID:  transactionData.ResultSet.Tables[0].Rows[2][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.strAgentID_NULL_ = false;
              // Only nonempty text replaces strAgentID. An empty cell leaves the caller's previous
              // value in place.
              if (transactionData.ResultSet.Tables[0].Rows[2][3].ToString().Length > 0)
              {
                p_SchedulePreferencesEntry.strAgentID = transactionData.ResultSet.Tables[0].Rows[2][3].ToString();
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.strAgentID: transactionData.ResultSet.Tables[0].Rows[2][3] = {}", p_SchedulePreferencesEntry.strAgentID);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.strAgentID (transactionData.ResultSet.Tables[0].Rows[2][3])");
              }
            }
          }
          else
          {
            // Each short-result branch repeats the same reset, trace, LastError and throw
            // sequence, differing only in the index it reports.
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (2) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          // The entry name is read from row 3 with the same string rules as rows 1 and 2.
          if (transactionData.ResultSet.Tables[0].Rows.Count > 3)
          {
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[3][2].ToString()) == 7)
            {
              p_SchedulePreferencesEntry.strEntryName_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.strEntryName:  transactionData.ResultSet.Tables[0].Rows[3][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.strEntryName_NULL_ = false;
              if (transactionData.ResultSet.Tables[0].Rows[3][3].ToString().Length > 0)
              {
                p_SchedulePreferencesEntry.strEntryName = transactionData.ResultSet.Tables[0].Rows[3][3].ToString();
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.strEntryName: transactionData.ResultSet.Tables[0].Rows[3][3] = {}", p_SchedulePreferencesEntry.strEntryName);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.strEntryName (transactionData.ResultSet.Tables[0].Rows[3][3])");
              }
            }
          }
          else
          {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (3) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          if (transactionData.ResultSet.Tables[0].Rows.Count > 4)
          {
            // The date rows use 11, not 7, as the value in column 2 that flags the field as null.
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[4][2].ToString()) == 11)
            {
              p_SchedulePreferencesEntry.dtStartDateTimeUTC_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.dtStartDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[4][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.dtStartDateTimeUTC_NULL_ = false;
              if (transactionData.ResultSet.Tables[0].Rows[4][3].ToString().Length > 0)
              {
                // DateTime.Parse with InvariantCulture reads the text the same way whatever the
                // client machine's regional settings are. Text it cannot parse throws
                // FormatException out of the method, and by then rows 1 to 3 have already been
                // written into the entry.
                p_SchedulePreferencesEntry.dtStartDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[4][3].ToString(), CultureInfo.InvariantCulture);
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.dtStartDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[4][3] = {}", p_SchedulePreferencesEntry.dtStartDateTimeUTC);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.dtStartDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[4][3])");
              }
            }
          }
          else
          {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (4) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          // The stop timestamp comes from row 5 and follows the same date rules as the start
          // timestamp in row 4.
          if (transactionData.ResultSet.Tables[0].Rows.Count > 5)
          {
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[5][2].ToString()) == 11)
            {
              p_SchedulePreferencesEntry.dtStopDateTimeUTC_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.dtStopDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[5][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.dtStopDateTimeUTC_NULL_ = false;
              if (transactionData.ResultSet.Tables[0].Rows[5][3].ToString().Length > 0)
              {
                // The parsed value replaces dtStopDateTimeUTC only when the cell text is nonempty.
                p_SchedulePreferencesEntry.dtStopDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[5][3].ToString(), CultureInfo.InvariantCulture);
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.dtStopDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[5][3] = {}", p_SchedulePreferencesEntry.dtStopDateTimeUTC);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.dtStopDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[5][3])");
              }
            }
          }
          else
          {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (5) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          if (transactionData.ResultSet.Tables[0].Rows.Count > 6)
          {
            // The boolean row, the version row and the success-code row all compare column 2 with
            // 1 to decide null. This differs from both the string marker and the date marker.
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[6][2].ToString()) == 1)
            {
              p_SchedulePreferencesEntry.bIsDefault_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.bIsDefault:  transactionData.ResultSet.Tables[0].Rows[6][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.bIsDefault_NULL_ = false;
              if (transactionData.ResultSet.Tables[0].Rows[6][3].ToString().Length > 0)
              {
                // Only the exact text "1" yields true. For example, "1" maps to byte 1, which is
                // nonzero, so the result is true. "0", "True" or any other nonempty text maps to
                // byte 0 and gives false.
                p_SchedulePreferencesEntry.bIsDefault = ((transactionData.ResultSet.Tables[0].Rows[6][3].ToString() == "1" ? (byte)1 : (byte)0) != 0 ? true : false);
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.bIsDefault: transactionData.ResultSet.Tables[0].Rows[6][3] = {}", p_SchedulePreferencesEntry.bIsDefault);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.bIsDefault (transactionData.ResultSet.Tables[0].Rows[6][3])");
              }
            }
          }
          else
          {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (6) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          // The modify timestamp is row 7 and is parsed with the invariant culture like the other
          // two dates.
          if (transactionData.ResultSet.Tables[0].Rows.Count > 7)
          {
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[7][2].ToString()) == 11)
            {
              p_SchedulePreferencesEntry.dtModifyDateTimeUTC_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[7][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.dtModifyDateTimeUTC_NULL_ = false;
              if (transactionData.ResultSet.Tables[0].Rows[7][3].ToString().Length > 0)
              {
                p_SchedulePreferencesEntry.dtModifyDateTimeUTC = DateTime.Parse(transactionData.ResultSet.Tables[0].Rows[7][3].ToString(), CultureInfo.InvariantCulture);
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.dtModifyDateTimeUTC: transactionData.ResultSet.Tables[0].Rows[7][3] = {}", p_SchedulePreferencesEntry.dtModifyDateTimeUTC);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.dtModifyDateTimeUTC (transactionData.ResultSet.Tables[0].Rows[7][3])");
              }
            }
          }
          else
          {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (7) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          // The modifier user ID is row 8 and uses the string null marker 7.
          if (transactionData.ResultSet.Tables[0].Rows.Count > 8)
          {
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[8][2].ToString()) == 7)
            {
              p_SchedulePreferencesEntry.strModifierUserID_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.strModifierUserID:  transactionData.ResultSet.Tables[0].Rows[8][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.strModifierUserID_NULL_ = false;
              if (transactionData.ResultSet.Tables[0].Rows[8][3].ToString().Length > 0)
              {
                p_SchedulePreferencesEntry.strModifierUserID = transactionData.ResultSet.Tables[0].Rows[8][3].ToString();
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.strModifierUserID: transactionData.ResultSet.Tables[0].Rows[8][3] = {}", p_SchedulePreferencesEntry.strModifierUserID);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.strModifierUserID (transactionData.ResultSet.Tables[0].Rows[8][3])");
              }
            }
          }
          else
          {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (8) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          // The version is row 9 and uses the null marker 1, like the boolean row.
          if (transactionData.ResultSet.Tables[0].Rows.Count > 9)
          {
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][2].ToString()) == 1)
            {
              p_SchedulePreferencesEntry.nVersion_NULL_ = true;
              TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.nVersion:  transactionData.ResultSet.Tables[0].Rows[9][3] = NULL");
            }
            else
            {
              p_SchedulePreferencesEntry.nVersion_NULL_ = false;
              if (transactionData.ResultSet.Tables[0].Rows[9][3].ToString().Length > 0)
              {
                // Convert.ToInt64 is applied to the cell object itself rather than its string
                // form. A value that cannot be converted throws out of the method.
                p_SchedulePreferencesEntry.nVersion = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[9][3]);
                TraceTopics.OptimizerClientTrans.note("p_SchedulePreferencesEntry.nVersion: transactionData.ResultSet.Tables[0].Rows[9][3] = {}", p_SchedulePreferencesEntry.nVersion);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_SchedulePreferencesEntry.nVersion (transactionData.ResultSet.Tables[0].Rows[9][3])");
              }
            }
          }
          else
          {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (9) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          // The success code needs at least 11 rows in the first table. Fewer rows fail here even
          // after every entry field has been filled.
          if (transactionData.ResultSet.Tables[0].Rows.Count > 10)
          {
            // p_nSuccessCode has no _NULL_ flag to set. A null marker, or an empty cell, only
            // writes a trace line and leaves the caller's value unchanged.
            if (Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][2].ToString()) == 1)
            {
              TraceTopics.OptimizerClientTrans.note("p_nSuccessCode:  transactionData.ResultSet.Tables[0].Rows[10][3] = NULL");
            }
            else
            {
              if (transactionData.ResultSet.Tables[0].Rows[10][3].ToString().Length > 0)
              {
                // The cell object is converted straight to Int64 and stored in the ref argument.
                // How the caller should read its value is not decided in this method.
                p_nSuccessCode = Convert.ToInt64(transactionData.ResultSet.Tables[0].Rows[10][3]);
                TraceTopics.OptimizerClientTrans.note("p_nSuccessCode: transactionData.ResultSet.Tables[0].Rows[10][3] = {}", p_nSuccessCode);
              }
              else
              {
                TraceTopics.OptimizerClientTrans.note("No Value Returned for p_nSuccessCode (transactionData.ResultSet.Tables[0].Rows[10][3])");
              }
            }
          }
          else
          {
            TransactionClient.TransactionSettingsTransactionScope.Reset();
            TraceTopics.OptimizerClientTrans.error("The result set format contained an error.  Throwing exception.");
            TraceTopics.OptimizerClientTrans.note("Error Details:  Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is {}", transactionData.ResultSet.Tables[1].Columns.Count);
            TransactionClient.LastError = "Column index (10) out of range for transactionData.ResultSet.Tables[1].Columns.Count.  Column count is " + transactionData.ResultSet.Tables[1].Columns.Count + ".";
            throw new IceLibException(TransactionClient.DataFormatErrorString);
          }
          // The success path also resets the shared scope before returning, so this query's
          // provider and read-only settings do not carry over.
          TransactionClient.TransactionSettingsTransactionScope.Reset();
          return;
        }
        // This point is reached only when Execute returned false. The reset comes first so that a
        // caller catching the exception finds the scope already restored.
        TransactionClient.TransactionSettingsTransactionScope.Reset();
        
        // The exception carries only the generic TransactionExecutionErrorString. The
        // transaction's own WarningMessage goes to the error trace and to LastError, where a
        // caller can read the detail after catching.
        IceLibException iceLibException = new IceLibException(TransactionClient.TransactionExecutionErrorString);
        TraceTopics.OptimizerClientTrans.error("Error executing transaction.  Throwing IceLibException.  Message:  {}", transactionData.WarningMessage);
        // LastError is overwritten on every failure path in this method, so it holds only the most
        // recent error reported through this TransactionClient.
        TransactionClient.LastError = transactionData.WarningMessage;
        throw iceLibException;
      }
    }
  #endregion
  }
}
