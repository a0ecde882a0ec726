/*
 * Holds the desktop station's settings as an XML-serializable object, with root element Config and
 * one element per property. XmlSerializer builds the object with the parameterless constructor, so
 * any element missing from the XML keeps the constructor's default.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    [Serializable()]
    [XmlRoot("Config")]
    public sealed class SIPStationConfig
    {
        UInt32 _BalloonTipDisplayTime;
        Boolean _CheckForApplicationUpdates;
        UInt32 _CheckForApplicationUpdatesFrequency;
        bool _AutoDiscoverConfig;
        string _ConfigServerAddress;

        public SIPStationConfig()
        {
            // Defaults are: balloon tip display time 20, update checks on with frequency 6,
            // configuration auto-discovery on, and an empty server address.
            _BalloonTipDisplayTime = 20;
            _CheckForApplicationUpdates = true;
            _CheckForApplicationUpdatesFrequency = 6;
            _AutoDiscoverConfig = true;
            _ConfigServerAddress = string.Empty;
        }

        [XmlElement("BalloonTipDisplayTime")]
        public UInt32 BalloonTipDisplayTime
        {
            get { return _BalloonTipDisplayTime; }
            set { _BalloonTipDisplayTime = value; }
        } 

        #region -- Application Updater --
        [XmlElement("CheckForApplicationUpdatesFrequency")]
        public UInt32 CheckForApplicationUpdatesFrequency
        {
            get { return _CheckForApplicationUpdatesFrequency; }
            set { _CheckForApplicationUpdatesFrequency = value; }
        }
        #endregion

        [XmlElement("CheckForApplicationUpdates")]
        public Boolean CheckForApplicationUpdates
        {
            get { return _CheckForApplicationUpdates; }
            set {_CheckForApplicationUpdates = value;}
        }

        #region -- Auto Discovery --

        /// <summary>
        /// The XML element name AutoDiscoverConfiguration maps to the _AutoDiscoverConfig field.
        /// </summary>
        [XmlElement("AutoDiscoverConfiguration")]
        public bool AutoDiscoverConfiguration
        {
            get { return _AutoDiscoverConfig; }
            set { _AutoDiscoverConfig = value; }
        }

        /// <summary>
        /// Defaults to an empty string rather than null, so an absent element reads as empty.
        /// </summary>
        [XmlElement("ConfigurationServerAddress")]
        public string ConfigurationServerAddress
        {
            get { return _ConfigServerAddress; }
            set { _ConfigServerAddress = value; }
        }

        #endregion
    }
}
