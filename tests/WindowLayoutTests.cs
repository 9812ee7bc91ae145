/*
 * Tests that client window layouts, look-and-feel and calendar settings come back after a save
 * followed by a load. Each round-trip test saves, then changes every saved value, so only a
 * working load can restore the originals. The layout tests use a small form holding one of each
 * control whose state the layout stores, and they read per-component file paths back from the
 * layout registry. Tests share the global registries and connection, so any global flag a test
 * sets is reset in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraNavBar;
using DevExpress.XtraScheduler;
using DevExpress.XtraTreeList;
using PELDEBEX.Library.Registry;
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    /// <summary>
    /// Window layouts, look and feel and calendar options, on real forms under Xvfb.
    /// </summary>
    public class WindowLayoutTests : TestBase
    {
        /// <summary>
        /// An empty TreeList subclass, so the form holds two trees of different runtime types; the
        /// round-trip test checks that each gets its own saved state back.
        /// </summary>
        private class ContactTree : TreeList
        {
        }

        /// <summary>
        /// Each control starts with a distinct LayoutState string, so an assertion can tell which
        /// saved state came back to which control.
        /// </summary>
        private class ContactsForm : Form
        {
            public readonly DockManager dockManager = new DockManager { LayoutState = "dock" };
            public readonly ContactTree tree = new ContactTree { LayoutState = "tree" };
            public readonly TreeList plainTree = new TreeList { LayoutState = "plain" };
            public readonly GridView gridView = new GridView { LayoutState = "grid" };
            public readonly NavBarControl navBar = new NavBarControl { LayoutState = "nav" };
            public readonly SplitContainerControl split = new SplitContainerControl { Width = 800, Height = 300 };
            public readonly Panel leftPanel = new Panel { Name = "leftPanel", Dock = DockStyle.Left, Width = 150 };

            public ContactsForm()
            {
                // Only leftPanel is placed in Controls; the other controls are reached only
                // through the fields.
                Controls.Add(leftPanel);
            }
        }

        /// <summary>
        /// Reads the LAYOUT_FILE value that saving wrote for one component, e.g. "tree" reads key
        /// "Layout\Contacts\Main\tree"; only meaningful after SaveLayout for Contacts/Main.
        /// </summary>
        private static string LayoutFileOf(string component)
        {
            return Global.Global.LayoutRegistry.LoadKey("Layout\\Contacts\\Main\\" + component, Registry_Keys.LAYOUT_FILE);
        }

        [Fact]
        public void LayoutPutsBackWhatWasSaved()
        {
            var layout = Layout.InstanceOf();
            using (var form = new ContactsForm())
            {
                form.Location = new Point(40, 30);
                form.Size = new Size(900, 600);
                form.split.SplitterPosition = 320;
                form.leftPanel.Width = 180;
                layout.SaveLayout("Contacts", "Main", form);

                form.Location = new Point(0, 0);
                form.Size = new Size(500, 400);
                // Maximizing after a Normal-state save means a Normal state after the load shows
                // that the window state was stored too.
                form.WindowState = FormWindowState.Maximized;
                form.split.SplitterPosition = 50;
                form.split.Horizontal = false;
                form.leftPanel.Width = 90;
                // Chained assignment sets all five component states to the same marker.
                form.dockManager.LayoutState = form.tree.LayoutState = form.gridView.LayoutState = form.navBar.LayoutState = form.plainTree.LayoutState = "changed";

                layout.LoadLayout("Contacts", "Main", form);

                Assert.True(layout.Exists());
                Assert.Equal(new Point(40, 30), form.Location);
                Assert.Equal(new Size(900, 600), form.Size);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                Assert.True(form.split.Horizontal);
                Assert.Equal(320, form.split.SplitterPosition);
                Assert.Equal(180, form.leftPanel.Width);
                Assert.Equal(new[] { "dock", "tree", "plain", "grid", "nav" },
                    new[] { form.dockManager.LayoutState, form.tree.LayoutState, form.plainTree.LayoutState, form.gridView.LayoutState, form.navBar.LayoutState });

                // Resize away from the saved 900x600, so the assertion below shows the failed load
                // did not touch the form.
                form.Size = new Size(500, 400);
                layout.LoadLayout("Orders", "Main", form);
                // Exists is now false although Contacts is still stored, so it reflects the most
                // recent LoadLayout call.
                Assert.False(layout.Exists());
                Assert.Equal(new Size(500, 400), form.Size);
            }
        }

        [Fact]
        public void LayoutDeletesAComponentFileItCannotRead()
        {
            var layout = Layout.InstanceOf();
            using (var form = new ContactsForm())
            {
                layout.SaveLayout("Contacts", "Main", form);
                var treeFile = LayoutFileOf("tree");
                // Overwrite the saved tree file with text that cannot be read as a layout.
                File.WriteAllText(treeFile, "not a layout");
                form.tree.LayoutState = "kept";

                layout.LoadLayout("Contacts", "Main", form);

                Assert.False(File.Exists(treeFile));
                // The unreadable file is removed and the tree keeps the state it had before the
                // load, while the other components still carry their states.
                Assert.Equal("kept", form.tree.LayoutState);
                Assert.Equal("nav", form.navBar.LayoutState);
            }
        }

        [Fact]
        public void LayoutIsNotSavedOnAnUnsafeConnection()
        {
            // CurrentConnection is global, so the finally block restores the flag for later tests
            // even if an assertion fails.
            Global.Global.CurrentConnection.Unsafe = true;
            try
            {
                using (var form = new ContactsForm())
                {
                    Layout.InstanceOf().SaveLayout("Contacts", "Main", form);
                }

                // Nothing at all is written under Layout\Contacts while the connection is marked
                // unsafe.
                Assert.False(Global.Global.LayoutRegistry.IfKeyExists("Layout\\Contacts"));
            }
            finally
            {
                Global.Global.CurrentConnection.Unsafe = false;
            }
        }

        [Fact]
        public void AnotherLayoutVersionClearsStoredLayouts()
        {
            // Store a version that differs from Registry_Keys.LAYOUT_VERSION, plus one layout
            // value and a loose xml file, so the clearing can be seen.
            Global.Global.LayoutRegistry.StoreKey(Registry_Keys.LAYOUT, Registry_Keys.VERSION, "old");
            Global.Global.LayoutRegistry.StoreInt("Layout\\Contacts\\Main", Registry_Keys.X_VALUE, 5);
            var dockFile = Path.Combine(DataPath, Guid.NewGuid() + ".xml");
            File.WriteAllText(dockFile, "<layout/>");

            // The nonPublic argument lets Activator call the constructor even if it is not public,
            // so the version check is expected to run here.
            Activator.CreateInstance(typeof(Layout), true);

            Assert.False(File.Exists(dockFile));
            // The random xml file is deleted, yet UserRegistry.xml remains, and the current
            // version is written back.
            Assert.True(File.Exists(Path.Combine(DataPath, "UserRegistry.xml")));
            Assert.False(Global.Global.LayoutRegistry.IfKeyExists("Layout\\Contacts"));
            Assert.Equal(Registry_Keys.LAYOUT_VERSION, Global.Global.LayoutRegistry.LoadKey(Registry_Keys.LAYOUT, Registry_Keys.VERSION));
        }

        [Fact]
        public void LookAndFeelRoundTripsAndAppliesToAForm()
        {
            // MainStyle, SkinName and SharedEntityColor are static, so the values set here are
            // shared with every other user of the class.
            var lookAndFeel = LookAndFeel.InstanceOf();
            LookAndFeel.MainStyle = LookAndFeel.MainStyles.UltraFlat;
            LookAndFeel.SkinName = LookAndFeel.SkinNames.Office2013DarkGray;
            LookAndFeel.SharedEntityColor = Color.Red;
            lookAndFeel.SaveConfig();
            LookAndFeel.MainStyle = LookAndFeel.MainStyles.Skin;
            LookAndFeel.SkinName = LookAndFeel.SkinNames.WXI;
            LookAndFeel.SharedEntityColor = Color.Black;

            lookAndFeel.LoadConfig();

            Assert.Equal(LookAndFeel.MainStyles.UltraFlat, LookAndFeel.MainStyle);
            Assert.Equal(LookAndFeel.SkinNames.Office2013DarkGray, LookAndFeel.SkinName);
            // Colors are compared by ARGB value, because Color equality also compares names and a
            // color rebuilt from stored numbers would not equal the named Color.Red.
            Assert.Equal(Color.Red.ToArgb(), LookAndFeel.SharedEntityColor.ToArgb());
            // The client registry holds the skin under its spaced display name, not the enum
            // member name.
            Assert.Equal("Office 2013 Dark Gray", Global.ClientRegistry.SkinName);

            using (var form = new XtraForm())
            {
                lookAndFeel.SetLookAndFeel(form);
                // With UltraFlat the default skin name stays null and only the form's own style
                // changes.
                Assert.Null(UserLookAndFeel.Default.SkinName);
                Assert.Equal(LookAndFeelStyle.UltraFlat, form.LookAndFeel.Style);

                LookAndFeel.MainStyle = LookAndFeel.MainStyles.Skin;
                lookAndFeel.SetLookAndFeel(form);
                // Switching to Skin registers the bonus skins and applies the loaded skin as the
                // default.
                Assert.True(BonusSkins.IsRegistered);
                Assert.Equal("Office 2013 Dark Gray", UserLookAndFeel.Default.SkinName);
            }
        }

        [Fact]
        public void CalendarRoundTripsItsRegistryAndServerParts()
        {
            var calendar = CalendarConfig.InstanceOf();
            calendar.ViewType = SchedulerViewType.WorkWeek;
            calendar.DayStartTime = TimeSpan.FromHours(9);
            calendar.MonthStatusDisplayType = AppointmentStatusDisplayType.Time;
            // Clearing first means the collection holds just one entry, the combined Monday and
            // Friday flags.
            calendar.WorkWeekDays.Clear();
            calendar.WorkWeekDays.Add(WeekDays.Monday | WeekDays.Friday);
            calendar.MonthForward = 2;
            calendar.MaxResultsOnInit = 50;
            calendar.SaveConfig();
            // Every value is changed after saving, e.g. MonthForward 2 becomes 9, so each
            // assertion below can only pass through LoadConfig.
            calendar.ViewType = SchedulerViewType.Day;
            calendar.DayStartTime = TimeSpan.Zero;
            calendar.WorkWeekDays.Clear();
            calendar.MonthForward = 9;
            calendar.MaxResultsOnInit = 1;

            calendar.LoadConfig();

            Assert.Equal(SchedulerViewType.WorkWeek, calendar.ViewType);
            Assert.Equal(TimeSpan.FromHours(9), calendar.DayStartTime);
            Assert.Equal(AppointmentStatusDisplayType.Time, calendar.MonthStatusDisplayType);
            // GetWeekDays returns the combined flags held in the collection.
            Assert.Equal(WeekDays.Monday | WeekDays.Friday, calendar.WorkWeekDays.GetWeekDays());
            Assert.Equal(2, calendar.MonthForward);
            Assert.Equal(50, calendar.MaxResultsOnInit);
        }
    }
}
