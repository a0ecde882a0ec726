/*
 * Tracks one asynchronous request for directory rows and serves as its IAsyncResult, and it never
 * reports synchronous completion. Complete records the outcome, signals Event and sets Done. If a
 * callback is set, Complete then runs it on a thread-pool thread.
 */
using System;
using System.Threading;

namespace PELMEDEX.ThinClient.ClientLib
{
	internal class RequestRowsState : IAsyncResult 
	{
		public RequestRowsState(GetRowsParameters p_Params, int p_NumRows)
		{
			this.Params = p_Params;
			this.NumRows = p_NumRows;
		}

		public GetRowsParameters Params;
		public int NumRows;
		public ManualResetEvent Event = new ManualResetEvent(false);
		public bool Success;
		public AsyncCallback Callback;
		public object CallbackState;
		public bool Done;

		public void Complete(bool p_Success)
		{
			this.Success = p_Success;
			// Event is set before Done, so a waiter woken by the handle can briefly still see
			// IsCompleted as false.
			this.Event.Set();
			this.Done = true;

			if (Callback != null)
			{
				ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessAsyncCallback));
			}
		}

		private void ProcessAsyncCallback(object p_State)
		{
			this.Callback(this);
		}

		public object AsyncState
		{
			get { return this.CallbackState; }
		}
		public WaitHandle AsyncWaitHandle
		{
			get { return this.Event; }
		}
		public bool CompletedSynchronously
		{
			get { return false; }
		}
		public bool IsCompleted
		{
			get { return this.Done; }
		}
	} // RequestRowsState class
}
