/*
 * Checks two thin-client contracts. A voicemail report written by its serializer must read back
 * with the same message fields. The setting and session-parameter helpers must keep their input
 * rules.
 */
using System;
using System.IO;
using PELMEDEX.ThinClient;
using Xunit;

namespace PELMEDEX.Tests.Contracts
{
    public class ContractsTests
    {
        [Fact]
        public void VoicemailReportRoundTripsThroughItsSerializer()
        {
            var msg = new VoicemailMessage { Id = "vm1", Subject = "Call me", ReadFlag = 1, Recipients = new[] { new Recipient { Type = "to", Name = "Alice", Address = "alice" } } };
            var report = new VoicemailReport { Messages = new[] { msg } };
            var serializer = new VoicemailReportSerializer();
            var sw = new StringWriter();
            // Serialize writes the whole report into the StringWriter, and the same text is then
            // parsed back. Only the presence of "voicemail-report" is checked, not the exact
            // markup.
            serializer.Serialize(sw, report);
            Assert.Contains("voicemail-report", sw.ToString());
            var back = (VoicemailReport)serializer.Deserialize(new StringReader(sw.ToString()));
            VoicemailMessage m = Assert.Single(back.Messages);
            // Both sides are compared as object arrays, element by element, so ReadFlag must come
            // back equal to the boxed literal 1, not just print the same.
            Assert.Equal(new object[] { "vm1", "Call me", 1, "alice" }, new object[] { m.Id, m.Subject, m.ReadFlag, Assert.Single(m.Recipients).Address });
        }

        [Fact]
        public void SettingValuesAndSessionParametersFollowTheirRules()
        {
            Assert.True(UserSettings.IsValueTrue("YES", false));
            Assert.False(UserSettings.IsValueTrue("no", true));
            // An empty value gives true when the default passed is true, while "YES" and "no"
            // decide regardless of the default.
            Assert.True(UserSettings.IsValueTrue("", true));
            // A null first argument must be refused with ArgumentNullException even when every
            // other argument is valid.
            Assert.Throws<ArgumentNullException>(() => new SessionParameters(null, "id", 1, ClassOfService.Agent, DeviceType.Win, SessionType.Normal));
        }
    }
}
