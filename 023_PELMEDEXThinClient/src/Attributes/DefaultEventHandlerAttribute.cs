using System;


namespace PELMEDEX.ThinClient.Attributes
{
    /// <summary>
    /// Marks a Presenter method as the handler to spin up
    /// when the ContentPane is clicked in the listview.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class DefaultEventHandlerAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of DefaultEventHandlerAttribute.
        /// </summary>
        public DefaultEventHandlerAttribute()
            : base()
        {
        }
    }
}
