using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base.UI
{
    /// <summary>The property grid of the designer: it shows the properties of one designable object.</summary>
    public class DesignableObjectPropertyGrid : PropertyGrid
    {
        private IDesignableObject _designableObject;

        public DesignableObjectPropertyGrid()
        {
            ToolbarVisible = false;
            HelpVisible = true;
        }

        public IDesignableObject DesignableObject
        {
            get { return _designableObject; }
            set
            {
                _designableObject = value;
                SelectedObject = GetSelectedObject(value);
            }
        }

        /// <summary>What the grid shows for the object (the object itself here).</summary>
        protected virtual object GetSelectedObject(IDesignableObject designableObject)
        {
            return designableObject;
        }
    }
}
