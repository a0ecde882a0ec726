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
                d.Memos.Add(new ServerMemo { Name = A(e, "name"), Text = A(e, "text", e.Value), User = A(e, "user"), Url = A(e, "url"), Sound = A(e, "sound"),
                    IconFile = A(e, "icon").Length == 0 ? string.Empty : Path.Combine(dir, A(e, "icon")), Popup = B(e, "popup"),
                    DisplayTime = int.Parse(A(e, "displayTime", "0"), CultureInfo.InvariantCulture), Expiration = int.Parse(A(e, "expiration", "0"), CultureInfo.InvariantCulture) });
            // <Call id user direction(I/O) remoteName remoteTn workgroup begin end connected/>: calls made before the server started
            foreach (XElement e in All(root, "CallHistory", "Call"))
            {
                ServerInteraction i = new ServerInteraction { Id = long.Parse(A(e, "id"), CultureInfo.InvariantCulture), Kind = InteractionKind.Call };
                i.Visited.Add("User:" + A(e, "user"));
                if (A(e, "workgroup").Length > 0) { i.Visited.Add("Workgroup:" + A(e, "workgroup")); i.Attributes["Eic_WorkgroupName"] = A(e, "workgroup"); }
                i.Attributes["Eic_CallDirection"] = A(e, "direction", "I");
                i.Attributes["Eic_RemoteName"] = A(e, "remoteName");
                i.Attributes["Eic_RemoteTn"] = i.Attributes["Eic_RemoteAddress"] = i.Attributes["Eic_RemoteId"] = A(e, "remoteTn");
                if (B(e, "connected")) i.Attributes["Eic_UserName"] = A(e, "user");
                i.Attributes["Eic_InitiationTime"] = Utc(A(e, "begin"));
                i.Attributes["Eic_TerminationTime"] = Utc(A(e, "end"));
                i.State = "I";
                d.CallHistory.Add(i);
            }
            d.Plugins = root.Elements("Plugins").Elements("plugin").ToList();
            foreach (XElement e in All(root, "Files", "File")) d.Files[A(e, "name")] = e;
            d.Responses = root.Element("Responses");
        }

        private static string Utc(string local)
        {
            return DateTime.Parse(local, CultureInfo.InvariantCulture).ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>A file element's bytes: the file its path attribute names (beside the data file), else its text.</summary>
        public byte[] FileBytes(XElement e)
        {
            return A(e, "path").Length > 0 ? File.ReadAllBytes(Path.Combine(Folder, A(e, "path"))) : System.Text.Encoding.UTF8.GetBytes(e.Value);
        }
    }
}
