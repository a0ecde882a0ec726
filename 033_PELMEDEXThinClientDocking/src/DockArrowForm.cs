/*
 * Shows a top-most window of docking arrows while a tab page is dragged, either as a single arrow
 * at one edge of a DockArea or as a cross of arrows centred on a DockZone. The static constructor
 * loads the arrow bitmaps once; every instance adds itself to a shared static list under a Monitor
 * lock on that list and removes itself in Dispose. Initialize binds the form to its parent, wires
 * the drag events of each arrow panel and calls UpdateMode, which decides which arrows accept
 * drops and moves the form over the parent. Drag enter on an arrow highlights it and opens
 * FeedbackForm outlines, drag leave disposes them, and a drop splits the target layout or reuses
 * the zone before moving the tab page into it. Initialize must run before UpdateMode, UpdateUI or
 * UpdatePosition, because they read the parent fields it sets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Core;  (ControlRedrawLock is PELMEDEX.ThinClient.Common.ControlRedrawLock, imported above)

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// Summary description for DockArrowForm.
	/// </summary>
	public class DockArrowForm : Form
	{
        #region FormDockMode

        /// <summary>
        /// DockAreaLeft, DockAreaRight, DockAreaTop and DockAreaBottom place one arrow against that
        /// edge of a DockArea, and DockZoneHandler places the full cross in the middle of a
        /// DockZone. DockNone is accepted by the DockArea Initialize, but no arrow then allows a
        /// drop and UpdatePositionForParent has no case for it, so the form is moved to screen
        /// point (0,0).
        /// </summary>
        public enum FormDockMode
        {
            DockNone,
            DockAreaLeft,
            DockAreaRight,
            DockAreaTop,
            DockAreaBottom,
            DockZoneHandler,
        };

        #endregion

        #region Public delegates

        /// <summary>
        /// Raised from PerformVisualFeedback with this form and the arrow panel that has just been
        /// highlighted.
        /// </summary>
        public delegate void DragDropElementsHighlightingDelegate(
            DockArrowForm FormHighlighting,
            Panel HighlightingDropControl);

        #endregion

		#region Private member variables

		private System.ComponentModel.Container components;
        /// <summary>
        /// Shared by all instances and loaded once in the static constructor; UpdateMode assigns
        /// them as the arrow panels' background images, so they must not be disposed by any one
        /// form.
        /// </summary>
        private static Bitmap s_imageDockTop = null;
        private static Bitmap s_imageDockBottom = null;
        private static Bitmap s_imageDockLeft = null;
        private static Bitmap s_imageDockRight = null;
        private static Bitmap s_imageDockBackground = null;
        /// <summary>
        /// The control whose screen rectangle positions this form: the DockArea itself in edge
        /// modes, or the zone's DockingPanel in zone mode.
        /// </summary>
        private Control m_parent = null;
        /// <summary>
        /// Stays null after the DockArea Initialize and is set by the DockZone Initialize and
        /// TransferToDockZone; UpdateMode reads it only in DockZoneHandler mode.
        /// </summary>
        private DockZone m_parentDockZone = null;
        /// <summary>
        /// Set in both modes; it is the target of cursor changes, redraw locking, focus and the
        /// final rescale in PerformDragDrop.
        /// </summary>
        private DockArea m_parentDockArea = null;
        private SpecialPanel panelDockBackground;
        private SpecialPanelAlt panelDockBottom;
        private SpecialPanelAlt panelDockTop;
        private SpecialPanelAlt panelDockRight;
        private SpecialPanelAlt panelDockLeft;
        /// <summary>
        /// Only shown in DockZoneHandler mode, and only when MiddleEnabled is true and the zone
        /// contents report drag-and-drop support.
        /// </summary>
        private SpecialPanelAlt panelDockMiddle;

		#endregion

        #region Events

        /// <summary>
        /// Handler exceptions are caught and logged in PerformVisualFeedback, so a failing
        /// subscriber does not stop the outlines from being drawn.
        /// </summary>
        public event DragDropElementsHighlightingDelegate DragDropElementsHighlighting;
        
        #endregion

        #region Private static member variables
        
        /// <summary>
        /// Prefix joined with each bitmap file name to build the manifest resource names read in
        /// the static constructor.
        /// </summary>
        public static readonly string s_assemblyResourceNamespacePrefix = "PELMEDEX.ThinClient.Docking.Images.";
        /// <summary>
        /// Holds every live form; all changes are made while holding a Monitor lock on this same
        /// list object.
        /// </summary>
        private static DockArrowFormArrayList s_dockArrowForms = new DockArrowFormArrayList();

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once before the first instance is created or any static member is used, so every
        /// form finds the five bitmaps already loaded.
        /// </summary>
        static DockArrowForm()
        {
            Assembly assm = Assembly.GetExecutingAssembly();

            s_imageDockTop = new Bitmap(assm.GetManifestResourceStream(s_assemblyResourceNamespacePrefix + "Std_DockTop.bmp"));
            s_imageDockBottom = new Bitmap(assm.GetManifestResourceStream(s_assemblyResourceNamespacePrefix + "Std_DockBottom.bmp"));
            s_imageDockRight = new Bitmap(assm.GetManifestResourceStream(s_assemblyResourceNamespacePrefix + "Std_DockRight.bmp"));
            s_imageDockLeft = new Bitmap(assm.GetManifestResourceStream(s_assemblyResourceNamespacePrefix + "Std_DockLeft.bmp"));
            s_imageDockBackground = new Bitmap(assm.GetManifestResourceStream(s_assemblyResourceNamespacePrefix + "Std_DockBackground.bmp"));
        }

        /// <summary>
        /// Returns the shared list itself, not a copy; code that walks it while forms are being
        /// created or disposed should lock the list as AddUsToDockFormArrayList and Dispose do.
        /// </summary>
        public static DockArrowFormArrayList ExistingForms
        {
            get { return DockArrowForm.s_dockArrowForms; }
        }

        #endregion

        #region Private member variables

        /// <summary>
        /// Default until Initialize, UpdateMode or TransferToDockZone sets the real mode.
        /// </summary>
        private FormDockMode m_mode = FormDockMode.DockZoneHandler;
        /// <summary>
        /// When false, UpdateMode disables and hides the middle arrow even if the zone contents
        /// support drag and drop.
        /// </summary>
        private bool m_bMiddleEnabled = true;
        /// <summary>
        /// Outline windows for the current highlight; PerformVisualFeedback only adds a new batch
        /// when this is empty, and ClearVisualFeedback disposes and empties it.
        /// </summary>
        private FeedbackFormArrayList m_feedbackForms = new FeedbackFormArrayList();

        #endregion

        #region Constructor, dispose

		/// <summary>
		/// Builds the panels, then, outside design mode, parks the form off-screen and registers it
		/// in the shared list.
		/// </summary>
		public DockArrowForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

            if(this.DesignMode)
                return;



            InitializeCommon();

		}

        /// <summary>
        /// Moves the form far off-screen at (-2500, -2500) before calling
        /// WindowHelper.ShowNoActivate, first with true and false and then with false, so nothing
        /// flashes at a visible position; the form is then added to the shared list.
        /// </summary>
        private void InitializeCommon()
        {
            this.Location = new Point(-2500, -2500);
            WindowHelper.ShowNoActivate(this, true, false);
            WindowHelper.ShowNoActivate(this, false);
            AddUsToDockFormArrayList();
        }

        /// <summary>
        /// The chained default constructor registers the form before Initialize validates its
        /// arguments, so if Initialize throws, the instance stays in the shared list until it is
        /// disposed.
        /// </summary>
        public DockArrowForm(DockArea ParentDockArea, FormDockMode ButtonMode, bool Show)
            : this()
        {
            Initialize(ParentDockArea, ButtonMode, Show);
        }

        public DockArrowForm(DockZone ParentDockZone, FormDockMode ButtonMode, bool Show)
            : this()
        {
            Initialize(ParentDockZone, ButtonMode, Show);
        }



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Unregistering takes the same lock as AddUsToDockFormArrayList, so a form is never
			// removed while another thread is adding one.
			if( disposing )
			{
                DockArrowFormArrayList aListLocal = DockArrowForm.s_dockArrowForms;

                try
                {
                    Monitor.Enter(aListLocal);

                    DockArrowForm.s_dockArrowForms.Remove(this);
                }
                finally
                {
                    Monitor.Exit(aListLocal);
                }

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #endregion

        #region Private methods

        /// <summary>
        /// The Contains check keeps each form in the list at most once, even if this runs more than
        /// once for the same instance.
        /// </summary>
        private void AddUsToDockFormArrayList()
        {
            DockArrowFormArrayList aListLocal = DockArrowForm.s_dockArrowForms;

            try
            {
                Monitor.Enter(aListLocal);

                if (!DockArrowForm.s_dockArrowForms.Contains(this))
                {
                    DockArrowForm.s_dockArrowForms.Add(this);
                }
            }
            finally
            {
                Monitor.Exit(aListLocal);
            }
        }

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DockArrowForm));
			this.panelDockBackground = new SpecialPanel();
			this.panelDockBottom = new SpecialPanelAlt();
			this.panelDockTop = new SpecialPanelAlt();
			this.panelDockRight = new SpecialPanelAlt();
			this.panelDockLeft = new SpecialPanelAlt();
			this.panelDockMiddle = new SpecialPanelAlt();
			this.SuspendLayout();
			// 
			// panelDockBackground
			// 
			this.panelDockBackground.AccessibleDescription = ((string)(resources.GetObject("panelDockBackground.AccessibleDescription")));
			this.panelDockBackground.AccessibleName = ((string)(resources.GetObject("panelDockBackground.AccessibleName")));
			this.panelDockBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDockBackground.Anchor")));
			this.panelDockBackground.AutoScroll = ((bool)(resources.GetObject("panelDockBackground.AutoScroll")));
			this.panelDockBackground.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDockBackground.AutoScrollMargin")));
			this.panelDockBackground.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDockBackground.AutoScrollMinSize")));
			this.panelDockBackground.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDockBackground.BackgroundImage")));
			this.panelDockBackground.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDockBackground.Dock")));
			this.panelDockBackground.Enabled = ((bool)(resources.GetObject("panelDockBackground.Enabled")));
			this.panelDockBackground.Font = ((System.Drawing.Font)(resources.GetObject("panelDockBackground.Font")));
			this.panelDockBackground.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDockBackground.ImeMode")));
			this.panelDockBackground.Location = ((System.Drawing.Point)(resources.GetObject("panelDockBackground.Location")));
			this.panelDockBackground.Name = "panelDockBackground";
			this.panelDockBackground.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDockBackground.RightToLeft")));
			this.panelDockBackground.Size = ((System.Drawing.Size)(resources.GetObject("panelDockBackground.Size")));
			this.panelDockBackground.TabIndex = ((int)(resources.GetObject("panelDockBackground.TabIndex")));
			this.panelDockBackground.Text = resources.GetString("panelDockBackground.Text");
			this.panelDockBackground.Visible = ((bool)(resources.GetObject("panelDockBackground.Visible")));
			// 
			// panelDockBottom
			// 
			this.panelDockBottom.AccessibleDescription = ((string)(resources.GetObject("panelDockBottom.AccessibleDescription")));
			this.panelDockBottom.AccessibleName = ((string)(resources.GetObject("panelDockBottom.AccessibleName")));
			this.panelDockBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDockBottom.Anchor")));
			this.panelDockBottom.AutoScroll = ((bool)(resources.GetObject("panelDockBottom.AutoScroll")));
			this.panelDockBottom.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDockBottom.AutoScrollMargin")));
			this.panelDockBottom.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDockBottom.AutoScrollMinSize")));
			this.panelDockBottom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDockBottom.BackgroundImage")));
			this.panelDockBottom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDockBottom.Dock")));
			this.panelDockBottom.DrawWithBorder = false;
			this.panelDockBottom.Enabled = ((bool)(resources.GetObject("panelDockBottom.Enabled")));
			this.panelDockBottom.Font = ((System.Drawing.Font)(resources.GetObject("panelDockBottom.Font")));
			this.panelDockBottom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDockBottom.ImeMode")));
			this.panelDockBottom.Location = ((System.Drawing.Point)(resources.GetObject("panelDockBottom.Location")));
			this.panelDockBottom.Name = "panelDockBottom";
			this.panelDockBottom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDockBottom.RightToLeft")));
			this.panelDockBottom.Size = ((System.Drawing.Size)(resources.GetObject("panelDockBottom.Size")));
			this.panelDockBottom.TabIndex = ((int)(resources.GetObject("panelDockBottom.TabIndex")));
			this.panelDockBottom.Text = resources.GetString("panelDockBottom.Text");
			this.panelDockBottom.Visible = ((bool)(resources.GetObject("panelDockBottom.Visible")));
			// 
			// panelDockTop
			// 
			this.panelDockTop.AccessibleDescription = ((string)(resources.GetObject("panelDockTop.AccessibleDescription")));
			this.panelDockTop.AccessibleName = ((string)(resources.GetObject("panelDockTop.AccessibleName")));
			this.panelDockTop.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDockTop.Anchor")));
			this.panelDockTop.AutoScroll = ((bool)(resources.GetObject("panelDockTop.AutoScroll")));
			this.panelDockTop.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDockTop.AutoScrollMargin")));
			this.panelDockTop.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDockTop.AutoScrollMinSize")));
			this.panelDockTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDockTop.BackgroundImage")));
			this.panelDockTop.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDockTop.Dock")));
			this.panelDockTop.DrawWithBorder = false;
			this.panelDockTop.Enabled = ((bool)(resources.GetObject("panelDockTop.Enabled")));
			this.panelDockTop.Font = ((System.Drawing.Font)(resources.GetObject("panelDockTop.Font")));
			this.panelDockTop.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDockTop.ImeMode")));
			this.panelDockTop.Location = ((System.Drawing.Point)(resources.GetObject("panelDockTop.Location")));
			this.panelDockTop.Name = "panelDockTop";
			this.panelDockTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDockTop.RightToLeft")));
			this.panelDockTop.Size = ((System.Drawing.Size)(resources.GetObject("panelDockTop.Size")));
			this.panelDockTop.TabIndex = ((int)(resources.GetObject("panelDockTop.TabIndex")));
			this.panelDockTop.Text = resources.GetString("panelDockTop.Text");
			this.panelDockTop.Visible = ((bool)(resources.GetObject("panelDockTop.Visible")));
			// 
			// panelDockRight
			// 
			this.panelDockRight.AccessibleDescription = ((string)(resources.GetObject("panelDockRight.AccessibleDescription")));
			this.panelDockRight.AccessibleName = ((string)(resources.GetObject("panelDockRight.AccessibleName")));
			this.panelDockRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDockRight.Anchor")));
			this.panelDockRight.AutoScroll = ((bool)(resources.GetObject("panelDockRight.AutoScroll")));
			this.panelDockRight.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDockRight.AutoScrollMargin")));
			this.panelDockRight.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDockRight.AutoScrollMinSize")));
			this.panelDockRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDockRight.BackgroundImage")));
			this.panelDockRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDockRight.Dock")));
			this.panelDockRight.DrawWithBorder = false;
			this.panelDockRight.Enabled = ((bool)(resources.GetObject("panelDockRight.Enabled")));
			this.panelDockRight.Font = ((System.Drawing.Font)(resources.GetObject("panelDockRight.Font")));
			this.panelDockRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDockRight.ImeMode")));
			this.panelDockRight.Location = ((System.Drawing.Point)(resources.GetObject("panelDockRight.Location")));
			this.panelDockRight.Name = "panelDockRight";
			this.panelDockRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDockRight.RightToLeft")));
			this.panelDockRight.Size = ((System.Drawing.Size)(resources.GetObject("panelDockRight.Size")));
			this.panelDockRight.TabIndex = ((int)(resources.GetObject("panelDockRight.TabIndex")));
			this.panelDockRight.Text = resources.GetString("panelDockRight.Text");
			this.panelDockRight.Visible = ((bool)(resources.GetObject("panelDockRight.Visible")));
			// 
			// panelDockLeft
			// 
			this.panelDockLeft.AccessibleDescription = ((string)(resources.GetObject("panelDockLeft.AccessibleDescription")));
			this.panelDockLeft.AccessibleName = ((string)(resources.GetObject("panelDockLeft.AccessibleName")));
			this.panelDockLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDockLeft.Anchor")));
			this.panelDockLeft.AutoScroll = ((bool)(resources.GetObject("panelDockLeft.AutoScroll")));
			this.panelDockLeft.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDockLeft.AutoScrollMargin")));
			this.panelDockLeft.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDockLeft.AutoScrollMinSize")));
			this.panelDockLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDockLeft.BackgroundImage")));
			this.panelDockLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDockLeft.Dock")));
			this.panelDockLeft.DrawWithBorder = false;
			this.panelDockLeft.Enabled = ((bool)(resources.GetObject("panelDockLeft.Enabled")));
			this.panelDockLeft.Font = ((System.Drawing.Font)(resources.GetObject("panelDockLeft.Font")));
			this.panelDockLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDockLeft.ImeMode")));
			this.panelDockLeft.Location = ((System.Drawing.Point)(resources.GetObject("panelDockLeft.Location")));
			this.panelDockLeft.Name = "panelDockLeft";
			this.panelDockLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDockLeft.RightToLeft")));
			this.panelDockLeft.Size = ((System.Drawing.Size)(resources.GetObject("panelDockLeft.Size")));
			this.panelDockLeft.TabIndex = ((int)(resources.GetObject("panelDockLeft.TabIndex")));
			this.panelDockLeft.Text = resources.GetString("panelDockLeft.Text");
			this.panelDockLeft.Visible = ((bool)(resources.GetObject("panelDockLeft.Visible")));
			// 
			// panelDockMiddle
			// 
			this.panelDockMiddle.AccessibleDescription = ((string)(resources.GetObject("panelDockMiddle.AccessibleDescription")));
			this.panelDockMiddle.AccessibleName = ((string)(resources.GetObject("panelDockMiddle.AccessibleName")));
			this.panelDockMiddle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDockMiddle.Anchor")));
			this.panelDockMiddle.AutoScroll = ((bool)(resources.GetObject("panelDockMiddle.AutoScroll")));
			this.panelDockMiddle.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDockMiddle.AutoScrollMargin")));
			this.panelDockMiddle.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDockMiddle.AutoScrollMinSize")));
			this.panelDockMiddle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDockMiddle.BackgroundImage")));
			this.panelDockMiddle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDockMiddle.Dock")));
			this.panelDockMiddle.DrawWithBorder = false;
			this.panelDockMiddle.Enabled = ((bool)(resources.GetObject("panelDockMiddle.Enabled")));
			this.panelDockMiddle.Font = ((System.Drawing.Font)(resources.GetObject("panelDockMiddle.Font")));
			this.panelDockMiddle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDockMiddle.ImeMode")));
			this.panelDockMiddle.Location = ((System.Drawing.Point)(resources.GetObject("panelDockMiddle.Location")));
			this.panelDockMiddle.Name = "panelDockMiddle";
			this.panelDockMiddle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDockMiddle.RightToLeft")));
			this.panelDockMiddle.Size = ((System.Drawing.Size)(resources.GetObject("panelDockMiddle.Size")));
			this.panelDockMiddle.TabIndex = ((int)(resources.GetObject("panelDockMiddle.TabIndex")));
			this.panelDockMiddle.Text = resources.GetString("panelDockMiddle.Text");
			this.panelDockMiddle.Visible = ((bool)(resources.GetObject("panelDockMiddle.Visible")));
			// 
			// DockArrowForm
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScale = false;
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.Green;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelDockLeft,
																		  this.panelDockRight,
																		  this.panelDockBottom,
																		  this.panelDockTop,
																		  this.panelDockMiddle,
																		  this.panelDockBackground});
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ForeColor = System.Drawing.SystemColors.ActiveBorder;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "DockArrowForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.TransparencyKey = System.Drawing.Color.Green;
			this.ResumeLayout(false);

		}
		#endregion

        #region Public methods and properties

        /// <summary>
        /// Accepts DockNone or one of the four DockArea modes and rejects DockZoneHandler, because
        /// that mode reads m_parentDockZone, which this overload leaves unset. In UpdateMode the
        /// mode comparison comes first in each &amp;&amp;, so the null zone is never dereferenced
        /// here.
        /// </summary>
        public void Initialize(DockArea ParentDockArea, FormDockMode ButtonMode, bool ShowButton)
        {
            if (ParentDockArea == null)
                throw new ArgumentNullException("ParentDockArea", "The DockArea control cannot be null.");

            switch (ButtonMode)
            {
                case FormDockMode.DockNone:
                case FormDockMode.DockAreaLeft:
                case FormDockMode.DockAreaRight:
                case FormDockMode.DockAreaTop:
                case FormDockMode.DockAreaBottom:
                    panelDockBackground.Visible = false;
                    break;

                default:
                    throw new ArgumentException("When initializing for a DockArea, the FormDockMode must be DockAreaBottom, DockAreaTop, DockAreaLeft or DockAreaRight.", "ParentDockArea");
            }

            m_parent = ParentDockArea;
            m_parentDockArea = ParentDockArea;

            InternalInitialize(ButtonMode);

            // UpdateMode has already shown the form through ShowNoActivate(true), so passing false
            // here hides it again after it has been positioned.
            this.Visible = ShowButton;
        }

        public FormDockMode Mode
        {
            get { return m_mode; }
        }

        /// <summary>
        /// Always calls WindowHelper.ShowNoActivate with true, so the form is shown without taking
        /// focus whatever ShowIt holds.
        /// </summary>
        public void ShowNoActivate(bool ShowIt)
        {
            WindowHelper.ShowNoActivate(this, true);
        }

		/// <summary>
		/// Rebinds the form to another zone and switches it to DockZoneHandler mode, which
		/// recomputes the arrows and re-centres the form on NewZone's DockingPanel. Outlines for
		/// the old zone are cleared first. m_parentDockArea is kept unchanged. The method returns
		/// false and changes nothing when NewZone is already the parent, and a null NewZone throws
		/// when it differs from the current zone.
		/// </summary>
		public bool TransferToDockZone(DockZone NewZone)
		{
			if(m_parentDockZone!=NewZone)
			{
                ClearVisualFeedback();

                //replace member variables
			    m_parent = NewZone.DockingPanel;
				m_parentDockZone = NewZone;

                UpdateMode(FormDockMode.DockZoneHandler);

				return true;
			}

			return false;//no need for a transfer
		}

        public DockZone ParentDockZone
        {
            get { return m_parentDockZone; }
        }

		/// <summary>
		/// Only DockZoneHandler is accepted. The DockArea is looked up from the zone's
		/// DockingPanel, because positioning, redraw locking and rescaling after a drop all go
		/// through the area.
		/// </summary>
		public void Initialize(DockZone ParentDockZone, FormDockMode ButtonMode, bool ShowButton)
		{
            if (ParentDockZone == null)
                throw new ArgumentNullException("ParentDockZone", "The DockZone control cannot be null.");

            switch (ButtonMode)
            {
                case FormDockMode.DockZoneHandler:
                    //do nothing
                    break;

                default:
                    throw new ArgumentException("When initializing for a DockZone, the FormDockMode must be DockZoneHandler", "ParentDockZone");
            }

			m_parent = ParentDockZone.DockingPanel;
			m_parentDockZone = ParentDockZone;
            m_parentDockArea = DockCore.GetDockArea(ParentDockZone.DockingPanel);

            InternalInitialize(ButtonMode);
			
			this.Visible = ShowButton;
		}

        /// <summary>
        /// The setter calls UpdateMode only when the value actually changes, so setting the same
        /// value again does not relayout or re-show the form.
        /// </summary>
        public bool MiddleEnabled
        {
            get { return m_bMiddleEnabled; }
            set
            {
                if (value != m_bMiddleEnabled)
                {
                    m_bMiddleEnabled = value;

                    UpdateMode(m_mode);
                }
            }
        }

        /// <summary>
        /// Each call adds another subscription to every arrow event, so initializing the same form
        /// twice makes each handler run twice per drag event. The handlers are wired before
        /// UpdateMode so that the arrows it enables already respond.
        /// </summary>
        private void InternalInitialize(FormDockMode ButtonMode)
        {
            //wire-ups
            panelDockTop.DragEnter += new DragEventHandler(panelDockTop_DragEnter);
            panelDockTop.DragDrop += new DragEventHandler(panelDockTop_DragDrop);
            panelDockTop.DragLeave += new EventHandler(panelDockTop_DragLeave);

            panelDockMiddle.DragEnter += new DragEventHandler(panelDockMiddle_DragEnter);
            panelDockMiddle.DragDrop += new DragEventHandler(panelDockMiddle_DragDrop);
            panelDockMiddle.DragLeave += new EventHandler(panelDockMiddle_DragLeave);

            panelDockRight.DragEnter += new DragEventHandler(panelDockRight_DragEnter);
            panelDockRight.DragDrop += new DragEventHandler(panelDockRight_DragDrop);
            panelDockRight.DragLeave += new EventHandler(panelDockRight_DragLeave);

            panelDockBottom.DragEnter += new DragEventHandler(panelDockBottom_DragEnter);
            panelDockBottom.DragDrop += new DragEventHandler(panelDockBottom_DragDrop);
            panelDockBottom.DragLeave += new EventHandler(panelDockBottom_DragLeave);

            panelDockLeft.DragEnter += new DragEventHandler(panelDockLeft_DragEnter);
            panelDockLeft.DragDrop += new DragEventHandler(panelDockLeft_DragDrop);
            panelDockLeft.DragLeave += new EventHandler(panelDockLeft_DragLeave);

            UpdateMode(ButtonMode);

            // Keeps the arrows above the docking windows and the feedback outlines during the
            // drag.
            this.TopMost = true;            
  
        }

        public void UpdateUI()
        {
            UpdateMode(m_mode);
        }

		/// <summary>
		/// Each side arrow accepts drops when the mode is DockZoneHandler and the zone allows that
		/// side, or when the mode is that exact DockArea edge and the area allows it. For example,
		/// DockAreaLeft with AllowDockLeft true enables only the left arrow, and the other three
		/// get AllowDrop false. The AllowDrop value is then passed to the panel's ShowNoActivate,
		/// and an image is assigned only to enabled arrows.
		/// </summary>
		public void UpdateMode(FormDockMode ButtonMode)
		{
			m_mode = ButtonMode;

            panelDockTop.AllowDrop = (((ButtonMode==FormDockMode.DockZoneHandler && m_parentDockZone.AllowDockTop)) ||
                ((ButtonMode==FormDockMode.DockAreaTop && m_parentDockArea.AllowDockTop)));
            panelDockTop.ShowNoActivate(panelDockTop.AllowDrop);
            if (panelDockTop.AllowDrop)
                panelDockTop.BackgroundImage = s_imageDockTop;

            panelDockBottom.AllowDrop = (((ButtonMode==FormDockMode.DockZoneHandler && m_parentDockZone.AllowDockBottom)) ||
                ((ButtonMode==FormDockMode.DockAreaBottom && m_parentDockArea.AllowDockBottom)));
            panelDockBottom.ShowNoActivate(panelDockBottom.AllowDrop);
            if (panelDockBottom.AllowDrop)
                panelDockBottom.BackgroundImage = s_imageDockBottom;

            panelDockLeft.AllowDrop = (((ButtonMode==FormDockMode.DockZoneHandler && m_parentDockZone.AllowDockLeft)) ||
                ((ButtonMode==FormDockMode.DockAreaLeft && m_parentDockArea.AllowDockLeft)));
            panelDockLeft.ShowNoActivate(panelDockLeft.AllowDrop);
            if (panelDockLeft.AllowDrop)
                panelDockLeft.BackgroundImage = s_imageDockLeft;

            panelDockRight.AllowDrop = (((ButtonMode==FormDockMode.DockZoneHandler && m_parentDockZone.AllowDockRight)) ||
                ((ButtonMode==FormDockMode.DockAreaRight && m_parentDockArea.AllowDockRight)));
            panelDockRight.ShowNoActivate(panelDockRight.AllowDrop);
            if (panelDockRight.AllowDrop)
                panelDockRight.BackgroundImage = s_imageDockRight;


            // Only the zone cross uses the background panel and the middle arrow; edge modes hide
            // both.
            if (ButtonMode == FormDockMode.DockZoneHandler)
            {
                panelDockBackground.Visible = true;
                panelDockBackground.SetTransparentBackgroundImage(s_imageDockBackground, new Point(1, 1));


                // DockZoneContentsSupportsDragDrop can fill this through the ref argument; when it
                // stays null, the middle arrow keeps its current image.
                Image aImage = null;


                //check to see if the parent DockZone contents supports the IInteractiveDragDropActions
                // if it doesn't support this, it won't accept drag and drop
                if (m_parentDockZone != null && m_bMiddleEnabled)
                {
                    panelDockMiddle.Enabled = m_parentDockZone.DockZoneContentsSupportsDragDrop(ref aImage);
                }
                else
                    panelDockMiddle.Enabled = false;

                if (panelDockMiddle.Enabled)
                {
                    panelDockMiddle.Visible = true;

                    if (aImage != null)
                        panelDockMiddle.BackgroundImage = aImage;

                    panelDockMiddle.AllowDrop = true;
                }
                else
                {
                    // The image is cleared together with hiding, so a later enable without a
                    // supplied image shows no stale picture.
                    panelDockMiddle.BackgroundImage = null;
                    panelDockMiddle.Visible = false;
                }
            }
            else
            {
                panelDockBackground.Visible = false;
                panelDockMiddle.Visible = false;
            }

            // The form is moved before it is shown, so it appears directly at its new place.
            UpdatePositionForParent();
            this.ShowNoActivate(true);
            

        }

        public void UpdatePosition()
        {
            UpdatePositionForParent();
        }

        /// <summary>
        /// Centres the form on the parent's screen rectangle along one axis and keeps it 5 pixels
        /// inside the chosen edge. For example, a parent at left 100, top 200 and height 400 with a
        /// form height of 100 gives DockAreaLeft X = 105 and Y = 200 + (400 - 100) / 2 = 350. Modes
        /// without a case leave the rectangle at (0,0).
        /// </summary>
        private void UpdatePositionForParent()
        {
            Rectangle rectSelfClient = this.ClientRectangle;
            Rectangle rectSelfScreen = this.RectangleToScreen(rectSelfClient);

            Rectangle rectParentClient = m_parent.ClientRectangle;

            Rectangle rectParentScreen = m_parent.RectangleToScreen(rectParentClient);
            
            Rectangle rectJustMove = new Rectangle(0, 0, rectSelfClient.Width, rectSelfClient.Height);
            
            switch (m_mode)
            {
                case FormDockMode.DockAreaLeft:
                    rectJustMove.X = rectParentScreen.Left + 5;
                    rectJustMove.Y = rectParentScreen.Top + (rectParentScreen.Height - rectSelfScreen.Height) / 2;
                    break;

                case FormDockMode.DockAreaRight:
                    rectJustMove.X = rectParentScreen.Right - rectSelfScreen.Width - 5;
                    rectJustMove.Y = rectParentScreen.Top + (rectParentScreen.Height - rectSelfScreen.Height) / 2;
                    break;

                case FormDockMode.DockAreaTop:
                    rectJustMove.X = rectParentScreen.Left + (rectParentScreen.Width - rectSelfScreen.Width) / 2;
                    rectJustMove.Y = rectParentScreen.Top + 5;
                    break;

                case FormDockMode.DockAreaBottom:
                    rectJustMove.X = rectParentScreen.Left + (rectParentScreen.Width - rectSelfScreen.Width) / 2;
                    // Unlike the other cases, this one subtracts this.Height, the full window
                    // height, rather than the client height on screen.
                    rectJustMove.Y = rectParentScreen.Bottom - this.Height - 5;
                    break;

                case FormDockMode.DockZoneHandler:
                    rectJustMove.X = rectParentScreen.Left + (rectParentScreen.Width - rectSelfScreen.Width) / 2;
                    rectJustMove.Y = rectParentScreen.Top + (rectParentScreen.Height - rectSelfScreen.Height) / 2;
                    
                    //At this point, it may be worth checking for collisions with other
                    //DockArrowForms...
                    m_parentDockArea.FixWindowRectCollisionsWithDockArrowForms(ref rectJustMove);
                    
                    break;
            }
            

            this.Location = new Point(rectJustMove.Left, rectJustMove.Top);
        }

        /// <summary>
        /// Clears the WS_BORDER window style bit on top of the base creation parameters.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~0x00800000;    // WS_BORDER
                return cp;
            }
        }

        /// <summary>
        /// BackColor and TransparencyKey are both green, so in edge modes only the single arrow
        /// panel is visible and its screen rectangle is returned. DockZoneHandler and DockNone fall
        /// to the default and return the whole client area.
        /// </summary>
        public Rectangle VisibleScreenRect
        {
            get
            {
                switch (Mode)
                {
                    case  DockArrowForm.FormDockMode.DockAreaLeft:
                        return panelDockLeft.RectangleToScreen(panelDockLeft.ClientRectangle);
                       
                    case DockArrowForm.FormDockMode.DockAreaRight:
                        return panelDockRight.RectangleToScreen(panelDockRight.ClientRectangle);
                        
                    case DockArrowForm.FormDockMode.DockAreaTop:
                        return panelDockTop.RectangleToScreen(panelDockTop.ClientRectangle);
                        
                    case DockArrowForm.FormDockMode.DockAreaBottom :
                        return panelDockBottom.RectangleToScreen(panelDockBottom.ClientRectangle);
                        
                    default:                         
                        return this.RectangleToScreen(this.ClientRectangle);
                }
               
            }
            
        }

        #endregion

        #region Private Methods

        private void DockArrowForm_DragEnter(object sender, DragEventArgs e)
        {
            VerifyDrag(sender, e);
        }

        private void DockArrowForm_DragDrop(object sender, DragEventArgs e)
        {

        }

        private void DockArrowForm_DragLeave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// An effect that is already Move is left as it is. Otherwise the effect becomes Move only
        /// when the drag data holds a DockTabPage under DockCore.TAB_DATA_ID, and None when it does
        /// not.
        /// </summary>
        private void VerifyDrag(object droppedtargert,DragEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
                return;


            //also calls to see if there is a tab underneath...
            DockTabPage staticDropped = e.Data.GetData(DockCore.TAB_DATA_ID) as DockTabPage;

            if ( staticDropped == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            e.Effect = DragDropEffects.Move;


            
        }

        /// <summary>
        /// Every arrow panel follows the same pattern: enter highlights it and draws outlines, drop
        /// performs the dock at that side, and leave clears all feedback.
        /// </summary>
        private void panelDockTop_DragEnter(object sender, DragEventArgs e)
        {
            PerformVisualFeedback(sender, e, DockStyle.Top, panelDockTop);
        }

        private void panelDockTop_DragDrop(object sender, DragEventArgs e)
        {
            PerformDragDrop(sender, e, DockStyle.Top, panelDockTop);
        }

        private void panelDockTop_DragLeave(object sender, EventArgs e)
        {
            ClearVisualFeedback();
        }

        /// <summary>
        /// Returns null unless the drag carries a DockTabPage that belongs to a DockArea. In zone
        /// mode the target is this form's parent zone; in edge modes it is the layout of the
        /// DockArea that owns the dragged tab page, not m_parentDockArea. The call to VerifyDrag
        /// also sets e.Effect as a side effect.
        /// </summary>
        private DockCore GetDockLayoutForDragEventArgs(object sender, DragEventArgs e)
        {
            DockCore LayoutDest = null;

            VerifyDrag(sender, e);

            if (e.Effect == DragDropEffects.Move)
            {
                DockTabPage aTabPage = e.Data.GetData(DockCore.TAB_DATA_ID) as DockTabPage;
                if (aTabPage != null)
                {
                    DockArea aDockArea = DockCore.GetDockArea(aTabPage);

                    if (aDockArea != null)
                    {

                        if (m_mode == FormDockMode.DockZoneHandler)
                        {
                            LayoutDest = m_parentDockZone;
                            
                        }
                        else
                        {
                            LayoutDest = aDockArea.DockAreaLayout; 
                        }

                    }
                }

            }
            return LayoutDest;
        }

        //make this public so the parent DockArea can clear this up if we leave the docking area without leaving a DockArrowForm
        public void ClearVisualFeedback()
        {
            panelDockLeft.DrawWithBorder = false;
            panelDockTop.DrawWithBorder = false;
            panelDockRight.DrawWithBorder = false;
            panelDockBottom.DrawWithBorder = false;
            panelDockMiddle.DrawWithBorder = false;

            if (m_feedbackForms.Count > 0)
            {
                for (int i = m_feedbackForms.Count - 1; i >= 0; i--)
                {
                    FeedbackForm aFeedback = m_feedbackForms.Item(i);

                    aFeedback.Dispose();

                    m_feedbackForms.RemoveAt(i);

                    m_parentDockArea.Focus();
                }
            }
        }






        /// <summary>
        /// Maps a dock side to its arrow panel and highlights it as if the pointer had entered that
        /// arrow; DockStyle.Fill uses the middle arrow, and any other style is ignored.
        /// </summary>
        public void PerformDragVisualFeedback(object sender, DragEventArgs e, DockStyle DockLocation)
        {
            switch (DockLocation)
            {
                case DockStyle.Left:
                    PerformVisualFeedback(sender, e, DockLocation, panelDockLeft);
                    break;

                case DockStyle.Top:
                    PerformVisualFeedback(sender, e, DockLocation, panelDockTop);
                    break;

                case DockStyle.Right:
                    PerformVisualFeedback(sender, e, DockLocation, panelDockRight);
                    break;

                case DockStyle.Bottom:
                    PerformVisualFeedback(sender, e, DockLocation, panelDockBottom);
                    break;

                case DockStyle.Fill:
                    PerformVisualFeedback(sender, e, DockLocation, panelDockMiddle);
                    break;

                default:
                    //do nothing
                    break;
            }
        }

        /// <summary>
        /// Same as ClearVisualFeedback.
        /// </summary>
        public void ClearDragVisualFeedback()
        {
            ClearVisualFeedback();
        }

        //also hooked into the visual windows for the DockZone drags...  kind of odd, but hey it provides consistency.
        Panel m_previousFeedbackPanel = null;

        /// <summary>
        /// The panel is highlighted before the drag data is checked, so an arrow shows its border
        /// even for data that cannot be docked. When the pointer sweeps from one arrow to another,
        /// the outlines for the old arrow are cleared first. The last highlighted panel is kept in
        /// m_previousFeedbackPanel, which ClearVisualFeedback does not reset. Outlines and the
        /// event only follow when the drag resolves to a destination layout.
        /// </summary>
        private void PerformVisualFeedback(object sender, DragEventArgs e, DockStyle DockLocation, SpecialPanelAlt FeedbackPanel)
        {
            if(FeedbackPanel!=null)
            {
                if (m_previousFeedbackPanel != null && m_previousFeedbackPanel != FeedbackPanel)
                {
                    //clear out old form if they swept across the buttons
                    ClearVisualFeedback();
                }

                m_previousFeedbackPanel = FeedbackPanel;

                FeedbackPanel.DrawWithBorder = true;
            }

            DockCore aDockLayout = GetDockLayoutForDragEventArgs(sender, e);

            if (aDockLayout != null)
            {

                #region Fire DragDropElementsHighlighting event


                try
                {
                    if (DragDropElementsHighlighting != null)
                        DragDropElementsHighlighting(this, FeedbackPanel);

                }
                catch (Exception exEvents)
                {
                    TraceTopics.Docking.exception(exEvents, "Exception caught when invoking DragDropElementsHighlighting event.");
                }


                #endregion


                //only keep one instance of the feedback form guys around
                if (m_feedbackForms.Count == 0)
                {
                    // The rectangles come from the destination layout for this side, with the same
                    // 25.0M value that PerformDragDrop passes to its split calls.
                    Rectangle[] aArrayRects = aDockLayout.GetRectanglesForDragOperation(DockLocation, 25.0M);

                    if (aArrayRects != null && aArrayRects.Length > 0)
                    {
                        for (int i = 0; i < aArrayRects.Length; i++)
                        {
                            FeedbackForm aFeedback = new FeedbackForm();
                            

                            m_feedbackForms.Add(aFeedback);

                            aFeedback.Location = new Point(aArrayRects[i].X, aArrayRects[i].Y);
                            aFeedback.Height = aArrayRects[i].Height;
                            aFeedback.Width = aArrayRects[i].Width;
                            // A disabled form receives no mouse or keyboard input, so the outline
                            // cannot take part in the drag.
                            aFeedback.Enabled = false;
                            aFeedback.ShowNoActivate();
                        }

                        // The arrows go back above the new outline: where TopMost is not kept (Mono
                        // without a window manager) the outline covered the arrow under the pointer,
                        // and the drag left and re-entered it on every move.
                        WindowHelper.ShowNoActivate(this, true);
                    }
                }

            }

        }

        /// <summary>
        /// Resolves the destination before EndDragOperation and ClearVisualFeedback run, then
        /// restructures the layout while redraw of the DockArea is locked. The finally block
        /// restores the default cursor even if the restructure throws. When no destination
        /// resolves, only the feedback is cleared.
        /// </summary>
        private void PerformDragDrop(object sender, DragEventArgs e, DockStyle DockLocation,System.Windows.Forms.Panel FeedbackPanel)
        {
            try
            {
                m_parentDockArea.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                DockCore aToParentLayout = GetDockLayoutForDragEventArgs(sender, e);
                m_parentDockArea.EndDragOperation();
                ClearVisualFeedback();

                ControlRedrawLock aLockRedraw = new ControlRedrawLock(m_parentDockArea);
                using (aLockRedraw)
                {

                    if (aToParentLayout != null)
                    {
                        DockLayout aInsertLayout = null;
                        DockZone aInsertDockZone = null;

                        if (m_mode == FormDockMode.DockZoneHandler)
                        {
                            #region Split/insert DockZone with existing DockZone

                            // In zone mode the layout that contains the zone is split next to it:
                            // false places the new part before the zone (top or left) and true
                            // places it after (bottom or right). Fill does no split and drops the
                            // tab page into the existing zone.
                            DockLayout aDockLayoutParent = m_parentDockArea.GetDockLayoutForDockZone(m_parentDockZone);

                            aInsertDockZone = m_parentDockZone;
                            switch (DockLocation)
                            {
                                case DockStyle.Top:

                                    aInsertLayout = aDockLayoutParent.SplitVertical(aInsertDockZone,
                                        false, 25.0M);
                                    break;

                                case DockStyle.Bottom:

                                    aInsertLayout = aDockLayoutParent.SplitVertical(aInsertDockZone,
                                        true, 25.0M);
                                    break;

                                case DockStyle.Fill:
                                    aInsertDockZone = m_parentDockZone;
                                    break;

                                case DockStyle.Left:

                                    aInsertLayout = aDockLayoutParent.SplitHorizontal(aInsertDockZone,
                                        false, 25.0M);
                                    break;

                                case DockStyle.Right:

                                    aInsertLayout = aDockLayoutParent.SplitHorizontal(aInsertDockZone,
                                        true, 25.0M);
                                    break;
                            }

                            #endregion

                        }
                        else
                        {
                            #region Add DockManager to DockArea for fill layout

                            //we're working with a DockArea
                            //we need to handle the cast different
                            DockLayout aFromLayout = aToParentLayout as DockLayout;

                            if (aFromLayout != null)
                            {
                                switch (DockLocation)
                                {
                                    case DockStyle.Top:
                                        aInsertLayout = aFromLayout.SplitVertical(null,
                                            false, 25.0M);
                                        break;

                                    case DockStyle.Bottom:

                                        aInsertLayout = aFromLayout.SplitVertical(null,
                                            true, 25.0M);
                                        break;

                                    case DockStyle.Left:
                                        aInsertLayout = aFromLayout.SplitHorizontal(null,
                                            false, 25.0M);

                                        break;

                                    case DockStyle.Right:
                                        aInsertLayout = aFromLayout.SplitHorizontal(null,
                                            true, 25.0M);

                                        break;
                                }
                            }
                            #endregion
                        }

                        //now we need to add it to the zone

                        if (aInsertLayout != null)
                        {
                            // After a split, the new empty zone replaces the zone chosen above, so
                            // the tab page goes into the new pane rather than the existing zone.
                            aInsertDockZone = aInsertLayout.GetNewDockZone(string.Empty);
                            aInsertLayout.InsertDockZone(aInsertDockZone, -1);
                        }


                        //this function appended our DockTabPage to the new container
                        if (aInsertDockZone != null)
                            aInsertDockZone.AppendDockZoneItemToDockZone(sender, e, true);

                        //resize remaining proportionally
                        bool bAnyFailures = false;

                        // Rescales the whole DockArea layout after the insert, so the remaining
                        // panes take up the space proportionally.
                        m_parentDockArea.DockAreaLayout.ScaleDockCoreHeightAndWidthsToParent(true, ref bAnyFailures);


                    }//Layout != null


                }//end of Locks
            }
            finally
            {
                // Runs whether or not the drop succeeded, so the wait cursor set at the start is
                // never left on the DockArea.
                m_parentDockArea.Cursor = System.Windows.Forms.Cursors.Default;
            }

        }

        private void panelDockMiddle_DragEnter(object sender, DragEventArgs e)
        {
            PerformVisualFeedback(sender, e, DockStyle.Fill, panelDockMiddle);
        }

        private void panelDockMiddle_DragDrop(object sender, DragEventArgs e)
        {
            PerformDragDrop(sender, e, DockStyle.Fill, panelDockMiddle);
        }

        private void panelDockMiddle_DragLeave(object sender, EventArgs e)
        {
            ClearVisualFeedback();
        }

        private void panelDockRight_DragEnter(object sender, DragEventArgs e)
        {
            PerformVisualFeedback(sender, e, DockStyle.Right, panelDockRight);
        }

        private void panelDockRight_DragDrop(object sender, DragEventArgs e)
        {
            PerformDragDrop(sender, e, DockStyle.Right, panelDockRight);
        }

        private void panelDockRight_DragLeave(object sender, EventArgs e)
        {
            ClearVisualFeedback();
        }

        private void panelDockBottom_DragEnter(object sender, DragEventArgs e)
        {
            PerformVisualFeedback(sender, e, DockStyle.Bottom, panelDockBottom);
        }

        private void panelDockBottom_DragDrop(object sender, DragEventArgs e)
        {
            PerformDragDrop(sender, e, DockStyle.Bottom, panelDockBottom);
        }

        private void panelDockBottom_DragLeave(object sender, EventArgs e)
        {
            ClearVisualFeedback();
        }

        private void panelDockLeft_DragEnter(object sender, DragEventArgs e)
        {
            PerformVisualFeedback(sender, e, DockStyle.Left, panelDockLeft);
        }

        private void panelDockLeft_DragDrop(object sender, DragEventArgs e)
        {
            PerformDragDrop(sender, e, DockStyle.Left, panelDockLeft);
        }

        private void panelDockLeft_DragLeave(object sender, EventArgs e)
        {
            ClearVisualFeedback();
        }  

        #endregion
    }
}
