/*
 * Checks that the thin client's picture classes return images of the requested pixel size, whether
 * looked up by enum keys or read from fixed static properties. Each test compares Size or Width,
 * so a failure points at a missing or wrongly sized resource.
 */
using System;
using System.Drawing;
using System.Linq;
using PELMEDEX.ThinClient.Resources;
using Xunit;

namespace PELMEDEX.Tests.ThinClientResources
{
    public class ResourcesTests
    {
        [Fact]
        public void InteractionPicturesLoadPerTypeStateAndSizeAndAreCached()
        {
            var chat = InteractionIcons.GetImage(eIntcType.eChat, eIntcState.eHeld, eIntcSize.e16);
            Assert.Equal(new Size(16, 16), chat.Size);
            // Same rather than Equal: a second lookup with the same three keys must return the
            // very same Image instance, which shows results are cached instead of reloaded.
            Assert.Same(chat, InteractionIcons.GetImage(eIntcType.eChat, eIntcState.eHeld, eIntcSize.e16));
            Assert.Equal(new Size(32, 32), InteractionIcons.GetImage(eIntcType.eMonitor, eIntcState.eConnected, eIntcSize.e32).Size);
        }

        [Fact]
        public void EveryActionTypeHasBothToolbarSizes()
        {
            // Walks every value of the enum, so an action type added without both its 24 and 16
            // pixel pictures fails here.
            foreach (eActnType t in Enum.GetValues(typeof(eActnType)))
            {
                Assert.Equal(new Size(24, 24), ActionIcons.GetImage(t, eActnSize.e24).Size);
                Assert.Equal(new Size(16, 16), ActionIcons.GetImage(t, eActnSize.e16).Size);
            }
        }

        [Fact]
        public void ContactTypePicturesLoadUnderTheirResourceSpelling()
        {
            Assert.Equal(new Size(32, 32), ContactTypesIcons.GetImage(ContactTypes.StandAlonePhone, ContactTypesSize.size32).Size);
            Assert.Equal(new Size(16, 16), ContactTypesIcons.GetImage(ContactTypes.Workgroup, ContactTypesSize.size16).Size);
        }

        [Fact]
        public void ApplicationAndStatusIconsComeInTheAskedSizes()
        {
            Assert.Equal(32, Misc.ClientAppIcon.Width);
            Assert.Equal(16, Misc.ClientAppIcon16.Width);
            Assert.Equal(24, Misc.MissingIcon24.Width);
            Assert.NotNull(Misc.LoadingSpinner);
            Assert.Equal(new Size(16, 16), Misc.RedX16AsImage.Size);
        }

        [Fact]
        public void CallHistoryIconsAreSmall()
        {
            var icons = new[] { HistoryIcons.MissedCallIcon, HistoryIcons.ForwardedCallIcon, HistoryIcons.AnsweredCallIcon, HistoryIcons.OutboundCallIcon, HistoryIcons.UnknownCallIcon, HistoryIcons.NewCallIcon };
            Assert.All(icons, i => Assert.Equal(16, i.Width));
        }

        [Fact]
        public void AgentSettingsAndResponseIconsLoad()
        {
            Assert.Equal(16, AgentIcons.AgentActivation16.Width);
            Assert.Equal(16, ResponseManagementIcons.ResponseManagement16.Width);
            Assert.NotNull(ClientConfigurationIcons.SettingsMain);
        }

        [Fact]
        public void OneIconFileServesEachAskedSize()
        {
            // Two widths of the success icon, plus the green check read as an Image, must each
            // come out at the size in the property name.
            Assert.Equal(16, Misc.SuccessIcon16.Width);
            Assert.Equal(32, Misc.SuccessIcon32.Width);
            Assert.Equal(new Size(16, 16), Misc.GreenCheck16AsImage.Size);
        }
    }
}
