// Stand-in for the vendor client SDK (PELMEDEX.IceLib): completion of PeopleManager.GetLookupEntriesAsync.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.People
{
    public class GetLookupEntriesCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetLookupEntriesCompletedEventArgs(LookupEntriesDetails details, Exception error, object userState) : base(error, false, userState)
        {
            LookupEntriesDetails = details;
        }

        public LookupEntriesDetails LookupEntriesDetails { get; private set; }
    }
}
