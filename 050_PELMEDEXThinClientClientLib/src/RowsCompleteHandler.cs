using System;
using System.Collections;
using System.Collections.Specialized;

namespace PELMEDEX.ThinClient.ClientLib
{
	internal class RowsCompleteHandler
	{		
		/// <summary>
		/// Compares the local keys in rows p_Start..p_Start+p_NumRows-1 against the server and
		/// queues the resulting adds and removals. Does nothing when the directory has no local
		/// table or p_Start is past its last row, and any failure is traced, not thrown.
		/// </summary>
		public static void RequestCompareKeys(string p_DirectoryName, int p_Start, int p_NumRows, IDirectories directories , HybridDictionary tables, DirectoryUpdateQueue updater)
		{
			try
			{
				string[] keysToCompare=null;

				TableState tableState = tables[p_DirectoryName] as TableState;
				if (tableState != null)
				{
					SortedList currentKeys = tableState.SortedByKeyList;
					int currentLastRow = currentKeys.Count-1;
					if (currentLastRow >= p_Start)
					{
						// Clamps the window to the rows held locally, e.g. 30 keys, p_Start 20,
						// p_NumRows 50 gives end 29 and numRows 10.
						int end = Math.Min(currentLastRow, p_Start + p_NumRows - 1);
						int numRows = end - p_Start + 1;
						keysToCompare = new string[numRows];
						for (int i = 0; i < numRows; i++)
							keysToCompare[i] = (string)currentKeys.GetKey(p_Start + i);
						
						DirectoryContact[] updateItems;
						string[] removedKeyItems;
						int matchedCount;
						bool compareResult = directories.DirectoryCompareKeys(p_DirectoryName, p_Start, keysToCompare, out removedKeyItems, out updateItems, out matchedCount);
						
						if (compareResult)
						{
							// We have results from our compare, queue up updates
							TraceTopics.ClientLibDirectory.status("RequestCompareKeys: Updating DirName={}, Removed={}, Added={}, Matches={}",
								p_DirectoryName, removedKeyItems.Length, updateItems.Length, matchedCount);

							// The queue reads the table set from this field, so it must be set
							// before each AddUpdate.
							updater.m_Tables = tables;
							updater.AddUpdate(new UpdateActionUpdateKeys(p_DirectoryName, updateItems, removedKeyItems));
						}
					}
				}
			}
			catch (Exception e)
			{
				TraceTopics.ClientLibDirectory.exception(e, "RequestCompareKeys Failed");
			}
		} // RequestCompareKeys

		/// <summary>
		/// Handles one batch of rows from the server. Returns true when the caller should request
		/// the next batch, false once the request has been completed or has failed.
		/// </summary>
		public bool RequestRowsComplete( IAsyncResult p_Result, IDirectories directories, HybridDictionary tables, DirectoryUpdateQueue updateQueue)
		{			
			using(TraceTopics.ClientLibDirectory.scope("RowsCompleteHandler::RequestRowsComplete"))
			{
				/// This contains up to 50 rows. New writes will conflict until client library reads all the rows.
				/// Callback function will return false when there are updates left to retrieve
			
				// State that was passed in to app with async request
				RequestRowsState state = (RequestRowsState)p_Result.AsyncState;
				DirectoryResult result;
				DirectoryContact[] contacts;
				bool continueUpdating;
				// When this returns false, result and continueUpdating are not inspected, and the
				// request is completed as failed.
				bool result1 = directories.EndGetDirectoryRows(out result, out contacts, out continueUpdating, p_Result);

				bool didUpdate=false;
				bool callAppCallback=result1;

				// returns true with valid DirectoryResult
				if (result1)
				{
					TraceTopics.ClientLibDirectory.note("RequestRowsComplete for {}", state.Params.DirectoryName);
					switch (result)
					{
						case DirectoryResult.Failed:
							TraceTopics.ClientLibDirectory.error("Directory Failure");
							// Failure completes the request here, so the completion below is
							// skipped to avoid completing twice.
							state.Complete(false);
							callAppCallback=false;
							break;
						case DirectoryResult.Bounds:
							TraceTopics.ClientLibDirectory.error("Bounds result, that should never happen");
							break;
						case DirectoryResult.Contacts:
							TraceTopics.ClientLibDirectory.status("Contact data from server received, updating {} records", contacts.Length);
							updateQueue.m_Tables = tables;
							updateQueue.AddUpdate(new UpdateActionSyncRows(state.Params.DirectoryName, contacts, state.Params.Start, continueUpdating));
							didUpdate=true;
							// Request more rows after completing update
							state.NumRows -= contacts.Length;
							// Advances the window by the rows actually received, so the next
							// request starts after them.
							state.Params.Start += contacts.Length;
							break;
						case DirectoryResult.Hash:
							TraceTopics.ClientLibDirectory.note("Hash result, our data is good!");
							// A matching hash means the whole requested window is current, so it
							// is skipped in full.
							state.NumRows -= state.Params.NumRows;
							state.Params.Start += state.Params.NumRows;
							break;
					}
				}
				else
				{
					state.Complete(false);
				}

				bool returnContinueServerUpdating=false;
				// Bounds falls through with didUpdate false and asks for more, keeping the current
				// window.
				if (callAppCallback)
				{
					// Only useful with Contacts return from server
					if (didUpdate)
					{
						// Need to make certain all updates are done, and queue complete before continuing
						// (server will send data to client threads, and our updateQueue won't protect us)
						System.Threading.ManualResetEvent evt = new System.Threading.ManualResetEvent(false);
						updateQueue.m_Tables = tables;
						updateQueue.AddUpdate(new UpdateActionNotify(evt));
						// Blocks until the queue has applied every update queued so far, since the
						// notify action is queued after them; the next batch must not arrive
						// before the rows are in the table.
						evt.WaitOne();						
					}

					// Continue to get/ask server for more
					if (continueUpdating || result==DirectoryResult.Bounds)
						returnContinueServerUpdating=true;
					else
						state.Complete(true);
				}
				return returnContinueServerUpdating;				
			}
		} // RequestRowsComplete

	} // RowsCompleteHandler class
}
