// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the end of an asynchronous query that returns a list.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class QueryCollectionResultCompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        private readonly Collection<T> m_Result;

        public QueryCollectionResultCompletedEventArgs(Collection<T> result, Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
            m_Result = result;
        }

        public Collection<T> Result
        {
            get { RaiseExceptionIfNecessary(); return m_Result; }
        }
    }
}
