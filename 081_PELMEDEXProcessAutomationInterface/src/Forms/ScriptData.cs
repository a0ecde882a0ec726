/*
 * Holds a named script text under a Guid-kind id, raises a Text change event when the text
 * changes, and reports an invalid name as a validation error.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Forms.Main
{
    /// <summary>A script of a flow: a named text the runtime runs.</summary>
    [DoXmlName("Script")]
    [DoXmlElement("Text", "Text")]
    public class ScriptData : BaseDesignableObject
    {
        public static DesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION = new ScriptDefinition();

        /// <summary>
        /// Starts empty, and the setter turns null into empty, so Text never returns null.
        /// </summary>
        private string _text = string.Empty;

        public ScriptData()
            : base(DesignableObjectIdType.Guid)
        {
        }

        public ScriptData(string name)
            : base(DesignableObjectIdType.Guid, name)
        {
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value ?? string.Empty;
                    OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Records only the message from NameRules.Check and drops the error kind; the script text
        /// itself is not checked.
        /// </summary>
        protected override void InternalValidate(IValidationResults validationResults)
        {
            NameValidationError error;
            string message;
            if (!NameRules.Check(Name, out error, out message))
            {
                validationResults.AddValidationError(message);
            }
        }
    }
}
