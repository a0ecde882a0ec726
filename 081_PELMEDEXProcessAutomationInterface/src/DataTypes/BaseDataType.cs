using System;
using System.Globalization;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using InteropDataType = PELMEDEX.ProcessAutomation.Interop.DataBlobs.DataType;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>
    /// The base of a variable: its name, description, whether the system owns it (read-only), and its form for the
    /// runtime (the interop data type with its XML schema type).
    /// </summary>
    [DoXmlAttribute("Description", "description")]
    public abstract class BaseDataType : BaseDesignableObject, IDataType
    {
        /// <summary>The kind "variable"; every data type counts as one.</summary>
        public static DesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION =
            new DesignableObjectDefinition(typeof(BaseDataType), DesignableObjectCategories.Variable, string.Empty, "Variable", "Variables", string.Empty, null, null);

        private string _description = string.Empty;
        private readonly bool _isReadOnly;

        protected BaseDataType()
            : base(DesignableObjectIdType.Guid)
        {
        }

        /// <param name="parent">The list the variable goes into (its Parent until it is added).</param>
        /// <param name="name">The variable's name.</param>
        /// <param name="id">Its fixed id (a reserved id for system variables); empty makes a new one.</param>
        /// <param name="isReadOnly">True for a system variable.</param>
        protected BaseDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(DesignableObjectIdType.Guid, name)
        {
            Parent = parent;
            if (!string.IsNullOrEmpty(id))
            {
                Id = id;
            }
            _isReadOnly = isReadOnly;
        }

        public override IDesignableObjectDefinition Definition
        {
            get { return DESIGNABLE_OBJECT_DEFINITION; }
        }

        /// <summary>The type's name as the runtime knows it ("String", "Boolean", ...).</summary>
        public abstract string TypeName { get; }

        /// <summary>The XML schema type of a value of this type.</summary>
        public abstract string XsdTypeName { get; }

        public string Description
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

        public bool IsReadOnly { get { return _isReadOnly; } }

        /// <summary>The variable as an expression names it: its provider's name and its own, in brackets.</summary>
        public string PathName
        {
            get
            {
                IDesignableObject provider = Parent != null ? Parent.Parent : null;
                return provider != null && !string.IsNullOrEmpty(provider.Name) ? "[" + provider.Name + "." + Name + "]" : "[" + Name + "]";
            }
        }

        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (_isReadOnly && Mode == DesignableObjectMode.Build && !string.IsNullOrEmpty(base.Name))
                {
                    throw new InvalidOperationException("A system variable cannot be renamed.");
                }
                base.Name = value;
            }
        }

        public InteropDataType GetInteropDataType()
        {
            return new InteropDataType(Id, Name, TypeName, XsdTypeName, Description);
        }

        protected override void InternalValidate(IValidationResults validationResults)
        {
            NameValidationError error;
            string message;
            if (!NameRules.Check(Name, out error, out message) && !_isReadOnly)
            {
                validationResults.AddValidationError(message);
            }
        }

        /// <summary>The text of a value as a variable stores it (invariant culture; null gives an empty text).</summary>
        public static string ObjectToString(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}
