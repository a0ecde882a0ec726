#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELMEDEX.IceLib.ProcessAutomation;
// using PELMEDEX.ProcessAutomation.Types;  needs: nothing of it is used here, and no assembly holds it yet
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ProcessAutomation.Properties;

#endregion

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
#if DUPLICATE_IADVANCEDSEARCHCONTROL // declared twice: the fuller one (with getters) in IAdvancedSearchControl.cs is built
	public interface IAdvancedSearchControl
	{
		DateTime FromDate { get; set; }
		DateTime ToDate { get; set; }
		string ProcessId { get; set; }
		List<KeyValuePair<string, string>> SearchableProcesses { set; }
		List<KeyValuePair<int, string>> InitiatedDateRangeValues { set; }
		ProcessInstanceSearchDateRangeType InitiatedDateRangeType { set; get; }
		string StatusBarText { get; set; }
	}
#endif

	public partial class AdvancedSearchControl : UserControl, IAdvancedSearchControl
	{
		#region Private Members
		
		private List<KeyValuePair<string, string>> m_SearchableProcesses;
		private List<KeyValuePair<int, string>> m_InitiatedDateRangeValues;

		private AdvancedSearchControlPresenter m_Presenter;

		private DateTime m_FromDate;
		private DateTime m_ToDate;

		#endregion

		#region Public Events

		event EventHandler m_SearchButtonClicked;

		#endregion

		#region Public Properties

		public DateTime FromDate
		{
			get
			{
				return m_Presenter.AdvancedSearchCriteria.FromDate;
			}
			set
			{
				// Values outside the picker's MinDate..MaxDate are dropped silently, so neither
				// the picker nor the criteria change.
				if (value >= m_FromDateTimePicker.MinDate && value <= m_FromDateTimePicker.MaxDate)
				{
					// Setting the picker raises ValueChanged, which sets FromDate again; the
					// equality check in the criteria setter stops a second save.
					m_FromDateTimePicker.Value = m_Presenter.AdvancedSearchCriteria.FromDate = value;
				}
			}
		}

		public DateTime ToDate
		{
			get
			{
				return m_Presenter.AdvancedSearchCriteria.ToDate;
			}
			set
			{
				// Values outside the picker's range are ignored, the same as for FromDate.
				if (value >= m_ToDateTimePicker.MinDate && value <= m_ToDateTimePicker.MaxDate)
				{
					m_ToDateTimePicker.Value = m_Presenter.AdvancedSearchCriteria.ToDate = value;
				}
			}
		}

		public string ProcessId
		{
			get
			{
				return m_Presenter.AdvancedSearchCriteria.ProcessDefinitionId;
			}
			set
			{
				// An id that matches no item leaves both the selection and the criteria unchanged.
				foreach (KeyValuePair<string, string> pair in m_ProcessComboBox.Items)
				{
					if (pair.Key == value)
					{
						m_ProcessComboBox.SelectedItem = pair;
						m_Presenter.AdvancedSearchCriteria.ProcessDefinitionId = pair.Key;
						break;
					}
				}
			}
		}
		
		public List<KeyValuePair<string, string>> SearchableProcesses
		{
			get
			{
				return this.m_SearchableProcesses;
			}
			set
			{
				this.m_SearchableProcesses = value;
				OnSearchableProcessesSet();
			}
		}

		public List<KeyValuePair<int, string>> InitiatedDateRangeValues
		{
			get
			{
				return this.m_InitiatedDateRangeValues;
			}
			set
			{
				this.m_InitiatedDateRangeValues = value;
				OnInitiatedDateRangeValuesSet();
			}
		}


		public ProcessInstanceSearchDateRangeType InitiatedDateRangeType
		{
			get
			{
				return m_Presenter.AdvancedSearchCriteria.DateRangeType;
			}
			set
			{
				this.m_InitiatedComboBox.SelectedValue = (int)value;
				m_Presenter.AdvancedSearchCriteria.DateRangeType = value;
			}
		}

		public string StatusBarText
		{
			get
			{
				return this.m_UltraStatusBar.Text;
			}

			set
			{
				// Writes only on a real change, so clearing an empty status bar does not redraw
				// it.
				if (!this.m_UltraStatusBar.Text.Equals(value))
				{
					this.m_UltraStatusBar.Text = value;
				}
			}
		}

		#endregion

		#region Public Events
		
		public event EventHandler SearchButtonClicked
		{
			add
			{
				m_SearchButtonClicked += value;
			}
			remove
			{
				m_SearchButtonClicked -= value;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Set to true when we are loading so that the event handlers do not try to reset the anything
		/// </summary>
		bool m_IsLoading = true;

		#region Constructors

		/// <summary>
		/// A constructor
		/// </summary>
		public AdvancedSearchControl()
		{
			InitializeComponent();
			this.m_Presenter = new AdvancedSearchControlPresenter(this);
		}
		#endregion

		#region Private Methods

		protected override void OnLoad(EventArgs e)
		{
			// Set before the handlers are attached and the data bound, so the change events raised
			// while binding neither reach the presenter nor clear the status bar.
			m_IsLoading = true;
			base.OnLoad(e);

			m_ProcessComboBox.SelectedIndexChanged += m_ProcessComboBox_SelectedIndexChanged;
			m_InitiatedComboBox.SelectedIndexChanged += this.m_InitiatedComboBox_SelectedIndexChanged;
			this.m_FromDateTimePicker.ValueChanged += this.m_FromDateTimePicker_ValueChanged;
			this.m_ToDateTimePicker.ValueChanged += this.m_ToDateTimePicker_ValueChanged;

			// The presenter reads the profile and process services, which are not available in the
			// designer.
			if (!this.DesignMode)
			{
				this.BindData();
				this.InitCriteria();
				// The date pickers can be edited only when the saved range type is Custom.
				m_InitiatedDatesPanel.Enabled = EnableDatePickers();
			}


			// These copies are taken after binding, so they hold the values shown once the load
			// completes.
			m_FromDate = this.m_FromDateTimePicker.Value;
			m_ToDate = this.m_ToDateTimePicker.Value;
			m_IsLoading = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_ProcessComboBox != null)
					m_ProcessComboBox.SelectedIndexChanged -= m_ProcessComboBox_SelectedIndexChanged;

				if (m_InitiatedComboBox != null)
					m_InitiatedComboBox.SelectedIndexChanged -= this.m_InitiatedComboBox_SelectedIndexChanged;

				if (m_FromDateTimePicker != null)
					this.m_FromDateTimePicker.ValueChanged -= this.m_FromDateTimePicker_ValueChanged;

				if (m_ToDateTimePicker != null)
					this.m_ToDateTimePicker.ValueChanged -= this.m_ToDateTimePicker_ValueChanged;


				// Drops subscribers so that the control does not keep their targets alive after it
				// is disposed.
				this.m_SearchButtonClicked = null;

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		
		private void BindData()
		{
			m_Presenter.BindData();
		}
		
		private void InitCriteria()
		{
			m_Presenter.InitCriteria();
		}
		
		private void OnSeachButtonClicked()
		{
			EventsHelper.Raise(m_SearchButtonClicked, this, EventArgs.Empty);
		}
		
		private void OnSearchableProcessesSet()
		{
			// ValueMember and DisplayMember are set before DataSource so that the list binds only
			// once, with the right members.
			this.m_ProcessComboBox.ValueMember = "Key";
			this.m_ProcessComboBox.DisplayMember = ("Value");
			this.m_ProcessComboBox.DataSource = m_SearchableProcesses;
		}
		
		private void OnInitiatedDateRangeValuesSet()
		{
			m_InitiatedComboBox.ValueMember = "Key";
			m_InitiatedComboBox.DisplayMember = "Value";
			m_InitiatedComboBox.DataSource = m_InitiatedDateRangeValues;
		}

		private void ValueChanged(object sender, EventArgs e)
		{
			// While loading, a status message set during initialisation is kept.
			if (!this.m_IsLoading)
			{
				this.StatusBarText = string.Empty;
			}
		}


		/// <summary>
		/// Handles clicking of the m_SearchButton
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_SearchButton_Click(object sender, EventArgs e)
		{
			OnSeachButtonClicked();
		}

		/// <summary>
		/// Handles changes to the <see cref="ProcessDefinition"/>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_ProcessComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_IsLoading && m_ProcessComboBox.SelectedItem != null)
			{
				m_Presenter.ProcessDefinitionChanged(((KeyValuePair<string, string>)m_ProcessComboBox.SelectedItem).Key);
			}
		}

		private void m_InitiatedComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_IsLoading && m_InitiatedComboBox.SelectedItem != null)
			{
				m_Presenter.InitiatedDateRangeChanged(((KeyValuePair<int, string>)m_InitiatedComboBox.SelectedItem).Key);
			}
			// Runs even while loading, so the panel follows the selected range type.
			m_InitiatedDatesPanel.Enabled = EnableDatePickers();
		}

		private bool EnableDatePickers()
		{
			return m_Presenter.AdvancedSearchCriteria.DateRangeType == ProcessInstanceSearchDateRangeType.Custom;
		}

		void m_ToDateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			if (!m_IsLoading)
			{
				this.ToDate = m_ToDateTimePicker.Value;
				// From is checked against To only after the new To has been stored.
				m_Presenter.SetInitiatedFromDateIfNecessary();
			}
		}

		void m_FromDateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			if (!m_IsLoading)
			{
				this.FromDate = this.m_FromDateTimePicker.Value;
				// To is checked against From only after the new From has been stored.
				m_Presenter.SetIniatedToDateIfNecessary();
			}
		}
		#endregion
	}
}
