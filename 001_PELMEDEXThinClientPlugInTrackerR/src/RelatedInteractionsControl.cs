/*
 * A WinForms user control with two panes in a split container. The upper pane holds a
 * related-interactions list and a toolbar, and the lower pane shows the selected interaction's
 * notes. A presenter built in the constructor drives both views, and the control itself serves as
 * the presenter's count view. Link clicks and double-clicks from the views are re-raised as this
 * control's own events once empty ids are filtered out. The splitter position and notes-pane
 * visibility are read from and written to a server-side custom profile keyed by ProfileNamespace
 * plus ProfileStateKey. Nothing is written back until LoadLayout has run.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Connection.Extensions;
using System.ComponentModel;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
	public partial class RelatedInteractionsControl : UserControl, ICountView
	{
		#region Private Members

        /// <summary>
        /// Receives the list view, the notes view in two parameter slots, this control as the count
        /// view, the session, the user rights and the individual id.
        /// </summary>
        private RelatedInteractionsPresenter _RelatedInteractionsPresenter;

        private CustomProfile _Profile;
		/// <summary>
		/// Seeded in the constructor from the designer layout. A successful profile read replaces
		/// it, and it becomes null if the stored profile value is some other type.
		/// </summary>
		private RelatedInteractionsControlState _ControlState;
        private UserTrackerRightsSettings _TrackerUserRights;
		private string _ProfileStateKey = null;
		private string _ProfileNamespace = null;
        private Boolean _WatchMyInteractions = false;

		/// <summary>
		/// Stays false until LoadLayout runs. Until then, SaveStateToProfile writes nothing, so
		/// layout changes made while the control is still being configured are not saved.
		/// </summary>
		private bool _OkToStoreLayout = false;
		
		#endregion

		#region Events
        
        public event EventHandler<PELMEDEX.EventArgs<string>> ContactLinkClicked;
        public event EventHandler<PELMEDEX.EventArgs<string>> OrganizationLinkClicked;
        public event EventHandler<PELMEDEX.EventArgs<string>> LocationLinkClicked;
        public event EventHandler<PELMEDEX.EventArgs<string>> InteractionDoubleClicked;

		#endregion

		/// <summary>
		/// InitializeComponent must run first, because the presenter, the control state and the
		/// event subscriptions all use the controls it creates.
		/// </summary>
		public RelatedInteractionsControl(UserTrackerRightsSettings trackerUserRights, string individualId)
		{
            TraceTopics.RelatedInteractions.note("Initializing components.");
			InitializeComponent();

            TraceTopics.RelatedInteractions.note("Setting _TrackerUserRights member.");
            _TrackerUserRights = trackerUserRights;

            TraceTopics.RelatedInteractions.note("Instantiating the RelatedInteractionsPresenter.");
            _RelatedInteractionsPresenter = new RelatedInteractionsPresenter(_RelatedInteractionsListView, _InteractionNotesView, _InteractionNotesView, this, ConnManager.IceLibSession, trackerUserRights, individualId);
            
            TraceTopics.RelatedInteractions.note("Instantiating the CustomProfile.");
			_Profile = new CustomProfile(ConnManager.IceLibSession);

            TraceTopics.RelatedInteractions.note("Instantiating the RelatedInteractionsControlState.");
            // The default state records the pane as visible when Panel2 is not collapsed. This
            // gives the toggle and splitter handlers a state object to update even if no profile
            // entry is ever found.
            _ControlState = new RelatedInteractionsControlState(!this._SplitContainer.Panel2Collapsed, _SplitContainer.SplitterDistance);

            TraceTopics.RelatedInteractions.note("Registering for the click events on the list control.");
            // The list view feeds four events including the double-click. The notes view below
            // feeds only the three link events, into the same handlers.
            _RelatedInteractionsListView.ContactLinkClicked += new EventHandler<PELMEDEX.EventArgs<string>>(View_ContactLinkClicked);
            _RelatedInteractionsListView.OrganizationLinkClicked += new EventHandler<PELMEDEX.EventArgs<string>>(View_OrganizationLinkClicked);
            _RelatedInteractionsListView.LocationLinkClicked += new EventHandler<PELMEDEX.EventArgs<string>>(View_LocationLinkClicked);
            _RelatedInteractionsListView.InteractionDoubleClicked += new EventHandler<PELMEDEX.EventArgs<string>>(_View_InteractionDoubleClicked);
            
            TraceTopics.RelatedInteractions.note("Registering for the click events on the notes view.");
            this._InteractionNotesView.ContactLinkClicked += new EventHandler<PELMEDEX.EventArgs<string>>(View_ContactLinkClicked);
            this._InteractionNotesView.OrganizationLinkClicked += new EventHandler<PELMEDEX.EventArgs<string>>(View_OrganizationLinkClicked);
            this._InteractionNotesView.LocationLinkClicked += new EventHandler<PELMEDEX.EventArgs<string>>(View_LocationLinkClicked);
		}

        /// <summary>
        /// Each set triggers a profile load. Setting the namespace and the key one after the other
        /// therefore loads twice, and the first attempt returns false while the other value is
        /// still empty.
        /// </summary>
        [Description("Gets/Sets the profile namespace.  This namespace along with the ProfileStateKey is used to uniquely store the layout settings for this instance of RelatedInteractionsControl.")]
		public string ProfileNamespace
        {
            get { return _ProfileNamespace; }
            set
            {
                _ProfileNamespace = value;
                LoadProfileSettings();
                // The list view gets the new namespace only after this control has attempted its
                // own load.
                _RelatedInteractionsListView.ProfileNamespace = _ProfileNamespace;
            }
        }
        
        [Description("Gets/Sets the profile state key.  This key along with the ProfileNamespace is used to uniquely store the layout settings for this instance of RelatedInteractionsControl.")]
		public string ProfileStateKey
        {
            get { return _ProfileStateKey; }
            set
            {
                _ProfileStateKey = value;
                LoadProfileSettings();
            }
        }

        /// <summary>
        /// Only a true value is forwarded to the presenter. Setting false changes the local field
        /// but leaves the presenter's setting as it was.
        /// </summary>
        public Boolean WatchMyInteractions
        {
            get 
            { 
                return _WatchMyInteractions;
            }
            set 
            { 
                _WatchMyInteractions = value;
                // If the value is true, then we want to watch my interactions
                if (_WatchMyInteractions)
                {
                    _RelatedInteractionsPresenter.WatchMyInteractions = true;
                }
            }
        }
		
		/// <summary>
		/// An empty or null id is only traced, so the presenter keeps whatever it showed before.
		/// </summary>
		public void InitilizeWithContact(string individualId, bool isIndivToSearchInternal)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
                if (!string.IsNullOrEmpty(individualId))
                {
                    TraceTopics.RelatedInteractions.status("Initializing with contact with individual id {}", individualId);
                    _RelatedInteractionsPresenter.InitilizeWithContact(individualId, isIndivToSearchInternal);
                }
                else
                {
                    TraceTopics.RelatedInteractions.status("NOT initializing with contact because the individualId was null or empty");
                }
			}
		}
		
		public void InitilizeWithOrganization(string organizationId)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
                if (!string.IsNullOrEmpty(organizationId))
                {
                    TraceTopics.RelatedInteractions.status("Initializing with organization with id {}", organizationId);
                    _RelatedInteractionsPresenter.InitilizeWithOrganization(organizationId);
                }
                else
                {
                    TraceTopics.RelatedInteractions.status("NOT initializing with contact because the organizationId was null or empty");
                }
			}

		}
		
		public void InitilizeWithLocation(string locationId)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
                if (!string.IsNullOrEmpty(locationId))
                {
                    TraceTopics.RelatedInteractions.status("Initializing with location with id {}", locationId);
                    _RelatedInteractionsPresenter.InitilizeWithLocation(locationId);
                }
                else
                {
                    TraceTopics.RelatedInteractions.status("NOT initializing with contact because the locationId was null or empty");
                }
			}
		}

		/// <summary>
		/// Applies a retrieved state in this order: splitter distance, toolbar check mark, then
		/// pane collapse. The check mark and the collapse come from the same flag so they stay in
		/// step.
		/// </summary>
		private void LoadProfileSettings()
		{
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (RetrieveStateFromProfile())
                {
                    if (_ControlState != null)
                    {
                        _SplitContainer.SplitterDistance = _ControlState.SplitterPosition;
                        _ToggleNotesViewToolStripButton.Checked = _ControlState.IsDetailsViewVisible;
                        _SplitContainer.Panel2Collapsed = !_ControlState.IsDetailsViewVisible;
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.warning("Not setting profile settings because _ControlState was null.");
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning("Could not retrieve the state from the profile.");
                }
            }
		}

		/// <summary>
		/// Loads first and only then turns on saving.
		/// </summary>
		public void LoadLayout()
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				LoadProfileSettings();
                _OkToStoreLayout = true;
			}
		}

		/// <summary>
		/// Copying the delegate to a local keeps the null check and the invoke working on the same
		/// handler list. An exception from any subscriber is traced and swallowed rather than
		/// reaching the view, and later subscribers in the list then do not run.
		/// </summary>
		private void OnContactLinkClicked(string individualId)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				try
				{
					EventHandler<PELMEDEX.EventArgs<string>> handler = this.ContactLinkClicked;
					if (handler != null)
					{
						TraceTopics.RelatedInteractions.note("Invoking event handlers for the ContactLinkClicked event.");
						handler.Invoke(this, new PELMEDEX.EventArgs<string>(individualId));
					}
				}
				catch (System.Exception exc)
				{
					TraceTopics.RelatedInteractions.exception(exc, "Caught an exception while invoking the ContactLinkClicked event handlers.");
				}
			}
		}

		private void OnOrganizationLinkClicked(string organizationId)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				try
				{
					EventHandler<PELMEDEX.EventArgs<string>> handler = this.OrganizationLinkClicked;
					if (handler != null)
					{
						TraceTopics.RelatedInteractions.note("Invoking event handlers for the OrganizationLinkClicked event.");
						handler.Invoke(this, new PELMEDEX.EventArgs<string>(organizationId));
					}
				}
				catch (System.Exception exc)
				{
					TraceTopics.RelatedInteractions.exception(exc, "Caught an exception while invoking the OrganizationLinkClicked event handlers.");
				}
			}
		}

		private void OnLocationLinkClicked(string locationId)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				try
				{
					EventHandler<PELMEDEX.EventArgs<string>> handler = this.LocationLinkClicked;
					if (handler != null)
					{
						TraceTopics.RelatedInteractions.note("Invoking event handlers for the LocationLinkClicked event.");
						handler.Invoke(this, new PELMEDEX.EventArgs<string>(locationId));
					}
				}
				catch (System.Exception exc)
				{
					TraceTopics.RelatedInteractions.exception(exc, "Caught an exception while invoking the LocationLinkClicked event handlers.");
				}
			}
		}

		private void OnInteractionDoubleClicked(string interactionId)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				try
				{
					EventHandler<PELMEDEX.EventArgs<string>> handler = this.InteractionDoubleClicked;
					if (handler != null)
					{
						TraceTopics.RelatedInteractions.note("Invoking event handlers for the InteractionDoubleClicked event.");
						handler.Invoke(this, new PELMEDEX.EventArgs<string>(interactionId));
					}
				}
				catch (System.Exception exc)
				{
					TraceTopics.RelatedInteractions.exception(exc, "Caught an exception while invoking the InteractionDoubleClicked event handlers.");
				}
			}
		}

		/// <summary>
		/// Returns true only when the namespace and key are both non-empty, the session connection
		/// is Up, the profile item exists, and its Value is a RelatedInteractionsControlState.
		/// Every other outcome, including an exception, returns false and leaves the layout
		/// untouched.
		/// </summary>
		private bool RetrieveStateFromProfile()
		{
			using (TraceTopics.RelatedInteractions.scope())
			{

				try
				{
					if (string.IsNullOrEmpty(_ProfileNamespace) || string.IsNullOrEmpty(_ProfileStateKey))
					{
						TraceTopics.RelatedInteractions.status("The profile could not be retrieved from the server because either the profile namespace or the profile state key (or both) was null or empty.");
						return false;
                    }

                    #region Retrieve The Profile State

                    if (ConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
					{
						ProfileItem profileItem = _Profile.GetProfileItem(_ProfileNamespace, _ProfileStateKey);
						if (profileItem != null)
						{
							// The "as" assignment overwrites _ControlState even when the cast
							// fails, leaving it null. The toggle and splitter handlers then skip
							// updating and saving state.
							_ControlState = profileItem.Value as RelatedInteractionsControlState;
							if (_ControlState != null)
							{
								TraceTopics.RelatedInteractions.status("Could not convert item value to RelatedInteractionsControlStat:  Profile namespace: '{}' State key: '{}'.", _ProfileNamespace, _ProfileStateKey);
								return true;
							}
							else
							{
								return false;
							}
						}
						else
						{
							TraceTopics.RelatedInteractions.status("The RelatedInteractionsControlState state did not exist in the profile namespace '{}' with state key '{}'.", _ProfileNamespace, _ProfileStateKey);
							return false;
						}

					}
					else
					{
						TraceTopics.RelatedInteractions.status("The RelatedInteractionsControlState state not retrieved because the server connection was down.");
						return false;
					}
                    #endregion
				}
				catch (System.Exception exc)
				{
					TraceTopics.RelatedInteractions.exception(exc, "Caught an exception while trying to retrieve the DataGridView state from the server.");
					return false;
				}
			}
		}

		/// <summary>
		/// Writes only after LoadLayout and while the connection is Up. The item is set locally and
		/// then flushed asynchronously. A null _ControlState or any exception means nothing is
		/// saved.
		/// </summary>
		private void SaveStateToProfile()
		{
			try
			{
				if (_OkToStoreLayout && ConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
				{
					if (_ControlState == null)
					{
						TraceTopics.RelatedInteractions.note("_ControlState is null.  Returning without performing any actions.");
						return;
					}
					TraceTopics.RelatedInteractions.status("Saving control state to profile.");
					_Profile.SetProfileItem(_ProfileNamespace, _ProfileStateKey, _ControlState);
					_Profile.FlushChangesAsync(null, null);
				}
			}
			catch (System.Exception exc)
			{
				TraceTopics.RelatedInteractions.exception(exc, "Control state not saved!");
			}
		}

		/// <summary>
		/// Null arguments and empty ids are dropped here, so subscribers to the public events
		/// always receive a non-empty string.
		/// </summary>
		private void View_ContactLinkClicked(object sender, PELMEDEX.EventArgs<string> e)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				if (e != null && !string.IsNullOrEmpty(e.Data))
				{
					OnContactLinkClicked(e.Data);
				}
			}
		}

		private void View_OrganizationLinkClicked(object sender, PELMEDEX.EventArgs<string> e)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				if (e != null && !string.IsNullOrEmpty(e.Data))
				{
					OnOrganizationLinkClicked(e.Data);
				}
			}
		}

		private void View_LocationLinkClicked(object sender, PELMEDEX.EventArgs<string> e)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				if (e != null && !string.IsNullOrEmpty(e.Data))
				{
					OnLocationLinkClicked(e.Data);
				}
			}
		}

        private void _View_InteractionDoubleClicked(object sender, PELMEDEX.EventArgs<string> e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (e != null && !string.IsNullOrEmpty(e.Data))
                {
                    OnInteractionDoubleClicked(e.Data);
                }
            }
        }

        /// <summary>
        /// Flips the pane and the check mark together. The saved visibility is then derived from
        /// the collapse state rather than the button, so profile and screen agree.
        /// </summary>
        private void _ToggleNotesViewToolStripButton_Click(object sender, System.EventArgs e)
        {
            _SplitContainer.Panel2Collapsed = !_SplitContainer.Panel2Collapsed;
            _ToggleNotesViewToolStripButton.Checked = !_ToggleNotesViewToolStripButton.Checked;
            if (_ControlState != null)
            {
                _ControlState.IsDetailsViewVisible = !_SplitContainer.Panel2Collapsed;
                SaveStateToProfile();
            }
        }

        /// <summary>
        /// Records the splitter's current distance from the container, not from the event
        /// arguments, and saves immediately. Each move results in one profile write once saving is
        /// enabled.
        /// </summary>
        private void _SplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (_ControlState != null)
            {
                _ControlState.SplitterPosition = _SplitContainer.SplitterDistance;
                SaveStateToProfile();
            }
        }

        /// <summary>
        /// Write-only, as the count view needs it. The value is formatted into a resource text, and
        /// a format failure is traced and leaves the previous label text in place.
        /// </summary>
        public int Count
        {
            set
            {
                if (_NumberInteractionsToolStripLabel != null)
                {
                    try
                    {
                        _NumberInteractionsToolStripLabel.Text = string.Format(ResourcesEx.NumberInteractionsFoundLabel, value);
                    }
                    catch (Exception exc)
                    {
                        TraceTopics.RelatedInteractions.exception(exc, "Caught an exception while setting the \"number of interactions found\" text on the toolstrip label.");
                    }
                }
            }
        }

        /// <summary>
        /// Empties the count label without touching the list or the notes view.
        /// </summary>
        public void Clear()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (_NumberInteractionsToolStripLabel != null)
                {
                    TraceTopics.RelatedInteractions.verbose("Clearing the text from the Interactions Count ToolStripLabel.");
                    _NumberInteractionsToolStripLabel.Text = string.Empty;
                }
            }
        }
	}
}
