// Stand-in for the Leadtools imaging toolkit: AnnBrush.
using System.Drawing;

namespace Leadtools.Annotations
{
    public abstract class AnnBrush
    {
        internal abstract Brush Create();
    }
}
