/*
 * Round-trips the user-facing display sections: summary pages, roster filter, item and entity
 * lists, dashboard gadgets, search options, sort order and editor fonts. Most tests change a
 * section, save it, undo the change in memory, load, and assert that the saved values return. Some
 * write raw XML or registry values first to see how a load treats old, missing or unreadable data.
 * The summary test runs once per summary section and reaches the units by reflection, so one body
 * fits all four.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PELDEBEX.Client.Utility;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Search;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    /// <summary>
    /// Summary pages, item and entity lists, dashboard, search, sort order and editor settings.
    /// </summary>
    public class DisplaySectionTests : TestBase
    {
        /// <summary>
        /// Each row passes a section's factory, so the theory creates the section itself.
        /// </summary>
        public static IEnumerable<object[]> SummarySections()
        {
            yield return new object[] { (Func<IClientConfig>)ContactSummaryConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)CompanySummaryConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)ProjectSummaryConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)SummaryConfig.instanceOf };
        }

        /// <summary>
        /// Reads a public field by name through reflection. If the field is missing, GetField
        /// returns null and the call throws.
        /// </summary>
        private static T Unit<T>(IClientConfig section, string name)
        {
            return (T)section.GetType().GetField(name).GetValue(section);
        }

        [Theory]
        [MemberData(nameof(SummarySections))]
        public void SummaryUnitsKeepTheirVisibilityAndOrder(Func<IClientConfig> instanceOf)
        {
            var section = instanceOf();
            section.LoadConfig();
            // Details is hidden, Sharing moved to order 0 and Category to 9, so the visible list
            // should start with Sharing and end with Category.
            Unit<GeneralUnit>(section, "Details").Visible = false;
            Unit<GeneralUnit>(section, "Sharing").Order = 0;
            Unit<GeneralUnit>(section, "Category").Order = 9;
            Unit<ItemUnit>(section, "Note").Visible = false;
            section.SaveConfig();
            // These in-memory undos, with Sharing moved to 5, mean the asserts pass only if the
            // load restores the saved state.
            Unit<GeneralUnit>(section, "Details").Visible = true;
            Unit<GeneralUnit>(section, "Sharing").Order = 5;
            Unit<ItemUnit>(section, "Note").Visible = true;

            section.LoadConfig();

            Assert.False(Unit<GeneralUnit>(section, "Details").Visible);
            Assert.False(Unit<ItemUnit>(section, "Note").Visible);
            // GetVisibleUnitList is invoked by reflection and is expected to leave out hidden
            // units and sort the rest by Order.
            var visible = ((IEnumerable<GeneralUnit>)section.GetType().GetMethod("GetVisibleUnitList").Invoke(section, null)).ToList();
            Assert.Same(Unit<GeneralUnit>(section, "Sharing"), visible.First());
            Assert.Same(Unit<GeneralUnit>(section, "Category"), visible.Last());
            Assert.DoesNotContain(Unit<GeneralUnit>(section, "Details"), visible);
        }

        [Fact]
        public void RosterFilterRoundTrip()
        {
            var filter = RosterFilter.InstanceOf();
            filter.CreatedByMe = false;
            filter.SharedWithMe = true;
            filter.SaveConfig();
            // Both flags are flipped after saving, so the load must bring back false and true.
            filter.CreatedByMe = true;
            filter.SharedWithMe = false;

            filter.LoadConfig();

            Assert.False(filter.CreatedByMe);
            Assert.True(filter.SharedWithMe);
        }

        [Fact]
        public void ItemListRoundTripsAListsConfig()
        {
            var itemList = ItemList.InstanceOf();
            itemList.LoadConfig();
            ItemList.Task.ShowPreview = false;
            ItemList.Task.TopMost = false;
            ItemList.Task.DateValue = new DateValue(DateRangeType.Next7Days);
            // Direction and level are set per entity type: only Company's direction and Contact's
            // level change.
            ItemList.Task.SetItemDirection(EntityType.Company, ItemDirection.TO);
            ItemList.Task.SetEntityLevel(EntityType.Contact, EntityLevel.Entity);
            itemList.SaveConfig();
            // A new ItemListConfig drops every in-memory change before the load.
            ItemList.Task = new ItemListConfig();

            itemList.LoadConfig();

            Assert.False(ItemList.Task.ShowPreview);
            Assert.False(ItemList.Task.TopMost);
            Assert.Equal(DateRangeType.Next7Days, ItemList.Task.DateValue.RangeType);
            Assert.Equal(ItemDirection.TO, ItemList.Task.GetItemDirection(EntityType.Company));
            // The entity types left untouched read Both and Item after the load.
            Assert.Equal(ItemDirection.Both, ItemList.Task.GetItemDirection(EntityType.Contact));
            Assert.Equal(EntityLevel.Entity, ItemList.Task.GetEntityLevel(EntityType.Contact));
            Assert.Equal(EntityLevel.Item, ItemList.Task.GetEntityLevel(EntityType.Company));
        }

        [Fact]
        public void ItemListStoresTheDefaultForAMissingOrUnreadableList()
        {
            // The note list is stored as text that isn't valid XML.
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.NoteKey, "<not xml");

            var calendar = ItemList.InstanceOf().LoadConfig(ItemListForm.CalendarKey, false);
            var note = ItemList.InstanceOf().LoadConfig(ItemListForm.NoteKey);

            // With nothing stored, the calendar list loads as Next7Days. The unreadable note list
            // loads as All with TopMost on, and its default is written back as readable XML. The
            // calendar default is stored too, although that call passes false.
            Assert.Equal(DateRangeType.Next7Days, calendar.DateValue.RangeType);
            Assert.Equal(DateRangeType.All, note.DateValue.RangeType);
            Assert.True(note.TopMost);
            var stored = Global.Global.UserRegistry.LoadKey(Global.Global.SubKey, ItemListForm.NoteKey).FromXml<ItemListConfig>();
            Assert.Equal(DateRangeType.All, stored.DateValue.RangeType);
            Assert.NotNull(Global.Global.UserRegistry.LoadKey(Global.Global.SubKey, ItemListForm.CalendarKey));
        }

        [Fact]
        public void OldListXmlWithoutTheNewOptionsGetsTheirDefaults()
        {
            // This XML holds only ShowPreview, and the contact entity list is stored empty.
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.SMSKey,
                "<ItemListConfig><ShowPreview>false</ShowPreview></ItemListConfig>");
            Global.Global.UserRegistry.StoreString("Common", "Contact", "<EntityListConfig></EntityListConfig>");

            var sms = ItemList.InstanceOf().LoadConfig(ItemListForm.SMSKey);
            EntityList.InstanceOf().LoadConfig();

            Assert.False(sms.ShowPreview);
            // Options missing from the XML take their defaults: TopMost, ShowLost and
            // ShowCompleted on, ShowClosed off. The contact entity list gets TopMost on.
            Assert.True(sms.TopMost);
            Assert.True(sms.ShowLost);
            Assert.True(sms.ShowCompleted);
            Assert.False(sms.ShowClosed);
            Assert.True(EntityList.Contact.TopMost);
        }

        [Fact]
        public void EntityListKeepsTopMostOff()
        {
            var entityList = EntityList.InstanceOf();
            entityList.LoadConfig();
            // Turning TopMost off for Company survives a save and load, while Project keeps it on.
            EntityList.Company.TopMost = false;
            entityList.SaveConfig();

            entityList.LoadConfig();

            Assert.False(EntityList.Company.TopMost);
            Assert.True(EntityList.Project.TopMost);
        }

        [Fact]
        public void DashboardLayouts()
        {
            var dashboard = Dashboard.InstanceOf();
            Assert.NotEmpty(Dashboard.GadgetList);
            // Every entry in GadgetList is expected to be a gadget control.
            Assert.All(Dashboard.GadgetList, module => Assert.True(module.IsGadgetControl));

            Dashboard.GadgetSelected.Clear();
            dashboard.LoadConfig();
            // After the clear, the load gives two default columns: column 0 holds the map and
            // to-do gadgets, and column 1 holds three gadgets.
            Assert.Equal(new[] { "CustomersMapGadget", "TodoListGadget" }, Dashboard.GadgetSelected[0].Select(unit => unit.Name));
            Assert.Equal(3, Dashboard.GadgetSelected[1].Count);

            // Removing the first gadget of column 1 leaves Notes and ActiveOpportunities, which
            // shows that CallReportGadget comes first by default.
            Dashboard.GadgetSelected[1].RemoveAt(0);
            dashboard.SaveConfig();
            Dashboard.GadgetSelected.Clear();
            dashboard.LoadConfig();
            Assert.Equal(new[] { "NotesGadget", "ActiveOpportunitiesGadget" }, Dashboard.GadgetSelected[1].Select(unit => unit.Name));

            // An old one-column layout is saved straight under "dashboard.gadgetselected". After
            // the load, CreateCustomersAnaGadget is gone, NotesGadget heads column 0 ahead of the
            // defaults, and column 1 is back to its three defaults.
            var oldLayout = new List<List<GadgetUnit>> { new List<GadgetUnit> { new GadgetUnit("CreateCustomersAnaGadget", null), new GadgetUnit("NotesGadget", "x") } };
            Server.UserSettingDB.SaveOrUpdate(new UserSetting { UserId = UserId, Key = "dashboard.gadgetselected", Value = oldLayout.ToXml() });
            dashboard.LoadConfig();
            Assert.Equal(new[] { "NotesGadget", "CustomersMapGadget", "TodoListGadget" }, Dashboard.GadgetSelected[0].Select(unit => unit.Name));
            Assert.Equal(new[] { "CallReportGadget", "NotesGadget", "ActiveOpportunitiesGadget" }, Dashboard.GadgetSelected[1].Select(unit => unit.Name));
        }

        [Fact]
        public void SearchConfigRoundTripsAndAddsMissingDefaultFields()
        {
            var search = SearchConfig.InstanceOf();
            // FieldWidths maps each result type to its column widths by field name. The in-memory
            // clear and page size 1 below are undone by the load.
            SearchConfig.FieldWidths[ResultType.Invoice] = new SerializableDictionary<string, int> { { "Number", 120 } };
            SearchConfig.SearchOptions.PageSize = 50;
            SearchConfig.SearchOptions.Type = ResultType.Task;
            SearchConfig.SearchOptions.FieldNames.Remove("Status");
            SearchConfig.SearchOptions.FieldNames["Owner"] = "Owner";
            search.SaveConfig();
            SearchConfig.FieldWidths.Clear();
            SearchConfig.SearchOptions.PageSize = 1;

            search.LoadConfig();

            Assert.Equal(120, SearchConfig.FieldWidths[ResultType.Invoice]["Number"]);
            Assert.Equal(50, SearchConfig.SearchOptions.PageSize);
            // The test expects the loaded Type to include the Vendor and Order flags, although
            // Task was set before saving.
            Assert.True(SearchConfig.SearchOptions.Type.HasFlag(ResultType.Vendor | ResultType.Order));
            Assert.Equal("Owner", SearchConfig.SearchOptions.FieldNames["Owner"]);
            // Status was removed before saving, yet it returns on load, while the custom Owner
            // field stays. AllResultFieldsDefault builds a new dictionary on each read, so the
            // defaults never gain Owner.
            Assert.Equal("Status", SearchConfig.SearchOptions.FieldNames["Status"]);
            Assert.False(ResultFields.AllResultFieldsDefault.ContainsKey("Owner"));
        }

        [Fact]
        public void DisplaySortRoundTrip()
        {
            // SortByType is put in the registry as true before the first load. The save later
            // writes false.
            Global.Global.UserRegistry.StoreBool(Constance.StandardRegitstry.DisplaySort, Constance.StandardRegitstry.SortByType, true);
            var sort = DisplaySort.InstanceOf();
            sort.LoadConfig();
            DisplaySort.ContactIfDisplayFirstLast = false;
            DisplaySort.ShowType = true;
            DisplaySort.SortByType = false;
            DisplaySort.SortOptionsDic[EntityType.Company] = SortOptions.LastActivityTime;
            DisplaySort.IfArrangeAtoZ[EntityType.Contact] = false;
            sort.SaveConfig();
            DisplaySort.ContactIfDisplayFirstLast = true;
            DisplaySort.ShowType = false;
            DisplaySort.SortOptionsDic[EntityType.Company] = SortOptions.Name;

            sort.LoadConfig();

            Assert.False(DisplaySort.ContactIfDisplayFirstLast);
            // Loading also copies ContactIfDisplayFirstLast into Global.ContactDisplayFirstLast.
            Assert.False(Global.Global.ContactDisplayFirstLast);
            Assert.True(DisplaySort.ShowType);
            Assert.False(DisplaySort.SortByType);
            Assert.Equal(SortOptions.LastActivityTime, DisplaySort.SortOptionsDic[EntityType.Company]);
            Assert.False(DisplaySort.IfArrangeAtoZ[EntityType.Contact]);
            // Document was never set and reads as arranged A to Z.
            Assert.True(DisplaySort.IfArrangeAtoZ[EntityType.Document]);
        }

        [Fact]
        public void EditorConfigRoundTripAndAnUnreadableSize()
        {
            var editor = EditorConfig.InstanceOf();
            EditorConfig.DefaultFont = "Arial";
            EditorConfig.DefaultFontSize = 9.5f;
            editor.SaveConfig();
            EditorConfig.DefaultFont = "x";
            EditorConfig.DefaultFontSize = 1;

            editor.LoadConfig();

            Assert.Equal("Arial", EditorConfig.DefaultFont);
            Assert.Equal(9.5f, EditorConfig.DefaultFontSize);

            // A size stored as non-numeric text makes LoadConfig throw FormatException rather than
            // fall back to a default.
            Global.Global.UserRegistry.StoreKey(Constance.StandardRegitstry.Editor, Constance.StandardRegitstry.DefaultFontSize, "large");
            Assert.Throws<FormatException>(() => editor.LoadConfig());
        }
    }
}
