// Stand-in for the Infragistics controls (Infragistics.Win): an item of a value list (a value and the text shown for it).
namespace Infragistics.Win
{
    public class ValueListItem
    {
        public ValueListItem(object dataValue) : this(dataValue, dataValue == null ? string.Empty : dataValue.ToString()) { }

        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }

        public override string ToString() { return DisplayText; }
    }
}
