using System.Drawing;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// Base class/struct for an avoidance rectangle used to make intellegent placement of toasts
    /// </summary>
    public class AvoidRectangle
    {
        /// <summary>
        /// Defaults to Rectangle.Empty, so an instance built with the parameterless ctor covers no
        /// area until Rectangle is set.
        /// </summary>
        private Rectangle m_Rectangle = Rectangle.Empty;
        /// <summary>
        /// Left unset, this takes the enum's default value, which is not necessarily
        /// PreferredAlignment.None.
        /// </summary>
        private PreferredAlignment m_PreferredAlignment;

        /// <summary>
        /// The rectangle you wish not to overlap
        /// </summary>
        public Rectangle Rectangle
        {
            get { return m_Rectangle; }
            set { m_Rectangle = value; }
        }

        /// <summary>
        /// The rectangle's preferred alignment, if preferences are non-conflicting the incoming toast
        /// toast will favor this alignment. 
        /// An example of how to use this property use it on rectangles that are known to be from toasts so
        /// that the incoming toast will favor that alignment, and toasts will "flow" downward.
        /// </summary>
        public PreferredAlignment PreferredAlignment
        {
            get { return m_PreferredAlignment; }
            set { m_PreferredAlignment = value; }
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        public AvoidRectangle() {}

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="rectangle"></param>
        public AvoidRectangle(Rectangle rectangle) : this(rectangle, PreferredAlignment.None) {}

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="preferredAlignment"></param>
        public AvoidRectangle(Rectangle rectangle, PreferredAlignment preferredAlignment)
        {
            // Rectangle is a struct, so the value is copied. Later changes to the caller's
            // rectangle do not affect this instance.
            m_Rectangle = rectangle;
            m_PreferredAlignment = preferredAlignment;
        }
    }    
}
