using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PELMEDEX.ThinClient.Plugins
{
    /// <summary>
    /// This class individually represents each component that is a part of the overall package of components that are
    /// loaded.
    /// </summary>
    public class PluginComponentsXML
    {
        private string _FileName     = string.Empty;            // The filename of the xml document  
        private List<Component> _ComponentArray = new List<Component>(); // A list of installed components

        /// <summary>
        /// Provides the public access to the component. This returns a component array, elements from which can be modified, however
        /// should use Add for flexibility to add new components to the list.
        /// </summary>
        public List<Component> Components
        {
            get { return _ComponentArray; }
            // This setter can store null; Add copes with that, but StoreXMLFile would then fail,
            // and that failure is only logged.
            set { _ComponentArray = value; }
        }

        /// <summary>
        /// The filename of the xml document corresponding to the controls that were loaded
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        /// <summary>
        /// Adds a new component to the internal component array.
        /// </summary>
        /// <param name="component">Which component are we hoping to add.</param>
        public void Add(Component component)
        {
            if (_ComponentArray == null)
                _ComponentArray = new List<Component>();

            _ComponentArray.Add(component);
        }

        /// <summary>
        /// Parses the Plugin XML
        /// </summary>
        /// <param name="reader">Xml reader</param>
        /// <returns>Plugin section of the Application XML</returns>
        internal static PluginComponentsXML ParseXMLStream(XmlTextReader reader)
        {
            using (TraceTopics.PluginSocket.scope("PluginComponentsXML.ParseXMLStream"))
            {
                try
                {
                    var componentXML = new PluginComponentsXML();

                    // The three reads must succeed in order: root, then plugins, then the first
                    // plugin. If any of them is missing, an empty list is returned and no error is
                    // raised.
                    if (reader.ReadToFollowing("thin-components") && reader.ReadToFollowing("plugins") &&
                        reader.ReadToFollowing("plugin"))
                    {
                        do
                        {
                            var thinComponent = new Component();

                            for (int i = 0; i < reader.AttributeCount; i++)
                            {
                                reader.MoveToAttribute(i);
                                switch (reader.Name)
                                {
                                    case "key-name":
                                        thinComponent.KeyName = reader.Value;
                                        break;

                                    case "required":
                                        // Only the exact lowercase text "true" counts as required;
                                        // "True" or "1" give false.
                                        thinComponent.Required = (reader.Value == "true");
                                        break;

                                    case "assembly-dll":
                                        thinComponent.AssemblyDll = reader.Value;
                                        break;
                                    case "identity-type":
                                        thinComponent.IdentityType = reader.Value;
                                        break;

                                    // Unknown attributes are logged and skipped, so files that
                                    // carry extra attributes still load.
                                    default:
                                        TraceTopics.PluginSocket.status("Ignoring attribute = {}, value = {}", reader.Name, reader.Value);
                                        break;
                                }
                            }

                            componentXML.Add(thinComponent);
                        } while (reader.ReadToNextSibling("plugin"));
                    }

                    return componentXML;
                }
                catch (Exception ex)
                {
                    TraceTopics.PluginSocket.exception(ex);
                    // The exception is rethrown so that the Load methods decide the fallback.
                    throw;
                }
            }
        }

        internal static PluginComponentsXML LoadXMLFile(string xmlFileName)
        {
            using (TraceTopics.PluginSocket.scope("PluginComponentsXML.LoadXMLFile"))
            {
                try
                {
                    TraceTopics.PluginSocket.status("Loading xml file - '{}'", xmlFileName);

                    using (var fs = new FileStream(xmlFileName, FileMode.Open, FileAccess.Read))
                    using (var reader = new XmlTextReader(fs) { XmlResolver = null })
                    {
                        var ret = ParseXMLStream(reader);
                        ret.FileName = xmlFileName;

                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, such as a missing file or bad XML, is logged and turns into an
                    // empty list with an empty FileName rather than an exception.
                    TraceTopics.PluginSocket.exception(ex);
                }
            }

            return new PluginComponentsXML();
        }

        internal static PluginComponentsXML LoadXMLString(string xmlString)
        {
            using (TraceTopics.PluginSocket.scope("PluginComponentsXML.LoadXMLString"))
            {
                try
                {
                    // The whole XML string is written to the trace log.
                    TraceTopics.PluginSocket.status("Loading xml string\n{}", xmlString);
                    using (var sr = new StringReader(xmlString))
                    using (var reader = new XmlTextReader(sr) { XmlResolver = null })
                    {
                        return ParseXMLStream(reader);
                    }
                }
                catch (Exception ex)
                {
                    // As in LoadXMLFile, a failure gives an empty list and FileName is never set
                    // here.
                    TraceTopics.PluginSocket.exception(ex);
                }
            }

            return new PluginComponentsXML();
        }

        public static void StoreXMLFile(string xmlFile, PluginComponentsXML componentXML)
        {
            using (TraceTopics.PluginSocket.scope("PluginComponentsXML.LoadXMLFile"))
            {
                try
                {
                    TraceTopics.PluginSocket.status("Storing xml file - '{}'", xmlFile);


                    // Define the settings for the xml
                    var settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.NewLineOnAttributes = true;
                    settings.Encoding = System.Text.Encoding.UTF8;
                    settings.NewLineHandling = NewLineHandling.Entitize;

                    // FileMode.Create truncates an existing file. A failure partway through can
                    // leave a partly written file, and it is only logged.
                    using (var fs = new FileStream(xmlFile, FileMode.Create, FileAccess.Write))
                    using (var writer = XmlWriter.Create(fs, settings))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("thin-components"); //Root Element

                        // An empty components element is always written. The parser ignores it,
                        // because it searches straight for plugins.
                        writer.WriteStartElement("components");
                        writer.WriteEndElement(); // components

                        // Write PLUGINS Section
                        writer.WriteStartElement("plugins");


                        foreach (Component plugin in componentXML.Components)
                        {
                            writer.WriteStartElement("plugin");

                            writer.WriteAttributeString("key-name", plugin.KeyName);
                            // This writes exactly "true" or "false", matching the parser's exact
                            // test for "true".
                            writer.WriteAttributeString("required", (plugin.Required ? "true" : "false"));
                            writer.WriteAttributeString("assembly-dll", plugin.AssemblyDll);
                            writer.WriteAttributeString("identity-type", plugin.IdentityType);

                            writer.WriteEndElement(); //plugin

                        }
                        writer.WriteEndElement(); //plugins
                        writer.WriteEndElement(); //thin-components

                        // The comment is written after the root element closes, which XML allows,
                        // and the parser skips it.
                        writer.WriteComment("This is the end of the document");
                        writer.WriteEndDocument();
                        writer.Flush();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.PluginSocket.exception(ex);
                }
            }
        }

        #region Component Class

        /// <summary>
        /// This class is used to store information on what components you can load along with the application. What
        /// this represents is an individual node in the document. The "type" of component is determined by where it
        /// was found in the document.
        /// </summary>
        public class Component
        {
            internal bool _Required;
            internal string _KeyName = string.Empty;
            internal string _AssemblyDll = string.Empty;
            internal string _IdentityType = string.Empty;

            public Component(string keyName, string assemblyDll, string identityType, bool required)
            {
                _KeyName = keyName;
                _AssemblyDll = assemblyDll;
                _IdentityType = identityType;
                _Required = required;
            }

            public Component()
            {
            }

            /// <summary>
            /// Converts this class into a clean string.
            /// </summary>
            /// <returns>Returns a nice clean version of a string.</returns>
            public override string ToString()
            {
                string s;

                s = string.Format("[_KeyName={0};" +
                                  "_Required={1};" +
                                  "_AssemblyDll={2};" +
                                  "_IdentityType={3}]", _KeyName, _Required, _AssemblyDll, _IdentityType);

                return s;
            }

            public string KeyName
            {
                get { return _KeyName; }
                set { _KeyName = value; }
            }
            public bool Required
            {
                get { return _Required; }
                set { _Required = value; }
            }
            public string AssemblyDll
            {
                get { return _AssemblyDll; }
                set { _AssemblyDll = value; }
            }
            public string IdentityType
            {
                get { return _IdentityType; }
                set { _IdentityType = value; }
            }

        } // Class: Component

        #endregion //Component Class
    }
}
