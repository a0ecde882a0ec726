/*
 * Opens the process-details window for a process instance id through the single-instance base
 * class. It first checks the IPA licence, the client services, the set of viewable definitions,
 * the instance record and view permission. Any failed check returns null, and DoCreateForm then
 * shows a "cannot get process instance" warning. The access-denied case shows its own box before
 * that one, so the user sees two boxes. The form's settings are read from the user profile under a
 * fixed namespace when the form is created, and written back when it closes.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.ProcessAutomation.DataObjects;
using PELMEDEX.ProcessAutomation.ProcessMonitor.Module;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    public class ProcessDetailsFormSingleInstanceController  : FormSingleInstanceControllerBase<string, ProcessDetails>
    {
        private Session m_session;
        private ProcessDetails m_Form;
        /// <summary>
        /// Namespace under which ProfileManager stores and reads this form's settings.
        /// </summary>
        private string m_SettingsNamespace       = "ProcessAutomation\\ClientProcessDetails";

        internal  ProcessDetailsFormSingleInstanceController(Session session):base(session,true)
        {
            m_session = session;
        }

        /// <summary>
        /// Throws instead of returning false when unlicensed, so callers of the base class's show
        /// path must handle UserNotLicensedException.
        /// </summary>
        protected override bool CheckCanShowForm(string key)
        {
            if (!ConnManager.IsLicensedForIPA) 
                throw new UserNotLicensedException();
            return true;
        }
        /// <summary>
        /// The finally block also runs when DoCreateFormCore throws. result is still null then, so
        /// the warning box appears before the exception propagates.
        /// </summary>
        protected override ProcessDetails DoCreateForm(string processInstanceId)
        {
            ProcessDetails result = null;
            try
            {
                result = DoCreateFormCore(processInstanceId);
            }
            finally
            {
                if (result == null)
                {
                    TraceTopics.ProcessAutomation.warning( "Could not create ProcessDetails form for processInstanceId == '{}'. Displaying the '{}' message box",processInstanceId, Properties.Resources.PROCESS_DETAILS_CANNOT_GET_PROCESS_INSTANCE_TITLE);

                    LocalizedMessageBox.Show(PrimeForm.Form, Properties.Resources.PROCESS_DETAILS_CANNOT_GET_PROCESS_INSTANCE_MESSAGE,
                                                                 Properties.Resources.PROCESS_DETAILS_CANNOT_GET_PROCESS_INSTANCE_TITLE,
                                                                 System.Windows.Forms.MessageBoxButtons.OK,
                                                                 System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            return result;
        }
        private ProcessDetails DoCreateFormCore(string processInstanceId)
        {
            using (var s = TraceTopics.ProcessAutomation.scope())
            {
                ProcessDetails fm;
                // A null or empty id cannot be looked up, so no repository call is made.
                if (string.IsNullOrEmpty(processInstanceId))
                {
                    TraceTopics.ProcessAutomation.warning("The 'processInstanceId' parameter was null or empty.");
                    return null;
                }

                ProcessClientServices processClientServices;
                if (!ProcessClientServices.TryGetInstance(m_session, out processClientServices))
                {
                    TraceTopics.ProcessAutomation.note("Could not get ProcessClientServices; the user might not be licensed for IPA.");
                    return null;
                }

                var viewableProcessesDictionary = processClientServices.ViewableProcesses.ViewableProcesses;
                // With no viewable definitions the permission check below could never pass, so
                // this fails early.
                if (viewableProcessesDictionary == null || viewableProcessesDictionary.Count < 1)
                {
                    TraceTopics.ProcessAutomation.verbose("The ViewableProcessesDictionary is null or empty.");
                    return null;
                }
                TraceTopics.ProcessAutomation.verbose("The ViewableProcessesDictionary contains {} items.", viewableProcessesDictionary.Count);

                // The repository is resolved through the global ServiceLocator on every form
                // creation.
                var repository = ServiceLocator.Current.GetInstance<IProcessRepository>();
                var processInstanceData = repository.GetProcess(processInstanceId);
                if (processInstanceData == null)
                {
                    TraceTopics.ProcessAutomation.warning("Could not get ProcessInstanceData for processInstanceId == '{}'", processInstanceId);
                    return null;
                }

                // Verify that the user has permission to view the details for this process instance.
                PELMEDEX.IceLib.ProcessAutomation.ProcessDefinition processDefinition;
                // View permission means the instance's DefinitionId is present in the viewable
                // dictionary with a non-null definition.
                if (!viewableProcessesDictionary.TryGetValue(processInstanceData.ProcessInstance.DefinitionId, out processDefinition) || processDefinition == null)
                {
                    TraceTopics.ProcessAutomation.note("The user does not have permission to view the process details for Process Definition Id '{}'.  Displaying the '{}' message box.",  processInstanceData.ProcessInstance.DefinitionId, Properties.Resources.PROCESS_DETAILS_ACCESS_DENIED_TITLE);

                    LocalizedMessageBox.Show(Properties.Resources.PROCESS_DETAILS_ACCESS_DENIED_MESSAGE,
                                             Properties.Resources.PROCESS_DETAILS_ACCESS_DENIED_TITLE,
                                             System.Windows.Forms.MessageBoxButtons.OK,
                                             System.Windows.Forms.MessageBoxIcon.Warning);
                    return null;
                }



                // m_Form holds only the most recently created form, and the close handler and
                // settings helpers act on this field.
                m_Form = new ProcessDetails(processInstanceId,m_session);
                // GetFormProfileSettings reads m_Form, so it must be assigned before this call.
                m_Form.SetFormSettings(this.GetFormProfileSettings());
                m_Form.ProcessInstanceDetailClosed += Form_ProcessInstanceDetailClosed;
                fm = m_Form;
                return fm;
            }
        }


         /// <summary>
         /// Detaches itself before saving, so settings are written once per close. It uses m_Form
         /// rather than sender.
         /// </summary>
         void Form_ProcessInstanceDetailClosed(object sender, EventArgs e)
         {
             if(m_Form != null)
             {
                 m_Form.ProcessInstanceDetailClosed -= Form_ProcessInstanceDetailClosed;
                 SaveFormProfileSettings(m_Form.GetFormSettings());
             }
         }


         /// <summary>
         /// Writes each pair separately; profile keys missing from valueMap are left as they were.
         /// </summary>
         void SaveFormProfileSettings(IDictionary<string, string> valueMap)
         {
            foreach (KeyValuePair<string, string> label in valueMap) 
                ProfileManager.SetValue(m_SettingsNamespace, label.Key, label.Value);
         }


         /// <summary>
         /// Uses the form's current settings only as the list of keys to look up. Only keys that
         /// have a stored profile value are returned, so the form keeps its own defaults for the
         /// others.
         /// </summary>
         IDictionary<string, string> GetFormProfileSettings()
         {
             IDictionary<string, string> dictionary = new Dictionary<string, string>();
             IDictionary<string, string> formSettings = m_Form.GetFormSettings();
             foreach(KeyValuePair<string,string> keyPair in formSettings)
             {
                 string retValue = string.Empty;
                 if (ProfileManager.GetValue(m_SettingsNamespace, keyPair.Key,out retValue) && !dictionary.ContainsKey(keyPair.Key))
                 {
                     dictionary.Add(keyPair.Key,retValue);
                 }
             }
             return dictionary;
         }

        /// <summary>
        /// Also disposes the session that was handed to the constructor.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            if (disposing && m_session != null) 
                m_session.Dispose();
            
            base.Dispose(disposing);
        }
       
    }
}
