/*
 * Base control for designer views: it keeps the controller it is given, resolves the process
 * automation, command manager and designable object services once at construction, and offers
 * virtual hooks that default to doing nothing or returning null or false. Editable drives Enabled
 * through OnEditableChanged.
 */
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    public class DesignerView : System.Windows.Forms.UserControl, IDesignerView
    {
        /// <summary>
        /// Local copy of the controller
        /// </summary>
        private IDesignerController _controller;
        private IProcessAutomationService _ProcessAutomationService;
        private ICommandManagerService _commandManagerService;
        private IDesignableObjectService _designableObjectService;


        protected IProcessAutomationService ProcessAutomationService
        {
            get
            {
                return _ProcessAutomationService;
            }
        }
        protected ICommandManagerService CommandManagerService
        {
            get
            {
                return _commandManagerService;
            }
        }
        public virtual IDesignerController Controller
        {
            get { return _controller; }
            set { _controller = value; }
        }

        protected IDesignableObjectService DesignableObjectService
        {
            get
            {
                return _designableObjectService;
            }
        }
        private bool _editable = true;
        /// <summary>
        /// Services are resolved once per view instance and reach subclasses through the protected
        /// properties.
        /// </summary>
        public DesignerView()
        {
            _ProcessAutomationService = ServicesManager.Get<IProcessAutomationService>(false);
            _commandManagerService = ServicesManager.Get<ICommandManagerService>(false);
            _designableObjectService = ServicesManager.Get<IDesignableObjectService>(false);
        }

        public virtual void OnViewCreated()
        {
            
        }

        /// <summary>
        /// Selection is forwarded to the controller; before one is assigned it is dropped.
        /// </summary>
        public void RaiseObjectsSelected(object sender, DesignableObjectsSelectedEventArgs args)
        {
            if (_controller != null)
            {
                _controller.RaiseObjectsSelected(sender, args);
            }
        }
        public virtual string GetToolboxIdForView()
        {
            return null;
        }

        public virtual bool UsePropertyGridEx()
        {
            return false;
        }

        public virtual bool UseValueSourceGrid()
        {
            return false;
        }

        public bool Editable
        {
            get { return _editable; }
            // Only code in this assembly can change it; each set calls OnEditableChanged even when
            // the value is unchanged. Enabled is not touched until the first set, although the
            // field starts true.
            internal set
            {
                _editable = value;
                OnEditableChanged();
            }
        }

        /// <summary>
        /// The default disables the whole control when not editable; overrides can handle editing
        /// differently.
        /// </summary>
        public virtual void OnEditableChanged()
        {
            Enabled = Editable;
        }
    }
}
