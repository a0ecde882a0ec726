// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxFile, the pages (with their attributes) and envelopes of a fax.
// Stored as an XML document (pages as PNG), or as a multi-page black-and-white TIFF when the file name ends .tif/.tiff.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class FaxFile : IDisposable
    {
        private class Page { public string Id; public Bitmap Image; public FaxPageAttributes Attributes; public FaxPageSettings Settings; }
        private readonly List<Page> m_Pages = new List<Page>();
        private readonly List<FaxEnvelope> m_Envelopes = new List<FaxEnvelope>();
        private int m_NextId;

        public int PageCount { get { return m_Pages.Count; } }
        public IList<FaxEnvelope> Envelopes { get { return m_Envelopes.AsReadOnly(); } }

        public string PageId(int index) { return m_Pages[index].Id; }
        /// <summary>A copy of the page's image.</summary>
        public Image PageImage(int index) { return Copy(m_Pages[index].Image); }
        public FaxPageAttributes PageAttributes(string pageId) { return Get(pageId).Attributes; }

        public void AddPage(Image image, FaxPageAttributes attributes) { InsertPage(m_Pages.Count, image, attributes); }
        public void AddPage(Image image, FaxPageAttributes attributes, FaxPageSettings settings) { InsertPage(m_Pages.Count, image, attributes); m_Pages[m_Pages.Count - 1].Settings = settings; }

        public void InsertPage(int index, Image image, FaxPageAttributes attributes)
        {
            m_Pages.Insert(index, new Page { Id = "page" + (++m_NextId), Image = Copy(image), Attributes = attributes ?? new FaxPageAttributes() });
        }

        public void UpdatePage(string pageId, Image image, FaxPageAttributes attributes)
        {
            Page p = Get(pageId);
            p.Image.Dispose();
            p.Image = Copy(image);
            p.Attributes = attributes ?? p.Attributes;
        }

        public void RemovePage(string pageId) { Page p = Get(pageId); m_Pages.Remove(p); p.Image.Dispose(); }

        /// <summary>Moves a page before the page now at newIndex (-1 or PageCount: to the end).</summary>
        public void MovePage(int oldIndex, int newIndex)
        {
            Page p = m_Pages[oldIndex];
            if (newIndex == -1 || newIndex >= m_Pages.Count) { m_Pages.RemoveAt(oldIndex); m_Pages.Add(p); }
            else if (newIndex > oldIndex) { m_Pages.Insert(newIndex, p); m_Pages.RemoveAt(oldIndex); }
            else { m_Pages.RemoveAt(oldIndex); m_Pages.Insert(newIndex, p); }
        }

        public void AddEnvelope(FaxEnvelope envelope) { m_Envelopes.Add(envelope); }

        private Page Get(string id) { return m_Pages.Find(p => p.Id == id) ?? throw new ArgumentException("No page " + id + " in the fax file."); }

        private static Bitmap Copy(Image image)
        {
            Bitmap b = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            b.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics g = Graphics.FromImage(b)) { g.Clear(Color.White); g.DrawImage(image, 0, 0, image.Width, image.Height); }
            return b;
        }

        private static bool IsTiff(string file) { string e = Path.GetExtension(file).ToLowerInvariant(); return e == ".tif" || e == ".tiff"; }

        /// <summary>Reads a fax document, or the pages of an image file (a multi-page TIFF gives one page per frame).</summary>
        public void LoadFrom(string fileName, StorageFormat format)
        {
            byte[] data = File.ReadAllBytes(fileName);
            foreach (Page p in m_Pages) p.Image.Dispose();
            m_Pages.Clear(); m_Envelopes.Clear();
            int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            if (data.Length > start && data[start] == (byte)'<') { Read(XDocument.Load(new MemoryStream(data)).Root); return; }
            try
            {
                using (Image img = Image.FromStream(new MemoryStream(data)))
                {
                    int frames = img.GetFrameCount(FrameDimension.Page);
                    for (int i = 0; i < frames; i++)
                    {
                        img.SelectActiveFrame(FrameDimension.Page, i);
                        AddPage(img, new FaxPageAttributes { Resolution = new PageResolution((int)Math.Round(img.HorizontalResolution), (int)Math.Round(img.VerticalResolution)) });
                    }
                }
            }
            catch (Exception e) when (e is ArgumentException || e is OutOfMemoryException || e is ExternalException)
            {
                throw new FileLoadException("Not a fax or image file: " + fileName, fileName, e);
            }
        }

        /// <summary>Writes the fax: a TIFF (pages turned as their rotation says) for .tif/.tiff names, else the fax document.</summary>
        public void SaveAs(string fileName, StorageFormat format)
        {
            if (IsTiff(fileName)) { SaveTiff(fileName); return; }
            XElement root = new XElement("FaxFile", new XAttribute("format", format));
            foreach (Page p in m_Pages)
            {
                MemoryStream ms = new MemoryStream();
                p.Image.Save(ms, ImageFormat.Png);
                root.Add(new XElement("Page", new XAttribute("rotation", p.Attributes.Rotation), new XAttribute("colorScheme", p.Attributes.ColorScheme),
                    new XAttribute("xres", p.Attributes.Resolution.Horizontal), new XAttribute("yres", p.Attributes.Resolution.Vertical), Convert.ToBase64String(ms.ToArray())));
            }
            foreach (FaxEnvelope e in m_Envelopes) root.Add(FaxXml.Write(e));
            root.Save(fileName);
        }

        private void Read(XElement root)
        {
            foreach (XElement e in root.Elements("Page"))
                using (Image img = Image.FromStream(new MemoryStream(Convert.FromBase64String(e.Value))))
                    AddPage(img, new FaxPageAttributes
                    {
                        Rotation = (FaxRotation)Enum.Parse(typeof(FaxRotation), (string)e.Attribute("rotation")),
                        ColorScheme = (FaxColorScheme)Enum.Parse(typeof(FaxColorScheme), (string)e.Attribute("colorScheme")),
                        Resolution = new PageResolution((int)e.Attribute("xres"), (int)e.Attribute("yres"))
                    });
            foreach (XElement e in root.Elements("Envelope")) m_Envelopes.Add(FaxXml.ReadEnvelope(e));
        }

        private void SaveTiff(string fileName)
        {
            List<Bitmap> pages = new List<Bitmap>();
            try
            {
                foreach (Page p in m_Pages)
                {
                    Bitmap b = Copy(p.Image);
                    b.RotateFlip(p.Attributes.Rotation == FaxRotation.East ? RotateFlipType.Rotate90FlipNone : p.Attributes.Rotation == FaxRotation.South ? RotateFlipType.Rotate180FlipNone
                        : p.Attributes.Rotation == FaxRotation.West ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone);
                    pages.Add(b);
                }
                TiffWriter.Write(fileName, pages, m_Pages.Select(p => p.Attributes.ColorScheme == FaxColorScheme.Inverted).ToList());
            }
            finally { foreach (Bitmap b in pages) b.Dispose(); }
        }

        public void Dispose()
        {
            foreach (Page p in m_Pages) p.Image.Dispose();
            m_Pages.Clear();
        }
    }
}
