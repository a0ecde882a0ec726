/*
 * Contact action with ID OCS_VIDEO_CALL that starts a Communicator video conversation with the
 * selected contact's presence id. Its labels, shortcut and icon come from resources.
 */
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	internal class StartOcsVideoCallAction : OcsAction
	{
		public StartOcsVideoCallAction()
			: base("OCS_VIDEO_CALL") {
			using (TraceTopics.OcsPlugin.scope()) {
				ToolTip = Strings.StartOcsVideoCallToolTip;
				TitleLong = Strings.StartOcsVideoCallTitleLong;
				TitleShort = Strings.StartOcsVideoCallTitleShort;
				ShortCut = KeysParser.Parse(Strings.StartOcsVideoCallShortcut);
				Image24 = OcsIcons.VideoCall;
			}
		}

		protected override bool OnActionPerformed() {
			using (TraceTopics.OcsPlugin.scope()) {
				return PerformContactAction(delegate(string s) {
					if (OcsPlugin.Communicator == null || !OcsPlugin.IsOCSIntegrationEnabled) { return false; }
					// The conversation has the selected contact as its only participant, and a
					// null result from StartConversation counts as failure.
					return OcsPlugin.Communicator.StartConversation(PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper.ConversationType.Video, new string[] { s }) != null;
				});
			}
		}
	}
}
