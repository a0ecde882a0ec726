namespace PELMEDEX.ProcessAutomation.Interop.DataBlobs
{
    /// <summary>The flow a schema or a message is about (the runtime's field names).</summary>
    public class XMLFlowInfo
    {
        public string strFlowId;
        public string strFlowName;
        public string strFlowVersion;
        public string strFlowExecId;
    }
}
