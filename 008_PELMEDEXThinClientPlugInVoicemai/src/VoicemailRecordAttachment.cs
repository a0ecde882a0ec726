namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    using System;

    using PELMEDEX.IceLib.Interactions;
    using PELMEDEX.IceLib.UnifiedMessaging;



    /// <summary>
	/// Enumeration description.
	/// </summary>
	public sealed class EnumConverter
	{
		private EnumConverter()
		{}

		/// <summary>
		/// Unknown enum values map to an empty string, not an exception, unlike the reverse
		/// conversion.
		/// </summary>
		public static string ToString( PlaybackDevice device )
		{
			switch( device )
			{
				case PlaybackDevice.PCSpeakers:
					return Localization.LoadString( "ENUM_PLAYBACKDEVICE_PCSPEAKERS" );

				case PlaybackDevice.RemoteTelephone:
					return Localization.LoadString( "ENUM_PLAYBACKDEVICE_REMOTETELEPHONE" );

				case PlaybackDevice.TelephoneHandset:
					return Localization.LoadString( "ENUM_PLAYBACKDEVICE_TELEPHONEHANDSET" );
			}

			return string.Empty;
		}

		public static PlaybackDevice ToPlaybackDevice( string device )
		{
			using( TraceTopics.VoicemailPlugin.scope( "EnumConverter.ToPlaybackDevice" ) )
			{
				// Matching uses the localized display text, case-insensitive, so it only
				// round-trips strings produced by ToString under the same UI language.
				if( string.Compare( device, Localization.LoadString( "ENUM_PLAYBACKDEVICE_PCSPEAKERS" ), true ) == 0 )
				{
					TraceTopics.VoicemailPlugin.verbose( "Return: {}", PlaybackDevice.PCSpeakers );
					return PlaybackDevice.PCSpeakers;
				}
				else if( string.Compare( device, Localization.LoadString( "ENUM_PLAYBACKDEVICE_REMOTETELEPHONE" ), true ) == 0 )
				{
					TraceTopics.VoicemailPlugin.verbose( "Return: {}", PlaybackDevice.RemoteTelephone );
					return PlaybackDevice.RemoteTelephone;
				}
				else if( string.Compare( device, Localization.LoadString( "ENUM_PLAYBACKDEVICE_TELEPHONEHANDSET" ), true ) == 0 )
				{
					TraceTopics.VoicemailPlugin.verbose( "Return: {}", PlaybackDevice.TelephoneHandset );
					return PlaybackDevice.TelephoneHandset;
				}
				else
				{
					// NOTE: An exception will be thrown if the string doesn't match
					// any of the items above, which may be bad IF we actually
					// hit this case... but shouldn't happen in the vast majority
					// of cases since the "device" names passed in should ONLY be
					// in the above list.
					TraceTopics.VoicemailPlugin.error( "Unrecognized device: {}", device );
					throw new ArgumentException( "Unrecognized device", "device" );
				}
			}
		}
	}


	/// <summary>
	/// Registry operations.
	/// </summary>
	public sealed class Registry
	{
		private static bool directXChecked = false;
		private static bool directX9OrHigher = false;
		private Registry()
		{}

		/// <summary>
		/// Returns whether DirectX 9.0 (4.09?) is installed on the machine.
		/// </summary>
		/// <returns>TRUE if DirectX version installed is >= 9.0, FALSE otherwise.</returns>
		public static bool IsDirectX9OrHigher()
		{
			using( TraceTopics.VoicemailPlugin.scope( "Registry.IsDirectX9OrHigher" ) )
			{
				// Locking on the Type object is shared with any other code that locks on
				// typeof(Registry).
				lock( typeof( Registry ) )
				{
					if( !directXChecked )
					{
						// Open the main Registry key.
						Microsoft.Win32.RegistryKey rkeyDx = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( @"SOFTWARE\Microsoft\DirectX" );

						// A missing key or empty value leaves directXChecked false, so the
						// registry is read again on every call and the result stays false.
						if( rkeyDx != null )
						{
							// Get the Version.
							string version = rkeyDx.GetValue("Version", string.Empty ) as string;
							if ( ( version != null ) && ( version.Length > 0 ) )
							{
								try
								{
									Version v = new System.Version( version );
									// Compares Major and Minor separately, so "4.09.00.0904" gives
									// 4 and 9 and passes, but a value such as "5.0" fails because
									// Minor is below 9.
									directX9OrHigher = ( v.Major >= 4 && v.Minor >= 9 );
									directXChecked = true;

									TraceTopics.VoicemailPlugin.verbose( "Found DirectX Version: {}{}Higher than (or equal to) 9.0? {}", version, Environment.NewLine, directX9OrHigher );
								}
								catch( Exception exc )
								{
									// A parse failure is not cached, so the next call retries the
									// registry read.
									TraceTopics.VoicemailPlugin.note( "Error determining DirectX version: {}", exc.Message );
								}
							}
						}
					}
				}

				return directX9OrHigher;
			}
		}
	}
}
