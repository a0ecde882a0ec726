using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Globalization;

using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>A quick call rule executes very simple rule functions easily, and is meant for rules that can be created on-the-fly without human assistance.
    /// Users' rules are confirmed to be backed up to the server before a toast is displayed.</summary>
    public class QuickCallRule
    {
	    #region Private Fields

        /// <summary>Time, in seconds, to display toasts confirming rule actions and errors</summary>
	    protected const int ToastDelay = 10;

        /// <summary>The Instance Definition internal name for the inbound call event</summary>
        protected const string InboundCallEventName = "inbound call";

        /// <summary>The Condition Definition internal name for the "Match Number" condition</summary>
        protected const string MatchNumberConditionName = "matchNumber";

	    #endregion

        #region Static Methods and Properties

        ///<summary>The name of the feature, taken from the localization resources</summary>
        public static string FeatureName { get { return s_FeatureName; } }

        /// <summary>Localized string for the undo rule toast action</summary>
        internal static string UndoRuleMessage { get { return s_DeleteRuleMessage; } }

        /// <summary>
        /// Localized label for the toast action that opens the personal rules list; empty until the
        /// first QuickCallRule instance is constructed.
        /// </summary>
        internal static string DisplayPersonalRulesMessage { get { return s_DisplayPersonalRulesMessage; } }

        /// <summary>
        /// Localized confirmation text formatted with the rule label before a rule is deleted;
        /// empty until the first instance is constructed.
        /// </summary>
        internal static string ConfirmDeleteRuleMessage { get { return s_ConfirmDeleteRuleMessage; } }

	    /// <summary>
        /// Returns if the QuickCallRules are available for the given interaction.
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public static bool AreAvailable(Interaction interaction)
        {
            // All four checks must pass: a live interaction list, a non-null interaction, the
            // interaction being a call, and personal rules being usable.
            return (ConnManager.Interactions != null
                && interaction != null
                && new IntcHelpers(ConnManager.Interactions).IsCall(interaction)
                && PersonalRules.AreAvailableForUse
                );
        }

	    #endregion
        #region Public and Protected Members

        /// <summary>Create a new quick call rule with a name</summary>
        /// <param name="name">Name to give to the rule</param>
        /// <param name="instanceRuleName">Name given to the rules created by this quick call rule</param>
        public QuickCallRule(string name, string instanceRuleName)
        {
            using (TraceTopics.PersonalRules.scope())
            {
                Name = name;
                InstanceRuleName = instanceRuleName ?? string.Empty;

                if (InstanceRuleName.Length == 0)
                {
                    TraceTopics.PersonalRules.warning("Instance Rule name is empty!");
                }

                // Localized strings are loaded once per process, when the first instance is
                // constructed. Static helpers that read them before then get empty strings or
                // null.
                if (s_ErrorToastMessage == null)
                {
                    // The null check runs outside the lock, so two threads constructing at the
                    // same moment may both load the strings. The second load only writes the same
                    // values again.
                    lock (s_LocalizationSyncRoot)
                    {
                        s_ErrorToastMessage = Localization.LoadString("QUICK_CALL_RULES_PROCESSING_ERROR");
                        s_RuleAlreadyExistsMessage = Localization.LoadString("QUICK_CALL_RULES_RULE_ALREADY_EXISTS");
                        s_RuleUpdatedMessage = Localization.LoadString("QUICK_CALL_RULES_RULE_UPDATED");
                        s_RuleCreatedMessage = Localization.LoadString("QUICK_CALL_RULES_RULE_CREATED");
                        s_DeleteRuleMessage = Localization.LoadString("QUICK_CALL_RULES_DELETE_RULE");
                        s_DisplayPersonalRulesMessage = Localization.LoadString("QUICK_CALL_RULES_DISPLAY_PERSONAL_RULES");
                        s_ConfirmDeleteRuleMessage = Localization.LoadString("CONFIRM_RULE_DELETE");
                    }
                }
            }
        }

        /// <summary>Create a new quick call rule with a name</summary>
        /// <param name="name">Name to give to the rule</param>
        public QuickCallRule(string name) : this(name, string.Empty)
        {
        }

        /// <summary>The public name of the quick call rule</summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Name given to the rules created by this quick call rule
        /// </summary>
        public string InstanceRuleName { get; protected set; }

        /// <summary>
        /// Query if the given interaction is currently in the Multiline_Alerting for this client
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        protected bool IsAlerting(Interaction interaction)
        {
            // Without an interaction list nothing can be alerting, so this returns false instead
            // of throwing.
            if (interaction == null || ConnManager.Interactions == null)
                return false;

            return new IntcHelpers(ConnManager.Interactions).IsAlerting(interaction);
        }

        /// <summary>
        /// Get the normalized number from queries to the PhoneNumberManager.
        /// </summary>
        protected string GetNormalizedNumber(string remoteAddress)
        {
            using (TraceTopics.PersonalRules.scope())
            {
                PhoneNumberInfo[] numberinfos;

                // Only the first returned entry is used. A failed query and an empty result both
                // yield null, which callers treat as "no number".
                if (!ConnManager.Connection.QueryNumberDetails(new string[] { remoteAddress }, out numberinfos))
                {
                    TraceTopics.PersonalRules.error("Could not QueryNumberDetails");
                    return null;
                }
                else if (numberinfos.Length > 0)
                {
                    return numberinfos[0].NormalizedNumber;
                }

                return null;
            }
        }

        /// <summary>
        /// Helper method to send a toast for a quick rule with standard toast
        /// actions
        /// </summary>
        /// <param name="rule">Rule to send a toast for</param>
        /// <param name="message">Message to display in the toast</param>
        /// 
        protected void SendToast(Rule rule, string message, int timeoutSeconds)
        {
            // Every information toast carries both undo and show-rules actions, so the user can
            // revert a rule they did not intend.
            Alerting.Toaster.PopInformationMemoToast
                (
                    message, 
                    timeoutSeconds,
                    new DeleteCreatedRuleToastAction(rule),
                    new ShowPersonalRulesToastAction()
                );
        }

        protected void SendToast(Rule rule, string message)
        {
            SendToast(rule, message, QuickCallRule.ToastDelay);
        }

         /// <summary>
         /// Uses the same actions as SendToast, but the exclamation style marks that nothing new
         /// was created.
         /// </summary>
         protected void SendExclamationToast(Rule rule, string message)
        {
            Alerting.Toaster.PopExclamationMemoToast
                (
                    message,
                    QuickCallRule.ToastDelay,
                    new DeleteCreatedRuleToastAction(rule),
                    new ShowPersonalRulesToastAction()
                );
        }

        protected void SendErrorToast(string ruleName)
        {
            // A timeout of -1 is passed to the toaster. No undo action is offered because no rule
            // was saved.
            Alerting.Toaster.PopErrorMemoToast(string.Format(s_ErrorToastMessage, ruleName), -1, new ShowPersonalRulesToastAction());
        }

        protected void SendErrorToast(Rule rule)
        {
            SendErrorToast(rule.Label);
        }

        protected string GetRuleAlreadyExistsToastMessage(Rule rule)
        {
            return string.Format(s_RuleAlreadyExistsMessage, rule.Label);
        }

        protected string GetRuleUpdatedToastMessage(Rule rule)
        {
            return string.Format(s_RuleUpdatedMessage, rule.Label);
        }

        protected string GetRuleCreatedToastMessage(Rule rule)
        {
            return string.Format(s_RuleCreatedMessage, rule.Label);
        }

        /// <summary>
        /// Create a quick rule using the localized inbound events catalog, which can be customized by the user.
        /// If an error occurs, a toast message is posted to the screen and rule is not returned.
        /// </summary>
        /// <param name="ruleName">Initial rule name.  Will be formatted with remote id number and cached.  If an exception occurs during processing, this name is the error toast prefix.</param>
        /// <param name="remoteId">Remote Id of the call to filter rule</param>
        /// <param name="remoteAddress">Remote address of the call to filter</param>
        /// <param name="rule">Returned rule object</param>
        /// <param name="catalog">Returned localized catalog</param>
        /// <param name="actionDefNames">An ordered array of internal action names to execute for the rule, or null or zero length if no actions should be added</param>
        /// <returns>True if no errors occurred, false otherwise</returns>
        protected bool CreateQuickRule(string ruleName, string remoteId, string remoteAddress, Interaction interaction, out Rule rule, out Catalog catalog, params string[] actionDefNames)
        {
            // On any false return, rule may be non-null but incomplete. A missing ActionDef
            // returns false without showing a toast, so the caller is responsible for reporting
            // it.
            using (TraceTopics.PersonalRules.scope("Creating a quick rule named {}", ruleName))
            {
                rule = null;
                catalog = null;

                string remoteIdString = remoteId;
                string normalizedPhoneNumber = GetNormalizedNumber(remoteAddress);

                // Rules match on the normalized number, so nothing useful can be built without
                // one.
                if (string.IsNullOrEmpty(normalizedPhoneNumber))
                {
                    TraceTopics.PersonalRules.error("Could not get phone number strings. Aborting");
                    SendErrorToast(string.Format(ruleName, remoteIdString));
                    return false;
                }

                // The rule name is a format string whose {0} becomes the remote id. For example,
                // "Voicemail {0}" with "555-1234" gives "Voicemail 555-1234". An empty name would
                // make the Rule constructor throw.
                string finalRuleName = string.Format(ruleName, remoteIdString);

                // Create the new rule and add conditions
                TraceTopics.PersonalRules.status("Starting to construct new rule");

                catalog = Catalog.CreateDefaultCatalog();

                Event inboundCallEvent = catalog.GetEvent(InboundCallEventName);
                if (inboundCallEvent == null)
                {
                    TraceTopics.PersonalRules.error("Can't find \"inbound call\" event");
                    SendErrorToast(finalRuleName);
                    return false;
                }

                ConditionDef matchNumberConditionDef = catalog.GetConditionDef(MatchNumberConditionName);
                if (matchNumberConditionDef == null)
                {
                    TraceTopics.PersonalRules.error("Can't find \"matchNumber\" ConditionDef");
                    SendErrorToast(finalRuleName);
                    return false;
                }

                // The rule is created active, with exactly one matchNumber condition.
                // FindSimilarRulesIndexes depends on this single-condition shape.
                rule = new Rule(finalRuleName, inboundCallEvent, true, new Condition[] { new Condition(matchNumberConditionDef) }, new Action[0]);

                // The matched value is the normalized number. The remote id is attached as a
                // display string for the condition.
                Parameter numberParameter = new Parameter(matchNumberConditionDef.ParameterDefs[0], new ParameterValue(normalizedPhoneNumber, new ExtendedProperty("ToString", remoteIdString)));
                rule.Conditions[0].Parameters = new Parameter[] { numberParameter };

                // add actions, if specified
                if (actionDefNames != null)
                {
                    // An empty array leaves Actions as null. This is how the custom rule reaches
                    // the builder without actions.
                    List<Action> actionsToDo = new List<Action>();

                    foreach (string currActionInternalName in actionDefNames)
                    {
                        ActionDef routeToVoicemailAction = catalog.GetActionDef(currActionInternalName);

                        if (routeToVoicemailAction == null)
                        {
                            TraceTopics.PersonalRules.error("Couldn't find the requested ActionDef \"{}\"", currActionInternalName);
                            return false;
                        }

                        actionsToDo.Add(new Action(routeToVoicemailAction));
                    }

                    rule.Actions = actionsToDo.ToArray();
                }

                return true;
            }
        }

        /// <summary>
        /// Find a PersonalRule that is similar to the rule for a Quick Call Rule, if any.
        /// Looks just at the rule conditions and actions, but not the rule title.
        /// </summary>
        /// <param name="personalRules">Personal rules to match</param>
        /// <param name="rule">Example rule to use for matching</param>
        /// <returns>Indexes in the PersonalRules array, empty if none found</returns>
        protected int[] FindSimilarRulesIndexes(PersonalRules personalRules, Rule rule)
        {
            // Conditions and parameters are compared only at index 0, matching the shape
            // CreateQuickRule produces. A rule with no actions throws inside HasActions, so
            // callers must pass one that has actions.
            return personalRules.FindAllIndexes(
                delegate(Rule r)
                {
                    if (r == null || r.EventName == null)
                        return false;

                    if (!r.EventName.Equals(InboundCallEventName, StringComparison.Ordinal))
                        return false;

                    if (r.Conditions == null || r.Conditions.Length != rule.Conditions.Length)
                        return false;

                    Condition localCondition = r.Conditions[0];
                    Condition generatedCondition = rule.Conditions[0];
                    if (!localCondition.Def.Name.Equals(generatedCondition.Def.Name, StringComparison.Ordinal))
                        return false;

                    if (localCondition.Negative != generatedCondition.Negative)
                        return false;

                    if (localCondition.Parameters == null || localCondition.Parameters.Length != generatedCondition.Parameters.Length)
                        return false;

                    Parameter localParam = localCondition.Parameters[0];
                    Parameter generatedParam = generatedCondition.Parameters[0];

                    if (localParam.ParameterValues == null || localParam.ParameterValues.Length != generatedParam.ParameterValues.Length)
                        return false;

                    // Numbers are compared ignoring case, while event and condition names are
                    // compared ordinally.
                    if (!localParam.ParameterValues[0].Value.Equals(generatedParam.ParameterValues[0].Value, StringComparison.OrdinalIgnoreCase))
                        return false;

                    // Check actions here to see if any are already in place
                    if (r.Actions == null || r.Actions.Length == 0)
                        return false;

                    if (!r.HasActions(rule.Actions))
                        return false;

                    return true;
                }
            );
        }


        /// <summary>
        /// Enable an exist rule or create a new one if none exist.
        /// Assumes rule "upload to server" method is not currently running.
        /// 
        /// Current behaviors:
        /// - If exactly one rule matches, enable it and move it to the top unless it already fires
        /// - Otherwise, create a new rule added at the top
        /// </summary>
        /// <param name="personalRules">Entire user personal rule set</param>
        /// <param name="rule">New rule to compare with previous rules</param>
        /// <returns>String to print for the user</returns>
        protected string EnableExistingOrCreateNewRule(PersonalRules personalRules, Rule rule)
        {
            // Rule order matters: a stopProcessing action at or above a rule's index keeps that
            // rule from firing.
            using (TraceTopics.PersonalRules.scope("Enabling an old rule or creating a new one"))
            {
                int[] similarRules = FindSimilarRulesIndexes(personalRules, rule);

                if (similarRules.Length == 1)
                {
                    Rule localRule = personalRules.Rules[similarRules[0]];

                    TraceTopics.PersonalRules.status("Found a similar rule: {}", localRule.Label);

                    if (localRule.Active)
                    {
                        TraceTopics.PersonalRules.status("Similar rule is already active");

                        // A stop rule at the same index counts as blocking. Only a stop rule
                        // strictly below the match, or none at all, lets the existing rule stand.
                        int stopRuleIndex = personalRules.FindIndex((Rule r) => { return r.HasStopProcessingAction; });

                        if (stopRuleIndex < 0 || stopRuleIndex > similarRules[0])
                        {
                            TraceTopics.PersonalRules.status("The rule already exists and should fire already");
                            return GetRuleAlreadyExistsToastMessage(rule);
                        }
                    }

                    TraceTopics.PersonalRules.status("Need to bump the rule so that it gets processed");

                    // Removing the rule and re-inserting it at index 0 moves it to the top and
                    // activates it. This changes only the downloaded copy until it is uploaded.
                    personalRules.Remove(localRule);
                    localRule.Active = true;
                    personalRules.Insert(0, localRule);

                    return GetRuleUpdatedToastMessage(localRule);
                }
                else if (similarRules.Length > 1)
                {
                    // With several matches none is touched; a new rule is added on top instead.
                    TraceTopics.PersonalRules.warning("Too many existing rules matched, creating a new one to hopefully resolve ambiguity");

                    // uh oh, Houston we have a problem (or maybe user created similar rules legitimately)
                }

                TraceTopics.PersonalRules.status("Adding fresh new rule to the top of the rules");

                // create a new rule
                personalRules.Insert(0, rule);

                return GetRuleCreatedToastMessage(rule);
            }
        }

        /// <summary>
        /// Save the rules to the server and show an appropriate toast to the user
        /// </summary>
        /// <param name="personalRules"></param>
        /// <param name="rule"></param>
        /// <param name="message"></param>
        protected void SendRuleToServerAndToast(PersonalRules personalRules, Rule rule, string message)
        {
            using (TraceTopics.PersonalRules.scope("sending rule to server"))
            {
                // If the upload fails, only an error toast is shown; the local list changes are
                // discarded.
                if (!personalRules.UploadToServer())
                {
                    TraceTopics.PersonalRules.error("couldn't upload rules");
                    SendErrorToast(rule);
                    return;
                }

                TraceTopics.PersonalRules.status("was able to upload rules");

                // Notify the user that the rule will be fired
                if (!message.Equals(GetRuleAlreadyExistsToastMessage(rule)))
                {
                    SendToast(rule, message);
                }
                else
                {
                    SendExclamationToast(rule, message);
                }
            }
        }

        /// <summary>
        /// Execute the quick call rule for a call on a thread pool thread.
        /// The remote id and address are read from the call attributes.
        /// </summary>
        /// <param name="interaction">The call to create the rule for</param>
        /// <returns>True once the work has been queued</returns>
        public bool Execute(Interaction interaction)
        {
            // The caller's UI culture is passed as the work-item state so toasts appear in the
            // user's language on the pool thread. Returns true even if the attribute lookup later
            // fails.
            ThreadPool.QueueUserWorkItem((object o) =>
            {
                string remoteAddress;
                string remoteId;

                // The call is skipped when either the remote address or the remote id is missing.
                if (!ConnManager.Interactions.QueryAttribute(interaction, "Eic_RemoteAddress", out remoteAddress) ||
                    !ConnManager.Interactions.QueryAttribute(interaction, "Eic_RemoteId", out remoteId))
                {
                    TraceTopics.PersonalRules.error("Could not get call attributes");
                    return;
                }

                // we want async execution via the ThreadPool, but we don't want the 
                // localized alerts framework to block toasts for a different language
                SetThreadUICulture(o);

                ExecuteAsync(interaction, remoteId, remoteAddress);
            }, Thread.CurrentThread.CurrentUICulture);

            return true;
        }

        /// <summary>
        /// Execute the quick call rule for a call on a thread pool thread.
        /// </summary>
        /// <param name="interaction">The call to create the rule for</param>
        /// <param name="remoteId">Remote id of the call</param>
        /// <param name="remoteAddress">Remote address of the call</param>
        /// <returns>True once the work has been queued</returns>
        public bool Execute(Interaction interaction, string remoteId, string remoteAddress)
        {
            // The same culture hand-off as the other overload, but the caller supplies the id and
            // address.
            ThreadPool.QueueUserWorkItem((object o) =>
            {
                // we want async execution via the ThreadPool, but we don't want the 
                // localized alerts framework to block toasts for a different language
                SetThreadUICulture(o);

                ExecuteAsync(interaction, remoteId, remoteAddress);
            }, Thread.CurrentThread.CurrentUICulture);

            return true;
        }

        /// <summary>
        /// Non-CultureInfo state leaves the pool thread's current UI culture unchanged.
        /// </summary>
        private void SetThreadUICulture(object state)
        {
            CultureInfo culture = state as CultureInfo;

            if (culture != null)
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            else
            {
                TraceTopics.PersonalRules.error("Unable to set UI culture due to invalid parameter.  Keeping the default value");
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Subclasses do the work here; the base class does nothing.
        /// </summary>
        protected virtual void ExecuteAsync(Interaction interaction, string remoteId, string remoteAddress)
        {
        }

	    #endregion
        #region Private Members

        /// <summary>
        /// Guards the one-time loading of the localized strings in the constructor.
        /// </summary>
        private static object s_LocalizationSyncRoot = new object();

        /// <summary>Toast message to display when possible rule to show is not found or an exception is thrown</summary>
        private static string s_ErrorToastMessage = null;

        /// <summary> Localized string for when the rule already exists</summary>
        private static string s_RuleAlreadyExistsMessage = null;

        /// <summary> Localized string for when the rule is created</summary>
        private static string s_RuleCreatedMessage = null;

        /// <summary> Localized string for when the rule is updated</summary>
        private static string s_RuleUpdatedMessage = null;

        /// <summary>Localized string for the undo rule toast message</summary>
        private static string s_DeleteRuleMessage = string.Empty;

        /// <summary> Localized string for the display personal rules dialog </summary>
        private static string s_DisplayPersonalRulesMessage = string.Empty;

        /// <summary>Localized confirmation string for the Delete Rule event</summary>
        private static string s_ConfirmDeleteRuleMessage = string.Empty;

        /// <summary>
        /// Loaded during static initialization, independent of the constructor's lazy load.
        /// </summary>
        private static readonly string s_FeatureName = Localization.LoadString("QUICK_CALL_RULES_FEATURE_NAME");
    	

	    #endregion
   }
}
