// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the default transaction settings.
namespace PELMEDEX.IceLib.Data.TransactionBuilder
{
    public static class TransactionSettingDefaults
    {
        public static readonly string Provider = "PELMEDEX.I3DBTranProvider.1";
        public static readonly bool ReadOnly = false;
    }
}
