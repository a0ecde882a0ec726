using System;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;

using System.Windows.Forms;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.Interop.Windows;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Subscribes to connection notifications in the constructor and hooks interaction events on
	/// each new connection, so one instance must live for the whole session and be disposed to
	/// unhook.
	/// </summary>
	public class ActionParasite : IDisposable, IConnManagerCallback
	{
        public ActionParasite()
        {
            ConnManager.Subscribe(this);
        }

        public void NewConn()
        {
            // These handlers are added on every NewConn callback; nothing here removes them before
            // re-adding, so each new connection object gets its own subscription.
            ConnManager.Interactions.BeforeAction += new BeforeActionEventHandler(Interactions_BeforeAction);
            ConnManager.Interactions.AfterAction += new EventHandler<AfterActionEventArgs>(Interactions_AfterAction);
            ConnManager.Interactions.AutoAnsweredInteraction += new AutoAnsweredInteractionDelegate(AutoAnsweredInteraction);
        }

        public void ConnUp()
        {

        }

        public void ConnDown()
        {

        }


        public void ConnKilled()
        {
        }


		public void Dispose()
		{
			// Unhooking touches ConnManager.Interactions, so it is skipped when the manager is no
			// longer valid.
			if (ConnManager.Valid)
			{
                ConnManager.Interactions.BeforeAction -= new BeforeActionEventHandler(Interactions_BeforeAction);
                ConnManager.Interactions.AfterAction -= new EventHandler<AfterActionEventArgs>(Interactions_AfterAction);
                ConnManager.Interactions.AutoAnsweredInteraction -= new AutoAnsweredInteractionDelegate(AutoAnsweredInteraction);
			}
		}

        /// <summary>
        /// AutoAnsweredInteraction is called on a thread from the IceLib thread pool.
        /// </summary>
        private static void AutoAnsweredInteraction(object sender, AutoAnswerEventArgs args)
        {
            // Re-enters itself on the main form's thread with a blocking Invoke, so the pool
            // thread waits until the form has been shown.
            if (PrimeForm.Form != null && PrimeForm.Form.InvokeRequired == true)
            {
                AutoAnsweredInteractionDelegate del = new AutoAnsweredInteractionDelegate(AutoAnsweredInteraction);
                PrimeForm.Form.Invoke(del, new object[] { sender, args });
            }
            else
            {
                using (ScopeTrace trace = TraceTopics.Interactions.scope("ActionParasite.AutoAnsweredInteraction intc:{}", args.Interaction))
                {
                    // An auto-answer that arrives after the connection went down opens no form.
                    if (ConnManager.Up)
                    {
                        InteractionForm.ShowCommonForm(args.Interaction, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The Interactions_AfterAction is only called on the UI thread if OnEvents.RaiseEventsOnUIThread true
        /// (which is the default for the managed library). If it's not true, it will be performed on a thread from
        /// the IceLib thread pool.
        /// </summary>
        private static void Interactions_AfterAction(object sender, AfterActionEventArgs e)
        {
            // Failed actions never open a form, whatever the action was.
            if (e.Success == false)
            {
                TraceTopics.Interactions.verbose("Action {} for Interaction {} was unsuccessful, not popping forms", e.Action, e.Interaction);
                return;
            }

            switch (e.Action)
            {
                // Only action 256 continues to the form launch; every other action returns here.
                case 256:
                    break;

                default:
                    TraceTopics.Interactions.note("Action {} for Interaction {} is not one we want to handle, ignoring", e.Action, e.Interaction);
                    return;
            }

            if (PrimeForm.Form != null && PrimeForm.Form.InvokeRequired == true)
            {
                // Interactions_AfterAction can be thrown on an IceLib thread pool thread, use the Form's thread
                // to display the Form.
                TraceTopics.Interactions.note("BeginInvoking to the UI thread to handle the AfterAction event");
                // BeginInvoke does not wait, so the pool thread returns before the form is shown;
                // the action and interaction are passed as separate arguments to match
                // AfterActionCoreDel.
                PrimeForm.Form.BeginInvoke(new AfterActionCoreDel(AfterActionCore), e.Action, e.Interaction);
            }
            else
            {
                // This can still be thrown on the IceLib thread pool if the OnEvents are set to NOT run on the UI
                // thread and if the MainForm hasn't been created
                TraceTopics.Interactions.status("Calling AfterActionCore because it's already on the UI thread");
                AfterActionCore(e.Action, e.Interaction);
            }
        }

        private delegate void AfterActionCoreDel(int action, Interaction interaction);

        private static void AfterActionCore(int action, Interaction interaction)
		{
            TraceTopics.Interactions.note("Launching interaction form for picked-up interaction {}", interaction);
			InteractionForm.ShowCommonForm(interaction, string.Empty);
		}

		/// <summary>
		/// This is called on the thread that's doing the action, not necessarily the main Form thread
		/// so we have to use the Control dispatcher to call on the UI thread.
		/// </summary>
		private static void Interactions_BeforeAction(object sender, BeforeActionEventArgs args)
		{
			// this is thrown on the client thread so we push it into the appropriate object's thread before doing anything else
			if (PrimeForm.Form != null && PrimeForm.Form.InvokeRequired == true)
			{
				// Invoke blocks, so any Cancel set on the UI thread is visible to the caller when
				// it reads args after this returns.
				PrimeForm.Form.Invoke(new BeforeActionEventHandler(Interactions_BeforeAction), sender, args);
				return;
			}

			switch (args.Action)
			{
				case 1:
				case 2:
				case 4:
				case 16:
				case 32:
				case 64:
				case 256:
				case 512:
				case 2048:
				case 4096:
				    // Cancel is overwritten by the dialog result, so a Cancel set earlier for
				    // these actions does not survive.
				    args.Cancel = ConfirmDialog(args.Interaction);
					break;
			}

			if (args.Cancel == true)
			{
				return;
			}

			// Action 4 on an interaction that is held at this moment, before the action runs,
			// opens the interaction form.
			if (args.Action == 4)
			{
				IntcHelpers intcHelp = new IntcHelpers(ConnManager.Interactions);
				if (intcHelp.IsHeld(args.Interaction))
				{
                    TraceTopics.Interactions.note("Launching interaction form for 'un-held' interaction {}", args.Interaction);
					InteractionForm.ShowCommonForm(args.Interaction, string.Empty);
				}
			}
		}

		private static readonly string CONFIRM_ACTION = Localization.LoadString("CONFIRM_ACTION");
		private static bool ConfirmDialog(Interaction intc)
		{
			string autoAnswer;

			// The dialog appears only when the attribute can be read and is not "1"; if the query
			// fails, the action goes ahead without asking.
			if (Desktop.ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_ImmediateAccess", out autoAnswer)
				&& autoAnswer != "1")
			{
                IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
				string id = helper.GetIdentifier(intc);

				// No is the default button, so pressing Enter cancels the action.
				if (DialogResult.No == LocalizedMessageBox.Show(CONFIRM_ACTION,
					id,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2))
				{
					TraceTopics.Interactions.note("MainForm.ConfirmAction user canceled action for intc{}", intc);
					return true;
				}
			}

			// Also reached when no dialog was shown, so this trace line does not prove the user
			// was asked.
			TraceTopics.Interactions.note("MainForm.ConfirmAction user accepted action for intc{}", intc);
			return false;
		}
	}
}
