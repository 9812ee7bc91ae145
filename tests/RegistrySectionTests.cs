/*
 * Round-trips sections whose settings live in statics or singletons: each test sets values, saves,
 * overwrites them in memory, loads and asserts that the saved values returned. Some tests also pin
 * edge behaviour: an unsupported item type throwing, a threshold the test never sets, an empty
 * provider not replacing the current one, and per-account collaboration flags landing in the user
 * registry.
 */
using System;

using PELDEBEX.ServerCluster.IM;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    public class RegistrySectionTests : TestBase
    {
        [Fact]
        public void ActivityLogRoundTripsItsRetentionCounts()
        {
            // Three distinct counts show whether GetDaysToKeep maps each item type to its own
            // setting rather than to a shared one.
            ActivityLog.CalendarDaysToKeep = 10;
            ActivityLog.EmailDaysToKeep = 20;
            ActivityLog.ScanDaysToKeep = 30;
            ActivityLog.InstanceOf().SaveConfig();
            ActivityLog.CalendarDaysToKeep = ActivityLog.EmailDaysToKeep = ActivityLog.ScanDaysToKeep = 1;

            ActivityLog.InstanceOf().LoadConfig();

            Assert.Equal(10, ActivityLog.GetDaysToKeep(ItemType.CALENDAR));
            Assert.Equal(20, ActivityLog.GetDaysToKeep(ItemType.EMAIL));
            Assert.Equal(30, ActivityLog.GetDaysToKeep(ItemType.SCAN));
            // An item type without a retention count, here Note, is expected to throw
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => ActivityLog.GetDaysToKeep(ItemType.Note));
        }

        [Fact]
        public void ClientPromptKeepsTheOutlookChoiceAndFixedThresholds()
        {
            ClientPrompt.OutlookSyncNoPrompt = true;
            ClientPrompt.InstanceOf().SaveConfig();
            ClientPrompt.OutlookSyncNoPrompt = false;

            ClientPrompt.InstanceOf().LoadConfig();

            Assert.True(ClientPrompt.OutlookSyncNoPrompt);
            // ListItemsConfirmDelete is never set in this test, yet must read 20 after the reload.
            Assert.Equal(20, ClientPrompt.Prompt.ListItemsConfirmDelete);
        }

        [Fact]
        public void NoteProviderKeepsItsProviderWhenTheStoredOneIsEmpty()
        {
            NoteProviderConfig.DefaultProvider = "Evernote";
            NoteProviderConfig.instanceOf().SaveConfig();
            NoteProviderConfig.DefaultProvider = "Other";
            NoteProviderConfig.instanceOf().LoadConfig();
            Assert.Equal("Evernote", NoteProviderConfig.DefaultProvider);

            // In the second phase an empty provider is saved, and the reload is expected to leave
            // the in-memory value Kept in place rather than take the stored empty string.
            NoteProviderConfig.DefaultProvider = "";
            NoteProviderConfig.instanceOf().SaveConfig();
            NoteProviderConfig.DefaultProvider = "Kept";
            NoteProviderConfig.instanceOf().LoadConfig();
            Assert.Equal("Kept", NoteProviderConfig.DefaultProvider);
        }

        [Fact]
        public void NotificationsRoundTrip()
        {
            var config = NotificationsConfig.InstanceOf();
            config.ScanNotificationOn = false;
            config.SMSMaxNumber = 9;
            config.SaveConfig();
            config.ScanNotificationOn = true;
            config.SMSMaxNumber = 1;

            config.LoadConfig();

            Assert.False(config.ScanNotificationOn);
            Assert.Equal(9, config.SMSMaxNumber);
            // EmailNotificationOn is never set here, so this checks that the reload does not clear
            // a flag the test left alone.
            Assert.True(config.EmailNotificationOn);
        }

        [Fact]
        public void ScanRoundTrip()
        {
            Scan.OutputFormat = Scan.FileType.PDF;
            Scan.Scanner = "TWAIN-1";
            Scan.JPEGQuality = 90;
            Scan.JPEGProgressive = true;
            Scan.InstanceOf().SaveConfig();
            // JPEGProgressive is not overwritten before the reload, so its assert only shows that
            // loading keeps it true.
            Scan.OutputFormat = Scan.FileType.BMP;
            Scan.Scanner = "x";
            Scan.JPEGQuality = 1;

            Scan.InstanceOf().LoadConfig();

            Assert.Equal(Scan.FileType.PDF, Scan.OutputFormat);
            Assert.Equal("TWAIN-1", Scan.Scanner);
            Assert.Equal(90, Scan.JPEGQuality);
            Assert.True(Scan.JPEGProgressive);
        }

        [Fact]
        public void PostureDocRoundTrip()
        {
            var config = PostureDocConfig.InstanceOf();
            config.Measurements = MeasurementType.Black;
            config.ClinicName = "North Clinic";
            config.ShowAnalysisHelp = false;
            config.SaveConfig();
            // Each field gets a value different from the saved one, so every assert below depends
            // on the reload.
            config.Measurements = MeasurementType.Green;
            config.ClinicName = "x";
            config.ShowAnalysisHelp = true;

            config.LoadConfig();

            Assert.Equal(MeasurementType.Black, config.Measurements);
            Assert.Equal("North Clinic", config.ClinicName);
            Assert.False(config.ShowAnalysisHelp);
        }

        [Fact]
        public void WelcomeRoundTrip()
        {
            var welcome = Welcome.InstanceOf();
            welcome.IfHideOnStartup = true;
            welcome.ActiveGroup = "Sales";
            welcome.SelectedLinkIndex = 3;
            welcome.SaveConfig();
            welcome.IfHideOnStartup = false;
            welcome.ActiveGroup = "";
            welcome.SelectedLinkIndex = 0;

            welcome.LoadConfig();

            Assert.True(welcome.IfHideOnStartup);
            Assert.Equal("Sales", welcome.ActiveGroup);
            Assert.Equal(3, welcome.SelectedLinkIndex);
        }

        [Fact]
        public void CollaborationKeepsEachAccountsChoices()
        {
            var collaboration = Collaboration.instanceOf();
            collaboration.LoadConfig();
            collaboration.setEnalbe(IMAccountType.eMSN, true);
            collaboration.setStart(IMAccountType.eMSN, true);
            // Shutdown is set on a second account that is never enabled, to check that the flags
            // stay separate per account.
            collaboration.setShutDown(IMAccountType.eWelvifenIM, true);
            // Connection status is set before the save, but unlike the enable, start and shutdown
            // flags it is expected to be false after the reload.
            collaboration.setConnectionStatus(IMAccountType.eMSN, true);
            Assert.True(collaboration.getConnectionStatus(IMAccountType.eMSN));
            collaboration.SaveConfig();
            // Only enable is changed after the save, so the reload must bring back true for eMSN.
            collaboration.setEnalbe(IMAccountType.eMSN, false);

            collaboration.LoadConfig();

            Assert.True(collaboration.getEnable(IMAccountType.eMSN));
            Assert.True(collaboration.getStart(IMAccountType.eMSN));
            Assert.False(collaboration.getEnable(IMAccountType.eWelvifenIM));
            Assert.True(collaboration.getShutDown(IMAccountType.eWelvifenIM));
            Assert.False(collaboration.getConnectionStatus(IMAccountType.eMSN));
            // The start flag for eMSN is expected in the user registry as LaunchStart, under a
            // subkey named after the account type.
            Assert.True(Global.Global.UserRegistry.LoadBool("Software\\Welvifen Vision\\InfoFlo\\eMSN", "LaunchStart"));
        }
    }
}
