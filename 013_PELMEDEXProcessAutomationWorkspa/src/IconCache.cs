/*
 * Builds 16×16 icons for designable object definitions and overlays small decoration images that
 * mark error, warning, locked, outdated and new states. Each result is kept by definition id and
 * decoration combination. GetIcon draws the definition's own icon first. It then passes each
 * requested overlay, in a fixed order, to DrawDecoration, so overlays placed at the same corner
 * paint over earlier ones. Later calls with the same id and flags return the stored instance.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Interface;
using System.Drawing;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Workspace.Properties;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    class IconCache
    {
        /// <summary>
        /// Definition id to (decoration flags to icon). Entries are never removed, so cached icons
        /// live as long as this cache.
        /// </summary>
        private Dictionary<string, Dictionary<IconDecoration, Icon>> _iconCache = new Dictionary<string, Dictionary<IconDecoration, Icon>>();

        #region IconDecoration
        /// <summary>
        /// Values combine bitwise, and each combination is cached on its own; for example,
        /// Error|Locked is 0x0005, a separate entry from Error (0x0001).
        /// </summary>
        [Flags]
        internal enum IconDecoration
        {
            None = 0x0000,
            Error = 0x0001,
            Warning = 0x0002,
            Locked = 0x0004,
            Outdated = 0x0008,
            New = 0x0010
        }
        #endregion

        #region GetIcon
        /// <summary>
        /// Gets the icon to be used to represent this definition.
        /// </summary>
        internal Icon GetIcon(IDesignableObjectDefinition definition, IconDecoration decorations)
        {
            GuardTrace.ArgumentNotNull(definition, "definition", TraceTopics.Workspace);

            // A cache hit returns the same Icon object handed out earlier.
            if (_iconCache.ContainsKey(definition.Id) && _iconCache[definition.Id].ContainsKey(decorations))
                return _iconCache[definition.Id][decorations];

            // Scales the definition's icon to 16×16 and converts it to a bitmap to use as the base
            // layer at (0,0).
            using (Icon icon = new Icon(definition.ImageContainer.Icon, 16, 16))
            {
                using (Bitmap bitmap = icon.ToBitmap())
                {
                    using (Bitmap destinationBitmap = new Bitmap(16, 16))
                    {
                        DrawDecoration(destinationBitmap, bitmap, new Point(0, 0));
                        // Error, Warning and New all sit at the bottom-left corner and are drawn
                        // in that order, so New ends up on top when combined. A 6-pixel-high
                        // overlay lands at (0,10).
                        if ((decorations & IconDecoration.Error) == IconDecoration.Error)
                        {
                            DrawDecoration(destinationBitmap, Resources.errorDecoration, new Point(0, 16 - Resources.errorDecoration.Height));
                        }
                        if ((decorations & IconDecoration.Warning) == IconDecoration.Warning)
                        {
                            DrawDecoration(destinationBitmap, Resources.warningDecoration, new Point(0, 16 - Resources.warningDecoration.Height));
                        }
                        if ((decorations & IconDecoration.Locked) == IconDecoration.Locked)
                        {
                            // Locked is anchored at the bottom-right corner: x = 16 minus width
                            // and y = 16 minus height.
                            DrawDecoration(destinationBitmap, Resources.lockDecoration, new Point(16 - Resources.lockDecoration.Width, 16 - Resources.lockDecoration.Height));
                        }
                        if ((decorations & IconDecoration.Outdated) == IconDecoration.Outdated)
                        {
                            // Outdated is anchored at the top-right corner.
                            DrawDecoration(destinationBitmap, Resources.oldVersionDecoration, new Point(16 - Resources.oldVersionDecoration.Width, 0));
                        }
                        if ((decorations & IconDecoration.New) == IconDecoration.New)
                        {
                            DrawDecoration(destinationBitmap, Resources.unpublishedDecoration, new Point(0, 16 - Resources.unpublishedDecoration.Height));

                        }
                        // The icon handle is made from the composed bitmap before the using blocks
                        // dispose that bitmap.
                        Icon newIcon = Icon.FromHandle(destinationBitmap.GetHicon());
                        if (!_iconCache.ContainsKey(definition.Id))
                        {
                            _iconCache.Add(definition.Id, new Dictionary<IconDecoration, Icon>());
                        }
                        if (!_iconCache[definition.Id].ContainsKey(decorations))
                        {
                            _iconCache[definition.Id].Add(decorations, newIcon);
                        }
                        return newIcon;
                    }
                }
            }
        }
        #endregion

        #region DrawDecoration
        /// <summary>
        /// Draws the overlay at its own size, with its top-left corner at point. A null overlay
        /// leaves the image unchanged.
        /// </summary>
        private static void DrawDecoration(Image destinationImage, Image decorationImage, Point point)
        {
            using (Graphics destinationGraphics = Graphics.FromImage(destinationImage))
            {
                if (decorationImage != null)
                {
                    destinationGraphics.DrawImage(
                        decorationImage,
                        new Rectangle(point, decorationImage.Size)
                        );
                }
                destinationGraphics.Save();
            }
        }
        #endregion
    }
}
