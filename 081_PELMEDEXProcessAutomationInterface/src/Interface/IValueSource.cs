using PELMEDEX.ProcessAutomation.Interop.DataBlobs;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Where a value comes from: a constant, an expression, or a variable.</summary>
    public interface IValueSource
    {
        DataType.BlobSourceType SourceType { get; set; }
        string ExpressionText { get; }
        void SetExpressionText(string expressionText, bool notify);
        /// <summary>Checks the source (an expression's syntax); errors go to the results when given.</summary>
        bool Validate(IValidationResults validationResults);
    }
}
