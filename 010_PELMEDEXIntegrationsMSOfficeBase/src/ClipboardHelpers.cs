using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;


namespace PELMEDEX.Integrations.MSOffice.Base
{
	/// <summary>
	/// Clipboard access needs an STA thread; these helpers make one when the caller is not on such
	/// a thread, and callers should hold s_clipboardLock so that the shared static state is not
	/// used by two calls at once.
	/// </summary>
	public class ClipboardHelpers
	{
		//
		// This is used on some code that is being run from the outlook
		// interaction history lists.  The fix is to change the apartment state to STA on the
		// thread that consumes this function.  As it is packaged, it will
		// create a thread to do this work, so it can be called
		// from other threads, so long as they subscribe to the lock
		// property to make sure it isn't called concurrently.
		//
		/// <summary>
		/// 
		/// USE OF THESE:  If you call this, you should also call pass in the returned value
		/// to RestoreClipboardSnapshot when you are done with the clipboard to try to
		/// be kind to users who may have stuff on their clipboard, as this is a really
		/// common operation, and some of its sub-uses require that the clipboard be manipulated.
		/// CopyFromScreen is one of these...
		/// </summary>
		public static DataObject GetClipboardSnapshot()
		{
			// Returns null when the clipboard is empty or can't be read; callers treat null as
			// nothing to restore.
			DataObject clipboard = null;

			if ( Thread.CurrentThread.ApartmentState != ApartmentState.STA )
			{
				// The clipboard can only be read from an STA thread, so the read is done on one.
				Thread snapshotThread = new Thread( new ThreadStart( SnapshotStart ) );
				snapshotThread.ApartmentState = ApartmentState.STA;
				s_snapshot = null;
				snapshotThread.Start();
				snapshotThread.Join();
				clipboard = s_snapshot;
				s_snapshot = null;
				return clipboard;
			}

			using ( ScopeTrace s = TraceTopics.ClipboardHelper.scope( "GetClipboardSnapshot" ) )
			{
				try
				{
					IDataObject clip = Clipboard.GetDataObject(); // may be null
					if ( clip != null )
					{
						clipboard = new DataObject();
						string[] formats = clip.GetFormats();
						foreach ( string format in formats )
						{
							// Each format is copied on its own into a new DataObject, so the
							// snapshot does not depend on the clipboard object that was live at
							// the time.
							clipboard.SetData( format, clip.GetData( format ) );
						}
					}
				}
				catch ( Exception e )
				{
					TraceTopics.ClipboardHelper.exception( e, "Exception caught in GetClipboardSnapshot" );
				}
			}
			return clipboard;
		}

		/// <summary>
		/// 
		/// USE OF THESE:  This function MUST be called after GetClipboardSnapshot in order to
		/// both properly set the threading model for some functions on some machines that might
		/// pull from the clipboard, but also because it is easier to write code this way.
		/// </summary>
		public static void RestoreClipboardSnapshot( DataObject ClipboardSnapshot )
		{
			using ( ScopeTrace s = TraceTopics.ClipboardHelper.scope( "RestoreClipboardSnapshot" ) )
			{
				try
				{
					if ( ClipboardSnapshot != null )
					{
						//
						// Here is a really big issue:
						//
						// When running from outlook on some microsoft domain-joined PCs,
						// setting the .net clipboard dataobject ( or pasting from the clipboard in code ),
						// causes an ABANDONED WAIT exception in certain frameworks that are based on the CLR
						// APARTMENTMODEL.  At the time of this writing, it appears that these frameworks
						// are necessary to display the BITMAP on outlook's interaction dropdown lists
						// via the TaskCommandService interface ( in the PELMEDEX.Integrations.MSOffice.Outlook WEBPROXY )
						//
						// We can deal with this by asserting the thread we'll be using as apartment model STA,
						// but we have to start it to do so.  2 choices:
						//   1.  Create the apartment model thread and set it as STA there ( can't create a 
						//       new thread in a non-STA thread because it picks up the bad-mojo-parent-thread
						//       setting ). I am pretty sure about this in the outlook context, but am unsure if
						//       this trick will work in other consumers ( Word, Excel, ACD )
						//   2.  Call this method on an apartment-model-appropriate thread, which is harder
						//       for consumers to do
						//  
						// I am taking door #1
						//
						if ( Thread.CurrentThread.ApartmentState == ApartmentState.STA )
						{
							// The copy flag keeps the data on the clipboard after this process
							// exits.
							Clipboard.SetDataObject( ClipboardSnapshot, true );
						}
						else
						{
							// Only one helper thread is kept at a time; an older one still running
							// is aborted before the new one starts.
							if ( s_clipboardThread != null )
							{
								if ( s_clipboardThread.IsAlive )
								{
									s_clipboardThread.Abort();
								}
							}
							s_clipboardThread = new Thread( new ThreadStart( DataToClipboardStart ) );
							if ( s_clipboardThread != null )
							{
								s_clipboardThread.ApartmentState = ApartmentState.STA;
								// The data goes through static fields because ThreadStart takes no
								// argument; this is why calls must not overlap.
								s_clipData = ClipboardSnapshot;
								s_clipFinished = false;
								s_clipboardThread.Start();
								// Busy-waits until the STA thread sets the done flag, which
								// DataToClipboardStart does even when it fails, so this returns.
								while ( s_clipFinished == false )
								{
									Thread.Sleep( 3 );
								}
							}
							else
							{
								TraceTopics.ClipboardHelper.error( "Unable to create thread to restore clipboard data." );
							}
						}
					}
					else
					{
						TraceTopics.ClipboardHelper.warning( "Null ClipboardSnapshot passed in to RestoreClipboardSnapshot." );
					}
				}
				catch ( Exception e )
				{
					TraceTopics.ClipboardHelper.exception( e, "Exception caught restoring clipboard data snapshot." );
				}
			}
		}

		//
		// This is used as a thread starter, setting
		// the clipdata into the system clipboard
		// from a thread marked as an STA APARTMENTMODEL
		//
		private static Thread s_clipboardThread = null;
		private static object s_clipData = null;
		private static bool s_clipFinished = true;
		private static DataObject s_snapshot = null;

		private static void SnapshotStart()
		{
			s_snapshot = GetClipboardSnapshot();
		}
		/// <summary>
		/// A string used as a lock object; every caller has to lock on this same field, not on an
		/// equal string made some other way.
		/// </summary>
		public static string s_clipboardLock = "ClipLock";

		private static void DataToClipboardStart()
		{
			Thread.CurrentThread.Name = "ClipboardManipulator";
			using ( ScopeTrace s = TraceTopics.ClipboardHelper.scope( "DataToClipboardStart" ) )
			{
				try
				{
					// Unlike the STA path, no copy flag is passed here, so the data is not kept
					// after this process exits.
					Clipboard.SetDataObject( s_clipData );
					TraceTopics.ClipboardHelper.note( "Data successfully transferred to clipboard from STA clipboard thread." );
				}
				catch ( Exception e )
				{
					TraceTopics.ClipboardHelper.exception( e, "Exception caught in clipboard pasting." );
				}
			}
			// Set outside the try so the waiting thread is always let go.
			s_clipFinished = true;
		}

		/// <summary>
		/// You may want to use this one.  It handles clipboard manipulation and restoration
		/// if the caller does not handle it.
		/// </summary>
		public static bool AssignBitmapToButton( Disp_CommandBarButton Btn, Bitmap bmp )
		{
			bool retVal = false;
			using ( TraceTopics.ClipboardHelper.scope( "AssignBitmapToButton(Bitmap Version)" ) )
			{
				TraceTopics.ClipboardHelper.note( "Obtaining Clipboard Lock" );
				lock ( ClipboardHelpers.s_clipboardLock )
				{
					TraceTopics.ClipboardHelper.note( "Obtained Clipboard Lock" );
					// The snapshot is taken before the bitmap takes over the clipboard, and
					// restored after PasteFace, all under the one lock.
					DataObject d = GetClipboardSnapshot();
					retVal = AssignBitmapToButtonCallerHandlesClipboard( Btn, bmp );
					if ( d != null )
					{
						RestoreClipboardSnapshot( d );
					}
				}
				TraceTopics.ClipboardHelper.note( "Releasing Clipboard Lock" );
			}
			return retVal;
		}

		// does the same thing, but doesn't handle the picture copy-to/restore-from clipboard stuff itself.
		// ONLY USE IF YOU MANIPULATE THE CLIPBOARD AS SHOWN IN THE FUNCTION ABOVE.
		public static bool AssignBitmapToButtonCallerHandlesClipboard( Disp_CommandBarButton Btn, Bitmap bmp )
		{
			return AssignBitmapToButtonCallerHandlesClipboard( Btn, bmp, null );
		}
		/// <summary>
		/// The mask argument is taken but not used in this body.
		/// </summary>
		public static bool AssignBitmapToButtonCallerHandlesClipboard( Disp_CommandBarButton Btn, Bitmap bmp, Bitmap mask )
		{
			bool retVal = false;

			using ( TraceTopics.ClipboardHelper.scope( "AssignBitmapToButtonCallerHandlesClipboard (Bitmap Version)" ) )
			{
				if ( Btn != null )
				{
					if ( bmp != null && retVal == false )
					{
						try
						{
							if ( Thread.CurrentThread.ApartmentState == ApartmentState.STA )
							{
								// The bitmap replaces whatever is on the clipboard; the caller has
								// to have taken a snapshot first if the clipboard is to be
								// restored.
								Clipboard.SetDataObject( bmp );
								retVal = true;
							}
							else
							{
								if ( s_clipboardThread != null )
								{
									if ( s_clipboardThread.IsAlive )
									{
										s_clipboardThread.Abort();
									}
								}
								s_clipboardThread = new Thread( new ThreadStart( DataToClipboardStart ) );
								if ( s_clipboardThread != null )
								{
									s_clipboardThread.ApartmentState = ApartmentState.STA;
									s_clipData = bmp;
									s_clipFinished = false;
									s_clipboardThread.Start();
									while ( s_clipFinished == false )
									{
										Thread.Sleep( 3 );
									}
									retVal = true;
								}
								else
								{
									TraceTopics.ClipboardHelper.warning( "Unable to create clipboard thread.  Button pictures will not be shown on interaction history dropdown." );
								}
							}
						}
						catch ( Exception e )
						{
							TraceTopics.ClipboardHelper.exception( e, "Exception caught in PasteFace try/catch in AssicnIconToButton ( bitmap version )" );
							retVal = false;
						}
					}

					if ( retVal )
					{
						// PasteFace reads the image from the clipboard, so it is called only after
						// the bitmap is known to be there.
						Btn.PasteFace();
					}
				}
				else
				{
					TraceTopics.ClipboardHelper.warning( "null button passed in to AssignBitmapToButtonCallerHandlesClipboard.  Nothing to do." );
					retVal = false;
				}
			}

			return retVal;
		}
	}
}
