using System;

using PELMEDEX.Integrations;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>A client command an integration's button or menu runs through its CallControlBase.</summary>
    public class CallAction
    {
        private CallControlBase m_CallControl;
        private string m_Command;

        public CallAction(CallControlBase p_CallControl, string p_Command)
        {
            m_CallControl = p_CallControl;
            m_Command = p_Command;
        }

        protected CallControlBase CallControl
        {
            get { return m_CallControl; }
        }

        /// <summary>Runs the command; false without a call control (a closed band) or on failure.</summary>
        public virtual bool PerformAction()
        {
            if (m_CallControl == null)
            {
                BaseTraceTopics.IntegrationsBase.warning("CallAction '{}': no call control", m_Command);
                return false;
            }
            try
            {
                m_CallControl.PerformAction(m_Command);
                return true;
            }
            catch (Exception ex)
            {
                BaseTraceTopics.IntegrationsBase.exception(ex, "CallAction '{}'", m_Command);
                return false;
            }
        }
    }
}
