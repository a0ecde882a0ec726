// Stand-in for the Leadtools imaging toolkit: CombineFastCommandFlags.
namespace Leadtools.ImageProcessing
{
    [System.Flags] public enum CombineFastCommandFlags { None = 0, DisableAveraging = 1, DisablePreservingColor = 2 }
}
