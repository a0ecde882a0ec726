/*
 * Lists the outcomes of a name check, with None for no error.
 */
namespace PELMEDEX.ProcessAutomation.Interface
{
    public enum NameValidationError
    {
        None,
        Empty,
        InvalidCharacters,
        TooLong,
        Duplicate
    }
}
