using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
	/// <summary>
	/// Handles all event handling and management of all downloaded audio files
	/// for the relevant session (based on the Session that the plugin is loaded in).
	/// </summary>
	public class DownloadManager
	{
		private static string _LocalAppData = Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData );
		private static string _SubDir = Path.Combine( "Contoso Software", "VoicemailPlugin" );

		/// <summary>
		/// Gets the base directory for the downloaded voicemail files.
		/// </summary>
		public static string LocalBasePath = Path.Combine( _LocalAppData, _SubDir );

		private static string _FileMapStorageFile = "mapping.xml";

		/// <summary>
		/// Stores filemaps of {VM_and_Attach_ID}, {Local_File_Name}.
		/// </summary>
		private SerializableNameValueCollection _FileMap;
		/// <summary>
		/// Stores the list of VoicemailAttachmentContainer objects that
		/// have either been Enqueue()'d to cancel, or in the process of
		/// being cancelled, but the ProcessDownloads() thread has not cancelled
		/// it yet.
		/// </summary>
		private ArrayList _CancelList;
		/// <summary>
		/// The queue of download requests.
		/// </summary>
		private Queue _DownloadQueue;

		/// <summary>
		/// The thread: ProcessDownloads().
		/// </summary>
		private Thread _Thread;
		/// <summary>
		/// Used by the _Thread thread to wait until it is signaled there is work to be done.
		/// </summary>
		private ManualResetEvent _Mre;

		/// <summary>
		/// Used to generate file names that are generally unique.
		/// </summary>
		private Random _Rand;

		/// <summary>
		/// The currently downloading item.
		/// NULL if thread is not currently downloading anything.
		/// </summary>
		private VoicemailAttachmentContainer _DownloadingContainer;

		/// <summary>
		/// Abort flag for the _Thread thread.
		/// </summary>
		private bool _AbortThread;

		/// <summary>
		/// The singleton static instance.
		/// </summary>
		private static readonly DownloadManager _instance = new DownloadManager();

		/// <summary>
		/// Gets the static instance of the DownloadManager.
		/// </summary>
		/// <value>The instance.</value>
		public static DownloadManager Instance
		{
			get { return _instance; }
		}


		private object syncRoot = new object();

		/// <summary>
		/// Default c'tor.
		/// </summary>
		private DownloadManager()
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope() )
			{
				try
				{
					// Create the base directory
					try
					{
						if ( !Directory.Exists( LocalBasePath ) )
						{
							Directory.CreateDirectory( LocalBasePath );
						}
					}
					catch ( Exception exc )
					{
						TraceTopics.VoicemailPlugin.exception( exc, "Error creating local store directory, continuing: {}", LocalBasePath );
					}

					// Initialize the items we're going to use.
					DateTime now = DateTime.UtcNow;
					// The seed only varies within one hour's worth of clock values, so two
					// instances started at matching times produce the same file-name suffixes;
					// NewLocalFileName relies on the timestamp for most of its uniqueness.
					_Rand = new Random( now.Millisecond + now.Second + now.Minute + now.Hour );
					this._CancelList = new ArrayList();
					this._DownloadQueue = new Queue();
					this._FileMap = new SerializableNameValueCollection();

					// Use ManualResetEvent to signal to all other waiting threads
					// that an event has occurred.
					_Mre = new ManualResetEvent( false );

					// Load prior information.
					LoadState();

					// Create a new thread that will process the queue.
					_Thread = new Thread( new ThreadStart( ProcessDownloads ) );
					try
					{
						// The worker thread does not inherit the UI culture, so it is copied here
						// before Start; culture can only be set before the thread runs, and
						// failure is logged but does not stop the thread from starting.
						_Thread.CurrentCulture = ConnManager.DocSettings.Culture;
						_Thread.CurrentUICulture = ConnManager.DocSettings.UICulture;
					}
					catch ( Exception exc )
					{
						TraceTopics.VoicemailPlugin.exception( exc, "Failed trying to set the culture" );
					}
					_Thread.Start();
				}
				catch ( Exception exc )
				{
					// Rethrowing here makes the static initializer fail, so every later access to
					// Instance throws a TypeInitializationException.
					TraceTopics.VoicemailPlugin.exception( exc );
					throw;
				}
			}
		}

		/// <summary>
		/// Sets the abort flag and signals the event so a worker blocked in WaitOne wakes and sees
		/// the flag; after a 100 ms grace period the thread is aborted regardless of whether it has
		/// already exited.
		/// </summary>
		public void Shutdown()
		{
			try
			{
				// Signal the thread to abort
				_AbortThread = true;
				_Mre.Set();

				// Give it time to exit
				if ( _Thread != null )
				{
					_Thread.Join( 100 );

					// Kill it if not done.
					_Thread.Abort();
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Loads the state of all downloaded items from file.
		/// </summary>
		private void LoadState()
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope( "DownloadManager.LoadState" ) )
			{
				try
				{
					string storageFile = Path.Combine( LocalBasePath, _FileMapStorageFile );
					TraceTopics.VoicemailPlugin.verbose( "Reading FileMap from storage file: {}", storageFile );

					// A missing mapping file leaves the empty map created in the constructor,
					// which is the normal first-run state.
					if ( File.Exists( storageFile ) )
					{
						XmlSerializer ser = new SerializableNameValueCollectionSerializer();
						TextReader tr = new StreamReader( storageFile, System.Text.Encoding.UTF8 );

						// The reader is not closed if Deserialize throws, so a corrupt mapping
						// file can stay open until finalization.
						SerializableNameValueCollection tmp = ser.Deserialize( tr ) as SerializableNameValueCollection;
						tr.Close();

						if ( tmp != null )
						{
							TraceTopics.VoicemailPlugin.note( "Initializing file map with loaded values" );
							_FileMap = ReconcileFileMap( tmp );
						}
					}
					else
					{
						TraceTopics.VoicemailPlugin.verbose( "FileMap storage file does not exist, nothing to load" );
					}
				}
				catch ( System.Exception exc )
				{
					TraceTopics.VoicemailPlugin.exception( exc, "Error reading/loading saved state" );
				}
			}
		}
		/// <summary>
		/// Reconciles the file map that is read from file so that only maps that came back as valid actually get added.
		/// </summary>
		/// <param name="map">The map.</param>
		/// <returns></returns>
		private SerializableNameValueCollection ReconcileFileMap( SerializableNameValueCollection map )
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope() )
			{
				TraceTopics.VoicemailPlugin.status( "Reconciling {} items", map.Count );
				SerializableNameValueCollection recon = new SerializableNameValueCollection( map.Count );

				foreach ( string key in map )
				{
					// The map holds paths relative to LocalBasePath, but the reconciled entries
					// store the combined absolute path; Path.Combine later returns the absolute
					// path unchanged because a rooted second argument wins.
					string fname = Path.Combine( LocalBasePath, map[key] );
					if ( File.Exists( fname ) )
					{
						recon.Add( key, fname );
					}
				}

				TraceTopics.VoicemailPlugin.status( "Reconciled items, {} existed", recon.Count );
				return recon;
			}
		}

		/// <summary>
		/// Saves the state of all downloaded items to file.
		/// </summary>
		public void SaveState()
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope( "DownloadManager.SaveState" ) )
			{
				try
				{
					// With an empty map the cache directory is emptied instead of written, which
					// also deletes any existing mapping.xml and every stray file in the folder.
					if ( _FileMap.Count > 0 )
					{
						if ( !Directory.Exists( LocalBasePath ) )
						{
							Directory.CreateDirectory( LocalBasePath );
						}

						string storageFile = Path.Combine( LocalBasePath, _FileMapStorageFile );
						TraceTopics.VoicemailPlugin.verbose( "Writing FileMap to storage file: {}", storageFile );

						XmlSerializer ser = new SerializableNameValueCollectionSerializer();
						TextWriter tw = new StreamWriter( storageFile, false, System.Text.Encoding.UTF8 );

						ser.Serialize( tw, _FileMap );
						tw.Close();
					}
					else
					{
						// CreateDirectory returns the existing directory when it is already
						// present, so this also works as a lookup.
						System.IO.DirectoryInfo di = Directory.CreateDirectory( LocalBasePath );
						FileInfo[] files = di.GetFiles();

						foreach ( FileInfo file in files )
						{
							try
							{
								file.Delete();
							}
							catch ( Exception exc )
							{
								TraceTopics.VoicemailPlugin.note( "File ({}) unable to be deleted, ignoring and moving on: {}", file.Name, exc.Message );
							}
						}
					}
				}
				catch ( System.Exception exc )
				{
					TraceTopics.VoicemailPlugin.exception( exc, "Error writing/saving state" );
				}
			}
		}


		#region Events
		/// <summary>
		/// Fires when a voicemail download is starting.
		/// </summary>
		public event DownloadEventHandler DownloadStarted;
		/// <summary>
		/// Fires when a voicemail download transaction has completed (success or fail).
		/// </summary>
		public event DownloadEventHandler DownloadCompleted;
		/// <summary>
		/// Fires when a voicemail attachment is successfully downloaded OR is being removed locally.
		/// To determine what type of event, see the HasLocalFile property of the event arguments passed 
		/// along with this event.  See also OnLocalFileChanged().
		/// </summary>
		public event VoicemailAttachmentContainerEventHandler LocalFileChanged;
		/// <summary>
		/// Fires when a voicemail attachment is being deleted.  
		/// </summary>
		public event VoicemailAttachmentContainerEventHandler RemovingLocalFile;

		/// <summary>
		/// Called when a voicemail download is starting.
		/// </summary>
		/// <param name="e">Event Args</param>
		private void OnDownloadStarted( DownloadEventArgs e )
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope( "DownloadManager.OnDownloadStarted" ) )
			{
				// We don't want to take a chance that events might not fire because of an exception.
				try
				{
					// The handler field is read twice; an unsubscribe on another thread between
					// the null check and the call can raise a NullReferenceException, which the
					// catch below only logs.
					if ( DownloadStarted != null )
					{
						DownloadStarted( this, e );
					}
				}
				catch ( Exception exc )
				{
					TraceTopics.VoicemailPlugin.exception( exc, "Exception thrown by DownloadStarted event handler" );
				}
			}
		}
		/// <summary>
		/// Called when a voicemail download transaction has completed (success or fail).
		/// </summary>
		/// <param name="e">Event Args</param>
		private void OnDownloadCompleted( DownloadEventArgs e )
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope( "DownloadManager.OnDownloadCompleted" ) )
			{
				// We don't want to take a chance that events might not fire because of an exception.
				try
				{
					if ( DownloadCompleted != null )
					{
						DownloadCompleted( this, e );
					}
				}
				catch ( Exception exc )
				{
					TraceTopics.VoicemailPlugin.exception( exc, "Exception thrown by DownloadCompleted event handler" );
				}
			}
		}
		/// <summary>
		/// Called when a voicemail attachment is successfully downloaded OR is being removed locally.
		/// To determine what type of event, see the HasLocalFile property of the event arguments passed 
		/// along with this event.  See also OnRemovingLocalFile().
		/// </summary>
		/// <param name="e">Event Args</param>
		private void OnLocalFileChanged( VoicemailAttachmentContainerEventArgs e )
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope( "DownloadManager.OnLocalFileChanged" ) )
			{
				// We don't want to take a chance that events might not fire because of an exception.
				try
				{
					if ( LocalFileChanged != null )
					{
						LocalFileChanged( this, e );
					}
				}
				catch ( Exception exc )
				{
					TraceTopics.VoicemailPlugin.exception( exc, "Exception thrown by LocalFileChanged event handler" );
				}
			}
		}
		/// <summary>
		/// Called when a voicemail attachment is being deleted.  
		/// </summary>
		/// <param name="e">Event Args</param>
		private void OnRemovingLocalFile( VoicemailAttachmentContainerEventArgs e )
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope( "DownloadManager.OnRemovingLocalFile" ) )
			{
				// We don't want to take a chance that events might not fire because of an exception.
				try
				{
					if ( RemovingLocalFile != null )
					{
						RemovingLocalFile( this, e );
					}
				}
				catch ( Exception exc )
				{
					TraceTopics.VoicemailPlugin.exception( exc, "Exception thrown by RemovingLocalFile event handler" );
				}
			}
		}

		#endregion

		#region Query
		/// <summary>
		/// Get the local absolute file name (if one exists) for the given VoicemailAttachmentContainer object.
		/// </summary>
		/// <value>The local file name.</value>
		public string this[ VoicemailAttachmentContainer container ]
		{
			get
			{
				string localAbsFile = string.Empty;

				string key = CreateFileMapKey( container );
				// An empty key means the container, its message or its attachment was null; the
				// indexer then returns string.Empty rather than a path.
				if ( key.Length > 0 )
				{
					string relLocalFile = string.Empty;
					lock ( _FileMap.SyncRoot )
					{
						relLocalFile = _FileMap[ key ];
					}

					// It is possible that the key was valid, but the string returned was null,
					// and not string.Empty.
					if ( relLocalFile == null )
					{
						relLocalFile = string.Empty;
					}

					// With an empty relative name this combines to the base directory itself,
					// which File.Exists reports as false, so the stale key is removed.
					localAbsFile = Path.Combine( LocalBasePath, relLocalFile );
					if ( !File.Exists( localAbsFile ) )
					{
						// If the file doesn't exist, remove the key from the collection and return NULL for 
						// the value.
						localAbsFile = string.Empty;

						lock ( _FileMap.SyncRoot )
						{
							_FileMap.Remove( key );
						}
					}
				}

				return localAbsFile;
			}
		}

		/// <summary>
		/// Checks to see if the given attachment is currently enqeued for download, or currently being processed.
		/// </summary>
		/// <param name="container">Container to search for.</param>
		/// <returns>TRUE if item is enqueued or currently being processed, FALSE otherwise.</returns>
		public bool IsEnqueued( VoicemailAttachmentContainer container )
		{
			bool ret;
			// Lock order here is queue then syncRoot; other paths take syncRoot alone, so no path
			// takes them in the reverse order.
			lock ( _DownloadQueue.SyncRoot )
			{
				ret = _DownloadQueue.Contains( container );
				if ( !ret )
				{
					lock ( syncRoot )
					{
						// Equals on the container, not the possibly null field, so a null current
						// download simply compares false.
						if ( container.Equals( this._DownloadingContainer ) )
						{
							ret = true;
						}
					}
				}
			}
			return ret;
		}
		#endregion

		#region Actions
		/// <summary>
		/// Queues an item for download.  Waits until the queue is safe to access, and simply returns if an exception occurs.
		/// </summary>
		/// <param name="container">Item to download.</param>
		public void Enqueue( VoicemailAttachmentContainer container )
		{
			lock ( _DownloadQueue.SyncRoot )
			{
				// Duplicates are rejected using the queue's Contains, which relies on the
				// container's Equals.
				if ( !_DownloadQueue.Contains( container ) )
				{
					_DownloadQueue.Enqueue( container );
					// Wakes the worker; the worker resets the event before draining, so an item
					// enqueued during a drain is still picked up by the dequeue loop.
					_Mre.Set();
				}
			}
		}

		/// <summary>
		/// Cancels the download of the given container.
		/// </summary>
		/// <param name="container">Container to cancel.</param>
		public void CancelDownload( VoicemailAttachmentContainer container )
		{
			// We can only cancel the current container item if it is being
			// downloaded.
			lock ( syncRoot )
			{
				// Only the item currently being saved can be cancelled through the message;
				// anything else is recorded and skipped when the worker dequeues it.
				if ( container.Equals( this._DownloadingContainer ) )
				{
					container.Message.CancelSaveAsFile( container.Attachment );
					return;
				}
			}

			lock ( _CancelList.SyncRoot )
			{
				if ( !_CancelList.Contains( container ) )
				{
					// An item that is neither queued nor downloading stays in the cancel list and
					// will be skipped if it is enqueued later.
					_CancelList.Add( container );
				}
			}
		}

		/// <summary>
		/// Removes the local copy of the given container (if there is a local copy).
		/// </summary>
		/// <param name="container">Item to remove from local system.</param>
		public void RemoveLocalCopy( VoicemailAttachmentContainer container )
		{
			RemoveLocalCopy( container, true );
		}

		/// <summary>
		/// Removes the local copy of the given container (if there is a local copy).
		/// </summary>
		/// <param name="container">Item to remove from local system.</param>
		/// <param name="fireEvents">TRUE to fire events, FALSE otherwise.</param>
		public void RemoveLocalCopy( VoicemailAttachmentContainer container, bool fireEvents )
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope( "DownloadManager.RemoveLocalCopy" ) )
			{
				string key = CreateFileMapKey( container );
				string localFileName = string.Empty;
				lock ( _FileMap.SyncRoot )
				{
					// The entry is taken out of the map before the file is deleted, so readers
					// stop seeing it even if the delete fails.
					if ( ( _FileMap[ key ] != null ) && ( _FileMap[ key ].Length > 0 ) )
					{
						localFileName = _FileMap[ key ];
						_FileMap.Remove( key );

					}
				}

				if ( localFileName.Length > 0 )
				{
					try
					{
						if ( File.Exists( Path.Combine( LocalBasePath, localFileName ) ) )
						{
							// RemovingLocalFile fires before the delete so handlers can release
							// the file, for example stop playback.
							OnRemovingLocalFile( new VoicemailAttachmentContainerEventArgs( container ) );
							File.Delete( Path.Combine( LocalBasePath, localFileName ) );
						}
					}
					catch ( Exception exc )
					{
						TraceTopics.VoicemailPlugin.exception( exc, "Error removing local file name for VoicemailAttachmentContainer: {}", container.ToString() );
					}
				}

				if ( fireEvents )
				{
					// LocalFileChanged fires even when there was no local copy, so listeners
					// should check the current state rather than assume a removal.
					OnLocalFileChanged( new VoicemailAttachmentContainerEventArgs( container ) );
				}
			}
		}
		#endregion

		#region Thread
		/// <summary>
		/// Worlk function for the download thread to process items from the queue.
		/// </summary>
		private void ProcessDownloads()
		{
			using ( ScopeTrace t = TraceTopics.VoicemailPlugin.scope( "DownloadManager.ProcessDownloads" ) )
			{
				// Continue until signaled to abort
				try
				{
					while ( !_AbortThread )
					{
						// Initialize the state and prepare the for the next loop through.
						_Mre.Reset();

						// Retrieve the next item to process from the queue.
						VoicemailAttachmentContainer thisContainer = null;
						lock ( _DownloadQueue.SyncRoot )
						{
							if ( _DownloadQueue.Count > 0 )
							{
								thisContainer = _DownloadQueue.Dequeue() as VoicemailAttachmentContainer;
							}
						}

						// Process items from the queue until it is empty (or 1 null item).
						while ( thisContainer != null )
						{
							// Check to see whether it is cancelled BEFORE the 
							// download has started.
							bool cancelled = false;
							lock ( _CancelList.SyncRoot )
							{
								// A cancel that arrives after dequeue but before
								// _DownloadingContainer is set lands in the cancel list after this
								// check, so that download proceeds.
								if ( _CancelList.Contains( thisContainer ) )
								{
									_CancelList.Remove( thisContainer );
									cancelled = true;
									TraceTopics.VoicemailPlugin.verbose( "Skipping voicemail download (cancelled){}{}", Environment.NewLine, thisContainer.ToString() );
								}
							}

							// Download the item.
							if ( !cancelled )
							{
								// Determine a unique file name to save the file as.
								string localFile = NewLocalFileName();
								string localAbsFile = Path.Combine( LocalBasePath, localFile );
								TraceTopics.VoicemailPlugin.verbose( "Downloading voicemail to local file: {}{}{}", localAbsFile, Environment.NewLine, thisContainer.ToString() );

								lock ( syncRoot )
								{
									// Publishing the current item lets CancelDownload and
									// IsEnqueued see it; between dequeue and this assignment the
									// item is in neither place.
									this._DownloadingContainer = thisContainer;
								}
								OnDownloadStarted( new DownloadEventArgs( thisContainer ) );

								// Set defaults so that if it fails in a weird way, we still
								// recover cleanly.
								bool success = false;
								bool fireCompleted = true;

								// Now download the item to the file.
								try
								{
									// The final argument is passed as true; a false result,
									// including a cancellation, goes to the failure branch that
									// deletes any partial file.
									success = thisContainer.Message.SaveAsFile( thisContainer.Attachment, localAbsFile, true );
								}
								catch ( PELMEDEX.IceLib.IceLibException icex )
								{
									// An IceLib error is reported as a cancelled completion
									// carrying the exception, and no map entry is written or
									// removed; any partial file stays on disk without a mapping.
									fireCompleted = false;
									OnDownloadCompleted( new DownloadEventArgs( thisContainer, true, icex ) );
								}
								catch ( Exception exc )
								{
									TraceTopics.VoicemailPlugin.exception( exc, "Error downloading voicemail{}{}", Environment.NewLine, thisContainer.ToString() );
								}

								// Make sure if fireCompleted is FALSE, that we don't bother processing
								// anymore since the downloaded filed did not succeed and events were
								// already fired.
								if ( fireCompleted )
								{
									string key = CreateFileMapKey( thisContainer );

									if ( success )
									{
										lock ( _FileMap.SyncRoot )
										{
											// The map keeps only the relative name, for example
											// "VM_20240101_120000_42.wav", so LoadState can rebase
											// it under LocalBasePath.
											_FileMap[ key ] = localFile;
										}
										OnDownloadCompleted( new DownloadEventArgs( thisContainer, false ) );
									}
									else
									{
										if ( File.Exists( localAbsFile ) )
										{
											try
											{
												OnRemovingLocalFile( new VoicemailAttachmentContainerEventArgs( thisContainer ) );
												File.Delete( localAbsFile );
											}
											catch ( Exception exc )
											{
												TraceTopics.VoicemailPlugin.exception( exc, "Unable to remove unsuccessfully downloaded Voicemail{}{}",
													Environment.NewLine, thisContainer.ToString() );
											}
										}
										lock ( _FileMap.SyncRoot )
										{
											_FileMap.Remove( key );
										}
										OnDownloadCompleted( new DownloadEventArgs( thisContainer, true ) );
									}
								}

								lock ( syncRoot )
								{
									// Cleared after all completion events so IsEnqueued stays true
									// until listeners have been told.
									this._DownloadingContainer = null;
								}
							}
							else
							{
								// An actual DownloadCompleted event never actually fired, so we have to 
								// fire it separately.
								OnDownloadCompleted( new DownloadEventArgs( thisContainer, true ) );
							}

							// Now get the next item.
							thisContainer = null;
							lock ( _DownloadQueue.SyncRoot )
							{
								if ( _DownloadQueue.Count > 0 )
								{
									thisContainer = _DownloadQueue.Dequeue() as VoicemailAttachmentContainer;
								}
							}
						}

						// Nothing left to do, wait until some is queued again.
						_Mre.WaitOne();
					}
				}
				catch ( ThreadAbortException )
				{
					// We are being aborted, do nothing and let the code end
					// without hassle.
				}
				catch ( ThreadInterruptedException )
				{
					// We are being aborted, do nothing and let the code end
					// without hassle.
				}
				catch ( Exception exc )
				{
					try
					{
						TraceTopics.VoicemailPlugin.exception( exc, "Error caught in ProcessDownloads thread." );
					}
					catch
					{
						// Ignore
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Determines a unique file name to save the file as.
		/// </summary>
		/// <returns>Unique local file name for a voicemail attachment.</returns>
		private string NewLocalFileName()
		{
			StringBuilder localFile = new StringBuilder( "VM_" );
			localFile.Append( DateTime.UtcNow.ToString( "yyyyMMdd_HHmmss_" ) );
			// Next(9999) yields 0..9998, so two downloads in the same second have about a one in
			// ten thousand chance of the same name, and the later one overwrites the earlier file.
			localFile.Append( this._Rand.Next( 9999 ).ToString() );
			localFile.Append( ".wav" );
			return localFile.ToString();
		}

		/// <summary>
		/// Creates the file map key for the given VoicemailAttachmentContainer object.
		/// </summary>
		/// <param name="container">Container to create key for.</param>
		/// <returns>Key for the given container, or string.Empty if the key could not be created.</returns>
		private static string CreateFileMapKey( VoicemailAttachmentContainer container )
		{
			if ( ( container != null ) && ( container.Message != null ) && ( container.Attachment != null ) )
			{
				// Key format is "messageId|attachmentId", for example "123|2"; these ids must not
				// contain '|' or two different pairs could collide.
				return string.Format( "{0}|{1}", container.Message.Id, container.Attachment.Id );
			}
			else
			{
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// Event args for voicemail attachment events.
	/// </summary>
	public class VoicemailAttachmentContainerEventArgs : EventArgs
	{
		/// <summary>
		/// Stores the Container.
		/// </summary>
		private VoicemailAttachmentContainer _Container;

		/// <summary>
		/// Gets the VoicemailAttachmentContainer.
		/// </summary>
		/// <value>The container.</value>
		public VoicemailAttachmentContainer VoicemailAttachmentContainer
		{
			get { return _Container; }
		}

		/// <summary>
		/// Public c'tor
		/// </summary>
		/// <param name="container">The VoicemailAttachmentContainer item associated with these events.</param>
		public VoicemailAttachmentContainerEventArgs( VoicemailAttachmentContainer container )
		{
			this._Container = container;
		}
	}
	/// <summary>
	/// Event args for download events.
	/// </summary>
	public class DownloadEventArgs : VoicemailAttachmentContainerEventArgs
	{
		/// <summary>
		/// Stores whether or not the download was cancelled (NOT the file was removed).
		/// </summary>
		private bool _Cancelled;

		/// <summary>
		/// Stores an Exception if it was thrown while downloading the file.
		/// </summary>
		private Exception _Error;

		/// <summary>
		/// Gets whether the download was cancelled or not.
		/// </summary>
		/// <value><c>true</c> if this instance is cancelled; otherwise, <c>false</c>.</value>
		public bool Cancelled
		{
			get { return _Cancelled; }
		}

		/// <summary>
		/// Gets the Exception thrown, or NULL if no Exception.
		/// </summary>
		/// <value>The error.</value>
		public Exception Error
		{
			get { return _Error; }
		}

		/// <summary>
		/// Default c'tor.
		/// </summary>
		/// <param name="container">The VoicemailAttachmentContainer item associated with these events.</param>
		public DownloadEventArgs( VoicemailAttachmentContainer container )
			: base( container )
		{
			this._Cancelled = false;
			this._Error = null;
		}
		/// <summary>
		/// C'tor identifying if the download was cancelled.
		/// </summary>
		/// <param name="container">The VoicemailAttachmentContainer item associated with these events.</param>
		/// <param name="cancelled">TRUE if download was cancelled, FALSE otherwise.</param>
		public DownloadEventArgs( VoicemailAttachmentContainer container, bool cancelled )
			: base( container )
		{
			this._Cancelled = cancelled;
			this._Error = null;
		}
		/// <summary>
		/// C'tor identifying if the download was cancelled and if there is an error.
		/// </summary>
		/// <param name="container">The VoicemailAttachmentContainer item associated with these events.</param>
		/// <param name="cancelled">TRUE if download was cancelled, FALSE otherwise.</param>
		/// <param name="error">NULL if no error occurred.</param>
		public DownloadEventArgs( VoicemailAttachmentContainer container, bool cancelled, Exception error )
			: base( container )
		{
			this._Cancelled = cancelled;
			this._Error = error;
		}
	}
}
