/*
 * Defines the interaction actions offered by the thin client. Each is a StandardInteractionAction
 * subclass whose constructor sets its ID, localized titles, tooltip, shortcut, image, capability
 * value and permission, and which then overrides a few hooks. OnActionPerformed does the work: it
 * calls ConnManager.Interactions, opens a form, or raises an event through
 * TrackerMenuItemActionManager or EventBroker. Update and CanPerform set the Enabled state. Most
 * of them first check that an interaction is bound and that ConnManager.Up is true, then query
 * state through IntcHelpers or watched attributes, and call Reset otherwise. IsChecked gives the
 * checked state of the toggles by asking the server instead of trusting the local flag.
 */
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Rules;
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
#region PickupInteractionAction

	/// <summary>
	/// Starts an asynchronous pickup of the bound interaction. The click returns before the server
	/// replies, and a failure is only logged from the completion callback, not reported to the
	/// user.
	/// </summary>
	internal class PickupInteractionAction : StandardInteractionAction
	{
		internal static readonly string id = "PICKUP";
		/// <summary>
		/// Static initializers run once per class on first use, so these titles and the shortcut
		/// are loaded once and shared by every instance; a later change to the string table doesn't
		/// reach new instances.
		/// </summary>
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_PICKUP_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_PICKUP_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_PICKUP_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_PICKUP_SHORTCUT");

		public PickupInteractionAction()
		{
			Capability = 256;
			PermissionAttribute = Permissions.ALLOW_ACTION_PICKUP;
			SetImage(eActnType.ePickup);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// The interaction is passed as the async state, so PickupCompleted can name it in its
			// warning through result.AsyncState without keeping a field.
			ConnManager.Interactions.BeginPickup(this.Interaction, PickupCompleted, this.Interaction);
			// Returns true as soon as the request is issued; this value says nothing about whether
			// the pickup succeeded.
			return true;
		}

		private void PickupCompleted(IAsyncResult result)
		{
			// EndPickup returning false is the only failure handled here. The session's last error
			// text is read right away and logged together with the interaction that came back as
			// the async state.
			if (false == (ConnManager.Interactions.EndPickup(result)))
			{
				string error = ConnManager.Session.GetLastErrorText();
                TraceTopics.Interactions.warning("PickupInteractionAction.EndPickup failed for intc:{} error:{}", result.AsyncState, error);
			}
		}
	}
#endregion

#region PrivateInteractionAction

	/// <summary>
	/// A checkable toggle that asks the server to mark or unmark the interaction as private.
	/// </summary>
	internal class PrivateInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "PRIVATE";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_PRIVATE_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_PRIVATE_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_PRIVATE_TOOLTIP");
		static string TITLE_TOOLTIP_CHECKED = Localization.LoadString("INTERACTION_ACTION_PRIVATE_TOOLTIP_CHECKED");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_PRIVATE_SHORTCUT");

		public PrivateInteractionAction()
		{
			CanCheck = true;
			Capability = 512;
			PermissionAttribute = Permissions.ALLOW_ACTION_PRIVATE;
			SetImage(eActnType.ePrivate);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			TooltipFormatChecked = TITLE_TOOLTIP_CHECKED;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// Requests the opposite of the current Checked state: with Checked false it asks for
			// private true. The local flag flips only when BeginPrivate returns a non-null handle,
			// before ActionComplete receives the server's result.
			if (ConnManager.Interactions.BeginPrivate(this.Interaction, false == Checked, ActionComplete, this.Interaction) != null)
			{
				Checked = (false == Checked);
			}
			return true;
		}

		protected override bool IsChecked()
		{
			// Reads as unchecked while disconnected. Otherwise the state comes from the server
			// through IntcHelpers.IsPrivate, not from the flag flipped in OnActionPerformed.
			if (ConnManager.Up)
			{
				IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
				return intcHelpers.IsPrivate(this.Interaction);
			}

			return false;
		}

	}
#endregion

#region RecordInteractionAction

	/// <summary>
	/// A checkable recording toggle whose work and checked state are both delegated to
	/// PerformRecord and IsRecordedBy.
	/// </summary>
	internal class RecordInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "RECORD";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_RECORD_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_RECORD_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_RECORD_TOOLTIP");
		static string TITLE_TOOLTIP_CHECKED = Localization.LoadString("INTERACTION_ACTION_RECORD_TOOLTIP_CHECKED");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_RECORD_SHORTCUT");

		public RecordInteractionAction()
		{
			CanCheck = true;
			Capability = 1024;
			PermissionAttribute = Permissions.ALLOW_ACTION_RECORD;
			SetImage(eActnType.eRecord);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			TooltipFormatChecked = TITLE_TOOLTIP_CHECKED;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
			using (TraceTopics.Interactions.scope("RecordInteractionAction.OnActionPerformed"))
			{
				// The result of PerformRecord becomes the action's result, and the trace scope is
				// disposed when the using block exits, even if the call throws.
				return PerformRecord.Invoke();
			}
		}

		/// <summary>
		/// Tells whether the current user supervises the interaction's workgroup. It matches the
		/// Eic_WorkgroupName attribute against the WORKGROUP_SUPERVISORS_OF user setting. A null or
		/// empty queue name, a null or empty setting, or any exception gives false; exceptions are
		/// logged and not rethrown.
		/// </summary>
		public static bool IsSupervisor(Interaction intc)
		{
			try
			{
				string queueName;
				ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_WorkgroupName", out queueName);
				if (null != queueName && queueName.Length > 0)
				{
					string[] values;
					ConnManager.UserSettings.UserSettingsGetValue(Permissions.WORKGROUP_SUPERVISORS_OF, out values);
					if (values != null && values.Length > 0)
					{
						foreach (string supervisorQueue in values)
						{
							// Case-sensitive comparison (ignoreCase is false): with queueName
							// "Sales", the values {"Support", "Sales"} give true, but {"sales"}
							// gives false.
							if (string.Compare(supervisorQueue, queueName, false) == 0)
							{
								return true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
                TraceTopics.Interactions.exception(ex, "InteractionAction.IsSupervisor failed to detect supervisor");
			}
			return false;
		}

		protected override bool IsChecked()
		{
			// Up is checked first, so Connection.UserId is read only while connected. The action
			// is checked when IsRecordedBy reports that this user records the interaction.
			return ConnManager.Up && IsRecordedBy.Invoke(Interaction, ConnManager.Connection.UserId);
		}

	}
#endregion

#region TransferFormInteractionAction


	/// <summary>
	/// Opens the transfer dialog for the bound interaction. It has no Update override, so its
	/// enabled state comes from the base.
	/// </summary>
	internal class TransferFormInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "TRANSFER_FORM";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_TRANSFER_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_TRANSFER_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_TRANSFER_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_TRANSFER_SHORTCUT");

		public TransferFormInteractionAction()
		{
			Capability = 4096;
			PermissionAttribute = Permissions.ALLOW_ACTION_TRANSFER;
			SetImage(eActnType.eTransfer);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// The dialog is owned by PrimeForm.Form and receives ScopedQueueName from the base as
			// its queue context.
			TransferForm.ShowTransferForm(PrimeForm.Form, this.Interaction, ScopedQueueName);
			return true;
		}
	}
#endregion

#region VoicemailInteractionAction


	/// <summary>
	/// Sends the bound interaction to voicemail with a single synchronous call.
	/// </summary>
	internal class VoicemailInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "VOICEMAIL";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_VOICEMAIL_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_VOICEMAIL_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_VOICEMAIL_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_VOICEMAIL_SHORTCUT");

		public VoicemailInteractionAction()
		{
			Capability = 16;
			PermissionAttribute = Permissions.ALLOW_ACTION_VOICE_MAIL;
			SetImage(eActnType.eVoicemail);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// The call's result is not checked; the action reports success either way.
			ConnManager.Interactions.Voicemail(this.Interaction);
			return true;
		}
	}
#endregion

#region QuickCallRulesInteractionAction

	/// <summary>
	/// Enabled state follows QuickCallRule.AreAvailable for the bound interaction. There is no
	/// OnActionPerformed override here, so a click does what the base does.
	/// </summary>
	internal class QuickCallRulesInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "QUICKCALLRULES";
		/// <summary>
		/// All three titles reuse the rule feature name, so no localized string lookups happen for
		/// this class, and no shortcut, image capability or permission is set.
		/// </summary>
		static string TITLE_SHORT = QuickCallRule.FeatureName;
		static string TITLE_LONG = QuickCallRule.FeatureName;
		static string TITLE_TOOLTIP = QuickCallRule.FeatureName;

		public QuickCallRulesInteractionAction()
		{
			SetImage(eActnType.eQuickCallRules);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		public override bool CanPerform
		{
			get
			{
				return QuickCallRule.AreAvailable(Interaction);
			}
		}

		/// <summary>
		/// Unlike most actions in this file, Update ignores Visible and the connection state;
		/// Enabled depends only on CanPerform.
		/// </summary>
		public override void Update()
		{
			Enabled = CanPerform;
		}
	}
#endregion

#region SimpleQuickCallRulesInteractionAction

	/// <summary>
	/// One action per QuickCallRule type T, which runs a single instance of that rule against the
	/// bound interaction.
	/// </summary>
	internal class SimpleQuickCallRulesInteractionAction<T> : StandardInteractionAction
		where T : QuickCallRule
	{
		/// <summary>
		/// Static fields are separate for each closed generic type, so every T gets its own id: a T
		/// named HoldRule gives "SIMPLEQUICKCALLRULESFORHoldRule". Only the simple type name is
		/// used, so two rule types with the same name in different namespaces share an ID.
		/// </summary>
		internal static readonly String id = "SIMPLEQUICKCALLRULESFOR" + typeof(T).Name;

		private T m_RuleInstance;

		/// <summary>Titled with the rule's name; the shortcut comes from the caller's string table.</summary>
		public SimpleQuickCallRulesInteractionAction(Keys shortcut)
		{
			// T needs a public parameterless constructor or CreateInstance throws. The one rule
			// instance lives as long as the action and is reused on every click.
			m_RuleInstance = Activator.CreateInstance<T>();
			// Both titles come from the rule's Name; no tooltip or image is set.
			TitleShort = TitleLong = m_RuleInstance.Name;
			ShortCut = shortcut;
		}

		public override string ID { get { return id; } }

		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// The rule's Execute result becomes the action's result, unlike most actions here,
			// which return true unconditionally.
			return m_RuleInstance.Execute(this.Interaction);
		}

		public override bool CanPerform
		{
			get
			{
				return QuickCallRule.AreAvailable(Interaction);
			}
		}

		public override void Update()
		{
			Enabled = CanPerform;
		}
	}
#endregion

#region PropertiesInteractionAction

	/// <summary>
	/// Opens the common properties form for the bound interaction in the queue context from
	/// ScopedQueueName.
	/// </summary>
	internal class PropertiesInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "PROPERTIES";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_PROPERTIES_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_PROPERTIES_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_PROPERTIES_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_PROPERTIES_SHORTCUT");

		public PropertiesInteractionAction()
		{
			SetImage(eActnType.eProperties);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			PropertiesForm.ShowCommonForm(Interaction, ScopedQueueName);
			return true;
		}
	}
#endregion

#region CallbackInteractionAction

	/// <summary>
	/// Dials back the remote party of a disconnected call. It sets no image, capability or
	/// permission, only titles and a shortcut.
	/// </summary>
	internal class CallbackInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "CALLBACK";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_CALLBACK_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_CALLBACK_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_CALLBACK_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_CALLBACK_SHORTCUT");

		public CallbackInteractionAction()
		{
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// The action is enabled only for a disconnected call that has a remote address to dial
		/// back. A disconnected non-call, or a connected call, resets it.
		/// </summary>
		public override void Update()
		{
			// A hidden action returns before any server query and keeps its previous Enabled
			// state.
			if (false == Visible)
				return;

			// Conditions are ordered so CallbackNumber, which queries the server, is read only for
			// a non-null interaction while connected. An empty remote address goes to Reset.
			if (Interaction != null && ConnManager.Up && CallbackNumber.Length > 0)
			{
				IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);

				// Both must hold: a disconnected non-call or a call that is still connected falls
				// through to Reset.
				if (intcHelpers.IsDisconnected(this.Interaction) && intcHelpers.IsCall(this.Interaction))
				{
					Enabled = true;
                    TraceTopics.Interactions.verbose("InteractionAction.UpdateState {}, Enabled={}", ID, Enabled);
					return;
				}

				Reset();
			}
			else
			{
				Reset();
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("CallbackInteractionAction.OnActionPerformed {} intc:{} number:{}", ID, this.Interaction, CallbackNumber);
			// CallbackNumber is queried again here, so the number dialed is the remote address at
			// click time, not the one seen at the last Update. The other two arguments are passed
			// as null.
			AdvancedDialOptionsHelper.Instance.BeginDial(CallbackNumber, null, null);
			return true;
		}

		/// <summary>
		/// Returns string.Empty when disconnected or when the query returns false; on success it
		/// returns whatever the query wrote to its out parameter.
		/// </summary>
		protected string CallbackNumber
		{
			get
			{
				string attribute;
				if (ConnManager.Up && ConnManager.Interactions.QueryWatchedAttribute(this.Interaction, "Eic_RemoteAddress", out attribute))
					return attribute;

				return string.Empty;
			}
		}
	}
#endregion

#region OrbitParkInteractionAction

	/// <summary>
	/// Opens the orbit park form for the bound interaction.
	/// </summary>
	internal class OrbitParkInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "ORBIT_PARK";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_ORBIT_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_ORBIT_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_ORBIT_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_ORBIT_SHORTCUT");

		public OrbitParkInteractionAction()
		{
			// Availability is tied to the transfer permission, the same one
			// TransferFormInteractionAction uses.
			PermissionAttribute = Permissions.ALLOW_ACTION_TRANSFER;
			Capability = 64;
			SetImage(eActnType.eParkOrbit);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// Passes null as the first argument, where TransferFormInteractionAction passes
			// PrimeForm.Form.
			OrbitPark.ShowOrbiteParkForm(null, this.Interaction);
			return true;
		}
	}
#endregion

#region ConferenceInteractionAction

	/// <summary>
	/// Starts a new conference built around the bound interaction. It is enabled by
	/// IntcHelpers.CanConference.
	/// </summary>
	internal class ConferenceInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "CREATE_CONFERENCE";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_CONFERENCE_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_CONFERENCE_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_CONFERENCE_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_CONFERENCE_SHORTCUT");

		public ConferenceInteractionAction()
		{
			// Availability is tied to the pickup permission, the same one PickupInteractionAction
			// uses.
			PermissionAttribute = Permissions.ALLOW_ACTION_PICKUP;
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// The new conference holds only this interaction. Callback and state are null, so the
			// outcome is not observed, and the action returns true right away.
			ConnManager.Interactions.BeginMakeNewConference("Call", null, null, new Interaction[] { this.Interaction });
			return true;
		}

		public override void Update()
		{
			if (false == Visible)
				return;

			if (Interaction != null && ConnManager.Up)
			{
				IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);

				// While connected with an interaction bound, Enabled is exactly CanConference; a
				// hidden action has already returned and keeps its state.
				Enabled = intcHelpers.CanConference(Interaction);
				return;
			}

			Reset();
		}
	}
#endregion

#region RemoveFromQueueInteractionAction

	/// <summary>
	/// Writes one attribute on a disconnected interaction; it is enabled only after disconnect.
	/// </summary>
	internal class RemoveFromQueueInteractionAction : StandardInteractionAction
	{
		internal static readonly String id = "REMOVE_FROM_QUEUE";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_REMOVE_FROM_QUEUE_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_REMOVE_FROM_QUEUE_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_REMOVE_FROM_QUEUE_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_REMOVE_FROM_QUEUE_SHORTCUT");

		public RemoveFromQueueInteractionAction()
		{
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

		protected override bool OnActionPerformed()
		{
            TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// Sets Eic_DeallocationTime to the literal "0" and changes nothing else. The call's
			// result is not checked.
			ConnManager.Interactions.SetAttribute(this.Interaction, "Eic_DeallocationTime", "0");
			return true;
		}

		public override void Update()
		{
			if (false == Visible)
				return;

			if (Interaction != null && ConnManager.Up)
			{
				IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);

				// Enabled only when the interaction is disconnected; while it is connected the
				// action is disabled, not reset.
				Enabled = intcHelpers.IsDisconnected(this.Interaction);
                TraceTopics.Interactions.verbose("InteractionAction.UpdateState {}, Enabled={}", ID, Enabled);
				return;
			}

			Reset();
		}
	}
#endregion

#region TrackerInteractionAction

	/// <summary>
	/// Base for the tracker actions below. They inherit its CanPerform and Update, so each is
	/// disabled with no interaction or connection, and otherwise enabled only with a tracker
	/// license.
	/// </summary>
	internal class TrackerInteractionAction : StandardInteractionAction
	{
		/// <summary>
		/// These fields are private to this class; subclasses declare their own fields with the
		/// same names, and those are separate fields.
		/// </summary>
		static string TITLE_SHORT = Localization.LoadString("TRACKER_ROOT_ACTION_SHORT");
		static string TITLE_LONG = Localization.LoadString("TRACKER_ROOT_ACTION_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("TRACKER_ROOT_ACTION_TOOLTIP");

		public TrackerInteractionAction()
		{
			SetImage(eActnType.eTracker);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
		}

		public override string ID
		{
			get
			{
				// The ID is a literal here and not a static id field, so no constant is exposed
				// for other code to compare against.
				return "TRACKER_ROOT";
			}
		}

		public override bool CanPerform
		{
			get
			{
				return TrackerMenuItemActionManager.HasTrackerLicense;
			}
		}

		public override void Update()
		{
			// No interaction or no connection resets the action; otherwise the tracker license
			// alone decides, and Visible is not consulted.
			if (Interaction == null || false == ConnManager.Up)
			{
				Reset();
				return;
			}

			Enabled = CanPerform;
		}
	}
#endregion

#region TrackerInteractionQuickAddContactAction

	/// <summary>
	/// Collects the remote party's address, ID and name and hands them to the tracker manager as a
	/// QuickAddContact request.
	/// </summary>
	internal class TrackerInteractionQuickAddContactAction : TrackerInteractionAction
	{
		static string TITLE_SHORT = Localization.LoadString("TRACKER_QUICK_ADD_CONTACT_ACTION_SHORT");
		static string TITLE_LONG = Localization.LoadString("TRACKER_QUICK_ADD_CONTACT_ACTION_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("TRACKER_QUICK_ADD_CONTACT_ACTION_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("TRACKER_QUICK_ADD_CONTACT_ACTION_SHORTCUT");

		/// <summary>
		/// The TrackerInteractionAction constructor runs first and sets the root image and titles;
		/// this constructor then overwrites them.
		/// </summary>
		public TrackerInteractionQuickAddContactAction()
		{
			SetImage(eActnType.eTrackerQuickAddContact);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return "TRACKER_QUICK_ADD_CONTACT";
			}
		}

		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// These empty starting values are replaced by whatever each query writes to its out
			// parameter.
			string remoteAddress = string.Empty;
			string remoteId = string.Empty;
			string remoteName = string.Empty;

			// Any exception from the three queries, from reading Interaction.ID, or from
			// OnTrackerMenuItemClicked is logged and reported with a localized message box, and
			// the action returns false.
			try
			{
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_RemoteAddress", out remoteAddress);
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_RemoteId", out remoteId);
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_RemoteName", out remoteName);
				// The event carries the three remote values, the interaction ID and
				// QuickAddContact; what happens next is up to TrackerMenuItemActionManager.
				TrackerMenuItemActionManager.OnTrackerMenuItemClicked(this,
										new TrackerMenuItemClickEventArgs(remoteAddress, 
															remoteId, 
															remoteName, 
															Interaction.ID,
															TrackerMenuItemActionType.QuickAddContact));
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "Caught exception while checking value of watched attributes.");
				LocalizedMessageBox.Show(Localization.LoadString("TRACKER_ERROR_LOADING_QUICK_ADD_CONTACT_FORM"));
				return false;
			}

			return true;
		}
	}
#endregion

#region TrackerInteractionShowInteractionPropertiesAction

	/// <summary>
	/// Asks the tracker manager to show properties for the interaction's ID. No attributes are read
	/// and no try/catch surrounds the call.
	/// </summary>
	internal class TrackerInteractionShowInteractionPropertiesAction : TrackerInteractionAction
	{
		static string TITLE_SHORT = Localization.LoadString("TRACKER_INTERACTION_PROPERTIES_ACTION_SHORT");
		static string TITLE_LONG = Localization.LoadString("TRACKER_INTERACTION_PROPERTIES_ACTION_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("TRACKER_INTERACTION_PROPERTIES_ACTION_TOOLTIP");
		static Keys SHORTCUT = Localization.LoadKeys("TRACKER_INTERACTION_PROPERTIES_ACTION_SHORTCUT");

		public TrackerInteractionShowInteractionPropertiesAction()
		{
			SetImage(eActnType.eTrackerShowInteractionProperties);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
		}

		public override string ID
		{
			get
			{
				return "TRACKER_SHOW_INTERACTION_PROPERTIES";
			}
		}

		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			// Interaction.ID is dereferenced directly; the inherited Update disables the action
			// when no interaction is bound.
			TrackerMenuItemActionManager.OnTrackerMenuItemClicked(this, 
									new TrackerMenuItemClickEventArgs(Interaction.ID,
															TrackerMenuItemActionType.ShowInteractionProperties));

			return true;
		}
	}
#endregion

#region TrackerInteractionResolveRootAction

	/// <summary>
	/// Sets only an image, titles and an ID, and inherits the license-gated Update and CanPerform;
	/// it adds no OnActionPerformed.
	/// </summary>
	internal class TrackerInteractionResolveRootAction : TrackerInteractionAction
	{
		static string TITLE_SHORT = Localization.LoadString("TRACKER_RESOLVE_ROOT_ACTION_SHORT");
		static string TITLE_LONG = Localization.LoadString("TRACKER_RESOLVE_ACTION_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("TRACKER_RESOLVE_ACTION_TOOLTIP");

		public TrackerInteractionResolveRootAction()
		{
			SetImage(eActnType.eTrackerResolveBy);
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
		}

		public override string ID
		{
			get
			{
				return "TRACKER_RESOLVE_ROOT";
			}
		}
	}
#endregion

#region TrackerInteractionResolveByCriteriaAction

	/// <summary>
	/// A resolve action for one TrackerResolveByCriteria, with an ID and titles supplied by the
	/// caller, so several instances can exist side by side.
	/// </summary>
	internal class TrackerInteractionResolveByCriteriaAction : TrackerInteractionAction
	{
		private TrackerResolveByCriteria _ResolveByCriteria;
		private string _Id;

		public TrackerInteractionResolveByCriteriaAction(TrackerResolveByCriteria resolveByCriteria,
										string id, 
										string titleShort, 
										string titleLong, 
										string titleTooltip,
										Keys shortcut)
		{
			// A null or empty id throws ArgumentException before any state is set.
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentException("id cannot be null.", "id");
			}

			Image24 = null;	// null this out so that it displays using the text in TitleShort

			// The base constructor already set the resolve image and root titles; the assignments
			// here replace them with the caller's values.
			_Id = id;
			_ResolveByCriteria = resolveByCriteria;
			TitleShort = titleShort;
			TitleLong = titleLong;
			TooltipFormat = titleTooltip;
			ShortCut = shortcut;
		}

		public override string ID
		{
			get
			{
				return _Id;
			}
		}

		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status("InteractionAction.OnActionPerformed {} intc:{}", ID, this.Interaction);
			string remoteAddress = string.Empty;
			string remoteId = string.Empty;
			string remoteName = string.Empty;

			try
			{
				// Same attribute collection and error handling as the quick-add action, but the
				// event carries ResolveInteraction and the criteria given at construction.
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_RemoteAddress", out remoteAddress);
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_RemoteId", out remoteId);
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_RemoteName", out remoteName);
				TrackerMenuItemActionManager.OnTrackerMenuItemClicked(this,
										new TrackerMenuItemClickEventArgs(remoteAddress,
															remoteId,
															remoteName,
															Interaction.ID,
															TrackerMenuItemActionType.ResolveInteraction,
															_ResolveByCriteria));
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "Caught exception while checking value of watched attributes.");
				LocalizedMessageBox.Show(Localization.LoadString("TRACKER_ERROR_LOADING_QUICK_RESOLVE_FORM"));
				return false;
			}

			return true;
		}
	}
#endregion
	#region ProcessAutomationAction

	/// <summary>
	/// Parent for the Process Automation actions
	/// </summary>
	internal class ProcessAutomationAction : StandardInteractionAction
	{
		/// <summary>
		/// No OnActionPerformed, CanPerform or Update override, so its behavior and enabled state
		/// come from the base.
		/// </summary>
		internal static readonly String id = "PROCESSAUTOMATION";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_PROCESSAUTOMATION_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_PROCESSAUTOMATION_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_PROCESSAUTOMATION_TOOLTIP");

		public override string ID { get { return id; } }

		public ProcessAutomationAction()
		{
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
		}
	}
	#endregion
	#region AssociateProcessAction

	/// <summary>
	/// Action to associate a process to an interaction
	/// </summary>
	internal class AssociateProcessAction : StandardInteractionAction
	{
		internal static readonly String m_id = "ASSOCIATEPROCESSACTION";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_ASSOCIATEPROCESS_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_ASSOCIATEPROCESS_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_ASSOCIATEPROCESS_TOOLTIP");

		public override string ID { get { return m_id; } }

		public AssociateProcessAction()
		{
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
		}

		/// <summary>
		/// Invoke the associate process action
		/// </summary>
		protected override bool OnActionPerformed()
		{
			// Raises the AssociateProcess event through EventBroker with the interaction; handlers
			// do the work, and the action returns true regardless.
			EventBroker.Raise(ClientHelpers.Events.ProcessAutomation.AssociateProcess, this, new AssociateProcessEventArgs(Interaction));
			return true;
		}
	}
	#endregion
	#region ClearProcessAssociationAction

	/// <summary>
	/// Action to clear process association interactions
	/// </summary>
	internal class DisassociateProcessAction : StandardInteractionAction
	{
		internal static readonly String m_id = "DISASSOCIATEPROCESSACTION";
		static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_DISASSOCIATEPROCESS_SHORT");
		static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_DISASSOCIATEPROCESS_LONG");
		static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_DISASSOCIATEPROCESS_TOOLTIP");

		public override string ID { get { return m_id; } }

		public DisassociateProcessAction()
		{
			TitleShort = TITLE_SHORT;
			TitleLong = TITLE_LONG;
			TooltipFormat = TITLE_TOOLTIP;
		}

		/// <summary>
		/// Invokes the event to clear the process association for this interaction
		/// </summary>
		protected override bool OnActionPerformed()
		{
			// The disassociate event reuses AssociateProcessEventArgs, carrying the same
			// interaction.
			EventBroker.Raise(ClientHelpers.Events.ProcessAutomation.DisassociateProcess, this, new AssociateProcessEventArgs(Interaction));
			return true;
		}

		/// <summary>
		/// if the interaction has a processinstanceid then the remove process action is enabled 
		/// </summary>
		public override bool CanPerform
		{
			get
			{
				// The null checks come first so the attribute query is never made without an
				// interaction manager or an interaction.
				if(ConnManager.Interactions == null || Interaction == null)
				{
					return false;
				}
				string processInstanceId;
				// The query's return value is ignored; enablement depends only on the out value
				// being non-null and non-empty.
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_ProcessInstanceId", out processInstanceId);
				return !string.IsNullOrEmpty(processInstanceId);
			}
		}

		public override void Update()
		{
			// Like the quick call rule actions, Update doesn't check Visible or ConnManager.Up;
			// CanPerform covers the null cases.
			Enabled = CanPerform;
		}
	}
	#endregion
}
