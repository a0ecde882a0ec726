/*
 * Builds the voicemail view dock page when given its page description, and returns null for any
 * other description or when construction throws, after tracing the exception.
 */
using System;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
	public class VoicemailPageFactory : ADockPageFactory
	{
        public override DockPage Create(PageDescription pageDescription)
        {
            using (ScopeTrace t = TraceTopics.VoicemailPlugin.scope("VoicemailPageFactory::Create"))
            {
                DockPage ogPage = null;
                try
                {
                    // Equals is called on pageDescription, so a null argument throws here, is
                    // caught below, and the method returns null.
                    if (pageDescription.Equals(VMViewPage.Description))
                    {
                        TraceTopics.VoicemailPlugin.note("VoicemailPageFactory recgonized page description of {}", pageDescription.PageID);
                        ogPage = new VMViewPage();
                    }
                }
                catch (Exception err)
                {
                    TraceTopics.VoicemailPlugin.exception(err, "Excetpion caught in VoicemailPageFactory::Create");
                }
                return ogPage;
            }
        }
	}
}
