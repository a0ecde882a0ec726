// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a response library, the user's library or one interaction item was added, changed or deleted.
using System;

namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public class ResponseChangedEventArgs : EventArgs
    {
        public ResponseChangedEventArgs(ChangedResponseType type, ResponseDocument serverDocument, EditableResponseDocument userDocument, ResponseItem item)
        {
            ChangedResponseType = type; ServerDocument = serverDocument; UserDocument = userDocument; ResponseItem = item;
        }

        public ChangedResponseType ChangedResponseType { get; private set; }
        public ResponseDocument ServerDocument { get; private set; }
        public EditableResponseDocument UserDocument { get; private set; }
        public ResponseItem ResponseItem { get; private set; }
    }
}
