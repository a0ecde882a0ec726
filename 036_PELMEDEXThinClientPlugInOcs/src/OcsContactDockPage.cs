/*
 * Shows the Communicator's contact list in a docked page and keeps it in step with contact events.
 * On load it fills the persona list and subscribes to add, remove, status and friendly-name
 * events. Each handler records one pending operation per sign-in name under a shared lock and
 * starts a one-shot timer. When the timer elapses, on the control's thread, the batch is drained
 * and applied to the list. Contacts removed until re-added are tracked so their later status and
 * name events are dropped. Context menu items send an instant message, start a video call or dial
 * a work or home number for the menu's current contact.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using System.Timers;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	/// <summary>
	/// The purpose of the OcsContactDockPage is to simply give visibility to the OCS user's
	/// Microsoft Contact List inside of ICDU.
	/// </summary>
	public partial class OcsContactDockPage : DockPage
	{
		/// <summary>
		/// As we lazy-load our list of contacts from the Ocs client, we queue up
		/// our operations as they occur on the OCS client.  After a timeout, we
		/// execute our queued operations.
		/// </summary>
		private class Operation
		{
			readonly OperationType m_OperationType;
			readonly Contact m_Contact;

			public OperationType OperationType
			{
				get
				{
					return m_OperationType;
				}
			}

			public Contact Contact
			{
				get
				{
					return m_Contact;
				}
			}

			/// <summary>
			/// Null contacts are rejected here, so every queued operation has a contact whose
			/// sign-in name can key the pending dictionary.
			/// </summary>
			public Operation(OperationType operationType, Contact contact)
			{
				Guard.ArgumentNotNull(contact, "contact");

				m_OperationType = operationType;
				m_Contact = contact;
			}
		}

		/// <summary>
		/// None is never queued by this class; if it reaches OnUpdateTimerElapsed, it is logged and
		/// skipped.
		/// </summary>
		enum OperationType
		{
			None = 0,
			AddUpdate = 1,
			Remove = 2
		}

		/// <summary>
		/// This is just a helper class so that we have a specific lock object for 
		/// locking our dictionary.
		/// </summary>
		private class OcsContactDockPageLock { }
		/// <summary>
		/// Guards both m_operations and m_removedList; the event handlers and the timer callback
		/// take it before touching either collection.
		/// </summary>
		OcsContactDockPageLock m_lock = new OcsContactDockPageLock();

		private System.Timers.Timer m_updateTimer;
		/// <summary>
		/// Keyed by the sign-in name as reported, not upper-cased, so a later event for the same
		/// contact replaces the earlier one. Example: AddUpdate then Remove for one name within the
		/// window leaves only the Remove.
		/// </summary>
		private Dictionary<string, Operation> m_operations = new Dictionary<string, Operation>();

		/// <summary>
		/// Upper-cased sign-in names of contacts removed from the list; status and name changes for
		/// them are ignored until ContactListAdd takes the name back out.
		/// </summary>
		List<string> m_removedList = new List<string>();

		private delegate void PersonaListContactDel(Contact contact);

		public OcsContactDockPage()
		{
			using(TraceTopics.OcsPlugin.scope())
			{
				InitializeComponent();

				dialBusinessPhoneToolStripMenuItem.Image = ActionIcons.GetImage(eActnType.eDialBusiness, eActnSize.e16);
				dialHomePhoneToolStripMenuItem.Image = ActionIcons.GetImage(eActnType.eDialHome, eActnSize.e16);

				// setup our timer (plays a weird role), it doesn't actually control CPU usage but it helps in
				// limiting the amount of work on the GUI thread even at high refresh rates
				m_updateTimer = new System.Timers.Timer();
				// Fires once per Start. EnqueueOperation starts it only when it is not already
				// running, so the first event of a burst opens a 1000 ms window and later events
				// join that batch instead of extending it.
				m_updateTimer.AutoReset = false;
				m_updateTimer.Enabled = false;

				// first results should come in quickly --> 1000 ms, not per item but per-burst of operations
				m_updateTimer.Interval = 1000;
				// Elapsed is marshaled to this control's thread through ISynchronizeInvoke, so
				// OnUpdateTimerElapsed can touch personaList directly.
				m_updateTimer.SynchronizingObject = this;
				m_updateTimer.Elapsed += new ElapsedEventHandler(OnUpdateTimerElapsed);
			}
		}

		private void OcsContactDockPage_Load(object sender, EventArgs e)
		{
			try
			{
				personaList.Sorting = SortOrder.Ascending;

				if(OcsPlugin.Communicator == null)
				{
					TraceTopics.OcsPlugin.warning_at_level(I3Trace.TraceLevel_Status, "Communicator object was null, OcsContactDockPage will be non-functional");
					return;
				}

				if(OcsPlugin.IsOCSIntegrationEnabled == false)
				{
					TraceTopics.OcsPlugin.status("OCS integration is not enabled, OcsContactDockPage will be non-functional.");
					return;
				}

				// An offline user gets no initial fill, but the subscriptions below still happen,
				// so contacts arriving later through add events reach the list through the queue.
				if(OcsPlugin.Communicator.MyStatus != ClientStatus.Offline)
				{
					AddAllContacts();
				}

				// subscribe to events that we care about
				OcsPlugin.Communicator.ContactFriendlyNameChange += new Communicator.OnContactFriendlyNameChange(Instance_ContactFriendlyNameChange);
				OcsPlugin.Communicator.ContactListAdd += new Communicator.OnContactListAdd(Instance_ContactListAdd);
				OcsPlugin.Communicator.ContactListRemove += new Communicator.OnContactListRemove(Instance_ContactListRemove);
				OcsPlugin.Communicator.ContactStatusChange += new Communicator.OnContactStatusChange(Communicator_ContactStatusChange);
			}
			catch(Exception ex)
			{
				TraceTopics.OcsPlugin.exception(ex);
			}
		}

		/// <summary>
		/// BeginInvoke posts the clear to the control's thread. Pending operations are dropped
		/// first so a queued batch cannot repopulate the cleared list.
		/// </summary>
		private void Communicator_SigningOut()
		{
			ClearOperations();
			this.BeginInvoke(new MethodInvoker(this.personaList.Clear));
		}

		/// <summary>
		/// A failed sign-in changes nothing. Queued operations are discarded because AddAllContacts
		/// reloads the full list anyway.
		/// </summary>
		private void Communicator_SigningIn(CommunicatorError error)
		{
			if(error != CommunicatorError.S_OK)
				return;

			ClearOperations();
			this.BeginInvoke(new MethodInvoker(AddAllContacts));
		}

		/// <summary>
		/// Replaces the whole list with MyContacts. An exception is logged, and the list is left as
		/// far as Clear and AddRange got.
		/// </summary>
		private void AddAllContacts()
		{
			if(OcsPlugin.Communicator == null)
			{
				TraceTopics.OcsPlugin.status("Communicator object null, no contacts added");
				return;
			}

			try
			{
				this.personaList.Clear();
				this.personaList.AddRange(OcsPlugin.Communicator.MyContacts);
			}
			catch(Exception ex)
			{
				TraceTopics.OcsPlugin.exception(ex);
			}
		}

		/// <summary>
		/// A status change becomes an AddUpdate unless the contact is marked removed, so late
		/// status events cannot bring a removed contact back.
		/// </summary>
		private void Communicator_ContactStatusChange(Contact contact, ClientStatus status)
		{
			lock(this.m_lock)
			{
				if(WasRemoved(contact))
				{
					TraceTopics.OcsPlugin.note("Status change for Contact ({}), but contact was marked as removed. Ignoring.", contact);
					return;
				}
			}

			TraceTopics.OcsPlugin.verbose("Status change for {}, enqueuing", contact);
			EnqueueOperation(new Operation(OperationType.AddUpdate, contact));
		}

		/// <summary>
		/// Follows the same path as a status change; failed name changes are ignored.
		/// </summary>
		private void Instance_ContactFriendlyNameChange(CommunicatorError error, Contact contact, string previousFriendlyName)
		{
			if(error != CommunicatorError.S_OK)
				return;

			lock(this.m_lock)
			{
				if(WasRemoved(contact))
				{
					TraceTopics.OcsPlugin.note("Friendly name change for Contact ({}), but contact was marked as removed. Ignoring.", contact);
					return;
				}
			}

			TraceTopics.OcsPlugin.verbose("Friendly name change for {}, enqueuing", contact);
			EnqueueOperation(new Operation(OperationType.AddUpdate, contact));
		}

		/// <summary>
		/// The contact is marked removed before the Remove is queued, so status events arriving
		/// before the timer fires are dropped. The Remove also replaces any pending AddUpdate for
		/// that name.
		/// </summary>
		private void Instance_ContactListRemove(CommunicatorError error, Contact contact)
		{
			if(error != CommunicatorError.S_OK)
				return;

			lock(this.m_lock)
			{
				MarkAsRemoved(contact);
			}

			TraceTopics.OcsPlugin.verbose("{} removed from contact list, enqueuing", contact);
			EnqueueOperation(new Operation(OperationType.Remove, contact));
		}

		/// <summary>
		/// Un-marking the contact lets its later status and name changes through again.
		/// </summary>
		private void Instance_ContactListAdd(CommunicatorError error, Contact contact)
		{
			if(error != CommunicatorError.S_OK)
				return;

			lock(this.m_lock)
			{
				MarkAsAdded(contact);
			}

			TraceTopics.OcsPlugin.verbose("{} added to contact list, enqueuing", contact);
			EnqueueOperation(new Operation(OperationType.AddUpdate, contact));
		}


		#region Removed List Methods

		/// <summary>
		/// Upper-casing lets sign-in names that differ only in case match. An empty name never
		/// counts as removed.
		/// </summary>
		private bool WasRemoved(Contact contact)
		{
			string signinName = contact.SigninName.ToUpperInvariant();

			return !string.IsNullOrEmpty(signinName) && m_removedList.Contains(signinName);
		}

		/// <summary>
		/// Adds only non-empty names that are not already present, so the list holds no duplicates.
		/// </summary>
		private void MarkAsRemoved(Contact contact)
		{
			string signinName = contact.SigninName.ToUpperInvariant();
			if(!string.IsNullOrEmpty(signinName) && !m_removedList.Contains(signinName))
			{
				TraceTopics.OcsPlugin.verbose("Marking OCS user {} as removed", signinName);
				
				m_removedList.Add(signinName);
			}
		}

		private void MarkAsAdded(Contact contact)
		{
			string signinName = contact.SigninName.ToUpperInvariant();
			if(!string.IsNullOrEmpty(signinName) && m_removedList.Contains(signinName))
			{
				TraceTopics.OcsPlugin.verbose("Marking OCS user {} as added (removing from 'removed' list)", signinName);
				
				m_removedList.Remove(signinName);
			}
		}


		#endregion


		#region Context Menu Actions

		private void ocsContextMenuStrip_ContactChanged(object sender, EventArgs e)
		{
			UpdateContextMenuItems();
		}

		/// <summary>
		/// Runs whenever the menu's contact changes. Every item is enabled only when there is a
		/// contact. Each dial item also needs a non-empty number of its type, and a failed lookup
		/// disables only that item. Example: a contact with a work number but no home number gets
		/// instant message, video and business dial enabled, and home dial disabled.
		/// </summary>
		private void UpdateContextMenuItems()
		{
			Contact contact = ocsContextMenuStrip.Contact;
			foreach(ToolStripItem toolStripItem in ocsContextMenuStrip.Items)
				toolStripItem.Enabled = contact != null;

			if(contact != null)
			{
				try
				{
					string phoneNumber = contact.GetPhoneNumber(PhoneType.Work);
					this.dialBusinessPhoneToolStripMenuItem.Enabled = !string.IsNullOrEmpty(phoneNumber);
				}
				catch(Exception ex)
				{
					TraceTopics.OcsPlugin.exception(ex);
					this.dialBusinessPhoneToolStripMenuItem.Enabled = false;
				}

				try
				{
					string phoneNumber = contact.GetPhoneNumber(PhoneType.Home);
					this.dialHomePhoneToolStripMenuItem.Enabled = !string.IsNullOrEmpty(phoneNumber);
				}
				catch(Exception ex)
				{
					TraceTopics.OcsPlugin.exception(ex);
					this.dialHomePhoneToolStripMenuItem.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Does nothing without a Communicator or a contact; exceptions are logged, not thrown.
		/// </summary>
		private void sendAnInstantMessageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if(OcsPlugin.Communicator == null)
				{
					TraceTopics.OcsPlugin.status("Communicator is null, not initiating instant message");
					return;
				}

				Contact contact = ocsContextMenuStrip.Contact;
				if(contact != null)
				{
					TraceTopics.OcsPlugin.status("Ocs Contacts: Initiating instant message with {}", contact.SigninName);
					OcsPlugin.Communicator.InstantMessage(contact);
				}
			}
			catch(Exception ex)
			{
				TraceTopics.OcsPlugin.exception(ex);
			}
		}

		/// <summary>
		/// Starts a video conversation whose participant array holds only the menu's contact.
		/// </summary>
		private void startAVideoCallToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if(OcsPlugin.Communicator == null)
				{
					TraceTopics.OcsPlugin.status("Communicator is null, not initiating video call");
					return;
				}

				Contact contact = ocsContextMenuStrip.Contact;
				if(contact != null)
				{
					TraceTopics.OcsPlugin.status("Ocs Contacts: Initiating video call with {}", contact.SigninName);
					OcsPlugin.Communicator.StartConversation(ConversationType.Video, new Contact[] { contact });
				}
			}
			catch(Exception ex)
			{
				TraceTopics.OcsPlugin.exception(ex);
			}
		}

		private void dialBusinessPhoneToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DialNumber(PhoneType.Work);
		}

		private void dialHomePhoneToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DialNumber(PhoneType.Home);
		}

		/// <summary>
		/// Shared by both dial items. The number is read again at click time rather than relying on
		/// the item's enabled state. An empty number is logged as a warning and not dialed.
		/// </summary>
		private void DialNumber(PhoneType phoneType)
		{
			try
			{
				Contact contact = ocsContextMenuStrip.Contact;
				if(contact != null)
				{
					string phoneNumber = contact.GetPhoneNumber(phoneType);

					if(!string.IsNullOrEmpty(phoneNumber))
					{
						AdvancedDialOptionsHelper.Instance.BeginDial(phoneNumber, null, null);
					}
					else
					{
						TraceTopics.OcsPlugin.warning("Null or empty phone number for contact {}, not dialing phone type {}", contact, phoneType);
					}
				}
			}
			catch(Exception ex)
			{
				TraceTopics.OcsPlugin.exception(ex);
			}
		}

		#endregion


		/// <summary>
		/// Clears pending operations only; m_removedList is kept.
		/// </summary>
		private void ClearOperations()
		{
			lock(this.m_lock)
			{
				m_operations.Clear();
			}
		}

		/// <summary>
		/// Holding the lock makes the dictionary write and the timer check atomic with respect to
		/// the drain in OnUpdateTimerElapsed.
		/// </summary>
		private void EnqueueOperation(Operation operation)
		{
			lock(m_lock)
			{
				// queue in a way so that we follow the 'last wins' and keep our dictionary small
				m_operations[operation.Contact.SigninName] = operation;

				// offload the synchronization to the timer
				if(m_updateTimer.Enabled == false) m_updateTimer.Start();
			}
		}

		/// <summary>
		/// Pending operations are copied and cleared under the lock, and the list is updated
		/// outside it so handlers are not blocked during GUI work. Each sign-in name has at most
		/// one entry, so a contact lands in only one of the two lists. Example: three status events
		/// for A and a removal of B within one second give one RemoveRange with B, then one
		/// UpdateContactRange with A.
		/// </summary>
		private void OnUpdateTimerElapsed(object sender, ElapsedEventArgs e)
		{
			IList<Contact> addUpdateList = new List<Contact>();
			IList<Contact> removeList = new List<Contact>();

			// safely lock our queued operations
			lock(m_lock)
			{
				// push our ListAdds and StatusChanges into the main road for processing
				foreach(KeyValuePair<string, Operation> oper in m_operations)
				{
					switch(oper.Value.OperationType)
					{
						case OperationType.AddUpdate:
							addUpdateList.Add(oper.Value.Contact);
							break;

						case OperationType.Remove:
							removeList.Add(oper.Value.Contact);
							break;

						// Reached only for None or an undefined value.
						default:
							TraceTopics.OcsPlugin.warning("Unexpected OperationType found in OcsContactDockPage operation: {}", oper.Value.OperationType);
							break;
					}
				}

				m_operations.Clear();
			}

			// do our operations to GUI
			if(removeList.Count > 0)
			{
				// Removals are applied before additions and updates.
				this.personaList.RemoveRange(removeList);
			}

			if(addUpdateList.Count > 0)
			{
				this.personaList.UpdateContactRange(addUpdateList);
			}
		}
	}
}
