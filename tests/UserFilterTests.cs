/*
 * Round-trips the per-user list filters and flags through the server's user settings. Most tests
 * set values, then SaveChangeLoad saves them, alters every asserted value and reloads, so each
 * assert passes only if the stored value came back. Further tests check that unparsable stored
 * text gives TryParse's default, that settings stay apart per login user, how EventLogFilter
 * reports IsDefault, and that CalendarSharing moves a registry value to the server.
 */
using System;
using System.Collections.Generic;

using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    /// <summary>
    /// The list filters and flags kept in the server's per-user settings.
    /// </summary>
    public class UserFilterTests : TestBase
    {
        /// <summary>
        /// The order matters: save first, then change, then load. A change that left a value equal
        /// to the saved one would let its assert pass without the store.
        /// </summary>
        private static void SaveChangeLoad(IClientConfig config, Action change)
        {
            config.SaveConfig();
            change();
            config.LoadConfig();
        }

        [Fact]
        public void NoteFilterRoundTrip()
        {
            var filter = NoteFilter.InstanceOf();
            filter.CreatedByMe = false;
            filter.SharedWithMe = true;
            // The chained assignment sets both flags to false, so SharedWithMe must come back true
            // from storage.
            SaveChangeLoad(filter, () => filter.CreatedByMe = filter.SharedWithMe = false);
            Assert.False(filter.CreatedByMe);
            Assert.True(filter.SharedWithMe);
        }

        [Fact]
        public void WaybillFilterRoundTrip()
        {
            var filter = WaybillFilter.InstanceOf();
            filter.CreatedByMe = true;
            filter.SharedWithMe = false;
            SaveChangeLoad(filter, () => filter.CreatedByMe = filter.SharedWithMe = true);
            Assert.True(filter.CreatedByMe);
            Assert.False(filter.SharedWithMe);
        }

        [Fact]
        public void TaskFilterRoundTrip()
        {
            var filter = TaskFilter.InstanceOf();
            filter.AssignedToMe = false;
            filter.ShowCompleted = true;
            SaveChangeLoad(filter, () => { filter.AssignedToMe = true; filter.ShowCompleted = false; });
            Assert.False(filter.AssignedToMe);
            Assert.True(filter.ShowCompleted);
        }

        [Fact]
        public void TicketFilterRoundTrip()
        {
            var filter = TicketFilter.InstanceOf();
            filter.SharedWithMe = false;
            filter.ShowClosed = true;
            SaveChangeLoad(filter, () => { filter.SharedWithMe = true; filter.ShowClosed = false; });
            Assert.False(filter.SharedWithMe);
            Assert.True(filter.ShowClosed);
        }

        [Fact]
        public void SMSFilterRoundTrip()
        {
            var filter = SMSFilter.InstanceOf();
            filter.CreatedByMe = false;
            // Unknown is saved and Both is set afterwards, so the enum value must be restored from
            // storage.
            filter.ShowKnownUnknownOptions = KnownUnknown.Unknown;
            SaveChangeLoad(filter, () => { filter.CreatedByMe = true; filter.ShowKnownUnknownOptions = KnownUnknown.Both; });
            Assert.False(filter.CreatedByMe);
            Assert.Equal(KnownUnknown.Unknown, filter.ShowKnownUnknownOptions);
        }

        [Fact]
        public void SavedSearchFilterRoundTrip()
        {
            var filter = SavedSearchFilter.InstanceOf();
            filter.AssignedToMe = false;
            filter.SharedWithMe = true;
            SaveChangeLoad(filter, () => { filter.AssignedToMe = true; filter.SharedWithMe = false; });
            Assert.False(filter.AssignedToMe);
            Assert.True(filter.SharedWithMe);
        }

        [Fact]
        public void OpportunityFilterRoundTrip()
        {
            var filter = OpportunityFilter.InstanceOf();
            filter.ShowLost = true;
            filter.ShowOptions = OpportunityShowOptions.Sale;
            SaveChangeLoad(filter, () => { filter.ShowLost = false; filter.ShowOptions = OpportunityShowOptions.Both; });
            Assert.True(filter.ShowLost);
            Assert.Equal(OpportunityShowOptions.Sale, filter.ShowOptions);
        }

        [Fact]
        public void InvoiceFilterRoundTrip()
        {
            var filter = InvoiceFilter.InstanceOf();
            filter.SharedWithMe = false;
            filter.ShowOptions = InvoiceShowOption.Estimate;
            SaveChangeLoad(filter, () => { filter.SharedWithMe = true; filter.ShowOptions = InvoiceShowOption.Both; });
            Assert.False(filter.SharedWithMe);
            Assert.Equal(InvoiceShowOption.Estimate, filter.ShowOptions);
        }

        [Fact]
        public void GatheringFilterRoundTrip()
        {
            var filter = GatheringFilter.InstanceOf();
            filter.CreatedByMe = false;
            SaveChangeLoad(filter, () => filter.CreatedByMe = true);
            Assert.False(filter.CreatedByMe);
        }

        [Fact]
        public void PhoneFilterRoundTrip()
        {
            var filter = PhoneFilter.InstanceOf();
            filter.ShowPhoneOptions = PhoneShowOptions.Voicemail;
            filter.ShowDirectionOptions = ItemDirection.Both;
            filter.ShowKnownUnknownOptions = KnownUnknown.Known;
            // Each option is changed to another member, so each must be restored from its own
            // stored value.
            SaveChangeLoad(filter, () =>
            {
                filter.ShowPhoneOptions = PhoneShowOptions.All;
                filter.ShowDirectionOptions = ItemDirection.TO;
                filter.ShowKnownUnknownOptions = KnownUnknown.Both;
            });
            Assert.Equal(PhoneShowOptions.Voicemail, filter.ShowPhoneOptions);
            Assert.Equal(ItemDirection.Both, filter.ShowDirectionOptions);
            Assert.Equal(KnownUnknown.Known, filter.ShowKnownUnknownOptions);
        }

        [Fact]
        public void StoredValuesThatDoNotParseGiveTryParsesDefault()
        {
            foreach (var key in new[] { "Task.CreatedByMe", "Phone.ShowPhoneOptions", "SMSFilter.ShowKnown", "showOption" })
            {
                // Every key gets the same unparsable text for the logged-in user, written straight
                // into the server's settings store.
                Server.UserSettingDB.SaveOrUpdate(new UserSetting { UserId = UserId, Key = key, Value = "garbage" });
            }

            // Each filter is first set to a non-default value, so an assert can pass only if
            // LoadConfig replaced it. A failed TryParse yields false for the bool and default(T)
            // for the enums.
            var task = TaskFilter.InstanceOf();
            task.CreatedByMe = true;
            task.LoadConfig();
            var phone = PhoneFilter.InstanceOf();
            phone.ShowPhoneOptions = PhoneShowOptions.Voicemail;
            phone.LoadConfig();
            var sms = SMSFilter.InstanceOf();
            sms.ShowKnownUnknownOptions = KnownUnknown.Both;
            sms.LoadConfig();
            var invoice = InvoiceFilter.InstanceOf();
            invoice.ShowOptions = InvoiceShowOption.Both;
            invoice.LoadConfig();

            Assert.False(task.CreatedByMe);
            Assert.Equal(default(PhoneShowOptions), phone.ShowPhoneOptions);
            Assert.Equal(default(KnownUnknown), sms.ShowKnownUnknownOptions);
            Assert.Equal(default(InvoiceShowOption), invoice.ShowOptions);
        }

        [Fact]
        public void TwoUsersSettingsStayApart()
        {
            // The same filter object is saved under two login ids, and the second user's true must
            // not overwrite the first user's false.
            var filter = NoteFilter.InstanceOf();
            filter.CreatedByMe = false;
            filter.SaveConfig();

            Global.Global.LoginUserId = Guid.NewGuid();
            filter.CreatedByMe = true;
            filter.SaveConfig();

            // Switching back to the original user before loading is expected to read that user's
            // saved value.
            Global.Global.LoginUserId = UserId;
            filter.LoadConfig();
            Assert.False(filter.CreatedByMe);
        }

        [Fact]
        public void EventLogFilterRoundTripAndIsDefault()
        {
            var filter = EventLogFilter.InstanceOf();
            filter.Timestamp = "All";
            // With nothing saved for this user, the loaded filter is expected to report IsDefault.
            filter.LoadConfig();
            Assert.True(filter.IsDefault);

            var user = Guid.NewGuid();
            filter.Timestamp = "Last week";
            filter.Types = new List<int> { 3, 7 };
            filter.Users = new List<Guid> { user };
            // The callback leaves Users unchanged, so the Users assert checks only that the reload
            // keeps the list.
            SaveChangeLoad(filter, () => { filter.Timestamp = "All"; filter.Types = new List<int>(); });

            Assert.Equal("Last week", filter.Timestamp);
            // Assert.Equal compares the sequences element by element, in order.
            Assert.Equal(new[] { 3, 7 }, filter.Types);
            Assert.Equal(new[] { user }, filter.Users);
            // With a saved timestamp and filled lists, IsDefault is expected to be false.
            Assert.False(filter.IsDefault);
        }

        [Fact]
        public void DocumentGeneralRoundTrip()
        {
            var config = DocumentGeneral.InstanceOf();
            config.PromptCheckedOutDocument = false;
            SaveChangeLoad(config, () => config.PromptCheckedOutDocument = true);
            Assert.False(config.PromptCheckedOutDocument);
        }

        [Fact]
        public void CalendarSharingMovesTheRegistryValueToTheServer()
        {
            // The value starts in the user registry under a CalendarSharing key, and the server
            // holds nothing, since TestBase cleared it.
            Global.Global.UserRegistry.StoreKey("CalendarSharing", "AppointmentsPrivateByDefault", "true");
            var config = CalendarSharing.InstanceOf();

            config.LoadConfig();

            Assert.True(config.AppointmentsPrivateByDefault);
            // Loading is expected to move the value: the registry key is deleted, and the server
            // gets the text True under its own setting key.
            Assert.False(Global.Global.UserRegistry.IfKeyExists("CalendarSharing"));
            Assert.Equal("True", Server.UserSettingDB.Get("MA.Calendar.AppointmentsPrivateByDefault").Value);

            // After the move, the setting round-trips through the server like the other filters.
            config.AppointmentsPrivateByDefault = false;
            SaveChangeLoad(config, () => config.AppointmentsPrivateByDefault = true);
            Assert.False(config.AppointmentsPrivateByDefault);
        }
    }
}
