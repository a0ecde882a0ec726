using System;
using System.Diagnostics;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.MainForm
{
    class EmailTopic : IProblemTopic
    {
        public void Initialize()
        {

        }

        public string ConstructTopic(Incident incident)
        {
            // Newlines in the description become %0A so they survive in the mailto body; a null
            // description would throw here.
            string body = string.Format(Localization.LoadString("PROBLEM_REPORT_EMAIL_BODY"), ConnManager.User, incident.Category, incident.Description.Replace(Environment.NewLine, "%0A"), incident.Number);
            string subject = (String.IsNullOrEmpty(incident.Summary)) ? String.Empty : String.Format("subject={0}&", incident.Summary);
            // No recipient is given, so the user fills it in; subject is added only when a summary
            // exists.
            string mailto = string.Format("mailto:{0}?{1}body={2}", string.Empty, subject, body);
            // Opens the default mail client; no file is produced, so null keeps this topic out of
            // the zip. With no mail client the failure is traced and the report goes ahead, as for
            // the other topics.
            try
            {
                Process.Start(mailto);
            }
            catch (Exception e)
            {
                TraceTopics.ThinClient.exception(e);
            }

            return null;
        }
    }
}
