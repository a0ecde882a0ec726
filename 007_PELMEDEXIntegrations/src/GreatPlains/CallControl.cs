/*
 * Exposes the Great Plains integration to COM clients. The constructor creates the licensed
 * implementation and wraps it in a CallControlBase. PerformAction and QueryCurrentCallAttribute go
 * through that base, while RegisterCallback goes straight to the implementation, which forwards it
 * to the Great Plains implementation. Every public method catches and traces exceptions rather
 * than letting them escape to the caller.
 */
using System;
using System.Runtime.InteropServices;

using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;

using System.Diagnostics;

namespace PELMEDEX.Integrations.GreatPlains
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CallControl : ICallControl
    {
        private CallControlBase m_Base;
        /// <summary>
        /// This is the same instance handed to m_Base, kept so RegisterCallback can reach its
        /// internal method, which the base does not expose.
        /// </summary>
        private GreatPlainsCallControlLicensedImpl m_Impl;

        /// <summary>
        /// Called when the integration is loaded.
        /// </summary>
        public CallControl()
        {
            Trace.WriteLine("CallControl..ctor");

            TraceTopics.GreatPlains.status("CallControl..ctor");

            m_Impl = new GreatPlainsCallControlLicensedImpl();
            // The implementation must exist before the base is built, because the base receives it
            // in its constructor.
            m_Base = new CallControlBase(m_Impl);
        }

        /// <summary>
        /// Executes a client command.
        /// </summary>
        /// <param name="p_Command"></param>
        public void PerformAction(string p_Command)
        {
            try
            {
                TraceTopics.GreatPlains.status("CallControl.PerformAction: {}", p_Command);
                if (m_Base != null)
                {
                    m_Base.PerformAction(p_Command);
                }
            }
            catch (Exception ex)
            {
                // Swallowing the exception means a failed command only leaves a trace entry, with
                // no error reaching the caller.
                TraceTopics.GreatPlains.exception(ex, "CallControl.PerformAction");
            }
        }

        /// <summary>
        /// Registers a Client Executable object..
        /// </summary>
        /// <param name="p_Callback">The Client Executable object.</param>
        public void RegisterCallback(object p_Callback)
        {
            try
            {
                TraceTopics.GreatPlains.status("CallControl.RegisterCallback");
                if (m_Impl != null)
                {
                    // The callback is registered whether or not a license was granted; a null
                    // callback throws on ToString inside and is caught below.
                    m_Impl.RegisterCallback(p_Callback);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.GreatPlains.exception(ex, "CallControl.RegisterCallback");
            }
        }

        /// <summary>
        /// Query for current call attributes.
        /// </summary>
        /// <param name="p_AttributeName">Attribute name.</param>
        /// <returns>Attribute value.</returns>
        public string QueryCurrentCallAttribute(string p_AttributeName)
        {
            // The empty string is returned when m_Base is null or the query throws.
            string l_ToReturn = string.Empty;

            try
            {
                TraceTopics.GreatPlains.status("CallControl.QueryCurrentCallAttribute");
                if (m_Base != null)
                {
                    l_ToReturn = m_Base.QueryCurrentCallAttribute(p_AttributeName);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.GreatPlains.exception(ex, "CallControl.QueryCurrentCallAttribute");
            }

            return l_ToReturn;
        }
    }
}
