/*
 * Contract for searching process instances and for looking one up by its identifier.
 */
using System;

using PELMEDEX.IceLib.ProcessAutomation;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    internal interface IProcessRepository
    {
        /// <summary>
        /// Returns the matches as a sortable list, and sets maxLimitReached to report whether the
        /// search hit its result limit.
        /// </summary>
        SortableBindingList<ProcessInstanceData> SearchProcesses(
            string processDefinitionId,
            ProcessInstanceSearchDateRangeType dateRangeType,
            DateTime fromDate,
            DateTime toDate,
            string searchTerms,
            out bool maxLimitReached);

        ProcessInstanceData GetProcess(
            string processInstanceId);
    }
}
