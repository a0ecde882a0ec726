/*
 * Contact action with ID OCS_CHAT that opens a Communicator instant message to the selected
 * contact's presence id. Its labels, shortcut and icon come from resources.
 */
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	internal class StartOcsInstantMessageAction : OcsAction
	{
		public StartOcsInstantMessageAction()
			: base("OCS_CHAT") {
			using (TraceTopics.OcsPlugin.scope()) {
				ToolTip = Strings.StartOcsInstantMessageToolTip;
				TitleLong = Strings.StartOcsInstantMessageTitleLong;
				TitleShort = Strings.StartOcsInstantMessageTitleShort;
				ShortCut = KeysParser.Parse(Strings.StartOcsInstantMessageShortcut);
				Image24 = OcsIcons.InstantMessage;
			}
		}

		protected override bool OnActionPerformed() {
			using (TraceTopics.OcsPlugin.scope()) {
				// Succeeds only when the Communicator object exists, integration is enabled and
				// InstantMessage returns a non-null result.
				return PerformContactAction(delegate(string s) {
					return OcsPlugin.Communicator != null && OcsPlugin.IsOCSIntegrationEnabled ? 
						OcsPlugin.Communicator.InstantMessage(s) != null : false;
				});
			}
		}
	}
}
