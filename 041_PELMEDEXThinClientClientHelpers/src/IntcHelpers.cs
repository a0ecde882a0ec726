/*
 * Answers questions about interactions by reading watched attributes through the IInteractions
 * given to the constructor, and compares most values case-insensitively. NecessaryAttributes
 * includes every attribute these methods read, and AddNecessaryAttributes puts those names ahead
 * of the caller's own so one list covers both. State checks map single-letter Eic_State codes. The
 * conference checks combine object type, conference id, state and uniqueness. Recorder and monitor
 * checks search pipe-delimited user lists, and the wrap-up methods parse a pipe-delimited
 * attribute into WrapupSegment objects. The optional IUserSettings is used only by ShouldPop.
 */
namespace PELMEDEX.ThinClient.ClientHelpers
{
	using System;

	using IceLib=PELMEDEX.IceLib;
	using IceLibInteractions=PELMEDEX.ThinClient;

	public class IntcHelpers
	{
		#region Public Methods

		/// <summary>
		/// Each get builds a new array, so a caller may change the result without affecting later
		/// calls.
		/// </summary>
		public static string[] NecessaryAttributes
		{
			get
			{
                return new string[] {
					"Eic_Capabilities",
					"Eic_ConferenceId",
					"Eic_CallDirection",
					"Eic_ObjectType",
					"Eic_Monitors",
					"Eic_MonitorsSupv",
					"Eic_Muted",
					"Eic_Private",
					"Eic_Recorders",
					"Eic_RecordersSupv",
					"Eic_RemoteAddress",
					"Eic_RemoteId",
					"Eic_RemoteName",
					"Eic_State",
					"Eic_CallStateString",
					"Eic_MonitorType",
					"Eic_CallIdKey",
					"Eic_CallType",
					"Eic_ImmediateAccess",
					"Eic_InitiationTime",
					"Eic_TerminationTime",
					"Eic_DeallocationTime",
					"Eic_AccountCode",
					"Eic_WrapUpCode",
					"Eic_AssignedWorkgroup",
					"Eic_WorkgroupName",
					"Eic_UserName",
					"Eic_WrapupWorkgroupUserSegments",
                    "Eic_WrapupConnectionSegments",
					"Eic_TrackerRWPPrivateInfo",
					"Eic_TrackerRWPInfo",
					"Eic_TrackerDoNotTrack",
					IceLib.Interactions.ChatInteractionAttributeName.ParentConferenceId,
					"Eic_LocalSecurityLevelRequested",
					"Eic_RemoteSecurityLevelRequested",
					"Eic_SecurityLevelActual",
					"Eic_SecurityLevelViolation",
					"Eic_CSSurveyId",
					"Eic_CSSurveyState",
					"Eic_ProcessInstanceId",
					"Eic_ProcessInstanceDisplayName"
				};
			}
		}

		/// <summary>
		/// The necessary names come first, followed by the caller's names. Duplicates are not
		/// removed.
		/// </summary>
		public static string[] AddNecessaryAttributes(params string[] attributes)
		{
			string[] ret = new string[attributes.Length + NecessaryAttributes.Length];
			NecessaryAttributes.CopyTo(ret, 0);
			attributes.CopyTo(ret, NecessaryAttributes.Length);
			return ret;
		}

		/// <summary>
		/// Direction returns eUnknown when the attribute cannot be read or is neither "I" nor "O".
		/// </summary>
		public enum InteractionDirection
		{
			eUnknown = 0,
			eIncoming = 1,
			eOutgoing = 2
		}

		/// <summary>
		/// Without user settings, ShouldPop always returns false.
		/// </summary>
		public IntcHelpers(IceLibInteractions.IInteractions interactions) : this (interactions, null)
		{
		}

		/// <summary>
		/// interactions must not be null. userSettings may be null.
		/// </summary>
		public IntcHelpers(IceLibInteractions.IInteractions interactions, IUserSettings userSettings)
		{
			PELMEDEX.Guard.ArgumentNotNull(interactions, "interactions");
			
			_iinteraction = interactions;
			_userSettings = userSettings;
		}

		/// <summary>
		/// True only for the state "A", in any case. If the attribute cannot be read, the result is
		/// false.
		/// </summary>
		public bool IsAlerting(IceLibInteractions.Interaction interaction)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_State", out strValue))
			{
				if (IsEqual(strValue, "A"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// "S" also counts as connected in IsConnected, so a system interaction satisfies both
		/// checks.
		/// </summary>
		public bool IsSystem(IceLibInteractions.Interaction interaction)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_State", out strValue))
			{
				if (IsEqual(strValue, "S"))
				{
					return true;
				}
			}
			return false;     
		}

		public bool IsParked(IceLibInteractions.Interaction p_Interaction)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(p_Interaction, "Eic_State", out strValue))
			{
				if (IsEqual(strValue, "P"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Connected covers the states "C", "M" and "S". Held ("H") is not included.
		/// </summary>
		public bool IsConnected(IceLibInteractions.Interaction interaction)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_State", out strValue))
			{
				if (IsEqual(strValue, "C")
					|| IsEqual(strValue, "M")
					|| IsEqual(strValue, "S"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike the other state checks, an unreadable attribute or an empty state counts as
		/// disconnected. So does the state "I" or "E".
		/// </summary>
		public bool IsDisconnected(IceLibInteractions.Interaction interaction)
		{
			string strValue;
            if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_State", out strValue))
			{
                if (IsEqual(strValue, "I")
                    || IsEqual(strValue, "E")
                    || strValue.Length == 0)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		public bool IsHeld(IceLibInteractions.Interaction interaction)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_State", out strValue))
			{
				if (IsEqual(strValue, "H"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only the exact value "1" means muted. Any other value, including an unreadable
		/// attribute, gives false.
		/// </summary>
		public bool IsMuted(IceLibInteractions.Interaction interaction)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_Muted", out strValue))
			{
				if (strValue == "1")
				{
					return true;
				}
			}
			return false;
		}

		public bool IsPrivate(IceLibInteractions.Interaction interaction)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_Private", out strValue))
			{
				if (strValue == "1")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Eic_Capabilities is parsed as an unsigned decimal, and the result is true when it shares
		/// a bit with capability. For example, "6" with capability 2 gives 6 &amp; 2 = 2, so true;
		/// with 1 it gives false. An empty, unparsable or too-large value leaves 0 and so gives
		/// false.
		/// </summary>
		public bool IsValidCapability(IceLibInteractions.Interaction interaction, int capability)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_Capabilities", out strValue))
			{
				uint iLaunchDirection = 0;

				if (strValue.Length > 0)
				{
					try
					{
						iLaunchDirection = System.Convert.ToUInt32(strValue);
					}
					catch (System.FormatException)
					{
						// capabilityd is a invalid number, default to bitwise operator
					}
					catch (System.OverflowException)
					{
						// the number is too big, default to bitwise operator
					}
				}

				return (0 != (iLaunchDirection & capability));
			}

			return false;
		}

		public InteractionDirection Direction(IceLibInteractions.Interaction interaction)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, "Eic_CallDirection", out strValue))
			{
				if (IsEqual(strValue, "I"))
				{
					return InteractionDirection.eIncoming;
				}
				else if (IsEqual(strValue, "O"))
				{
					return InteractionDirection.eOutgoing;
				}
			}
			return InteractionDirection.eUnknown;
		}

		/// <summary>
		/// Matches the user in the recorder or supervisor-recorder list, or a "user:paused" entry
		/// in either list.
		/// </summary>
		public bool IsRecordedBy(IceLibInteractions.Interaction interaction, string user)
		{
			if (PipeDelimtedAttributeContains(interaction, "Eic_Recorders", user)) return true;
			if (PipeDelimtedAttributeContains(interaction, "Eic_RecordersSupv", user)) return true;
			return IsPausedBy(interaction, user);
		}

		public bool IsPausedBy(IceLibInteractions.Interaction interaction, string user)
		{
			string pausedRecorder = user + ":paused";
			if (PipeDelimtedAttributeContains(interaction, "Eic_Recorders", pausedRecorder)) return true;
			if (PipeDelimtedAttributeContains(interaction, "Eic_RecordersSupv", pausedRecorder)) return true;
			return false;
		}

		/// <summary>
		/// Matches the user in either monitor list, or a "user:Coach" entry, which IsCoachedBy
		/// checks.
		/// </summary>
		public bool IsMonitoredBy(IceLibInteractions.Interaction interaction, string user)
		{
			if (PipeDelimtedAttributeContains(interaction, "Eic_Monitors", user)) return true;
			if (PipeDelimtedAttributeContains(interaction, "Eic_MonitorsSupv", user)) return true;
			return IsCoachedBy(interaction, user);
		}

		public bool IsCoachedBy(IceLibInteractions.Interaction interaction, string user)
		{
			string coachedMonitor = user + ":Coach";
			if (PipeDelimtedAttributeContains(interaction, "Eic_Monitors", coachedMonitor)) return true;
			if (PipeDelimtedAttributeContains(interaction, "Eic_MonitorsSupv", coachedMonitor)) return true;
			return false;
		}

		/// <summary>
		/// Falls back to Eic_RemoteId when the remote name is blank or whitespace, and trims the
		/// result.
		/// </summary>
		public string GetIdentifier(IceLibInteractions.Interaction interaction)
		{
			string remoteName = "";
			_iinteraction.QueryWatchedAttribute(interaction, "Eic_RemoteName", out remoteName);
			if( remoteName.Trim().Length == 0)
			{
				_iinteraction.QueryWatchedAttribute(interaction, "Eic_RemoteId", out remoteName);
			}

			return remoteName.Trim();
		}

		/// <summary>
		/// Determines if the given interactions can be conferenced.
		/// </summary>
		/// <param name="interactions"></param>
		/// <returns></returns>
		public bool CanConference(params IceLibInteractions.Interaction[] interactions)
		{
			// The first interaction's object type picks the call or chat rules, and each
			// interaction must then share that type. An empty list or any other type gives false.
			// A single interaction can pass.
			if (interactions.Length >= 1)
			{
				string objectType;
				if(!_iinteraction.QueryWatchedAttribute(
					interactions[0],
					"Eic_ObjectType",
					out objectType
					))
				{
					return false;
				}
				else
				{
					if (IsEqual(objectType, "Call"))
					{
						return CanConferenceCalls(interactions);
					}
					else if (IsEqual(objectType, "Chat"))
					{
						return CanConferenceChats(interactions);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Every interaction must be a call, must not already be in a conference (empty
		/// Eic_ConferenceId), must be neither disconnected nor alerting, and must appear only once.
		/// Any attribute that cannot be read gives false.
		/// </summary>
		private bool CanConferenceCalls(params IceLibInteractions.Interaction[] interactions)
		{
			foreach (var interaction in interactions)
			{
				string objectType;
				if(!_iinteraction.QueryWatchedAttribute(
					interaction,
					"Eic_ObjectType",
					out objectType
					))
				{
					return false;
				}
				if (!IsEqual(objectType, "Call"))
				{
					return false;
				}
				
				string strConfId;
				if (!_iinteraction.QueryWatchedAttribute(
					interaction,
					"Eic_ConferenceId",
					out strConfId
					))
				{
					return false;
				}
				if (strConfId.Length > 0)
				{
					return false;
				}
				if (IsDisconnected(interaction))
				{
					return false;
				}
				if (IsAlerting(interaction))
				{
					return false;
				}
				if (!Unique(interaction, interactions))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same rules as for calls, but "already conferenced" is judged from the parent conference
		/// id. A null value there is accepted like an empty one.
		/// </summary>
		private bool CanConferenceChats(params IceLibInteractions.Interaction[] interactions)
		{
			foreach (var interaction in interactions)
			{
				string strValue;
				if (!_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out strValue))
				{
					return false;
				}
				if (!IsEqual(strValue, "Chat"))
				{
					return false;
				}
				if (IsDisconnected(interaction))
				{
					return false;
				}
				if (IsAlerting(interaction))
				{
					return false;
				}
				if (!Unique(interaction,interactions))
				{
					return false;
				}
				if (!_iinteraction.QueryWatchedAttribute(interaction, IceLib.Interactions.ChatInteractionAttributeName.ParentConferenceId, out strValue))
				{
					return false;
				}
				if (strValue != null && strValue.Length > 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Determines if an interaction is unique in a list of Interactions.
		/// </summary>
		/// <param name="intcUnique"></param>
		/// <param name="interactions"></param>
		/// <returns></returns>
		private bool Unique(IceLibInteractions.Interaction intcUnique, params IceLibInteractions.Interaction[] interactions)
		{
			// Relies on Equals, so two references that compare equal count as duplicates. An
			// interaction that is absent from the list also returns true.
			bool match = false;
			foreach (IceLibInteractions.Interaction intc in interactions)
			{
				if (intc.Equals(intcUnique))
				{
					if (match)
					{
						return false;
					}
					match = true;
				}
			}
			return true;
		}

		/// <summary>
		/// Determines if an interaction can be add to a conference interaction.
		/// </summary>
		/// <param name="conferenceInteraction">The conference interaction to add two.</param>
		/// <param name="interactions">The interactions to conference.</param>
		/// <returns>True if the interactions can be added to the conference; otherwise, false.</returns>
		public bool CanAddToConference(IceLibInteractions.Interaction conferenceInteraction, params IceLibInteractions.Interaction[] interactions)
		{
			// Only call conferences are handled. Any other object type, including chat, gives
			// false.
			string objectType;
			if (!_iinteraction.QueryWatchedAttribute(conferenceInteraction, "Eic_ObjectType", out objectType))
			{
				return false;
			}
			if (IsEqual(objectType, "Call"))
			{
				return CanAddToCallConference(conferenceInteraction, interactions);
			}
			return false;
		}

		/// <summary>
		/// The conference interaction must have a non-empty conference id, must be a call, and must
		/// not be disconnected. Each interaction to add must be a call that is not in a conference
		/// and is neither disconnected nor alerting. No uniqueness check is made, and an empty list
		/// returns true once the conference checks pass.
		/// </summary>
		private bool CanAddToCallConference(IceLibInteractions.Interaction conferenceInteraction, params IceLibInteractions.Interaction[] interactions)
		{
			string confId;
			if (!_iinteraction.QueryWatchedAttribute(conferenceInteraction, "Eic_ConferenceId", out confId))
			{
				return false;
			}
			if (confId.Length <= 0)
			{
				return false;
			}
			string objectType;
			if (!_iinteraction.QueryWatchedAttribute(conferenceInteraction, "Eic_ObjectType", out objectType))
			{
				return false;
			}
			if (!IsEqual(objectType, "Call"))
			{
				return false;
			}
			if (IsDisconnected(conferenceInteraction))
			{
				return false;
			}
			foreach (IceLibInteractions.Interaction interaction in interactions)
			{
				if (!_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out objectType))
				{
					return false;
				}
				if (!IsEqual(objectType, "Call"))
				{
					return false;
				}
				string interConfId;
				if (!_iinteraction.QueryWatchedAttribute(interaction, "Eic_ConferenceId", out interConfId))
				{
					return false;
				}
				if (interConfId.Length > 0)
				{
					return false;
				}
				if (IsDisconnected(interaction))
				{
					return false;
				}
				if (IsAlerting(interaction))
				{
					return false;
				}
			}
			return true;		
		}

		/// <summary>
		/// Popping requires ALERTING_POP_CLIENT to equal VALUE_TRUE. For work items, a readable
		/// ALERTING_POP_CLIENT_FOR_WORKITEMS other than VALUE_TRUE suppresses the pop. If that
		/// second setting cannot be read, work items still pop.
		/// </summary>
		public bool ShouldPop(IceLibInteractions.Interaction interaction)
		{
			if ( null == _userSettings)
			{
				return false;
			}
			bool bShouldPop = false;
			string strValue;
			if (_userSettings.UserSettingsGetValue(UserSettings.ALERTING_POP_CLIENT, out strValue) &&
				strValue == UserSettings.VALUE_TRUE)
			{
				bShouldPop = true;
				string intType = "";
				_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out intType);
				if (IsEqual(intType, "Work Item") &&
					_userSettings.UserSettingsGetValue(UserSettings.ALERTING_POP_CLIENT_FOR_WORKITEMS, out strValue) &&
					strValue != UserSettings.VALUE_TRUE)
				{
					bShouldPop = false;
				}
			}
			return bShouldPop;
		}

		/// <summary>
		/// These type checks ignore the query result and rely on IsEqual. A null value never equals
		/// a literal, so it gives false.
		/// </summary>
		public bool IsEmail(IceLibInteractions.Interaction interaction)
		{
			string strValue = "";
			_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out strValue);
			return (IsEqual(strValue, "Email"));			
		}

		public bool IsChat(IceLibInteractions.Interaction interaction)
		{
			string strValue = "";
			_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out strValue);
			return (IsEqual(strValue, "Chat"));			
		}

		public bool IsCall(IceLibInteractions.Interaction interaction)
		{
			string strValue = "";
			_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out strValue);
			return (IsEqual(strValue, "Call"));			
		}

		public bool IsRecorder(IceLibInteractions.Interaction interaction)
		{
			string strValue = "";
			_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out strValue);
			return (IsEqual(strValue, "Recorder Object"));			
		}

		/// <summary>
		/// True for a monitor object, or for a call whose Eic_MonitorType is "C" or "M".
		/// </summary>
		public bool IsMonitor(IceLibInteractions.Interaction interaction)
		{
			string strValue = "";
			_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out strValue);
			if (IsEqual(strValue, "Monitor Object"))
			{
				return true;
			}
			else if (IsEqual(strValue, "Call"))
			{
				// Check for customer monitoring.. and what not
				string type = "";
				_iinteraction.QueryWatchedAttribute(interaction, "Eic_MonitorType", out type);
				if (IsEqual(type, "C"))
				{
					return true;
				}
				else if (IsEqual(type, "M"))
				{
					return true;
				}
			}
			return false;
		}

		public bool IsWorkItem(IceLibInteractions.Interaction interaction)
		{
			string strValue = "";
			_iinteraction.QueryWatchedAttribute(interaction, "Eic_ObjectType", out strValue);
			TraceTopics.ClientHelpers.verbose("Returning '{}'", IsEqual(strValue, "Work Item").ToString());
			return (IsEqual(strValue, "Work Item"));
		}

		public WrapupSegment[] GetWorkgroupUserWrapupSegments(IceLibInteractions.Interaction interaction)
		{
			return GetWrapupSegments(interaction, "Eic_WrapupWorkgroupUserSegments");
		}

		public WrapupSegment[] GetConnectionWrapupSegments(IceLibInteractions.Interaction interaction)
		{
			return GetWrapupSegments(interaction, "Eic_WrapupConnectionSegments");
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Each item is compared whole and case-insensitively. With "alice|bob:paused", the target
		/// "bob" does not match but "bob:paused" does.
		/// </summary>
		private bool PipeDelimtedAttributeContains(IceLibInteractions.Interaction interaction, string attribute, string target)
		{
			string strValue;
			if (_iinteraction.QueryWatchedAttribute(interaction, attribute, out strValue))
			{
				foreach (string item in strValue.Split('|'))
				{
					if (0 == string.Compare(item, target, true))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns null when the attribute is empty or unreadable. There is one slot per
		/// pipe-separated part, and a part whose WrapupSegment constructor throws stays null.
		/// Callers must therefore skip null entries, while indexes stay aligned with the parts.
		/// </summary>
		private WrapupSegment[] GetWrapupSegments(IceLibInteractions.Interaction interaction, string attributeName)
		{
			string strValue = "";
			_iinteraction.QueryWatchedAttribute(interaction, attributeName, out strValue);
			if (null == strValue || strValue.Length==0)
			{
				return null;
			}
			string[] segmentParts = strValue.Split('|');
			if (null == segmentParts || segmentParts.Length==0)
			{
				return null;
			}
			WrapupSegment[] segments = new WrapupSegment[segmentParts.Length];
			for (int i=0;i<segmentParts.Length;i++)
			{
				try
				{
					segments[i] = new WrapupSegment(segmentParts[i]);
				}
				catch
				{
				}
			}
			return segments;
		}

		/// <summary>
		/// Uses a culture-sensitive comparison that ignores case. Null sorts before any string, so
		/// it never equals a non-null value.
		/// </summary>
		private static bool IsEqual(string str, string str2)
		{
			return (0 == string.Compare(str, str2, true));
		}

		#endregion
		#region Private Fields

		private readonly IceLibInteractions.IInteractions _iinteraction;
		private readonly IUserSettings _userSettings;

		#endregion
	}
}
