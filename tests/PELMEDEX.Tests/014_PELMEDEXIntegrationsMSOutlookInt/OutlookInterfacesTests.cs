using PELMEDEX.Integrations.MSOutlook.Interfaces;
using Xunit;

namespace PELMEDEX.Tests.MSOutlookInterfaces
{
    // Jobs 2-4 of 014 (engine contract, administration API, folder access) are interfaces with no code of their own;
    // 006 and 043 implement them. What 014 runs itself is tested here.
    [Collection("Trace")]
    public class OutlookInterfacesTests
    {
        [Fact]
        public void Helpers_KnowTheTestHostIsNotOutlook_AndFindNoRegisteredRuntime()
        {
            Assert.False(InterfaceHelpers.RunningInOutlook);
            Assert.Null(InterfaceHelpers.GetOutlookClientAdministration());   // no COM ProgID outside an Outlook install
        }

        class Registrar : AContactPopEngineRegistrar { }

        [Fact]
        public void RegistrarHook_DoesNothingUnlessOverridden()
        {
            new Registrar().RegisterContactPopEngine(null);   // the base hook registers nothing and needs no admin
        }
    }
}
