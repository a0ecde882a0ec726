/*
 * Connects the advanced search view to an AdvancedSearchCriteria that is kept in the user profile.
 * The presenter fills the view's process list and date-range list, copies the stored criteria into
 * the view, and updates the view and criteria when the user changes something. BindData must run
 * before InitCriteria, because the view's ProcessId setter only selects an id that is already
 * among the combo items. The two clamping methods keep From no later than To and the span at no
 * more than six months, and set a status message whenever they move a date.
 */
#region Using directives

using System;
using System.Collections.Generic;
using PELMEDEX.IceLib.ProcessAutomation;
// using PELMEDEX.Logging.Logs;  needs: nothing of it is used here, and no assembly holds it yet
// using PELMEDEX.ProcessAutomation.Types;  needs: nothing of it is used here, and no assembly holds it yet
using PELMEDEX.ThinClient.ProcessAutomation.Properties;

#endregion

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
	internal class AdvancedSearchControlPresenter
	{
		#region Constants

		/// <summary>
		/// The widest allowed gap between From and To. It is applied with AddMonths, so the span
		/// follows calendar months and not a fixed number of days.
		/// </summary>
		private const int MAX_INITIATED_DATE_RANGE_MONTHS = 6;

		#endregion

		#region Private Members

		private IAdvancedSearchControl view;
		/// <summary>
		/// Created with the presenter; its constructor loads the saved criteria from the profile.
		/// </summary>
		private readonly AdvancedSearchCriteria m_AdvancedSearchCriteria = new AdvancedSearchCriteria();

		public AdvancedSearchCriteria AdvancedSearchCriteria
		{
			get
			{
				return m_AdvancedSearchCriteria;
			}
		}

		#endregion

		#region Constructors

		public AdvancedSearchControlPresenter(IAdvancedSearchControl view)
		{
			this.view = view;
		}

		#endregion

		#region Internal Methods

		internal void InitCriteria()
		{
			this.view.ProcessId = m_AdvancedSearchCriteria.ProcessDefinitionId;
			this.view.InitiatedDateRangeType = m_AdvancedSearchCriteria.DateRangeType;
			this.view.FromDate = m_AdvancedSearchCriteria.FromDate;
			this.view.ToDate = m_AdvancedSearchCriteria.ToDate;
		}

		internal void BindData()
		{
			try
			{
				ProcessClientServices clientServices;
				// Without a services instance there is no subscription, and ReconcileProcesses
				// offers only the "all" entry.
				if (ProcessClientServices.TryGetInstance(out clientServices))
				{
					clientServices.ViewableProcesses.ViewableProcesses.ListChanged += this.ProcessesDictionary_ListChanged;
				}

				ReconcileProcesses();
			}
			catch(Exception ex)
			{
				// A failure is traced and binding continues, so the date-range list and status
				// text are still set.
				TraceTopics.ProcessAutomation.exception(ex);
			}

			// Each entry is keyed by the enum's int value, because the view selects a range by
			// that int.
			var initiatedDateRanges = new List<KeyValuePair<int, string>>();
			initiatedDateRanges.Add(new KeyValuePair<int, string>((int)ProcessInstanceSearchDateRangeType.Past2Weeks, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_INIT_PAST2WEEKS));
			initiatedDateRanges.Add(new KeyValuePair<int, string>((int)ProcessInstanceSearchDateRangeType.PastMonth, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_INIT_PASTMONTH));
			initiatedDateRanges.Add(new KeyValuePair<int, string>((int)ProcessInstanceSearchDateRangeType.Past6Months, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_INIT_PAST6MONTHS));
			initiatedDateRanges.Add(new KeyValuePair<int, string>((int)ProcessInstanceSearchDateRangeType.Custom, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_INIT_CUSTOM));
			this.view.InitiatedDateRangeValues = initiatedDateRanges;
			this.view.StatusBarText = string.Empty;
		}

		internal void ProcessDefinitionChanged(string newValue)
		{
			// A null key is ignored; the empty key selects the "all" entry.
			if (newValue != null)
			{
				this.view.ProcessId = newValue;
			}
		}

		internal void InitiatedDateRangeChanged(int newValue)
		{
			// The type is stored first. Custom leaves both dates as they are; any other type sets
			// To to now and From to the start date that ProcessRepository gives for that range.
			AdvancedSearchCriteria.DateRangeType = (ProcessInstanceSearchDateRangeType)newValue;
			if ((ProcessInstanceSearchDateRangeType)newValue != ProcessInstanceSearchDateRangeType.Custom)
			{
				this.view.ToDate = DateTime.Now;
				this.view.FromDate = ProcessRepository.GetStartDate((ProcessInstanceSearchDateRangeType)newValue);
			}
		}

		internal void SetIniatedToDateIfNecessary()
		{
			// Runs after From changes. If From is 1 Jan and To is 20 Dec, To moves up to 1 Jan. If
			// To is 15 Aug, it exceeds 1 Jul and is cut back to 1 Jul. The second check reads the
			// values left by the first.
			DateTime toDate = this.view.ToDate;
			if (toDate.CompareTo(this.view.FromDate) < 0)
			{
				this.view.ToDate = this.AdvancedSearchCriteria.ToDate = this.view.FromDate;
				this.view.StatusBarText = PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_TODATE_CHANGED_1;
			}
			if (this.view.ToDate.CompareTo(this.view.FromDate.AddMonths(MAX_INITIATED_DATE_RANGE_MONTHS)) > 0)
			{
				this.view.ToDate = this.AdvancedSearchCriteria.ToDate = this.view.FromDate.AddMonths(MAX_INITIATED_DATE_RANGE_MONTHS);
				this.view.StatusBarText = PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_TODATE_CHANGED_2;
			}
		}

		internal void SetInitiatedFromDateIfNecessary()
		{
			// Mirrors the method above but moves From instead. If To is 15 Aug and From is 1 Feb,
			// the limit 1 Aug is exceeded, so From becomes 15 Feb.
			DateTime toDate = this.view.ToDate;
			if (toDate.CompareTo(this.view.FromDate) < 0)
			{
				this.view.FromDate = this.AdvancedSearchCriteria.FromDate = this.view.ToDate;
				this.view.StatusBarText = PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_FROMDATE_CHANGED_1;
			}
			if (this.view.ToDate.CompareTo(this.view.FromDate.AddMonths(MAX_INITIATED_DATE_RANGE_MONTHS)) > 0)
			{
				this.view.FromDate = this.AdvancedSearchCriteria.FromDate = this.view.ToDate.AddMonths(-MAX_INITIATED_DATE_RANGE_MONTHS);
				this.view.StatusBarText = PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_FROMDATE_CHANGED_2;
			}
		}



		private void ProcessesDictionary_ListChanged(object sender, AvailableProcessEventArgs e)
		{
			try
			{
				ReconcileProcesses();
			}
			catch (Exception ex)
			{
				TraceTopics.ProcessAutomation.exception(ex);
			}
		}
		
		private void ReconcileProcesses()
		{
			ProcessDefinition[] processDefinitions = null;
			ProcessClientServices clientServices;
			if (ProcessClientServices.TryGetInstance(out clientServices))
			{
				processDefinitions = clientServices.ViewableProcesses.ViewableProcesses.Processes;
			}
			
			List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
			// The empty-key "all" entry always comes first, followed by the definitions in the
			// order the service returns them.
			list.Add(new KeyValuePair<string, string>(string.Empty, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ADV_SEARCH_ALL));
			if (processDefinitions != null)
			{
				foreach (ProcessDefinition definition in processDefinitions)
				{
					list.Add(new KeyValuePair<string, string>(definition.Id, definition.Name));
				}
			}

			// Assigning the list rebinds the view's process combo.
			this.view.SearchableProcesses = list;
			
		}

		#endregion
	}
}
