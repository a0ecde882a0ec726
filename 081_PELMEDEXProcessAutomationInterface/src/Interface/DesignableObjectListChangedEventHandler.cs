/*
 * Signature for handlers told which designable object list changed, and how.
 */
namespace PELMEDEX.ProcessAutomation.Interface
{
    public delegate void DesignableObjectListChangedEventHandler(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args);
}
