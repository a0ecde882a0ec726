using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// Cut, copy, paste and clone of designable objects. The objects travel as their XML (DoXmlHelper) under a data format
    /// named after their kind, so that they can only be pasted into a list of the same kind. The data is kept for the
    /// application and also put on the system clipboard when there is one.
    /// </summary>
    public static class ClipboardOperations
    {
        private static string _format;
        private static string _data;

        /// <summary>The clipboard format of one kind of designable object.</summary>
        public class IpaDataFormat
        {
            public IpaDataFormat(string definitionId)
            {
                DefinitionId = definitionId;
                Name = "PELMEDEX.ProcessAutomation." + definitionId;
            }

            public string DefinitionId { get; private set; }
            public string Name { get; private set; }
        }

        /// <summary>Texts and images of the clipboard commands.</summary>
        public static class Info
        {
            public static readonly string CutText = "Cu&t";
            public static readonly string CopyText = "&Copy";
            public static readonly string PasteText = "&Paste";
            public static readonly string DeleteText = "&Delete";
            public static readonly string RenameText = "Rena&me";
            public static readonly string RenameShortCutHint = "F2";
            public static readonly Image CutImage = new PELMEDEX.Client.Resources.BaseClasses.ImageContainer("Cut", Color.SlateGray).Image16;
            public static readonly Image CopyImage = new PELMEDEX.Client.Resources.BaseClasses.ImageContainer("Copy", Color.SteelBlue).Image16;
            public static readonly Image PasteImage = new PELMEDEX.Client.Resources.BaseClasses.ImageContainer("Paste", Color.Peru).Image16;
            public static readonly Image DeleteImage = new PELMEDEX.Client.Resources.BaseClasses.ImageContainer("Delete", Color.Firebrick).Image16;
            public static readonly Image RenameImage = new PELMEDEX.Client.Resources.BaseClasses.ImageContainer("Rename", Color.DarkKhaki).Image16;
        }

        public static void Copy(IpaDataFormat format, ReadOnlyCollection<IDesignableObject> objects)
        {
            string xml = ToXml(objects);
            lock (typeof(ClipboardOperations))
            {
                _format = format.Name;
                _data = xml;
            }
            try
            {
                DataObject dataObject = new DataObject();
                dataObject.SetData(format.Name, xml);
                Clipboard.SetDataObject(dataObject, false);
            }
            catch (Exception)
            {
                // No system clipboard (no desktop session): the application's copy is enough.
            }
        }

        /// <summary>Copies the objects, then takes them out of their lists.</summary>
        public static void Cut(IpaDataFormat format, ReadOnlyCollection<IDesignableObject> objects)
        {
            Copy(format, objects);
            foreach (IDesignableObject designableObject in objects)
            {
                if (designableObject.Parent != null)
                {
                    designableObject.Parent.Remove(designableObject);
                }
            }
        }

        public static bool IsClipboardDataAvailable(IpaDataFormat format)
        {
            return GetData(format) != null;
        }

        /// <summary>Adds copies of the objects on the clipboard to the list at the index (-1: at the end); returns them.</summary>
        public static ReadOnlyCollection<IDesignableObject> Paste(IpaDataFormat format, IDesignableObjectList list, int index)
        {
            string xml = GetData(format);
            if (xml == null)
            {
                return new List<IDesignableObject>().AsReadOnly();
            }
            return AddCopies(xml, list, index);
        }

        /// <summary>Adds copies of the objects to the list at the index (-1: at the end) without touching the clipboard.</summary>
        public static ReadOnlyCollection<IDesignableObject> Clone(IpaDataFormat format, ReadOnlyCollection<IDesignableObject> objects, IDesignableObjectList list, int index)
        {
            return AddCopies(ToXml(objects), list, index);
        }

        private static string GetData(IpaDataFormat format)
        {
            try
            {
                IDataObject dataObject = Clipboard.GetDataObject();
                if (dataObject != null && dataObject.GetDataPresent(format.Name))
                {
                    return dataObject.GetData(format.Name) as string;
                }
            }
            catch (Exception)
            {
                // No system clipboard: use the application's copy.
            }
            lock (typeof(ClipboardOperations))
            {
                return _format == format.Name ? _data : null;
            }
        }

        private static string ToXml(ReadOnlyCollection<IDesignableObject> objects)
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Clipboard");
                foreach (IDesignableObject designableObject in objects)
                {
                    DoXmlHelper.WriteXml(writer, designableObject, true, null);
                }
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        /// <summary>Makes the objects of the XML, each with a new id and a name the list accepts, and inserts them.</summary>
        private static ReadOnlyCollection<IDesignableObject> AddCopies(string xml, IDesignableObjectList list, int index)
        {
            List<IDesignableObject> added = new List<IDesignableObject>();
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                Type type = element != null ? DoXmlHelper.FindType(element.LocalName) : null;
                if (type == null)
                {
                    continue;
                }
                IDesignableObject copy = Activator.CreateInstance(type, true) as IDesignableObject;
                if (copy == null)
                {
                    continue;
                }
                DoXmlHelper.ReadElement(element, copy);
                copy.Id = BaseDesignableObject.NewId(copy.Id != null && copy.Id.StartsWith("FI-") ? DesignableObjectIdType.FlowItem
                    : copy.Id != null && copy.Id.StartsWith("ST-") ? DesignableObjectIdType.STATE : DesignableObjectIdType.Guid);
                copy.Name = UniqueName(list, copy.Name);
                list.Add(copy);
                int position = index < 0 ? list.Count - 1 : Math.Min(index + added.Count, list.Count - 1);
                if (position != list.Count - 1)
                {
                    list.Move(list.Count - 1, position);
                }
                added.Add(copy);
            }
            return added.AsReadOnly();
        }

        private static string UniqueName(IDesignableObjectList list, string name)
        {
            NameValidationError error;
            string message;
            if (list.IsValidName(name, out error, out message) || error != NameValidationError.Duplicate)
            {
                return name;
            }
            for (int i = 1; ; i++)
            {
                string candidate = i == 1 ? "Copy of " + name : string.Format("Copy ({0}) of {1}", i, name);
                if (list.IsValidName(candidate, out error, out message) || error != NameValidationError.Duplicate)
                {
                    return candidate;
                }
            }
        }
    }
}
