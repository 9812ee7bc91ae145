/*
 * Checks the XML-file registry that stores typed values under backslash-separated paths: that
 * values read back from a second instance, what each typed load gives for a missing or unreadable
 * value, and how a field label picks its text.
 */
using System;
using System.IO;

using PELDEBEX.Library.Registry;
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    public class CoreTests : TestBase
    {
        private enum Colour
        {
            Red,
            Blue,
        }

        [Flags]
        private enum Days
        {
            Monday = 1,
            Tuesday = 2,
        }

        [Fact]
        public void XmlRegistryReadsBackWhatItStoredAcrossInstances()
        {
            // A fresh file name on each run keeps runs from reading each other's data.
            var file = Path.Combine(DataPath, "registry-" + Guid.NewGuid() + ".xml");
            var registry = new XmlRegistry(file);
            registry.StoreKey("Software\\A", "Text", "hello");
            registry.StoreString("Software\\A", "Other", "world");
            registry.StoreBool("Software\\A", "Flag", true);
            registry.StoreInt("Software\\A", "Int", 42);
            registry.StoreLong("Software\\A", "Long", 1L << 40);
            registry.StoreDouble("Software\\A", "Double", 0.1);
            registry.StoreEnum("Software\\A", "Days", Days.Monday | Days.Tuesday);
            registry.StoreInt("Software\\A\\Child", "Int", 1);

            // A second instance on the same file reads the values back, so every store reaches the
            // file. The lowercase path and name still find Text, so lookups ignore case.
            var again = new XmlRegistry(file);
            Assert.Equal("hello", again.LoadKey("software\\a", "text"));
            Assert.Equal("world", again.LoadKey("Software\\A", "Other"));
            Assert.True(again.LoadBool("Software\\A", "Flag"));
            Assert.Equal(42, again.LoadInt("Software\\A", "Int"));
            Assert.Equal(1L << 40, again.LoadLong("Software\\A", "Long"));
            Assert.Equal(0.1, again.LoadDouble("Software\\A", "Double"));
            Assert.Equal(Days.Monday | Days.Tuesday, again.LoadEnum("Software\\A", "Days", typeof(Days)));
            // IfKeyExists matches whole path parts, so "Software" exists but its prefix "Soft"
            // does not.
            Assert.True(again.IfKeyExists("Software"));
            Assert.False(again.IfKeyExists("Soft"));

            // Deleting Software\A takes its Child key with it, as a new instance on the file
            // shows.
            again.DeleteKey("Software\\A");
            Assert.False(new XmlRegistry(file).IfKeyExists("Software\\A\\Child"));
        }

        [Fact]
        public void XmlRegistryGivesTheAbsentValues()
        {
            var registry = Global.Global.UserRegistry;
            registry.StoreKey("S", "Bad", "not a number");
            // A missing value gives null, false or the passed default, -1, double.MinValue, or
            // null for the nullables and enums. "Bad" holds text, so it gives -1 as an int and
            // null as an enum.
            Assert.Null(registry.LoadKey("S", "None"));
            Assert.False(registry.LoadBool("S", "None"));
            Assert.True(registry.LoadBool("S", "None", true));
            Assert.Null(registry.LoadNullableBool("S", "None"));
            Assert.Equal(-1, registry.LoadInt("S", "Bad"));
            Assert.Equal(-1L, registry.LoadLong("S", "None"));
            Assert.Equal(double.MinValue, registry.LoadDouble("S", "None"));
            Assert.Null(registry.LoadNullableDouble("S", "None"));
            Assert.Null(registry.LoadEnum("S", "None", typeof(Colour)));
            Assert.Null(registry.LoadEnum("S", "Bad", typeof(Colour)));

            // After Reset, the "S" key no longer exists.
            registry.Reset();
            Assert.False(registry.IfKeyExists("S"));
        }

        [Fact]
        public void LabelTextIsTheDisplayNameElseTheLanguageTextOfName()
        {
            var label = new FieldLabelConfig { Name = "$ConfigKeyNull", DisplayName = "Shown" };
            Assert.Equal("Shown", ConfigUtils.GetLabelText(label));

            // A blank DisplayName falls back to the language text of Name. A Name with no language
            // text is shown as it stands, and a null label gives an empty string.
            label.DisplayName = " ";
            Assert.Equal("No hot keys are set for text to speech.", label.ToString());
            Assert.Equal("Unknown.Key", new FieldLabelConfig { Name = "Unknown.Key" }.ToString());
            Assert.Equal(string.Empty, ConfigUtils.GetLabelText(null));
        }
    }
}
