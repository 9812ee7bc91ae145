/*
 * Checks that the column captions in nine field sections survive a save and reload, and that
 * captions fall back to language text. Columns finds a section's FieldLabelConfig fields by
 * reflection. EveryColumnRoundTrips edits each column, saves, scrambles the values in memory,
 * reloads and compares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    /// <summary>
    /// The field caption configs: each column's FieldLabelConfig on the server's settings.
    /// </summary>
    public class FieldCaptionTests : TestBase
    {
        /// <summary>
        /// Each factory is cast to Func&lt;IClientConfig&gt; because a method group has no type of
        /// its own and cannot be stored in an object array.
        /// </summary>
        public static IEnumerable<object[]> Sections()
        {
            yield return new object[] { (Func<IClientConfig>)TaskFieldsConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)TicketFieldsConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)TicketItemFieldsConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)WaybillFieldsConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)WaybillTitleFieldsConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)WaybillItemFieldsConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)InvoiceFieldsConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)OpportunityFieldsConfig.InstanceOf };
            yield return new object[] { (Func<IClientConfig>)ProjectFieldsConfig.InstanceOf };
        }

        /// <summary>
        /// Only public instance fields whose type is exactly FieldLabelConfig count. The pairs are
        /// built lazily, so each enumeration reads the objects the section holds at that moment,
        /// even if LoadConfig has replaced them.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, FieldLabelConfig>> Columns(IClientConfig section)
        {
            return section.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(field => field.FieldType == typeof(FieldLabelConfig))
                .Select(field => new KeyValuePair<string, FieldLabelConfig>(field.Name, (FieldLabelConfig)field.GetValue(section)));
        }

        [Theory]
        [MemberData(nameof(Sections))]
        public void EveryColumnRoundTrips(Func<IClientConfig> instanceOf)
        {
            var section = instanceOf();
            section.LoadConfig();
            var visible = new Dictionary<string, bool>();
            foreach (var column in Columns(section))
            {
                column.Value.DisplayName = "Custom " + column.Key;
                // The flipped visibility is recorded per field name. For example, a column loaded
                // as visible is saved hidden, and visible maps its name to false.
                column.Value.IsVisible = visible[column.Key] = !column.Value.IsVisible;
            }

            section.SaveConfig();
            // Clearing the captions and flipping visibility back makes memory differ from what was
            // saved, so the asserts pass only if LoadConfig restores the stored values.
            foreach (var column in Columns(section))
            {
                column.Value.DisplayName = "";
                column.Value.IsVisible = !column.Value.IsVisible;
            }

            section.LoadConfig();

            // Fails a section with no FieldLabelConfig fields, which would otherwise pass without
            // checking anything.
            Assert.NotEmpty(visible);
            foreach (var column in Columns(section))
            {
                Assert.Equal("Custom " + column.Key, column.Value.DisplayName);
                Assert.Equal(visible[column.Key], column.Value.IsVisible);
                Assert.False(string.IsNullOrEmpty(column.Value.Name), column.Key);
            }
        }

        [Fact]
        public void ListsKeepTheirOrderAndCaptionsFallBackToTheLanguageText()
        {
            var task = TaskFieldsConfig.InstanceOf();
            task.LoadConfig();

            var list = task.GetTaskFieldsList().ToList();
            // GetTaskFieldsList is expected to hold 17 columns in a fixed order, from NameField to
            // CustomField3Field, as the same objects the section's fields hold.
            Assert.Equal(17, list.Count);
            Assert.Same(task.NameField, list[0]);
            Assert.Same(task.CustomField3Field, list[16]);
            // An empty caption makes ToString return the language text. Once a caption is set,
            // reading it through list[1] expects that entry to be StartDateField.
            task.StartDateField.DisplayName = "";
            Assert.Equal("Start Date", task.StartDateField.ToString());
            task.StartDateField.DisplayName = "Begins";
            Assert.Equal("Begins", ConfigUtils.GetLabelText(list[1]));

            var waybillItems = WaybillItemFieldsConfig.InstanceOf();
            waybillItems.LoadConfig();
            // A null caption is expected to fall back the same way as an empty one.
            waybillItems.PriceCode.DisplayName = null;
            Assert.Equal("Price Code", waybillItems.PriceCode.ToString());
        }
    }
}
