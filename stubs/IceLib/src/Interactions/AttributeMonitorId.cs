// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what an attribute monitor looks for: interactions whose attribute has a value.
namespace PELMEDEX.IceLib.Interactions
{
    public class AttributeMonitorId
    {
        public AttributeMonitorId(string attributeName, string attributeValue) { AttributeName = attributeName; AttributeValue = attributeValue; }

        public string AttributeName { get; private set; }
        public string AttributeValue { get; private set; }

        public override string ToString() { return AttributeName + "=" + AttributeValue; }
    }
}
