/*
 * Implements a modal dialog that adds or edits one monitored queue entry of the station, user or
 * workgroup type. MonitoredQueueCategory pairs a localized display name with a MonitoredQueueType
 * and feeds the category combo box. Choosing a category fills the queue list from
 * MonitoredQueuesData, leaving out the current user or station. Picking a queue prefills the
 * friendly-name box. OK validates the input through UpdateData(true) and writes it into the
 * MonitoredQueue object passed in; the dialog stays open while validation fails.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Common;

/// <summary>
/// Display item for the category combo box: Name is the text shown (DisplayMember and ValueMember),
/// and Value is the queue type written back on save.
/// </summary>
public class MonitoredQueueCategory
{
    private string m_strName;
    private MonitoredQueueType m_Type;

    public MonitoredQueueCategory(string strName, MonitoredQueueType type)
    {
        m_strName = strName;
        m_Type = type;
    }

    public string Name
    {
        get 
        {
            return m_strName;
        }
    }
    
    public MonitoredQueueType Value
    {
        get 
        {
            return m_Type;
        }
    }
}

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Dialog to add or edit a monitored queue.
	/// </summary>
	public class I3PageMonitoredQueueModify : System.Windows.Forms.Form
	{
        /// <summary>
        /// The three category items bound as the combo box DataSource, built once in the
        /// constructor.
        /// </summary>
        System.Collections.ArrayList m_categoryData = new ArrayList();

		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.TextBox m_label;
		private System.Windows.Forms.ComboBox m_queues;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// The MonitoredQueue instance is kept and changed in place on save, so the caller sees the
        /// edits; the list is read only for the duplicate check.
        /// </summary>
        public I3PageMonitoredQueueModify(ref MonitoredQueue monitoredQueue, ref MonitoredQueuesArrayList configMonitoredQueues)
        {
            InitializeComponent();

            m_monitoredQueue = monitoredQueue;
            m_configMonitoredQueues = configMonitoredQueues;

            // A QueueType of None marks a new entry; any other type means edit mode, which
            // preselects the entry's category and skips the duplicate check.
            if (m_monitoredQueue.QueueType == MonitoredQueueType.None)
            {
                Text = Localization.LoadString("MONITORED_QUEUE_ADD_TITLE");
            }
            else
            {
                Text = Localization.LoadString("MONITORED_QUEUE_EDIT_TITLE");
                m_bEdit = true;
            }

            m_categoryData.Add(new MonitoredQueueCategory(Localization.LoadString("MONITORED_QUEUES_STATIONS"), MonitoredQueueType.Station));
            // Kept apart because the user category is the default selection when adding.
            m_userCategory = new MonitoredQueueCategory(Localization.LoadString("MONITORED_QUEUES_USERS"), MonitoredQueueType.User);
            m_categoryData.Add(m_userCategory);
            m_categoryData.Add(new MonitoredQueueCategory(Localization.LoadString("MONITORED_QUEUES_WORKGROUPS"), MonitoredQueueType.Workgroup));

            // Loading must follow filling m_categoryData, since LoadCategoryList binds that list.
            UpdateData(false);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// False loads the form from m_monitoredQueue; true validates and saves, returning false
		/// after showing an error so that OnOK keeps the dialog open.
		/// </summary>
		private bool UpdateData(bool bSaveAndValidate)
		{
			if(!bSaveAndValidate)
			{
				// load data into the form
                LoadCategoryList();

                // if there is a selected category, populate in the queues and contact names
                if(m_categories.SelectedIndex != -1)
                {
                    if(m_monitoredQueue.QueueName != null)
                    {
                        // On a DropDownList combo, setting Text selects a matching item if one
                        // exists; setting it from code does not raise SelectionChangeCommitted, so
                        // the label is filled here rather than by OnQueueChange.
                        m_queues.Text = m_monitoredQueue.QueueName;

                        // If the stored queue is no longer listed, or is the current user or
                        // station filtered out, no item matches and the name box stays empty and
                        // disabled.
                        if(m_queues.SelectedIndex != -1)
                        {
                            m_label.Text = m_monitoredQueue.FriendlyName;
                            m_label.Enabled = true;
                        }
                    }
                }
			}
			else
			{
				// save data from form
			    if(m_categories.SelectedIndex == -1 || m_queues.SelectedIndex == -1 || m_label.Text.Length == 0)
				{
			        // All three are required: a category, a queue from the list, and a non-empty
			        // friendly name.
			        LocalizedMessageBox.Show(Localization.LoadString("MONITORED_QUEUE_MISSING_DATA"),
						                           Localization.LoadString("SETTINGS_DIALOG_CAPTION_TITLE"),
													MessageBoxButtons.OK,
													MessageBoxIcon.Error);
					return false;
				}

			    if(m_label.Text.IndexOf("|") != -1)
			    {
			        LocalizedMessageBox.Show(Localization.LoadString("MONITORED_QUEUE_INVALID_NAME"),
			                                 Localization.LoadString("SETTINGS_DIALOG_CAPTION_TITLE"),
			                                 MessageBoxButtons.OK,
			                                 MessageBoxIcon.Error);
			        return false;
			    }
                

				//
				// update the data node
				//
                m_monitoredQueue.QueueType = ((MonitoredQueueCategory)m_categories.Items[m_categories.SelectedIndex]).Value;
			    // The entry is changed before the duplicate check, so a rejected add still leaves
			    // these values on the caller's object.
			    m_monitoredQueue.QueueName = m_queues.Text;
			    m_monitoredQueue.FriendlyName = m_label.Text;
			    m_monitoredQueue.Active = true;

				string monitoredAs = m_monitoredQueue.FriendlyName;
				// For an add, it matches any configured entry with the same type and the same
				// queue name in any letter case; "Sales" and "sales" clash, for example. The
				// existing entry's friendly name replaces the one typed and appears in the error
				// message.
				if (!m_bEdit && IsQueueAlreadyMonitored(ref monitoredAs))
				{
					m_monitoredQueue.FriendlyName = monitoredAs;
					string sz = Localization.LoadString("MONITORED_QUEUE_ALREADY_EXISTS");
					sz = string.Format(sz, m_monitoredQueue.FriendlyName);
					LocalizedMessageBox.Show(sz,
											Localization.LoadString("SETTINGS_DIALOG_CAPTION_TITLE"),
											MessageBoxButtons.OK,
											MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Linear scan over the configured queues; on a match, monitoredAs receives that entry's
		/// friendly name.
		/// </summary>
		private bool IsQueueAlreadyMonitored(ref string monitoredAs)
		{
			for (int i = 0; i < m_configMonitoredQueues.Count; i++)
			{
				MonitoredQueue mq = m_configMonitoredQueues[i] as MonitoredQueue;
				if (mq.QueueType == m_monitoredQueue.QueueType && string.Compare(mq.QueueName, m_monitoredQueue.QueueName, true) == 0)
				{
					monitoredAs = mq.FriendlyName;
					return true;
				}
			}
			return false;
		}

		private void LoadCategoryList()
		{
	        //load type categories
	        m_categories.Items.Clear();
	        m_categories.DataSource = m_categoryData;
	        m_categories.DisplayMember = "Name";
	        m_categories.ValueMember = "Name";
	        // Resetting to -1 before selecting the category guarantees that
	        // SelectedIndexChanged fires. That in turn runs OnCategoryChange, which fills the
	        // queue list.
	        m_categories.SelectedIndex = -1;
		    // Defaults to the user category; in edit mode, the category whose type matches the
		    // entry replaces it.
		    MonitoredQueueCategory selCategory = m_userCategory;
		    foreach(MonitoredQueueCategory category in m_categoryData)
		    {
		        if(m_bEdit && category.Value == m_monitoredQueue.QueueType)
		        {
		            selCategory = category;
		        }
		    }
		    if(m_categories.SelectedItem != selCategory)
			{
				m_categories.SelectedItem = selCategory;
			}
		}

        private void OnLoad(object sender, System.EventArgs e)
        {
        }

		/// <summary>
		/// Rebuilds the queue list for the selected category from MonitoredQueuesData and clears
		/// and disables the name box until a queue is picked.
		/// </summary>
		private void OnCategoryChange(object sender, System.EventArgs e)
		{
			int iSel = -1;
			bool bUser = false;
			bool bStation = false;
			SortedList slQueues = null;

			m_queues.Items.Clear();
			iSel = m_categories.SelectedIndex;
			if(iSel != -1)
			{
				// get the active dictionary
				if(((MonitoredQueueCategory)m_categories.Items[iSel]).Value == MonitoredQueueType.Workgroup)
				{
				    slQueues = MonitoredQueuesData.Instance.GetWorkgroupQueues();
				}
                else if(((MonitoredQueueCategory)m_categories.Items[iSel]).Value == MonitoredQueueType.Station)
				{
				    slQueues = MonitoredQueuesData.Instance.GetStationQueues();
					bStation = true;
				}
                else if(((MonitoredQueueCategory)m_categories.Items[iSel]).Value == MonitoredQueueType.User)
				{
				    slQueues = MonitoredQueuesData.Instance.GetUserQueues();
					bUser = true;
				}

				// open the queues object
				for(int i=0; i<slQueues.Count; i++)
				{
					string sz = (string)slQueues.GetByIndex(i);
					// Skips the logged-in user under Users and the current station under Stations,
					// compared without regard to case.
					if(!bUser || string.Compare(sz, SettingsMain.MainWindow.CurrentUserName, true) != 0)
					{
						if(!bStation || string.Compare(sz, SettingsMain.MainWindow.CurrentStation, true) != 0)
						{
							m_queues.Items.Add(sz);
						}
					}
				}

				m_queues.Enabled = true;
				m_label.Enabled = false;
				m_label.Text = "";
			}
			else
			{
				m_queues.Enabled = false;
				m_label.Enabled = false;
				m_label.Text = "";
			}
		}

		/// <summary>
		/// Setting DialogResult to None keeps the modal form open after a failed validation; OK
		/// closes it.
		/// </summary>
		private void OnOK(object sender, System.EventArgs e)
		{
			if(!UpdateData(true))
			{
				// don't exit the dialog
				//
				DialogResult = DialogResult.None;
			}
			else
				DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Raised only by SelectionChangeCommitted, so user picks fill the name box with the queue
		/// name and select it for overwriting; selections made from code do not.
		/// </summary>
		private void OnQueueChange(object sender, System.EventArgs e)
		{
			if(m_queues.SelectedIndex != -1)
			{
				m_label.Enabled = true;
				m_label.Text = (string)m_queues.Items[m_queues.SelectedIndex];
				m_label.Focus();
				m_label.SelectAll();
			}
		}

        private PELMEDEX.ThinClient.Desktop.MonitoredQueue m_monitoredQueue;
        private PELMEDEX.ThinClient.Desktop.MonitoredQueuesArrayList m_configMonitoredQueues;
        /// <summary>
        /// True when the dialog opened for an entry whose type was not None.
        /// </summary>
        private bool m_bEdit;
        private System.Windows.Forms.ComboBox m_categories;
        private MonitoredQueueCategory m_userCategory;

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageMonitoredQueueModify));
            this.cancel = new System.Windows.Forms.Button();
            this.ok = new System.Windows.Forms.Button();
            this.m_label = new System.Windows.Forms.TextBox();
            this.m_queues = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_categories = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cancel
            // 
            resources.ApplyResources(this.cancel, "cancel");
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Name = "cancel";
            // 
            // ok
            // 
            resources.ApplyResources(this.ok, "ok");
            this.ok.DialogResult = System.Windows.Forms.DialogResult.None;   // OnOK sets OK once the data is valid (Mono closes a modal form as soon as the button sets OK)
            this.ok.Name = "ok";
            this.ok.Click += new System.EventHandler(this.OnOK);
            // 
            // m_label
            // 
            resources.ApplyResources(this.m_label, "m_label");
            this.m_label.Name = "m_label";
            // 
            // m_queues
            // 
            resources.ApplyResources(this.m_queues, "m_queues");
            this.m_queues.CausesValidation = false;
            this.m_queues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_queues.Name = "m_queues";
            this.m_queues.SelectionChangeCommitted += new System.EventHandler(this.OnQueueChange);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_categories
            // 
            resources.ApplyResources(this.m_categories, "m_categories");
            this.m_categories.CausesValidation = false;
            this.m_categories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_categories.Name = "m_categories";
            this.m_categories.Sorted = true;
            this.m_categories.SelectedIndexChanged += new System.EventHandler(this.OnCategoryChange);
            // 
            // I3PageMonitoredQueueModify
            // 
            this.AcceptButton = this.ok;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel;
            this.CausesValidation = false;
            this.Controls.Add(this.m_categories);
            this.Controls.Add(this.m_label);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_queues);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "I3PageMonitoredQueueModify";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
