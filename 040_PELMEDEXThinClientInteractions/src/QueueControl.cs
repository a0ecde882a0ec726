/*
 * Shows one queue of interactions as a docked page, with a list view, a bottom toolbar and a
 * context menu that all act on the selected interaction. The constructor turns the logical queue
 * name into the real queue and tab title, builds the list view, creates the actions and sorts them
 * into toolbar, menu and flat collections, and then subscribes to the connection manager. Each
 * time a connection comes up, the toolbar layout is read from the user profile (an older numeric
 * layout is migrated first) and a custom-button watcher is started. The watcher's callbacks are
 * moved to the UI thread and merge custom buttons into the toolbar and menu. When the connection
 * is lost, those buttons are removed and the watcher is stopped.
 */
namespace PELMEDEX.ThinClient.Interactions
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Common = PELMEDEX.ThinClient.Common;
	using Rules = PELMEDEX.ThinClient.Rules;
	using PELMEDEX.ThinClient.Desktop;
	using PELMEDEX.IceLib.People; using PELMEDEX.IceLib.Connection;

	/// <summary>
	/// Implements the connection, user-settings, custom-button and hibernation callbacks so one
	/// page can react to all four sources; most of its state only becomes complete after the first
	/// connection callback.
	/// </summary>
	public class QueueControl : DockPage, IConnManagerCallback, IUserSettingsCallback, ICustomButtonsCallback, IHibernator
	{
		/// <summary>
		/// Bit values let one action be registered for both places by passing Menu | Toolbar (value
		/// 3); NewAction tests each bit on its own.
		/// </summary>
		[Flags]
		protected enum ActionContext
		{
			Menu = 1,
			Toolbar = 2
		}
		
		private const string NO_CURRENT_VALUE = "no_current_value";
		/// <summary>
		/// Profile key that stores the ids of custom buttons already seen, so
		/// UpdateCustomButtonActions can tell buttons that are new apart from ones the user chose
		/// to hide.
		/// </summary>
		private static readonly string EXISTING_CUSTOM_BUTTONS = "Existing Custom Buttons";

		private const string TOOLBAR = "Toolbar";
		private const string SHOW_TEXT = "Show Text";
		/// <summary>
		/// The v1 key holds a semicolon-separated list of numeric codes that is migrated once and
		/// then blanked; the v2 key holds a list of action ids.
		/// </summary>
		private const string BUTTON_LAYOUT_V1 = "Button Layout";
		private const string BUTTON_LAYOUT_V2 = "Button Layout v2";

		readonly QueueListView _listview;
		readonly Common.ActionsToolStrip _toolStrip;
		readonly Common.ActionsContextMenuStrip _menu;

		/// <summary>
		/// _toolbarActions and _menuActions feed the tool strip and the context menu; _allActions
		/// holds every action passed through NewAction except separators and drives shortcuts,
		/// selection updates and visibility.
		/// </summary>
		readonly Common.ActionCollection _toolbarActions = new Common.ActionCollection();
		readonly Common.ActionCollection _menuActions = new Common.ActionCollection();
		readonly Common.ActionCollection _allActions = new Common.ActionCollection();

		/// <summary>
		/// Replaced in the constructor with the profile location plus "\Toolbar", for example
		/// "Profile" becomes "Profile\Toolbar".
		/// </summary>
		readonly string _toolbarProfileLocation = string.Empty;
		/// <summary>
		/// Passed by ref to ResolveActionList, which can replace it, so it is not readonly; it is
		/// kept apart from _allActions so the custom buttons can be dropped as a group when the
		/// connection is lost.
		/// </summary>
		Common.ActionCollection _customButtonActions = new Common.ActionCollection();
		/// <summary>
		/// Created only the first time custom buttons resolve, and then kept for the life of the
		/// page.
		/// </summary>
		CustomButtonMenuAction _customButtonMenuAction;
		/// <summary>
		/// Null until a connection initializes it, and set back to null on connection loss and in
		/// Dispose, so every user checks for null first.
		/// </summary>
		CustomButtons _customButtons;
		readonly bool _isWorkItemsQueue;
		readonly string _logicalQueue;
		readonly System.Threading.SynchronizationContext _context;	// the UI thread's, for calls that come before the handle exists

		#region Construction and Initalization

		/// <summary>
		/// The order matters: CreateActions fills the action collections before they are handed to
		/// the tool strip and menu, Initialize runs once the controls exist, and Subscribe comes
		/// last so that connection callbacks find a fully built page.
		/// </summary>
		public QueueControl( string logicalQueue, string strProfileLocation )
		{
			_context = System.Threading.SynchronizationContext.Current;
			_logicalQueue = logicalQueue;

			string actualQueue;
			string tabText;
			// "Work Items Queue:agent1" returns true; "Agent Queue:sales" or a name with no colon
			// returns false and leaves the queue name unchanged.
			_isWorkItemsQueue = IsWorkItemsQueue( logicalQueue, out actualQueue, out tabText );

			if( _isWorkItemsQueue )
			{
				// A work-item queue is built with "Work Item" in the same argument position as the
				// hidden media types of the other branches, and with both flags set to true.
				_listview = new QueueListView( actualQueue, strProfileLocation, this, true, new[] { "Work Item" }, true );
			}
			else
			{
				// Collects the media types handed to the list view: "Email" when Outlook
				// integration is configured, and "Work Item" as well for the user's own
				// interactions queue.
				var hiddenMediaTypes = new List<string>();
				if( ConnManager.IsConfiguredForOutlookIntegration )
				{
					TraceTopics.Interactions.note( "User is configured for outlook integration, hideing email interactions from queue" );
					hiddenMediaTypes.Add( "Email" );
				}

				var queueNameService = ServiceLocator.Current.GetInstance<QueueNameService>();
				// Both branches build the list view with the same arguments; they differ only in
				// whether "Work Item" was added to the list first.
				if( queueNameService.IsMyInteractions( actualQueue ) )
				{
					hiddenMediaTypes.Add( "Work Item" );
					_listview = new QueueListView( actualQueue, strProfileLocation, this, false, hiddenMediaTypes.ToArray(), false );
				}
				else
				{
					_listview = new QueueListView( actualQueue, strProfileLocation, this, false, hiddenMediaTypes.ToArray(), false );
				}
			}

			this.Text = tabText;

			_listview.Dock = DockStyle.Fill;
			_listview.FullRowSelect = true;
			_listview.HideSelection = false;
			_listview.AllowColumnReorder = true;
			_listview.SelectionUpdated += Listview_SelectionUpdated;
			_listview.InteractionRemoved += ListView_InteractionRemoved;
			// KeyDownHandler is attached to both the list view and the page, so action shortcuts
			// work whichever of the two has focus.
			_listview.KeyDown += KeyDownHandler;

			KeyDown += KeyDownHandler;

			CreateActions();

			_toolbarProfileLocation = strProfileLocation + "\\" + TOOLBAR;
			_toolStrip = new Common.ActionsToolStrip();
			_toolStrip.Name = "ToolStrip_" + _logicalQueue;
			_toolStrip.Dock = DockStyle.Bottom;
			_toolStrip.Actions.Add( _toolbarActions );
			// GetDefaultButtons is virtual, so subclasses change the defaults here and also the
			// fallback layout written by GetSavedButtons.
			_toolStrip.DefaultButtons = GetDefaultButtons();

			Controls.Add( _listview );
			Controls.Add( _toolStrip );

			_menu = new Common.ActionsContextMenuStrip();
			_listview.ContextMenuStrip = _menu;
			_menu.Actions.Add( _menuActions );

			// Hook for subclasses; it runs after the controls and actions exist but before the
			// connection subscription.
			Initialize();

			// The toolbar layout and custom buttons are set up only from the NewConn and ConnUp
			// callbacks, not here.
			ConnManager.Subscribe( this );
		}

		/// <summary>
		/// The list view starts loading only here, not in the constructor, after the base page has
		/// initialized.
		/// </summary>
		public override void InitializeControl()
		{
			base.InitializeControl();
			_listview.Start();
		}

		/// <summary>
		/// Traced cases: null gives false with both outputs null. "Agent Queue:sales" gives false,
		/// an unchanged queue and the tab "sales". Text with no colon or with several colons gives
		/// false and uses the whole text for both outputs. "Work Items Queue:agent1" gives true,
		/// with "System Queue:agent1" and the MY_WORK_ITEMS tab when agent1 matches the current
		/// user, ignoring case; otherwise it gives "User Queue:agent1" and the formatted
		/// OTHER_WORK_ITEMS tab. The prefix comparison is case-sensitive.
		/// </summary>
		static bool IsWorkItemsQueue( string logicalQueue, out string actualQueue, out string tabText )
		{
			if( logicalQueue == null )
			{
				actualQueue = logicalQueue;
				tabText = logicalQueue;
				return false;
			}

			var s = logicalQueue.Split( ':' );
			if( s.Length != 2 || string.Compare( s[0], "Work Items Queue" ) != 0 )
			{
				actualQueue = logicalQueue;
				tabText = s.Length == 2 ? s[1] : logicalQueue;
				return false;
			}

			bool isCurrentUser = string.Compare( s[1], ConnManager.User, true ) == 0;
			tabText = isCurrentUser ? Localization.LoadString( "MY_WORK_ITEMS" ) : string.Format( Localization.LoadString( "OTHER_WORK_ITEMS" ), s[1] );
			actualQueue = ( isCurrentUser ? "System Queue:" : "User Queue:" ) + s[1];

			return true;
		}

		/// <summary>
		/// Runs from both NewConn and ConnUp. Removing the handler first keeps exactly one
		/// subscription however often this runs, and it also keeps the saved values being applied
		/// here from going straight back through Toolbar_SettingsChanged.
		/// </summary>
		void InitializeAfterConnection()
		{
			_toolStrip.SettingsChanged -= Toolbar_SettingsChanged;

			_toolStrip.ShowText = GetShowText();
			string[] buttons = GetSavedButtons();
			
			_toolStrip.SetShownButtons( buttons );

			UpdateVisiblity();

			InitializeCustomButtonsAfterConnection();

			_toolStrip.SettingsChanged += Toolbar_SettingsChanged;
		}

		/// <summary>
		/// If a watcher already exists, for example ConnUp after NewConn with no loss in between,
		/// the ready path is run again instead of starting a second watcher.
		/// </summary>
		void InitializeCustomButtonsAfterConnection()
		{
			using( TraceTopics.Interactions.scope( "QueueControl.InitializeCustomButtonsAfterConnection" ) )
			{
				if( _customButtons == null )
				{
					_customButtons = new CustomButtons( this );

					_customButtons.StartWatch();
				}
				else
				{
					TraceTopics.Interactions.warning( "_customButtons is not null!" );
					CustomButtonsReady();
				}
			}
		}

		#endregion

		protected override void OnHelpRequested( HelpEventArgs hevent )
		{
			PrimeForm.ShowHelp( Common.InteractionHelp.HelpIds.InteractionQueue );
			hevent.Handled = true;
			base.OnHelpRequested( hevent );
		}

		#region Event Handlers

		/// <summary>
		/// Only the last event of a batch is handled, so one multi-step selection change updates
		/// the actions once; every InteractionAction in both collections gets the same interaction
		/// and scoped queue, and any other action is skipped.
		/// </summary>
		private void Listview_SelectionUpdated( object sender, QueueListView.SelectionUpdateEventArgs e )
		{
			if( !e.LastEventInQueue )
				return;

			var interaction = _listview.SelectedInteraction;
			var queue = _listview.ScopedQueueName;

			foreach( Common.Action action in _allActions )
			{
				var interactionAction = action as InteractionAction;
				if( interactionAction != null )
					interactionAction.SetInteractionAndQueue( interaction, queue );
			}

			foreach( Common.Action action in _customButtonActions )
			{
				var interactionAction = action as InteractionAction;
				if( interactionAction != null )
					interactionAction.SetInteractionAndQueue( interaction, queue );
			}
		}

		/// <summary>
		/// KeyData includes the modifier keys, so Ctrl+D matches only an action whose ShortCut is
		/// exactly Ctrl+D. The first match wins and the loop stops, so one key press runs at most
		/// one action. Only _allActions is searched, so custom buttons and nested sub-actions are
		/// never matched here.
		/// </summary>
		private void KeyDownHandler( object sender, KeyEventArgs e )
		{
			foreach( Common.Action action in _allActions )
			{
				if( e.KeyData == action.ShortCut )
				{
					action.PerformAction();
					e.Handled = true;
					break;
				}
			}
		}

		/// <summary>
		/// Lets the watcher drop whatever it holds for the removed interaction; nothing happens
		/// while no watcher exists.
		/// </summary>
		private void ListView_InteractionRemoved( object sender, QueueListView.InteractionEventArgs e )
		{
			if( _customButtons != null )
				_customButtons.CleanRemovedInteraction( e.Interaction );
		}

		/// <summary>
		/// Called after each connection and after any user-settings change; only
		/// StandardInteractionAction instances recompute their visibility.
		/// </summary>
		private void UpdateVisiblity()
		{
			foreach( Common.Action action in _allActions )
			{
				var standardAction = action as StandardInteractionAction;
				if( standardAction != null )
					standardAction.UpdateVisibility();
			}
		}

		#endregion

		/// <summary>
		/// Builds the action tree. Separators are menu-only, and their SubActions list the actions
		/// in their group. Quick call rule and tracker children are added only to their parent's
		/// SubActions, so they never reach the flat collections. The method is virtual so
		/// subclasses can supply another set.
		/// </summary>
		protected virtual void CreateActions()
		{
			NewAction( new PropertiesInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );

			Common.Action callbackSeparator = NewAction( new Common.SeparatorAction(), ActionContext.Menu );

			Common.Action callbackAction = NewAction( new CallbackInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
			callbackSeparator.SubActions.Add( callbackAction );

			{
				Common.Action lineSeparator = NewAction( new Common.SeparatorAction(), ActionContext.Menu );
				{
					Common.Action acceptAction = NewAction( new PickupInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
					Common.Action holdAction = NewAction( new HoldInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
					Common.Action muteAction = NewAction( new MuteInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
					lineSeparator.SubActions.Add( acceptAction, holdAction, muteAction );
				}

				Common.Action answeredSeparator = NewAction( new Common.SeparatorAction(), ActionContext.Menu );
				{
					Common.Action transferAction = NewAction( new TransferFormInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
					Common.Action orbitParkAction = NewAction( new OrbitParkInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
					Common.Action voicemailAction = NewAction( new VoicemailInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
					Common.Action disconnectAction = NewAction( new DisconnectInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
					answeredSeparator.SubActions.Add( transferAction, orbitParkAction, voicemailAction, disconnectAction );
				}

				Common.Action callInformationSeparator = NewAction( new Common.SeparatorAction(), ActionContext.Menu );
				{
					Common.Action quickCallRulesAction = NewAction( new QuickCallRulesInteractionAction(), ActionContext.Menu );
					callInformationSeparator.SubActions.Add( quickCallRulesAction );
					{
						quickCallRulesAction.SubActions.Add( new SimpleQuickCallRulesInteractionAction<Rules.AlwaysSendDirectlyToVoicemailQuickCallRule>( Localization.LoadKeys( "INTERACTION_ACTION_QUICK_CALL_RULE_SEND_DIRECTLY_TO_VOICEMAIL_SHORTCUT" ) ) );

						Common.Action quickCallRulesSeparator = new Common.SeparatorAction();
						quickCallRulesAction.SubActions.Add( quickCallRulesSeparator );

						var createQcr = new SimpleQuickCallRulesInteractionAction<Rules.CreateCustomQuickCallRule>( Localization.LoadKeys( "INTERACTION_ACTION_QUICK_CALL_RULE_CREATE_CUSTOM_SHORTCUT" ) );

						quickCallRulesAction.SubActions.Add( createQcr );
						quickCallRulesSeparator.SubActions.Add( createQcr );
					}

					// Label, long text, tooltip and shortcut are loaded for each of the three
					// resolve criteria and passed to the matching resolve action below.
					string shorttrackerAppIdString = Localization.LoadString( "TRACKER_RESOLVE_BY_APPLICATION_ID_ACTION_SHORT" );
					string longtrackerAppIdString = Localization.LoadString( "TRACKER_RESOLVE_BY_APPLICATION_ID_ACTION_LONG" );
					string desttrackerAppIdString = Localization.LoadString( "TRACKER_RESOLVE_BY_APPLICATION_ID_ACTION_TOOLTIP" );
					var trackerAppIdShortcut = Localization.LoadKeys( "TRACKER_RESOLVE_BY_APPLICATION_ID_ACTION_SHORTCUT" );

					string shorttrackerAttribString = Localization.LoadString( "TRACKER_RESOLVE_BY_TRACKER_ATTRIBUTE_ACTION_SHORT" );
					string longtrackerAttribString = Localization.LoadString( "TRACKER_RESOLVE_BY_TRACKER_ATTRIBUTE_ACTION_LONG" );
					string desttrackerAttribString = Localization.LoadString( "TRACKER_RESOLVE_BY_TRACKER_ATTRIBUTE_ACTION_TOOLTIP" );
					var trackerAttribShortcut = Localization.LoadKeys( "TRACKER_RESOLVE_BY_TRACKER_ATTRIBUTE_ACTION_SHORTCUT" );

					string shorttrackerAFString = Localization.LoadString( "TRACKER_RESOLVE_BY_ADVANCED_FIND_ACTION_SHORT" );
					string longtrackerAFString = Localization.LoadString( "TRACKER_RESOLVE_BY_ADVANCED_FIND_ACTION_LONG" );
					string desttrackerAFString = Localization.LoadString( "TRACKER_RESOLVE_BY_ADVANCED_FIND_ACTION_TOOLTIP" );
					var trackerAFShortcut = Localization.LoadKeys( "TRACKER_RESOLVE_BY_ADVANCED_FIND_ACTION_SHORTCUT" );

					Common.Action trackerSeperator = NewAction( new Common.SeparatorAction(), ActionContext.Menu );

					Common.Action trackerAction = NewAction( new TrackerInteractionAction(), ActionContext.Menu );
					trackerSeperator.SubActions.Add( trackerAction );
					trackerAction.SubActions.Add( new TrackerInteractionQuickAddContactAction() );
					trackerAction.SubActions.Add( new TrackerInteractionShowInteractionPropertiesAction() );

					var trackerResolveRootAction = new TrackerInteractionResolveRootAction();
					trackerAction.SubActions.Add( trackerResolveRootAction );

					trackerResolveRootAction.SubActions.Add( new TrackerInteractionResolveByCriteriaAction( TrackerResolveByCriteria.ApplicationId, "TRACKER_RESOLVE_BY_APPLICATION_ID", shorttrackerAppIdString, longtrackerAppIdString,
																										   desttrackerAppIdString, trackerAppIdShortcut ) );

					trackerResolveRootAction.SubActions.Add( new TrackerInteractionResolveByCriteriaAction( TrackerResolveByCriteria.TrackerAttribute, "TRACKER_RESOLVE_BY_TRACKER_ATTRIBUTE", shorttrackerAttribString, longtrackerAttribString,
																										   desttrackerAttribString, trackerAttribShortcut ) );

					trackerResolveRootAction.SubActions.Add( new TrackerInteractionResolveByCriteriaAction( TrackerResolveByCriteria.AdvancedFind, "TRACKER_RESOLVE_BY_ADVANCED_FIND_ID", shorttrackerAFString, longtrackerAFString,
																										   desttrackerAFString, trackerAFShortcut ) );

					{
						Common.Action directoryServicesAction = NewAction( new Common.SeparatorAction(), ActionContext.Menu );
						{
							Common.Action joinAction = NewAction( new JoinInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
							Common.Action listenAction = NewAction( new ListenInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
							Common.Action coachAction = NewAction( new CoachInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
							directoryServicesAction.SubActions.Add( joinAction, listenAction, coachAction );
						}

						Common.Action recordingAction = NewAction( new Common.SeparatorAction(), ActionContext.Menu );
						{
							Common.Action recordAction = NewAction( new RecordInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
							Common.Action pauseAction = NewAction( new PauseInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
							recordingAction.SubActions.Add( recordAction, pauseAction );
						}

						Common.Action communicationAction = NewAction( new Common.SeparatorAction(), ActionContext.Menu );
						{
							Common.Action privateCommAction = NewAction( new PrivateInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
							communicationAction.SubActions.Add( privateCommAction );
						}

						Common.Action queueCommandsAction = NewAction( new Common.SeparatorAction(), ActionContext.Menu );
						{
							Common.Action requestAssistanceAction = NewAction( new AssistanceInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
							queueCommandsAction.SubActions.Add( requestAssistanceAction );
						}

						Common.Action removeFromQueueSection = NewAction( new Common.SeparatorAction(), ActionContext.Menu );
						{
							Common.Action removeFromQueueAction = NewAction( new RemoveFromQueueInteractionAction(), ActionContext.Menu | ActionContext.Toolbar );
							removeFromQueueSection.SubActions.Add( removeFromQueueAction );
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the action to each collection that its flags ask for, plus _allActions unless it is
		/// a separator, and returns the same instance so callers can also nest it in a parent's
		/// SubActions. Example: PickupInteractionAction with Menu | Toolbar ends up in all three
		/// collections; a separator with Menu goes only into _menuActions.
		/// </summary>
		protected Common.Action NewAction( Common.Action action, ActionContext flags )
		{
			if( !( action is Common.SeparatorAction ) )
				_allActions.Add( action );

			if( ( flags & ActionContext.Toolbar ) == ActionContext.Toolbar )
				_toolbarActions.Add( action );

			if( ( flags & ActionContext.Menu ) == ActionContext.Menu )
				_menuActions.Add( action );

			return action;
		}

		#region Settings

		/// <summary>
		/// Writes the layout to the v2 key and ShowText as bool.ToString() text. While a watcher
		/// exists it also stores the current custom button ids, so later resolves treat them as
		/// already known.
		/// </summary>
		private void Toolbar_SettingsChanged( object sender, EventArgs e )
		{
			TraceTopics.Interactions.note( "QueueControl.Toolbar_SettingsChanged saving settings" );

			ProfileManager.SetValues( _toolbarProfileLocation, BUTTON_LAYOUT_V2, _toolStrip.GetShownButtons() );
			ProfileManager.SetValue( _toolbarProfileLocation, SHOW_TEXT, _toolStrip.ShowText.ToString() );

			if( _customButtons != null )
				ProfileManager.SetValues( _toolbarProfileLocation, EXISTING_CUSTOM_BUTTONS, _customButtons.GetButtonIdList() );
		}

		/// <summary>
		/// A missing or unreadable value falls back to true through the default passed to ToBool.
		/// </summary>
		private bool GetShowText()
		{
			string showText;
			ProfileManager.GetValue( _toolbarProfileLocation, SHOW_TEXT, out showText );
			return ProfileManager.ToBool( showText, true );
		}

		/// <summary>
		/// Returns null, never an empty list, when the key is missing, empty or throws; callers
		/// treat null as "no custom buttons known yet".
		/// </summary>
		private ArrayList GetExistingCustomButtons()
		{
			try
			{
				string[] buttons;
				ProfileManager.GetValues( _toolbarProfileLocation, EXISTING_CUSTOM_BUTTONS, out buttons );
				if( buttons != null && buttons.Length > 0 )
				{
					return new ArrayList( buttons );
				}
			}
			catch
			{
				// The old way didn't support saving an empty list - this method throws an index out of bounds exception in this
				// case.
			}

			return null;
		}

		/// <summary>
		/// Order of lookup: an old v1 layout is migrated and its key blanked so it is imported only
		/// once; if that gives nothing, the v2 key is read; only when that is still null are the
		/// defaults used and written to v2. An empty v2 array is not null, so a toolbar the user
		/// emptied stays empty.
		/// </summary>
		private string[] GetSavedButtons()
		{
			string[] buttons = null;
			string strButtons;
			ProfileManager.GetValue( _toolbarProfileLocation, BUTTON_LAYOUT_V1, out strButtons );

			if( !string.IsNullOrEmpty( strButtons ) )
			{
				// this clears the old values so we don't keep importing them
				ProfileManager.SetValue( _toolbarProfileLocation, BUTTON_LAYOUT_V1, string.Empty );
				buttons = ParseOldLayout( strButtons );
			}

			if( buttons == null || buttons.Length == 0 )
			{
				ProfileManager.GetValues( _toolbarProfileLocation, BUTTON_LAYOUT_V2, out buttons );
			}

			if( buttons == null )
			{
				buttons = GetDefaultButtons();
				ProfileManager.SetValues( _toolbarProfileLocation, BUTTON_LAYOUT_V2, buttons );
			}


			return buttons;
		}

		/// <summary>
		/// Maps each semicolon-separated code to one action id; for example "256;4;0;2" gives
		/// Pickup, Hold, a dash and Disconnect. Codes not listed are skipped. Any non-numeric entry
		/// throws inside the try, is logged, and makes the whole layout null. A layout with no
		/// known codes also returns null.
		/// </summary>
		static string[] ParseOldLayout( string layout )
		{
			try
			{
				var list = new ArrayList();
				string[] split = layout.Split( ';' );
				foreach( string val in split )
				{
					int isplitInt = int.Parse( val );
					switch( isplitInt )
					{
						case 0:
							list.Add( Common.SeparatorAction.DASH );
							break;
						case 4:
							list.Add( HoldInteractionAction.id );
							break;
						case 16:
							list.Add( VoicemailInteractionAction.id );
							break;
						case 2:
							list.Add( DisconnectInteractionAction.id );
							break;
						case 8:
							list.Add( ListenInteractionAction.id );
							break;
						case int.MinValue:
							list.Add( CoachInteractionAction.id );
							break;
						case 128:
							list.Add( PauseInteractionAction.id );
							break;
						case 32:
							list.Add( MuteInteractionAction.id );
							break;
						case 256:
							list.Add( PickupInteractionAction.id );
							break;
						case 4096:
							list.Add( TransferFormInteractionAction.id );
							break;
						case 8192:
							list.Add( JoinInteractionAction.id );
							break;
						case 1024:
							list.Add( RecordInteractionAction.id );
							break;
						case 512:
							list.Add( PrivateInteractionAction.id );
							break;
						case 2048:
							list.Add( AssistanceInteractionAction.id );
							break;
					}
				}
				if( list.Count > 0 )
					return (string[])list.ToArray( typeof( string ) );
			}
			catch( Exception e )
			{
				TraceTopics.Interactions.exception( e );
			}

			return null;
		}

		/// <summary>
		/// Groups separated by dashes: line handling, call handling, monitoring, recording, privacy
		/// and assistance. Orbit park is added only when the connection is an operator console.
		/// </summary>
		protected virtual string[] GetDefaultButtons()
		{
			var list = new ArrayList();
			list.Add( PickupInteractionAction.id );
			list.Add( HoldInteractionAction.id );
			list.Add( MuteInteractionAction.id );

			list.Add( Common.SeparatorAction.DASH );
			list.Add( TransferFormInteractionAction.id );
			if( ConnManager.OperatorConsole )
				list.Add( OrbitParkInteractionAction.id );

			list.Add( VoicemailInteractionAction.id );
			list.Add( DisconnectInteractionAction.id );

			list.Add( Common.SeparatorAction.DASH );
			list.Add( JoinInteractionAction.id );
			list.Add( ListenInteractionAction.id );
			list.Add( CoachInteractionAction.id );

			list.Add( Common.SeparatorAction.DASH );
			list.Add( RecordInteractionAction.id );
			list.Add( PauseInteractionAction.id );

			list.Add( Common.SeparatorAction.DASH );
			list.Add( PrivateInteractionAction.id );

			list.Add( Common.SeparatorAction.DASH );
			list.Add( AssistanceInteractionAction.id );

			return (string[])list.ToArray( typeof( string ) );
		}

		#endregion

		protected virtual void Initialize()
		{
		}
		/// <summary>
		/// Lets subclasses and the rest of the assembly reach the list view, for example from an
		/// Initialize override.
		/// </summary>
		protected internal QueueListView QueueListView { get { return _listview; } }

		/// <summary>
		/// Unsubscribing first stops further connection callbacks while the page is being torn
		/// down. Watching user settings is turned off only while the connection is up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				using( TraceTopics.Interactions.scope( "QueueControl.Dispose" ) )
				{
					ConnManager.Unsubscribe( this );

					if( _customButtons != null )
					{
						_customButtons.StopWatching();
						_customButtons = null;
					}

					if( ConnManager.Up )
						ConnManager.UserSettings.WatchUserSettingsChanges( this, false, true );
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Hibernation teardown and setup are passed to the list view; the toolbar and custom
		/// buttons are left as they are.
		/// </summary>
		protected override void TearDown()
		{
			using( TraceTopics.Interactions.scope() )
			{
				_listview.TearDownIfWorkgroupQueue();
			}
		}

		protected override void SetUp()
		{
			using( TraceTopics.Interactions.scope() )
			{
				_listview.SetUp();
			}
		}

		#region IConnManagerCallback Members

		/// <summary>
		/// Unlike ConnUp, a new connection also starts watching user settings, which is what makes
		/// UserSettingsValuesChanged get called.
		/// </summary>
		public void NewConn()
		{
			using( TraceTopics.Interactions.scope() )
			{
				ConnManager.UserSettings.WatchUserSettingsChanges( this, true, true );

				InitializeAfterConnection();
			}
		}

		/// <summary>
		/// Killed and down connections are handled the same way: the custom buttons are removed,
		/// and the next connection rebuilds them.
		/// </summary>
		public void ConnKilled()
		{
			using( TraceTopics.Interactions.scope() )
			{
				TurnOffCustomButtonsAfterConnectLost();
			}
		}

		public void ConnDown()
		{
			using( TraceTopics.Interactions.scope() )
			{
				TurnOffCustomButtonsAfterConnectLost();
			}
		}

		public void ConnUp()
		{
			using( TraceTopics.Interactions.scope() )
			{
				InitializeAfterConnection();
			}
		}

		#endregion

		#region IUserSettingsCallback Members

		public void UserSettingsFileChanged( string fileName )
		{
		}

		/// <summary>
		/// The names and values are not examined; any change recomputes the visibility of all
		/// standard actions.
		/// </summary>
		public void UserSettingsValuesChanged( string[] names, string[][] values )
		{
			UpdateVisiblity();
		}

		#endregion

		/// <summary>
		/// The collection is detached from the toolbar and the menu before it is cleared. Nulling
		/// the watcher makes the next InitializeCustomButtonsAfterConnection create a fresh one
		/// instead of reusing it.
		/// </summary>
		private void TurnOffCustomButtonsAfterConnectLost()
		{
			_toolStrip.Actions.Remove( _customButtonActions );
			if( _customButtonMenuAction != null )
				_customButtonMenuAction.SubActions.Remove( _customButtonActions );

			_customButtonActions.Clear();

			if( _customButtons != null )
			{
				_customButtons.StopWatching();
				_customButtons = null;
			}
		}

		#region ICustomButtonsCallback Members

		public void CustomButtonsReady()
		{
			// The watcher can call back from a thread other than the UI thread. The call is posted
			// to the UI thread because it rebuilds toolbar and menu items; before the handle exists
			// BeginInvoke is not usable, so the UI thread's context is posted to instead.
			if( InvokeRequired )
			{
				// Runs this method again on the UI thread, where the handle exists and the update
				// takes place.
				BeginInvoke( new MethodInvoker( CustomButtonsReady ) );
			}
			else if( !IsHandleCreated )
				_context.Post( delegate { UpdateCustomButtonActions(); }, null );
			else
				UpdateCustomButtonActions();
		}

		/// <summary>
		/// Same push as Listview_SelectionUpdated but only for custom actions, so newly resolved
		/// buttons match the current selection without waiting for the next selection change.
		/// </summary>
		private void UpdateCustomButtonsDisplayState()
		{
			var interaction = _listview.SelectedInteraction;
			var queue = _listview.ScopedQueueName;

			foreach( Common.Action action in _customButtonActions )
			{
				var interactionAction = action as InteractionAction;
				if( interactionAction != null )
					interactionAction.SetInteractionAndQueue( interaction, queue );
			}
		}

		/// <summary>
		/// ResolveActionList replaces _customButtonActions and reports what was added and removed;
		/// the toolbar and menu apply only that difference. Any exception is logged and not
		/// rethrown, so a failed update leaves the previous buttons in place.
		/// </summary>
		private void UpdateCustomButtonActions()
		{
			using( TraceTopics.Interactions.scope( "QueueControl.UpdateCustomButtonActions" ) )
			{
				try
				{
					if( _customButtons == null )
					{
						TraceTopics.Interactions.warning( "Custom buttons not created, ignoring update!" );
						return;
					}
					Common.ActionCollection customButtonsToAdd;
					Common.ActionCollection customButtonsToRemove;

					_customButtons.ResolveActionList( ref _customButtonActions, out customButtonsToAdd, out customButtonsToRemove );
					_toolStrip.Actions.Add( customButtonsToAdd );
					_toolStrip.Actions.Remove( customButtonsToRemove );
					var shownButtons = GetSavedButtons();
					var existingCustomButtons = GetExistingCustomButtons();
					var orderedShownButtons = new ArrayList();
					var customActionsIds = _customButtonActions.GetActionIds();

					var shownCustomButtonsNotYetResolved = new ArrayList();
					var notYetSavedActions = new ArrayList();

					// Keeps the saved order for standard ids and for custom ids that resolved;
					// saved custom ids that did not resolve are left out of the shown list.
					foreach( var s in shownButtons )
					{
						if( !CustomButtons.IsCustomButtonAction( s ) )
						{
							orderedShownButtons.Add( s );
						}
						else
						{
							if( customActionsIds.Contains( s ) )
							{
								orderedShownButtons.Add( s );
							}
							else
							{
								shownCustomButtonsNotYetResolved.Add( s );
							}
						}
					}

					// A resolved custom id that is not shown is appended only if it was never seen
					// before; one listed among the existing ids stays hidden because the user
					// removed it. Example: saved [Pickup, C1, C9], resolved [C1, C2, C3], existing
					// [C1, C3] gives [Pickup, C1, C2].
					foreach( string o in customActionsIds )
					{
						if( !orderedShownButtons.Contains( o ) )
						{
							if( existingCustomButtons == null || !existingCustomButtons.Contains( o ) )
							{
								notYetSavedActions.Add( o );
							}
						}
					}
					if( notYetSavedActions.Count > 0 )
					{
						//I know this is not guaranteed to do what we want.
						//It may put existing actions at the end... But not a big deal
						//since we are just adding them at the end of the buttons and 
						//there probably aren't to many new buttons.
						notYetSavedActions.Sort( 0, notYetSavedActions.Count, new CompareCustomButtonActionIds() );
						orderedShownButtons.AddRange( notYetSavedActions );
					}
					_toolStrip.SetShownButtons( (string[])orderedShownButtons.ToArray( typeof( string ) ) );

					// The custom-button submenu is created on the first successful resolve and
					// reused afterwards.
					if( _customButtonMenuAction == null )
					{
						_customButtonMenuAction = new CustomButtonMenuAction();
						_menu.Actions.Add( _customButtonMenuAction );
					}
					_customButtonMenuAction.SubActions.Add( customButtonsToAdd );
					_customButtonMenuAction.SubActions.Remove( customButtonsToRemove );

					UpdateCustomButtonsDisplayState();
				}
				catch( Exception e )
				{
					TraceTopics.Interactions.exception( e );
				}
			}
		}

		/// <summary>
		/// Moved to the UI thread with the same sender and arguments. Changed entries are matched
		/// by ButtonId and refreshed in place, and Changed may be null. A full
		/// UpdateCustomButtonActions runs only when something was added, removed or changed.
		/// </summary>
		public void CustomButtonsChanged( object sender, WatchedObjectsEventArgs<CustomButtonProperty> e )
		{
			if( InvokeRequired )
			{
				BeginInvoke( new EventHandler<WatchedObjectsEventArgs<CustomButtonProperty>>( CustomButtonsChanged ), sender, e );
				return;
			}

			// We actually iterate over our action list and check to see whether it needs to be invalidated.
			// Currently, invalidating the action just means calling Refettch() on it, which will always just return
			// the same thing from cache (remember, these are custom button actions only, there is only ever one 
			// watcher, so their object model cache could never possibly be stale). This means we probably never
			// need to do this, and we should test performance impact, but if it is problematic, we can just remove the
			// call to UpdateAfterChangeNotification() altogether.
			var changedActionIds = e.Changed;
			var changed = e.Changed != null ? e.Changed.Count : 0;
			if( _customButtonActions != null && changed > 0 )
			{
				foreach( CustomButtonAction cba in _customButtonActions )
				{
					if( changedActionIds.ContainsKey( cba.ButtonId ) )
					{
						TraceTopics.Interactions.status( "QueryControl.CustomButtonsChanged: change: {}", cba.ID );
						cba.UpdateAfterChangeNotification();
					}
				}
			}

			var addedActionIds = e.Added;
			var removedActionIds = e.Removed;

			if( addedActionIds.Count > 0 || removedActionIds.Count > 0 || changed > 0 )
			{
				// The added and removed ids are copied into arrays only when status tracing is on,
				// so nothing is built otherwise.
				if( TraceTopics.Interactions.should_trace( I3Trace.TraceLevel_Status ) )
				{
					var added = new string[addedActionIds.Count];
					addedActionIds.CopyTo( added, 0 );

					var removed = new string[removedActionIds.Count];
					removedActionIds.CopyTo( removed, 0 );

					TraceTopics.Interactions.status( "QueryControl.CustomButtonsChanged: redraw:\nadded: {}\nremoved: {}",
						string.Join( "|", added ), string.Join( "|", removed ) );
				}

				UpdateCustomButtonActions();
			}
		}

		#endregion

		#region IHibernator Members

		/// <summary>
		/// Reports the base page's hibernation state unchanged and logs it at verbose level.
		/// </summary>
		public bool IsHibernating
		{
			get
			{
				TraceTopics.Interactions.verbose( "return base.IsHibernating = ({})", base.IsHibernating );
				return base.IsHibernating;
			}
		}

		#endregion
	}
}
