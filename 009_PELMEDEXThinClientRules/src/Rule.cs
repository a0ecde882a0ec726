using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>
    /// Personal rule
    /// </summary>
    [Serializable]
    public class Rule : ICloneable
    {
	    #region Public Fields

        /// <summary>Name of the rule.</summary>
	    [XmlAttribute("label")]
        public string Label;
        
        /// <summary>Name of the event.</summary>
	    [XmlAttribute("event")]
        public string EventName;

        /// <summary>True if the rule is active.</summary>
	    [XmlAttribute("active")]
        public bool Active;

	    #endregion
        #region Private Fields

	    // Reference to the event we're making a rule for.
        private Event m_Event;

        /// <summary>Strongly typed conditions array list.</summary>
        internal ConditionArrayList ConditionList = new ConditionArrayList();

        /// <summary>Strongly typed actions array list.</summary>
        internal ActionArrayList ActionList = new ActionArrayList();

	    #endregion
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public Rule()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p_Label">Name of the rule.</param>
        /// <param name="p_Event">Event the rule applies to.</param>
        /// <param name="p_Active">True if the rule is active.</param>
        /// <param name="p_Conditions">Rule's conditions</param>
        /// <param name="p_Actions">Rule's actions</param>
        public Rule(string p_Label,
            Event p_Event,
            bool p_Active,
            Condition[] p_Conditions,
            Action[] p_Actions
            )
        {
            // A label is required and cannot be empty. Quick rules rely on this after formatting
            // the name.
            if (p_Label == null)
            {
                throw new ArgumentNullException("p_Label");
            }

            if (p_Label.Length == 0)
            {
                throw new ArgumentException("Empty", "p_Label");
            }
 
            if (p_Event == null)
            {
                throw new ArgumentNullException("p_Event");
            }

            Label = p_Label;
            m_Event = p_Event;
            EventName = p_Event.Name;
            Active = p_Active;
            Conditions = p_Conditions;
            Actions = p_Actions;
        }

	    #endregion
	    #region Public Properties

        /// <summary>
        /// Rule conditions.
        /// </summary>
        public Condition[] Conditions
        {
            get
            {
                // An empty list returns null rather than an empty array, so callers must check for
                // null.
                if (ConditionList.Count == 0)
                {
                    return null;
                }
                return AllConditions;
            }

            set 
            {
                // Assigning null clears the list and leaves it empty.
                ConditionList.Clear();
                if(value != null)
                    ConditionList.AddRange(value);
            }
        }

        /// <summary>
        /// Rule actions.
        /// </summary>
        public Action[] Actions
        {
            get
            {
                if (ActionList.Count == 0)
                {
                    return null;
                }
                return AllActions;
            }

            set 
            {
                ActionList.Clear();
                if(value != null)
                    ActionList.AddRange(value);
            }
        }

	    #endregion

        /// <summary>
        /// Determine if the rule has the specified action.
        /// </summary>
        /// <param name="actionName">Name of the action to check.</param>
        /// <returns>True if the rule contains the action.</returns>
        public bool HasAction(string actionName)
        {
            Action[] actions = Actions;
            if (actions == null)
                return false;

            // Actions match by name only, using ordinal comparison.
            return Array.Exists(actions, delegate(Action a) { return a.Name.Equals(actionName, StringComparison.Ordinal); });
        }

        /// <summary>
        /// Determine if the rule has the specified action.
        /// </summary>
        /// <param name="actionDef">ActionDef of the action to check.</param>
        /// <returns>True if the rule contains the action.</returns>
        public bool HasAction(ActionDef actionDef)
        {
            return HasAction(actionDef.Name);
        }

        /// <summary>
        /// Determines if the rule has all of the requested actions in the array.
        /// Currently does not check hierarchies.
        /// </summary>
        /// <param name="actions"></param>
        /// <returns></returns>
        public bool HasActions(Action[] actions)
        {
            // Both null and empty throw. FindSimilarRulesIndexes guards this only indirectly,
            // through rules built with actions.
            if (actions == null)
                throw new ArgumentNullException("actions");
            if (actions.Length == 0)
                throw new ArgumentOutOfRangeException("actions");

            foreach (Action currAction in actions)
            {
                if (!HasAction(currAction.Def))
                    return false;
            }
            
            return true;
        }


        /// <summary>
        /// Determine if the rule has the "stopProcessing" action.
        /// </summary>
        public bool HasStopProcessingAction
        {
            // A rule containing this action stops later rules from being processed.
            get { return HasAction("stopProcessing"); }
        }

	    #region Public Properties

        /// <summary>
        /// Gets a reference to the event the rule applies to.
        /// </summary>
        public Event Event
        {
            get
            {
                return m_Event;
            }
        }

	    #endregion
        /// <summary>
        /// Produce a human-readable representation of this rule.
        /// </summary>
        /// <returns>multiple line string including a \n in it</returns>
        public override string ToString()
        {
            StringBuilder myReturnString = new StringBuilder();

            myReturnString.AppendFormat("{0} [Active={1}]:", Label, Active);
            myReturnString.Append(Environment.NewLine);
            myReturnString.Append(this.Event.ToString());
            myReturnString.Append(Environment.NewLine);
            // Negative conditions go in a separate "except if" block after the actions, so they do
            // not appear in the "if" clause.
            myReturnString.Append("if ");

            ArrayList negativeConditions = new ArrayList();
            
            if (ConditionList.Count > 0)
            {
                ArrayList localConditions = new ArrayList();

                foreach (Condition condition in ConditionList)
                {
                    if (condition.Negative)
                    {
                        negativeConditions.Add(condition.ToString());
                    }
                    else
                    {
                        localConditions.Add(condition.ToString());
                    }
                }

                myReturnString.Append(
                    string.Join(Environment.NewLine + "  and ", 
                        (string[]) localConditions.ToArray(typeof(string))));
            }
            myReturnString.Append(Environment.NewLine);

            myReturnString.Append("then ");
            if (ActionList.Count > 0)
            {
                string[] actions = new string[ActionList.Count];
                for (int i = 0; i < ActionList.Count; ++i)
                {
                    actions[i] = ActionList[i].ToString();
                }

                myReturnString.Append(
                    string.Join(Environment.NewLine + "  and ", 
                        actions));
            }
            myReturnString.Append(Environment.NewLine);

            if (negativeConditions.Count > 0)
            {
                // need to output negative conditions that would stop the rule from
                // executing
                string[] localConditions = new string[negativeConditions.Count];

                for (int i = 0; i < negativeConditions.Count; ++i)
                {
                    localConditions[i] = "except if " + (string)negativeConditions[i];
                }

                myReturnString.Append(
                    string.Join(Environment.NewLine + "  or ",
                        localConditions));
            }

            return myReturnString.ToString();
        }

        /// <summary>
        /// Determines if this instance is equivalent to the other rule.
        /// 
        /// The current implementation enforces that the rules match identically, which proves limiting
        /// if there are many different rules.
        /// </summary>
        /// <param name="otherRule"></param>
        /// <returns></returns>
        public bool Equals(Rule otherRule)
        {
            // Compares textual form only; see the static overload.
            return Rule.Equals(this, otherRule);
        }

        /// <summary>
        /// Determines if the two rules are equivalent.
        /// 
        /// The current implementation enforces that the rules match identically, which proves limiting
        /// if there are many different rules.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool Equals(Rule a, Rule b)
        {
            // If either are null, return false, our static string equals cannot handle that
            if (a == null || b == null)
                return false;

            // The rules are compared by their ToString representation, because the
            // Catalogs won't match with by-reference matching
            return string.Equals(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        }

	    #region ICloneable Members

        /// <summary>
        /// Clone a rule. The clone will be an exact copy of the rule, with cloned
        /// conditions and actions.
        /// </summary>
        public object Clone()
        {
            // The constructor throws if Label is empty or the event is null, so a rule created
            // with the parameterless constructor cannot be cloned until those are set.
            Rule myClone = new Rule(Label, m_Event, Active, null, null);

            foreach (Condition condition in ConditionList)
            {
                myClone.ConditionList.Add(condition.Clone());
            }

            foreach (Action action in ActionList)
            {
                myClone.ActionList.Add(action.Clone());
            }

            return myClone;
        }

	    #endregion
        #region Internal Properties

        /// <summary>
        /// Gets the condition list of this rule.
        /// </summary>
        public Condition[] AllConditions
        {
            // Returns a new array each call, so changing it does not change the rule.
            get { return (Condition[]) ConditionList.ToArray(typeof(Condition)); }
        }

        /// <summary>
        /// Gets the action list of this rule.
        /// </summary>
        public Action[] AllActions
        {
            get { return (Action[]) ActionList.ToArray(typeof(Action)); }
        }

	    #endregion
        #region Internal Methods

        /// <summary>
        /// Sets the catalog for this rule.
        /// </summary>
        /// <param name="p_Catalog">New catalog.</param>
        internal void SetCatalog(Catalog p_Catalog)
        {
            // Event names that are missing from the catalog leave m_Event null, and ToString will
            // then throw.
            m_Event = p_Catalog.GetEvent(EventName);

            foreach (Action action in ActionList)
            {
                action.UpdateDefs(p_Catalog);
            }

            foreach (Condition condition in ConditionList)
            {
                condition.UpdateDefs(p_Catalog);
            }
        }

	    #endregion

    }

    /// <summary>
    /// Strongly typed Rule ArrayList
    /// </summary>
    [XmlInclude(typeof(Rule))]
    internal class RuleArrayList : ArrayList
    {
        internal RuleArrayList() : base() {}
    }
}
