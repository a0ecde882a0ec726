// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): faxes received for users (the data file's <ReceivedFaxes>).
// A fax's page is its file (beside the data file) or, without one, its text drawn on a one-page TIFF kept in <data file>.faxes/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.IceLib.Server
{
    public partial class StandInServer
    {
        public List<ServerReceivedFax> ReceivedFaxesOf(string userId)
        {
            lock (SyncRoot) return Data.ReceivedFaxes.Where(f => Same(f.UserId, userId)).OrderByDescending(f => f.Received).ToList();
        }

        private ServerReceivedFax ReceivedFax(string userId, string id)
        {
            return Data.ReceivedFaxes.Find(f => f.Id == id && Same(f.UserId, userId)) ?? Fail<ServerReceivedFax>("Unknown fax '" + id + "'.");
        }

        /// <summary>Marks the fax read and gives the file of its page.</summary>
        public string ReadReceivedFax(string userId, string id)
        {
            return Run(() =>
            {
                ServerReceivedFax f = ReceivedFax(userId, id);
                if (!f.Read) { f.Read = true; Raise(ServerChange.FaxChanged, f.UserId, f); }
                if (!string.IsNullOrEmpty(f.File)) return f.File;
                string page = Path.Combine(DataFile + ".faxes", f.Id + ".tif");
                if (!File.Exists(page)) RenderFaxPage(f, page);
                return page;
            });
        }

        public void DeleteReceivedFax(string userId, string id)
        {
            Run(() => { ServerReceivedFax f = ReceivedFax(userId, id); Data.ReceivedFaxes.Remove(f); Raise(ServerChange.FaxRemoved, f.UserId, f); });
        }

        private void MergeFaxes(ServerData old, ServerData file)
        {
            foreach (ServerReceivedFax f in file.ReceivedFaxes)
                if (!old.ReceivedFaxes.Exists(x => x.Id == f.Id)) { Data.ReceivedFaxes.Add(f); Raise(ServerChange.FaxAdded, f.UserId, f); }
        }

        /// <summary>A letter-size page at 100 dpi: sender, time, subject and text.</summary>
        private static void RenderFaxPage(ServerReceivedFax f, string fileName)
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            using (Bitmap b = new Bitmap(850, 1100))
            {
                b.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(b))
                using (Font font = new Font(FontFamily.GenericSansSerif, 12f))
                {
                    g.Clear(Color.White);
                    string head = "From: " + f.From + " " + f.FromFax + "\nReceived: " + f.Received.ToString("g") + "\nSubject: " + f.Subject + "\n\n";
                    g.DrawString(head + f.Text, font, Brushes.Black, new RectangleF(50, 50, 750, 1000));
                }
                TiffWriter.Write(fileName, new[] { b }, null);
            }
        }
    }
}
