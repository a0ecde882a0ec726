using System;

namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    /// <summary>
    /// Extends the EventArgs class to expose <see cref="ProcessInstanceData"/>.
    /// This exposure should be made without affecting the encapsulation.
    /// </summary>
    internal class ProcessInstanceDataEventArgs : EventArgs
    {
        /// <summary>
        /// Return the <see cref="ProcessInstanceData"/>.
        /// </summary>
        public ProcessInstanceData ProcessInstanceData { get { return m_ProcessInstanceData; } }

        #region Private members

        /// <summary>
        /// Set only by the constructor, so handlers see the same instance that was raised; it may
        /// be null, and handlers test for that.
        /// </summary>
        private ProcessInstanceData m_ProcessInstanceData;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initialise new instance of <see cref="ProcessInstanceDataEventArgs"/>.
        /// </summary>
        /// <param name="processInstanceData">Active <see cref="ProcessInstanceData"/>.</param>
        public ProcessInstanceDataEventArgs(ProcessInstanceData processInstanceData)
        {
            // Stored by reference; no copy is made here.
            m_ProcessInstanceData = processInstanceData;
        }

        #endregion
    }
}
