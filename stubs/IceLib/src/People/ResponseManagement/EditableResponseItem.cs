// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a response of the user's own document, which the user may change.
using System;

namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public class EditableResponseItem : ResponseItem
    {
        public EditableResponseItem() : base(Guid.NewGuid(), string.Empty, string.Empty, ResponseItemType.Message) { }

        public EditableResponseItem(ResponseItemType type, string name, string value) : this(Guid.Empty, name, value, type) { }

        internal EditableResponseItem(Guid id, string name, string value, ResponseItemType type) : base(id == Guid.Empty ? Guid.NewGuid() : id, name, value, type) { }

        public new string Name { get { return base.Name; } set { base.Name = value; } }
        public new string Value { get { return base.Value; } set { base.Value = value; } }
        public new ResponseItemType ResponseItemType { get { return base.ResponseItemType; } set { base.ResponseItemType = value; } }
    }
}
