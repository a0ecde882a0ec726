namespace PELMEDEX.Client.Common.UI.DynamicGridView
{
    /// <summary>A named row filter (DataView expression; {Name} stands for a user-specified value).</summary>
    public class SubviewFilter
    {
        public SubviewFilter(string name, string expression) { Name = name; Expression = expression; }
        public string Name { get; private set; }
        public string Expression { get; private set; }
    }
}
