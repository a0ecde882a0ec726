using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.SIPSoftStation.Internal;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// Provides a property page for setting up the languages installed and selecting a default language.
    /// </summary>
    public partial class LanguageConfiguration : PropertyPage, IPropertyProvider
    {
        private String _Language;
        private Collection<IPropertyProvider> _Children;
        private Image _Image;
        /// <summary>
        /// The combo box reads installed language packs from this registry key under the path
        /// shown.
        /// </summary>
        private const string _RegistryPath = @"SOFTWARE\Interactive Intelligence\InteractionClient\1.0\Languages";

        /// <summary>
        /// Gets or sets the default language to pre-select in the list control by its culture.
        /// </summary>
        public String Language
        {
            get
            {
                return _Language;
            }
            set
            {
                _Language = value;
            }
        }        

        /// <summary>
        /// Instantiates the language configuration property page.
        /// </summary>
        public LanguageConfiguration()
        {
            InitializeComponent();
            _Children = new Collection<IPropertyProvider>();

            // Load the global icon.
            Stream stream
                = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.Globe.ico");
            if (stream != null)
            {
                _Image = Image.FromStream(stream);
            }
        }

        /// <summary>
        /// Occurs when the contol is loaded.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            this.SuspendLayout();
            // SetupLanguages reads _Language, so Language must be set before the page loads.
            SetupLanguages();
            this.ResumeLayout();
            base.OnLoad(e);
        }

        /// <summary>
        /// Occurs when the user requests help.
        /// </summary>
        public override void OnHelp()
        {
            StringBuilder sb;
            using (TraceTopics.Application.scope())
            {
                // Locate the help file.
                if( ApplicationInternals.LocateHelpFile("SIPSoftPhone.chm", out sb) )
                {
                    Help.ShowHelp(this, sb.ToString(), HelpNavigator.TableOfContents);
                }
            }
            base.OnHelp();
        }

        /// <summary>
        /// Retrieves the installed languages on the workstation.
        /// </summary>
        private void SetupLanguages()
        {
            // Fill is expected to pre-select _Language and to disable the combo box when no
            // languages are found; the check below relies on Enabled for that.
            _ComboBoxLanguages.Fill(_RegistryPath, _Language);

            if( !_ComboBoxLanguages.Enabled ) // No language packs available.
            {
                TraceTopics.Application.verbose("No language packs were installed");
            }
            else // At least 1 language pack is installed.
            {
                TraceTopics.Application.verbose("Some language packs were installed");
            }
        }

        #region IPropertyProvider Members

        /// <summary>
        /// Gets the child property pages.
        /// </summary>
        Collection<IPropertyProvider> IPropertyProvider.Children
        {
            get
            {
                return _Children;
            }
        }

        /// <summary>
        /// Commits/applies the currently set values to permanent storage.
        /// </summary>
        public void CommitChanges()
        {
            using (TraceTopics.Application.scope())
            {
                if (_ComboBoxLanguages.Enabled) // If the selected culture is selectable, select it.
                {
                    // When the combo box is disabled, _Language keeps whatever value it had
                    // before.
                    _Language = _ComboBoxLanguages.SelectedCulture.ToString();
                }
            }
        }

        /// <summary>
        /// Gets the name of the property page.
        /// </summary>
        String IPropertyProvider.Name
        {
            get
            {
                return Localization.Instance().GetString("strOptionLanguage");
            }
        }

        /// <summary>
        /// Gets the current property page.
        /// </summary>
        public PropertyPage Page
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets the image to represent this property page.
        /// </summary>
        public Image Image
        {
            get
            {
                return _Image;
            }
        }
        #endregion
    }
}
