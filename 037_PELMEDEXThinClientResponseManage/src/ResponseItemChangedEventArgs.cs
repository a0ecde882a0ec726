/*
 * Carries the response items affected by a change to subscribers of the map's change event, as a
 * read-only view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.People.ResponseManagement;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    public class ResponseItemChangedEventArgs : EventArgs
    {
        private readonly ReadOnlyCollection<ResponseItem> responseItems;

        public ReadOnlyCollection<ResponseItem> ResponseItems
        {
            get { return responseItems; }
        }

        public ResponseItemChangedEventArgs(IList<ResponseItem> items)
        {
            // ReadOnlyCollection wraps the given list rather than copying it, so later changes to
            // that list show through; a null list makes it throw.
            responseItems = new ReadOnlyCollection<ResponseItem>(items);
        }
    }
}
