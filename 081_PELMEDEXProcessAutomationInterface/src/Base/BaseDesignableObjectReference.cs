using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base
{
    /// <summary>
    /// A designable object that stands for another one: it has the other's id and kind, and follows its name until
    /// given a name of its own. Its editable properties are listed in _properties.
    /// </summary>
    public abstract class BaseDesignableObjectReference : BaseDesignableObject, IDesignableObjectReference
    {
        private readonly IDesignableObject _referenced;
        protected List<PropertyProxy> _properties = new List<PropertyProxy>();

        protected BaseDesignableObjectReference(IDesignableObject referencedDesignableObject)
            : base(DesignableObjectIdType.Reference, referencedDesignableObject.Name)
        {
            _referenced = referencedDesignableObject;
            Id = referencedDesignableObject.Id;
        }

        public IDesignableObject ReferencedDesignableObject { get { return _referenced; } }

        public override IDesignableObjectDefinition Definition
        {
            get { return _referenced.Definition; }
        }

        public abstract string ConfigurationDetails { get; }

        public IList<PropertyProxy> PropertyProxies { get { return _properties; } }

        public override void InitializeDesignTime()
        {
            _properties.Clear();
            base.InitializeDesignTime();
        }

        protected override void InternalValidate(IValidationResults validationResults)
        {
            if (_referenced.IsDisposed)
            {
                validationResults.AddValidationError(string.Format("'{0}' no longer exists.", Name));
            }
        }
    }
}
