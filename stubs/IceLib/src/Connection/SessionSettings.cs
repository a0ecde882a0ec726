// Stand-in for the vendor client SDK (PELMEDEX.IceLib): who and what logs on.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Connection
{
    public class SessionSettings
    {
        public SessionSettings() : this(null) { }

        public SessionSettings(IDictionary<string, string> customParameters)
        {
            CustomParameters = new Dictionary<string, string>(customParameters ?? new Dictionary<string, string>());
            MachineName = Environment.MachineName;
            IsoLanguage = "en-US";
            ReadyForInteractions = ReadyForInteractionsType.IceLib | ReadyForInteractionsType.Application;
        }

        public IDictionary<string, string> CustomParameters { get; private set; }
        public string ApplicationName { get; set; }
        public string IsoLanguage { get; set; }
        public string MachineName { get; set; }
        public ClassOfService ClassOfService { get; set; }
        public DeviceType DeviceType { get; set; }
        public ReadyForInteractionsType ReadyForInteractions { get; set; }

        public override string ToString() { return "SessionSettings(" + ApplicationName + ", " + IsoLanguage + ", " + ClassOfService + ")"; }
    }
}
