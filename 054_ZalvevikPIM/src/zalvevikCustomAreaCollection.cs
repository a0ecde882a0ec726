// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): the custom areas (highlighted
// or dead time ranges) of a PIM or schedule; forwards each area's property changes through AreaPropertyChanged.
using System.ComponentModel;

namespace Zalvevik.PIM
{
    /// <summary>
    /// Keeps a subscription to PropertyChanged on every area it holds, so one handler on
    /// AreaPropertyChanged hears changes from all of them; the override hooks below add or drop
    /// that subscription as areas enter and leave.
    /// </summary>
    public class zalvevikCustomAreaCollection : CollectionBaseEvents
    {
        public event zalvevikCustomArea.PropChangeHandler AreaPropertyChanged = null;

        public zalvevikCustomArea this[int nIndex]
        {
            get { return (zalvevikCustomArea)List[nIndex]; }
            set { List[nIndex] = value; }
        }

        public int Add(zalvevikCustomArea item)
        {
            return List.Add(item);
        }

        public void Remove(zalvevikCustomArea item)
        {
            List.Remove(item);
        }

        public bool Contains(zalvevikCustomArea item)
        {
            return List.Contains(item);
        }

        public int IndexOf(zalvevikCustomArea item)
        {
            return List.IndexOf(item);
        }

        /// <summary>The areas inside, within one root element, in the form each area's XMLString writes.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string XMLString()
        {
            // An empty collection still yields this header, the VER element and the closing tag.
            string strXML = "<?xml version=\"1.0\" encoding=\"iso-8859-1\" ?><zalvevikCustomAreaXML>\r\n<VER>1</VER>\r\n";
            for (int nIndex = 0; nIndex < List.Count; nIndex++)
                strXML += this[nIndex].XMLString;
            return strXML + "</zalvevikCustomAreaXML>";
        }

        protected virtual void OnAreaPropertyChanged(zalvevikCustomArea item, zalvevikCustomArea.Property prop)
        {
            // With no listener attached, the change is simply dropped.
            if (AreaPropertyChanged != null) AreaPropertyChanged(item, prop);
        }

        /// <summary>
        /// Adding the same area twice subscribes it twice, so each of its changes is forwarded
        /// twice until both entries are removed.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ((zalvevikCustomArea)value).PropertyChanged += new zalvevikCustomArea.PropChangeHandler(OnAreaPropertyChanged);
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// A fresh delegate detaches the earlier one because delegates compare equal by target and
        /// method.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            ((zalvevikCustomArea)value).PropertyChanged -= new zalvevikCustomArea.PropChangeHandler(OnAreaPropertyChanged);
            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// Unsubscribes every area while List still holds them; once the base clears, they could no
        /// longer be reached to detach.
        /// </summary>
        protected override void OnClear()
        {
            foreach (zalvevikCustomArea item in List)
                item.PropertyChanged -= new zalvevikCustomArea.PropChangeHandler(OnAreaPropertyChanged);
            base.OnClear();
        }

        /// <summary>
        /// Moves the subscription from the replaced area to the new one; if both are the same
        /// object it is dropped and re-added, leaving one.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((zalvevikCustomArea)oldValue).PropertyChanged -= new zalvevikCustomArea.PropChangeHandler(OnAreaPropertyChanged);
            ((zalvevikCustomArea)newValue).PropertyChanged += new zalvevikCustomArea.PropChangeHandler(OnAreaPropertyChanged);
            base.OnSetComplete(index, oldValue, newValue);
        }
    }
}
