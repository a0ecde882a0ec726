/*
 * Hosts one shared window for browsing, editing and previewing a tree of response items: the
 * user's own document, server documents, and interaction messages, URLs and files. It can also
 * insert the selected item into registered targets. On Load it asks the response manager for the
 * available responses asynchronously, and the completion callback fills the tree on the UI thread.
 * Manager events, pin changes and target-list changes arrive possibly off the UI thread, are
 * re-posted with BeginInvoke, and are dropped once the form is disposed. User edits change the
 * editable document or node objects, then save the user document asynchronously, with at most one
 * Retry prompt per failure chain. NewConn and ConnKilled rerun SetUp and TearDown, and a user
 * close only hides the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.People.ResponseManagement;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ResponseManagement.Properties;

namespace PELMEDEX.ThinClient.ResponseManagement
{
	/// <summary>
	/// The constructor is private, so the only instance is the one built through Instance.
	/// IConnManagerCallback lets the connection manager drive SetUp and TearDown through NewConn
	/// and ConnKilled.
	/// </summary>
	public class ResponseManagementForm : Form, IConnManagerCallback
	{
		#region Private Fields

		/// <summary>
		/// Obtained from the current session in the constructor and used only to build
		/// _responseManager.
		/// </summary>
		private PeopleManager _peopleManager;
		/// <summary>
		/// Supplies the documents and interaction collections, raises the add, change and delete
		/// events, and performs every asynchronous save of the user document.
		/// </summary>
		private ResponseManager _responseManager;
		/// <summary>
		/// Registered insert targets, in registration order; when exactly one is registered, index
		/// 0 drives the insert button. Guarded by _padlock because Register and Unregister can be
		/// called from any thread.
		/// </summary>
		private List<IResponseItemTarget> _responseTargetList;
		/// <summary>
		/// Lock for _responseTargetList, taken by Register, Unregister and
		/// ResponseItemTargetListChanged.
		/// </summary>
		private object _padlock = new object();

		/// <summary>
		/// True only between a Retry click after a failed save and the outcome of that retry; a
		/// second failure while it is set shows the final error and clears it.
		/// </summary>
		private bool secondAttempt;

		/// <summary>
		/// Prefix for this form's stored settings; the splitter distance is stored under this key
		/// plus "\\SplitterDistance".
		/// </summary>
		private string formSettingsKey = "ResponseManagementForm";
		#endregion

		#region Constructor

		/// <summary>
		/// Every step runs inside one try, so an exception is logged and construction still
		/// returns; the steps after the failing one, such as SetUp, are then skipped.
		/// </summary>
		private ResponseManagementForm()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.ResponseManagementForm"))
			{
				try
				{
					// Created before anything else so Register and ResponseItemTargetListChanged
					// always find a list, even if a later step throws.
					_responseTargetList = new List<IResponseItemTarget>();

					// Required for Windows Form Designer support
					InitializeComponent();
					// The tree's context menu copies the form's RightToLeft value. Mirrored list
					// layout is turned on only for RightToLeft.Yes, so Inherit and No both give
					// false.
					this.responseTreeContextMenuStrip.RightToLeft = this.RightToLeft;
					this.pinnedResponsesListView.RightToLeftLayout = this.RightToLeft == RightToLeft.Yes;

					// Starts with a plain button; ResponseItemTargetListChanged enables the split
					// part once more than one target is registered.
					this.btnInsertList.ShowSplit = false;

					// Applied before the form is first shown; OnVisibleChanged applies the stored
					// values again each time the form becomes visible.
					LoadSettings();

					// Disposal unhooks the three tree events subscribed below and calls TearDown,
					// so manager and settings events stop reaching a dead form.
					this.Disposed += OnFormDisposed;
					this.responseTreeView.SelectedResponseItemChanged += OnSelectedResponseItemChanged;
					this.responseTreeView.UserDocumentChanged += OnUserDocumentChanged;
					this.responseTreeView.AllowEditChanged += OnAllowEditChanged;

					// Needs ConnManager.IceLibSession at the moment Instance is first read.
					_peopleManager = PeopleManager.GetInstance(ConnManager.IceLibSession);
					_responseManager = new ResponseManager(_peopleManager);
					// Subscribes to manager and pin events and starts watching only if the
					// connection is already up.
					SetUp();
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseManagementForm.ResponseManagementForm");
				}
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// The splitter distance has its own try, so a bad stored value only logs a warning, while
		/// the position restore stays applied.
		/// </summary>
		private void LoadSettings()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.LoadSettings"))
			{
				try
				{
					LocalSettings.LoadFormPosition(this, formSettingsKey, true, true);
					try
					{
						// The current splitter distance is passed as the default, so a missing key
						// leaves the splitter where it is. A stored 250 is applied as 250, and a
						// value the setter rejects is caught below.
						var splitterDist = LocalSettings.GetValue(this.formSettingsKey + "\\SplitterDistance", this.splitContainerContent.SplitterDistance);
						this.splitContainerContent.SplitterDistance = splitterDist;
					}
					catch (Exception ex)
					{
						TraceTopics.ResponseManagement.warning("Error loading splitter distance: {}", ex.Message);
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseManagementForm.LoadSettings");
				}
			}
		}

		/// <summary>
		/// Called only from FormClosing when the close reason is not UserClosing, so hiding the
		/// window stores nothing.
		/// </summary>
		private void SaveSettings()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.SaveSettings"))
			{
				try
				{
					LocalSettings.SaveFormPosition(this, this.formSettingsKey);
					LocalSettings.SetValue(this.formSettingsKey + "\\SplitterDistance", this.splitContainerContent.SplitterDistance);
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseManagementForm.SaveSettings");
				}
			}
		}

		/// <summary>
		/// Because a user close only hides this form, the stored position and splitter distance are
		/// applied again on every show, not just the first.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
				LoadSettings();
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// The DesignMode check keeps the designer from running TearDown against a manager that was
		/// never built.
		/// </summary>
		private void OnFormDisposed(object sender, EventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnFormDisposed"))
			{
				if (!this.DesignMode)
				{
					this.responseTreeView.SelectedResponseItemChanged -= OnSelectedResponseItemChanged;
					this.responseTreeView.UserDocumentChanged -= OnUserDocumentChanged;
					this.responseTreeView.AllowEditChanged -= OnAllowEditChanged;
					TearDown();
				}
			}
		}
		#endregion

		#region Event handlers
		
		/// <summary>
		/// Runs from the constructor and from NewConn. Each call must be balanced by TearDown,
		/// since += adds a further subscription and each event would otherwise be handled once per
		/// SetUp.
		/// </summary>
		private void SetUp()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.SetUp"))
			{
				try
				{
					// Undoes the Enabled = false from TearDown, so the window becomes usable again
					// after a reconnect.
					Enabled = true;

					_responseManager.ResponseAdded += OnResponseAdded;
					_responseManager.ResponseChanged += OnResponseChanged;
					_responseManager.ResponseDeleted += OnResponseDeleted;

					ResponseManagementSettings.ItemPinnedStateChanged += OnItemPinnedStateChanged;

					// Without a live connection no watching starts, and the tree receives no
					// manager events until NewConn runs SetUp again.
					if (ConnManager.Up)
					{
						_responseManager.StartWatching();
					}
					else
					{
						TraceTopics.ResponseManagement.note("SetUp called, but ConnManager.Up is false, not watching");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex);
				}
			}
		}

		/// <summary>
		/// Called from ConnKilled and on disposal. It disables the whole form so nothing can be
		/// edited or inserted while the manager is detached.
		/// </summary>
		private void TearDown()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.TearDown"))
			{
				try
				{
					Enabled = false;

					_responseManager.ResponseAdded -= OnResponseAdded;
					_responseManager.ResponseChanged -= OnResponseChanged;
					_responseManager.ResponseDeleted -= OnResponseDeleted;

					ResponseManagementSettings.ItemPinnedStateChanged -= OnItemPinnedStateChanged;

					// StopWatching runs only while the connection reports up; otherwise only the
					// event handlers are removed.
					if (ConnManager.Up)
					{
						_responseManager.StopWatching();
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex);
				}
			}
		}

		/// <summary>
		/// Delegate type used to re-post OnResponseDeleted to the UI thread with its original
		/// arguments.
		/// </summary>
		private delegate void OnResponseDeletedDel(object sender, ResponseChangedEventArgs e);

		/// <summary>
		/// Manager events can arrive on another thread, so the handler re-posts itself with
		/// BeginInvoke and returns without waiting. The posted call can run after disposal, hence
		/// the IsDisposed check.
		/// </summary>
		private void OnResponseDeleted(object sender, ResponseChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				var del = new OnResponseDeletedDel(OnResponseDeleted);
				BeginInvoke(del, new object[] { sender, e });
			}
			else
			{
				if (!IsDisposed)
				{
					// AllUserResponses removes a server document, UserResponses removes the user
					// document, and SingleResponse removes one interaction item chosen by its
					// type. Any other value, or a null item, does nothing. Unlike add and change,
					// no re-sort or action refresh follows.
					switch (e.ChangedResponseType)
					{
						case ChangedResponseType.AllUserResponses:
							responseTreeView.RemoveServerDocument(e.ServerDocument);
							break;
						case ChangedResponseType.UserResponses:
							responseTreeView.RemoveUserDocument(e.UserDocument);
							break;
						case ChangedResponseType.SingleResponse:
							if (e.ResponseItem != null)
							{
								switch (e.ResponseItem.ResponseItemType)
								{
									case ResponseItemType.File:
										responseTreeView.RemoveInteractionFile(e.ResponseItem);
										break;
									case ResponseItemType.Message:
										responseTreeView.RemoveInteractionMessage(e.ResponseItem);
										break;
									case ResponseItemType.Url:
										responseTreeView.RemoveInteractionUrl(e.ResponseItem);
										break;
								}
							}
							break;
					}
				}
			}
		}

		private delegate void OnResponseChangedDel(object sender, ResponseChangedEventArgs e);

		/// <summary>
		/// Uses the same dispatch as OnResponseAdded. Both call AddOrUpdate, so a change to an item
		/// the tree lacks inserts it and an existing one is updated in place.
		/// </summary>
		private void OnResponseChanged(object sender, ResponseChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				var del = new OnResponseChangedDel(OnResponseChanged);
				BeginInvoke(del, new object[] { sender, e });
			}
			else
			{
				if (!IsDisposed)
				{
					switch (e.ChangedResponseType)
					{
						case ChangedResponseType.AllUserResponses:
							responseTreeView.AddOrUpdateServerDocument(e.ServerDocument);
							break;
						case ChangedResponseType.UserResponses:
							responseTreeView.AddOrUpdateUserDocument(e.UserDocument);
							break;
						case ChangedResponseType.SingleResponse:
							if (e.ResponseItem != null)
							{
								switch (e.ResponseItem.ResponseItemType)
								{
									case ResponseItemType.File:
										responseTreeView.AddOrUpdateInteractionFile(e.ResponseItem);
										break;
									case ResponseItemType.Message:
										responseTreeView.AddOrUpdateInteractionMessage(e.ResponseItem);
										break;
									case ResponseItemType.Url:
										responseTreeView.AddOrUpdateInteractionUrl(e.ResponseItem);
										break;
								}
								// Make sure this is visible, in case no user was logged in when RM initialized
								responseTreeView.ShowHideInteractionsNode(true);
							}
							break;
					}
					// Runs after the tree has changed so the enabled and visible state of the
					// actions matches the current selection. Sort runs last so inserted nodes take
					// their ordered place.
					UpdateSelectedItem();
					responseTreeView.Sort();
				}
			}
		}

		private delegate void OnResponseAddedDel(object sender, ResponseChangedEventArgs e);

		/// <summary>
		/// Shares its body with OnResponseChanged; see the notes there.
		/// </summary>
		private void OnResponseAdded(object sender, ResponseChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				var del = new OnResponseAddedDel(OnResponseAdded);
				BeginInvoke(del, new object[] { sender, e });
			}
			else
			{
				if (!IsDisposed)
				{
					switch (e.ChangedResponseType)
					{
						case ChangedResponseType.AllUserResponses:
							responseTreeView.AddOrUpdateServerDocument(e.ServerDocument);
							break;
						case ChangedResponseType.UserResponses:
							responseTreeView.AddOrUpdateUserDocument(e.UserDocument);
							break;
						case ChangedResponseType.SingleResponse:
							if (e.ResponseItem != null)
							{
								switch (e.ResponseItem.ResponseItemType)
								{
									case ResponseItemType.File:
										responseTreeView.AddOrUpdateInteractionFile(e.ResponseItem);
										break;
									case ResponseItemType.Message:
										responseTreeView.AddOrUpdateInteractionMessage(e.ResponseItem);
										break;
									case ResponseItemType.Url:
										responseTreeView.AddOrUpdateInteractionUrl(e.ResponseItem);
										break;
								}
								// Make sure this is visible, in case no user was logged in when RM initialized
								responseTreeView.ShowHideInteractionsNode(true);
							}
							break;
					}
					UpdateSelectedItem();
					responseTreeView.Sort();
				}
			}
		}

		/// <summary>
		/// Delegate type used to re-post pin changes to the UI thread.
		/// </summary>
		private delegate void OnItemPinnedStateChangedDel(object sender, ItemPinnedStateChangedEventArgs e);

		/// <summary>
		/// The pin event is static and can fire before this form has a window. InvokeRequired is
		/// false when no handle exists, so the first test drops the event in that state, where
		/// BeginInvoke would throw.
		/// </summary>
		private void OnItemPinnedStateChanged(object sender, ItemPinnedStateChangedEventArgs e)
		{
			if (!this.InvokeRequired && !this.IsHandleCreated)
				return;

			if (this.InvokeRequired)
			{
				var del = new OnItemPinnedStateChangedDel(OnItemPinnedStateChanged);
				BeginInvoke(del, new object[] { sender, e });
			}
			else
			{
				if (!IsDisposed)
				{
					// The item is looked up by hash in ResponseItemMap.Instance and its node is
					// refreshed. The actions are then refreshed so that "add to favorites" is
					// disabled while the item is pinned and enabled once it is unpinned.
					responseTreeView.UpdateResponseItem(ResponseItemMap.Instance[e.ResponseItemHash]);
					UpdateSelectedItem();
				}
			}
		}

		/// <summary>
		/// Load is raised once the window handle exists. Targets registered earlier were skipped by
		/// the handle guard in ResponseItemTargetListChanged, so the insert button is rebuilt here.
		/// </summary>
		private void ResponseManagementForm_Load(object sender, EventArgs e)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.ResponseManagementForm_Load"))
			{
				try
				{
					// The tree is filled only in GetAvailableResponsesAsyncCompleted, not here.
					_responseManager.GetAvailableResponsesAsync(GetAvailableResponsesAsyncCompleted, null);
					ResponseItemTargetListChanged();
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Error caught in ResponseManagementForm.ResponseManagementForm_Load");
				}
			}
		}

		private delegate void GetAvailableResponsesAsyncCompletedDel(object sender, AsyncCompletedEventArgs e);

		/// <summary>
		/// The completion may arrive off the UI thread and is re-posted. If e.Error is set, the
		/// tree is left untouched. An exception while filling it disables the tree so a half-built
		/// tree cannot be used.
		/// </summary>
		private void GetAvailableResponsesAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.GetAvailableResponsesAsyncCompleted"))
			{
				if (this.InvokeRequired)
				{
					TraceTopics.ResponseManagement.verbose("InvokeRequired, invoking");
					var del = new GetAvailableResponsesAsyncCompletedDel(GetAvailableResponsesAsyncCompleted);
					BeginInvoke(del, new object[] { sender, e });
				}
				else
				{
					try
					{
						if (e.Error == null)
						{
							// Nodes are reset before PopulateResponseTree adds the documents and
							// interaction items.
							responseTreeView.InitializeNodes();
							PopulateResponseTree();
							responseTreeView.Enabled = true;

							// The default expand or collapse applies only when no stored expanded
							// state was loaded; InitCollapsed then chooses between CollapseAll and
							// ExpandAll.
							if (!ResponseManagementSettings.ExpandedSettingsLoaded)
							{

								if (_responseManager.InitCollapsed)
								{
									responseTreeView.CollapseAll();
								}
								else
								{
									responseTreeView.ExpandAll();
								}
							}
						}
					}
					catch (Exception ex)
					{
						TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseManagementForm.GetAvailableResponsesAsyncCompleted");
						responseTreeView.Enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// The user and server documents are added or updated in place, while the three interaction
		/// categories are cleared and refilled. hasInteraction becomes true if any category has an
		/// item: 0 messages, 2 URLs and 0 files shows the node, and all empty hides it.
		/// </summary>
		private void PopulateResponseTree()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.PopulateResponseTree"))
			{
				responseTreeView.AddOrUpdateUserDocument(_responseManager.UserDocument);
				foreach (var item in _responseManager.ServerDocuments)
				{
					responseTreeView.AddOrUpdateServerDocument(item);
				}

				var hasInteraction = false;
				responseTreeView.ClearInteractionMessages();
				foreach (var item in _responseManager.InteractionMessages)
				{
					responseTreeView.AddOrUpdateInteractionMessage(item);
					hasInteraction = true;
				}

				responseTreeView.ClearInteractionUrls();
				foreach (var item in _responseManager.InteractionUrls)
				{
					responseTreeView.AddOrUpdateInteractionUrl(item);
					hasInteraction = true;
				}

				responseTreeView.ClearInteractionFiles();
				foreach (var item in _responseManager.InteractionFiles)
				{
					responseTreeView.AddOrUpdateInteractionFile(item);
					hasInteraction = true;
				}

				responseTreeView.ShowHideInteractionsNode(hasInteraction);

				// Sorting after all insertions puts the whole tree in order in one pass.
				responseTreeView.Sort();
			}
		}

		/// <summary>
		/// The form is created the first time this getter runs, not when the outer class is loaded.
		/// </summary>
		public static ResponseManagementForm Instance
		{
			get { return NestedSingleton.instance; }
		}

		/// <summary>
		/// The explicit static constructor removes beforefieldinit, so the instance is built
		/// exactly at first access. The runtime runs a type initializer only once, even with
		/// several threads.
		/// </summary>
		private class NestedSingleton
		{
			// Explicit static constructor to tell C# compiler
			// not to mark type as beforefieldinit
			static NestedSingleton()
			{
			}

			internal static readonly ResponseManagementForm instance = new ResponseManagementForm();
		}

		/// <summary>
		/// A connection going down needs no action here; only ConnKilled and NewConn change state.
		/// </summary>
		public void ConnDown()
		{
		}

		/// <summary>
		/// TearDown calls StopWatching only if ConnManager.Up is still true at this point.
		/// </summary>
		public void ConnKilled()
		{
			TearDown();
		}

		public void ConnUp()
		{
		}

		/// <summary>
		/// SetUp reuses the _responseManager built in the constructor and starts watching again if
		/// the connection is up.
		/// </summary>
		public void NewConn()
		{
			SetUp();
		}

		private delegate void ActivateFormDel(IResponseItemTarget target);

		/// <summary>
		/// Re-posts itself to the UI thread and returns at once. It then registers the target and
		/// restores a minimized window, or shows a hidden one, before Activate brings it to the
		/// front.
		/// </summary>
		public void ActivateForm(IResponseItemTarget target)
		{
			if (this.InvokeRequired)
			{
				var action = new ActivateFormDel(ActivateForm);
				this.BeginInvoke(action, new object[]{target});
				return;
			}
			Register(target);
			if (this.WindowState == FormWindowState.Minimized)
				this.WindowState = FormWindowState.Normal;
			else
				this.Show();
			Activate();
		}

		/// <summary>
		/// A null target is ignored. A new target is appended and the insert button rebuilt. A
		/// repeat registration only refreshes that target's text, image and tooltip, which lets a
		/// caller push a changed name or icon.
		/// </summary>
		public void Register(IResponseItemTarget target)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.Register"))
			{
				if (target != null)
				{
					TraceTopics.ResponseManagement.note("Registering target: {}", target);

					var itemAdded = false;
					lock (_padlock)
					{
						if (!_responseTargetList.Contains(target))
						{
							_responseTargetList.Add(target);
							itemAdded = true;
						}
						else
						{
							UpdateResponseItemTarget(target);
						}
					}

					// The rebuild runs after the lock is released; ResponseItemTargetListChanged
					// takes the lock again itself.
					if (itemAdded)
						ResponseItemTargetListChanged();
				}
			}
		}

		/// <summary>
		/// Only a target actually present is removed, and the insert button is rebuilt only in that
		/// case; a null or unknown target changes nothing.
		/// </summary>
		public void Unregister(IResponseItemTarget target)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.Unregister"))
			{
				if (target != null)
				{
					TraceTopics.ResponseManagement.note("Unregistering target: {}", target);

					var itemRemoved = false;
					lock (_padlock)
					{
						if (_responseTargetList.Contains(target))
						{
							_responseTargetList.Remove(target);
							itemRemoved = true;
						}
					}

					if (itemRemoved)
						ResponseItemTargetListChanged();
				}
			}
		}

		/// <summary>
		/// Rebuilds the insert button from the target count. With 0 targets the button is hidden
		/// with no Tag. With 1 it shows that target's name, image and description and tags the
		/// target so a click inserts directly. With 2 or more the Tag is null and the menu gets one
		/// item per target. Targets A and B, for example, give two items tagged A and B.
		/// </summary>
		private void ResponseItemTargetListChanged()
		{
			if (!this.InvokeRequired && !this.IsHandleCreated)
				return;

			if (this.InvokeRequired)
			{
				var del = new MethodInvoker(ResponseItemTargetListChanged);
				this.BeginInvoke(del);
				return;
			}
			
			if (!IsDisposed)
			{
				lock (_padlock)
				{
					// if there is more than one target, show the split button's drop down button as ShowSplit
					btnInsertList.ShowSplit = _responseTargetList.Count > 1;

					// No Tag also means InsertIntoTargetClicked finds no target while the button
					// is hidden.
					if (_responseTargetList.Count == 0)
					{
						this.btnInsertList.Visible = false;
						this.btnInsertList.Tag = null;
						this.mainToolTip.SetToolTip(this.btnInsertList, string.Empty);
					}
					else if (_responseTargetList.Count == 1)
					{
						this.btnInsertList.Visible = true;
						this.btnInsertList.Text = string.Format("{0} {1}", Strings.INSERT_INTO_BUTTON, _responseTargetList[0].ShortName);
						this.btnInsertList.Image = _responseTargetList[0].SmallImage;
						this.mainToolTip.SetToolTip(this.btnInsertList, _responseTargetList[0].Description);
						this.btnInsertList.Tag = _responseTargetList[0];
					}
					else
					{
						this.btnInsertList.Visible = true;
						this.btnInsertList.Text = string.Format("{0}...", Strings.INSERT_INTO_BUTTON);
						this.btnInsertList.Image = null;
						this.mainToolTip.SetToolTip(this.btnInsertList, string.Empty);
						this.btnInsertList.Tag = null;
						// Cleared before refilling so repeated rebuilds do not pile up duplicate
						// entries.
						this.insertIntoContextMenuStrip.Items.Clear();

						foreach (var target in _responseTargetList)
						{
							var item = new ToolStripMenuItem(target.ShortName, target.SmallImage);
							// Each item carries its target in Tag, which InsertIntoTargetClicked
							// reads when the item is clicked.
							item.Click += InsertIntoTargetClicked;
							item.ToolTipText = target.Description;
							item.Tag = target;

							this.insertIntoContextMenuStrip.Items.Add(item);
						}
					}
				}
			}
		}

		private delegate void UpdateResponseItemTargetDel(IResponseItemTarget target);

		/// <summary>
		/// Matches by reference against the button's Tag, which is set only when one target is
		/// registered, and otherwise against the menu items. Only the first matching entry is
		/// updated. The handle guard has the same reason as in OnItemPinnedStateChanged.
		/// </summary>
		private void UpdateResponseItemTarget(IResponseItemTarget target)
		{
			if (!this.InvokeRequired && !this.IsHandleCreated)
				return;

			if (this.InvokeRequired)
			{
				var del = new UpdateResponseItemTargetDel(UpdateResponseItemTarget);
				this.BeginInvoke(del, new object[] { target });
				return;
			}

			if (!this.IsDisposed)
			{
				if (this.btnInsertList.Tag == target)
				{
					this.btnInsertList.Text = string.Format("{0} {1}", Strings.INSERT_INTO_BUTTON, target.ShortName);
					this.btnInsertList.Image = target.SmallImage;
					this.mainToolTip.SetToolTip(this.btnInsertList, target.Description);
				}
				else
				{
					// The menu is filled only by ResponseItemTargetListChanged, so every entry is
					// a ToolStripMenuItem and the cast holds.
					foreach (ToolStripMenuItem item in this.insertIntoContextMenuStrip.Items)
					{
						if (item.Tag == target)
						{
							item.Text = string.Format("{0}", target.ShortName);
							item.Image = target.SmallImage;
							item.ToolTipText = target.Description;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// A user close, including btnClose calling Close, is cancelled and the form hidden, so the
		/// single instance lives on and can be shown again. Other reasons, such as application
		/// exit, save this form's layout and the response settings.
		/// </summary>
		private void ResponseManagementForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
			else
			{
				SaveSettings();
				ResponseManagementSettings.SaveSettings();
			}
		}

		/// <summary>
		/// Editing permission changed, so the edit, rename and delete actions are recomputed.
		/// </summary>
		private void OnAllowEditChanged(object sender, EventArgs e)
		{
			UpdateSelectedItem();
		}

		/// <summary>
		/// The tree view changed the user document itself, so it is saved asynchronously; failures
		/// go to SaveUserDocumentCompleted.
		/// </summary>
		private void OnUserDocumentChanged(object sender, EventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnUserDocumentChanged"))
			{
				_responseManager.SaveUserDocumentAsync(SaveUserDocumentCompleted, null);
			}
		}

		private delegate void OnSelectedResponseItemChangedDel(object sender, EventArgs e);

		/// <summary>
		/// Re-posted to the UI thread when needed, then the viewer and actions are updated for the
		/// new selection.
		/// </summary>
		private void OnSelectedResponseItemChanged(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				var del = new OnSelectedResponseItemChangedDel(OnSelectedResponseItemChanged);
				BeginInvoke(del, new object[] { sender, e });
			}
			else
			{
				SetCurrentResponseItem(responseTreeView.SelectedResponseItem);
			}
		}

		/// <summary>
		/// A selected folder or document is not a ResponseItem, so responseItem is null. The viewer
		/// then empties, isUrl and isPinned are false, and the insert button is disabled. Enabling
		/// the button also requires it to be visible, meaning at least one target.
		/// </summary>
		private void SetCurrentResponseItem(object item)
		{
			var editable = responseTreeView.IsSelectedNodeEditable;
			var hasChildren = responseTreeView.CanAddChildrenToSelectedNode;
			var responseItem = item as ResponseItem;
			var isUrl = responseItem != null ? responseItem.ResponseItemType == ResponseItemType.Url : false;
			var isPinned = responseItem != null ? ResponseManagementSettings.IsPinned(responseItem) : false;

			responseViewer.ResponseItem = responseItem;
			UpdateActions(editable, hasChildren, responseItem != null, isUrl, responseTreeView.AllowEdit, isPinned);
			btnInsertList.Enabled = btnInsertList.Visible && responseItem != null;
		}

		/// <summary>
		/// Each menu item and its toolbar button get the same state. The edit line reads as
		/// (isEditable &amp;&amp; isResponseItem) ? editAllowed : false. For example, an editable
		/// folder with the lock on disables edit, rename and delete, while "new" still follows
		/// canAddChildren.
		/// </summary>
		private void UpdateActions(bool isEditable, bool canAddChildren, bool isResponseItem, bool isUrl, bool editAllowed, bool isPinned)
		{
			newToolStripMenuItem.Enabled = newToolStripButton.Enabled = canAddChildren;
			editToolStripMenuItem.Enabled = editToolStripButton.Enabled = isEditable && isResponseItem ? editAllowed : false;
			renameToolStripMenuItem.Enabled = renameToolStripButton.Enabled = isEditable ? editAllowed : false;
			deleteToolStripMenuItem.Enabled = deleteToolStripButton.Enabled = isEditable ? editAllowed : false;

			// Visit website is shown only for URL items, and add to favorites only for response
			// items; add to favorites is disabled while the item is already pinned.
			visitWebsiteToolStripMenuItem.Visible = isUrl;

			addToFavoritesListToolStripMenuItem.Visible = isResponseItem;
			addToFavoritesListToolStripMenuItem.Enabled = !isPinned;
		}

		private void renameToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnRenameItem();
		}

		private void renameToolStripButton_Click(object sender, EventArgs e)
		{
			OnRenameItem();
		}

		/// <summary>
		/// Starts in-place label editing, whose result is handled in
		/// responseTreeView_AfterLabelEdit. It relies on a selected node, which the rename actions
		/// require through IsSelectedNodeEditable.
		/// </summary>
		private void OnRenameItem()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnRenameItem"))
			{
				TraceTopics.ResponseManagement.verbose("Beginning selected node edit");
				this.responseTreeView.SelectedNode.BeginEdit();
			}
		}

		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnDeleteItem();
		}

		private void deleteToolStripButton_Click(object sender, EventArgs e)
		{
			OnDeleteItem();
		}

		/// <summary>
		/// Menu and toolbar deletes always ask for confirmation; only Shift+Delete in the tree
		/// skips it.
		/// </summary>
		private void OnDeleteItem()
		{
			OnDeleteItem(true);
		}

		/// <summary>
		/// Deletes the selected item or folder from its parent's model object, then removes its
		/// tree node. Nothing happens when no node is selected, the node has no parent, the
		/// parent's Tag is null or not editable, the selection is not editable, or the user answers
		/// No.
		/// </summary>
		private void OnDeleteItem(bool confirm)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnDeleteItem"))
			{
				var selectedItem = this.responseTreeView.SelectedResponseItem;
				var selectedNode = this.responseTreeView.SelectedNode;
				var parentNode = this.responseTreeView.SelectedNode != null ? this.responseTreeView.SelectedNode.Parent : null;
				var removed = false;

				TraceTopics.ResponseManagement.note("Deleting item: selectedItem={}, selectedNode={}, parentNode={}",
					selectedItem,
					selectedNode,
					parentNode);

				if (selectedNode != null && parentNode != null && parentNode.Tag != null)
				{
					if (parentNode.Tag is EditableResponseNode)
					{
						if (selectedItem is EditableResponseItem)
						{
							if (!confirm || ConfirmDelete())
							{
								((EditableResponseNode)parentNode.Tag).RemoveResponseItem((ResponseItem)selectedItem);
								selectedNode.Remove();
								removed = true;
							}
						}
						else if (selectedItem is EditableResponseNode)
						{
							if (!confirm || ConfirmDelete())
							{
								((EditableResponseNode)parentNode.Tag).RemoveResponseNode((ResponseNode)selectedItem);
								selectedNode.Remove();
								removed = true;
							}
						}
					}
					else if (parentNode.Tag is EditableResponseDocument)
					{
						if (selectedItem is EditableResponseItem)
						{
							if (!confirm || ConfirmDelete())
							{
								((EditableResponseDocument)parentNode.Tag).RemoveResponseItem((ResponseItem)selectedItem);
								selectedNode.Remove();
								removed = true;
							}
						}
						else if (selectedItem is EditableResponseNode)
						{
							if (!confirm || ConfirmDelete())
							{
								((EditableResponseDocument)parentNode.Tag).RemoveResponseNode((ResponseNode)selectedItem);
								selectedNode.Remove();
								removed = true;
							}
						}
					}
				}

				// Only an actual removal saves the user document and notifies the item map.
				// selectedItem goes through "as ResponseItem", so a non-item selection passes
				// null.
				if (removed)
				{
					TraceTopics.ResponseManagement.note("Item was removed, saving user document and removing from the ResponseItemMap");
					_responseManager.SaveUserDocumentAsync(SaveUserDocumentCompleted, null);
					ResponseItemMap.Instance.LocalResponseItemRemoved(selectedItem as ResponseItem);
				}
				else
				{
					TraceTopics.ResponseManagement.note("Item was not removed, no action taken");
				}
			}
		}

		/// <summary>
		/// Only Yes confirms; No or closing the box keeps the item.
		/// </summary>
		private bool ConfirmDelete()
		{
			return LocalizedMessageBox.Show(
				Strings.CONFIRM_DELETE,
				Strings.CONFIRM_DELETE_TITLE, 
				MessageBoxButtons.YesNo) == DialogResult.Yes;
		}

		private void editToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnEditItem();
		}

		private void editToolStripButton_Click(object sender, EventArgs e)
		{
			OnEditItem();
		}

		/// <summary>
		/// Only an EditableResponseItem can be edited. The dialog is chosen by type, Undefined is
		/// treated as a message, and any other type gets no dialog. On OK the code refreshes the
		/// node, viewer, saved document and item map from selectedItem itself, reading nothing back
		/// from the dialog.
		/// </summary>
		private void OnEditItem()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnEditItem"))
			{
				var selectedItem = this.responseTreeView.SelectedResponseItem as EditableResponseItem;

				TraceTopics.ResponseManagement.verbose("Editing item: {}", selectedItem);

				if (selectedItem != null)
				{
					ResponseItemDialogBase editDialog = null;

					switch (selectedItem.ResponseItemType)
					{
						case ResponseItemType.Url:
							editDialog = new UrlResponseItemDialog();
							break;
						case ResponseItemType.File:
							editDialog = new FileResponseItemDialog();
							break;
						case ResponseItemType.Message:
						case ResponseItemType.Undefined:
							editDialog = new MessageResponseItemDialog();
							break;
					}

					if (editDialog != null)
					{
						editDialog.ResponseItem = selectedItem;
						if (editDialog.ShowDialog(this) == DialogResult.OK)
						{
							responseTreeView.UpdateTreeNode(responseTreeView.SelectedNode);
							responseViewer.ResponseItem = selectedItem;

							_responseManager.SaveUserDocumentAsync(SaveUserDocumentCompleted, null);
							ResponseItemMap.Instance.LocalResponseItemChanged(selectedItem);
						}
					}
				}
			}
		}

		private void newMessageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnNewMessage();
		}

		private void newMessage2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnNewMessage();
		}

		/// <summary>
		/// The currently selected node becomes the parent of the new message item.
		/// </summary>
		private void OnNewMessage()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnNewMessage"))
			{
				var parentNode = this.responseTreeView.SelectedNode;
				TraceTopics.ResponseManagement.verbose("Parent node: {}", parentNode);

				var newDialog = new MessageResponseItemDialog();
				newDialog.ResponseItemType = ResponseItemType.Message;
				CreateNewResponseItem(parentNode, newDialog);
			}
		}

		private void newUrlToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnNewUrl();
		}

		private void newUrl2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnNewUrl();
		}

		/// <summary>
		/// The currently selected node becomes the parent of the new URL item.
		/// </summary>
		private void OnNewUrl()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnNewUrl"))
			{
				var parentNode = this.responseTreeView.SelectedNode;
				TraceTopics.ResponseManagement.verbose("Parent node: {}", parentNode);

				var newDialog = new UrlResponseItemDialog();
				newDialog.ResponseItemType = ResponseItemType.Url;
				CreateNewResponseItem(parentNode, newDialog);
			}
		}

		private void newFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnNewFile();
		}

		private void newFile2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnNewFile();
		}

		/// <summary>
		/// The currently selected node becomes the parent of the new file item.
		/// </summary>
		private void OnNewFile()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnNewFile"))
			{
				var parentNode = this.responseTreeView.SelectedNode;
				TraceTopics.ResponseManagement.verbose("Parent node: {}", parentNode);

				var newDialog = new FileResponseItemDialog();
				newDialog.ResponseItemType = ResponseItemType.File;
				CreateNewResponseItem(parentNode, newDialog);
			}
		}

		/// <summary>
		/// Order on OK: add the tree node, expand the parent, select the new node, add the item to
		/// the parent's model, preview it, save, and notify the item map. The New actions follow
		/// CanAddChildrenToSelectedNode. Any exception, including one from a missing parent, is
		/// logged and the remaining steps are skipped.
		/// </summary>
		private void CreateNewResponseItem(TreeNode parentNode, ResponseItemDialogBase addDialog)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.CreateNewResponseItem"))
			{
				try
				{
					if (addDialog.ShowDialog(this) == DialogResult.OK)
					{
						var newResponse = addDialog.ResponseItem;

						TraceTopics.ResponseManagement.verbose("Adding new node to tree");
						var newNode = this.responseTreeView.AddTreeNode(parentNode, newResponse);
						parentNode.Expand();
						this.responseTreeView.SelectedNode = newNode;

						// If the parent's Tag is neither an editable node nor an editable
						// document, the tree shows the new node but no model object receives it;
						// the save still runs.
						if (parentNode.Tag is EditableResponseNode)
						{
							TraceTopics.ResponseManagement.verbose("Adding new response item to parent node");
							((EditableResponseNode)parentNode.Tag).AddResponseItem(newResponse);
						}
						else if (parentNode.Tag is EditableResponseDocument)
						{
							TraceTopics.ResponseManagement.verbose("Adding new response item to parent document");
							((EditableResponseDocument)parentNode.Tag).AddResponseItem(newResponse);
						}

						TraceTopics.ResponseManagement.verbose("Updating preview area");
						this.responseViewer.ResponseItem = newResponse;

						TraceTopics.ResponseManagement.verbose("Saving user document changes");
						_responseManager.SaveUserDocumentAsync(SaveUserDocumentCompleted, null);
						ResponseItemMap.Instance.LocalResponseItemAdded(newResponse);
					}
					else
					{
						TraceTopics.ResponseManagement.note("Cancelled creating new response item");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Error creating new response item");
				}
			}
		}

		private void newFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnNewFolder();
		}

		private void newFolder2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OnNewFolder();
		}

		/// <summary>
		/// Follows the same order as CreateNewResponseItem for a folder. There is no preview update
		/// or item-map notification, since a folder is not a response item.
		/// </summary>
		private void OnNewFolder()
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.OnNewFolder"))
			{
				try
				{
					var parentNode = this.responseTreeView.SelectedNode;

					var newDialog = new ResponseNodeDialogBase();
					if (newDialog.ShowDialog(this) == DialogResult.OK)
					{
						var newResponse = newDialog.ResponseNode;

						TraceTopics.ResponseManagement.verbose("Adding new node to tree");
						var newNode = this.responseTreeView.AddTreeNode(parentNode, newResponse);
						parentNode.Expand();
						this.responseTreeView.SelectedNode = newNode;

						if (parentNode.Tag is EditableResponseNode)
						{
							TraceTopics.ResponseManagement.verbose("Adding new response node to parent node");
							((EditableResponseNode)parentNode.Tag).AddResponseNode(newResponse);
						}
						else if (parentNode.Tag is EditableResponseDocument)
						{
							TraceTopics.ResponseManagement.verbose("Adding new response node to parent document");
							((EditableResponseDocument)parentNode.Tag).AddResponseNode(newResponse);
						}

						TraceTopics.ResponseManagement.verbose("Saving user document changes");
						_responseManager.SaveUserDocumentAsync(SaveUserDocumentCompleted, null);
					}
					else
					{
						TraceTopics.ResponseManagement.note("Cancelled creating new response node");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Error creating new response node");
				}
			}
		}

		/// <summary>
		/// Acts only on a selected URL item, whose Value is handed to ResponseViewer.ActivateUrl.
		/// </summary>
		private void visitWebsiteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.visitWebsiteToolStripMenuItem_Click"))
			{
				var item = this.responseTreeView.SelectedResponseItem as ResponseItem;

				if (item != null && item.ResponseItemType == ResponseItemType.Url)
				{
					TraceTopics.ResponseManagement.note("Visiting website: {}", item.Value);
					ResponseViewer.ActivateUrl(item.Value);
				}
			}
		}

		/// <summary>
		/// Label is null when the user cancels the edit or leaves the text unchanged. Null, empty
		/// or unchanged names set CancelEdit so the node keeps its old text. String.Compare is
		/// case-sensitive, so renaming "Greeting" to "greeting" counts as a change. Only item
		/// renames notify ResponseItemMap; folder renames do not.
		/// </summary>
		private void responseTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.responseTreeView_AfterLabelEdit"))
			{
				try
				{
					if (!String.IsNullOrEmpty(e.Label) && e.Node != null)
					{
						if (e.Node.Tag is EditableResponseItem && String.Compare(((EditableResponseItem)e.Node.Tag).Name, e.Label) != 0)
						{
							((EditableResponseItem)e.Node.Tag).Name = e.Label;
							TraceTopics.ResponseManagement.verbose("Updating response item to value: {}", e.Label);
							responseTreeView.UpdateTreeNode(e.Node);
							_responseManager.SaveUserDocumentAsync(SaveUserDocumentCompleted, null);
							ResponseItemMap.Instance.LocalResponseItemChanged((ResponseItem)e.Node.Tag);
						}
						else if (e.Node.Tag is EditableResponseNode && String.Compare(((EditableResponseNode)e.Node.Tag).Name, e.Label) != 0)
						{
							((EditableResponseNode)e.Node.Tag).Name = e.Label;
							TraceTopics.ResponseManagement.verbose("Updating response node to value: {}", e.Label);
							responseTreeView.UpdateTreeNode(e.Node);
							_responseManager.SaveUserDocumentAsync(SaveUserDocumentCompleted, null);
						}
						else
						{
							e.CancelEdit = true; // They didn't rename it, so the edit box is still open, cancel it.
						}
					}
					else
					{
						e.CancelEdit = true;
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseManagementForm.responseTreeView_AfterLabelEdit");
				}
			}
		}

		/// <summary>
		/// Success needs no action. On the first failure the user gets Retry or Cancel, with Cancel
		/// as the default. Retry sets secondAttempt and saves again, and a second failure shows the
		/// final error and clears the flag. Trace: fail, Retry, fail gives the final message with
		/// the flag back to false, so a later failure prompts again.
		/// </summary>
		private void SaveUserDocumentCompleted(object sender, AsyncCompletedEventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("ResponseManagementForm.SaveUserDocumentCompleted"))
			{
				if (e.Error != null)
				{
					TraceTopics.ResponseManagement.exception(e.Error, "Error received saving user document");

					if (!secondAttempt && (_responseManager != null))
					{
						if (LocalizedMessageBox.Show(
								Strings.USER_DOCUMENT_ERROR,
								Strings.USER_DOCUMENT_ERROR_CAPTION,
								MessageBoxButtons.RetryCancel,
								MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button2) == DialogResult.Retry)
						{
							secondAttempt = true;
							_responseManager.SaveUserDocumentAsync(SaveUserDocumentCompleted, null);
						}
					}
					else
					{
						secondAttempt = false;
						LocalizedMessageBox.Show(
						   Strings.USER_DOCUMENT_ERROR_FINAL,
						   Strings.USER_DOCUMENT_ERROR_CAPTION,
						   MessageBoxButtons.OK,
						   MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Close() reports UserClosing, so FormClosing hides the form instead of closing it.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// A split button carrying a target in its Tag (the single-target case) inserts directly.
		/// Without a Tag, but with the split part on and a menu attached, it opens the menu
		/// instead. Menu items supply their own tagged target.
		/// </summary>
		private void InsertIntoTargetClicked(object sender, EventArgs e)
		{
			IResponseItemTarget target = null;

			if (sender is SplitButton)
			{
				var splitButton = (SplitButton)sender;
				target = splitButton.Tag as IResponseItemTarget;

				if (target == null && splitButton.ShowSplit && splitButton.ContextMenuStrip != null)
				{
					splitButton.ShowContextMenuStrip();
					return;
				}
			}
			else if ((sender is ToolStripMenuItem) && (((ToolStripMenuItem)sender).Tag != null))
			{
				target = ((ToolStripMenuItem)sender).Tag as IResponseItemTarget;
			}

			if (target != null)
			{
				InsertIntoTarget(target);
			}
		}

		/// <summary>
		/// Only a selected ResponseItem is inserted; folders and documents are ignored. An
		/// exception from the target is logged, not shown.
		/// </summary>
		private void InsertIntoTarget(IResponseItemTarget target)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.InsertIntoTarget"))
			{
				try
				{
					if (target != null)
					{
						var responseItem = responseTreeView.SelectedResponseItem as ResponseItem;

						if (responseItem != null)
						{
							target.InsertResponse(responseItem);
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseManagementForm.InsertIntoTarget");
				}
			}
		}

		/// <summary>
		/// Checking the lock turns editing off in the tree, and unchecking turns it back on.
		/// </summary>
		private void lockToolStripButton_CheckedChanged(object sender, EventArgs e)
		{
			responseTreeView.AllowEdit = !lockToolStripButton.Checked;
		}

		/// <summary>
		/// Recomputes action state the same way as SetCurrentResponseItem but leaves the viewer and
		/// insert button alone. It is used after tree, pin and permission changes that do not
		/// change the selection.
		/// </summary>
		private void UpdateSelectedItem()
		{
			var editable = responseTreeView.IsSelectedNodeEditable;
			var hasChildren = responseTreeView.CanAddChildrenToSelectedNode;
			var responseItem = responseTreeView.SelectedResponseItem as ResponseItem;
			var isUrl = responseItem != null ? responseItem.ResponseItemType == ResponseItemType.Url : false;
			var isPinned = responseItem != null ? ResponseManagementSettings.IsPinned(responseItem) : false;

			UpdateActions(responseTreeView.IsSelectedNodeEditable, responseTreeView.CanAddChildrenToSelectedNode, responseItem != null, isUrl, responseTreeView.AllowEdit, isPinned);
		}

		/// <summary>
		/// Pins only a selected ResponseItem with a non-empty hash, and an item that is already
		/// pinned is left as it is. Errors are logged, not shown.
		/// </summary>
		private void addToFavoritesListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var scope = TraceTopics.ResponseManagement.scope("ResponseManagementForm.addToFavoritesListToolStripMenuItem_Click"))
			{
				try
				{
					var selectedItem = this.responseTreeView.SelectedResponseItem as ResponseItem;
					var itemHash = ResponseItemUtilities.ComputeItemHash(selectedItem);

					if (selectedItem != null && !String.IsNullOrEmpty(itemHash))
					{
						if (!ResponseManagementSettings.IsPinned(selectedItem))
						{
							TraceTopics.ResponseManagement.verbose("Adding selected ResponseItem to the pinned list");
							ResponseManagementSettings.Pin(selectedItem);
						}
						else
						{
							TraceTopics.ResponseManagement.note("Selected ResponseItem is already pinned, skipping add");
						}
					}
					else
					{
						TraceTopics.ResponseManagement.warning("SelectedItem is not a response item (or the selected response item's hash is empty), not adding to pinned list");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseManagementForm.addToFavoritesListToolStripMenuItem_Click");
				}
			}
		}

		/// <summary>
		/// Delete removes the selected entry after confirmation, and Shift+Delete removes it
		/// without asking.
		/// </summary>
		private void responseTreeView_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				bool confirm = !e.Shift;
				OnDeleteItem(confirm);
			}
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns the context menus, image list and tooltip created with it; the
			// controls themselves are released by base.Dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResponseManagementForm));
			this.splitContainerContent = new System.Windows.Forms.SplitContainer();
			this.responsesSplitContainer = new System.Windows.Forms.SplitContainer();
			this.responseTreeView = new PELMEDEX.ThinClient.ResponseManagement.ResponseTreeView();
			this.responseTreeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.visitWebsiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addToFavoritesListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newUrlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.responseImageList = new System.Windows.Forms.ImageList(this.components);
			this.pinnedResponsesListView = new PELMEDEX.ThinClient.ResponseManagement.PinnedResponsesListView();
			this.treeToolStrip = new System.Windows.Forms.ToolStrip();
			this.lockToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.newToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.newMessage2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newUrl2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newFile2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newFolder2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.renameToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.deleteToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.responseViewer = new PELMEDEX.ThinClient.ResponseManagement.ResponseViewer();
			this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnInsertList = new PELMEDEX.ThinClient.Common.SplitButton();
			this.insertIntoContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mainToolTip = new System.Windows.Forms.ToolTip(this.components);

			this.splitContainerContent.Panel1.SuspendLayout();
			this.splitContainerContent.Panel2.SuspendLayout();
			this.splitContainerContent.SuspendLayout();
			this.responsesSplitContainer.Panel1.SuspendLayout();
			this.responsesSplitContainer.Panel2.SuspendLayout();
			this.responsesSplitContainer.SuspendLayout();
			this.responseTreeContextMenuStrip.SuspendLayout();
			this.treeToolStrip.SuspendLayout();
			this.flowLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainerContent
			// 
			resources.ApplyResources(this.splitContainerContent, "splitContainerContent");
			this.splitContainerContent.Name = "splitContainerContent";
			// 
			// splitContainerContent.Panel1
			// 
			this.splitContainerContent.Panel1.Controls.Add(this.responsesSplitContainer);
			this.splitContainerContent.Panel1.Controls.Add(this.treeToolStrip);
			// 
			// splitContainerContent.Panel2
			// 
			this.splitContainerContent.Panel2.Controls.Add(this.responseViewer);
			this.splitContainerContent.Panel2.Controls.Add(this.flowLayoutPanel);
			// 
			// responsesSplitContainer
			// 
			resources.ApplyResources(this.responsesSplitContainer, "responsesSplitContainer");
			this.responsesSplitContainer.Name = "responsesSplitContainer";
			// 
			// responsesSplitContainer.Panel1
			// 
			this.responsesSplitContainer.Panel1.Controls.Add(this.responseTreeView);
			// 
			// responsesSplitContainer.Panel2
			// 
			this.responsesSplitContainer.Panel2.Controls.Add(this.pinnedResponsesListView);
			// 
			// responseTreeView
			// 
			this.responseTreeView.AllowDrop = true;
			this.responseTreeView.AllowEdit = true;
			this.responseTreeView.ContextMenuStrip = this.responseTreeContextMenuStrip;
			resources.ApplyResources(this.responseTreeView, "responseTreeView");
			this.responseTreeView.HideSelection = false;
			this.responseTreeView.ImageList = this.responseImageList;
			this.responseTreeView.LabelEdit = true;
			this.responseTreeView.LineColor = System.Drawing.Color.DimGray;
			this.responseTreeView.Name = "responseTreeView";
			this.responseTreeView.ShowNodeToolTips = true;
			this.responseTreeView.Sorted = true;
			this.responseTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.responseTreeView_AfterLabelEdit);
			this.responseTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.responseTreeView_KeyUp);
			// 
			// responseTreeContextMenuStrip
			// 
			this.responseTreeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.visitWebsiteToolStripMenuItem,
			this.addToFavoritesListToolStripMenuItem,
            this.newToolStripMenuItem,
            this.editToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem});
			this.responseTreeContextMenuStrip.Name = "responseTreeContextMenuStrip";
			resources.ApplyResources(this.responseTreeContextMenuStrip, "responseTreeContextMenuStrip");
			// 
			// visitWebsiteToolStripMenuItem
			// 
			resources.ApplyResources(this.visitWebsiteToolStripMenuItem, "visitWebsiteToolStripMenuItem");
			this.visitWebsiteToolStripMenuItem.Name = "visitWebsiteToolStripMenuItem";
			this.visitWebsiteToolStripMenuItem.Click += new System.EventHandler(this.visitWebsiteToolStripMenuItem_Click);
			// 
			// addToFavoritesListToolStripMenuItem
			// 
			this.addToFavoritesListToolStripMenuItem.Name = "addToFavoritesListToolStripMenuItem";
			resources.ApplyResources(this.addToFavoritesListToolStripMenuItem, "addToFavoritesListToolStripMenuItem");
			this.addToFavoritesListToolStripMenuItem.Click += new System.EventHandler(this.addToFavoritesListToolStripMenuItem_Click);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMessageToolStripMenuItem,
            this.newUrlToolStripMenuItem,
            this.newFileToolStripMenuItem,
            this.newFolderToolStripMenuItem});
			resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			// 
			// newMessageToolStripMenuItem
			// 
			resources.ApplyResources(this.newMessageToolStripMenuItem, "newMessageToolStripMenuItem");
			this.newMessageToolStripMenuItem.Name = "newMessageToolStripMenuItem";
			this.newMessageToolStripMenuItem.Click += new System.EventHandler(this.newMessageToolStripMenuItem_Click);
			// 
			// newUrlToolStripMenuItem
			// 
			resources.ApplyResources(this.newUrlToolStripMenuItem, "newUrlToolStripMenuItem");
			this.newUrlToolStripMenuItem.Name = "newUrlToolStripMenuItem";
			this.newUrlToolStripMenuItem.Click += new System.EventHandler(this.newUrlToolStripMenuItem_Click);
			// 
			// newFileToolStripMenuItem
			// 
			resources.ApplyResources(this.newFileToolStripMenuItem, "newFileToolStripMenuItem");
			this.newFileToolStripMenuItem.Name = "newFileToolStripMenuItem";
			this.newFileToolStripMenuItem.Click += new System.EventHandler(this.newFileToolStripMenuItem_Click);
			// 
			// newFolderToolStripMenuItem
			// 
			resources.ApplyResources(this.newFolderToolStripMenuItem, "newFolderToolStripMenuItem");
			this.newFolderToolStripMenuItem.Name = "newFolderToolStripMenuItem";
			this.newFolderToolStripMenuItem.Click += new System.EventHandler(this.newFolderToolStripMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
			// 
			// renameToolStripMenuItem
			// 
			resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
			this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
			this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
			// 
			// deleteToolStripMenuItem
			// 
			resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// responseImageList
			// 
			this.responseImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("responseImageList.ImageStream")));
			this.responseImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.responseImageList.Images.SetKeyName(0, "Root");
			this.responseImageList.Images.SetKeyName(1, "Folder Open");
			this.responseImageList.Images.SetKeyName(2, "Folder Closed");
			this.responseImageList.Images.SetKeyName(3, "Link");
			this.responseImageList.Images.SetKeyName(4, "Text");
			this.responseImageList.Images.SetKeyName(5, "Document");
			this.responseImageList.Images.SetKeyName(6, "LinkPinned");
			this.responseImageList.Images.SetKeyName(7, "DocumentPinned");
			this.responseImageList.Images.SetKeyName(8, "TextPinned");
			this.responseImageList.Images.SetKeyName(9, "Folder ClosedPinned");
			// 
			// pinnedResponsesListView
			// 
			this.pinnedResponsesListView.AllowDrop = true;
			resources.ApplyResources(this.pinnedResponsesListView, "pinnedResponsesListView");
			this.pinnedResponsesListView.MultiSelect = false;
			this.pinnedResponsesListView.Name = "pinnedResponsesListView";
			this.pinnedResponsesListView.ResponseTreeView = this.responseTreeView;
			this.pinnedResponsesListView.ShowDropHelpText = true;
			this.pinnedResponsesListView.ShowFindInTree = true;
			this.pinnedResponsesListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.mainToolTip.SetToolTip(this.pinnedResponsesListView, resources.GetString("pinnedResponsesListView.ToolTip"));
			this.pinnedResponsesListView.UseCompatibleStateImageBehavior = false;
			this.pinnedResponsesListView.View = System.Windows.Forms.View.List;
			// 
			// treeToolStrip
			// 
			this.treeToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.treeToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lockToolStripButton,
            this.newToolStripButton,
            this.editToolStripButton,
            this.renameToolStripButton,
            this.deleteToolStripButton});
			resources.ApplyResources(this.treeToolStrip, "treeToolStrip");
			this.treeToolStrip.Name = "treeToolStrip";
			// 
			// lockToolStripButton
			// 
			this.lockToolStripButton.CheckOnClick = true;
			this.lockToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.lockToolStripButton, "lockToolStripButton");
			this.lockToolStripButton.Name = "lockToolStripButton";
			this.lockToolStripButton.CheckedChanged += new System.EventHandler(this.lockToolStripButton_CheckedChanged);
			// 
			// newToolStripButton
			// 
			this.newToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMessage2ToolStripMenuItem,
            this.newUrl2ToolStripMenuItem,
            this.newFile2ToolStripMenuItem,
            this.newFolder2ToolStripMenuItem});
			resources.ApplyResources(this.newToolStripButton, "newToolStripButton");
			this.newToolStripButton.Name = "newToolStripButton";
			// 
			// newMessage2ToolStripMenuItem
			// 
			this.newMessage2ToolStripMenuItem.Image = global::PELMEDEX.ThinClient.ResponseManagement.Properties.Resources.TextMessage16x16;
			this.newMessage2ToolStripMenuItem.Name = "newMessage2ToolStripMenuItem";
			resources.ApplyResources(this.newMessage2ToolStripMenuItem, "newMessage2ToolStripMenuItem");
			this.newMessage2ToolStripMenuItem.Click += new System.EventHandler(this.newMessage2ToolStripMenuItem_Click);
			// 
			// newUrl2ToolStripMenuItem
			// 
			this.newUrl2ToolStripMenuItem.Image = global::PELMEDEX.ThinClient.ResponseManagement.Properties.Resources.URL16x16;
			this.newUrl2ToolStripMenuItem.Name = "newUrl2ToolStripMenuItem";
			resources.ApplyResources(this.newUrl2ToolStripMenuItem, "newUrl2ToolStripMenuItem");
			this.newUrl2ToolStripMenuItem.Click += new System.EventHandler(this.newUrl2ToolStripMenuItem_Click);
			// 
			// newFile2ToolStripMenuItem
			// 
			this.newFile2ToolStripMenuItem.Image = global::PELMEDEX.ThinClient.ResponseManagement.Properties.Resources.File16x16;
			this.newFile2ToolStripMenuItem.Name = "newFile2ToolStripMenuItem";
			resources.ApplyResources(this.newFile2ToolStripMenuItem, "newFile2ToolStripMenuItem");
			this.newFile2ToolStripMenuItem.Click += new System.EventHandler(this.newFile2ToolStripMenuItem_Click);
			// 
			// newFolder2ToolStripMenuItem
			// 
			resources.ApplyResources(this.newFolder2ToolStripMenuItem, "newFolder2ToolStripMenuItem");
			this.newFolder2ToolStripMenuItem.Name = "newFolder2ToolStripMenuItem";
			this.newFolder2ToolStripMenuItem.Click += new System.EventHandler(this.newFolder2ToolStripMenuItem_Click);
			// 
			// editToolStripButton
			// 
			resources.ApplyResources(this.editToolStripButton, "editToolStripButton");
			this.editToolStripButton.Name = "editToolStripButton";
			this.editToolStripButton.Click += new System.EventHandler(this.editToolStripButton_Click);
			// 
			// renameToolStripButton
			// 
			resources.ApplyResources(this.renameToolStripButton, "renameToolStripButton");
			this.renameToolStripButton.Name = "renameToolStripButton";
			this.renameToolStripButton.Click += new System.EventHandler(this.renameToolStripButton_Click);
			// 
			// deleteToolStripButton
			// 
			resources.ApplyResources(this.deleteToolStripButton, "deleteToolStripButton");
			this.deleteToolStripButton.Name = "deleteToolStripButton";
			this.deleteToolStripButton.Click += new System.EventHandler(this.deleteToolStripButton_Click);
			// 
			// responseViewer
			// 
			resources.ApplyResources(this.responseViewer, "responseViewer");
			this.responseViewer.Name = "responseViewer";
			this.responseViewer.ResponseItem = null;
			// 
			// flowLayoutPanel
			// 
			this.flowLayoutPanel.Controls.Add(this.btnClose);
			this.flowLayoutPanel.Controls.Add(this.btnInsertList);
			resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnInsertList
			// 
			resources.ApplyResources(this.btnInsertList, "btnInsertList");
			this.btnInsertList.ContextMenuStrip = this.insertIntoContextMenuStrip;
			this.btnInsertList.Name = "btnInsertList";
			this.btnInsertList.UseVisualStyleBackColor = true;
			this.btnInsertList.Click += new System.EventHandler(this.InsertIntoTargetClicked);
			// 
			// insertIntoContextMenuStrip
			// 
			this.insertIntoContextMenuStrip.Name = "insertIntoContextMenuStrip";
			resources.ApplyResources(this.insertIntoContextMenuStrip, "insertIntoContextMenuStrip");
			// 
			// ResponseManagementForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerContent);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResponseManagementForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ResponseManagementForm_FormClosing);
			this.Load += new System.EventHandler(this.ResponseManagementForm_Load);
			this.splitContainerContent.Panel1.ResumeLayout(false);
			this.splitContainerContent.Panel1.PerformLayout();
			this.splitContainerContent.Panel2.ResumeLayout(false);
			this.splitContainerContent.ResumeLayout(false);
			this.responsesSplitContainer.Panel1.ResumeLayout(false);
			this.responsesSplitContainer.Panel2.ResumeLayout(false);
			this.responsesSplitContainer.ResumeLayout(false);
			this.responseTreeContextMenuStrip.ResumeLayout(false);
			this.treeToolStrip.ResumeLayout(false);
			this.treeToolStrip.PerformLayout();
			this.flowLayoutPanel.ResumeLayout(false);
			this.flowLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Its SplitterDistance is stored and restored under formSettingsKey.
		/// </summary>
		private SplitContainer splitContainerContent;
		#endregion
		/// <summary>
		/// The tree is sorted, allows label editing and drag and drop, and uses
		/// responseTreeContextMenuStrip for its right-click menu.
		/// </summary>
		private ResponseTreeView responseTreeView;
		private ResponseViewer responseViewer;
		/// <summary>
		/// Icons are looked up by the key names set in InitializeComponent, such as "Link" and
		/// "LinkPinned".
		/// </summary>
		private ImageList responseImageList;
		private ContextMenuStrip responseTreeContextMenuStrip;
		private ToolStripMenuItem editToolStripMenuItem;
		private ToolStripMenuItem newToolStripMenuItem;
		private ToolStripMenuItem newMessageToolStripMenuItem;
		private ToolStripMenuItem newUrlToolStripMenuItem;
		private ToolStripMenuItem newFileToolStripMenuItem;
		private ToolStripMenuItem deleteToolStripMenuItem;
		private ToolStripMenuItem renameToolStripMenuItem;
		private ToolStripMenuItem newFolderToolStripMenuItem;
		private FlowLayoutPanel flowLayoutPanel;
		private Button btnClose;
		private ToolStripMenuItem visitWebsiteToolStripMenuItem;
		private ToolTip mainToolTip;
		private ToolStrip treeToolStrip;
		private ToolStripButton editToolStripButton;
		private ToolStripButton renameToolStripButton;
		private ToolStripButton deleteToolStripButton;
		private ToolStripDropDownButton newToolStripButton;
		private ToolStripMenuItem newMessage2ToolStripMenuItem;
		private ToolStripMenuItem newUrl2ToolStripMenuItem;
		private ToolStripMenuItem newFile2ToolStripMenuItem;
		private ToolStripMenuItem newFolder2ToolStripMenuItem;
		/// <summary>
		/// Tag holds the only registered target, or null when there are zero or several targets;
		/// its menu is insertIntoContextMenuStrip.
		/// </summary>
		private SplitButton btnInsertList;
		/// <summary>
		/// Rebuilt by ResponseItemTargetListChanged only when more than one target is registered.
		/// </summary>
		private ContextMenuStrip insertIntoContextMenuStrip;
		/// <summary>
		/// CheckOnClick makes each click toggle the lock, which drives AllowEdit through
		/// lockToolStripButton_CheckedChanged.
		/// </summary>
		private ToolStripButton lockToolStripButton;
		private SplitContainer responsesSplitContainer;
		private ToolStripMenuItem addToFavoritesListToolStripMenuItem;
		/// <summary>
		/// Linked to responseTreeView through its ResponseTreeView property.
		/// </summary>
		private PinnedResponsesListView pinnedResponsesListView;
	}
}
