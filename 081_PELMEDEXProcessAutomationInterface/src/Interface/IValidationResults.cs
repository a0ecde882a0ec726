using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>What a validation found: errors make an object invalid, warnings do not.</summary>
    public interface IValidationResults
    {
        void AddValidationError(string message);
        void AddValidationWarning(string message);
        ReadOnlyCollection<string> Errors { get; }
        ReadOnlyCollection<string> Warnings { get; }
    }
}
