using System;
using System.Collections;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>A condition of a rule: an instance of a catalog ConditionDef with its parameter values.</summary>
    [Serializable]
    public class Condition : ICloneable
    {
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("type")]
        public string Type;
        /// <summary>True for an exception ("except if").</summary>
        [XmlAttribute("negative")]
        public bool Negative;

        private ConditionDef m_Def;
        internal ParameterArrayList ParameterList = new ParameterArrayList();

        public Condition() { }

        /// <summary>A condition with one empty parameter per parameter definition.</summary>
        public Condition(ConditionDef p_Def)
        {
            if (p_Def == null) throw new ArgumentNullException("p_Def");
            m_Def = p_Def;
            Name = p_Def.Name;
            Type = p_Def.Type;
            foreach (ParameterDef pd in p_Def.ParameterDefList) ParameterList.Add(new Parameter(pd));
        }

        public ConditionDef Def { get { return m_Def; } }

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
            Condition c = new Condition { Name = Name, Type = Type, Negative = Negative, m_Def = m_Def };
            foreach (Parameter p in ParameterList) c.ParameterList.Add(p.Clone());
            return c;
        }

        /// <summary>Binds the condition and its parameters to the catalog's definitions (after reading from XML).</summary>
        internal void UpdateDefs(Catalog p_Catalog)
        {
            m_Def = p_Catalog.GetConditionDef(Name);
            if (m_Def == null) return;
            for (int i = 0; i < ParameterList.Count && i < m_Def.ParameterDefList.Count; i++)
                ((Parameter)ParameterList[i]).UpdateDef((ParameterDef)m_Def.ParameterDefList[i]);
        }
    }

    [XmlInclude(typeof(Condition))]
    internal class ConditionArrayList : ArrayList
    {
        internal ConditionArrayList() : base() { }
    }
}
