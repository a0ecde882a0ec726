/*
 * Runs page commands on the thread pool, one at a time. Send claims _pending, raises
 * CommandRequestSent on the caller's thread and runs the action in the background. It then frees
 * _pending and raises CommandRequestCompleted from that background thread, with any exception as
 * its Error. Handlers that touch controls must therefore marshal to the UI thread.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace PELMEDEX.ProcessAutomation.Forms.Runtime
{
    /// <summary>Commands a script page sends for its work item; one at a time.</summary>
    public class ScriptCommands
    {
        private readonly ScripterServices _services;
        private readonly CurrentPage _page;
        /// <summary>
        /// 0 when idle and 1 while a command runs; it changes only through Interlocked.
        /// </summary>
        private int _pending;

        internal ScriptCommands(ScripterServices services, CurrentPage page) { _services = services; _page = page; }

        public bool CommandPending { get { return _pending != 0; } }
        public event EventHandler<CommandSentEventArgs> CommandRequestSent;
        public event EventHandler<CommandCompletedEventArgs> CommandRequestCompleted;

        /// <summary>Saves the page's values into the process and holds the work item.</summary>
        public void SendHold() { Send("Hold", () => { Save(); _services.Interaction.Hold(true); }); }

        /// <summary>Saves the page's values into the process instance.</summary>
        public void SendSave() { Send("Save", Save); }

        /// <summary>
        /// Does nothing when there is no current page.
        /// </summary>
        private void Save() { if (_page.Page != null) _services.Interaction.SaveProcessVariables(_page.Page.Values); }

        private void Send(string command, Action action)
        {
            // Claims 0 to 1 atomically; a second call while a command runs throws instead of
            // queuing.
            if (Interlocked.CompareExchange(ref _pending, 1, 0) != 0) throw new InvalidOperationException("Another command is pending.");
            EventsHelper.Raise(CommandRequestSent, this, new CommandSentEventArgs(command));
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { action(); }
                catch (Exception e) { error = e; }
                // _pending is freed before Completed is raised, so a handler may send the next
                // command at once.
                Interlocked.Exchange(ref _pending, 0);
                // Cancelled is always false; failures travel only in Error.
                EventsHelper.Raise(CommandRequestCompleted, this, new CommandCompletedEventArgs(command, error, false));
            });
        }
    }

    public class CommandSentEventArgs : EventArgs
    {
        public CommandSentEventArgs(string command) { Command = command; }
        public string Command { get; private set; }
    }

    public class CommandCompletedEventArgs : AsyncCompletedEventArgs
    {
        public CommandCompletedEventArgs(string command, Exception error, bool cancelled) : base(error, cancelled, null) { Command = command; }
        public string Command { get; private set; }
    }
}
