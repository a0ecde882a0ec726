/*
 * Contract for an advanced process search form, covering the chosen process, the date range and
 * the status-bar text it shows.
 */
using System;
using System.Collections.Generic;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    internal interface IAdvancedSearchControl
    {
        string ProcessId { get; set; }
        DateTime FromDate { get; set; }
        DateTime ToDate { get; set; }

        /// <summary>
        /// Range options as pairs of a numeric key and its display text.
        /// </summary>
        List<KeyValuePair<int, string>> InitiatedDateRangeValues { get; set; }
        List<KeyValuePair<string, string>> SearchableProcesses { get; set; }
        ProcessInstanceSearchDateRangeType InitiatedDateRangeType { get; set; }
        string StatusBarText { get; set; } // information for status bar, ex. "No results found."
    }
}
