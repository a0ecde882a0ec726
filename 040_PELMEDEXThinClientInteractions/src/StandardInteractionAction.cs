/*
 * Defines the toolbar and menu actions that act on the selected interaction: a shared abstract
 * base plus one subclass each for assistance, coach, sidebar chat, disconnect, hold, join, listen,
 * mute and pause. The base class keeps the action's state in step with that interaction: Update
 * resets the action when there is no interaction or no connection, otherwise derives Enabled from
 * a capability check and Checked from the subclass's IsChecked override. Subclasses set their
 * titles, permission attribute and capability in their constructors, then start asynchronous
 * ClientLib requests in OnActionPerformed. Most toggling actions flip Checked as soon as a request
 * is accepted, and pass ActionComplete as the callback so the real state is read back through
 * Update once the request finishes.
 */
using System;
using System.Windows.Forms;
using System.Xml.XPath;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
// using PELMEDEX.ThinClient.Registry;  // binds nothing in the tree
using PELMEDEX.ThinClient.Rules;
// using PELMEDEX.ThinClient.People;  // binds nothing in the tree
// using PELMEDEX.ThinClient.People.Desktop;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.AddIn;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
// using PELMEDEX.IceLib.People.Configuration;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.Interactions
{
	#region StandardInteractionAction Base Class

	/// <summary>
	/// Base for the standard interaction actions. The capability, monitor, record and perform steps
	/// go through public delegate properties, so another component can replace each default without
	/// subclassing. Tooltips are rebuilt from format strings whenever Checked or Enabled changes.
	/// </summary>
	internal abstract class StandardInteractionAction : InteractionAction
	{
		#region Static fields
		/// <summary>
		/// Loaded once per type when the type is first used. This text stands in for the
		/// interaction identifier in the tooltip whenever no identifier can be found.
		/// </summary>
		private static readonly string _strSelectedInteractionText = Localization.LoadString( "SELECTED_INTERACTION" );
		/// <summary>
		/// Format that wraps a non-empty interaction identifier before it is placed into the
		/// tooltip format.
		/// </summary>
		private static readonly string _strInteracitonIdFormat = Localization.LoadString( "INTERACTION_ID_FORMAT" );
		#endregion

		#region Delegate Declarations

		/// <summary>
		/// Signatures for the replaceable checks and operations. The constructor binds each one to
		/// an IntcHelpers or ClientLib default.
		/// </summary>
		public delegate bool IsValidCapabilityDelegate( Interaction interaction, int capability );
		public delegate bool IsRecordedByDelegate( Interaction interaction, string userId );
		public delegate bool IsMonitoredByDelegate( Interaction interaction, string userId );
		public delegate bool PerformRecordDelegate();
		public delegate bool PerformMonitorDelegate();

		#endregion

		#region Properties

		public IsValidCapabilityDelegate IsValidCapability
		{
			get { return _IsValidCapability; }
			set { _IsValidCapability = value; }
		}

		/// <summary>
		/// Default capability check. It builds a new IntcHelpers around the current ConnManager
		/// interactions on every call and keeps no cached helper, so it always reads the current
		/// connection's state.
		/// </summary>
		private bool IntcHelpersIsValidCapability( Interaction interaction, int capability )
		{
			IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
			return intcHelpers.IsValidCapability(interaction, capability);
		}

		public IsRecordedByDelegate IsRecordedBy
		{
			get { return _IsRecorededBy; }
			set { _IsRecorededBy = value; }
		}

		/// <summary>
		/// Default record check, built the same way as the capability check.
		/// </summary>
		private bool IntcHelpersIsRecordedBy( Interaction interaction, string userId )
		{
			IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
			return intcHelpers.IsRecordedBy(interaction, userId);
		}

		public IsMonitoredByDelegate IsMonitoredBy
		{
			get { return _IsMonitoredBy; }
			set { _IsMonitoredBy = value; }
		}

		/// <summary>
		/// Default monitor check. ListenInteractionAction.IsChecked reaches it through the
		/// IsMonitoredBy property.
		/// </summary>
		private bool IntcHelpersIsMonitoredBy( Interaction interaction, string userId )
		{
			IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
			return intcHelpers.IsMonitoredBy(interaction, userId);
		}

		public PerformRecordDelegate PerformRecord
		{
			get { return _PerformRecord; }
			set { _PerformRecord = value; }
		}

		/// <summary>
		/// Default record operation. It asks for the opposite of the current Checked state and
		/// flips Checked at once when BeginRecord returns a result. ActionComplete later runs
		/// Update, which reads the real state back. It returns true when BeginRecord returned null,
		/// and false only when an exception was caught and traced.
		/// </summary>
		private bool ClientLibPerformRecord()
		{
			using (TraceTopics.Interactions.scope())
			{
				try
				{
					bool supervisory = RecordInteractionAction.IsSupervisor(Interaction);
					TraceTopics.Interactions.note("Supervisory: {}", supervisory);
					// The interaction is passed as the async state so that ActionComplete can
					// ignore replies for an interaction that is no longer selected.
					IAsyncResult result = ConnManager.Interactions.BeginRecord(Interaction, !Checked, supervisory, ActionComplete, Interaction);
					if (result != null)
						Checked = !Checked;

					return true;
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e);
				}

				return false;
			}
		}

		public PerformMonitorDelegate PerformMonitor
		{
			get { return _PerformMonitor; }
			set { _PerformMonitor = value; }
		}

		/// <summary>
		/// Default monitor operation, used by ListenInteractionAction. It has the same optimistic
		/// toggle and return rules as ClientLibPerformRecord, but it calls BeginListen.
		/// </summary>
		private bool ClientLibPerformMonitor()
		{
			using (TraceTopics.Interactions.scope())
			{
				try
				{
					bool supervisory = RecordInteractionAction.IsSupervisor(Interaction);
					TraceTopics.Interactions.note("Supervisory: {}", supervisory);
					IAsyncResult result = ConnManager.Interactions.BeginListen(Interaction, !Checked, supervisory, ActionComplete, Interaction);
					if (result != null)
						Checked = !Checked;

					return true;
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e);
				}

				return false;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Subscribes to the base change events first, so that every later Checked or Enabled
		/// change refreshes the tooltip. It then installs the default delegates. Derived
		/// constructors run after this one, so they and any later caller can replace the delegates.
		/// </summary>
		public StandardInteractionAction()
		{
			base.CheckedChanged += this.OnCheckedChanged;
			base.EnabledChanged += this.OnEnabledChanged;
			base.VisibleChanged += this.OnVisibleChanged;

			this.IsValidCapability = IntcHelpersIsValidCapability;
			this.IsRecordedBy = IntcHelpersIsRecordedBy;
			this.IsMonitoredBy = IntcHelpersIsMonitoredBy;
			this.PerformRecord = ClientLibPerformRecord;
			this.PerformMonitor = ClientLibPerformMonitor;
		}

		#endregion

		#region Tooltip Support

		private void OnCheckedChanged( object sender, EventArgs e )
		{
			UpdateTooltip();
		}

		private void OnEnabledChanged( object sender, EventArgs e )
		{
			UpdateTooltip();
		}

		/// <summary>
		/// A newly shown action recomputes its state, because Update does nothing while the action
		/// is hidden.
		/// </summary>
		private void OnVisibleChanged( object sender, EventArgs e )
		{
			if( Visible == true )
				Update();
		}

		/// <summary>
		/// Chooses the tooltip text. With no TooltipFormat it shows TitleLong. With a known
		/// interaction and a non-empty identifier, the identifier is wrapped by the ID format and
		/// placed into the checked or unchecked format. For example, a hold format "Hold {0}" with
		/// identifier 1001 and an ID format "#{0}" gives "Hold #1001". In every other case the
		/// format receives the selected-interaction text instead.
		/// </summary>
		protected virtual void UpdateTooltip()
		{
			if (_strTooltipFormat == null)
			{
				this.ToolTip = TitleLong;
				return;
			}

			if (Interaction != null && PELMEDEX.ThinClient.Desktop.ConnManager.Up )
			{
				IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
				string strIdentifier = intcHelpers.GetIdentifier(Interaction);

				if (strIdentifier.Length > 0)
				{
					strIdentifier = String.Format(_strInteracitonIdFormat, strIdentifier);
					// The checked format is used only for a checkable action that is checked now
					// and has a checked format set. Otherwise the plain format applies.
					if (CanCheck == true && _strTooltipFormatChecked != null && Checked == true)
					{
						this.ToolTip = String.Format(_strTooltipFormatChecked, strIdentifier);
						return;
					}

					this.ToolTip = String.Format(_strTooltipFormat, strIdentifier);
					return;
				}
			}

			// Reached when there is no interaction, the connection is down, or the identifier is
			// empty. The checked format is never used on this path.
			this.ToolTip = String.Format(_strTooltipFormat, _strSelectedInteractionText);
		}

		/// <summary>
		/// Setting either format rebuilds the tooltip at once, so derived constructors that assign
		/// it see the result straight away.
		/// </summary>
		public string TooltipFormat
		{
			get { return _strTooltipFormat; }
			set
			{
				_strTooltipFormat = value;
				UpdateTooltip();
			}
		}

		public string TooltipFormatChecked
		{
			get { return _strTooltipFormatChecked; }
			set
			{
				_strTooltipFormatChecked = value;
				UpdateTooltip();
			}
		}

		/// <summary>
		/// Name of the user setting that controls visibility. It is read by UpdateVisibility.
		/// </summary>
		public string PermissionAttribute
		{
			get { return _strPermissionAttribute; }
			set { _strPermissionAttribute = value; }
		}

		/// <summary>
		/// Shows or hides the action from the first value of the permission setting. The action is
		/// visible only when that value equals Permissions.VALUE_TRUE. The finally block makes the
		/// action visible when the connection is down, the attribute is empty, the lookup yields no
		/// values, or the lookup throws.
		/// </summary>
		public void UpdateVisibility()
		{
			bool bVisibilityWasInitialized = false;
			try
			{
				if( PELMEDEX.ThinClient.Desktop.ConnManager.Up == true && _strPermissionAttribute != null && _strPermissionAttribute.Length > 0 )
				{
					string[] strRights;
					PELMEDEX.ThinClient.Desktop.ConnManager.UserSettings.UserSettingsGetValue( _strPermissionAttribute, out strRights );
					if( strRights.Length > 0 )
					{
						Visible = ( strRights[0] == Permissions.VALUE_TRUE );
						bVisibilityWasInitialized = true;
					}
				}
			}
			catch( Exception e )
			{
				TraceTopics.Interactions.exception( e, "StandardInteractionAction.UpdateVisibility" );
			}
			finally
			{
				// Make it visible if not initialized yet
				if( ! bVisibilityWasInitialized )
				{
					Visible = true;
				}
			}
		}

		/// <summary>
		/// Capability passed to IsValidCapability. Zero means no check, so the action is enabled
		/// whenever there is an interaction and a connection.
		/// </summary>
		public int Capability
		{
			get { return _iCapability; }
			set { _iCapability = value; }
		}

		#endregion

		#region update state

		/// <summary>
		/// Subclasses with CanCheck set override this to report whether the option is currently on
		/// for the interaction.
		/// </summary>
		protected virtual bool IsChecked()
		{
			// by default, actions are not checkable, so simply never check it.
			return false;
		}

		/// <summary>
		/// Recomputes Enabled and Checked for the current interaction. Hidden actions are skipped.
		/// ActionComplete calls this after each asynchronous request, and so does showing the
		/// action.
		/// </summary>
		public override void Update()
		{
			if( Visible == false )
				return;

			// If there is no interaction or the connection is down then let's reset.
			if( Interaction == null || !PELMEDEX.ThinClient.Desktop.ConnManager.Up )
			{
				Reset();
				return;
			}
	
			// use whatever provided method to check if the action is valid
			if (Capability == 0)
				Enabled = true;
			else
				Enabled = IsValidCapability( Interaction, Capability );

			// if it is a checkable action
			if( this.CanCheck == true )
			{
				// check if the action is "on". Do not stuff IsChecked inside setting property Checked to true
				// because the set for Checked will check if the value has changed and will not fire OnCheckChanged event.
				Checked = IsChecked();
				TraceTopics.Interactions.verbose("InteractionAction IsChecked intc:{}, Checked={}", ID, Checked);
			}

			TraceTopics.Interactions.verbose("InteractionAction.UpdateState {}, Enabled={}", ID, Enabled);
		}

		/// <summary>
		/// Disables and unchecks the action. The tooltip is rebuilt explicitly as well, so it falls
		/// back to the selected-interaction text even if neither property actually changed.
		/// </summary>
		protected internal void Reset()
		{
			Enabled = false;
			Checked = false;

			UpdateTooltip();
			TraceTopics.Interactions.verbose("InteractionAction.Reset {} intc:{}", ID, Interaction);
		}

		#endregion

		#region ClientLib Callbacks

		/// <summary>
		/// Completion callback for the ClientLib Begin calls. The async state is compared by
		/// reference with the current Interaction, so a reply for an interaction that is no longer
		/// selected leaves this action's state alone.
		/// </summary>
		protected void ActionComplete( IAsyncResult result )
		{
			if( result.AsyncState == Interaction )
			{
				Update();
			}
		}

		#endregion

		#region Instance fields

		/// <summary>
		/// Backing fields for the replaceable delegates. The constructor sets them to the defaults
		/// above.
		/// </summary>
		private IsValidCapabilityDelegate _IsValidCapability;
		private IsRecordedByDelegate _IsRecorededBy;
		private IsMonitoredByDelegate _IsMonitoredBy;
		private PerformRecordDelegate _PerformRecord;
		private PerformMonitorDelegate _PerformMonitor;

		/// <summary>
		/// Empty at start, so until a subclass sets a permission attribute UpdateVisibility skips
		/// the lookup and leaves the action visible.
		/// </summary>
		private string _strPermissionAttribute = string.Empty;
		/// <summary>
		/// Null until set. While null, UpdateTooltip shows TitleLong.
		/// </summary>
		private string _strTooltipFormat = null;
		private string _strTooltipFormatChecked = null;
		private int _iCapability = 0;
		#endregion
	}
	#endregion

	#region AssistanceInteractionAction Class

	/// <summary>
	/// Opens the common help-request form for the interaction. It is not checkable and starts no
	/// ClientLib request.
	/// </summary>
	internal class AssistanceInteractionAction : StandardInteractionAction
	{
		#region Static fields

		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_ASSISTANCE_SHORT" );
		private static string TITLE_LONG = Localization.LoadString( "INTERACTION_ACTION_ASSISTANCE_LONG" );
		private static string TITLE_TOOLTIP = Localization.LoadString( "INTERACTION_ACTION_ASSISTANCE_TOOLTIP" );
		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_ASSISTANCE_SHORTCUT" );
		internal static readonly string id = "ASSISTANCE";
		#endregion

		#region Constructor
		/// <summary>
		/// The nonzero capability makes Update ask IsValidCapability whether to enable the action.
		/// </summary>
		public AssistanceInteractionAction()
		{
			PermissionAttribute = Permissions.ALLOW_ACTION_ACD_HELP;
			Capability = 2048;
			SetImage( eActnType.eAssistance );
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}
		#endregion

		#region Properties
		public override string ID
		{
			get { return id; }
		}
		#endregion

		#region Action Methods

		/// <summary>
		/// Hands the interaction straight to RequestHelp and always reports success.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status( "InteractionAction.OnActionPerformed {} intc:{}", ID, Interaction );
			RequestHelp.ShowCommonForm( Interaction );
			return true;
		}

		#endregion
	}
	#endregion

	#region CoachInteractionAction Class

	/// <summary>
	/// Checkable coach toggle. Its titles, tooltips and shortcut come from one of two string sets,
	/// chosen once at construction.
	/// </summary>
	internal class CoachInteractionAction : StandardInteractionAction
	{
		#region Static Fields

		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_COACH_SHORT" );
		private static string TITLE_LONG = Localization.LoadString( "INTERACTION_ACTION_COACH_LONG" );
		private static string TITLE_TOOLTIP = Localization.LoadString( "INTERACTION_ACTION_COACH_TOOLTIP" );
		private static string TITLE_TOOLTIP_CHECKED = Localization.LoadString( "INTERACTION_ACTION_COACH_TOOLTIP_CHECKED" );
		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_COACH_SHORTCUT" );

		private static string TITLE_SHORT_OPERATOR = Localization.LoadString( "INTERACTION_ACTION_WHISPER_SHORT" );
		private static string TITLE_LONG_OPERATOR = Localization.LoadString( "INTERACTION_ACTION_WHISPER_LONG" );
		private static string TITLE_TOOLTIP_OPERATOR = Localization.LoadString( "INTERACTION_ACTION_WHISPER_TOOLTIP" );
		private static string TITLE_TOOLTIP_CHECKED_OPERATOR = Localization.LoadString( "INTERACTION_ACTION_WHISPER_TOOLTIP_CHECKED" );
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys( "INTERACTION_ACTION_WHISPER_SHORTCUT" );

		internal static readonly string id = "COACH";
		#endregion

		#region Constructor

		public CoachInteractionAction()
		{
			CanCheck = true;
			PermissionAttribute = Permissions.ALLOW_ACTION_COACH;
			// Nonzero, so Enabled is decided by IsValidCapability rather than forced on.
			Capability = int.MinValue;
			SetImage( eActnType.eCoach );
            // OperatorConsole is read only here, so a change after construction does not switch
            // the string set.
            if ( ConnManager.OperatorConsole == true )
            {
                TitleShort = TITLE_SHORT_OPERATOR;
				TitleLong = TITLE_LONG_OPERATOR;
                TooltipFormat = TITLE_TOOLTIP_OPERATOR;
				TooltipFormatChecked = TITLE_TOOLTIP_CHECKED_OPERATOR;
                ShortCut = SHORTCUT_OPERATOR;
            }
            else
            {
                TitleShort = TITLE_SHORT;
				TitleLong = TITLE_LONG;
				TooltipFormat = TITLE_TOOLTIP;
				TooltipFormatChecked = TITLE_TOOLTIP_CHECKED;
				ShortCut = SHORTCUT;
            }
		}
		#endregion

		#region Properties

		public override string ID
		{
			get { return id; }
		}

		#endregion

		#region Action Methods

		/// <summary>
		/// Asks for the opposite of the current Checked state, with the third argument false, and
		/// flips Checked optimistically when the request is accepted. ActionComplete then corrects
		/// the state through Update and IsChecked.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status( "InteractionAction.OnActionPerformed {} intc:{}", ID, Interaction );
			
			IAsyncResult result = ConnManager.Interactions.BeginCoach(Interaction, !Checked, false, ActionComplete, Interaction);
			if (result != null)
				Checked = !Checked;
			return true;
		}

		/// <summary>
		/// Checked when the current connection's user coaches this interaction. It is false while
		/// the connection is down.
		/// </summary>
		protected override bool IsChecked()
		{
			if (ConnManager.Up)
			{
				IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
				return intcHelpers.IsCoachedBy(Interaction, ConnManager.Connection.UserId);
			}

			return false;
		}
		#endregion
	}
	#endregion

	#region CreateSidebarChatInteractionAction Class

	/// <summary>
	/// Starts a sidebar chat for the conference of the selected call and opens that chat in a
	/// window once it exists.
	/// </summary>
	internal class CreateSidebarChatInteractionAction : StandardInteractionAction
	{
		#region Static fields

		private static string TITLE = Localization.LoadString( "INTERACTION_ACTION_CREATE_SIDEBAR_CHAT_LONG" );
		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_CREATE_SIDEBAR_CHAT_SHORT" );
		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_CREATE_SIDEBAR_CHAT_SHORTCUT" );
		internal static readonly string id = "SIDEBAR_CHAT";

        #endregion

		#region Constructor

		public CreateSidebarChatInteractionAction()
		{
			PermissionAttribute = Permissions.ALLOW_INTERCOM_CHAT;
			Capability = InteractionCapability.CAPABILITY_SIDEBAR_CHAT;
            CanCheck = true;
			SetImage( eActnType.eChat );
			// TooltipFormat is never set, so UpdateTooltip keeps showing TitleLong. IsChecked is
			// not overridden, so even with CanCheck set, Update always leaves Checked false.
			ToolTip = TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			ShortCut = SHORTCUT;
			HideIfDisabled = false;
		}

		#endregion

		#region Properties

		public override string ID
		{
			get { return id; }
		}

		#endregion

		#region Action methods

		/// <summary>
		/// Returns false when the connection is down, the conference ID cannot be queried, or it is
		/// empty. Otherwise it starts the asynchronous chat creation and returns true before the
		/// chat exists. The window is opened from the completion callback.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status( "CreateSidebarChatAction.OnActionPerformed {} intc:{}", ID, Interaction );

			if (!ConnManager.Up)
				return false;

			// Get the conference id of the selected interaction
			string tmpConfId;
			if (false == ConnManager.Interactions.QueryWatchedAttribute(Interaction, InteractionAttributeName.ConferenceId, out tmpConfId))
			{
				TraceTopics.Interactions.error("CreateSidebarChatInteractionAction.OnActionPerformed: Could not get the Conference ID of the selected interaction.");
				return false;
			}

			if (tmpConfId == null || tmpConfId.Length < 1)
				return false;

			// Create a new InteractionConference object from the existing conference id
			InteractionsManager interactionsmanager = InteractionsManager.GetInstance(ConnManager.IceLibSession);
			// The ID is known to be non-empty at this point and is parsed as a 64-bit number. The
			// conference object is rebuilt from it as a call conference.
			ConferenceId confId = new ConferenceId(Int64.Parse(tmpConfId));
			InteractionConference interactionConference = new InteractionConference(interactionsmanager, InteractionType.Call, confId);

			// Create a new sidebar-chat for the conference and show it
			interactionConference.CreateSidebarChatAsync(Conference_CreateSidebarChatAsyncCompleted, null);

			return true;
		}

		/// <summary>
		/// Static completion handler that receives no state. An error in the event arguments, or
		/// any exception raised while handling the result, is traced and not rethrown. On success
		/// the new sidebar chat's ID is wrapped in an Interaction and shown.
		/// </summary>
		static protected void Conference_CreateSidebarChatAsyncCompleted(object sender, CreateSidebarChatCompletedEventArgs e)
		{
			try
			{
				if (e.Error != null)
				{
					TraceTopics.Interactions.exception(e.Error, "CreateSidebarChatInteractionAction.Conference_CreateSidebarChatAsyncCompleted, Event arguments contained an exception.");
				}
				else
				{
					Interaction tmpInteraction = new Interaction(e.SidebarChatId.Id);
					ShowSidebarChatWindow(tmpInteraction);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "CreateSidebarChatInteractionAction.Conference_CreateSidebarChatAsyncCompleted, An exception occurred.");
			}
		}

		private delegate void ShowSidebarChatDelegate(Interaction interaction);

		/// <summary>
		/// When called off the main form's thread, it re-queues itself on that thread with
		/// BeginInvoke and returns at once. The form is then opened on the second pass. If
		/// PrimeForm.Form is null, it opens the form on the calling thread.
		/// </summary>
		static private void ShowSidebarChatWindow(Interaction interaction)
		{
			if (PrimeForm.Form != null && PrimeForm.Form.InvokeRequired == true)
			{
				Delegate tmpShowSidebarChat = new ShowSidebarChatDelegate(ShowSidebarChatWindow);
				PrimeForm.Form.BeginInvoke(tmpShowSidebarChat, interaction);
				return;
			}

			try
			{
				InteractionForm.ShowCommonForm(interaction, "Chat");
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "CreateSidebarChatInteractionAction.Conference_CreateSidebarChatAsyncCompleted, An exception occurred.");
			}
		}

		#endregion
	}
	#endregion

	#region DisconnectInteractionAction Class
	/// <summary>
	/// Disconnects the selected interaction, asking for confirmation first when it is an email.
	/// </summary>
	internal class DisconnectInteractionAction : StandardInteractionAction
	{
		#region Static members

		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_DISCONNECT_SHORT" );
		private static string TITLE_LONG = Localization.LoadString( "INTERACTION_ACTION_DISCONNECT_LONG" );
		private static string TITLE_TOOLTIP = Localization.LoadString( "INTERACTION_ACTION_DISCONNECT_TOOLTIP" );

		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_DISCONNECT_SHORTCUT" );
		internal static readonly string id = "DISCONNECT";

		private static readonly string CONFIRM_EMAIL_DISCONNECT = Localization.LoadString( "CONFIRM_EMAIL_DISCONNECT" );
		private static readonly string MESSAGE_BOX_TITLE = Localization.LoadString( "MESSAGE_BOX_TITLE" );

		#endregion

		#region Constructors

		public DisconnectInteractionAction()
		{
			Capability = 2;
			PermissionAttribute = Permissions.ALLOW_ACTION_DISCONNECT;
			SetImage( eActnType.eDisconnect );
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		#endregion

		#region Properties

		public override string ID
		{
			get { return id; }
		}

		#endregion

		#region Action methods

		/// <summary>
		/// The message box is shown only for email interactions, because the &amp;&amp;
		/// short-circuits. Answering No cancels and returns false. After the request is accepted
		/// the action is disabled, so it cannot be sent twice, until ActionComplete runs Update and
		/// restores Enabled from the capability check.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status( "InteractionAction.OnActionPerformed {} intc:{}", ID, Interaction );

			IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
			if (intcHelpers.IsEmail(Interaction) && (DialogResult.No == PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(CONFIRM_EMAIL_DISCONNECT, MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo)) )
			{
				TraceTopics.Interactions.note("DisconnectInteractionAction.OnActionPerformed user canceled disconnect");
				return false;
			}

			IAsyncResult result = ConnManager.Interactions.BeginDisconnect(Interaction, ActionComplete, Interaction );
			if( result != null )
				Enabled = false;
			return true;
		}

		#endregion

	}
	#endregion

	#region HoldInteractionAction Class

	/// <summary>
	/// Checkable hold toggle. Checked reflects whether the interaction is held.
	/// </summary>
	internal class HoldInteractionAction : StandardInteractionAction
	{
		#region Static members

		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_HOLD_SHORT" );
		private static string TITLE_LONG = Localization.LoadString( "INTERACTION_ACTION_HOLD_LONG" );
		private static string TITLE_TOOLTIP = Localization.LoadString( "INTERACTION_ACTION_HOLD_TOOLTIP" );
		private static string TITLE_TOOLTIP_CHECKED = Localization.LoadString( "INTERACTION_ACTION_HOLD_TOOLTIP_CHECKED" );
		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_HOLD_SHORTCUT" );

		internal static readonly string id = "HOLD";
		#endregion

		#region Constructor

		public HoldInteractionAction()
		{
			CanCheck = true;
			Capability = 4;
			PermissionAttribute = Permissions.ALLOW_ACTION_HOLD;
			SetImage( eActnType.eHold );
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			TooltipFormatChecked = TITLE_TOOLTIP_CHECKED;
			ShortCut = SHORTCUT;
		}
		#endregion

		#region Properties
		public override string ID
		{
			get { return id; }
		}
		#endregion

		#region Action methods

		/// <summary>
		/// Requests the opposite hold state and flips Checked optimistically when BeginHold returns
		/// a result. The completion callback then reads the real state back.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status( "InteractionAction.OnActionPerformed {} intc:{}", ID, Interaction );
			IAsyncResult result = ConnManager.Interactions.BeginHold(Interaction, !Checked, ActionComplete, Interaction );
			if (result != null)
				Checked = !Checked;
			return true;
		}

		/// <summary>
		/// Reads the held state through a fresh IntcHelpers. It reports false while the connection
		/// is down.
		/// </summary>
		protected override bool IsChecked()
		{
			if (ConnManager.Up)
			{
				IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
				return intcHelpers.IsHeld(Interaction);
			}

			return false;
		}
		#endregion
	}
	#endregion

	#region JoinInteractionAction Class

	/// <summary>
	/// Joins the selected interaction. It is not checkable.
	/// </summary>
	internal class JoinInteractionAction : StandardInteractionAction
	{
		#region Static fields

		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_JOIN_SHORT" );
		private static string TITLE_LONG = Localization.LoadString( "INTERACTION_ACTION_JOIN_LONG" );
		private static string TITLE_TOOLTIP = Localization.LoadString( "INTERACTION_ACTION_JOIN_TOOLTIP" );
		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_JOIN_SHORTCUT" );
		internal static readonly string id = "JOIN";
		#endregion

		#region Constructor

		public JoinInteractionAction()
		{
			Capability = 8192;
			PermissionAttribute = Permissions.ALLOW_ACTION_JOIN;
			SetImage( eActnType.eJoin );
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}
		#endregion

		#region Properties
		public override string ID
		{
			get { return id; }
		}
		#endregion

		#region Action methods

		/// <summary>
		/// No callback or state is passed to BeginJoin, so this action's state is refreshed only by
		/// other Update calls.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status( "InteractionAction.OnActionPerformed {} intc:{}", ID, Interaction );
			ConnManager.Interactions.BeginJoin(Interaction, null, null);
			return true;
		}

		#endregion
	}
	#endregion

	#region ListenInteractionAction Class

	/// <summary>
	/// Checkable listen toggle. It works through the base's replaceable delegates instead of
	/// calling ClientLib directly.
	/// </summary>
	internal class ListenInteractionAction : StandardInteractionAction
	{
		#region Static members

		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_LISTEN_SHORT" );
		private static string TITLE_LONG = Localization.LoadString( "INTERACTION_ACTION_LISTEN_LONG" );
		private static string TITLE_TOOLTIP = Localization.LoadString( "INTERACTION_ACTION_LISTEN_TOOLTIP" );
		private static string TITLE_TOOLTIP_CHECKED = Localization.LoadString( "INTERACTION_ACTION_LISTEN_TOOLTIP_CHECKED" );
		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_LISTEN_SHORTCUT" );
		internal static readonly string id = "LISTEN";
		#endregion

		#region Constructor

		public ListenInteractionAction()
		{
			CanCheck = true;
			Capability = 8;
			PermissionAttribute = Permissions.ALLOW_ACTION_LISTEN;
			SetImage( eActnType.eListen );
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			TooltipFormatChecked = TITLE_TOOLTIP_CHECKED;
			ShortCut = SHORTCUT;
		}
		#endregion

		#region Properties
		public override string ID
		{
			get { return id; }
		}
		#endregion

		#region Action methods

		/// <summary>
		/// Runs whatever PerformMonitor currently holds, by default ClientLibPerformMonitor, which
		/// toggles listening through BeginListen.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			using (TraceTopics.Interactions.scope("ListenInteractionAction.OnActionPerformed"))
			{
				return PerformMonitor();
			}
		}

		/// <summary>
		/// The &amp;&amp; stops the check before UserId is read when the connection is down.
		/// Otherwise it asks the current IsMonitoredBy delegate about the connection's user.
		/// </summary>
		protected override bool IsChecked()
		{
			return ConnManager.Up && IsMonitoredBy(Interaction, ConnManager.Connection.UserId);
		}
        
		#endregion
	}
	#endregion

	#region MuteInteractionAction Class

	/// <summary>
	/// Checkable mute toggle. Checked reflects whether the interaction is muted.
	/// </summary>
	internal class MuteInteractionAction : StandardInteractionAction
	{
		#region Static fields

		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_MUTE_SHORT" );
		private static string TITLE_LONG = Localization.LoadString( "INTERACTION_ACTION_MUTE_LONG" );
		private static string TITLE_TOOLTIP = Localization.LoadString( "INTERACTION_ACTION_MUTE_TOOLTIP" );
		private static string TITLE_TOOLTIP_CHECKED = Localization.LoadString( "INTERACTION_ACTION_MUTE_TOOLTIP_CHECKED" );
		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_MUTE_SHORTCUT" );
		internal static readonly string id = "MUTE";
		#endregion

		#region Constructor

		public MuteInteractionAction()
		{
			CanCheck = true;
			Capability = 32;
            PermissionAttribute = Permissions.ALLOW_ACTION_MUTE;
			SetImage( eActnType.eMute );
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			TooltipFormatChecked = TITLE_TOOLTIP_CHECKED;
			ShortCut = SHORTCUT;
		}
		#endregion

		#region Properties
		public override string ID
		{
			get { return id; }
		}
		#endregion

		#region Action methods
		/// <summary>
		/// Requests the opposite mute state and flips Checked optimistically when BeginMute returns
		/// a result. The real state is read back when the request completes.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status( "InteractionAction.OnActionPerformed {} intc:{}", ID, Interaction );
			IAsyncResult result = ConnManager.Interactions.BeginMute(Interaction, !Checked, ActionComplete, Interaction);
			if (result != null)
				Checked = !Checked;
			return true;
		}

		/// <summary>
		/// Asks IsMuted about the interaction as a whole, without any user ID. It reports false
		/// while the connection is down.
		/// </summary>
		protected override bool IsChecked()
		{
			if (ConnManager.Up)
			{
				IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
				return intcHelpers.IsMuted(Interaction);
			}

			return false;
		}
		#endregion
	}
	#endregion

	#region PauseInteractionAction Class

	/// <summary>
	/// Checkable pause toggle.
	/// </summary>
	internal class PauseInteractionAction : StandardInteractionAction
	{
		#region Static fields

		private static string TITLE_SHORT = Localization.LoadString( "INTERACTION_ACTION_PAUSE_SHORT" );
		private static string TITLE_LONG = Localization.LoadString( "INTERACTION_ACTION_PAUSE_LONG" );
		private static string TITLE_TOOLTIP = Localization.LoadString( "INTERACTION_ACTION_PAUSE_TOOLTIP" );
		private static string TITLE_TOOLTIP_CHECKED = Localization.LoadString( "INTERACTION_ACTION_PAUSE_TOOLTIP_CHECKED" );
		private static Keys SHORTCUT = Localization.LoadKeys( "INTERACTION_ACTION_PAUSE_SHORTCUT" );

		internal static readonly string id = "PAUSE";
		#endregion

		#region Constructor

		public PauseInteractionAction()
		{
			CanCheck = true;
			Capability = 128;
			PermissionAttribute = Permissions.ALLOW_ACTION_PAUSE;
			SetImage( eActnType.ePause );
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			TooltipFormatChecked = TITLE_TOOLTIP_CHECKED;
			ShortCut = SHORTCUT;
		}
		#endregion

		#region Properties
		public override string ID
		{
			get { return id; }
		}
		#endregion

		#region Action methods
		/// <summary>
		/// Requests the opposite pause state and flips Checked optimistically when BeginPause
		/// returns a result. The real state is read back when the request completes.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status( "InteractionAction.OnActionPerformed {} intc:{}", ID, Interaction );
			IAsyncResult result = ConnManager.Interactions.BeginPause(Interaction, !Checked, ActionComplete, Interaction);
			if (result != null)
				Checked = !Checked;
			return true;
		}

		/// <summary>
		/// Checked only when the interaction is paused by the current connection's user. It is
		/// false while the connection is down.
		/// </summary>
		protected override bool IsChecked()
		{
			if (ConnManager.Up)
			{
				IntcHelpers intcHelpers = new IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
				return intcHelpers.IsPausedBy(Interaction, ConnManager.Connection.UserId);
			}

			return false;
		}
		#endregion
	}
	#endregion
}
