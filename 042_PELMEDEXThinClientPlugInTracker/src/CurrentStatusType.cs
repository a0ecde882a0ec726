/*
 * Mutable pair of a status name and a 64-bit numeric id, both set by the constructor and
 * changeable afterwards through the properties.
 */
using System;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.PlugIn.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class CurrentStatusType
    {
        private string _Name;
        private Int64 _Id;
        public CurrentStatusType(string name, Int64 id)
        {
            _Name = name;
            _Id = id;
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        
        public Int64 Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
    }

}
