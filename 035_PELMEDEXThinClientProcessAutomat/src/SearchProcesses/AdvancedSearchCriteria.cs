/*
 * Holds the advanced search's process id, date-range type and From and To dates, and keeps them in
 * the user profile under a single Criteria key. The constructor loads the saved record. Each
 * property setter writes the whole record again, but only when the value actually changes, so
 * repeated sets from the view cause no profile writes. The record is four fields joined by ';',
 * with the type as its int value and both dates in round-trip "o" format using the invariant
 * culture.
 */
#region Using directives

using System;
using System.Globalization;
using PELMEDEX.IceLib.ProcessAutomation;

#endregion

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
	internal class AdvancedSearchCriteria
	{
		#region Private Members
		
		private string m_ProcessDefinitionId;

		private ProcessInstanceSearchDateRangeType m_DateRangeType;

		private DateTime m_FromDate;

		private DateTime m_ToDate;

		/// <summary>
		/// The profile section that both SaveCriteria and LoadCriteria use.
		/// </summary>
		readonly string m_Namespace = @"ProcessAutomation\AdvancedSearchCriteria";

		#endregion

		#region Internal Properties
		
		/// <summary>
		/// Set/Get the <see cref="ProcessDefinition"/> for search criteria
		/// </summary>
		internal string ProcessDefinitionId
		{
			get
			{
				return m_ProcessDefinitionId;
			}
			set
			{
				if (m_ProcessDefinitionId != value)
				{
					m_ProcessDefinitionId = value;
					SaveCriteria();
				}
			}
		}


		/// <summary>
		/// Set/Get the <see cref="ProcessInstanceSearchDateRangeType"/> for search criteria
		/// </summary>
		internal ProcessInstanceSearchDateRangeType DateRangeType
		{ 
			get
			{
				return m_DateRangeType;
			}
			set
			{
				if (m_DateRangeType != value)
				{
					m_DateRangeType = value;
					SaveCriteria();
				}
			}
		}

		/// <summary>
		/// Set/Get the <see cref="m_FromDate"/> for search criteria
		/// </summary>
		internal DateTime FromDate
		{ 
			get
			{
				return m_FromDate;
			}
			set
			{
				if (m_FromDate != value)
				{
					m_FromDate = value;
					SaveCriteria();
				}
			}
		}

		/// <summary>
		/// Set/Get the <see cref="ToDate"/> for search criteria
		/// </summary>
		internal DateTime ToDate
		{
			get
			{
				return m_ToDate;
			}
			set
			{
				if (m_ToDate != value)
				{
					m_ToDate = value;
					SaveCriteria();
				}
			}
		}	
		#endregion

		#region Constructors
		
		internal AdvancedSearchCriteria()
		{
			LoadCriteria();
		}

		#endregion
		
		#region Internal Methods

		internal void SaveCriteria()
		{
			// For example, id "abc" with type value 3 gives "abc;3;<from>;<to>", and the empty
			// "all" id leaves the first field blank.
			string value = string.Format("{0};{1};{2};{3}",
				m_ProcessDefinitionId,
				(int)m_DateRangeType, 
				m_FromDate.ToString("o", CultureInfo.InvariantCulture), 
				m_ToDate.ToString("o", CultureInfo.InvariantCulture));
			PELMEDEX.ThinClient.Desktop.ProfileManager.SetValue(m_Namespace, "Criteria", value);
		}
		
		internal void LoadCriteria()
		{
			string value = null;
			PELMEDEX.ThinClient.Desktop.ProfileManager.GetValue(m_Namespace, "Criteria", out value);
			string[] values = (value != null) ? values = value.Split(';') : null;
			// With no saved value, or any field count other than four, the defaults apply: the
			// empty id, the last 14 days and Past2Weeks.
			if (values != null && values.Length == 4)
			{
				string processDefinitionId = values[0];
				string dateRangeTypeStr = values[1];
				int dateRangeType = 0;
				// Text that does not parse leaves the type as 0.
				int.TryParse(dateRangeTypeStr, out dateRangeType);
				DateTime fromDate = DateTime.Now.AddDays(-14);
				// RoundtripKind keeps the DateTimeKind that the "o" text records.
				DateTime.TryParseExact(values[2], "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out fromDate);
				DateTime toDate = DateTime.Now;
				DateTime.TryParseExact(values[3], "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out toDate);

				// Loaded values go straight into the fields, not through the properties, so
				// loading never triggers SaveCriteria.
				m_ProcessDefinitionId = processDefinitionId;
				m_FromDate = fromDate;
				m_ToDate = toDate;
				try
				{
					m_DateRangeType = (ProcessInstanceSearchDateRangeType)dateRangeType;
				}
				catch
				{
					m_DateRangeType = ProcessInstanceSearchDateRangeType.Past2Weeks;
				}
			}
			else
			{
				// The empty id matches the "all" entry that the presenter places first in the
				// process list.
				m_ProcessDefinitionId = string.Empty;
				m_FromDate = DateTime.Now.AddDays(-14);
				m_ToDate = DateTime.Now;
				m_DateRangeType = ProcessInstanceSearchDateRangeType.Past2Weeks;
			}
		}
		#endregion
	}
}
