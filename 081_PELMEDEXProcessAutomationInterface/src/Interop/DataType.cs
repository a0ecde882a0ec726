namespace PELMEDEX.ProcessAutomation.Interop.DataBlobs
{
    /// <summary>A variable as the runtime (and the flow's XML schema) sees it: id, name, type and description.</summary>
    public class DataType
    {
        /// <summary>Where a value of a blob comes from.</summary>
        public enum BlobSourceType
        {
            DefaultValue,
            Constant,
            Expression,
            Variable
        }

        public DataType(string id, string name, string typeName, string xsdTypeName, string description)
        {
            Id = id;
            Name = name;
            TypeName = typeName;
            XsdTypeName = xsdTypeName;
            Description = description;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string TypeName { get; private set; }
        public string XsdTypeName { get; private set; }
        public string Description { get; private set; }
    }
}
