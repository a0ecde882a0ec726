using System;
using System.Collections.Generic;
using System.Drawing;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// Event that fires when Alerting builds an avoidance list because a Toast is firing
    /// Any particular AlertAction can choose to avoid this location
    /// </summary>
    public class AvoidRectangleEventArgs : EventArgs
    {
        /// <summary>
        /// Only the alerting assembly creates these args, and handlers only add to them.
        /// </summary>
        internal AvoidRectangleEventArgs() { }

        List<AvoidRectangle> m_avoidList = new List<AvoidRectangle>();

        /// <summary>
        /// This exposes the live list rather than a copy, so the assembly reads everything handlers
        /// added in the order they added it.
        /// </summary>
        internal IList<AvoidRectangle> Avoid { get { return m_avoidList; } }

        /// <summary>
        /// Adds/Fires a toast that sets an avoidance rectangle to avoid and optionally a preferred alignment for the incoming toast
        /// </summary>
        /// <param name="avoidRectangle"></param>
        public void Add(AvoidRectangle avoidRectangle)
        {
            // A null entry or a duplicate entry is stored as given.
            m_avoidList.Add(avoidRectangle);
        }

        /// <summary>
        /// Adds a Toast to the the avoidance rectangle to avoid, and optionally a preferred alignment for the incoming toast 
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public AvoidRectangle Add(Rectangle rectangle, PreferredAlignment alignment)
        {
            // Returns the created instance so the caller can adjust it after adding.
            AvoidRectangle r = new AvoidRectangle(rectangle, alignment);
            m_avoidList.Add(r);
            return r;
        }
    }
}
