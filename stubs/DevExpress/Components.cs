// Stand-in for DevExpress: the components whose layout the client keeps in files. Each holds its
// layout as text (LayoutState), writes it to a file and reads it back.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    public class DockManager : Component
    {
        public string LayoutState { get; set; }

        /// <summary>
        /// This stub writes only the LayoutState text into its own layout element, whereas
        /// DevExpress's DockManager saves the actual arrangement of its dock panels.
        /// </summary>
        public void SaveLayoutToXml(string path) => LayoutFile.Write(path, nameof(DockManager), LayoutState);

        public void RestoreLayoutFromXml(string path) => LayoutState = LayoutFile.Read(path, nameof(DockManager));
    }
}

namespace DevExpress.XtraTreeList
{
    public class TreeList : Control
    {
        public string LayoutState { get; set; }

        public void SaveLayoutToXml(string path) => LayoutFile.Write(path, nameof(TreeList), LayoutState);

        public void RestoreLayoutFromXml(string path) => LayoutState = LayoutFile.Read(path, nameof(TreeList));
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : Component
    {
        public string LayoutState { get; set; }

        public void SaveLayoutToXml(string path) => LayoutFile.Write(path, nameof(GridView), LayoutState);

        public void RestoreLayoutFromXml(string path) => LayoutState = LayoutFile.Read(path, nameof(GridView));
    }
}

namespace DevExpress.XtraNavBar
{
    public class NavBarControl : Control
    {
        public string LayoutState { get; set; }

        public void SaveToXml(string path) => LayoutFile.Write(path, nameof(NavBarControl), LayoutState);

        public void RestoreFromXml(string path) => LayoutState = LayoutFile.Read(path, nameof(NavBarControl));
    }
}
