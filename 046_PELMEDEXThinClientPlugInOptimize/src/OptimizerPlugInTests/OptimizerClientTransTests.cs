using PELMEDEX.ThinClient.PlugIn.Optimizer;

namespace OptimizerPlugInTests
{
    public partial class OptimizerClientTransTests
    {
    }
}
