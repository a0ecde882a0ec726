// Stand-in for the Leadtools imaging toolkit: AnnLineEditDesigner.
namespace Leadtools.Annotations
{
    public class AnnLineEditDesigner : AnnEditDesigner { }
}
