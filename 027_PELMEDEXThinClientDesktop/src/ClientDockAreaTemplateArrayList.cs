using System;
using System.Collections;

namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// An arraylist that forces items to be of type ClientDockAreaTemplate.
    /// </summary>
    public class ClientDockAreaTemplateArrayList : ArrayList
    {
        /// <summary>
        /// Add an item to the ClientDockAreaTemplateArrayList.
        /// </summary>
        /// <param name="value">An ClientDockAreaTemplate object.</param>
        public override int Add(object value)
        {
            if (value == null)
            {
                // Null and items of the wrong type are rejected, so Item() only returns null for
                // an index that is out of range.
                throw new ArgumentNullException("value", "Items in a ClientDockAreaTemplateArrayList cannot be null");
            }
            else if (!(value is ClientDockAreaTemplate))
            {
                throw new ArgumentException("Items in a ClientDockAreaTemplateArrayList must be of type ClientDockAreaTemplate");
            }
            else
            {
                return base.Add(value);
            }
        }

        /// <summary>
        /// Returns an ClientDockAreaTemplate.
        /// </summary>
        /// <param name="index">Position of the ClientDockAreaTemplate.</param>
        public ClientDockAreaTemplate Item(int index)
        {
            // The as cast gives null instead of throwing; an index out of range still throws from
            // the indexer.
            return this[index] as ClientDockAreaTemplate;
        }
    }
}
