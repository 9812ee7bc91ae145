/*
 * Checks that one Manager.LoadConfig call reloads several sections at once. Notification, note
 * filter and entity name values are saved, then overwritten in memory without saving, and all
 * three must come back after the single reload.
 */
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    public class ManagerTests : TestBase
    {
        [Fact]
        public void ManagerLoadsItsSectionsAndWhatWasSavedComesBack()
        {
            Manager.LoadConfig();

            NotificationsConfig.InstanceOf().SMSMaxNumber = 8;
            NotificationsConfig.InstanceOf().SaveConfig();
            NoteFilter.InstanceOf().SharedWithMe = false;
            NoteFilter.InstanceOf().SaveConfig();
            EntityName.Contact = "Client";
            EntityName.InstanceOf().SaveConfig();
            NotificationsConfig.InstanceOf().SMSMaxNumber = 1;
            NoteFilter.InstanceOf().SharedWithMe = true;
            EntityName.Contact = "Contact";

            Manager.LoadConfig();

            Assert.Equal(8, NotificationsConfig.InstanceOf().SMSMaxNumber);
            Assert.False(NoteFilter.InstanceOf().SharedWithMe);
            Assert.Equal("Client", EntityName.Contact);
        }
    }
}
