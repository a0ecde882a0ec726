/*
 * Watches the current user's interaction queue and runs the screen pop named in an interaction's
 * Eic_ScreenPopName attribute whenever that interaction is added or changes. Start replaces any
 * earlier subscription and Stop disposes it. EvaluateInteraction skips an interaction when it has
 * no pop name or is disconnected, and skips a pop that fails license validation. Otherwise it
 * hands the pop a case-insensitive dictionary made from the parsed Eic_ScreenPopData plus any
 * extra attributes the pop asks for. An exception thrown by the pop itself is traced and not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.InteractionClient.AddIn; using InteractionEventArgs = PELMEDEX.InteractionClient.AddIn.InteractionEventArgs;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Interactions
{
    /// <summary>
    /// This class monitors interactions and screen pops with the intent of determining
    /// when an interaction requests a screen pop then executing that where appropriate.
    /// </summary>
    public class ScreenPopMonitor : IScreenPopMonitor
    {
        private readonly IQueueService _QueueService;
        private readonly IScreenPopService _ScreenPopService;
        private readonly IScreenPopDataParser _Parser;
        private readonly ILicenseValidator _LicenseValidator;
        /// <summary>
        /// Null until Start obtains a queue, and set back to null by CleanupQueue.
        /// </summary>
        private PELMEDEX.InteractionClient.AddIn.IQueue _Queue; // The queue for the current user monitored by this instance...

        public ScreenPopMonitor(IQueueService queueService, IScreenPopService screenPopService, IScreenPopDataParser parser, ILicenseValidator licenseValidator)
        {
            Guard.ArgumentNotNull(queueService, "queueService");
            Guard.ArgumentNotNull(screenPopService, "screenPopService");
            Guard.ArgumentNotNull(parser, "parser");
            Guard.ArgumentNotNull(licenseValidator, "licenseValidator");

            _QueueService = queueService;
            _ScreenPopService = screenPopService;
            _Parser = parser;
            _LicenseValidator = licenseValidator;
        }

        public void Start()
        {
            using (TraceTopics.Interactions.scope())
            {
                // Cleaning up first means a second Start call detaches and disposes the previous
                // queue instead of leaving its handlers attached.
                CleanupQueue();

                // We need the Eic_ScreenPopName to determine if we're supposed to screen pop.
                // We need the Eic_State to make sure the call is still connected.
                _Queue = _QueueService.GetMyInteractions(new string[] { "Eic_ScreenPopName" }, new string[] { "Eic_State" });
                // When the service returns null, no handlers are attached and the monitor stays
                // idle until Start is called again.
                if (_Queue == null)
                {
                    TraceTopics.Interactions.warning("No queue retrieved from call to GetMyInteractions, unexpected");
                    return;
                }

                // Nothing records that a pop already ran, so every change event that still carries
                // a pop name runs it again.
                _Queue.InteractionAdded += EvaluateInteraction;
                _Queue.InteractionChanged += EvaluateInteraction;
            }
        }

        public void Stop()
        {
            using (TraceTopics.Interactions.scope())
                CleanupQueue();
        }

        private void CleanupQueue()
        {
            if (_Queue == null)
                return;

            // Handlers are detached before Dispose so that the disposed queue no longer holds a
            // reference to this monitor.
            _Queue.InteractionAdded -= EvaluateInteraction;
            _Queue.InteractionChanged -= EvaluateInteraction;

            _Queue.Dispose();
            _Queue = null;
        }

        private void EvaluateInteraction(object sender, InteractionEventArgs e)
        {
            IInteraction interaction = e.Interaction;
            string screenPopName = interaction.GetAttribute("Eic_ScreenPopName");

            //this should never happen because we optimize based on ScreenPopName. If we receive the event and no ScreenPopName, there's nothing to do here.
            if (string.IsNullOrEmpty(screenPopName))
                return;

            string state = interaction.GetAttribute("Eic_State");

            // A missing state does not block the pop; only the two disconnect values stop it.
            if (!string.IsNullOrEmpty(state))
            {
                if (state.Equals(InteractionAttributeValues.State.ExternalDisconnect) ||
                    state.Equals(InteractionAttributeValues.State.InternalDisconnect))
                {
                    TraceTopics.Interactions.verbose("Interaction {} is disconnected, not executing screen pop.", interaction.InteractionId);
                    return;
                }
            }

            // When the indexer yields null for this name, the event is ignored.
            IScreenPop screenPop = _ScreenPopService[screenPopName];
            if (screenPop != null)
            {
                if (!_LicenseValidator.Validate(screenPop))
                {
                    TraceTopics.Interactions.status("Screen pop license check for {} failed, not popping", screenPopName);
                    return;
                }

                // The data is parsed and collected outside the try, so an exception raised here is
                // not caught by the handler below.
                IDictionary<string, string> attributeDictionary = BuildAttributeDictionary(interaction, screenPop, GetScreenPopData(interaction));

                try
                {
                    TraceTopics.Interactions.status("Popping {} with {} attributes", screenPopName, attributeDictionary.Count);
                    screenPop.Pop(attributeDictionary);
                }
                catch (Exception error)
                {
                    TraceTopics.Interactions.exception(error, "Error received initiating a screen pop for {}. Continuing.", screenPop.Name);
                }
            }
        }

        private IDictionary<string, string> GetScreenPopData(IInteraction interaction)
        {
            string screenPopData = interaction.GetAttribute("Eic_ScreenPopData");
            return _Parser.Parse(screenPopData);
        }

        private static IDictionary<string, string> BuildAttributeDictionary(IInteraction interaction,
            IScreenPop pop, IDictionary<string, string> screenPopData)
        {
            // This copy throws if the parser returns null or returns keys that differ only in
            // case. For example, if the parsed data has "AccountId" and the pop asks for
            // "accountid", the check below sees the key as present and the parsed value is kept.
            Dictionary<string, string> attributes = new Dictionary<string, string>(screenPopData, StringComparer.OrdinalIgnoreCase);

            IEnumerable<string> attributeNames = pop.AdditionalAttributes;
            if (attributeNames != null)
            {
                foreach (string attributeName in attributeNames)
                {
                    if (attributes.ContainsKey(attributeName))
                        continue;

                    string value = interaction.GetAttribute(attributeName);
                    // Attributes with an empty value are left out of the dictionary rather than
                    // passed on as empty strings.
                    if (string.IsNullOrEmpty(value))
                        continue;

                    attributes.Add(attributeName, value);
                }
            }

            return attributes;
        }
    }
}
