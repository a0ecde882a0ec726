using System;
using System.Collections;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>
    /// A list of rule templates, which tell the customer what a recommended rule looks like.
    /// </summary>
    [XmlInclude(typeof(RuleTemplate))]
    public class RuleTemplateArrayList : ArrayList
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RuleTemplateArrayList()
        {
        }
    }
	
    /// <summary>
    /// Storage for a rule template definition
    /// </summary>
	[ Serializable ]
	public class RuleTemplate
	{
        /// <summary>
        /// The label of the rule template
        /// </summary>
        [ XmlAttribute( "label" ) ]
        public string Label;

        /// <summary>
        /// The event that this rule will be triggered by (and that explains the condition
        /// context it is valid in)
        /// </summary>
        [ XmlAttribute( "event" ) ]
        public string Event;

        /// <summary>
        /// The category this rule is put into
        /// </summary>
        [ XmlAttribute( "category" ) ]
        public string Category;

        /// <summary>
        /// The conditions that must be met in this rule to cause the
        /// actions in the rule to be triggered
        /// </summary>
        public string[] Conditions;

        /// <summary>
        /// The actions in this rule that are triggered when the conditions
        /// in the rule are met
        /// </summary>
        public string[] Actions;

        /// <summary>
        /// The actual catalog that holds the rules in.  This reference is set
        /// as part of the loading process.
        /// </summary>
        Catalog m_Catalog;

        /// <summary>
        /// ParameterTemplate entries for Conditions should be stored here
        /// </summary>
        internal ParameterTemplateArrayList ConditionParameterTemplateList = new ParameterTemplateArrayList();

        /// <summary>
        /// ParamaterTemplate entries for Actions should be stored here
        /// </summary>
        internal ParameterTemplateArrayList ActionParameterTemplateList = new ParameterTemplateArrayList();
	    
        /// <summary>
        /// Constructor
        /// </summary>
        public RuleTemplate()
        {
        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="p_Label">The desciptive label of the RuleTemplate</param>
        /// <param name="p_Event">The event that this RuleTemplate is invoked by</param>
        /// <param name="p_Category">The category that this RuleTemplate belongs to</param>
        /// <param name="p_Conditions">An array of the label names of the conditions that
        /// this rule template expects to be entered in, in order, in a rule</param>
        /// <param name="p_ConditionParameterTemplates">An array of ParameterTemplate instances that
        /// describes the condition parameters for the conditions specified in the condition label array</param>
        /// <param name="p_Actions">An array of the label names of the actions that this rule
        /// template expects to be entered in a rule</param>
        /// <param name="p_ActionParameterTemplates">An array of ParameterTemplate instances that describes
        /// the action parameters for the actions specified in the action label array</param>
        public RuleTemplate( string p_Label, string p_Event, string p_Category, string[] p_Conditions, ParameterTemplate[] p_ConditionParameterTemplates, string[] p_Actions, ParameterTemplate[] p_ActionParameterTemplates )
        {
            if( p_Label == null )
            {
                throw new ArgumentNullException("p_Label");
            }
            if( p_Label.Length == 0 )
            {
                throw new ArgumentException("Empty", "p_Label");
            }    
            if( p_Event == null )
            {
                throw new ArgumentNullException("p_Event");
            }
            if( p_Event.Length == 0 )
            {
                throw new ArgumentException("Empty", "p_Event");
            }   
            if( p_Category == null )
            {
                throw new ArgumentNullException("p_Category");
            }
            this.Label = p_Label;
            this.Event = p_Event;
            this.Category = p_Category;
            this.Conditions = p_Conditions;
            this.Actions = p_Actions;   
            this.ConditionParameterTemplates = p_ConditionParameterTemplates;
            // Assigning through the properties copies the arrays into the internal lists. A null
            // array leaves the list empty.
            this.ActionParameterTemplates = p_ActionParameterTemplates;
        }
        /// <summary>
        /// Property that gets or sets the ParameterTemplate objects for the conditions
        /// </summary>
        public ParameterTemplate[] ConditionParameterTemplates
        {
            get
            {
                // An empty list comes back as null rather than an empty array, so the XML
                // serializer leaves the element out. Callers must handle null.
                if( ConditionParameterTemplateList.Count == 0 )
                {
                    return null;
                }
                return AllConditionParameterTemplates;
            }
            set
            {
                // Clearing first means each assignment replaces the contents rather than adding to
                // them.
                ConditionParameterTemplateList.Clear();
                if( value != null )
                {
                    ConditionParameterTemplateList.AddRange( value );
                }
            }
        }

        public ParameterTemplate[] ActionParameterTemplates
        {
            get
            {
                if( ActionParameterTemplateList.Count == 0 )
                {
                    return null;
                }
                return AllActionParameterTemplates;
            }
            set
            {
                ActionParameterTemplateList.Clear();
                if( value != null )
                {
                    ActionParameterTemplateList.AddRange( value );
                }
            }
        }

        /// <summary>
        /// Conforms to standard .Net standards for plain language descriptive
        /// string representation of the RuleTemplate instance
        /// </summary>
        /// <returns>String representation of the this RuleTemplate instance</returns>
        public override string ToString()
        {
            return Label;
        }
        /// <summary>
        /// Property that returns the Catalog object that contains this RuleTemplate
        /// </summary>
        public Catalog Catalog
        {
            get
            {
                return m_Catalog;
            }
        }

        /// <summary>
        /// Property that gets the ParameterTemplate objects for all defined conditions
        /// </summary>
        public ParameterTemplate[] AllConditionParameterTemplates
        {
            get
            {
                // This returns a new array on each call, so changing it does not change the
                // template.
                return (ParameterTemplate[])ConditionParameterTemplateList.ToArray( typeof( ParameterTemplate ) );
            }
        }
        /// <summary>
        /// Property that gets the ParameterTemplate objects for all defined actions
        /// </summary>
        public ParameterTemplate[] AllActionParameterTemplates
        {
            get
            {
                return (ParameterTemplate[])ActionParameterTemplateList.ToArray( typeof( ParameterTemplate ) );
            }
        }

        /// <summary>
        /// Creates a rule with the RuleTemplate settings
        /// </summary>
        /// <returns>The created Rule instance</returns>
        public Rule CreateRule()
        {
            // create a rule with the associated event
            Rule CreatedRule = new Rule( this.Label, 
                m_Catalog.GetEvent( Event ), true,
                null, null );
            
            // create the conditions and add to rule
            foreach(string conditiondef in this.Conditions)
            {
                ConditionDef cdef = m_Catalog.GetConditionDef( conditiondef );
                if( cdef != null )
                {
                    // Conditions whose name is not in the catalog are skipped without any error,
                    // so a template with a bad name gives a rule with fewer conditions.
                    Condition condition = new Condition( m_Catalog.GetConditionDef( conditiondef ) );
                    ParameterTemplateArrayList parm = GetConditionParameters( conditiondef );
                    foreach( ParameterTemplate parmtemp in parm )
                    {
                        // Index entries beyond the definition's parameter count are ignored, so a
                        // template can't write past the list. A negative Index is not guarded.
                        if( parmtemp.Index <= condition.ParameterList.Count - 1 )
                        {
                        Parameter condParm = (Parameter)condition.ParameterList[ parmtemp.Index ];
                    
                        condParm.ParameterValues = parmtemp.ParameterValues;
                        }
                    }
                    CreatedRule.ConditionList.Add( condition );
                }
            }

                // now do same for the actions
            foreach(string actiondef in this.Actions)
            {
                // m_Catalog must be set through SetCatalog before CreateRule is called, or the
                // first lookup throws NullReferenceException.
                ActionDef cdef = m_Catalog.GetActionDef( actiondef );
                if( cdef != null )
                {
                    // Unknown action names are skipped the same way as conditions, and the rule
                    // may end up with no actions. IsRuleValid then rejects it.
                    Action action = new Action( m_Catalog.GetActionDef( actiondef ) );
                    ParameterTemplateArrayList parm = GetActionParameters( actiondef );
                    foreach( ParameterTemplate parmtemp in parm )
                    {
                        if( parmtemp.Index <= action.ParameterList.Count-1 )
                        {
                            Parameter condParm = (Parameter)action.ParameterList[ parmtemp.Index ];
                    
                            condParm.ParameterValues = parmtemp.ParameterValues;
                        }
                    }
                    CreatedRule.ActionList.Add( action );
                }
            }
                
            return CreatedRule;
        }
        
        /// <summary>
        /// Gets the ParameterTemplate entries for the named condition
        /// </summary>
        /// <param name="p_Condition">Name of condition to look up ParameterTemplate 
        /// entries for</param>
        /// <returns>A ParameterTemplateArrayList instance of all ParameterTemplate that reference the 
        /// named condition (empty if there are none).</returns>
        internal ParameterTemplateArrayList GetConditionParameters( string p_Condition )
        {
            ParameterTemplateArrayList results = new ParameterTemplateArrayList();
            foreach( ParameterTemplate pt in ConditionParameterTemplateList )
            {
                // Element names are matched without regard to case, so "ForwardCall" and
                // "forwardcall" pick the same parameter templates.
                if( String.Compare( pt.Element, p_Condition, true ) == 0 )
                {
                    results.Add( pt );
                }
            }
            return results;
        }
        /// <summary>
        /// Gets the ParameterTemplate entries for the named action
        /// </summary>
        /// <param name="p_Action">Name of action to look up ParameterTemplate 
        /// entries for</param>
        /// <returns>A ParameterTemplateArrayList instance of all ParameterTemplate that reference the 
        /// named action (empty if there are none).</returns>
        internal ParameterTemplateArrayList GetActionParameters( string p_Action )
        {
            ParameterTemplateArrayList results = new ParameterTemplateArrayList();
            foreach( ParameterTemplate pt in ActionParameterTemplateList )
            {
                if( String.Compare( pt.Element, p_Action, true ) == 0 )
                {
                    results.Add( pt );
                }
            }
            return results;
        }
        
        /// <summary>
        /// The catalog is not part of the XML form, so it has to be attached here after loading
        /// before CreateRule can resolve names.
        /// </summary>
        internal void SetCatalog( Catalog p_Catalog )
        {
            this.m_Catalog = p_Catalog;
        }
        
	}
}
