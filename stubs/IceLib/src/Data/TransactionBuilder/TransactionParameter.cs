// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one parameter of a stored-procedure transaction.
namespace PELMEDEX.IceLib.Data.TransactionBuilder
{
    public class TransactionParameter
    {
        public ParameterDataType DataType { get; set; }
        public ParameterType Type { get; set; }
        /// <summary>The value as text (null for the null data types).</summary>
        public string Value { get; set; }
    }
}
