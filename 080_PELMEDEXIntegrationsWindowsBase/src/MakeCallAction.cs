/*
 * Dials the number in NumberToDial through CallControlBase.MakeCall. It returns false when no
 * number is set, when there is no call control, or when the attempt throws.
 */
using System;

using PELMEDEX.Integrations;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>Dials a number from the user's station through the running client.</summary>
    public class MakeCallAction : CallAction
    {
        private string m_NumberToDial;

        public MakeCallAction(CallControlBase p_CallControl)
            : base(p_CallControl, null)
        {
        }

        public string NumberToDial
        {
            get { return m_NumberToDial; }
            set { m_NumberToDial = value; }
        }

        public override bool PerformAction()
        {
            if (CallControl == null || string.IsNullOrEmpty(m_NumberToDial))
            {
                BaseTraceTopics.IntegrationsBase.warning("MakeCallAction: nothing to dial or no call control");
                return false;
            }
            try
            {
                // Surrounding spaces are trimmed first, so " 5551234 " is dialled as "5551234"; an
                // exception is traced and reported as false.
                return CallControl.MakeCall(m_NumberToDial.Trim());
            }
            catch (Exception ex)
            {
                BaseTraceTopics.IntegrationsBase.exception(ex, "MakeCallAction '{}'", m_NumberToDial);
                return false;
            }
        }
    }
}
