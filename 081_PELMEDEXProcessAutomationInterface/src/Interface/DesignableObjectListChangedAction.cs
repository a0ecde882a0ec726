/*
 * Lists the kinds of change a designable object list reports to listeners.
 */
namespace PELMEDEX.ProcessAutomation.Interface
{
    public enum DesignableObjectListChangedAction
    {
        Added,
        Removed,
        Moved,
        Reset
    }
}
