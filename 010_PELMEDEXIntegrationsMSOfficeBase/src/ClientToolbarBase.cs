/*
 * Wraps Office command bar objects and Outlook explorer and inspector windows so callers can read
 * and set their properties by name through the Disp_Base helpers or reflection's InvokeMember,
 * while each wrapper also keeps a typed reference to the same COM object.
 * GetWrapperForCommandBarControl turns a raw control into the most specific wrapper, and the
 * collection's Item and Add methods return controls through it. Every wrapper uses the same
 * disposal chain: the finalizer calls Dispose(false), the public Dispose calls Dispose(true) and
 * suppresses finalization, and each override runs its base first and then releases its own typed
 * reference. Button images are set through the Picture and Mask properties, with a lasting
 * fallback to a clipboard-based assignment once that fails. ExplorerWrapperCore reacts to explorer
 * activation by capturing the window handle and starting a setup timer, and forwards each event to
 * virtual hooks that subclasses override.
 */
using Outlook9;

namespace PELMEDEX.Integrations.MSOffice.Base
{
    /// <summary>
    /// Generic wrapper for any command bar control; the typed field and the base's late-bound
    /// object are both set from the same constructor argument.
    /// </summary>
    public class Disp_CommandBarControl : Disp_Base
    {
        /// <summary>
        /// Typed view of the wrapped control, handed out through Control and cleared to null once
        /// released in Dispose.
        /// </summary>
        private Microsoft.Office.Core.CommandBarControl m_officeControl;

        /// <summary>
        /// The cast runs after the base constructor, so an argument that is not a CommandBarControl
        /// throws InvalidCastException from here.
        /// </summary>
        public Disp_CommandBarControl(object CmdBarControl)
            : base(CmdBarControl)
        {
            using (TraceTopics.OfficeBase.scope("Disp_CommandBarControl.ctor"))
            {
                TraceTopics.OfficeBase.note("Setting Disp_CommandBarControl (m_officeControl) pointer");
                m_officeControl = (Microsoft.Office.Core.CommandBarControl)CmdBarControl;
            }
        }

        /// <summary>
        /// The finalizer passes false, so disposal from the garbage collector releases references
        /// but writes no trace output.
        /// </summary>
        ~Disp_CommandBarControl()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Toggles Visible off and back on; a hidden control is left alone, so this never makes a
        /// hidden control appear.
        /// </summary>
        public void ForceUpdate()
        {
            if (this.Visible)
            {
                this.Visible = false;
                this.Visible = true;
            }
        }

        public string Caption
        {
            get
            {
                return this.GetStringProperty("Caption");
            }

            // A null or empty caption is stored as "???" instead, so setting "" shows ???; the
            // control is then refreshed through ForceUpdate.
            set
            {
                if (value == null || value == "")
                {
                    this.SetProperty("Caption", "???");
                }
                else
                {
                    this.SetProperty("Caption", value);
                }

                this.ForceUpdate();
            }
        }

        public int Width
        {
            get
            {
                return this.GetIntProperty("Width");
            }

            set
            {
                this.SetProperty("Width", value);
            }
        }

        public int Index
        {
            get
            {
                return this.GetIntProperty("Index");
            }

            set
            {
                this.SetProperty("Index", value);
            }
        }

        /// <summary>
        /// Read with a direct reflection call on the late-bound object and cast to MsoControlType,
        /// instead of going through one of the base's typed property helpers.
        /// </summary>
        public Microsoft.Office.Core.MsoControlType ControlType
        {
            get
            {
                return (Microsoft.Office.Core.MsoControlType)this.m_type.InvokeMember("Type",
                    System.Reflection.BindingFlags.GetProperty, null, this.m_Object, null);
            }
        }

        public bool BeginGroup 
        {
            get
            {
                return GetBoolProperty("BeginGroup");
            }

            set
            {
                this.SetProperty("BeginGroup", value);
            }
        }

        /// <summary>
        /// The single argument is the Temporary flag of the Office Delete method, passed as true;
        /// the wrapper is disposed right after, so it must not be used once Delete returns.
        /// </summary>
        public void Delete()
        {
            object[] args = new object[1];
            args[0] = true;

            InvokeMethod("Delete", args, false);
            this.Dispose();
        }


        public bool Enabled
        {
            get
            {
                return GetBoolProperty("Enabled");
            }

            // Acts only when the value actually changes: setting true on an enabled control writes
            // nothing, calls no hook and does no refresh. The new value is written before
            // EnabledChanged runs, so the hook reads the updated state.
            set
            {
                if (value != GetBoolProperty("Enabled"))
                {
                    this.SetProperty("Enabled", value);
                    EnabledChanged(value);
                    ForceUpdate();
                }
            }
        }
        /// <summary>
        /// Picks the wrapper by testing the object against the combo box, popup and button
        /// interfaces in that order, and the first match wins; a null control gives null and
        /// anything else gets the generic wrapper.
        /// </summary>
        public static Disp_CommandBarControl GetWrapperForCommandBarControl(object CommandBarControl)
        {
            if (CommandBarControl == null)
            {
                return null;
            }
            else if (CommandBarControl is Microsoft.Office.Core.CommandBarComboBox)
            {
                return new Disp_CommandBarComboBox(CommandBarControl);
            }
            else if (CommandBarControl is Microsoft.Office.Core.CommandBarPopup)
            {
                return new Disp_CommandBarPopup(CommandBarControl);
            }
            else if (CommandBarControl is Microsoft.Office.Core.CommandBarButton)
            {
                return new Disp_CommandBarButton(CommandBarControl);
            }
            else
            {
                return new Disp_CommandBarControl(CommandBarControl);
            }
        }

        /// <summary>
        /// Hook that runs after a changed Enabled value has been written and before ForceUpdate;
        /// the base version does nothing.
        /// </summary>
        protected virtual void EnabledChanged(bool NewValue)
        {
        }

        public string TooltipText
        {
            get
            {
                return GetStringProperty("TooltipText");
            }

            set
            {
                SetProperty("TooltipText", value);
            }
        }

        public bool Visible
        {
            get
            {
                return this.GetBoolProperty("Visible");
            }

            set
            {
                this.SetProperty("Visible", value);
            }
        }

        public Microsoft.Office.Core.CommandBarControl Control
        {
            get
            {
                return m_officeControl;
            }
        }

        /// <summary>
        /// A null tag from the host comes back as an empty string, so callers such as
        /// DeleteControlWithTag can compare tags without a null check.
        /// </summary>
        public string Tag
        {
            get
            {
                string returnValue = GetStringProperty("Tag");
                if (returnValue == null)
                {
                    return string.Empty;
                }
                return returnValue;
            }

            set
            {
                SetProperty("Tag", value);
            }
        }


        /// <summary>
        /// Standard dispose pattern: explicit disposal passes true and stops the finalizer from
        /// running Dispose(false) again later.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base runs first, then the typed reference held by this class is released unless it is
        /// the object the base already released. Tracing happens only from Dispose, never from the
        /// finalizer. Exceptions are swallowed so finalization cannot throw.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Captured before the base runs, so the comparison below uses the object reference
                // the base held while disposing.
                object baseObject = m_Object;
                base.Dispose(disposing);
                if (this.m_officeControl != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_CommandBarControl (m_officeControl) pointer");
                    }
                    if (!object.ReferenceEquals(this.m_officeControl, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_officeControl);
                    // Clearing the field makes a repeated Dispose call skip this block instead of
                    // releasing the reference a second time.
                    this.m_officeControl = null;
                }
            }
            catch (System.Exception ex)
            {
                if (disposing)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught disposing Disp_CommandBarControl");
                }
            }
        }
    }

    /// <summary>
    /// Button wrapper that adds face style, state, parameter and an image pair that switches
    /// between enabled and disabled looks whenever Enabled changes.
    /// </summary>
    public class Disp_CommandBarButton : Disp_CommandBarControl
    {
        /// <summary>
        /// Typed button reference taken from the constructor argument and released after the
        /// control-level references in Dispose.
        /// </summary>
        private Microsoft.Office.Core.CommandBarButton m_officeCmdBarButton;
        /// <summary>
        /// Images most recently given to SetButtonImage; null means no image has been set, and then
        /// enabled changes leave the face alone.
        /// </summary>
        private OfficeButtonImages m_images;
        /// <summary>
        /// Starts true, so the Picture and Mask properties are tried first; it turns false for good
        /// after the first failure, and every later image update then uses the clipboard route.
        /// </summary>
        private bool m_bUsePictureAndMask = true;

        /// <summary>
        /// Runs the control constructor first, so both the control-level and button-level typed
        /// references are set from the same argument.
        /// </summary>
        public Disp_CommandBarButton(object CmdBarButton)
            : base(CmdBarButton)
        {
            using (TraceTopics.OfficeBase.scope("Disp_CommandBarButton.ctor"))
            {
                TraceTopics.OfficeBase.note("Setting Disp_CommandBarButton (m_officeCmdBarButton) pointer");
                m_officeCmdBarButton = (Microsoft.Office.Core.CommandBarButton)CmdBarButton;
            }
        }
        ~Disp_CommandBarButton()
        {
            this.Dispose(false);
        }

        public Microsoft.Office.Core.MsoButtonStyle Style
        {
            get
            {
                return (Microsoft.Office.Core.MsoButtonStyle)GetObjectProperty("Style");
            }
            set
            {
                SetProperty("Style", value);
            }
        }

        public Microsoft.Office.Core.MsoButtonState State
        {
            get
            {
                return (Microsoft.Office.Core.MsoButtonState)GetObjectProperty("State");
            }
            set
            {
                SetProperty("State", value);
            }
        }

        public Microsoft.Office.Core.CommandBarButton Button
        {
            get
            {
                return m_officeCmdBarButton;
            }
        }

        /// <summary>
        /// Calls the Office PasteFace method, which takes the button face from the current
        /// clipboard contents.
        /// </summary>
        public void PasteFace()
        {
            InvokeMethod("PasteFace");
        }

        /// <summary>
        /// Get/Set the Parameter command bar item
        /// </summary>
        public string Parameter
        {
            get
            {
                return GetStringProperty("Parameter");
            }
            set
            {
                SetProperty("Parameter", value);
            }
        }

        /// <summary>
        /// Only the clipboard mode needs work here; in picture-and-mask mode the face keeps the
        /// picture it was last given and is not swapped when Enabled changes. The shared clipboard
        /// lock keeps other users of ClipboardHelpers from touching the clipboard while the face is
        /// copied through it.
        /// </summary>
        protected override void EnabledChanged(bool NewValue)
        {
            if (m_bUsePictureAndMask == false && m_images != null)
            {
                lock (ClipboardHelpers.s_clipboardLock)
                {
                    System.Windows.Forms.DataObject snapshot = null;
                    try
                    {
                        // The user's clipboard contents are saved first, because the clipboard
                        // route overwrites them while setting the face.
                        snapshot = ClipboardHelpers.GetClipboardSnapshot();
                        UpdateButtonImage(false);
                    }
                    catch (System.Exception ex)
                    {
                        TraceTopics.OfficeBase.exception(ex, "Exception caught in enabled processing for button image.");
                    }
                    finally
                    {
                        // The restore sits in finally so the saved contents come back even when
                        // the image update throws; if taking the snapshot itself failed, there is
                        // nothing to restore.
                        if (snapshot != null)
                        {
                            ClipboardHelpers.RestoreClipboardSnapshot(snapshot);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a single bitmap in OfficeButtonImages and applies it without forcing the enabled
        /// look.
        /// </summary>
        public void SetButtonImage(System.Drawing.Bitmap bmp)
        {
            SetButtonImage(new OfficeButtonImages(bmp), false);
        }

        /// <summary>
        /// Update the button image.
        /// </summary>
        private void UpdateButtonImage(bool ForceEnabled)
        {
            using (TraceTopics.OfficeBase.scope("UpdateButtonImage(ForceEnabled={})", ForceEnabled))
            {
                stdole.IPictureDisp picture;
                stdole.IPictureDisp mask;
                // ForceEnabled lets a caller show the enabled image on a button that is still
                // disabled, for example while it is being set up.
                bool bEnabled = Enabled || ForceEnabled;

                // With no images both Picture and Mask are set to null in picture mode, while in
                // clipboard mode nothing is assigned at all.
                if (m_images == null)
                {
                    picture = null;
                    mask = null;
                }
                else
                {
                    if (bEnabled != true)
                    {
                        picture = m_images.PictureDispDisabled;
                    }
                    else
                    {
                        picture = m_images.PictureDisp;
                    }
                    // The mask is the same for both states; only the picture changes with the
                    // enabled state.
                    mask = m_images.PictureDispMask;
                }
                // Picture is set before Mask, each through a reflection call on the late-bound
                // object with the value as its single argument.
                if (m_bUsePictureAndMask)
                {
                    try
                    {
                        object[] args = new object[1];
                        args[0] = picture;
                        m_type.InvokeMember("Picture", System.Reflection.BindingFlags.SetProperty, null, m_Object, args);

                        args[0] = mask;
                        m_type.InvokeMember("Mask", System.Reflection.BindingFlags.SetProperty, null, m_Object, args);
                    }
                    catch
                    {
                        // Any failure on either property switches the button to the clipboard
                        // route for the rest of its life, and the block below then runs within
                        // this same call.
                        TraceTopics.OfficeBase.note("Switching over to clipboard approach for setting button picture for button '{}'", Caption);
                        m_bUsePictureAndMask = false;
                    }
                }
                // Reached either because the mode had already switched or because it switched just
                // above; the bitmap chosen matches bEnabled, the enabled or the disabled picture.
                if (m_bUsePictureAndMask == false && m_images != null)
                {
                    try
                    {
                        // When called from EnabledChanged the clipboard lock is held and a
                        // snapshot is already taken by that caller.
                        ClipboardHelpers.AssignBitmapToButtonCallerHandlesClipboard(this, (bEnabled) ? m_images.PictureBMP : m_images.PictureBMPDisabled);
                    }
                    catch (System.Exception ex)
                    {
                        TraceTopics.OfficeBase.exception(ex, "Exception caught setting button picture using clipboard.");
                    }
                }
            }
        }

        /// <summary>
        /// Set the toolbar button image and turn it on and off when the button changes its enabled state
        /// </summary>
        /// <param name="Images">OfficeButtonImages object for the image you want to use on the button</param>
        public void SetButtonImage(OfficeButtonImages Images)
        {
            SetButtonImage(Images, false);
        }

        /// <summary>
        /// Set the toolbar button image and turn it on and off when the button changes its enabled state
        /// </summary>
        /// <param name="Images">OfficeButtonImages object for the image you want to use on the button</param>
        /// <param name="ForceEnabled">Whether to go ahead and set the initial image as if the button were enabled.</param>
        public void SetButtonImage(OfficeButtonImages Images, bool ForceEnabled)
        {
            using (TraceTopics.OfficeBase.scope("SetButtonImage(ForceEnabled={})", ForceEnabled))
            {
                // The stored images replace any earlier pair, so later enabled changes swap
                // between the new pictures.
                m_images = Images;
                UpdateButtonImage(ForceEnabled);
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// base.Dispose here is the control-level override, so the control's typed reference is
        /// handled before this button's own one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                object baseObject = m_Object;
                base.Dispose(disposing);
                if (this.m_officeCmdBarButton != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_CommandBarButton (m_officeCmdBarButton) pointer.");
                    }
                    if (!object.ReferenceEquals(this.m_officeCmdBarButton, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_officeCmdBarButton);
                    this.m_officeCmdBarButton = null;
                }
            }
            catch (System.Exception ex)
            {
                if (disposing)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught disposing Disp_CommandBarButton");
                }
            }
        }
    }

    /// <summary>
    /// Combo box wrapper exposing style, list position, item count and text, plus Clear, all read
    /// or written by property name.
    /// </summary>
    public class Disp_CommandBarComboBox : Disp_CommandBarControl
    {
        private Microsoft.Office.Core.CommandBarComboBox m_officeCmdBarComboBox;

        public Disp_CommandBarComboBox(object CmdBarComboBox)
            : base(CmdBarComboBox)
        {
            using (TraceTopics.OfficeBase.scope("Disp_CommandBarComboBox.ctor"))
            {
                TraceTopics.OfficeBase.note("Setting Disp_CommandBarComboBox (m_officeCmdBarComboBox) pointer");
                // Cast after the control constructor has run, so a non-combo-box argument throws
                // InvalidCastException from here.
                m_officeCmdBarComboBox = (Microsoft.Office.Core.CommandBarComboBox)CmdBarComboBox;
            }
        }
        ~Disp_CommandBarComboBox()
        {
            this.Dispose(false);
        }

        public Microsoft.Office.Core.CommandBarComboBox ComboBox
        {
            get
            {
                return m_officeCmdBarComboBox;
            }
        }

        /// <summary>
        /// Get/Set the Style command bar item
        /// </summary>
        public Microsoft.Office.Core.MsoComboStyle Style
        {
            get
            {
                return (Microsoft.Office.Core.MsoComboStyle)GetObjectProperty("Style");
            }
            set
            {
                SetProperty("Style", value);
            }
        }
        /// <summary>
        /// Get/Set the ListIndex command bar item
        /// </summary>
        public int ListIndex
        {
            get
            {
                return GetIntProperty("ListIndex");
            }
            set
            {
                SetProperty("ListIndex", value);
            }
        }
        /// <summary>
        /// Get/Set the ListCount command bar item
        /// </summary>
        public int ListCount
        {
            get
            {
                return GetIntProperty("ListCount");
            }
            set
            {
                SetProperty("ListCount", value);
            }
        }
        /// <summary>
        /// Get/Set the Text command bar item
        /// </summary>
        public string Text
        {
            get
            {
                return GetStringProperty("Text");
            }
            set
            {
                SetProperty("Text", value);
            }
        }

        public void Clear()
        {
            // Calls the Office Clear method through the base's late-bound InvokeMethod helper.
            InvokeMethod("Clear");
        }

        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The control-level disposal runs first, then the combo box's own typed reference is
        /// released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                object baseObject = m_Object;
                base.Dispose(disposing);
                if (this.m_officeCmdBarComboBox != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_CommandBarComboBox (m_officeCmdBarComboBox) pointer");
                    }
                    if (!object.ReferenceEquals(this.m_officeCmdBarComboBox, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_officeCmdBarComboBox);
                    this.m_officeCmdBarComboBox = null;
                }
            }
            catch (System.Exception ex)
            {
                if (disposing)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught disposing Disp_CommandBarComboBox");
                }
            }
        }
    }

    /// <summary>
    /// Wrapper for a controls collection; items it hands out come through
    /// GetWrapperForCommandBarControl, so they carry the most specific wrapper type.
    /// </summary>
    public class Disp_CommandBarControls : Disp_Base
    {
        private Microsoft.Office.Core.CommandBarControls m_officeCommandBarControls;

        public Disp_CommandBarControls(object CmdBarControls)
            : base(CmdBarControls)
        {
            using (TraceTopics.OfficeBase.scope("Disp_CommandBarControls.ctor"))
            {
                TraceTopics.OfficeBase.note("Setting Disp_CommandBarControls (m_officeCommandBarControls) pointer");
                m_officeCommandBarControls = (Microsoft.Office.Core.CommandBarControls)CmdBarControls;
            }
        }

        ~Disp_CommandBarControls()
        {
            this.Dispose(false);
        }

        public int Count
        {
            get
            {
                return GetIntProperty("Count");
            }
        }

        /// <summary>
        /// Index is passed straight to the host collection, whose items start at 1 as the loop in
        /// DeleteControlWithTag shows; each call returns a new wrapper that the caller then owns.
        /// </summary>
        public Disp_CommandBarControl Item(int Index)
        {
            object[] args = new object[1];
            args[0] = Index;
            object oControl = GetObjectProperty("Item", args);

            Disp_CommandBarControl returnValue = Disp_CommandBarControl.GetWrapperForCommandBarControl(oControl);

            return returnValue;
        }


        /// <summary>
        /// Asks Add for a plain button and casts the result; if the host returns a control that the
        /// factory does not wrap as a button, the cast throws InvalidCastException.
        /// </summary>
        public Disp_CommandBarButton AddButton(object ID, object Parameter, object Before, bool Temporary)
        {
            return (Disp_CommandBarButton)Add(Microsoft.Office.Core.MsoControlType.msoControlButton, ID, Parameter, Before, Temporary);
        }


        /// <summary>
        /// The five arguments are passed in the order of the Office Add method: type, ID,
        /// parameter, the control to insert before, and the Temporary flag.
        /// </summary>
        public Disp_CommandBarControl Add(Microsoft.Office.Core.MsoControlType Type, object ID, object Parameter, object Before, bool Temporary)
        {
            object[] args = new object[5];

            args[0] = Type;
            args[1] = ID;
            args[2] = Parameter;
            args[3] = Before;
            args[4] = Temporary;
            object oControl = this.m_type.InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, null, this.m_Object, args);

            // A null result from the host comes back as null, because the factory returns null for
            // null.
            Disp_CommandBarControl returnValue = Disp_CommandBarControl.GetWrapperForCommandBarControl(oControl);

            return returnValue;
        }

        /// <summary>
        /// Returns true after deleting the first control whose Tag equals CtrlTag, and false if
        /// none matches.
        /// </summary>
        public bool DeleteControlWithTag(string CtrlTag)
        {
            // An empty tag is rejected before the scan, because the Tag getter turns a missing tag
            // into "" and would otherwise match every untagged control.
            if ((CtrlTag == null) || (CtrlTag.Length == 0))
            {
                return false;
            }
            // Runs from 1 to Count inclusive; Count is read from the typed collection on every
            // pass, and the scan stops at the first match.
            for (int i = 1; i <= m_officeCommandBarControls.Count; i++)
            {
                Disp_CommandBarControl ctrl = this.Item(i);
                if (ctrl.Tag == CtrlTag)
                {
                    // Delete also disposes the wrapper, and the method returns at once without
                    // looking at later controls.
                    ctrl.Delete();
                    return true;
                }
            }
            return false;
        }

        public Microsoft.Office.Core.CommandBarControls Controls
        {
            get
            {
                return m_officeCommandBarControls;
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                object baseObject = m_Object;
                base.Dispose(disposing);
                if (this.m_officeCommandBarControls != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_CommandBarControls (m_officeCommandBarControls) pointer");
                    }
                    if (!object.ReferenceEquals(this.m_officeCommandBarControls, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_officeCommandBarControls);
                    this.m_officeCommandBarControls = null;
                }
            }
            catch (System.Exception ex)
            {
                if (disposing)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught disposing Disp_CommandBarControls");
                }
            }
        }
    }

    public class Disp_CommandBarPopup : Disp_CommandBarControl
    {
        private Microsoft.Office.Core.CommandBarPopup m_officeCmdBarPopup;

        public Disp_CommandBarPopup(object CmdBarPopup)
            : base(CmdBarPopup)
        {
            using (TraceTopics.OfficeBase.scope("Disp_CommandBarPopup.ctor"))
            {
                TraceTopics.OfficeBase.note("Setting Disp_CommandBarPopup (m_officeCmdBarPopup) pointer");
                m_officeCmdBarPopup = (Microsoft.Office.Core.CommandBarPopup)CmdBarPopup;
            }
        }

        ~Disp_CommandBarPopup()
        {
            this.Dispose(false);
        }

        public Microsoft.Office.Core.CommandBarPopup Popup
        {
            get
            {
                return m_officeCmdBarPopup;
            }
        }

        public Disp_CommandBarControls Controls
        {
            get
            {
                // Each read returns a new wrapper around the popup's child controls, which the
                // caller is responsible for disposing.
                return new Disp_CommandBarControls(GetObjectProperty("Controls"));
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The control-level disposal runs first, then the popup's own typed reference is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                object baseObject = m_Object;
                base.Dispose(disposing);
                if (this.m_officeCmdBarPopup != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_CommandBarPopup (m_officeCmdBarPopup) pointer");
                    }
                    if (!object.ReferenceEquals(this.m_officeCmdBarPopup, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_officeCmdBarPopup);
                    this.m_officeCmdBarPopup = null;
                }
            }
            catch (System.Exception ex)
            {
                if (disposing)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught disposing Disp_CommandBarPopup");
                }
            }
        }
    }

    /// <summary>
    /// Explorer window wrapper; it exposes the explorer's command bars, its position, size and
    /// caption, and a comparison built on those values.
    /// </summary>
    public class Disp_Explorer : Disp_Base
    {
        /// <summary>
        /// Late-bound reference to the explorer, used as the target object for the CommandBars
        /// reflection call.
        /// </summary>
        protected object m_dispExplorer;
        /// <summary>
        /// Typed reference from the same constructor argument as m_dispExplorer.
        /// </summary>
        protected Explorer m_explorer;

        public Disp_Explorer(Explorer Exp)
            : base(Exp)
        {
            using (TraceTopics.OfficeBase.scope("Disp_Explorer.ctor"))
            {
                TraceTopics.OfficeBase.note("Setting Disp_Explorer (m_explorer) pointer");
                m_explorer = Exp;

                TraceTopics.OfficeBase.note("Setting Disp_Explorer (m_dispExplorer) pointer");
                m_dispExplorer = (object)Exp;
            }
        }

        ~Disp_Explorer()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Each read fetches CommandBars by reflection on m_dispExplorer and returns a new wrapper,
        /// so callers should dispose what they get.
        /// </summary>
        public Disp_CommandBars CommandBars
        {
            get
            {
                return new Disp_CommandBars(m_type.InvokeMember("CommandBars",
                    System.Reflection.BindingFlags.GetProperty, null, m_dispExplorer, null));
            }
        }

        public Explorer Explorer
        {
            get
            {
                return m_explorer;
            }
        }

        public int Left
        {
            get
            {
                return GetIntProperty("Left");
            }
        }

        public int Top
        {
            get
            {
                return GetIntProperty("Top");
            }
        }

        public int Width
        {
            get
            {
                return GetIntProperty("Width");
            }
        }

        public int Height
        {
            get
            {
                return GetIntProperty("Height");
            }
        }

        public string Caption
        {
            get
            {
                return GetStringProperty("Caption");
            }
        }

        /// <summary>
        /// The temporary wrapper lets the comparison below read the other explorer's properties by
        /// name.
        /// </summary>
        public bool IsEqualTo(Explorer Exp)
        {
            Disp_Explorer wrapper = new Disp_Explorer(Exp);
            // Stops the temporary wrapper's finalizer from running Dispose(false) later, which
            // would release the references it holds to Exp.
            System.GC.SuppressFinalize(wrapper);
            return IsEqualTo(wrapper);
        }
        /// <summary>
        /// Compares left, top, height, width and caption, not object identity: two explorers with
        /// the same position, size and caption are treated as equal.
        /// </summary>
        public bool IsEqualTo(Disp_Explorer Exp)
        {
            return ((Left == Exp.Left) && (Top == Exp.Top) && (Height == Exp.Height) && (Width == Exp.Width) && (Caption == Exp.Caption));
        }

        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Traces the call only on explicit disposal, then runs the base before releasing the two
        /// references this class holds.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    TraceTopics.OfficeBase.status("Disp_Explorer.Dispose");
                }
                object baseObject = m_Object;
                base.Dispose(disposing);
                if (this.m_explorer != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_Explorer (m_explorer) pointer");
                    }
                    if (!object.ReferenceEquals(this.m_explorer, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_explorer);
                    this.m_explorer = null;
                }
                // Both fields were set from the same Exp in the constructor; each is released only
                // if it is not the base's object, and each is set to null afterwards.
                if (this.m_dispExplorer != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_Explorer (m_dispExplorer) pointer");
                    }
                    if (!object.ReferenceEquals(this.m_dispExplorer, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_dispExplorer);
                    this.m_dispExplorer = null;
                }

            }
            catch (System.Exception ex)
            {
                if (disposing)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught disposing Disp_Explorer");
                }
            }
        }
    }

    /// <summary>
    /// Inspector window wrapper exposing its command bars and window state, and whether it is a
    /// Word mail inspector.
    /// </summary>
    public class Disp_Inspector : Disp_Base
    {
        /// <summary>
        /// Late-bound reference used as the target of the CommandBars reflection call.
        /// </summary>
        protected object m_dispInspector;
        /// <summary>
        /// Typed reference taken from the same constructor argument as m_dispInspector.
        /// </summary>
        protected Inspector m_inspector;

        public Disp_Inspector(Inspector Insp)
            : base(Insp)
        {
            using (TraceTopics.OfficeBase.scope("Disp_Inspector.ctor"))
            {
                TraceTopics.OfficeBase.note("Setting Disp_Inspector (m_inspector) pointer");
                m_inspector = Insp;

                TraceTopics.OfficeBase.note("Setting Disp_Inspector (m_dispInspector) pointer");
                m_dispInspector = (object)Insp;
            }
        }

        ~Disp_Inspector()
        {
            this.Dispose(false);
        }

        public Disp_CommandBars CommandBars
        {
            get
            {
                // A new command bars wrapper is built on every read, so each result should be
                // disposed by the caller.
                return new Disp_CommandBars(m_type.InvokeMember("CommandBars",
                    System.Reflection.BindingFlags.GetProperty, null, m_dispInspector, null));
            }
        }

        public Inspector Inspector
        {
            get
            {
                return m_inspector;
            }
        }


        /// <summary>
        /// Any failure reading WindowState is reported as olNormalWindow instead of throwing.
        /// </summary>
        public OlWindowState WindowState
        {
            get
            {
                try
                {
                    return (OlWindowState)m_type.InvokeMember("WindowState",
                        System.Reflection.BindingFlags.GetProperty, null, m_Object, null);
                }
                catch
                {
                    return OlWindowState.olNormalWindow;
                }
            }
        }
        /// <summary>
        /// Any failure in the call, including a result that is not a bool, gives false.
        /// </summary>
        public bool IsWordMail()
        {
            try
            {
                return (bool)InvokeMethod("IsWordMail");
            }
            catch
            {
                return false;
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                object baseObject = m_Object;
                // Runs the base first, then releases the typed inspector and its late-bound
                // reference, skipping either one that is the base's object.
                base.Dispose(disposing);
                if (this.m_inspector != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_Inspector (m_inspector) pointer");
                    }
                    if (!object.ReferenceEquals(this.m_inspector, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_inspector);
                    this.m_inspector = null;
                }
                if (this.m_dispInspector != null)
                {
                    if (disposing)
                    {
                        TraceTopics.OfficeBase.note("Releasing Disp_Inspector (m_dispInspector) pointer.");
                    }
                    if (!object.ReferenceEquals(this.m_dispInspector, baseObject))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_dispInspector);
                    this.m_dispInspector = null;
                }

            }
            catch (System.Exception ex)
            {
                if (disposing)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught disposing Disp_Inspector");
                }
            }
        }
    }

    /// <summary>
    /// Wrapper for any Office application object, used to reach its command bars by property name.
    /// </summary>
    public class Disp_GenericApplication : Disp_Base
    {
        public Disp_GenericApplication(object AppObj)
            : base(AppObj)
        {
        }

        ~Disp_GenericApplication()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Returns null when the application reports no CommandBars, and otherwise a new wrapper
        /// for each read.
        /// </summary>
        public Disp_CommandBars CommandBars
        {
            get
            {
                object oControl = GetObjectProperty("CommandBars");
                if (oControl != null)
                {
                    return new Disp_CommandBars(oControl);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The as cast gives null when the property value does not implement the Office CommandBars
        /// interface, instead of throwing.
        /// </summary>
        public Microsoft.Office.Core.CommandBars CommandBarsNative
        {
            get
            {
                return GetObjectProperty("CommandBars") as Microsoft.Office.Core.CommandBars;
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// All exceptions from base disposal are swallowed without tracing, so neither Dispose nor
        /// the finalizer can throw from here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
            }
            catch
            {
            }
        }
    }

    public partial class ExplorerWrapperCore : Disp_Explorer
    {
        /// <summary>
        /// Typed source of the explorer's events.
        /// </summary>
        private Outlook9.ExplorerEvents_Event m_explorerEvents;
        /// <summary>
        /// Timer created on the first activation that passes the uninitialized check; when it
        /// expires, ExpWrap_Setup runs the Event_Setup hook.
        /// </summary>
        private TimerSetup m_setupTimer;
        /// <summary>
        /// Set to true only after the setup timer is created and subscribed, so a failure there
        /// leaves the wrapper uninitialized and the next activation tries again.
        /// </summary>
        private bool m_bInitialized;
        /// <summary>
        /// Passed unchanged to the TimerSetup constructor when the setup timer is created.
        /// </summary>
        private int m_timeout;
        /// <summary>
        /// Explorer window handle; it stays zero until an activation finds the active window's
        /// title equal to the explorer caption.
        /// </summary>
        private System.IntPtr m_hWnd;

        /// <summary>
        /// Win32 call that returns the active window attached to the calling thread's message
        /// queue, or zero if there is none.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern System.IntPtr GetActiveWindow();
        /// <summary>
        /// Win32 call that copies a window's title into the buffer, at most count characters
        /// including the terminating null, and returns the copied length, which is 0 on failure or
        /// for an empty title.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowText(System.IntPtr hWnd, System.Text.StringBuilder text, int count);

        /// <summary>
        /// Virtual hooks with empty bodies; subclasses override the ones they need, and every call
        /// from this class is wrapped so an exception thrown by a hook is traced and not passed
        /// back to the caller.
        /// </summary>
        public virtual void Event_ExplorerActivated()
        {
        }
        public virtual void Event_ExplorerClose()
        {
        }
        public virtual void Event_FolderSwitch()
        {
        }
        protected virtual void Event_Setup()
        {
        }

        ~ExplorerWrapperCore()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// First activation tries to capture the window handle and start the setup timer; every
        /// activation, initialized or not, then calls Event_ExplorerActivated.
        /// </summary>
        private void ExpWrap_ExplorerActivated()
        {
            using (TraceTopics.OfficeBase.scope("ExplorerWrapperCore.ExpWrap_ExplorerActivated"))
            {
                if (m_bInitialized == false)
                {
                    // The handle is looked for only while the wrapper is still uninitialized, so a
                    // miss on the activation that starts the timer is not tried again.
                    if (m_hWnd == System.IntPtr.Zero)
                    {
                        TraceTopics.OfficeBase.note("Getting explorer window handle.");
                        try
                        {
                            System.IntPtr pActiveWindow = GetActiveWindow();
                            if (pActiveWindow != System.IntPtr.Zero)
                            {
                                // The buffer size and the count passed to GetWindowText are both
                                // 512, matching the length the caption is cut to below.
                                System.Text.StringBuilder windowText = new System.Text.StringBuilder(512);
                                if (GetWindowText(pActiveWindow, windowText, 512) > 0)
                                {
                                    string targetText = this.Caption;
                                    // The caption is cut to the buffer length before comparing, so
                                    // a caption of 600 characters is compared using only its first
                                    // 512.
                                    if (targetText.Length > 512)
                                    {
                                        targetText = targetText.Substring(0, 512);
                                    }
                                    // The handle is taken only when the active window's title
                                    // equals the explorer caption exactly, so activation of some
                                    // other window does not store a wrong handle.
                                    if (targetText == windowText.ToString())
                                    {
                                        TraceTopics.OfficeBase.note("Got the explorer window handle!  Value is {}", pActiveWindow.ToInt32());
                                        m_hWnd = pActiveWindow;
                                    }
                                    else
                                    {
                                        TraceTopics.OfficeBase.note("Could not get explorer window handle.  Active window's text was '{}' and explorer window's text was '{}'", windowText.ToString(), this.Caption);
                                    }
                                }
                                else
                                {
                                    TraceTopics.OfficeBase.note("GetWindowText for active window returned 0.  Not setting explorer window handle.");
                                }
                            }
                            else
                            {
                                TraceTopics.OfficeBase.note("GetActiveWindow returned null.  Not setting explorer window handle.");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            TraceTopics.OfficeBase.exception(ex, "Exception caught getting Explorer window handle.");
                        }
                    }

                    TraceTopics.OfficeBase.note("Explorer has not been initialized yet.  Starting setup timer.");
                    try
                    {
                        // The handler is subscribed right after the timer is created, and
                        // m_bInitialized is set only once both steps succeed.
                        m_setupTimer = new TimerSetup(m_timeout);
                        m_setupTimer.TimerExpired += new TimerSetup.TimerExpiredDelegate(this.ExpWrap_Setup);
                        m_bInitialized = true;
                    }
                    catch (System.Exception ex)
                    {
                        TraceTopics.OfficeBase.exception(ex, "Exception caught in explorer activate delegate.");
                    }
                }
                // Runs after the setup work, and on every activation, with any exception from the
                // hook traced rather than thrown.
                try
                {
                    TraceTopics.OfficeBase.note("Calling Event_ExplorerActivated");
                    this.Event_ExplorerActivated();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught calling Event_ExplorerActivated");
                }
            }
        }

        /// <summary>
        /// Event cleanup runs before the subclass's close hook is called.
        /// </summary>
        private void ExpWrap_Close()
        {
            using (TraceTopics.OfficeBase.scope("ExplorerWrapperCore.ExpWrap_Close"))
            {
                this.CleanupEvents(true);
                TraceTopics.OfficeBase.note("Firing Event_ExplorerClose");
                try
                {
                    this.Event_ExplorerClose();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught calling Event_ExplorerClose");
                }
            }
        }

        /// <summary>
        /// Forwards a folder switch to the Event_FolderSwitch hook, tracing any exception it
        /// throws.
        /// </summary>
        private void ExpWrap_FolderSwitch()
        {
            using (TraceTopics.OfficeBase.scope("ExpWrap_FolderSwitch"))
            {
                try
                {
                    this.Event_FolderSwitch();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught calling Event_ExplorerFolderSwitch");
                }
            }
        }

        /// <summary>
        /// Handler for the setup timer's expiry; it calls Event_Setup and traces any exception.
        /// </summary>
        private void ExpWrap_Setup()
        {
            using (TraceTopics.OfficeBase.scope("ExpWrap_Setup"))
            {
                try
                {
                    this.Event_Setup();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught calling Event_Setup");
                }
            }
        }

        /// <summary>
        /// Zero until an activation has matched the active window to this explorer.
        /// </summary>
        public System.IntPtr HWND
        {
            get
            {
                return m_hWnd;
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Runs the explorer-level disposal first, then cleans up events with the same disposing
        /// flag; any exception is swallowed without tracing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);

                CleanupEvents(disposing);
            }
            catch
            {
            }
        }
    }
}
