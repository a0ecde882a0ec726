// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the end of an asynchronous request with its result.
using System;

namespace PELMEDEX.IceLib
{
    public class AsyncCompletedEventArgs<T> : System.ComponentModel.AsyncCompletedEventArgs
    {
        private readonly T m_Result;
        public AsyncCompletedEventArgs(T result, Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { m_Result = result; }

        /// <summary>Throws the request's error, if any.</summary>
        public T Result { get { RaiseExceptionIfNecessary(); return m_Result; } }
    }
}
