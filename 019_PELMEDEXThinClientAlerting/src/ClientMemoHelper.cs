using System;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// This is a collection of helper methods to assist the client with displaying an incoming ClientMemo notification.
	/// </summary>
	public class ClientMemoHelper
	{
		/// <summary>
		/// Takes the supplied <see cref="ClientMemoStruct"/> object as an argument and determines if it contains sound information.
		/// If it does, this method will attempt to play the sound to the client by going through the Windows Multimedia API.
		/// </summary>
		/// <param name="memo">The incoming client memo.</param>
		public static void PlayClientMemoSoundIfNeeded( ClientMemoStruct memo )
		{
			using( TraceTopics.Alerting.scope("PlayClientMemoSoundIfNeeded") )
			{
				try
				{
					if( memo != null )
					{
						// Null or empty Sound means there is nothing to play and only a trace note
						// is written.
						if( memo.Sound != null && memo.Sound != String.Empty )
						{
							TraceTopics.Alerting.status("ClientMemo has sound of '{}' defined.", memo.Sound );
                            // Sound is a file name relative to the Resources folder under the
                            // client directory, e.g. "ding.wav" becomes "<client
                            // dir>\Resources\ding.wav".
                            string fullSoundPath = String.Format( @"{0}\Resources\{1}", ProcessInfo.GetInteractionClientDirectory(), memo.Sound );

							TraceTopics.Alerting.status("The client will now play '{}'", fullSoundPath );

                            // Async returns at once without waiting for the sound to finish; the
                            // result is only traced.
                            bool result = WinMM.PlaySound( fullSoundPath, System.IntPtr.Zero, WinMM.SoundFlags.SND_ASYNC | WinMM.SoundFlags.SND_FILENAME );

							TraceTopics.Alerting.status("PlaySound returned {}", result );
						}
						else
						{
							TraceTopics.Alerting.note("No sound was specified to play on the client memo.");
						}
					}
					else
					{
						TraceTopics.Alerting.verbose("Nothing to do.  The incoming client memo was null.");
					}
				}
				catch( Exception ex )
				{
					TraceTopics.Alerting.exception( ex, "Exception caught in PlayClientMemoSoundIfNeeded" );
				}
			}
		}

	}
}
