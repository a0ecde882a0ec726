// Stand-in for PELMEDEX.Cafe.Interface.Commands.Providers.ContentBehaviors of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Services;

namespace PELMEDEX.Cafe.Interface.Commands.Providers
{
    /// <summary>Command rules that follow the shell's content space.</summary>
    public static class ContentBehaviors
    {
        /// <summary>The command is available only while the content group with the id is the active one.</summary>
        public static ICommandBehavior UnavailableForOtherContentGroups(string contentGroupId)
        {
            return new ActiveContentGroupBehavior(contentGroupId);
        }

        private sealed class ActiveContentGroupBehavior : ICommandBehavior
        {
            private readonly string _contentGroupId;

            public ActiveContentGroupBehavior(string contentGroupId)
            {
                _contentGroupId = contentGroupId;
            }

            public bool IsAvailable(ICommandItem command)
            {
                IContentSpaceService css = ServicesManager.Get<IContentSpaceService>(false);
                IContentGroup active = css != null ? css.ActiveContentGroup : null;
                return active != null && active.Id == _contentGroupId;
            }
        }
    }
}
