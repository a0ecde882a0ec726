using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Summary description for ValidInteractionAction
	/// </summary>
	internal abstract class ValidInteractionAction : ValidFieldAction
	{
		/// <summary>
		/// The interaction that actions check capabilities against; it is null until one is set or
		/// selected.
		/// </summary>
		private Interaction _interaction	= null;
		/// <summary>
		/// Tracks whether this instance has subscribed to selected-interaction changes, so the
		/// handler is never added twice or removed when it was never added.
		/// </summary>
		private bool _isMonitoringSelectedInteraction = false;

		/// <summary>
		/// Interaction capability required by the action
		/// </summary>
		protected abstract int Capability
		{
			get;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ValidInteractionAction()
		{
			// Every instance subscribes to interaction state changes; Dispose removes this
			// subscription.
			MonitoredQueuesEvents.Instance.OnStateChanged += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionOnStateChanged);
		}

		/// <summary>
		/// Return the interaction associated with this action
		/// </summary>
		public Interaction Interaction
		{
			get
			{
				return _interaction;
			}
		}

		/// <summary>
		/// Set the initial interaction -- the null object forces the use of the selected interaction
		/// </summary>
		public void SetInteractionAndQueue(Interaction interaction, string scopedQueueName)
		{
			// The queue name is stored before the interaction so that the Update at the end sees
			// both.
			_scopedQueueName = scopedQueueName;
			// A null interaction means "follow the selected interaction": the action tracks later
			// selection changes.
			if (interaction == null)
			{
				_interaction = MonitoredQueuesEvents.Instance.SelectedInteraction;
				if (!_isMonitoringSelectedInteraction)
				{
					MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnNewSelectedCall);
					_isMonitoringSelectedInteraction = true;
				}		
			}
			else
			{
				// An explicit interaction stops selection tracking, so a later selection change
				// cannot replace it.
				_interaction = interaction;
				if (_isMonitoringSelectedInteraction)
				{
					MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnNewSelectedCall);
					_isMonitoringSelectedInteraction = false;
				}
			}

			// Make sure the state of the action is set correctly
			Update();
		}

		private string _scopedQueueName = "";
		/// <summary>
		/// Returns the scoped name of the queue -- or "" if not set
		/// </summary>
		public string ScopedQueueName
		{
			get
			{
				return _scopedQueueName;
			}
		}

		/// <summary>
		/// Set the interaction for any subactions
		/// </summary>
		internal static void SetInteraction(ActionCollection actions, Interaction intc, string scopedQueueName)
		{
			// Walks the whole action tree, including sub-actions, and sets the interaction on
			// every ValidInteractionAction it finds.
			foreach (PELMEDEX.ThinClient.Common.Action action in actions)
			{
				if (action is ValidInteractionAction)
					((ValidInteractionAction) action).SetInteractionAndQueue(intc, scopedQueueName);
				SetInteraction(action.SubActions, intc, scopedQueueName);
			}
		}

		/// <summary>
		/// Cleanup
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				// Unsubscribes from the singleton's events so the singleton no longer keeps this
				// action alive or calls into it.
				if (disposing)
				{
					_interaction = null;
					MonitoredQueuesEvents.Instance.OnStateChanged -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionOnStateChanged);
					if (_isMonitoringSelectedInteraction)
						MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnNewSelectedCall);
				}
			}
			finally
			{
				// The base Dispose runs even if the cleanup above throws.
				base.Dispose (disposing);
			}
		}

		/// <summary>
		///  Observes the changing of the current interaction
		/// </summary>
		private void OnNewSelectedCall(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
			// Only subscribed while following the selected interaction; it adopts the new
			// selection and re-evaluates the state.
			_interaction = e.Interaction;
			Update();
		}

		/// <summary>
		/// Observes the state-disposition-changing of interactions
		/// </summary>
		private void OnInteractionOnStateChanged(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
			// Ignores state changes for any interaction other than this action's own.
			if ((_interaction != null) && _interaction.Equals(e.Interaction))
			{
				Update();
			}
		}

		/// <summary>
		/// Checks the state
		/// </summary>
		protected override void Update()
		{
			// Enabled can only be narrowed here: if the base check enabled the action, it must
			// also pass IsValidAction.
			base.Update();
			if(Enabled)
			{
				Enabled = IsValidAction();
			}
		}

		/// <summary>
		/// Figure out if you are valid to enable
		/// </summary>
		internal virtual bool IsValidAction()
		{
			// Valid only with an interaction, a live connection, a non-empty Number, and the
			// interaction allowing this action's Capability.
			bool isValid = false;
			if (_interaction != null && ConnManager.Up)
			{
				string number = this.Number;
				if (!String.IsNullOrEmpty(number))
				{
					IntcHelpers intcHelper = new IntcHelpers(ConnManager.Interactions);
					if (intcHelper.IsValidCapability(_interaction, Capability))
					{
						isValid = true;
					}
				}
			}
			return isValid;
		}

		/// <summary>
		/// Return the Related Number
		/// </summary>
		protected virtual string Number
		{
			get
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// The shortcut is bound only on an operator console; everywhere else the action has no
		/// shortcut.
		/// </summary>
		protected void SetOperatorShortcut(Keys keys)
		{
			if (ConnManager.OperatorConsole)
				ShortCut = keys;
		}

		/// <summary>
		/// Exceptions are logged and swallowed, so a failed filter reset never undoes the action
		/// that already ran.
		/// </summary>
		protected void ClearDirectoryFilter(Interaction intc)
		{
			// clear filter, if any, so call won't ring externally
			try
			{
				if (ConnManager.OperatorConsole)
				{
					// Only a contained directory control has a table filter to clear; other
					// directory kinds are left alone.
					ContainedDirectoryControl dirUI = this.Directory as ContainedDirectoryControl;
					if (dirUI != null)
					{
						dirUI.Table.ClearFilter();
						TraceTopics.Directory.note("ValidInteractionAction.ClearDirectoryFilter after action {} dir:{}", intc, this.Directory.DirectoryName);
						ClientDockArea.ActivateAllMyInteractions();
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Directory.exception(ex, "ValidInteractionAction.ClearDirectoryFilter");
			}
		}
	}

	/// <summary>
	/// Summary description for LocalGotoVoicemailAction.
	/// </summary>
	internal class SendToVoicemailAction : ValidInteractionAction
	{
		internal static readonly string id = "SEND_TO_VOICEMAIL";
		private static string TITLE = Localization.LoadString("ACTION_SEND_TO_VOICEMAIL");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_SEND_TO_VOICEMAIL_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_SEND_TO_VOICEMAIL_TOOLTIP");
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_SEND_TO_VOICEMAIL_SHORTCUT_OPERATOR");

		/// <summary>
		/// Initializes a new instance of the <see cref="SendToVoicemailAction"/> class.
		/// </summary>
		public SendToVoicemailAction() : base()
		{
			// The action requires the voicemail permission.
			PermissionAttribute = Permissions.ALLOW_ACTION_VOICE_MAIL;
			SetImage(eActnType.eVoicemail);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		/// <summary>
		/// Contact property
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.Voicemail;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			get
			{
				// The voicemail location is used as the transfer target, not a phone number.
				if (Contact != null)
					return Contact.VoicemailLocation;

				return string.Empty;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return SendToVoicemailAction.id;
			}
		}

		/// <summary>
		/// Interaction capability required by the action
		/// </summary>
		protected override int Capability
		{
			get
			{
				// The capability value passed to IsValidCapability for this action.
				return 16;
			}
		}

		/// <summary>
		/// Can be inherited and overridden to react to the action
		/// </summary>
		protected override bool OnActionPerformed()
		{
			try
			{
				TraceTopics.Directory.note("SendToVoicemailAction.OnActionPerformed requesting wrapup, if appropriate");
				PELMEDEX.ThinClient.ClientHelpers.IntcHelpers intHelper = new PELMEDEX.ThinClient.ClientHelpers.IntcHelpers(ConnManager.Interactions);
				WorkgroupDetails workgroupDetails;
				Interaction intc = this.Interaction;
				string scopedQueueName = this.ScopedQueueName;
				// Wrap-up is offered before the transfer starts. IsValidForWrapup may change intc,
				// but the transfer below still uses the Interaction property.
				if (WrapupCodeHelper.IsValidForWrapup(out workgroupDetails, ref intc, intHelper, scopedQueueName, false, true ))
				{
					PELMEDEX.ThinClient.Interactions.WrapupCodeForm.ShowCommonForm(intc, workgroupDetails, scopedQueueName, true);
				}

				TraceTopics.Directory.note("SendToVoicemailAction.OnActionPerformed intc:{} contact:{} {}", Interaction, ContactID, Number);
				// The transfer is asynchronous; its result is checked only in ActionComplete.
				ConnManager.Interactions.BeginTransferToVoicemail(Interaction, Number, new AsyncCallback(ActionComplete), null);
				// The filter is cleared right after the request, without waiting for it to finish.
				ClearDirectoryFilter(Interaction);

				return true;
			}
			catch (Exception ex)
			{
				TraceTopics.Directory.exception(ex, "SendToVoicemailAction.OnActionPerformed valid:{}, contact:{}", Interaction, ContactID);
				throw ex;
			}
		}

		private void ActionComplete(IAsyncResult result)
		{
			// The result is checked only while connected; when the connection is down, a failure
			// goes unlogged.
			if (ConnManager.Up && !ConnManager.Interactions.EndVoicemail(result))
			{
				TraceTopics.Directory.warning("SendToVoicemailAction.ActionComplete error:{}", ConnManager.Session.GetLastErrorText());
			}
		}

		private const string SEND_TO_VOICEMAIL_SERVER_PARAMETER = "Allow Client Transfer To Voicemail";

		/// <summary>Figure out if you are valid to enable</summary>
		internal override bool IsValidAction()
		{
			// If the base check fails, the action is still enabled when the server parameter
			// allows client transfer to voicemail. This covers a missing number or a missing
			// capability.
			bool isValid = base.IsValidAction();
			if (!isValid)
			{
				if (ConnManager.Up && Interaction != null)
				{
					isValid = IsServerParameterAllowClientTransferToVoicemail();
				}
			}

			return isValid;
		}

		internal override void UpdateVisibility()
		{
			// The server parameter can also make the action visible when the base visibility hid
			// it.
			base.UpdateVisibility ();
			if(!Visible)
			{
				if (ConnManager.Up)
				{
					Visible = IsServerParameterAllowClientTransferToVoicemail();
				}
			}
		}

		private bool IsServerParameterAllowClientTransferToVoicemail()
		{
			string serverParameter;
			// Returns false when the parameter is absent.
			bool isValid = ConnManager.ServerParameters.GetServerParameter(SEND_TO_VOICEMAIL_SERVER_PARAMETER, out serverParameter);
			if(isValid)
			{
				// TryParse sets false on any value other than "true" or "false" in any case, so an
				// unparsable value counts as not allowed.
				bool.TryParse(serverParameter, out isValid);
			}
			return isValid;
		}
	}

	/// <summary>
	/// Summary description for ParkAction.
	/// </summary>
	internal class ParkAction : ValidInteractionAction
	{
		internal static readonly string id = "PARK";
		private static string TITLE = Localization.LoadString("ACTION_PARK");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_PARK_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_PARK_TOOLTIP");
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_PARK_SHORTCUT_OPERATOR");

		/// <summary>
		/// Initializes a new instance of the <see cref="ParkAction"/> class.
		/// </summary>
		public ParkAction() : base()
		{
			// Parking requires the transfer permission.
			PermissionAttribute = Permissions.ALLOW_ACTION_TRANSFER;
			SetImage(eActnType.ePark);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		/// <summary>
		/// Contact property
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				// Parks on the contact's extension, the same field DialExtension uses.
				return ContactProperty.Extension;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
					return Contact.Extension;

				return string.Empty;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return ParkAction.id;
			}
		}

		/// <summary>
		/// Interaction capability required by the action
		/// </summary>
		protected override int Capability
		{
			get
			{
				// The capability value passed to IsValidCapability for this action.
				return 64;
			}
		}

		/// <summary>
		/// Can be inherited and overridden to react to the action
		/// </summary>
		protected override bool OnActionPerformed()
		{
			try
			{
				TraceTopics.Directory.note("ParkAction.OnActionPerformed requesting wrapup, if appropriate");
				PELMEDEX.ThinClient.ClientHelpers.IntcHelpers intHelper = new PELMEDEX.ThinClient.ClientHelpers.IntcHelpers(ConnManager.Interactions);
				WorkgroupDetails workgroupDetails;
				Interaction intc = this.Interaction;
				string scopedQueueName = this.ScopedQueueName;
				// Wrap-up is offered before the park, following the same order as the voicemail
				// transfer.
				if (WrapupCodeHelper.IsValidForWrapup(out workgroupDetails, ref intc, intHelper, scopedQueueName, false, true ))
				{
					PELMEDEX.ThinClient.Interactions.WrapupCodeForm.ShowCommonForm(intc, workgroupDetails, scopedQueueName, true);
				}

				// The extension is read once, so the log line and the park request use the same
				// value.
				string ext = Number;
				TraceTopics.Directory.note("ParkAction.OnActionPerformed intc:{} ext:{} contact:{}", Interaction, ext, ContactID);
				ConnManager.Interactions.BeginPark(Interaction, ext, new AsyncCallback(ActionComplete), null);
				ClearDirectoryFilter(Interaction);

				return true;
			}
			catch (Exception ex)
			{
				TraceTopics.Directory.exception(ex, "ParkAction.OnActionPerformed valid:{}, contact:{}", Interaction, ContactID);
				throw ex;
			}
		}

		private void ActionComplete(IAsyncResult result)
		{
			// The park result is logged only while the connection is still up.
			if(ConnManager.Up && !ConnManager.Interactions.EndPark(result))
			{
				TraceTopics.Directory.warning("ParkAction.ActionComplete error:{}", ConnManager.Session.GetLastErrorText());
			}
		}
	}
}
