/*
 * Marks a method so that EventBroker.Subscribe(object) registers it for the named event. It is
 * allowed once per method, is not inherited, and rejects a null or empty name.
 */
using System;

namespace PELMEDEX.ThinClient.Services
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class SubscribesToEventAttribute : Attribute
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public SubscribesToEventAttribute(string name)
        {
            Guard.ArgumentNotNullOrEmptyString(name, "name");
            _Name = name;
        }
    }
}
