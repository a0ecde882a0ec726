/*
 * Carries one set of process search inputs (a definition id, a date range type with its from and
 * to dates, and free text) as readonly fields fixed by the constructor.
 */
using System;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    class SearchProcessesCriteria
    {
        public readonly string ProcessDefinitionId;
        public readonly ProcessInstanceSearchDateRangeType DateRangeType;
        public readonly DateTime FromDate;
        public readonly DateTime ToDate;
        public readonly string SearchText;

        /// <summary>
        /// Arguments are stored as given, without checks.
        /// </summary>
        public SearchProcessesCriteria(
            string processDefinitionId,
            ProcessInstanceSearchDateRangeType dateRangeType,
            DateTime fromDate,
            DateTime toDate,
            string searchText)
        {
            ProcessDefinitionId = processDefinitionId;
            DateRangeType = dateRangeType;
            FromDate = fromDate;
            ToDate = toDate;
            SearchText = searchText;
        }
    }
}
