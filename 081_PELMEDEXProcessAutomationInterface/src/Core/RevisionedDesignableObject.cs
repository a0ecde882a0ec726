using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// The base of a top-level object that the server stores as a flow item (a workflow, a custom data type, ...):
    /// description, revision, its own custom types, security specifications and data providers.
    /// </summary>
    public abstract class RevisionedDesignableObject : BaseDesignableObject, IRevisionedDesignableObject
    {
        private string _description = string.Empty;
        private string _revision = "1";
        private readonly VariableDataList _customTypeList;
        private ISecSpecManifest _secSpecManifest = new SecSpecManifest();

        /// <summary>The object's data providers; the first is its local one.</summary>
        protected List<IDataProvider> _DataProviderList = new List<IDataProvider>();

        protected RevisionedDesignableObject(DesignableObjectIdType idType)
            : base(idType)
        {
            _customTypeList = new VariableDataList(this);
        }

        protected RevisionedDesignableObject(DesignableObjectIdType idType, string name, string description)
            : base(idType, name)
        {
            _customTypeList = new VariableDataList(this);
            _description = description ?? string.Empty;
        }

        public virtual string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value ?? string.Empty;
                    OnPropertyChanged("Description");
                }
            }
        }

        public string Revision
        {
            get { return _revision; }
            set
            {
                if (_revision != value)
                {
                    _revision = value;
                    OnPropertyChanged("Revision");
                }
            }
        }

        public IDataTypeList CustomTypeList { get { return _customTypeList; } }

        public ISecSpecManifest SecSpecManifest
        {
            get { return _secSpecManifest; }
            set { _secSpecManifest = value; }
        }

        public List<IDataProvider> DataProviders { get { return _DataProviderList; } }

        public virtual IDataProvider LocalDataProvider
        {
            get { return _DataProviderList.Count > 0 ? _DataProviderList[0] : null; }
        }

        /// <summary>Adds a child to the list this object holds for the child's kind; false when it holds none.</summary>
        public bool AddSubDesignableObject(IDesignableObject designableObject)
        {
            IDesignableObjectList list = GetObjectListForContainer(designableObject.Definition);
            if (list == null)
            {
                return false;
            }
            list.Add(designableObject);
            return true;
        }

        public override void Dispose()
        {
            if (!IsDisposed)
            {
                base.Dispose();
                foreach (IDataProvider provider in _DataProviderList)
                {
                    provider.Dispose();
                }
            }
        }
    }
}
