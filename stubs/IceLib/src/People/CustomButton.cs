// Stand-in for the vendor client SDK (PELMEDEX.IceLib): CustomButton.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class CustomButton
    {
    }
}
