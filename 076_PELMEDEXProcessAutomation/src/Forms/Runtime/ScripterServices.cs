/*
 * Keeps exactly one ScripterServices per session and interaction id in a static SessionTracker,
 * which drops a session's instances when the session goes down. Each instance looks up its
 * interaction once and wires its PageServices. The static delegates give code without its own
 * session access to the client's current session and main form, once StaticInitialize has run.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.ProcessAutomation;

namespace PELMEDEX.ProcessAutomation.Forms.Runtime
{
    /// <summary>
    /// Script services of one work item (one per session and interaction): its page pops, its current page and the commands the
    /// page sends. The client tells StaticInitialize how to find its current session and main form.
    /// </summary>
    public class ScripterServices
    {
        public delegate Session GetSessionDelegate();
        public delegate Form GetPrimeFormDelegate();

        private static GetSessionDelegate s_GetSession;
        private static GetPrimeFormDelegate s_GetPrimeForm;
        /// <summary>
        /// true turns on auto-unregistration, so the instances of a session that goes down are
        /// forgotten.
        /// </summary>
        private static readonly SessionTracker<InteractionId, ScripterServices> s_Tracker = new SessionTracker<InteractionId, ScripterServices>(true);

        public static void StaticInitialize(GetSessionDelegate getSession, GetPrimeFormDelegate getPrimeForm)
        {
            s_GetSession = getSession;
            s_GetPrimeForm = getPrimeForm;
        }

        /// <summary>
        /// Both accessors return null until StaticInitialize has supplied a delegate.
        /// </summary>
        public static Session CurrentSession { get { return s_GetSession == null ? null : s_GetSession(); } }
        public static Form CurrentPrimeForm { get { return s_GetPrimeForm == null ? null : s_GetPrimeForm(); } }

        public static ScripterServices GetInstance(Session session, InteractionId interactionId)
        {
            Guard.ArgumentNotNull(session, "session");
            // Holding the tracker's own lock across lookup and register makes the pair atomic, so
            // two threads cannot create two instances for one key. The tracker's methods take the
            // same lock again, which Monitor allows.
            lock (s_Tracker.SyncLock)
            {
                ScripterServices s = s_Tracker.GetInstance(session, interactionId);
                if (s == null) s_Tracker.Register(session, interactionId, s = new ScripterServices(session, interactionId));
                return s;
            }
        }

        private ScripterServices(Session session, InteractionId interactionId)
        {
            Session = session;
            InteractionId = interactionId;
            // Looked up once, when the instance is created.
            Interaction = InteractionsManager.GetInstance(session).Get(interactionId.Id) as WorkItemInteraction;
            PageServices = new PageServices(this);
        }

        public Session Session { get; private set; }
        public InteractionId InteractionId { get; private set; }
        /// <summary>Null when the interaction is not a work item.</summary>
        public WorkItemInteraction Interaction { get; private set; }
        public PageServices PageServices { get; private set; }
    }

    public class PageServices
    {
        internal PageServices(ScripterServices services)
        {
            // Order matters: CurrentPage takes PagePops and Commands takes CurrentPage, so each is
            // built after what it needs.
            PagePops = new PagePops(services);
            CurrentPage = new CurrentPage(services, PagePops);
            Commands = new ScriptCommands(services, CurrentPage);
        }

        public PagePops PagePops { get; private set; }
        public CurrentPage CurrentPage { get; private set; }
        public ScriptCommands Commands { get; private set; }
    }
}
