/*
 * Returns contact type bitmaps embedded in this assembly, cached by type and size in a static
 * Hashtable. GetImage looks up an ImageAttributes key. On a miss it gets the resource name from
 * GetResString, loads the bitmap, makes magenta transparent and caches it. Because the class is
 * static, the cache exists without any instance. A missing resource gives null, and a load that
 * throws gives an uncached blank 16x16 or 32x32 bitmap.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;

namespace PELMEDEX.ThinClient.Resources
{
    public static class ContactTypesIcons
    {
        private class ImageAttributes
        {
            private ContactTypes _type;
            private ContactTypesSize _size;

            public ImageAttributes(ContactTypes type, ContactTypesSize size)
            {
                _type = type;
                _size = size;
            }

            public override bool Equals(object obj)
            {
                var ico = obj as ImageAttributes;

                if (ico == null)
                    return false;

                if (_type == ico._type && _size == ico._size)
                    return true;

                return false;
            }

            /// <summary>
            /// Hashes the type only, so the two sizes of one contact type share a hash code and
            /// Equals separates them.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    return _type.GetHashCode();
                }
            }
        }

        #region Private Fields...

        private static readonly object syncRoot = new object();
        private static Hashtable hashImages = new Hashtable();

        #endregion

        #region Methods...

        public static Image GetImage(ContactTypes type, ContactTypesSize size)
        {
            var img = new ImageAttributes(type, size);
            if (hashImages.Contains(img))
                return (Image)hashImages[img];

            Bitmap bm = null;

            string resource = GetResString(type, size);
            try
            {
                // Resources are read from the assembly that contains this code.
                Assembly assembly = Assembly.GetExecutingAssembly();
                System.IO.Stream s = assembly.GetManifestResourceStream(resource);
                // No resource of that name: bm stays null, nothing is added to the cache and null
                // is returned.
                if (s != null)
                {
                    bm = new Bitmap(s);
                    bm.MakeTransparent(Color.Magenta);
                    hashImages.Add(img, bm);
                }
            }
            catch (Exception)
            {
                // size16 gives 16x16; size32 and any other value give 32x32, matching the
                // "16"/"32" choice in GetResString.
                if (size == ContactTypesSize.size16)
                    bm = new Bitmap(16, 16);
                else
                    bm = new Bitmap(32, 32);
            }

            return bm;
        }

        /// <summary>
        /// For example, StandAlonePhone at size32 gives
        /// "PELMEDEX.ThinClient.Resources.ContactTypes.StandalonePhone32nm.bmp", with a lowercase
        /// "a" that differs from the enum name.
        /// </summary>
        private static string GetResString(ContactTypes type, ContactTypesSize size)
        {
            try
            {
                string strType;
                switch (type)
                {
                    case ContactTypes.AttendantProfile:
                        strType = "AttendantProfile";
                        break;
                    case ContactTypes.StandAlonePhone:
                        strType = "StandalonePhone";
                        break;
                    case ContactTypes.Station:
                        strType = "Station";
                        break;
                    case ContactTypes.StationGroup:
                        strType = "StationGroup";
                        break;
                    case ContactTypes.User:
                        strType = "User";
                        break;
                    case ContactTypes.Workgroup:
                        strType = "Workgroup";
                        break;
                    // A type outside the six listed cases leaves the type part of the name empty.
                    default:
                        strType = string.Empty;
                        break;
                }

                string strSize;
                // Only size16 gives "16"; every other value gives "32".
                if (size == ContactTypesSize.size16)
                    strSize = "16";
                else
                    strSize = "32";

                return string.Format("PELMEDEX.ThinClient.Resources.ContactTypes.{0}{1}nm.bmp", strType, strSize);
            }
            catch (Exception)
            { }
            // Reached only when the try block throws.
            return string.Empty;
        }

        #endregion
    }
}
