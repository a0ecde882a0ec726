// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the settings of a transaction client, for one transaction or for all.
namespace PELMEDEX.IceLib.Data.TransactionBuilder
{
    public class TransactionSettings
    {
        public TransactionSettings() { Reset(); }

        public string Provider { get; set; }
        public bool ReadOnly { get; set; }
        public int RowLimit { get; set; }
        public string UserId { get; set; }

        /// <summary>Back to the defaults (TransactionSettingDefaults).</summary>
        public void Reset()
        {
            Provider = TransactionSettingDefaults.Provider;
            ReadOnly = TransactionSettingDefaults.ReadOnly;
            RowLimit = 0;
            UserId = null;
        }
    }
}
