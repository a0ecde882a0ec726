// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the end of an asynchronous query that returns one record.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class QueryResultCompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        private readonly T m_Result;

        public QueryResultCompletedEventArgs(T result, Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
            m_Result = result;
        }

        public T Result
        {
            get { RaiseExceptionIfNecessary(); return m_Result; }
        }
    }
}
