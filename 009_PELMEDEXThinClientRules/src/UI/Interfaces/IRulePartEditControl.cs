using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules.UI.Interfaces
{
    /// <summary>
    /// Used to indicate what action component should be edited in a RulePartEditControl
    /// </summary>
    public enum EditPart
    {
        /// <summary>
        /// Value should be EditAction parts of a rule
        /// </summary>
        EditAction = 0,
        /// <summary>
        /// Value should be EditCondition parts of a rule
        /// </summary>
        EditCondition = 1
    }

    /// <summary>
    /// Interface used to define the methods that a Rule Part Edit Control (REC) must implement
    /// </summary>
    public interface IRulePartEditControl
    {
        /// <summary>
        /// Called to initialize an REC.
        /// </summary>
        /// <param name="RuleToEdit">Rule that is to be edited.</param>
        /// <param name="PartToEdit">Indicates which part of the rule should be edited.</param>
        /// <param name="ParameterIndex">Indicates the index of the parameter that should be edited.</param>
        /// <param name="ParameterClone">A clean copy of the parameter at ParameterIndex in the parts collection to be edited.</param>
        /// <param name="ErrorString">Any error message that occurred will be stored here</param>
        /// <returns>True if the REC was successfully initialized and the UI can continue
        /// Else, false and any error string should be reported to the user</returns>
        bool Initialize(Rule RuleToEdit, EditPart PartToEdit, int ParameterIndex, Parameter ParameterClone, ref string ErrorString);

        /// <summary>
        /// This is called to initialize the REC and have it show the editor to the user.  
        /// </summary>
        /// <param name="Parent">The parent control that will contain the rule edit part</param>
        /// <returns>A DialogResult value, such as DialogResult.OK or DialogResult.Cancel</returns>
        DialogResult Show(Control Parent);
    }
}
