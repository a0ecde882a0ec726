using System;

namespace PELMEDEX.ThinClient.Rules.DataHelpers
{
	/// <summary>
	/// This little helper class lets us have a different ToString value than whatever value
	/// is being stored.  In this way, the user is shown a label, but the value is the
	/// alert name which the server actually needs.
	/// </summary>
	internal class DualValueWrapper
	{
		protected String m_label = "";
		protected String m_value = "";

		/// <summary>
		/// Constructor that takes a string for a ToString value, and the
		/// underlying value that this label represents
		/// 
		/// If you use this constructor, then the label will be the string value
		/// you pass in for the first parameter.
		/// </summary>
		/// <param name="UnderlyingValue">The value that should be stored as our value
		/// in a rule.  This is what is returned from the ToString()</param>
		public DualValueWrapper( String UnderlyingValue )
		{
			// Both fields get the same string, so ToString and Value match. A null argument makes
			// both read back as "".
			m_value = UnderlyingValue;
			m_label = UnderlyingValue;
		}

		/// <summary>
		/// Constructor that takes a string for a ToString value, and the
		/// underlying value that this label represents
		/// </summary>
		/// <param name="Label">What the customer is shown when they view the ToString() method</param>
		/// <param name="UnderlyingValue">The value that should be stored as our value
		/// in a rule.  This is what is returned from the <see cref="Value"/></param>
		public DualValueWrapper( String Label, String UnderlyingValue )
		{
			m_label = Label;
			m_value = UnderlyingValue;
		}

		/// <summary>
		/// Designed for user interface purposes, this is what appears when a user sees the thing
		/// this object wraps.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// A null label shows as an empty string, so list controls never display "null" or
			// throw.
			if( m_label != null )
				return m_label;
			else
				return "";
		}

		/// <summary>
		/// This property returns what is actually should be in the rule.  This is
		/// the value that the ToString doesn't return, but this returns rather.
		/// </summary>
		public string Value
		{
			get
			{
				// Value never returns null. A null stored value reads back as "", the same as an
				// empty one.
				if( m_value != null )
					return m_value;
				else
					return "";
			}
		}

        public string Label
        {
            get 
            {
                // Label goes through ToString, so subclasses that override ToString also change
                // Label.
                return ToString();
            }
        }
	}

    internal class ResourceStringWrapper : DualValueWrapper
    {
        public ResourceStringWrapper( string ResourceIDLabel, string UnderlyingValue ) :
            base( UnderlyingValue )
        {
            // The base constructor first sets the label to the raw value, and this line then
            // replaces it with the localized text for ResourceIDLabel.
            m_label = Localization.LoadString( ResourceIDLabel );
        }
    }
}
