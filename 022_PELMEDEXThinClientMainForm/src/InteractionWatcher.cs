/*
 * Keeps a short history of the interactions whose monitored-queue state has changed and writes it
 * into a problem report. The constructor subscribes to the shared state-change event. Each event
 * adds its interaction to a bounded FIFO queue. WriteToFile later queries each queued
 * interaction's attributes and prints one block of lines per interaction. The event handler and
 * WriteToFile lock the same queue SyncRoot, because the events and the report writing may run on
 * different threads.
 */
using System;
using System.Collections.Generic;
using System.IO;


using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// A class for managing interaction watches.
	/// </summary>
	internal class InteractionWatcher
	{

		private const string PROBLEM_REPORTER_DURATION = "Duration: {0}";
		private const string PROBLEM_REPORTER_HISTORY_LINE = "Interaction History:";
		private const string PROBLEM_REPORTER_INITIATION_TIME = "Initiation Time: {0}";
		private const string PROBLEM_REPORTER_INTERACTION_ID = "Interaction ID: {0}";
		private const string PROBLEM_REPORTER_INTERACTION_TYPE = "Interaction Type: {0}";
		private const string PROBLEM_REPORTER_LINE_QUEUE = "Line Queue: {0}";
		private const string PROBLEM_REPORTER_STATE = "State: {0}";
		private const string PROBLEM_REPORTER_REMOTE_NAME = "Remote Name: {0}";
		private const string PROBLEM_REPORTER_REMOTE_NUMBER = "Remote Number: {0}";
		private const string PROBLEM_REPORTER_USER_QUEUE = "User Queue: {0}";
		private const string PROBLEM_REPORTER_WORKGROUP_QUEUE = "Workgroup Queue: {0}";

		//default number of interactions to watch at any given moment
		private const int DEFAULT_MAX_INTERACTIONS_WATCHED = 5;

		/// <summary>
		/// Holds at most MaxInteractionsWatched interactions, oldest at the front; an interaction
		/// appears at most once, checked with Contains before enqueueing.
		/// </summary>
		private Queue<Interaction> interactionQueue;
		private int maxInteractionsWatched;

		internal InteractionWatcher()
		{
			interactionQueue = new Queue<Interaction>();
			maxInteractionsWatched = DEFAULT_MAX_INTERACTIONS_WATCHED;

			// The handler stays attached for the life of the shared event source, so every later
			// state change of any monitored interaction reaches this instance.
			MonitoredQueuesEvents.Instance.OnStateChanged += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(Instance_OnStateChanged);
		}

		void Instance_OnStateChanged(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
			// The lock makes the check, the add and the trim one step, so a report being written
			// never sees the queue half-updated.
			lock (((System.Collections.ICollection)interactionQueue).SyncRoot)
			{
			// A repeated state change for an interaction already queued does not move it or add it
			// again; it keeps its original position in the queue.
			if (!this.interactionQueue.Contains(e.Interaction))
			{
				this.interactionQueue.Enqueue(e.Interaction);
				TraceTopics.ThinClient.status("Adding an Interaction to the queue: {}", e.Interaction);
			}

			// At most one item is removed per event. With the default of 5, a sixth distinct
			// interaction makes the count 6, and Dequeue drops the oldest one. If the limit is
			// lowered, the queue shrinks by only one per later event.
			if (this.interactionQueue.Count > MaxInteractionsWatched)
			{
				Interaction discardedInteraction = this.interactionQueue.Dequeue();
				TraceTopics.ThinClient.status("Queue is full, dumping the last Interaction in the queue: {}", discardedInteraction);
			}
			}
		}


		/// <summary>
		/// Gets or sets the max number interactions watched.
		/// </summary>
		/// <value>The max interactions watched.</value>
		internal int MaxInteractionsWatched
		{
			get { return maxInteractionsWatched; }
			// No range check: with a limit of 0, each new interaction is added and then dropped
			// again straight away.
			set { maxInteractionsWatched = value; }
		}


		/// <summary>
		/// Writes the current information about all the Interactions to the problem report.
		/// </summary>
		/// <param name="sw"></param>
		public void WriteToFile(StreamWriter sw)
		{
			// write to the writer
			sw.WriteLine();
			sw.WriteLine(PROBLEM_REPORTER_HISTORY_LINE);

			// These locals are reused for every interaction in the loop; each one is out-assigned
			// by QueryWatchedAttribute on each pass, so no value carries over from the previous
			// interaction.
			string interactionTypeString = null;
			string remoteName = null;
			string remoteId = null;
			string queueName = null;
			string userQueueName = null;
			string lineQueueName = null;
			string workgroupQueueName = null;
			string callId = null;
			string callStateString = null;
			DateTime initiationTime = default(DateTime);
			// Holding the lock for the whole loop keeps the event handler from changing the queue
			// while it is enumerated, which would otherwise throw.
			lock (((System.Collections.ICollection)interactionQueue).SyncRoot)
			{
				foreach (Interaction interaction in interactionQueue)
				{
					// Each attribute is fetched from the connection manager when the report is
					// written, so the report shows an interaction's current values, not the values
					// it had when it was queued.
					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_RemoteName",
						out remoteName);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_RemoteId",
						out remoteId);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_CallId",
						out callId);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_ObjectType",
						out interactionTypeString);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_UserName",
						out userQueueName);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_StationName",
						out queueName);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_WorkgroupName",
						out workgroupQueueName);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_LineName",
						out lineQueueName);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_InitiationTime",
						out initiationTime);

					ConnManager.Interactions.QueryWatchedAttribute(
						interaction,
						"Eic_CallStateString",
						out callStateString);

					sw.WriteLine();
					sw.WriteLine(string.Format(PROBLEM_REPORTER_INTERACTION_ID, callId));
					sw.WriteLine(string.Format(PROBLEM_REPORTER_INTERACTION_TYPE, interactionTypeString));
					sw.WriteLine(string.Format(PROBLEM_REPORTER_REMOTE_NAME, remoteName));
					sw.WriteLine(string.Format(PROBLEM_REPORTER_REMOTE_NUMBER, remoteId));
					// The "r" format with invariant culture gives RFC 1123 text such as "Mon, 01
					// Jan 2001 00:00:00 GMT", which is the same on every locale.
					sw.WriteLine(string.Format(PROBLEM_REPORTER_INITIATION_TIME, initiationTime.ToString("r", System.Globalization.DateTimeFormatInfo.InvariantInfo)));
					sw.WriteLine(string.Format(PROBLEM_REPORTER_DURATION, DateTimeHelpers.FormatDuration(initiationTime)));
					// The lines are printed in a fixed order per interaction, each preceded by a
					// blank line, e.g. "Interaction ID: {callId}" then "Interaction Type: ...".
					sw.WriteLine(string.Format(PROBLEM_REPORTER_STATE, callStateString));
					sw.WriteLine(string.Format(PROBLEM_REPORTER_USER_QUEUE, userQueueName));
					sw.WriteLine(string.Format(PROBLEM_REPORTER_WORKGROUP_QUEUE, workgroupQueueName));
					sw.WriteLine(string.Format(PROBLEM_REPORTER_LINE_QUEUE, lineQueueName));
				}
			}
		}
	}
}
