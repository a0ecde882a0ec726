/*
 * Shows one fax document in a child window: a thumbnail page list, a LEADTOOLS viewer for the
 * selected page, and toolbars and a menu built from action objects. Each page lives twice, as a
 * stored page in _faxFile and as a FaxViewPage in _pageList holding a display-oriented image and
 * an annotation container, so every add, insert, move and delete updates both. Annotations stay
 * editable objects until Realize paints them into raster copies for thumbnails, printing, export
 * and sending, or into the page image on save. Viewer mouse input goes through one current
 * designer taken from a table of annotation templates.
 */
using PELMEDEX.ThinFax.Config;
using PELMEDEX.ThinFax.Desktop;
using PELMEDEX.ThinFax.Framework;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.Windows.Forms;
using Leadtools;
using Leadtools.Annotations;
using Leadtools.Codecs;
using Leadtools.ImageProcessing;
using Leadtools.WinForms;
using PELMEDEX.ThinFax.Resources;
using PELMEDEX.ThinFax.Login;
using PELMEDEX.IO;
using PELMEDEX.ThinClient.Common;
using Action = PELMEDEX.ThinClient.Common.Action;

namespace PELMEDEX.ThinFax.MainForm
{
	public class ViewForm : FrameworkViewForm
	{
        /// <summary>
        /// Used when no saved datestamp format exists; "d" is the .NET standard short-date pattern,
        /// so a new datestamp shows only the date, formatted by the current culture.
        /// </summary>
        private const string DEFAULT_DATESTAMP_FORMAT = "d";
        /// <summary>
        /// Settings keys for the annotation toolbar layout: AnnToolbar_SettingsChanged writes the
        /// show-text flag and shown-button order, and CreateAnnotationToolbar and
        /// GetSavedAnnotationButtons read them back when a window is built.
        /// </summary>
        private const string _annToolbarShowTextKey = @"ViewForm\Annotation Toolbar Show Text";
        private const string _annToolbarButtonOrderKey = @"ViewForm\Annotation Toolbar Button Order";
        /// <summary>
        /// Settings keys for the main toolbar layout, written by Toolbar_SettingsChanged and read
        /// by CreateMainToolbar and GetSavedToolbarButtons, so every window opens with the last
        /// saved layout.
        /// </summary>
        private const string _toolbarShowTextKey = @"ViewForm\Toolbar Show Text";
        private const string _toolbarButtonOrderKey = @"ViewForm\Toolbar Button Order";

        /// <summary>
        /// Owner window: supplies the text shown after the document name in the title, carries out
        /// application-wide commands (new, open, exit, help, options) and raises
        /// AnnotationDefaultsChanged.
        /// </summary>
        private MainForm _mainForm = null;

        /// <summary>
        /// Stored form of the document: pages in their saved orientation with IDs and attributes.
        /// It is what gets loaded, saved and sized for printing, while _pageList holds the rotated
        /// copies shown on screen.
        /// </summary>
        private PELMEDEX.IceLib.UnifiedMessaging.FaxFile _faxFile = new PELMEDEX.IceLib.UnifiedMessaging.FaxFile();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.StatusStrip _statusStrip;
        /// <summary>
        /// Thumbnail list; every item is a FaxViewPage, and the selected item decides which page
        /// the viewer shows and which annotation container the designers act on.
        /// </summary>
        private FaxPageListBox _pageList;

        //---Fax Page Image Viewer---
        private Leadtools.WinForms.RasterImageViewer _faxViewer;
        /// <summary>
        /// Paint settings handed to the viewer; UpdateFaxRendering switches grayscale and invert
        /// bits on this value and assigns it back to the viewer so the change takes effect.
        /// </summary>
        private RasterPaintProperties _paintProperties = Leadtools.RasterPaintProperties.Default;

        //---Fax Page Image Viewer Annotations---
        private Leadtools.Annotations.AnnDesigner _designer = null;

        /// <summary>
        /// Seven tool templates, rebuilt by InitializeAnnotationTemplates at construction and
        /// whenever annotation defaults change; the int fields below hold their slot numbers.
        /// </summary>
        private FaxAnnotationTemplate[] _annotationTemplates = null;
        /// <summary>
        /// Slot numbers in _annotationTemplates, set to 0 through 6 by
        /// InitializeAnnotationTemplates; slot 0 (select) holds no object and no designers.
        /// </summary>
        private int _selectAnnotationTemplate;
        private int _rectangleAnnotationTemplate;
        private int _lineAnnotationTemplate;
        private int _freehandAnnotationTemplate;
        private int _textAnnotationTemplate;
        private int _stampAnnotationTemplate;
        private int _datestampAnnotationTemplate;
        /// <summary>
        /// Copy of the template last activated; _annotationTemplateIdx is its slot and is reused to
        /// bring back the same tool after page switches, deletions and reloaded defaults.
        /// </summary>
        private FaxAnnotationTemplate _activeAnnotation = new FaxAnnotationTemplate();
        private int _annotationTemplateIdx = 0;

        /// <summary>
        /// Set on every viewer mouse-down and cleared on mouse-up, or when a click opens a dialog
        /// or places an object; while set, mouse moves skip hover hit-tests and cursor changes.
        /// </summary>
        private bool _bMouseCaptured = false;
        /// <summary>
        /// True during a rubber-band selection drag; the mouse handlers then draw the inverted
        /// frame instead of passing events to the designer.
        /// </summary>
        private bool _bPerformingSelection = false;
        /// <summary>
        /// Extra tolerance in pixels when hit-testing annotation objects; the next field is the
        /// tolerance for edit-designer control points, where zero adds no margin around each point.
        /// </summary>
        private static int _hitTestBuffer = 2;
        private static int _controlPointsHitTestBuffer = 0;

        /// <summary>
        /// Selection rectangle in viewer client pixels; during a drag the anchor stays at the press
        /// point, so width and height go negative when the mouse moves left or up.
        /// </summary>
        private Rectangle _selectionRect = Rectangle.Empty;
        /// <summary>
        /// Single control point style (set in the constructor) that StartEdit copies into every
        /// slot of each edit designer, so all handles look alike.
        /// </summary>
        private AnnRectangleControlPoint _controlPoint = null;

        /// <summary>
        /// Bundles a tool's prototype object with the draw designer that creates new objects and
        /// the edit designer used when an existing object of the same runtime type is selected.
        /// </summary>
        private struct FaxAnnotationTemplate
        {
            /// <summary>
            /// Prototype the draw designer clones; its runtime type is also the key StartEdit uses
            /// to find the edit designer for a clicked object.
            /// </summary>
            public Leadtools.Annotations.AnnObject Object;
            public Leadtools.Annotations.AnnDrawDesigner DrawDesigner;
            public Leadtools.Annotations.AnnEditDesigner EditDesigner;

            /// <summary>
            /// Stores the three parts as given; slot 0 passes nulls for all three.
            /// </summary>
            public FaxAnnotationTemplate(Leadtools.Annotations.AnnObject obj, Leadtools.Annotations.AnnDrawDesigner drawDesigner, Leadtools.Annotations.AnnEditDesigner editDesigner)
            {
                this.Object = obj;
                this.DrawDesigner = drawDesigner;
                this.EditDesigner = editDesigner;
            }
        }//struct FaxAnnotationTemplate

		//---Actions---
        //These actions are anonymous especially for the context menus, but can
        //be name the same to make code easier in the DoAction location.
        private int _nCurrentPrintPage = 0;
        /// <summary>
        /// Chooses how PrintFax starts a job: straight to the default printer, through the print
        /// dialog, or in a preview window.
        /// </summary>
        private enum FaxPrintOperation
        {
            Immediate = 0,
            Prompt,
            Preview
        }//enum FaxPrintOperation
        /// <summary>
        /// Preview states used as bit flags: 3 keeps the bit of InPrintPreview (1) set, so the mask
        /// test in _printDocument_PrintPage treats both preview states alike and skips printer
        /// margins.
        /// </summary>
        private enum FaxPrintPreviewState
        {
            None = 0,
            InPrintPreview = 1,
            HasPrintedInPrintPreview = 3
        }//enum FaxPrintPreviewState
        /// <summary>
        /// Set to InPrintPreview by PrintFax for a preview, moved to HasPrintedInPrintPreview by
        /// the first rendered page, and reset by BeginPrint when the preview dialog starts a real
        /// print.
        /// </summary>
        private FaxPrintPreviewState _printPreviewState = FaxPrintPreviewState.None;

        private string _faxDocumentName = string.Empty;     // Our name for documents that exist in memory or do not currently have a file backing (name from filename should not include extension)
        private string _faxFilename = string.Empty;         // Fully qualified path of images that are backed by a real file
        private bool _bPageListModified = false;            // True if there were changes made to the list of pages

        /// <summary>
        /// Main toolbar; CreateMainToolbar fills it with the ten actions returned by
        /// InitializeActions.
        /// </summary>
        private ActionsToolStrip _faxToolbar2 = null;
		/// <summary>
		/// Commands shared by the toolbar, main menu and page context menu; each raises ButtonClick
		/// into FaxViewerAction_ButtonClick, which tells them apart by reference.
		/// </summary>
		private FaxViewAction _newFaxAction = null;
		private FaxViewAction _openFaxAction = null;
		private FaxViewAction _closeFaxAction = null;
		private FaxViewAction _saveFaxAction = null;
		private FaxViewAction _sendFaxAction = null;
		private FaxViewAction _printFaxAction = null;
        private FaxViewAction _promptPrintFaxAction = null;
        private FaxViewAction _previewPrintFaxAction = null;
		private FaxViewAction _zoomInAction = null;
		private FaxViewAction _zoomOutAction = null;
		private FaxViewAction _rotateLeftAction = null;
		private FaxViewAction _rotateRightAction = null;
		private FaxViewAction _invertAction = null;
        private FaxViewAction _grayscaleAction = null;
        private FaxViewAction _exitAction = null;
        private FaxViewAction _saveAsAction = null;
        private FaxViewAction _optionsAction = null;
        private FaxViewAction _insertPageAction = null;
        private FaxViewAction _exportPageAction = null;

		private FaxViewAction _fitWidthAction = null;
		private FaxViewAction _fitPageAction = null;
        private FaxViewAction _deletePageAction = null;

        private FaxViewAction _helpContentsAction = null;
        private FaxViewAction _helpIndexAction = null;
        private FaxViewAction _I3HomeAction = null;
        private FaxViewAction _I3SupportAction = null;
        private FaxViewAction _I3CommunityAction = null;
        private FaxViewAction _I3FeedbackAction = null;
        private FaxViewAction _helpAboutAction = null;

		/// <summary>
		/// Annotation toolbar and its seven checkable tool actions; AnnotationToolbar_ButtonClick
		/// keeps exactly one of them checked, like radio buttons.
		/// </summary>
		private ActionsToolStrip _annotationToolbar = null;
		private FaxViewAction _annSelectAction = null;
		private FaxViewAction _annRectangleAction = null;
		private FaxViewAction _annLineAction = null;
		private FaxViewAction _annFreehandAction = null;
		private FaxViewAction _annTextAction = null;
		private FaxViewAction _annStampAction = null;
		private FaxViewAction _annDatestampAction = null;

        /// <summary>
        /// Context menus: the first opens on right-click over an annotation the designer can edit,
        /// the second on right-click over a thumbnail.
        /// </summary>
        private AnnotationObjectMenu _annContextMenu = null;
        private ActionsContextMenuStrip _pageListMenu = null;

		//---Main Menu--
        private ActionsMenuStrip _mainMenu = null;

        //---Printing---

        private PrintDocument _printDocument = null;

        /// <summary>
        /// Button IDs a fresh main toolbar shows, in toolbar order; also the fallback when no saved
        /// order exists. Reads each action's ID, so it must run after InitializeActions.
        /// </summary>
        string[] GetDefaultToolbarButtons()
        {
            string[] defaultButtons = {
                                  _newFaxAction.ID,
                                  _openFaxAction.ID,
                                  _saveFaxAction.ID,
                                  _sendFaxAction.ID,
                                  _printFaxAction.ID,
                                  _zoomInAction.ID,
                                  _zoomOutAction.ID,
                                  _rotateLeftAction.ID,
                                  _rotateRightAction.ID,
                                  _invertAction.ID 
                              };
            return defaultButtons;
        }
        string[] GetSavedToolbarButtons()
        {
            // The fallback is an empty array, so a missing setting and an emptied button list both
            // end up showing the defaults.
            string[] savedButtons = LocalSettings.GetValues(_toolbarButtonOrderKey, new string[0]);
            if (savedButtons == null || savedButtons.Length == 0)
            {
                savedButtons = GetDefaultToolbarButtons();
            }
            return savedButtons;
        }

        /// <summary>
        /// Builds the main toolbar: the show-text flag comes from settings (true by default), all
        /// actions are added, the defaults are set before the saved list is applied, and
        /// SettingsChanged writes any customization back.
        /// </summary>
        void CreateMainToolbar(ActionCollection actions)
        {
            using (TraceTopics.MainForm.scope("CreateMainToolbar"))
            {
                _faxToolbar2 = new ActionsToolStrip();
                _faxToolbar2.Dock = System.Windows.Forms.DockStyle.Top;
                _faxToolbar2.ShowText = LocalSettings.GetValue( _toolbarShowTextKey, true );
                Controls.Add(_faxToolbar2);
                _faxToolbar2.Actions.Add(actions);
                string[] defaultButtons = GetDefaultToolbarButtons();
                string[] savedButtons = GetSavedToolbarButtons();
                // Default and shown lists are kept apart, so the toolbar can reset to the defaults
                // even after the user has saved a different layout.
                _faxToolbar2.DefaultButtons = defaultButtons;
                _faxToolbar2.SetShownButtons(savedButtons);

                _faxToolbar2.SettingsChanged += new EventHandler(Toolbar_SettingsChanged);
            }
        }

        /// <summary>
        /// Saves toolbar customization at once, so windows opened later start with the same layout.
        /// </summary>
        void Toolbar_SettingsChanged(object sender, EventArgs e)
        {
            LocalSettings.SetValue(_toolbarShowTextKey, _faxToolbar2.ShowText);
            LocalSettings.SetValues(_toolbarButtonOrderKey, _faxToolbar2.GetShownButtons());
        }
        /// <summary>
        /// Order matters: InitializeComponent creates the viewer and page list; templates must
        /// exist before SetActiveAnnotationTool, which with no page selected yet only records slot
        /// 0; actions must exist before toolbars, menus, the context menu and UpdateFaxRendering
        /// read them.
        /// </summary>
        public ViewForm(MainForm mainForm)
        {
            _mainForm = mainForm;
            InitializeComponent();
            InitializeAnnotationTemplates();
            SetActiveAnnotationTool(_selectAnnotationTemplate);

            // Edit handles are 8 by 8 pixel white squares with a one-pixel black border; StartEdit
            // puts this one instance into every control point slot.
            _controlPoint = new AnnRectangleControlPoint();
            _controlPoint.Pen = new AnnPen(Color.Black, new AnnLength(1, AnnUnit.Pixel));
            _controlPoint.Brush = new AnnSolidBrush(Color.White);
            _controlPoint.Size = new AnnSize(8f, 8f, AnnUnit.Pixel);

            // Layout is suspended while the two toolbars and the menu are added, so docking is
            // worked out once at ResumeLayout.
            SuspendLayout();
            ActionCollection faxActions = InitializeActions();
            ActionCollection annotationActions = InitializeAnnotationActions();
            CreateAnnotationToolbar(annotationActions);
            CreateMainToolbar(faxActions);
            CreateMainMenu();

            this.Icon = Misc.MDIChildIcon;
            // Adds the shared connection status item to this window's status bar.
            _statusStrip.Items.Add(new PELMEDEX.ThinFax.Login.ConnectionStripItem(this));

            ResumeLayout();
            _annContextMenu = new AnnotationObjectMenu(this);
            // Thumbnail right-click menu: rotate left and right, delete, and invert, the same
            // action objects the toolbar and menu use, so their enabled and checked states stay in
            // step.
            _pageListMenu = new ActionsContextMenuStrip();
            _pageListMenu.Actions.Add(_rotateLeftAction);
            _pageListMenu.Actions.Add(_rotateRightAction);
            SeparatorAction separator1 = new SeparatorAction();
            separator1.Visible = true;
            _pageListMenu.Actions.Add(separator1);
            _pageListMenu.Actions.Add(_deletePageAction);
            SeparatorAction separator2 = new SeparatorAction();
            separator2.Visible = true;
            _pageListMenu.Actions.Add(separator2);
            _pageListMenu.Actions.Add(_invertAction);

            // UseDpi makes painting take the image's X and Y resolutions into account; it is set
            // before UpdateFaxRendering hands the properties to the viewer.
            _paintProperties.UseDpi = true;
            UpdateFaxRendering();

            // Untitled name: the localized base name and the number of framework forms, e.g. base
            // name B with three forms open gives "B 3". LoadFax and SaveFax replace it with the
            // file name.
            _faxDocumentName = string.Format("{0} {1}", Localization.LoadString("NEW_FILE_BASENAME"), FrameworkContext.Forms.Count.ToString());
            // Title is the localized format filled with the document name and the main form's own
            // title.
            this.Text = string.Format(Localization.LoadString("VIEW_TITLE_FORMAT"), _faxDocumentName, _mainForm.Text);
            // When the main form reports new annotation defaults, OnAnnotationDefaultsChanged
            // rebuilds the templates and reactivates the current tool.
            _mainForm.AnnotationDefaultsChanged += new EventHandler(OnAnnotationDefaultsChanged);
        }

        /// <summary>
        /// On explicit disposal releases the template prototypes, the fax file and each page's
        /// resources, empties the list, then disposes designer components; base.Dispose runs on
        /// both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TraceTopics.MainForm.verbose("ViewForm.Dispose");

                DisposeAnnotationTemplates();
                if (_faxFile != null)
                {
                    _faxFile.Dispose();
                }
                if (_pageList != null)
                {
                    foreach (FaxViewPage page in _pageList.Items)
                    {
                        page.Dispose();
                    }
                    _pageList.Items.Clear();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewForm));
            Leadtools.WinForms.RasterMagnifyGlass rasterMagnifyGlassOne = new Leadtools.WinForms.RasterMagnifyGlass();

            _mainMenu = new ActionsMenuStrip();
            this.SuspendLayout();
            //
            // _mainMenu
            // 
            this._mainMenu.ClickThrough = true;
            resources.ApplyResources(this._mainMenu, "_mainMenu");
            this._mainMenu.Name = "_mainMenu";

            //
            // _printDocument
            // 
            this._printDocument = new System.Drawing.Printing.PrintDocument();
            this._printDocument.PrintPage +=
                new PrintPageEventHandler(_printDocument_PrintPage);
            this._printDocument.BeginPrint += 
                new PrintEventHandler(_printDocument_BeginPrint);

            //
            // _statusStrip
            //
            this._statusStrip = new System.Windows.Forms.StatusStrip();
            resources.ApplyResources(this._statusStrip, "_statusStrip");
            this._statusStrip.Name = "_statusStrip";
            this._statusStrip.ShowItemToolTips = true;
            //
            // _faxViewer
            // 
            this._faxViewer = new Leadtools.WinForms.RasterImageViewer();
            this._faxViewer.AnimateFloater = true;
            this._faxViewer.AnimateRegion = true;
            this._faxViewer.AutoDisposeImages = false;
            this._faxViewer.AutoResetScaleFactor = true;
            this._faxViewer.AutoResetScrollPosition = true;
            resources.ApplyResources(this._faxViewer, "_faxViewer");
            this._faxViewer.BackColor = System.Drawing.SystemColors.Window;
            this._faxViewer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._faxViewer.CenterMode = Leadtools.WinForms.RasterViewerCenterMode.None;
            this._faxViewer.DoubleBuffer = true;
            this._faxViewer.FloaterImage = null;
            this._faxViewer.FloaterPosition = new System.Drawing.Point(0, 0);
            this._faxViewer.FloaterVisible = true;
            this._faxViewer.FrameColor = System.Drawing.Color.Black;
            this._faxViewer.FrameIsPartOfView = true;
            this._faxViewer.FrameShadowColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
            this._faxViewer.FrameShadowIsPartOfView = true;
            this._faxViewer.Image = null;
            this._faxViewer.InteractiveMode = Leadtools.WinForms.RasterViewerInteractiveMode.None;
            this._faxViewer.InteractiveRegionCombineMode = Leadtools.RasterRegionCombineMode.Set;
            this._faxViewer.InteractiveRegionType = Leadtools.WinForms.RasterViewerInteractiveRegionType.Rectangle;
            rasterMagnifyGlassOne.Border3DStyle = System.Windows.Forms.Border3DStyle.Raised;
            rasterMagnifyGlassOne.BorderColor = System.Drawing.Color.Black;
            rasterMagnifyGlassOne.BorderWidth = 1;
            rasterMagnifyGlassOne.Crosshair = Leadtools.WinForms.RasterMagnifyGlassCrosshair.Fine;
            rasterMagnifyGlassOne.CrosshairColor = System.Drawing.Color.Black;
            rasterMagnifyGlassOne.CrosshairWidth = 1;
            rasterMagnifyGlassOne.RoundRectangleEllipseSize = new System.Drawing.Size(20, 20);
            rasterMagnifyGlassOne.ScaleFactor = 2F;
            rasterMagnifyGlassOne.Shape = Leadtools.WinForms.RasterMagnifyGlassShape.Ellipse;
            rasterMagnifyGlassOne.Size = new System.Drawing.Size(150, 150);
            this._faxViewer.MagnifyGlass = rasterMagnifyGlassOne;
            this._faxViewer.Name = "_faxViewer";
            this._faxViewer.ScaleFactor = 1;
            this._faxViewer.SizeMode = Leadtools.WinForms.RasterViewerSizeMode.FitWidth;
            this._faxViewer.TransformChanged += new System.EventHandler(this._faxViewer_TransformChanged);
            this._faxViewer.PostTransformPaint += new System.Windows.Forms.PaintEventHandler(this._faxViewer_PostTransformPaint);
            this._faxViewer.MouseMove += new System.Windows.Forms.MouseEventHandler(this._faxViewer_MouseMove);
            this._faxViewer.MouseDown += new System.Windows.Forms.MouseEventHandler(this._faxViewer_MouseDown);
            this._faxViewer.MouseUp += new System.Windows.Forms.MouseEventHandler(this._faxViewer_MouseUp);
            this._faxViewer.KeyDown += new System.Windows.Forms.KeyEventHandler(this._faxViewer_KeyDown);

            //
            // _pageList
            // 
            this._pageList = new PELMEDEX.ThinFax.MainForm.FaxPageListBox();
            this._pageList.AllowDrop = true;
            this._pageList.AllowReorder = true;
            this._pageList.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this._pageList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this._pageList, "_pageList");
            this._pageList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._pageList.Name = "_pageList";
            this._pageList.MouseDown += new MouseEventHandler(_pageList_MouseDown);
            this._pageList.PageInserted +=
                new PELMEDEX.ThinFax.MainForm.FaxPageListBox.PageInsertedEvent(
                    this._pageList_PageInserted);
            this._pageList.SelectedIndexChanged +=
                new EventHandler(this._pageList_SelectedIndexChanged);
            this._pageList.PageMoved +=
                new PELMEDEX.ThinFax.MainForm.FaxPageListBox.PageMovedEvent(
                    this._pageList_PageMoved);
            this._pageList.DrawItem += 
                new DrawItemEventHandler(_pageList_DrawItem);

            //
            // ViewForm
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._faxViewer);
            this.Controls.Add(this._pageList);
            this.Controls.Add(this._statusStrip);
            this.MainMenuStrip = this._mainMenu;
            this.Name = "ViewForm";
            this.Load += new System.EventHandler(this.OnLoad);
            this.Closing += new CancelEventHandler(ViewForm_Closing);
            this.HelpRequested += 
                new HelpEventHandler(ViewForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Only wraps the base close handling in a trace scope; saving is offered earlier, in
        /// ViewForm_Closing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            using (TraceTopics.MainForm.scope("ViewForm OnClosed")) {

                base.OnClosed(e);
            }
        }

        /// <summary>
        /// Handles Ctrl+C and Ctrl+V at form level to copy and paste whole pages. Ctrl+C with no
        /// selected page, Ctrl+V without the page format, and every other key go to the base
        /// handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if( keyData == (Keys.Control | Keys.C) )
            {
                // Copies the selected page's image only; annotation objects in the page's
                // container are not painted into the copy.
                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
                if( viewPage != null )
                {
                    // Copy page to the clipboard
                    using( RasterImage clipboardImage = (RasterImage) viewPage.PageImage.Clone() )
                    {
                        // Rotating by the negated display angle turns the copy back to the page's
                        // stored orientation, e.g. an East page (90) is rotated by -90.
                        int pageRotation = this.MapRotationToValue( viewPage.PageAttributes.Rotation );
                        if( pageRotation != 0 )
                        {
                            // Need to send the rotation opposite to move the annotation
                            // objects from their stored location to be oriented on the
                            // page properly
                            this.RotateImageAndAnnotations( clipboardImage, null, -pageRotation );
                        }

                        // Two formats go on the clipboard: the page format, which keeps the page
                        // attributes for pasting into a ViewForm, and a plain bitmap for other
                        // programs.
                        Image clipboardPageImage = clipboardImage.ConvertToGdiPlusImage();
                        FaxPageAttributes clipboardPageAttributes = viewPage.PageAttributes.Clone() as FaxPageAttributes;

                        IDataObject clipboardDataObject = new DataObject();

                        // Our custom format as a struct
                        FaxClipboardData fcd = new FaxClipboardData( clipboardPageImage, clipboardPageAttributes );
                        // The false argument stops the custom format from being converted to other
                        // formats automatically.
                        clipboardDataObject.SetData( FaxClipboardData.Format.Name, false, fcd );

                        // Standard bitmap format
                        clipboardDataObject.SetData( DataFormats.Bitmap, false, clipboardPageImage );

                        // With false as the second argument the data is not kept on the clipboard
                        // once the application exits.
                        Clipboard.SetDataObject( clipboardDataObject, false );
                    }
                    // Returning true marks the key as handled so it goes no further.
                    return true;
                }
            }
            else if( keyData == (Keys.Control | Keys.V) )
            {
                IDataObject data = Clipboard.GetDataObject();
                // Only the page format is accepted; a plain bitmap on the clipboard falls through
                // to the base handling.
                if( data.GetDataPresent( FaxClipboardData.Format.Name ) )
                {
                    FaxClipboardData fcd = data.GetData( FaxClipboardData.Format.Name ) as FaxClipboardData;

                    // The page is appended to the fax file first, then read back by its new index
                    // and ID, so the view copy is built from the same stored image and attributes.
                    _faxFile.AddPage( fcd.PageImage, fcd.PageAttributes );

                    int pageIndex = _faxFile.PageCount - 1;
                    string pageId = _faxFile.PageId( pageIndex );

                    // Use the constructor that takes a GDI+ image instead of a Leadtools RasterImage
                    // since this will do the fix up we need on the Image such as ensuring we have the
                    // correct resolution on the page
                    RasterImage image = new RasterImage( _faxFile.PageImage( pageIndex ) );
                    FaxPageAttributes pageAttributes = _faxFile.PageAttributes( pageId );

                    // Pasted data is in stored orientation, so a non-North page is turned to its
                    // display orientation, e.g. West maps to -90.
                    if (pageAttributes.Rotation != FaxRotation.North)
                    {
                        // Need to rotate the page to the appropriate waves
                        this.RotateImageAndAnnotations(image, null, MapRotationToValue(pageAttributes.Rotation));
                    }
                    // Added at the end of the list without changing the selection; the label uses
                    // the new page count, e.g. "page 4" when the fax now has four pages.
                    FaxViewPage viewPage = new FaxViewPage(string.Format(Localization.LoadString("LIST_PAGELABEL_FORMAT"), _faxFile.PageCount),
                        pageId, image, pageAttributes);

                    _pageList.Items.Add(viewPage);
                    // Marks the document changed so ViewForm_Closing offers to save.
                    _bPageListModified = true;
                    TraceTopics.MainForm.note("Added page {} to fax as item {}", pageId, pageIndex);
                    return true;
                }
            }

            return base.ProcessDialogKey( keyData );
        }

        /// <summary>
        /// Moves the viewer to the newly selected page: ends any running designer, resets the
        /// cursor, shows the image, takes the invert check from the page's color scheme, then
        /// rebinds the active tool to the new page's annotations.
        /// </summary>
        private void _pageList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_pageList.SelectedIndex >= 0)
            {
                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;

                // Make sure we don't display the anything while setting up the image
                _faxViewer.BeginUpdate();

                // Finish any outstanding annotation or selection operation
                EndDesigner();
                UpdateCursor(null, false);

                _faxViewer.Image = viewPage.PageImage;

                if (viewPage.PageAttributes != null)
                {
                    // Invert is stored per page, so its check follows the selection; grayscale
                    // applies to the whole form and is not touched here.
                    _invertAction.Checked = (viewPage.PageAttributes.ColorScheme == FaxColorScheme.Inverted);
                }
                UpdateFaxRendering();
                _faxViewer.EndUpdate();

                // Get the annotation view ready for the page
                SetActiveAnnotationTool(_annotationTemplateIdx);
            }
            // Delete is enabled only when a page is selected and more than one exists, so the fax
            // can't drop to zero pages; a one-page fax keeps it disabled.
            if (_pageList.SelectedIndex >= 0 && _pageList.Items.Count > 1)
            {
                _deletePageAction.Enabled = true;
            }
            else
            {
                _deletePageAction.Enabled = false;
            }
        }

        /// <summary>
        /// Owner-draws one thumbnail into an offscreen bitmap: a rounded tile with a 3-pixel lower
        /// edge in a second color, the page image with annotations scaled inside it, and a page
        /// number at the bottom, then copies the bitmap to the list.
        /// </summary>
        private void _pageList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // -1 is passed to the DrawItem event causing it to throw an exception. Let it slide.
            try
            {
                // The event can arrive with Index -1, making this indexer throw; the catch at the
                // end swallows that case and nothing is drawn.
                FaxViewPage viewPage = _pageList.Items[e.Index] as FaxViewPage;

                // Set up a memory bitmap and Graphics object used to double buffer the drawing
                Rectangle bounds = e.Bounds;
                // reduce painting by using a bitmap.
                Bitmap offscreen = new Bitmap(bounds.Width, e.Bounds.Height);
                // Everything is drawn off-screen first and blitted once, so the tile appears
                // without flicker.
                Graphics offgraphics = Graphics.FromImage(offscreen);

                // clear the background of the bitmap prior to drawing onto it
                offgraphics.Clear(((Control)sender).BackColor);
                offgraphics.SmoothingMode = SmoothingMode.AntiAlias;

                // Do our own foreground and background colors based
                // on whether the item is selected and whether the list has focus
                Color bgColor, fgColor, elseColor;
                elseColor = Color.Black;
                
                // Selected tiles are white with a light gray lower edge; unselected tiles use the
                // control-dark color for both, so their edge disappears.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    bgColor = Color.White;
                    fgColor = Color.LightGray;
                }
                else
                {
                    bgColor = Color.FromKnownColor(KnownColor.ControlDark);
                    fgColor = Color.FromKnownColor(KnownColor.ControlDark);
                }

                // create the rounded shape and paint it onto the bitmap
                Rectangle roundedRect = new Rectangle(
                    0,
                    0,
                    bounds.Width,
                    bounds.Height);
                // For a 150 by 200 item, the tile is 165 wide, starts at y 3 and is 197 high; the
                // extra width pushes the right-hand corners past the 150-pixel bitmap, where they
                // are clipped.
                roundedRect.Width += 15;
                roundedRect.Y += 3;
                roundedRect.Height -= 3;

                // First fill: the lower-edge color, shifted down 3 pixels.
                Region roundedRectangle = GetRoundedRect(roundedRect, 15);
                using (SolidBrush fgBrush = new SolidBrush(fgColor))
                {
                    offgraphics.FillRegion(fgBrush,
                                           roundedRectangle);
                }

                // Second fill: the same tile moved back up 3 pixels in the main color, leaving a
                // 3-pixel strip of the first color at the bottom.
                roundedRect.Y -= 3;
                roundedRectangle = GetRoundedRect(roundedRect, 15);
                using (SolidBrush bgBrush = new SolidBrush(bgColor))
                {
                    offgraphics.FillRegion(bgBrush,
                                           roundedRectangle);
                }
                // Width goes back to the item width before the image area and label are placed, so
                // neither extends past the visible bitmap.
                roundedRect.Width -= 15;

                // Set up our own raster paint properties that are necessary
                // for ensuring we display the fax image properly
                RasterPaintProperties props = RasterPaintProperties.Default;
                // Thumbnails are always scaled to gray whatever the viewer's grayscale setting,
                // and invert follows the page's own color scheme.
                props.PaintDisplayMode = RasterPaintDisplayModeFlags.ScaleToGray;

                if (viewPage.PageAttributes.ColorScheme == FaxColorScheme.Inverted)
                {
                    props.RasterOperation = RasterPaintProperties.NotSourceCopy;
                }

                // Find outer bounds of our viewable area - RectangleF version of roundedRect
                RectangleF boundsF = new RectangleF(roundedRect.Location, roundedRect.Size);
                // The image area is the tile inset by 20 pixels on each side; a 150 by 197 tile
                // gives a 110 by 157 area at (20, 20).
                boundsF.Inflate(-20, -20);

                // and isolate behind the scenes changes to the fax image, whether by the
                // viewer or unified messaging to prevent our triggering an update here
                using (RasterImage clone = (RasterImage)viewPage.PageImage.Clone())
                {
                    // Realize paints the annotations into the clone only, so the thumbnail shows
                    // them while the page keeps them as editable objects.
                    Realize(clone, viewPage.Annotations);
                    // RenderPageImage fits the image into the inset area with its aspect ratio
                    // kept and aligned to the area's top-left.
                    RenderPageImage(offgraphics, clone, props, boundsF);
                }

                // Draw the page number at the bottom.
                using (SolidBrush elseBrush = new SolidBrush(elseColor))
                {
                    // Page number is centered at the bottom of the tile and comes from list
                    // position (Index + 1), not from the label stored in the page.
                    using (StringFormat number = (StringFormat)StringFormat.GenericDefault.Clone())
                    {
                        number.LineAlignment = StringAlignment.Far;
                        number.Alignment = StringAlignment.Center;
                        offgraphics.DrawString(string.Format(Localization.LoadString("LIST_PAGELABEL_FORMAT"), (e.Index+1)),
                                               e.Font,
                                               elseBrush,
                                               roundedRect,
                                               number);
                    }
                }
                // Draw the image unscaled since it is already the appropriate size and scale factor
                e.Graphics.DrawImageUnscaled(offscreen, e.Bounds.X, e.Bounds.Y);
                // Both off-screen objects are disposed only on the normal path.
                offgraphics.Dispose();
                offscreen.Dispose();

                // Draw the focus rectangle if the item is focused
                e.DrawFocusRectangle();
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// Single handler for every command FaxViewAction. The tests are separate ifs comparing the
        /// sender by reference; since each action is a distinct object, only the matching branch
        /// runs.
        /// </summary>
        private void FaxViewerAction_ButtonClick(object sender, EventArgs e)
        {
            if (sender == _newFaxAction)
            {
                _mainForm.CreateNewFax();
            }

            if (sender == _openFaxAction)
            {
                _mainForm.OpenExistingFax();
            }

            if (sender == _closeFaxAction)
            {
                this.Close();
            }

            if (sender == _saveFaxAction)
            {
                SaveFax(false);
            }

            if (sender == _sendFaxAction)
            {
                SendFax();
            }

            if (sender == _printFaxAction)
            {
                PrintFax(FaxPrintOperation.Immediate);
            }

            if (sender == _promptPrintFaxAction)
            {
                PrintFax(FaxPrintOperation.Prompt);
            }

            if (sender == _previewPrintFaxAction)
            {
                PrintFax(FaxPrintOperation.Preview);
            }

            if (sender == _zoomInAction)
            {
                // Zoom in doubles the scale while it is below 10: starting at 1 it goes 2, 4, 8,
                // 16, and 16 is the last step because 8 still passes the test.
                if (_faxViewer.ScaleFactor < 10)
                {
                    _faxViewer.ScaleFactor *= 2;
                }
            }

            if (sender == _zoomOutAction)
            {
                // Zoom out halves the scale while it is above 0.2: from 1 it goes 0.5, 0.25,
                // 0.125, and then stops.
                if (_faxViewer.ScaleFactor > 0.2)
                {
                    _faxViewer.ScaleFactor /= 2;
                }
            }

            if (sender == _rotateLeftAction)
            {
                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;

                if (viewPage != null)
                {
                    // Turns the display image and its annotations together so objects stay over
                    // the same content.
                    this.RotateImageAndAnnotations(viewPage.PageImage, viewPage.Annotations, -90);

                    // Stored rotation steps back one of four codes and wraps, e.g. 2 becomes 1 and
                    // 0 becomes 3, keeping it in step with the -90 turn just applied.
                    int rotCode = (int)viewPage.PageAttributes.Rotation - 1;
                    if (rotCode < 0)
                    {
                        rotCode = 3;
                    }
                    viewPage.PageAttributes.Rotation = (FaxRotation)rotCode;

                    // Now spin the thumbnail
                    TraceTopics.MainForm.note("Refreshing thumbnail image for page {}", _pageList.SelectedIndex);
                    // Only the selected thumbnail is invalidated, so the list redraws that tile in
                    // its new orientation.
                    _pageList.Invalidate(_pageList.GetItemRectangle(_pageList.SelectedIndex));
                }
            }

            if (sender == _rotateRightAction)
            {
                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;

                if (viewPage != null)
                {
                    this.RotateImageAndAnnotations(viewPage.PageImage, viewPage.Annotations, 90);

                    // Stored rotation steps forward and wraps with modulo 4, e.g. 3 becomes 0.
                    int rotCode = ((int)viewPage.PageAttributes.Rotation + 1) % 4;
                    viewPage.PageAttributes.Rotation = (FaxRotation)rotCode;

                    // Now spin the thumbnail
                    TraceTopics.MainForm.note("Refreshing thumbnail image for page {}", _pageList.SelectedIndex);
                    _pageList.Invalidate(_pageList.GetItemRectangle(_pageList.SelectedIndex));
                }
            }

            if (sender == _invertAction)
            {
                // Toggles the check first, then UpdatePageInfo writes it to the selected page's
                // color scheme and UpdateFaxRendering changes how the viewer paints.
                _invertAction.Checked = !_invertAction.Checked;
                this.UpdatePageInfo();
                UpdateFaxRendering();

                if (_pageList.SelectedIndex >= 0)
                {
                    // Redraw the associated thumbnail as well
                    TraceTopics.MainForm.note("Refreshing thumbnail image for page {}", _pageList.SelectedIndex);
                    _pageList.Invalidate(_pageList.GetItemRectangle(_pageList.SelectedIndex));
                }

            }

            if (sender == _grayscaleAction)
            {
                // Grayscale is a display-only, form-wide toggle; it starts checked and changes no
                // page data.
                _grayscaleAction.Checked = !_grayscaleAction.Checked;
                UpdateFaxRendering();
            }

            if (sender == _exitAction)
            {
                _mainForm.ExitApplication();
            }

            if (sender == _saveAsAction)
            {
                SaveFax(true);
            }

            if (sender == _optionsAction)
            {
                // Options are opened only after VerifyConnection returns true.
                if (VerifyConnection())
                {
                    _mainForm.ConfigureOptions();
                }
            }

            if (sender == _insertPageAction)
            {
                // Inserted pages go through ImportPages, which loads every page of the chosen file
                // and asks which to add.
                OpenFileDialog fileBrowseDialog = new OpenFileDialog();
                fileBrowseDialog.Title = Localization.LoadString("INSERT_PAGE_DIALOG_TITLE");
                fileBrowseDialog.Filter = Localization.LoadString("IMPORT_IMAGE_FILTER");
                fileBrowseDialog.FilterIndex = 6;

                if (DialogResult.OK == fileBrowseDialog.ShowDialog(this))
                {
                    ImportPages(fileBrowseDialog.FileName);
                }
            }

            if (sender == _exportPageAction)
            {
                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;

                if (viewPage != null)
                {
                    // Suggest a filename to the user based on the parent fax filename or generic
                    // document name plus an index based on the selected page number
                    string exportFilename = null;
                    // Suggested export name uses the saved file name without extension, or the
                    // untitled name, plus the 1-based page number, through a localized format.
                    int pageNumber = _pageList.SelectedIndex + 1;
                    if (_faxFilename == string.Empty)
                    {
                        exportFilename = string.Format(Localization.LoadString("EXPORT_FILENAME_FORMAT"), _faxDocumentName, pageNumber);
                    }
                    else
                    {
                        exportFilename = string.Format(Localization.LoadString("EXPORT_FILENAME_FORMAT"), Path.GetFileNameWithoutExtension(_faxFilename), pageNumber);
                    }

                    bool promptForFilename = true;
                    RasterImageFormat exportFormat = RasterImageFormat.Unknown;
                    // Prompts again until the user picks a file that isn't read-only or cancels;
                    // cancelling ends the whole command.
                    while (promptForFilename)
                    {
                        TraceTopics.MainForm.note("Prompting for file name");

                        SaveFileDialog fileSaveDialog = new SaveFileDialog();
                        fileSaveDialog.OverwritePrompt = true;
                        fileSaveDialog.Title = Localization.LoadString("EXPORT_PAGE_DIALOG_TITLE");
                        fileSaveDialog.Filter = Localization.LoadString("EXPORT_IMAGE_FILTER");
                        fileSaveDialog.FileName = Path.GetFileNameWithoutExtension(exportFilename);
                        fileSaveDialog.DefaultExt = "tif";
                        fileSaveDialog.FilterIndex = 4;     // TIFF is the default selected option
                        // TIFF is assumed for each pass, but after OK the format is taken from the
                        // chosen extension instead.
                        exportFormat = RasterImageFormat.CcittGroup32Dim;

                        if (DialogResult.OK != fileSaveDialog.ShowDialog(this))
                        {
                            // User has cancelled the file save dialog
                            return;
                        }

                        // Known extensions are .bmp, .jpg, .gif, .tif and .png; any other gives
                        // RasterImageFormat.Unknown.
                        exportFormat = MapFileExtensionToImageFormat(Path.GetExtension(fileSaveDialog.FileName));
                        promptForFilename = false;
                        exportFilename = fileSaveDialog.FileName;

                        // Only an existing read-only file leads to the message and another prompt;
                        // other existing files are overwritten once the dialog has confirmed.
                        if (File.Exists(exportFilename))
                        {
                            // The user edited the read-only text box which isn't enough for
                            // us to figure out if the file exists so do some checking ourselves
                            FileInfo info = new FileInfo(exportFilename);
                            if ((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                promptForFilename = true;

                                // We have a read only file, display a message box and prompt again
                                PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(
                                    string.Format(Localization.LoadString("FILE_IS_READ_ONLY"), exportFilename),
                                    Localization.LoadString("DIALOG_TITLE"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                            }
                        }
                    }

                    // Exports with the page's annotations painted in; the page itself is not
                    // changed.
                    ExportPage(exportFilename, viewPage, exportFormat);
                }
            }

            if (sender == _fitWidthAction)
            {
                // Fit width and fit page act as a pair: one is checked and the other cleared, and
                // the viewer's size mode follows.
                _fitWidthAction.Checked = true;
                _fitPageAction.Checked = false;
                _faxViewer.SizeMode = RasterViewerSizeMode.FitWidth;
            }

            if (sender == _fitPageAction)
            {
                _fitWidthAction.Checked = false;
                _fitPageAction.Checked = true;
                // FitAlways fits the whole page into the viewer.
                _faxViewer.SizeMode = RasterViewerSizeMode.FitAlways;
            }

            if (sender == _deletePageAction)
            {
                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;

                if (viewPage != null)
                {
                    DialogResult answer = PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this,
                                                             Localization.LoadString("CONFIRM_DELETE_MESSAGE"),
                                                             Localization.LoadString("DELETE_PAGE_DIALOG_TITLE"),
                                                             MessageBoxButtons.YesNo,
                                                             MessageBoxIcon.Exclamation);
                    // Before removing, selection moves to a neighbour: deleting page 1 selects
                    // page 2 (the new first page), deleting page 3 selects page 2. Moving it first
                    // avoids an extra selection change when the selected item disappears.
                    if (answer == DialogResult.Yes)
                    {
                        // Set the selection to the item before this one after deletion (this is done
                        // before the delete to avoid unnecessary calling of the selection changed event)
                        if (_pageList.SelectedIndex == 0)
                        {
                            _pageList.SelectedIndex = 1;
                        }
                        else
                        {
                            _pageList.SelectedIndex -= 1;
                        }

                        // Removed from both the fax file (by ID) and the list, keeping the two
                        // aligned.
                        _faxFile.RemovePage(viewPage.PageId);
                        _pageList.Items.Remove(viewPage);
                        _bPageListModified = true;

                        // With one page left, delete is disabled so the last page can't be
                        // removed.
                        if (_pageList.Items.Count == 1)
                        {
                            _deletePageAction.Enabled = false;
                        }
                    }
                }
            }

            if (sender == _helpContentsAction)
            {
                // Help operations are forwarded unchanged to the main form, which carries them
                // out.
                _mainForm.ShowHelp(HelpOperation.ShowTopics);
            }

            if (sender == _helpIndexAction)
            {
                _mainForm.ShowHelp(HelpOperation.ShowIndex);
            }

            if (sender == _I3HomeAction)
            {
                _mainForm.ShowHelp(HelpOperation.GotoI3Home);
            }

            if (sender == _I3SupportAction)
            {
                _mainForm.ShowHelp(HelpOperation.GotoI3Support);
            }

            if (sender == _I3CommunityAction)
            {
                _mainForm.ShowHelp(HelpOperation.GotoI3Community);
            }

            if (sender == _I3FeedbackAction)
            {
                _mainForm.ShowHelp(HelpOperation.GotoI3Feedback);
            }

            if (sender == _helpAboutAction)
            {
                _mainForm.ShowHelp(HelpOperation.ShowAboutDialog);
            }
        }

        /// <summary>
        /// Makes the annotation tools act like radio buttons: clicking the checked tool does
        /// nothing, otherwise the checked one is cleared, the clicked one checked, and its template
        /// activated.
        /// </summary>
        private void AnnotationToolbar_ButtonClick(object sender, EventArgs e)
        {
            using (TraceTopics.MainForm.scope("Annotation Toolbar ButtonClick: {}", ((Action)sender).ToString()))
            {
                Action selectedAction = sender as Action;
                foreach (Action toolbarAction in _annotationToolbar.Actions)
                {
                    // Any checked action other than the clicked one is cleared, so at most one
                    // stays checked.
                    if (toolbarAction.Checked)
                    {
                        if (toolbarAction == selectedAction)
                        {
                            // Nothing to change!
                            return;
                        }
                        else
                        {
                            toolbarAction.Checked = false;
                        }
                    }
                }

                selectedAction.Checked = true;

                if (sender == _annSelectAction)
                {
                    // Select maps to slot 0, whose empty template leaves _designer null, so clicks
                    // fall through to hit-testing and selection.
                    SetActiveAnnotationTool(_selectAnnotationTemplate);
                }

                if (sender == _annRectangleAction)
                {
                    SetActiveAnnotationTool(_rectangleAnnotationTemplate);
                }

                if (sender == _annLineAction)
                {
                    SetActiveAnnotationTool(_lineAnnotationTemplate);
                }

                if (sender == _annFreehandAction)
                {
                    SetActiveAnnotationTool(_freehandAnnotationTemplate);
                }

                if (sender == _annTextAction)
                {
                    SetActiveAnnotationTool(_textAnnotationTemplate);
                }

                if (sender == _annStampAction)
                {
                    SetActiveAnnotationTool(_stampAnnotationTemplate);
                }

                if (sender == _annDatestampAction)
                {
                    SetActiveAnnotationTool(_datestampAnnotationTemplate);
                }
            }
        }

        /// <summary>
        /// Copies the viewer's zoom and scroll transform into the selected page's annotations, so
        /// hit-tests and drawing line up with the image. The clone keeps later viewer changes from
        /// altering the stored matrix.
        /// </summary>
        private void _faxViewer_TransformChanged(object sender, EventArgs e)
        {
            FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
            if (viewPage == null)
            {
                return;
            }

            viewPage.Annotations.Transform = (Matrix)_faxViewer.Transform.Clone();
        }

        private void _faxViewer_PostTransformPaint(object sender, PaintEventArgs e)
        {
            //Since the paint event of the image viewer does not contain some of our annotation 
            //interface functionality, we use this aditional event that uses the same graphics 
            //space.
            FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
            if (viewPage == null)
            {
                return;
            }

            // Annotations are drawn on top of the painted image on every repaint, using the
            // transform kept in step by _faxViewer_TransformChanged.
            viewPage.Annotations.Draw(e.Graphics);
        }

        /// <summary>
        /// Gives the mouse press to the first stage that takes it: end a running drag selection,
        /// edit-designer actions, placing a click-only object or starting a draw designer, then a
        /// hit-test to edit an object, and finally a new drag selection.
        /// </summary>
        private void _faxViewer_MouseDown(object sender, MouseEventArgs e)
        {
            // Set before the image check, so a press on an empty viewer still blocks hover cursors
            // until mouse-up.
            _bMouseCaptured = true;

            if (_faxViewer.Image == null)
            {
                return;
            }

            bool bHandled = false;

            //we must be sure that we are not perforiming a selection first
            //if we are then we must end that first
            if (_bPerformingSelection)
            {
                // A press during a drag selection only ends it, without selecting anything.
                bHandled = true;
                EndSelecting(false);
            }

            // While an object is being edited, a left double-click opens its properties; otherwise
            // the edit designer gets the press.
            if (!bHandled && _designer != null && _designer is AnnEditDesigner)
            {
                //if we are in the special case where the tool is supposed to edit objects and we 
                //press the left button twice then we take it as an indication to see the
                //properties of the selected object.
                if ((e.Clicks >= 2) && e.Button == MouseButtons.Left)
                {
                    // The properties dialog is modal and consumes the mouse-up, so capture is
                    // released here.
                    _bMouseCaptured = false;
                    bHandled = ShowSelectedAnnotationProperties();
                }

                if (!bHandled)
                {
                    bHandled = _designer.MouseDown(e);
                    if (!bHandled)
                    {
                        // A press the edit designer ignores (outside the object) ends editing: the
                        // current tool is reactivated and the press falls through to the stages
                        // below.
                        SetActiveAnnotationTool(_annotationTemplateIdx);
                    }
                }
            }

            if (!bHandled && _designer != null)
            {
                AnnObject objTemplate = null;

                //Here we need additional control for the stamp, text and datestamp objects where we must get the 
                //text or stamp without drawing, take the picture and create a similar object that 
                //is only located at the clicked position.
                if (_designer is AnnDrawDesigner)
                {
                    // Only draw designers have a prototype; other designers leave objTemplate null
                    // and skip the click-to-place branch.
                    objTemplate = ((AnnDrawDesigner)_designer).ObjectTemplate;
                }

                // Stamp, text and datestamp objects are placed by a single left click instead of a
                // drag; a right click on these tools falls to the designer below.
                if (objTemplate is AnnStampObject || objTemplate is AnnTextObject || objTemplate is AnnDatestampObject)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        bHandled = true;
                        _bMouseCaptured = false;

                        // The click is converted from screen pixels to logical page units through
                        // the container's transform, so the object lands on the same spot of the
                        // page at any zoom.
                        AnnPoint screenLocation =
                            new AnnPoint((float)e.X, (float)e.Y, AnnUnit.Pixel);

                        AnnTransformer transformer =
                            new AnnTransformer(_designer.Container.UnitConverter,
                            _designer.Container.Transform);

                        AnnPoint logicalLocation =
                            transformer.PointToLogical(screenLocation);

                        if (objTemplate is AnnStampObject)
                        {
                            AnnStampObject stampObj = objTemplate.Clone() as AnnStampObject;
                            // A stamp is sized to its picture in pixels, with its top-left at the
                            // click point.
                            stampObj.Bounds = new AnnRectangle(logicalLocation.X, logicalLocation.Y,
                                stampObj.Picture.Image.Width, stampObj.Picture.Image.Height,
                                AnnUnit.Pixel);

                            _designer.Container.Objects.Add(stampObj);
                            _faxViewer.Refresh();
                        }
                        else if (objTemplate is AnnDatestampObject)
                        {
                            // Datestamps take their format and font from the latest saved
                            // settings, not only the template, so changes made in options apply.
                            AnnDatestampObject datestampObj = objTemplate.Clone() as AnnDatestampObject;

                            //Load default format and font.
                            string defaultFormat = LocalSettings.GetValue(@"AnnDatestamp\Format",
                                DEFAULT_DATESTAMP_FORMAT);
                            string defaultFontSerialization = LocalSettings.GetValue(@"AnnDatestamp\Font", string.Empty);

                            //Set the current date and time as the default for the object.
                            datestampObj.DateTime = DateTime.Now;
                            datestampObj.Format = defaultFormat;

                            // Font comes from a serialized string; with no saved font the empty
                            // string is passed to Helpers.DeserializeFont.
                            Font defaultFont = Helpers.DeserializeFont(defaultFontSerialization);
                            datestampObj.DefaultFont = defaultFont;
                            datestampObj.Font = new AnnFont(defaultFont.FontFamily,
                                new AnnLength(defaultFont.Size, AnnUnit.Point),
                                defaultFont.Style);
                            // Text is made from the current time and format, e.g. the short-date
                            // pattern gives the date alone.
                            datestampObj.Text = datestampObj.DateTime.ToString(datestampObj.Format);
                            // Measuring and adding are deferred with BeginInvoke so they run after
                            // this mouse event has returned.
                            BeginInvoke(new AddDatestampAnnotationDelegate(AddDatestampAnnotation), new object[] {datestampObj, logicalLocation});
                        }
                        //Special case for the text object: we defer the edit dialog so the Form 
                        //does not block inside the mouse event.
                        else if (objTemplate is AnnTextObject)
                        {
                            AnnTextObject textObj = objTemplate.Clone() as AnnTextObject;
                            BeginInvoke(new AddTextDelegate(AddTextAnnotation), new object[] { textObj, logicalLocation });
                        }
                    }
                }

                if (!bHandled)
                {
                    // Other draw designers (rectangle, line, freehand) start drawing here.
                    bHandled = _designer.MouseDown(e);
                }
            }

            // Nothing took the press: a left or right click on an object starts editing it, and a
            // right click also opens the annotation menu at the cursor.
            if (!bHandled)
            {
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    //Handle an attempt to edit a new object and if it is handled, leave this event.
                    AnnObject hitObj = HitTest(e.X, e.Y);

                    if (hitObj != null)
                    {
                        TraceTopics.MainForm.note("Mouse hit on annotation object");
                        if (StartEdit(hitObj))
                        {
                            // The press is passed on to the new edit designer so it can begin
                            // moving or resizing at once.
                            _designer.MouseDown(e);
                            bHandled = true;
                            UpdateCursor(hitObj, false);

                            if (e.Button == MouseButtons.Right)
                            {
                                Point clientMouseLocation = new Point(0, 0);
                                // The menu is placed at the current cursor position in viewer
                                // client coordinates.
                                clientMouseLocation = _faxViewer.PointToClient(Cursor.Position);

                                _annContextMenu.Show(_faxViewer, clientMouseLocation);
                            }
                        }
                    }

                    //If the object is not valid or no object was found then we start to select objects.
                    if (!bHandled)
                    {
                        // Selection starts only inside the visible page area; outside it the press
                        // is ignored.
                        Rectangle clip = GetClipCursorRectangle();
                        if (clip.Contains(e.X, e.Y))
                        {
                            TraceTopics.MainForm.note("Beginning drag-select operation");
                            _bPerformingSelection = true;

                            //Here we need the cursor clip to keep the point within the image bounds.
                            Cursor.Clip = _faxViewer.RectangleToScreen(clip);
                            // Starts at zero size, which DrawSelecting skips until the mouse
                            // moves.
                            _selectionRect = new Rectangle(e.X, e.Y, 0, 0);
                            DrawSelecting();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// During a drag selection, erases the old inverted frame and draws the new one. Otherwise
        /// it feeds the designer and, with no button held, sets the hover cursor from what lies
        /// under the mouse.
        /// </summary>
        private void _faxViewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_bPerformingSelection)
            {
                DrawSelecting();
                // Anchor stays at the press point; moving from (100, 100) to (60, 140) gives a
                // rectangle 100, 100, -40, 40, normalized on mouse-up.
                _selectionRect = Rectangle.FromLTRB(_selectionRect.Left,
                    _selectionRect.Top,
                    e.X,
                    e.Y);
                // Drawing the inverted frame a second time at the same spot removes it, so the
                // erase before the update and the draw after it leave exactly one frame.
                DrawSelecting();
            }
            else
            {
                if (_designer != null)
                {
                    _designer.MouseMove(e);
                }

                // Hover feedback runs only when no button is held; during a press the designer
                // owns the cursor.
                if (!_bMouseCaptured)
                {
                    bool bOnObjControlPoint = false;
                    AnnObject hitObj = HitTest(e.X, e.Y);

                    if (_designer != null && _designer is AnnEditDesigner)
                    {
                        AnnEditDesigner editDesigner = _designer as AnnEditDesigner;
                        // Being on a control point counts as being on the edited object, even
                        // where the object's own hit-test misses.
                        if (HitTestDesignerControlPoints(editDesigner, new AnnPoint(e.X, e.Y)))
                        {
                            bOnObjControlPoint = true;
                            hitObj = editDesigner.EditObject;
                        }
                    }

                    UpdateCursor(hitObj, bOnObjControlPoint);
                }
            }
        }

        /// <summary>
        /// Ends mouse capture, then either finishes the drag selection with a normalized rectangle
        /// or passes the release to the designer.
        /// </summary>
        private void _faxViewer_MouseUp(object sender, MouseEventArgs e)
        {
            _bMouseCaptured = false;
            if (_bPerformingSelection)
            {
                // Normalizing first matters because EndSelecting tests containment, which needs
                // positive width and height.
                _selectionRect = GetAbsRectangle(_selectionRect);
                EndSelecting(true);
            }
            else
            {
                if (_designer != null)
                {
                    _designer.MouseUp(e);
                }
            }
        }

        /// <summary>
        /// Delete removes the object being edited; with nothing selected it only resets the cursor
        /// and the tool.
        /// </summary>
        private void _faxViewer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == (int)Keys.Delete)
            {
                //Here we are handling the DEL key that the user can use to delete objects.
                DeleteSelectedAnnotation();
            }
        }

        /// <summary>
        /// Builds a rounded-corner region from four corner arcs. A radius of zero or less gives a
        /// plain rectangle; one at least half the shorter side gives a capsule, e.g. radius 15 on a
        /// 20 by 20 square (15 &gt;= 10) gives a circle.
        /// </summary>
        private Region GetRoundedRect(RectangleF baseRect, float radius)
        {
            if (radius <= 0.0F)
            {
                return new Region(baseRect);
            }

            // If the corner radius is greater than or equal to half the width,
            // or height (whichever is shorter) then return a capsule instead 
            // of a lozenge
            if (radius >=
                (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
            {
                return GetCapsule(baseRect);
            }

            // Create the arc for the rectangle sides and declare
            // a graphics path object for the drawing
            float diameter = radius * 2.0f;
            // Each corner arc lies in a square of side 2 × radius placed in that corner; radius 15
            // uses 30 by 30 squares.
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location,
                sizeF);
            GraphicsPath path = new GraphicsPath();

            // Top left arc 
            path.AddArc(arc, 180, 90);

            // Top right arc
            arc.X = baseRect.Right - diameter;
            // The arcs run clockwise from 180 degrees (top-left) through 270, 0 and 90, and the
            // path adds straight edges between them.
            path.AddArc(arc, 270, 90);

            // Bottom right arc
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // Bottom left arc
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);

            // Closing the figure adds the last edge from the bottom-left arc back to the start.
            path.CloseFigure();
            return new Region(path);
        }

        /// <summary>
        /// Builds a shape with semicircular ends along the longer side: two half arcs whose
        /// diameter is the shorter side, or a circle for a square. Any exception while adding arcs
        /// falls back to an ellipse filling the rectangle.
        /// </summary>
        private Region GetCapsule(RectangleF baseRect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();

            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    // Return horizontal capsule 
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // Horizontal capsule: left half circle from 90 to 270 degrees, then the right
                    // half from 270 through 90.
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Height > baseRect.Width)
                {
                    // Return vertical capsule 
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // Vertical capsule: top half circle from 180 to 360 degrees, then the bottom
                    // half from 0 to 180.
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    //Return circle 
                    path.AddEllipse(baseRect);
                }
            }
            catch (Exception)
            {
                path.AddEllipse(baseRect);
            }
            finally
            {
                // Figure is closed on both the normal and the fallback path.
                path.CloseFigure();
            }
            return new Region(path);
        }

        /// <summary>
        /// Stops the current designer: an edit designer is told to End so it finishes its edit; a
        /// draw designer is only dropped. Afterwards no designer gets mouse events until one is
        /// activated.
        /// </summary>
        private void EndDesigner()
        {
            using (TraceTopics.MainForm.scope("EndDesigner"))
            {
                if (_designer != null)
                {
                    if (_designer is AnnEditDesigner)
                    {
                        ((AnnEditDesigner)_designer).End();
                    }

                    _designer = null;
                }
            }
        }

        /// <summary>
        /// Finds the annotation under a point in viewer pixels with a 2-pixel margin; returns null
        /// with no image or no selected page.
        /// </summary>
        private AnnObject HitTest(float x, float y)
        {
            AnnObject objHit = null;
            FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;

            if (_faxViewer.Image != null && viewPage != null)
            {
                AnnPoint testPoint = new AnnPoint(x, y, AnnUnit.Pixel);
                objHit = viewPage.Annotations.HitTest(testPoint, _hitTestBuffer);
            }

            return objHit;
        }

        /// <summary>
        /// Switches tools by slot number. An index outside the table is logged and leaves the
        /// previous template and slot unchanged.
        /// </summary>
        private void SetActiveAnnotationTool(int newTemplateIdx)
        {
            using (TraceTopics.MainForm.scope("SetActiveAnnotationTool: {}", newTemplateIdx))
            {
                try
                {
                    _activeAnnotation = _annotationTemplates[newTemplateIdx];
                    _annotationTemplateIdx = newTemplateIdx;
                    ActivateObjectDesigner(_activeAnnotation);
                }
                catch (IndexOutOfRangeException)
                {
                    TraceTopics.MainForm.error("Failed to find annotation template: {}", newTemplateIdx);
                }
            }
        }

        /// <summary>
        /// Ends any running designer, then binds the template's draw designer to the viewer and to
        /// the selected page's container. With no page selected, or for the select template (no
        /// draw designer), _designer stays null.
        /// </summary>
        private void ActivateObjectDesigner(FaxAnnotationTemplate activeAnnotation)
        {
            using (TraceTopics.MainForm.scope("ActivateObjectDesigner"))
            {
                EndDesigner();

                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
                if (viewPage == null)
                {
                    return;
                }

                if (activeAnnotation.DrawDesigner != null)
                {
                    activeAnnotation.DrawDesigner.Owner = _faxViewer;
                    // ClipCursor keeps the mouse inside the image while an object is drawn.
                    activeAnnotation.DrawDesigner.ClipCursor = true;
                    activeAnnotation.DrawDesigner.Container = viewPage.Annotations;
                    // Designer builds new objects from this prototype, so template changes affect
                    // only objects drawn later.
                    activeAnnotation.DrawDesigner.ObjectTemplate = activeAnnotation.Object;
                }

                _designer = activeAnnotation.DrawDesigner;
            }
        }

        /// <summary>
        /// Returns the page area in viewer client pixels: the container bounds in pixels, mapped
        /// through its transform, boxed to integers and cut to the client area. Empty with no page
        /// or image, so no drag selection can start.
        /// </summary>
        private Rectangle GetClipCursorRectangle()
        {
            //We determine the rectangle where we allow the cursor to move to be the image
            //bounds. We do this in the PHYSICAL coordinates.
            Rectangle clip = Rectangle.Empty;

            FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
            if (viewPage != null && _faxViewer.Image != null)
            {
                Leadtools.Helpers.Transformer transform = new Leadtools.Helpers.Transformer(
                    viewPage.Annotations.Transform);

                clip = Leadtools.Helpers.DrawingHelper.GetBoundingRectangle(
                    transform.RectangleToPhysical(
                    viewPage.Annotations.Bounds.ConvertTo(viewPage.Annotations.UnitConverter,
                    AnnUnit.Pixel).ToRectangleF()));

                clip.Intersect(_faxViewer.ClientRectangle);
            }

            return clip;
        }

        /// <summary>
        /// Returns the same area with positive size, e.g. (100, 100, -40, 40) becomes (60, 100, 40,
        /// 40).
        /// </summary>
        private Rectangle GetAbsRectangle(Rectangle rect)
        {
            //This rectangle returns a valid rectangle that is always positive. For this 
            //it computes the X and Y of the new rectangle to be the minimum of the pixels
            //rendered and swaps the width and height values if they are negative.

            int x = rect.X;
            int width = rect.Width;
            int height = rect.Height;
            int y = rect.Y;

            if (rect.Width < 0)
            {
                x = rect.X + rect.Width;
                width = -rect.Width;
            }

            if (rect.Height < 0)
            {
                y = rect.Y + rect.Height;
                height = -rect.Height;
            }

            return new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Draws the selection frame in inverted screen pixels; the same call at the same spot
        /// removes it again. A rectangle with zero width and zero height is skipped.
        /// </summary>
        private void DrawSelecting()
        {
            if (_selectionRect.Width != 0 || _selectionRect.Height != 0)
            {
                // Frame is drawn in screen coordinates, so the client rectangle is converted
                // first.
                Rectangle screenselectionRect = _faxViewer.RectangleToScreen(_selectionRect);

                //we use a transparent color in this reversible frame since otherwise the
                // colors in the image underneith the region change if there is more than
                // one pixel between the start and end point when we do the reverse.
                ControlPaint.DrawReversibleFrame(screenselectionRect, Color.Transparent, FrameStyle.Thick);
            }
        }

        /// <summary>
        /// Finishes a drag selection: clears the flag and cursor clip and erases the frame. When
        /// bAddObjects is true, it collects the objects wholly inside the rectangle and starts
        /// editing only the first one found.
        /// </summary>
        private void EndSelecting(bool bAddObjects)
        {
            using (TraceTopics.MainForm.scope("EndSelecting: {}", bAddObjects))
            {
                if (_bPerformingSelection)
                {
                    _bPerformingSelection = false;
                    Cursor.Clip = Rectangle.Empty;
                    // Erases the frame; the rectangle may have been normalized on mouse-up, which
                    // still covers the frame's area.
                    DrawSelecting();

                    FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
                    if (bAddObjects && viewPage != null)
                    {
                        //We add any objects that were totally enclosed within the selection rectangle.
                        //We do that by enumerating throug all the objects in our collection.
                        AnnObjectCollection selectionColl = new AnnObjectCollection();
                        foreach (AnnObject obj in viewPage.Annotations.Objects)
                        {
                            // Objects only partly inside the rectangle are not selected.
                            if (_selectionRect.Contains(obj.InvalidRectangle))
                            {
                                selectionColl.Add(obj);
                            }
                        }

                        if (selectionColl.Count > 0)
                        {
                            //We take the first object in the collection and go ahead and edit it
                            //if it is a valid object.
                            StartEdit(selectionColl[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts editing an object: a group gets a new group edit designer, any other object the
        /// edit designer of the first template whose prototype has the same runtime type. Returns
        /// false with no page selected or no matching template.
        /// </summary>
        private bool StartEdit(AnnObject obj)
        {
            using (TraceTopics.MainForm.scope("StartEdit: {}", obj))
            {
                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
                if (viewPage == null)
                {
                    return false;
                }

                AnnEditDesigner editDesigner = null;

                //if this is a group object then get an annedit designer
                //for the group, otherwise try to find a designer for the
                //object type in the templates.
                if (obj is AnnGroupObject)
                {
                    editDesigner = new AnnGroupEditDesigner();
                }
                else
                {
                    // Loop stops at the first match; text, stamp and datestamp templates each keep
                    // their own rectangle edit designer instance.
                    for (int i = 0; i < _annotationTemplates.Length && editDesigner == null; i++)
                    {
                        FaxAnnotationTemplate template = _annotationTemplates[i];
                        if (template.Object != null && template.Object.GetType() == obj.GetType())
                        {
                            editDesigner = template.EditDesigner;
                        }
                    }
                }

                if (editDesigner != null)
                {
                    //We obtain the designer for the object type and start editing it.
                    editDesigner.EditObject = obj;
                    // Every handle slot gets the shared control point style, so handles look the
                    // same for every object type.
                    for (int i = 0; i < editDesigner.ControlPoints.Count; i++)
                    {
                        editDesigner.ControlPoints[i] = _controlPoint;
                    }

                    editDesigner.Owner = _faxViewer;
                    editDesigner.ClipCursor = true;
                    editDesigner.Container = viewPage.Annotations;
                    editDesigner.HitTestBuffer = _hitTestBuffer;
                    editDesigner.ControlPointsHitTestBuffer = _controlPointsHitTestBuffer;
                    // Rotation through the edit handles is turned off.
                    editDesigner.Rotate = false;

                    // Started before it becomes _designer, so mouse events only reach a designer
                    // that is already running.
                    editDesigner.Start();
                    _designer = editDesigner;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reports whether a point in viewer pixels lies on any control point of the edited object.
        /// Handle positions are mapped through the object's own physical transform, because an
        /// object inside a group may lack one of the container's.
        /// </summary>
        private bool HitTestDesignerControlPoints(AnnEditDesigner editDesigner, AnnPoint testPoint)
        {
            //Transform the DESIGNER control points so they are in physical space and
            //can be hittested. The actual conversion is left to the editobject since
            //some objects that belongs to the designer will not have a phsysical transform
            //if they are within a group.

            bool bResult = false;
            // The transform matrix is disposed when the test ends.
            using (Matrix mat = editDesigner.EditObject.PhysicalTransform)
            {
                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;

                AnnPoint[] designerControlPointsLocation = editDesigner.ControlPointsLocation;

                if (designerControlPointsLocation != null && viewPage != null)
                {
                    AnnTransformer transformer = new AnnTransformer(viewPage.Annotations.UnitConverter,
                        mat);
                    designerControlPointsLocation = transformer.PointToPhysical(designerControlPointsLocation);

                    for (int i = 0; i < designerControlPointsLocation.Length && !bResult; i++)
                    {
                        // Null handle slots are skipped, and the loop stops at the first hit.
                        if (editDesigner.ControlPoints[i] != null && editDesigner.ControlPoints[i].HitTest(
                            testPoint,
                            designerControlPointsLocation[i],
                            viewPage.Annotations.UnitConverter,
                            _controlPointsHitTestBuffer))
                        {
                            bResult = true;
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Opens a type-specific properties dialog for the edited object and applies the results on
        /// OK. Returns true whenever an object is being edited, including groups, which get no
        /// dialog; false when nothing is being edited.
        /// </summary>
        private bool ShowSelectedAnnotationProperties()
        {
            AnnObject obj = null;

            if (_designer != null && _designer is AnnEditDesigner)
            {
                obj = ((AnnEditDesigner)_designer).EditObject;
            }

            if (obj != null)
            {
                if (!(obj is AnnGroupObject))
                {
                    //Find the bounds of the object to be able to refresh them afterwards
                    //due to the possible changes in the bounds.
                    Rectangle refreshRectangle = obj.InvalidRectangle;
                    // Old area is widened by one handle size on each side to cover the handles;
                    // with 8-pixel handles, 100, 100, 50, 20 becomes 92, 92, 66, 36.
                    refreshRectangle.X = refreshRectangle.X - (int)_controlPoint.Size.Width;
                    refreshRectangle.Y = refreshRectangle.Y - (int)_controlPoint.Size.Height;
                    refreshRectangle.Width = refreshRectangle.Width + 2 * (int)_controlPoint.Size.Width;
                    refreshRectangle.Height = refreshRectangle.Height + 2 * (int)_controlPoint.Size.Height;

                    bool bRefreshed = false;
                    AnnotationPreferencesDialog pEditDialog = new AnnotationPreferencesDialog();

                    //Depending on the type of object selected, we open a modal dialog that
                    //allows us to edit the properties for the object. If the user clicks ok
                    //then we modify the object so that it has the new characteristics.
                    if (obj is AnnStampObject)
                    {
                        pEditDialog.SetEditOptions(AnnotationEditOptions.Stamp);

                        //Update the values that the dialog is supposed to know about.
                        if (((AnnStampObject)obj).Picture.Image != null)
                        {
                            pEditDialog.StampImage = ((AnnStampObject)obj).Picture.Image;
                        }
                        else
                        {
                            TraceTopics.MainForm.warning("No valid Image found in stamp object");
                        }

                        //Show the form and accept the results.
                        if (pEditDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            // Images are compared by reference; the picture is replaced and the
                            // area repainted only when the dialog returns a different image.
                            if (pEditDialog.StampImage != ((AnnStampObject)obj).Picture.Image)
                            {
                                ((AnnStampObject)obj).Picture.Image = pEditDialog.StampImage;
                                bRefreshed = true;
                            }
                        }
                    }
                    else if (obj is AnnDatestampObject)
                    {
                        // Datestamp is tested before plain text, so a datestamp never reaches the
                        // text branch below.
                        AnnDatestampObject datestampObj = obj as AnnDatestampObject;
                        pEditDialog.SetEditOptions(AnnotationEditOptions.Datestamp);

                        //Update the values that the dialog is supposed to know about.
                        pEditDialog.DatestampDateTime = datestampObj.DateTime;
                        pEditDialog.DatestampFormat = datestampObj.Format;

                        FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
                        if (viewPage != null)
                        {
                            // Font is built through the page's unit converter so the dialog shows
                            // the size in page terms; with no page the stored default font is used
                            // instead.
                            pEditDialog.DatestampFont = (Font)datestampObj.Font.Create(
                                null,
                                viewPage.Annotations.UnitConverter);
                        }
                        else
                        {
                            pEditDialog.DatestampFont = datestampObj.DefaultFont;
                        }

                        //Show the form and accept the results.
                        if (pEditDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            // Dialog's font is stored back in points.
                            datestampObj.Font = new AnnFont(pEditDialog.DatestampFont.FontFamily,
                                new AnnLength(pEditDialog.DatestampFont.Size, AnnUnit.Point),
                                pEditDialog.DatestampFont.Style);
                            datestampObj.Font.Style = pEditDialog.DatestampFont.Style;

                            datestampObj.DateTime = pEditDialog.DatestampDateTime;
                            datestampObj.Format = pEditDialog.DatestampFormat;

                            // Text is rebuilt from the edited date and format, so the shown text
                            // matches both.
                            datestampObj.Text = datestampObj.DateTime.ToString(datestampObj.Format);
                            bRefreshed = true;
                        }
                    }
                    else if (obj is AnnTextObject)
                    {
                        pEditDialog.SetEditOptions(AnnotationEditOptions.Text);

                        pEditDialog.TextContents = ((AnnTextObject)obj).Text;

                        FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
                        if (viewPage != null)
                        {
                            // With no selected page the text font is not set from the object, and
                            // the dialog keeps its own.
                            pEditDialog.TextFont = (Font)obj.Font.Create(null, viewPage.Annotations.UnitConverter);
                        }

                        //Show the form and accept the results.
                        if (pEditDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            obj.Font = new AnnFont(pEditDialog.TextFont.FontFamily,
                                new AnnLength(pEditDialog.TextFont.Size, AnnUnit.Point),
                                pEditDialog.TextFont.Style);
                            obj.Font.Style = pEditDialog.TextFont.Style;

                            ((AnnTextObject)obj).Text = pEditDialog.TextContents;
                            bRefreshed = true;
                        }
                    }
                    else if (obj is AnnRectangleObject)
                    {
                        pEditDialog.SetEditOptions(AnnotationEditOptions.Rectangle);

                        //Update the values that the dialog is supposed to know about.
                        pEditDialog.RectangleBorder = new AnnotationPenInfo(obj.Pen.Color,
                            (int)obj.Pen.Width.Value);

                        // Only solid brushes are shown in the dialog; any other brush is passed as
                        // null, which the dialog treats as no fill.
                        AnnSolidBrush brush = obj.Brush as AnnSolidBrush;
                        if (brush != null)
                        {
                            // Color and opacity are passed apart: the color without alpha and the
                            // alpha value, e.g. ARGB (128, 255, 0, 0) becomes red plus 128.
                            pEditDialog.RectangleBrush = new AnnotationBrushInfo(
                                Color.FromArgb(brush.Color.R, brush.Color.G, brush.Color.B),
                                brush.Color.A);
                        }
                        else
                        {
                            pEditDialog.RectangleBrush = null;
                        }

                        //Show the form and accept the results.
                        if (pEditDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            obj.Pen = new AnnPen(pEditDialog.RectangleBorder.PenColor,
                                new AnnLength(pEditDialog.RectangleBorder.PenWidth, AnnUnit.Pixel));
                            if (pEditDialog.RectangleBrush != null)
                            {
                                // Alpha and color are joined again; a null brush from the dialog
                                // leaves the rectangle unfilled.
                                obj.Brush = new AnnSolidBrush(Color.FromArgb(pEditDialog.RectangleBrush.BrushAlpha,
                                    pEditDialog.RectangleBrush.BrushColor));
                            }
                            else
                            {
                                obj.Brush = null;
                            }

                            bRefreshed = true;
                        }
                    }
                    else if (obj is AnnLineObject)
                    {
                        pEditDialog.SetEditOptions(AnnotationEditOptions.Line);

                        //Update the values that the dialog is supposed to know about.
                        pEditDialog.LinePen = new AnnotationPenInfo(obj.Pen.Color, (int)obj.Pen.Width.Value);

                        //Show the form and accept the results.
                        if (pEditDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            obj.Pen = new AnnPen(pEditDialog.LinePen.PenColor,
                                new AnnLength(pEditDialog.LinePen.PenWidth, AnnUnit.Pixel));
                            bRefreshed = true;
                        }
                    }
                    else if (obj is AnnPolylineObject)
                    {
                        // Freehand objects are polylines and are edited with the freehand options.
                        pEditDialog.SetEditOptions(AnnotationEditOptions.Freehand);

                        //Update the values that the dialog is supposed to know about.
                        pEditDialog.FreehandPen = new AnnotationPenInfo(obj.Pen.Color, (int)obj.Pen.Width.Value);

                        //Show the form and accept the results.
                        if (pEditDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            obj.Pen = new AnnPen(pEditDialog.FreehandPen.PenColor,
                                new AnnLength(pEditDialog.FreehandPen.PenWidth, AnnUnit.Pixel));
                            bRefreshed = true;
                        }
                    }

                    //Refresh the area where the object existed and where it exist now.
                    if (bRefreshed)
                    {
                        // Both the old area and the new one are repainted, so a shrunk or moved
                        // object leaves no trace behind.
                        _faxViewer.Invalidate(refreshRectangle);
                        _faxViewer.Invalidate(obj.InvalidRectangle);
                    }
                }

                // True here also tells the mouse-down handler the double-click was taken.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Puts a clone of the edited annotation on the clipboard: a group as a list of clones of
        /// its members under a group format, any other object as a single clone under an object
        /// format.
        /// </summary>
        private void CopySelectedAnnotationToClipboard()
        {
            AnnObject obj = null;

            if (_designer != null && _designer is AnnEditDesigner)
            {
                obj = ((AnnEditDesigner)_designer).EditObject;
            }

            if (obj != null)
            {
                if (obj is AnnGroupObject)
                {
                    AnnGroupObject group = obj as AnnGroupObject;

                    //Allocate a clone if the group.
                    ArrayList groupClone = new ArrayList();
                    for (int i = 0; i < group.Objects.Count; i++)
                    {
                        AnnObject cloneObj = (AnnObject)group.Objects[i].Clone();

                        //Add the clone to our array list of copied objects.
                        groupClone.Add(cloneObj);
                    }

                    //Set the clipboard data to the AnnGroup format.
                    DataFormats.Format format = DataFormats.GetFormat("Leadtools.Windows.Annotations.AnnGroup");
                    DataObject dataObj = new DataObject(format.Name, groupClone);
                    Clipboard.SetDataObject(dataObj);
                }
                else
                {
                    //Allocate a clone of the single object.
                    AnnObject cloneObj = (AnnObject)obj.Clone();

                    //Set the clipboard data type to be AnnObject.
                    DataFormats.Format format = DataFormats.GetFormat("Leadtools.Windows.Annotations.AnnObject");
                    DataObject dataObj = new DataObject(format.Name, cloneObj);
                    Clipboard.SetDataObject(dataObj);
                }
            }
        }

        /// <summary>
        /// Deletes the edited annotation. The object is read before EndDesigner, which clears
        /// _designer; then it is removed from the selected page, disposed and its area repainted,
        /// and the current tool is reactivated.
        /// </summary>
        private void DeleteSelectedAnnotation()
        {
            //We delete the selected object.
            using (TraceTopics.MainForm.scope("DeleteSelectedAnnotation"))
            {
                AnnObject obj = null;

                if (_designer != null && _designer is AnnEditDesigner)
                {
                    obj = ((AnnEditDesigner)_designer).EditObject;
                }

                EndDesigner();

                FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
                if (viewPage != null && obj != null)
                {
                    TraceTopics.MainForm.note("Deleting Annotation Object: {}", obj);
                    Rectangle invalidRect = obj.InvalidRectangle;
                    viewPage.Annotations.Objects.Remove(obj);
                    // Disposed after removal, so the container no longer refers to it when it is
                    // freed.
                    obj.Dispose();
                    _faxViewer.Invalidate(invalidRect);
                    obj = null;
                }

                UpdateCursor(null, false);
                // Reactivating the tool gives back the draw designer that EndDesigner dropped.
                SetActiveAnnotationTool(_annotationTemplateIdx);
            }
        }

        /// <summary>
        /// Sets the viewer cursor: arrow over empty space, cross over an object not being edited,
        /// size-all on a handle of the edited object, and the 2D move cursor over its body.
        /// </summary>
        private void UpdateCursor(AnnObject obj, bool bOnObjControlPoint)
        {
            if (obj != null)
            {
                AnnObject designerEditObject = null;
                if (_designer != null && _designer is AnnEditDesigner)
                {
                    AnnEditDesigner editDesigner = _designer as AnnEditDesigner;
                    if (editDesigner != null)
                    {
                        designerEditObject = editDesigner.EditObject;
                    }
                }

                if (designerEditObject != null && designerEditObject == obj)
                {
                    if (bOnObjControlPoint)
                    {
                        _faxViewer.Cursor = Cursors.SizeAll;
                    }
                    else
                    {
                        _faxViewer.Cursor = Cursors.NoMove2D;
                    }
                }
                else
                {
                    _faxViewer.Cursor = Cursors.Cross;
                }
            }
            else
            {
                _faxViewer.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Rotates an image by a multiple of 90 degrees about its center, letting it grow to fit,
        /// and turns the annotations the same way before shifting them into the new bounds. With a
        /// null container only the image turns.
        /// </summary>
        private void RotateImageAndAnnotations(Leadtools.RasterImage image, AnnContainer container, int angle)
        {
            using (TraceTopics.MainForm.scope("RotateImageAndAnnotations: {}", angle))
            {
                // C# remainder keeps the sign: -90 stays -90, 450 becomes 90, and 360 becomes 0,
                // which returns without change.
                angle %= 360;
                if (angle == 0)
                {
                    return;
                }

                //Compute the translation that is needed to bring the rotated image into the screen coordinates.
                PointF[] orgCorners = new PointF[]
                {
                    new PointF(0, 0), 
                    new PointF(image.ImageWidth, 0), 
                    new PointF(image.ImageWidth, image.ImageHeight), 
                    new PointF(0, image.ImageHeight)
                };

                //Use a matrix to do all the transformations on the image
                PointF center = new PointF(image.ImageWidth / 2, image.ImageHeight / 2);
                // Rotating the four corners about the center shows how far the turned image
                // reaches past the origin. For a 100 by 200 image turned 90, the corners span x
                // -50 to 150 and y 50 to 150.
                using (Matrix mat = new Matrix())
                {
                    mat.RotateAt(angle, center);
                    mat.TransformPoints(orgCorners);
                }

                //Find the X and Y that have the minimum computed transformation.
                float minX = orgCorners[0].X;
                float minY = orgCorners[0].Y;
                for (int i = 1; i < orgCorners.Length; i++)
                {
                    if (orgCorners[i].X < minX)
                    {
                        minX = orgCorners[i].X;
                    }
                    if (orgCorners[i].Y < minY)
                    {
                        minY = orgCorners[i].Y;
                    }
                }

                // Shift that moves the turned content back to the origin; in that example x is 50
                // and y is -50.
                float x = -minX;
                float y = -minY;

                // The command takes the angle times 100 (90 becomes 9000); Resize grows the canvas
                // to hold the turned image, and new area is white.
                RotateCommand rotateCommand = new RotateCommand(angle * 100,
                    RotateCommandFlags.Resize, RasterColor.FromGdiPlusColor(Color.White));
                rotateCommand.Run(image);

                if (container != null)
                {
                    //Rotate each of the objects and :
                    //translate them if it is needed.
                    foreach (AnnObject obj in container.Objects)
                    {
                        // Each object turns about the old center and is then shifted by the same
                        // offset, so it stays over the same content.
                        obj.Rotate(angle, new AnnPoint(center));
                        if (x != 0 || y != 0)
                        {
                            obj.Translate(x, y);
                        }
                    }

                    // Size the container to be the same as the new image
                    container.Bounds = new AnnRectangle(0, 0, image.ImageWidth, image.ImageHeight);
                }
            }
        }

        /// <summary>
        /// Rebuilds the seven tool templates from settings and fixed defaults after disposing the
        /// old ones. Slot numbers are set here, so fields that hold slot numbers stay valid across
        /// rebuilds.
        /// </summary>
        private void InitializeAnnotationTemplates()
        {
            using (TraceTopics.MainForm.scope("InitializeAnnotationTemplates"))
            {
                //Start by disposing of any existing annotation templates and resetting the various annotation
                //template indexes
                DisposeAnnotationTemplates();

                // Slots 0 to 6 are select, rectangle, line, freehand, text, stamp and datestamp.
                _annotationTemplates = new FaxAnnotationTemplate[7];
                _selectAnnotationTemplate = 0;
                _annotationTemplates[_selectAnnotationTemplate] = new FaxAnnotationTemplate(null, null, null);

                // Rectangle
                AnnRectangleObject rectangle = new AnnRectangleObject();
                // A stored value of -1 means no saved color, and the tool falls back to red; any
                // other value is read as a packed ARGB color.
                int annotationValue = LocalSettings.GetValue(@"AnnRectangle\BorderColor", -1);
                Color annotationColor;
                if (annotationValue != -1)
                {
                    annotationColor = Color.FromArgb(annotationValue);
                }
                else
                {
                    annotationColor = Color.Red;
                }

                // Border width is in pixels and defaults to 1.
                int annotationWidth = LocalSettings.GetValue(@"AnnRectangle\BorderWidth", 1);
                rectangle.Pen = new AnnPen(annotationColor, new AnnLength(annotationWidth, AnnUnit.Pixel));

                // With no saved fill color the brush is null and new rectangles are unfilled.
                annotationValue = LocalSettings.GetValue(@"AnnRectangle\FillColor", -1);
                if (annotationValue != -1)
                {
                    annotationColor = Color.FromArgb(annotationValue);
                    rectangle.Brush = new AnnSolidBrush(annotationColor);
                }
                else
                {
                    rectangle.Brush = null;
                }

                _rectangleAnnotationTemplate = 1;
                _annotationTemplates[_rectangleAnnotationTemplate] =
                    new FaxAnnotationTemplate(rectangle, new AnnRectangleDrawDesigner(), new AnnRectangleEditDesigner());

                // Line
                AnnLineObject line = new AnnLineObject();
                // Line tool reads its own color and width keys with the same -1 and red defaults.
                annotationValue = LocalSettings.GetValue(@"AnnLine\PenColor", -1);
                if (annotationValue != -1)
                {
                    annotationColor = Color.FromArgb(annotationValue);
                }
                else
                {
                    annotationColor = Color.Red;
                }

                annotationWidth = LocalSettings.GetValue(@"AnnLine\PenWidth", 1);
                line.Pen = new AnnPen(annotationColor, new AnnLength(annotationWidth, AnnUnit.Pixel));

                _lineAnnotationTemplate = 2;
                _annotationTemplates[_lineAnnotationTemplate] =
                    new FaxAnnotationTemplate(line, new AnnLineDrawDesigner(), new AnnLineEditDesigner());

                // Freehand
                AnnPolylineObject polyline = new AnnPolylineObject();
                // Freehand tool is a polyline with its own color and width keys.
                annotationValue = LocalSettings.GetValue(@"AnnPolyline\PenColor", -1);
                if (annotationValue != -1)
                {
                    annotationColor = Color.FromArgb(annotationValue);
                }
                else
                {
                    annotationColor = Color.Red;
                }

                annotationWidth = LocalSettings.GetValue(@"AnnPolyline\PenWidth", 1);
                polyline.Pen = new AnnPen(annotationColor, new AnnLength(annotationWidth, AnnUnit.Pixel));

                _freehandAnnotationTemplate = 3;
                _annotationTemplates[_freehandAnnotationTemplate] =
                    new FaxAnnotationTemplate(polyline, new AnnFreehandDrawDesigner(), new AnnPolylineEditDesigner());

                // Text
                AnnTextObject text = new AnnTextObject();
                // Text is black on a fully transparent pen (alpha 0), so no border shows, in
                // 9.75-point Arial with localized default text.
                text.TextColor = Color.Black;
                text.Pen = new AnnPen(Color.FromArgb(0, Color.Black), new AnnLength(1, AnnUnit.Pixel));
                text.Font = new AnnFont("Arial", new AnnLength(9.75f, AnnUnit.Point), FontStyle.Regular);
                text.Text = Localization.LoadString("DEFAULT_ANNOTATION_TEXT");

                // Text, stamp and datestamp all place with the text draw designer and edit with
                // the rectangle edit designer, each in its own instance.
                _textAnnotationTemplate = 4;
                _annotationTemplates[_textAnnotationTemplate] =
                    new FaxAnnotationTemplate(text, new AnnTextDrawDesigner(), new AnnRectangleEditDesigner());

                // Stamp
                AnnStampObject stamp = new AnnStampObject();
                stamp.TextColor = Color.Black;
                stamp.Brush = new AnnSolidBrush(Color.Red);
                stamp.Pen = new AnnPen(Color.FromArgb(0, Color.Black), new AnnLength(1, AnnUnit.Pixel));
                stamp.Font = new AnnFont("Arial", new AnnLength(9.75f, AnnUnit.Point), FontStyle.Regular);

                // A saved stamp image is used only when the path is non-empty and the file exists;
                // otherwise the built-in default picture is used.
                string imageFilename = LocalSettings.GetValue(@"AnnStamp\Image", string.Empty);
                if (imageFilename != string.Empty && File.Exists(imageFilename))
                {
                    try
                    {
                        // Image.FromFile throws OutOfMemoryException for files it can't read as
                        // images; that case falls back to the built-in stamp.
                        stamp.Picture = new AnnPicture(Image.FromFile(imageFilename, true));
                    }
                    catch (System.OutOfMemoryException)
                    {
                        TraceTopics.MainForm.warning("Failed to load default external stamp image from {}, using internal image", imageFilename);
                        stamp.Picture = new AnnPicture((Image)Misc.AnnotationStampDefault.Clone());
                    }
                }
                else
                {
                    // Template gets a clone of the shared default picture, so each template has
                    // its own Image instance.
                    stamp.Picture = new AnnPicture((Image)Misc.AnnotationStampDefault.Clone());
                }

                _stampAnnotationTemplate = 5;
                _annotationTemplates[_stampAnnotationTemplate] =
                    new FaxAnnotationTemplate(stamp, new AnnTextDrawDesigner(), new AnnRectangleEditDesigner());

                // Datestamp
                AnnDatestampObject datestamp = new AnnDatestampObject();
                datestamp.TextColor = Color.Black;
                datestamp.Pen = new AnnPen(Color.FromArgb(0, Color.Black), new AnnLength(1, AnnUnit.Pixel));
                datestamp.Font = new AnnFont("Arial", new AnnLength(9.75f, AnnUnit.Pixel), FontStyle.Regular);

                //Preload saved datestamp format if available
                string format = LocalSettings.GetValue(@"AnnDatestamp\Format", DEFAULT_DATESTAMP_FORMAT);
                datestamp.Format = format;

                _datestampAnnotationTemplate = 6;
                _annotationTemplates[_datestampAnnotationTemplate] =
                    new FaxAnnotationTemplate(datestamp, new AnnTextDrawDesigner(), new AnnRectangleEditDesigner());
            }
        }

        /// <summary>
        /// Disposes each template's prototype object, skipping empty slots such as select, and
        /// drops the table. The designers themselves are not disposed.
        /// </summary>
        private void DisposeAnnotationTemplates()
        {
            using (TraceTopics.MainForm.scope("DisposeAnnotationTemplates"))
            {
                if (_annotationTemplates != null)
                {
                    for (int i = 0; i < _annotationTemplates.Length; i++)
                    {
                        if (_annotationTemplates[i].Object != null)
                        {
                            AnnObject obj = _annotationTemplates[i].Object;
                            obj.Dispose();
                        }
                    }

                    // Setting the table to null makes a second call do nothing.
                    _annotationTemplates = null;
                }
            }
        }

        /// <summary>
        /// Paints every annotation in the container into the image's pixels. The container
        /// transform is swapped for an identity matrix so objects land at page coordinates, not
        /// screen ones; events are held off during drawing and one change notice follows.
        /// </summary>
        private void Realize(RasterImage image, AnnContainer container)
        {
            using (TraceTopics.MainForm.scope("Realize"))
            {
                // With no objects the image is left alone and no change notice is raised.
                if (container.Objects.Count < 1)
                {
                    TraceTopics.MainForm.note("No annotation objects found in container");
                    return;
                }

                Matrix savedTransform = container.Transform;
                // Object draw events and image events are held off so drawing doesn't cause a
                // notice for each object.
                container.DisableDrawObjectEvents();
                image.DisableEvents();
                try
                {
                    //Convert the image to a dc and free it when done.
                    IntPtr hdc = image.CreateLeadDC();
                    using (Matrix imageScale = new Matrix())
                    {
                        container.Transform = imageScale;
                        try
                        {
                            //Render all the objects on the image.
                            TraceTopics.MainForm.note("Rendering annotation objects on image");
                            using (Graphics gr = Graphics.FromHdc(hdc))
                            {
                                container.Draw(gr);
                            }
                        }
                        finally
                        {
                            // Device context is released even when drawing throws.
                            if (hdc != IntPtr.Zero)
                            {
                                image.DeleteLeadDC(hdc);
                            }
                        }
                    }
                }
                finally
                {
                    //re-enable the events.
                    image.EnableEvents();
                    // A single change notice marks the image as changed by annotation rendering,
                    // then the container's events and its saved transform come back.
                    image.OnChanged(new RasterImageChangedEventArgs(RasterImageChangedFlags.Changed | RasterImageChangedFlags.AnnotationRender));
                    container.EnableDrawObjectEvents();
                    container.Transform = savedTransform;
                }
            }
        }

        /// <summary>
        /// Deferred from mouse-down: asks for the text and font, then sizes the object to the
        /// measured text plus margin at the clicked logical point and adds it to the designer's
        /// container. Cancel or empty text adds nothing.
        /// </summary>
        private void AddTextAnnotation(AnnTextObject textObj, AnnPoint logicalTextLocation)
        {
            AnnotationPreferencesDialog editDialog = new AnnotationPreferencesDialog();
            editDialog.SetEditOptions(AnnotationEditOptions.Text);
            editDialog.TextContents = textObj.Text;

            FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
            if (viewPage != null)
            {
                editDialog.TextFont = (Font)textObj.Font.Create(null,
                    viewPage.Annotations.UnitConverter);
            }

            //Show the form and accept the results.
            if (editDialog.ShowDialog(this) == DialogResult.OK)
            {
                //Do not allow empty string for the text.
                if (editDialog.TextContents == string.Empty)
                {
                    // Empty text ends here and the cloned prototype is never added.
                    return;
                }

                // Font is stored in points from the dialog's chosen family, size and style.
                textObj.Font = new AnnFont(editDialog.TextFont.FontFamily,
                    new AnnLength(editDialog.TextFont.Size, AnnUnit.Point),
                    editDialog.TextFont.Style);
                textObj.Font.Style = editDialog.TextFont.Style;
                textObj.Text = editDialog.TextContents;

                SizeF textSize;
                if (viewPage != null)
                {
                    // Text is measured with graphics over a clone of the page image, so the size
                    // reflects the page's resolution rather than the screen's.
                    using (RasterImage cloneImage = (RasterImage)viewPage.PageImage.Clone())
                    {
                        using (RasterImageGdiPlusGraphicsContainer cloneGraphics = cloneImage.CreateGdiPlusGraphics())
                        {
                            textSize = cloneGraphics.Graphics.MeasureString(textObj.Text, editDialog.TextFont);
                        }
                    }

                    if (textObj.EdgeMargin.Unit != AnnUnit.Pixel)
                    {
                        AnnLength tempMargin = textObj.EdgeMargin;
                        tempMargin.Convert(viewPage.Annotations.UnitConverter, AnnUnit.Pixel);
                    }
                }
                else
                {
                    // Without a selected page the form's own graphics are used to measure.
                    using (Graphics graffers = CreateGraphics())
                    {
                        textSize = graffers.MeasureString(textObj.Text, editDialog.TextFont);
                    }
                }

                // Bounds get 4 pixels plus the object's edge margin when that margin is in pixels;
                // a 2-pixel margin gives 6.
                float edgeMargin = 4.0f;

                if (textObj.EdgeMargin.Unit == AnnUnit.Pixel)
                {
                    edgeMargin += textObj.EdgeMargin.Value;
                }

                // E.g. text measuring 80 by 15 with a 4-pixel margin gets 84 by 19 pixel bounds at
                // the click point.
                textObj.Bounds = new AnnRectangle(logicalTextLocation.X, logicalTextLocation.Y,
                    textSize.Width + edgeMargin,
                    textSize.Height + edgeMargin, 
                    AnnUnit.Pixel);

                // Added to the container of whichever designer is active when this deferred call
                // runs.
                _designer.Container.Objects.Add(textObj);
                _faxViewer.Refresh();
            }
        }

        /// <summary>
        /// Deferred from mouse-down: sizes a prepared datestamp to its measured text plus margin at
        /// the clicked logical point and adds it to the designer's container. It shows no dialog.
        /// </summary>
        private void AddDatestampAnnotation(AnnDatestampObject datestampObj, AnnPoint logicalLocation)
        {
            FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;

            SizeF textSize;
            if (viewPage != null)
            {
                using (RasterImage cloneImage = (RasterImage)viewPage.PageImage.Clone())
                {
                    using (RasterImageGdiPlusGraphicsContainer cloneGraphics = cloneImage.CreateGdiPlusGraphics())
                    {
                        // Measured with the object's font built through the page's unit converter
                        // on a clone of the page image; without a page the default font and form
                        // graphics are used.
                        textSize = cloneGraphics.Graphics.MeasureString(datestampObj.Text,
                            (Font)datestampObj.Font.Create(
                            null,
                            viewPage.Annotations.UnitConverter));
                    }
                }

                if (datestampObj.EdgeMargin.Unit != AnnUnit.Pixel)
                {
                    AnnLength tempMargin = datestampObj.EdgeMargin;
                    tempMargin.Convert(viewPage.Annotations.UnitConverter, AnnUnit.Pixel);
                }
            }
            else
            {
                using (Graphics graffers = CreateGraphics())
                {
                    textSize = graffers.MeasureString(datestampObj.Text, datestampObj.DefaultFont);
                }
            }

            float edgeMargin = 4.0f;

            if (datestampObj.EdgeMargin.Unit == AnnUnit.Pixel)
            {
                edgeMargin += datestampObj.EdgeMargin.Value;
            }

            // Same sizing as text: measured size plus 4 pixels and any pixel edge margin.
            datestampObj.Bounds = new AnnRectangle(logicalLocation.X, logicalLocation.Y,
                textSize.Width + edgeMargin,
                textSize.Height + edgeMargin,
                AnnUnit.Pixel);

            _designer.Container.Objects.Add(datestampObj);
            _faxViewer.Refresh();
        }
        
        /// <summary>
        /// Loads a fax into this window, filling the page list with display-rotated copies and
        /// selecting the first page. Returns false on any exception; pages already added before a
        /// failure stay in the list.
        /// </summary>
        public bool LoadFax(string faxFilename)
        {
            using (TraceTopics.MainForm.scope("ViewForm LoadFax({})", faxFilename))
            {
                bool bSuccess = true;
                // We need to allow the filename to be the actual catalog prompt or the literal filename
                faxFilename = FaxFilenameResolver.Resolve(faxFilename);

                // Initial values in case load fails
                _faxDocumentName = Path.GetFileName(faxFilename);
                // Title is set before loading, so a failed load still shows the file name.
                this.Text = string.Format(Localization.LoadString("VIEW_TITLE_FORMAT"),
                                            _faxDocumentName,
                                            _mainForm.Text);

                try
                {
                    // _faxFilename is set only after the load succeeds, so a failed load leaves
                    // the document without a backing file.
                    _faxFile.LoadFrom(faxFilename, StorageFormat.I3FX);
                    _faxFilename = faxFilename;

                    FileInfo info = new FileInfo(_faxFilename);
                    // Read-only files get a different title format; SaveFax later forces Save As
                    // for them.
                    if ((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        this.Text = string.Format(Localization.LoadString("READ_ONLY_VIEW_TITLE_FORMAT"),
                                            _faxDocumentName,
                                            _mainForm.Text);
                    }

                    // Each stored page becomes a view page in the same order, so list index and
                    // fax page index match after loading.
                    for (int pageIndex = 0; pageIndex < _faxFile.PageCount; ++pageIndex)
                    {
                        string pageId = _faxFile.PageId(pageIndex);

                        // Use the constructor that takes a GDI+ image instead of a Leadtools RasterImage
                        // since this will do the fix up we need on the Image such as ensuring we have the
                        // correct resolution on the page
                        RasterImage image = new RasterImage(_faxFile.PageImage(pageIndex));

                        FaxPageAttributes pageAttributes = _faxFile.PageAttributes(pageId);

                        // Stored pages are kept unrotated, so each is turned to its display
                        // orientation, e.g. South turns by 180.
                        if (pageAttributes.Rotation != FaxRotation.North)
                        {
                            // Need to rotate the page to the appropriate waves
                            this.RotateImageAndAnnotations(
                                image,
                                null,
                                MapRotationToValue(pageAttributes.Rotation));
                        }

                        FaxViewPage viewPage = new FaxViewPage(string.Format(Localization.LoadString("LIST_PAGELABEL_FORMAT"), pageIndex+1),
                                                                pageId, 
                                                                image,
                                                                pageAttributes);

                        int viewPageIndex = _pageList.Items.Add(viewPage);
                        TraceTopics.MainForm.note("Added page {} to fax as item {}", pageId, viewPageIndex);
                    }
                    if (_faxFile.PageCount > 0)
                    {
                        // Selecting the first page raises SelectedIndexChanged, which shows it and
                        // binds the annotation tool.
                        _pageList.SelectedIndex = 0;
                    }
                }
                catch (ArgumentException e1)
                {
                    TraceTopics.MainForm.exception(e1, "ViewForm.LoadFax: {}", e1.ToString());
                    // Every exception type is logged and turned into a false result; nothing is
                    // rethrown.
                    bSuccess = false;
                }
                catch (FileLoadException eFile)
                {
                    TraceTopics.MainForm.exception(eFile, "ViewForm.LoadFax: {}", eFile.ToString());
                    bSuccess = false;
                }
                catch (Exception eOther)
                {
                    TraceTopics.MainForm.exception(eOther, "ViewForm.LoadFax: {}", eOther.ToString());
                    bSuccess = false;
                }

                return bSuccess;
            }
        }

        /// <summary>
        /// Full path of the backing file; empty for a new document until it is saved, or when a
        /// load failed.
        /// </summary>
        public string StorageLocation
        {
            get
            {
                return _faxFilename;
            }
        }

        /// <summary>
        /// Saves the document, asking for a name when untitled, read-only, or when bPromptForName
        /// is true. Annotations are painted into every page for good, changed pages are written
        /// back unrotated, and true is returned; a cancelled dialog returns false.
        /// </summary>
        private bool SaveFax(bool bPromptForName)
        {
            using (TraceTopics.MainForm.scope("ViewForm SaveFax({})", bPromptForName.ToString())) {

                string fileName = _faxFilename;

                // Untitled documents always prompt, with the untitled name as suggestion.
                if (fileName == string.Empty)
                {
                    bPromptForName = true;
                    fileName = _faxDocumentName;
                }
                else
                {
                    // Show the save as dialog if we have a read-only file
                    FileInfo info = new FileInfo(_faxFilename);
                    // Saving over a read-only file is never attempted; the dialog is forced
                    // instead.
                    if ((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        bPromptForName = true;
                    }
                }

                while (bPromptForName)
                {
                    TraceTopics.MainForm.note("Prompting for file name");

                    SaveFileDialog fileSaveDialog = new SaveFileDialog();
                    fileSaveDialog.OverwritePrompt = true;
                    fileSaveDialog.DefaultExt = "i3f";
                    fileSaveDialog.Filter = Localization.LoadString("SAVE_FAX_FILE_FILTER");
                    fileSaveDialog.FileName = Path.GetFileNameWithoutExtension(fileName);
                    if (DialogResult.OK != fileSaveDialog.ShowDialog(this))
                    {
                        // User has cancelled the file save dialog
                        TraceTopics.MainForm.note("SafeFileDialog cancelled.");
                        // False here lets ViewForm_Closing cancel the close.
                        return false;
                    }

                    bPromptForName = false;
                    fileName = fileSaveDialog.FileName;

                    if (File.Exists(fileName))
                    {
                        // The user edited the read-only text box which isn't enough for
                        // us to figure out if the file exists so do some checking ourselves
                        FileInfo info = new FileInfo(fileName);
                        if ((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            // Dialog confirms overwrites but can't refuse a read-only target, so
                            // that case shows a message and loops back to the dialog.
                            bPromptForName = true;

                            // We have a read only file, display a message box and prompt again
                            PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(string.Format(Localization.LoadString("FILE_IS_READ_ONLY"), fileName),
                                Localization.LoadString("DIALOG_TITLE"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                        }
                    }
                }//while(prompt for name...

                TraceTopics.MainForm.note("Fax filename is: {}", fileName);
                // Save out the current annotation changes back into the page images
                for (int i = 0; i < _pageList.Items.Count; ++i)
                {
                    FaxViewPage currentPage = _pageList.Items[i] as FaxViewPage;
                    // Annotations become pixels in the page image and the objects are removed, so
                    // after a save they can no longer be edited separately.
                    this.Realize(currentPage.PageImage, currentPage.Annotations);
                    currentPage.Annotations.Objects.Clear();

                    // Only pages marked dirty are written back to the fax file; the others keep
                    // their stored images.
                    if (currentPage.Dirty)
                    {
                        TraceTopics.MainForm.note("Image for page {} ({}) was updated, committing changes to file object", i, currentPage.PageId);
                        // We need to convert the LEAD image to a GDI+ image
                        // NOTE: this assumes bilevel images
                        int currentAngle = MapRotationToValue(currentPage.PageAttributes.Rotation);
                        if (currentAngle != 0)
                        {
                            // Need to send the rotation opposite to move the annotation
                            // objects from their stored location to be oriented on the
                            // page properly
                            _faxViewer.BeginUpdate();
                            this.RotateImageAndAnnotations(currentPage.PageImage, null, -currentAngle);
                        }
                        // Written as a GDI+ image together with the page's current attributes.
                        _faxFile.UpdatePage(currentPage.PageId, currentPage.PageImage.ConvertToGdiPlusImage(),
                            currentPage.PageAttributes);

                        if (currentAngle != 0)
                        {
                           // Rotate the page back to its displayed orientation
                            this.RotateImageAndAnnotations(currentPage.PageImage, null, currentAngle);
                           _faxViewer.EndUpdate();
                        }
                        // Cleared so the page isn't written again and doesn't trigger the close
                        // prompt.
                        currentPage.Dirty = false;

                        // Also update the load of the thumbnail which is drawn directly from stored image
                        TraceTopics.MainForm.note("Refreshing thumbnail image for page {}", i);
                        // Thumbnail is redrawn from the updated image.
                        _pageList.Invalidate(_pageList.GetItemRectangle(i));

                    }
                }

                // Whole fax is saved under the chosen name, then the title, document name and
                // backing path take that name.
                _faxFile.SaveAs(fileName, StorageFormat.I3FX);
                _faxDocumentName = Path.GetFileName(fileName);
                this.Text = string.Format(Localization.LoadString("VIEW_TITLE_FORMAT"),
                    _faxDocumentName,
                    _mainForm.Text);
                _faxFilename = fileName;

                // And mark that we don't have any unsaved changes
                _bPageListModified = false;

                TraceTopics.MainForm.note("SaveFax successful, returning true");
                return true;
            }
        }

        /// <summary>
        /// Sends the document: requires a connection and configuration data, builds a separate fax
        /// file from annotated unrotated copies of every page, adds one envelope per recipient,
        /// saves it to a temp file and hands it to the messaging manager.
        /// </summary>
        private void SendFax()
        {
            using (TraceTopics.MainForm.scope("ViewForm.SendFax"))
            {
                if (this.VerifyConnection())
                {
                    bool dataAvailable = ConfigurationManager.DataAvailable;

                    // While configuration is still syncing, the call blocks until the sync event
                    // is signaled and then checks again.
                    if (!dataAvailable && ConfigurationManager.Synchronizing)
                    {
                        // Because this thread hasn't been activated yet by sending a message to the viewforms yet
                        // I will wait for the processing to be done

                        ConfigurationManager.DataSyncCompleteEvent.WaitOne();
                        dataAvailable = ConfigurationManager.DataAvailable;
                    }

                    // Without configuration data the user is told and nothing is sent.
                    if (!dataAvailable)
                    {
                        TraceTopics.MainForm.error("Configuration data not available, unable to send fax");
                        PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, 
                            Localization.LoadString("MISSING_CONFIG_MESSAGE"), 
                            Localization.LoadString("CONFIG_MISSING_DIALOG_TITLE"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    SendFaxDialog sendDialog = new SendFaxDialog();
                    if (sendDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        FaxFile sendFile = new FaxFile();
                        // Pages go in list order, so a reordered list is sent as shown.
                        foreach (FaxViewPage pageInfo in _pageList.Items)
                        {
                            // Saved image does not include any pending changes to annotations on that page
                            using (RasterImage sendImage = (RasterImage)pageInfo.PageImage.Clone())
                            {
                                // Annotations are painted into a clone, so the send includes them
                                // while the page keeps them editable.
                                this.Realize(sendImage, pageInfo.Annotations);

                                // Each copy is turned back to stored orientation, matching what
                                // SaveFax writes.
                                int currentAngle = MapRotationToValue(pageInfo.PageAttributes.Rotation);
                                if (currentAngle != 0)
                                {
                                    // Need to send the rotation opposite to move the annotation
                                    // objects from their stored location to be oriented on the
                                    // page properly
                                    this.RotateImageAndAnnotations(sendImage, null, -currentAngle);
                                }

                                sendFile.AddPage(sendImage.ConvertToGdiPlusImage(), pageInfo.PageAttributes);
                            }
                        }

                        // Every envelope gets the same sent time.
                        DateTime sentTime = DateTime.Now;
                        foreach (FaxAddressee recipient in sendDialog.Recipients)
                        {
                            FaxEnvelope recipientEnvelope = new FaxEnvelope(
                                recipient,
                                sendDialog.CoverPageTemplate,
                                sendDialog.DeliverySchedule,
                                sendDialog.DeliveryNotification);
                            // Each recipient gets its own envelope with the dialog's cover page,
                            // schedule, notification and transmit options, and the connected user
                            // as sender.
                            recipientEnvelope.TransmitOptions = sendDialog.TransmitOptions;
                            recipientEnvelope.SenderId = ConnManager.User;
                            recipientEnvelope.TimeSent = sentTime;

                            sendFile.AddEnvelope(recipientEnvelope);
                        }

                        string storageFile = null;

                        try
                        {
                            // Save a temporary I3AF file
                            if (PathUtilities.TryGetSafeTempFileName(out storageFile))
                            {
                                // Saved in the send storage format to a temp file, which the
                                // messaging manager then sends.
                                sendFile.SaveAs(storageFile, StorageFormat.I3AF);

                                // Hand off the I3AF to UnifiedMessagingManager to handle propagation to the server
                                UnifiedMessagingManager manager = UnifiedMessagingManager.GetInstance(ConnManager.IceLibSession);
                                manager.SendFax(storageFile);
                                // Main window is brought forward only when the display-monitor
                                // setting is valid and on.
                                if (ConfigurationManager.Instance.DisplayMonitorValid && ConfigurationManager.Instance.DisplayMonitor)
                                {
                                    // Bring the main window forward
                                    _mainForm.Pop();
                                }
                            }
                            else
                            {
                                TraceTopics.MainForm.error("Failed to create temp file, unable to send fax");
                                ShowSendFaxFailedMessage();
                            }
                        }
                        catch (Exception e1)
                        {
                            TraceTopics.MainForm.exception(e1);
                            // Any exception while saving or sending is logged and shown as a send
                            // failure.
                            ShowSendFaxFailedMessage();
                        }
                        finally
                        {
                            // Send file is always disposed and the temp file deleted; a failed
                            // delete is only logged.
                            sendFile.Dispose();
                            sendFile = null;
                            try
                            {
                                if (!string.IsNullOrEmpty(storageFile))
                                {
                                    File.Delete(storageFile);
                                }
                            }
                            catch (IOException ie)
                            {
                                TraceTopics.MainForm.warning("Unable to delete temporary storage file: {}", ie.ToString());
                            }
                        }
                    }
                }
            }
        }

        private void ShowSendFaxFailedMessage()
        {
            PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(
                this,
                Localization.LoadString("FAX_SEND_FAILED_MESSAGE"),
                Localization.LoadString("SEND_FAILED_DIALOG_TITLE"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Prints the document's pages as chosen: now, after a print dialog, or in preview. Page
        /// numbers run from 1 to the fax file's page count; _printDocument_PrintPage renders each
        /// page from the list.
        /// </summary>
        private void PrintFax(FaxPrintOperation printOp)
        {
            using (TraceTopics.MainForm.scope("ViewForm.PrintFax (operation={}, document={})",
                printOp.ToString(),
                _faxDocumentName))
            {
                _printDocument.DocumentName = _faxDocumentName;

                // Set the printer document page ranges from the Fax we're printing
                _printDocument.PrinterSettings.MaximumPage = _faxFile.PageCount;
                // Range starts as every page, 1 to the page count.
                _printDocument.PrinterSettings.MinimumPage = 1;
                _printDocument.PrinterSettings.FromPage = 1;
                _printDocument.PrinterSettings.ToPage = _faxFile.PageCount;
                // Cleared for each job, so a previous preview doesn't suppress margins.
                _printPreviewState = ViewForm.FaxPrintPreviewState.None;

                try
                {
                    if (printOp == ViewForm.FaxPrintOperation.Prompt)
                    {
                        // Show the Print dialog to allow the customer to change settings
                        PrintDialog dialog = new PrintDialog();
                        dialog.Document = _printDocument;
                        // Lets the user choose a page range, which PrintPage reads from
                        // PrinterSettings.
                        dialog.AllowSomePages = true;

                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            _printDocument.Print();
                        }
                    }
                    else if (printOp == FaxPrintOperation.Preview)
                    {
                        // Show the Print Preview dialog
                        _printPreviewState = ViewForm.FaxPrintPreviewState.InPrintPreview;
                        // Preview state is set before the dialog opens, so the preview's page
                        // rendering skips printer margins.
                        PrintPreviewDialog previewDialog = new PrintPreviewDialog();
                        previewDialog.RightToLeft = this.RightToLeft;
                        previewDialog.RightToLeftLayout = this.RightToLeftLayout;
                        previewDialog.Document = _printDocument;
                        previewDialog.ShowDialog(this);
                    }
                    else
                    {
                        // Print immediately to the default printer
                        _printDocument.Print();
                    }
                }

                catch (Win32Exception e1)
                {
                    // Both codes are treated as a user cancel and only logged; every other Win32
                    // error shows a failure message.
                    if (e1.NativeErrorCode == 1223 || e1.NativeErrorCode == 0x7a)
                    {
                        TraceTopics.MainForm.note("User cancelled the print operation (error code 1223)");
                    }
                    else
                    {
                        PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Localization.LoadString("PRINT_FAILED_MESSAGE"),
                            Localization.LoadString("DIALOG_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        TraceTopics.MainForm.exception(e1, "Print operation failed");
                    }
                }
            }

        }//PrintFax

        /// <summary>
        /// Loads every page of an image file, keeps the ones that can become GDI+ images, lets the
        /// user pick and set up pages in the import dialog, and appends the chosen ones to the fax.
        /// A load error or no usable page ends with a message.
        /// </summary>
        private void ImportPages(string faxFileName)
        {
            using (TraceTopics.MainForm.scope("ViewForm.ImportPages (file={})", faxFileName))
            {
	            ImportPageDialog dialog = new ImportPageDialog();

                Leadtools.Codecs.RasterCodecs loader = new Leadtools.Codecs.RasterCodecs();
                Leadtools.IRasterImage importImage;
                try
                {
                    // A load failure is shown with the file name and the library's message, and
                    // nothing is imported.
                    importImage = loader.Load(faxFileName);
                }
                catch(Leadtools.RasterException le)
                {
                    string message = string.Format(Localization.LoadString("LEADTOOLS_IMPORT_ERROR"), 
                        faxFileName, le.Message);
                    LocalizedMessageBox.Show(this, message, Localization.LoadString("DIALOG_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    TraceTopics.MainForm.error("{}", message);
                    return;
                }

                // Pages are numbered from 1 through the file's page count.
                for (int pageNumber = 1; pageNumber <= importImage.PageCount; ++pageNumber)
                {
                    importImage.Page = pageNumber;

                    // A page that can't be drawn as GDI+ is converted to the nearest GDI+ pixel
                    // format and tested again; if it still fails it is skipped with a warning.
                    Leadtools.RasterGdiPlusIncompatibleReason reason = importImage.TestGdiPlusCompatible(false);
                    if (reason != RasterGdiPlusIncompatibleReason.None)
                    {
                        importImage.MakeGdiPlusCompatible(importImage.NearestGdiPlusPixelFormat, false);
                        reason = importImage.TestGdiPlusCompatible(false);
                    }

                    if( reason == RasterGdiPlusIncompatibleReason.None )
                    {
                        Image pageImage = importImage.ConvertToGdiPlusImage();
                        dialog.AddPage(new FaxImportPage(pageImage));
                    }
                    else
                    {
                        TraceTopics.MainForm.warning("Image {} in import file {} can not be converted to a valid fax format image", pageNumber, faxFileName);
                    }
                }
                ((IDisposable)importImage).Dispose();

                // Dialog is shown only when at least one page converted.
                if (dialog.PageCount > 0)
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // List updates are batched so it redraws once after all chosen pages are
                        // added.
                        _pageList.BeginUpdate();
                        foreach (FaxImportPage importPage in dialog.SelectedPages)
                        {
                            AddImportPageToFax(importPage);
                            // Each import page is disposed after its image has been copied into
                            // the fax.
                            importPage.Dispose();
                        }
                        _pageList.EndUpdate();

                        // We need to enable the delete button since we will have more than one item
                        if (_pageList.Items.Count > 1)
                        {
                            _deletePageAction.Enabled = true;
                        }
                    }
                }
                else
                {
                    // User has picked something that can't be handled....
                    string message = string.Format(Localization.LoadString("NO_COMPATIBLE_IMAGES"), faxFileName);
                    // Every page of the file was unusable, so the user is told and the message is
                    // logged.
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, 
                        message,
                        Localization.LoadString("DIALOG_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    TraceTopics.MainForm.always("{}", message);
                }
            }

        }//ImportPages

        /// <summary>
        /// Turns an imported image into a bilevel fax page: a white 1728-pixel-wide page at 204 dpi
        /// across, fine or standard down, Letter, Legal or A4 length, with the image scaled, made
        /// black-and-white and pasted in, then appended to the fax.
        /// </summary>
        private void AddImportPageToFax(FaxImportPage importPage)
        {
            using (TraceTopics.MainForm.scope("ViewForm.AddImportedPageToFax"))
            {
                RasterImage clone = new RasterImage((Image)importPage.PageImage);

                // At this point we know we have an image that can be saved as bilevel
                // We need to do some adjustments for size, resolution and color levels
                try
                {
                     // Defaults before the import choices change them: Fine image settings,
                     // Standard quality, Letter.
                     FaxPageSettings pageSettings = new FaxPageSettings(FaxImageSettings.Fine,
                             FaxImageQuality.Standard, FaxPageSize.Letter);

                    int hRes = 204;
                    // Standard uses 98 lines per inch down; Fine doubles it to 196 and marks the
                    // page Detailed.
                    int vRes = 98;
                    if (importPage.ImageQuality == ImageQuality.Fine)
                    {
                        vRes = 196;
                        pageSettings.FaxImageQuality = FaxImageQuality.Detailed;
                    }

                    // Page length in inches: Letter 11, Legal 14, A4 11.69.
                    float pageLength = 11.0f;
                    if (importPage.PageSize == PageSize.Legal)
                    {
                        pageLength = 14.0f;
                        pageSettings.FaxPageSize = FaxPageSize.Legal;
                    }
                    else if (importPage.PageSize == PageSize.A4)
                    {
                        pageLength = 11.69f;
                        pageSettings.FaxPageSize = FaxPageSize.A4;
                    }

                    // Page height is lines per inch times length: fine Letter 196 × 11 = 2156,
                    // standard Letter 1078, fine Legal 2744, fine A4 2291 after truncation.
                    int pageWidth = 1728;
                    // Create an image of the requested resolution with the height and width of the page size.
                    // This is the 'master' page bitmap we'll use when fiddling with image information.
                    using (RasterImage finalImage = new RasterImage(RasterMemoryFlags.Conventional,
                        pageWidth,
                        (int)(vRes * pageLength),
                        1,
                        RasterByteOrder.Rgb,
                        RasterViewPerspective.TopLeft,
                        null,
                        null))
                    {
                        // Fill the new destination image background to white before using it.
                        FillCommand fill = new FillCommand();
                        // Fill is white, so parts of the page the image doesn't cover stay white.
                        fill.Color = new RasterColor(255, 255, 255);
                        fill.Run(finalImage);

                        // Set the requested resolution
                        finalImage.XResolution = hRes;
                        finalImage.YResolution = vRes;

                        // Landscape images turn 90 degrees left so their long side runs down the
                        // page.
                        if (importPage.Orientation == Orientation.Landscape)
                        {
                            // Need to rotate 90 CCW so the wide part of the original is on the
                            // tall side of the page
                            this.RotateImageAndAnnotations(clone, null, -90);
                        }

                        // Calculate our standard width at the resolution and original height
                        // based on the original resolution
                        float destWidth = clone.Width * hRes / clone.XResolution;
                        // Source size at fax resolution: 2550 by 3300 at 300 dpi becomes 1734 by
                        // 2156 at 204 by 196.
                        float destHeight = clone.Height * vRes / clone.YResolution;

                        // MaintainRatio scales by width first, 1728 / 1734 ≈ 0.9965, and switches
                        // to height only if the result is taller than the page; here about 1728 by
                        // 2148, leaving a white strip below.
                        if (importPage.StretchOption == StretchOption.MaintainRatio)
                        {
                            // We want the image to maintain the existing aspect ratio, expand one
                            // dimension and leave borders on the edges of the other.
                            // First try to fit by width

                            float stretchFactor = finalImage.Width / destWidth;
                            if (stretchFactor * destHeight > finalImage.Height)
                            {
                                // We didn't fit into the height of the final image so adjust back
                                stretchFactor = finalImage.Height / destHeight;
                            }
                            destWidth *= stretchFactor;
                            destHeight *= stretchFactor;
                            pageSettings.FaxImageSettings = FaxImageSettings.Fine;
                        }
                        else if (importPage.StretchOption == StretchOption.Fill)
                        {
                            // We want to stretch the image to fill the entire page with no
                            // (or minimal) borders, this causes the original aspect ratio
                            // to be distorted
                            destWidth = finalImage.Width;
                            // Fill stretches both sides to the page size, distorting the aspect
                            // ratio, and marks the page Extended.
                            destHeight = finalImage.Height;

                            pageSettings.FaxImageSettings = FaxImageSettings.Extended;
                        }

                        // Resize uses bicubic sampling and favors black, keeping thin dark
                        // strokes.
                        SizeCommand sizeCommand = new SizeCommand((int)destWidth, (int)destHeight,
                            RasterSizeFlags.FavorBlack | RasterSizeFlags.Bicubic);
                        sizeCommand.Run(clone);

                        // Set the resolution again after the size operation
                        clone.XResolution = hRes;
                        // Resolution is set again because the resize leaves it unchanged, and the
                        // fax page needs 204 across and the chosen value down.
                        clone.YResolution = vRes;

                        // Set the color of the source image to make sure we don't
                        // call all grayscale images bilevel
                        ColorResolutionCommand colorResCommand = new ColorResolutionCommand(
                            ColorResolutionCommandMode.InPlace,
                            1,
                            RasterByteOrder.Gray,
                            RasterDitheringMethod.Stucki,
                            ColorResolutionCommandPaletteFlags.Fixed,
                            new RasterColor[]
                                    {
                                        new RasterColor(0, 0, 0), 
                                        new RasterColor(255, 255, 255)
                                    }
                            );
                        // Converts to 1 bit per pixel with a fixed black and white palette and
                        // Stucki dithering, so gray areas become patterns rather than solid black
                        // or white.
                        colorResCommand.Run(clone);

                        // Copies the bilevel image onto the white page starting at its top-left
                        // corner.
                        CombineFastCommand combine = new CombineFastCommand();
                        combine.SourcePoint = new Point(0, 0);
                        combine.DestinationImage = finalImage;
                        combine.DestinationRectangle = new Rectangle(0, 0, finalImage.Width, finalImage.Height);
                        combine.Flags = CombineFastCommandFlags.DisableAveraging |
                            CombineFastCommandFlags.DisablePreservingColor;
                        combine.Run(clone);

                        using (Image saveImage = finalImage.ConvertToGdiPlusImage())
                        {
                            FaxPageAttributes attributes = new FaxPageAttributes();
                            // Page attributes take the resolution of the finished page, rounded to
                            // whole numbers.
                            attributes.Resolution = new PageResolution(Convert.ToInt32(saveImage.HorizontalResolution),
                                                                       Convert.ToInt32(saveImage.VerticalResolution));
                            // Save this to the fax as a new page with no annotation objects but all the other
                            // settings wrapped up in the attributes
                            _faxFile.AddPage(saveImage, attributes, pageSettings);
                        }
                        
                        // New page is last in the fax; it is read back by index and ID so the view
                        // copy matches what was stored.
                        int viewPageIndex = _faxFile.PageCount - 1;
                        string pageId = _faxFile.PageId(viewPageIndex);

                        // Use the constructor that takes a GDI+ image instead of a Leadtools RasterImage
                        // since this will do the fix up we need on the Image such as ensuring we have the
                        // correct resolution on the page
                        RasterImage image = new RasterImage(_faxFile.PageImage(viewPageIndex));

                        FaxPageAttributes pageAttributes = _faxFile.PageAttributes(pageId);

                        // Label uses the new page count, which equals the new page's 1-based
                        // position at the end.
                        FaxViewPage viewPage = new FaxViewPage(
                            string.Format(Localization.LoadString("LIST_PAGELABEL_FORMAT"), _faxFile.PageCount),
                            pageId, 
                            image,
                            pageAttributes);

                        _pageList.Items.Add(viewPage);
                        _bPageListModified = true;
                        TraceTopics.MainForm.note("Added page {} to fax as item {}", pageId, viewPageIndex);
                    }
                }
                finally
                {
                    // Source clone is disposed even when processing throws; the page image is
                    // freed by its using block.
                    clone.Dispose();
                }
            }

        }//AddImportPageToFax

        /// <summary>
        /// Writes one page with its annotations painted in to a file in the chosen format. Codec
        /// errors are shown with the file name and logged; the page itself is left unchanged.
        /// </summary>
        private void ExportPage(string pageFileName, FaxViewPage faxPage, RasterImageFormat exportFormat)
        {
            using (TraceTopics.MainForm.scope("ViewForm.ExportPage (pageFileName={}, exportFormat={})",
                pageFileName,
                exportFormat.ToString()))
            {
                //Make a clone of the fax page image so that we do not lose the original image when we 
                //add the annotations.
                using (RasterImage exportImage = faxPage.PageImage.Clone() as RasterImage)
                {
                    //Render the image with all its annotations.
                    Realize(exportImage, faxPage.Annotations);

                    //Note: we ignore potential changes to the exported fax page attributes here

                    //save the contents of the RasterImage to the new format.
                    RasterCodecs codecs = new RasterCodecs();
                    try
                    {
                        // Bits per pixel: 8 for JPEG and 1 for every other format, matching
                        // bilevel fax images.
                        codecs.Save(exportImage, pageFileName, exportFormat, RasterImageFormat.Jpeg == exportFormat ? 8 : 1);
                    }
                    catch (RasterException le)
                    {
                        string message = string.Format(Localization.LoadString("LEADTOOLS_EXPORT_ERROR"), pageFileName, le.Message);
                        PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this,
                            message,
                            Localization.LoadString("DIALOG_TITLE"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        TraceTopics.MainForm.error("{}", message);
                    }
                }
            }
        }
        /// <summary>
        /// Applies the grayscale and invert toggles to the shared paint properties: grayscale swaps
        /// FavorBlack for ScaleToGray and back, invert switches the raster operation to
        /// NotSourceCopy. Assigning the value to the viewer makes it repaint with the new settings.
        /// </summary>
        private void UpdateFaxRendering()
        {
            // clear out our settings from the previous image
            if (_grayscaleAction.Checked)
            {
                _paintProperties.PaintDisplayMode &= ~RasterPaintDisplayModeFlags.FavorBlack;
                _paintProperties.PaintDisplayMode |= RasterPaintDisplayModeFlags.ScaleToGray;
            }
            else
            {
                _paintProperties.PaintDisplayMode &= ~RasterPaintDisplayModeFlags.ScaleToGray;
                _paintProperties.PaintDisplayMode |= RasterPaintDisplayModeFlags.FavorBlack; 
            }
            // Invert follows the action's check, which SelectedIndexChanged sets from each page.
            if (_invertAction.Checked)
            {
                _paintProperties.RasterOperation = RasterPaintProperties.NotSourceCopy;
            }
            else
            {
                _paintProperties.RasterOperation = RasterPaintProperties.SourceCopy;
            }
            _faxViewer.PaintProperties = _paintProperties;
        }

        private void UpdatePageInfo()
        {
            FaxViewPage viewPage = _pageList.SelectedItem as FaxViewPage;
            // Nothing is changed when no page is selected. The invert action calls it without
            // checking for a selected page.
            if (viewPage != null && viewPage.PageAttributes != null)
            {
                // Invert is stored on the page as its color scheme, which thumbnails and later
                // selections read back.
                viewPage.PageAttributes.ColorScheme =
                    _invertAction.Checked ? FaxColorScheme.Inverted : FaxColorScheme.Normal;
            }
        }

        /// <summary>
        /// Maps a stored rotation to the degrees that turn it for display: North 0, East 90, South
        /// 180, West -90; any other value counts as 0.
        /// </summary>
        private int MapRotationToValue(FaxRotation rotation)
        {
            switch (rotation)
            {
                case FaxRotation.North:
                    return 0;

                case FaxRotation.East:
                    return 90;

                case FaxRotation.South:
                    return 180;

                case FaxRotation.West:
                    return -90;

                default: return 0;
            }
        }

        /// <summary>
        /// Picks the export format from the file extension, ignoring case; .tif gives CCITT Group 3
        /// two-dimensional, and any unlisted extension, including .tiff, gives Unknown.
        /// </summary>
        private RasterImageFormat MapFileExtensionToImageFormat(string fileExtension)
        {
            RasterImageFormat format = RasterImageFormat.Unknown;
            if (String.Compare(".bmp", fileExtension, true, CultureInfo.InvariantCulture) == 0)
            {
                format = RasterImageFormat.Bmp;
            }
            else if (String.Compare(".jpg", fileExtension, true, CultureInfo.InvariantCulture) == 0)
            {
                format = RasterImageFormat.Jpeg;
            }
            else if (String.Compare(".gif", fileExtension, true, CultureInfo.InvariantCulture) == 0)
            {
                format = RasterImageFormat.Gif;
            }
            else if (String.Compare(".tif", fileExtension, true, CultureInfo.InvariantCulture) == 0)
            {
                format = RasterImageFormat.CcittGroup32Dim;
            }
            else if (String.Compare(".png", fileExtension, true, CultureInfo.InvariantCulture) == 0)
            {
                format = RasterImageFormat.Png;
            }
            return format;
        }

		/// <summary>
		/// Creates every command action with 24-pixel icons or a blank icon, all wired to
		/// FaxViewerAction_ButtonClick, and returns the ten shown on the main toolbar; the rest are
		/// reached through the menu.
		/// </summary>
		private ActionCollection InitializeActions()
		{
            _newFaxAction = new FaxViewAction("_newFaxAction", Localization.LoadString("MENU_TEXT_NEWFAX"),
                new Icon(Misc.NewFileIcon, 24, 24));
            _newFaxAction.Enabled = true;
            _newFaxAction.Visible = true;
			_newFaxAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

            _openFaxAction = new FaxViewAction("_openFaxAction", Localization.LoadString("MENU_TEXT_OPENFAX"),
                new Icon(Misc.OpenFileIcon, 24, 24));
            _openFaxAction.Enabled = true;
            _openFaxAction.Visible = true;
            _openFaxAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_saveFaxAction = new FaxViewAction("_saveFaxAction", Localization.LoadString("MENU_TEXT_SAVEFAX"), 
                new Icon(Misc.SaveFileIcon, 24, 24));
            _saveFaxAction.Enabled = true;
            _saveFaxAction.Visible = true;
			_saveFaxAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_sendFaxAction = new FaxViewAction("_sendFaxAction", Localization.LoadString("MENU_TEXT_SENDFAX"), 
                new Icon(Misc.FaxIcon, 24, 24));
            _sendFaxAction.Enabled = true;
            _sendFaxAction.Visible = true;
			_sendFaxAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_printFaxAction = new FaxViewAction("_printFaxAction", Localization.LoadString("MENU_TEXT_PRINT"), 
                new Icon(Misc.PrinterIcon, 24, 24));
            _printFaxAction.Enabled = true;
            _printFaxAction.Visible = true;
			_printFaxAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_zoomInAction = new FaxViewAction("_zoomInAction", Localization.LoadString("MENU_TEXT_ZOOMIN"),
                new Icon(Misc.ZoomInIcon, 24, 24));
            _zoomInAction.Enabled = true;
            _zoomInAction.Visible = true;
			_zoomInAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_zoomOutAction = new FaxViewAction("_zoomOutAction", Localization.LoadString("MENU_TEXT_ZOOMOUT"),
                new Icon(Misc.ZoomOutIcon, 24, 24));
            _zoomOutAction.Enabled = true;
            _zoomOutAction.Visible = true;
			_zoomOutAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_rotateLeftAction = new FaxViewAction("_rotateLeftAction", Localization.LoadString("MENU_TEXT_ROTATELEFT"), 
                new Icon(Misc.RotateLeftIcon, 24, 24));
            _rotateLeftAction.Enabled = true;
            _rotateLeftAction.Visible = true;
			_rotateLeftAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_rotateRightAction = new FaxViewAction("_rotateRightAction", Localization.LoadString("MENU_TEXT_ROTATERIGHT"),
                new Icon(Misc.RotateRightIcon, 24, 24));
            _rotateRightAction.Enabled = true;
            _rotateRightAction.Visible = true;
			_rotateRightAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_invertAction = new FaxViewAction("_invertAction", Localization.LoadString("MENU_TEXT_INVERT"),
                new Icon(Misc.InvertIcon, 24, 24));
            _invertAction.Enabled = true;
            _invertAction.Visible = true;
            // Checkable actions show a checked state; invert is checked per page by
            // SelectedIndexChanged.
            _invertAction.CanCheck = true;
			_invertAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_grayscaleAction = new FaxViewAction("_grayscaleAction", Localization.LoadString("MENU_TEXT_GRAYSCALE"),
                new Icon(Misc.InvertIcon, 24, 24));
            _grayscaleAction.Enabled = true;
            _grayscaleAction.Visible = true;
            _grayscaleAction.CanCheck = true;
            // Grayscale starts checked, so the viewer first paints with ScaleToGray.
            _grayscaleAction.Checked = true;
			_grayscaleAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_exitAction = new FaxViewAction("_exitAction", Localization.LoadString("MENU_TEXT_EXIT"), 
                Misc.BlankIcon);
            _exitAction.Enabled = true;
            _exitAction.Visible = true;
			_exitAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_saveAsAction = new FaxViewAction("_saveAsAction", Localization.LoadString("MENU_TEXT_SAVEAS"), 
                Misc.BlankIcon);
            _saveAsAction.Enabled = true;
            _saveAsAction.Visible = true;
			_saveAsAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

            // Menu's Print entry opens the print dialog; the toolbar's print button prints
            // straight away.
            _promptPrintFaxAction = new FaxViewAction("_promptPrintFaxAction", Localization.LoadString("MENU_TEXT_PRINT"),
                new Icon(Misc.PrinterIcon, 24, 24));
            _promptPrintFaxAction.Enabled = true;
            _promptPrintFaxAction.Visible = true;
            _promptPrintFaxAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

            _previewPrintFaxAction = new FaxViewAction("_previewPrintFaxAction", Localization.LoadString("MENU_TEXT_PRINTPREVIEW"),
                Misc.BlankIcon);
            _previewPrintFaxAction.Enabled = true;
            _previewPrintFaxAction.Visible = true;
            _previewPrintFaxAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);


            _closeFaxAction = new FaxViewAction("_closeFaxAction", Localization.LoadString("MENU_TEXT_CLOSE"), 
                Misc.BlankIcon);
            _closeFaxAction.Enabled = true;
            _closeFaxAction.Visible = true;
			_closeFaxAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_optionsAction = new FaxViewAction("_optionsAction", Localization.LoadString("MENU_TEXT_OPTIONS"), 
                Misc.BlankIcon);
            _optionsAction.Enabled = true;
            _optionsAction.Visible = true;
			_optionsAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

            _insertPageAction = new FaxViewAction("_insertPageAction", Localization.LoadString("MENU_TEXT_INSERTPAGE"), 
                Misc.BlankIcon);
            _insertPageAction.Enabled = true;
            _insertPageAction.Visible = true;
            _insertPageAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);
            
            _exportPageAction = new FaxViewAction("_exportPageAction", Localization.LoadString("MENU_TEXT_EXPORTPAGE"), 
                Misc.BlankIcon);
            _exportPageAction.Enabled = true;
            _exportPageAction.Visible = true;
			_exportPageAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_fitWidthAction = new FaxViewAction("_fitWidthAction", Localization.LoadString("MENU_TEXT_FITWIDTH"), 
                Misc.BlankIcon);
            _fitWidthAction.Enabled = true;
            _fitWidthAction.Visible = true;
            _fitWidthAction.CanCheck = true;
            // Fit width starts checked, matching the viewer's FitWidth size mode set in
            // InitializeComponent.
            _fitWidthAction.Checked = true;
			_fitWidthAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_fitPageAction = new FaxViewAction("_fitPageAction", Localization.LoadString("MENU_TEXT_FITPAGE"), 
                Misc.BlankIcon);
            _fitPageAction.Enabled = true;
            _fitPageAction.Visible = true;
            _fitPageAction.CanCheck = true;
			_fitPageAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);


			_deletePageAction = new FaxViewAction("_deletePageAction", Localization.LoadString("MENU_TEXT_DELETEPAGE"), 
                Misc.BlankIcon);
            // Delete starts enabled; SelectedIndexChanged and the page handlers then enable it
            // only when more than one page exists.
            _deletePageAction.Enabled = true;
            _deletePageAction.Visible = true;
			_deletePageAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_helpContentsAction = new FaxViewAction("_helpContentsAction", Localization.LoadString("MENU_TEXT_HLPCONTENTS"), 
                Misc.BlankIcon);
            _helpContentsAction.Enabled = true;
            _helpContentsAction.Visible = true;
			_helpContentsAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_helpIndexAction = new FaxViewAction("_helpIndexAction", Localization.LoadString("MENU_TEXT_HLPINDEX"), 
                Misc.BlankIcon);
            _helpIndexAction.Enabled = true;
            _helpIndexAction.Visible = true;
			_helpIndexAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

            _I3HomeAction = new FaxViewAction("_I3HomeAction", Localization.LoadString("MENU_TEXT_I3HOME"),
                Misc.BlankIcon);
            _I3HomeAction.Enabled = true;
            _I3HomeAction.Visible = true;
            _I3HomeAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

            _I3SupportAction = new FaxViewAction("_I3SupportAction", Localization.LoadString("MENU_TEXT_I3SUPPORT"),
                Misc.BlankIcon);
            _I3SupportAction.Enabled = true;
            _I3SupportAction.Visible = true;
            _I3SupportAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

            _I3CommunityAction = new FaxViewAction("_I3CommunityAction", Localization.LoadString("MENU_TEXT_I3COMMUNITY"),
                Misc.BlankIcon);
            _I3CommunityAction.Enabled = true;
            _I3CommunityAction.Visible = true;
            _I3CommunityAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

            _I3FeedbackAction = new FaxViewAction("_I3FeedbackAction", Localization.LoadString("MENU_TEXT_I3FEEDBACK"),
                Misc.BlankIcon);
            _I3FeedbackAction.Enabled = true;
            _I3FeedbackAction.Visible = true;
            _I3FeedbackAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			_helpAboutAction = new FaxViewAction("_helpAboutAction", Localization.LoadString("MENU_TEXT_HLPABOUT"), 
                Misc.BlankIcon);
            _helpAboutAction.Enabled = true;
            _helpAboutAction.Visible = true;
			_helpAboutAction.ButtonClick += new EventHandler(FaxViewerAction_ButtonClick);

			return new ActionCollection()
			{
				_newFaxAction, _openFaxAction, _saveFaxAction, _sendFaxAction,
				_printFaxAction, _zoomInAction, _zoomOutAction, _rotateLeftAction,
				_rotateRightAction, _invertAction				
			};
		}

		/// <summary>
		/// Creates the seven checkable annotation tool actions with their icons, all routed to
		/// AnnotationToolbar_ButtonClick. Select starts checked, matching slot 0 activated by the
		/// constructor.
		/// </summary>
		private ActionCollection InitializeAnnotationActions()
		{
			_annSelectAction = new FaxViewAction("_annSelectAction", Localization.LoadString("MENU_TEXT_TOOLSELECT"), 
                Misc.PointerIcon);
            _annSelectAction.Enabled = true;
            _annSelectAction.Visible = true;
            _annSelectAction.CanCheck = true;
			_annSelectAction.Checked = true;
			_annSelectAction.ButtonClick += new EventHandler(AnnotationToolbar_ButtonClick);			

			_annRectangleAction = new FaxViewAction("_annRectangleAction", Localization.LoadString("MENU_TEXT_TOOLRECTANGLE"), 
                Misc.RectangleIcon);
            _annRectangleAction.Enabled = true;
            _annRectangleAction.Visible = true;
            _annRectangleAction.CanCheck = true;
			_annRectangleAction.ButtonClick += new EventHandler(AnnotationToolbar_ButtonClick);			

			_annLineAction = new FaxViewAction("_annLineAction", Localization.LoadString("MENU_TEXT_TOOLLINE"), 
                Misc.LineIcon);
            _annLineAction.Enabled = true;
            _annLineAction.Visible = true;
            _annLineAction.CanCheck = true;
			_annLineAction.ButtonClick += new EventHandler(AnnotationToolbar_ButtonClick);			

			_annFreehandAction = new FaxViewAction("_annFreehandAction", Localization.LoadString("MENU_TEXT_TOOLFREEHAND"), 
                Misc.FreehandIcon);
            _annFreehandAction.Enabled = true;
            _annFreehandAction.Visible = true;
            _annFreehandAction.CanCheck = true;
			_annFreehandAction.ButtonClick += new EventHandler(AnnotationToolbar_ButtonClick);			

			_annTextAction = new FaxViewAction("_annTextAction", Localization.LoadString("MENU_TEXT_TOOLTEXT"), 
                Misc.TextIcon);
            _annTextAction.Enabled = true;
            _annTextAction.Visible = true;
            _annTextAction.CanCheck = true;
			_annTextAction.ButtonClick += new EventHandler(AnnotationToolbar_ButtonClick);			

			_annStampAction = new FaxViewAction("_annStampAction", Localization.LoadString("MENU_TEXT_TOOLSTAMP"), 
                Misc.StampIcon);
            _annStampAction.Enabled = true;
            _annStampAction.Visible = true;
            _annStampAction.CanCheck = true;
			_annStampAction.ButtonClick += new EventHandler(AnnotationToolbar_ButtonClick);			

			_annDatestampAction = new FaxViewAction("_annDatestampAction", Localization.LoadString("MENU_TEXT_TOOLDATESTAMP"), 
                Misc.DatestampIcon);
            _annDatestampAction.Enabled = true;
            _annDatestampAction.Visible = true;
            _annDatestampAction.CanCheck = true;
			_annDatestampAction.ButtonClick += new EventHandler(AnnotationToolbar_ButtonClick);

			return new ActionCollection()
			{
				_annSelectAction, _annRectangleAction, _annLineAction, _annFreehandAction,
				_annTextAction, _annStampAction, _annDatestampAction
			};
		}

		/// <summary>
		/// Builds the File, View, Page, Tools and Help menus from the shared actions and
		/// separators, so menu items and toolbar buttons share state. Zoom is a submenu under View,
		/// and the web help items a submenu under Help.
		/// </summary>
		private void CreateMainMenu()
		{
            using (TraceTopics.MainForm.scope("CreateMainMenu"))
            {
                //The File submenu.
                SimpleAction fileAction = new SimpleAction(Localization.LoadString("MENU_FILE"));
                // Inserting at Count appends, so items appear in the order written.
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _newFaxAction);
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _openFaxAction);
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _closeFaxAction);

                SeparatorAction fileSeparator1 = new SeparatorAction();
                fileSeparator1.Visible = true;
                fileAction.SubActions.Insert(fileAction.SubActions.Count, fileSeparator1);
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _sendFaxAction);

                SeparatorAction fileSeparator2 = new SeparatorAction();
                fileSeparator2.Visible = true;
                fileAction.SubActions.Insert(fileAction.SubActions.Count, fileSeparator2);
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _saveFaxAction);
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _saveAsAction);

                SeparatorAction fileSeparator3 = new SeparatorAction();
                fileSeparator3.Visible = true;
                fileAction.SubActions.Insert(fileAction.SubActions.Count, fileSeparator3);
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _promptPrintFaxAction);
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _previewPrintFaxAction);

                SeparatorAction fileSeparator4 = new SeparatorAction();
                fileSeparator4.Visible = true;
                fileAction.SubActions.Insert(fileAction.SubActions.Count, fileSeparator4);
                fileAction.SubActions.Insert(fileAction.SubActions.Count, _exitAction);

                //The View submenu.
                SimpleAction viewAction = new SimpleAction(Localization.LoadString("MENU_VIEW"));
                viewAction.SubActions.Insert(viewAction.SubActions.Count, _fitWidthAction);
                viewAction.SubActions.Insert(viewAction.SubActions.Count, _fitPageAction);

                SimpleAction zoomAction = new SimpleAction(Localization.LoadString("MENU_TEXT_ZOOM"));
                zoomAction.SubActions.Insert(zoomAction.SubActions.Count, _zoomInAction);
                zoomAction.SubActions.Insert(zoomAction.SubActions.Count, _zoomOutAction);
                viewAction.SubActions.Insert(viewAction.SubActions.Count, zoomAction);

                SeparatorAction viewSeparator1 = new SeparatorAction();
                viewSeparator1.Visible = true;
                viewAction.SubActions.Insert(viewAction.SubActions.Count, viewSeparator1);
                viewAction.SubActions.Insert(viewAction.SubActions.Count, _grayscaleAction);

                //The Page submenu
                SimpleAction pageAction = new SimpleAction(Localization.LoadString("MENU_PAGE"));
                pageAction.SubActions.Insert(pageAction.SubActions.Count, _rotateLeftAction);
                pageAction.SubActions.Insert(pageAction.SubActions.Count, _rotateRightAction);

                SeparatorAction pageSeparator1 = new SeparatorAction();
                pageSeparator1.Visible = true;
                pageAction.SubActions.Insert(pageAction.SubActions.Count, pageSeparator1);
                pageAction.SubActions.Insert(pageAction.SubActions.Count, _insertPageAction);
                pageAction.SubActions.Insert(pageAction.SubActions.Count, _exportPageAction);
                pageAction.SubActions.Insert(pageAction.SubActions.Count, _deletePageAction);

                SeparatorAction pageSeparator2 = new SeparatorAction();
                pageSeparator2.Visible = true;
                pageAction.SubActions.Insert(pageAction.SubActions.Count, pageSeparator2);
                pageAction.SubActions.Insert(pageAction.SubActions.Count, _invertAction);

                //The Tools submenu
                SimpleAction toolsAction = new SimpleAction(Localization.LoadString("MENU_TOOLS"));
                toolsAction.SubActions.Insert(toolsAction.SubActions.Count, _optionsAction);

                //The Help submenu
                SimpleAction helpAction = new SimpleAction(Localization.LoadString("MENU_HELP"));
                helpAction.SubActions.Insert(helpAction.SubActions.Count, _helpContentsAction);
                helpAction.SubActions.Insert(helpAction.SubActions.Count, _helpIndexAction);

                SeparatorAction helpSeparator1 = new SeparatorAction();
                helpSeparator1.Visible = true;
                helpAction.SubActions.Insert(helpAction.SubActions.Count, helpSeparator1);

                SimpleAction I3Action = new SimpleAction(Localization.LoadString("MENU_I3"));
                I3Action.SubActions.Insert(I3Action.SubActions.Count, _I3HomeAction);
                I3Action.SubActions.Insert(I3Action.SubActions.Count, _I3SupportAction);
                I3Action.SubActions.Insert(I3Action.SubActions.Count, _I3CommunityAction);
                I3Action.SubActions.Insert(I3Action.SubActions.Count, _I3FeedbackAction);
                helpAction.SubActions.Insert(helpAction.SubActions.Count, I3Action);

                SeparatorAction helpSeparator2 = new SeparatorAction();
                helpSeparator2.Visible = true;
                helpAction.SubActions.Insert(helpAction.SubActions.Count, helpSeparator2);
                helpAction.SubActions.Insert(helpAction.SubActions.Count, _helpAboutAction);

                //Add the submenus to the main menu
                _mainMenu.Actions.Insert(_mainMenu.Actions.Count, fileAction);
                _mainMenu.Actions.Insert(_mainMenu.Actions.Count, viewAction);
                _mainMenu.Actions.Insert(_mainMenu.Actions.Count, pageAction);
                _mainMenu.Actions.Insert(_mainMenu.Actions.Count, toolsAction);
                _mainMenu.Actions.Insert(_mainMenu.Actions.Count, helpAction);
                // Menu is docked at the top and added after the toolbars.
                _mainMenu.Dock = DockStyle.Top;
                _mainMenu.Name = "_mainMenu";
                Controls.Add(_mainMenu);
            }
		}

		/// <summary>
		/// Builds the annotation toolbar with 16-pixel buttons, text hidden by default, the seven
		/// tool actions, and defaults set before the saved layout; changes are saved through
		/// AnnToolbar_SettingsChanged.
		/// </summary>
		private void CreateAnnotationToolbar(ActionCollection annotationActions)
		{
            using (TraceTopics.MainForm.scope("CreateAnnotationToolbar"))
            {
                _annotationToolbar = new ActionsToolStrip(new Size(16, 16));
                _annotationToolbar.Dock = DockStyle.Top;
                _annotationToolbar.ShowText = LocalSettings.GetValue( _annToolbarShowTextKey, false );
                Controls.Add(_annotationToolbar);
                _annotationToolbar.Actions.Add(annotationActions);

                string[] defaultButtons = GetDefaultAnnotationButtons();
                string[] savedButtons = GetSavedAnnotationButtons();
                _annotationToolbar.DefaultButtons = defaultButtons;
                _annotationToolbar.SetShownButtons(savedButtons);

                _annotationToolbar.SettingsChanged += new EventHandler(AnnToolbar_SettingsChanged);
            }
		}

        void AnnToolbar_SettingsChanged(object sender, EventArgs e)
        {
            // Saves annotation toolbar changes at once, as Toolbar_SettingsChanged does for the
            // main toolbar.
            LocalSettings.SetValue(_annToolbarShowTextKey, _annotationToolbar.ShowText);
            LocalSettings.SetValues(_annToolbarButtonOrderKey, _annotationToolbar.GetShownButtons());
        }

        string[] GetDefaultAnnotationButtons()
        {
            // Default annotation buttons are all seven tools in toolbar order.
            string[] defaultButtons = { 
                                          _annSelectAction.ID, 
                                          _annRectangleAction.ID, 
                                          _annLineAction.ID, 
                                          _annFreehandAction.ID, 
                                          _annTextAction.ID, 
                                          _annStampAction.ID, 
                                          _annDatestampAction.ID 
                                      };
            return defaultButtons;
        }

        string[] GetSavedAnnotationButtons()
        {
            // Missing or empty saved lists fall back to every tool.
            string[] savedButtons = LocalSettings.GetValues(_annToolbarButtonOrderKey, new string[0]);
            if (savedButtons == null || savedButtons.Length == 0)
            {
                savedButtons = GetDefaultAnnotationButtons();
            }
            return savedButtons;
        }

        /// <summary>
        /// When printing is started from the preview dialog after the preview has rendered, the
        /// state goes back to None, so the real printout applies printer margins.
        /// </summary>
        private void _printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // Reset the print page state so we can print again from this point
            if (_printPreviewState == FaxPrintPreviewState.HasPrintedInPrintPreview)
            {
                _printPreviewState = FaxPrintPreviewState.None;
            }
        }

        /// <summary>
        /// Renders one printed page. The 1-based counter starts at FromPage (a chosen range) or
        /// MinimumPage and steps by one; the list item at that position is printed with annotations
        /// and scaled to the printable area; HasMorePages stays true until the range end, when the
        /// counter resets to 0.
        /// </summary>
        private void _printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Find our position in the page ranges we print
           if (_printDocument.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages)
            {
                // For a range 2 to 3: the first call moves the counter from 0 to 2 and prints list
                // item 1; the next prints 3 and ends the job.
                if (_nCurrentPrintPage < _printDocument.PrinterSettings.FromPage)
                {
                    _nCurrentPrintPage = _printDocument.PrinterSettings.FromPage;
                }
                else
                {
                    _nCurrentPrintPage += 1;
                }
            }
            else
            {
                // Without a range printing starts at MinimumPage, which PrintFax sets to 1.
                if (_nCurrentPrintPage < _printDocument.PrinterSettings.MinimumPage)
                {
                    _nCurrentPrintPage = _printDocument.PrinterSettings.MinimumPage;
                }
                else
                {
                    _nCurrentPrintPage += 1;
                }
            }
            TraceTopics.MainForm.note("Rendering print output for page {}", _nCurrentPrintPage);

            // First page rendered during a preview moves the state to HasPrintedInPrintPreview,
            // which BeginPrint checks.
            if (_printPreviewState == ViewForm.FaxPrintPreviewState.InPrintPreview)
            {
                _printPreviewState = ViewForm.FaxPrintPreviewState.HasPrintedInPrintPreview;
            }

            try
            {
                // Should be careful of whether the FaxViewPage id matches the image id
                // number since the user may have messed with the order of the pages
                FaxViewPage page = _pageList.Items[_nCurrentPrintPage-1] as FaxViewPage;

                // Set up our own raster paint properties that are necessary
                // for ensuring we display the fax image properly
                RasterPaintProperties printProps = RasterPaintProperties.Default;
                // Printed pages always scale to gray whatever the viewer's grayscale setting.
                printProps.PaintDisplayMode = RasterPaintDisplayModeFlags.ScaleToGray;

                // Make a copy of the image and render the annotations
                using (RasterImage printClone = (RasterImage)page.PageImage.Clone())
                {
                    // Figure up our margin space so we get the same layout
                    // that we get when we save the page as a GDI+ image in
                    // ViewForm.Realize

                    // Find the size of the image we're expecting
                    Graphics g = e.Graphics;
                    int deviceLeftMarginPixels = 0;
                    int deviceTopMarginPixels = 0;

                    // Masking with InPrintPreview (1) is zero only in None, since
                    // HasPrintedInPrintPreview (3) also holds that bit; margins apply only to real
                    // printing.
                    if ((_printPreviewState & FaxPrintPreviewState.InPrintPreview) == 0)
                    {
                        // In preview mode we don't have to deal with margins at all.
                        // In print mode we have to account for the printer's idea
                        // of a page, margins, etc.
                        deviceLeftMarginPixels = (int)e.PageSettings.HardMarginX;
                        // Negative hard margins are clamped to 0.
                        deviceLeftMarginPixels = Math.Max(deviceLeftMarginPixels, 0);
                        deviceTopMarginPixels = (int)e.PageSettings.HardMarginY;
                        deviceTopMarginPixels = Math.Max(deviceTopMarginPixels, 0);
                        
                        // Convert the margins from hundredths of an inch to device pixels
                        deviceLeftMarginPixels = (int)((deviceLeftMarginPixels / 100.0) * e.Graphics.DpiX);
                        // Hard margins are in hundredths of an inch: 25 at 600 dpi gives 0.25 ×
                        // 600 = 150 device pixels.
                        deviceTopMarginPixels = (int)((deviceTopMarginPixels / 100.0) * e.Graphics.DpiY);
                    }
                    // And the printable area is the whole bounds minus the margins
                    int deviceWidth = (int)(e.PageBounds.Width / 100.0 * e.Graphics.DpiX) - (2 * deviceLeftMarginPixels);
                    // Printable size is the page bounds in pixels minus both margins: an 850-wide
                    // page at 600 dpi with 150-pixel margins gives 5100 - 300 = 4800.
                    int deviceHeight = (int)(e.PageBounds.Height / 100.0 * e.Graphics.DpiY) - (2 * deviceTopMarginPixels);

                    // Finally, draw the annotated page image onto the destination area
                    Realize(printClone, page.Annotations);
                    // Area starts at the graphics origin; RenderPageImage fits the page inside it
                    // with its aspect ratio kept.
                    Rectangle imageBounds = new Rectangle(0, 0, deviceWidth, deviceHeight);
                    RenderPageImage(e.Graphics, printClone, printProps, imageBounds);
                }
            }
            catch (ArgumentOutOfRangeException e1)
            {
                // A page number past the list is logged with its 0-based index, and the range-end
                // logic below still runs.
                TraceTopics.MainForm.exception(e1, "_printDocument_PrintPage Page:{}", _nCurrentPrintPage - 1);
            }

            // Set the appropriate state for the 'more pages to print' event arg
            if (_printDocument.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages)
            {
                // The job ends when the counter reaches ToPage for a range or MaximumPage
                // otherwise; resetting to 0 lets the next job start from the range's first page.
                if (_nCurrentPrintPage == _printDocument.PrinterSettings.ToPage)
                {
                    e.HasMorePages = false;
                    _nCurrentPrintPage = 0;
                }
                else
                {
                    e.HasMorePages = true;
                }
            }
            else
            {
                if (_nCurrentPrintPage == _printDocument.PrinterSettings.MaximumPage)
                {
                    e.HasMorePages = false;
                    _nCurrentPrintPage = 0;
                }
                else
                {
                    e.HasMorePages = true;
                }
            }
        }

        /// <summary>
        /// Paints an image into a target area, fitted inside it with the aspect ratio kept and
        /// aligned to its top-left. Each side is first scaled from image dots to the surface's
        /// dots, so unequal fax resolutions come out right.
        /// </summary>
        private void RenderPageImage(Graphics surface, RasterImage image, RasterPaintProperties props,
            RectangleF bounds)
        {
            using (TraceTopics.MainForm.scope("RenderPageImage"))
            {
                // Simple references to some items we'll need to fiddle with a bit
                float scaleDpiX = surface.DpiX / image.XResolution;
                float scaleDpiY = surface.DpiY / image.YResolution;

                // A 1728 by 2156 page at 204 by 196 dpi on a 96-dpi surface is about 813 by 1056
                // surface pixels.
                float originalW = image.ImageWidth * scaleDpiX;
                float originalH = image.ImageHeight * scaleDpiY;

                float destW = bounds.Width;
                float destH = bounds.Height;

                // Determine our scaling factor based on one dimension first
                float scale = destW / originalW;
                // Scale fits the width first and switches to the height if the result is too tall:
                // in a 200 by 300 area, 200 / 813 ≈ 0.246 gives about 200 by 260, which fits.
                if (scale * originalH > destH)
                {
                    // We didn't fit into the height of the final image so adjust back
                    scale = destH / originalH;
                }

                RectangleF scaled = new RectangleF(
                    bounds.Left,
                    bounds.Top,
                    scale * originalW,
                    scale * originalH
                    );

                // Calling Realize on the image seems to wipe out the saved DCs on the image.
                // But we can simply ask for the palette right off the bat since Realize has
                // been done above here.
                image.GetPaintPalette(surface);

                // Paint the image scaled into the destination area
                image.Paint(surface, Rectangle.Round(scaled), props);
            }
        }

        /// <summary>
        /// Returns true once the server connection is up. In order it checks an existing
        /// connection, waits for one in progress, tries stored credentials in the background, then
        /// shows the reconnect or connect dialog; false when all of these fail or are cancelled.
        /// </summary>
        private bool VerifyConnection()
        {
            if (ConnManager.Up)
            {
                return true;
            }
            // Connection already under way: the wait dialog decides, and OK means connected.
            if (ConnManager.ConnectionInProgress && WaitDialog.DisplayNoTimeout() == DialogResult.OK)
            {
                return true;
            }
            // Stored credentials are tried when there is no main form or the main form asks for
            // them.
            if ((_mainForm == null) || (_mainForm != null &&  _mainForm.UseStoredCredentialsOnConnect))
            {
                // If we don't have a main form (like for a scenario where we want to load and view a fax from disk
                // but don't care about the server), or the main form wants stored credentials used,
                // use what we have cached to attempt a connect

                // Use the static utility property on CommonCredentials instead of a copy of it
                StoredCredentials creds = CommonCredentials.GetCredentials();
                if (creds != null)
                {
                    // Only continue the autofunction if there are no alternate windows credentials or
                    // the credentials have a persisted password
                    if ((!(creds.AuthSettings is AlternateWindowsAuthSettings)) ||
                        (creds.AuthSettings is AlternateWindowsAuthSettings && creds.HasPersistedPassword))
                    {
                        // attempt to autoconnect
                        DocSettings docinfo = new DocSettings();
                        docinfo.StoredCredentials = creds;
                        // User name comes from whichever kind of credentials is stored; unknown
                        // kinds leave it empty.
                        docinfo.WindowsLoginAuthentication = creds.AuthSettings is WindowsAuthSettings;
                        if (docinfo.WindowsLoginAuthentication)
                        {
                            WindowsAuthSettings wasettings = creds.AuthSettings as WindowsAuthSettings;
                            docinfo.Username = wasettings.UserName;
                        }
                        else if (creds.AuthSettings is AlternateWindowsAuthSettings)
                        {
                            AlternateWindowsAuthSettings awa = creds.AuthSettings as AlternateWindowsAuthSettings;
                            docinfo.Username = awa.FullyQualifiedUserName;
                        }
                        else if (creds.AuthSettings is ICAuthSettings)
                        {
                            ICAuthSettings ic = creds.AuthSettings as ICAuthSettings;
                            docinfo.Username = ic.UserName;
                        }
                        else
                        {
                            docinfo.Username = string.Empty;
                        }

                        if (creds.HostSettings != null)
                        {
                            // A port of -1 leaves the port out, giving just the host; any other
                            // port gives "host:port".
                            if (creds.HostSettings.HostEndpoint.Port != -1)
                            {
                                docinfo.Host = string.Format("{0}:{1}", creds.HostSettings.HostEndpoint.Host, creds.HostSettings.HostEndpoint.Port);
                            }
                            else
                            {
                                docinfo.Host = creds.HostSettings.HostEndpoint.Host;
                            }
                        }
                        bool useWaSettings = false;
                        // Attempts to connect in the background with a wait dialog. If it fails
                        // without Windows login, one more pass clears the password and switches to
                        // Windows login; the loop stops once connected or after a Windows-login
                        // attempt, so there are at most two tries.
                        do
                        {
                            useWaSettings = docinfo.WindowsLoginAuthentication;

                            TraceTopics.MainForm.note("Attempting autoconnect, WindowsLoginAuthentication={}", useWaSettings);
                            WaitDialog waitDialog = WaitDialog.CreateWaitDialog();
                            ConnManager.ConnectBackground(docinfo, true);

                            if (waitDialog != null && !waitDialog.IsConnectWaitComplete)
                            {
                                waitDialog.ShowDialog();
                            }

                            // Try again with windows authentication if we didn't use it before
                            if (!useWaSettings)
                            {
                                docinfo.Password = null;
                                docinfo.WindowsLoginAuthentication = true;
                            }
                        } while (!ConnManager.Up && !useWaSettings);
                    }
                }
            }

            if (ConnManager.Up)
            {
                return true;
            }
            else
            {
                TraceTopics.MainForm.note("Autoconnect failed, resorting to Login Dialog");
            }

            // We're either handling explicit failure of the autoconnect or just
            // didn't try before
            Form connectionForm;
            // An existing but dropped connection gets the reconnect dialog; otherwise the full
            // connect dialog.
            if (ConnManager.Valid)
            {
                connectionForm = ReconnectDialog.Instance;
            }
            else
            {
                connectionForm = ConnectDialog.Instance;
            }

            // Both the connection dialog and the wait dialog that follows must return OK.
            if (connectionForm.ShowDialog(this) == DialogResult.OK)
            {
                if (WaitDialog.DisplayNoTimeout() == DialogResult.OK)
                {
                    return true;
                }
            }

            return false;
        }//VerifyConnection

        /// <summary>
        /// A new document, with no backing file, starts with one white fine Letter page, 1728 by
        /// 2156 pixels at 204 by 196 dpi (196 × 11 = 2156). It is stored in the fax file, read back
        /// as a view page and selected.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // new document starts with a single blank page
            if (_faxFilename == string.Empty)
            {

                using (RasterImage img = new RasterImage(RasterMemoryFlags.Conventional, 1728, 2156, 1, RasterByteOrder.Rgb,
                        RasterViewPerspective.TopLeft, null, null))
                {
                    img.XResolution = 204;
                    img.YResolution = 196;

                    FillCommand fill = new FillCommand();
                    fill.Color = new RasterColor(255, 255, 255);
                    fill.Run(img);

                    using (Image saveImage = img.ConvertToGdiPlusImage())
                    {
                        FaxPageAttributes attributes = new FaxPageAttributes();
                        attributes.Resolution = new PageResolution(Convert.ToInt32(saveImage.HorizontalResolution),
                                                                   Convert.ToInt32(saveImage.VerticalResolution));
                        _faxFile.AddPage(saveImage, attributes);
                    }
                }
                // Read back by index and ID so the view copy matches the stored page, as in
                // LoadFax.
                string pageId = _faxFile.PageId(0);

                // Use the constructor that takes a GDI+ image instead of a Leadtools RasterImage
                // since this will do the fix up we need on the Image such as ensuring we have the
                // correct resolution on the page
                RasterImage image = new RasterImage(_faxFile.PageImage(0));

                FaxPageAttributes pageAttributes = _faxFile.PageAttributes(pageId);

                FaxViewPage viewPage = new FaxViewPage(string.Format(Localization.LoadString("LIST_PAGELABEL_FORMAT"), 1), 
                    pageId, 
                    image,
                    pageAttributes
                    );

                int pageIndex = _pageList.Items.Add(viewPage);
                TraceTopics.MainForm.note("Added page {} to fax as item {}", pageId, pageIndex);
                // Selection shows the page and binds the annotation tool to it.
                _pageList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Offers to save when the page list changed or any page is dirty. Yes saves and cancels
        /// the close if the save is cancelled; Cancel stops the close; No closes without saving.
        /// </summary>
        private void ViewForm_Closing(object sender, CancelEventArgs e)
        {
            // The form is closing, offer to save any changes
            bool bNeedsPrompting = _bPageListModified;
            foreach (FaxViewPage page in _pageList.Items)
            {
                if (page.Dirty)
                {
                    bNeedsPrompting = true;
                    break;
                }
            }
            if (bNeedsPrompting)
            {
                DialogResult dr = PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this,
                    string.Format(Localization.LoadString("SAVE_CHANGED_DOCUMENT"),
                    _faxDocumentName),
                    Localization.LoadString("DIALOG_TITLE"),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    // Use the form save method determining if the name needs
                    // to be prompted from the fax file status
                    if (!SaveFax(false))
                    {
                        // Save file prompt was cancelled and equivalent to cancelling
                        // the event
                        e.Cancel = true;
                    }
                }
                else if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                // else - drop through to close
            }
        }

        /// <summary>
        /// Rebuilds the templates from the new defaults and reactivates the current slot, so the
        /// same tool stays selected with updated settings.
        /// </summary>
        void OnAnnotationDefaultsChanged(object sender, EventArgs e)
        {
            //Reload the defaults
            InitializeAnnotationTemplates();
            SetActiveAnnotationTool(_annotationTemplateIdx);
        }

        /// <summary>
        /// F1 opens the help topics through the main form; marking the event handled stops further
        /// processing.
        /// </summary>
        private void ViewForm_HelpRequested(object sender,
            HelpEventArgs hlpevent)
        {
            _mainForm.ShowHelp(HelpOperation.ShowTopics);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Page dropped onto the list: inserted into the fax file at the same index, read back as a
        /// view page, placed at that list index and selected, keeping list and file aligned; delete
        /// is enabled once there is more than one page.
        /// </summary>
        private void _pageList_PageInserted(object sender, int insertIndex,
            Image pageImage, FaxPageAttributes pageAttributes)
        {
            // Don't call the AddEnvelope version of this call
            // Just add the page image and attributes (with the 
            // assumption that they default to the selected envelope
            // or just default what we need
            _faxFile.InsertPage(insertIndex, pageImage, pageAttributes);

            // Read back by index and ID so the view copy matches the stored image and attributes.
            string pageId = _faxFile.PageId(insertIndex);
            RasterImage image = new RasterImage(_faxFile.PageImage(insertIndex));
            FaxPageAttributes attributes = _faxFile.PageAttributes(pageId);
            FaxViewPage viewPage = new FaxViewPage(string.Format(Localization.LoadString("LIST_PAGELABEL_FORMAT"), _faxFile.PageCount), 
                pageId, 
                image,
                attributes);

            // Inserted at the same index as in the fax file, keeping list order and file order
            // aligned.
            _pageList.Items.Insert(insertIndex, viewPage);

            _pageList.SelectedIndex = insertIndex;
            _bPageListModified = true;
            TraceTopics.MainForm.note("Added page {} to fax as item {}", pageId, insertIndex);

            // We need to enable the delete button since we will have more than one item
            if (_pageList.Items.Count > 1)
            {
                _deletePageAction.Enabled = true;
            }
        }

        /// <summary>
        /// Moves a page within the list and the fax file after a drag, then selects it. Moving down
        /// inserts before removing, so the item ends one place above newIndex; moving up removes
        /// first. A newIndex of -1 appends the page at the end.
        /// </summary>
        private void _pageList_PageMoved(object sender, int oldIndex, int newIndex)
        {
            if (oldIndex != newIndex)
            {
                FaxViewPage viewPage = _pageList.Items[oldIndex] as FaxViewPage;
                if (viewPage != null)
                {
                    int newSelectionIndex = newIndex;
                    _pageList.BeginUpdate();
                    if (newIndex > oldIndex)
                    {
                        // Moving down, e.g. old 1 to new 4: insert at 4, remove at 1, and the page
                        // ends at 3, which is why the selection index drops by one.
                        _pageList.Items.Insert(newIndex, viewPage);
                        _pageList.Items.RemoveAt(oldIndex);
                        newSelectionIndex--;
                    }
                    else
                    {
                        if (newIndex == -1 || newIndex == _pageList.Items.Count)
                        {
                            // Appending returns the end index, e.g. 5 with five items; after
                            // removing the old entry the page is at 4.
                            newSelectionIndex = _pageList.Items.Add(viewPage);
                            _pageList.Items.RemoveAt(oldIndex);
                            newSelectionIndex--;
                        }
                        else
                        {
                            _pageList.Items.RemoveAt(oldIndex);
                            _pageList.Items.Insert(newIndex, viewPage);
                        }
                    }
                    _pageList.EndUpdate();

                    _pageList.SelectedIndex = newSelectionIndex;
                    _bPageListModified = true;
                    // Fax file gets the same original indices as the drag reported.
                    _faxFile.MovePage(oldIndex, newIndex);
                }
            }
            TraceTopics.MainForm.note("Moved page at position {} in fax to position {}", oldIndex, newIndex);         
        }

        /// <summary>
        /// Right-click over a thumbnail selects it first, then opens the page menu at the mouse
        /// position, so the rotate, delete and invert actions act on that page; a click between
        /// items opens nothing.
        /// </summary>
        private void _pageList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && _pageListMenu != null)
            {
                Point screenMouse = _pageList.PointToScreen(new Point( e.X, e.Y ));
                // Select the item at the mouse position before sending the event,
                // even though this won't be the permanent behavior. But it makes the
                // logic flow for the actions easier than deducing the selection
                // across two events
                for (int i = 0; i < _pageList.Items.Count; ++i)
                {
                    if (_pageList.RectangleToScreen(_pageList.GetItemRectangle(i)).Contains(screenMouse))
                    {
                        _pageList.SelectedIndex = i;

                        // Use the mouse position instead of the item rectangle 
                        _pageListMenu.Show(this, PointToClient( screenMouse ));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Signatures for the deferred BeginInvoke calls that add text and datestamp annotations
        /// after mouse-down returns.
        /// </summary>
        private delegate void AddTextDelegate(AnnTextObject textObj, AnnPoint logicalTextLocation);
        private delegate void AddDatestampAnnotationDelegate(AnnDatestampObject datestampObj, AnnPoint logicalLocation);

        /// <summary>
        /// Action with a fixed ID and a ButtonClick event; toolbars and menus call
        /// OnActionPerformed, which raises ButtonClick, and the handler tells actions apart by
        /// reference.
        /// </summary>
        private class FaxViewAction : Action
        {
            public FaxViewAction( string id, string text, Icon displayIcon )
            {
                _id = string.Empty;
                _id = id;
                this.TitleShort = text;
                // Short title, long title and tooltip all show the same localized text.
                this.ToolTip = this.TitleLong = text;
                this.DisplayIcon = displayIcon;

                // A 24 by 24 bitmap is made from the icon for large buttons.
                Icon icon24 = new Icon(displayIcon, new Size(24, 24));
                this.Image24 = icon24.ToBitmap();
            }

            public override string ID
            {
                get { return _id; }
            }

            private readonly string _id;
            public event EventHandler  ButtonClick;
            /// <summary>
            /// Returns false when no handler is attached, so the action reports it wasn't
            /// performed.
            /// </summary>
            protected override bool OnActionPerformed()
            {
                if (ButtonClick != null)
                {
                    ButtonClick(this, EventArgs.Empty);
                    return true;
                }
                return false;
            }
        }//_faxViewAction

        /// <summary>
        /// Right-click menu for the edited annotation, offering delete and properties; both call
        /// back into the owning ViewForm, which acts on whatever object the edit designer holds.
        /// </summary>
        private class AnnotationObjectMenu : ActionsContextMenuStrip
        {
            private ViewForm _menuOwner = null;
            private ViewForm.FaxViewAction _deleteAction = null;
            private ViewForm.FaxViewAction _propertiesAction = null;
            private SeparatorAction _separator = null;

            public AnnotationObjectMenu( ViewForm menuOwner )
            {
                _menuOwner = menuOwner;

                _deleteAction = new ViewForm.FaxViewAction("_deleteAction", Localization.LoadString("MENU_TEXT_DELETE"), Misc.BlankIcon );
                _deleteAction.Enabled = true;
                _deleteAction.Visible = true;
                _deleteAction.ButtonClick += new EventHandler(OnButtonClick);

                _propertiesAction = new ViewForm.FaxViewAction("_propertiesAction", Localization.LoadString("MENU_TEXT_PROPERTIES"), Misc.BlankIcon);
                _propertiesAction.Enabled = true;
                _propertiesAction.Visible = true;
                _propertiesAction.ButtonClick += new EventHandler(OnButtonClick);

                _separator = new SeparatorAction();
                _separator.SubActions.Add(_propertiesAction);

                this.Actions.Add(_deleteAction, _separator, _propertiesAction);
            }

            /// <summary>
            /// Routes the two menu items by reference to the owner's delete and properties methods.
            /// </summary>
            private void OnButtonClick(object sender, EventArgs e)
            {
                if (sender == _deleteAction)
                {
                    _menuOwner.DeleteSelectedAnnotation();
                }
                else if (sender == _propertiesAction)
                {
                    _menuOwner.ShowSelectedAnnotationProperties();
                }
            }
        }//_annotationObjectMenu

	}//class ViewForm

}//namespace PELMEDEX.ThinFax.MainForm
