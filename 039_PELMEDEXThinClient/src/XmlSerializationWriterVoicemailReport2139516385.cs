/*
 * Writes a VoicemailReport as XML through the XmlSerializationWriter base class.
 * Write6_voicemailreport starts the document and then either writes a null voicemail-report tag or
 * passes the report to Write5_VoicemailReport, which wraps one msg per message in a msgs element.
 * Write4_VoicemailMessage writes a message's attributes and then its recipients and attachments
 * lists, calling Write2_Recipient and Write3_Attachment for each item. Every writer emits a nil
 * tag for a null object when isNullable is true and otherwise writes nothing. Unless needType is
 * true, every writer also throws an unknown-type exception for an object whose runtime type is not
 * exactly the expected class.
 */
namespace PELMEDEX.ThinClient {
    using System.Xml.Serialization;
    using System;
    using System.Xml;
    using System.Xml.Schema;
    
    
    internal class XmlSerializationWriterVoicemailReport2139516385 : System.Xml.Serialization.XmlSerializationWriter {
        
        public void Write6_voicemailreport(object o) {
            WriteStartDocument();
            // A null report still produces a root element, written as a nil voicemail-report tag.
            if (o == null) {
                WriteNullTagLiteral(@"voicemail-report", @"");
                return;
            }
            TopLevelElement();
            // Passes isNullable true and needType false, so the root must be exactly a
            // VoicemailReport and gets no xsi:type.
            Write5_VoicemailReport(@"voicemail-report", @"", ((VoicemailReport)o), true, false);
        }
        
        private void Write5_VoicemailReport(string n, string ns, VoicemailReport o, bool isNullable, bool needType) {
            if ((object)o == null) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            System.Type t = o.GetType();
            if (!needType) if (t != typeof(VoicemailReport)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, ((object)o), false, null);
            if (needType) WriteXsiType(@"VoicemailReport", @"");
            // Messages reads null when the report holds no messages, so in that case no msgs
            // element is written at all.
            VoicemailMessage[] a_0 = (VoicemailMessage[])o.Messages;
            if ((object)(a_0) != null) {
                WriteStartElement(@"msgs", @"", null, false);
                for (int ai = 0; ai < a_0.Length; ai++) {
                    // Each item is passed with isNullable true, so a null entry in the array
                    // becomes a nil msg element instead of being skipped.
                    Write4_VoicemailMessage(@"msg", @"", ((VoicemailMessage)a_0[ai]), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        private void Write4_VoicemailMessage(string n, string ns, VoicemailMessage o, bool isNullable, bool needType) {
            if ((object)o == null) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            System.Type t = o.GetType();
            if (!needType) if (t != typeof(VoicemailMessage)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, ((object)o), false, null);
            if (needType) WriteXsiType(@"VoicemailMessage", @"");
            // Attributes must follow WriteStartElement and come before any child element, so all
            // seven are written before the recipients and attachments lists.
            WriteAttribute(@"subject", @"", ((string)o.@Subject));
            WriteAttribute(@"date-recv", @"", ((string)o.@DateReceived));
            // Integers go through XmlConvert for culture-independent text. For example, Importance
            // 2 is written as "2".
            WriteAttribute(@"importance", @"", System.Xml.XmlConvert.ToString((int)((int)o.@Importance)));
            WriteAttribute(@"sensitivity", @"", System.Xml.XmlConvert.ToString((int)((int)o.@Sensitivity)));
            WriteAttribute(@"read-flag", @"", System.Xml.XmlConvert.ToString((int)((int)o.@ReadFlag)));
            WriteAttribute(@"id", @"", ((string)o.@Id));
            WriteAttribute(@"body", @"", ((string)o.@Body));
            // Recipients and Attachments read null when their lists are empty, so each wrapper
            // element appears only when it has at least one item.
            Recipient[] a_0 = (Recipient[])o.Recipients;
            if ((object)(a_0) != null) {
                WriteStartElement(@"recipients", @"", null, false);
                for (int ai = 0; ai < a_0.Length; ai++) {
                    Write2_Recipient(@"recipient", @"", ((Recipient)a_0[ai]), true, false);
                }
                WriteEndElement();
            }
            Attachment[] a_1 = (Attachment[])o.Attachments;
            if ((object)(a_1) != null) {
                WriteStartElement(@"attachments", @"", null, false);
                for (int ai = 0; ai < a_1.Length; ai++) {
                    Write3_Attachment(@"attachment", @"", ((Attachment)a_1[ai]), true, false);
                }
                WriteEndElement();
            }
            WriteEndElement(o);
        }
        
        private void Write3_Attachment(string n, string ns, Attachment o, bool isNullable, bool needType) {
            if ((object)o == null) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            // The exact-type check runs only when no xsi:type will be written, the same rule as in
            // the report and message writers.
            if (!needType) {
                System.Type t = o.GetType();
                if (t != typeof(Attachment)) throw CreateUnknownTypeException(o);
            }
            WriteStartElement(n, ns, ((object)o), false, null);
            if (needType) WriteXsiType(@"Attachment", @"");
            WriteAttribute(@"name", @"", ((string)o.@Name));
            WriteAttribute(@"id", @"", ((string)o.@Id));
            WriteEndElement(o);
        }
        
        private void Write2_Recipient(string n, string ns, Recipient o, bool isNullable, bool needType) {
            if ((object)o == null) {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType) {
                System.Type t = o.GetType();
                if (t != typeof(Recipient)) throw CreateUnknownTypeException(o);
            }
            WriteStartElement(n, ns, ((object)o), false, null);
            if (needType) WriteXsiType(@"Recipient", @"");
            WriteAttribute(@"type", @"", ((string)o.@Type));
            WriteAttribute(@"name", @"", ((string)o.@Name));
            WriteAttribute(@"addr", @"", ((string)o.@Address));
            WriteEndElement(o);
        }
        
        /// <summary>
        /// No callbacks are registered; the methods above write every type directly.
        /// </summary>
        protected override void InitCallbacks() {
        }
    }
}
