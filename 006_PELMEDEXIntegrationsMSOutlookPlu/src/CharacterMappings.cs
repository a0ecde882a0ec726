using System;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
    /// <summary>
    /// Represents a single character mapping.
    /// </summary>
    public class CharacterMappings
    {
        public CharacterMappings()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public CharacterMappings(CharacterMappings copy)
        {
            // Strings are immutable, so sharing the references gives an independent copy.
            this.m_destinationChars = copy.m_destinationChars;
            this.m_sourceChars = copy.m_sourceChars;
        }

        string m_sourceChars = "";
        /// <summary>
        /// All characters in this string will be replaced with the corresponding 
        /// destination character.  For example, if the m_sourceChars collection is
        /// "()-" and m_destinationChars is empty then those characters will be
        /// removed from a number, leaving only its digits.
        /// <para>
        /// Characters should be listed in order so that a source character in the
        /// source string will be replaced in the destination string if there is a
        /// matching char in the destination string.  Characters are not replaced
        /// in both directions.  For example, only "Del" is replaced with "()-"
        /// not "-Del".
        /// </para>
        /// <para>
        /// Numbers (0-9) cannot be used as the source characters.
        /// </para>
        /// </summary>
        public string SourceChars
        {
            get { return m_sourceChars; }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                if (value == null)
                {
                    m_sourceChars = "";
                }
                else
                {
                    // Spaces are removed, so a space can never be a source character.
                    m_sourceChars = value.Replace(" ", "");

                    // Remove any numbers. 
                    for (int i = 0; i < 10; i++)
                    {
                        m_sourceChars = m_sourceChars.Replace(
                            i.ToString(),
                            "");
                    }
                }
            }
        }

        string m_destinationChars = "";
        /// <summary>
        /// Convert characters in the SourceChars to these.  For example, if
        /// SourceChars = "-()" then this desctination can be an empty string to 
        /// remove all of those characters, or can be for example, "+1 " to 
        /// add a 1 to the front of the number and replace every 2nd character
        /// with a space.
        /// <para>
        /// Characters should be listed in order so that a source character in the
        /// source string will be replaced in the destination string if there is a
        /// matching char in the destination string.  Characters are not replaced
        /// in both directions.  For example, only "Del" is replaced with "()-"
        /// not "-Del".
        /// </para>
        /// </summary>
        public string DestinationChars
        {
            get { return m_destinationChars; }
            set
            {
                // Unlike SourceChars, this value is kept exactly as given, spaces and digits
                // included; only null becomes empty.
                if (value == null)
                {
                    m_destinationChars = "";
                }
                else
                {
                    m_destinationChars = value;
                }
            }
        }


        /// <summary>
        /// Shows the mapping in a nice way.
        /// </summary>
        /// <returns>A string showing the straght up mappings.</returns>
        public override string ToString()
        {
            // The destination is printed before the source, for example "<--\t()-" for an empty
            // destination.
            return string.Format("{0} <--\t{1}",
                m_destinationChars,
                m_sourceChars);
        }
    }
}
