using System;
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.Docking {
    /// <summary>
    /// This class handles both the reading and causing of drag and drop operations.
    /// </summary>
    /// <seealso cref="PELMEDEX.ThinClient.Docking.FeedbackForm">The FeedbackForm is the
    /// special window that is pinned under the mouse that represents the
    /// object being dragged.</seealso>
    public class DragDropHandler : IDisposable {
        /// <summary>
        /// Held only while tracking; Reset clears it back to null.
        /// </summary>
        private object                      m_object                    = null; // Saved object we are supposed to drag.
        private Control                     m_origControl               = null; // Saved control we are supposed to watch and use when invoking DoDragDrop
        private DragDropEffects             m_allowedDragDropEffects; // The drag and drop effects the caller wants to allow during the DoDragDrop call
        private Point                       m_origMouseDownPoint        = Point.Empty; // Saved client coordinates within the original control that indicates where the user pressed the mouse
        private string                      m_dataObjectTypeString      = string.Empty;
        /// <summary>
        /// Must be non-negative (enforced by DragThreshold); measured in pixels on each axis
        /// separately.
        /// </summary>
        private int                         m_dragThreshold             = 3; // A number that indicates how far from the original mouse down point the user must move before we will start a drag operation

        /// <summary>
        /// Default constructor for DragDropHandler
        /// </summary>
        public DragDropHandler() {
            using (TraceTopics.Docking.scope("DragDropHandler (ctor)")) {
            }
        }

        /// <summary>
        /// Number of pixels to use as a threshold that the mouse must be moved
        /// and still pressed down before the drag operation will actually be
        /// invoked.
        /// </summary>
        public int DragThreshold {
            get { return m_dragThreshold; }
            set {
                using (TraceTopics.Docking.scope("DragThreshold (set)")) {
                    // Zero is accepted and means any one-pixel move starts the drag.
                    if (value < 0) {
                        TraceTopics.Docking.error("Caller is trying to set drag threshold to {}.  Negative numbers are not allowed.", value);
                        throw new ArgumentException(String.Format("Cannot set the DragThreshold to {0}.  Negative values are not allowed.", value));
                    }
                    TraceTopics.Docking.status("Setting the DragThreshold to {}", value);
                    m_dragThreshold = value;
                }
            }
        }

        /// <summary>
        /// Is the drag drop handler currently tracking an object in hopes it is
        /// initiating a drag operation?
        /// </summary>
        public bool AmWatching {
            get {
                using (TraceTopics.Docking.scope("AmWatching (get)")) {
                    bool    rVal;
                    // Point.Empty is the "not watching" sentinel; MouseMove checks the same
                    // condition.
                    rVal = m_origMouseDownPoint != Point.Empty;
                    TraceTopics.Docking.verbose("Return: {}", rVal);
                    return rVal;
                }
            }
        }

        /// <summary>
        /// Call this function to stop waiting and watching for a mouse motion that
        /// would have indicated a user's intent to begin a drag and drop operation.
        /// This will also unhook MouseUp and MouseMove events from the original
        /// control where the mouse down was recorded.
        /// </summary>
        public void StopWatching() {
            using (TraceTopics.Docking.scope("StopWatching")) {
                Reset();
            }
        }

        /// <summary>
        /// Call this function to reset our object back to nothing.  It will also
        /// unhook watching of events.
        /// </summary>
        private void Reset() {
            using (TraceTopics.Docking.scope("Reset")) {
                // Exceptions are logged and swallowed, so StopWatching and Dispose never throw
                // from here.
                try {
                    Control  TempControl;

                     // Reset our tracking variables
                    TraceTopics.Docking.status("Resetting class members");
                    m_origMouseDownPoint = Point.Empty;
                    m_object             = null;

                    m_dataObjectTypeString = string.Empty;

                    // If we have a remembered control, unhook our MouseMove and MouseUp
                    // delegates.
                    if (m_origControl != null) {
                        TraceTopics.Docking.status("Clearing original control and unhooking delegates");
                        // The field is cleared before unhooking, so the handler is not left
                        // referencing this control if removal throws.
                        TempControl          = m_origControl;
                        m_origControl        = null;
                        // A new delegate removes the earlier one because delegates compare equal
                        // by target and method.
                        TempControl.MouseMove -= new MouseEventHandler(m_origControl_MouseMove);
                        TempControl.MouseUp   -= new MouseEventHandler(m_origControl_MouseUp);
                    }
                }

                catch (Exception e) {
                    TraceTopics.Docking.exception(e, "Eception caught resetting ourselves back to a blank state.");
                }
            }
        }

        /// <summary>
        /// Call this function to tell the class to watch the mouse and determine when the
        /// user has indicated his intent to drag and drop the object indicated by ObjectToDrag
        /// </summary>
        /// <param name="ObjectToDrag">Object we should use if we detect possible drag and drop
        /// operation</param>
        /// <param name="OriginalControl">Control over which the mouse down event happened</param>
        /// <param name="OriginalMouseDown">Coordinates relative to our client window where the
        /// user pressed the mouse down</param>
        /// <param name="DataObjectTypeString">A string representing the type of object being
        /// dragged.  This string is what should = IDataObject.GetDataPresent for valid drop targets
        /// should we invoke the DoDragDrop method</param>
        /// <param name="AllowedDragDropEffects">Effects passed to DoDragDrop to indicate to drop
        /// targets what admissible operations can occur for this drag and drop operation.</param>
        public bool StartTrackingMouseDown(object ObjectToDrag, Control OriginalControl, MouseEventArgs OriginalMouseDown, string DataObjectTypeString, DragDropEffects AllowedDragDropEffects) {
            using (TraceTopics.Docking.scope("StartTrackingMouseDown")) {
                // Bad arguments and caught exceptions both leave this false; the method reports
                // failure rather than throwing.
                bool    rVal = false;

                // When any check fails, the earlier tracking state, if any, is left untouched;
                // only the success branch resets.
                try {
                    // Validate our arguments
                    if (ObjectToDrag == null) {
                        TraceTopics.Docking.warning("Object to drag was null.  Nothing to drag.");
                    }

                    else if (OriginalControl == null) {
                        TraceTopics.Docking.error("Control that contains object was null.  Unable to hook necessary mouse events for dragging.");
                    }

                    else if (OriginalMouseDown == null) {
                        TraceTopics.Docking.error("No mouse down coordinates supplied.  Since we cannot determine where the user clicked, supporting a drag operation will not be possible.");
                    }

                    // Only initiate watching for drag operations if the left mouse button is pressed.
                    else if (OriginalMouseDown.Button != MouseButtons.Left) {
                        TraceTopics.Docking.verbose("Mouse button down of {} does not specify MouseButtons.Left.  Nothing to do.", OriginalMouseDown.Button);
                    }

                    // Begin watching.
                    else {
                        // Reset tracking variables
                        this.Reset();

                        // Save off the values
                        m_object             = ObjectToDrag;
                        m_origMouseDownPoint = new Point(OriginalMouseDown.X, OriginalMouseDown.Y);

                        // Set data object type string
                        if (DataObjectTypeString == null) {
                            // With no type string, the full type name is used, e.g.
                            // "System.String" for a string object; drop targets must ask for that
                            // name.
                            m_dataObjectTypeString = m_object.GetType().FullName;
                        }
                        else {
                            m_dataObjectTypeString = DataObjectTypeString;
                        }

                        // Hook events and remember the original control
                        m_origControl               = OriginalControl;
                        // These handlers stay attached until Reset runs, on left mouse-up, after a
                        // drag, StopWatching or Dispose.
                        m_origControl.MouseMove    += new MouseEventHandler(m_origControl_MouseMove);
                        m_origControl.MouseUp      += new MouseEventHandler(m_origControl_MouseUp);

                        // Save off allowed drag drop effects
                        m_allowedDragDropEffects    = AllowedDragDropEffects;

                        // Return our success
                        rVal = true;
                    }

                } catch (Exception  e) {
                    TraceTopics.Docking.exception(e, "Exception caught trying to set up object drag event handler.");
                }

                TraceTopics.Docking.verbose("Return: {}", rVal);
                return rVal;
            }
        }

        /// <summary>
        /// MouseMove Event Handler that is used to watch for movements after a mouse down in order
        /// to determine if we need to begin a drag and drop operation.
        /// </summary>
        private void m_origControl_MouseMove(object sender, MouseEventArgs e) {
            // Only do something if we are actively watching
            if (m_origMouseDownPoint != Point.Empty) {
                using (TraceTopics.Docking.scope("m_origControl_MouseMove (drag handling)")) {
                    DataObject      data;

                    // Check and see if the mouse has moved beyond our threshold, thus indicating
                    // a valid drag should begin
                    if (Math.Abs(m_origMouseDownPoint.X - e.X) > m_dragThreshold || Math.Abs(m_origMouseDownPoint.Y - e.Y) > m_dragThreshold) {
                        TraceTopics.Docking.status("Beginning drag operation.  Setting the original drag tracking point to Point.Empty");
                        // Cleared before DoDragDrop because that call blocks until the drop ends;
                        // MouseMove events raised meanwhile then do nothing instead of starting a
                        // nested drag.
                        m_origMouseDownPoint = Point.Empty;

                        TraceTopics.Docking.status("Creating DataObject with type string of '{}'", m_dataObjectTypeString);
                        data = new DataObject(m_dataObjectTypeString, m_object);

                        TraceTopics.Docking.status("Calling DoDragDrop on original control.  Allowed drag drop effects are {}", m_allowedDragDropEffects);
                        // Blocks here for the whole drag; m_object and the control remain set
                        // until the Reset below.
                        m_origControl.DoDragDrop(data, m_allowedDragDropEffects);

                        TraceTopics.Docking.status("Drag operation complete.  Resetting.");
                        this.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// MouseUp Event Handler that is used to clear our stored point if the user has
        /// lifted the mouse upon us once again.  When DoDragDrop is called, we will not receive
        /// thi event handler until after everything is complete.  This is good since it means our
        /// m_origMouseDownPoint won't be set to empty until afterwards, and we'll ignore MouseMove
        /// events for the entire duration of the drag and drop operation.
        /// </summary>
        private void m_origControl_MouseUp(object sender, MouseEventArgs e) {
            using (TraceTopics.Docking.scope("m_origControl_MouseUp")) {
                // Only a left-button release ends tracking; releasing another button keeps
                // watching.
                if (e.Button == MouseButtons.Left) {
                    TraceTopics.Docking.status("Resetting since we received mouse up in original drag drop control.");
                    this.Reset();
                }
            }
        }

        /// <summary>
        /// Unhooks the control's events so the control no longer holds a reference to this handler.
        /// </summary>
        public void Dispose() {
            using (TraceTopics.Docking.scope("Dispose")) {
                Reset();
            }
        }
    }
}
