using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>
    /// The rule catalog: the events, condition and action definitions and rule templates that personal rules are built from.
    /// Read from the catalog file (RuleCatalog.xml beside this assembly) with the generated CatalogSerializer.
    /// </summary>
    [Serializable]
    public class Catalog
    {
        public const string CatalogFileName = "RuleCatalog.xml";

        /// <summary>Order in which condition types are listed.</summary>
        public StringCollection ConditionDefTypeOrder;
        public Event[] Events;
        public ConditionDef[] ConditionDefs;
        public ActionDef[] ActionDefs;
        public RuleTemplate[] RuleTemplates;

        public Catalog() { }

        /// <summary>Reads the catalog from the file and binds its parts to it.</summary>
        public Catalog(string p_FilePathXML)
        {
            Catalog c;
            using (FileStream fs = new FileStream(p_FilePathXML, FileMode.Open, FileAccess.Read))
            using (System.Xml.XmlReader r = System.Xml.XmlReader.Create(fs, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))
                c = (Catalog)new CatalogSerializer().Deserialize(r);
            ConditionDefTypeOrder = c.ConditionDefTypeOrder;
            Events = c.Events;
            ConditionDefs = c.ConditionDefs;
            ActionDefs = c.ActionDefs;
            RuleTemplates = c.RuleTemplates;
            UpdateDefs();
        }

        /// <summary>Full path of the catalog file shipped with the client, or null when it is absent.</summary>
        public static string DefaultCatalogFileName
        {
            get
            {
                string path = Path.Combine(Path.GetDirectoryName(typeof(Catalog).Assembly.Location), CatalogFileName);
                return File.Exists(path) ? path : null;
            }
        }

        public static bool DefaultCatalogExists { get { return DefaultCatalogFileName != null; } }

        /// <summary>The catalog of the default file; null when there is none.</summary>
        public static Catalog CreateDefaultCatalog()
        {
            string path = DefaultCatalogFileName;
            return path == null ? null : new Catalog(path);
        }

        public Event GetEvent(string p_Name)
        {
            if (Events != null) foreach (Event e in Events) if (e.Name == p_Name) return e;
            return null;
        }

        public ConditionDef GetConditionDef(string p_Name)
        {
            if (ConditionDefs != null) foreach (ConditionDef d in ConditionDefs) if (d.Name == p_Name) return d;
            return null;
        }

        public ActionDef GetActionDef(string p_Name)
        {
            if (ActionDefs != null) foreach (ActionDef d in ActionDefs) if (d.Name == p_Name) return d;
            return null;
        }

        /// <summary>Sets the back-pointers (events and templates to the catalog, parameter definitions to their condition or action).</summary>
        public void UpdateDefs()
        {
            if (Events != null) foreach (Event e in Events) e.SetCatalog(this);
            if (RuleTemplates != null) foreach (RuleTemplate t in RuleTemplates) t.SetCatalog(this);
            if (ConditionDefs != null) foreach (ConditionDef d in ConditionDefs) foreach (ParameterDef p in d.ParameterDefList) p.SetParentDef(d);
            if (ActionDefs != null) foreach (ActionDef d in ActionDefs) foreach (ParameterDef p in d.ParameterDefList) p.SetParentDef(d);
        }
    }
}
