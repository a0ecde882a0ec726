/*
 * Provides six 16-pixel call history icons. Each is loaded from an embedded .ico on first access
 * and kept in its own static field. All six getters share one syncRoot, so a load in one getter
 * holds up reads in the others until it finishes. A null result from ImageHelper, meaning the
 * resource was not found, is stored as null, and the load is retried on the next access.
 */
using System.Drawing;

namespace PELMEDEX.ThinClient.Resources
{
    public class HistoryIcons
    {
        #region Private Fields...

        /// <summary>
        /// Shared by all six getters; the null check and the load both run while it is held, so two
        /// threads cannot load the same icon twice.
        /// </summary>
        private static readonly object syncRoot = new object();
        private static Icon _iconMissedCall;
        private static Icon _iconForwardedCall;
        private static Icon _iconAnsweredCall;
        private static Icon _iconOutboundCall;
        private static Icon _iconUnknownCall;
        private static Icon _iconNewCall;

        #endregion

        #region Public Properties...

        public static Icon MissedCallIcon
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconMissedCall == null)
                    {
                        // Passes 16 for width and height; the Icon constructor uses the closest
                        // size the .ico file contains.
                        _iconMissedCall = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.MissedCall.ico", 16);
                    }

                    return _iconMissedCall;
                }
            }
        }

        public static Icon ForwardedCallIcon
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconForwardedCall == null)
                    {
                        _iconForwardedCall = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.ForwardedCall.ico", 16);
                    }

                    return _iconForwardedCall;
                }
            }
        }

        public static Icon AnsweredCallIcon
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconAnsweredCall == null)
                    {
                        // The resource name must match the embedded name exactly, since manifest
                        // resource lookup is case-sensitive.
                        _iconAnsweredCall = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.AnsweredCall.ico", 16);
                    }

                    return _iconAnsweredCall;
                }
            }
        }

        public static Icon OutboundCallIcon
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconOutboundCall == null)
                    {
                        _iconOutboundCall = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.OutboundCall.ico", 16);
                    }

                    return _iconOutboundCall;
                }
            }
        }

        public static Icon UnknownCallIcon
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconUnknownCall == null)
                    {
                        _iconUnknownCall = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.UnknownCall.ico", 16);
                    }

                    return _iconUnknownCall;
                }
            }
        }

        public static Icon NewCallIcon
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconNewCall == null)
                    {
                        // Callers get the cached object itself, not a copy, so disposing it would
                        // leave the field holding a disposed icon for every later caller.
                        _iconNewCall = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.NewCall.ico", 16);
                    }

                    return _iconNewCall;
                }
            }
        }

        #endregion
    }
}
