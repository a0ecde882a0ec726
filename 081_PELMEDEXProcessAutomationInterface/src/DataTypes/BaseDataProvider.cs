/*
 * Base for data providers whose variables are kept as this designable object's children,
 * identified by a Guid id and linked to one owning designable object.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>The base of a data provider: its variables are its Children; it belongs to one designable object.</summary>
    public abstract class BaseDataProvider : BaseDesignableObject, IDataProvider
    {
        private IDesignableObject _designableObject;

        protected BaseDataProvider()
            : base(DesignableObjectIdType.Guid)
        {
        }

        /// <summary>
        /// Null whenever Children is not an IDataTypeList.
        /// </summary>
        public IDataTypeList DataList { get { return Children as IDataTypeList; } }

        public IDesignableObject DesignableObject
        {
            get { return _designableObject; }
            set
            {
                // Reference comparison, so the change notice fires only when a different object is
                // assigned.
                if (_designableObject != value)
                {
                    _designableObject = value;
                    OnPropertyChanged("DesignableObject");
                }
            }
        }

        public abstract string DataProviderName { get; }
        public abstract string ProviderType { get; }
        public abstract bool IsUserModifiable { get; }

        public override string Name
        {
            // A null or empty name falls back to the subclass's DataProviderName. Setting a
            // non-empty name overrides that fallback.
            get { return string.IsNullOrEmpty(base.Name) ? DataProviderName : base.Name; }
            set { base.Name = value; }
        }
    }
}
