/*
 * Controller for the workflow overview tab. It tracks which of three overview modes the main pane
 * shows. Setting Mode to a new value stores it, shows the toolbox and then fires ModeChanged.
 * Exceptions from handlers are traced and not passed on to the caller. The constructor starts in
 * WORKFLOW_OVERVIEW through InternalSetViewMode, which stores a mode with no side effects. The tab
 * properties give a fixed label, a tooltip containing the workflow name, the WORKFLOW category and
 * no data view.
 */
using System;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workflow.Main.Properties;
using PELMEDEX.ProcessAutomation.Workspace;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    #region class WorkflowController

    public class WorkflowController : DesignerController<WorkflowData, WorkflowView>
    {
        #region public members

        #region modes

        public enum ViewMode
        {
            /// <summary>
            /// Starts at zero, so an unset ViewMode equals WORKFLOW_OVERVIEW.
            /// </summary>
            WORKFLOW_OVERVIEW = 0,
            EVENT_OVERVIEW,
            TASK_OVERVIEW
        }

        /// <summary>
        /// Specifies which view to show in the main pane.  Changing it shows the
        /// toolbox and raises ModeChanged.
        /// </summary>
        public ViewMode Mode
        {
            get { return _mode; }
            set
            {
                // Setting the current mode again shows no toolbox and fires no event.
                if( _mode != value )
                {
                    InternalSetViewMode( value );
                    ShowToolbox();
                    if (ModeChanged != null)
                    {
                        // A throwing handler is traced and swallowed, so the new mode stays in
                        // effect.
                        try{ModeChanged();}
                        catch (Exception e){TraceTopics.Main.exception(e, "Exception caught firing mode changed event.  Mode (set)");}
                    }
                }
            }
        }
        #endregion

        #region action_view_displaying
        public delegate void ModeChangedDelegate();
        public event ModeChangedDelegate ModeChanged;

        #endregion

        #endregion

        #region private members

        #region fields
        private ViewMode _mode;

        #endregion

        #region methods

        private void InternalSetViewMode( ViewMode mode )
        {
            _mode = mode;
        }

        public WorkflowController()
        {
            // Stores the starting mode directly, so construction neither shows the toolbox nor
            // raises ModeChanged.
            InternalSetViewMode( ViewMode.WORKFLOW_OVERVIEW );
        }
        #endregion

        #region properties
        public override string TabLabel
        {
            get { return Resources.Overview_MDI_Tab_Label; }
        }

        public override string TabDescription
        {
            get { return String.Format( Resources.Overview_MDI_Tab_Tooltip,
                        Data.Name ); }
        }
        public override DesignableObjectCategories TabDataType
        {
            get { return DesignableObjectCategories.WORKFLOW; }
        }
        public override TreeDesignerView TabDataView
        {
            // The overview tab supplies no tree data view.
            get { return null; }
        }

        #endregion

        #endregion
    }

    #endregion
}
