/*
 * Shows a pop-up form that compares an agent's statistics with its workgroup's over two intervals,
 * a shift and a period, each held in its own QueueIntervalStats panel. When the form loads with a
 * workgroup name set, it asks the queue connection asynchronously for the agent's statistics. The
 * callback hands the result to UpdateAgentStats, which re-enters itself on the form's thread
 * before filling the agent values. The caller pushes the workgroup values in separately through
 * UpdateWorkgroupStats. Every number passes through CalcStat or CalcStatDuration, which turn the
 * -1 marker into the localized N/A text, and the form closes itself as soon as it is deactivated.
 */
using System;
using System.Timers;
using System.Drawing;
using System.Resources;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.QueueStats
{
	#region ShiftPeriodStats
	internal class ShiftPeriodStats : System.Windows.Forms.Form
	{
		#region Variables

		/// <summary>
		/// Shift-interval panel; each statistic on it carries an AgentValue and a WorkgroupValue,
		/// which UpdateAgentStats and UpdateWorkgroupStats fill independently of each other.
		/// </summary>
		private QueueIntervalStats _shiftstats;
		/// <summary>
		/// Period-interval panel, filled the same way as _shiftstats.
		/// </summary>
		private QueueIntervalStats _periodstats;

		/// <summary>
		/// Must be set before the form loads; while it is empty, OnLoad requests no agent
		/// statistics and the agent values keep their designer text.
		/// </summary>
		private string _workgroupName = string.Empty;

		private System.ComponentModel.Container components = null;

		// formatting
		private static readonly string DURATION_FORMAT = "{1}{0}{2}{0}{3}";
		// N/A string
		private static readonly string NA = Localization.LoadString("NA");

		/// <summary>
		/// Matches the signature of UpdateAgentStats so that the method can be queued onto the
		/// form's thread through BeginInvoke.
		/// </summary>
		private delegate void UpdateAgentStatsDel(AgentWorkgroupStats agentstats);

		#endregion

		#region Construction

		// default constructor
		public ShiftPeriodStats()
		{
			TraceTopics.QueueStats.note("ShiftPeriodStats ctor");
			
			InitializeComponent();
		}

		#endregion

		#region Controlling Properties

		public string WorkgroupName
		{
			get { return _workgroupName; }
			set { _workgroupName = value; }
		}

		#endregion

		#region Private Methods

		// called when the form is going to be shown
		protected override void OnLoad(System.EventArgs e)
		{
			// check if there is a workgroup
			if (_workgroupName != null && _workgroupName.Length > 0)
			{
				// The request runs asynchronously, and its completion callback may arrive on
				// another thread, which UpdateAgentStats takes care of.
				ConnManager.Queue.BeginGetAgentWorkgroupStats(
					_workgroupName,
					new AsyncCallback(this.GetAgentWorkgroupStatsComplete),
					null);

				// note that we don't get the workgroup stats here; this is done in the
				// ski item's update method every time it is shown
			}

			// call base class
			base.OnLoad (e);
		}

		/// <summary>
		/// Completion callback for the request started in OnLoad; it only collects the result and
		/// passes it on, touching no control itself.
		/// </summary>
		private void GetAgentWorkgroupStatsComplete(IAsyncResult result)
		{
			AgentWorkgroupStats agentstats;

			// get the result
			ConnManager.Queue.EndGetAgentWorkgroupStats(out agentstats, result);

			UpdateAgentStats(agentstats);
		}

		private void UpdateAgentStats(AgentWorkgroupStats agentstats)
		{
			// Control properties must be set on the thread that owns the form, so a call from any
			// other thread is re-posted through BeginInvoke with the same argument and this pass
			// returns; the queued call then finds InvokeRequired false and does the work.
			if (this.InvokeRequired)
			{
				TraceTopics.QueueStats.verbose("ShiftPeriodStats.UpdateAgentStats Invoke required, calling BeginInvoke");

				UpdateAgentStatsDel updateStatsDel = new UpdateAgentStatsDel(UpdateAgentStats);
				object[] args = { agentstats };
				this.BeginInvoke(updateStatsDel, args);
				return;
			}

			// The form closes itself on deactivation, so the reply can arrive after the form has
			// been disposed; in that case writing to its panels is skipped.
			if (this.IsDisposed)
			{
				return;
			}

			TraceTopics.QueueStats.verbose("agentstats is not null, calculating stats (agentstats={})", agentstats);

			// With no statistics, the agent values are blanked to empty strings rather than set to
			// the N/A text, and the workgroup values are left untouched.
			if (agentstats == null)
			{
				TraceTopics.QueueStats.verbose("agentstats is null");

				_shiftstats.AverageTalkTime.AgentValue = string.Empty;
				_shiftstats.LongestTalkTime.AgentValue = string.Empty;
				_shiftstats.IntcAnswered.AgentValue = string.Empty;
				_shiftstats.IntcCompleted.AgentValue = string.Empty;
				_shiftstats.IntcReceived.AgentValue = string.Empty;

				_periodstats.AverageTalkTime.AgentValue = string.Empty;
				_periodstats.LongestTalkTime.AgentValue = string.Empty;
				_periodstats.IntcAnswered.AgentValue = string.Empty;
				_periodstats.IntcCompleted.AgentValue = string.Empty;
				_periodstats.IntcReceived.AgentValue = string.Empty;
			}
			else
			{
				TraceTopics.QueueStats.verbose("agentstats is not null, calculating stats (agentstats={})", agentstats);

				// get stat values for agent
				_shiftstats.AverageTalkTime.AgentValue = CalcStatDuration((int) agentstats.ShiftStats.AverageTalkTime, (int) (agentstats.ShiftStats.AverageTalkTime % 1));
				// Longest talk time is passed as whole seconds with a zero millisecond part.
				_shiftstats.LongestTalkTime.AgentValue = CalcStatDuration(agentstats.ShiftStats.LongestTalkTime, 0);

				// Counts go through CalcStat, so a count of -1 shows as N/A and any other count as
				// its plain number.
				_shiftstats.IntcAnswered.AgentValue = CalcStat(agentstats.ShiftStats.InteractionsAnswered);
				_shiftstats.IntcCompleted.AgentValue = CalcStat(agentstats.ShiftStats.InteractionsCompleted);
				_shiftstats.IntcReceived.AgentValue = CalcStat(agentstats.ShiftStats.InteractionsReceived);

				// get stat values for agent
				_periodstats.AverageTalkTime.AgentValue = CalcStatDuration((int) agentstats.PeriodStats.AverageTalkTime, (int) (agentstats.PeriodStats.AverageTalkTime % 1));
				_periodstats.LongestTalkTime.AgentValue = CalcStatDuration(agentstats.PeriodStats.LongestTalkTime, 0);

				_periodstats.IntcAnswered.AgentValue = CalcStat(agentstats.PeriodStats.InteractionsAnswered);
				_periodstats.IntcCompleted.AgentValue = CalcStat(agentstats.PeriodStats.InteractionsCompleted);
				_periodstats.IntcReceived.AgentValue = CalcStat(agentstats.PeriodStats.InteractionsReceived);
			}
		}

		// called from the ski item when the workgroup stats are updated
		public void UpdateWorkgroupStats(WorkgroupStats workgroupstats)
		{
			// Mirrors UpdateAgentStats for the workgroup column, but it does not marshal to the
			// form's thread itself, so callers must already be on that thread.
			using (TraceTopics.QueueStats.scope("ShiftPeriodStats.UpdateWorkgroupStats"))
			{
				if (workgroupstats == null)
				{
					TraceTopics.QueueStats.verbose("workgroupstats is null");

					_shiftstats.AverageTalkTime.WorkgroupValue = string.Empty;
					_shiftstats.LongestTalkTime.WorkgroupValue = string.Empty;

					_shiftstats.IntcAnswered.WorkgroupValue = string.Empty;
					_shiftstats.IntcCompleted.WorkgroupValue = string.Empty;
					_shiftstats.IntcReceived.WorkgroupValue = string.Empty;

					_periodstats.AverageTalkTime.WorkgroupValue = string.Empty;
					_periodstats.LongestTalkTime.WorkgroupValue = string.Empty;

					_periodstats.IntcAnswered.WorkgroupValue = string.Empty;
					_periodstats.IntcCompleted.WorkgroupValue = string.Empty;
					_periodstats.IntcReceived.WorkgroupValue = string.Empty;
				}
				else
				{
					TraceTopics.QueueStats.verbose("workgroupstats is not null, calculating stats (workgroupstats={})", workgroupstats);

					// get stat values for workgroup
					_shiftstats.AverageTalkTime.WorkgroupValue = CalcStatDuration((int) workgroupstats.ShiftStats.AverageTalkTime, (int) (workgroupstats.ShiftStats.AverageTalkTime % 1));
					_shiftstats.LongestTalkTime.WorkgroupValue = CalcStatDuration(workgroupstats.ShiftStats.LongestTalkTime, 0);

					_shiftstats.IntcAnswered.WorkgroupValue = CalcStat(workgroupstats.ShiftStats.InteractionsAnswered);
					_shiftstats.IntcCompleted.WorkgroupValue = CalcStat(workgroupstats.ShiftStats.InteractionsCompleted);
					_shiftstats.IntcReceived.WorkgroupValue = CalcStat(workgroupstats.ShiftStats.InteractionsReceived);

					// get stat values for workgroup
					_periodstats.AverageTalkTime.WorkgroupValue = CalcStatDuration((int) workgroupstats.PeriodStats.AverageTalkTime, (int) (workgroupstats.PeriodStats.AverageTalkTime % 1));
					_periodstats.LongestTalkTime.WorkgroupValue = CalcStatDuration(workgroupstats.PeriodStats.LongestTalkTime, 0);

					_periodstats.IntcAnswered.WorkgroupValue = CalcStat(workgroupstats.PeriodStats.InteractionsAnswered);
					_periodstats.IntcCompleted.WorkgroupValue = CalcStat(workgroupstats.PeriodStats.InteractionsCompleted);
					_periodstats.IntcReceived.WorkgroupValue = CalcStat(workgroupstats.PeriodStats.InteractionsReceived);
				}
			}
		}

		/// <summary>
		/// Turns a count into display text: -1 becomes the N/A string and any other value its
		/// ToString form, so 12 becomes "12" and 0 becomes "0".
		/// </summary>
		private string CalcStat(int value)
		{
			using (TraceTopics.QueueStats.scope("ShiftPeriodStats.CalcStat"))
			{
				if (value == -1)
				{
					TraceTopics.QueueStats.verbose("Received {}, returning {}", value, NA);
					return NA;
				}
				else
				{
					TraceTopics.QueueStats.verbose("Received {}, returning {}", value, value.ToString());
					return value.ToString();
				}
			}
		}

		/// <summary>
		/// Formats a duration as unpadded hours, two-digit minutes and two-digit seconds, joined by
		/// the current culture's time separator; -1 seconds yields N/A. For example, 3725 seconds
		/// gives a TimeSpan of 1 hour, 2 minutes and 5 seconds, so with a colon separator the text
		/// is "1:02:05".
		/// </summary>
		private string CalcStatDuration(int seconds, int milliseconds)
		{
			using (TraceTopics.QueueStats.scope("ShiftPeriodStats.CalcStatDuration"))
			{
				if (seconds == -1)
				{
					TraceTopics.QueueStats.verbose("Received seconds={}/milliseconds={}, returning {}", seconds, milliseconds, NA);
					return NA;
				}
				else
				{
					TimeSpan tspan = new TimeSpan(0, 0, 0, seconds, milliseconds);

					// format: HH:MM:SS
					string durstring = string.Format(DURATION_FORMAT,
															CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator,
															tspan.Hours,
															tspan.Minutes.ToString(@"D2"),
															tspan.Seconds.ToString(@"D2"));

					TraceTopics.QueueStats.verbose("Received seconds={}/milliseconds={}, returning {}", seconds, milliseconds, durstring);
					return durstring;
				}
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShiftPeriodStats));
			this._shiftstats = new PELMEDEX.ThinClient.QueueStats.QueueIntervalStats();
			this._periodstats = new PELMEDEX.ThinClient.QueueStats.QueueIntervalStats();
			this.SuspendLayout();
			// 
			// _shiftstats
			// 
			this._shiftstats.AccessibleDescription = resources.GetString("_shiftstats.AccessibleDescription");
			this._shiftstats.AccessibleName = resources.GetString("_shiftstats.AccessibleName");
			this._shiftstats.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_shiftstats.Anchor")));
			this._shiftstats.AutoScroll = ((bool)(resources.GetObject("_shiftstats.AutoScroll")));
			this._shiftstats.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_shiftstats.AutoScrollMargin")));
			this._shiftstats.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_shiftstats.AutoScrollMinSize")));
			this._shiftstats.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_shiftstats.BackgroundImage")));
			this._shiftstats.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_shiftstats.Dock")));
			this._shiftstats.Enabled = ((bool)(resources.GetObject("_shiftstats.Enabled")));
			this._shiftstats.Font = ((System.Drawing.Font)(resources.GetObject("_shiftstats.Font")));
			this._shiftstats.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_shiftstats.ImeMode")));
			this._shiftstats.Location = ((System.Drawing.Point)(resources.GetObject("_shiftstats.Location")));
			this._shiftstats.Name = "_shiftstats";
			this._shiftstats.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_shiftstats.RightToLeft")));
			this._shiftstats.Size = ((System.Drawing.Size)(resources.GetObject("_shiftstats.Size")));
			this._shiftstats.TabIndex = ((int)(resources.GetObject("_shiftstats.TabIndex")));
			this._shiftstats.Title = resources.GetString("_shiftstats.Title");
			this._shiftstats.Visible = ((bool)(resources.GetObject("_shiftstats.Visible")));
			// 
			// _periodstats
			// 
			this._periodstats.AccessibleDescription = resources.GetString("_periodstats.AccessibleDescription");
			this._periodstats.AccessibleName = resources.GetString("_periodstats.AccessibleName");
			this._periodstats.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_periodstats.Anchor")));
			this._periodstats.AutoScroll = ((bool)(resources.GetObject("_periodstats.AutoScroll")));
			this._periodstats.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_periodstats.AutoScrollMargin")));
			this._periodstats.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_periodstats.AutoScrollMinSize")));
			this._periodstats.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_periodstats.BackgroundImage")));
			this._periodstats.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_periodstats.Dock")));
			this._periodstats.Enabled = ((bool)(resources.GetObject("_periodstats.Enabled")));
			this._periodstats.Font = ((System.Drawing.Font)(resources.GetObject("_periodstats.Font")));
			this._periodstats.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_periodstats.ImeMode")));
			this._periodstats.Location = ((System.Drawing.Point)(resources.GetObject("_periodstats.Location")));
			this._periodstats.Name = "_periodstats";
			this._periodstats.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_periodstats.RightToLeft")));
			this._periodstats.Size = ((System.Drawing.Size)(resources.GetObject("_periodstats.Size")));
			this._periodstats.TabIndex = ((int)(resources.GetObject("_periodstats.TabIndex")));
			this._periodstats.Title = resources.GetString("_periodstats.Title");
			this._periodstats.Visible = ((bool)(resources.GetObject("_periodstats.Visible")));
			// 
			// ShiftPeriodStats
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this._periodstats);
			this.Controls.Add(this._shiftstats);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ShiftPeriodStats";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Deactivate += new System.EventHandler(this.OnDeactivated);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Wired to Deactivate in InitializeComponent, so switching to any other window closes the
		/// form like a pop-up; this is why the asynchronous reply may find the form already
		/// disposed.
		/// </summary>
		private void OnDeactivated( object sender, EventArgs e )
		{
			this.Close();
		}

	}
	#endregion
}
