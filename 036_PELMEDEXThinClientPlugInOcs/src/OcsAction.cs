using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	/// <summary>
	/// Base class for actions that are dependent on a user having an OCS address listed.
	/// </summary>
	internal class OcsAction : DirectoryAction
	{
		private string m_ID;

		/// <summary>
		/// Construct a standard OcsAction.
		/// </summary>
		/// <param name="id">The ID of this OcsAction.</param>
		public OcsAction(string id) {
			// HideIfDisabled is false, so the action stays visible but greyed for contacts without
			// an OCS entry.
			m_ID = id;
			HideIfDisabled = false;
		}

		/// <summary>
		/// Gets the ID of this OcsAction instance.
		/// </summary>
        public override string ID {
			get {
				return m_ID;
			}
		}

		/// <summary>
		/// Performs an action on the contact that was selected, using the passed in
		/// action to do so.
		/// </summary>
		/// <param name="performer">
		/// A delegate that accepts the user's URI address and performs some action on it.
		/// </param>
		/// <returns>
		/// <c>true</c> if the action was performed succesfully, 
		/// otherwise <c>false</c>.
		/// </returns>
		protected bool PerformContactAction(ContactActionPerformer performer) {
			using (TraceTopics.OcsPlugin.scope()) {
				try {
					// Every failure, whether no OCS provider, an empty presence ID or an exception
					// from the lookup or the performer, is logged and reported as false; nothing
					// is rethrown to the caller.
					if (ContactIsOcsUser()) {
						TraceTopics.OcsPlugin.note("Getting presenceid");
						string loginName = Contact.ExternalPresenceProviders["OCS"].PresenceId;

						if (!string.IsNullOrEmpty(loginName)) {
							TraceTopics.OcsPlugin.note("performing action on signinName = '{}'", loginName);
							return performer(loginName);
						}
					}
				} catch (System.Exception e) {
					TraceTopics.OcsPlugin.exception(e);
				}

				return false;
			}
		}

		protected bool ContactIsOcsUser() {
			return ContactIsOcsUser(Contact);
		}

		/// <summary>
		/// The argument is only null-checked; the remaining checks read the Contact property, not
		/// e. True only when the contact exposes a provider entry keyed "OCS".
		/// </summary>
		protected bool ContactIsOcsUser(ContactEntry e) {
			if (e == null) {
                return false;
            }
            if (Contact == null) {
                return false;
            }

            ExternalPresenceProviders epp = Contact.ExternalPresenceProviders;
            if (epp == null) {
                return false;
            }

            if (epp["OCS"] == null) {
                return false;
            }

		    return true;
		}

		/// <summary>
		/// Enabled tracks whether the current contact has an OCS presence entry.
		/// </summary>
		protected override void Update() {
			Enabled = ContactIsOcsUser();
		}
	}
}
