/*
 * Lets search controls read and set the status text of their host.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    internal interface ISearchProcessesControlContainer
    {
        string StatusText { get; set; }
    }
}
