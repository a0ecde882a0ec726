/*
 * Two small holders: one pairs a display string with an underlying string, and one pairs an
 * identifier with a label. Every setter turns null into an empty string and the fields start
 * empty, so no getter ever returns null.
 */
namespace PELMEDEX.ThinClient.Config.DataHelper {
	internal class CDualValue {
		public string DisplayValueString {
			get { return m_displayString; }
			set { 
				if (value == null) {
					m_displayString = "";
				} else {
					m_displayString = value;
				}
			}
		}//DisplayValue

		public string UnderlyingValueString {
			get { return m_underlyingString; }
			set { 
				if (value == null) {
					m_underlyingString = "";
				} else {
					m_underlyingString = value;
				}
			}
		}//UnderlyingValue

		private string m_displayString = "";
		private string m_underlyingString = "";

	}
}//PELMEDEX.ThinClient.Config.DataHelper


namespace PELMEDEX.ThinClient.Config.DataHelper {
	
	/// <summary>
	/// Follows the same null-to-empty rule as CDualValue, so Identifier and Label can be compared
	/// or joined without null checks.
	/// </summary>
	internal class CIdentifierLabel {
		
		public string Identifier {
			get { return m_identifier; }
			set { 
				if (value == null) {
					m_identifier = "";
				} else {
					m_identifier = value;
				}
			}
		}//Identifier

		public string Label {
			get { return m_label; }
			set { 
				if (value == null) {
					m_label = "";
				} else {
					m_label = value;
				}
			}
		}//Label

		private string m_identifier = "";
		private string m_label = "";

	}
}//PELMEDEX.ThinClient.Config.DataHelper
