/*
 * Exercises the docking library inside real, shown forms. Each test calls Host to build a form
 * whose Area gets one zone per name, adds tab pages with Page, and then drives one part of the
 * library: layout and compaction, saving and restoring, tab activation, drag and drop, tag lookup,
 * delayed initialization or window showing. Host must run before Page, because Page finds its zone
 * by ID in the already shown area. Application.DoEvents is called after layout changes so that
 * sizes and screen positions are settled before they are read. The X11 imports let one test read
 * the real window stacking order on Unix.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Docking;
using Xunit;

namespace PELMEDEX.Tests.Docking
{
    // Zones and layouts that save their type, so a saved layout can be rebuilt (as the client's own dock area does).
    public class Zone : DockZoneTabControl { public override bool SaveTypeInformationToXML { get { return true; } } }
    /// <summary>
    /// Both factory methods ignore their string argument and always return this file's own types,
    /// so every layout and zone built while a saved layout is restored is a Layout or a Zone.
    /// </summary>
    public class Layout : DockLayout
    {
        public override bool SaveTypeInformationToXML { get { return true; } }
        public override DockLayout GetNewDockLayout(string c) { return new Layout(); }
        public override DockZone GetNewDockZone(string c) { return new Zone(); }
    }
    public class Tab : DockTabPage { public override bool SaveTypeInformationToXML { get { return true; } } }
    /// <summary>
    /// Overriding the core layout factory makes the area's DockAreaLayout a Layout from the start.
    /// </summary>
    public class Area : DockArea { protected override DockLayout GetNewCoreDockLayout() { return new Layout(); } }

    /// <summary>
    /// Counts calls to InitializeControl so that a test can check that the initializer ran it
    /// exactly once.
    /// </summary>
    class Delayed : UserControl, IDelayedInitializationControl
    {
        public int Calls;
        public void InitializeControl() { Calls++; }
        public bool AutoPromoteToOnIdle { get { return false; } }
    }

    public class DockingTests
    {
        /// <summary>
        /// The form is placed at the screen origin with a fixed client size, so screen points taken
        /// from its zones are predictable. It is shown and pumped once so handles exist and layout
        /// has run before the caller's checks. The caller owns the form and disposes it with using,
        /// which also disposes the area.
        /// </summary>
        static Form Host(out Area area, params string[] zoneIds)
        {
            var f = new Form { ClientSize = new Size(400, 300), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            area = new Area { Dock = DockStyle.Fill };
            f.Controls.Add(area);
            // Each zone's ID is set to the name it was appended with, so GetDockZoneForID(name)
            // can find it later.
            foreach (var id in zoneIds) area.DockAreaLayout.AppendDockZone(id).ID = id;
            f.Show();
            Application.DoEvents();
            return f;
        }

        /// <summary>
        /// Text shows the tag as a string while Tag keeps the object itself, so tag searches
        /// compare against "call" or the boxed int 7, not their text. The cast requires the zone to
        /// be a DockZoneTabControl.
        /// </summary>
        static DockTabPage Page(DockArea area, string zone, object tag)
        {
            var p = new Tab { Text = tag.ToString(), Tag = tag };
            ((DockZoneTabControl)area.GetDockZoneForID(zone)).AddDockTabPage(p);
            return p;
        }

        /// <summary>
        /// Gives the middle of the zone's docking panel in screen coordinates, the form
        /// GetDockZoneForPoint expects.
        /// </summary>
        static Point Centre(DockZone z) { return z.DockingPanel.PointToScreen(new Point(z.DockingPanel.Width / 2, z.DockingPanel.Height / 2)); }

        [Fact]
        public void DockAreaDropsEmptyZonesAndFindsZoneUnderPoint()
        {
            Area area;
            using (Host(out area, "left", "right", "empty"))
            {
                Page(area, "left", 1);
                Page(area, "right", 2);
                // Only the "empty" zone has no page, so it is the only zone that UpdateDocks may
                // drop.
                Assert.True(area.UpdateDocks());
                Application.DoEvents();
                Assert.Null(area.GetDockZoneForID("empty"));
                var right = area.GetDockZoneForID("right");
                Assert.Same(right, area.GetDockZoneForPoint(Centre(right)));
            }
        }

        [Fact]
        public void LayoutSavedAsXmlIsRestored()
        {
            Area area, copy;
            string xml = null;
            using (Host(out area, "a", "b"))
            {
                // Splitting zone b hands 40 percent to a new nested layout, and zone c is appended
                // to it, so the saved XML contains a nested layout as well as plain zones.
                area.DockAreaLayout.SplitVertical(area.GetDockZoneForID("b"), true, 40m).AppendDockZone("c").ID = "c";
                foreach (var id in new[] { "a", "b", "c" }) Page(area, id, id);
                // The XML is produced while the first host is alive; the later hosts start with no
                // zones and must rebuild everything from it.
                Assert.True(area.SaveConfigToString(ref xml));
            }
            using (Host(out copy))
            {
                Assert.True(copy.ConfigureFromString(xml));
                foreach (var id in new[] { "a", "b", "c" }) Assert.IsType<Zone>(copy.GetDockZoneForID(id));
            }
            // Changing only the version attribute from 1 to 2 must make ConfigureFromString return
            // false.
            using (Host(out copy)) Assert.False(copy.ConfigureFromString(xml.Replace("version=\"1\"", "version=\"2\"")));
            // a page's custom data broken by stray quotes (as Mono's registry returned a speed-dial page) fails instead of reading forever
            string bad = xml.Insert(xml.IndexOf("<CustomData", xml.IndexOf("label=\"b\"")) + 11, " x=\"a\"b\"");
            // A false return and an XmlException both count as refusal; the test fails only if the
            // broken XML is accepted.
            using (Host(out copy)) { bool ok = true; try { ok = copy.ConfigureFromString(bad); } catch (System.Xml.XmlException) { ok = false; } Assert.False(ok); }
        }

        [Fact]
        public void SavedLayoutKeepsTheAreasId()
        {
            Area area, copy;
            string xml = null, id;
            using (Host(out area, "a"))
            {
                Page(area, "a", "a");
                // The ID is read before saving, so the check below proves the restored area took
                // the ID over from the XML.
                id = area.ID;
                Assert.True(area.SaveConfigToString(ref xml));
            }
            using (Host(out copy))
            {
                Assert.True(copy.ConfigureFromString(xml));
                Assert.Equal(id, copy.ID);
            }
        }

        [Fact]
        public void PageDroppedFromNoZoneJoinsTheZone()
        {
            Area area;
            using (Host(out area, "a"))
            {
                var zone = (DockZoneTabControl)area.GetDockZoneForID("a");
                var page = new Tab { Text = "dropped" };
                // The page belongs to no zone, and the drag data carries it under
                // DockCore.TAB_DATA_ID, the format the zone reads.
                var drop = new DragEventArgs(new DataObject(DockCore.TAB_DATA_ID, page), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move);
                zone.AppendDockZoneItemToDockZone(zone, drop, true);
                Assert.Same(zone, page.ParentDockZone);
            }
        }

        [Fact]
        public void SplitGivesNewLayoutItsShareAndCompactsEmptyZones()
        {
            Area area;
            using (Host(out area, "a"))
            {
                var root = area.DockAreaLayout;
                // The new layout gets 25 percent and zone a keeps the remainder, 100 - 25 = 75.
                // The width check shows that a horizontal split puts the two side by side.
                var added = root.SplitHorizontal(area.GetDockZoneForID("a"), true, 25m);
                Assert.Equal(25m, added.PercentAllocation);
                Assert.Equal(75m, area.GetDockZoneForID("a").PercentAllocation);
                Assert.True(area.GetDockZoneForID("a").DockingPanel.Width > added.DockingPanel.Width);
                // Only zone a gets a page, so the added layout is the only part with no dock items
                // when the root is compacted.
                Page(area, "a", "x");
                root.CompactAndClearDockZonesWithNoDockItems(true);
                Assert.DoesNotContain(added, root.Docks.ToArray());
            }
        }

        [Fact]
        public void TabbedZoneAddsActivatesAndRemovesPages()
        {
            Area area;
            using (Host(out area, "a"))
            {
                var zone = (DockZoneTabControl)area.GetDockZoneForID("a");
                var p1 = Page(area, "a", "one");
                var p2 = Page(area, "a", "two");
                // Indexes are zero-based: 1 is p2, the second page, and 5 is out of range, so that
                // call returns false.
                Assert.True(zone.ActivateDockZoneItem(1));
                Assert.Same(p2, zone.SelectedDockZoneItem);
                Assert.False(zone.ActivateDockZoneItem(5));
                // With the flags passed here the removed page is disposed, which the next line
                // checks.
                Assert.True(zone.RemoveDockTabPage(p1, true, false));
                Assert.True(p1.IsDisposed);
                Assert.Equal(1, zone.GetDockZoneItemCount());
                // the selected last tab, holding the focus, removed by its tag (a page closed from its menu): the first page is shown (Mono threw)
                var p3 = Page(area, "a", "three");
                // After p1 is gone the tabs are p2 then p3, so index 1 selects p3, the last tab.
                Assert.True(zone.ActivateDockZoneItem(1));
                var box = new TextBox();
                p3.Controls.Add(box);
                box.Focus();
                Application.DoEvents();
                // Removing by tag returns how many pages it removed; p2 is then the only page left
                // and must become the selected one.
                Assert.Equal(1, area.RemoveDockZoneItemsForTag("three", true));
                Application.DoEvents();
                Assert.Same(p2, zone.SelectedDockZoneItem);
            }
        }

        [Fact]
        public void DragOperationShowsArrowsAndEnds()
        {
            Area area;
            using (Host(out area, "a"))
            {
                var page = Page(area, "a", "p");
                // A null item is refused before any drag state is set.
                Assert.False(area.BeginDragOperation(null));
                Assert.True(area.BeginDragOperation(page));
                Assert.True(area.AmDragging);
                Assert.Same(page, DockArea.ItemBeingDragged);
                Assert.False(area.BeginDragOperation(page));   // one drag at a time
                Assert.True(area.EndDragOperation());
                Assert.False(area.AmDragging);
            }
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

        // Place of a form's top-level X window in the stacking order, bottom first (Mono's handle is the client window inside it).
        static int Stacking(IntPtr display, Form f)
        {
            IntPtr root, topLevel, children, unused; int n;
            // The first query returns the parent of the form's handle, the top-level window. The
            // second lists the root's children, which X returns bottom first, so the index found
            // is the stacking place, or -1 if it is not there.
            XQueryTree(display, f.Handle, out root, out topLevel, out children, out n);
            XQueryTree(display, root, out root, out unused, out children, out n);
            for (int i = 0; i < n; i++) if (Marshal.ReadIntPtr(children, i * IntPtr.Size) == topLevel) return i;
            return -1;
        }

        [Fact]
        public void ArrowStaysAboveTheDropOutlineItShows()
        {
            Area area;
            using (Host(out area, "a"))
            {
                var page = Page(area, "a", "p");
                // The cursor is put 10 pixels beyond the area's bottom-right corner, so the drag
                // starts with the mouse outside the area.
                Cursor.Position = area.PointToScreen(new Point(area.Width + 10, area.Height + 10));
                Assert.True(area.BeginDragOperation(page));
                // the mouse is off the area: the drag's first tick hides the arrows it showed (and clears their feedback), later ticks leave them
                for (int i = 0; i < 200 && Application.OpenForms.OfType<DockArrowForm>().Any(f => f.Visible); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(25); }
                var arrows = area.DragDropArrowForm;
                // Feedback for the left side is driven directly, which opens a FeedbackForm
                // outline; Last picks the newest one.
                arrows.PerformDragVisualFeedback(arrows, new DragEventArgs(new DataObject(DockCore.TAB_DATA_ID, page), 0, 0, 0, DragDropEffects.Move, DragDropEffects.None), DockStyle.Left);
                Application.DoEvents();
                var outline = Application.OpenForms.OfType<FeedbackForm>().Last();
                // an outline over the arrow took the drag from it (Mono keeps no TopMost without a window manager): left, re-entered, no drop
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    IntPtr d = XOpenDisplay(IntPtr.Zero);
                    // A higher index means the arrow form is stacked above the outline.
                    try { Assert.True(Stacking(d, arrows) > Stacking(d, outline)); } finally { XCloseDisplay(d); }
                }
                Assert.True(area.EndDragOperation());
                // Ending the drag must also dispose the outline that the feedback opened.
                Assert.True(outline.IsDisposed);
            }
        }

        [Fact]
        public void ContentFoundRetaggedAndRemovedByTag()
        {
            Area area;
            using (Host(out area, "left", "right"))
            {
                Page(area, "left", "mail");
                var call = Page(area, "right", "call");
                Page(area, "right", 7);
                var found = new ArrayList();
                // Only the page tagged with the int 7 matches typeof(int), so one item is found.
                Assert.Equal(1, area.GetDockZoneItemsForTagType(typeof(int), ref found, false));
                Assert.Equal(1, area.UpdateDockZoneItemTags("call", "call2"));
                Assert.True(area.ContainsDockZoneItemForTag("call2"));
                Assert.Equal(1, area.RemoveDockZoneItemsForTag("call2", true));
                Assert.True(call.IsDisposed);
                area.UpdateDocks();
                Application.DoEvents();
                // Zone right still holds the page tagged 7 after "call" is removed, so it survives
                // UpdateDocks. Searching rightwards from left's middle-right edge must reach it.
                Assert.Same(area.GetDockZoneForID("right"),
                    area.GetDockZoneForID("left").FindNextDockZone(DockZone.FindStartPosition.MiddleRight, DockZone.FindDirection.Right));
            }
        }

        [Fact]
        public void AsSoonAsPossibleControlsWaitUntilItIsTime()
        {
            using (var f = new Form())
            {
                var c = new Delayed();
                f.Controls.Add(c);
                f.Show();
                // Registration, a pump, AsSoonAsPossibleIsNow and another pump must together leave
                // exactly one call, so the control is not initialized twice.
                ControlInitializer.Instance.Register(c, ControlInitializer.InitializationType.AsSoonAsPossible);
                Application.DoEvents();
                ControlInitializer.Instance.AsSoonAsPossibleIsNow();
                Application.DoEvents();
                Assert.Equal(1, c.Calls);
            }
        }

        [Fact]
        public void ShowNoActivateShowsAndHides()
        {
            using (var f = new Form { Visible = false })
            {
                // The handle is created while the form is hidden, so ShowNoActivate acts on an
                // existing window.
                f.CreateControl();
                WindowHelper.ShowNoActivate(f, true);
                Assert.True(f.Visible);
                WindowHelper.ShowNoActivate(f, false);
                Assert.False(f.Visible);
            }
        }
    }
}
