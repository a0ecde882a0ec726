// Stand-in for the vendor client SDK (PELMEDEX.IceLib): completion of UserStatusList.GetUserStatusAsync.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.People
{
    public class GetUserStatusCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetUserStatusCompletedEventArgs(UserStatus userStatus, Exception error, object userState) : base(error, false, userState)
        {
            UserStatus = userStatus;
        }

        public UserStatus UserStatus { get; private set; }
    }
}
