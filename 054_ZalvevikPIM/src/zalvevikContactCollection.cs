using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace Zalvevik.PIM
{
    /// <summary>
    /// Collection of contacts
    /// </summary>
    public class zalvevikContactCollection : CollectionBaseEvents
    {
        /// <summary>
        /// Raised only by the indexer setter, not by Add, Remove or Clear.
        /// </summary>
        public event zalvevikContactCollectionChange Changed;

        /// <summary>
        /// Fires when a contact property is changed.
        /// </summary>
        public event zalvevikContactItem.PropChangeHandler ItemPropertyChanged;

        public zalvevikContactCollection()
        {
            Changed = null;
            ItemPropertyChanged = null;
        }

        #region Public Methods

        /// <summary>
        /// Index key of the collection.
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        public zalvevikContactItem this[int nIndex]
        {
            get
            {
                // Throws for an index outside the list, as the underlying list does.
                return ((zalvevikContactItem)List[nIndex]);
            }
            set
            {
                // The base class's set hooks rewire the item's PropertyChanged handlers before
                // Changed is raised.
                List[nIndex] = value;
                if (Changed != null)
                {
                    Changed(nIndex, value);
                }
            }
        }

        /// <summary>
        /// Adds a contact to the collection
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Add(zalvevikContactItem item)
        {
            // add the contact
            int index = List.Add(item);

            // return the index
            return index;
        }
        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="item"></param>
        public void Remove(zalvevikContactItem item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// Determines if contained in the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(zalvevikContactItem item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// Returns the index of the item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(zalvevikContactItem item)
        {
            return List.IndexOf(item);
        }

       
       
        /// <summary>
        /// Returns the contacts collection as an XML array.
        /// </summary>
        [Localizable(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Returns the Contact collection based on an XML format.")]
        [Bindable(false)]
        public string XMLString()
        {
            // local vars
            int nIndex;
            // The declaration states utf-8, matching the UTF-8 bytes that WriteXMLFile writes,
            // so the file's bytes and its declared encoding agree for non-ASCII text.
            string strXML = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + "<zalvevikContactXML>" + "\r\n" + "<VER>1</VER>" + "\r\n";


            // iterate through
            for (nIndex = 0; nIndex < List.Count; nIndex++)
            {
                // get the XMLSTring
                strXML += this[nIndex].XMLString;
            }


            // end the node
            strXML += "</zalvevikContactXML>";

            // return it
            return strXML;
        }

        /// <summary>
        /// Save the XML to a file.
        /// </summary>
        /// <param name="strFileName"></param>
        public bool WriteXMLFile(string strFileName)
        {
            // local vars
            bool bRet = false;
            // An empty file name writes nothing and returns false; a null file name throws when
            // Length is read.
            string strXML = string.Empty;

            // make sure there is something to do
            if (strFileName.Length > 0)
            {
                // make sure the file name contains an extension
                if (strFileName.IndexOf(".") == -1)
                    strFileName += ".xml";

                // delete the file if it exists
                if (System.IO.File.Exists(strFileName))
                    System.IO.File.Delete(strFileName);

                // get the xml blurb
                strXML = this.XMLString();

                // write to the file
                using (FileStream fs = File.Create(strFileName))
                {
                    // UTF8Encoding(true) only controls GetPreamble, and GetBytes never emits a
                    // BOM, so the file starts directly with the XML declaration.
                    Byte[] info = new UTF8Encoding(true).GetBytes(strXML);
                    fs.Write(info, 0, info.Length);
                    fs.Close();
                }

                // set return value
                bRet = true;
            }

            // return the result of the operation
            return bRet;

        }


        #endregion

        #region Protected Members

        /// <summary>
        /// Raise the ItemPropertyChanged event
        /// </summary>
        /// <param name="item"></param>
        /// <param name="prop"></param>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Localizable(true)]
        [Bindable(false)]
        protected virtual void OnItemPropertyChanged(zalvevikContactItem item, zalvevikContactItem.Property prop)
        {
            // Forwards every contained item's change through a single collection event.
            if (ItemPropertyChanged != null)
                ItemPropertyChanged(item, prop);
        }

        /// <summary>
        /// When an item is inserted we hook up the Changed event.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnInsertComplete(int index, object value)
        {
            ((zalvevikContactItem)value).PropertyChanged += new zalvevikContactItem.PropChangeHandler(OnItemPropertyChanged);
            
            // Subscribing on insert means items added through Add or Insert report their changes
            // without the caller wiring anything up.
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// When an item is removed we unhook the Changed event.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemoveComplete(int index, object value)
        {
            ((zalvevikContactItem)value).PropertyChanged -= new zalvevikContactItem.PropChangeHandler(OnItemPropertyChanged);
            // Unsubscribing on removal stops a removed item from still raising the collection's
            // event.
            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// When the collection is cleared we unhook the Changed event for all items.
        /// </summary>
        protected override void OnClear()
        {
            // Runs before the list empties so that every item can still be reached to unsubscribe
            // it.
            foreach (zalvevikContactItem item in List)
            {
                item.PropertyChanged -= new zalvevikContactItem.PropChangeHandler(OnItemPropertyChanged);
            }
            base.OnClear();
        }

        /// <summary>
        /// When an item is replaced we unhook the old and hook the new item to the Changed event.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((zalvevikContactItem)oldValue).PropertyChanged -= new zalvevikContactItem.PropChangeHandler(OnItemPropertyChanged);
            ((zalvevikContactItem)newValue).PropertyChanged += new zalvevikContactItem.PropChangeHandler(OnItemPropertyChanged);
            // The old item is unhooked and the new one hooked, so a replaced item no longer
            // reports its changes through this collection.
            base.OnSetComplete(index, oldValue, newValue);
        }

        #endregion
    }
}
