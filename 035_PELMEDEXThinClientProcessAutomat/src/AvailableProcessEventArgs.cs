/*
 * Describes one change to a set of process definitions as an event payload: which kind of change
 * happened and which definitions it involved. Instances come only from the four static factories,
 * which check their arguments and then fill the fields. After construction the payload cannot be
 * changed, because its properties are read-only.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    using System;
    using PELMEDEX.IceLib.ProcessAutomation;

    public class AvailableProcessEventArgs : EventArgs
    {
        #region Public constants

        public const string CLASS_NAME = "PELMEDEX.ThinClient.ProcessAutomation.AvailableProcessEventArgs";

        #endregion

        #region Public enums

        /// <summary>
        /// The kind of change, which decides which of Process and ReferenceProcess are filled.
        /// </summary>
        public enum EventTypeEnum
        {
            Cleared,
            Added,
            Replaced,
            Removed,
        }

        #endregion

        #region Public static methods

        /// <summary>
        /// A clear carries no definitions, so both Process and ReferenceProcess are null.
        /// </summary>
        public static AvailableProcessEventArgs Cleared()
        {
            return new AvailableProcessEventArgs(EventTypeEnum.Cleared, null, null);
        }

        /// <summary>
        /// Throws the exception produced by the validation helper when addedProcess is null;
        /// ReferenceProcess stays null.
        /// </summary>
        public static AvailableProcessEventArgs Added(ProcessDefinition addedProcess)
        {
            Exception exception;
            if (!ValidationHelper.IsNotNull(addedProcess, CLASS_NAME, "Added", "addedProcess", out exception))
            {
                throw exception;
            }

            return new AvailableProcessEventArgs(EventTypeEnum.Added, addedProcess, null);
        }

        /// <summary>
        /// Both definitions are required; Process receives the new one and ReferenceProcess the one
        /// it replaces.
        /// </summary>
        public static AvailableProcessEventArgs Replaced(ProcessDefinition newProcess, ProcessDefinition oldProcess)
        {
            Exception exception;
            if (!ValidationHelper.IsNotNull(newProcess, CLASS_NAME, "Updated", "newProcess", out exception))
            {
                throw exception;
            }
            if (!ValidationHelper.IsNotNull(oldProcess, CLASS_NAME, "Updated", "oldProcess", out exception))
            {
                throw exception;
            }

            return new AvailableProcessEventArgs(EventTypeEnum.Replaced, newProcess, oldProcess);
        }

        /// <summary>
        /// Throws when removedProcess is null; the removed definition becomes Process and
        /// ReferenceProcess stays null.
        /// </summary>
        public static AvailableProcessEventArgs Removed(ProcessDefinition removedProcess)
        {
            Exception exception;
            if (!ValidationHelper.IsNotNull(removedProcess, CLASS_NAME, "Removed", "removedProcess", out exception))
            {
                throw exception;
            }

            return new AvailableProcessEventArgs(EventTypeEnum.Removed, removedProcess, null);
        }

        #endregion

        #region Private fields

        private EventTypeEnum _eventType;
        private ProcessDefinition _process;
        /// <summary>
        /// Set only for Replaced events, where it holds the definition that was replaced; null for
        /// every other kind.
        /// </summary>
        private ProcessDefinition _referenceProcess;

        #endregion

        #region Private constructors

        // Private, only called by the static methods.
        private AvailableProcessEventArgs(EventTypeEnum eventType, ProcessDefinition process, ProcessDefinition referenceProcess)
        {
            _eventType = eventType;
            _process = process;
            _referenceProcess = referenceProcess;
        }

        #endregion

        #region Public properties

        public EventTypeEnum EventType
        {
            get
            {
                return _eventType;
            }
        }

        public ProcessDefinition Process
        {
            get
            {
                return _process;
            }
        }

        public ProcessDefinition ReferenceProcess
        {
            get
            {
                return _referenceProcess;
            }
        }

        #endregion
    }
}
