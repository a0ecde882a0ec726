// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a stored-procedure transaction, its parameters and, once run, its result set.
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PELMEDEX.IceLib.Data.TransactionBuilder
{
    public class TransactionData
    {
        private readonly List<TransactionParameter> m_Parameters = new List<TransactionParameter>();

        public string ProcedureName { get; set; }
        public string TransactionName { get; set; }
        public List<TransactionParameter> Parameters { get { return m_Parameters; } }
        public DataSet ResultSet { get; set; }
        /// <summary>Why the last run failed (empty when it succeeded).</summary>
        public string WarningMessage { get; set; }

        public override string ToString()
        {
            return string.Format("{0}({1})", ProcedureName, string.Join(", ", m_Parameters.Select(p => p.Value == null ? "null" : "'" + p.Value + "'")));
        }
    }
}
