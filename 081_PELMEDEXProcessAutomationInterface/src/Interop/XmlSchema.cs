/*
 * Writes an XML schema for a flow's variables into a string. GenerateXSD puts the flow id, name
 * and revision in an appinfo annotation, then declares one root element named after the flow,
 * whose sequence holds one optional element per variable in list order, typed by its XsdTypeName
 * and documented by its Description when there is one. StringWriterUtf8 makes the XML declaration
 * state UTF-8 instead of the UTF-16 a plain StringWriter would report.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace PELMEDEX.ProcessAutomation.Interop.DataBlobs
{
    /// <summary>Builds the XML schema of a flow's data: one element per variable, typed by its schema type.</summary>
    public static class XmlSchema
    {
        public const string SchemaNamespace = "http://www.w3.org/2001/XMLSchema";

        /// <param name="flowInfo">The flow (id, name, revision), written on the schema's root element.</param>
        /// <param name="dataTypes">The variables, as <see cref="DataType"/> items, in order.</param>
        public static string GenerateXSD(XMLFlowInfo flowInfo, ArrayList dataTypes)
        {
            StringBuilder text = new StringBuilder();
            // Output is indented. The Encoding setting does not decide the declared encoding,
            // because the writer targets a TextWriter and takes its encoding from that writer.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (StringWriter stringWriter = new StringWriterUtf8(text))
            using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("xs", "schema", SchemaNamespace);
                writer.WriteAttributeString("elementFormDefault", "qualified");
                writer.WriteStartElement("xs", "annotation", SchemaNamespace);
                writer.WriteStartElement("xs", "appinfo", SchemaNamespace);
                // Null flow fields become empty elements instead of throwing or being left out.
                writer.WriteAttributeString("source", "urn:pelmedex:processautomation");
                writer.WriteElementString("flowId", flowInfo.strFlowId ?? string.Empty);
                writer.WriteElementString("flowName", flowInfo.strFlowName ?? string.Empty);
                writer.WriteElementString("flowVersion", flowInfo.strFlowVersion ?? string.Empty);
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("xs", "element", SchemaNamespace);
                // Uses Flow when the name is null or empty; EncodeLocalName escapes characters not
                // allowed in XML names, so My Flow becomes My_x0020_Flow.
                writer.WriteAttributeString("name", XmlConvert.EncodeLocalName(string.IsNullOrEmpty(flowInfo.strFlowName) ? "Flow" : flowInfo.strFlowName));
                writer.WriteStartElement("xs", "complexType", SchemaNamespace);
                writer.WriteStartElement("xs", "sequence", SchemaNamespace);
                // foreach casts each ArrayList entry to DataType, so any other kind of entry
                // throws InvalidCastException.
                foreach (DataType dataType in dataTypes)
                {
                    writer.WriteStartElement("xs", "element", SchemaNamespace);
                    writer.WriteAttributeString("name", XmlConvert.EncodeLocalName(dataType.Name));
                    writer.WriteAttributeString("type", dataType.XsdTypeName);
                    // Every variable is optional in documents checked against this schema.
                    writer.WriteAttributeString("minOccurs", "0");
                    if (!string.IsNullOrEmpty(dataType.Description))
                    {
                        writer.WriteStartElement("xs", "annotation", SchemaNamespace);
                        writer.WriteElementString("xs", "documentation", SchemaNamespace, dataType.Description);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                // Closes sequence, complexType, the root element and schema, in that order; these
                // must match the start calls above.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            return text.ToString();
        }

        /// <summary>
        /// Overrides Encoding because XmlWriter writes the TextWriter's encoding into the XML
        /// declaration.
        /// </summary>
        private sealed class StringWriterUtf8 : StringWriter
        {
            public StringWriterUtf8(StringBuilder builder) : base(builder) { }
            public override Encoding Encoding { get { return Encoding.UTF8; } }
        }
    }
}
