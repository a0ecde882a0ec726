using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>Collects the errors and warnings of one validation.</summary>
    public class ValidationResults : IValidationResults
    {
        private readonly List<string> _errors = new List<string>();
        private readonly List<string> _warnings = new List<string>();

        public void AddValidationError(string message)
        {
            _errors.Add(message);
        }

        public void AddValidationWarning(string message)
        {
            _warnings.Add(message);
        }

        public ReadOnlyCollection<string> Errors { get { return _errors.AsReadOnly(); } }
        public ReadOnlyCollection<string> Warnings { get { return _warnings.AsReadOnly(); } }

        public bool HasError { get { return _errors.Count > 0; } }
        public bool HasWarning { get { return _warnings.Count > 0; } }

        /// <summary>The errors as one exception, or null when there are none.</summary>
        public ValidationException ValidationErrorException
        {
            get { return _errors.Count > 0 ? new ValidationException(_errors) : null; }
        }

        /// <summary>The warnings as one exception, or null when there are none.</summary>
        public ValidationException ValidationWarningException
        {
            get { return _warnings.Count > 0 ? new ValidationException(_warnings) : null; }
        }
    }
}
