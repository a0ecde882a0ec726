using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Status
{
	/// <summary>
	/// Drop-down list of the status messages a user may select, each drawn with its available or
	/// unavailable icon. The statuses chosen last (up to MaxMRU, counted once a choice has stood for
	/// MRUTimerInterval ms) come first. A status that is not in the list is shown only with
	/// ShowUnselectableStatuses; otherwise the combo is left without a selection in InInvalidState.
	/// </summary>
	public class StatusCombo : ComboBox
	{
		/// <summary>One entry; an error entry has no Status.</summary>
		public class StatusItem
		{
			private readonly string _text;

			public StatusItem(StatusMessageDetails status, string text)
			{
				Status = status;
				_text = text;
			}

			public StatusMessageDetails Status { get; private set; }

			public override string ToString() { return _text; }
		}

		/// <summary>Status ids chosen last, newest first, shared by all combos of the client.</summary>
		private static readonly List<string> s_mru = new List<string>();
		private readonly Timer _mruTimer = new Timer();
		private ReadOnlyCollection<StatusMessageDetails> _statuses;
		private StatusMessageDetails _current;
		private bool _filling;
		private bool _reordering;

		public StatusCombo()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			DropDownStyle = ComboBoxStyle.DropDownList;
			MaxMRU = 10;
			_mruTimer.Interval = 2000;
			_mruTimer.Tick += new EventHandler(OnMruTimer);
		}

		[DefaultValue(false)]
		public bool InInvalidState { get; set; }
		[DefaultValue(10)]
		public int MaxMRU { get; set; }
		[DefaultValue(2000)]
		public int MRUTimerInterval { get { return _mruTimer.Interval; } set { _mruTimer.Interval = value; } }
		[DefaultValue(true)]
		public bool ShowAvailableStatuses { get; set; } = true;
		[DefaultValue(true)]
		public bool ShowDoNotDisturbStatuses { get; set; } = true;
		[DefaultValue(false)]
		public bool ShowUnselectableStatuses { get; set; }

		public void LoadStatuses(string userId)
		{
			LoadStatuses(userId, true);
		}

		/// <summary>
		/// Loads the logged-in user's statuses when connected; before a connection the combo stays disabled.
		/// </summary>
		public void LoadStatuses(bool selectCurrentStatus)
		{
			if (ConnManager.Up) LoadStatuses(ConnManager.User, selectCurrentStatus);
			else Enabled = false;
		}

		/// <summary>
		/// Loads the statuses the user may select, in the background; with selectCurrentStatus the
		/// user's current status is then selected.
		/// </summary>
		public void LoadStatuses(string userId, bool selectCurrentStatus)
		{
			Enabled = false;
			PeopleManager people = PeopleManager.GetInstance(ConnManager.IceLibSession);
			FilteredStatusMessageList list = new FilteredStatusMessageList(people);
			list.StartWatchingAsync(new string[] { userId }, delegate(object sender, AsyncCompletedEventArgs e)
			{
				ReadOnlyCollection<StatusMessageDetails> statuses = null;
				StatusMessageDetails current = null;
				try
				{
					if (e.Error != null) throw e.Error;
					statuses = list[userId];
					list.StopWatchingAsync(null, null);
					if (selectCurrentStatus)
					{
						UserStatusList users = new UserStatusList(people);
						users.StartWatching(new string[] { userId });
						current = users[userId].StatusMessageDetails;
						users.StopWatching();
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Status.exception(ex, "StatusCombo.LoadStatuses user:{}", userId);
				}
				lock (_pendingLock)
				{
					_pending = delegate { FillStatuses(statuses, current); };
					if (!IsHandleCreated || IsDisposed) return;
				}
				BeginInvoke(new MethodInvoker(RunPending));
			}, null);
		}

		private readonly object _pendingLock = new object();
		private MethodInvoker _pending;

		private void RunPending()
		{
			MethodInvoker fill;
			lock (_pendingLock) { fill = _pending; _pending = null; }
			if (fill != null) fill();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			BeginInvoke(new MethodInvoker(RunPending));
		}

		private void FillStatuses(ReadOnlyCollection<StatusMessageDetails> statuses, StatusMessageDetails current)
		{
			_statuses = statuses;
			bool enable = statuses != null;
			if (statuses == null)
			{
				Items.Clear();
				Items.Add(new StatusItem(null, Localization.LoadString("STATUS_COMBO_LOAD_ERROR")));
				SelectedIndex = 0;
			}
			else
			{
				Rebuild();
				if (current != null) UpdateCurrentStatus(current);
			}
			StatusesLoaded(ref enable);
			Enabled = enable;
		}

		/// <summary>Called once the statuses are in the list; ShouldEnable says whether the combo is enabled.</summary>
		protected virtual void StatusesLoaded(ref bool ShouldEnable)
		{
		}

		private bool Shown(StatusMessageDetails status)
		{
			return status.IsDoNotDisturbStatus ? ShowDoNotDisturbStatuses : ShowAvailableStatuses;
		}

		private void Rebuild()
		{
			StatusMessageDetails selected = SelectedItem is StatusItem ? ((StatusItem)SelectedItem).Status : _current;
			List<StatusMessageDetails> shown = new List<StatusMessageDetails>();
			foreach (StatusMessageDetails status in _statuses)
				if (Shown(status)) shown.Add(status);
			if (ShowUnselectableStatuses && _current != null && shown.FindIndex(s => s.Id == _current.Id) < 0) shown.Add(_current);
			int mru = 0;
			lock (s_mru)
				for (int i = 0; i < s_mru.Count && mru < MaxMRU; i++)
				{
					int at = shown.FindIndex(s => s.Id == s_mru[i]);
					if (at < 0) continue;
					StatusMessageDetails s = shown[at];
					shown.RemoveAt(at);
					shown.Insert(mru++, s);
				}
			_filling = true;
			try
			{
				BeginUpdate();
				Items.Clear();
				foreach (StatusMessageDetails status in shown)
					Items.Add(new StatusItem(status, status.MessageText));
				EndUpdate();
				if (selected != null) Select(selected.Id);
			}
			finally
			{
				_filling = false;
			}
		}

		private bool Select(string id)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				StatusItem item = Items[i] as StatusItem;
				if (item != null && item.Status != null && item.Status.Id == id)
				{
					SelectedIndex = i;
					return true;
				}
			}
			return false;
		}

		/// <summary>Selects the given status (the user's current one) without counting it as a choice.</summary>
		public void UpdateCurrentStatus(StatusMessageDetails details)
		{
			if (details == null) return;
			_current = details;
			_filling = true;
			try
			{
				InInvalidState = !Select(details.Id);
				if (InInvalidState && ShowUnselectableStatuses && _statuses != null)
				{
					Rebuild();
					InInvalidState = !Select(details.Id);
				}
				if (InInvalidState) SelectedIndex = -1;
			}
			finally
			{
				_filling = false;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (_filling || MaxMRU <= 0) return;
			_mruTimer.Stop();
			_mruTimer.Start();
		}

		private void OnMruTimer(object sender, EventArgs e)
		{
			_mruTimer.Stop();
			StatusItem item = SelectedItem as StatusItem;
			if (item == null || item.Status == null) return;
			lock (s_mru)
			{
				s_mru.Remove(item.Status.Id);
				s_mru.Insert(0, item.Status.Id);
			}
			if (DroppedDown || _statuses == null) return;
			// The same status is selected again in the new order: no choice to tell (the status panel sent the selection again a
			// second later, over a status set elsewhere meanwhile).
			_reordering = true;
			try { Rebuild(); } finally { _reordering = false; }
		}

		protected override void OnSelectedValueChanged(EventArgs e)
		{
			if (!_reordering) base.OnSelectedValueChanged(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				StatusItem item = Items[e.Index] as StatusItem;
				int x = e.Bounds.Left + 2;
				if (item != null && item.Status != null)
				{
					Image icon = !item.Status.IsAvailable ? StatusImageCache.Instance.GetUnavailableImageAsImage() : StatusImageCache.Instance.GetAvailableImageAsImage();
					e.Graphics.DrawImage(icon, x, e.Bounds.Top + (e.Bounds.Height - 16) / 2, 16, 16);
					x += 20;
				}
				TextRenderer.DrawText(e.Graphics, Convert.ToString(Items[e.Index]), e.Font, new Rectangle(x, e.Bounds.Top, e.Bounds.Right - x, e.Bounds.Height), e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			}
			e.DrawFocusRectangle();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) _mruTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
