/*
 * Holds one custom state read from configuration XML: its numeric id, its availability text, and
 * the localized activity texts that the parser appends through Activities. Availability maps the
 * text onto the Availability enum, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	[DebuggerDisplay("Id = {Id}, Availability = {AvailabilityText}")]
	internal class OcsCustomState
	{
		private List<OcsActivity> m_Activities = new List<OcsActivity>();
		private string m_AvailabilityText;
		private int m_Id;

		public string AvailabilityText {
			get { return m_AvailabilityText; }
		}

		private bool MatchesAvailablityText(params string[] stringsToCheck) {
			foreach (string stringToCheck in stringsToCheck) {
				if (string.Equals(AvailabilityText, stringToCheck, StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
			}
			return false;
		}

		public Availability Availability {
			get {
				// Example: "Online" and "AVAILABLE" both give Available, while any unrecognized
				// text, null included, falls through to AppearOffline.
				if (MatchesAvailablityText("online", "available")) {
					return Availability.Available;
				} else if (MatchesAvailablityText("busy")) {
					return Availability.Busy;
				} else if (MatchesAvailablityText("do-not-disturb")) {
					return Availability.DoNotDisturb;
				} else {
					return Availability.AppearOffline;
				}
			}
		}

		public int Id {
			get { return m_Id; }
		}

		public OcsCustomState(int id, string availabilityText) {
			m_Id = id;
			m_AvailabilityText = availabilityText;
		}

		public IList<OcsActivity> Activities {
			get { return m_Activities; }
		}
	}
}
