/*
 * Runs process instance searches through a ProcessMonitor built from the session's ProcessManager
 * and maps each result into a ProcessInstanceData. SearchProcesses turns the caller's filters into
 * ProcessInstanceSearchSettings: definition id, date range kind, custom bounds and free text. It
 * also reports through an out flag whether the server hit its result cap. GetProcess looks up a
 * single instance by id. Both copy the same fields and convert start and end times to local time.
 * GetStartDate is internal static and maps a preset range kind to its starting moment.
 */
using System;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    internal class ProcessRepository : IProcessRepository
    {
        /// <summary>
        /// Used to get the ProcessManager each time a ProcessMonitor is created; it is not checked
        /// for null here.
        /// </summary>
        Session m_Session;

        public ProcessRepository(Session session)
        {
            m_Session = session;
        }

        public SortableBindingList<ProcessInstanceData> SearchProcesses(string processDefinitionId, ProcessInstanceSearchDateRangeType dateRangeType, DateTime fromDateTime, DateTime toDateTime, string searchTerms, out bool maxLimitReached)
        {
            return Search(processDefinitionId, dateRangeType, fromDateTime, toDateTime, searchTerms, out maxLimitReached);
        }

        /// <summary>
        /// Returns null when no instance matches. If more than one matches, the ambiguity is traced
        /// as an error and only the first result is mapped.
        /// </summary>
        public ProcessInstanceData GetProcess(string processInstanceId)
        {
            ProcessInstanceData processInstanceData = null;
            ProcessMonitor processMonitor = new ProcessMonitor(ProcessManager.GetInstance(m_Session));

            ProcessInstanceSearchSettings searchSettings = new ProcessInstanceSearchSettings();
            searchSettings.ProcessInstanceId = processInstanceId;
            ProcessInstanceSearchResults searchResults = processMonitor.SearchForProcesses(searchSettings);
            if (searchResults.ProcessInstancesFound.Count > 1)
            {
                string msg = "Searching for a process by process instance id returned more than one ProcessInstance.";
                TraceTopics.ProcessAutomation.error(msg);
            }
            if (searchResults.ProcessInstancesFound.Count > 0)
            {
                processInstanceData = new ProcessInstanceData();
                processInstanceData.Details = searchResults.ProcessInstancesFound[0].DynamicDetails;
                processInstanceData.EndTime = searchResults.ProcessInstancesFound[0].EndTime.ToLocalTime(); ;
                processInstanceData.Initiator = searchResults.ProcessInstancesFound[0].LaunchingUserDisplayName;
                processInstanceData.Name = searchResults.ProcessInstancesFound[0].Name;
                processInstanceData.ProcessInstanceId = searchResults.ProcessInstancesFound[0].Id;
                processInstanceData.StartTime = searchResults.ProcessInstancesFound[0].StartTime.ToLocalTime();
                processInstanceData.State = searchResults.ProcessInstancesFound[0].StateName;
                processInstanceData.Status = searchResults.ProcessInstancesFound[0].Status.Name;
                processInstanceData.NumericId = searchResults.ProcessInstancesFound[0].NumericId;
                processInstanceData.ProcessInstance = searchResults.ProcessInstancesFound[0];
            }

            return processInstanceData;
        }

        /// <summary>
        /// Returns an empty list without querying when no filter is given, or when the assembled
        /// settings report themselves empty. The first check ignores dateRangeType. With no
        /// definition, no text and both custom bounds at DateTime.MinValue, it returns early even
        /// when a preset range was chosen.
        /// </summary>
        SortableBindingList<ProcessInstanceData> Search(string processDefinitionId, ProcessInstanceSearchDateRangeType dateRangeType, DateTime fromDateTime, DateTime toDateTime, string searchTerms, out bool maxLimitReached)
        {
            // Cleared first, so every early return reports that the limit was not reached.
            maxLimitReached = false;

            SortableBindingList<ProcessInstanceData> processInstances = new SortableBindingList<ProcessInstanceData>();

            ProcessInstanceSearchSettings searchSettings = new ProcessInstanceSearchSettings();

            ProcessMonitor processMonitor = new ProcessMonitor(ProcessManager.GetInstance(m_Session));

            if (String.IsNullOrEmpty(processDefinitionId) && fromDateTime == DateTime.MinValue && toDateTime == DateTime.MinValue && String.IsNullOrEmpty(searchTerms))
            {
                return processInstances;
            }

            if (!String.IsNullOrEmpty(processDefinitionId))
            {
                searchSettings.ProcessDefinitionId = processDefinitionId;
            }

            // A custom range passes each bound only when it was set. DateTime.MinValue leaves that
            // side of the range open.
            if (dateRangeType == ProcessInstanceSearchDateRangeType.Custom)
            {
                if (fromDateTime != DateTime.MinValue)
                {
                    searchSettings.StartTime = fromDateTime;
                }
                if (toDateTime != DateTime.MinValue)
                {
                    searchSettings.EndTime = toDateTime;
                }
            }
            else
            {
                // A preset range spans from midnight of the computed start day to the last
                // millisecond of today. Example: Past2Weeks on the 20th at 15:00 starts at
                // 00:00:00.000 on the 6th and ends at 23:59:59.999 on the 20th.
                DateTime startDate = GetStartDate(dateRangeType);
                searchSettings.StartTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0,0,0,0);
                searchSettings.EndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999);
            }

            if (!String.IsNullOrEmpty(searchTerms))
            {
                searchSettings.FreeText = searchTerms;
            }

            // IsEmpty, on the library side, decides whether any criterion was set; an empty search
            // is never sent.
            if (searchSettings.IsEmpty())
            {
                return processInstances;
            }

            ProcessInstanceSearchResults searchResults = processMonitor.SearchForProcesses(searchSettings);

            // A null result or a null result list leaves the returned list empty and
            // maxLimitReached false.
            if (searchResults != null && searchResults.ProcessInstancesFound != null)
            {
                // Taken from the server's flag, so the caller can tell the list was cut off at the
                // cap.
                maxLimitReached = searchResults.MaxResultsLimitReached;

                foreach (ProcessInstance instance in searchResults.ProcessInstancesFound)
                {
                    // Same field mapping as GetProcess, including the conversion of both times to
                    // local time.
                    ProcessInstanceData pId = new ProcessInstanceData();
                    pId.Details = instance.DynamicDetails;
                    pId.EndTime = instance.EndTime.ToLocalTime();
                    pId.Initiator = instance.LaunchingUserDisplayName;
                    pId.Name = instance.Name;
                    pId.ProcessInstanceId = instance.Id;
                    pId.StartTime = instance.StartTime.ToLocalTime();
                    pId.State = instance.StateName;
                    pId.Status = instance.Status.Name;
                    pId.NumericId = instance.NumericId;
                    pId.ProcessInstance = instance;

                    processInstances.Add(pId);
                }
            }

            return processInstances;
        }

        SortableBindingList<ProcessInstanceData> SearchDummy(string processDefinitionId, DateTime fromDateTime, DateTime toDateTime, string searchTerms, out bool maxLimitReached)
        {
            Random random = new Random();

            SortableBindingList<ProcessInstanceData> processInstances = new SortableBindingList<ProcessInstanceData>();

            int plusDrift = random.Next(50);

            if (DateTime.Now.Second % 3 == 0)
            {
                plusDrift = 0;
            }
            else if (DateTime.Now.Second % 5 == 0)
            {
                plusDrift = 50;
            }

            for (int i = 0; i < plusDrift; i++)
            {
                ProcessInstanceData pId = GetProcess("test");
                processInstances.Add(pId);
                System.Threading.Thread.Sleep(2);
            }

            maxLimitReached = ((plusDrift == 50) ? true : false);
            return processInstances;
        }

        #region "Internal Members"
        /// <summary>
        /// Maps a preset range kind to a moment measured back from now. Any kind not listed, Custom
        /// included, falls back to 14 days back. The time of day is kept here; Search cuts it to
        /// midnight.
        /// </summary>
        internal static DateTime GetStartDate(ProcessInstanceSearchDateRangeType initiatedDateRange)
        {
            DateTime startTime;
            var test = DateTime.Now;

            startTime = test.AddDays(-14);

            switch (initiatedDateRange)
            {
                case ProcessInstanceSearchDateRangeType.PastMonth:
                    startTime = DateTime.Now.AddMonths(-1);
                    break;
                case ProcessInstanceSearchDateRangeType.Past6Months:
                    startTime = DateTime.Now.AddMonths(-6);
                    break;
                case ProcessInstanceSearchDateRangeType.Past2Weeks:
                    startTime = DateTime.Now.AddDays(-14);
                    break;
            }
            return startTime;
        }
        #endregion
    }
}
