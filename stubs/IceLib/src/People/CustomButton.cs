// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a server-defined custom button (a <CustomButton/> of the data file).
using System;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class CustomButton
    {
        internal CustomButton(XElement e, string folder)
        {
            Id = ServerData.AttributeValue(e, "id");
            ButtonText = ServerData.AttributeValue(e, "text");
            Description = ServerData.AttributeValue(e, "description");
            LocalApplication = ServerData.AttributeValue(e, "application");
            Action = (CustomButtonAction)Enum.Parse(typeof(CustomButtonAction), ServerData.AttributeValue(e, "action", "SendNotification"), true);
            Availability = (CustomButtonAvailability)Enum.Parse(typeof(CustomButtonAvailability), ServerData.AttributeValue(e, "availability", "Always"), true);
            Enabled = !string.Equals(ServerData.AttributeValue(e, "enabled"), "false", StringComparison.OrdinalIgnoreCase);
            DeactivateAfterUse = string.Equals(ServerData.AttributeValue(e, "deactivateAfterUse"), "true", StringComparison.OrdinalIgnoreCase);
            DisplayNotification = string.Equals(ServerData.AttributeValue(e, "displayNotification"), "true", StringComparison.OrdinalIgnoreCase);
            string icon = ServerData.AttributeValue(e, "icon");
            if (icon.Length > 0 && File.Exists(Path.Combine(folder, icon))) Icon = new Icon(Path.Combine(folder, icon));
        }

        public string Id { get; private set; }
        public string ButtonText { get; private set; }
        public string Description { get; private set; }
        /// <summary>Null when the button has no icon.</summary>
        public Icon Icon { get; private set; }
        public bool Enabled { get; private set; }
        public CustomButtonAction Action { get; private set; }
        public CustomButtonAvailability Availability { get; private set; }
        public bool DeactivateAfterUse { get; private set; }
        public bool DisplayNotification { get; private set; }
        /// <summary>The program a SpawnApplication button starts.</summary>
        public string LocalApplication { get; private set; }

        public override string ToString() { return Id; }
    }
}
