// Stand-in for the Leadtools imaging toolkit: RotateCommandFlags.
namespace Leadtools.ImageProcessing
{
    [System.Flags] public enum RotateCommandFlags { None = 0, Resize = 1, Bicubic = 2 }
}
