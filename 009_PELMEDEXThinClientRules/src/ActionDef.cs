using System;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>A kind of action the catalog offers: its label ({n} marks parameter n), parameters and the events it applies to.</summary>
    [Serializable]
    public class ActionDef
    {
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("label")]
        public string Label;
        [XmlAttribute("terminating")]
        public bool Terminating;
        /// <summary>Names of the events the action may be used with; null for every event.</summary>
        public string[] LimitToEvents;

        internal ParameterDefArrayList ParameterDefList = new ParameterDefArrayList();

        public ParameterDef[] ParameterDefs
        {
            get { return ParameterDefList.Count == 0 ? null : (ParameterDef[])ParameterDefList.ToArray(typeof(ParameterDef)); }
            set { ParameterDefList.Clear(); if (value != null) ParameterDefList.AddRange(value); }
        }

        public override string ToString() { return Label; }
    }
}
