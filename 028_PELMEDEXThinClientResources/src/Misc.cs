/*
 * Holds the client's miscellaneous icons and images, each loaded from an embedded resource on
 * first access and cached in its own static field. Every getter takes the one shared syncRoot,
 * checks its field and loads only while the field is null. A missing resource therefore stays null
 * and is looked up again on each access. Two getters convert an already cached icon to a bitmap
 * instead of reading a resource, and one loads a GIF as an Image. Callers share the cached objects
 * rather than receiving copies.
 */
using System.Drawing;

namespace PELMEDEX.ThinClient.Resources
{
    public class Misc
    {
        #region Private Fields...

        /// <summary>
        /// One lock for all seventeen fields. The AsImage getters call other getters while holding
        /// it, which works because a C# lock can be re-entered by the thread that already holds it.
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// _iconClient and _iconClient16 hold two sizes read from the same Client.ico, so each size
        /// needs its own field.
        /// </summary>
        private static Icon _iconClient;
        private static Icon _iconClient16;
        private static Image _imageSpinner;
        private static Icon _iconServerError16;
        private static Icon _iconServerIcon16;
        private static Icon _iconLockIcon16;
        private static Icon _iconOpenLockIcon16;
        private static Icon _iconMissingIcon24;
        private static Icon _iconGreenCheck16;
        private static Icon _iconSuccess16;
        private static Icon _iconSuccess32;
        private static Icon _iconFail16;
        private static Icon _iconFail32;
        private static Image _imageGreenCheck16;
        private static Icon _iconRedX16;
        private static Image _imageRedX16;
        private static Icon _iconChangePassword;

        #endregion

        #region Public Properties...

        public static Icon ClientAppIcon
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconClient == null)
                    {
                        // Requests the 32-pixel image from Client.ico; the 16-pixel version is
                        // loaded separately by ClientAppIcon16.
                        _iconClient = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.Client.ico", 32);
                    }

                    return _iconClient;
                }
            }
        }

        public static Icon ClientAppIcon16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconClient16 == null)
                    {
                        // Same file as ClientAppIcon at 16 pixels; because the field stays null
                        // until a load succeeds, a missing file is looked up again on every
                        // access.
                        _iconClient16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.Client.ico", 16);
                    }

                    return _iconClient16;
                }
            }
        }

        public static Image LoadingSpinner
        {
            get
            {
                lock (syncRoot)
                {
                    if (_imageSpinner == null)
                    {
                        // Uses the Image loader rather than an Icon loader because the resource is
                        // a GIF.
                        _imageSpinner = ImageHelper.LoadImageFromRes("PELMEDEX.ThinClient.Resources.Spin.gif");
                    }

                    return _imageSpinner;
                }
            }
        }

        public static Icon ServerError16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconServerError16 == null)
                    {
                        // Manifest resource lookup is case-sensitive, so lowercase names such as
                        // server_error.ico must match the embedded names exactly.
                        _iconServerError16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.server_error.ico", 16);
                    }

                    return _iconServerError16;
                }
            }
        }

        public static Icon ServerIcon16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconServerIcon16 == null)
                    {
                        // Passing 16 for width and height makes the Icon constructor use the
                        // closest size the file contains.
                        _iconServerIcon16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.server.ico", 16);
                    }

                    return _iconServerIcon16;
                }
            }
        }

        public static Icon LockIcon16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconLockIcon16 == null)
                    {
                        _iconLockIcon16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.lock.ico", 16);
                    }

                    return _iconLockIcon16;
                }
            }
        }

        public static Icon OpenLockIcon16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconOpenLockIcon16 == null)
                    {
                        _iconOpenLockIcon16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.lock_open.ico", 16);
                    }

                    return _iconOpenLockIcon16;
                }
            }
        }

        public static Icon MissingIcon24
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconMissingIcon24 == null)
                    {
                        // The only 24-pixel icon in this class.
                        _iconMissingIcon24 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.MissingIcon.ico", 24);
                    }

                    return _iconMissingIcon24;
                }
            }
        }

        public static Icon GreenCheck16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconGreenCheck16 == null)
                    {
                        // Also the source for GreenCheck16AsImage, which converts whatever this
                        // getter returns.
                        _iconGreenCheck16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.GreenCheck.ico", 16);
                    }

                    return _iconGreenCheck16;
                }
            }
        }

        public static Icon SuccessIcon16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconSuccess16 == null)
                    {
                        // Success.ico is read once per size into separate fields; asking for one
                        // size does not load the other.
                        _iconSuccess16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.Success.ico", 16);
                    }

                    return _iconSuccess16;
                }
            }
        }

        public static Icon SuccessIcon32
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconSuccess32 == null)
                    {
                        _iconSuccess32 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.Success.ico", 32);
                    }

                    return _iconSuccess32;
                }
            }
        }

        public static Icon FailIcon16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconFail16 == null)
                    {
                        _iconFail16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.Fail.ico", 16);
                    }

                    return _iconFail16;
                }
            }
        }

        public static Icon FailIcon32
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconFail32 == null)
                    {
                        // Fail.ico follows the same two-size pattern as Success.ico.
                        _iconFail32 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.Fail.ico", 32);
                    }

                    return _iconFail32;
                }
            }
        }

        public static Image GreenCheck16AsImage
        {
            get
            {
                lock (syncRoot)
                {
                    if (_imageGreenCheck16 == null)
                    {
                        // Converts the cached GreenCheck16 icon. ToBitmap makes a separate Bitmap,
                        // so it is cached in its own field and the icon stays cached as well.
                        _imageGreenCheck16 = GreenCheck16.ToBitmap();
                    }

                    return _imageGreenCheck16;
                }
            }
        }

        public static Icon RedX16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconRedX16 == null)
                    {
                        _iconRedX16 = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.RedX.ico", 16);
                    }

                    return _iconRedX16;
                }
            }
        }

        public static Image RedX16AsImage
        {
            get
            {
                lock (syncRoot)
                {
                    if (_imageRedX16 == null)
                    {
                        // Same pattern as GreenCheck16AsImage, built from the RedX16 icon while
                        // syncRoot is already held.
                        _imageRedX16 = RedX16.ToBitmap();
                    }

                    return _imageRedX16;
                }
            }
        }

        public static Icon ChangePassword16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconChangePassword == null)
                    {
                        // The field name leaves out the size, but the icon is always loaded at 16
                        // pixels, matching the ChangePassword16 property name.
                        _iconChangePassword = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.ChangePassword.ico", 16);
                    }

                    return _iconChangePassword;
                }
            }
        }

        #endregion
    }
}
