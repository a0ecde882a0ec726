/*
 * Keeps the ordered list of columns a log window shows, with their widths, and moves it to and
 * from a small XML string of Column elements. load_from_xml only stores that string and empties
 * the list. initialize_for_log must then run against a log's context attributes to turn each named
 * column into a ColumnDef. It matches built-in columns first, then attributes, and keeps unmatched
 * names as columns flagged unused. save_to_xml writes the list back, or returns the stored string
 * unchanged while the list is empty; the change dialog refreshes the stored string on OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;           // for HorizontalAlignment
using System.Xml;                     // for parsing XML strings
using System.IO;                      // for WriteLine stuff


namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// ColumnManagement class is used to keep track of the
    /// columns that are displayed in a log window and their widths.
    /// </summary>
    
    public class ColumnManagement : ICloneable
    {
        /// <summary>
        /// Starts with an empty list and no stored XML, so Clone and initialize_for_log expect
        /// load_from_xml to have set the string first.
        /// </summary>
        public ColumnManagement()
        {
            m_displayedColumns = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Copies the stored XML and makes a shallow copy of the list. The clone gets its own
        /// ArrayList, so adding or removing columns in one leaves the other alone, but both lists
        /// hold the same ColumnDef objects, so a width changed through one shows in the other.
        /// </summary>
        public object Clone()
        {
         ColumnManagement cloned     = new ColumnManagement();

         cloned.m_colXMLAtLoadTime   = (string) this.m_colXMLAtLoadTime.Clone();
         cloned.m_displayedColumns   = (System.Collections.ArrayList) this.m_displayedColumns.Clone();

         return cloned;
        }

        /// <summary>
        /// Shows the column dialog modally for this object and the given attributes, borrowing the
        /// owner's icon. Only on OK is the stored XML rebuilt from the current list, so a later
        /// initialize_for_log keeps the edits; the return value says whether that happened.
        /// </summary>
        public bool display_column_change_dialog(Form owner, List<BinLogContextAttribute> contextAttributes)
        {
         ColumnChangeDialog dlg       = new ColumnChangeDialog();

         dlg.initialize_column_data(this, contextAttributes);

         dlg.Icon = owner.Icon;

         if(dlg.ShowDialog(owner) == DialogResult.OK)
         {
            update_xml_representation();
            return true;
         }

         return false;
        }

        public void load_from_xml(string xml, int configVer)
        {
         // Stored without parsing; the list is emptied so nothing from a previous log survives
         // until initialize_for_log rebuilds it.
         m_colXMLAtLoadTime         = xml;

         m_displayedColumns.Clear();
        }

        public string save_to_xml()
        {
         // An empty list, as left by load_from_xml or by XML with no Column elements, returns the
         // load-time string unchanged, so a layout that was loaded but never initialized for a log
         // is saved exactly as it came in.
         if(m_displayedColumns.Count == 0)
         {
            return m_colXMLAtLoadTime;
         }
         else
         {
            System.IO.StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(@"<Columns>");

            foreach(ColumnDef col in m_displayedColumns)
            {
               // Attribute values are single-quoted, so names go through SecurityElement.Escape,
               // which turns quotes, ampersands and angle brackets into entities. The width is
               // written as a plain number, for example width='130'.
               writer.WriteLine(@" <Column name='{0}' width='{1}'/>", System.Security.SecurityElement.Escape(col.m_name), col.m_width);
            }

            writer.WriteLine(@"</Columns>");

            return writer.ToString();
         }
        }


        public void update_xml_representation()
        {
         // The current list's XML replaces the load-time string, so a later re-run of
         // initialize_for_log, or a save while the list is empty, uses the edited columns.
         m_colXMLAtLoadTime         = save_to_xml();
        }

        public void initialize_for_log(List<BinLogContextAttribute> contextAttributes)
        {
         XmlTextReader xr = new XmlTextReader(new StringReader(m_colXMLAtLoadTime));
         // With no resolver the reader fetches no external DTD or entity while reading the stored
         // string.
         xr.XmlResolver = null;

         // Each call rebuilds the whole list from the stored XML for this log's attributes, so
         // columns can match differently from one log to the next.
         m_displayedColumns.Clear();

         while(xr.Read())
         {
            XmlNodeType xType = xr.NodeType;

            switch(xType)
            {
               case XmlNodeType.Element:
                  {
                     // Only elements named Column are used; the Columns wrapper and any other
                     // element fall through to the break.
                     if(xr.Name == @"Column")
                     {
                        string colName       = xr.GetAttribute(@"name");
                        // Convert.ToUInt32 gives 0 when the width attribute is missing (null) and
                        // throws on text that is not an unsigned number, such as '-5' or 'wide'.
                        uint colWidth        = Convert.ToUInt32(xr.GetAttribute(@"width"));
                        bool isAvailable     = false;

                        // Built-in names are checked first, with an exact, case-sensitive
                        // comparison, so an attribute whose description equals a built-in name
                        // such as Message never gets its own column from this XML.
                        for(uint t = 0; t < sg_BuiltInCols.Length; t++)
                        {
                           if(colName == sg_BuiltInCols[t].m_description)
                           {
                              m_displayedColumns.Add(new ColumnDef(Convert.ToUInt32(sg_BuiltInCols[t].m_type), 
                                 sg_BuiltInCols[t].m_description, sg_BuiltInCols[t].m_description, string.Empty, 
                                 colWidth, sg_BuiltInCols[t].m_align, true));        
                              isAvailable    = true;
                              break;
                           }
                        }

                        if(!isAvailable)
                        {
                           // This runs only for names that are not built in; the first attribute
                           // whose description matches exactly wins.
                           for(int t = 0; t < contextAttributes.Count; t++)
                           {
                              BinLogContextAttribute bca    = contextAttributes[t];
                              if(colName == bca.description())
                              {
                                 HorizontalAlignment horzAlign    = HorizontalAlignment.Left;

                                 // Integer attribute types are right-aligned like the numeric
                                 // built-ins; every other type stays left-aligned.
                                 switch(bca.type())
                                 {
                                    case EContextAttributeType.eCAT_Int32:
                                    case EContextAttributeType.eCAT_UInt32:
                                    case EContextAttributeType.eCAT_Int64:
                                    case EContextAttributeType.eCAT_UInt64:
                                       horzAlign   = HorizontalAlignment.Right;
                                    break;
                                 }

                                 // Attribute columns take the type eColType_LAST plus the
                                 // attribute's id, which keeps them above every built-in value: an
                                 // attribute with id 7 becomes type 57.
                                 m_displayedColumns.Add(new ColumnDef(
                                    Convert.ToUInt32(EColType.eColType_LAST) + bca.id(), 
                                    bca.name(), 
                                    bca.description(), 
                                    bca.display_format(), 
                                    colWidth, 
                                    horzAlign, 
                                    true));     
                                 isAvailable    = true;
                                 break;
                              }
                           }
                        }

                        if(!isAvailable)
                        {
                           // A name found nowhere is kept, not dropped, with type 50 + 1000 =
                           // 1050, format {} and the used flag false. It keeps its place and width
                           // in the list and does not count as visible for this log.
                           m_displayedColumns.Add(new ColumnDef(
                              Convert.ToUInt32(EColType.eColType_LAST) + 1000, 
                              colName, colName, @"{}", 
                              colWidth, 
                              HorizontalAlignment.Left, 
                              false));     // unavailable for this load...                       
                        }          
                     }
                  }
               break;

               default:
               break;
            }
         }

         xr.Close();
        }

        public UInt32 num_cols()
        {
         return Convert.ToUInt32(m_displayedColumns.Count);
        }


        /// <summary>
        /// Counts only columns flagged as used, that is, those matched in initialize_for_log;
        /// num_cols also counts the unmatched placeholders.
        /// </summary>
        public UInt32 num_visible_cols()
        {
         uint num          = 0;
         
         foreach(ColumnDef col in m_displayedColumns)
         {
            if(col.m_usedInCurrentLog)
            {
               num++;
            }
         }

         return num;
        }

        /// <summary>
        /// Returns the live list, not a copy: changes made through it change this object and what
        /// save_to_xml writes.
        /// </summary>
        public System.Collections.ArrayList col_definitions()
        {
         return m_displayedColumns;
        }

        // given the index of a column, return a pointer
        // to it, scanning forward counting all entries that
        // are used in current log as a real (usable) column...
        // returns null if it cannot find it
        internal ColumnDef get_visible_column_at(int visibleIndex)
        {
         // Starting at -1, the counter reaches n at the (n+1)th used column. With used flags
         // [false, true, true], index 0 returns the second entry and index 1 the third, and index
         // 2 runs off the end and returns null.
         int iRealIndex         = -1;         
         foreach(ColumnDef col in m_displayedColumns)
         {
            if(col.m_usedInCurrentLog)
            {
               iRealIndex++;
            }
            if(iRealIndex == visibleIndex)
            {
               return col;
            }
         }

         return null;
        }

        /// <summary>
        /// Builds a fresh list of every built-in column in sg_BuiltInCols order, each flagged used,
        /// with a fixed width of 80 and no format; it reads no instance state.
        /// </summary>
        public static System.Collections.ArrayList builtin_col_definitions()
        {
         System.Collections.ArrayList cols      = new System.Collections.ArrayList();

         for(uint t = 0; t < sg_BuiltInCols.Length; t++)
         {
            cols.Add(new ColumnDef(Convert.ToUInt32(sg_BuiltInCols[t].m_type), 
               sg_BuiltInCols[t].m_description, sg_BuiltInCols[t].m_description, string.Empty, 
               (uint) 80, sg_BuiltInCols[t].m_align, true));        
         }

         return cols;
        }

        /// <summary>
        /// Column XML as last loaded or last set by update_xml_representation; it is the only input
        /// initialize_for_log parses.
        /// </summary>
        private string m_colXMLAtLoadTime;
        private System.Collections.ArrayList m_displayedColumns;

      /// <summary>
      /// For built-in columns these values are the type ids stored in ColumnDef. eColType_LAST (50)
      /// is the base added to attribute ids, so built-in values have to stay below it to keep the
      /// two ranges apart.
      /// </summary>
      public enum EColType : int
      {
         // types corrrepond to the built in IDs for 
         // those columns. 
         // The numbers are explicit here for clarity. Don't change them...
         eColType_MsgType        = 0,
         eColType_Subsystem      = 1,
         eColType_Topic          = 2,
         eColType_TraceLevel     = 3,
         eColType_Timestamp      = 4,
         eColType_CallLevel      = 5,
         eColType_ThreadId       = 6,
         eColType_InException    = 7,
         eColType_FunctionName   = 8,
         eColType_Filename       = 9,
         eColType_LineNumber     = 10,
         eColType_Message        = 11,
         eColType_Icon           = 12,
         eColType_TrustLevel     = 13,
         eColType_EncryptionCxt  = 14,
         eColType_Date           = 15,
         eColType_LogfileName    = 30,
         eColType_BookmarkText   = 31,
         eColType_LAST           = 50,
      };

      /// <summary>
      /// For each built-in column, the description is both the text matched against a Column name
      /// attribute and the name and description passed to ColumnDef. The order here, not enum
      /// order, is the order builtin_col_definitions returns.
      /// </summary>
      private static BuiltInColumnData[] sg_BuiltInCols = 
      {
         new BuiltInColumnData(EColType.eColType_MsgType, @"Type", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_Subsystem, @"Subsystem", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_Icon, @"Icon", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_Topic, @"Topic", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_TraceLevel, @"Level", System.Windows.Forms.HorizontalAlignment.Right),
         new BuiltInColumnData(EColType.eColType_Timestamp, @"Timestamp", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_CallLevel, @"Call Level", System.Windows.Forms.HorizontalAlignment.Right),
         new BuiltInColumnData(EColType.eColType_ThreadId, @"Thread", System.Windows.Forms.HorizontalAlignment.Right),
         new BuiltInColumnData(EColType.eColType_InException, @"In Exception", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_FunctionName, @"Function", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_Filename, @"Filename", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_LineNumber, @"Line #", System.Windows.Forms.HorizontalAlignment.Right),
         new BuiltInColumnData(EColType.eColType_Message, @"Message", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_TrustLevel, @"Trust Level", System.Windows.Forms.HorizontalAlignment.Right),
         new BuiltInColumnData(EColType.eColType_LogfileName, @"Logfile", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_EncryptionCxt, @"Encryption Key Id", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_Date, @"Date", System.Windows.Forms.HorizontalAlignment.Left),
         new BuiltInColumnData(EColType.eColType_BookmarkText, @"Bookmark Text", System.Windows.Forms.HorizontalAlignment.Left)
      };
    }
}
