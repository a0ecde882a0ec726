// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the parts of the data file that the people types read:
// custom buttons (<CustomButtons><CustomButton .../></CustomButtons>) and the workgroups' wrap-up settings and codes.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class ServerData
    {
        /// <summary>Custom buttons: id, text, description, icon (file beside the data file), action (SpawnApplication/SendNotification),
        /// application, availability, deactivateAfterUse, displayNotification, enabled (default true), users (empty: all).</summary>
        public List<XElement> CustomButtons = new List<XElement>();

        private static void ParsePeople(XElement root, ServerData d)
        {
            d.CustomButtons = All(root, "CustomButtons", "CustomButton").ToList();
            foreach (XElement e in All(root, "Workgroups", "Workgroup"))
            {
                ServerWorkgroup w = d.Workgroups.Find(x => x.Id == AttributeValue(e, "id"));
                w.WrapUpActive = BoolAttribute(e, "wrapUpActive");
                w.WrapUpTimeout = int.Parse(AttributeValue(e, "wrapUpTimeout", "0"), CultureInfo.InvariantCulture);
                w.WrapUpCodes = e.Elements("WrapUpCode").Select(c => new KeyValuePair<string, string>(AttributeValue(c, "id"), AttributeValue(c, "description"))).ToList();
            }
        }
    }
}
