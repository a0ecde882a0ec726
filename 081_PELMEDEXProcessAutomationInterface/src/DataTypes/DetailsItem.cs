/*
 * Describes one details-line entry by a reference-kind id and two flags, ShowName and
 * IsSearchable. Its DoXml attributes store it as a DetailsItem element, with the flags as the
 * showName and isSearchable attributes.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>One variable shown in an instance's details line: its id, whether its name is shown before it, whether it is searchable.</summary>
    [DoXmlName("DetailsItem")]
    [DoXmlAttribute("ShowName", "showName")]
    [DoXmlAttribute("IsSearchable", "isSearchable")]
    public class DetailsItem : BaseDesignableObject
    {
        private bool _showName;

        public DetailsItem()
            : base(DesignableObjectIdType.Reference)
        {
        }

        /// <summary>
        /// Writes _showName through the field, so building an item raises no ShowName change event;
        /// IsSearchable never raises one.
        /// </summary>
        public DetailsItem(string id, bool showName, bool isSearchable)
            : base(DesignableObjectIdType.Reference)
        {
            Id = id;
            _showName = showName;
            IsSearchable = isSearchable;
        }

        public bool ShowName
        {
            get { return _showName; }
            set
            {
                // Notifies only on a real change, so assigning the current value raises nothing.
                if (_showName != value)
                {
                    _showName = value;
                    OnPropertyChanged("ShowName");
                }
            }
        }

        public bool IsSearchable { get; set; }

        /// <summary>
        /// Adds no validation errors of its own.
        /// </summary>
        protected override void InternalValidate(IValidationResults validationResults)
        {
        }
    }
}
