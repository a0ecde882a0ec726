/*
 * Hosts a docking tree in a Windows Forms user control whose root DockLayout panel fills the
 * control. Most queries, item operations and resizes are passed on to that root layout, and
 * IsLayoutValid guards those calls. A drag runs between BeginDragOperation and EndDragOperation.
 * While it runs, a timer polls the cursor, four edge arrow forms are shown or hidden as the cursor
 * enters or leaves the control, and an activation watcher ends the drag when the window is
 * deactivated. The item being dragged is held in a static field, so every instance shares it.
 * Configuration is read from and written to one XML format: a DockArea element, its CustomData and
 * the layout's DockCore.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;

// Disable warning CS0108: "'member' hides inherited member 'member. Use the new keyword if hiding was intended."
// By design.
#pragma warning disable 108

namespace PELMEDEX.ThinClient.Docking
{
    /// <summary>
    /// Implements IDelayedInitializationControl so that ControlInitializer can call
    /// InitializeControl later. The explicit interface members at the end of the class forward to
    /// the Control members of the same name.
    /// </summary>
    public class DockArea : UserControl, IDelayedInitializationControl
    {
        #region Fields
        
        // ID of this dock area, written to the trace output and saved with the configuration
		private string m_id = String.Empty;
		
        // ----------- Start ID
        public string ID
		{
			// The constructor sets this to a new GUID string. ConfigureFromXmlTextReader replaces
			// it with the saved "id" attribute, and keeps the current value when that attribute is
			// missing.
			get { return m_id; }
		}
		// ----------- End ID
	
        private const int IDX_LEFT_ARROW = 0;
        /// <summary>
        /// These are indexes into m_dockArrowForms and must match the creation order in
        /// InitializeDockArrowForms: left 0, top 1, right 2, bottom 3. If either that order or
        /// these values change, SetupDockArrowForms applies the AllowDock flags to the wrong edges.
        /// </summary>
        private const int IDX_TOP_ARROW = 1;
        private const int IDX_RIGHT_ARROW = 2;
        private const int IDX_BOTTOM_ARROW = 3;

        private Container components = null; //component designer variable

        /// <summary>
        /// The root layout created by ResetCoreDockLayout. Nearly every query, update and
        /// persistence method forwards to it, usually behind an IsLayoutValid check.
        /// </summary>
        private DockLayout m_layout = null; //core dock layout
        /// <summary>
        /// Holds the four flags behind the AllowDock properties. SetupDockArrowForms reads them to
        /// decide which edge forms to show, and they are loaded and saved with the DockArea XML.
        /// </summary>
        private DockUISettings m_dockUISettings = new DockUISettings(); //Allowed Ui Docking flags
        /// <summary>
        /// Set only at the end of OnLoad. Before that, OnSizeChanged runs the base handler and does
        /// no layout work.
        /// </summary>
        private bool m_bOnLoadCalled = false; //Indicates whether OnLoad has been called or not

        /// <summary>
        /// Static, so all DockArea instances share it and ItemBeingDragged reports whichever area's
        /// drag set it. BeginDragOperation sets it and EndDragOperation resets it to null.
        /// </summary>
        private static Object m_itemBeingDragged = null; //The item being dragged across the DockArea
        /// <summary>
        /// Prevents nested drags: BeginDragOperation returns false while this is true, and
        /// EndDragOperation does nothing while it is false. OnSizeChanged also checks it to end a
        /// drag instead of rescaling.
        /// </summary>
        private bool m_bInDragOperation = false; //Indicates whether we tink the whole DockArea is being influnced by a drag operation or not
        /// <summary>
        /// Created in the constructor. BeginDragOperation starts it and EndDragOperation stops it,
        /// and each tick samples the cursor position instead of waiting for drag events.
        /// </summary>
        private System.Windows.Forms.Timer m_dragOperationTimer; //times the update of DockLayout information during a drag operation
        /// <summary>
        /// Exists only during a drag. It is created in BeginDragOperation, and EndDragOperation
        /// disposes it and sets it back to null.
        /// </summary>
        private WindowActivateWatcher m_activateWatcher = null; //watches to be sure we don;t break in the middle of an operation
        /// <summary>
        /// Filled lazily by InitializeDockArrowForms with one form per edge. Dispose disposes each
        /// form and empties the list.
        /// </summary>
        private DockArrowFormArrayList m_dockArrowForms = new DockArrowFormArrayList(); //The 4 arrow forms for 'Dock To Area' operation.  Left, Top, Right, Bottom
        /// <summary>
        /// Records whether the edge forms are currently set up. The timer tick therefore acts only
        /// when the cursor crosses the control's boundary, not on every tick.
        /// </summary>
        private bool m_bDockArrowFormsShowing = false; //A drag operation is being conducted and the 4 arrow forms for 'Dockk to area' are showing.
        /// <summary>
        /// True from BeginDragOperation until the first timer tick, which passes it to the layout's
        /// UpdateDragOperation and then clears it.
        /// </summary>
        private bool m_bFirstUpdateForDragOperation = false; //Indicates whether this is the first update of a drag operation or not

        /// <summary>
        /// A separate arrow form with mode DockNone, created on demand by the DragDropArrowForm
        /// getter and hidden when drag feedback is cleared.
        /// </summary>
        private DockArrowForm m_arrowForm;
        /// <summary>
        /// True while ConfigureFromXmlTextReader is reading XML and exposed through AmLoading. It
        /// is cleared before the layout is compacted and updated, and again in that method's
        /// finally block.
        /// </summary>
        private bool m_bAmLoading; //Used to know if we are loading or not
        #endregion //Fields

        #region Events
        #endregion //Events

        #region Construction

        /// <summary>
        /// The order here matters. Paint styles and designer setup come first, and the ID is
        /// assigned before it is traced. In design mode the constructor returns before the root
        /// layout, the docking panel, the timer and the idle registration are created, so those
        /// stay null and unregistered there.
        /// </summary>
        public DockArea()
        {
            using (TraceTopics.Docking.scope("DockArea ctor")) {
                TraceTopics.Docking.note("Setting styles for drawing efficiency");
                // Double buffering together with painting only in WM_PAINT keeps nested panels
                // from flickering while they resize.
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);

                InitializeComponent();

				// Create the ID belonging to this docking area
				m_id = Guid.NewGuid().ToString();

                TraceTopics.Docking.always("DockArea (ID: '{}') being created on thread ID {}", m_id, AppDomain.GetCurrentThreadId());

                if (DesignMode)
                    return;

                TraceTopics.Docking.note("Creating base DockLayout for DockArea");

                // ResetCoreDockLayout calls the virtual GetNewCoreDockLayout. A derived class's
                // override therefore runs here, before that derived class's own constructor body
                // has run.
                ResetCoreDockLayout();
                // Nearly every member depends on the root layout, so construction fails here
                // instead of leaving a control without one.
                if (m_layout == null) 
				{
                    TraceTopics.Docking.error("Unable to create base DockLayout for DockArea control.  Not good Sam.  Not good at all.  Throwing an exception.");
                    throw new Exception("Unable to create core DockLayout object.");
                }

                TraceTopics.Docking.verbose("Setting properties on base layout");
                // The root layout takes the full 100 percent of the space and arranges its
                // children horizontally.
                m_layout.PercentAllocation = 100.0m;
                m_layout.Direction = DockLayout.DockDirection.Horizontal;
                // The docking panel fills the control with a 1-pixel padding on every side. Adding
                // it to Controls is what puts the whole docking tree on screen.
                m_layout.DockingPanel.Dock = DockStyle.Fill;
                m_layout.DockingPanel.DockPadding.All = 1;
                Controls.Add(m_layout.DockingPanel); //Add docking panel to this control

                TraceTopics.Docking.note("Creating drag / drop tracking timer.");
                m_dragOperationTimer = new System.Windows.Forms.Timer();
                // With 150 milliseconds between ticks, the cursor is sampled about six to seven
                // times a second while a drag runs.
                m_dragOperationTimer.Interval = 150;
                m_dragOperationTimer.Tick += new EventHandler(m_dragOperationTimer_Tick);

                // Register to have InitializeControl called when the application is idle
                ControlInitializer.Instance.Register(this, ControlInitializer.InitializationType.OnIdle);
            }
        }

        /// <summary>
        /// Creates one edge arrow form and subscribes its highlighting event, so highlighting on
        /// this form clears feedback on all other forms. It then appends the form to
        /// m_dockArrowForms, and the append position is what the IDX constants refer to.
        /// </summary>
        DockArrowForm CreateNewDockArrowForm(DockArrowForm.FormDockMode DockMode)
        {
            DockArrowForm daf = new DockArrowForm(this, DockMode, false);
            daf.DragDropElementsHighlighting += new DockArrowForm.DragDropElementsHighlightingDelegate(DragDropElementsHighlighting);

            m_dockArrowForms.Add(daf);
            return daf;
        }

        /// <summary>
        /// Creates the forms only while the list is empty. Both InitializeControl and
        /// SetupDockArrowForms call this, and whichever runs first creates the four forms, which
        /// are not duplicated later.
        /// </summary>
        private void InitializeDockArrowForms()
        {
            if (m_dockArrowForms.Count == 0)
            {
                TraceTopics.Docking.note("Creating drag / drop arrow forms for around the edges of the DockArea");
                // The creation order left, top, right, bottom produces indexes 0 to 3, which match
                // IDX_LEFT_ARROW to IDX_BOTTOM_ARROW.
                CreateNewDockArrowForm(DockArrowForm.FormDockMode.DockAreaLeft);
                CreateNewDockArrowForm(DockArrowForm.FormDockMode.DockAreaTop);
                CreateNewDockArrowForm(DockArrowForm.FormDockMode.DockAreaRight);
                CreateNewDockArrowForm(DockArrowForm.FormDockMode.DockAreaBottom);
            }
        }
        #endregion //Construction

        #region Public Methods

        /// <summary>
        /// Will go through all the DockArrowForms.  If it finds an intersection, it will move the ScreenRect in the direction away
        /// from the DockArrowForm
        /// </summary>
        /// <param name="ScreenRect"></param>
        public void FixWindowRectCollisionsWithDockArrowForms(ref Rectangle ScreenRect)
        {
            // The rectangle is changed in place through ref, one arrow form at a time. A move made
            // to clear one form is what the next form is tested against, so the result can depend
            // on list order.
            if (m_dockArrowForms != null)
            {
                int nFormCount = m_dockArrowForms.Count;
                Rectangle FormRect;
                for (int i = 0; i < nFormCount; i++)
                {
                    DockArrowForm frm = m_dockArrowForms.Item(i);
                    // VisibleScreenRect is the form's area in screen coordinates. The test below
                    // compares it with the caller's screen rectangle.
                    FormRect = frm.VisibleScreenRect;
                    
                    if (ScreenRect.IntersectsWith(FormRect))
                    {
                        // Only X or Y changes, never the size. A form of any other mode is left as
                        // it is even when it intersects.
                        switch (frm.Mode)
                        {
                            case DockArrowForm.FormDockMode.DockAreaBottom:
                                // Example: a bottom form at Y=500 and a rectangle 120 pixels high
                                // give Y = 500 - 120 - 1 = 379, so the rectangle's bottom edge
                                // ends one pixel above the form.
                                ScreenRect.Y = FormRect.Y - ScreenRect.Height - 1;
                                break;
                            case DockArrowForm.FormDockMode.DockAreaTop:
                                // Example: a top form at Y=20 with height 40 gives Y = 20 + 40 + 1
                                // = 61, one pixel below the form.
                                ScreenRect.Y = FormRect.Y + FormRect.Height + 1;
                                break;
                            case DockArrowForm.FormDockMode.DockAreaRight:
                                // The right edge of the rectangle ends one pixel left of the form.
                                // A form at X=900 and a rectangle 200 wide give X = 699.
                                ScreenRect.X = FormRect.X - ScreenRect.Width - 1;
                                break;
                            case DockArrowForm.FormDockMode.DockAreaLeft:
                                // Example: a left form at X=100 with width 40 gives X = 141, one
                                // pixel past the form's right edge.
                                ScreenRect.X = FormRect.X + FormRect.Width + 1;
                                break;
                        }//switch
                    }
                }//for
            }
        }

        #region Allowed Docking Mode Enabling/Disabling Methods


        /// <summary>
        /// All four AllowDock properties pass straight through to m_dockUISettings. A change takes
        /// effect the next time SetupDockArrowForms runs, which happens when a drag begins or when
        /// the cursor re-enters the control during a drag.
        /// </summary>
        public bool AllowDockLeft
        {
            get
            {
                return m_dockUISettings.AllowDockLeft;
            }
            set
            {
                m_dockUISettings.AllowDockLeft = value;
            }
        }

        public bool AllowDockTop
        {
            get
            {
                return m_dockUISettings.AllowDockTop;
            }
            set
            {
                m_dockUISettings.AllowDockTop = value;
            }
        }

        public bool AllowDockRight
        {
            get
            {
                return m_dockUISettings.AllowDockRight;
            }
            set
            {
                m_dockUISettings.AllowDockRight = value;
            }
        }

        public bool AllowDockBottom
        {
            get
            {
                return m_dockUISettings.AllowDockBottom;
            }
            set
            {
                m_dockUISettings.AllowDockBottom = value;
            }
        }
        #endregion //Allowed Docking Mode Enabling/Disabling Methods


        /// <summary>
        /// This is the method requried by the IDelayedInitializationControl interface.
        /// </summary>
        public void InitializeControl()
        {
            // Only the edge arrow forms are created here. The drop arrow form is created by OnLoad
            // through the DragDropArrowForm getter.
            InitializeDockArrowForms();
        }

        /// <summary>
        /// This is the method requried by the IDelayedInitializationControl interface.
        /// DockArea controls will never want to by promoted to OnIdle
        /// </summary>
        public virtual bool AutoPromoteToOnIdle
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only the first call reads DragDropArrowForm, and it does so only to force the drop arrow
        /// form to be created. OnLoadCalled is set after base.OnLoad, so resize handling starts
        /// from then on. The final InternalUpdate then sizes the layout to the loaded control.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            using (TraceTopics.Docking.scope("DockArea.OnLoad"))
            {
                if (!OnLoadCalled)
                {
                    TraceTopics.Docking.status("Creating the drag drop arrow forms.");

                    // Access the DragDropArrowForm property to cause the arrow form to be created
                    object o = DragDropArrowForm;
                }
                else
                {
                    TraceTopics.Docking.note("Skipping the drag drop arrow form creation because OnLoad has already been called.");
                }

                // The base handler raises the Load event. Subscribers added through the
                // IDelayedInitializationControl.Load accessor run here, before OnLoadCalled
                // becomes true.
                base.OnLoad(e);

                TraceTopics.Docking.status("Setting OnLoadCalled to true.");
                m_bOnLoadCalled = true;
                InternalUpdate();
            }
        }

        public bool OnLoadCalled
        {
            get
            {
                return m_bOnLoadCalled;
            }
        }

        #region Internal Update Methods
        /// <summary>
        /// Updates the dock area so that it all of the dock layouts are sizing issues.
        /// </summary>
        private void InternalUpdate()
        {
            // Exceptions are logged and swallowed, so neither OnLoad nor OnSizeChanged can throw
            // because of a failed rescale.
            using (TraceTopics.Docking.scope("DockArea.InternalUpdate"))
            {
                try
                {
                    // A control with zero width or height has nothing to scale the layout to, so
                    // nothing is done.
                    if ((this.Height < 1) || (this.Width < 1))
                        return;

                    if (IsLayoutValid() == true)
                    {
                        // Redraw is locked for the scaling passes and released when the using
                        // block ends, so intermediate sizes are never painted.
                        using (ControlRedrawLock RedrawLock = new ControlRedrawLock(this))
                        {
                            // The scaling call sets this flag through ref when single layouts need
                            // shrinking, and a second pass then runs with the same arguments. At
                            // most two passes run, whatever the second pass reports back in the
                            // flag.
                            bool bShrinkSingletonLayouts = false;

                            // First pass of updating
                            m_layout.ScaleDockCoreHeightAndWidthsToParent(true, ref bShrinkSingletonLayouts);
                            if (bShrinkSingletonLayouts == true)
                                m_layout.ScaleDockCoreHeightAndWidthsToParent(true, ref bShrinkSingletonLayouts);
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught updating DockArea");
                }
            }
        }


        protected override void OnSizeChanged(EventArgs e)
        {
            try
            {
                base.OnSizeChanged(e);

                // A resize before OnLoad is ignored apart from the base handler.
                if (m_bOnLoadCalled == true)
                {
                    // During a drag, a resize ends the drag instead of rescaling the layout.
                    // Otherwise InternalUpdate rescales it to the new size.
                    if (m_bInDragOperation == true)
                    {
                        EndDragOperation();
                    }
                    else
                    {
                        InternalUpdate();
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Docking.exception(ex, "Exception caught in DockArea.OnSizeChanged");
            }
        }
        #endregion
        #endregion // Public Methods

        #region Public Properties
        //If a drag operation is in force, this is the item being dragged.
        public static Object ItemBeingDragged
        {
            get
            {
                // Returns the shared static value, so the result is the same on every DockArea
                // instance.
                return m_itemBeingDragged;
            }
        }
        #endregion //Public Properties

        #region Drag Drop Methods
        /// <summary>
        /// Handles every edge arrow form's highlighting event. It walks the static list of all
        /// existing arrow forms, not just this area's four, and clears feedback on every form
        /// except the one now highlighting, which leaves a single drop target lit.
        /// HighlightingDropControl plays no part in the decision.
        /// </summary>
        private void DragDropElementsHighlighting(DockArrowForm FormHighlighting, Panel HighlightingDropControl)
        {
            DockArrowFormArrayList FormsArray = DockArrowForm.ExistingForms;
            if (FormsArray != null)
            {
                // The shared list is locked while it is walked, so other code that locks the same
                // list waits until the walk is done.
                lock(FormsArray)
                {
                    for (int i = 0; i < FormsArray.Count; i++)
                    {
                        if (FormsArray.Item(i) != FormHighlighting)
                        {
                            FormsArray.Item(i).ClearDragVisualFeedback();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null form is ignored. Disabling only hides the form. Enabling shows it through
        /// ShowNoActivate(true), clears any feedback left from earlier and refreshes its UI, in
        /// that order.
        /// </summary>
        private void EnableDockArrowForDragDropSetting(DockArrowForm ArrowForm, bool EnableIt)
        {
            if (ArrowForm == null)
            {
                return;
            }

            if (EnableIt == false)
            {
                ArrowForm.Visible = EnableIt;
            }
            else
            {
                ArrowForm.ShowNoActivate(true);
                ArrowForm.ClearDragVisualFeedback();
                ArrowForm.UpdateUI();
            }
        }

        /// <summary>
        /// Used to check if a method touching this DockArea is being called on the correct 
        /// thread.
        /// 
        /// This method throws an application exception if not called on the correct thread
        /// </summary>
        public void CheckUIThread()
        {
            // The method throws instead of marshalling the call. Callers on another thread must
            // Invoke or BeginInvoke onto the creating thread themselves. Many public methods call
            // this first, so they also throw when called from the wrong thread.
            using (TraceTopics.Docking.scope("CheckUIThread"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.Docking.error("Method is not being called on thread that created DockArea control.  Caller needs to check DockArea.InvokeRequired and Invoke/BeginInvoke on appropriate thread before calling.");
                    throw new Exception("Method must be called on thread that created DockArea control (i.e. check InvokeRequired before calling)");
                }

                TraceTopics.Docking.verbose("this.InvokeRequired returned false.");
            }
        }

        /// <summary>
        /// Checks only for a non-null root layout. In design mode the constructor returns before
        /// creating a layout, and there every guarded method takes its null or false path.
        /// </summary>
        private bool IsLayoutValid()
        {
            if (m_layout == null)
            {
                TraceTopics.Docking.status("There is no base layout for this DockArea control.  Nothing to do.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called from other DockLayout/DockZone objects when they start to acconvilge drag / drop operation.
        /// </summary>
        /// <param name="ItemUserWantsToDrag"></param>
        /// <returns></returns>
        public bool BeginDragOperation(Object ItemUserWantsToDrag)
        {
            // Returns false for a null item, for a drag already running, or for an item refused by
            // CanItemBeDragged. Otherwise it records the item, shows the edge arrows, lets the
            // layouts begin, starts watching activation and starts the timer, in that order.
            bool bSuccess=false;

            using(TraceTopics.Docking.scope("DockArea.BeginDragOperation"))
            {
                // Called outside the try, so a call from the wrong thread throws to the caller
                // instead of being reported as false.
                CheckUIThread();

                try
                {
                    // These early returns leave before the cleanup below. Nothing has been changed
                    // yet at that point, so there is nothing to undo.
                    if (ItemUserWantsToDrag == null)
                    {
                        TraceTopics.Docking.error("There is no item being dragged yet BeginDragOperation was called.  Nothing to do.");
                        return false;
                    }

                    if (m_bInDragOperation == true)
                    {
                        TraceTopics.Docking.error("Already in a drag operation.  Returning false.");
                        return false;
                    }

                    if (CanItemBeDragged(ItemUserWantsToDrag) == false)
                    {
                        TraceTopics.Docking.status("Item is not draggable.  Call to ShouldAllowItemToBeDragged returned false.");
                        return false;
                    }

                    // The flag is set before the setup calls. If any of them throws, the
                    // EndDragOperation cleanup below then sees a drag in progress and undoes the
                    // timer, item and forms.
                    m_bInDragOperation = true;
                    m_itemBeingDragged = ItemUserWantsToDrag;

                    // Shows only the edge forms allowed by the AllowDock flags and marks them as
                    // showing, so the first timer tick does not set them up again.
                    SetupDockArrowForms();

                    Debug.Assert(ItemBeingDragged != null, "There is no item being dragged yet BeginDragOperation was being called.");
                    TraceTopics.Docking.verbose("Calling BeginDragOperation on DockLayouts");
                    m_layout.BeginDragOperation();

                    // The activation handler ends the drag when this window stops being the active
                    // one.
                    m_activateWatcher = new WindowActivateWatcher(this, true);
                    m_activateWatcher.ActivationChanged += new WindowActivateWatcher.ActivationChangedDelegate(m_activateWatcher_ActivationChanged);

                    TraceTopics.Docking.verbose("Starting drag / drop trcking timer");
                    m_dragOperationTimer.Start();

                    // The next timer tick reports itself to the layout as the first update of this
                    // drag.
                    m_bFirstUpdateForDragOperation = true;
                    bSuccess = true;
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in BeginDragOperation.");
                }

                // Reached only when an exception was caught after setup began. EndDragOperation
                // stops the timer, clears the shared item and hides the forms, provided the
                // in-drag flag had already been set.
                if (bSuccess == false)
                {
                    // Clean up after the drag operatation
                    EndDragOperation();
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }



        /// <summary>
        /// Lets the activation handler queue EndDragOperation with BeginInvoke.
        /// </summary>
        private delegate bool EndDragOperationDelegate();

        /// <summary>
        /// Decides whether the specified item may be dragged.  Derived classes may refuse items.
        /// </summary>
        /// <param name="ItemUserWantsToDrag"></param>
        /// <returns></returns>
        public virtual bool CanItemBeDragged(Object ItemUserWantsToDrag)
        {
            // The base accepts any non-null item. Because BeginDragOperation asks this before
            // changing any state, a false result from an override leaves the area untouched.
            using (TraceTopics.Docking.scope("DockArea.CanItemBeDragged"))
            {
                bool bAcceptItem = (ItemUserWantsToDrag != null);
                TraceTopics.Docking.verbose("Return: {}", bAcceptItem);
                return bAcceptItem;
            }
        }

        /// <summary>
        /// Creates the edge forms if needed, then shows or hides each one by its AllowDock flag.
        /// The showing flag is set in finally, so it ends up true even when creating or showing a
        /// form throws, and that exception still propagates to the caller.
        /// </summary>
        private void SetupDockArrowForms()
        {
            using (TraceTopics.Docking.scope("DockArea.SetupDockArrowForms"))
            {

                try
                {
                    InitializeDockArrowForms();

                    TraceTopics.Docking.note("Setting up drag drop arrows ( Left={}, Top={}, Right={}, Bottom={}", AllowDockLeft, AllowDockTop, AllowDockRight, AllowDockBottom);
                    // Setup the drag drop arrow forms for ones belonging to our dock area
                    EnableDockArrowForDragDropSetting(m_dockArrowForms.Item(IDX_LEFT_ARROW), AllowDockLeft);
                    EnableDockArrowForDragDropSetting(m_dockArrowForms.Item(IDX_TOP_ARROW), AllowDockTop);
                    EnableDockArrowForDragDropSetting(m_dockArrowForms.Item(IDX_RIGHT_ARROW), AllowDockRight);
                    EnableDockArrowForDragDropSetting(m_dockArrowForms.Item(IDX_BOTTOM_ARROW), AllowDockBottom);
                }
                finally
                {
                    m_bDockArrowFormsShowing = true;
                }
            }
        }

        public bool AmDragging
        {
            get
            {
                // This is the per-instance flag, unlike ItemBeingDragged, which is static and
                // shared.
                using (TraceTopics.Docking.scope("AmDragging (get)"))
                {
                    TraceTopics.Docking.verbose("Return: {}", m_bInDragOperation);
                    return m_bInDragOperation;
                }
            }
        }

        /// <summary>
        /// Returns true when no drag is running, so callers may call it unconditionally. Otherwise
        /// it disposes the watcher, stops the timer, clears the shared item, hides all arrow forms
        /// and lets the layouts end the drag. The in-drag flag is cleared last, so if any step
        /// throws the method returns false and the flag stays true.
        /// </summary>
        public bool EndDragOperation()
        {
            bool bSuccess = false;

            using (TraceTopics.Docking.scope("DockArea.EndDragOperation"))
            {
                if (m_bInDragOperation == true)
                {
                    // The thread check runs only while a drag is active. An idle call therefore
                    // returns true without checking the thread.
                    CheckUIThread();

                    try
                    {
                        if (m_activateWatcher != null)
                        {
                            TraceTopics.Docking.note("Cleaning up the activation watcher.");
                            // The watcher is disposed before anything else, so no further
                            // activation change can queue another EndDragOperation.
                            m_activateWatcher.Dispose();
                            m_activateWatcher = null;
                        }

                        TraceTopics.Docking.note("Stopping drag tracking timer.");
                        // Stopping the timer first ensures that no tick can show the arrows again
                        // or update the layout after the feedback is cleared below.
                        m_dragOperationTimer.Stop();

                        TraceTopics.Docking.note("Reset item being dragged to null.");
                        // The field is static, so this clears the item for every DockArea
                        // instance.
                        m_itemBeingDragged = null;

                        ClearVisualFeedbackForms();
                        m_arrowForm.Visible=false;
                        
                        TraceTopics.Docking.note("Calling EndDragOperation on DockLayouts");
                        // The layouts end their own drag handling only after all arrow feedback is
                        // hidden.
                        m_layout.EndDragOperation();

                        m_bInDragOperation = false;
                        bSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.Docking.exception(ex, "Exception caught ending the drag operation.");
                    }
                }
                else
                {
                    // Returns true so that a call when no drag is running is not treated as a
                    // failure.
                    TraceTopics.Docking.note("Not in drag operation.  Nothing to do.  Returning true to caller so we aren't indicating that there was a failure ending a drag operation.");
                    bSuccess = true;
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        /// <summary>
        /// Clears feedback on and hides every edge form and the drop arrow form. The showing flag
        /// is reset in finally, so the next tick with the cursor inside the control sets the edge
        /// forms up again.
        /// </summary>
        private void ClearVisualFeedbackForms()
        {
            using (TraceTopics.Docking.scope("ClearVisualFeedbackForms"))
            {
                try
                {
                    TraceTopics.Docking.verbose("Cleaning up dock area drag/drop arrows.");
                    for (int i = 0; i < m_dockArrowForms.Count; i++)
                    {
                        m_dockArrowForms.Item(i).ClearDragVisualFeedback();
                        m_dockArrowForms.Item(i).Visible = false;
                    }

                    // The drop arrow form may not exist yet, because only OnLoad or the
                    // DragDropArrowForm getter creates it.
                    if (m_arrowForm != null)
                    {
                        m_arrowForm.ClearDragVisualFeedback();
                        m_arrowForm.Visible = false;
                    }
                }
                finally
                {
                    m_bDockArrowFormsShowing = false;
                }
            }
        }
        /// <summary>
        /// Each tick maps the client area to screen coordinates and tests the cursor against it.
        /// Entering the control shows the edge arrows and leaving it hides them. The check on
        /// m_bDockArrowFormsShowing makes each change happen once, not on every tick. The layout is
        /// updated on every tick either way.
        /// </summary>
        private void m_dragOperationTimer_Tick(object sender, EventArgs e)
        {
            bool bPointIsInDockArea = false;
            
            // Example: a client area mapped to screen (200, 100) with size 400x300 covers X 200 to
            // 599. Rectangle.Contains excludes the right edge, so a cursor at (650, 150) counts as
            // outside.
            Rectangle rectThis = this.RectangleToScreen(this.ClientRectangle);

            if (rectThis.Contains(Cursor.Position))
            {
                bPointIsInDockArea = true;

                // Set up again only after an earlier exit cleared the forms, so the edge arrows
                // reappear when the cursor comes back in.
                if (m_bDockArrowFormsShowing == false)
                    SetupDockArrowForms();
            }
            else if (m_bDockArrowFormsShowing == true)
            {
                ClearVisualFeedbackForms();
            }

            // Passes this area, whether the cursor is inside, and the first-update flag. The flag
            // is then cleared, so every later tick of this drag passes false.
            m_layout.UpdateDragOperation(this, bPointIsInDockArea, m_bFirstUpdateForDragOperation);
            m_bFirstUpdateForDragOperation = false;
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Returns the DragDropArrowForm for this DockLayout as of OnLoad of this
        /// DockLayout.  If it is still null, it will create one regardless of whether it has
        /// been called or not
        /// </summary>
        public DockArrowForm DragDropArrowForm
        {
            get 
            {
                // A new DockNone form replaces one that was never created or has been disposed, so
                // the getter never returns a disposed form.
                if (m_arrowForm==null || m_arrowForm.IsDisposed)
                {
                    m_arrowForm = new DockArrowForm(this, DockArrowForm.FormDockMode.DockNone, false);
                }
                return m_arrowForm;
            }
        }


        #endregion //Public Static Methods

        #region Layout Information
        /// <summary>
        /// Factory for the root layout, called by ResetCoreDockLayout during construction. A
        /// derived class can return its own DockLayout subtype. A null result makes the constructor
        /// fail.
        /// </summary>
        protected virtual DockLayout GetNewCoreDockLayout()
        {
            return new DockLayout();
        }
        /// <summary>
        /// Returns the DockLayout that holds the specified DockZone
        /// </summary>
        /// <returns></returns>
        public DockLayout GetDockLayoutForDockZone(DockZone ZoneToFind)
        {
            using (TraceTopics.Docking.scope("GetDockLayoutForDockZone"))
            {
                DockLayout dockLayout = null;

                try
                {
                    // The root layout does the search. An exception is logged and gives null, the
                    // same result as not finding the zone.
                    dockLayout = m_layout.GetDockLayoutForDockZone(ZoneToFind);
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught trying to get the dock layout.");
                }

                return dockLayout;
            }
        }


        public DockLayout GetDockLayoutForDockCore(DockCore CoreToFind)
        {
            using (TraceTopics.Docking.scope("GetDockLayoutForDockZone"))
            {
                DockLayout dockLayout = null;

                try
                {
                    // Same pattern as the zone lookup above, applied to a DockCore: the root
                    // layout does the search, and an exception gives null.
                    dockLayout = m_layout.GetDockLayoutForDockCore(CoreToFind);
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught trying to get the dock layout for a dock core.");
                }

                return dockLayout;
            }
        }

        /// <summary>
        /// Will attempt to find a dock zone for the specified ID.
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DockZone GetDockZoneForID(string ID)
        {
            using (TraceTopics.Docking.scope("GetDockZoneForID"))
            {
                DockZone dockZone = null;

                try
                {
                    TraceTopics.Docking.note("Loking for dock zone with id of '{}'", new object[] { ID });

                    // A null or empty ID returns null without asking the layout. Only a non-empty
                    // ID is passed on.
                    if ((ID == null) || ( ID.Length == 0 ))
                    {
                        TraceTopics.Docking.warning("The specified ID is null or blank.  Nothing to find.  Returning null.");
                    }
                    else
                    {
                        dockZone = m_layout.GetDockZoneForID(ID);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught trying to get the dock zone by ID.");
                }

                return dockZone;
            }
        }



        //Note that this may be null if nothing in the layout exists
        public DockZone GetActiveDockZone()
        {
            using (TraceTopics.Docking.scope("GetActiveDockZone"))
            {
                DockZone activeDockZone = null;

                try
                {
                    // The result is null when there is no root layout, when the layout reports no
                    // active zone, or when the call throws.
                    if (IsLayoutValid() == true)
                    {
                        TraceTopics.Docking.note("Layout is valid.  Asking layout to return active dock zone.");
                        activeDockZone = m_layout.GetActiveDockZone();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught trying to get the active dock zone.");
                }

                return activeDockZone;
            }
        }


        /// <summary>
        /// Returns the base DockLayout for this DockArea
        /// </summary>
        public DockLayout DockAreaLayout
        {
            get { return m_layout; }
        }
        #endregion //Layout Information

        #region Update Methods
        /// <summary>
        /// Under one redraw lock it first compacts the docking tree, which suspends layout while it
        /// runs, and then makes a single scaling pass. Unlike InternalUpdate, it does not make a
        /// second pass when the shrink flag comes back true. It returns false only if an exception
        /// was caught.
        /// </summary>
        public bool UpdateDocks()
        {
            using (TraceTopics.Docking.scope("DockArea.UpdateDocks"))
            {
                bool bSuccess = false;

                // Outside the try, so a call from another thread throws rather than returning
                // false.
                CheckUIThread();

                try
                {
                    using(ControlRedrawLock RedrawLock = new ControlRedrawLock(this))
                    {
                        // Compaction comes first so that scaling afterwards works on the tree
                        // without its emptied parts.
                        CompactAndClearDockZonesWithNoDockItems(true);

                        if (IsLayoutValid() == true)
                        {
                            bool bShrinkLayouts = false; 
                            m_layout.ScaleDockCoreHeightAndWidthsToParent(true, ref bShrinkLayouts);
                        }
                        bSuccess = true;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in UpdateDocks");
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        public bool HasDockZones
        {
            get
            {
                using (TraceTopics.Docking.scope("DockArea.HasDockZones (get)"))
                {
                    bool bHasDockZones = false;

                    // Without a root layout the answer is false. Otherwise the root layout answers
                    // HasDockZones(true).
                    if (IsLayoutValid() == true)
                    {
                        TraceTopics.Docking.verbose("Layout is valid.  Asking base DockLayout if it has any dock zones.");
                        bHasDockZones = m_layout.HasDockZones(true);
                    }

                    TraceTopics.Docking.verbose("Return: {}", bHasDockZones);
                    return bHasDockZones;
                }
            }
        }

        /// <summary>
        /// Wraps the root layout's UpdateDocks(true) in SuspendLayout and ResumeLayout.
        /// ResumeLayout sits in finally, so layout is resumed even when the update throws. The
        /// exception itself is not caught here and reaches the caller.
        /// </summary>
        private void CompactAndClearDockZonesWithNoDockItems(bool Recurse)
        {
            using (TraceTopics.Docking.scope("CompactAndClearDockZonesWithNoDockItems"))
            {
                try
                {
                    TraceTopics.Docking.note("Suspending layout");
                    this.SuspendLayout();

                    if (IsLayoutValid() == true)
                    {
                        m_layout.UpdateDocks(true);
                    }
                }
                finally
                {
                    TraceTopics.Docking.note("Resuming layout.");
                    this.ResumeLayout();
                }
            }
        }


        /// <summary>
        /// Will gather all of the DockZone from this DockArea and pass back an arraylist of matches.
        /// </summary>
        /// <param name="DockZoneType"></param>
        /// <param name="FoundDockZones"></param>
        /// <param name="StopAtFirstMatch"></param>
        /// <returns></returns>
        public int GetDockZonesForType(Type DockZoneType, ref DockZoneArrayList FoundDockZones, bool StopAtFirstMatch)
        {
            using (TraceTopics.Docking.scope("GetDockZonesForType"))
            {
                int nFound = 0;

                // FoundDockZones is replaced with a new list whenever a type is given, even when
                // no layout exists, so results never build up across calls. With a null type, the
                // caller's list is left as it was and 0 is returned.
                if (DockZoneType != null)
                {
                    TraceTopics.Docking.note("DockZoneType={}, StopAtFirstMatch={}", DockZoneType.FullName, StopAtFirstMatch);
                    FoundDockZones = new DockZoneArrayList();

                    if (IsLayoutValid() == true)
                    {
                        nFound = m_layout.GetDockZonesForType(DockZoneType, ref FoundDockZones, StopAtFirstMatch, true); //<-- Recursive gathering
                    }
                }
                else
                {
                    TraceTopics.Docking.warning("No type specified.  Nothing to find.");
                }

                TraceTopics.Docking.verbose("Return: {}", nFound);
                return nFound;
            }
        }
        #endregion //Update Methods

        #region Peripheral Dock Zone Methods
        [Browsable(false)]
        public virtual  DockZone DockZoneRight
        {
            get
            {
                // Each peripheral property probes one point at the middle of an edge of the
                // docking panel and asks the layout which zone holds it after PointToScreen.
                // Example: a panel at (1, 1) sized 400x300 gives the right probe (1 + 400 - 1, 1 +
                // 300 / 2) = (400, 151).
                if (IsLayoutValid() == true)
                {
                    System.Drawing.Point panelLocation = m_layout.DockingPanel.Location;
                    System.Drawing.Point relPoint = new System.Drawing.Point(panelLocation.X + m_layout.DockingPanel.Width - 1, m_layout.DockingPanel.Location.Y + m_layout.DockingPanel.Height / 2);
                    return m_layout.GetDockZoneForPoint(m_layout.DockingPanel.PointToScreen(relPoint));
                }
                return null;
            }
        }

        [Browsable(false)]
        public virtual DockZone DockZoneLeft
        {
            get
            {
                // Probes (Location.X, Location.Y + Height / 2). With the same panel at (1, 1)
                // sized 400x300 this is (1, 151). Integer division rounds an odd height down, so a
                // height of 301 also gives 151.
                if (IsLayoutValid() == true)
                {
                    System.Drawing.Point panelLocation = m_layout.DockingPanel.Location;
                    System.Drawing.Point relPoint = new System.Drawing.Point(panelLocation.X, m_layout.DockingPanel.Location.Y + m_layout.DockingPanel.Height / 2);
                    return m_layout.GetDockZoneForPoint(m_layout.DockingPanel.PointToScreen(relPoint));
                }
                return null;
            }
        }

        [Browsable(false)]
        public virtual DockZone DockZoneTop
        {
            get
            {
                // Probes (Location.X + Width / 2, Location.Y). With the same panel this is (1 +
                // 200, 1) = (201, 1).
                if (IsLayoutValid() == true)
                {
                    System.Drawing.Point panelLocation = m_layout.DockingPanel.Location;
                    System.Drawing.Point relPoint = new System.Drawing.Point(panelLocation.X + m_layout.DockingPanel.Width / 2, m_layout.DockingPanel.Location.Y);
                    return m_layout.GetDockZoneForPoint(m_layout.DockingPanel.PointToScreen(relPoint));
                }
                return null;
            }
        }

        [Browsable(false)]
        public virtual DockZone DockZoneBottom
        {
            get
            {
                // The X here is Width / 2 with no panel X offset added, while Y is Location.Y +
                // Height - 1. With the same panel this is (200, 300).
                if (IsLayoutValid() == true)
                {
                    System.Drawing.Point relPoint = new System.Drawing.Point(m_layout.DockingPanel.Width / 2, m_layout.DockingPanel.Location.Y + m_layout.DockingPanel.Height - 1);
                    return m_layout.GetDockZoneForPoint(m_layout.DockingPanel.PointToScreen(relPoint));
                }
                return null;
            }
        }

        /// <summary>
        /// Will loop through the dockzones to determine if the point (in screen coordinates) is inside 
        /// of one of the dock zones.
        /// </summary>
        /// <param name="PointToCheck"></param>
        /// <returns></returns>
        public DockZone GetDockZoneForPoint(Point PointToCheck)
        {
            using (TraceTopics.Docking.scope("GetDockZoneForPoint"))
            {
                DockZone dockZone = null;

                try
                {
                    TraceTopics.Docking.note("Checking for DockZone at point ({}, {})", PointToCheck.X, PointToCheck.Y);

                    if (IsLayoutValid() == true)
                    {
                        // The given point goes through the docking panel's PointToScreen before
                        // the lookup, so it is handled as a point relative to that panel. Without
                        // a layout, or on an exception, the result is null.
                        dockZone = m_layout.GetDockZoneForPoint(m_layout.DockingPanel.PointToScreen(PointToCheck));
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception trying to get the dock zone for the specified point.");
                }

                return dockZone;
            }
        }


        /// <summary>
        /// Will find the next dock zone based on the currently active dock zone in the specified
        /// search direction
        /// </summary>
        /// <param name="StartingPosition"></param>
        /// <param name="SearchDirection"></param>
        /// <returns></returns>
        public DockZone FindNextDockZoneForActiveDockZone(DockZone.FindStartPosition StartingPosition, DockZone.FindDirection SearchDirection)
        {
            using (TraceTopics.Docking.scope("FindNextDockZoneForActiveDockZone"))
            {
                DockZone dockZone = null;

                try
                {
                    TraceTopics.Docking.note("StartingPosition={}, SearchDirection={}", StartingPosition, SearchDirection); 

                    if (IsLayoutValid() == true)
                    {
                        // Starts from GetActiveDockZone. When there is no active zone, the method
                        // below receives null and returns null after logging a warning.
                        dockZone = FindNextDockZoneForDockZone(StartingPosition, SearchDirection, GetActiveDockZone());
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception trying to find the next dock zone");
                }

                return dockZone;
            }
        }

        /// <summary>
        /// Will find the next dock zone based on the specified dock zone in the specified
        /// search direction
        /// </summary>
        /// <param name="StartingPosition"></param>
        /// <param name="SearchDirection"></param>
        /// <param name="DockZoneToSearch"></param>
        /// <returns></returns>
        public DockZone FindNextDockZoneForDockZone(DockZone.FindStartPosition StartingPosition, DockZone.FindDirection SearchDirection, DockZone DockZoneToSearch)
        {
            using (TraceTopics.Docking.scope("FindNextDockZoneForDockZone"))
            {
                DockZone foundDockZone = null;

                try
                {
                    TraceTopics.Docking.note("StartingPosition={}, SearchDirection={}", StartingPosition, SearchDirection); 

                    // The zone's own FindNextDockZone does the search. A null start zone and a
                    // caught exception both give null.
                    if (DockZoneToSearch != null)
                    {
                        foundDockZone = DockZoneToSearch.FindNextDockZone(StartingPosition, SearchDirection);
                    }
                    else
                    {
                        TraceTopics.Docking.warning("No dock zone to search specified.  Returning null.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in FindNextDockZoneForDockZone");
                }

                return foundDockZone;
            }
        }
        #endregion

        #region Dock Zone Methods
        /// <summary>
        /// Will attempt to locate and make active the passed in item tag
        /// </summary>
        /// <param name="ItemTag"></param>
        /// <returns></returns>
        /// 
        public bool ActivateDockZoneItemForTag(Object ItemTag)
        {
            using (TraceTopics.Docking.scope("ActivateDockZoneItemForTab"))
            {
                bool bFoundItem = false;
                // Called before the try, so a call from the wrong thread throws. Otherwise the
                // result is false when there is no layout, the tag is not found, or the layout
                // throws.
                CheckUIThread();

                try
                {
                    if (IsLayoutValid() == true)
                    {
                        bFoundItem = m_layout.ActivateDockZoneItemForTag(ItemTag, true);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught trying to activate a dock zone item.");
                }

                TraceTopics.Docking.verbose("Return: {}", bFoundItem);
                return bFoundItem;
            }
        }


        public int RemoveDockZoneItemsForTags(System.Collections.ArrayList ItemTags, bool AttemptToDeleteRemovedObjects)
        {
            using (TraceTopics.Docking.scope("RemoveDockZoneItemsForTags"))
            {
                // The thread check applies only when removed objects are to be deleted.
                // RemoveDockZoneItemsForTag repeats the same check for each tag.
                if (AttemptToDeleteRemovedObjects == true)
                    CheckUIThread();

                int nRemoved = 0;

                if (m_layout != null)
                {
                    if (ItemTags != null)
                    {
                        for (int i = 0; i < ItemTags.Count; i++)
                        {
                            // The counts returned for each tag are summed. Example: if the layout
                            // reports 2 removals for tag A and 1 for tag B, the result is 3. A
                            // null list or a missing layout returns 0.
                            nRemoved += RemoveDockZoneItemsForTag(ItemTags[i], AttemptToDeleteRemovedObjects);
                        }
                    }
                }

                return nRemoved;
            }
        }

        /// <summary>
        /// Will remove all instances of the specified item tag.
        /// </summary>
        /// <param name="ItemTag"></param>
        /// <param name="AttemptToDeleteRemovedObjects"></param>
        /// <returns></returns>
        public int RemoveDockZoneItemsForTag(Object ItemTag, bool AttemptToDeleteRemovedObjects)
        {
            using (TraceTopics.Docking.scope("RemoveDockZoneItemsForTag"))
            {
                // The thread check is skipped when AttemptToDeleteRemovedObjects is false.
                if (AttemptToDeleteRemovedObjects == true)
                    CheckUIThread();

                int nRemoved = 0;

                if (IsLayoutValid() == true)
                {
                    // The root layout removes every item carrying the tag and returns how many it
                    // removed. Without a layout the result is 0.
                    nRemoved = m_layout.RemoveDockZoneItemsForTag(ItemTag, AttemptToDeleteRemovedObjects, true);
                }

                return nRemoved;
            }
        }


        /// <summary>
        /// Will attempt to locate all of the DockZoneItems that contain the passed in tag
        /// </summary>
        /// <param name="ItemTag"></param>
        /// <param name="FoundDockZoneItems"></param>
        /// <param name="StopAtFirstMatch"></param>
        /// <returns></returns>
        public int GetDockZoneItemsForTag(Object ItemTag, ref System.Collections.ArrayList FoundDockZoneItems, bool StopAtFirstMatch)
        {
            // The caller's list is always replaced by a new empty list before the search. Without
            // a layout the caller therefore gets an empty list, never null, along with 0.
            FoundDockZoneItems = new System.Collections.ArrayList();
            if (IsLayoutValid() == true)
            {
                return m_layout.GetDockZoneItemsForTag(ItemTag, ref FoundDockZoneItems, StopAtFirstMatch, true);
            }

            return 0;
        }


        public int GetDockZoneItemsForTagType(Type ItemTagType, ref System.Collections.ArrayList FoundDockZoneItems, bool StopAtFirstMatch)
        {
            // Same as the tag lookup above, except that items are matched by the type of their tag
            // instead of by a tag value.
            FoundDockZoneItems = new System.Collections.ArrayList();
            if (IsLayoutValid() == true)
            {
                return m_layout.GetDockZoneItemsForTagType(ItemTagType, ref FoundDockZoneItems, StopAtFirstMatch, true);
            }

            return 0;
        }

        /// <summary>
        /// Will update the tags fields in any dock zone items within this DockArea
        /// </summary>
        /// <param name="OriginalItemTag"></param>
        /// <param name="NewItemTag"></param>
        /// <returns></returns>
        public virtual int UpdateDockZoneItemTags(Object OriginalItemTag, Object NewItemTag)
        {
            using (TraceTopics.Docking.scope("UpdateDockZoneItemTags"))
            {
                // Must run on the UI thread. It returns the count the root layout reports as
                // updated, or 0 without a layout.
                CheckUIThread();
                int nUpdated = 0;
                if (IsLayoutValid() == true)
                {
                    nUpdated = m_layout.UpdateDockZoneItemTags(OriginalItemTag, NewItemTag);
                }
                return nUpdated;
            }
        }

        public bool ContainsDockZoneItemForTag(Object ItemTag)
        {
            System.Collections.ArrayList FoundDockZoneItems = null;
            // Stops at the first match, because the only question is whether the count is above
            // zero.
            return (GetDockZoneItemsForTag(ItemTag, ref FoundDockZoneItems, true) > 0);
        }
        #endregion //Dock Zone Methods

        #region Configuration / Persistence Methods

        /// <summary>
        /// Checks in order: the thread, a null path, a path that is blank after trimming, and
        /// whether the file exists. Each failure throws instead of returning false. Once the checks
        /// pass, the result is the one ConfigureFromStream returns.
        /// </summary>
        public bool ConfigureFromFile(string FilePath)
        {
            bool bSuccess = false;
            using (TraceTopics.Docking.scope("ConfigureFromFile"))
            {
                CheckUIThread();
                if (FilePath == null)
                {
                    TraceTopics.Docking.error("Null FilePath parameter passed in to ConfigureFromFile.");
                    throw new ArgumentNullException("FilePath", "The file path cannot be null.");
                }
                    

                // The path is trimmed before use, so " layout.xml " opens "layout.xml".
                FilePath = FilePath.Trim();
                
                if (FilePath.Length == 0)
                {
                    TraceTopics.Docking.error("The FilePath parameter was blank.");
                    throw new ArgumentException("FilePath", "The file path cannot be blank.");
                }
                    
                if (!File.Exists(FilePath))
                {
                    TraceTopics.Docking.error("The file path of '{}' does not exist.", FilePath);
                    throw new System.IO.FileNotFoundException(String.Format("Unable to locate the XML file '{0}'", FilePath));
                }

                // FileMode.Open requires an existing file, which the File.Exists check above has
                // just confirmed.
                FileStream fs = new FileStream(FilePath, FileMode.Open);
                if (fs != null)
                {
                    bSuccess = ConfigureFromStream(fs);
                }
                else
                {
                    string ErrorString = String.Format("Unable to create FileStream for DockArea XML file of '{0}", FilePath);
                    TraceTopics.Docking.error("{}", ErrorString);
                    throw new Exception(ErrorString);
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        /// <summary>
        /// Applies the same checks as ConfigureFromFile, without the file test, and then hands the
        /// trimmed XML through a StringReader and a DockXmlTextReader to
        /// ConfigureFromXmlTextReader.
        /// </summary>
        public bool ConfigureFromString(string DockAreaXML)
        {
            using (TraceTopics.Docking.scope("ConfigureFromString"))
            {
                bool bSuccess = false;
                CheckUIThread();
                if (DockAreaXML == null)
                {
                    TraceTopics.Docking.error("Null DockAreaXML parameter passed in to ConfigureFromString.");
                    throw new ArgumentNullException("DockAreaXML", "The dock area XMl cannot be null.");
                }

                // Surrounding whitespace is removed first, so XML consisting only of spaces counts
                // as blank and throws.
                DockAreaXML = DockAreaXML.Trim();

                if (DockAreaXML.Length == 0)
                {
                    TraceTopics.Docking.error("The DockAreaXML parameter was blank.");
                    throw new ArgumentException("DockAreaXML", "The dock area XML cannot be blank.");
                }

                StringReader sr = new StringReader(DockAreaXML);
                if (sr != null)
                {
                    DockXmlTextReader xtr = new DockXmlTextReader(sr);
                    if (xtr != null)
                    {
                        bSuccess = ConfigureFromXmlTextReader(xtr);
                    }
                    else
                    {
                        string ErrorString = String.Format("Unable to create DockXmlTextReader for DockAreaXML string of '{0}'", DockAreaXML);
                        TraceTopics.Docking.error("{}", ErrorString);
                        throw new Exception(ErrorString);
                    }
                }
                else
                {
                    string ErrorString = String.Format("Unable to create StringReader for DockAreaXML string of '{0}'", DockAreaXML);
                    TraceTopics.Docking.error("{}", ErrorString);
                    throw new Exception(ErrorString);
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        public bool ConfigureFromStream(Stream DockAreaXMLStream)
        {
            using (TraceTopics.Docking.scope("ConfigureFromStream"))
            {
                bool bSuccess = false;
                CheckUIThread();
                if (DockAreaXMLStream == null)
                {
                    TraceTopics.Docking.error("null DockAreaXMLStream passed in to ConfigureFromStream");
                    throw new ArgumentNullException("DockAreaXMLStream", "The dock area XML stream canoot be null.");
                }

                // Wraps the stream in a DockXmlTextReader, which ConfigureFromXmlTextReader closes
                // when it finishes.
                DockXmlTextReader xtr = new DockXmlTextReader(DockAreaXMLStream);
                if (xtr != null)
                {
                    bSuccess = ConfigureFromXmlTextReader(xtr);
                }
                else
                {
                    string ErrorString = String.Format("Unable to create DockXmlTextReader for DockAreaXMLStream.");
                    TraceTopics.Docking.error("{}", ErrorString);
                    throw new Exception(ErrorString);
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        /// <summary>
        /// Clears the area, then expects a DockArea element with version 1. The result comes only
        /// from the root layout's ConfigureFromXML. A wrong version, layoutPresent other than true,
        /// or a caught exception all leave bSuccess false, and the finally block then clears the
        /// area again.
        /// </summary>
        public bool ConfigureFromXmlTextReader(DockXmlTextReader xtr)
        {
            using (TraceTopics.Docking.scope("ConfigureFromXmlTextReader"))
            {
                bool bSuccess = false;
                CheckUIThread();
                if (xtr == null)
                {
                    TraceTopics.Docking.error("null xtr passed in to ConfigureFromStream");
                    throw new ArgumentNullException("xtr", "The dock area XML text reader canoot be null.");
                }

                try
                {
                    // AmLoading reports true from this point until the layout has been read.
                    m_bAmLoading = true;

                    TraceTopics.Docking.verbose("Clearing the DockArea");
                    // Existing content is removed before anything is read, so nothing loaded
                    // earlier survives. The thread check inside Clear has already been passed
                    // above.
                    Clear();

                    // Whitespace nodes are skipped, so the reads below move from element to
                    // element.
                    xtr.WhitespaceHandling = WhitespaceHandling.None;

                    bool bAlreadyAtEndElement = false;
                    // The reader sets bAlreadyAtEndElement through ref. When it stays false, the
                    // matching DockArea end element is read at the end of the try.
                    xtr.ReadToNextStartElement("DockArea", ref bAlreadyAtEndElement);

                    int nXMLVersion = xtr.GetAttributeAsInt("version", 0);

                    // A missing version attribute reads as 0 and is handled like any other
                    // unsupported version: an error is logged, nothing else is read, and the
                    // result stays false.
                    if (nXMLVersion != 1)
                    {
                        TraceTopics.Docking.error("Unsupportd version in configuration XML of {}.  This XML was generated by a newer version of the Docking dll that this version cannot handle.", nXMLVersion);
                    }
                    else //Version OK
                    {
						// Get the ID attribute stored in the saved extended XML config
						m_id = xtr.GetAttributeAsString("id", m_id );

                        // The attributes are read in the order SaveConfigToXMLTextWriter writes
                        // them: version, id, layoutPresent, then the docking settings.
                        bool bLayoutPresent = xtr.GetAttributeAsBool("layoutPresent", false);
                        TraceTopics.Docking.verbose("Read in layoutPresent of {}", bLayoutPresent);

                        TraceTopics.Docking.verbose("Reading in allowable docking settings for DockArea.");
                        m_dockUISettings.ConfigureFromXMLTextReader(xtr);


                        TraceTopics.Docking.verbose("Reading up to DockArea CustomData element.");
                        bool bAlreadyAtEndCustomDataElement = false;
                        // CustomData is the element SaveDockAreaToCustomDataXML fills. The virtual
                        // ConfigureDockAreaFromCustomDataXML receives a reader over a clone of
                        // that node.
                        xtr.ReadToNextStartElement("CustomData", ref bAlreadyAtEndCustomDataElement);


                        TraceTopics.Docking.verbose("Passing clone of outer XML to ConfigureDockAreaFromCustomDataXML");
                        ConfigureDockAreaFromCustomDataXML(xtr.GetCloneOfCurrentNode());
                        
                        // The saved value is true whenever the saving area had a root layout. If
                        // it is missing or false, no DockCore is read and the load counts as
                        // failed.
                        if (bLayoutPresent == true)
                        {
                            TraceTopics.Docking.verbose("Looking for DockCore element to begin processing.");
                            bool bAlreadyAtLayoutElement = false;
                            xtr.ReadToNextStartElement("DockCore", ref bAlreadyAtLayoutElement);

                            // The root layout reads the DockCore subtree itself, and its result
                            // becomes this method's result.
                            bSuccess = m_layout.ConfigureFromXML(xtr, this);

                            TraceTopics.Docking.verbose("Looking for end DockCore element in DockArea.");

                            // The DockCore end element is read here only when the reader reported,
                            // through ref, that it was already at that element.
                            if (bAlreadyAtLayoutElement == true)
                                xtr.ReadToNextEndElement("DockCore");

                            // Loading is marked finished before compaction and the recursive
                            // UpdateDocks. The finally block clears the flag again for paths that
                            // never get here.
                            m_bAmLoading = false;
                            m_layout.CompactSingletonDockLayouts(true);
                            m_layout.UpdateDocks(true);
                        }
                        else
                        {
                            TraceTopics.Docking.error("No layout information present in dock area XML.");
                        }
                    }

                    // Reads up to the DockArea end element unless the earlier read reported being
                    // at it already.
                    if (bAlreadyAtEndElement == false)
                        xtr.ReadToNextEndElement("DockArea");
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in ConfigureFromXmlTextReader");
                }
                finally
                {
                    // Runs on every path. The reader is closed, and any failure, whether a caught
                    // exception, a wrong version or a missing layout, leaves the area cleared
                    // rather than partly loaded.
                    m_bAmLoading = false;

                    if (xtr != null)
                    {
                        xtr.Close();
                    }

                    if (bSuccess == false)
                    {
                        TraceTopics.Docking.error("ConfigureFromXmlTextReader is failing.  Time to clear out the contents of the DockArea.");
                        Clear();
                    }
                }
                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        public bool AmLoading
        {
            get { return m_bAmLoading; }
        }

        /// <summary>
        /// An empty hook that receives the CustomData reader while loading. It is the counterpart
        /// of SaveDockAreaToCustomDataXML.
        /// </summary>
        public virtual void ConfigureDockAreaFromCustomDataXML(DockXmlTextReader xtr)
        {
        }

        /// <summary>
        /// A null or blank path throws. Every later failure, including an exception while creating
        /// the file, is logged and returns false.
        /// </summary>
        public bool SaveConfigToFile(string FilePath)
        {
            bool bSuccess = false;

            using (TraceTopics.Docking.scope("SaveConfigToFile"))
            {
                if (FilePath == null)
                {
                    TraceTopics.Docking.error("Null FilePath parameter passed in to SaveConfigToFile.");
                    throw new ArgumentNullException("FilePath", "The file path cannot be null.");
                }


                FilePath = FilePath.Trim();

                if (FilePath.Length == 0)
                {
                    TraceTopics.Docking.error("The FilePath parameter was blank.");
                    throw new ArgumentException("FilePath", "The file path cannot be blank.");
                }

                try
                {
                    TraceTopics.Docking.status("Attempting to save to path path -> '{}'", FilePath);
                    // FileMode.Create replaces an existing file, so an earlier save at the same
                    // path is overwritten.
                    FileStream fs = new FileStream(FilePath, FileMode.Create);
                    if (fs != null)
                    {
                        TraceTopics.Docking.status("FileStream successfully created.");

                        // bSuccess takes the result of SaveConfigToStream once the file is closed.
                        bool bStreamSaved = SaveConfigToStream(fs);
                        // The file is closed before bSuccess is set, whatever SaveConfigToStream
                        // returned.
                        fs.Close();
                        bSuccess = bStreamSaved;
                    }
                    else
                    {
                        TraceTopics.Docking.error("Unable to create the file '{}' to save the configuration.", FilePath);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in SaveConfigToFile.");
                }
            }
            return bSuccess;
        }

        public bool SaveConfigToString(ref string strXML)
        {
            using (TraceTopics.Docking.scope("SaveConfigToString"))
            {
                bool bSuccess = false;
                try
                {
                    TraceTopics.Docking.verbose("Clearing out return XML string.");
                    // Cleared first, so on any failure the caller receives an empty string rather
                    // than its previous value.
                    strXML = String.Empty;
     
                    StringBuilder sb = new StringBuilder(strXML);
                    if (sb != null)
                    {
                        // StringWriter reports UTF-16 as its encoding, so the XML declaration
                        // written by WriteStartDocument names that encoding.
                        StringWriter sw = new StringWriter(sb);
                        if (sw != null)
                        {
                            if (SaveConfigToTextWriter(sw))
                            {
                                // The builder's text becomes the result only after a successful
                                // save, so a save that fails partway never returns partial XML.
                                strXML = sb.ToString();
                                bSuccess = true;
                            }
                            else
                            {
                                TraceTopics.Docking.error("SaveConfig call failed to write Dock Area XMl to StringWriter.");
                            }
                        }
                        else
                        {
                            TraceTopics.Docking.error("Unable to create StringWriter for Dock Area XML.");
                        }
                    }
                    else
                    {
                        TraceTopics.Docking.error("Unable to create StringBuilder for returned XMl string.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught saving configuration information to the string.");
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        /// <summary>
        /// A null writer throws. Otherwise the writer is wrapped in an XmlTextWriter, and the
        /// result is SaveConfigToXMLTextWriter's result, or false after a caught exception.
        /// </summary>
        public bool SaveConfigToTextWriter(TextWriter tw)
        {
            using (TraceTopics.Docking.scope("SaveConfigToTextWriter"))
            {
                bool bSuccess = false;
                if (tw == null)
                {
                    TraceTopics.Docking.error("Null tw parameter passed in to SaveConfigToFile.");
                    throw new ArgumentNullException("tw", "The text writer cannot be null.");
                }

                try
                {
                    XmlTextWriter xtw = new XmlTextWriter(tw);
                    if (xtw != null)
                    {
                        TraceTopics.Docking.verbose("XmlTextWriter successfully created.");
                        bSuccess = SaveConfigToXMLTextWriter(xtw);
                    }
                    else
                    {
                        TraceTopics.Docking.error("Unable to create XmlTextWriter for saving Dock Area XML.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in SaveConfigToTextWriter");
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        public bool SaveConfigToStream(Stream s)
        {
            using (TraceTopics.Docking.scope("SaveConfigToStream"))
            {
                bool bSuccess = false;
                if (s == null)
                {
                    TraceTopics.Docking.error("Null s parameter passed in to SaveConfigToStream.");
                    throw new ArgumentNullException("s", "The stream cannot be null.");
                }

                try
                {
                    // Writes UTF-16 (Unicode). Because the writer is created with an encoding, the
                    // declaration written later names utf-16.
                    XmlTextWriter xtw = new XmlTextWriter(s, System.Text.UnicodeEncoding.Unicode);
                    if (xtw != null)
                    {
                        bSuccess = SaveConfigToXMLTextWriter(xtw);
                    }
                    else
                    {
                        TraceTopics.Docking.error("Unable to create XmlTextWriter for stream.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in SaveConfigToStream");
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }

        /// <summary>
        /// A hook called between the CustomData start and end elements. The base writes nothing and
        /// returns true.
        /// </summary>
        public virtual bool SaveDockAreaToCustomDataXML(XmlTextWriter xtw)
        {
            using (TraceTopics.Docking.scope("DockArea.SaveDockAreaToCustomDataXML"))
            {
                TraceTopics.Docking.verbose("Return: {}", true);
                return true;
            }
        }

        /// <summary>
        /// Writes the XML declaration, then a DockArea element with version, id and layoutPresent,
        /// then the docking settings, a CustomData element, and finally the root layout if one
        /// exists. The output begins like &lt;DockArea version="1" id="..."
        /// layoutPresent="True"&gt;.
        /// </summary>
        public bool SaveConfigToXMLTextWriter(XmlTextWriter xtw)
        {
            using (TraceTopics.Docking.scope("SaveConfigToXMLTextWriter"))
            {
                bool bSuccess = false;
                if (xtw == null)
                {
                    TraceTopics.Docking.error("Null xtw parameter passed in to SaveConfigToStream.");
                    throw new ArgumentNullException("xtw", "The XmlTextWriter cannot be null.");
                }

                try
                {
                    TraceTopics.Docking.verbose("Writing out core DockArea information.");
                    xtw.WriteStartDocument();
                    xtw.WriteStartElement("DockArea");
                    // ConfigureFromXmlTextReader accepts only version 1, so changing this value
                    // means loading must change with it.
                    xtw.WriteAttributeString("version", "1");

					// Add the ID attribute to the DockArea
					xtw.WriteAttributeString("id", m_id );
		
                    // bool.ToString writes "True" or "False". When loading, a false value means
                    // the layout is not read.
                    xtw.WriteAttributeString("layoutPresent", (m_layout != null).ToString());
                    m_dockUISettings.SaveToXMLTextWriter(xtw);

                    TraceTopics.Docking.verbose("Writing out custom data.");
                    // The CustomData element is always written, even when empty, so loading can
                    // always find it before DockCore.
                    xtw.WriteStartElement("CustomData");
                    SaveDockAreaToCustomDataXML(xtw);
                    xtw.WriteEndElement();

                    // The root layout writes its own DockCore subtree, which
                    // ConfigureFromXmlTextReader later hands back to its ConfigureFromXML.
                    if (IsLayoutValid() == true)
                    {
                        TraceTopics.Docking.note("Writing out layout information.");
                        m_layout.SaveToXML(xtw);
                    }
                    else
                    {
                        TraceTopics.Docking.warning("This DockArea has no base DockLayout member.  There is no layout information to save.");
                    }
                    TraceTopics.Docking.note("Finishing up save.");
                    
                    // Closes the DockArea element; WriteEndDocument then closes any elements still
                    // open.
                    xtw.WriteEndElement();
                    xtw.WriteEndDocument();

                    TraceTopics.Docking.note("Flushing data to XmlTextWriter");
                    // Flushes so the text reaches the underlying stream or writer. The
                    // XmlTextWriter is not closed here, and the stream or writer is left for the
                    // caller to close.
                    xtw.Flush();

                    bSuccess = true;
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in SaveConfigToXMLTextWriter");
                }

                TraceTopics.Docking.verbose("Return: {}", bSuccess);
                return bSuccess;
            }
        }
        #endregion

        #region Core Dock Layout
		/// <summary>
		/// Disposes any existing root layout, then creates a new one through GetNewCoreDockLayout
		/// and makes this control its parent. The return value tells whether a new layout exists.
		/// Adding the new layout's panel to Controls is left to the caller, which the constructor
		/// does.
		/// </summary>
		private bool ResetCoreDockLayout()
        {
            using (TraceTopics.Docking.scope("ResetCoreDockLayout"))
            {
                if (IsLayoutValid() == true)
                {
                    TraceTopics.Docking.note("Disposing base layout.");
                    // The old layout is disposed before the field is replaced, so the old layout
                    // never stays attached alongside the new one.
                    m_layout.Dispose();
                }

                m_layout = null;
                TraceTopics.Docking.note("Setting up new base layout and parenting to this DockArea");
                
                m_layout = GetNewCoreDockLayout();
                m_layout.ParentControl = this;

                TraceTopics.Docking.verbose("Return: {}", (m_layout != null));
                return (m_layout != null);
            }
        }
        #endregion //Core Dock Layout

        #region Misc Methods
        //Will clear out both the current layout and all of the dock zones.
        public bool Clear()
        {
            // Delegates entirely to the root layout's Clear. The root layout object itself is
            // kept, so a following load reuses it. Throws when called from the wrong thread.
            using (TraceTopics.Docking.scope("Clear"))
            {
                bool bSuccess = false;

                CheckUIThread();

                TraceTopics.Docking.verbose("Core DockLayout present.  Calling Clear() on core DockLayout.");
                bSuccess = m_layout.Clear();
                
                return bSuccess;
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used and also disposes things the DockArea contains.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only explicit disposal runs this part: each edge arrow form is disposed and the list
            // emptied, then the layout is cleared. Exceptions here are logged, so components and
            // the base class are still disposed.
            if (disposing)
            {
                try
                {
                    using (TraceTopics.Docking.scope("DockArea.Dispose"))
                    {
                        TraceTopics.Docking.note("Disposing drag / drop arrow forms for DockArea");
                        for (int i = 0; i < m_dockArrowForms.Count; i++)
                            m_dockArrowForms.Item(i).Dispose();
                        m_dockArrowForms.Clear();

                        TraceTopics.Docking.note("Clearing out the controls on the main DockArea");
                        // Clear calls CheckUIThread, so disposing from another thread throws
                        // inside this try and is only logged.
                        Clear();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Docking.exception(ex, "Exception caught in DockArea.Dispose");
                }

                if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
        }

        /// <summary>
        /// This method is required by the Win Forms designer. It defines the how to initialize the DockArea.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PELMEDEX.ThinClient.Docking.DockArea));
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "DockArea";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
        }

        /// <summary>
        /// Ends a running drag operation when the watched window is deactivated.
        /// </summary>
        /// <param name="WindowIsActive"></param>
        private void m_activateWatcher_ActivationChanged(bool WindowIsActive)
        {
            // Only a deactivation during a drag matters. EndDragOperation is queued with
            // BeginInvoke instead of being called directly, so it runs later on this control's
            // thread, after the activation notification has returned.
            if ((AmDragging == true ) && (WindowIsActive == false))
            {
                BeginInvoke(new EndDragOperationDelegate(EndDragOperation));
            }
        }

        /// <summary>
        /// Forwards to Control.BeginInvoke, so the initializer can queue work onto this control's
        /// thread through the interface.
        /// </summary>
        IAsyncResult IDelayedInitializationControl.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }

        Form IDelayedInitializationControl.FindForm()
        {
            return FindForm();
        }

        bool IDelayedInitializationControl.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        /// <summary>
        /// Subscribing through the interface attaches directly to the control's Load event. The
        /// same applies to HandleDestroyed below.
        /// </summary>
        event EventHandler IDelayedInitializationControl.Load
        {
            add { Load += value; }
            remove { Load -= value; }
        }

        event EventHandler IDelayedInitializationControl.HandleDestroyed
        {
            add { HandleDestroyed += value; }
            remove { HandleDestroyed -= value; }
        }
    }
}
