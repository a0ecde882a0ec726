using System;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Summary description for EnumConverter.
	/// </summary>
	public sealed class EnumConverter
	{
		private EnumConverter()
		{}

		/// <summary>
		/// Converts the PlaybackDevice enum to a string.
		/// </summary>
		/// <param name="device"></param>
		/// <returns></returns>
		public static string ToString(PlaybackDevice device)
		{
			// Values outside the three cases, such as an integer cast to the enum, give an empty
			// string and no exception.
			switch(device)
			{
				case PlaybackDevice.PCSpeakers:
					return Localization.LoadString("ENUM_PLAYBACKDEVICE_PCSPEAKERS");

				case PlaybackDevice.RemoteTelephone:
					return Localization.LoadString("ENUM_PLAYBACKDEVICE_REMOTETELEPHONE");

				case PlaybackDevice.TelephoneHandset:
					return Localization.LoadString("ENUM_PLAYBACKDEVICE_TELEPHONEHANDSET");
			}

			return String.Empty;
		}

		/// <summary>
		/// Converts the string representation to a PlaybackDevice enum.
		/// </summary>
		/// <param name="device">localized string representation of the enum</param>
		/// <returns>the enum</returns>
		/// <exception cref="System.ArgumentException">string passed is not a valid localized enum</exception>
		public static PlaybackDevice ToPlaybackDevice(string device)
		{
			// The scope is disposed on every path, including the throw, so the trace scope always
			// closes.
			using(TraceTopics.VoicemailPlayer.scope("EnumConverter.ToPlaybackDevice"))
			{
				// The comparison ignores case and matches the localized display text, so the round
				// trip only works with strings from ToString under the same UI language.
				if(String.Compare(device, Localization.LoadString("ENUM_PLAYBACKDEVICE_PCSPEAKERS"), true) == 0)
				{
					TraceTopics.VoicemailPlayer.verbose("Return: {}", PlaybackDevice.PCSpeakers);
					return PlaybackDevice.PCSpeakers;
				}
				else if(String.Compare(device, Localization.LoadString("ENUM_PLAYBACKDEVICE_REMOTETELEPHONE"), true) == 0)
				{
					TraceTopics.VoicemailPlayer.verbose("Return: {}", PlaybackDevice.RemoteTelephone);
					return PlaybackDevice.RemoteTelephone;
				}
				else if(String.Compare(device, Localization.LoadString("ENUM_PLAYBACKDEVICE_TELEPHONEHANDSET"), true) == 0)
				{
					TraceTopics.VoicemailPlayer.verbose("Return: {}", PlaybackDevice.TelephoneHandset);
					return PlaybackDevice.TelephoneHandset;
				}
				else
				{
					TraceTopics.VoicemailPlayer.error("Unrecognized device: {}", device);
					// Any unmatched input throws, including null and the empty string that
					// ToString returns for an unknown value.
					throw new ArgumentException(Localization.LoadString("ENUM_PLAYBACKDEVICE_ERROR"), "device");
				}
			}
		}
	}

	/// <summary>
	/// List of PlaybackDevices to be passed to the SoundPlayer object.
	/// </summary>
	public enum PlaybackDevice
	{
		/// <summary>
		/// Use the PC sound card and play the audio with the PC speakers.
		/// </summary>
		PCSpeakers = 0,

		/// <summary>
		/// Send the audio to the telephone player to play over the speaker or handset.
		/// </summary>
		RemoteTelephone,

		/// <summary>
		/// Send the audio to the telephone player to play over the handset.
		/// </summary>
		TelephoneHandset,
	}
}
