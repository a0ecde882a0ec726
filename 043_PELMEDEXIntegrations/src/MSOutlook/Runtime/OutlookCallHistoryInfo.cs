/*
 * Wraps raw call history items for display and keeps them in bounded lists ordered by start time.
 * OutlookCallHistoryInfo reads the remote name and ID once, when it is constructed, and builds the
 * display text from them. OutlookCallHistoryInfoArray holds these wrappers oldest first and drops
 * the oldest one when a newer item pushes it past capacity.
 */
using System;
using System.Collections;
using PELMEDEX.ThinClient;

using PELMEDEX.Integrations.MSOutlook.Runtime;


namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	internal class OutlookCallHistoryInfo
	{
		/// <summary>
		/// Missing attributes become empty strings. ID "100" with name "Front Desk" gives "100 -
		/// Front Desk". An empty name gives just the ID, which may itself be empty, and an empty ID
		/// with a name gives just the name.
		/// </summary>
		public OutlookCallHistoryInfo(CallHistoryInfo HistoryInfo)
		{
			if (HistoryInfo == null)
			{
				throw new ArgumentNullException("HistoryInfo");
			}

			m_histInfo = HistoryInfo;

			m_remoteName = (string) m_histInfo.Attributes["Eic_RemoteName"];
			if (m_remoteName == null)
			{
				m_remoteName = "";
			}

			m_remoteID = (string) m_histInfo.Attributes["Eic_RemoteId"];
			if (m_remoteID == null)
			{
				m_remoteID = "";
			}
			
			if (m_remoteName.Length == 0)
			{
				m_displayString = m_remoteID;
			}
			else if (m_remoteID.Length != 0)
			{
				m_displayString = m_remoteID + " - " + m_remoteName;
			}
			else
			{
				m_displayString = m_remoteName;
			}
		}


		public string DisplayString
		{
			get
			{
				return m_displayString;
			}
		}

		public CallHistoryInfo HistoryInfo
		{
			get
			{
				return m_histInfo;
			}
		}
	
		public string RemoteID
		{
			get
			{
				return m_remoteID;
			}
		}

		public string RemoteName
		{
			get
			{
				return m_remoteName;
			}
		}

		private CallHistoryInfo m_histInfo = null;
		private string m_displayString = "";
		private string m_remoteID = "";
		private string m_remoteName = "";
	}

	internal class OutlookCallHistoryInfoArray
	{
	    public OutlookCallHistoryInfoArray(int MaxItems)
		{
			m_maxItems = MaxItems;
		}

		/// <summary>
		/// Scans from the newest end and inserts right after the first item that started strictly
		/// earlier, so a new item with an equal start time goes before the existing ones. With
		/// capacity 3 and times [1,3,5], adding 4 gives [1,3,4,5], and removing index 0 leaves
		/// [3,4,5]. An item older than every other one goes to the front only if there is room;
		/// otherwise it is rejected. A null item or a caught exception also returns false.
		/// </summary>
		public bool AddItem(CallHistoryInfo newItem)
		{
			bool bAdded = false;
            try
            {
                if (newItem != null)
                {
                    lock (m_items)
                    {
                        if (m_items.Count == 0)
                        {
                            m_items.Add(new OutlookCallHistoryInfo(newItem));
                            bAdded = true;
                        }
                        else
                        {
                            for (int i = m_items.Count - 1; i >= 0; i--)
                            {
                                if (newItem.BeginTime.CompareTo(((OutlookCallHistoryInfo)m_items[i]).HistoryInfo.BeginTime) > 0)
                                {
                                    m_items.Insert(i + 1, new OutlookCallHistoryInfo(newItem));
                                    bAdded = true;
                                    if (m_items.Count > m_maxItems)
                                    {
                                        m_items.RemoveAt(0);
                                    }
                                    break;
                                }
                            }
                            if ((bAdded == false) && (m_items.Count < m_maxItems))
                            {
                                m_items.Insert(0, new OutlookCallHistoryInfo(newItem));
                                bAdded = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceTopics.CallHistory.exception(e, "Exception caught in OutlookCallHistoryInfoArray::AddItem");                
            }
            return bAdded;
		}

		public void ClearItems()
		{
			lock(m_items)
			{
				m_items.Clear();
			}
		}

		/// <summary>
		/// Returns the list itself without taking the lock, so callers see later changes to it.
		/// </summary>
		public ArrayList ItemArray
		{
			get
			{
				return m_items;
			}
		}

		private int m_maxItems = 0;
		private ArrayList m_items = new ArrayList();
	}}
