// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the end of an asynchronous add: the new record's id.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class NewIdCompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        private readonly T m_Result;

        public NewIdCompletedEventArgs(T result, Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
            m_Result = result;
        }

        public T Id
        {
            get { RaiseExceptionIfNecessary(); return m_Result; }
        }
    }
}
