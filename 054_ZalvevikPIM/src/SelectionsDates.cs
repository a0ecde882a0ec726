/*
 * Tracks which calendar days are selected, either as one contiguous From–To range or as a sorted
 * list of individually toggled dates. The mouse and keyboard handlers take the selection mode and
 * the held modifier keys and rewrite these fields, and IsDateSelected and ExistsSelected read
 * them. An empty range is encoded as From later than To. The last date handled is kept as the
 * anchor that a later Shift action extends from.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Zalvevik.PIM
{
	public class SelectionsDates
	{
		/// <summary>
		/// Individually toggled dates, each stored as both key and value; lookups compare the full
		/// DateTime, time of day included.
		/// </summary>
		private SortedList m_sortedSelected;
		private DateTime m_dtSelectedFrom;
		private DateTime m_dtSelectedTo;
		private DateTime m_dtCurrent;

		/// <summary>
		/// constructor
		/// </summary>
		public SelectionsDates()
		{
			m_dtCurrent = DateTime.MinValue;

			m_sortedSelected = new SortedList();
			// MinValue plus one day as From and MinValue as To give From > To, the empty-range
			// marker the range checks test.
			m_dtSelectedFrom = DateTime.MinValue.AddDays(1);
			m_dtSelectedTo = DateTime.MinValue;
		}

		/// <summary>
		/// returns whether any days are selected
		/// </summary>
		/// <returns></returns>
		public bool ExistsSelected()
		{
			return m_dtSelectedFrom <= m_dtSelectedTo || m_sortedSelected.Count > 0;
		}

		/// <summary>
		/// clears the from/to selection
		/// </summary>
		public void ClearContinuousSelection()
		{
			m_dtSelectedFrom = DateTime.MinValue.AddDays(1);
			m_dtSelectedTo = DateTime.MinValue;
		}

		/// <summary>
		/// clears the ctrl+mouse click selection
		/// </summary>
		public void ClearRandomSelection()
		{
			m_sortedSelected.Clear();
		}

		/// <summary>
		/// clears all selections
		/// </summary>
		public void ClearAllSelections()
		{
			ClearContinuousSelection();
			ClearRandomSelection();
		}

		/// <summary>
		/// returns whether the date is selected
		/// </summary>
		/// <param name="dtDate"></param>
		/// <returns></returns>
		public bool IsDateSelected(DateTime dtDate)
		{
			bool bDateSelected = false;
			// A valid range wins: the toggled list is consulted only while the range is empty.
			if(m_dtSelectedFrom <= m_dtSelectedTo)
				bDateSelected = m_dtSelectedFrom <= dtDate && dtDate <= m_dtSelectedTo;
			else
				bDateSelected = m_sortedSelected.Contains(dtDate);

			return bDateSelected;
		}

		/// <summary>
		/// handles the OnMouseSelectDate event
		/// </summary>
		/// <param name="dtDate"></param>
		/// <param name="enumSelectedMode"></param>
		/// <param name="kKey"></param>
		public void OnMouseSelectDate(DateTime dtDate, enumSelectedMode enumSelectedMode, Keys kKey)
		{
			if(enumSelectedMode == enumSelectedMode.NONE)
			{
				m_sortedSelected.Clear();
				m_dtSelectedFrom = DateTime.MinValue.AddDays(1);
				m_dtSelectedTo = DateTime.MinValue;
			}
			else if(enumSelectedMode == enumSelectedMode.SINGLE)
			{
				m_sortedSelected.Clear();
				m_dtSelectedFrom = dtDate;
				m_dtSelectedTo = dtDate;
			}
			else if(enumSelectedMode == enumSelectedMode.SPANNED)
			{
				bool bShiftPressed = (kKey & Keys.Shift) != 0;
				bool bControlPressed = (kKey & Keys.Control) != 0;
				if(bControlPressed)
				{
					// Ctrl first converts the current range into list entries one day apart,
					// advancing From until it passes To; e.g. a range of days 3 to 5 adds days 3,
					// 4 and 5. The clicked date is then toggled in or out, and the range is
					// emptied.
					while(m_dtSelectedFrom <= m_dtSelectedTo)
					{
						if(!m_sortedSelected.Contains(m_dtSelectedFrom))
							m_sortedSelected.Add(m_dtSelectedFrom, m_dtSelectedFrom);

						m_dtSelectedFrom = m_dtSelectedFrom.AddDays(1);
					}

					if(!m_sortedSelected.Contains(dtDate))
						m_sortedSelected.Add(dtDate, dtDate);
					else
						m_sortedSelected.Remove(dtDate);

					m_dtSelectedFrom = DateTime.MinValue.AddDays(1);
					m_dtSelectedTo = DateTime.MinValue;
				}
				else if(bShiftPressed)
				{
					if(m_sortedSelected.Count > 0)
					{
						// Moving from the toggled list to a range: the list is dropped and, if no
						// range exists, the range is anchored on the last handled date; e.g. last
						// date day 10, Shift-click day 7 gives 7 to 10.
						DateTime dtFirstSelected = m_dtCurrent;
						m_sortedSelected.Clear();

						if(m_dtSelectedTo < m_dtSelectedFrom)
						{
							m_dtSelectedFrom = dtFirstSelected;
							m_dtSelectedTo = dtFirstSelected;
						}

						if(dtDate < m_dtSelectedFrom)
						{
							m_dtSelectedTo = m_dtSelectedFrom;
							m_dtSelectedFrom = dtDate;
						}
						else
							m_dtSelectedTo = dtDate;
					}
					else if(m_dtSelectedTo < m_dtSelectedFrom)
					{
						m_dtSelectedFrom = dtDate;
						m_dtSelectedTo = dtDate;
					}
					else if(dtDate < m_dtSelectedFrom)
					{
						// A date before the range makes the old From the new To and drops the old
						// To: range 5 to 9, Shift-click 3 gives 3 to 5; clicking 7 instead reaches
						// the else and gives 5 to 7.
						m_dtSelectedTo = m_dtSelectedFrom;
						m_dtSelectedFrom = dtDate;
					}
					else
						m_dtSelectedTo = dtDate;
				}
				else
				{
					m_sortedSelected.Clear();
					m_dtSelectedFrom = dtDate;
					m_dtSelectedTo = dtDate;
				}
			}

			// Recorded on every path, so the next Shift action can anchor on it.
			m_dtCurrent = dtDate;
		}

		/// <summary>
		/// handles the OnKeyDownSelectDate event
		/// </summary>
		/// <param name="dtDateSelected"></param>
		/// <param name="enumSelMode"></param>
		/// <param name="kKey"></param>
		public void OnKeyDownSelectDate(DateTime dtDateSelected, enumSelectedMode enumSelMode, Keys kKey)
		{
			if(enumSelMode == enumSelectedMode.NONE)
			{
				m_sortedSelected.Clear();
				m_dtSelectedFrom = DateTime.MinValue.AddDays(1);
				m_dtSelectedTo = DateTime.MinValue;
			}
			
			if(enumSelMode == enumSelectedMode.SINGLE)
			{
				m_sortedSelected.Clear();
				m_dtSelectedFrom = dtDateSelected;
				m_dtSelectedTo = dtDateSelected;
			}
			else if(enumSelMode == enumSelectedMode.SPANNED)
			{
				// The keyboard handler has no Ctrl branch; Ctrl without Shift falls to the plain
				// single-date case below.
				if((kKey & Keys.Shift) != 0)
				{
					if(m_sortedSelected.Count > 0)
					{
						DateTime dtFirstSelected = m_dtCurrent;
						m_sortedSelected.Clear();

						if(m_dtSelectedTo < m_dtSelectedFrom)
						{
							m_dtSelectedFrom = dtFirstSelected;
							m_dtSelectedTo = dtFirstSelected;
						}

						if(dtDateSelected < m_dtSelectedFrom)
						{
							m_dtSelectedTo = m_dtSelectedFrom;
							m_dtSelectedFrom = dtDateSelected;
						}
						else
							m_dtSelectedTo = dtDateSelected;
					}
					else if(m_dtSelectedTo < m_dtSelectedFrom)
					{
						m_dtSelectedFrom = dtDateSelected;
						m_dtSelectedTo = dtDateSelected;
					}
					else if(dtDateSelected < m_dtSelectedFrom)
					{
						// Unlike the mouse handler, only From moves here and To is kept: range 5
						// to 9, Shift plus a key to day 3 gives 3 to 9.
						m_dtSelectedFrom = dtDateSelected;
					}
					else
						m_dtSelectedTo = dtDateSelected;
				}
				else
				{
					m_sortedSelected.Clear();
					m_dtSelectedFrom = dtDateSelected;
					m_dtSelectedTo = dtDateSelected;
				}
			}

			m_dtCurrent = dtDateSelected;
		}

		#region Properties
		
		/// <summary>
		/// gets/sets the first selected date
		/// </summary>
		public DateTime SelectedFrom
		{
			get
			{
				return this.m_dtSelectedFrom; 
			}
			set
			{
				// No checking; setting From past To leaves the range empty as the other methods
				// read it.
				m_dtSelectedFrom = value; 
			}
		}

		/// <summary>
		/// gets/sets the last selected date
		/// </summary>
		public DateTime SelectedTo
		{
			get
			{
				return this.m_dtSelectedTo; 
			}
			set
			{
				m_dtSelectedTo = value; 
			}
		}

		/// <summary>
		/// gets/sets the current selected date
		/// </summary>
		public DateTime CurrentSelectedDate
		{
			get
			{
				return this.m_dtCurrent; 
			}
			set
			{
				m_dtCurrent = value; 
			}
		}

		/// <summary>
		/// gets the sorted collection of selected days
		/// </summary>
		public SortedList CollSelectedDates
		{
			get
			{
				// Returns the field itself, so changes made through it alter the selection
				// directly.
				return this.m_sortedSelected; 
			}
		}

		#endregion
	}
}
