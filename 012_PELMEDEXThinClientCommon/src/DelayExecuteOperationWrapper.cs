using System;
using System.Collections;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>
    /// The DelayExecuteOperationWrapper class is used to wrap a delegate and arguments to be passed to the delegate. 
    /// This wrapper is then queued up in a List or Queue and executed in another fashion.  
    /// </summary>
    public class DelayExecuteOperationWrapper
    {
        private Delegate _delegateToExecute;
        /// <summary>
        /// A delegate that will be invoked.
        /// </summary>
        public Delegate DelegateToExecute
        {
            get
            {
                return _delegateToExecute;
            }
            set
            {
                _delegateToExecute = value;
            }
        }

        private object[] _parameters;
        /// <summary>
        /// An Array of parameters that will be passed to the delegate.
        /// </summary>
        public object[] Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }

        /// <summary>
        /// Holds a delegate and its arguments so the call can run later, for example from a queue.
        /// Both properties stay writable after construction, so a queued wrapper can still be
        /// changed before it runs.
        /// </summary>
        public DelayExecuteOperationWrapper(Delegate delegateToExecute, params object[] parameters)
        {
            _delegateToExecute = delegateToExecute;
            // Called with no extra arguments, this is an empty array. Called with an explicit
            // null, it is null.
            _parameters = parameters;
        }
    }//End class DelayExecuteOperationWrapper
}//End namespace
