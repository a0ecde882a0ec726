using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.ProcessAutomation.Forms.Types;

namespace PELMEDEX.ProcessAutomation.Forms.Runtime
{
    /// <summary>The page the work item shows now.</summary>
    public class CurrentPage
    {
        private readonly ScripterServices _services;
        private readonly PagePops _pops;
        private ScriptPage _page;

        internal CurrentPage(ScripterServices services, PagePops pops) { _services = services; _pops = pops; }

        public bool HasPage { get { return _pops.IsShown; } }

        internal ScriptPage Page { get { return _page; } }

        /// <summary>Loads the page; the errors say why there is none.</summary>
        public ReadOnlyCollection<PageLoadError> GetScriptPage(out IScriptPageData scriptPageData)
        {
            var errors = new List<PageLoadError>();
            ProcessPage page = _pops.CurrentProcessPage();
            _page = page == null ? null : new ScriptPage(_services.Interaction, page);
            if (_page == null) errors.Add(PageLoadError.CreateGeneralPageLoadError(PageLoadErrorCodes.PageNotFound));
            scriptPageData = _page;
            return errors.AsReadOnly();
        }

        /// <summary>A filled field of the loaded page holds a value its field does not accept.</summary>
        public bool HasInvalidControlsThatAreNotEmptyRequiredFields { get { return _page != null && _page.HasInvalidNonEmptyFields; } }
    }
}
