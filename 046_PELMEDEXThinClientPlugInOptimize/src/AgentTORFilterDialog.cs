using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
// using PELMEDEX.Alerting;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// This dialog allows for the filtering of time off requests.
	/// </summary>
	public class AgentTORFilterDialog : Form
	{
		/// <summary>
		/// Constructor sets up and populates the request state and type tables.
		/// </summary>
		public AgentTORFilterDialog()
		{
			InitializeComponent();

			// Each state maps to a distinct prime, so any set of states multiplies to a unique
			// product and membership is tested by divisibility. Denied, pending, approved and
			// submitted give 7 * 3 * 5 * 11 = 1155, the default meaning all four. A new state
			// needs a prime not already used in this table, or the divisibility test would report
			// states that were never picked.
			m_RequestState.Add (torStatusDenied, 7);
			m_RequestState.Add (torStatusPending, 3);
			m_RequestState.Add (torStatusApproved, 5);
			m_RequestState.Add (torStatusSubmitted, 11);

			// Types use their own table, so reusing 3 and 5 from the state table does no harm.
			// Full day times partial day is 3 * 5 = 15, the default meaning both types.
			m_RequestType.Add (torTypeFullDay, 3);
			m_RequestType.Add (torTypePartialDay, 5);
		}

		/// <summary>
		/// This function is used to load the settings for the form so that they can be presented
		/// later to the user.
		/// </summary>
		public void LoadFilterSettings(
			DateTime startDate,
			DateTime stopDate,
			int requestTypeCount,
			int requstStateCount
			)
		{
			// Failures are traced and swallowed, so fields set before an exception keep their new
			// values.
			using( ScopeTrace trace = TraceTopics.InteractionOptimizer.scope("AgentTORFilterDialog.LoadFilterSettings"))
			try
			{
				// Save the settings in the class
				m_filterStartDate = startDate;
				m_filterStopDate = stopDate;
				m_requestTypeCount = requestTypeCount;
				m_requestStateCount = requstStateCount;

				// Populate the date and time values
				requestStartDate.Value = startDate;
				requestStopDate.Value = stopDate;

				// Based on the current filter settings, pre-fill the check boxes
				if ((requestTypeCount % (int) m_RequestType[torTypeFullDay]) == 0)
				{
					chkBoxFullDay.Checked = true;
				} 
				if ((requestTypeCount % (int) m_RequestType[torTypePartialDay]) == 0)
				{
					chkBoxPartialDay.Checked = true;
				}

				if ((requstStateCount % (int) m_RequestState[torStatusDenied]) == 0)
				{
					chkBoxDenied.Checked = true;
				} 
				if ((requstStateCount % (int) m_RequestState[torStatusPending]) == 0)
				{
					chkBoxPending.Checked = true;
				} 
				if ((requstStateCount % (int) m_RequestState[torStatusApproved]) == 0)
				{
					chkBoxApproved.Checked = true;
				} 
				if ((requstStateCount % (int) m_RequestState[torStatusSubmitted]) == 0)
				{
					chkBoxSubmitted.Checked = true;
				}
			}
			catch(Exception e)
			{
				TraceTopics.InteractionOptimizer.exception(e, "AgentTORFilterDialog.LoadFilterSettings: unexpected failure");
			}
		}

		/// <summary>
		/// When the search button is clicked, the filters compiled to request type and state are
		/// saved so that the TOR filter can use it. The filter criteria and suffent request types
		/// and states that are needed to satisfy this criteria are saved.
		/// </summary>
		private void btnSearch_Click(object sender, EventArgs e)
		{
			using( ScopeTrace trace = TraceTopics.InteractionOptimizer.scope("AgentTORFilterDialog.btnSearch_Click"))
			try
			{
				// Initialize to empty as they will be populated in the future. It will also
				// be used later in the function to check if anything was selected.
				m_filterTypesSelected = String.Empty;
				m_filterStatesSelected = String.Empty;

				// Save the static data which will be used later in the TOR filter
				// Used compilation by date to ensure no time was accidentally included in
				// the date selector
				m_filterStartDate = new DateTime(
					requestStartDate.Value.Year,
					requestStartDate.Value.Month,
					requestStartDate.Value.Day,
					0,
					0,
					0
					);

				// The stop date is pushed to 23:59:59 so that requests falling anywhere on the
				// last picked day still lie inside the range.
				m_filterStopDate = new DateTime(
					requestStopDate.Value.Year,
					requestStopDate.Value.Month,
					requestStopDate.Value.Day,
					23,
					59,
					59
					);

				// Starting at 1, the multiplicative identity, leaves an unchecked group at 1. No
				// prime divides 1, so reloading that value checks no box in the group.
				m_requestTypeCount = 1;
				m_requestStateCount = 1;

				// Go through each check box to see if it is checked. If so, multiply the
				// relevant request type / status value. Further checks subsequent to the
				// first selected value are to concatenate the types and states with a separator.
				if (chkBoxFullDay.Checked)
				{
					m_requestTypeCount = m_requestTypeCount * (int) m_RequestType[torTypeFullDay];
					m_filterTypesSelected = torTypeFullDay;
				}
				if (chkBoxPartialDay.Checked)
				{
					m_requestTypeCount = m_requestTypeCount * (int) m_RequestType[torTypePartialDay];
					// The separator goes only between names. A single pick yields just that name,
					// and two picks yield name, separator, name.
					if (m_filterTypesSelected == String.Empty)
					{
						m_filterTypesSelected = torTypePartialDay;
					}
					else
					{
						m_filterTypesSelected = m_filterTypesSelected + torStringSeparator + torTypePartialDay;
					}

				}

				if (chkBoxApproved.Checked)
				{
					m_requestStateCount = m_requestStateCount * (int) m_RequestState[torStatusApproved];
					// Approved is tested first among the states, so it can assign the string
					// outright instead of appending.
					m_filterStatesSelected = torStatusApproved;
				}
				if (chkBoxDenied.Checked)
				{
					m_requestStateCount = m_requestStateCount * (int) m_RequestState[torStatusDenied];
					if (m_filterStatesSelected == String.Empty)
					{
						m_filterStatesSelected = torStatusDenied;
					}
					else
					{
						m_filterStatesSelected = m_filterStatesSelected + torStringSeparator + torStatusDenied; 
					}
				}
				if (chkBoxPending.Checked)
				{
					m_requestStateCount = m_requestStateCount * (int) m_RequestState[torStatusPending];
					if (m_filterStatesSelected == String.Empty)
					{
						m_filterStatesSelected = torStatusPending;
					}
					else
					{
						m_filterStatesSelected = m_filterStatesSelected + torStringSeparator + torStatusPending; 
					}
				}
				if (chkBoxSubmitted.Checked)
				{
					m_requestStateCount = m_requestStateCount * (int) m_RequestState[torStatusSubmitted];
					if (m_filterStatesSelected == String.Empty)
					{
						m_filterStatesSelected = torStatusSubmitted;
					}
					else 
					{
						m_filterStatesSelected = m_filterStatesSelected + torStringSeparator + torStatusSubmitted;
					}
				}

				// Check to see if at least one state and one type was selected. If not, display
				// an error, and do not accept the dialog box, so it can stay open.
				if (m_filterStatesSelected == String.Empty || m_filterTypesSelected == String.Empty)
				{
					errorProvider1.SetError(btnSearch, torSelectStateType);
					DialogResult = DialogResult.None;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentTORFilterDialog.btnSearch_Click: unexpected failure");
			}
		}

		/// <summary>
		/// The start date is accessible globally by the program. This function is used
		/// to retrieve the value.
		/// </summary>
		public static DateTime FilterStartDate
		{
			get
			{
				return m_filterStartDate;
			}
		}

		/// <summary>
		/// The stop date is accessible globally by the program. This function is used
		/// to retrieve the value.
		/// </summary>
		public static DateTime FilterStopDate
		{
			get
			{
				return m_filterStopDate;
			}
		}

		/// <summary>
		/// The filter request type count is accessible globally by the program. This
		/// function is used to retrieve the value.
		/// </summary>
		public static int FilterRequestTypeCount
		{
			get
			{
				return m_requestTypeCount;
			}
		}

		/// <summary>
		/// The filter request state count is accessible globally by the program. This
		/// function is used to retrieve the value.
		/// </summary>
		public static int FilterRequestStateCount
		{
			get
			{
				return m_requestStateCount;
			}
		}

		/// <summary>
		/// Accessor method to the request types that were selected. Returns in the form of a
		/// String, where each value is separated by torStringSeparator.
		/// </summary>
		public static string FilterTypesSelected
		{
			get
			{
				return m_filterTypesSelected;
			}
		}

		/// <summary>
		/// Accessor method to the request states that were selected. Returns in the form of a
		/// String, where each value is separated by torStringSeparator.
		/// </summary>
		public static string FilterStatesSelected
		{
			get
			{
				return m_filterStatesSelected;
			}
		}

		// Standard form code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region UI Code
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button btnSearch;
		private DateTimePicker requestStopDate;
		private DateTimePicker requestStartDate;
		private Label lblEnd;
		private Label lblBegin;
		private CheckBox chkBoxDenied;
		private CheckBox chkBoxApproved;
		private CheckBox chkBoxPending;
		private CheckBox chkBoxSubmitted;
		private ErrorProvider errorProvider1;
		private GroupBox groupBox2;
		private CheckBox chkBoxPartialDay;
		private CheckBox chkBoxFullDay;
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentTORFilterDialog));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.requestStopDate = new System.Windows.Forms.DateTimePicker();
			this.requestStartDate = new System.Windows.Forms.DateTimePicker();
			this.lblEnd = new System.Windows.Forms.Label();
			this.lblBegin = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chkBoxDenied = new System.Windows.Forms.CheckBox();
			this.chkBoxApproved = new System.Windows.Forms.CheckBox();
			this.chkBoxPending = new System.Windows.Forms.CheckBox();
			this.chkBoxSubmitted = new System.Windows.Forms.CheckBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkBoxPartialDay = new System.Windows.Forms.CheckBox();
			this.chkBoxFullDay = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.requestStopDate);
			this.groupBox1.Controls.Add(this.requestStartDate);
			this.groupBox1.Controls.Add(this.lblEnd);
			this.groupBox1.Controls.Add(this.lblBegin);
			this.groupBox1.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// requestStopDate
			// 
			this.requestStopDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			resources.ApplyResources(this.requestStopDate, "requestStopDate");
			this.requestStopDate.Name = "requestStopDate";
			// 
			// requestStartDate
			// 
			this.requestStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			resources.ApplyResources(this.requestStartDate, "requestStartDate");
			this.requestStartDate.Name = "requestStartDate";
			// 
			// lblEnd
			// 
			resources.ApplyResources(this.lblEnd, "lblEnd");
			this.lblEnd.Name = "lblEnd";
			// 
			// lblBegin
			// 
			resources.ApplyResources(this.lblBegin, "lblBegin");
			this.lblBegin.Name = "lblBegin";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.chkBoxDenied);
			this.groupBox3.Controls.Add(this.chkBoxApproved);
			this.groupBox3.Controls.Add(this.chkBoxPending);
			this.groupBox3.Controls.Add(this.chkBoxSubmitted);
			this.groupBox3.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// chkBoxDenied
			// 
			resources.ApplyResources(this.chkBoxDenied, "chkBoxDenied");
			this.chkBoxDenied.Name = "chkBoxDenied";
			this.chkBoxDenied.UseVisualStyleBackColor = true;
			// 
			// chkBoxApproved
			// 
			resources.ApplyResources(this.chkBoxApproved, "chkBoxApproved");
			this.chkBoxApproved.Name = "chkBoxApproved";
			this.chkBoxApproved.UseVisualStyleBackColor = true;
			// 
			// chkBoxPending
			// 
			resources.ApplyResources(this.chkBoxPending, "chkBoxPending");
			this.chkBoxPending.Name = "chkBoxPending";
			this.chkBoxPending.UseVisualStyleBackColor = true;
			// 
			// chkBoxSubmitted
			// 
			resources.ApplyResources(this.chkBoxSubmitted, "chkBoxSubmitted");
			this.chkBoxSubmitted.Name = "chkBoxSubmitted";
			this.chkBoxSubmitted.UseVisualStyleBackColor = true;
			// 
			// btnSearch
			// 
			this.btnSearch.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnSearch, "btnSearch");
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chkBoxPartialDay);
			this.groupBox2.Controls.Add(this.chkBoxFullDay);
			this.groupBox2.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// chkBoxPartialDay
			// 
			resources.ApplyResources(this.chkBoxPartialDay, "chkBoxPartialDay");
			this.chkBoxPartialDay.Name = "chkBoxPartialDay";
			this.chkBoxPartialDay.UseVisualStyleBackColor = true;
			// 
			// chkBoxFullDay
			// 
			resources.ApplyResources(this.chkBoxFullDay, "chkBoxFullDay");
			this.chkBoxFullDay.Name = "chkBoxFullDay";
			this.chkBoxFullDay.UseVisualStyleBackColor = true;
			// 
			// AgentTORFilterDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AgentTORFilterDialog";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		// Variables that will be used to filter a list of TORs.
		private Hashtable m_RequestState = new Hashtable();
		private Hashtable m_RequestType = new Hashtable();

		// Localization strings.
		private readonly string torStatusDenied = TimeOffRequestStrings.TORDenied;
		private readonly string torStatusPending = TimeOffRequestStrings.TORPending;
		private readonly string torStatusApproved = TimeOffRequestStrings.TORApproved;
		private readonly string torStatusSubmitted = TimeOffRequestStrings.TORSubmitted;
		private readonly string torTypePartialDay = TimeOffRequestStrings.TORTypePartialDay;
		private readonly string torTypeFullDay = TimeOffRequestStrings.TORTypeFullDay;
		private readonly string torSelectStateType = TimeOffRequestStrings.TORSelectStateType;
		private readonly string torStringSeparator = TimeOffRequestStrings.TORStringSeparator;

		/// <summary>
		/// These values are static, so the filter outlives each dialog instance and is shared by
		/// every caller reading the properties. The initial range runs from six months before to
		/// six months after the time the type is first loaded.
		/// </summary>
		private static DateTime m_filterStartDate = DateTime.Now.AddMonths(-6);
		private static DateTime m_filterStopDate = DateTime.Now.AddMonths(6);
		/// <summary>
		/// Both defaults are the products of every prime in their table, so a first opening before
		/// any search pre-checks every box.
		/// </summary>
		private static int m_requestTypeCount = 15;
		private static int m_requestStateCount = 1155;

		private static string m_filterTypesSelected = String.Empty;
		private static string m_filterStatesSelected = String.Empty;
	}
}
