using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Interop.DataBlobs;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>The source of a text value of a designable object (a constant text or an expression).</summary>
    public class StringValueSource : BaseBlobValueSource<InteropString>
    {
        private readonly IDesignableObject _owner;

        /// <param name="allowConstant">Whether the user may give a constant text.</param>
        /// <param name="defaultSourceType">The source a new (or reset) value has.</param>
        /// <param name="allowExpression">Whether the user may give an expression.</param>
        /// <param name="sourceType">The source the value has now.</param>
        /// <param name="owner">The object the value belongs to.</param>
        public StringValueSource(bool allowConstant, DataType.BlobSourceType defaultSourceType, bool allowExpression,
            DataType.BlobSourceType sourceType, IDesignableObject owner)
            : base(defaultSourceType, sourceType)
        {
            AllowConstant = allowConstant;
            AllowExpression = allowExpression;
            _owner = owner;
        }

        public bool AllowConstant { get; private set; }
        public bool AllowExpression { get; private set; }
        public IDesignableObject Owner { get { return _owner; } }
    }
}
