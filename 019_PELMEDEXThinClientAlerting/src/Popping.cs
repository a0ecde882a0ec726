using System;
using System.Linq;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientLib;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// Class that can monitor when an interaction has been alerted and popped.
    /// </summary>
    public class Popping : Disposable, IConnManagerCallback
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Popping()
        {
            using (TraceTopics.Alerting.scope("Popping ctor"))
            {
                MonitoredQueuesEvents.Instance.OnInteractionAlerting += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionAlerting);
                ConnManager.Subscribe(this);
            }
        }

        /// <summary>
        /// EventHandler for a monitored queue popping, if it is configured to be popped, we call the Pop method.
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="e">event args from the monitored queue event</param>
        private void OnInteractionAlerting(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
        {
            using (TraceTopics.Alerting.scope("Popping.OnInteractionAlerting intc:{}", e.Interaction))
            {
                var helpers = new ClientHelpers.IntcHelpers(ConnManager.Interactions);
                // Popping is skipped for email only while Outlook integration is configured, so
                // that integration handles the interaction. Every other type pops only when its
                // monitored queue says so.
                if ((!helpers.IsEmail(e.Interaction) || !ConnManager.IsConfiguredForOutlookIntegration) && e.MonitoredQueue.ShouldPopClient(e.Interaction))
                {
                    Pop(e.Interaction);
                }
                else
                {
                    TraceTopics.Alerting.note("NOT popping id:{}", e.Interaction);
                }
            }
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        /// <param name="disposing">true if disposing, false if just finalizing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                using (TraceTopics.Alerting.scope("Popping Dispose"))
                {
                    // Removing a new delegate instance still detaches the handler, because
                    // delegates compare equal by target and method.
                    MonitoredQueuesEvents.Instance.OnInteractionAlerting -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionAlerting);
                    ConnManager.Unsubscribe(this);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// IConnManagerCallback implementation, called on new connection, we listen for the AutoAnsweredIntercation
        /// </summary>
        public void NewConn()
        {
            // This subscribes again on every new connection. Popping never unsubscribes from
            // AutoAnsweredInteraction, so nothing detaches it.
            ConnManager.Interactions.AutoAnsweredInteraction += new AutoAnsweredInteractionDelegate(Interactions_AutoAnsweredInteraction);
        }

        /// <summary>
        /// IConnManagerCallback implementation
        /// </summary>
        public void ConnKilled()
        {
        }

        /// <summary>
        /// IConnManagerCallback implementation
        /// </summary>
        public void ConnDown()
        {
        }

        /// <summary>
        /// IConnManagerCallback implementation
        /// </summary>
        public void ConnUp()
        {
        }

        /// <summary>
        /// Our local EventHandler for the AutoAnsweredInteraction of the Interactions object.
        /// </summary>
        private void Interactions_AutoAnsweredInteraction(object sender, AutoAnswerEventArgs args)
        {
            using (TraceTopics.Alerting.scope("Popping.Interactions_AutoAnsweredInteraction intc:{}", args.Interaction))
            {
                // Make sure the connection is up.
                if (ConnManager.Up)
                {
                    // Query if the interaction is a email
                    string objectType;
                    // A failed query can leave objectType null. string.Equals then returns false
                    // and the interaction is treated as not an email.
                    ConnManager.Interactions.QueryAttribute(args.Interaction, "Eic_ObjectType", out objectType);
                    bool isEmail = string.Equals(objectType, "Email", StringComparison.InvariantCultureIgnoreCase);


                    // Create an interactions helper, which will be used to 
                    // retrieve information about the interaction.
                    var helpers = new ClientHelpers.IntcHelpers(ConnManager.Interactions, ConnManager.UserSettings);

                    // We only want to pop it if it's configured to and it's not an email handled by outlook integration
                    if ((!isEmail || !ConnManager.IsConfiguredForOutlookIntegration) && helpers.ShouldPop(args.Interaction))
                    {
                        TraceTopics.Alerting.verbose("Popping id:{}", args.Interaction);
                        this.Pop(args.Interaction);
                    }
                    else
                    {
                        TraceTopics.Alerting.note("NOT popping id:{}", args.Interaction);
                    }
                }
            }
        }

        /// <summary>
        /// Does the actual pop of the interaction
        /// </summary>
        /// <param name="interaction">interaction to pop</param>
        private void Pop(Interaction interaction)
        {
            bool popIntc = true;

            // Are we overidding the pop application to something else
            string attValue;
            // The pop goes ahead when the attribute is missing, empty or exactly
            // "InteractionClient", using a case-sensitive comparison. Any other value means
            // another application owns the pop.
            if (ConnManager.Interactions.QueryWatchedAttribute(interaction, "Eic_PopApplication", out attValue) && !string.IsNullOrEmpty(attValue) && String.Compare(attValue, "InteractionClient", false) != 0)
            {
                // Don't pop this, the pop has been overriden
                popIntc = false;
                TraceTopics.Alerting.note("Popping not popping id:{} because {} was set to {}", interaction, "Eic_PopApplication", attValue);
            }

            if (popIntc)
            {
                TraceTopics.Alerting.note("Popping id:{}", interaction);
                Desktop.PrimeForm.Form.Pop(interaction);
            }
        }
    }
}
