// Stand-in for the vendor client SDK (PELMEDEX.IceLib): runs stored-procedure transactions on the stand-in server's
// transaction server (procedures answered by the handlers the server registered by name).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Data.TransactionBuilder
{
    public class TransactionClient
    {
        private readonly Session m_Session;
        private readonly TransactionSettings m_Transaction = new TransactionSettings();
        private readonly TransactionSettings m_Global = new TransactionSettings();
        private delegate TransactionData RunDelegate(TransactionData data);

        public TransactionClient(Session session)
        {
            if (session == null) throw new ArgumentNullException("session");
            m_Session = session;
        }

        /// <summary>Settings of the next transaction (Reset after it); they win over the global ones where they differ from the defaults.</summary>
        public TransactionSettings TransactionSettingsTransactionScope { get { return m_Transaction; } }
        public TransactionSettings TransactionSettingsGlobalScope { get { return m_Global; } }
        public string LastError { get; set; }
        public string DataFormatErrorString { get { return "The data returned from the transaction server was not formatted correctly."; } }
        public string TransactionExecutionErrorString { get { return "The transaction failed: " + LastError; } }

        /// <summary>Runs the transaction; on success fills its ResultSet, else its WarningMessage (and LastError) and returns false.</summary>
        public bool Execute(ref TransactionData transactionData)
        {
            if (transactionData == null) throw new ArgumentNullException("transactionData");
            try
            {
                m_Session.CheckSession();
                string provider = m_Transaction.Provider != TransactionSettingDefaults.Provider ? m_Transaction.Provider : m_Global.Provider;
                IList<string> values = transactionData.Parameters.Select(p => p.Value).ToList();
                DataSet set = StandInServer.Instance.ExecuteTransaction(provider, transactionData.ProcedureName, values);
                int limit = m_Transaction.RowLimit > 0 ? m_Transaction.RowLimit : m_Global.RowLimit;
                if (limit > 0)
                    foreach (DataTable t in set.Tables)
                        while (t.Rows.Count > limit) t.Rows.RemoveAt(t.Rows.Count - 1);
                transactionData.ResultSet = set;
                transactionData.WarningMessage = LastError = string.Empty;
                return true;
            }
            catch (Exception e)
            {
                transactionData.ResultSet = new DataSet();
                transactionData.WarningMessage = LastError = e.Message;
                return false;
            }
        }

        public IAsyncResult BeginExecute(TransactionData transactionData, AsyncCallback callback, object state)
        {
            RunDelegate run = delegate (TransactionData d) { Execute(ref d); return d; };
            return run.BeginInvoke(transactionData, callback, state);
        }

        /// <summary>Ends BeginExecute: the transaction with its results; false if it failed.</summary>
        public bool EndExecute(IAsyncResult result, out TransactionData transactionData)
        {
            transactionData = ((RunDelegate)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
            return string.IsNullOrEmpty(transactionData.WarningMessage);
        }
    }
}
