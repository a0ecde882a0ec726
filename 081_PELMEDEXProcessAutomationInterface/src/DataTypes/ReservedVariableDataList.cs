using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A list of the system's own variables: the runtime fills them, nobody may add to or remove from it.</summary>
    public class ReservedVariableDataList : VariableDataList
    {
        public ReservedVariableDataList(IDesignableObject parent)
            : base(parent)
        {
        }

        public override bool IsValidName(string name, out NameValidationError error, out string message)
        {
            base.IsValidName(name, out error, out message);
            if (error == NameValidationError.None)
            {
                error = NameValidationError.Duplicate;
                message = "The system variables cannot be changed.";
            }
            return false;
        }
    }
}
