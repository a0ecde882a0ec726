/*
 * Wraps a second asynchronous operation so that callers see one IAsyncResult. Completion is
 * signalled through Event, either by SetCompletedSynchronously or by WaitComplete. WaitComplete
 * must get an inner result whose AsyncState is this object; it then runs the callback and traces
 * any exception the callback throws. The IntermediateResult getter blocks until the inner result
 * has been set, so IsCompleted can wait on it.
 */
using System;
using System.Threading;

namespace PELMEDEX.ThinClient
{
	internal class IntermediateWaitState :  IAsyncResult
	{
		private IAsyncResult				m_IntermediateResult;
		private ManualResetEvent			m_IntermediateResultAvailable = new ManualResetEvent(false);

		public object						State;
		public ManualResetEvent				Event = new ManualResetEvent(false);
		public bool							Success;
		public AsyncCallback				Callback;

		public IntermediateWaitState(AsyncCallback p_Callback, object p_State)
		{
			this.Callback = p_Callback;
			this.State = p_State;
		}

		public void SetCompletedSynchronously()
		{
			// Setting the inner result to this object is what marks synchronous completion. It
			// also releases any thread waiting in the IntermediateResult getter.
			this.IntermediateResult = this;
			this.Event.Set();
		}

		private bool GetCompletedSynchronously()
		{
			return (m_IntermediateResult == this);
		}

		public static void WaitComplete(IAsyncResult p_Result)
		{
			IntermediateWaitState state = p_Result.AsyncState as IntermediateWaitState;
			state.Event.Set();
			if (state.Callback != null)
			{
				try
				{
					state.Callback(state);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(String.Format("Unexpected exception while executing AsyncCallback: {0}", ex.Message));
				}
			}
		}
		public object AsyncState
		{
			get { return this.State; }
		}
		public WaitHandle AsyncWaitHandle
		{
			get { return this.Event; }
		}
		public bool CompletedSynchronously
		{
			get { return this.GetCompletedSynchronously(); }
		}

		public bool IsCompleted
		{
			get 
			{
				return (this.CompletedSynchronously || this.IntermediateResult.IsCompleted);
			}
		}
		public IAsyncResult IntermediateResult
		{
			get 
			{
				m_IntermediateResultAvailable.WaitOne();
				return m_IntermediateResult; 
			}
			set 
			{ 
				m_IntermediateResult = value;  
				m_IntermediateResultAvailable.Set();
			}
		}
	}
}
