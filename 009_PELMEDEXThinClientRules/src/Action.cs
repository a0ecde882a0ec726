using System;
using System.Collections;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>An action of a rule: an instance of a catalog ActionDef with its parameter values.</summary>
    [Serializable]
    public class Action : ICloneable
    {
        [XmlAttribute("name")]
        public string Name;
        /// <summary>True when the action ends the handling of the event (no later rule runs).</summary>
        [XmlAttribute("terminating")]
        public bool Terminating;

        private ActionDef m_Def;
        internal ParameterArrayList ParameterList = new ParameterArrayList();

        public Action() { }

        /// <summary>An action with one empty parameter per parameter definition.</summary>
        public Action(ActionDef p_Def)
        {
            if (p_Def == null) throw new ArgumentNullException("p_Def");
            m_Def = p_Def;
            Name = p_Def.Name;
            Terminating = p_Def.Terminating;
            foreach (ParameterDef pd in p_Def.ParameterDefList) ParameterList.Add(new Parameter(pd));
        }

        public ActionDef Def { get { return m_Def; } }

        public Parameter[] Parameters
        {
            get { return ParameterList.Count == 0 ? null : AllParameters; }
            set { ParameterList.Clear(); if (value != null) ParameterList.AddRange(value); }
        }

        public Parameter[] AllParameters { get { return (Parameter[])ParameterList.ToArray(typeof(Parameter)); } }

        /// <summary>The definition's label with the parameters' texts in its {n} places.</summary>
        public override string ToString()
        {
            return string.Format(m_Def.Label, (object[])AllParameters);
        }

        public object Clone()
        {
            Action c = new Action { Name = Name, Terminating = Terminating, m_Def = m_Def };
            foreach (Parameter p in ParameterList) c.ParameterList.Add(p.Clone());
            return c;
        }

        /// <summary>Binds the action and its parameters to the catalog's definitions (after reading from XML).</summary>
        internal void UpdateDefs(Catalog p_Catalog)
        {
            m_Def = p_Catalog.GetActionDef(Name);
            if (m_Def == null) return;
            for (int i = 0; i < ParameterList.Count && i < m_Def.ParameterDefList.Count; i++)
                ((Parameter)ParameterList[i]).UpdateDef((ParameterDef)m_Def.ParameterDefList[i]);
        }
    }

    [XmlInclude(typeof(Action))]
    internal class ActionArrayList : ArrayList
    {
        internal ActionArrayList() : base() { }
    }
}
