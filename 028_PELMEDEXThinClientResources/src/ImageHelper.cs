/*
 * Shared loaders that read a named manifest resource from this assembly and wrap it as an Icon or
 * an Image. They return null when no resource has that name. The sized Icon overload asks for a
 * square size, and the other uses the icon's default size.
 */
using System.Drawing;
using System.Reflection;
using System.IO;

namespace PELMEDEX.ThinClient.Resources
{
    class ImageHelper
    {
        static public Icon LoadIconFromRes(string strResource, int iSize)
        {
            Icon iconReturn = null;

            var assembly = Assembly.GetExecutingAssembly();
            Stream s = assembly.GetManifestResourceStream(strResource);
            if (s != null)
            {
                // Width and height are both iSize, so only square sizes can be requested.
                iconReturn = new Icon(s, iSize, iSize);
            }

            return iconReturn;
        }

        static public Icon LoadIconFromRes(string strResource)
        {
            Icon iconReturn = null;

            var assembly = Assembly.GetExecutingAssembly();
            Stream s = assembly.GetManifestResourceStream(strResource);
            if (s != null)
            {
                iconReturn = new Icon(s);
            }

            return iconReturn;
        }

        static public Image LoadImageFromRes(string strResource)
        {
            Image imageReturn = null;

            var assembly = Assembly.GetExecutingAssembly();
            Stream s = assembly.GetManifestResourceStream(strResource);
            if (s != null)
            {
                // The stream is not closed here; Image.FromStream needs it to stay open for as
                // long as the image is used.
                imageReturn = Image.FromStream(s);
            }

            return imageReturn;
        }
    }
}
