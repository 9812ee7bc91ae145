/*
 * Exercises the company-wide configuration sections against the server settings that the tests
 * reach through Server. Each test sets values, saves, overwrites the in-memory copy, loads again
 * and checks that the saved values came back. Several sections keep their data in static members
 * reached through InstanceOf, so a test often loads or resets that state before changing it. Some
 * tests write server settings directly with SaveOrUpdate to see what a later load picks up, and
 * one disconnects the server to check what a load falls back to.
 */
using System;
using System.Collections.Generic;

using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    /// <summary>
    /// The company-wide settings kept in the server's settings.
    /// </summary>
    public class CompanySettingTests : TestBase
    {
        [Fact]
        public void AdministrationRoundTripsItsThreeSets()
        {
            // LoadConfig runs before the edits, so the clears and adds below start from what the
            // server holds.
            var admin = Administration.InstanceOf();
            admin.LoadConfig();
            Administration.MandatoryFields.Values.Clear();
            Administration.MandatoryFields.Add(MandatoryField.CompanyEmailField);
            Administration.Connector.Values.Clear();
            Administration.Connector.Add(new Connector { FieldName = Connector.Fields.URL, Value = "https://crm.example" });
            Administration.LinkingSettings.Values.Clear();
            Administration.LinkingSettings.Add(new Linking { LinkingSetting = LinkingSettings.LinkContactsCompanies, IsAllowed = false });
            admin.SaveConfig();
            // Only the in-memory connectors are emptied after the save, so the URL assert can pass
            // only if LoadConfig reads it back from the server.
            Administration.Connector.Values.Clear();

            admin.LoadConfig();

            Assert.True(Administration.MandatoryFields.Contains(MandatoryField.CompanyEmailField));
            // ContactEmailField was never added after the clear, so the saved set holds only the
            // company email field.
            Assert.False(Administration.MandatoryFields.Contains(MandatoryField.ContactEmailField));
            Assert.Equal("https://crm.example", Administration.Connector[Connector.URL].Value);
            // Only LinkContactsCompanies was saved as denied, which
            // Linking.AllowShareContactsCompanies must key. AllowShareProjectContacts was never
            // added, yet the test expects it to load as allowed.
            Assert.False(Administration.LinkingSettings[Linking.AllowShareContactsCompanies].IsAllowed);
            Assert.True(Administration.LinkingSettings[Linking.AllowShareProjectContacts].IsAllowed);
        }

        [Fact]
        public void AdministrationLoadsAnEmptySetOfRulesAsAllAllowed()
        {
            Administration.InstanceOf().LoadConfig();
            // This clear is not saved, so the server's data is untouched, and the second
            // LoadConfig is expected to refill all six rules, each one allowed.
            Administration.LinkingSettings.Values.Clear();

            Administration.InstanceOf().LoadConfig();

            Assert.Equal(6, Administration.LinkingSettings.Values.Count);
            Assert.All(Administration.LinkingSettings.Values, linking => Assert.True(linking.IsAllowed));
        }

        [Fact]
        public void AdministrationSettingsKeepOneEntryPerEqualKey()
        {
            var connectors = new AdministrationSettings<Connector>();
            // A second OrganizationID connector replaces the first in place, so the values read
            // "b", "u" rather than "a", "u", "b".
            connectors.Add(new Connector { FieldName = Connector.Fields.OrganizationID, Value = "a" });
            connectors.Add(new Connector { FieldName = Connector.Fields.URL, Value = "u" });
            connectors.Add(new Connector { FieldName = Connector.Fields.OrganizationID, Value = "b" });
            Assert.Equal(new[] { "b", "u" }, connectors.Values.ConvertAll(connector => connector.Value));
            // Connector equality rests on FieldName alone, so two URL connectors with different
            // values collapse to one HashSet entry. Linking likewise compares by LinkingSetting
            // and ignores IsAllowed.
            Assert.Single(new HashSet<Connector> { new Connector { FieldName = Connector.Fields.URL, Value = "a" }, new Connector { FieldName = Connector.Fields.URL, Value = "b" } });
            Assert.Single(new HashSet<Linking> { new Linking { LinkingSetting = LinkingSettings.LinkContactsCompanies }, new Linking { LinkingSetting = LinkingSettings.LinkContactsCompanies, IsAllowed = false } });

            var fields = new AdministrationSettings<MandatoryField>();
            fields.Add(MandatoryField.ContactEmailField);
            // MandatoryField equality needs both EntityType and FieldName. The company email field
            // does not match the contact one, while a fresh ContactEntity and Email object matches
            // ContactEmailField and removes it.
            Assert.False(fields.Contains(MandatoryField.CompanyEmailField));
            Assert.True(fields.Contains(new MandatoryField { EntityType = EntityType.ContactEntity, FieldName = MandatoryField.Fields.Email }));
            fields.Remove(new MandatoryField { EntityType = EntityType.ContactEntity, FieldName = MandatoryField.Fields.Email });
            Assert.Empty(fields.Values);

            var permissions = new AdministrationSettings<Permission>();
            var denied = new Permission { PermissionSetting = Permission.PermissionsEnum.AllowDeleteItems, IsAllowed = false };
            // Indexing by a key the set lacks returns a new entry, not the key object passed in.
            // Both lookups land on the one entry they add, and that entry reads as not allowed.
            Assert.NotSame(denied, permissions[denied]);
            Assert.False(permissions[Permission.AllowDeleteItems].IsAllowed);
            Assert.Single(permissions.Values);

            var linking = new AdministrationSettings<Linking>();
            // Assigning through the indexer stores the given object under its key and leaves a
            // single entry.
            linking[Linking.AllowShareCompanysContacts] = new Linking { LinkingSetting = LinkingSettings.LinkCompanysConatcts, IsAllowed = false };
            Assert.False(linking[Linking.AllowShareCompanysContacts].IsAllowed);
            Assert.Single(linking.Values);
        }

        [Fact]
        public void DefaultsAndConvertOptionsRoundTrip()
        {
            var project = ProjectConfig.InstanceOf();
            var contact = ContactSettingConfig.InstanceOf();
            var company = CompanySettingConfig.InstanceOf();
            var invoice = InvoiceSettingConfig.InstanceOf();
            // Three distinct ids let the assert tell the project, contact and company defaults
            // apart, so a load that mixed them up would fail.
            var categories = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
            project.ShowCompleted = true;
            project.DefaultCategoryId = categories[0];
            contact.DefaultCategoryId = categories[1];
            company.DefaultCategoryId = categories[2];
            InvoiceSettingConfig.InvoiceSetting = new InvoiceSetting { IsDeleteAfterConvert = false, InvoiceTaxOption = InvoiceTaxOption.TaxInclusive };
            foreach (IClientConfig config in new IClientConfig[] { project, contact, company, invoice })
            {
                config.SaveConfig();
            }

            // Every value is cleared, including a null InvoiceSetting, so the asserts depend on
            // LoadConfig rebuilding each one from saved data.
            project.ShowCompleted = false;
            project.DefaultCategoryId = contact.DefaultCategoryId = company.DefaultCategoryId = Guid.Empty;
            InvoiceSettingConfig.InvoiceSetting = null;
            foreach (IClientConfig config in new IClientConfig[] { project, contact, company, invoice })
            {
                config.LoadConfig();
            }

            Assert.True(project.ShowCompleted);
            Assert.Equal(categories, new[] { project.DefaultCategoryId, contact.DefaultCategoryId, company.DefaultCategoryId });
            // The load must have replaced the null InvoiceSetting with a new object carrying the
            // saved options.
            Assert.False(InvoiceSettingConfig.InvoiceSetting.IsDeleteAfterConvert);
            Assert.Equal(InvoiceTaxOption.TaxInclusive, InvoiceSettingConfig.InvoiceSetting.InvoiceTaxOption);
        }

        [Fact]
        public void TaskTicketAndWaybillSettingsLoadWhatTheServerHolds()
        {
            var sections = new IClientConfig[] { TaskSettingConfig.InstanceOf(), TicketSettingConfig.InstanceOf(), WaybillSettingConfig.InstanceOf() };
            foreach (var section in sections)
            {
                // These sections are saved unchanged. The task assert below expects true, so the
                // task section held IsDeleteAfterConvert true at this point.
                section.SaveConfig();
            }

            // The keys follow the order of sections: task, ticket, then waybill.
            var keys = new[] { "Config_TaskSettings", "36370", "36414" };
            Assert.Contains("<IsDeleteAfterConvert>true</IsDeleteAfterConvert>", Server.ServerSettingDB.Get(keys[0]).Value);
            // A new setting object has IsDeleteAfterConvert false. Writing those straight to the
            // server before loading shows whether the sections take their values from the server.
            Server.ServerSettingDB.SaveOrUpdate(new ServerSetting { Key = keys[0], Value = new TaskSetting().ToXml() });
            Server.ServerSettingDB.SaveOrUpdate(new ServerSetting { Key = keys[1], Value = new TicketSetting().ToXml() });
            Server.ServerSettingDB.SaveOrUpdate(new ServerSetting { Key = keys[2], Value = new WaybillSetting().ToXml() });
            Array.ForEach(sections, section => section.LoadConfig());
            // After Server.Clear the sections save again, so the false values found below must
            // come from what each section loaded.
            Server.Clear();
            Array.ForEach(sections, section => section.SaveConfig());

            foreach (var key in keys)
            {
                Assert.Contains("<IsDeleteAfterConvert>false</IsDeleteAfterConvert>", Server.ServerSettingDB.Get(key).Value);
            }
        }

        [Fact]
        public void InvoiceItemFieldsRoundTrip()
        {
            var config = InvoiceItemFieldsConfig.InstanceOf();
            config.Tax.DisplayName = "VAT";
            config.Tax.IsVisible = false;
            config.SaveConfig();
            // Tax is reset in memory to an empty name and made visible, so the asserts see only
            // what was saved.
            config.Tax.DisplayName = "";
            config.Tax.IsVisible = true;

            config.LoadConfig();

            // ToString gives the display name. UnitPrice was never renamed and is expected to read
            // as the SR caption "Unit Price".
            Assert.Equal("VAT", config.Tax.ToString());
            Assert.False(config.Tax.IsVisible);
            Assert.Equal("Unit Price", config.UnitPrice.ToString());
        }

        [Fact]
        public void MSWordTemplateStoresEveryChange()
        {
            var template = MSWordTemplate.InstanceOf();
            template.AutoNumber = 5;

            // Reading AutoNumberIncrement returns the current number, 5, and moves the stored
            // counter on. The next load reads 6, and the server holds 6 as an XML long.
            Assert.Equal(5, template.AutoNumberIncrement);
            template.LoadConfig();
            Assert.Equal(6, template.AutoNumber);
            Assert.Equal(6L, Server.ServerSettingDB.Get(ServerSetting.MSWordTemplateAutoNumber).Value.FromXml<long>());

            // The server is set to 10 directly. AutoNumberIncrement then returns 10, not the 6 in
            // memory, and leaves 11 stored.
            Server.ServerSettingDB.SaveOrUpdate(new ServerSetting { Key = ServerSetting.MSWordTemplateAutoNumber, Value = 10L.ToXml() });
            Assert.Equal(10, template.AutoNumberIncrement);
            Assert.Equal(11L, Server.ServerSettingDB.Get(ServerSetting.MSWordTemplateAutoNumber).Value.FromXml<long>());
        }

        [Fact]
        public void ContactBirthdayDefaultsThenLoadsTheSavedSetting()
        {
            var config = ContactBirthdayConfig.InstanceOf();
            config.BirthdaySetting = null;
            // With BirthdaySetting null, the load is expected to build a setting for the current
            // user: a per-user reminder at 9:00 in the local time zone.
            config.LoadConfig();
            Assert.Equal(BirthdaySetting.NotificationUserType.User, config.BirthdaySetting.NotificationType);
            Assert.Equal(TimeSpan.FromHours(9), config.BirthdaySetting.ReminderTimes[UserId]);
            Assert.Equal(TimeZoneInfo.Local.Id, config.BirthdaySetting.TimeZoneInfos[UserId].Id);

            config.BirthdaySetting.NotificationType = BirthdaySetting.NotificationUserType.AllUsers;
            // 7.5 hours is 7:30. The setting is nulled after saving, so the load must read these
            // values back.
            config.BirthdaySetting.ReminderTimes[UserId] = TimeSpan.FromHours(7.5);
            config.SaveConfig();
            config.BirthdaySetting = null;
            config.LoadConfig();

            Assert.Equal(BirthdaySetting.NotificationUserType.AllUsers, config.BirthdaySetting.NotificationType);
            Assert.Equal(TimeSpan.FromHours(7.5), config.BirthdaySetting.ReminderTimes[UserId]);
        }

        [Fact]
        public void DocumentAutoNamingRoundTripsItsRules()
        {
            var naming = DocumentAutoNaming.InstanceOf();
            naming.LoadConfig();
            // On the first load the company rule is off and has no format string.
            Assert.False(DocumentAutoNaming.Rules[EntityType.Company].Enabled);
            Assert.Null(DocumentAutoNaming.Rules[EntityType.Company].FormatString);

            var fields = new List<DocumentAutoNamingField> { new DocumentAutoNamingField { Name = "Creator" }, new DocumentAutoNamingField { Name = "Company" } };
            DocumentAutoNaming.Rules[EntityType.Company].Enabled = true;
            // FormatString wraps each name as @{Name} and joins them with colons, so Creator and
            // Company give "@{Creator}:@{Company}". An empty list gives an empty string.
            DocumentAutoNaming.Rules[EntityType.Company].FormatString = DocumentAutoNamingField.FormatString(fields);
            naming.SaveConfig();
            naming.LoadConfig();

            Assert.True(DocumentAutoNaming.Rules[EntityType.Company].Enabled);
            Assert.Equal("@{Creator}:@{Company}", DocumentAutoNaming.Rules[EntityType.Company].FormatString);
            // Changing the company rule leaves the contact rule off.
            Assert.False(DocumentAutoNaming.Rules[EntityType.Contact].Enabled);
            Assert.Equal(string.Empty, DocumentAutoNamingField.FormatString(new List<DocumentAutoNamingField>()));
        }

        [Fact]
        public void DocumentAutoNamingFieldsSortAndFormat()
        {
            var fields = new List<DocumentAutoNamingField>
            {
                new DocumentAutoNamingField { Name = "b", Order = 1 },
                new DocumentAutoNamingField { Name = "a", Order = 2 },
            };
            // Comparing by name puts "a" first, while comparing by Order puts "b" (Order 1) before
            // "a" (Order 2).
            fields.Sort(new DocumentAutoNamingField.FieldComparerByName());
            Assert.Equal("a", fields[0].Name);
            fields.Sort(new DocumentAutoNamingField.FieldComparerByOrder());
            Assert.Equal("b", fields[0].Name);

            // A DateTimeFormatItem prints the current time in its format inside square brackets,
            // so "yyyyMMdd" gives eight digits in brackets.
            Assert.Equal($"[{DateTimeFormatItem.Now:yyyyMMdd}]", new DateTimeFormatItem("yyyyMMdd").ToString());
        }

        [Fact]
        public void EntityAndItemNamesFollowTheLanguageAndTheServer()
        {
            var entityName = EntityName.InstanceOf();
            var itemName = ItemName.InstanceOf();
            // The finally block reconnects the server and restores English, so later tests don't
            // inherit either change.
            try
            {
                entityName.LoadConfig();
                itemName.LoadConfig();
                Assert.Equal("Company", EntityName.Company);
                Assert.Equal("Tasks", ItemName.GetItemNamePlural(ItemType.Task));

                EntityName.Company = "Client";
                ItemName.Task = "Job";
                entityName.SaveConfig();
                itemName.SaveConfig();
                // Per-language names use keys ending in an underscore and the language code:
                // "EntityName." plus the name for entities, "Item" plus the type name for items.
                Server.ServerSettingDB.SaveOrUpdate(new ServerSetting { Key = "EntityName.Company_fr", Value = "Société" });
                Server.ServerSettingDB.SaveOrUpdate(new ServerSetting { Key = "ItemTask_fr", Value = "Tâche" });
                entityName.LoadConfig();
                itemName.LoadConfig();
                Assert.Equal("Client", EntityName.Company);
                Assert.Equal("Job", ItemName.GetItemName(ItemType.Task));

                // Switching to fr returns the fr entries without another load. EMAIL has no fr
                // entry and reads as an empty string.
                LanguageService.CurrentLanguageCode = "fr";

                Assert.Equal("Société", EntityName.Company);
                Assert.Equal("Tâche", ItemName.GetItemName(ItemType.Task));
                Assert.Equal(string.Empty, ItemName.GetItemName(ItemType.EMAIL));

                // The de entry is written after the last load and is still returned. Back in en,
                // Contact has no custom name and reads "Contact".
                Server.ServerSettingDB.SaveOrUpdate(new ServerSetting { Key = "EntityName.Contact_de", Value = "Kontakt" });
                LanguageService.CurrentLanguageCode = "de";
                Assert.Equal("Kontakt", EntityName.Contact);
                LanguageService.CurrentLanguageCode = "en";
                Assert.Equal("Contact", EntityName.Contact);

                // An empty name saved and loaded back falls back to the default "Project".
                EntityName.Project = string.Empty;
                entityName.SaveConfig();
                entityName.LoadConfig();
                Assert.Equal("Project", EntityName.Project);

                // While disconnected, the loads are expected to give defaults. TaskPlural reads
                // "Tasks" even though Task was saved as "Job".
                Server.Disconnected = true;
                entityName.LoadConfig();
                itemName.LoadConfig();
                Assert.Equal("Project", EntityName.Project);
                Assert.Equal("Tasks", ItemName.TaskPlural);
            }
            finally
            {
                Server.Disconnected = false;
                LanguageService.CurrentLanguageCode = "en";
            }
        }
    }
}
