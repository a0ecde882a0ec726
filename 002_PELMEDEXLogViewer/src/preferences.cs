/*
 * Holds the viewer's preferences as a tree of plain classes that XmlSerializer reads from and
 * writes to one XML file in the preferences folder. Configuration owns four sections: main window
 * and dialog state, log window display and column layouts, the ConfigurationPerforce settings, and
 * filter dialog placement. Each section sets its defaults in its constructor and copies itself
 * field by field in clone. Load falls back to a default Configuration when the file is missing or
 * cannot be read, and Save writes the whole tree back and ignores any error.
 * SerializableDictionary stores per-key column layouts with their values kept as raw XML markup.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// A string-to-string dictionary that XmlSerializer can store because it implements
    /// IXmlSerializable itself. Each entry is an item element holding a key element with the key as
    /// text and a value element whose content is the value written as raw markup.
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary : Dictionary<string, string>, IXmlSerializable
    {
       #region IXmlSerializable Members
       /// <summary>
       /// No schema is supplied; XmlSerializer only calls ReadXml and WriteXml for this type.
       /// </summary>
       public System.Xml.Schema.XmlSchema GetSchema()
       {
          return null;
       }

       public void ReadXml(System.Xml.XmlReader reader)
       {
          // IsEmptyElement has to be read before Read moves past the start tag. An empty element
          // such as <x/> has no end tag, so returning here leaves the dictionary empty and the
          // reader already past it.
          bool wasEmpty = reader.IsEmptyElement;
          reader.Read();

          if (wasEmpty)
             return;

          // Reads one item per pass until the dictionary's own end tag. MoveToContent at the
          // bottom skips whitespace so this check lands on the next item or on that end tag.
          while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
          {
             reader.ReadStartElement("item");

             // ReadElementString reads the whole key element, including an empty one, and returns
             // its text. An empty key gives an empty string, and such entries are skipped below.
             string key = reader.ReadElementString("key");

             reader.ReadStartElement("value");
             // The value comes back through ReadOuterXml as markup, not as text, which pairs with
             // WriteRaw in WriteXml: a value saved as a Columns element is read back as that
             // element's text, tags included.
             string value = reader.ReadOuterXml();
             reader.ReadEndElement();

             // A duplicate key keeps the first value read and skips later ones, where Add would
             // throw.
             if(!string.IsNullOrEmpty(key) && !this.ContainsKey(key))
             {
                this.Add(key, value);
             }

             // Closes the item element before the next pass.
             reader.ReadEndElement();
             reader.MoveToContent();
          }
          // Consumes the dictionary's end tag so XmlSerializer continues with the next member.
          reader.ReadEndElement();
       }

       public void WriteXml(System.Xml.XmlWriter writer)
       {
          // Entries are written in the dictionary's enumeration order. Keys go through WriteValue
          // and are escaped; values are not.
          foreach (string key in this.Keys)
          {
             writer.WriteStartElement("item");

             writer.WriteStartElement("key");
             writer.WriteValue(key);
             writer.WriteEndElement();

             writer.WriteStartElement("value");
             string val = this[key];
             // WriteRaw emits the value unescaped, so it has to be well-formed XML, such as a
             // Columns layout, for the saved file to parse again.
             writer.WriteRaw(val);
             writer.WriteEndElement();

             writer.WriteEndElement();
          }
       }
       #endregion
    }

   /// <summary>
   /// Configuration
   /// Load and save VERY simple preferences from an XML file.
   /// </summary>
   [Serializable, XmlRoot("pelmedex-log-config")]
   public class Configuration
   {
      /// <summary>
      /// These element names, and the attribute names in the section classes, are the file format.
      /// XmlSerializer matches saved data by name, so renaming one makes an existing file lose that
      /// value, which then falls back to the constructor default.
      /// </summary>
      [XmlElement("main-config")] 
      public ConfigurationMain mainConfig;
      [XmlElement("log-window-config")]
      public ConfigurationLogWindow logWindowConfig;
      [XmlElement("perforce-config")]
      public ConfigurationPerforce perforceConfig;
      [XmlElement("filtercfg-config")]
      public ConfigurationFilterConfig filterCfgConfig;

      /// <summary>
      /// XmlSerializer needs this public parameterless constructor. Because it builds default
      /// sections, a file that lacks a section element still gives that section with its defaults.
      /// </summary>
      public Configuration()
      {
         mainConfig        = new ConfigurationMain();
         logWindowConfig   = new ConfigurationLogWindow();
         perforceConfig    = new ConfigurationPerforce();
         filterCfgConfig   = new ConfigurationFilterConfig();
      }

      // create it with or without sub objects (used by clone)
      private Configuration(bool bCreateSubObjects)
      {
         if(bCreateSubObjects)
         {
            mainConfig        = new ConfigurationMain();
            logWindowConfig   = new ConfigurationLogWindow();
            perforceConfig    = new ConfigurationPerforce();
            filterCfgConfig   = new ConfigurationFilterConfig();
         }
         else
         {
            // Null sections leave clone to assign copies, instead of building four default objects
            // that would be replaced at once.
            mainConfig        = null;
            logWindowConfig   = null;
            perforceConfig    = null;
            filterCfgConfig   = null;
         }
      }

      /// <summary>
      /// These handlers do nothing, so elements or attributes that match no member, such as a
      /// setting under a renamed attribute, are skipped and deserializing carries on.
      /// </summary>
      static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
      {
      }

      static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
      {
      }

      /// <summary>
      /// Any failure, whether a locked file, malformed XML or a value of the wrong type, is caught
      /// and the full defaults are used. The unreadable file stays on disk until a Save overwrites
      /// it with whatever is then in memory.
      /// </summary>
      public static Configuration Load()
      {
         // With no file, the defaults are returned without opening anything.
         if (!System.IO.File.Exists(m_FileName))
            return new Configuration();
         Configuration cfg = null;
         System.IO.StreamReader reader = null;
         try
         {
            reader = new System.IO.StreamReader(m_FileName);
            System.Xml.Serialization.XmlSerializer serializer 
               = new System.Xml.Serialization.XmlSerializer(typeof(Configuration));
            serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
            // Attributes absent from the file keep the constructor defaults, because XmlSerializer
            // creates each object through its parameterless constructor and only sets the members
            // it finds.
            cfg = (Configuration)serializer.Deserialize(reader);
         }
         catch (System.Exception)
         {
         }
         finally
         {
            // The reader is closed whether deserializing succeeded or threw.
            if (null != reader)
               reader.Close();
         }
         if (null == cfg)
            cfg = new Configuration();
         return cfg;
      }

      /// <summary>
      /// Serializes the whole tree over the settings file. A null configuration writes nothing, and
      /// errors are swallowed, so the caller gets no sign that saving failed.
      /// </summary>
      public static void Save(Configuration cfg)
      {
         if (null == cfg)
            return;
         System.IO.StreamWriter writer = null;
         try
         {
            writer = new System.IO.StreamWriter(m_FileName);
            System.Xml.Serialization.XmlSerializer serializer
               = new System.Xml.Serialization.XmlSerializer(typeof(Configuration));
            serializer.Serialize(writer, cfg);
         }
         catch (Exception)
         {
         }
         finally
         {
            if (null != writer)
               writer.Close();
         }
      }

      /// <summary>
      /// Deep copy: each section's clone builds a new object, copies the value and string fields,
      /// and refills its list or dictionary entry by entry, so edits to the copy leave this one
      /// unchanged. All four sections have to be non-null here.
      /// </summary>
      public Configuration clone()
      {
         Configuration copyCfg      = new Configuration(false);

         // since all sub classes are just flat classes of primitives and
         // strings, and i don't need to make that many, just clone them 
         // by hand...
         copyCfg.mainConfig         = this.mainConfig.clone();
         copyCfg.logWindowConfig    = this.logWindowConfig.clone();
         copyCfg.perforceConfig     = this.perforceConfig.clone(); 
         copyCfg.filterCfgConfig    = this.filterCfgConfig.clone();

         return copyCfg;
      }

      /// <summary>
      /// Set once, when the class is first used: the folder from Helpers.get_preferences_path
      /// joined with a constant file name.
      /// </summary>
      static string m_FileName = System.IO.Path.Combine(
         Helpers.get_preferences_path(), 
         @"pelmedex_traceviewer_settings.xml");
   } // class Configuration

   [Serializable]
   public class ConfigurationMain
   {
      /// <summary>
      /// These defaults apply to a new configuration and to any attribute missing from the saved
      /// file. Window and dialog positions start at -1, and the main window at 976 by 539.
      /// </summary>
      public ConfigurationMain()
      {
         this.Maximized = false;
         // The first directory offered is the interop's trace_path passed through
         // Helpers.to_native_path_separators.
         this.LastOpenDirectory = Helpers.to_native_path_separators(i3trace_dotnet_reader_interop.trace_path);
         this.OpenToLogEnd = false;
         this.MainWindowTop = -1;
         this.MainWindowLeft = -1;
         this.MainWindowWidth = 976;
         this.MainWindowHeight = 539;
         this.MainWindowMessageDetailSplitterPos = -1;
         this.MainWindowSourceSplitterPos = -1;
         this.TimeZoneOption              = TimeZoneViewOption.eTimeZoneLogLocal;
         this.MessageDetailFontFamilyName = @"";
         this.MessageDetailFontSize       = 9;
         this.MessageDetailWordWrap       = true;
         this.HackMenuColorBug            = false;
         this.ShowSourceView              = false;
         // MRUSize and MRUList are separate settings: the size starts at 6 while the list starts
         // empty.
         this.MRUSize                     = 6;
         this.MRUList                     = new List<string>();
         this.HeaderDlgTop                = -1;
         this.HeaderDlgLeft               = -1;
         this.HeaderDlgWidth              = -1;
         this.HeaderDlgHeight             = -1;
         this.HeaderDlgSplitPos           = -1;
         this.HeaderDlgColumn1            = -1;
         this.HeaderDlgColumn2            = -1;
         this.DontAskAboutFileAssoc       = false;
         this.CloseExternalAppMonitorOnSuccess  = false;
      }

      // make a copy of the items! 
      public ConfigurationMain clone()
      {
         // Copying starts from a default object, so any field not assigned below would keep its
         // constructor default instead of this object's value; a new field needs its own line
         // here.
         ConfigurationMain copyMain    = new ConfigurationMain();

         copyMain.Maximized                  = this.Maximized;
         copyMain.LastOpenDirectory          = this.LastOpenDirectory;
         copyMain.OpenToLogEnd               = this.OpenToLogEnd;
         copyMain.MainWindowTop              = this.MainWindowTop;
         copyMain.MainWindowLeft             = this.MainWindowLeft;
         copyMain.MainWindowWidth            = this.MainWindowWidth;
         copyMain.MainWindowHeight           = this.MainWindowHeight;
         copyMain.MainWindowMessageDetailSplitterPos 
            = this.MainWindowMessageDetailSplitterPos;
         copyMain.MainWindowSourceSplitterPos      = this.MainWindowSourceSplitterPos;
         copyMain.TimeZoneOption             = this.TimeZoneOption;
         copyMain.MessageDetailFontFamilyName      = this.MessageDetailFontFamilyName;
         copyMain.MessageDetailFontSize           = this.MessageDetailFontSize;
         copyMain.MessageDetailWordWrap            = this.MessageDetailWordWrap;
         copyMain.HackMenuColorBug           = this.HackMenuColorBug;
         copyMain.ShowSourceView             = this.ShowSourceView;
         copyMain.HeaderDlgTop               = this.HeaderDlgTop;
         copyMain.HeaderDlgLeft              = this.HeaderDlgLeft;
         copyMain.HeaderDlgWidth             = this.HeaderDlgWidth;
         copyMain.HeaderDlgHeight            = this.HeaderDlgHeight;
         copyMain.HeaderDlgSplitPos          = this.HeaderDlgSplitPos;
         copyMain.HeaderDlgColumn1 = this.HeaderDlgColumn1;
         copyMain.HeaderDlgColumn2 = this.HeaderDlgColumn2;
         copyMain.MRUSize                    = this.MRUSize;
         copyMain.DontAskAboutFileAssoc      = this.DontAskAboutFileAssoc;
         copyMain.CloseExternalAppMonitorOnSuccess = this.CloseExternalAppMonitorOnSuccess;
         
         // Paths are copied item by item into the copy's own list, so changing one MRU list never
         // changes the other; strings are immutable, so sharing them needs no copy.
         copyMain.MRUList.Clear();
         foreach(string s in this.MRUList)
         {
            copyMain.MRUList.Add(s);
         }

         return copyMain;
      }

      [XmlAttribute("maximized")]
      public bool Maximized;
      [XmlAttribute("last-directory")]
      public string LastOpenDirectory;
      [XmlAttribute("open-to-log-end")]
      public bool OpenToLogEnd;
      [XmlAttribute("main-window-top")]
      public int  MainWindowTop;
      [XmlAttribute("main-window-left")]
      public int  MainWindowLeft;
      [XmlAttribute("main-window-width")]
      public int  MainWindowWidth;
      [XmlAttribute("main-window-height")]
      public int  MainWindowHeight;
      [XmlAttribute("main-window-msg-detail-pos")]
      public int  MainWindowMessageDetailSplitterPos;
      [XmlAttribute("main-window-source-pos")]
      public int MainWindowSourceSplitterPos;
      /// <summary>
      /// Stored as the enum member's name. A name that matches no member makes deserializing throw,
      /// and Load then falls back to defaults for every setting, not just this one.
      /// </summary>
      [XmlAttribute("time-zone-option")]
      public TimeZoneViewOption TimeZoneOption;
      [XmlAttribute("msg-detail-font-name")]
      public string  MessageDetailFontFamilyName;
      [XmlAttribute("msg-detail-font-size")]
      public float  MessageDetailFontSize;
      [XmlAttribute("msg-detail-word-wrap")]
      public bool MessageDetailWordWrap;
      [XmlAttribute("fix-menu-color-bug")]
      public bool HackMenuColorBug;
      [XmlAttribute("source-view")]
      public bool ShowSourceView;

      [XmlAttribute("header-dlg-top")]
      public int  HeaderDlgTop;
      [XmlAttribute("header-dlg-left")]
      public int  HeaderDlgLeft;
      [XmlAttribute("header-dlg-width")]
      public int  HeaderDlgWidth;
      [XmlAttribute("header-dlg-height")]
      public int  HeaderDlgHeight;
      [XmlAttribute("header-dlg-split-pos")]
      public int  HeaderDlgSplitPos;
      [XmlAttribute("header-dlg-col1")]
      public int  HeaderDlgColumn1;
      [XmlAttribute("header-dlg-col2")]
      public int  HeaderDlgColumn2;

      [XmlAttribute("file-mru-size")]
      public int  MRUSize;
      /// <summary>
      /// Stored as a file-mru-items element with one file-mru-item child per path, not as an
      /// attribute like the fields around it.
      /// </summary>
      [XmlArray("file-mru-items"), XmlArrayItem("file-mru-item")]
      public List<string>  MRUList;
      
      [XmlAttribute("dont-ask-file-assoc")]
      public bool DontAskAboutFileAssoc;

      [XmlAttribute("close-external-app-on-success")]
      public bool CloseExternalAppMonitorOnSuccess;

   } // class ConfigurationMain

   [Serializable]
   public class ConfigurationLogWindow
   {
      /// <summary>
      /// Defaults for a new configuration or for attributes missing from the file; both times below
      /// are in milliseconds.
      /// </summary>
      public ConfigurationLogWindow()
      {
         this.ShowFunctionNames              = true;
         this.ShowContextInDetail = true;
         this.Maximized = true;

         // Default layout in the form ColumnManagement parses: Column elements whose names match
         // built-in descriptions (Icon, Message, Timestamp, Topic, Thread), each with a width.
         this.DefaultColumnConfig            = 
            @"<Columns>
                               <Column name='Icon' width='17'/>
                               <Column name='Message' width='400'/>
                               <Column name='Timestamp' width='130'/>
                               <Column name='Topic' width='100'/>                               
                               <Column name='Thread' width='100'/>                               
                             </Columns>";
         // Per-key column layouts; the dictionary starts empty and is filled from the file or by
         // callers.
         this.ColumnConfigByExt              = new SerializableDictionary();
         this.ColumnToColor                  = @"";
         this.FontFamilyName                 = @"";
         this.FontSize                       = 9;
         this.TimeColorInterval              = 60000;    // 60 seconds
         this.TimeColorResolution            = 2;
         this.AutoRefreshInterval            = 5;        // seconds
         this.FindDlgICase                   = false;    
         this.FindDlgRegExp                  = false;    
         this.FindDlgIgnoreInvalidSeq        = false;    
         this.SendTimeLimitsToGlobalFilter   = false;
         this.HistogramDefaultIsTime         = false;
         this.HistogramDefaultTime           = 60000 * 10;    // 10 minutes
         this.HistogramDefaultTimeUnits      = 2;
         this.HistogramDefaultNum            = 10;            // 10 'buckets'...
      }

      public ConfigurationLogWindow clone()
      {
         // As in ConfigurationMain, any field left unassigned below keeps the constructor default,
         // not this object's value.
         ConfigurationLogWindow copyLog      = new ConfigurationLogWindow();

         copyLog.ShowFunctionNames           = this.ShowFunctionNames;
         copyLog.ShowContextInDetail         = this.ShowContextInDetail;
         copyLog.Maximized                   = this.Maximized;
         copyLog.DefaultColumnConfig         = this.DefaultColumnConfig;
         copyLog.ColumnToColor               = this.ColumnToColor;
         copyLog.FontFamilyName              = this.FontFamilyName;
         copyLog.FontSize = this.FontSize;
         copyLog.TimeColorInterval           = this.TimeColorInterval;
         copyLog.TimeColorResolution         = this.TimeColorResolution;
         copyLog.AutoRefreshInterval         = this.AutoRefreshInterval;
         copyLog.FindDlgICase = this.FindDlgICase;
         copyLog.FindDlgRegExp = this.FindDlgRegExp;
         copyLog.FindDlgIgnoreInvalidSeq     = this.FindDlgIgnoreInvalidSeq;
         copyLog.SendTimeLimitsToGlobalFilter 
            = this.SendTimeLimitsToGlobalFilter;
         copyLog.HistogramDefaultIsTime      = this.HistogramDefaultIsTime;
         copyLog.HistogramDefaultTime        = this.HistogramDefaultTime;
         copyLog.HistogramDefaultTimeUnits   = this.HistogramDefaultTimeUnits;
         copyLog.HistogramDefaultNum         = this.HistogramDefaultNum;

         // clear them and set them all again
         copyLog.ColumnConfigByExt.Clear();
         // Entries are added to the copy's own dictionary; keys in the source are already unique,
         // so Add cannot meet a duplicate.
         foreach(KeyValuePair<string, string> kvp in this.ColumnConfigByExt)
         {
            copyLog.ColumnConfigByExt.Add(kvp.Key, kvp.Value);
         }

         return copyLog;
      }

      [XmlAttribute("show-function-names")]
      public bool ShowFunctionNames;
      [XmlAttribute("show-context-in-detail")]
      public bool ShowContextInDetail;
      [XmlAttribute("maximized")]
      public bool Maximized;
      /// <summary>
      /// The layout XML is kept inside an attribute, so XmlSerializer escapes its angle brackets
      /// and quotes in the file and restores them on load.
      /// </summary>
      [XmlAttribute("column-config")]
      public string DefaultColumnConfig;
      /// <summary>
      /// An element rather than an attribute, so SerializableDictionary can write its items and raw
      /// values inside it.
      /// </summary>
      [XmlElement("column-config-by-ext")]
      public SerializableDictionary ColumnConfigByExt;
      [XmlAttribute("column-to-color")]
      public string ColumnToColor;
      [XmlAttribute("font-family")]
      public string FontFamilyName;
      [XmlAttribute("font-size")]
      public float FontSize;
      [XmlAttribute("time-coloring-interval")]
      public UInt64 TimeColorInterval;
      [XmlAttribute("time-coloring-resolution")]
      public int TimeColorResolution;
      [XmlAttribute("auto-refresh-interval")]
      public int  AutoRefreshInterval;
      [XmlAttribute("find-dlg-icase")]
      public bool FindDlgICase;
      [XmlAttribute("find-dlg-regexp")]
      public bool FindDlgRegExp;
      [XmlAttribute("find-dlg-ignore-invalid-seq")]
      public bool FindDlgIgnoreInvalidSeq;
      [XmlAttribute("send-time-limits-to-global")]
      public bool SendTimeLimitsToGlobalFilter;
      [XmlAttribute("hist-default-by-time")]
      public bool HistogramDefaultIsTime;
      [XmlAttribute("hist-default-time-ms")]
      public UInt64 HistogramDefaultTime;
      [XmlAttribute("hist-default-by-time-units")]
      public int HistogramDefaultTimeUnits;
      [XmlAttribute("hist-default-bucket-num")]
      public UInt32 HistogramDefaultNum;
   } // class ConfigurationLogWindow


   [Serializable]
   public class ConfigurationPerforce
   {
      /// <summary>
      /// Defaults for a new or incomplete file; special_TIERS is a semicolon-separated list that
      /// ends with a semicolon.
      /// </summary>
      public ConfigurationPerforce()
      {
         this.UsePerforce               =  true;
         this.UsePerforceWeb            =  false;
         this.default_P4USER            =  @"";
         this.default_P4CLIENT          =  @"";
         this.default_P4PORT            =  @"scm.example:1666";
         this.default_WEB               =  @"http://scm.example:8080/";

         this.special_P4USER            =  @"";
         this.special_P4CLIENT          =  @"";
         this.special_P4PORT            =  @"scm.example:1888";
         this.special_TIERS           =  @"core;data;intmgr;media;system;blm;tools;";
         this.special_WEB               =  @"http://scm.example:8081/";

         // The list starts empty so clone and deserializing always have a list to fill.
         this.legacySearchPaths       = new List<string>();
      }

      public ConfigurationPerforce clone()
      {
         // Starts from a default object like the other clones, then copies every string field;
         // only the search path list needs element-wise copying.
         ConfigurationPerforce copyForce     = new ConfigurationPerforce();

         copyForce.UsePerforce               = this.UsePerforce;
         copyForce.UsePerforceWeb            = this.UsePerforceWeb;
         copyForce.default_P4USER            = this.default_P4USER;
         copyForce.default_P4CLIENT          = this.default_P4CLIENT;
         copyForce.default_P4PORT            = this.default_P4PORT;
         copyForce.default_WEB               = this.default_WEB;
         copyForce.special_P4USER            = this.special_P4USER;
         copyForce.special_P4CLIENT          = this.special_P4CLIENT;
         copyForce.special_P4PORT            = this.special_P4PORT;
         copyForce.special_TIERS             = this.special_TIERS;
         copyForce.special_WEB               = this.special_WEB;

         // Search paths go into the copy's own list, so the two objects never share one list.
         copyForce.legacySearchPaths.Clear();
         foreach(string str in this.legacySearchPaths)
         {
            copyForce.legacySearchPaths.Add(str);
         }

         return copyForce;
      }

      [XmlAttribute("use-perforce")]
      public bool UsePerforce;
      [XmlAttribute("use-perforce-web")]
      public bool UsePerforceWeb;

      [XmlAttribute("default-P4USER")]
      public string default_P4USER;
      [XmlAttribute("default-P4CLIENT")]
      public string default_P4CLIENT;
      [XmlAttribute("default-P4PORT")]
      public string  default_P4PORT;
      [XmlAttribute("default-WEB")]
      public string  default_WEB;

      /// <summary>
      /// The fields are named special_ but the file uses specific- attributes; the attribute names
      /// are what must stay fixed for saved files to load.
      /// </summary>
      [XmlAttribute("specific-P4USER")]
      public string special_P4USER;
      [XmlAttribute("specific-P4CLIENT")]
      public string special_P4CLIENT;
      [XmlAttribute("specific-P4PORT")]
      public string special_P4PORT;
      [XmlAttribute("specific-TIERS")]
      public string special_TIERS;
      [XmlAttribute("specific-WEB")]
      public string special_WEB;

      /// <summary>
      /// Saved as a legacy-search-paths element with one legacy-search-path child per path.
      /// </summary>
      [XmlArray("legacy-search-paths"), XmlArrayItem("legacy-search-path")]
      public List<string> legacySearchPaths;
   }


   [Serializable]
   public class ConfigurationFilterConfig
   {
      /// <summary>
      /// The filter dialog's position, size and splitter start at -1, and the prompt about unsaved
      /// named-filter changes starts on.
      /// </summary>
      public ConfigurationFilterConfig()
      {
         LastTop = -1;
         LastLeft = -1;
         LastWidth = -1;
         LastHeight = -1;
         LastSplitterPos = -1;
         this.AskAboutUnsavedNamedFilterChanges   = true;
      }

      /// <summary>
      /// A flat copy of five ints and one bool; the copy shares no reference with this object.
      /// </summary>
      public ConfigurationFilterConfig clone()
      {
         ConfigurationFilterConfig copyFilt  = new ConfigurationFilterConfig();

         copyFilt.LastTop = this.LastTop;
         copyFilt.LastLeft = this.LastLeft;
         copyFilt.LastWidth = this.LastWidth;
         copyFilt.LastHeight = this.LastHeight;
         copyFilt.LastSplitterPos = this.LastSplitterPos;
         copyFilt.AskAboutUnsavedNamedFilterChanges   
            = this.AskAboutUnsavedNamedFilterChanges;

         return copyFilt;
      }

      [XmlAttribute("last-top")]
      public int LastTop;
      [XmlAttribute("last-left")]
      public int LastLeft;
      [XmlAttribute("last-width")]
      public int LastWidth;
      [XmlAttribute("last-height")]
      public int LastHeight;
      [XmlAttribute("last-splitter-pos")]
      public int LastSplitterPos;
      [XmlAttribute("ask-about-unsaved-filter-changes")]
      public bool AskAboutUnsavedNamedFilterChanges;
   }
}
