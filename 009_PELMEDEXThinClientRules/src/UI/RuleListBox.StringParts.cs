using System;
using System.Collections;
using System.Drawing.Drawing2D;
//////////////////////////////////////////////////////////////////////////////////////////
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
//////////////////////////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////////////////////////
namespace PELMEDEX.ThinClient.Rules.UI
{
	/// <summary>
	/// Either a plain text run, or a hyperlink to a parameter by index. The index stays -1 for
	/// plain text. m_dispRect is filled in when the part is drawn and is used for hit testing.
	/// </summary>
	internal class StringPart
	{
		public bool m_bIsHyperlinkString = false;
		public string m_stringPart = "";	// will let us know which part was hit
		public int m_parameterIndex = -1;	// will let us know which part is hit
		public Rectangle m_dispRect = new Rectangle();	// will let us know where the hit region is
		public StringPart(){}
		public StringPart( string NonHyperlikedString )
		{
			this.m_stringPart = NonHyperlikedString;
		}
		public StringPart( int HyperlinkIndex )
		{
			this.m_parameterIndex = HyperlinkIndex;
			this.m_bIsHyperlinkString = true;
		}
	}
	/// <summary>
	///		An array list of StringParts that we can recursively call HandleParse
	///		on to add while parsing queries
	/// </summary>
	internal class StringPartArrayList : ArrayList
	{
		// New objects to which the part belongs for parsing and that the StringArray
		// is a string part of
		public ArrayList m_ParmStrs;
		/// <summary>
		///		Adds a string part to the list
		/// </summary>
		public override int Add(object value)
		{
			return base.Add (value);	
		}
	}
	/// <summary>
	///		Parses tokens contained in a localized string and builds an array list representing the 
	///		string 
	/// </summary>
	internal class StringBreaker
	{
		/// <summary>
		/// Turns a localized label with {n} placeholders into alternating text and hyperlink parts.
		/// For example, with one token, "Forward to {0} now" becomes "Forward to {-1}0{-1} now",
		/// which yields the parts "Forward to ", link 0 and " now".
		/// </summary>
		public static StringPartArrayList BreakItUp( 
			string StringToBreakUp, 
			int MaxTokensDefined )
		{
			StringPartArrayList ReturnArray = new StringPartArrayList();
			try
			{
				// Each placeholder is wrapped in this marker before parsing, so placeholders can
				// be told apart from plain text.
				string StartToken = @"{-1}";
				int StartLength = StartToken.Length;
				int i = 0;
				// With no tokens, the label is not passed through string.Format. It is kept whole
				// as a single plain part, braces included.
				if( MaxTokensDefined > 0 )
				{           
					// create the expected input 
					object[] Arr = new object[MaxTokensDefined];
					for( i = 0; i < MaxTokensDefined; i++ )
					{
						Arr[i] = StartToken + i.ToString() + StartToken;
					}
					// A label that names a placeholder at or above MaxTokensDefined makes
					// string.Format throw. The catch below then returns an empty list.
					string ProcessedString = string.Format( StringToBreakUp, Arr );
					i = 0;
					string WorkStr = "";
					// begin parsing
					for( ; i < ProcessedString.Length; )
					{       // this means that we don't have a dangling start pattern                    
						// When fewer characters remain than a marker needs, no marker can start
						// here, so the character is plain text.
						if( ( i + StartLength ) <= ProcessedString.Length )
						{   // this means we are looking at the start token
							if( ProcessedString.Substring( i, StartLength ) == StartToken )
							{   // we found a start token so it is time to process
								if( WorkStr.Length > 0 )
								{   // we want to add the normal string part
									ReturnArray.Add( new StringPart( WorkStr ) );                             
									WorkStr = "";
								}
								i += StartLength;   // skip the start token
								// get the number value 
								int NumStart = i;
								++i;
								// The parameter number is one character, or two when the marker
								// does not follow straight after the first digit. With a count of
								// 12, "{-1}11{-1}" reads 11 and "{-1}3{-1}" reads 3.
								if( ProcessedString.Substring(i, StartLength) != StartToken ) 
								{
									++i;
								} // we should be up to the start token again
								// add the value to the return
								ReturnArray.Add( new StringPart( Convert.ToInt32( ProcessedString.Substring( NumStart, (i - NumStart) ) ) ) );
								// add to i the stop token we just skipped over
								i += StartLength;
							}
							else {  // we need to work with the normal string
								WorkStr += ProcessedString[i++];
							}                   
						}
						else {  // we need to work with the normal string
							WorkStr += ProcessedString[i++];
						}
					}                
					// if the work string has any characters left in it
					// process them as a non parameter string item
					if( WorkStr.Length > 0 )
					{
						// Any text after the last placeholder becomes a final plain part.
						ReturnArray.Add( new StringPart( WorkStr ) );
					}
				}
				else
				{
					ReturnArray.Add( new StringPart( StringToBreakUp ) );
				}
			}
			catch( Exception e )
			{
				// Errors are only logged. The caller gets whatever parts were built before the
				// failure.
				TraceTopics.PersonalRules.exception( e, "Exception caught in BreakItUp" );
			}
			return ReturnArray;
		}
	}
	/// <summary>
	///		Container object for parsed localized strings and the eventually displayed rule part
	/// </summary>
	internal class ObjectDisplayWrapper
	{
		public object	m_rulePart;			// stores the rule part if any (such as an Condition, Action or subclasses)
		public StringPartArrayList	m_displayParts;		// stores the arry of parsed StringParts
		public ObjectDisplayWrapper(){}
		/// <summary>
		/// The label is split using the number of parameters, so each {n} in it links to
		/// ParameterList[n]. Returns false and leaves the wrapper empty for a null action.
		/// </summary>
		public bool InitializeForAction( Action act )
		{
			if( act != null )
			{	// first parse the localized string for the action
				m_displayParts = StringBreaker.BreakItUp( act.Def.Label, act.ParameterList.Count );
                m_rulePart = act;
				// The parameter list itself is stored, not a copy of it.
				m_displayParts.m_ParmStrs = act.ParameterList;
				return true;
			}
			return false;
		}
		public bool InitializeForCondition( Condition cond )
		{
			if( cond != null )
			{
				m_displayParts = StringBreaker.BreakItUp( cond.Def.Label, cond.ParameterList.Count );
                m_rulePart = cond;
				m_displayParts.m_ParmStrs = cond.ParameterList;
				return true;
			}
			return false;
		}
		/// <summary>
		/// The event is shown as one plain part with no hyperlinks, so nothing on that row is
		/// clickable.
		/// </summary>
		public bool InitializeForEvent( Event evt )
		{
			if( evt != null )
			{
				m_displayParts = new StringPartArrayList();
				m_displayParts.Add( new StringPart( evt.Label ) );			
				m_rulePart = evt;
				return true;
			}
			return false;
		}
		public bool InitializeForRulePartString( string LocalizedString )
		{
			if( LocalizedString != null )
			{
				m_displayParts = StringBreaker.BreakItUp( LocalizedString, 1 );
				m_rulePart = null;
				return true;
			}
			return false;
		}
		/// <summary>
		///		Passes back a string that should be displayed for each displayable chunk of the rule part
		///		Where these are components or single words broken up into single units by inserted {n}s in
		///		the localized strings 
		/// </summary>
		public bool GetDisplayPartDisplayString( int PartIndex, ref string DisplayStr, ref StringPart part )
		{
			// Returns false for an index outside the parts and leaves both outputs unchanged.
			if( ( PartIndex < m_displayParts.Count ) && ( PartIndex >= 0 ) )
			{
				DisplayStr = "";
				// For the first part of the substring - the StringPart object,
				// If this is the hyperlinked part, get the string, if not
				// return the normal string part
				part = (StringPart)m_displayParts[PartIndex];
				if( part != null )
				{
					if( part.m_bIsHyperlinkString )
					{	// We can safely assume m_RulePart is a condition or an action because we won't have hyperlinks otherwise
						// A hyperlink shows the current value of its parameter, so an edited
						// parameter appears on the next redraw without reparsing the label.
						if( m_rulePart is Action )
						{
							Action act = (Action)m_rulePart;
							DisplayStr = act.ParameterList[ part.m_parameterIndex ].ToString();
						}	
						else if( m_rulePart is Condition )
						{
							Condition cond = (Condition)m_rulePart;
							DisplayStr = cond.ParameterList[ part.m_parameterIndex ].ToString();
						}
					}
					else		// otherwise just use the std string
					{
						DisplayStr = part.m_stringPart;
					}
					
				}
				DisplayStr.Trim();
				return true;
			}
			// if we get here there was a problem
			return false;
		}	
		/// <summary>
		/// This function is used to determine if the specified point lies within the rectangle of a StringPart in
		/// the display parts array in the ODW
		/// </summary>
		/// <param name="Point">point to test to see if its in a StringPart hyperlink</param>
		/// <param name="returnPart">the StringPart object that the point is in</param>
		/// <param name="Index">the index of the parameter (a StringPart) in the display parts arraylist</param>
		/// <returns></returns>
		public bool IsPointInHyperlink( Point Point, ref StringPart returnPart, ref int Index )
		{
			// Rectangle edges are excluded by the strict comparisons. The first hyperlink that
			// contains the point wins. Plain parts are never hit.
			foreach( StringPart part in m_displayParts )
			{
				if( part.m_bIsHyperlinkString )
				{
					if( Point.X > part.m_dispRect.Left &&
						Point.X < part.m_dispRect.Right &&
						Point.Y > part.m_dispRect.Top &&
						Point.Y < part.m_dispRect.Bottom )
					{	// the point is in this string part
						Index = part.m_parameterIndex;
						returnPart = part;
						return true;
					}
				}
			}
			return false;
		}
	}
}
