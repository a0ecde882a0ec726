/*
 * Date-range choices for process instance searches, numbered as distinct powers of two.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    public enum ProcessInstanceSearchDateRangeType
    {
        Custom = 1,
        Past2Weeks = 2,
        PastMonth = 4,
        Past6Months = 8,
    }
}
