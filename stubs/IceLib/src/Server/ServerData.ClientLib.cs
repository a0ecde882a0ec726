// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the parts of the data file that the client library (part 050) reads:
// memos, past calls, the plug-in list and files for download.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class ServerData
    {
        private static void ParseClientLib(XElement root, ServerData d, string dir)
        {
            d.Folder = dir;
            foreach (XElement e in All(root, "Memos", "Memo"))
                d.Memos.Add(new ServerMemo { Name = AttributeValue(e, "name"), Text = AttributeValue(e, "text", e.Value), User = AttributeValue(e, "user"), Url = AttributeValue(e, "url"), Sound = AttributeValue(e, "sound"),
                    IconFile = AttributeValue(e, "icon").Length == 0 ? string.Empty : Path.Combine(dir, AttributeValue(e, "icon")), Popup = BoolAttribute(e, "popup"),
                    DisplayTime = int.Parse(AttributeValue(e, "displayTime", "0"), CultureInfo.InvariantCulture), Expiration = int.Parse(AttributeValue(e, "expiration", "0"), CultureInfo.InvariantCulture) });
            // <Call id user direction(I/O) remoteName remoteTn workgroup begin end connected/>: calls made before the server started
            foreach (XElement e in All(root, "CallHistory", "Call"))
            {
                ServerInteraction i = new ServerInteraction { Id = long.Parse(AttributeValue(e, "id"), CultureInfo.InvariantCulture), Kind = InteractionKind.Call };
                i.Visited.Add("User:" + AttributeValue(e, "user"));
                if (AttributeValue(e, "workgroup").Length > 0) { i.Visited.Add("Workgroup:" + AttributeValue(e, "workgroup")); i.Attributes["Eic_WorkgroupName"] = AttributeValue(e, "workgroup"); }
                i.Attributes["Eic_CallDirection"] = AttributeValue(e, "direction", "I");
                i.Attributes["Eic_RemoteName"] = AttributeValue(e, "remoteName");
                i.Attributes["Eic_RemoteTn"] = i.Attributes["Eic_RemoteAddress"] = i.Attributes["Eic_RemoteId"] = AttributeValue(e, "remoteTn");
                if (BoolAttribute(e, "connected")) i.Attributes["Eic_UserName"] = AttributeValue(e, "user");
                i.Attributes["Eic_InitiationTime"] = Utc(AttributeValue(e, "begin"));
                i.Attributes["Eic_TerminationTime"] = Utc(AttributeValue(e, "end"));
                i.State = "I";
                d.CallHistory.Add(i);
            }
            d.Plugins = root.Elements("Plugins").Elements("plugin").ToList();
            foreach (XElement e in All(root, "Files", "File")) d.Files[AttributeValue(e, "name")] = e;
            d.Responses = root.Element("Responses");
        }

        private static string Utc(string local)
        {
            return DateTime.Parse(local, CultureInfo.InvariantCulture).ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>A file element's bytes: the file its path attribute names (beside the data file), else its text.</summary>
        public byte[] FileBytes(XElement e)
        {
            return AttributeValue(e, "path").Length > 0 ? File.ReadAllBytes(Path.Combine(Folder, AttributeValue(e, "path"))) : System.Text.Encoding.UTF8.GetBytes(e.Value);
        }
    }
}
